/*
 * Two thin adapters that put an ISubscriptionService behind the IServiceSubscriber interfaces: one
 * fixed to a single message type T, and one generic on each call. Each call converts
 * enterprise-side types before forwarding: an ISubscribeable<T> becomes a SubscriberWrapper<T>, an
 * IPredicatable<T> filter becomes a PredicateWrapper<T>, and plain handlers pass through
 * unchanged. Unregister builds a fresh wrapper rather than reusing the registered one; that
 * wrapper equals the earlier one because SubscriberWrapper compares the wrapped subscriber. When
 * the service is null, each call does nothing.
 */
using System;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;


namespace Torravan.Enterprise.Model.ComponentModel
{
    public class SubscriptionServiceWrapper<T> : IServiceSubscriber<T>
    {
        /// <summary>
        /// May be null; each Register and Unregister method checks it before forwarding.
        /// </summary>
        private ISubscriptionService m_SubscriptionService;
        public SubscriptionServiceWrapper(ISubscriptionService subscriptionService)
        {
            m_SubscriptionService = subscriptionService;
        }

        public ISubscriptionService SubscriptionBroker
        {
            get{ return m_SubscriptionService;}
        }

        public void Register(Action<T> handler)
        {
            if (m_SubscriptionService != null)
            {
                m_SubscriptionService.Register<T>(handler);
            }
        }
        public void Register(ISubscribeable<T> subscriber)
        {
            if (m_SubscriptionService != null)
            {
                // The subscriber is wrapped, and its filter is read through
                // SubscriberWrapper.Filter each time that property is accessed.
                m_SubscriptionService.Register<T>(new SubscriberWrapper<T>(subscriber));
            }
        }
        public void Register(Action<T> handler, IPredicatable<T> filter)
        {
            if (m_SubscriptionService != null)
            {
                // A null filter produces a PredicateWrapper that accepts everything.
                m_SubscriptionService.Register<T>(handler, new PredicateWrapper<T>(filter));
            }
        }
        public void Unregister(Action<T> handler)
        {
            if (m_SubscriptionService != null)
            {
                m_SubscriptionService.Unregister<T>(handler);
            }
        }
        public void Unregister(ISubscribeable<T> subscriber)
        {
            if (m_SubscriptionService != null)
            {
                // Matches the registration above through the wrapper's equality on the wrapped
                // subscriber.
                m_SubscriptionService.Unregister<T>(new SubscriberWrapper<T>(subscriber));
            }
        }

        public override int GetHashCode()
        { 
            // Hash code and equality follow the wrapped service, so two wrappers over one service
            // compare equal.
            return m_SubscriptionService.GetHashCode();
        }

        public override bool Equals (object obj)
        {
            if (obj != null)
            {
                SubscriptionServiceWrapper<T> m = obj as SubscriptionServiceWrapper<T>;
                return m == null ? false : m.SubscriptionBroker.Equals(m_SubscriptionService);
            }
            return false;
        }
    }

    /// <summary>
    /// Non-generic form: the message type is chosen on each call instead of fixed on the class.
    /// Otherwise it forwards and wraps exactly as SubscriptionServiceWrapper&lt;T&gt; does.
    /// </summary>
    internal class SubscriptionServiceWrapper : IServiceSubscriber
    {
        private ISubscriptionService m_SubscriptionService;
        public SubscriptionServiceWrapper(ISubscriptionService subscriptionService)
        {
            m_SubscriptionService = subscriptionService;
        }

        public ISubscriptionService SubscriptionService
        {
            get { return m_SubscriptionService; }
        }

        public void Register<T>(Action<T> handler)
        {
            if (m_SubscriptionService != null)
            {
                m_SubscriptionService.Register<T>(handler);
            }
        }
        public void Register<T>(ISubscribeable<T> subscriber)
        {
            if (m_SubscriptionService != null)
            {
                m_SubscriptionService.Register<T>(new SubscriberWrapper<T>(subscriber));
            }
        }
        public void Register<T>(Action<T> handler, IPredicatable<T> filter)
        {
            if (m_SubscriptionService != null)
            {
                // A null filter produces a PredicateWrapper that accepts everything.
                m_SubscriptionService.Register<T>(handler, new PredicateWrapper<T>(filter));
            }
        }
        public void Unregister<T>(Action<T> handler)
        {
            if (m_SubscriptionService != null)
            {
                m_SubscriptionService.Unregister<T>(handler);
            }
        }
        public void Unregister<T>(ISubscribeable<T> subscriber)
        {
            if (m_SubscriptionService != null)
            {
                // Relies on SubscriberWrapper equality to match the wrapper built at registration.
                m_SubscriptionService.Unregister<T>(new SubscriberWrapper<T>(subscriber));
            }
        }

        public override int GetHashCode()
        {
            // Equality and hash code follow the wrapped service, as in the typed version.
            return m_SubscriptionService.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj != null)
            {
                SubscriptionServiceWrapper m = obj as SubscriptionServiceWrapper;
                return m == null ? false : m.SubscriptionService.Equals(m_SubscriptionService);
            }
            return false;
        }
        
    }

}
