/*
 * Routes subscriptions and publications for action type T through two broker sets: internal, for
 * subscribers and handlers Helper.IsNameSpaceInternal reports as internal, and external for the
 * rest. Each set maps a type argument to a broker built by closing the open generic broker type
 * over it, created on first use and then reused. Subscriber objects are tracked per side so
 * repeats are ignored; handlers are tracked by MethodInfo, target and filter, and a repeat is
 * merged into one broker registration that ORs the filters. Publish feeds an existing internal
 * broker, then an external one; Dispose disposes both sets and clears all tracking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using Torravan.Enterprise.Commons;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Enterprise.Exceptions.Broker;


namespace Torravan.Enterprise.Model.ComponentModel
{
    /// <summary>
    /// Manage a pair of internal and external brokers and subscription for a particular type
    /// </summary>
    /// <typeparam name="T">Action Type used within</typeparam>
    public class DualBrokerManager<T>
        : IBrokerManager<T>
    {
        /// <summary>
        /// Maps typeof(T0) to the broker serving external subscribers and handlers. Entries are
        /// added only by the two-argument GetSubscriber; Dispose disposes each entry that is
        /// IDisposable and then clears the map.
        /// </summary>
        [NonSerialized]
        private IDictionary<Type, object> m_ExternalBroker = new SafeIDictionary<Type, object>();
        /// <summary>
        /// Internal counterpart of m_ExternalBroker, filled and emptied the same way; Publish reads
        /// it before the external map.
        /// </summary>
        [NonSerialized]
        private IDictionary<Type, object> m_InternalBroker = new SafeIDictionary<Type, object>();

        /// <summary>
        /// Subscriber objects registered on the external broker. Register consults it so one object
        /// is registered once, Unregister consults it so only tracked objects are unregistered, and
        /// Count and GetList read it.
        /// </summary>
        private ICollection<object> m_ExternalInstance = new SafeICollection<object>();
        /// <summary>
        /// Internal counterpart of m_ExternalInstance, kept by the same Register and Unregister
        /// rules.
        /// </summary>
        private ICollection<object> m_InternalInstance = new SafeICollection<object>();

        /// <summary>
        /// Handler tracker for the external broker, keyed by the handler's MethodInfo so the same
        /// method bound to different objects shares one list. Each CallbackInfo holds the target
        /// object, or the MethodInfo itself for a static handler, plus the filter currently
        /// registered for it on the broker.
        /// </summary>
        private IDictionary<MethodInfo, ICollection<CallbackInfo>> m_ExternalHandler = new SafeIDictionary<MethodInfo, ICollection<CallbackInfo>>();
        /// <summary>
        /// Internal counterpart of m_ExternalHandler, used by the same addHandler and removeHandler
        /// overloads.
        /// </summary>
        private IDictionary<MethodInfo, ICollection<CallbackInfo>> m_InternalHandler = new SafeIDictionary<MethodInfo, ICollection<CallbackInfo>>();

        /// <summary>
        /// Taken by addHandler and removeHandler around every tracker change. addHandler calls
        /// removeHandler while holding it; C# lock is re-entrant on the same thread, so that nested
        /// call does not block.
        /// </summary>
        private object TrackerLock = new object();

        /// <summary>
        /// Create a instance with type parameter
        /// </summary>
        /// <param name="instance"></param>
        public DualBrokerManager(object instance)
        {
            // Kept as Parent; Register(ISubscribeable<T>) rejects a subscriber that is this very
            // object.
            m_parent = instance;
            // Open generic default. GetSubscriber closes it per type argument, for example
            // BrokerService<> with T0 = string becomes BrokerService<string>.
            m_brokerType = typeof(BrokerService<>);
        }

        /// <summary>
        /// Create a instance with type parameter
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="brokerType"></param>
        public DualBrokerManager(object instance, Type brokerType)
        {
            // Register, Unregister and Subscriber check for exactly typeof(CustomBroker<>) to
            // choose the CustomBroker overloads and a delegate-subscriber policy; any other type
            // takes the ISubscriptionService path.
            m_parent = instance;
            // Must be an open generic type definition with one type parameter, since GetSubscriber
            // calls MakeGenericType with a single argument and that call throws otherwise.
            m_brokerType = brokerType;
        }

        private object m_parent;
        public object Parent
        {
            get
            {
                return m_parent;
            }
            set
            {
                if (null != m_parent)
                {
                    m_parent = value;
                }
            }
        }

        private Type m_brokerType;
        public Type BrokerType
        {
            // Returns the type given at construction, still open; the closed brokers are in the
            // two broker maps.
            get { return m_brokerType; }
        }

        protected object GetBroker<T0>(IDictionary<Type, object> list, Type publisherPolicy)
        {
            if (m_brokerType is CustomBroker<T0>)
            {
                return GetSubscriber<T0>(list, publisherPolicy) as CustomBroker<T0>;
            }
            else
            {
                return GetSubscriber<T0>(list, publisherPolicy) as ISubscriptionService;
            }
        }

        /// <summary>
        /// Obtain instance with Type T0
        /// </summary>
        /// <typeparam name="T0"></typeparam>
        protected virtual object GetSubscriber<T0>(IDictionary<Type, object> list)
        {
            // Lookup-only overload: returns the broker stored under typeof(T0), or null when none
            // exists yet. It never creates one, so Publish, SubscriptionBroker and the
            // ISubscriptionService branches of Unregister(Action<T>) see nothing before a first
            // registration or after Dispose cleared the maps.
            object retInst = null;
            if (null == list)
            {
                throw new ArgumentNullException("list", "No collection for broker reference");
            }

            // A missing key yields null rather than the KeyNotFoundException the indexer alone
            // would throw.
            if (list.ContainsKey(typeof(T0)))
            {
                retInst = list[typeof(T0)];
            }
            return retInst;
        }

        /// <summary>
        /// Obtain instance with Type T0
        /// If no instance found, then create one and add to list
        /// </summary>
        /// <typeparam name="T0"></typeparam>
        /// <param name="list"></param>
        /// <param name="publisherPolicy"></param>
        /// <returns></returns>
        protected virtual object GetSubscriber<T0>(IDictionary<Type, object> list, Type publisherPolicy)
        {

            // Get-or-create overload: the first call for a T0 builds and stores the broker, later
            // calls return the stored one.
            object retInst = null;
            if (null == list)
            {
                throw new ArgumentNullException("list", "No collection for broker reference");
            }

            if (list.ContainsKey(typeof(T0)))
            {
                retInst = list[typeof(T0)];
            }
            else
            {
                // When disposed, this object will be dispose
                Type newBrokerType = m_brokerType.MakeGenericType(typeof(T0));
                // With a policy the closed broker type needs a constructor taking that Type;
                // without one it needs a parameterless constructor, or Activator.CreateInstance
                // throws.
                if(publisherPolicy != null)
                {
                    retInst = Activator.CreateInstance(newBrokerType, new object[] { publisherPolicy });
                }
                else
                    retInst = Activator.CreateInstance(newBrokerType);
                // Once stored, the broker is returned for that T0 whatever policy later callers
                // pass, so the policy of the first call stays in effect.
                if (null != retInst)
                {
                    list.Add(typeof(T0), retInst);
                }
            }
            return retInst;
        }

        public int Count
        {
            get
            {
                // Handler figures come from HelperBroker.GetCounter applied to each tracker.
                int exHandleCount = HelperBroker.GetCounter(m_ExternalHandler);
                int inHandleCount = HelperBroker.GetCounter(m_InternalHandler);
                
                // Sum of four figures, for example 2 external subscribers, 1 internal subscriber
                // and handler counts of 3 and 0 give 6.
                return m_ExternalInstance.Count + m_InternalInstance.Count + exHandleCount + inHandleCount;
            }
        }

        /// <summary>
        /// Get a list of something.
        /// </summary>
        /// <param name="targetObject">Retrieved object type.</param>
        /// <returns></returns>
        public IEnumerable GetList(Type targetObject, ItemLocation flag)
        {
            // Results are gathered in the order external subscribers, internal subscribers,
            // external handler methods, internal handler methods.
            ArrayList ret = new ArrayList();
            if (null != m_ExternalInstance)
            {
                // A side is included when the flag holds its own bit or every bit of
                // ItemLocation.All.
                if ((flag & ItemLocation.External) == ItemLocation.External
                    || (flag & ItemLocation.All) == ItemLocation.All)
                {
                    // HelperBroker.AddToMap is given the tracked external subscribers, the
                    // requested type and the result list.
                    HelperBroker.AddToMap(m_ExternalInstance, targetObject, ret);
                }
            }
            if (null != m_InternalInstance)
            {
                if ((flag & ItemLocation.Internal) == ItemLocation.Internal
                    || (flag & ItemLocation.All) == ItemLocation.All)
                {
                    HelperBroker.AddToMap(m_InternalInstance, targetObject, ret);
                }
            }

            if (null != m_ExternalHandler)
            {
                if ((flag & ItemLocation.External) == ItemLocation.External
                    || (flag & ItemLocation.All) == ItemLocation.All)
                {
                    // Handler keys are added only when the requested type is exactly MethodInfo by
                    // Type.Equals; asking for MemberInfo or object adds none of them.
                    if (targetObject.Equals(typeof(MethodInfo)))
                    {
                        foreach (KeyValuePair<MethodInfo, ICollection<CallbackInfo>> item in m_ExternalHandler)
                        {
                            ret.Add(item.Key);
                        }
                    }
                }
            }
            if (null != m_InternalHandler)
            {
                if ((flag & ItemLocation.Internal) == ItemLocation.Internal
                    || (flag & ItemLocation.All) == ItemLocation.All)
                {
                    if (targetObject.Equals(typeof(MethodInfo)))
                    {
                        foreach (KeyValuePair<MethodInfo, ICollection<CallbackInfo>> item in m_InternalHandler)
                        {
                            ret.Add(item.Key);
                        }
                    }
                }
            }
            // Returns an object array copied from the list, so later registrations do not alter a
            // result already returned.
            return ret.ToArray();
        }

        /// <summary>
        /// Typed twin of GetList(Type, ItemLocation), using typeof(U) in place of the type argument
        /// and the same side and MethodInfo rules.
        /// </summary>
        public IEnumerable<U> GetList<U>(ItemLocation flag)
        {
            ArrayList ret = new ArrayList();

            if (null != m_ExternalInstance)
            {
                if ((flag & ItemLocation.External) == ItemLocation.External
                    || (flag & ItemLocation.All) == ItemLocation.All)
                {
                    HelperBroker.AddToMap(m_ExternalInstance, typeof(U), ret);
                }
            }
            if (null != m_InternalInstance)
            {
                if ((flag & ItemLocation.Internal) == ItemLocation.Internal
                    || (flag & ItemLocation.All) == ItemLocation.All)
                {
                    HelperBroker.AddToMap(m_InternalInstance, typeof(U), ret);
                }
            }

            if (null != m_ExternalHandler)
            {
                if ((flag & ItemLocation.External) == ItemLocation.External
                    || (flag & ItemLocation.All) == ItemLocation.All)
                {
                    if (typeof(U).Equals(typeof(MethodInfo)))
                    {
                        foreach (KeyValuePair<MethodInfo, ICollection<CallbackInfo>> item in m_ExternalHandler)
                        {
                            ret.Add(item.Key);
                        }
                    }
                }
            }

            if (null != m_InternalHandler)
            {
                if ((flag & ItemLocation.Internal) == ItemLocation.Internal
                    || (flag & ItemLocation.All) == ItemLocation.All)
                {
                    if (typeof(U).Equals(typeof(MethodInfo)))
                    {
                        foreach (KeyValuePair<MethodInfo, ICollection<CallbackInfo>> item in m_InternalHandler)
                        {
                            ret.Add(item.Key);
                        }
                    }
                }
            }
            // ArrayList.ToArray(typeof(U)) builds a U array and throws InvalidCastException if any
            // gathered item is not a U.
            return ret.ToArray(typeof(U)) as U[];
        }

        /// <summary>
        /// Wraps the external broker for T in a SubscriptionServiceWrapper, creating it without a
        /// policy argument on first use. If the stored broker is not an ISubscriptionService, the
        /// as-cast yields null and the wrapper is built around null.
        /// </summary>
        public IServiceSubscriber<T> Subscriber()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("BrokerManager has been disposed");
            }

            // Uses the external map whatever the caller's namespace.
            ISubscriptionService broker = GetSubscriber<T>(m_ExternalBroker, null) as ISubscriptionService;
            return new SubscriptionServiceWrapper<T>(broker);
        }

        /// <summary>
        /// Register to a Broker with an subscriber who implemented the ISubscribeable
        /// The subscriber doesn't need to implement normal registering handler
        /// </summary>
        /// <param name="subscriber"></param>
        public void Register(ISubscribeable<T> subscriber)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("BrokerManager has been disposed");
            }

            // A null subscriber is ignored without an error.
            if (null != subscriber)
            {
                if (null != m_parent)
                {
                    // Both operands are typed as interface and object, so this is a reference
                    // comparison: only the parent object itself is refused.
                    if (subscriber == m_parent)
                    {
                        throw new BrokerException("Callback cannot be set to itself");
                    }
                }

                // Side chosen from the subscriber type's namespace; handler registration passes
                // the handler method's reflected type full name instead.
                if(!Helper.IsNameSpaceInternal(subscriber.GetType().Namespace, this))
                {
                    // Exact comparison with the open CustomBroker<>, so a different broker type
                    // takes the else branch even if it derives from CustomBroker.
                    if (m_brokerType.Equals(typeof(CustomBroker<>)))
                    {
                        // External CustomBroker brokers are created with the
                        // AsyncDelegateSubscriber<T> policy, internal ones further down with
                        // SyncDelegateSubscriber<T>.
                        CustomBroker<T> broker = GetSubscriber<T>(m_ExternalBroker, typeof(AsyncDelegateSubscriber<T>)) as CustomBroker<T>;
                        if (null != broker)
                        {
                            // Repeated Register of one object is ignored, so the broker gets one
                            // wrapper for it.
                            if (!m_ExternalInstance.Contains(subscriber))
                            {
                                broker.Register(new SubscriberWrapper<T>(subscriber));
                                // Tracked only after the broker registration returns; if Register
                                // throws, the subscriber is not recorded.
                                m_ExternalInstance.Add(subscriber);
                            }
                        }
                    }
                    else
                    {
                        // Non-CustomBroker path: the broker is created without a policy argument
                        // and used through ISubscriptionService.
                        ISubscriptionService broker = GetSubscriber<T>(m_ExternalBroker, null) as ISubscriptionService;
                        if (null != broker)
                        {
                            if (!m_ExternalInstance.Contains(subscriber))
                            {
                                broker.Register<T>(new SubscriberWrapper<T>(subscriber));
                                m_ExternalInstance.Add(subscriber);
                            }
                        }
                    }
                }
                else
                {
                    if (m_brokerType.Equals(typeof(CustomBroker<>)))
                    {
                        // Internal side uses the SyncDelegateSubscriber<T> policy when it first
                        // creates the broker for T.
                        CustomBroker<T> broker = GetSubscriber<T>(m_InternalBroker, typeof(SyncDelegateSubscriber<T>)) as CustomBroker<T>;
                        if (null != broker)
                        {
                            if (!m_InternalInstance.Contains(subscriber))
                            {
                                broker.Register(new SubscriberWrapper<T>(subscriber));
                                m_InternalInstance.Add(subscriber);
                            }
                        }
                    }
                    else
                    {
                        // Internal non-CustomBroker path, created without a policy argument on
                        // first use.
                        ISubscriptionService broker = GetSubscriber<T>(m_InternalBroker, null) as ISubscriptionService;
                        if (null != broker)
                        {
                            if (!m_InternalInstance.Contains(subscriber))
                            {
                                broker.Register<T>(new SubscriberWrapper<T>(subscriber));
                                m_InternalInstance.Add(subscriber);
                            }
                        }
                    }
                }
            }
        }

        public IServiceSubscriber<T> EventSubscription
        {
            // Returns the manager itself, so callers subscribing through this property get the
            // same routing and tracking as direct calls.
            get { return this; }
        }

        /// <summary>
        /// Register to broker with a handler
        /// </summary>
        /// <typeparam name="T0"></typeparam>
        /// <param name="broker"></param>
        /// <param name="handler"></param>
        /// <param name="filter"></param>
        private void RegisterHandler<T0>(ISubscriptionService broker, Action<T0> handler, IPredicate<T0> filter)
        {
            // A null filter selects the broker's unfiltered Register overload; any other filter is
            // passed through.
            if (null != filter)
            {
                broker.Register<T0>(handler, filter);
            }
            else
            {
                broker.Register<T0>(handler);
            }
        }

        /// <summary>
        /// Register to broker with a handler
        /// </summary>
        /// <typeparam name="T0"></typeparam>
        /// <param name="broker"></param>
        /// <param name="handler"></param>
        /// <param name="filter"></param>
        private void RegisterHandler<T0>(CustomBroker<T0> broker, Action<T0> handler, IPredicate<T0> filter)
        {
            // CustomBroker twin of the overload above, with the same null-filter choice.
            if (null != filter)
            {
                broker.Register(handler, filter);
            }
            else
            {
                broker.Register(handler);
            }
        }

        /// <summary>
        /// Add callback object into tracker for further unregistering purpose
        /// When the handler is already tracked, its filters are chained with an OrPredicate
        /// </summary>
        /// <typeparam name="T0"></typeparam>
        /// <param name="tracker"></param>
        /// <param name="handler"></param>
        /// <param name="filter"></param>
        private void addHandler<T0>(ISubscriptionService broker, IDictionary<MethodInfo, ICollection<CallbackInfo>> tracker, Action<T0> handler, IPredicate<T0> filter)
        {
            // A null handler, or one with no Method, is ignored.
            if (null != handler)
            {
                // The method is the tracker key; the handler's target then tells apart bindings of
                // that method to different objects.
                MethodInfo method = handler.Method;
                if (null != method)
                {
                    lock (TrackerLock)
                    {
                        // Known method: the new registration is merged with what is already
                        // tracked instead of being added beside it, so the broker does not deliver
                        // twice to one target.
                        if (tracker.ContainsKey(method))
                        {
                            ICollection<CallbackInfo> list = tracker[method];
                            if (null != list)
                            {
                                // Instance handler: only entries whose callback equals this
                                // handler's target take part in the merge.
                                if (null != handler.Target) // Not a public static handler
                                {
                                    List<CallbackInfo> existing = new List<CallbackInfo>();
                                    foreach (CallbackInfo item in list)
                                    {
                                        if (item.callback == handler.Target)
                                        {
                                            existing.Add(item);
                                        }
                                    }

                                    // This target is already registered: its old filters and the
                                    // new one are combined, the old broker registration is
                                    // removed, and one new registration replaces it.
                                    if (existing.Count > 0)
                                    {
                                        int counter = 0;
                                        // Example: the target holds filter A and now registers
                                        // with B; counter becomes 1, the OR holds A, and B is
                                        // added below, so the handler then runs when A or B
                                        // matches.
                                        OrPredicate<T0> orPredicate = new OrPredicate<T0>();
                                        foreach (CallbackInfo item in existing)
                                        {
                                            if (null != item.filter<T0>())
                                            {
                                                orPredicate.AddPredicate(item.filter<T0>());
                                                counter++;
                                            }
                                        }

                                        // Unregisters the old broker registration and removes one
                                        // tracked entry; when that entry was the last in the list,
                                        // the method key is dropped from the tracker.
                                        removeHandler<T0>(broker, tracker, handler);

                                        if (counter > 0)
                                        {
                                            // Old filters exist, so the new filter is appended and
                                            // the OR replaces them in both the tracker and the
                                            // broker.
                                            orPredicate.AddPredicate(filter);
                                            list.Add(new CallbackInfo(handler.Target, orPredicate));
                                            RegisterHandler<T0>(broker, handler, orPredicate);
                                        }
                                        else
                                        {
                                            // No old filter was set, so only the new filter is
                                            // kept; after Register(h) then Register(h, A) the
                                            // handler receives only events matching A.
                                            list.Add(new CallbackInfo(handler.Target, filter));
                                            RegisterHandler<T0>(broker, handler, filter);
                                        }

                                        // Puts the list back under the method, needed when
                                        // removeHandler dropped the key because the list held one
                                        // entry.
                                        tracker[method] = list;
                                    }
                                    else
                                    {
                                        // Same method bound to another object: appended as a
                                        // separate entry with its own broker registration, leaving
                                        // other targets untouched.
                                        list.Add(new CallbackInfo(handler.Target, filter));
                                        tracker[method] = list;
                                        RegisterHandler<T0>(broker, handler, filter);
                                    }
                                }
                                else // Public static handler, no object linked, simply delete the one with filter and obtain another one
                                {
                                    // public static handler can't input object as a reference
                                    int counter = 0;
                                    // Static handler: there is no target to tell entries apart, so
                                    // every entry's filter in the method's list is combined.
                                    OrPredicate<T0> orPredicate = new OrPredicate<T0>();
                                    foreach (CallbackInfo item in list)
                                    {
                                        if (null != item.filter<T0>())
                                        {
                                            orPredicate.AddPredicate(item.filter<T0>());
                                            counter++;
                                        }
                                    }

                                    // Removes one tracked entry and unregisters the old broker
                                    // registration before the combined one is registered.
                                    removeHandler<T0>(broker, tracker, handler);

                                    if (counter > 0)
                                    {
                                        orPredicate.AddPredicate(filter);
                                        // Static handlers are tracked with their MethodInfo as
                                        // callback, which removeHandler compares against when no
                                        // target exists.
                                        list.Add(new CallbackInfo(handler.Method, orPredicate));
                                        RegisterHandler<T0>(broker, handler, orPredicate);
                                    }
                                    else
                                    {
                                        list.Add(new CallbackInfo(handler.Method, filter));
                                        RegisterHandler<T0>(broker, handler, filter);
                                    }

                                    // Re-adds the list in case removeHandler dropped the key along
                                    // with the last entry.
                                    tracker[method] = list;
                                }
                            }
                        }
                        else
                        {
                            // First registration of this method: a new list with one entry is
                            // tracked and the handler registered once.
                            ICollection<CallbackInfo> list = new SafeICollection<CallbackInfo>();
                            if (null != list)
                            {
                                // handler is a object and target notation is for private or public handler within a class
                                // else it's a public static for all handler from any classes
                                object callback = (null != handler.Target) ? handler.Target : handler.Method;
                                // The callback is the target object for an instance handler, or
                                // the MethodInfo for a static one.
                                list.Add(new CallbackInfo(callback, filter));
                                tracker.Add(method, list);
                                RegisterHandler<T0>(broker, handler, filter);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add callback object into tracker for further unregistering purpose
        /// When the handler is already tracked, its filters are chained with an OrPredicate
        /// </summary>
        /// <typeparam name="T0"></typeparam>
        /// <param name="tracker"></param>
        /// <param name="handler"></param>
        /// <param name="filter"></param>
        private void addHandler<T0>(CustomBroker<T0> broker, IDictionary<MethodInfo, ICollection<CallbackInfo>> tracker, Action<T0> handler, IPredicate<T0> filter)
        {
            // CustomBroker<T0> twin of the ISubscriptionService overload: the same merge steps,
            // but calling the CustomBroker overloads of RegisterHandler and removeHandler, so
            // changes to one overload belong in both.
            if (null != handler)
            {
                MethodInfo method = handler.Method;
                if (null != method)
                {
                    lock (TrackerLock)
                    {
                        if (tracker.ContainsKey(method))
                        {
                            ICollection<CallbackInfo> list = tracker[method];
                            if (null != list)
                            {
                                if (null != handler.Target) // Not a public static handler
                                {
                                    List<CallbackInfo> existing = new List<CallbackInfo>();
                                    foreach (CallbackInfo item in list)
                                    {
                                        // Entries for other objects bound to the same method are
                                        // not merged with this target.
                                        if (item.callback == handler.Target)
                                        {
                                            existing.Add(item);
                                        }
                                    }

                                    if (existing.Count > 0)
                                    {
                                        int counter = 0;
                                        OrPredicate<T0> orPredicate = new OrPredicate<T0>();
                                        foreach (CallbackInfo item in existing)
                                        {
                                            if (null != item.filter<T0>())
                                            {
                                                orPredicate.AddPredicate(item.filter<T0>());
                                                counter++;
                                            }
                                        }

                                        // This removeHandler overload skips entries of other
                                        // targets; for a static handler it removes the first entry
                                        // of the list.
                                        removeHandler<T0>(broker, tracker, handler);

                                        if (counter > 0)
                                        {
                                            orPredicate.AddPredicate(filter);
                                            list.Add(new CallbackInfo(handler.Target, orPredicate));
                                            RegisterHandler<T0>(broker, handler, orPredicate);
                                        }
                                        else
                                        {
                                            list.Add(new CallbackInfo(handler.Target, filter));
                                            RegisterHandler<T0>(broker, handler, filter);
                                        }

                                        // Restores the method key if removeHandler dropped it with
                                        // the list's last entry.
                                        tracker[method] = list;
                                    }
                                    else
                                    {
                                        list.Add(new CallbackInfo(handler.Target, filter));
                                        tracker[method] = list;
                                        RegisterHandler<T0>(broker, handler, filter);
                                    }
                                }
                                else // Public static handler, no object linked, simply delete the one with filter and obtain another one
                                {
                                    // public static handler can't input object as a reference
                                    int counter = 0;
                                    OrPredicate<T0> orPredicate = new OrPredicate<T0>();
                                    foreach (CallbackInfo item in list)
                                    {
                                        if (null != item.filter<T0>())
                                        {
                                            orPredicate.AddPredicate(item.filter<T0>());
                                            counter++;
                                        }
                                    }

                                    // Removes one tracked entry and unregisters the old broker
                                    // registration before the combined registration replaces it.
                                    removeHandler<T0>(broker, tracker, handler);

                                    if (counter > 0)
                                    {
                                        orPredicate.AddPredicate(filter);
                                        list.Add(new CallbackInfo(handler.Method, orPredicate));
                                        RegisterHandler<T0>(broker, handler, orPredicate);
                                    }
                                    else
                                    {
                                        list.Add(new CallbackInfo(handler.Method, filter));
                                        RegisterHandler<T0>(broker, handler, filter);
                                    }

                                    // Re-adds the list in case removeHandler dropped the key.
                                    tracker[method] = list;
                                }
                            }
                        }
                        else
                        {
                            ICollection<CallbackInfo> list = new SafeICollection<CallbackInfo>();
                            if (null != list)
                            {
                                // handler is a object and target notation is for private or public handler within a class
                                // else it's a public static for all handler from any classes
                                object callback = (null != handler.Target) ? handler.Target : handler.Method;
                                // Seeds the list with one entry, whose callback is the target
                                // object or, for a static handler, the MethodInfo.
                                list.Add(new CallbackInfo(callback, filter));
                                tracker.Add(method, list);
                                RegisterHandler<T0>(broker, handler, filter);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove entry from tracker and unregister the handler from the broker
        /// </summary>
        /// <typeparam name="T0"></typeparam>
        /// <param name="broker"></param>
        /// <param name="tracker"></param>
        /// <param name="handler"></param>
        private void removeHandler<T0>(CustomBroker<T0> broker, IDictionary<MethodInfo, ICollection<CallbackInfo>> tracker, Action<T0> handler)
        {
            // A null handler, or one with no Method, is ignored.
            if (null != handler)
            {
                MethodInfo method = handler.Method;
                if (null != method)
                {
                    lock (TrackerLock)
                    {
                        // An untracked method leads to no broker call at all, so a handler not
                        // registered through addHandler is never unregistered here.
                        if (tracker.ContainsKey(method))
                        {
                            ICollection<CallbackInfo> list = tracker[method];
                            if (null != list)
                            {
                                foreach (CallbackInfo item in list)
                                {
                                    // The tracker keys handlers by their MethodInfo, so the same
                                    // method of another object shares the list: only the entry
                                    // of this handler's own target is removed.
                                    if (null != handler.Target && item.callback != handler.Target)
                                    {
                                        continue;
                                    }
                                    // Checked before removal: taking out the last entry also drops
                                    // the method key, so addHandler re-inserts the list when it
                                    // adds the replacement.
                                    if (list.Count == 1)
                                    {
                                        tracker.Remove(method);
                                    }
                                    // The broker is unregistered before the tracked entry goes,
                                    // one Unregister call per removed entry.
                                    broker.Unregister(handler);
                                    // The break that follows also keeps the foreach from advancing
                                    // over the list it has just changed.
                                    list.Remove(item);
                                    // The loop exits after the first entry it removes, so one call
                                    // removes one tracked entry and unregisters the handler once.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove entry from tracker and unregister the handler from the broker
        /// </summary>
        /// <typeparam name="T0"></typeparam>
        /// <param name="broker"></param>
        /// <param name="tracker"></param>
        /// <param name="handler"></param>
        private void removeHandler<T0>(ISubscriptionService broker, IDictionary<MethodInfo, ICollection<CallbackInfo>> tracker, Action<T0> handler)
        {
            // A null handler, or one with no Method, is ignored.
            if (null != handler)
            {
                MethodInfo method = handler.Method;
                if (null != method)
                {
                    lock (TrackerLock)
                    {
                        // An untracked method leads to no broker call at all.
                        if (tracker.ContainsKey(method))
                        {
                            ICollection<CallbackInfo> list = tracker[method];
                            if (null != list)
                            {
                                foreach (CallbackInfo item in list)
                                {
                                    // An entry is removed only when its callback is the same
                                    // object reference as the handler's target, or as its method
                                    // for a static handler, as addHandler tracks it.
                                    if (item.callback == ((null != handler.Target) ? handler.Target : handler.Method))
                                    {
                                        // Counted before removal, so the key is dropped only when
                                        // this entry is the last one.
                                        if (list.Count == 1)
                                        {
                                            tracker.Remove(method);
                                        }
                                        // One Unregister call per matching entry removed from the
                                        // tracker.
                                        broker.Unregister<T0>(handler);
                                        list.Remove(item);
                                        // Stops after one entry, which also avoids continuing a
                                        // foreach over the changed list.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add a handler method to the broke manager to be consumed when a event is published by Publish, Send or Request
        /// </summary>
        /// <param name="handler"></param>
        public void Register(Action<T> handler)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("BrokerManager has been disposed");
            }

            // The handler must not be null, since its Method is read here; the side is chosen from
            // the method's reflected type full name.
            if (!Helper.IsNameSpaceInternal(handler.Method.ReflectedType.FullName, this))
            {
                if (m_brokerType.Equals(typeof(CustomBroker<>)))
                {
                    // External CustomBroker brokers are created with the
                    // AsyncDelegateSubscriber<T> policy on first use.
                    CustomBroker<T> broker = GetSubscriber<T>(m_ExternalBroker, typeof(AsyncDelegateSubscriber<T>)) as CustomBroker<T>;
                    if (null != broker)
                    {

                        // No filter, so the handler is registered unfiltered, or merged with any
                        // filters already tracked for this target.
                        addHandler<T>(broker, m_ExternalHandler, handler, null);
                    }
                }
                else
                {
                    // Non-CustomBroker path, with the broker created without a policy argument on
                    // first use.
                    ISubscriptionService broker = GetSubscriber<T>(m_ExternalBroker, null) as ISubscriptionService;
                    if (null != broker)
                    {

                        addHandler<T>(broker, m_ExternalHandler, handler, null);
                    }
                }
            }
            else
            {
                if (m_brokerType.Equals(typeof(CustomBroker<>)))
                {
                    // Internal CustomBroker brokers use the SyncDelegateSubscriber<T> policy on
                    // first use.
                    CustomBroker<T> broker = GetSubscriber<T>(m_InternalBroker, typeof(SyncDelegateSubscriber<T>)) as CustomBroker<T>;
                    if (null != broker)
                    {

                        addHandler<T>(broker, m_InternalHandler, handler, null);
                    }
                }
                else
                {
                    ISubscriptionService broker = GetSubscriber<T>(m_InternalBroker, null) as ISubscriptionService;
                    if (null != broker)
                    {

                        addHandler<T>(broker, m_InternalHandler, handler, null);
                    }
                }
            }
        }

        /// <summary>
        /// Add a conditional to the brokermanager
        /// Register a scenario which indicates only the events that meet the conditional will be consumed in the handler function
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="filter"></param>        
        public void Register(Action<T> handler, IPredicatable<T> filter)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("BrokerManager has been disposed");
            }

            // Same routing as Register(Action<T>); the handler must not be null.
            if (!Helper.IsNameSpaceInternal(handler.Method.ReflectedType.FullName, this))
            {
                if (m_brokerType.Equals(typeof(CustomBroker<>)))
                {
                    CustomBroker<T> broker = GetSubscriber<T>(m_ExternalBroker, typeof(AsyncDelegateSubscriber<T>)) as CustomBroker<T>;
                    if (null != broker)
                    {

                        // The wrapper is created even for a null filter, so addHandler always
                        // receives a non-null filter and registers through the filtered overload.
                        addHandler<T>(broker, m_ExternalHandler, handler, new PredicateWrapper<T>(filter));
                    }
                }
                else
                {
                    ISubscriptionService broker = GetSubscriber<T>(m_ExternalBroker, null) as ISubscriptionService;
                    if (null != broker)
                    {

                        // Each call builds a new PredicateWrapper, so repeated registrations
                        // accumulate wrappers inside the merged OR.
                        addHandler<T>(broker, m_ExternalHandler, handler, new PredicateWrapper<T>(filter));
                    }
                }
            }
            else
            {
                if (m_brokerType.Equals(typeof(CustomBroker<>)))
                {
                    CustomBroker<T> broker = GetSubscriber<T>(m_InternalBroker, typeof(SyncDelegateSubscriber<T>)) as CustomBroker<T>;
                    if (null != broker)
                    {

                        addHandler<T>(broker, m_InternalHandler, handler, new PredicateWrapper<T>(filter));
                    }
                }
                else
                {
                    ISubscriptionService broker = GetSubscriber<T>(m_InternalBroker, null) as ISubscriptionService;
                    if (null != broker)
                    {

                        // Internal non-CustomBroker path with the same wrapping.
                        addHandler<T>(broker, m_InternalHandler, handler, new PredicateWrapper<T>(filter));
                    }
                }
            }
        }

        /// <summary>
        /// Unregister from broker with a subscriber who implemented the ISubscribable
        /// The subscriber doesn't need to implement normal registering handler
        /// </summary>
        /// <param name="subscriber"></param>
        public void Unregister(ISubscribeable<T> subscriber)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("BrokerManager has been disposed");
            }

            // A null subscriber is ignored.
            if (null != subscriber)
            {
                // Side chosen by the subscriber type's namespace, as in Register, so it resolves
                // to the same broker map.
                if (!Helper.IsNameSpaceInternal(subscriber.GetType().Namespace, this))
                {
                    if (m_brokerType.Equals(typeof(CustomBroker<>)))
                    {
                        // The two-argument overload creates the broker for T when none exists, so
                        // this call can create a broker even when nothing was registered.
                        CustomBroker<T> broker = GetSubscriber<T>(m_ExternalBroker, typeof(AsyncDelegateSubscriber<T>)) as CustomBroker<T>;
                        if (null != broker)
                        {
                            // Only subscribers that Register recorded are unregistered; others are
                            // ignored.
                            if (m_ExternalInstance.Contains(subscriber))
                            {
                                // Removed from tracking before the broker call; the broker then
                                // receives a new SubscriberWrapper around the same subscriber.
                                m_ExternalInstance.Remove(subscriber);
                                broker.Unregister(new SubscriberWrapper<T>(subscriber));
                            }
                        }
                    }
                    else
                    {
                        // Non-CustomBroker path; the broker is created without a policy argument
                        // when missing.
                        ISubscriptionService broker = GetSubscriber<T>(m_ExternalBroker, null) as ISubscriptionService;
                        if (null != broker)
                        {
                            if (m_ExternalInstance.Contains(subscriber))
                            {
                                m_ExternalInstance.Remove(subscriber);
                                broker.Unregister<T>(new SubscriberWrapper<T>(subscriber));
                            }
                        }
                    }
                }
                else
                {
                    if (m_brokerType.Equals(typeof(CustomBroker<>)))
                    {
                        // Internal CustomBroker broker, created with the SyncDelegateSubscriber<T>
                        // policy when missing.
                        CustomBroker<T> broker = GetSubscriber<T>(m_InternalBroker, typeof(SyncDelegateSubscriber<T>)) as CustomBroker<T>;
                        if (null != broker)
                        {
                            if (m_InternalInstance.Contains(subscriber))
                            {
                                m_InternalInstance.Remove(subscriber);
                                broker.Unregister(new SubscriberWrapper<T>(subscriber));
                            }
                        }
                    }
                    else
                    {
                        ISubscriptionService broker = GetSubscriber<T>(m_InternalBroker, null) as ISubscriptionService;
                        if (null != broker)
                        {
                            if (m_InternalInstance.Contains(subscriber))
                            {
                                m_InternalInstance.Remove(subscriber);
                                broker.Unregister<T>(new SubscriberWrapper<T>(subscriber));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unregister from broker with a delegate
        /// </summary>
        /// <param name="handler"></param>
        public void Unregister(Action<T> handler)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("BrokerManager has been disposed");
            }

            // The handler must not be null; the side is chosen as in Register(Action<T>), so
            // removal reaches the tracker it was added to.
            if (!Helper.IsNameSpaceInternal(handler.Method.ReflectedType.FullName, this))
            {
                if (m_brokerType.Equals(typeof(CustomBroker<>)))
                {
                    // This path creates the broker for T when none exists, before looking the
                    // handler up in the tracker.
                    CustomBroker<T> broker = GetSubscriber<T>(m_ExternalBroker, typeof(AsyncDelegateSubscriber<T>)) as CustomBroker<T>;
                    if (null != broker)
                    {
                        removeHandler<T>(broker, m_ExternalHandler, handler);
                    }
                }
                else
                {
                    // Lookup-only overload: without an existing broker for T nothing is
                    // unregistered or removed from the tracker.
                    ISubscriptionService broker = GetSubscriber<T>(m_ExternalBroker) as ISubscriptionService;
                    if (null != broker)
                    {
                        removeHandler<T>(broker, m_ExternalHandler, handler);
                    }
                }
            }
            else
            {
                if (m_brokerType.Equals(typeof(CustomBroker<>)))
                {
                    CustomBroker<T> broker = GetSubscriber<T>(m_InternalBroker, typeof(SyncDelegateSubscriber<T>)) as CustomBroker<T>;
                    if (null != broker)
                    {
                        removeHandler<T>(broker, m_InternalHandler, handler);
                    }
                }
                else
                {
                    // Internal non-CustomBroker path, lookup-only as on the external side.
                    ISubscriptionService broker = GetSubscriber<T>(m_InternalBroker) as ISubscriptionService;
                    if (null != broker)
                    {
                        removeHandler<T>(broker, m_InternalHandler, handler);
                    }
                }
            }
        }

        /// <summary>
        /// For legacy submit out external handler dispatching
        /// </summary>
        public ISubscriptionService SubscriptionBroker
        {
            get
            {
                // Returns null before any external broker for T exists, after Dispose cleared the
                // maps, or when the stored broker is not an ISubscriptionService; no disposed
                // check is made here.
                ISubscriptionService broker = GetSubscriber<T>(m_ExternalBroker) as ISubscriptionService;
                return broker;
            }
        }

        /// <summary>
        /// Broker will publish notifiation into this and let all objects who regiestrted to this broker receive the message
        /// </summary>
        /// <typeparam name="T0"></typeparam>
        /// <param name="obj"></param>
        public IBrokerPublisher Publish<T0>(T0 obj)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("BrokerManager has been disposed");
            }

            // Internal broker first, then external, so internal subscribers see each object before
            // external ones.
            IPublishingService<T0> broker;
            // Lookup-only: a missing broker, or one that is not an IPublishingService<T0>, is
            // skipped without error; this class creates brokers only under typeof(T).
            broker = GetSubscriber<T0>(m_InternalBroker) as IPublishingService<T0>;
            if (null != broker)
            {
                broker.Publish(obj);
            }
            broker = GetSubscriber<T0>(m_ExternalBroker) as IPublishingService<T0>;
            if (null != broker)
            {
                broker.Publish(obj);
            }
            // Returns the manager itself as IBrokerPublisher.
            return this;
        }

        #region IDisposable Members
        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers. 
        /// </summary> 
        public void Dispose()
        {
            // Finalization is suppressed after the managed cleanup.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Once set, the public register, unregister, Subscriber and Publish methods throw
        /// ObjectDisposedException.
        /// </summary>
        [NonSerialized]
        private Boolean disposed = false;
        /// <summary>
        /// Protected implementation of Dispose pattern. 
        /// </summary> 
        /// <param name="disposing">true-"normal dispose" from Dispose; false-"finalizer dispose" from destructor;</param>
        private void Dispose(bool disposing)
        {
            // A second Dispose call does nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    // Do "normal dispose" actions:
                    // Declare all locals outside the "dispose child objects" loop
                    KeyValuePair<Type, object> myCurrentItem;
                    IDisposable myDisposableItem;
                    if (null != m_ExternalBroker)
                    {
                        // Disposes each stored broker that implements IDisposable; brokers that do
                        // not are only dropped by Clear.
                        foreach (KeyValuePair<Type, object> item in m_ExternalBroker)
                        {
                            myCurrentItem = item;
                            myDisposableItem = myCurrentItem.Value as IDisposable;
                            if (null != myDisposableItem)
                            {
                                myDisposableItem.Dispose();
                            }
                        }
                        m_ExternalBroker.Clear();
                    }

                    // Internal brokers are disposed and cleared the same way.
                    if (null != m_InternalBroker)
                    {
                        foreach (KeyValuePair<Type, object> item in m_InternalBroker)
                        {
                            myCurrentItem = item;
                            myDisposableItem = myCurrentItem.Value as IDisposable;
                            if (null != myDisposableItem)
                            {
                                myDisposableItem.Dispose();
                            }
                        }
                        m_InternalBroker.Clear();
                    }
                    if (null != m_ExternalInstance)
                    {
                        m_ExternalInstance.Clear();
                    }
                    if (null != m_InternalInstance)
                    {
                        m_InternalInstance.Clear();
                    }

                    // Trackers are cleared without Unregister calls, since their brokers have
                    // already been disposed.
                    if (null != m_ExternalHandler)
                    {
                        m_ExternalHandler.Clear();
                    }
                    if (null != m_InternalHandler)
                    {
                        m_InternalHandler.Clear();
                    }
                } // end if (disposing)

                // Set whether or not disposing was true, so the flag marks the object as unusable
                // in both cases.
                disposed = true;
            } // end if (!disposed)
        }
        #endregion
    } // class

} // namespace
