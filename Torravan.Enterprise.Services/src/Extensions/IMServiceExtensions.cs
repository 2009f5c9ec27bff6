using System;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Extensions
{
    /// <summary>
    /// Instant messaging over the IM service's voice interactions: an IM session is a call made
    /// through its voice service, of the chat media; a message goes out as a user event on the session's call.
    /// </summary>
    public static class IMServiceExtensions
    {
        public static IEnvelope<IInteraction> MakeIM(this IIMService service, IAgent agent, IClientChannel channel, string destination, MakeCallType makeCallType,
            string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return MakeIM(service, agent, channel, destination, makeCallType, location, userData, reasons, extensions, null);
        }

        public static IEnvelope<IInteraction> MakeIM(this IIMService service, IAgent agent, IClientChannel channel, string destination, MakeCallType makeCallType,
            string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
        {
            // The request has no media type of its own: the session's (chat) goes in its extensions, as the events tell it back.
            extensions = new KeyValueCollection(extensions ?? new KeyValueCollection());
            extensions.Set("MediaType", (int)Torravan.Platform.Voice.Protocols.TServer.MediaType.MediaChat);
            return Voice(service).MakeCall(agent, channel, destination, makeCallType, location, userData, reasons, extensions, correlatorData);
        }

        /// <summary>Sends the message without waiting: the server gives no answer of the call.</summary>
        public static IAsyncResult SendMessage(this IIMService service, IIMInteraction interaction, string message, MessageContentType contentType,
            KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return Voice(service).Send(interaction, message, contentType.ToString());
        }

        private static IVoiceService Voice(IIMService service)
        {
            var imService = service as IMService;
            if (imService == null || imService.InteractionService == null) throw new InvalidOperationException("No voice service under the IM service");
            return imService.InteractionService;
        }
    }
}
