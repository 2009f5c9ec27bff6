/*
 * Adapts an ISubscribeable<T> to ISubscriber<T>, forwarding Handle and exposing the subscriber's
 * filter as an IPredicate<T>.
 */
using System;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;

namespace Torravan.Enterprise.Model.ComponentModel
{
    public class SubscriberWrapper<T> : ISubscriber<T>
    {

        private ISubscribeable<T> m_subscriber;
        public SubscriberWrapper(ISubscribeable<T> subscriber)
        {
            m_subscriber = subscriber;
        }
        public ISubscribeable<T> Subscriber
        {
            get { return m_subscriber; }
        }
        public IPredicate<T> Filter
        {
            get
            {
                // Builds a new PredicateWrapper on each read; these compare equal to one another
                // because their equality follows the wrapped filter.
                IPredicatable<T> p = m_subscriber.Filter;
                return new PredicateWrapper<T>(p);
            }
        }

        public void Handle(T obj)
        {
            m_subscriber.Handle(obj);
        }
  
        /// <summary>
        /// Equality and hash code follow the wrapped subscriber. As a result, the fresh wrapper
        /// that SubscriptionServiceWrapper builds on Unregister equals the one it built on
        /// Register.
        /// </summary>
        public override int GetHashCode()
        {
            return m_subscriber.GetHashCode();
        }
           
        public override bool Equals (object obj)
        {
            if (obj != null)
            {
                SubscriberWrapper<T> m = obj as SubscriberWrapper<T>;
                return m == null ? false : m.Subscriber.Equals(m_subscriber);
            }
            return false;
        }
    }
}
