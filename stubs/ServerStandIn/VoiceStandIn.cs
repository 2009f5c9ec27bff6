using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Agent;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dn;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Party;

namespace ServerStandIn
{
    /// <summary>
    /// Telephony server (base port + 0): connects the link, registers a DN (in the event's extensions,
    /// as a SIP T-Server tells them: its agent logged out, its status in service), logs an agent in on
    /// it, and a made call is
    /// dialled and at once answered by the far end (EventDialing, EventEstablished) until released.
    /// </summary>
    sealed class VoiceStandIn : StandIn
    {
        private static readonly string[] Copied = { "ThisDN", "OtherDN", "ConnID", "AgentID" };
        private static int calls = 0x1000;

        public VoiceStandIn(int basePort) : base(basePort, new Factory()) { }

        private static IMessage Event(IMessage request, IMessage reply)
        {
            foreach (string name in Copied)
                if (request.Contains(name) && !reply.Contains(name))
                    reply[name] = request[name];
            return reply;
        }

        protected override IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client)
        {
            // A user event carrying an outbound desktop request is the outbound server's to answer.
            IEnumerable<IMessage> campaign = OutboundStandIn.Campaign(request, client);
            if (campaign != null)
            {
                foreach (IMessage reply in campaign) yield return reply;
                yield break;
            }
            switch (request.Id)
            {
                case 0: // registration of the client
                    yield return EventLinkConnected.Create();
                    break;
                case RequestRegisterAddress.MessageId:
                    IMessage registered = Event(request, EventRegistered.Create());
                    registered["Extensions"] = new Torravan.Platform.Commons.Collections.KeyValueCollection { { "AgentStatus", 0 }, { "status", 0 } };
                    yield return registered;
                    break;
                case RequestAgentLogin.MessageId:
                    yield return Event(request, EventAgentLogin.Create());
                    break;
                case RequestMakeCall.MessageId:
                    IMessage dialing = EventDialing.Create();
                    dialing["ConnID"] = new ConnectionId(Interlocked.Increment(ref calls));
                    yield return Event(request, dialing);
                    yield return Event(dialing, EventEstablished.Create());
                    break;
                case RequestReleaseCall.MessageId:
                    yield return Event(request, EventReleased.Create());
                    break;
                default:
                    EventError error = EventError.Create();
                    error.ErrorCode = 1;
                    error.ErrorMessage = "Not served by the stand-in";
                    yield return error;
                    break;
            }
        }

        /// <summary>
        /// The protocol's factory, plus the registration (#0) that the client writes straight to
        /// its transport, read as a generic message (the library has no class for it).
        /// </summary>
        internal sealed class Factory : TServerProtocolFactory
        {
            protected override IMessage CreateRequest(int id)
            {
                if (id != 0)
                    return base.CreateRequest(id);
                var attributes = new Hashtable
                {
                    { "ProtocolVersion", new AttributeInfo(typeof(string), "ProtocolVersion", "0") },
                    { "ApplicationName", new AttributeInfo(typeof(string), "ApplicationName", "64") }
                };
                return ProtocolUnknownMessage.Create(0, attributes, null, ProtocolDescription);
            }
        }
    }
}
