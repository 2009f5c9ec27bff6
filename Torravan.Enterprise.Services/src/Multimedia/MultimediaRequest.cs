using System;
using System.Linq;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services.Strategy;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// A request of a multimedia server (interaction server, chat server) sent on its channel,
    /// and the server's answer to it.
    /// </summary>
    public static class MultimediaRequest
    {
        /// <summary>
        /// Sends the request and waits, up to the timeout in milliseconds (-1: no limit), for the
        /// message that answers it; null when none came. The protocol hands the answer over on the
        /// thread that reads it, not behind the channel's handlers (one may be waiting for this
        /// thread), and then to them as the request's answer.
        /// </summary>
        public static IEnvelope<IRequest> Ask(IClientChannel channel, IMessage request, int timeout, string correlatorData, string sourceName)
        {
            if (channel == null) throw new ArgumentNullException("channel");
            Publishing(channel);
            return Torravan.Enterprise.Protocols.ProtocolRequest.Ask(channel, request, timeout, correlatorData, null, sourceName);
        }

        /// <summary>The channel publishes the messages of its multimedia servers as request envelopes.</summary>
        private static void Publishing(IClientChannel channel)
        {
            if (!channel.Strategy.Any(s => s is OpenMediaProtocolEventStrategy)) channel.Strategy.Add(new OpenMediaProtocolEventStrategy("InteractionServer"));
            if (!channel.Strategy.Any(s => s is ChannelMultimediaServiceRequestStrategy)) channel.Strategy.Add(new ChannelMultimediaServiceRequestStrategy("SendOpenMediaRequests"));
            if (!channel.Strategy.Any(s => s is WebMediaProtocolEventStrategy)) channel.Strategy.Add(new WebMediaProtocolEventStrategy("ChatServer"));
        }

        /// <summary>The handler gets the messages the channel's multimedia servers send.</summary>
        public static void Listen(IClientChannel channel, Action<IEnvelope<IRequest>> handler)
        {
            Publishing(channel);
            ((IBrokerSubscriber<IEnvelope<IRequest>>)channel).EventSubscription.Register(handler);
        }

        /// <summary>
        /// The body in an envelope of the answer: an error answer has a Failed context, the
        /// server's error code as state and its text as message.
        /// </summary>
        public static IEnvelope<T> Envelope<T>(T body, IEnvelope<IRequest> answer, string sourceName)
        {
            if (answer == null) return null;
            var context = answer.Header.CurrentContext;
            var failed = context.msg.Name == "EventError";
            var header = new Header(new PayLoadContext(context.msg, context.RawRequest, failed ? ContextStateType.Failed : ContextStateType.Updated, ReasonTypes.None),
                sourceName, null, answer.Header.CorrelatorData);
            if (failed)
            {
                Torravan.Enterprise.Protocols.ProtocolRequest.Refusal(header, context.msg, "ErrorDescription");
                if (header.Message == null && context.msg.Contains("Description") && context.msg["Description"] != null)
                    header.Message = context.msg["Description"].ToString();
            }
            return new Envelope<T>(answer.Body, body, header);
        }
    }
}
