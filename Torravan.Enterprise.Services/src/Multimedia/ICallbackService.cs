/*
 * Declares the web callback operations on the interaction server. Handlers are registered and
 * removed per channel and receive callback interactions as envelopes. Each action on a callback
 * returns the server's answer as an envelope of that callback.
 */
using System;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Web callbacks: the callback interactions the interaction server offers to the agent's
    /// place, and what the agent does with them.
    /// </summary>
    [EnterpriseService("callbackService")]
    public interface ICallbackService
    {
        /// <summary>
        /// Both registration calls return a callback service, so calls can be chained.
        /// </summary>
        ICallbackService RegisterEvents(IClientChannel channel, Action<IEnvelope<ICallbackInteraction>> handler);
        ICallbackService UnRegisterEvents(IClientChannel channel, Action<IEnvelope<ICallbackInteraction>> handler);
        IEnvelope<ICallbackInteraction> RejectCallback(ICallbackInteraction callback, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData);
        /// <summary>
        /// Unlike RejectCallback, this also names the queue the processed callback goes to.
        /// </summary>
        IEnvelope<ICallbackInteraction> CallbackProcessed(ICallbackInteraction callback, string queue, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData);
        /// <summary>
        /// The customer-session calls take only the callback: no reasons, extensions or correlator
        /// data.
        /// </summary>
        IEnvelope<ICallbackInteraction> CustomerSessionActive(ICallbackInteraction callback);
        IEnvelope<ICallbackInteraction> CustomerSessionCompleted(ICallbackInteraction callback);
    }
}
