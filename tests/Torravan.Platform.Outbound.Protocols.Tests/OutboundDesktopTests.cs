/*
 * Round-trips each outbound desktop request over a real voice-protocol connection on 127.0.0.1.
 * Exchange marshals a request object into the user data of a RequestDistributeUserEvent. The
 * server's Received handler unmarshals that data and lets Answer build the matching record or
 * acknowledgement. It then marshals the answer into an EventUserEvent with the same reference, and
 * Exchange unmarshals and type-checks it. Both ends use the one desktop factory, so marshal and
 * unmarshal follow the same rules. The constructor opens the server before the client, because the
 * client connects to the port the server was given.
 */
using System;
using System.Collections;
using System.Net;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Outbound.Protocols.OutboundDesktop;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;
using Xunit;

namespace Torravan.Platform.Outbound.Protocols.Tests
{
    /// <summary>
    /// Outbound desktop requests go to the outbound server as the user data of a user event on the
    /// voice protocol, and its replies come back the same way. The server channel reads each request
    /// with the desktop factory and answers with the matching desktop event.
    /// </summary>
    public class OutboundDesktopTests : IDisposable
    {
        /// <summary>
        /// Shared timeout for opening the client and for each request; a reply that does not come
        /// within ten seconds fails the test.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Used on both the server side (in the Received handler) and the client side (in
        /// Exchange), so one instance encodes and decodes every payload.
        /// </summary>
        private readonly OutboundDesktopFactory desktop = new OutboundDesktopFactory();
        private readonly ServerChannel server;
        private readonly TServerProtocol client;

        public OutboundDesktopTests()
        {
            // Port 0 lets the operating system pick a free port; the constructor reads the real
            // port back from LocalEndPoint before connecting.
            server = new ServerChannel(new Endpoint("127.0.0.1", 0), new StandInFactory());
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                // Any request that is not a RequestDistributeUserEvent, including the client's
                // registration message, is answered with EventLinkConnected.
                IMessage reply = EventLinkConnected.Create();
                var distribute = request as RequestDistributeUserEvent;
                if (distribute != null)
                {
                    EventUserEvent userEvent = EventUserEvent.Create();
                    // Copying the reference lets client.Request pair this reply with the request
                    // it is waiting on; without it the request would time out.
                    userEvent.ReferenceID = distribute.ReferenceID;
                    // Decodes the desktop request from the incoming user data, answers it, and
                    // encodes the answer into the reply's user data.
                    userEvent.UserData = desktop.Marshal(Answer(desktop.Unmarshal(distribute.UserEvent.UserData)));
                    reply = userEvent;
                }
                ((DuplexChannel)sender).Send(reply);
            };
            server.Open();
            // The client can only be built after Open, since the port is unknown until the server
            // is bound.
            client = new TServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port));
            client.Open(Wait);
        }

        /// <summary>
        /// Closes and disposes the client before the server, so the connection ends from the client
        /// side while the listener still exists.
        /// </summary>
        public void Dispose()
        {
            client.Close();
            client.Dispose();
            server.Close();
            server.Dispose();
        }

        /// <summary>
        /// Picks the reply by request type. Each acknowledgement echoes the request's fields so the
        /// tests can compare them. Anything not matched earlier is cast to LogOut, and any other
        /// type makes that cast throw.
        /// </summary>
        private static object Answer(object request)
        {
            if (request is PreviewRecordRequest)
            {
                var r = (PreviewRecordRequest)request;
                // Only ApplicationId and CampaignName come from the request; the list, handle 17,
                // phone, result and one attempt are fixed values that
                // PreviewRecordRequestGetsRecord checks.
                return new PreviewRecord { ApplicationId = r.ApplicationId, CampaignName = r.CampaignName, CallingList = "List1",
                    RecordHandle = 17, Phone = "5551234", CallResult = CallResult.Ok, Attempts = 1 };
            }
            if (request is RecordProcessed)
            {
                var r = (RecordProcessed)request;
                return new RecordProcessedAcknowledge { ApplicationId = r.ApplicationId, CampaignName = r.CampaignName,
                    CallingList = r.CallingList, RecordHandle = r.RecordHandle, Treatment = r.Treatment };
            }
            if (request is RecordReschedule)
            {
                var r = (RecordReschedule)request;
                return new RecordRescheduleAcknowledge { ApplicationId = r.ApplicationId, CampaignName = r.CampaignName,
                    RecordHandle = r.RecordHandle, DateTime = r.DateTime, CallbackType = r.CallbackType };
            }
            if (request is DoNotCall)
            {
                var r = (DoNotCall)request;
                return new DoNotCallAcknowledge { ApplicationId = r.ApplicationId, CampaignName = r.CampaignName,
                    RecordHandle = r.RecordHandle, Phone = r.Phone, ChainAttr = r.ChainAttr };
            }
            var logout = (LogOut)request;
            return new LogOutAcknowledge { ApplicationId = logout.ApplicationId, CampaignName = logout.CampaignName };
        }

        /// <summary>
        /// The string "7001" is not read by the server handler, which only uses the reference and
        /// the user data.
        /// </summary>
        private T Exchange<T>(object request)
        {
            var properties = CommonProperties.Create();
            properties.UserData = desktop.Marshal(request);
            var reply = (EventUserEvent)client.Request(RequestDistributeUserEvent.Create("7001", properties), Wait);
            // IsType fails the test when the decoded answer is of another type, and returns it
            // typed as T otherwise.
            return Assert.IsType<T>(desktop.Unmarshal(reply.UserData));
        }

        [Fact]
        public void PreviewRecordRequestGetsRecord()
        {
            var record = Exchange<PreviewRecord>(new PreviewRecordRequest { ApplicationId = 3, CampaignName = "Spring" });
            Assert.Equal(3, (int)record.ApplicationId);
            Assert.Equal("Spring", record.CampaignName);
            Assert.Equal("List1", record.CallingList);
            Assert.Equal(17, (int)record.RecordHandle);
            Assert.Equal("5551234", record.Phone);
            Assert.Equal(CallResult.Ok, (CallResult)record.CallResult);
        }

        [Fact]
        public void RecordRequestsAreAcknowledged()
        {
            var processed = Exchange<RecordProcessedAcknowledge>(new RecordProcessed { ApplicationId = 3, CampaignName = "Spring",
                CallingList = "List1", RecordHandle = 17, Treatment = Treatment.Campaign });
            Assert.Equal(17, (int)processed.RecordHandle);
            Assert.Equal(Treatment.Campaign, (Treatment)processed.Treatment);

            // A UTC time to the minute, so it compares equal after the round trip only if the
            // codec keeps that precision.
            var when = new DateTime(2030, 5, 6, 7, 8, 0, DateTimeKind.Utc);
            var rescheduled = Exchange<RecordRescheduleAcknowledge>(new RecordReschedule { ApplicationId = 3, CampaignName = "Spring",
                RecordHandle = 17, DateTime = when, CallbackType = CallbackType.Personal });
            Assert.Equal(when, (DateTime)rescheduled.DateTime);
            Assert.Equal(CallbackType.Personal, (CallbackType)rescheduled.CallbackType);

            var dnc = Exchange<DoNotCallAcknowledge>(new DoNotCall { ApplicationId = 3, CampaignName = "Spring",
                RecordHandle = 17, Phone = "5551234", ChainAttr = ChainAttribute.AllChain });
            Assert.Equal("5551234", dnc.Phone);
            Assert.Equal(ChainAttribute.AllChain, (ChainAttribute)dnc.ChainAttr);

            var logout = Exchange<LogOutAcknowledge>(new LogOut { ApplicationId = 3, CampaignName = "Spring" });
            Assert.Equal("Spring", logout.CampaignName);
        }

        /// <summary>
        /// The voice client writes its registration (#0) straight to the transport and the library
        /// has no class for it, so the stand-in reads it as a generic message.
        /// </summary>
        private sealed class StandInFactory : TServerProtocolFactory
        {
            /// <summary>
            /// Only message id 0 is handled here; every other id goes to the base factory.
            /// </summary>
            protected override IMessage CreateRequest(int id)
            {
                if (id != 0)
                    return base.CreateRequest(id);
                // Maps each attribute name to its type, name and tag, so the generic message can
                // read the two fields of the registration.
                var attributes = new Hashtable
                {
                    { "ProtocolVersion", new AttributeInfo(typeof(string), "ProtocolVersion", "0") },
                    { "ApplicationName", new AttributeInfo(typeof(string), "ApplicationName", "64") }
                };
                // No reference attribute is named, since the registration carries none.
                return ProtocolUnknownMessage.Create(0, attributes, null, ProtocolDescription);
            }
        }
    }
}
