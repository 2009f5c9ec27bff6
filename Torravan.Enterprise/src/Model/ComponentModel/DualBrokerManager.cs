/*
 * Keeps two sets of per-event-type brokers, external and internal, and sends each subscriber
 * object or delegate handler to one set according to Helper.IsNameSpaceInternal. Brokers are built
 * lazily by closing the configured generic broker type over T and cached per T; for CustomBroker<>
 * the external side gets an asynchronous delegate policy and the internal side a synchronous one.
 * Registered subscribers and handlers are tracked so duplicates are skipped, Count and GetList can
 * report them, and Unregister can undo them. Publish delivers to the internal broker before the
 * external one.
 */
namespace Torravan.Enterprise.Model.ComponentModel
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Reflection;

	using Torravan.Enterprise.Exceptions.Broker;
	using Torravan.Enterprise.Commons;
	using Torravan.Platform.ApplicationBlocks.Commons;
	using Torravan.Platform.ApplicationBlocks.Commons.Broker;

	/// <summary>
	/// BrokerManager Class
	/// </summary>
	[Obsolete]
	public class DualBrokerManager : IDisposable, IBrokerManager
	{
		/// <summary>
		/// Open generic broker definition, such as BrokerService&lt;&gt;, which GetSubscriber
		/// closes over each event type T; it must take exactly one type argument or MakeGenericType
		/// throws.
		/// </summary>
		private Type m_brokerType;
		private object m_parent;
		
		/// <summary>
		/// Set by Dispose(bool) and checked at the top of Subscriber, Register, Unregister and
		/// Publish, which then throw ObjectDisposedException.
		/// </summary>
		private bool disposed;
		/// <summary>
		/// Broker caches keyed by typeof(T), holding the broker built on first use; external and
		/// internal code get separate brokers for the same T.
		/// </summary>
		[NonSerialized]
		private IDictionary<Type, object> m_ExternalBroker = new SafeIDictionary<Type, object>();
		[NonSerialized]
		private IDictionary<Type, object> m_InternalBroker = new SafeIDictionary<Type, object>();
		/// <summary>
		/// Subscriber objects registered on each side. Membership is checked without regard to T,
		/// so an object already listed is not registered again for another event type.
		/// </summary>
		private ICollection<Object> m_ExternalInstance = new SafeICollection<object>();
		private ICollection<Object> m_InternalInstance = new SafeICollection<object>();
		/// <summary>
		/// Handler trackers: each handler method maps to the delegate targets registered with it,
		/// with string.Empty standing in for a static method's missing target.
		/// </summary>
		private IDictionary<MethodInfo, ICollection<Object>> m_ExternalHandler = new SafeIDictionary<MethodInfo, ICollection<Object>>();
		private IDictionary<MethodInfo, ICollection<Object>> m_InternalHandler = new SafeIDictionary<MethodInfo, ICollection<Object>>();

		public DualBrokerManager(object instance)
		{
			m_parent = instance;
			m_brokerType = typeof(BrokerService<>);
		}

		/// <summary>
		/// Comparing brokerType with typeof(CustomBroker&lt;&gt;) later selects the CustomBroker
		/// code paths, so it should be passed as an open generic definition.
		/// </summary>
		public DualBrokerManager(object instance, Type brokerType)
		{
			m_parent = instance;
			m_brokerType = brokerType;
		}

		public object Parent
		{
			get { return m_parent; }
			// Assignment only takes effect while a parent is already set; a manager built with a
			// null parent keeps it null.
			set { if (m_parent != null) m_parent = value; }
		}

		public Type BrokerType
		{
			get { return m_brokerType; }
		}

		protected object GetBroker<T>(IDictionary<Type, object> list, Type publisherPolicy)
		{
			if ((object)this.m_brokerType is CustomBroker<T>)
				return GetSubscriber<T>(list, publisherPolicy) as CustomBroker<T>;
			else return GetSubscriber<T>(list, publisherPolicy) as ISubscriptionService;
		}

		/// <summary>
		/// Lookup only: returns the cached broker for T or null and never creates one, so Publish
		/// and Unregister(Action) leave types without a broker untouched.
		/// </summary>
		protected virtual object GetSubscriber<T>(IDictionary<Type, object> list)
		{
			object result = null;
			if (list == null)
				throw new ArgumentNullException("list", "No collection for broker reference");

			if (list.ContainsKey(typeof(T))) result = list[typeof(T)];
			return result;
		}

		/// <summary>
		/// Returns the cached broker for T, or builds one on first use and caches it under
		/// typeof(T); a null list throws ArgumentNullException.
		/// </summary>
		protected virtual object GetSubscriber<T>(IDictionary<Type, object> list, Type publisherPolicy)
		{
			object result = null;

			if (list == null)
				throw new ArgumentNullException("list", "No collection for broker reference");

			if (list.ContainsKey(typeof(T))) result = list[typeof(T)];
			else
			{
				// Example: with the default type and T = string, BrokerService<string> is created
				// through its parameterless constructor; a non-null publisherPolicy is instead
				// passed as the single constructor argument.
				Type t = m_brokerType.MakeGenericType(new Type[] { typeof(T) });
				if (publisherPolicy != null)
					result = Activator.CreateInstance(t, publisherPolicy);
				else
					result = Activator.CreateInstance(t);

				if (result != null)
					list.Add(typeof(T), result);
			}
			return result;
		}

		/// <summary>
		/// The Count property represents the total number of subscribers
		/// </summary>
		public int Count
		{
			get
			{
				// The total is the tracked subscriber objects on both sides plus
				// HelperBroker.GetCounter's figure for each handler map.
				int eh = HelperBroker.GetCounter(m_ExternalHandler);
				int ih = HelperBroker.GetCounter(m_InternalHandler);

				return (m_ExternalInstance.Count + m_InternalInstance.Count + eh + ih);
			}
		}

		/// <summary>
		/// The GetList provides a way for of retrieving instances based on flag type.
		/// </summary>
		/// <returns></returns>
		public IEnumerable GetList(Type targetObject, ItemLocation flag)
		{
			// Gathers into one array: matching instances via HelperBroker.AddToMap, then handler
			// MethodInfo keys. An External or All flag includes the external side, and an Internal
			// or All flag the internal side.
			ArrayList tmp = new ArrayList();

			if (m_ExternalInstance != null)
			{
				if ((flag & ItemLocation.External) == ItemLocation.External || (flag & ItemLocation.All) == ItemLocation.All)
				{
					HelperBroker.AddToMap(m_ExternalInstance, targetObject, tmp);
				}
			}

			if (m_InternalInstance != null)
			{
				if ((flag & ItemLocation.Internal) == ItemLocation.Internal || (flag & ItemLocation.All) == ItemLocation.All)
				{
					HelperBroker.AddToMap(m_InternalInstance, targetObject, tmp);
				}
			}

			if (m_ExternalHandler != null)
			{
				if ((flag & ItemLocation.External) == ItemLocation.External || (flag & ItemLocation.All) == ItemLocation.All)
				{
					// Handler keys are only reported when targetObject is exactly
					// typeof(MethodInfo); a base or derived type yields none of them.
					if (targetObject.Equals(typeof(MethodInfo)))
					{
						foreach (KeyValuePair<MethodInfo, ICollection<object>> i in m_ExternalHandler)
						{
							KeyValuePair<MethodInfo, ICollection<object>> s = i;
							tmp.Add(s.Key);
						}
					}
				}
			}

			if (m_InternalHandler != null)
			{
				if ((flag & ItemLocation.Internal) == ItemLocation.Internal || (flag & ItemLocation.All) == ItemLocation.All)
				{
					if (targetObject.Equals(typeof(MethodInfo)))
					{
						foreach (KeyValuePair<MethodInfo, ICollection<object>> i in m_InternalHandler)
						{
							KeyValuePair<MethodInfo, ICollection<object>> s = i;
							tmp.Add(s.Key);
						}
					}
				}
			}

			// ToArray copies, so later registrations do not change the returned array.
			return tmp.ToArray();
		}

		public IEnumerable<T> GetList<T>(ItemLocation flag)
		{
			// Same gathering as the non-generic overload with typeof(T) as the target.
			// ToArray(typeof(T)) builds a typed T[] and throws InvalidCastException if any
			// gathered element is not a T.
			ArrayList tmp = new ArrayList();

			if (m_ExternalInstance != null)
			{
				if ((flag & ItemLocation.External) == ItemLocation.External || (flag & ItemLocation.All) == ItemLocation.All)
				{
					HelperBroker.AddToMap(m_ExternalInstance, typeof(T), tmp);
				}
			}

			if (m_InternalInstance != null)
			{
				if ((flag & ItemLocation.Internal) == ItemLocation.Internal || (flag & ItemLocation.All) == ItemLocation.All)
				{
					HelperBroker.AddToMap(m_InternalInstance, typeof(T), tmp);
				}
			}

			if (m_ExternalHandler != null)
			{
				if ((flag & ItemLocation.External) == ItemLocation.External || (flag & ItemLocation.All) == ItemLocation.All)
				{
					if (typeof(T).Equals(typeof(MethodInfo)))
					{
						foreach (KeyValuePair<MethodInfo, ICollection<object>> i in m_ExternalHandler)
						{
							KeyValuePair<MethodInfo, ICollection<object>> s = i;
							tmp.Add(s.Key);
						}
					}
				}
			}

			if (m_InternalHandler != null)
			{
				if ((flag & ItemLocation.Internal) == ItemLocation.Internal || (flag & ItemLocation.All) == ItemLocation.All)
				{
					if (typeof(T).Equals(typeof(MethodInfo)))
					{
						foreach (KeyValuePair<MethodInfo, ICollection<object>> i in m_InternalHandler)
						{
							KeyValuePair<MethodInfo, ICollection<object>> s = i;
							tmp.Add(s.Key);
						}
					}
				}
			}
			return (tmp.ToArray(typeof(T)) as T[]);
		}

		/// <summary>
		/// The Subscriber method returns a subscription wrapper over the external broker.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public IServiceSubscriber Subscriber<T>()
		{
			// Always uses the external cache with no policy. With CustomBroker<> as broker type,
			// whichever call comes first for T decides whether the cached broker was built with or
			// without the asynchronous policy that Register passes.
			if (disposed)
				throw new ObjectDisposedException("BrokerManager has been disposed");

			ISubscriptionService broker = GetSubscriber<T>(m_ExternalBroker, null) as ISubscriptionService;
			return new SubscriptionServiceWrapper(broker);
		}

		/// <summary>
		/// Register subscribers. Registering the parent itself is rejected.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="subscriber"></param>
		/// <exception cref="BrokerException">Callback cannot be set to itself</exception>
		public void Register<T>(ISubscribeable<T> subscriber)
		{
			// A null subscriber is ignored. The parent is rejected by reference identity, and then
			// the subscriber type's Namespace decides whether it goes to the internal or the
			// external broker.
			if (disposed)
				throw new ObjectDisposedException("BrokerManager has been disposed");

			if (subscriber != null)
			{
				if (m_parent != null)
				{
					if (ReferenceEquals(subscriber, m_parent))
						throw new BrokerException("Callback cannot be set to itself");
				}

				if (!Helper.IsNameSpaceInternal(subscriber.GetType().Namespace, this))
				{
					// Compared with the open CustomBroker<> definition, so a closed type such as
					// CustomBroker<int> falls to the ISubscriptionService path.
					if (this.m_brokerType.Equals(typeof(CustomBroker<>)))
					{
						// External subscribers on a CustomBroker get a broker built with
						// AsyncDelegateSubscriber<T> as its policy; if the cached broker is not a
						// CustomBroker<T>, nothing is registered.
						CustomBroker<T> broker = GetSubscriber<T>(m_ExternalBroker, typeof(AsyncDelegateSubscriber<T>)) as CustomBroker<T>;
						if (broker != null)
						{
							// The broker receives a SubscriberWrapper, while the tracker keeps the
							// raw subscriber, which is what Contains and Unregister compare
							// against.
							if (!m_ExternalInstance.Contains(subscriber))
							{
								broker.Register(new SubscriberWrapper<T>(subscriber));
								m_ExternalInstance.Add(subscriber);
							}
						}
					}
					else
					{
						ISubscriptionService broker = GetSubscriber<T>(m_ExternalBroker, null) as ISubscriptionService;
						if (broker != null)
						{
							if (!m_ExternalInstance.Contains(subscriber))
							{
								broker.Register(new SubscriberWrapper<T>(subscriber));
								m_ExternalInstance.Add(subscriber);
							}
						}
					}
				}
				// this is internal code
				else
				{
					if (this.m_brokerType.Equals(typeof(CustomBroker<>)))
					{
						// Mirrors the external path but builds the broker with
						// SyncDelegateSubscriber<T>.
						CustomBroker<T> broker = GetSubscriber<T>(m_InternalBroker, typeof(SyncDelegateSubscriber<T>)) as CustomBroker<T>;
						if (broker != null)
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
						ISubscriptionService broker = GetSubscriber<T>(m_InternalBroker, null) as ISubscriptionService;
						if (broker != null)
						{
							if (!m_InternalInstance.Contains(subscriber))
							{
								broker.Register(new SubscriberWrapper<T>(subscriber));
								m_InternalInstance.Add(subscriber);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The EventSubscription property returns this manager as the subscriber.
		/// </summary>
		public IServiceSubscriber EventSubscription
		{
			// Returns the manager itself, so subscriptions made through this property land in the
			// same caches.
			get { return this; }
		}

		/// <summary>
		/// Calls the filtered or the unfiltered Register on the broker, depending on whether a
		/// filter was supplied.
		/// </summary>
		private void RegisterHandler<T>(ISubscriptionService broker, Action<T> handler, IPredicate<T> filter)
		{
			if (filter != null)
				broker.Register<T>(handler, filter);
			else
				broker.Register<T>(handler);
		}

		private void RegisterHandler<T>(CustomBroker<T> broker, Action<T> handler, IPredicate<T> filter)
		{
			if (filter != null)
				broker.Register(handler, filter);
			else
				broker.Register(handler);
		}

		/// <summary>
		/// Registers the handler with the broker only if its method and target pair is new to the
		/// tracker. Example: instances a and b each register their own OnEvent, so the key OnEvent
		/// holds {a, b} and the broker gets two registrations; a second call with a's delegate
		/// changes nothing.
		/// </summary>
		private void addHandler<T>(ISubscriptionService broker, IDictionary<MethodInfo, ICollection<Object>> tracker, Action<T> handler, IPredicate<T> filter)
		{
			if (handler != null)
			{
				MethodInfo info = handler.Method;
				if (info != null)
				{
					ICollection<Object> collection;
					if (tracker.ContainsKey(info))
					{
						collection = tracker[info];
						// If the key exists but maps to null, the handler is neither tracked nor
						// registered.
						if (collection != null)
						{
							if (handler.Target != null)
							{
								if (!collection.Contains(handler.Target))
								{
									collection.Add(handler.Target);
									tracker[info] = collection;
									RegisterHandler<T>(broker, handler, filter);
								}
							}
							else
							{
								// Static handlers have no Target, so string.Empty marks them, and
								// a second registration of the same static method is skipped.
								if (!collection.Contains(string.Empty))
								{
									collection.Add(string.Empty);
									tracker[info] = collection;
									RegisterHandler<T>(broker, handler, filter);
								}
							}
						}
					}
					else
					{
						collection = new SafeICollection<Object>();
						if (collection != null)
						{
							Object obj = handler.Target != null ? handler.Target : string.Empty;
							collection.Add(obj);
							tracker.Add(info, collection);
							RegisterHandler<T>(broker, handler, filter);
						}
					}
				}
			}
		}

		/// <summary>
		/// CustomBroker&lt;T&gt; counterpart of the overload above, with the same de-duplication
		/// rules.
		/// </summary>
		private void addHandler<T>(CustomBroker<T> broker, IDictionary<MethodInfo, ICollection<Object>> tracker, Action<T> handler, IPredicate<T> filter)
		{
			if (handler != null)
			{
				MethodInfo info = handler.Method;
				if (info != null)
				{
					ICollection<Object> collection;
					if (tracker.ContainsKey(info))
					{
						collection = tracker[info];
						if (collection != null)
						{
							if (handler.Target != null)
							{
								if (!collection.Contains(handler.Target))
								{
									collection.Add(handler.Target);
									tracker[info] = collection;
									RegisterHandler<T>(broker, handler, filter);
								}
							}
							else
							{
								if (!collection.Contains(string.Empty))
								{
									collection.Add(string.Empty);
									tracker[info] = collection;
									RegisterHandler<T>(broker, handler, filter);
								}
							}
						}
					}
					else
					{
						collection = new SafeICollection<Object>();
						if (collection != null)
						{
							Object obj = handler.Target != null ? handler.Target : string.Empty;
							collection.Add(obj);
							tracker.Add(info, collection);
							RegisterHandler<T>(broker, handler, filter);
						}
					}
				}
			}
		}

		/// <summary>
		/// Undoes addHandler. The broker is unregistered only when this method and target pair was
		/// tracked, so unknown or repeated removals do nothing.
		/// </summary>
		private void removeHandler<T>(CustomBroker<T> broker, IDictionary<MethodInfo, ICollection<Object>> tracker, Action<T> handler)
		{
			if (handler != null)
			{
				MethodInfo info = handler.Method;
				if (info != null)
				{
					if (tracker.ContainsKey(info))
					{
						ICollection<Object> collection = tracker[info];
						if (collection != null)
						{
							if (collection.Contains(handler.Target != null ? handler.Target : string.Empty))
							{
								collection.Remove(handler.Target != null ? handler.Target : string.Empty);
								// Dropping the emptied key stops GetList from reporting a method
								// that has no targets left.
								if (0 == collection.Count)
									tracker.Remove(info);

								broker.Unregister(handler);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// ISubscriptionService counterpart with the same rules.
		/// </summary>
		private void removeHandler<T>(ISubscriptionService broker, IDictionary<MethodInfo, ICollection<Object>> tracker, Action<T> handler)
		{
			if (handler != null)
			{
				MethodInfo info = handler.Method;
				if (info != null)
				{
					if (tracker.ContainsKey(info))
					{
						ICollection<Object> collection = tracker[info];
						if (collection != null)
						{
							if (collection.Contains(handler.Target != null ? handler.Target : string.Empty))
							{
								collection.Remove(handler.Target != null ? handler.Target : string.Empty);
								if (0 == collection.Count)
									tracker.Remove(info);

								broker.Unregister(handler);
							}
						}
					}
				}
			}
		}

		public void Register<T>(Action<T> handler)
		{
			if (disposed)
				throw new ObjectDisposedException("BrokerManager has been disposed");

			// handler must be non-null, because its Method is read here before addHandler's null
			// check. Classification passes the reflected type's FullName, whereas the subscriber
			// overloads pass the type's Namespace.
			if (!Helper.IsNameSpaceInternal(handler.Method.ReflectedType.FullName, this))
			{
				if (this.m_brokerType.Equals(typeof(CustomBroker<>)))
				{
					// Same policy choice as Register(subscriber): asynchronous for external
					// handlers, synchronous for internal ones, and no filter.
					CustomBroker<T> broker = GetSubscriber<T>(m_ExternalBroker, typeof(AsyncDelegateSubscriber<T>)) as CustomBroker<T>;
					if (broker != null)
						addHandler<T>(broker, m_ExternalHandler, handler, null);
				}
				else
				{
					ISubscriptionService broker = GetSubscriber<T>(m_ExternalBroker, null) as ISubscriptionService;
					if (broker != null)
						addHandler<T>(broker, m_ExternalHandler, handler, null);
				}
			}
			// if handler is located in Designated Selrebex location
			else
			{
				if (this.m_brokerType.Equals(typeof(CustomBroker<>)))
				{
					CustomBroker<T> broker = GetSubscriber<T>(m_InternalBroker, typeof(SyncDelegateSubscriber<T>)) as CustomBroker<T>;
					if (broker != null)
						addHandler<T>(broker, m_InternalHandler, handler, null);
				}
				else
				{
					ISubscriptionService broker = GetSubscriber<T>(m_InternalBroker, null) as ISubscriptionService;
					if (broker != null)
						addHandler<T>(broker, m_InternalHandler, handler, null);
				}
			}
		}
		
		public void Register<T>(Action<T> handler, IPredicatable<T> filter)
		{
			if (disposed)
				throw new ObjectDisposedException("BrokerManager has been disposed");

			// External Code
			if (!Helper.IsNameSpaceInternal(handler.Method.ReflectedType.FullName, this))
			{
				if (this.m_brokerType.Equals(typeof(CustomBroker<>)))
				{
					CustomBroker<T> broker = GetSubscriber<T>(m_ExternalBroker, typeof(AsyncDelegateSubscriber<T>)) as CustomBroker<T>;
					if (broker != null)
						addHandler<T>(broker, m_ExternalHandler, handler, new PredicateWrapper<T>(filter));
				}
				else
				{
					ISubscriptionService broker = GetSubscriber<T>(m_ExternalBroker, null) as ISubscriptionService;
					if (broker != null)
						addHandler<T>(broker, m_ExternalHandler, handler, new PredicateWrapper<T>(filter));
				}
			}
			// if handler is located in Designated Selrebex location
			else
			{
				if (this.m_brokerType.Equals(typeof(CustomBroker<>)))
				{
					CustomBroker<T> broker = GetSubscriber<T>(m_InternalBroker, typeof(SyncDelegateSubscriber<T>)) as CustomBroker<T>;
					if (broker != null)
						addHandler<T>(broker, m_InternalHandler, handler, new PredicateWrapper<T>(filter));
				}
				else
				{
					ISubscriptionService broker = GetSubscriber<T>(m_InternalBroker, null) as ISubscriptionService;
					if (broker != null)
						addHandler<T>(broker, m_InternalHandler, handler, new PredicateWrapper<T>(filter));
				}
			}
		}

		public void Unregister<T>(ISubscribeable<T> subscriber)
		{
			if (disposed)
				throw new ObjectDisposedException("BrokerManager has been disposed");

			// Ignores null subscribers and any not tracked on the side their namespace selects. On
			// the CustomBroker path, GetSubscriber may create and cache a broker only to find
			// nothing to remove.
			if (subscriber != null)
			{
				if (!Helper.IsNameSpaceInternal(subscriber.GetType().Namespace, this))
				{
					if (this.m_brokerType.Equals(typeof(CustomBroker<>)))
					{
						CustomBroker<T> broker = GetSubscriber<T>(m_ExternalBroker, typeof(AsyncDelegateSubscriber<T>)) as CustomBroker<T>;
						if (broker != null)
						{
							if (m_ExternalInstance.Contains(subscriber))
							{
								m_ExternalInstance.Remove(subscriber);
								// The broker receives a new SubscriberWrapper rather than the
								// instance Register passed to it.
								broker.Unregister(new SubscriberWrapper<T>(subscriber));
							}
						}
					}
					else
					{
						ISubscriptionService broker = GetSubscriber<T>(m_ExternalBroker, null) as ISubscriptionService;
						if (broker != null)
						{
							if (m_ExternalInstance.Contains(subscriber))
							{
								m_ExternalInstance.Remove(subscriber);
								broker.Unregister(new SubscriberWrapper<T>(subscriber));
							}
						}
					}
				}
				else
				{
					if (this.m_brokerType.Equals(typeof(CustomBroker<>)))
					{
						CustomBroker<T> broker = GetSubscriber<T>(m_InternalBroker, typeof(SyncDelegateSubscriber<T>)) as CustomBroker<T>;
						if (broker != null)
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
						if (broker != null)
						{
							if (m_InternalInstance.Contains(subscriber))
							{
								m_InternalInstance.Remove(subscriber);
								broker.Unregister(new SubscriberWrapper<T>(subscriber));
							}
						}
					}
				}
			}
		}

		public void Unregister<T>(Action<T> handler)
		{
			if (disposed)
				throw new ObjectDisposedException("BrokerManager has been disposed");

			// The non-CustomBroker paths use the lookup-only GetSubscriber, so no broker is
			// created; the CustomBroker paths use the creating overload with the matching policy.
			if (!Helper.IsNameSpaceInternal(handler.Method.ReflectedType.FullName, this))
			{
				if (this.m_brokerType.Equals(typeof(CustomBroker<>)))
				{
					CustomBroker<T> broker = GetSubscriber<T>(m_ExternalBroker, typeof(AsyncDelegateSubscriber<T>)) as CustomBroker<T>;
					if (broker != null)
						removeHandler<T>(broker, m_ExternalHandler, handler);
				}
				else
				{
					ISubscriptionService broker = GetSubscriber<T>(m_ExternalBroker) as ISubscriptionService;
					if (broker != null)
						removeHandler<T>(broker, m_ExternalHandler, handler);
				}
			}
			else
			{
				if (this.m_brokerType.Equals(typeof(CustomBroker<>)))
				{
					CustomBroker<T> broker = GetSubscriber<T>(m_InternalBroker, typeof(SyncDelegateSubscriber<T>)) as CustomBroker<T>;
					if (broker != null)
						removeHandler<T>(broker, m_InternalHandler, handler);
				}
				else
				{
					ISubscriptionService broker = GetSubscriber<T>(m_InternalBroker) as ISubscriptionService;
					if (broker != null)
						removeHandler<T>(broker, m_InternalHandler, handler);
				}
			}
		}

		public IBrokerPublisher Publish<T>(T obj)
		{
			if (disposed)
				throw new ObjectDisposedException("BrokerManager has been disposed");

			// Types with no cached broker are skipped rather than created, and so is a broker that
			// is not an IPublishingService<T>. The manager is returned so calls can be chained.
			IPublishingService<T> internalBroker = GetSubscriber<T>(m_InternalBroker) as IPublishingService<T>;
			if (internalBroker != null) internalBroker.Publish(obj);

			IPublishingService<T> externalBroker = GetSubscriber<T>(m_ExternalBroker) as IPublishingService<T>;
			if (externalBroker != null) externalBroker.Publish(obj);

			return this;
		}

		public void Dispose()
		{
			Dispose(true);
			// SuppressFinalize follows the managed cleanup in Dispose(true).
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// Runs once. Brokers implementing IDisposable are disposed before their caches are
			// cleared, and then every tracking collection is emptied.
			if (!disposed)
			{
				if (disposing)
				{
					//empty external broker list
					if (m_ExternalBroker != null)
					{
						foreach (KeyValuePair<Type, object> i in m_ExternalBroker)
						{
							KeyValuePair<Type, object> s = i;
							IDisposable item = s.Value as IDisposable;
							if (item != null)
								item.Dispose();
						}
						m_ExternalBroker.Clear();
					}

					//empty internal broker list
					if (m_InternalBroker != null)
					{
						foreach (KeyValuePair<Type, object> i in m_InternalBroker)
						{
							KeyValuePair<Type, object> s = i;
							IDisposable item = s.Value as IDisposable;
							if (item != null)
								item.Dispose();
						}
						m_InternalBroker.Clear();
					}

					if (m_ExternalInstance != null)
						m_ExternalInstance.Clear();

					if (m_InternalInstance != null)
						m_InternalInstance.Clear();

					if (m_ExternalHandler != null)
						m_ExternalHandler.Clear();

					if (m_InternalHandler != null)
						m_InternalHandler.Clear();
				}
				// Set even when disposing is false. GetList and Count skip this check, so they
				// stay callable and see the cleared collections.
				this.disposed = true;
			}
		}
	}
}
