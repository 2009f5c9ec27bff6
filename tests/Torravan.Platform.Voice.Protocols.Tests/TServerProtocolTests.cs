/*
 * Runs TServerProtocol against a loopback ServerChannel whose Received handler builds a reply with
 * Answer and sends it back on the same connection. The constructor opens the client, so
 * registration (message 0) is answered with EventLinkConnected before any test body runs. Each
 * test then sends requests through Ask, which waits for the reply and checks its type. Answer
 * copies the Copied attributes from each request into its reply, so the asserted ThisDN, OtherDN,
 * AgentID and AgentWorkMode values come from the request itself. Requests with no case in Answer
 * get an EventError with code 56.
 */
using System;
using System.Collections;
using System.Net;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Agent;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Dn;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Party;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Userdata;
using Xunit;

namespace Torravan.Platform.Voice.Protocols.Tests
{
    /// <summary>
    /// The library's client channel (TServerProtocol over its HA connection) opens to a server
    /// channel of the same protocol on 127.0.0.1. The server answers the client's registration
    /// with EventLinkConnected and each request with the event a telephony server sends for it,
    /// carrying the request's reference and attributes back.
    /// </summary>
    public class TServerProtocolTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Two distinct connection ids: Call is returned for a new call, and Consult for the
        /// consultation leg of a two-step transfer or conference.
        /// </summary>
        private static readonly ConnectionId Call = new ConnectionId(0x1001);
        private static readonly ConnectionId Consult = new ConnectionId(0x2002);
        /// <summary>
        /// Attributes copied from request to reply only when the reply does not already hold them,
        /// so a value Answer sets, such as ConnID = Consult, is never overwritten.
        /// </summary>
        private static readonly string[] Copied =
            { "ReferenceID", "ThisDN", "OtherDN", "ConnID", "TransferConnID", "AgentID", "AgentWorkMode", "ThisQueue", "UserData" };

        private readonly ServerChannel server;
        private readonly TServerProtocol client;
        /// <summary>
        /// Set on the server's receive path from the registration's ApplicationName;
        /// RegistersDnAndChangesAgentState reads it to check that ClientName reached the server.
        /// </summary>
        private string registeredName;

        public TServerProtocolTests()
        {
            server = new ServerChannel(new Endpoint("127.0.0.1", 0), new StandInFactory());
            server.Received += (sender, e) =>
            {
                IMessage reply = Answer((IMessage)((MessageEventArgs)e).Message);
                ((DuplexChannel)sender).Send(reply);
            };
            server.Open();
            client = new TServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port));
            client.ClientName = "desktop";
            // Open is given Wait as its timeout and runs in the constructor, so every test starts
            // after registration has been attempted.
            client.Open(Wait);
        }

        public void Dispose()
        {
            // The client is closed and disposed before the server.
            client.Close();
            client.Dispose();
            server.Close();
            server.Dispose();
        }

        private IMessage Answer(IMessage request)
        {
            IMessage reply;
            switch (request.Id)
            {
                // Id 0 is the registration; it returns early, skipping the attribute copy below.
                case 0: registeredName = (string)request["ApplicationName"]; return EventLinkConnected.Create();
                case RequestRegisterAddress.MessageId: reply = EventRegistered.Create(); break;
                case RequestAgentLogin.MessageId: reply = EventAgentLogin.Create(); break;
                case RequestAgentReady.MessageId: reply = EventAgentReady.Create(); break;
                case RequestAgentNotReady.MessageId: reply = EventAgentNotReady.Create(); break;
                case RequestAgentLogout.MessageId: reply = EventAgentLogout.Create(); break;
                // ConnID is set before the copy, so the reply keeps Call while OtherDN still comes
                // from the request: RequestMakeCall("1001", "1002", ...) yields ConnID Call and
                // OtherDN "1002".
                case RequestMakeCall.MessageId: reply = EventDialing.Create(); reply["ConnID"] = Call; break;
                case RequestAnswerCall.MessageId: reply = EventEstablished.Create(); break;
                case RequestHoldCall.MessageId: reply = EventHeld.Create(); break;
                case RequestRetrieveCall.MessageId: reply = EventRetrieved.Create(); break;
                case RequestReleaseCall.MessageId:
                case RequestSingleStepTransfer.MessageId:
                case RequestCompleteTransfer.MessageId: reply = EventReleased.Create(); break;
                // For a two-step transfer or conference, the request's ConnID moves to
                // TransferConnID and the reply's ConnID becomes Consult. A later
                // RequestCompleteTransfer built with consult.ConnID gets TransferConnID Consult
                // back through the plain copy.
                case RequestInitiateTransfer.MessageId:
                case RequestInitiateConference.MessageId:
                    reply = EventDialing.Create();
                    reply["TransferConnID"] = request["ConnID"];
                    reply["ConnID"] = Consult;
                    break;
                case RequestSingleStepConference.MessageId:
                case RequestCompleteConference.MessageId: reply = EventPartyAdded.Create(); break;
                case RequestAttachUserData.MessageId: reply = EventAttachedDataChanged.Create(); break;
                // Any id with no case here, such as RequestClearCall, gets an EventError carrying
                // the request's ReferenceID, so Request returns it as that request's reply; the
                // unboxing cast expects an int ReferenceID.
                default:
                    EventError error = EventError.Create();
                    error.ReferenceID = (int)request["ReferenceID"];
                    error.ErrorCode = 56;
                    error.ErrorMessage = "Invalid ConnectionID";
                    return error;
            }
            // Runs for every case that breaks out of the switch; a reply attribute that is already
            // set takes precedence over the request's.
            foreach (string name in Copied)
            {
                if (request.Contains(name) && !reply.Contains(name))
                {
                    reply[name] = request[name];
                }
            }
            return reply;
        }

        /// <summary>
        /// Waits up to Wait for the reply to this request and fails the test if the reply has
        /// another type, such as EventError.
        /// </summary>
        private T Ask<T>(IMessage request) where T : class, IMessage
        {
            IMessage reply = client.Request(request, Wait);
            Assert.IsAssignableFrom<T>(reply);
            return (T)reply;
        }

        [Fact]
        public void RegistersDnAndChangesAgentState()
        {
            Assert.Equal("desktop", registeredName);
            // The registration's answer is also delivered to Receive, before any events sent
            // later.
            Assert.IsAssignableFrom<EventLinkConnected>(client.Receive(Wait));

            Assert.Equal("1001", Ask<EventRegistered>(RequestRegisterAddress.Create("1001", RegisterMode.ModeShare, ControlMode.RegisterDefault, AddressType.DN)).ThisDN);
            EventAgentLogin login = Ask<EventAgentLogin>(RequestAgentLogin.Create("1001", AgentWorkMode.ManualIn, "7000", "agent1", "secret", null, null));
            Assert.Equal("agent1", login.AgentID);
            Assert.Equal("7000", login.ThisQueue);
            // The reply's AgentWorkMode is copied from the request, so each assertion checks that
            // the request encoded the mode it was given.
            Assert.Equal(AgentWorkMode.AutoIn, Ask<EventAgentReady>(RequestAgentReady.Create("1001", AgentWorkMode.AutoIn)).AgentWorkMode);
            Assert.Equal(AgentWorkMode.AfterCallWork, Ask<EventAgentNotReady>(RequestAgentNotReady.Create("1001", AgentWorkMode.AfterCallWork)).AgentWorkMode);
            Assert.Equal("1001", Ask<EventAgentLogout>(RequestAgentLogout.Create("1001")).ThisDN);
        }

        [Fact]
        public void MakesAnswersHoldsRetrievesAndReleasesCall()
        {
            EventDialing dialing = Ask<EventDialing>(RequestMakeCall.Create("1001", "1002", MakeCallType.Regular));
            Assert.Equal(Call, dialing.ConnID);
            Assert.Equal("1002", dialing.OtherDN);
            Assert.Equal(Call, Ask<EventEstablished>(RequestAnswerCall.Create("1001", dialing.ConnID)).ConnID);
            Assert.Equal(Call, Ask<EventHeld>(RequestHoldCall.Create("1001", Call)).ConnID);
            Assert.Equal(Call, Ask<EventRetrieved>(RequestRetrieveCall.Create("1001", Call)).ConnID);
            Assert.Equal(Call, Ask<EventReleased>(RequestReleaseCall.Create("1001", Call)).ConnID);
        }

        [Fact]
        public void TransfersAndConferencesInOneAndTwoSteps()
        {
            EventReleased transferred = Ask<EventReleased>(RequestSingleStepTransfer.Create("1001", Call, "1003"));
            Assert.Equal(Call, transferred.ConnID);
            Assert.Equal("1003", transferred.OtherDN);

            EventDialing consult = Ask<EventDialing>(RequestInitiateTransfer.Create("1001", Call, "1004"));
            Assert.Equal(Consult, consult.ConnID);
            Assert.Equal(Call, consult.TransferConnID);
            Assert.Equal(Consult, Ask<EventReleased>(RequestCompleteTransfer.Create("1001", Call, consult.ConnID)).TransferConnID);

            Assert.Equal("1005", Ask<EventPartyAdded>(RequestSingleStepConference.Create("1001", Call, "1005")).OtherDN);
            consult = Ask<EventDialing>(RequestInitiateConference.Create("1001", Call, "1006"));
            Assert.Equal(Call, consult.TransferConnID);
            Assert.Equal(Call, Ask<EventPartyAdded>(RequestCompleteConference.Create("1001", Call, consult.ConnID)).ConnID);
        }

        [Fact]
        public void AttachesUserDataToCall()
        {
            var data = new KeyValueCollection { { "Customer", "C-42" }, { "Priority", 3 } };
            EventAttachedDataChanged changed = Ask<EventAttachedDataChanged>(RequestAttachUserData.Create("1001", Call, data));
            Assert.Equal(Call, changed.ConnID);
            Assert.Equal("C-42", changed.UserData["Customer"]);
            Assert.Equal(3, changed.UserData["Priority"]);
        }

        [Fact]
        public void ReceivesRingingEstablishedAndReleasedWithConnectionIds()
        {
            // EventLinkConnected is taken first, so the Receive calls below get the call events
            // the server pushes.
            Assert.IsAssignableFrom<EventLinkConnected>(client.Receive(Wait));
            EventRinging ringing = EventRinging.Create();
            ringing.ThisDN = "1001";
            ringing.OtherDN = "5550100";
            ringing.ConnID = Call;
            // Events sent without any request reach Receive in the order they were sent.
            server.Send(ringing);
            EventEstablished established = EventEstablished.Create();
            established.ConnID = Call;
            server.Send(established);
            EventReleased released = EventReleased.Create();
            released.ConnID = Call;
            server.Send(released);

            var received = (EventRinging)client.Receive(Wait);
            Assert.Equal("5550100", received.OtherDN);
            Assert.Equal(Call, received.ConnID);
            Assert.Equal(Call, ((EventEstablished)client.Receive(Wait)).ConnID);
            Assert.Equal(Call, ((EventReleased)client.Receive(Wait)).ConnID);
        }

        [Fact]
        public void RequestTheServerRefusesGetsEventError()
        {
            // RequestClearCall has no case in Answer, so the default branch replies with error 56.
            EventError error = Ask<EventError>(RequestClearCall.Create("1001", new ConnectionId(0x9999)));
            Assert.Equal(56, error.ErrorCode);
            Assert.Equal("Invalid ConnectionID", error.ErrorMessage);
        }

        /// <summary>
        /// The protocol factory, plus the registration message (#0) that the client writes straight
        /// to its transport: the library has no class for it, so the server reads it as a generic
        /// message with the registration's attributes.
        /// </summary>
        private sealed class StandInFactory : TServerProtocolFactory
        {
            /// <summary>
            /// Every id except 0 is built by the library's own request decoding. For id 0 the keys
            /// are the ones Answer reads; ApplicationName carries the client's ClientName.
            /// </summary>
            protected override IMessage CreateRequest(int id)
            {
                if (id != 0)
                {
                    return base.CreateRequest(id);
                }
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
