/*
 * Runs a loopback telephony server. It answers the id 0 handshake with EventLinkConnected and
 * every other request with EventRegistered, carrying back the request's ReferenceID and ThisDN.
 * The manager builds a protocol from a TServerConfiguration, keeps it under the configuration's
 * name and raises ProtocolOpened once it opens. Events from the managed protocols reach
 * manager.Receiver. An event broker over that receiver passes a message to a subscriber only when
 * the subscriber's filter takes it. A second registration under a name already in use is refused.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Net;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dn;
using Xunit;

namespace Torravan.Platform.ApplicationBlocks.Commons.Tests
{
    /// <summary>
    /// The protocol manager makes and opens a telephony protocol from its configuration, to a
    /// server channel on 127.0.0.1; an event broker over the manager's receiver hands the
    /// server's events to the subscribers whose filter takes them.
    /// </summary>
    public class ProtocolManagementServiceTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick the port, which is read back from LocalEndPoint for the
        /// configuration's Uri.
        /// </summary>
        private readonly ServerChannel server = new ServerChannel(new Endpoint("127.0.0.1", 0), new StandInFactory());
        private readonly ProtocolManagementService manager = new ProtocolManagementService();

        public ProtocolManagementServiceTests()
        {
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                // Every request other than the handshake is answered as a registration, since the
                // only other request the test sends is RequestRegisterAddress.
                IMessage reply = request.Id == 0 ? (IMessage)EventLinkConnected.Create() : EventRegistered.Create();
                // ReferenceID pairs the reply with its request. ThisDN is echoed so the test can
                // check that the DN made the round trip.
                if (request.Id != 0) { reply["ReferenceID"] = request["ReferenceID"]; reply["ThisDN"] = request["ThisDN"]; }
                ((DuplexChannel)sender).Send(reply);
            };
            server.Open();
        }

        public void Dispose()
        {
            // Closes the manager's protocols before the server they connect to goes away.
            manager.Dispose();
            server.Close();
            server.Dispose();
        }

        [Fact]
        public void OpensConfiguredProtocolAndBrokersItsEvents()
        {
            var opened = new BlockingCollection<IProtocol>();
            manager.ProtocolOpened += (s, e) => opened.Add(e.Protocol);
            var protocol = manager.Register(new TServerConfiguration("voice") { Uri = new Uri("tcp://127.0.0.1:" + ((IPEndPoint)server.LocalEndPoint).Port) });
            Assert.Same(protocol, manager["voice"]);
            var registered = new BlockingCollection<IMessage>();
            // The broker is created and subscribed before Open, so a subscriber already exists
            // when the registration reply arrives. It is disposed at the end of the block.
            using (var broker = BrokerServiceFactory.CreateEventBroker(manager.Receiver))
            {
                // The filter takes only EventRegistered messages of this protocol's description.
                broker.Register(registered.Add, new MessageIdFilter(false, protocol.ProtocolDescription, EventRegistered.MessageId));
                protocol.Open(TimeSpan.FromSeconds(10));
                IProtocol reported;
                Assert.True(opened.TryTake(out reported, 10000));
                Assert.Same(protocol, reported);

                protocol.Send(RequestRegisterAddress.Create("1001", RegisterMode.ModeShare, ControlMode.RegisterDefault, AddressType.DN));
                IMessage message;
                Assert.True(registered.TryTake(out message, 10000));
                Assert.Equal("1001", ((EventRegistered)message).ThisDN);
                // A short second wait shows that the one registration request led to exactly one
                // delivered event.
                Assert.False(registered.TryTake(out message, 200));
            }
        }

        [Fact]
        public void RefusesSecondProtocolOfSameName()
        {
            // Port 1 is never connected to: Register only builds the protocol, so the name clash
            // is found without opening anything.
            manager.Register(new TServerConfiguration("voice") { Uri = new Uri("tcp://127.0.0.1:1") });
            Assert.Throws<ArgumentException>(() => manager.Register(new TServerConfiguration("voice") { Uri = new Uri("tcp://127.0.0.1:1") }));
        }

        /// <summary>
        /// Gives id 0 a generic message with four attributes so the client's handshake can be
        /// decoded. Every other id goes to the base factory.
        /// </summary>
        private sealed class StandInFactory : TServerProtocolFactory
        {
            protected override IMessage CreateRequest(int id)
            {
                if (id != 0) return base.CreateRequest(id);
                var attributes = new Hashtable
                {
                    { "ProtocolVersion", new AttributeInfo(typeof(string), "ProtocolVersion", "0") },
                    { "SessionID", new AttributeInfo(typeof(int), "SessionID", "108") },
                    { "ApplicationName", new AttributeInfo(typeof(string), "ApplicationName", "64") },
                    { "Password", new AttributeInfo(typeof(string), "Password", "65") }
                };
                return ProtocolUnknownMessage.Create(0, attributes, null, ProtocolDescription);
            }
        }
    }
}
