/*
 * Hosts a loopback telephony server. Its receive handler records each request, except the id 0
 * handshake and address registrations, and sends back the single reply that Answer builds. Answer
 * picks an event type per request id and adds the connection ids and roles the tests expect. It
 * then copies the listed attributes from the request that the reply does not already set. The id 0
 * handshake is decoded through StandInFactory and is answered with EventLinkConnected alone. Tests
 * point clients at Uri and read Requests to see what was sent, in arrival order.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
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
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;

namespace Torravan.Enterprise.Services.Tests
{
    /// <summary>
    /// A telephony server on 127.0.0.1 (the project's server channel): it answers registration
    /// with EventLinkConnected and each request with the event a telephony server sends for it,
    /// carrying the request's reference and attributes back (refusing to monitor DN "5999"); it
    /// keeps every request other than registrations, in order.
    /// </summary>
    public sealed class TServerStandIn : IDisposable
    {
        /// <summary>
        /// Every dialled call gets the Call id and every consultation gets the Consult id. Tests
        /// compare interaction ids against these values.
        /// </summary>
        public static readonly ConnectionId Call = new ConnectionId(0x1001);
        public static readonly ConnectionId Consult = new ConnectionId(0x1002);
        /// <summary>
        /// These attributes are echoed from request to reply when the reply lacks them. They let
        /// the client pair the reply with its request and find the call and DN the event concerns.
        /// </summary>
        private static readonly string[] Copied = { "ReferenceID", "ThisDN", "OtherDN", "ConnID", "AgentID", "AgentWorkMode", "ThisQueue", "TransferConnID", "Reasons" };
        private readonly ServerChannel server;
        /// <summary>
        /// Filled on the server's receive thread; tests take from it with a timeout.
        /// </summary>
        public readonly BlockingCollection<IMessage> Requests = new BlockingCollection<IMessage>();

        public TServerStandIn()
        {
            server = new ServerChannel(new Endpoint("127.0.0.1", 0), new StandInFactory());
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                // The handshake and registrations are kept out, so tests see only the requests
                // their own actions caused.
                if (request.Id != 0 && request.Id != RequestRegisterAddress.MessageId) Requests.Add(request);
                ((DuplexChannel)sender).Send(Answer(request));
            };
            server.Open();
        }

        /// <summary>
        /// Built from the port the OS gave the listener, which is known once the constructor has
        /// opened the server.
        /// </summary>
        public Uri Uri { get { return new Uri("tcp://127.0.0.1:" + ((IPEndPoint)server.LocalEndPoint).Port); } }

        /// <summary>Sends an event of its own (a call or a message offered) to every client.</summary>
        public void Send(IMessage message) { server.Send(message); }

        public void Dispose()
        {
            server.Close();
            server.Dispose();
        }

        private static IMessage Answer(IMessage request)
        {
            IMessage reply;
            switch (request.Id)
            {
                // Returns at once, so the handshake reply skips the attribute copy below.
                case 0: return EventLinkConnected.Create();
                case RequestRegisterAddress.MessageId: reply = EventRegistered.Create(); break;
                case RequestUnregisterAddress.MessageId: reply = EventUnregistered.Create(); break;
                case RequestAgentLogin.MessageId: reply = EventAgentLogin.Create(); break;
                case RequestAgentReady.MessageId: reply = EventAgentReady.Create(); break;
                case RequestAgentNotReady.MessageId: reply = EventAgentNotReady.Create(); break;
                case RequestAgentLogout.MessageId: reply = EventAgentLogout.Create(); break;
                // A chat session's media (its extensions name it) is told back in the call's events.
                case RequestMakeCall.MessageId: reply = EventDialing.Create(); reply["ConnID"] = Call; reply["MediaType"] = (MediaType)Convert.ToInt32((request["Extensions"] as KeyValueCollection)?["MediaType"] ?? 0); break;
                case RequestReleaseCall.MessageId: reply = EventReleased.Create(); break;
                case RequestHoldCall.MessageId: reply = EventHeld.Create(); break;
                case RequestRetrieveCall.MessageId: reply = EventRetrieved.Create(); break;
                case RequestAnswerCall.MessageId: reply = EventEstablished.Create(); break;
                case RequestSingleStepTransfer.MessageId: reply = EventReleased.Create(); break;
                // The consultation gets the Consult id, and PreviousConnID names the call it
                // started from. This lets the client relate the two calls.
                case RequestInitiateTransfer.MessageId: reply = EventDialing.Create(); reply["ConnID"] = Consult; reply["PreviousConnID"] = request["ConnID"]; break;
                case RequestCompleteTransfer.MessageId: reply = EventReleased.Create(); break;
                case RequestMonitorNextCall.MessageId:
                    // Any OtherDN other than 5999 is accepted, including a missing one (null).
                    // Only 5999 gets an EventError with code 1.
                    if ((string)request["OtherDN"] != "5999") { reply = EventMonitoringNextCall.Create(); break; }
                    EventError refused = EventError.Create();
                    refused.ErrorCode = 1;
                    refused.ErrorMessage = "Not allowed";
                    reply = refused;
                    break;
                case RequestCancelMonitoring.MessageId: reply = EventMonitoringCancelled.Create(); break;
                case RequestInitiateConference.MessageId: reply = EventDialing.Create(); reply["ConnID"] = Consult; reply["PreviousConnID"] = request["ConnID"]; break;
                // The agent's call becomes a conference: the party it added (ThirdPartyDN, the agent's DN) joins the held call.
                case RequestCompleteConference.MessageId: reply = EventPartyAdded.Create(); reply["OtherDNRole"] = DNRole.RoleNewParty; reply["ThirdPartyDN"] = request["ThisDN"]; reply["ThirdPartyDNRole"] = DNRole.RoleAddedBy; break;
                // The reply sets no ConnID of its own, so the copy below gives it the request's
                // ConnID. PreviousConnID and ConnID therefore end up equal.
                case RequestSingleStepConference.MessageId: reply = EventPartyChanged.Create(); reply["PreviousConnID"] = request["ConnID"]; reply["CallState"] = (int)CallState.Conferenced; reply["ThisDNRole"] = DNRole.RoleConferenceMember; reply["ThirdPartyDNRole"] = DNRole.RoleAddedBy; break;
                // The user event goes back to the DN it was sent on (an IM message sent on a session's call).
                case RequestDistributeUserEvent.MessageId: var sent = (CommonProperties)request["UserEvent"]; reply = EventUserEvent.Create(); reply["ThisDN"] = sent.ThisDN; reply["ConnID"] = sent.ConnID; reply["UserData"] = sent.UserData; break;
                // Any request not listed, such as mute, is refused with code 56. The voice service
                // tests read that code back from the envelope header.
                default:
                    EventError error = EventError.Create();
                    error.ReferenceID = (int)request["ReferenceID"];
                    error.ErrorCode = 56;
                    error.ErrorMessage = "Not supported";
                    reply = error;
                    break;
            }
            // The copy runs after the switch so that replies which set their own values keep them.
            // Example: the RequestInitiateTransfer reply keeps ConnID = Consult, and the request's
            // ConnID survives only as PreviousConnID.
            foreach (string name in Copied)
                if (request.Contains(name) && !reply.Contains(name)) reply[name] = request[name];
            return reply;
        }

        /// <summary>
        /// Gives id 0 a generic message with four attributes so the handshake, which the client
        /// sends first, can be decoded. Every other id goes to the base factory.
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
