/*
 * Presents an externally supplied attached-data key-value collection as a configuration
 * dictionary. Until AttachedData is assigned, reads and writes return false and AllKeys is empty.
 * Single get, set and remove calls run under lockCollection and raise one change event each.
 * UpdateDictionaryElements applies a list of updates and removals as one locked batch and raises
 * one combined notification. Register and Unregister do nothing, because this dictionary has no
 * server subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Desktop.Modules.Core.Configuration
{
    internal class ConfigAttachedData : ConfigDictionary, Torravan.Desktop.Modules.Core.Configurations.IConfigAttachedData
    {

        private Torravan.Platform.Commons.Collections.KeyValueCollection keyValueCollection = null;
        private readonly object lockCollection = new object();

        public ConfigAttachedData()
            : base()
        { }

        public static string OwnName
        {
            get { return "ConfigAttachedData"; }
        }

        public override string Name
        {
            get { return OwnName; }
        }

        public Platform.Commons.Collections.KeyValueCollection AttachedData
        {
            get { return keyValueCollection; }
            // Swapping the collection raises no change events, and the assignment is not taken
            // under lockCollection.
            set
            {
                if (!ReferenceEquals(keyValueCollection, value))
                {
                    keyValueCollection = value;
                }
            }
        }

        #region Override methods

        public override bool GetValueImpl(string key, out object value)
        {
            lock (lockCollection)
            {
                if (keyValueCollection != null && keyValueCollection.ContainsKey(key))
                {
                    value = keyValueCollection.Get(key);
                    return true;
                }
                value = null;
                return false;
            }
        }

        /// <summary>
        /// Returns false without raising an event when no collection is attached; otherwise an
        /// existing key is overwritten and a new key is added.
        /// </summary>
        public override bool SetValueImpl(string key, object value)
        {
            lock (lockCollection)
            {
                if (keyValueCollection != null)
                {
                    DynamicCollectionEventArgs eventargs;
                    if (keyValueCollection.ContainsKey(key))
                    {
                        eventargs = new DynamicCollectionEventArgs(key, value, DynamicCollectionEventArgs.Kind.Updated);
                        keyValueCollection[key] = value;
                    }
                    else
                    {
                        eventargs = new DynamicCollectionEventArgs(key, value, DynamicCollectionEventArgs.Kind.Added);
                        keyValueCollection.Add(key, value);
                    }

                    OnDictionaryChanged(eventargs);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Here the event is raised after removal, so listeners no longer find the key.
        /// </summary>
        public override bool RemoveImpl(string key)
        {
            lock (lockCollection)
            {
                if (keyValueCollection != null && keyValueCollection.ContainsKey(key))
                {
                    keyValueCollection.Remove(key);
                    OnDictionaryChanged(new DynamicCollectionEventArgs(key, null, DynamicCollectionEventArgs.Kind.Removed));
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Update means upsert: it gives Updated when the key is held and Added when it is not.
        /// Remove skips keys not held and clears the caller's element Value. The result is true if
        /// any element changed the collection. For example, [Update a (absent), Remove b (absent)]
        /// gives [Added a] and returns true.
        /// </summary>
        public bool UpdateDictionaryElements(IList<DictionaryElement> list)
        {
            bool result = false;

            IList<ConfigElement> noticeList = new List<ConfigElement>();

            lock (lockCollection)
            {
                foreach (DictionaryElement element in list)
                {
                    switch (element.Type)
                    {
                        case DictionaryElement.Kind.Update:
                            if (keyValueCollection != null)
                            {
                                if (keyValueCollection.ContainsKey(element.Key))
                                {
                                    noticeList.Add(new ConfigElement(element.Key, element.Value, ConfigElement.Kind.Updated));
                                    keyValueCollection[element.Key] = element.Value;
                                    result = true;
                                }
                                else
                                {
                                    noticeList.Add(new ConfigElement(element.Key, element.Value, ConfigElement.Kind.Added));
                                    keyValueCollection.Add(element.Key, element.Value);
                                    result = true;
                                }
                            }
                            break;
                        case DictionaryElement.Kind.Remove:
                            if (keyValueCollection != null && keyValueCollection.ContainsKey(element.Key))
                            {
                                element.Value = null;

                                noticeList.Add(new ConfigElement(element.Key, element.Value, ConfigElement.Kind.Removed));
                                keyValueCollection.Remove(element.Key);
                                result = true;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // Raised after the lock is released, and raised even when no element changed anything.
            OnMultipleElementDictionaryChanged(noticeList);

            return result;
        }

        public override void Register()
        { }

        public override void Unregister()
        { }

        /// <summary>
        /// Returns an empty array rather than null when no collection is attached.
        /// </summary>
        public override string[] AllKeys
        {
            get
            {
                if(keyValueCollection == null)
                {
                    return new string[0];
                }

                lock (lockCollection)
                {
                    return keyValueCollection.AllKeys;
                }
            }
        }

        #endregion

        #region PROPERTIES

        public string OverrideKey
        {
            set;
            get;
        }

        public string OverrideValue
        {
            set;
            get;
        }




        #endregion

    }
}
