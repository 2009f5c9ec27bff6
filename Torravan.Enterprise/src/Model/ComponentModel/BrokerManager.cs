/*
 * Routes published objects to in-process subscribers through one broker object per payload type;
 * that broker is built on first use by closing an open generic broker type over the payload type,
 * then cached by Type. Subscribers are either ISubscribeable instances, wrapped and tracked in a
 * list, or delegates, tracked by MethodInfo and target so they can later be unregistered.
 * BrokerManager<T> fixes the payload type and OR-combines filters when a delegate is registered
 * again; the obsolete BrokerManager takes the type per call and ignores repeats. After Dispose,
 * the register, unregister, subscribe and publish calls throw ObjectDisposedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;



using Torravan.Enterprise.Commons;

using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;

namespace Torravan.Enterprise.Model.ComponentModel
{
    /// <summary>
    /// Provides additional thunk to keep the callback and filter references
    /// </summary>
    internal class CallbackInfo
    {
        /// <summary>
        /// Stored untyped, so one CallbackInfo list can hold filters for any payload type;
        /// filter&lt;T&gt;() recovers the typed predicate.
        /// </summary>
        private object m_filter;

        ///<summary>
        ///</summary>
        public CallbackInfo( object callback, object filter )
        {
            // addHandler passes the delegate's target here, or string.Empty for a static method,
            // so callback is not null on any entry it creates.
            this.callback = callback;
            m_filter = filter;
        }

        /// <summary>
        /// A reference to the subscriber
        /// </summary>
        public object callback { get; private set; }

        /// <summary>
        /// A reference to the filter if any
        /// </summary>
        public IPredicate<T> filter<T>()
        {
            // The as cast yields null when no filter was stored or when it is not an
            // IPredicate<T>, and callers then treat the entry as having no filter.
            return m_filter as IPredicate<T>;
        }
    }

    /// <summary>
    /// It is an in-process broker.
    /// The BrokerManager is invoked by a publish action.
    /// It decouples the publishers from the subscribers.
    /// The BrokerManager includes a filter mechanism: messages can be filtered when the user signs up.
    /// </summary>
    public class BrokerManager<T> : IBrokerManager<T>, IServiceSubscriber<T>, IBrokerSubscriber<T>, IBrokerPublisher, IDisposable
    {
        /// <summary>
        ///  
        /// </summary>
        [NonSerialized]
        private readonly IDictionary<Type, object> m_Broker = new SafeIDictionary<Type, object>();
        /// <summary>
        /// This open generic type is closed over each payload type in GetSubscriber. It must have
        /// exactly one type parameter and a public parameterless constructor; otherwise
        /// MakeGenericType or Activator.CreateInstance throws on the first lookup, not here.
        /// </summary>
        private Type m_brokerType;

        /// <summary>
        /// The owning object; Register(ISubscribeable&lt;T&gt;) refuses to subscribe it to its own
        /// broker.
        /// </summary>
        private object m_parent;
        /// <summary>
        /// Wrapper for exposing a class into the broker
        /// - track local instances support the deregistration
        /// </summary>
        private readonly ICollection<object> m_Instance = new SafeICollection<object>();
        /// <summary>
        /// Wrapper for exposing delegates into the broker
        /// - track local instances support the deregistration
        /// </summary>
        private readonly IDictionary<MethodInfo, ICollection<CallbackInfo>> m_Handler =
            new SafeIDictionary<MethodInfo, ICollection<CallbackInfo>>();
        /// <summary>
        /// Guards the per-method CallbackInfo lists while addHandler and removeHandler walk and
        /// change them.
        /// </summary>
        private Object TrackerLock = new Object();
        /// <summary>
        /// Set by Dispose(bool) and never cleared; the public subscribe, register, unregister and
        /// publish members check it first.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="BrokerManager"/> class.
        /// </summary>
        /// <param name="instance"></param>
        public BrokerManager( object instance )
        {
            // A null instance is accepted, and it only turns off the self-subscription check in
            // Register.
            m_parent = instance;
            // BrokerService<> is the default broker type that GetSubscriber closes over each
            // payload type.
            m_brokerType = typeof(BrokerService<>);
        }
/// <summary>
        /// Initializes a new instance of the <see cref="BrokerManager"/> class.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="brokerType"></param>
        public BrokerManager(object instance, Type brokerType)
        {
            m_parent = instance;
            // The broker type is stored without a check, so a bad type only fails when
            // GetSubscriber first closes it over a payload type.
            m_brokerType = brokerType;
        } 
    
    /// <summary>
        ///   
        /// </summary>
        public object Parent
        {
            get
            {
                // Register compares subscribers with this value by reference.
                return m_parent;
            }
            set
            {
                if (m_parent != null)
                {
                    m_parent = value;
                }
            }
        }
        
        /// <summary>
        /// Gets the subscriber.
        /// </summary>
        /// <returns></returns>
        public IServiceSubscriber<T> Subscriber( )
        {
        	if( disposed )
        	{
        		// After Dispose the broker map has been disposed and cleared, so the call stops
        		// here instead of rebuilding a broker.
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
        	// The explicit <T> passes the class's payload type, so the wrapper covers the broker
        	// for T; a broker type that does not implement ISubscriptionService makes the cast
        	// yield null, and that null is wrapped.
        	ISubscriptionService broker = GetSubscriber<T>() as ISubscriptionService;
            return new SubscriptionServiceWrapper<T>(broker);
        }

        /// <summary>
        /// Gets the type of the broker.
        /// </summary>
        /// <returns></returns>
        public Type BrokerType
        {
            get { return m_brokerType; }
        }
        /// <summary>
        /// Gets the subscriber.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected virtual object GetSubscriber<T>( )
        {
            // Returns the cached broker for T or creates it. Example: with the default type and T
            // = string, MakeGenericType gives BrokerService<string>, an instance is created
            // through its parameterless constructor and cached under typeof(string), so every
            // later call for string returns that same instance.
            object subscriber = null;
            if (m_Broker != null)
            {
                if (m_Broker.ContainsKey(typeof (T)))
                {
                    subscriber = m_Broker[typeof (T)];
                }
                else
                {
                    var mytype = m_brokerType.MakeGenericType(new[] { typeof(T) });
                    subscriber = Activator.CreateInstance(mytype);
                    
                    if (subscriber != null)
                    {
                        // Caching is what makes Register, Unregister and Publish for one type meet
                        // at the same broker, so a publish reaches the subscribers registered for
                        // that type.
                        m_Broker.Add(typeof (T), subscriber);
                    }
                }
            }
            return subscriber;
        }
        /// <summary>
        /// Gets the count of registered handlers.
        /// </summary>
        /// <value></value>
        public int Count
        {
            // Adds what HelperBroker.GetCounter reports for the delegate map to the number of
            // tracked instances.
            get { return HelperBroker.GetCounter(m_Handler) + ( m_Instance != null ? m_Instance.Count : 0 ); }
        }
/// <summary>
        /// Gets the list of registered instances or delegates.
        /// </summary>
        /// <param name="targetObject"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public IEnumerable GetList(Type targetObject, ItemLocation flag)
        {
            ArrayList list = new ArrayList();
            // Items are collected only when flag carries the External bit or all bits of All; any
            // other flag returns an empty array.
            if (((flag & ItemLocation.External) == ItemLocation.External) || ((flag & ItemLocation.All) == ItemLocation.All))
            {
                if (m_Instance != null)
                {
                    // Tracked instances go to HelperBroker.AddToMap together with targetObject and
                    // the result list.
                    HelperBroker.AddToMap(m_Instance, targetObject, list);
                }

                if (m_Handler != null)
                {
                    foreach (KeyValuePair<MethodInfo, ICollection<CallbackInfo>> item in m_Handler )
                    {
                        // Delegates appear only when MethodInfo is asked for, and each registered
                        // method appears once as a key, however many targets it has.
                        if (targetObject.Equals(typeof(MethodInfo)))
                        {
                            list.Add(item.Key);
                        }
                    }
                }
            }
            // Returns an object[], whatever targetObject was.
            return list.ToArray();
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <typeparam name="U"></typeparam>
        /// <param name="flag">The flag.</param>
        /// <returns></returns>
        public IEnumerable<U> GetList<U>(ItemLocation flag)
        {
            ArrayList list = new ArrayList();
            if (((flag & ItemLocation.External) == ItemLocation.External) || ((flag & ItemLocation.All) == ItemLocation.All))
            {
                if (m_Instance != null)
                {
                    // Same selection as the non-generic GetList, with U as the target type.
                    HelperBroker.AddToMap(m_Instance, typeof(U), list);
                }

                if (m_Handler != null)
                {
                    if (typeof(U).Equals(typeof(MethodInfo)))
                    {
                        foreach (KeyValuePair<MethodInfo, ICollection<CallbackInfo>> item in m_Handler )
                        {
                            list.Add(item.Key);
                        }
                    }
                }
            }

            // ToArray(typeof(U)) builds a U[], which the as cast returns; an empty list gives an
            // empty U[].
            return list.ToArray(typeof(U)) as U[];
        }
        /// <summary>
        /// Gets the event subscription.
        /// </summary>
        /// <value>The event subscription.</value>
        public IServiceSubscriber<T> EventSubscription
        {
            // Returns the manager itself through its IServiceSubscriber<T> interface.
            get { return this; }
        }
        /// <summary>
        /// Registers an instance.
        /// </summary>
        public void Register( ISubscribeable<T> subscriber )
        {
        	if( disposed )
        	{
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
        	if( subscriber != null )
            {
                // This check only runs when a parent was given; passing the owner itself throws
                // ArgumentException.
                if( m_parent != null )
                {
                    if( ReferenceEquals( subscriber, m_parent ) )
                    {
                        throw new ArgumentException( "Callback cannot be set to itself" );
                    }
                }
                ISubscriptionService broker = GetSubscriber<T>() as ISubscriptionService;
                if( broker != null )
                {
                    // m_Instance makes a repeated Register of the same subscriber do nothing, so
                    // the broker gets one wrapper for it.
                    if (!m_Instance.Contains(subscriber))
                    {
                        // The broker registration comes before tracking; if broker.Register
                        // throws, the subscriber is not recorded and can be registered again
                        // later.
                        broker.Register(new SubscriberWrapper<T>(subscriber));
                        m_Instance.Add(subscriber);
                    }
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="broker"></param>
        /// <param name="handler"></param>
        /// <param name="filter"></param>
        private void RegisterHandler<T>(ISubscriptionService broker, Action<T> handler, IPredicate<T> filter)
        {
        	// Picks the broker overload: with a null filter the handler is registered on its own,
        	// otherwise it is registered together with the filter.
        	if( filter != null )
            {
                broker.Register(handler, filter);
            }
            else
            {
                broker.Register(handler);
            }

        }
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="broker"></param>
        /// <param name="handler"></param>
        /// <param name="filter"></param>
        private void addHandler<T>(ISubscriptionService broker, Action<T> handler, IPredicate<T> filter)
        {
            // Tracks delegates by MethodInfo, with one CallbackInfo per target (string.Empty for a
            // static method). A method seen for the first time gets a new list and a plain broker
            // registration. A repeat registration unregisters the delegate and registers it again
            // under the OR of the earlier filter and the new one. Each repeat path adds one entry
            // and has removeHandler take one away, so a method keeps at most one entry per target.
            if( handler != null )
            {
				object target;
        		MethodInfo method = handler.Method;
                if( method != null )
                {
                    // This is a known method, so the delegate has been registered before for this
                    // or another target, and the work is done under TrackerLock.
                    if( m_Handler.ContainsKey( method ) )
                    {
                    	ICollection<CallbackInfo> objects = m_Handler[ method ];
                        lock (
                            TrackerLock
                        )
                        {
                            if (objects != null)
                            {
                                // For an instance method, only entries for this same target object
                                // are merged; entries for other instances of the same method keep
                                // their own registrations.
                                if (handler.Target != null)
                                {
                                    List<CallbackInfo> previousFilters = new List<CallbackInfo>();
                                    foreach (var srcFilter in objects)
                                    {
                                        CallbackInfo info = srcFilter;
                                        // == on two object-typed values compares references, so
                                        // only the very same target instance matches, not an equal
                                        // one.
                                        if (info.callback == handler.Target)
                                            previousFilters.Add(info);
                                    }
                                    // remove AND combine in a composite filter
                                    if (previousFilters.Count > 0)
                                    {
                                        int count = 0;
                                        // The composite holds every earlier typed filter for this
                                        // target, and the new filter joins it as long as at least
                                        // one earlier filter existed.
                                        OrPredicate<T> composite = new OrPredicate<T>();
                                        foreach (CallbackInfo srcFilter in previousFilters)
                                        {
                                            CallbackInfo info = srcFilter;
                                            // Entries without a filter, or with a filter for
                                            // another payload type, are skipped because
                                            // filter<T>() returns null for them.
                                            if (info.filter<T>() != null)
                                            {
                                                composite.AddPredicate(info.filter<T>());
                                                ++count;
                                            }
                                        }
                                        // When no earlier filter existed, count stays 0 and the
                                        // delegate is registered below with the new filter alone.
                                        if (count > 0 && filter != null)
                                            composite.AddPredicate(filter);
                                        // Example: Register(h, f1) stores one entry for h.Target;
                                        // Register(h, f2) then finds it, builds f1 OR f2, appends
                                        // a second entry, and removeHandler takes one entry off
                                        // and unregisters h. The broker ends up holding h once,
                                        // under f1 OR f2.
                                        objects.Add(new CallbackInfo(handler.Target, filter));
                                        // This must run before RegisterHandler so the old broker
                                        // registration is gone and the delegate is not registered
                                        // twice. The entry added just above ensures that a match
                                        // is found, and the nested lock on TrackerLock does not
                                        // block, because Monitor locks can be re-entered by the
                                        // thread that holds them.
                                        removeHandler<T>(broker, handler);
                                        if (count > 0)
                                            RegisterHandler<T>(broker, handler, composite);
                                        else
                                            RegisterHandler<T>(broker, handler, filter);
                                    }
                                    else
                                    {
                                        // This is the first registration for this target on a
                                        // method already known through other targets, so the
                                        // delegate is registered with its own filter and the
                                        // others are left alone.
                                        objects.Add(new CallbackInfo(handler.Target, filter));
                                        m_Handler[method] = objects;
                                        RegisterHandler<T>(broker, handler, filter);
                                    }
                                }
                                else
                                {
                                    // A static method has no target, so each of its entries
                                    // carries string.Empty, and all of them are merged into one
                                    // composite.
                                    int count = 0;
                                    OrPredicate<T> composite = new OrPredicate<T>();
                                    foreach (CallbackInfo srcFilter in objects)
                                    {
                                        CallbackInfo info = srcFilter;
                                        if (info.filter<T>() != null)
                                        {
                                            composite.AddPredicate(info.filter<T>());
                                            ++count;
                                        }
                                    }
                                    if (count > 0 && filter != null)
                                        composite.AddPredicate(filter);
                                    // string.Empty marks the missing target, and removeHandler
                                    // compares against that same string.Empty reference.
                                    objects.Add(new CallbackInfo(string.Empty, filter));
                                    m_Handler[method] = objects;
                                    // Drops the previous broker registration before the combined
                                    // one is added; the entry appended above ensures a match
                                    // exists.
                                    removeHandler<T>(broker, handler);
                                    if (count > 0)
                                    {
                                        RegisterHandler<T>(broker, handler, composite);
                                    }
                                    else
                                        RegisterHandler<T>(broker, handler, filter);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Add a new handler
                        var filters = new SafeICollection<CallbackInfo>();
                        if (filters != null)
                        {
                            // Static methods are tracked under string.Empty so that every entry
                            // has a non-null callback for removeHandler to compare.
                            target = handler.Target != null ? handler.Target : string.Empty;
                            filters.Add(new CallbackInfo(target, filter));
                            m_Handler.Add(method, filters);
                            // A first registration uses only its own filter, or none when the
                            // filter is null.
                            RegisterHandler<T>(broker, handler, filter);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="broker"></param>
        /// <param name="handler"></param>
        private void removeHandler<T>(ISubscriptionService broker, Action<T> handler)
        {
            // Undoes one tracked registration: it finds the first entry whose callback is this
            // delegate's target (string.Empty for a static method), removes it, drops the method
            // key when the list becomes empty, and unregisters the delegate from the broker. A
            // method or target that was never registered leaves everything unchanged.
            if( handler != null )
            {
                MethodInfo method = handler.Method;
                if( method != null )
                {
                    if( m_Handler.ContainsKey( method ) )
                    {
                        ICollection<CallbackInfo> objects = m_Handler[method];
                        if (objects != null)
                        {
                            // This lock is taken again when addHandler calls in while it already
                            // holds TrackerLock, and Monitor allows that on the same thread.
                            lock (
                                TrackerLock
                            )
                            {
                                foreach (CallbackInfo srcFilter in objects)
                                {
                                    // The entry's filter plays no part here; only the target
                                    // reference decides the match, as in addHandler.
                                    if (srcFilter.callback == ( handler.Target != null ? handler.Target : string.Empty ))
                                    {
                                        // The collection is changed only right before break, so
                                        // the enumerator never moves on over the changed list.
                                        objects.Remove(srcFilter);
                                        if( objects.Count == 0 )
                                        {
                                            // Dropping the empty key keeps GetList from listing a
                                            // method that has no registrations.
                                            m_Handler.Remove( method );
                                        }
                                        // Unregisters the delegate that was passed in, once, for
                                        // the single entry removed.
                                        broker.Unregister( handler );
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
        /// Registers a delegate with no filter.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public void Register(Action<T> handler)
        {
        	if( disposed )
        	{
        		// Example: after Register(h, f1), this overload passes a null filter, so h is
        		// registered again under an OR that holds only f1 and stays filtered.
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
            ISubscriptionService broker = GetSubscriber<T>() as ISubscriptionService;
            if( broker != null )
            {
                // A null handler is ignored by addHandler.
                addHandler( broker, handler, null );
            }
        }

        /// <summary>
        /// Registers a delegate with a filter.
        /// </summary>
        /// <param name="handler">The handler.</param>
        /// <param name="filter">The filter.</param>
        public void Register(Action<T> handler, IPredicatable<T> filter)
        {
        	if( disposed )
        	{
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
            ISubscriptionService broker = GetSubscriber<T>() as ISubscriptionService;
            if( broker != null )
            {
                // The IPredicatable is wrapped even when it is null, so addHandler gets a non-null
                // filter from this overload.
                addHandler( broker, handler, new PredicateWrapper<T>( filter ) );
            }
        }
        /// <summary>
        /// Unregisters an instance.
        /// </summary>
        /// <param name="subscriber"></param>
        public void Unregister(ISubscribeable<T> subscriber)
        {
        	if( disposed )
        	{
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
        	if( subscriber != null )
            {
                ISubscriptionService broker = GetSubscriber<T>() as ISubscriptionService;
                if( broker != null )
                {
                    // Only tracked subscribers reach the broker. Tracking is dropped first, and
                    // then a new SubscriberWrapper around the same subscriber is passed, not the
                    // one made at registration.
                    if (m_Instance.Contains(subscriber))
                    {
                        m_Instance.Remove(subscriber);
                        broker.Unregister(new SubscriberWrapper<T>(subscriber));
                    }
                }
            }
        }

        /// <summary>
        /// Unregisters a delegate.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public void Unregister(Action<T> handler)
        {
        	if( disposed )
        	{
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
            ISubscriptionService broker = GetSubscriber<T>() as ISubscriptionService;
            if( broker != null )
            {
                // Because addHandler keeps one entry per method and target, one call removes a
                // delegate however many times it was registered for the same target.
                removeHandler( broker, handler );
            }
        }

        /// <summary>
        /// Gets the underlying subscription broker.
        /// </summary>
        public ISubscriptionService SubscriptionBroker
        {
            get
            {
                // This is the same lookup that Subscriber() uses, but it returns the broker itself
                // and does not check for disposal.
                ISubscriptionService broker = GetSubscriber<T>() as ISubscriptionService;
                return broker;
            }
        }

        /// <summary>
        /// Publishes an entity.
        /// </summary>
        /// <typeparam name="T0"></typeparam>
        /// <param name="obj">The obj.</param>
        public IBrokerPublisher Publish<T0>(T0 obj)
        {
        	if( disposed )
        	{
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
            // T0 does not have to be T: publishing another type uses, and if needed creates, that
            // type's own broker. T0 is inferred from the argument's compile-time type. If the
            // broker does not implement IPublishingService<T0>, nothing is published and no error
            // is raised.
            IPublishingService<T0> broker = GetSubscriber<T0>() as IPublishingService<T0>;
            if( broker != null )
                broker.Publish(obj);
            // Returns the manager so that publishes can be chained.
            return this;
        }

        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) does the work once; later calls find disposed set and do nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the brokers and the registered instances and delegates.
        /// </summary>
        private void Dispose( bool disposing )
        {
            // The guard makes a second Dispose a no-op.
            if( !disposed )
            {
                if( disposing )
                {
                    if( m_Broker != null )
                    {
                        foreach (KeyValuePair<Type, object> item in m_Broker )
                        {
                            // Each broker that implements IDisposable is disposed before the map
                            // is cleared; other brokers are only dropped.
                            IDisposable delInstance = item.Value as IDisposable;
                            if( delInstance != null )
                            {
                                delInstance.Dispose();
                            }
                        }
                        m_Broker.Clear();
                    }

                    if( m_Instance != null )
                    {
                        // Tracked instances and delegates are forgotten without being unregistered
                        // one by one, because the brokers holding their registrations were
                        // disposed and cleared above.
                        m_Instance.Clear();
                    }

                    if( m_Handler != null )
                    {
                        m_Handler.Clear();
                    }
                }
                // Note disposing has been done.
                disposed = true;
            }
        }
}

   /// <summary>
    /// It is an in-process broker.
    /// The BrokerManager is invoked by a publish action.
    /// It decouples the publishers from the subscribers.
    /// The BrokerManager includes a filter mechanism: messages can be filtered when the user signs up.
    /// </summary>
    [Obsolete]
    public class BrokerManager : IBrokerManager, IServiceSubscriber, IBrokerSubscriber, IBrokerPublisher, IDisposable
    {
        /// <summary>
        ///  
        /// </summary>
        [NonSerialized]
        private readonly IDictionary<Type, object> m_Broker = new SafeIDictionary<Type, object>();
        /// <summary>
        /// This works as in BrokerManager&lt;T&gt;: it is an open generic type with one parameter,
        /// closed over each type passed to the generic methods.
        /// </summary>
        private Type m_brokerType;

        /// <summary>
        /// Register&lt;T&gt; compares subscribers with this value by reference.
        /// </summary>
        private object m_parent;
        /// <summary>
        /// Wrapper for exposing a class into the broker
        /// - track local instances support the deregistration
        /// </summary>
        private readonly ICollection<object> m_Instance = new SafeICollection<object>();
        /// <summary>
        /// Wrapper for exposing delegates into the broker
        /// - track local instances support the deregistration
        /// </summary>
        private readonly IDictionary<MethodInfo, ICollection<Object>> m_Handler =
            new SafeIDictionary<MethodInfo, ICollection<Object>>();
        /// <summary>
        /// Set once by Dispose(bool); the public subscribe, register, unregister and publish
        /// members check it.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="BrokerManager"/> class.
        /// </summary>
        /// <param name="instance"></param>
        public BrokerManager( object instance )
        {
            m_parent = instance;
            // BrokerService<> is the default broker type.
            m_brokerType = typeof(BrokerService<>);
        }
/// <summary>
        /// Initializes a new instance of the <see cref="BrokerManager"/> class.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="brokerType"></param>
        public BrokerManager(object instance, Type brokerType)
        {
            m_parent = instance;
            // A bad broker type only fails at the first GetSubscriber call.
            m_brokerType = brokerType;
        } 
    
    /// <summary>
        ///   
        /// </summary>
        public object Parent
        {
            get
            {
                return m_parent;
            }
            set
            {
                if (m_parent != null)
                {
                    m_parent = value;
                }
            }
        }
        /// <summary>
        /// Gets the subscriber.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IServiceSubscriber Subscriber<T>( )
        {
        	if( disposed )
        	{
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
        	// Each call may use a different T, and the broker for that T is created on first use.
        	ISubscriptionService broker = GetSubscriber<T>() as ISubscriptionService;
            return new SubscriptionServiceWrapper(broker);
        }

        /// <summary>
        /// Gets the type of the broker.
        /// </summary>
        /// <returns></returns>
        public Type BrokerType
        {
            get { return m_brokerType; }
        }

        /// <summary>
        /// Gets the subscriber.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected virtual object GetSubscriber<T>( )
        {
            // Example: Register<int>(h) and then Publish<string>(s) use two separate brokers,
            // cached under typeof(int) and typeof(string), so h does not see s.
            object subscriber = null;
            if (m_Broker != null)
            {
                if (m_Broker.ContainsKey(typeof (T)))
                {
                    subscriber = m_Broker[typeof (T)];
                }
                else
                {
                    var mytype = m_brokerType.MakeGenericType(new[] { typeof(T) });
                    subscriber = Activator.CreateInstance(mytype);
                    
                    if (subscriber != null)
                    {
                        // The cached instance is shared by every later call for the same type.
                        m_Broker.Add(typeof (T), subscriber);
                    }
                }
            }
            return subscriber;
        }


        /// <summary>
        /// Gets the count of registered handlers.
        /// </summary>
        /// <value></value>
        public int Count
        {
            // Adds what HelperBroker.GetCounter reports for the target map to the number of
            // tracked instances.
            get { return HelperBroker.GetCounter(m_Handler) + ( m_Instance != null ? m_Instance.Count : 0 ); }
        }

        /// <summary>
        /// Gets the list of registered instances or delegates.
        /// </summary>
        /// <param name="targetObject"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public IEnumerable GetList(Type targetObject, ItemLocation flag)
        {
            ArrayList list = new ArrayList();
            // Only the External bit or all bits of All select items; any other flag returns an
            // empty array.
            if (((flag & ItemLocation.External) == ItemLocation.External) || ((flag & ItemLocation.All) == ItemLocation.All))
            {
                if (m_Instance != null)
                {
                    HelperBroker.AddToMap(m_Instance, targetObject, list);
                }

                if (m_Handler != null)
                {
                    foreach (KeyValuePair<MethodInfo, ICollection<Object>> item in m_Handler )
                    {
                        // Each registered method is listed once, and only when MethodInfo is asked
                        // for.
                        if (targetObject.Equals(typeof(MethodInfo)))
                        {
                            list.Add(item.Key);
                        }
                    }
                }
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="flag">The flag.</param>
        /// <returns></returns>
        public IEnumerable<T> GetList<T>(ItemLocation flag)
        {
            ArrayList list = new ArrayList();
            if (((flag & ItemLocation.External) == ItemLocation.External) || ((flag & ItemLocation.All) == ItemLocation.All))
            {
                if (m_Instance != null)
                {
                    HelperBroker.AddToMap(m_Instance, typeof(T), list);
                }

                if (m_Handler != null)
                {
                    if (typeof(T).Equals(typeof(MethodInfo)))
                    {
                        foreach (KeyValuePair<MethodInfo, ICollection<Object>> item in m_Handler )
                        {
                            list.Add(item.Key);
                        }
                    }
                }
            }

            // Returns a T[], which is empty when nothing matched.
            return list.ToArray(typeof(T)) as T[];
        }

        /// <summary>
        /// Gets the event subscription.
        /// </summary>
        /// <value>The event subscription.</value>
        public IServiceSubscriber EventSubscription
        {
            // Returns the manager itself through its IServiceSubscriber interface.
            get { return this; }
        }

        /// <summary>
        /// Registers an instance.
        /// </summary>
        public void Register<T>( ISubscribeable<T> subscriber )
        {
        	if( disposed )
        	{
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
        	if( subscriber != null )
            {
                if( m_parent != null )
                {
                    // Subscribing the owner to itself throws, but only when a parent was given.
                    if( ReferenceEquals( subscriber, m_parent ) )
                    {
                        throw new ArgumentException( "Callback cannot be set to itself" );
                    }
                }
                ISubscriptionService broker = GetSubscriber<T>() as ISubscriptionService;
                if( broker != null )
                {
                    // A repeated Register of the same subscriber does nothing.
                    if (!m_Instance.Contains(subscriber))
                    {
                        // The broker is registered before tracking, so a subscriber whose broker
                        // registration throws is not recorded.
                        broker.Register(new SubscriberWrapper<T>(subscriber));
                        m_Instance.Add(subscriber);
                    }
                }
            }
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="broker"></param>
        /// <param name="handler"></param>
        /// <param name="filter"></param>
        private void RegisterHandler<T>(ISubscriptionService broker, Action<T> handler, IPredicate<T> filter)
        {
            // Registers with the filter only when one is given.
            if( filter != null )
            {
                broker.Register(handler, filter);
            }
            else
            {
                broker.Register(handler);
            }

        }
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="broker"></param>
        /// <param name="handler"></param>
        /// <param name="filter"></param>
        private void addHandler<T>(ISubscriptionService broker, Action<T> handler, IPredicate<T> filter)
        {
            // Keeps the targets for each method directly, without filters. A repeat registration
            // of the same method and target, or of the same static method, is ignored, so a second
            // filter is never applied; a new target is added and registered with its own filter.
            if( handler != null )
            {
                MethodInfo method = handler.Method;
                if( method != null )
                {
                    if( m_Handler.ContainsKey( method ) )
                    {
                        ICollection<Object> filters = m_Handler[method];
                        if (filters != null)
                        {
                            if (handler.Target != null)
                            {
                                // Example: Register<int>(h, f1) and then Register<int>(h, f2) for
                                // the same instance leave h registered once, under f1 only.
                                if (!filters.Contains(handler.Target))
                                {
                                    filters.Add(handler.Target);
                                    m_Handler[method] = filters;
                                    RegisterHandler<T>(broker, handler, filter);
                                }
                            }
                            else
                            {
                                // string.Empty stands for the target of a static method, so all
                                // registrations of that method share one marker.
                                if (!filters.Contains(string.Empty))
                                {
                                    filters.Add(string.Empty);
                                    m_Handler[method] = filters;
                                    RegisterHandler<T>(broker, handler, filter);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Add a new handler
                        var filters = new SafeICollection<Object>();
                        if (filters != null)
                        {
                            // The first registration of a method records its target, or
                            // string.Empty for a static method.
                            object target = handler.Target != null ? handler.Target : string.Empty;
                            filters.Add(target);
                            m_Handler.Add(method, filters);
                            RegisterHandler<T>(broker, handler, filter);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="broker"></param>
        /// <param name="handler"></param>
        private void removeHandler<T>(ISubscriptionService broker, Action<T> handler)
        {
            // Removes the target (or string.Empty) from the method's list, drops an emptied key,
            // and unregisters the delegate; delegates that were not tracked are ignored.
            if( handler != null )
            {
                MethodInfo method = handler.Method;
                if( method != null )
                {
                    if( m_Handler.ContainsKey( method ) )
                    {
                        ICollection<Object> filters = m_Handler[method];
                        if (filters != null)
                        {
                            // Contains and Remove use the collection's own matching against the
                            // same value that addHandler stored.
                            if (filters.Contains(handler.Target != null ? handler.Target : string.Empty ))
                            {
                                filters.Remove(handler.Target != null ? handler.Target : string.Empty);
                                if( filters.Count == 0 )
                                {
                                    // Dropping the emptied key keeps GetList from listing the
                                    // method.
                                    m_Handler.Remove( method );
                                }
                                broker.Unregister( handler );
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Registers a delegate with no filter.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="handler">The handler.</param>
        public void Register<T>(Action<T> handler)
        {
        	if( disposed )
        	{
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
            ISubscriptionService broker = GetSubscriber<T>() as ISubscriptionService;
            if( broker != null )
            {
                // A null handler is ignored by addHandler.
                addHandler( broker, handler, null );
            }
        }

        /// <summary>
        /// Registers a delegate with a filter.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="handler">The handler.</param>
        /// <param name="filter">The filter.</param>
        public void Register<T>(Action<T> handler, IPredicatable<T> filter)
        {
        	if( disposed )
        	{
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
            ISubscriptionService broker = GetSubscriber<T>() as ISubscriptionService;
            if( broker != null )
            {
                // The wrapper is created even for a null filter, so addHandler gets a non-null
                // filter from this overload.
                addHandler( broker, handler, new PredicateWrapper<T>( filter ) );
            }
        }
        /// <summary>
        /// Unregisters an instance.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="subscriber"></param>
        public void Unregister<T>(ISubscribeable<T> subscriber)
        {
        	if( disposed )
        	{
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
        	if( subscriber != null )
            {
                ISubscriptionService broker = GetSubscriber<T>() as ISubscriptionService;
                if( broker != null )
                {
                    // Tracking is dropped first, and then a new SubscriberWrapper around the same
                    // subscriber goes to the broker.
                    if (m_Instance.Contains(subscriber))
                    {
                        m_Instance.Remove(subscriber);
                        broker.Unregister(new SubscriberWrapper<T>(subscriber));
                    }
                }
            }
        }

        /// <summary>
        /// Unregisters a delegate.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="handler">The handler.</param>
        public void Unregister<T>(Action<T> handler)
        {
        	if( disposed )
        	{
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
            ISubscriptionService broker = GetSubscriber<T>() as ISubscriptionService;
            if( broker != null )
            {
                // Since a repeat of one method and target is never added twice, one call removes
                // it.
                removeHandler( broker, handler );
            }
        }

        /// <summary>
        /// Publishes an entity.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj">The obj.</param>
        public IBrokerPublisher Publish<T>(T obj)
        {
        	if( disposed )
        	{
        		throw new ObjectDisposedException( "BrokerManager has been disposed" );
        	}
            // T is inferred from the argument's compile-time type, so an object held in a
            // base-typed variable goes to the base type's broker. A broker that does not implement
            // IPublishingService<T> means nothing is published and no error is raised.
            IPublishingService<T> broker = GetSubscriber<T>() as IPublishingService<T>;
            if( broker != null )
                broker.Publish(obj);
            // Returns the manager so that publishes can be chained.
            return this;
        }

        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) does the work once; later calls do nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the brokers and the registered instances and delegates.
        /// </summary>
        private void Dispose( bool disposing )
        {
            if( !disposed )
            {
                if( disposing )
                {
                    if( m_Broker != null )
                    {
                        foreach (KeyValuePair<Type, object> item in m_Broker )
                        {
                            // Each broker that implements IDisposable is disposed before the map
                            // is cleared.
                            IDisposable delInstance = item.Value as IDisposable;
                            if( delInstance != null )
                            {
                                delInstance.Dispose();
                            }
                        }
                        m_Broker.Clear();
                    }

                    if( m_Instance != null )
                    {
                        // Tracking is dropped without per-item unregistering, because the brokers
                        // were disposed and cleared above.
                        m_Instance.Clear();
                    }

                    if( m_Handler != null )
                    {
                        m_Handler.Clear();
                    }
                }
                // Note disposing has been done.
                disposed = true;
            }
        }
    }

}
