/*
 * Turns each call-control request into a named request of the channel's device protocol and waits
 * for the interaction envelope that answers it. Requests on an existing call pass through OnCall,
 * which puts the interaction first in the parameters and sends on the call's active channel; the
 * others name their channel and go straight to Call. Call registers two event handlers on the
 * voice service that both feed one proxy, invokes the request through that proxy and waits for its
 * result. It then marks error events as refusals and unregisters the handlers whatever happens.
 * The Begin methods send through a proxy of their own and hand back the pending result without
 * registering any handler.
 */
using System;
using System.Linq;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Exceptions.Protocol;
using Torravan.Enterprise.Framework.Strategy;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Extensions
{
    /// <summary>
    /// Call control through the voice service: each request goes out on the channel's device
    /// protocol and the call ends with the interaction envelope its answer gives (null when none
    /// comes within a minute).
    /// </summary>
    public static class VoiceService
    {
        /// <summary>
        /// Passed to every proxy this class makes, for the waiting Call and the non-waiting Begin
        /// alike.
        /// </summary>
        private const int Timeout = 60000;

        /// <summary>
        /// No call exists yet, so the agent leads the parameter list and the request goes on the
        /// channel given. The parameters are sent in this order: agent, destination, type,
        /// location, user data, reasons, extensions.
        /// </summary>
        public static IEnvelope<IInteraction> MakeCall(this IVoiceService service, IAgent agent, IClientChannel channel, string destination, MakeCallType makeCallType,
            string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
        {
            return Call(service, channel, "MakeCall", correlatorData, agent, destination, makeCallType, location, userData, reasons, extensions);
        }

        public static IEnvelope<IInteraction> ReleaseCall(this IVoiceService service, IInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            if (interaction == null) throw new ArgumentNullException("interaction");
            // Delegates with no correlator data; the other overload goes through OnCall, which
            // checks the interaction again.
            return ReleaseCall(service, interaction, reasons, extensions, null);
        }

        public static IEnvelope<IInteraction> ReleaseCall(this IVoiceService service, IInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
        {
            return OnCall(service, interaction, "ReleaseCall", correlatorData, reasons, extensions);
        }

        /// <summary>Sends the make call request and returns without waiting for its answer.</summary>
        public static IAsyncResult BeginMakeCall(this IVoiceService service, IAgent agent, IClientChannel channel, string destination, MakeCallType makeCallType,
            string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData)
        {
            // Unlike Call, nothing is registered on the service here; the pending result is
            // returned as soon as Begin has started the request.
            return Begin(channel, "MakeCall", correlatorData, callBack, context, agent, destination, makeCallType, location, userData, reasons, extensions);
        }

        public static IEnvelope<IInteraction> HoldCall(this IVoiceService service, IInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return OnCall(service, interaction, "HoldCall", null, reasons, extensions);
        }

        public static IEnvelope<IInteraction> RetrieveCall(this IVoiceService service, IInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return OnCall(service, interaction, "RetrieveCall", null, reasons, extensions);
        }

        public static IEnvelope<IInteraction> AnswerCall(this IVoiceService service, IInteraction interaction, KeyValueCollection reasons)
        {
            // The parameters are [interaction, reasons, null]: extensions are always sent as null.
            return OnCall(service, interaction, "AnswerCall", null, reasons, null);
        }

        /// <summary>Answers the call ringing on the first device given (no call id known yet).</summary>
        public static IEnvelope<IInteraction> AnswerCall(this IVoiceService service, IDevice[] devices, IClientChannel channel, KeyValueCollection reasons, string correlatorData)
        {
            // Only the first device is sent, and a null or empty array sends a null device. The
            // request goes on the channel given because there is no interaction to take one from.
            return Call(service, channel, "AnswerDeviceCall", correlatorData, devices != null ? devices.FirstOrDefault() : null, reasons);
        }

        public static IEnvelope<IInteraction> SetMuteOn(this IVoiceService service, IInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return OnCall(service, interaction, "SetMuteOn", null, reasons, extensions);
        }

        public static IEnvelope<IInteraction> SetMuteOff(this IVoiceService service, IInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return OnCall(service, interaction, "SetMuteOff", null, reasons, extensions);
        }

        public static IEnvelope<IInteraction> SendDtmf(this IVoiceService service, IInteraction interaction, string digits, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // Reaches the server as [interaction, digits, reasons, extensions], since OnCall puts
            // the interaction in front.
            return OnCall(service, interaction, "SendDtmf", null, digits, reasons, extensions);
        }

        /// <summary>Swaps the call given (active) with its related call (held).</summary>
        public static IEnvelope<IInteraction> AlternateCall(this IVoiceService service, IInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // The related call id goes second. For a call whose RelatedId is ["c2", "c3"], the
            // parameters are [interaction, "c2", reasons, extensions]; with no related id a null
            // goes in its place.
            return OnCall(service, interaction, "AlternateCall", null, Related(interaction), reasons, extensions);
        }

        /// <summary>Releases the consultation call given and takes back the held call given.</summary>
        public static IEnvelope<IInteraction> ReconnectCall(this IVoiceService service, IInteraction interaction, IInteraction heldInteraction, IClientChannel channel,
            KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // Both calls travel, consultation first and held second, on the channel given rather
            // than on either call's active channel.
            return Call(service, channel, "ReconnectCall", null, interaction, heldInteraction, reasons, extensions);
        }

        /// <summary>Completes the two-step transfer from the consultation call given.</summary>
        public static IEnvelope<IInteraction> CompleteTransfer(this IVoiceService service, IInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return OnCall(service, interaction, "CompleteTransfer", null, Related(interaction), reasons, extensions);
        }

        /// <summary>Completes the two-step conference from the consultation call given.</summary>
        public static IEnvelope<IInteraction> CompleteConference(this IVoiceService service, IInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // Sends the same parameters as CompleteTransfer; only the request name differs.
            return OnCall(service, interaction, "CompleteConference", null, Related(interaction), reasons, extensions);
        }

        public static IEnvelope<IInteraction> DeleteFromConference(this IVoiceService service, IInteraction interaction, string otherDN, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // otherDN is sent second, right after the interaction.
            return OnCall(service, interaction, "DeleteFromConference", null, otherDN, reasons, extensions);
        }

        public static IEnvelope<IInteraction> ListenDisconnect(this IVoiceService service, IInteraction interaction, string otherDN, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return OnCall(service, interaction, "ListenDisconnect", null, otherDN, reasons, extensions);
        }

        public static IEnvelope<IInteraction> ListenReconnect(this IVoiceService service, IInteraction interaction, string otherDN, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return OnCall(service, interaction, "ListenReconnect", null, otherDN, reasons, extensions);
        }

        public static IEnvelope<IInteraction> RedirectCall(this IVoiceService service, IInteraction interaction, string otherDN, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
        {
            // RedirectCall, SingleStepTransfer, InitiateTransfer and InitiateConference forward
            // correlator data, as ReleaseCall does; the other per-call requests send null.
            return OnCall(service, interaction, "RedirectCall", correlatorData, otherDN, reasons, extensions);
        }

        public static IEnvelope<IInteraction> SingleStepTransfer(this IVoiceService service, IInteraction interaction, string destination, string location,
            KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData = null)
        {
            return OnCall(service, interaction, "SingleStepTransfer", correlatorData, destination, location, userData, reasons, extensions);
        }

        public static IEnvelope<IInteraction> MuteTransfer(this IVoiceService service, IInteraction interaction, string destination, string location,
            KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // Same parameters as SingleStepTransfer, but always without correlator data.
            return OnCall(service, interaction, "MuteTransfer", null, destination, location, userData, reasons, extensions);
        }

        public static IEnvelope<IInteraction> SingleStepConference(this IVoiceService service, IInteraction interaction, string destination, string location,
            KeyValueCollection userData = null, KeyValueCollection reasons = null, KeyValueCollection extensions = null)
        {
            // The optional lists default to null and are then sent as null parameters.
            return OnCall(service, interaction, "SingleStepConference", null, destination, location, userData, reasons, extensions);
        }

        public static IEnvelope<IInteraction> InitiateTransfer(this IVoiceService service, IInteraction interaction, string destination, string location,
            KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData = null)
        {
            return OnCall(service, interaction, "InitiateTransfer", correlatorData, destination, location, userData, reasons, extensions);
        }

        public static IEnvelope<IInteraction> InitiateConference(this IVoiceService service, IInteraction interaction, string destination, string location,
            KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData = null)
        {
            return OnCall(service, interaction, "InitiateConference", correlatorData, destination, location, userData, reasons, extensions);
        }

        /// <summary>
        /// Sends the call's qualification (disposition code, attached data) as a user event on the
        /// device for the connection given, without waiting for an answer.
        /// </summary>
        public static IAsyncResult BeginSetCallQualification(this IVoiceService service, IClientChannel channel, IDevice device, string connectionId,
            KeyValueCollection userData, AsyncCallback callBack, object context)
        {
            // No interaction is involved: the device and the connection id identify the call, and
            // the request goes on the channel given.
            return Begin(channel, "SetCallQualification", null, callBack, context, device, connectionId, userData);
        }

        /// <summary>Sends an IM message on the session's call, without waiting for an answer.</summary>
        internal static IAsyncResult Send(this IVoiceService service, IInteraction interaction, string message, string contentType)
        {
            if (interaction == null) throw new ArgumentNullException("interaction");
            // The request goes on the interaction's active channel with no callback, context or
            // correlator data, so only the returned IAsyncResult reports on it.
            return Begin(interaction.ActiveChannel, "SendMessage", null, null, null, interaction, message, contentType);
        }

        /// <summary>The first call related to the call given (the other call of a consultation).</summary>
        private static string Related(IInteraction interaction)
        {
            // FirstOrDefault also gives null for an empty RelatedId.
            return interaction != null && interaction.RelatedId != null ? interaction.RelatedId.FirstOrDefault() : null;
        }

        /// <summary>A request on the call given, sent on its active channel; the call goes first.</summary>
        private static IEnvelope<IInteraction> OnCall(IVoiceService service, IInteraction interaction, string name, string correlatorData, params object[] parameters)
        {
            if (interaction == null) throw new ArgumentNullException("interaction");
            // Copies the parameters into a new array headed by the interaction, so every per-call
            // request has the call at index 0.
            return Call(service, interaction.ActiveChannel, name, correlatorData, new object[] { interaction }.Concat(parameters).ToArray());
        }

        private static IProtocolRequest Request(IClientChannel channel, string name)
        {
            if (channel == null) throw new ArgumentNullException("channel");
            // The request is looked up by its name, such as "HoldCall", in the channel's device
            // protocol. A missing protocol or an unknown name ends in a ProtocolException naming
            // both, before anything is sent or registered.
            var protocol = channel.EnterpriseProtocols["device"];
            var request = protocol != null ? protocol.GetProtocolRequest(name) : null;
            if (request == null) throw new ProtocolException("No device protocol for " + name + " on channel " + channel.Name);
            return request;
        }

        private static IAsyncResult Begin(IClientChannel channel, string name, string correlatorData, AsyncCallback callBack, object context, params object[] parameters)
        {
            var request = Request(channel, name);
            // The proxy is given a function that builds the request from the parameter list and
            // directs it to the channel with the correlator data; the caller's callback and
            // context travel with it.
            return new Proxy<IInteraction>(Timeout).BeginInvoke(null, list => request.With(list).To(channel, correlatorData), callBack, context, correlatorData, parameters);
        }

        private static IEnvelope<IInteraction> Call(IVoiceService service, IClientChannel channel, string name, string correlatorData, params object[] parameters)
        {
            // Looking the request up first means a missing protocol throws before any handler is
            // registered, so there is nothing to unregister in that case.
            var request = Request(channel, name);
            // One proxy per request: both handlers below deliver to it, and it is this proxy's
            // EndInvoke that yields the answer.
            var proxy = new Proxy<IInteraction>(Timeout);
            // The filters RegisterEvents(channel, handler) sets, without its replay of every call to every handler.
            service.RegisterEvents(channel, proxy.OnNewEnvelope, new IStrategy[] { new InteractionFilterStrategy("InteractionFilter"), new ChannelFilterPublisherEventStrategy("ChannelFilterPublisherEvent", channel) },
                new IFilter[] { new EventFilter((Type)null, string.Empty, string.Empty), new EventFilter((Type)null, string.Empty, new string[] { channel.Endpoint.ToString() }) });
            // An error on a call the service no longer holds goes out with no interaction, which the filter drops: the channel's
            // envelopes without one reach the proxy too, and the one answering its request (by reference) ends the call.
            Action<IEnvelope<IInteraction>> refused = e => { if (e.Body == null) proxy.OnNewEnvelope(e); };
            // This second registration has only the channel filter, and refused passes on only
            // envelopes with no body, so an envelope carrying an interaction never reaches the
            // proxy twice.
            service.RegisterEvents(channel, refused, new IStrategy[] { new ChannelFilterPublisherEventStrategy("ChannelFilterPublisherEvent", channel) },
                new IFilter[] { new EventFilter((Type)null, string.Empty, new string[] { channel.Endpoint.ToString() }) });
            // The handlers are registered before the request goes out, so an answer arriving at
            // once is not lost. The finally block removes both whether the wait returns or throws.
            try
            {
                var result = proxy.BeginInvoke(null, list => request.With(list).To(channel, correlatorData), null, null, correlatorData, parameters);
                // Blocks until the proxy ends; a result that is not an interaction envelope
                // becomes null here and is returned as null.
                var answer = proxy.EndInvoke(result) as IEnvelope<IInteraction>;
                // A refusal is told in the header's state (its error code), as the other services' answers tell it.
                var header = answer != null ? answer.Header as Torravan.Enterprise.Core.Envelope.Header : null;
                var msg = header != null && header.CurrentContext != null ? header.CurrentContext.msg : null;
                // Only an EventError whose header still says Success is handed on, so an answer
                // already marked otherwise keeps its state; other header types skip the check.
                if (msg != null && msg.Name == "EventError" && header.State == MessageResponseState.Success)
                    Torravan.Enterprise.Protocols.ProtocolRequest.Refusal(header, msg, "ErrorMessage");
                return answer;
            }
            finally
            {
                service.UnRegisterEvents(channel, proxy.OnNewEnvelope);
                // refused is held in a local so that the very instance registered can be removed.
                service.UnRegisterEvents(channel, refused);
            }
        }
    }
}
