/*
 * Tests StatServerProtocol end to end against a ServerChannel of the same protocol on 127.0.0.1.
 * ServerFactory and Generic let the server read the registration request (id 1024) and write the
 * registered event (id 11) as generic messages. Answer replies to every decoded request, using the
 * statistic tag to choose a plain value, an agent state or a target state snapshot.
 * AgentStateInfo, TargetStateSnapshot and Bytes build those binary values as sequences of 16-bit
 * words, 32-bit dwords and length-prefixed strings and blocks. The constructor opens the server,
 * then the client, so the registration has happened before any test runs. lastRequest holds
 * whatever request the server decoded most recently.
 */
using System;
using System.Collections;
using System.Net;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Events.Datastream;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests.Datastream;
using Xunit;

namespace Torravan.Platform.Reporting.Protocols.Tests
{
    /// <summary>
    /// A StatServerProtocol client against a ServerChannel of the same protocol on 127.0.0.1. The
    /// server side answers each request with the event of its job, built from the request it
    /// decoded.
    /// </summary>
    public class StatServerProtocolTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Given to the server factory as its ProtocolData and returned to the client in the
        /// registered event's IntValue.
        /// </summary>
        private const int ServerProtocolVersion = 3;
        /// <summary>
        /// Tags the tests choose to mark which reply an open request should get; Answer compares
        /// open.Tag with them.
        /// </summary>
        private const int PackageTag = 9;
        private const int TargetStateTag = 12;
        private readonly ServerChannel server;
        private readonly StatServerProtocol client;
        private IMessage registration;
        /// <summary>
        /// Written on every received request, including the registration, so a test can inspect
        /// what the client actually encoded or confirm nothing new arrived.
        /// </summary>
        private IMessage lastRequest;

        public StatServerProtocolTests()
        {
            server = new ServerChannel(new Endpoint("127.0.0.1", 0), new ServerFactory { ProtocolData = ServerProtocolVersion });
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                lastRequest = request;
                IMessage reply = Answer(request);
                // Answer never returns null, so every request gets a reply with the client's
                // reference.
                reply["ReferenceId"] = request["ReferenceId"];
                ((DuplexChannel)sender).Send(reply);
            };
            server.Open();
            // ClientName and ClientId are set before Open because they go out in the registration
            // request.
            client = new StatServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port))
            {
                ClientName = "desktop",
                ClientId = 5
            };
            client.Open(Wait);
        }

        public void Dispose()
        {
            client.Close(Wait);
            server.Close();
            server.Dispose();
        }

        /// <summary>
        /// The library keeps its registration messages internal, so the server side reads the
        /// registration request (1024) and writes the registered event (11) as generic messages.
        /// </summary>
        private sealed class ServerFactory : StatServerProtocolFactory
        {
            protected override IMessage CreateRequest(int id)
            {
                // Reads ClientName as a string at tag 1 and ClientId as an int at tag 35.
                return id == 1024
                    ? Generic(1024, "ClientName", typeof(string), "1", "ClientId", typeof(int), "35")
                    : base.CreateRequest(id);
            }
        }

        /// <summary>
        /// A message of this protocol with the reference and the given name, type and tag triples.
        /// </summary>
        private static IMessage Generic(int id, params object[] attributes)
        {
            // Every generic message carries the reference as an int named "REQ_ID" at tag 2, which
            // is how replies keep the client's reference.
            var info = new Hashtable { { "ReferenceId", new AttributeInfo(typeof(int), "REQ_ID", "2") } };
            // Reads the arguments three at a time as name, type and tag. For example, Generic(11,
            // "IntValue", typeof(int), "25", "StringValue", typeof(string), "26") adds two
            // attributes besides the reference. A count that is not a multiple of three runs past
            // the end of the array.
            for (int i = 0; i < attributes.Length; i += 3)
            {
                info[attributes[i]] = new AttributeInfo((Type)attributes[i + 1], (string)attributes[i], (string)attributes[i + 2]);
            }
            return ProtocolUnknownMessage.Create(id, info, "ReferenceId", StatServerProtocol.Description);
        }

        private IMessage Answer(IMessage request)
        {
            if (request.Id == 1024)
            {
                registration = request;
                // The registered event gives the protocol version and a server version string;
                // RegistersWithNameAndId reads the string back through GetServerContext().
                IMessage registered = Generic(11, "IntValue", typeof(int), "25", "StringValue", typeof(string), "26");
                registered["IntValue"] = ServerProtocolVersion;
                registered["StringValue"] = "8.1.000.10";
                return registered;
            }
            switch (request.Name)
            {
                case "RequestOpenStatistic":
                    // The metric goes out as the bare statistic type (tag 36), which this library
                    // does not read back, so the stand-in tells the package apart by its tag.
                    var open = (RequestOpenStatistic)request;
                    if (open.Tag == PackageTag)
                    {
                        return AgentStateInfo(open.StatisticObject.ObjectId);
                    }
                    if (open.Tag == TargetStateTag)
                    {
                        return TargetStateSnapshot(open.StatisticObject.ObjectId);
                    }
                    // Any other tag gets a plain value: 4 for a queue and 300 otherwise, with the
                    // string built as object id "/" mode, as in "agent1/Periodical".
                    EventInfo values = EventInfo.Create();
                    values.Tag = open.Tag;
                    values.IntValue = open.StatisticObject.ObjectType == StatisticObjectType.Queue ? 4 : 300;
                    values.StringValue = open.StatisticObject.ObjectId + "/" + open.Notification.Mode;
                    return values;
                case "RequestPeekStatistic":
                    EventInfo peeked = EventInfo.Create();
                    // Peek and close replies take their tag from the statistic id, so a request
                    // for id 1 comes back with tag 1.
                    peeked.Tag = ((RequestPeekStatistic)request).StatisticId;
                    peeked.IntValue = 301;
                    return peeked;
                case "RequestCloseStatistic":
                    EventStatisticClosed closed = EventStatisticClosed.Create();
                    closed.Tag = ((RequestCloseStatistic)request).StatisticId;
                    return closed;
                case "RequestDataStreamOpen":
                    var stream = (RequestDataStreamOpen)request;
                    EventDataStreamOpened opened = EventDataStreamOpened.Create();
                    opened.Tag = stream.Tag;
                    // Joins the data source and protocol names, as in "source1/json", so the test
                    // can check both fields were decoded.
                    opened.StringValue = stream.StreamInfo.DatasourceName + "/" + stream.StreamInfo.ProtocolInfo.DataStreamProtocolName;
                    return opened;
                case "RequestDataStreamSend":
                    var send = (RequestDataStreamSend)request;
                    EventDataStreamMessage message = EventDataStreamMessage.Create();
                    message.Tag = send.StatisticId;
                    // Returns the key-value data unchanged, so the client's decoding of the stream
                    // can be checked value by value.
                    message.DataStream = send.DataStream;
                    return message;
            }
            // Requests that match none of the cases still get a reply, an empty EventError.
            return EventError.Create();
        }

        /// <summary>
        /// The current state of an agent as the server sends it: an EventInfo whose value (tag 27)
        /// is the binary agent status, which the client decodes into StateValue.
        /// </summary>
        private static IMessage AgentStateInfo(string agentId)
        {
            // Builds an EventInfo whose only value is raw bytes at tag 27, which the client
            // decodes into StateValue.
            IMessage info = Generic(EventInfo.MessageId, "Value", typeof(byte[]), "27");
            var bytes = new System.Collections.Generic.List<byte>();
            // Writes the low 16 bits high byte first; word(300) adds 0x01 then 0x2C.
            Action<int> word = v => { bytes.Add((byte)(v >> 8)); bytes.Add((byte)v); };
            // A string is its length as a word followed by its ASCII bytes, so "agent1" becomes 0,
            // 6 and six characters.
            Action<string> text = s => { word(s.Length); bytes.AddRange(Encoding.ASCII.GetBytes(s)); };
            word(10);                               // current state
            word((int)StatisticObjectType.Agent);
            text(agentId);
            word(4);                                // status
            word(0); word(60);                      // time (dword)
            word(0);                                // no place
            text("login-" + agentId);
            info["Value"] = bytes.ToArray();
            return info;
        }

        /// <summary>
        /// Same encoding as the lambdas in AgentStateInfo, with dwords and length-prefixed blocks
        /// added for the target state.
        /// </summary>
        private sealed class Bytes : System.Collections.Generic.List<byte>
        {
            public void Word(int v) { Add((byte)(v >> 8)); Add((byte)v); }
            /// <summary>
            /// Upper word first, so DWord(201) adds 0x00, 0x00, 0x00, 0xC9.
            /// </summary>
            public void DWord(int v) { Word(v >> 16); Word(v); }
            public void Text(string s) { Word(s.Length); AddRange(Encoding.ASCII.GetBytes(s)); }
            /// <summary>
            /// A block is its byte count as a dword followed by the bytes.
            /// </summary>
            public void Block(byte[] b) { DWord(b.Length); AddRange(b); }
        }

        /// <summary>
        /// The agent's target state as the server sends it (tag 62): one state with the DNs 7001
        /// and 7002, and a DEVCAP extension giving each DN its own key-value block.
        /// </summary>
        private static IMessage TargetStateSnapshot(string agentId)
        {
            IMessage snapshot = Generic(EventCurrentTargetStateSnapshot.MessageId, "Tag", typeof(int), "3", "Value", typeof(byte[]), "62");
            // The snapshot's tag is set to the request's tag, 12.
            snapshot["Tag"] = TargetStateTag;
            var bytes = new Bytes();
            // The DEVCAP payload is built in parallel with the main value: a count, then for each
            // DN a multimedia flag, a capacities count and that DN's key-value block.
            var devices = new Bytes();
            string[] dns = { "7001", "7002" };
            bytes.Word(1);                                      // one target state
            bytes.DWord(101); bytes.DWord(201);
            bytes.Text(agentId); bytes.Text("place1"); bytes.Text("login1");
            bytes.Word(0);                                      // no media capacities
            // The DN count is written into both buffers, so entry i of DEVCAP lines up with DN
            // status i.
            bytes.Word(dns.Length);
            devices.Word(dns.Length);
            foreach (string dn in dns)
            {
                bytes.Text(dn); bytes.Text("switch1");
                bytes.Word(1); bytes.Word((int)DnActions.WaitForNextCall); bytes.DWord(30);
                bytes.Word(1); bytes.Word((int)DnActions.WaitForNextCall); bytes.DWord(30); bytes.Word(0);
                devices.Word(0);                                // not multimedia
                devices.DWord(0);                               // no media capacities
                // Each DN gets a collection holding its own number under "dn".
                // ReadsEachDevicesExtensionsFromTheTargetState reads that back from
                // DnStatuses[i].Extensions, which shows the blocks are assigned in order.
                devices.Block(KeyValueCollectionSerializer.GetBytes(new KeyValueCollection { { "dn", dn } }, Encoding.Default));
            }
            // The whole DEVCAP byte array is stored as a value inside a key-value collection, and
            // that collection ends the snapshot as a length-prefixed block.
            bytes.Block(KeyValueCollectionSerializer.GetBytes(new KeyValueCollection { { "DEVCAP", devices.ToArray() } }, Encoding.Default));
            snapshot["Value"] = bytes.ToArray();
            return snapshot;
        }

        /// <summary>
        /// IsAssignableFrom fails the test when the reply is of another type, for example an
        /// EventError, before the cast can throw.
        /// </summary>
        private T Ask<T>(IMessage request) where T : class, IMessage
        {
            IMessage reply = client.Request(request, Wait);
            Assert.IsAssignableFrom<T>(reply);
            return (T)reply;
        }

        [Fact]
        public void RegistersWithNameAndId()
        {
            // The registration was captured while the constructor opened the client, since xUnit
            // builds a new instance for each test.
            Assert.Equal(1024, registration.Id);
            Assert.Equal("desktop", registration["ClientName"]);
            Assert.Equal(5, registration["ClientId"]);
            // The version string reaches the client only through the registered event built in
            // Answer.
            Assert.Equal("8.1.000.10", client.GetServerContext().ServerVersion);
        }

        [Fact]
        public void OpensAgentAndQueueStatisticsAndReceivesTheirValues()
        {
            RequestOpenStatistic agent = RequestOpenStatistic.Create(
                StatisticObject.Create("agent1", StatisticObjectType.Agent, "Tenant1"),
                StatisticMetric.Create("TotalLoginTime"),
                Notification.Create(NotificationMode.Periodical, 10, 2));
            agent.Tag = 1;
            // The server returns 300 for a non-queue object and builds the string from the id and
            // the periodical mode.
            var agentValues = Ask<EventInfo>(agent);
            Assert.Equal(1, agentValues.Tag);
            Assert.Equal(300, agentValues.IntValue);
            Assert.Equal("agent1/Periodical", agentValues.StringValue);
            // A periodical notification goes out with the insensitivity in the extensions and the
            // frequency in its place.
            var sent = (RequestOpenStatistic)lastRequest;
            Assert.Equal(2, sent.Extensions.GetAsInt("Insens"));
            Assert.Equal(10, sent.Notification.Insensitivity);

            RequestOpenStatistic queue = RequestOpenStatistic.Create(
                StatisticObject.Create("queue1", StatisticObjectType.Queue, "Tenant1"),
                StatisticMetric.Create("CurrNumberWaitingCalls"),
                Notification.Create(NotificationMode.Immediate, 0, 0));
            queue.Tag = 2;
            var queueValues = Ask<EventInfo>(queue);
            Assert.Equal(2, queueValues.Tag);
            // A queue object gets 4 instead of 300, showing the server decoded the object type.
            Assert.Equal(4, queueValues.IntValue);
            Assert.Equal("queue1/Immediate", queueValues.StringValue);
        }

        [Fact]
        public void PeeksAndClosesAStatistic()
        {
            var peeked = Ask<EventInfo>(RequestPeekStatistic.Create(1));
            Assert.Equal(1, peeked.Tag);
            Assert.Equal(301, peeked.IntValue);

            Assert.Equal(1, Ask<EventStatisticClosed>(RequestCloseStatistic.Create(1)).Tag);
        }

        [Fact]
        public void OpensAStatisticPackageAndReceivesThePackageInfo()
        {
            RequestOpenStatistic open = RequestOpenStatistic.Create(
                StatisticObject.Create("agent1", StatisticObjectType.Agent, "Tenant1"),
                StatisticMetric.Create("CurrentAgentState"),
                Notification.Create(NotificationMode.Immediate, 0, 0));
            open.Tag = PackageTag;
            var info = Ask<EventInfo>(open);

            // The EventInfo carried only raw bytes, so a typed AgentStatus here shows the client
            // decoded them. Status 4 and the login come from AgentStateInfo.
            var status = Assert.IsType<AgentStatus>(info.StateValue);
            Assert.Equal("agent1", status.AgentId);
            Assert.Equal(4, status.Status);
            Assert.Equal("login-agent1", status.LoginId);
        }

        [Fact]
        public void ReadsEachDevicesExtensionsFromTheTargetState()
        {
            RequestOpenStatistic open = RequestOpenStatistic.Create(
                StatisticObject.Create("agent1", StatisticObjectType.Agent, "Tenant1"),
                StatisticMetric.Create("CurrentTargetState"),
                Notification.Create(NotificationMode.Immediate, 0, 0));
            open.Tag = TargetStateTag;
            // Tag 12 makes the server reply with the snapshot instead of a plain EventInfo.
            var snapshot = Ask<EventCurrentTargetStateSnapshot>(open);

            CurrentTargetStateInfo state = snapshot.CurrentTargetStateSnapshot[0];
            Assert.Equal("agent1", state.AgentId);
            Assert.Equal(2, state.DnStatuses.Count);
            Assert.Equal("7001", state.DnStatuses[0].Extensions.GetAsString("dn"));
            Assert.Equal("7002", state.DnStatuses[1].Extensions.GetAsString("dn"));
        }

        [Fact]
        public void DistinctConnectionIdsAndActionMasksAreNotEqual()
        {
            // 256 and 23 hash alike (23 * 1 + 0 and 23 * 0 + 23), as do bits 0 and 8 of a mask.
            Assert.NotEqual(new ConnectionId(256), new ConnectionId(23));
            Assert.Equal(new ConnectionId(23), new ConnectionId("17"));

            // The two masks differ only in which single bit is set, and a third mask with the same
            // bit as the first must compare equal.
            var first = new DnActionsMask();
            first.SetBit(DnActions.NotMonitored);
            var ninth = new DnActionsMask();
            ninth.SetBit(DnActions.NotReadyForNextCall);
            Assert.False(first.Equals(ninth));
            var same = new DnActionsMask();
            same.SetBit(DnActions.NotMonitored);
            Assert.True(first.Equals(same));
        }

        [Fact]
        public void OpensADatastreamAndDecodesItsMessage()
        {
            DataStreamInfo streamInfo = DataStreamInfo.Create(DataStreamType.Unicast, "source1",
                DataProtocolInfo.Create(1, 0, "json", "external"));
            var opened = Ask<EventDataStreamOpened>(RequestDataStreamOpen.Create(3, streamInfo));
            Assert.Equal(3, opened.Tag);
            Assert.Equal("source1/json", opened.StringValue);

            // Holds a string and an int, so both value kinds are checked after the round trip.
            var data = new KeyValueCollection { { "agent", "agent1" }, { "calls", 12 } };
            var message = Ask<EventDataStreamMessage>(RequestDataStreamSend.Create(3, data));
            Assert.Equal(3, message.Tag);
            Assert.Equal("agent1", message.DataStream.GetAsString("agent"));
            Assert.Equal(12, message.DataStream.GetAsInt("calls"));
        }

        [Fact]
        public void ExtendedStatisticWithoutRelativeMaskIsRefusedBeforeSending()
        {
            StatisticMetricEx metric = StatisticMetricEx.Create();
            metric.MainMask = ActionsMask.CreateDnActionMask();
            RequestOpenStatisticEx open = RequestOpenStatisticEx.Create(
                StatisticObject.Create("agent1", StatisticObjectType.Agent, "Tenant1"), metric,
                Notification.Create(NotificationMode.Immediate, 0, 0));

            // The client rejects the extended request because the metric has a main mask but no
            // relative mask, and the message names the missing field.
            var error = Assert.Throws<ProtocolException>(() => client.Request(open, Wait));
            Assert.Contains("StatisticMetric.RelativeMask", error.Message);
            // lastRequest can only be the registration here, so no RequestOpenStatisticEx reached
            // the server.
            Assert.Null(lastRequest as RequestOpenStatisticEx);
        }
    }
}
