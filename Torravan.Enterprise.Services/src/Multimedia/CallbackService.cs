/*
 * Handles web callback interactions through the open media service resolved from the container.
 * RegisterEvents wraps the caller's callback handler in an interaction handler and keeps it under
 * its channel and handler, so UnRegisterEvents can remove that same wrapper. Each request calls
 * open media with a fixed timeout, and Callback rewraps the answer as a callback envelope.
 * CallbackProcessed saves the result in attached data first, then places the interaction in the
 * queue.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Web callbacks over the open media service: a callback is an interaction of a callback
    /// media whose "WCB_" user data hold its number, window, attempts and result. Rejecting it
    /// declines it; each customer session (a call to the customer) counts an attempt, and its
    /// end saves the result; once processed it goes to the queue given.
    /// </summary>
    public class CallbackService : CustomSubscriber<IEnvelope<ICallbackInteraction>>, ICallbackService
    {
        // Milliseconds the requests wait for the server's answer.
        private const int kTimeout = 10000;
        /// <summary>
        /// Maps each (channel, handler) pair to the wrapper given to open media. Unregistering
        /// needs that same wrapper instance, because a new lambda would not match the registered
        /// one.
        /// </summary>
        private readonly Dictionary<Tuple<IClientChannel, Action<IEnvelope<ICallbackInteraction>>>, Action<IEnvelope<IInteraction>>> m_handlers =
            new Dictionary<Tuple<IClientChannel, Action<IEnvelope<ICallbackInteraction>>>, Action<IEnvelope<IInteraction>>>();
        private string m_Description;

        [InjectionConstructor]
        public CallbackService(IContainerBase provider) : base(provider) { }

        public override string ServiceName { get { return "callbackService"; } }
        public override string Description { get { return m_Description; } set { m_Description = value; } }

        /// <summary>
        /// This is resolved again on each use, so it follows the container's current
        /// "openmediaService" registration.
        /// </summary>
        private IOpenMediaService OpenMedia { get { return Provider.Resolve<IOpenMediaService>("openmediaService"); } }

        private static IEnvelope<ICallbackInteraction> Callback(IEnvelope<IOpenMediaInteraction> answer)
        {
            // If the body is not a callback interaction, the result is an envelope with a null
            // body, not null. A null answer stays null.
            return answer != null ? new Envelope<ICallbackInteraction>(answer.Body as ICallbackInteraction, answer.Header) : null;
        }

        /// <summary>The handler gets the envelopes of the channel's callback interactions (once, however often registered).</summary>
        public ICallbackService RegisterEvents(IClientChannel channel, Action<IEnvelope<ICallbackInteraction>> handler)
        {
            Action<IEnvelope<IInteraction>> forward = e =>
            {
                // Other interaction kinds on the channel are dropped, so the handler sees only
                // callbacks.
                var callback = e.Body as ICallbackInteraction;
                if (callback != null) handler(new Envelope<ICallbackInteraction>(callback, e.Header));
            };
            lock (m_handlers)
            {
                var key = Tuple.Create(channel, handler);
                // A pair that is already registered returns here without adding a second wrapper,
                // so events are not delivered twice.
                if (m_handlers.ContainsKey(key)) return this;
                m_handlers[key] = forward;
            }
            OpenMedia.RegisterEvents(channel, forward);
            return this;
        }

        public ICallbackService UnRegisterEvents(IClientChannel channel, Action<IEnvelope<ICallbackInteraction>> handler)
        {
            Action<IEnvelope<IInteraction>> forward;
            lock (m_handlers)
            {
                var key = Tuple.Create(channel, handler);
                // forward stays null for a pair that was never registered, so nothing is
                // unregistered below.
                if (m_handlers.TryGetValue(key, out forward)) m_handlers.Remove(key);
            }
            if (forward != null) OpenMedia.UnRegisterEvents(channel, forward);
            return this;
        }

        public IEnvelope<ICallbackInteraction> RejectCallback(ICallbackInteraction callback, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
        {
            return Callback(OpenMedia.DeclineInteraction(callback, reasons, extensions, kTimeout));
        }

        public IEnvelope<ICallbackInteraction> CallbackProcessed(ICallbackInteraction callback, string queue, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
        {
            // A null result is stored as an empty string. The answer to this call is ignored; only
            // the queue placement's answer is returned.
            OpenMedia.SetAttachedData(callback, "WCB_RESULT", callback.CbCallResult ?? "", kTimeout);
            return Callback(OpenMedia.PlaceInQueue(callback, queue, reasons, extensions, kTimeout, correlatorData));
        }

        public IEnvelope<ICallbackInteraction> CustomerSessionActive(ICallbackInteraction callback)
        {
            // Writes the next attempt count from the local value. For example, CbNbAttempts 2
            // stores 3 in "WCB_ATTEMPTS".
            return Callback(OpenMedia.SetAttachedData(callback, "WCB_ATTEMPTS", callback.CbNbAttempts + 1, kTimeout));
        }

        public IEnvelope<ICallbackInteraction> CustomerSessionCompleted(ICallbackInteraction callback)
        {
            // Saves the result the same way as CallbackProcessed, but leaves the interaction where
            // it is.
            return Callback(OpenMedia.SetAttachedData(callback, "WCB_RESULT", callback.CbCallResult ?? "", kTimeout));
        }
    }
}
