/*
 * Merges an ordered chain of IConfigDictionary instances into one key-value store: reads take the
 * value from the first dictionary that has the key, and writes go to the first dictionary that
 * allows storage and accepts the value. The chain is an ObservableCollection whose
 * CollectionChanged handler hooks each added dictionary's change events and unhooks removed ones.
 * Incoming changes hidden by an earlier dictionary are dropped, and the rest are republished as
 * single-key and multiple-key events through two queues that run handlers one at a time in the
 * background. Clone shares the dictionaries, while TakeSnapshot copies the visible values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Microsoft.Practices.Unity;
using System.Collections;
using Torravan.Platform.Commons.Logging;
using System.Text;

namespace Torravan.Desktop.Infrastructure.Configuration
{
    /// <summary>
    /// Collection of IConfigDictionary 
    /// </summary>
    internal class ConfigManager : IConfigManager, IDisposable
    {
        /// <summary>
        /// Child logger for this manager; Clone and CreateConfigManager derive further child
        /// loggers from it for the managers they build.
        /// </summary>
        private readonly ILogger log = null;
        private bool isSnapshot = false;

        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="log"></param>
        [InjectionConstructor]
        public ConfigManager(ILogger log)
        {
            
            this.log = log.CreateChildLogger("ConfigManager");
            // The handler is attached before any dictionary is added, so every later Add, Insert
            // or InsertAfter on the chain subscribes this manager to that dictionary's change
            // events.
            dictionaryChain.CollectionChanged += configDictionaryChain_CollectionChanged;

            // Each event type gets its own publisher and queue, so single-key and multiple-key
            // notifications are each delivered in order but independently of each other.
            Multi = new
                        AsyncDelegatePublisher<object, MultipleElementDynamicCollectionEventArgs>(
                            MultipleElementDictionaryChangedAction);
            Simple = new
                         AsyncDelegatePublisher<object, DynamicCollectionEventArgs>(
                             DictionaryChangedAction);
        }

        /// <summary>
        /// Principal constructor
        /// </summary>
        /// <param name="configDictionaryChain"></param>
        private ConfigManager(IList<IConfigDictionary> configDictionaryChain, ILogger log)
        {
            this.log = log;
            Multi = new
                        AsyncDelegatePublisher<object, MultipleElementDynamicCollectionEventArgs>(
                            MultipleElementDictionaryChangedAction);
            Simple = new
                         AsyncDelegatePublisher<object, DynamicCollectionEventArgs>(
                             DictionaryChangedAction);

            // Subscribing before the copy loop means each dictionary is hooked by the Add case of
            // the handler; the loop adds the same dictionary instances the source chain holds.
            dictionaryChain.CollectionChanged += configDictionaryChain_CollectionChanged;

            foreach (IConfigDictionary configDictionary in configDictionaryChain)
            {
                dictionaryChain.Add(configDictionary);
            }
        }


        /// <summary>
        /// Constructor for snapshot
        /// </summary>
        /// <param name="configDictionaryChain"></param>
        private ConfigManager(IList<IConfigDictionary> configDictionaryChain)
        {
             var log = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("ConfigManagerSnap");

            // This constructor neither creates the publishers nor hooks CollectionChanged, so the
            // dictionary in a snapshot manager is not subscribed and raises no change events
            // through it.
            var snapshotDictionary = new SnapshotDictionary();

            var allKeys = new ArrayList();
            var listConfigDictionary = configDictionaryChain.ToList();

            // Walks the chain in order and keeps only the first value seen for each key, the same
            // precedence GetValue uses; e.g. with chain [User: Size=10, Default: Size=8,
            // Color=red] the snapshot holds Size=10 and Color=red.
            foreach (var configDictionary in listConfigDictionary)
            {
                object value = null;
                var keysForDictionary = configDictionary.AllKeys.ToArray();
                foreach (var key in keysForDictionary)
                {
                    // allKeys is an ArrayList, so this duplicate check is a linear scan over every
                    // key already taken.
                    if (!allKeys.Contains(key))
                    {
                        configDictionary.GetValueImpl(key, out value);
                        allKeys.Add(key);
                        snapshotDictionary.SetValueImpl(key, value);
                    }
                }
            }

            // The flattened values live in one SnapshotDictionary, so later Set or Remove calls on
            // the source dictionaries do not change what the snapshot returns.
            dictionaryChain.Add(snapshotDictionary);
        }

        /// <summary>
        /// Clone the ConfigManager
        /// </summary>
        /// <param name="name">The name of the new ConfigManager</param>
        /// <returns>Cloned ConfigManager</returns>
        public IConfigManager Clone(string name)
        {
            // The new manager reuses the same dictionary instances, so a write through either
            // manager lands in the shared dictionaries and both managers raise events for it.
            return new ConfigManager(DictionaryChain, log.CreateChildLogger("ConfigManager " + name));
        }
        /// <summary>
        ///  TakeSnapshot
        /// </summary>
        /// <returns></returns>
        public IConfigManager TakeSnapshot()
        {
            // Any failure while building the snapshot is logged and reported to the caller as a
            // null result instead of an exception.
            try
            {
                return new ConfigManager(DictionaryChain);
            }
            catch (Exception ex)
            {
                log.Error("TakeSnapshot, Exception", ex);
            }
            return null;
        }

        /// <summary>
        /// Creates a new config manager.
        /// </summary>
        /// <param name="name">The bew ConfigManager name.</param>
        /// <returns>new config manager</returns>
        public IConfigManager CreateConfigManager(string name)
        {
            // The new manager starts with an empty chain and shares no dictionaries with this one.
            return new ConfigManager(log.CreateChildLogger("ConfigManager " + name));
        }

        /// <summary>
        /// Clear all contained dictionaries
        /// </summary>
        public void Release()
        {
            // Handlers are removed before Clear because ObservableCollection raises Reset only
            // after the items are gone, when the chain no longer lists the dictionaries to unhook.
            // When isSnapshot is set, the chain is only emptied.
            if (!isSnapshot)
            {
                dictionaryChain.CollectionChanged -= configDictionaryChain_CollectionChanged;
                CleanUp();
            }

            dictionaryChain.Clear();
        }

        public IConfigManager InsertAfter(IConfigDictionary configDictionaryToInsert, string afterConfigDictionaryName)
        {
            // The target is found by Name; if several dictionaries share that name, the first one
            // in the chain is used.
            IConfigDictionary afterDictionary = DictionaryChain.FirstOrDefault(dict => dict.Name == afterConfigDictionaryName);

            int afterConfigDictionaryPosition= -1;
            // An unknown name puts the new dictionary at index 0, giving it top priority for reads
            // and writes; e.g. chain [User, Default] with InsertAfter(x, "User") becomes [User, x,
            // Default], while an unknown name gives [x, User, Default].
            if ((afterDictionary == null) ||
                ((afterConfigDictionaryPosition = DictionaryChain.IndexOf(afterDictionary)) == -1))
            {
                // Insert at first
                DictionaryChain.Insert(0, configDictionaryToInsert);
            }
            else
            {
                DictionaryChain.Insert(afterConfigDictionaryPosition + 1, configDictionaryToInsert);
            }
            // The insert has already hooked the new dictionary's events through the
            // CollectionChanged handler; returning this lets calls be chained.
            return this;
        }

        /// <summary>
        /// Display in the Logger (or trace) all config option.
        /// </summary>
        public void DisplayDictionary()
        {
            StringBuilder str = new StringBuilder();

            str.Append("*********************************  DisplayDictionary Begin *****************************" + "\n");
            lock (lockThis)
            {
                // Keys already printed from an earlier dictionary are skipped, so each line shows
                // the value from the first dictionary in chain order that lists the key.
                var cachedKey = new ArrayList();

                object value;
                foreach (IConfigDictionary dictionary in dictionaryChain)
                {
                    str.Append("#############################  Dictionary " + dictionary.Name + " #############################\n");
                    foreach (string key in dictionary.AllKeys)
                    {
                        if (!cachedKey.Contains(key))
                        {
                            dictionary.GetValueImpl(key, out value);
                            cachedKey.Add(key);
                            str.AppendFormat("{0,-90} ='{1}'\n", "'" + key + "'", value.ToString());
                        }
                    }
                }
            }

            log.Info(str.ToString());
            log.Info("*********************************  DisplayDictionary End *****************************");
        }

        /// <summary>
        /// Refresh a specified key
        /// </summary>
        /// <param name="key">The key name to refresh</param>
        public void RefreshSourceOfKey(string key)
        {
            lock (lockThis)
            {

                IList<IConfigDictionary> dictionaryChainCopy = null;
                lock (((ICollection)dictionaryChain).SyncRoot)
                {
                    // The chain is copied under its SyncRoot and the loop walks the copy rather
                    // than the live collection.
                    dictionaryChainCopy = dictionaryChain.ToArray();
                }
                foreach (IConfigDictionary dictionary in dictionaryChainCopy)
                {
                    // Only the first dictionary in chain order whose AllKeys lists the key is
                    // asked to refresh; dictionaries further down are left alone.
                    if (dictionary.AllKeys.Contains(key))
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("Asking refresh value for key:'{0}' from '{1}'", key, dictionary.Name);
                        }
                        dictionary.RefreshValue(key);
                        break;
                    }
                }
            }
        }

        private void configDictionaryChain_CollectionChanged(object sender,
                                                                    NotifyCollectionChangedEventArgs e)
        {
            // Add and Remove keep the subscriptions in step with chain membership; Replace and
            // Move leave the subscriptions unchanged.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (IConfigDictionary configDictionary in e.NewItems)
                    {
                        configDictionary.DictionaryChanged += cd_DictionaryChanged;
                        configDictionary.MultipleElementDictionaryChanged += cd_KeysDictionaryChanged;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (IConfigDictionary configDictionary in e.OldItems)
                    {
                        configDictionary.DictionaryChanged -= cd_DictionaryChanged;
                        configDictionary.MultipleElementDictionaryChanged -= cd_KeysDictionaryChanged;
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    CleanUp();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
            }
        }

        private void CleanUp()
        {
            // Detaches this manager from every dictionary currently in the chain; Release, Dispose
            // and a Reset notification all run it.
            foreach (IConfigDictionary configDictionary in dictionaryChain)
            {
                configDictionary.DictionaryChanged -= cd_DictionaryChanged;
                configDictionary.MultipleElementDictionaryChanged -= cd_KeysDictionaryChanged;
            }
        }


        /// <summary>
        /// A change is forwarded only when no dictionary ahead of the sender holds the key, since
        /// that earlier value would hide it from reads; e.g. with [User, Default], a Theme change
        /// in Default is dropped while User has Theme. A sender missing from the chain gets index
        /// -1, so the loop is skipped and the change is forwarded.
        /// </summary>
        private void cd_DictionaryChanged(object sender, DynamicCollectionEventArgs e)
        {
            bool found = false;
            object backupValue = e.Value;
            object realPreviousValue = null;
            int currentIndex = dictionaryChain.IndexOf(sender as IConfigDictionary);
            for (int i = 0; i < currentIndex; i++)
            {
                if (dictionaryChain[i].GetValueImpl(e.Key, out realPreviousValue))
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                if (!DynamicCollectionEventArgs.Kind.Removed.Equals(e.Type) && realPreviousValue == null)
                {
                    realPreviousValue = backupValue;
                }
                // The same change goes out on both events, and the multiple-key event receives it
                // as a one-element list.
                OnDictionaryChanged(sender, e);
                OnMultipleElementDictionaryChanged(sender, e);
            }
        }

        /// <summary>
        /// Applies the same shadowing rule to each element of a batch and publishes only the
        /// survivors; e.g. a three-key batch in which one key is held by an earlier dictionary is
        /// passed on as a two-element list.
        /// </summary>
        private void cd_KeysDictionaryChanged(object sender, MultipleElementDynamicCollectionEventArgs e)
        {
            IList<ConfigElement> l = new List<ConfigElement>();
            object realPreviousValue = null;

            foreach (ConfigElement element in e.List)
            {
                bool found = false;
                int currentIndex = dictionaryChain.IndexOf(sender as IConfigDictionary);
                for (int i = 0; i < currentIndex; i++)
                {
                    if (dictionaryChain[i].GetValueImpl(element.Key, out realPreviousValue))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    l.Add(element);
                }
            }

            // A batch whose elements are all shadowed raises nothing. Otherwise the multiple-key
            // event gets the whole list, and the single-key event is queued once per element.
            if (l.Count>0)
            {
                OnMultipleElementDictionaryChanged(sender, new MultipleElementDynamicCollectionEventArgs(l));
                OnDictionaryChanged(sender, new MultipleElementDynamicCollectionEventArgs(l));
            }
        }

        #region implement Chain

        /// <summary>
        /// Gets the chain.
        /// </summary>
        /// <value>The chain.</value>
        public IList<IConfigDictionary> DictionaryChain
        {
            get { return dictionaryChain; }
        }

        #endregion

        #region implement IConfigManager
        #region implement IDictionary

        public object this[string key]
        {
            get { return GetValue(key); }
            set
            {
                SetValue(key, value);
            }
        }

        /// <summary>
        /// Returns the value from the first dictionary whose GetValueImpl reports the key.
        /// Exceptions from the lookup are logged and yield null.
        /// </summary>
        public object GetValue(string key)
        {
            try
            {
                object value = null;
                lock (lockThis)
                {
                    IList<IConfigDictionary> dictionaryChainCopy = null;
                    if (dictionaryChain != null)
                    {
                        lock (((ICollection) dictionaryChain).SyncRoot)
                        {
                            dictionaryChainCopy = dictionaryChain.ToArray();
                        }
                        foreach (IConfigDictionary dictionary in dictionaryChainCopy)
                        {
                            if (dictionary.GetValueImpl(key, out value))
                            {
                                break;
                            }
                        }
                    }
                    return value;
                }
            }
            catch (Exception ex)
            {
                log.Error("GetValue '" + key + "' , exception", ex);
            }
            return null;
        }

        /// <summary>
        /// The default is used only when no dictionary reports the key, so a stored null comes back
        /// as null rather than the default. Exceptions are not caught here.
        /// </summary>
        public object GetValue(string key, object defaultValue)
        {
            lock (lockThis)
            {
                object value = null;
                bool found = false;
                foreach (IConfigDictionary dictionary in dictionaryChain)
                {
                    if (dictionary.GetValueImpl(key, out value))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    value = defaultValue;
                }
                return value;
            }
        }

        /// <summary>
        /// Writes go to the first dictionary that allows storage and accepts the value. A
        /// dictionary earlier in the chain that does not allow storage but holds the key still wins
        /// on reads. If no dictionary accepts, nothing is stored and no error is raised.
        /// </summary>
        public void SetValue(string key, object value)
        {
            lock (lockThis)
            {
                foreach (IConfigDictionary dictionary in dictionaryChain)
                {
                    if (dictionary.IsAllowedToStoreData && dictionary.SetValueImpl(key, value))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Stops at the first dictionary whose RemoveImpl succeeds, so a later dictionary holding
        /// the same key keeps it and its value becomes the one GetValue returns.
        /// </summary>
        public bool Remove(string key)
        {
            lock (lockThis)
            {
                foreach (IConfigDictionary dictionary in dictionaryChain)
                {
                    if (dictionary.RemoveImpl(key))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true as soon as any dictionary reports the key, even when the stored value is
        /// null.
        /// </summary>
        public bool ContainsKey(string key)
        {
            lock (lockThis)
            {
                object value = null;
                foreach (IConfigDictionary dictionary in dictionaryChain)
                {
                    if (dictionary.GetValueImpl(key, out value))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool TryGetValue(string key, out object value)
        {
            lock (lockThis)
            {
                foreach (IConfigDictionary dictionary in dictionaryChain)
                {
                    if (dictionary.GetValueImpl(key, out value))
                    {
                        return true;
                    }
                }
                // On a miss, value is reset so callers do not see whatever the last dictionary
                // tried left in it.
                value = null;
                return false;
            }
        }

        #endregion

        #endregion

        #region MULTICAST DIRECT EVENTS

        /// <summary>
        /// Ordered lookup chain in which index 0 has the highest priority for reads and writes.
        /// Because it is observable, the CollectionChanged handler can hook and unhook dictionaries
        /// as they are added or removed.
        /// </summary>
        readonly ObservableCollection<IConfigDictionary> dictionaryChain =
            new ObservableCollection<IConfigDictionary>();

        /// <summary>
        /// Raised from the publisher's background invocation, not on the thread that made the
        /// change.
        /// </summary>
        public event EventHandler<DynamicCollectionEventArgs> DictionaryChanged = null;

        public event EventHandler<MultipleElementDynamicCollectionEventArgs> MultipleElementDictionaryChanged = null;

        #endregion

        public string[] AllKeys
        {
            get
            {
                // Takes the union of all dictionaries' keys in chain order, listing each key once;
                // duplicates are removed by a linear List.Contains check.
                var res = new List<string>();
                lock (lockThis)
                {
                    foreach (IConfigDictionary dictionary in dictionaryChain)
                    {
                        foreach (string key in dictionary.AllKeys)
                        {
                            if (!res.Contains(key))
                            {
                                res.Add(key);
                            }
                        }
                    }
                    return res.ToArray();
                }
            }
        }
        
        #region DictionaryChanged

        /// <summary>
        /// Serializes the read, write and listing members; cd_DictionaryChanged and
        /// cd_KeysDictionaryChanged read the chain without taking this lock.
        /// </summary>
        object lockThis = new object();

        /// <summary>
        /// Runs inside the Simple publisher's background invocation. It checks for subscribers
        /// again because they may have detached after the item was queued.
        /// </summary>
        private void DictionaryChangedAction(object sender, DynamicCollectionEventArgs e)
        {
            if (DictionaryChanged != null)
            {
                DictionaryChanged(sender, e);
            }
        }

        /// <summary>
        /// Queues the notification only when someone is subscribed, so no background work starts
        /// for an unobserved event. The call returns before any handler runs.
        /// </summary>
        protected virtual void OnDictionaryChanged(object sender, DynamicCollectionEventArgs e)
        {
            if (DictionaryChanged != null)
            {
                Simple.Handle(
                    new AsyncDelegatePublisher<object, DynamicCollectionEventArgs>.
                        Item(sender, e)
                    );
            }
        }

        /// <summary>
        /// Splits a batch into one single-key notification per element, converting each
        /// ConfigElement back to DynamicCollectionEventArgs. All of them queue on Simple and are
        /// delivered in list order.
        /// </summary>
        protected virtual void OnDictionaryChanged(object sender, MultipleElementDynamicCollectionEventArgs e)
        {
            if (DictionaryChanged != null)
            {
                foreach (var configElement in e.List)
                {
                    Simple.Handle(
                        new AsyncDelegatePublisher<object, DynamicCollectionEventArgs>.
                            Item(sender,
                                 DynamicCollectionEventArgs.Convert(configElement)));
                }
            }
        }

        #endregion

        #region MultipleElementDictionaryChanged

        /// <summary>
        /// Runs inside the Multi publisher's background invocation, with the same subscriber
        /// re-check as DictionaryChangedAction.
        /// </summary>
        private void MultipleElementDictionaryChangedAction(object sender, MultipleElementDynamicCollectionEventArgs e)
        {
            if (MultipleElementDictionaryChanged != null)
            {
                MultipleElementDictionaryChanged(sender, e);
            }
        }

        protected virtual void OnMultipleElementDictionaryChanged(object sender, MultipleElementDynamicCollectionEventArgs e)
        {
            if (MultipleElementDictionaryChanged != null)
            {
                Multi.Handle(
                    new AsyncDelegatePublisher<object, MultipleElementDynamicCollectionEventArgs>.
                        Item(sender, e)
                    );
            }
        }

        /// <summary>
        /// Wraps a single-key change as a one-element batch, so subscribers to the multiple-key
        /// event also see changes that arrived one key at a time.
        /// </summary>
        protected virtual void OnMultipleElementDictionaryChanged(object sender, DynamicCollectionEventArgs e)
        {
            if (MultipleElementDictionaryChanged != null)
            {
                Multi.Handle(
                    new AsyncDelegatePublisher<object, MultipleElementDynamicCollectionEventArgs>.
                        Item(sender,
                             new MultipleElementDynamicCollectionEventArgs(TranslateConfigElementList(e))));
            }
        }

        protected virtual IList<ConfigElement> TranslateConfigElementList(DynamicCollectionEventArgs dynamicCollectionEventArgs)
        {
            IList<ConfigElement> list = new List<ConfigElement>();
            list.Add(ConfigElement.Convert(dynamicCollectionEventArgs));
            return list;
        }

        #endregion

        #region AsyncDelegatePublisher

        /// <summary>
        /// Multi and Simple are separate publishers, so a slow handler on one event does not hold
        /// up delivery on the other.
        /// </summary>
        private AsyncDelegatePublisher<object, MultipleElementDynamicCollectionEventArgs> Multi;
        private AsyncDelegatePublisher<object, DynamicCollectionEventArgs> Simple;

        /// <summary>
        /// Serial asynchronous dispatcher: the first item starts the handler through delegate
        /// BeginInvoke, later items wait in a FIFO queue, and each completion callback starts the
        /// next. Handlers therefore never overlap and run in arrival order.
        /// </summary>
        private class AsyncDelegatePublisher<T1, T2>
        {
            /// <summary>
            /// 0 when idle and 1 while a handler invocation is in flight. It is only incremented
            /// when it is not positive, and it is changed only under lockQueue.
            /// </summary>
            private volatile int count;
            private readonly Action<T1, T2> handler;
            private readonly System.Collections.Generic.Queue<
                AsyncDelegatePublisher<T1, T2>.Item> m_queue =
                new System.Collections.Generic.Queue<
                    AsyncDelegatePublisher<T1, T2>.Item>();
            private object lockQueue = new object();

            public class Item
            {
                public T1 Obj1 { get; set; }
                public T2 Obj2 { get; set; }

                public Item(T1 obj1, T2 obj2)
                {
                    Obj1 = obj1;
                    Obj2 = obj2;
                }
            }

            public AsyncDelegatePublisher(Action<T1, T2> handler)
            {
                this.handler = handler;
            }

            /// <summary>
            /// count acts as a busy flag. It is checked and changed under the same lock as the
            /// queue, so only one handler runs at a time and an item queued while the last one
            /// finishes is still delivered.
            /// </summary>
            public void Handle(Item item)
            {
                lock (lockQueue)
                {
                    if (count <= 0)
                    {
                        System.Threading.Interlocked.Increment(ref count);
                        handler.BeginInvoke(item.Obj1, item.Obj2,
                                                     Callback, null);
                    }
                    else
                    {
                        if (m_queue != null)
                        {
                            m_queue.Enqueue(item);
                        }
                    }
                }
            }

            /// <summary>
            /// Trace: Handle(A) while idle sets count to 1 and starts A; Handle(B) and Handle(C)
            /// are queued. When A completes, B starts; when B completes, C starts. When C
            /// completes, the queue is empty and count returns to 0, so the next Handle call starts
            /// a fresh invocation.
            /// </summary>
            protected virtual void Callback(IAsyncResult result)
            {
                if (result != null && result.IsCompleted)
                {
                    // The completed call's wait handle is closed before the next item is
                    // dispatched.
                    result.AsyncWaitHandle.Close();
                    Item qitem = null;
                    lock (lockQueue)
                    {
                        if (m_queue != null)
                        {
                            if (m_queue.Count > 0)
                            {
                                // The next item starts from inside this callback while count stays
                                // at 1, so Handle keeps queuing until the backlog is drained.
                                qitem = m_queue.Dequeue();
                                handler.BeginInvoke(qitem.Obj1, qitem.Obj2,
                                                         Callback, null);
                            }
                            else
                            {
                                System.Threading.Interlocked.Decrement(ref count);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region implement IDisposable

        /// <summary>
        /// Only detaches from the dictionaries; unlike Release, it leaves the chain populated and
        /// the CollectionChanged handler attached.
        /// </summary>
        public void Dispose()
        {
            CleanUp();
        }
        #endregion

        #region Internal dictionary for snapshot

        /// <summary>
        /// In-memory dictionary holding the values TakeSnapshot flattened from the chain. It
        /// accepts every value it is given and refuses removals.
        /// </summary>
        private class SnapshotDictionary : ConfigDictionary
        {
            private IDictionary<string, object> collection = new Dictionary<string, object>();

            public SnapshotDictionary()
            {

            }

            public static string OwnName
            {
                get { return "Snapshot"; }
            }

            public override string Name
            {
                get { return OwnName; }
            }

            public override bool GetValueImpl(string key, out object value)
            {
                if (collection != null && collection.ContainsKey(key))
                {
                    value = collection[key];
                    return true;
                }
                value = null;
                return false;
            }

            /// <summary>
            /// Accepts whenever the backing dictionary exists and replaces any earlier value for
            /// the key.
            /// </summary>
            public override bool SetValueImpl(string key, object value)
            {
                if (collection != null)
                {
                    collection[key] = value;
                    return true;
                }
                return false;

            }

            public override bool RemoveImpl(string key)
            {
                // Removal is always refused, so Remove on a snapshot manager returns false and
                // leaves the value in place.
                return false;
            }

            public override void Register()
            {
            }

            public override void Unregister()
            {
            }

            public override string[] AllKeys
            {
                get
                {
                    if (collection == null)
                    {
                        return new string[]{};
                    }
                    return collection.Keys.ToArray();
                }
            }

        }
        #endregion
    }
}
