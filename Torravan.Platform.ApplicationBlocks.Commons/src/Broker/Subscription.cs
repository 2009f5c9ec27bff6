using System;

namespace Torravan.Platform.ApplicationBlocks.Commons.Broker
{
  /// <summary>
  /// Receives the objects a broker publishes that pass its filter (a null filter takes all).
  /// </summary>
  public interface ISubscriber<T>
  {
    IPredicate<T> Filter { get; }
    void Handle(T obj);
  }

  /// <summary>
  /// Subscription to a broker, for any message type the broker carries.
  /// </summary>
  public interface ISubscriptionService
  {
    void Register<T>(ISubscriber<T> subscriber);
    void Register<T>(Action<T> handler);
    void Register<T>(Action<T> handler, IPredicate<T> filter);
    void Unregister<T>(ISubscriber<T> subscriber);
    void Unregister<T>(Action<T> handler);
  }

  /// <summary>
  /// Subscription to a broker of one message type.
  /// </summary>
  public interface ISubscriptionService<T>
  {
    void Register(ISubscriber<T> subscriber);
    void Register(Action<T> handler);
    void Register(Action<T> handler, IPredicate<T> filter);
    void Unregister(ISubscriber<T> subscriber);
    void Unregister(Action<T> handler);
  }

  /// <summary>
  /// Hands an object to the subscribers of a broker.
  /// </summary>
  public interface IPublishingService<T>
  {
    void Publish(T obj);
  }

  /// <summary>
  /// Base of the attributes that put a filter on a handler method.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
  public abstract class SubscriptionAttribute : Attribute
  {
    public bool IsNegated { get; set; }
  }
}
