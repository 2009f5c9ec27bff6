/*
 * Fans out media events to registered handlers. Register and Unregister change the handler list
 * under a lock. Publish wraps the media and the agent envelope in one event object and gives it to
 * each handler on the WPF application's dispatcher thread.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Envelope;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Object that manage Medias notification
    /// </summary>
    class MediaPublisher : IMediaPublisher, IMediaPublisherSubscriber
    {
        #region Members
        /// <summary>
        /// Handlers are kept in registration order. The same handler can be registered more than
        /// once, and Unregister removes only its first occurrence.
        /// </summary>
        private List<Action<IMediaPublishEvent>> subscriber = null;
        private class MediaPublishEvent : IMediaPublishEvent
        {
            public MediaPublishEvent(IMedia media, IEnvelope<Torravan.Enterprise.Agent.IAgent> eventAgent)
            {
                this.Media = media;
                EventAgent = eventAgent;
            }
            public IMedia Media { get; private set; }
            public IEnvelope<Torravan.Enterprise.Agent.IAgent> EventAgent { get; private set; }
        }
        private object lockObject = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MediaPublisher()
        {
            lockObject = new Object();
            subscriber = new List<Action<IMediaPublishEvent>>();
        }
        #endregion

        #region Interface IMediaPublisherSubscriber
        public void Register(Action<IMediaPublishEvent> handler)
        {
            lock (lockObject)
            {
                subscriber.Add(handler);
            }
        }

        public void Unregister(Action<IMediaPublishEvent> handler)
        {
            lock (lockObject)
            {
                subscriber.Remove(handler);
            }
        }

        #endregion

        #region Interface IMediaPublisher
        public void Publish(IMedia media, IEnvelope<Torravan.Enterprise.Agent.IAgent> eventAgent)
        {
            Action<IMediaPublishEvent>[] suscribersCopy = null;
            // One event object is shared by all handlers of a single publish.
            IMediaPublishEvent eventArgs = new MediaPublishEvent(media, eventAgent);
            lock (lockObject)
            {
                suscribersCopy = subscriber.ToArray();
            }
            // The snapshot is dispatched after the lock is released, so a UI-thread handler that
            // calls Register, Unregister or Publish does not wait on this publisher.
            // Once the application is shutting down, the remaining subscribers are skipped.
            foreach (Action<IMediaPublishEvent> handleSuscriber in suscribersCopy)
            {
                // Check if the application is shutdown
                if (System.Windows.Application.Current == null)
                    return;

                // Off the UI thread, Dispatcher.Invoke at Send priority runs the handler
                // synchronously on the UI thread, so the next handler starts only after it
                // returns. An exception from a handler propagates out of Publish, and the
                // remaining handlers are not called.
                if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
                    System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, handleSuscriber, eventArgs);
                else
                    handleSuscriber(eventArgs);
            }

        }


        #endregion 

    }
}
