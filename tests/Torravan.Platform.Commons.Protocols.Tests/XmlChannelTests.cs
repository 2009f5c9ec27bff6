/*
 * Opens a ServerChannel and a ClientChannel on the loopback address, with both sides switched to
 * the XML message transport built on the test's Dialect, then sends one request and checks the
 * reply text. The server's Received handler answers every message with id 2 and prefixes its text.
 * It copies ReferenceId so the client's Request can pair the reply with its request. The sent text
 * holds '<', '>' and '&', so the round trip checks that the transport carries markup characters
 * through unchanged.
 */
using System;
using System.Collections;
using System.Net;
using System.Xml;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Xunit;

namespace Torravan.Platform.Commons.Protocols.Tests
{
    /// <summary>
    /// A protocol channel that supplies its own connection (here one with the XML transport, as
    /// the WebMedia channels do) gets that connection used when it opens.
    /// </summary>
    public class XmlChannelTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        [Fact]
        public void ConnectionOfProtocolChannelCarriesTheRequest()
        {
            var factory = new XmlFactory();
            var server = new XmlServer(factory);
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                IMessage reply = factory.CreateMessage(2);
                reply["ReferenceId"] = request["ReferenceId"];
                reply["Text"] = "re:" + request["Text"];
                ((DuplexChannel)sender).Send(reply);
            };
            server.Open();
            // The server listens on port 0, so the real port is read back from its LocalEndPoint
            // after Open.
            var client = new XmlClient(factory, new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port));
            try
            {
                client.Open(Wait);
                IMessage request = factory.CreateMessage(1);
                request["Text"] = "a <b> & c";

                IMessage reply = client.Request(request, Wait);

                Assert.Equal("re:a <b> & c", reply["Text"]);
            }
            finally
            {
                client.Close(Wait);
                server.Close();
            }
        }

        /// <summary>
        /// Maps tag names to message ids and back: 'request' is id 1, and any other tag or id is
        /// treated as the reply, id 2. ValidateHeader rejects a header without an 'info' child, and
        /// CreateHeader always adds one, so headers this dialect writes pass its own check.
        /// </summary>
        private sealed class Dialect : IProtocolDialect
        {
            public int GetMessageId(string tagName)
            {
                return tagName == "request" ? 1 : 2;
            }

            public string GetMessageName(int messageId)
            {
                return messageId == 1 ? "request" : "reply";
            }

            public void ValidateHeader(XmlElement header)
            {
                if (header == null || header["info"] == null)
                {
                    throw new ProtocolException("No info in header");
                }
            }

            public XmlElement CreateHeader(XmlDocument doc)
            {
                XmlElement header = doc.CreateElement("header");
                header.AppendChild(doc.CreateElement("info"));
                return header;
            }
        }

        private sealed class XmlFactory : IMessageFactory
        {
            private static readonly ProtocolDescription Description = new ProtocolDescription("Tests", "Xml");

            public ProtocolDescription ProtocolDescription
            {
                get { return Description; }
            }

            public object ProtocolData { get; set; }

            public IMessage CreateMessage(int id)
            {
                // A new table on every call gives each message its own attribute map. ReferenceId
                // is an int sent as 'ref', Text is a string sent as 'text', and ReferenceId is
                // named as the message's reference attribute.
                var attributes = new Hashtable
                {
                    { "ReferenceId", new AttributeInfo(typeof(int), "ReferenceId", "ref") },
                    { "Text", new AttributeInfo(typeof(string), "Text", "text") }
                };
                return ProtocolUnknownMessage.Create(id, attributes, "ReferenceId", Description);
            }

            public IMessage CreateMessage(int id, string name)
            {
                // The name is ignored, so messages are built by id alone.
                return CreateMessage(id);
            }
        }

        private sealed class XmlClient : ClientChannel
        {
            public XmlClient(IMessageFactory factory, Endpoint endpoint)
                : base(factory, endpoint, new IntReferenceBuilder())
            {
            }

            protected override IConnection CreateConnection(Endpoint endpoint)
            {
                // The base connection is kept, and only its transport is replaced before it is
                // handed back for opening.
                IConnection connection = base.CreateConnection(endpoint);
                connection.MessageTransport = new XmlMessageTransportImpl(new Dialect());
                return connection;
            }
        }

        private sealed class XmlServer : ServerChannel
        {
            public XmlServer(IMessageFactory factory)
                : base(new Endpoint("127.0.0.1", 0), factory)
            {
            }

            protected override DuplexChannel CreateClientChannel(NewConnectionArgs args)
            {
                // Each accepted connection gets the XML transport before the base builds its
                // channel around it, matching the client so both ends read and write the same
                // format.
                args.Connection.MessageTransport = new XmlMessageTransportImpl(new Dialect());
                return base.CreateClientChannel(args);
            }
        }
    }
}
