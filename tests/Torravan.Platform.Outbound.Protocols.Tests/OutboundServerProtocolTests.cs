/*
 * Drives OutboundServerProtocol against a ServerChannel of the same protocol on 127.0.0.1. The
 * Received handler captures the registration request (id 6) and does not answer it. Every other
 * request goes to Answer, and the reply is sent back carrying the request's ReferenceId. Open sets
 * the client and user names before opening, and those names appear in the captured registration
 * properties. The refuseRegistration flag changes only the answer to RequestGetCampaignStatus.
 * RegistrationErrorFailsOpen therefore depends on the client sending that request while it opens.
 */
using System;
using System.Collections;
using System.Net;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Outbound.Protocols;
using Torravan.Platform.Outbound.Protocols.OutboundServer;
using Torravan.Platform.Outbound.Protocols.OutboundServer.Events;
using Torravan.Platform.Outbound.Protocols.OutboundServer.Requests;
using Xunit;

namespace Torravan.Platform.Outbound.Protocols.Tests
{
    /// <summary>
    /// OutboundServerProtocol against a ServerChannel of the same protocol on 127.0.0.1. The server
    /// answers each request with the event the outbound server sends for it.
    /// </summary>
    public class OutboundServerProtocolTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly ServerChannel server;
        /// <summary>
        /// Set by the server thread when id 6 arrives; the first test reads it after Open returns.
        /// </summary>
        private IMessage registration;
        /// <summary>
        /// When true, campaign status requests are answered with an EventError, with error code 5
        /// and the text "Unknown client".
        /// </summary>
        private bool refuseRegistration;

        public OutboundServerProtocolTests()
        {
            server = new ServerChannel(new Endpoint("127.0.0.1", 0), new StandInFactory());
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                IMessage reply = Answer(request);
                // A null answer means no reply is sent at all, so the client gets nothing for the
                // registration or for any request type Answer does not know.
                if (reply == null)
                    return;
                // Copying the reference lets client.Request match the reply to the pending
                // request.
                reply["ReferenceId"] = request["ReferenceId"];
                ((DuplexChannel)sender).Send(reply);
            };
            server.Open();
        }

        public void Dispose()
        {
            server.Close();
            server.Dispose();
        }

        private IMessage Answer(IMessage request)
        {
            // The registration has no class of its own, so it is recognised by its id as read by
            // StandInFactory.
            if (request.Id == 6)
            {
                registration = request;
                return null;
            }
            var status = request as RequestGetCampaignStatus;
            if (status != null)
            {
                if (refuseRegistration)
                    return EventError.Create(status.Id, -1, -1, DialMode.NoDialMode, 0, GroupCampaignStatus.NotLoaded,
                        OptimizationMethod.NoOptimizationMethod, null, "Unknown client", 5, 0);
                // The status is fixed at Predict dial mode, goal 80 and Running, whatever the
                // request asked, which is why the status check expects Predict.
                return EventCampaignStatus.Create(status.Id, status.CampaignId, status.GroupId, DialMode.Predict, 80,
                    GroupCampaignStatus.Running, OptimizationMethod.BusyFactor, null, null, 0, 0);
            }
            var load = request as RequestLoadCampaign;
            if (load != null)
                return EventCampaignLoaded.Create(load.Id, load.CampaignId, load.GroupId, DialMode.NoDialMode, 0,
                    GroupCampaignStatus.InActive, OptimizationMethod.NoOptimizationMethod, load.RequestProperties, null, 0, 0);
            var start = request as RequestStartDialing;
            if (start != null)
                return EventDialingStarted.Create(start.Id, start.CampaignId, start.GroupId, start.DialMode, start.OptimizeGoal,
                    GroupCampaignStatus.Running, start.OptimizeBy, null, null, 0, 0);
            return null;
        }

        /// <summary>
        /// Names must be set before Open, since they are written into the registration properties
        /// as CMKEY_APPNAME and CMKEY_USERNAME.
        /// </summary>
        private OutboundServerProtocol Open()
        {
            int port = ((IPEndPoint)server.LocalEndPoint).Port;
            var client = new OutboundServerProtocol(new Endpoint("127.0.0.1", port));
            client.ClientName = "desktop";
            client.UserName = "agent1";
            client.Open(Wait);
            return client;
        }

        [Fact]
        public void RegistersThenLoadsStartsAndReportsCampaign()
        {
            OutboundServerProtocol client = Open();
            try
            {
                // The properties were sent by the client during Open, and the server has stored
                // them by the time Open returns.
                var props = (KeyValueCollection)registration["RequestProperties"];
                Assert.Equal("cm protocol 5.2", props["CMKEY_PROTOCOLVERSION"]);
                Assert.Equal("desktop", props["CMKEY_APPNAME"]);
                Assert.Equal("agent1", props["CMKEY_USERNAME"]);

                var loaded = (EventCampaignLoaded)client.Request(
                    RequestLoadCampaign.Create(101, 201, 0, new KeyValueCollection { { "origin", "test" } }), Wait);
                Assert.Equal(RequestLoadCampaign.MessageId, loaded.RequestId);
                Assert.Equal(101, loaded.CampaignId);
                Assert.Equal(201, loaded.GroupId);
                Assert.Equal(GroupCampaignStatus.InActive, loaded.GroupCampaignStatus);
                // The "origin" entry proves the request's properties travel to the server and back
                // in the loaded event.
                Assert.Equal("test", loaded.RequestProperties["origin"]);

                var started = (EventDialingStarted)client.Request(
                    RequestStartDialing.Create(101, 201, 0, DialMode.Preview, OptimizationMethod.BusyFactor, 70, null), Wait);
                Assert.Equal(DialMode.Preview, started.DialMode);
                Assert.Equal(OptimizationMethod.BusyFactor, started.OptimizeBy);
                Assert.Equal(70, started.OptimizeGoal);
                Assert.Equal(GroupCampaignStatus.Running, started.GroupCampaignStatus);

                var status = (EventCampaignStatus)client.Request(RequestGetCampaignStatus.Create(101, 201, 0, null), Wait);
                Assert.Equal(101, status.CampaignId);
                Assert.Equal(GroupCampaignStatus.Running, status.GroupCampaignStatus);
                Assert.Equal(DialMode.Predict, status.DialMode);
            }
            finally
            {
                client.Close(Wait);
            }
        }

        [Fact]
        public void LoggedPropertiesHideBothRegistrationPasswords()
        {
            // A new client makes its factory, with its printer, the one that prints the protocol.
            var client = new OutboundServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port));
            try
            {
                // A load request whose properties hold a user name and both registration password
                // keys, so the printed form can be checked for what it hides.
                var request = RequestLoadCampaign.Create(101, 201, 0, new KeyValueCollection
                {
                    { "CMKEY_USERNAME", "agent1" }, { "CMKEY_USERPASSWORD", "user-secret" }, { "CMKEY_APPPASSWORD", "app-secret" }
                });
                // The client is never opened. The test only needs its construction to have set the
                // printer that ToStringHelper uses.
                string logged = ToStringHelper.ToString(request, true, true, null);
                // The user name stays visible while both password values are left out of the
                // printed text.
                Assert.Contains("agent1", logged);
                Assert.DoesNotContain("user-secret", logged);
                Assert.DoesNotContain("app-secret", logged);
            }
            finally
            {
                client.Dispose();
            }
        }

        [Fact]
        public void LicenceRefusesCompleteCampaign()
        {
            OutboundServerProtocol client = Open();
            try
            {
                // Send throws before anything is written, so the server never sees this request.
                Assert.Throws<ProtocolException>(() => client.Send(RequestCompleteCampaign.Create()));
            }
            finally
            {
                client.Close(Wait);
            }
        }

        [Fact]
        public void RegistrationErrorFailsOpen()
        {
            // Set before Open, so the first status request during opening is answered with the
            // error.
            refuseRegistration = true;
            var e = Assert.Throws<RegistrationException>(() => Open());
            // The exception message carries the error code and text from the EventError, formatted
            // as "Code: 5; Unknown client".
            Assert.Contains("Code: 5; Unknown client", e.Message);
        }

        /// <summary>
        /// The registration request (id 6) is internal to the library, so the stand-in reads it
        /// as a generic message with its three attributes.
        /// </summary>
        private sealed class StandInFactory : OutboundServerProtocolFactory
        {
            /// <summary>
            /// Only id 6 is built here; the base factory handles all other ids.
            /// </summary>
            protected override IMessage CreateRequest(int id)
            {
                if (id != 6)
                    return base.CreateRequest(id);
                var attributes = new Hashtable
                {
                    { "ReferenceId", new AttributeInfo(typeof(int), "CM_AttrReferenceID", "7") },
                    { "LibraryProtocol", new AttributeInfo(typeof(string), "SATRCFG_PROTOCOL", "1") },
                    { "RequestProperties", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "CM_AttrProperties", "6", false, false, true, false) }
                };
                // Naming "ReferenceId" as the reference attribute makes request["ReferenceId"] in
                // the Received handler return the client's reference.
                return ProtocolUnknownMessage.Create(id, attributes, "ReferenceId", ProtocolDescription);
            }
        }
    }
}
