/*
 * Turns a plain Action<T> and an IPredicate<T> filter into a subscriber object. Handle calls the
 * handler directly on the calling thread and never consults the filter; Filter only exposes it to
 * whatever does the dispatching.
 */
using System;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Enterprise.Commons
{
    [Serializable]
    public class SyncDelegateSubscriber<T> : IDelegateSubscriber<T>, ISubscriber<T>
    {
        readonly Action<T> handler;
        readonly IPredicate<T> filter;

        public SyncDelegateSubscriber(Action<T> handler, IPredicate<T> filter)
        {
            this.handler = handler;
            this.filter = filter;
        }

        public Action<T> Handler { get { return handler; } }

        public IPredicate<T> Filter { get { return filter; } }

        public void Handle(T obj)
        {
            // A null handler makes this call throw NullReferenceException.
            handler(obj);
        }
    }
}
