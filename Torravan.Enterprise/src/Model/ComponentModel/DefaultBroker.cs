/*
 * Broker that inherits all subscription and notification behaviour from BrokerServiceBase. It only
 * overrides the exception hook, which logs the failing subscriber, its filter and the exception
 * message at error level.
 */
using System;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Enterprise.Model.ComponentModel
{
  [Serializable]
  public class DefaultBroker<T> : BrokerServiceBase<T>
  {
    public DefaultBroker() { }
    /// <summary>
    /// The capacity is passed on to the base class unchanged.
    /// </summary>
    public DefaultBroker(int capacity) : base(capacity) { }

    protected override void OnNotificationException(ISubscriber<T> subscriber, Exception e)
    {
      if (Logger.IsErrorEnabled)
      {
        Logger.ErrorFormat("Subscriber {0} with messageFilter {1} had exception {2}.", subscriber, subscriber.Filter, e.Message);
      }    
    }
  }
} // namespace Torravan.Enterprise.Model.ComponentModel
