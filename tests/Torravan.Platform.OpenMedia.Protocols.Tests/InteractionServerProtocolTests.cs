/*
 * Tests an InteractionServerProtocol client against a ServerChannel of the same protocol on a
 * loopback port chosen by the OS. The Received handler passes each decoded request to Answer and
 * sends the resulting event back with the request's ReferenceId, which lets client.Request pair
 * the reply. Answer builds each event from fields of the request it decoded, so each assertion
 * checks both the encoding and the decoding. Run opens a client, whose registration happens inside
 * Open, runs a job and always closes the client. Ask sends a request and checks the reply type.
 * The refusedRegistration flag switches the registration reply to an error.
 */
using System;
using System.Net;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionDelivery;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement;
using Xunit;

namespace Torravan.Platform.OpenMedia.Protocols.Tests
{
    /// <summary>
    /// An InteractionServerProtocol client against a ServerChannel of the same protocol on
    /// 127.0.0.1. The server side answers each request with the event of its job, built from the
    /// request it decoded, so each job checks both directions.
    /// </summary>
    public class InteractionServerProtocolTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly ServerChannel server;
        /// <summary>
        /// Must be set before the client opens, because the registration reply is built during
        /// Open.
        /// </summary>
        private bool refuseRegistration;
        /// <summary>
        /// Holds the registration request as the server decoded it, so a test can inspect what the
        /// client sent during Open.
        /// </summary>
        private RequestRegisterClient registration;

        public InteractionServerProtocolTests()
        {
            server = new ServerChannel(new Endpoint("127.0.0.1", 0), new InteractionServerProtocolFactory());
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                IMessage reply = Answer(request);
                // Without the copied ReferenceId the client could not match the reply to its
                // request, and Request would wait until the timeout.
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
            var login = request as RequestAgentLogin;
            // agent is built only for login requests; the login case below uses login without a
            // null check, which holds because only a RequestAgentLogin carries that name.
            var agent = login == null ? null : AgentDescription.Create(login.TenantId, login.PlaceId, login.AgentId);
            // Dispatch is by message name; a name with no case falls through to a plain EventAck.
            switch (request.Name)
            {
                case "RequestRegisterClient":
                    registration = (RequestRegisterClient)request;
                    if (refuseRegistration)
                    {
                        // Code 2 and this description are what the refused-registration test
                        // expects to find in the exception message.
                        EventError error = EventError.Create();
                        error.ErrorCode = 2;
                        error.ErrorDescription = "Unknown client type";
                        return error;
                    }
                    EventAck ack = EventAck.Create();
                    // ProxyClientId and the ServerVersion extension come back to the client as
                    // ServerContext.ProxyId and ServerVersion, as RegistersAnAgentClient checks.
                    ack.ProxyClientId = 7;
                    ack.Extension = new KeyValueCollection { { "ServerVersion", "8.5" } };
                    return ack;
                case "RequestAgentLogin":
                    EventAgentLogin loggedIn = EventAgentLogin.Create();
                    // The media list and reason are echoed unchanged, so their values come back
                    // exactly as the client sent them.
                    loggedIn.MediaList = login.MediaList;
                    loggedIn.AgentDescription = agent;
                    loggedIn.Reason = login.Reason;
                    return loggedIn;
                case "RequestNotReadyForMedia":
                    var notReady = (RequestNotReadyForMedia)request;
                    EventNotReadyForMedia notReadyEvent = EventNotReadyForMedia.Create();
                    notReadyEvent.MediaTypeName = notReady.MediaTypeName;
                    notReadyEvent.Reason = notReady.Reason;
                    return notReadyEvent;
                case "RequestCancelNotReadyForMedia":
                    EventReadyForMedia ready = EventReadyForMedia.Create();
                    ready.MediaTypeName = ((RequestCancelNotReadyForMedia)request).MediaTypeName;
                    return ready;
                case "RequestAgentLogout":
                    EventAgentLogout loggedOut = EventAgentLogout.Create();
                    loggedOut.Reason = ((RequestAgentLogout)request).Reason;
                    return loggedOut;
                case "RequestSubmit":
                    var submit = (RequestSubmit)request;
                    EventInvite invite = EventInvite.Create();
                    // The fixed ticket 11 and id "itx-1" are what the submit test then feeds back
                    // into RequestAccept.
                    invite.TicketId = 11;
                    invite.Interaction = Interaction("itx-1", submit.Queue);
                    // These are set after the helper builds the interaction, so the event also
                    // carries the submitted media type and user data.
                    invite.Interaction.InteractionMediatype = submit.MediaType;
                    invite.Interaction.InteractionUserData = submit.UserData;
                    return invite;
                case "RequestAccept":
                    var accept = (RequestAccept)request;
                    EventAccepted accepted = EventAccepted.Create();
                    // RequestAccept's ids are echoed in Extension, which shows that both values
                    // survived the round trip.
                    accepted.Extension = new KeyValueCollection { { "TicketId", accept.TicketId }, { "InteractionId", accept.InteractionId } };
                    return accepted;
                case "RequestTransfer":
                    var transfer = (RequestTransfer)request;
                    EventRevoked revoked = EventRevoked.Create();
                    revoked.Operation = InteractionOperation.Transfer;
                    // A null queue leaves InteractionQueue unset; only the agent id taken from the
                    // transfer is added.
                    revoked.Interaction = Interaction(transfer.InteractionId, null);
                    revoked.Interaction.InteractionAgentId = transfer.AgentId;
                    return revoked;
                case "RequestStopProcessing":
                    var stop = (RequestStopProcessing)request;
                    EventProcessingStopped stopped = EventProcessingStopped.Create();
                    stopped.Interaction = Interaction(stop.InteractionId, null);
                    stopped.Reason = stop.Reason;
                    return stopped;
                case "RequestPlaceInWorkbin":
                    var place = (RequestPlaceInWorkbin)request;
                    EventPlacedInWorkbin placed = EventPlacedInWorkbin.Create();
                    placed.Interaction = Interaction(place.InteractionId, null);
                    placed.Workbin = place.Workbin;
                    return placed;
                case "RequestPlaceInQueue":
                    var toQueue = (RequestPlaceInQueue)request;
                    EventTakenFromWorkbin taken = EventTakenFromWorkbin.Create();
                    // Placing in a queue is answered with EventTakenFromWorkbin, with the
                    // PlaceInQueue operation and the target queue in the interaction.
                    taken.Operation = InteractionOperation.PlaceInQueue;
                    taken.Interaction = Interaction(toQueue.InteractionId, toQueue.Queue);
                    return taken;
                case "RequestChangeProperties":
                    var change = (RequestChangeProperties)request;
                    EventPropertiesChanged changed = EventPropertiesChanged.Create();
                    changed.Interaction = Interaction(change.InteractionId, null);
                    // Both collections are passed through unchanged, so the test can read the
                    // changed and added values back by key.
                    changed.ChangedProperties = change.ChangedProperties;
                    changed.AddedProperties = change.AddedProperties;
                    return changed;
            }
            // Requests with no case above get an empty acknowledgement.
            return EventAck.Create();
        }

        private static InteractionProperties Interaction(string id, string queue)
        {
            InteractionProperties interaction = InteractionProperties.Create();
            interaction.InteractionId = id;
            // The queue is set only when one is given, so for a null queue the property is never
            // assigned.
            if (queue != null)
            {
                interaction.InteractionQueue = queue;
            }
            return interaction;
        }

        /// <summary>
        /// Open returns only after registration has run, so by the time a job starts the
        /// registration field is already filled in.
        /// </summary>
        private InteractionServerProtocol Open()
        {
            int port = ((IPEndPoint)server.LocalEndPoint).Port;
            var client = new InteractionServerProtocol(new Endpoint("127.0.0.1", port))
            {
                ClientName = "desktop",
                ClientType = InteractionClient.AgentApplication
            };
            client.Open(Wait);
            return client;
        }

        /// <summary>
        /// The finally block closes the client even when an assertion inside the job throws, so no
        /// connection stays open for the next test.
        /// </summary>
        private void Run(Action<InteractionServerProtocol> job)
        {
            InteractionServerProtocol client = Open();
            try
            {
                job(client);
            }
            finally
            {
                client.Close(Wait);
            }
        }

        /// <summary>
        /// Request blocks until the paired reply arrives or Wait expires; the type assertion makes
        /// a wrong event fail as an assertion with the actual type rather than as an invalid cast.
        /// </summary>
        private static T Ask<T>(InteractionServerProtocol client, IMessage request) where T : class, IMessage
        {
            IMessage reply = client.Request(request, Wait);
            Assert.IsAssignableFrom<T>(reply);
            return (T)reply;
        }

        [Fact]
        public void RegistersAnAgentClient()
        {
            Run(client =>
            {
                // Checks the client's registration as the server decoded it during Open.
                Assert.Equal("desktop", registration.ClientName);
                Assert.Equal(InteractionClient.AgentApplication, registration.ClientType);
                Assert.Equal(7, client.ServerContext.ProxyId);
                Assert.Equal("8.5", client.ServerContext.ServerVersion);
            });
        }

        [Fact]
        public void AgentLogsInGoesNotReadyAndReadyAndLogsOut()
        {
            Run(client =>
            {
                // Tenant 101 and "Place1" come back in the AgentDescription that the server builds
                // from the login.
                RequestAgentLogin login = RequestAgentLogin.Create(101, "Place1", ReasonInfo.Create("Login", "start of shift"));
                login.AgentId = "agent1";
                // The media list mixes two integer values so that each one is checked after the
                // round trip.
                login.MediaList = new KeyValueCollection { { "chat", 1 }, { "email", 0 } };
                var loggedIn = Ask<EventAgentLogin>(client, login);
                Assert.Equal(1, loggedIn.MediaList.GetAsInt("chat"));
                Assert.Equal(0, loggedIn.MediaList.GetAsInt("email"));
                Assert.Equal(101, loggedIn.AgentDescription.TenantId);
                Assert.Equal("Place1", loggedIn.AgentDescription.PlaceId);
                Assert.Equal("agent1", loggedIn.AgentDescription.AgentId);
                Assert.Equal("Login", loggedIn.Reason.ReasonSystemName);

                RequestNotReadyForMedia notReady = RequestNotReadyForMedia.Create();
                notReady.MediaTypeName = "chat";
                notReady.Reason = ReasonInfo.Create("Break", "coffee");
                var notReadyEvent = Ask<EventNotReadyForMedia>(client, notReady);
                Assert.Equal("chat", notReadyEvent.MediaTypeName);
                Assert.Equal("coffee", notReadyEvent.Reason.ReasonDescription);

                RequestCancelNotReadyForMedia ready = RequestCancelNotReadyForMedia.Create();
                ready.MediaTypeName = "chat";
                Assert.Equal("chat", Ask<EventReadyForMedia>(client, ready).MediaTypeName);

                var loggedOut = Ask<EventAgentLogout>(client, RequestAgentLogout.Create(ReasonInfo.Create("Logout", "end of shift")));
                Assert.Equal("end of shift", loggedOut.Reason.ReasonDescription);
            });
        }

        [Fact]
        public void SubmittedInteractionIsInvitedAcceptedTransferredAndStopped()
        {
            Run(client =>
            {
                RequestSubmit submit = RequestSubmit.Create("email", "Inbound");
                submit.Queue = "inbound-queue";
                submit.TenantId = 101;
                submit.UserData = new KeyValueCollection { { "Subject", "Order 42" } };
                var invite = Ask<EventInvite>(client, submit);
                Assert.Equal(11, invite.TicketId);
                Assert.Equal("itx-1", invite.Interaction.InteractionId);
                Assert.Equal("inbound-queue", invite.Interaction.InteractionQueue);
                Assert.Equal("email", invite.Interaction.InteractionMediatype);
                Assert.Equal("Order 42", invite.Interaction.InteractionUserData.GetAsString("Subject"));

                // The ticket and interaction id come from the invite, chaining the server's
                // answers into the next request.
                var accepted = Ask<EventAccepted>(client, RequestAccept.Create(invite.TicketId, invite.Interaction.InteractionId));
                Assert.Equal(11, accepted.Extension.GetAsInt("TicketId"));
                Assert.Equal("itx-1", accepted.Extension.GetAsString("InteractionId"));

                RequestTransfer transfer = RequestTransfer.Create("itx-1");
                transfer.AgentId = "agent2";
                // A transfer is answered with EventRevoked, with the Transfer operation and the
                // target agent id.
                var revoked = Ask<EventRevoked>(client, transfer);
                Assert.Equal(InteractionOperation.Transfer, revoked.Operation);
                Assert.Equal("agent2", revoked.Interaction.InteractionAgentId);

                // The stop reason's system name must survive the round trip.
                var stopped = Ask<EventProcessingStopped>(client, RequestStopProcessing.Create("itx-1", ReasonInfo.Create("Done", "answered")));
                Assert.Equal("itx-1", stopped.Interaction.InteractionId);
                Assert.Equal("Done", stopped.Reason.ReasonSystemName);
            });
        }

        [Fact]
        public void InteractionIsPlacedInAndTakenFromAWorkbin()
        {
            Run(client =>
            {
                WorkbinInfo workbin = WorkbinInfo.Create("Drafts");
                workbin.WorkbinAgentId = "agent1";
                // The workbin's type id and agent id must both come back in the placed event.
                var placed = Ask<EventPlacedInWorkbin>(client, RequestPlaceInWorkbin.Create("itx-1", workbin, null));
                Assert.Equal("itx-1", placed.Interaction.InteractionId);
                Assert.Equal("Drafts", placed.Workbin.WorkbinTypeId);
                Assert.Equal("agent1", placed.Workbin.WorkbinAgentId);

                var taken = Ask<EventTakenFromWorkbin>(client, RequestPlaceInQueue.Create("itx-1", "outbound-queue", null));
                Assert.Equal(InteractionOperation.PlaceInQueue, taken.Operation);
                Assert.Equal("outbound-queue", taken.Interaction.InteractionQueue);
            });
        }

        [Fact]
        public void ChangedInteractionPropertiesComeBackInTheEvent()
        {
            Run(client =>
            {
                RequestChangeProperties change = RequestChangeProperties.Create("itx-1");
                change.ChangedProperties = new KeyValueCollection { { "Subject", "Order 43" } };
                // An integer value is used for the added property, so GetAsInt below checks that
                // its type survives.
                change.AddedProperties = new KeyValueCollection { { "Priority", 5 } };
                var changed = Ask<EventPropertiesChanged>(client, change);
                Assert.Equal("itx-1", changed.Interaction.InteractionId);
                Assert.Equal("Order 43", changed.ChangedProperties.GetAsString("Subject"));
                Assert.Equal(5, changed.AddedProperties.GetAsInt("Priority"));
            });
        }

        [Fact]
        public void RefusedRegistrationFailsTheOpenWithTheServerError()
        {
            // The server refuses this registration because the flag is read while Open runs.
            refuseRegistration = true;
            int port = ((IPEndPoint)server.LocalEndPoint).Port;
            // Built directly rather than through Open or Run, because Open is expected to throw
            // here.
            var client = new InteractionServerProtocol(new Endpoint("127.0.0.1", port)) { ClientName = "desktop" };

            var error = Assert.Throws<RegistrationException>(() => client.Open(Wait));
            // The exception message is expected to carry the server's error code and description
            // in the form "Code: 2; Unknown client type".
            Assert.Contains("Code: 2; Unknown client type", error.Message);
            // After a refused registration the channel must not be left open.
            Assert.NotEqual(ChannelState.Opened, client.State);
        }
    }
}
