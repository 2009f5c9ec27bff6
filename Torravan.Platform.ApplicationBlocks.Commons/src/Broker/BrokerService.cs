/*
 * Delivers each published object to every registered subscriber whose filter accepts it,
 * synchronously, on the publisher's thread. Handlers are wrapped in DelegateSubscriber so that
 * both kinds of subscriber sit in one list, which a lock guards. Notify works on a copy of that
 * list, so subscribers may register or unregister while being notified, and the change applies
 * from the next publish. A failing subscriber is logged and the others still receive the object.
 * BrokerService also accepts subscriptions through the non-generic interface by casting them to T.
 */
using System;
using System.Collections.Generic;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.ApplicationBlocks.Commons.Broker
{
  /// <summary>
  /// In-process broker of one message type: subscribers (objects, or delegates with a filter)
  /// get each published object their filter accepts, in the publisher's thread.
  /// </summary>
  [Serializable]
  public abstract class BrokerServiceBase<T> : AbstractLogEnabled, ISubscriptionService<T>, IPublishingService<T>, IDisposable
  {
    private readonly List<ISubscriber<T>> subscribers;

    /// <summary>
    /// 16 is only the list's starting capacity; more subscribers can be added.
    /// </summary>
    protected BrokerServiceBase() : this(16) { }

    protected BrokerServiceBase(int capacity)
    {
      subscribers = new List<ISubscriber<T>>(capacity);
    }

    /// <summary>
    /// Wraps a bare handler so it can sit in the same list as object subscribers. Handler is kept
    /// so that Unregister(Action) can compare against it.
    /// </summary>
    private class DelegateSubscriber : ISubscriber<T>
    {
      public Action<T> Handler;
      public IPredicate<T> Filter { get; set; }
      public void Handle(T obj) { Handler(obj); }
    }

    public virtual void Register(ISubscriber<T> subscriber)
    {
      if (subscriber == null) throw new ArgumentNullException("subscriber");
      // The same subscriber can be added twice, and it then gets each object twice.
      lock (subscribers) subscribers.Add(subscriber);
    }

    public virtual void Register(Action<T> handler)
    {
      Register(handler, null);
    }

    public virtual void Register(Action<T> handler, IPredicate<T> filter)
    {
      if (handler == null) throw new ArgumentNullException("handler");
      Register(new DelegateSubscriber { Handler = handler, Filter = filter });
    }

    public virtual void Unregister(ISubscriber<T> subscriber)
    {
      // List.Remove drops only the first matching entry.
      lock (subscribers) subscribers.Remove(subscriber);
    }

    public virtual void Unregister(Action<T> handler)
    {
      // Removes every wrapper of this handler, duplicates included, comparing by delegate
      // equality. Subscribers registered as objects are not touched.
      lock (subscribers)
        subscribers.RemoveAll(s => s is DelegateSubscriber && ((DelegateSubscriber)s).Handler == handler);
    }

    /// <summary>
    /// Publish is not virtual; subclasses change delivery by overriding Notify.
    /// </summary>
    public void Publish(T obj)
    {
      Notify(obj);
    }

    protected virtual void Notify(T obj)
    {
      ISubscriber<T>[] list;
      lock (subscribers) list = subscribers.ToArray();
      foreach (var subscriber in list)
      {
        try
        {
          // An exception thrown by the filter is caught the same way as one thrown by Handle.
          if (subscriber.Filter == null || subscriber.Filter.Invoke(obj))
            subscriber.Handle(obj);
        }
        catch (Exception e)
        {
          OnNotificationException(subscriber, e);
        }
      }
    }

    /// <summary>
    /// Override to react to a failure differently; the default only logs it.
    /// </summary>
    protected virtual void OnNotificationException(ISubscriber<T> subscriber, Exception e)
    {
      Logger.Error("Subscriber " + subscriber + " failed", e);
    }

    public virtual void Dispose()
    {
      // Clearing the list does not stop later registrations.
      lock (subscribers) subscribers.Clear();
    }
  }

  /// <summary>
  /// The default broker; also subscribable through the untyped interface (its type only).
  /// </summary>
  [Serializable]
  public class BrokerService<T> : BrokerServiceBase<T>, ISubscriptionService
  {
    public BrokerService() { }
    public BrokerService(int capacity) : base(capacity) { }

    /// <summary>
    /// These casts throw InvalidCastException when the TM argument does not convert to its T form.
    /// </summary>
    void ISubscriptionService.Register<TM>(ISubscriber<TM> subscriber) { Register((ISubscriber<T>)subscriber); }
    void ISubscriptionService.Register<TM>(Action<TM> handler) { Register((Action<T>)(object)handler); }
    void ISubscriptionService.Register<TM>(Action<TM> handler, IPredicate<TM> filter) { Register((Action<T>)(object)handler, (IPredicate<T>)filter); }
    void ISubscriptionService.Unregister<TM>(ISubscriber<TM> subscriber) { Unregister((ISubscriber<T>)subscriber); }
    void ISubscriptionService.Unregister<TM>(Action<TM> handler) { Unregister((Action<T>)(object)handler); }
  }
}
