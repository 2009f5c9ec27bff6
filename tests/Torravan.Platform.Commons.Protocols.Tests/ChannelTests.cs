/*
 * Runs a client channel and a server channel of one small protocol against each other over
 * 127.0.0.1. The constructor opens the server on a port the system picks, and each test opens its
 * own client through OpenClient and sends requests through Ask. The server's Received handler
 * answers every request at once on the connection it came from, copying the reference, so the
 * client's Request call can pair reply with request. Because the text comes back with the client's
 * address appended, a test can tell which connection an answer belongs to. Dispose closes the
 * server after each test.
 */
using System;
using System.Collections;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using Torravan.Configuration;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Xunit;

namespace Torravan.Platform.Commons.Protocols.Tests
{
    /// <summary>
    /// A client channel and a server channel of one small protocol over 127.0.0.1. Its messages are
    /// the library's generic messages with three attributes: the reference, a text and a
    /// key-value collection. The server answers each request with the text followed by the address
    /// it sees the client at, and the same collection.
    /// </summary>
    public class ChannelTests : IDisposable
    {
        /// <summary>
        /// One timeout shared by opening, requesting and closing, so a broken exchange fails the
        /// test in ten seconds instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly EchoFactory factory = new EchoFactory();
        private readonly ServerChannel server;

        public ChannelTests()
        {
            // Port 0 lets the system choose a free port; OpenClient and the tests read the real
            // one back from LocalEndPoint once the server is open.
            server = new ServerChannel(new Endpoint("127.0.0.1", 0), factory);
            server.Received += (sender, e) =>
            {
                // The sender is the server-side channel of the one client that sent the request,
                // so the reply goes back on that connection only.
                var client = (DuplexChannel)sender;
                var request = (IMessage)((MessageEventArgs)e).Message;
                IMessage reply = factory.CreateMessage(EchoFactory.ReplyId);
                // The factory names ReferenceId as the reference attribute, so copying it is what
                // lets the client match this reply to its pending request.
                reply["ReferenceId"] = request["ReferenceId"];
                reply["Text"] = request["Text"] + "@" + client.RemoteEndPoint;
                // Echoed unchanged, which is null when Ask was called without data.
                reply["Data"] = request["Data"];
                client.Send(reply);
            };
            server.Open();
        }

        public void Dispose()
        {
            server.Close();
            server.Dispose();
        }

        /// <summary>
        /// Each call makes a new connection to the test's server, so two calls give the server two
        /// channels.
        /// </summary>
        private ClientChannel OpenClient()
        {
            int port = ((IPEndPoint)server.LocalEndPoint).Port;
            var client = new ClientChannel(factory, new Endpoint("127.0.0.1", port), new IntReferenceBuilder());
            client.Open(Wait);
            return client;
        }

        private IMessage Ask(ClientChannel client, string text)
        {
            return Ask(client, text, null);
        }

        /// <summary>
        /// The request id and the message layout come from the same factory the server uses, and
        /// Request blocks for at most Wait until the matching reply arrives.
        /// </summary>
        private IMessage Ask(ClientChannel client, string text, KeyValueCollection data)
        {
            IMessage request = factory.CreateMessage(EchoFactory.RequestId);
            request["Text"] = text;
            request["Data"] = data;
            return client.Request(request, Wait);
        }

        [Fact]
        public void RequestGetsCorrelatedReplyAndCloses()
        {
            ClientChannel client = OpenClient();
            IMessage reply = Ask(client, "hello");
            // Read before Close, since the expected text is built from it afterwards.
            string local = client.LocalEndPoint.ToString();
            client.Close(Wait);

            Assert.NotNull(reply);
            Assert.Equal(EchoFactory.ReplyId, reply.Id);
            Assert.Equal("hello@" + local, reply["Text"]);
            Assert.Equal(ChannelState.Closed, client.State);
        }

        [Fact]
        public void ClientOpensWhenTheResolverClassIsSearchedWithADynamicAssemblyLoaded()
        {
            // An in-memory assembly with no types, present in the domain while the resolver class
            // is searched for.
            AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("InMemory"), AssemblyBuilderAccess.Run);
            // This setting is static and shared, so the finally block below puts it back to null
            // for the tests that follow.
            PsdkCustomization.PsdkSocketAddressResolver.ClassFullName.Value = "No.Such.SocketAddressResolver";
            try
            {
                // The named class is not found, so the connection resolves the host itself.
                ClientChannel client = OpenClient();
                Assert.Equal(ChannelState.Opened, client.State);
                client.Close(Wait);
            }
            finally
            {
                PsdkCustomization.PsdkSocketAddressResolver.ClassFullName.Value = null;
            }
        }

        [Fact]
        public void TargetNameCheckConfiguredBeforeOpenExpectsTheHostOfTheConnection()
        {
            int port = ((IPEndPoint)server.LocalEndPoint).Port;
            var client = new ClientChannel(factory, new Endpoint("127.0.0.1", port), new IntReferenceBuilder());
            // The target-name check is set before Open so that opening fills in the certificate
            // name to expect.
            var config = new PropertyConfiguration();
            config.SetBoolean("tls-target-name-check", true);
            client.TlsProperties.Configure(config);

            client.Open(Wait);
            string expected = client.TlsProperties.ServerCertificateName;
            client.Close(Wait);

            Assert.Equal("127.0.0.1", expected);
        }

        [Fact]
        public void RequestAfterCloseIsRefused()
        {
            ClientChannel client = OpenClient();
            client.Close(Wait);

            // A closed channel throws on the send rather than giving back a null reply.
            Assert.Throws<ChannelClosedOnSendException>(() => Ask(client, "late"));
        }

        [Fact]
        public void ServerTellsTwoClientsApart()
        {
            ClientChannel first = OpenClient();
            ClientChannel second = OpenClient();
            try
            {
                IMessage firstReply = Ask(first, "a");
                IMessage secondReply = Ask(second, "b");

                Assert.Equal("a@" + first.LocalEndPoint, firstReply["Text"]);
                Assert.Equal("b@" + second.LocalEndPoint, secondReply["Text"]);
                // Both connections are open at this point, so the server holds exactly these two
                // channels.
                Assert.Equal(2, server.Channels.Count);
            }
            finally
            {
                first.Close(Wait);
                second.Close(Wait);
            }
        }

        [Fact]
        public void KeyValueAttributeTravelsBothWays()
        {
            // Covers a string, an integer and a nested collection holding a byte array, all going
            // through the Data attribute's codec on request and on reply.
            var data = new KeyValueCollection();
            data.Add("name", "value");
            data.Add("count", 7);
            var inner = new KeyValueCollection();
            inner.Add("bytes", new byte[] { 1, 2, 3 });
            data.Add("inner", inner);

            ClientChannel client = OpenClient();
            IMessage reply = Ask(client, "kv", data);
            client.Close(Wait);

            var echoed = (KeyValueCollection)reply["Data"];
            Assert.Equal("value", echoed["name"]);
            Assert.Equal(7, echoed["count"]);
            Assert.Equal(new byte[] { 1, 2, 3 }, ((KeyValueCollection)echoed["inner"])["bytes"]);
        }

        [Fact]
        public void MessageLongerThanOnePacketArrivesWhole()
        {
            // 40000 characters, so both the request and the longer reply must be put back together
            // from several reads.
            string text = new string('x', 40000);

            ClientChannel client = OpenClient();
            IMessage reply = Ask(client, text);
            string local = client.LocalEndPoint.ToString();
            client.Close(Wait);

            Assert.Equal(text + "@" + local, reply["Text"]);
        }

        [Fact]
        public void ChannelOpensAfterAnOpenRefusedForItsTimeout()
        {
            int port = ((IPEndPoint)server.LocalEndPoint).Port;
            var client = new ClientChannel(factory, new Endpoint("127.0.0.1", port), new IntReferenceBuilder());

            // A negative timeout makes this Open throw; the same channel must still open normally
            // on the next call.
            Assert.ThrowsAny<Exception>(() => client.Open(TimeSpan.FromSeconds(-5)));
            client.Open(Wait);
            IMessage reply = Ask(client, "again");
            client.Close(Wait);

            Assert.Equal(EchoFactory.ReplyId, reply.Id);
        }

        [Fact]
        public void ClosedHandlerCanDisposeItsChannel()
        {
            ClientChannel client = OpenClient();
            client.Timeout = TimeSpan.FromMinutes(5);
            var disposed = new System.Threading.ManualResetEvent(false);
            // If Dispose blocked when called from inside the Closed handler, the event would never
            // be set and WaitOne would return false after Wait.
            client.Closed += (sender, e) =>
            {
                client.Dispose();
                disposed.Set();
            };

            client.Close(Wait);

            Assert.True(disposed.WaitOne(Wait));
        }

        /// <summary>
        /// Every message id gets the same three attributes, so RequestId and ReplyId differ only in
        /// their id.
        /// </summary>
        private sealed class EchoFactory : IMessageFactory
        {
            public const int RequestId = 1;
            public const int ReplyId = 2;

            private static readonly ProtocolDescription Description = new ProtocolDescription("Tests", "Echo");

            public ProtocolDescription ProtocolDescription
            {
                get { return Description; }
            }

            public object ProtocolData { get; set; }

            public IMessage CreateMessage(int id)
            {
                // Each attribute is given its name and a tag; Data is encoded by KeyValueCodec,
                // which is what carries nested collections.
                var attributes = new Hashtable
                {
                    { "ReferenceId", new AttributeInfo(typeof(int), "ReferenceId", "1") },
                    { "Text", new AttributeInfo(typeof(string), "Text", "2") },
                    { "Data", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "Data", "3", false, false, true, false) }
                };
                return ProtocolUnknownMessage.Create(id, attributes, "ReferenceId", Description);
            }

            /// <summary>
            /// The name is ignored and the message is built from the id alone.
            /// </summary>
            public IMessage CreateMessage(int id, string name)
            {
                return CreateMessage(id);
            }
        }
    }
}
