/*
 * Publish/subscribe broker that keeps a list of subscribers behind one lock and delivers each
 * notified value to those whose filter accepts it. A plain handler delegate is wrapped in an
 * instance of a policy type, created by reflection from the handler and a filter. When no filter
 * is given, one is built from the subscription attributes on the handler's method. Notify copies
 * the list under the lock and then calls the subscribers outside it. An exception from one
 * subscriber is logged and handed to OnNotificationException, and the loop goes on to the rest.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Exceptions.Broker;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Platform.Commons.Protocols;


namespace Torravan.Enterprise.Model.ComponentModel
{
  /// <summary>
  /// ESDK custom broker for inter-thread communication.
  /// </summary>
  [Serializable]
  public class CustomBroker<T> : BrokerServiceBase<T>
  {

    #region Constructors / Destructors

    public CustomBroker()
    {
      // With no argument, handlers are wrapped in SyncDelegateSubscriber.
      m_PolicyType = typeof(SyncDelegateSubscriber<T>);
      subscribers = new List<ISubscriber<T>>();
      subscribersLock = new object();
    }
    
    /// <summary>
    /// Initializes the <see cref="CustomBroker{T}"/> class.
    /// </summary>
    /// <param name="publisherPolicyType">Type of the publisher policy.</param>
    public CustomBroker(Type publisherPolicyType)
    {
      // If the type is null, abstract, not a class, or lacks the interface, m_PolicyType stays
      // null; construction still succeeds, but delegate registration later throws BrokerException.
      if (publisherPolicyType != null)
      {
        if (publisherPolicyType.IsClass && !publisherPolicyType.IsAbstract)
        {
          // The interface is matched by its generic name only, so its type argument is not
          // compared with T.
          if (publisherPolicyType.GetInterface(typeof (IDelegateSubscriber<T>).Name, false) != null)
          {
            m_PolicyType = publisherPolicyType;
          }
        }
      }
      subscribers = new List<ISubscriber<T>>();
      subscribersLock = new object();
    }

    /// <summary>
    /// Initializes the <see cref="CustomBroker{T}"/> class.
    /// </summary>
    /// <param name="wrapper">type of the wrapper.</param>
    /// <param name="capacity">The capacity.</param>
    public CustomBroker(Type wrapper, int capacity) : base(capacity)
    {
      if (wrapper != null)
      {
        if (wrapper.IsClass && !wrapper.IsAbstract)
        {
          if (wrapper.GetInterface(typeof (IDelegateSubscriber<T>).Name, false) != null)
          {
            m_PolicyType = wrapper;
          }
        }
      }
      // The capacity only presizes the list, which still grows when more subscribers register.
      subscribers = new List<ISubscriber<T>>(capacity);
      subscribersLock = new object();
    }

    #endregion

    
    #region Public Properties

    public Type Subscriber
    {
      get
      {
        // This is null when the constructor rejected the given type.
        return m_PolicyType;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Attribute kinds are tried in a fixed order and the first match decides. Each filter is cast
    /// with as, so the result is null when it does not implement IPredicate&lt;T0&gt;. An
    /// unrecognised attribute also yields null, which callers read as no filter.
    /// </summary>
    protected virtual IPredicate<T0> GetFilter<T0>(SubscriptionAttribute filterAttribute)
    {
      IPredicate<T0> filter = null;

      var attr = filterAttribute as MessageFilterAttribute;
      if (attr != null)
      {
        filter = new MessageFilter(attr.IsNegated, attr.ProtocolDescription) as IPredicate<T0>;
        return filter;
      }

      var idAttr = filterAttribute as MessageIdFilterAttribute;
      if (idAttr != null)
      {
       // The id, name and range kinds build their ProtocolDescription from SdkName and
       // ProtocolName, while the plain message filter takes the attribute's ProtocolDescription
       // directly.
       filter = new MessageIdFilter(idAttr.IsNegated, new ProtocolDescription(idAttr.SdkName,idAttr.ProtocolName), idAttr.MessageId) as IPredicate<T0>;
        return filter;
      }

      var nameAttr = filterAttribute as MessageNameFilterAttribute;
      if (nameAttr != null)
      {
        filter = new MessageNameFilter(nameAttr.IsNegated, new ProtocolDescription(nameAttr.SdkName, nameAttr.ProtocolName), nameAttr.MessageName) as IPredicate<T0>;
        return filter;
      }

      var rangeAttr = filterAttribute as MessageRangeFilterAttribute;
      if (rangeAttr != null)
      {
        filter = new MessageRangeFilter(rangeAttr.IsNegated, new ProtocolDescription(rangeAttr.SdkName, rangeAttr.ProtocolName), rangeAttr.MessagesRange) as IPredicate<T0>;
        return filter;
      }

     return filter;
    } 


    #region IBroker<T> Implementation /Subscription Methods/

    public override void Register(Action<T> handler)
    {
      if (handler == null)
      {
        throw new ArgumentNullException("handler", "Handler is null");
      }

      IPredicate<T> filter = null;
      // Inherited attributes are read too, because inherit is true.
      var attrs = (SubscriptionFilterAttribute[])
               handler.Method.GetCustomAttributes(typeof(SubscriptionFilterAttribute), true);

      if (attrs != null)
      {
        if (attrs.Length == 1)
        {
          filter = GetFilter<T>(attrs[0]);
        }
        else if (attrs.Length > 1)
        {
          // Several attributes are joined with OR, so a message passes when any one of their
          // filters accepts it.
          var orPredicate = new OrPredicate<T>();
          int count = 0;
          foreach (var attribute in attrs)
          {
            // An attribute is added to the OR only when GetFilter maps it to a predicate; an
            // unknown kind yields null and is left out.
            var propertyFilter = GetFilter<T>(attribute);
            if (propertyFilter != null)
            {
              orPredicate.AddPredicate(propertyFilter);
              count++;
              continue;
            }

          }
          // If no attribute mapped to a filter, filter stays null and the handler gets every
          // message. Example: three attributes of unknown kinds leave count at 0, so the handler
          // is not filtered at all.
          if(count > 0)
          {
            filter = orPredicate;
          }
        }
      }

      // The duplicate check and the wrapping happen in the overload below.
      Register(handler, filter);
    }

    /// <seealso cref="IBroker{T}.Register(ISubscriber{T})"/>
    public virtual void Register(ISubscriber<T> subscriber)
    {
      if (subscriber == null)
      {
        throw new ArgumentNullException("subscriber", "Subscriber is null.");
      }

      lock (subscribersLock)
      {
        // Contains uses the subscriber's own equality, so registering the same subscriber twice
        // throws.
        if (subscribers.Contains(subscriber))
        {
          throw new ArgumentException("subscriber is already registered.", "subscriber");
        }

        subscribers.Add(subscriber);
      }
    }

    /// <seealso cref="IBroker{T}.Register(Action{T},IPredicate{T})"/>
    public virtual void Register(Action<T> handler, IPredicate<T> filter)
    {
      if (handler == null)
      {
        throw new ArgumentNullException("handler", "Handler is null.");
      }
      lock (subscribersLock)
      {
        foreach (var subscriber in subscribers)
        {
          var delegateSubscriber = subscriber as IDelegateSubscriber<T>;
          // A handler is rejected if any delegate subscriber already wraps it, even when a
          // different filter is given now.
          if (delegateSubscriber != null && delegateSubscriber.Handler == handler)
          {
            throw new ArgumentException("Handler is already registered.", "handler");
          }
        }
        if (m_PolicyType == null)
        {
          throw new BrokerException("No Delegate registered");
        }

        // The policy type needs a public constructor taking the handler and the filter, or
        // Activator.CreateInstance throws.
        var delegateSub =
          Activator.CreateInstance(m_PolicyType, handler, filter) as IDelegateSubscriber<T>;

        subscribers.Add(delegateSub);
      }
    }

    /// <seealso cref="IBroker{T}.Unregister(Action{T})"/>
    public virtual void Unregister(Action<T> handler)
    {
      if (handler == null)
      {
        throw new ArgumentNullException("handler", "Handler is null.");
      }

      lock (subscribersLock)
      {
        foreach (var subscriber in subscribers)
        {
          var delegateSubscriber = subscriber as IDelegateSubscriber<T>;
          if (delegateSubscriber != null && delegateSubscriber.Handler == handler)
          {
            // Returning right after Remove matters: going on with the foreach over the changed
            // list would throw InvalidOperationException.
            subscribers.Remove(delegateSubscriber);
            return;
          }
        }
      }
      // Reached only when no delegate subscriber wraps this handler.
      throw new ArgumentException("Handler is not registered.", "handler");
    }

    /// <seealso cref="IBroker{T}.Unregister(ISubscriber{T})"/>
    public virtual void Unregister(ISubscriber<T> subscriber)
    {
      if (subscriber == null)
      {
        throw new ArgumentNullException("subscriber", "Subscriber is null.");
      }

      lock (subscribersLock)
      {
        // Remove returns false when the subscriber is absent, which becomes an ArgumentException.
        if (!subscribers.Remove(subscriber))
        {
          throw new ArgumentException("Subscriber is not registered.", "subscriber");
        }
      }
    }
    #endregion Subscription Methods

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Notify(T obj)
    {
      ISubscriber<T>[] notifyList = null;
      lock (subscribersLock)
      {
        // Prepare
        notifyList = new ISubscriber<T>[subscribers.Count];

        // Handlers run on this snapshot outside the lock, so one that registers or unregisters
        // during notification does not disturb this loop. The change takes effect from the next
        // Notify.
        subscribers.CopyTo(notifyList);

        if (Logger.IsDebugEnabled)
        {
          Logger.DebugFormat("Notifying {0} subscribers...", subscribers.Count);
        }
      }
        // Notify
        int notificationCount = 0;
        foreach (var subscriber in notifyList)
      {
        try
        {
          // A null filter accepts every value.
          if (subscriber.Filter == null || subscriber.Filter.Invoke(obj))
          {
            // The extra info line is written only for envelopes of IInteraction and only when
            // ELogger.esdkLog is set. Each missing part is printed as "?".
            var envelope = obj as Envelope.IEnvelope<Interaction.IInteraction>;
            if (envelope != null)
            {
              var subscriptionSDK = subscriber as IDelegateSubscriber<T>;
              var logger = ELogger.esdkLog;
              if (logger != null)
              {
                var strbuilder = new System.Text.StringBuilder();
                strbuilder.Append("Notifying");
                strbuilder.Append(" [DN] ");
                strbuilder.Append(envelope.Header != null && envelope.Header.CurrentContext != null ? (string)envelope.Header.CurrentContext.msg["ThisDN"] : "?");
                strbuilder.Append(" [Id] ");
                strbuilder.Append(envelope.Body != null ? envelope.Body.Id : "?");
                strbuilder.Append(" [State] ");
                strbuilder.Append(envelope.Header != null && envelope.Header.CurrentContext != null ? envelope.Header.CurrentContext.ContextState.ToString() : "?");
                strbuilder.Append(" [Method] ");
                strbuilder.Append(subscriptionSDK != null ? subscriptionSDK.Handler.Method.ToString() : "?");
                logger.Info(strbuilder.ToString());
              }
            }
            subscriber.Handle(obj);
            if (Logger.IsDebugEnabled)
            {
              Logger.DebugFormat("Subscriber {0} ({1}) with messageFilter {2} was notified.",
                 subscriber, notificationCount, subscriber.Filter);
            }
          }
        }
        catch (Exception e)
        {
          if (Logger.IsErrorEnabled)
          {
            Logger.ErrorFormat("Subscriber {0} ({1}) with messageFilter {2} had exception {3}.",
               subscriber, notificationCount, subscriber.Filter, e);
          }

          // Notification
          OnNotificationException(subscriber, e);
        }

        // This counts every subscriber visited, including those filtered out or failing. Example:
        // with three subscribers, one filtered out and one throwing, the count ends at 3.
        notificationCount++;
      }

      if (Logger.IsDebugEnabled)
      {
        Logger.DebugFormat("Subscribers {0} of {1} were notified.", notificationCount, subscribers.Count);
      }
    }

    protected override void OnNotificationException(ISubscriber<T> subscriber, Exception e)
    {
      if (Logger.IsErrorEnabled)
      {
        // Only the exception message is logged here, while Notify has already logged the full
        // exception.
        Logger.ErrorFormat("Subscriber {0} with messageFilter {1} had exception {2}.", subscriber, subscriber.Filter, e.Message);
      }    
    }

    #endregion

    /// <summary>
    /// Null when a constructor rejected the requested policy type.
    /// </summary>
    private Type m_PolicyType;
    /// <summary>
    /// Every change to this list is made while holding subscribersLock.
    /// </summary>
    private readonly List<ISubscriber<T>> subscribers;
    private readonly object subscribersLock;
  }
}
