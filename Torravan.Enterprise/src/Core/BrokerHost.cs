/*
 * Holds one object's subscribers for one envelope type by wrapping a DualBrokerManager made for
 * that owner with the CustomBroker generic type. It forwards subscription, listing and publishing
 * to that manager. Publish returns the host, so calls can be chained.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Enterprise.Core.Commons
{
  /// <summary>
  /// The subscribers of one object for one envelope type, and publishing to them.
  /// </summary>
  [Serializable]
  public class BrokerHost<T> : IBrokerSubscriber<T>, IPublishable<T>
  {
    /// <summary>
    /// Left out of serialization, so a host restored from a stream has no broker.
    /// </summary>
    [NonSerialized]
    private readonly DualBrokerManager<T> broker;

    public BrokerHost(object owner)
    {
      broker = new DualBrokerManager<T>(owner, typeof(CustomBroker<>));
    }

    public IServiceSubscriber<T> EventSubscription { get { return broker.EventSubscription; } }
    public int Count { get { return broker.Count; } }
    public IEnumerable<U> GetList<U>(ItemLocation flag) { return broker.GetList<U>(flag); }
    public IEnumerable GetList(Type targetObject, ItemLocation flag) { return broker.GetList(targetObject, flag); }
    public IPublishable<T> Publish(T obj) { broker.Publish(obj); return this; }
  }
}
