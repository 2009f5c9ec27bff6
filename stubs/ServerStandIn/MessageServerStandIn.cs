// Stand-in for the message server (the log messages of the management layer): it connects each client and hands
// every log message back to it as to a subscriber.
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Management.Protocols.MessageServer;
using Torravan.Platform.Management.Protocols.MessageServer.Events;
using Torravan.Platform.Management.Protocols.MessageServer.Requests;

namespace ServerStandIn
{
    /// <summary>
    /// Message server (base port + 7): connects the client and delivers each log message back
    /// to it, as to a subscriber, in an EventSubscription.
    /// </summary>
    sealed class MessageServerStandIn : StandIn
    {
        public MessageServerStandIn(int basePort) : base(basePort + 7, new Factory()) { }

        protected override IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client)
        {
            if (request is RequestConnect)
            {
                yield return EventConnected.Create();
                yield break;
            }
            EventSubscription delivery = EventSubscription.Create();
            delivery.MessageType = MessageTypes.RequestLogMessage;
            delivery.AttachedData = (byte[])request["AttachedData"];
            yield return delivery;
        }

        /// <summary>
        /// The protocol's factory, but the log request is read with the entry it carries as it
        /// comes (the library keeps that attribute to itself).
        /// </summary>
        private sealed class Factory : IMessageFactory
        {
            private readonly MessageServerProtocolFactory factory = new MessageServerProtocolFactory();

            public ProtocolDescription ProtocolDescription { get { return factory.ProtocolDescription; } }

            public object ProtocolData { get; set; }

            public IMessage CreateMessage(int id)
            {
                if (id != RequestLogMessage.MessageId)
                    return factory.CreateMessage(id);
                var attributes = new Hashtable { { "AttachedData", new AttributeInfo(typeof(byte[]), "AttachedData", "15") } };
                return ProtocolUnknownMessage.Create(id, attributes, null, ProtocolDescription);
            }

            public IMessage CreateMessage(int id, string name) { return CreateMessage(id); }
        }
    }
}
