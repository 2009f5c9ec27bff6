/*
 * Routes untyped view notifications through one aggregator event, GenericViewEvent, so views can
 * talk without holding references to each other. Publish hands a payload to the current
 * subscribers. Subscribe runs the handler on the publishing thread, while SubscribeUIThread
 * marshals it to the UI thread. Each call looks the event up again on the injected aggregator, so
 * every manager sharing that aggregator shares one subscriber list.
 */
using System;
using Microsoft.Practices.Composite.Events;

namespace Torravan.Desktop.Modules.Windows.Event
{
    internal class ViewEventManager : IViewEventManager
    {
        #region Constructors

        public ViewEventManager(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }

        #endregion

        #region Public methods

        public void Publish(object payload)
        {
            eventAggregator.GetEvent<GenericViewEvent>().Publish(payload);
        }

        #endregion

        #region Public methods
		

        public void Subscribe(Action<object> action)
        {
            // The final true keeps a strong reference to the action, so it stays subscribed until
            // Unsubscribe is called.
            eventAggregator.GetEvent<GenericViewEvent>().Subscribe(action, Microsoft.Practices.Composite.Wpf.Events.ThreadOption.PublisherThread, true);
        }

        public void SubscribeUIThread(Action<object> action)
        {
            eventAggregator.GetEvent<GenericViewEvent>().Subscribe(action, Microsoft.Practices.Composite.Wpf.Events.ThreadOption.UIThread, true);
        }

        #endregion

        #region Fields

        private readonly IEventAggregator eventAggregator;

        #endregion


        #region Public methods

        public void Unsubscribe(Action<object> subscriber)
        {
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriber);
        }

        #endregion
    }
}
