using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.WebMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.BasicChat;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Events;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Requests;

namespace ServerStandIn
{
    /// <summary>
    /// Chat server (base port + 6), XML transport with the library's chat dialect: registers the
    /// user, a join opens the session, and a message comes back in the session's transcript.
    /// </summary>
    sealed class ChatStandIn : StandIn
    {
        private readonly ConditionalWeakTable<DuplexChannel, XmlMessageTransportImpl> transports = new ConditionalWeakTable<DuplexChannel, XmlMessageTransportImpl>();
        private int users;

        public ChatStandIn(int basePort) : base(basePort + 6, new BasicChatProtocolFactory()) { }

        protected override DuplexChannel CreateClientChannel(NewConnectionArgs args)
        {
            var transport = new XmlMessageTransportImpl((IProtocolDialect)Activator.CreateInstance(
                typeof(BasicChatProtocol).Assembly.GetType("Torravan.Platform.WebMedia.Protocols.BasicChat.BasicChatDialect"), true));
            args.Connection.MessageTransport = transport;
            DuplexChannel client = base.CreateClientChannel(args);
            transports.Add(client, transport);
            return client;
        }

        private static string Now() { return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"); }

        protected override IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client)
        {
            var message = request as RequestMessage;
            if (request is RequestRegister)
            {
                string userId = "u-" + Interlocked.Increment(ref users);
                GetClientContext(client)["UserId"] = userId;
                yield return EventRegistered.Create(Now(), userId);
            }
            else if (message != null)
            {
                // The library encodes no transcript entries (its list codec only decodes), so the
                // event is written through the XML transport as a chat server writes it.
                XmlMessageTransportImpl t;
                transports.TryGetValue(client, out t);
                object st = t.OnNewMessage(null, EventSessionInfo.MessageId);
                t.OnAttribute(st, "refId", message.ReferenceId.ToString());
                t.OnAttribute(st, "sessionStatus", "ALIVE");
                t.OnComplexAttribute(st, "chatTranscript", null);
                t.OnAttribute(st, "sessionId", message.SessionId);
                t.OnComplexAttribute(st, "message", null);
                t.OnAttribute(st, "userId", (string)GetClientContext(client)["UserId"]);
                t.OnAttribute(st, "timeShift", "0");
                t.OnComplexAttribute(st, "msgText", null);
                t.OnAttribute(st, "text", message.MessageText.Text);
                t.OnComplexEnd(st, "msgText");
                t.OnComplexEnd(st, "message");
                t.OnComplexEnd(st, "chatTranscript");
                t.OnMessageEnd(st);
            }
            else
                yield return EventSessionInfo.Create(request is RequestReleaseParty ? SessionStatus.Over : SessionStatus.Alive, Now(), null);
        }
    }
}
