/*
 * Opens a real server channel on a loopback port chosen by the OS; its Received handler plays the
 * message server. A connect request gets EventConnected. Any other request is stored in logRequest
 * and answered with an EventSubscription that carries the request's AttachedData bytes unchanged.
 * LogServerFactory lets the server decode the log request as a generic message that exposes those
 * bytes, so the first test checks the client's own encoding of level, text, entry id and client
 * identity. The second test checks that Send throws when ClientId is missing, and that no log
 * request then reaches the server.
 */
using System;
using System.Collections;
using System.Net;
using System.Threading;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Management.Protocols.MessageServer;
using Torravan.Platform.Management.Protocols.MessageServer.Events;
using Torravan.Platform.Management.Protocols.MessageServer.Requests;
using Xunit;

namespace Torravan.Platform.Management.Protocols.Tests
{
    /// <summary>
    /// The message-server client against a server channel on 127.0.0.1. The server takes the log
    /// request's attached entry as it comes and delivers it back, as to a subscriber, in an
    /// EventSubscription; the client unpacks it into an EventLogMessage.
    /// </summary>
    public class MessageServerTests : IDisposable
    {
        /// <summary>
        /// One timeout shared by open, receive and close, so a hung exchange fails after ten
        /// seconds instead of blocking the run.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly ServerChannel server;
        /// <summary>
        /// Set by the server handler and read by the tests; it stays null until a request other
        /// than a connect reaches the server.
        /// </summary>
        private IMessage logRequest;

        public MessageServerTests()
        {
            // Port 0 lets the OS pick a free port; Client reads the bound port back from
            // LocalEndPoint.
            server = new ServerChannel(new Endpoint("127.0.0.1", 0), new LogServerFactory());
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                IMessage reply;
                // The connect handshake must get its own reply, or client.Open would not complete.
                if (request is RequestConnect)
                    reply = EventConnected.Create();
                else
                {
                    logRequest = request;
                    var delivery = EventSubscription.Create();
                    delivery.MessageType = MessageTypes.RequestLogMessage;
                    // The bytes are copied without being decoded, so the entry the client unpacks
                    // is exactly what it encoded on send.
                    delivery.AttachedData = (byte[])request["AttachedData"];
                    reply = delivery;
                }
                ((DuplexChannel)sender).Send(reply);
            };
            // The channel is opened in the constructor, so LocalEndPoint is bound before any test
            // builds a client.
            server.Open();
        }

        public void Dispose()
        {
            server.Close();
            server.Dispose();
        }

        private MessageServerProtocol Client()
        {
            int port = ((IPEndPoint)server.LocalEndPoint).Port;
            // ClientId, ClientName and ClientHost are the identity the returned entry is expected
            // to carry.
            return new MessageServerProtocol(new Endpoint("127.0.0.1", port)) { ClientId = 12, ClientName = "agent-desktop", ClientHost = "desk1" };
        }

        [Fact]
        public void LogMessageArrivesWithLevelAndText()
        {
            var client = Client();
            client.Open(Wait);
            try
            {
                var request = RequestLogMessage.Create();
                request.EntryId = 4000;
                request.EntryText = "queue is full";
                request.Level = LogLevel.Alarm;
                client.Send(request);
                // The 'as' cast yields null if any other message arrives, and Assert.NotNull below
                // turns that into a test failure.
                var entry = client.Receive(Wait) as EventLogMessage;

                // Confirms that the request reached the server with the log-request id, which is
                // the id LogServerFactory decodes specially.
                Assert.Equal(RequestLogMessage.MessageId, logRequest.Id);
                Assert.NotNull(entry);
                Assert.Equal(LogLevel.Alarm, entry.Level);
                Assert.Equal("queue is full", entry.EntryText);
                Assert.Equal(4000, entry.EntryId);
                Assert.Equal("desk1", entry.ClientHost);
                Assert.Equal("agent-desktop", entry.ClientName);
                Assert.Equal(12, entry.ClientId);
            }
            finally
            {
                client.Close(Wait);
            }
        }

        [Fact]
        public void LogMessageWithoutClientIdIsRefused()
        {
            var client = Client();
            // Clearing ClientId after construction leaves the connection itself unchanged, so only
            // the log request lacks the identity.
            client.ClientId = null;
            client.Open(Wait);
            try
            {
                var request = RequestLogMessage.Create();
                request.EntryId = 4000;
                request.EntryText = "queue is full";

                Assert.Throws<ProtocolException>(() => client.Send(request));
                // A null logRequest shows that the refusal happened on the client, before anything
                // was sent.
                Assert.Null(logRequest);
            }
            finally
            {
                client.Close(Wait);
            }
        }

        /// <summary>
        /// The server side reads the log request with the attributes it forwards; every other
        /// message comes from the protocol's own factory.
        /// </summary>
        private sealed class LogServerFactory : IMessageFactory
        {
            /// <summary>
            /// Every message id except the log request is delegated to this factory.
            /// </summary>
            private readonly MessageServerProtocolFactory factory = new MessageServerProtocolFactory();

            public ProtocolDescription ProtocolDescription
            {
                get { return factory.ProtocolDescription; }
            }

            public object ProtocolData { get; set; }

            public IMessage CreateMessage(int id)
            {
                if (id != RequestLogMessage.MessageId)
                    return factory.CreateMessage(id);
                // Declares a single byte-array attribute named AttachedData; the last argument is
                // passed exactly as given.
                var attributes = new Hashtable
                {
                    { "AttachedData", new AttributeInfo(typeof(byte[]), "AttachedData", "15") }
                };
                // A generic message built from that attribute table is what lets the handler read
                // request["AttachedData"] as a byte array.
                return ProtocolUnknownMessage.Create(id, attributes, null, ProtocolDescription);
            }

            public IMessage CreateMessage(int id, string name)
            {
                // The name is ignored; the id alone picks the message.
                return CreateMessage(id);
            }
        }
    }
}
