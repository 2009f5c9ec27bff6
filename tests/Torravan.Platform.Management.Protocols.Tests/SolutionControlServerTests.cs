/*
 * Tests the solution-control client protocol against a ServerChannel of the same protocol on
 * 127.0.0.1. The server's handler answers a client registration with a registered event, or with
 * an error when the application name is "refused". It treats any other request as an
 * application-info request and answers with a running, primary status for the requested object id.
 * Each reply takes the request's reference so the client can match it. Since Open registers the
 * client, a refused registration surfaces as an exception from Open. A last test calls the
 * non-public alarm-description deserializer through reflection under a comma-decimal culture.
 */
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Management.Protocols.SolutionControlServer;
using Torravan.Platform.Management.Protocols.SolutionControlServer.Events;
using Torravan.Platform.Management.Protocols.SolutionControlServer.Requests;
using Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications;
using Xunit;

namespace Torravan.Platform.Management.Protocols.Tests
{
    /// <summary>
    /// The solution-control client against a server channel of the same protocol on 127.0.0.1: the
    /// server registers the client and answers an application-info request with the application's
    /// status.
    /// </summary>
    public class SolutionControlServerTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly ServerChannel server;

        public SolutionControlServerTests()
        {
            // Port 0 lets the system pick a free port, which Client reads back from LocalEndPoint.
            server = new ServerChannel(new Endpoint("127.0.0.1", 0), new SolutionControlServerProtocolFactory());
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                IMessage reply;
                // Registration is answered according to the client's name; every other request is
                // cast to an application-info request, so a request of any other type would fail
                // this cast inside the handler.
                if (request is RequestRegisterClient)
                    reply = ((RequestRegisterClient)request).ApplicationName == "refused"
                        ? EventError.Create(0, Errors.IncorrectClientCode, ControlObjectType.Application, 7, "unknown client")
                        : (IMessage)EventClientRegistered.Create(((RequestRegisterClient)request).ControlObjectId);
                else
                    reply = EventInfo.Create(0, ControlObjectType.Application, ((RequestGetApplicationInfo)request).ControlObjectId,
                        "running", ApplicationExecutionMode.Primary, (int)ApplicationStatus.Running);
                ((IReferenceable)reply).UpdateReference(((IReferenceable)request).RetrieveReference());
                ((DuplexChannel)sender).Send(reply);
            };
            server.Open();
        }

        public void Dispose()
        {
            server.Close();
            server.Dispose();
        }

        private SolutionControlServerProtocol Client(string name)
        {
            int port = ((IPEndPoint)server.LocalEndPoint).Port;
            // Each call gives a new, unopened client; Open sends the registration carrying these
            // values.
            return new SolutionControlServerProtocol(new Endpoint("127.0.0.1", port)) { ClientId = 7, ClientName = name, UserName = "admin" };
        }

        [Fact]
        public void ApplicationInfoRequestGetsStatusEvent()
        {
            var client = Client("console");
            client.Open(Wait);
            try
            {
                // The object id 120 must come back unchanged in the event.
                var info = client.Request(RequestGetApplicationInfo.Create(120), Wait) as EventInfo;

                Assert.NotNull(info);
                Assert.Equal(120, info.ControlObjectId);
                Assert.Equal(ControlObjectType.Application, info.ControlObjectType);
                Assert.Equal((int)ApplicationStatus.Running, info.ControlStatus);
                Assert.Equal(ApplicationExecutionMode.Primary, info.ExecutionMode);
            }
            finally
            {
                client.Close(Wait);
            }
        }

        [Fact]
        public void RegistrationErrorFailsOpen()
        {
            var client = Client("refused");

            var error = Assert.Throws<RegistrationException>(() => client.Open(Wait));
            // The message carries the error code's name and the description joined by "; ".
            Assert.Contains("IncorrectClientCode; unknown client", error.Message);
            // A failed registration must not leave the channel open.
            Assert.NotEqual(ChannelState.Opened, client.State);
        }

        [Fact]
        public void AlarmDescriptionFloatDecodesUnderACommaDecimalCulture()
        {
            // Header, then a string key "X" with the float text "1.5".
            byte[] packed = { 0xC5, 0x60, 0x07, 0x81, (byte)'X', 0x00, 0x83, (byte)'1', (byte)'.', (byte)'5', 0x00 };
            // The serializer type is not public, so it is looked up by name in the assembly that
            // defines AlarmDescription.
            var deserialize = typeof(AlarmDescription).Assembly
                .GetType("Torravan.Platform.Management.Protocols.SolutionControlServer.AlarmDescriptionSerializer")
                .GetMethod("Deserialize");
            // The thread's culture is saved here and restored in finally, so later code on this
            // thread keeps its own culture.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            AlarmDescription description;
            try
            {
                // de-DE writes decimals with a comma, yet the packed text "1.5" must still decode
                // to 1.5.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                description = (AlarmDescription)deserialize.Invoke(null, new object[] { packed, Encoding.ASCII });
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // The indexer is non-public, so it is read by reflection as the property "Item" with
            // the key "X".
            object value = typeof(AlarmDescription).GetProperty("Item", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(description, new object[] { "X" });
            Assert.Equal(1.5, value);
        }
    }
}
