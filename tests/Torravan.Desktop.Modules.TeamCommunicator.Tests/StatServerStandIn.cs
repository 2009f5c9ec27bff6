/*
 * Plays the statistics server for the Team Communicator tests: a ServerChannel on a free loopback
 * port, to which a real StatServerProtocol client connects and registers. Each received request
 * goes through Answer, which returns the generic reply or null to send nothing; the handler then
 * copies the reference id onto the reply and sends it. TargetState builds agent target states byte
 * by byte from Dns, both for the snapshot that answers an open and for SendAgentUpdate. Tests
 * therefore change Dns or GroupState before subscribing or before pushing an update, and they read
 * AgentTag, ClosedTag and Closed to learn what the client opened and closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;

namespace Torravan.Desktop.Modules.TeamCommunicator.Tests
{
    /// <summary>
    /// A statistics server played by a ServerChannel of the reporting library on 127.0.0.1. An agent's
    /// opened statistic is answered with its current target state (voice capacity 0 of 1 and its DNs,
    /// by default extension "7001" in the state of its one action), a group's with its current
    /// group state (GroupState).
    /// The library has no encoder for these binary values, so they go out as raw attributes of
    /// generic messages, as the server writes them.
    /// </summary>
    public sealed class StatServerStandIn : IDisposable
    {
        public static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        readonly ServerChannel server;
        /// <summary>
        /// Connection of the last request received; SendAgentUpdate pushes through it, so it works
        /// only once a request, such as the registration during Client.Open, has arrived.
        /// </summary>
        DuplexChannel connection;
        public readonly StatServerProtocol Client;
        /// <summary>
        /// Set when a close statistic request arrives; tests wait on it for up to Wait.
        /// </summary>
        public readonly ManualResetEvent Closed = new ManualResetEvent(false);
        /// <summary>
        /// -1 until an agent statistic is opened; after that, the tag the client gave it, which
        /// SendAgentUpdate writes into its update.
        /// </summary>
        public int AgentTag = -1;
        /// <summary>
        /// -1 until a close arrives; after that, the statistic id the close named.
        /// </summary>
        public int ClosedTag = -1;
        /// <summary>The agent's DNs: id, DN type (1 extension, 3 ACD queue) and actions, the last being its state.</summary>
        public List<Tuple<string, int, DnActions[]>> Dns = new List<Tuple<string, int, DnActions[]>>
        {
            Tuple.Create("7001", 1, new[] { DnActions.WaitForNextCall })
        };
        /// <summary>
        /// Written as the state of every group asked about.
        /// </summary>
        public DnActions GroupState = DnActions.NotReadyForNextCall;

        public StatServerStandIn()
        {
            server = new ServerChannel(new Endpoint("127.0.0.1", 0), new ServerFactory { ProtocolData = 3 });
            server.Received += (sender, e) =>
            {
                connection = (DuplexChannel)sender;
                var request = (IMessage)((MessageEventArgs)e).Message;
                IMessage reply = Answer(request);
                // Null means the request gets no reply, as with a close.
                if (reply == null)
                    return;
                reply["ReferenceId"] = request["ReferenceId"];
                connection.Send(reply);
            };
            server.Open();
            Client = new StatServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port)) { ClientName = "desktop", ClientId = 5 };
            Client.Open(Wait);
        }

        public void Dispose()
        {
            Client.Close(Wait);
            server.Close();
            server.Dispose();
        }

        IMessage Answer(IMessage request)
        {
            if (request.Id == 1024)
            {
                IMessage registered = Generic(11, "IntValue", typeof(int), "25", "StringValue", typeof(string), "26");
                registered["IntValue"] = 3;
                registered["StringValue"] = "stand-in";
                return registered;
            }
            var open = request as RequestOpenStatistic;
            if (open != null && open.StatisticObject.ObjectType == StatisticObjectType.Agent)
            {
                AgentTag = open.Tag;
                // The value travels as a raw byte attribute of a generic message that carries the
                // snapshot's message id.
                IMessage snapshot = Generic(EventCurrentTargetStateSnapshot.MessageId, "Tag", typeof(int), "3", "Value", typeof(byte[]), "62");
                snapshot["Tag"] = open.Tag;
                var bytes = new Bytes();
                bytes.Word(1);
                TargetState(bytes, open.StatisticObject.ObjectId);
                snapshot["Value"] = bytes.ToArray();
                return snapshot;
            }
            // Any other open, and any get statistic, is treated as a group and answered with the
            // group's current state.
            if (open != null || request is RequestGetStatistic)
            {
                IMessage info = Generic(EventInfo.MessageId, "Tag", typeof(int), "3", "Value", typeof(byte[]), "27");
                // A get statistic has no tag to echo, so 0 is sent.
                info["Tag"] = open != null ? open.Tag : 0;
                var bytes = new Bytes();
                bytes.Word(10);                                  // current state
                bytes.Word((int)StatisticObjectType.GroupAgents);
                // The object id comes from whichever of the two requests arrived.
                bytes.Text(open != null ? open.StatisticObject.ObjectId : ((RequestGetStatistic)request).StatisticObject.ObjectId);
                bytes.Word((int)GroupState);
                bytes.DWord(30);
                bytes.Word(0);                                   // no agents
                info["Value"] = bytes.ToArray();
                return info;
            }
            if (request is RequestCloseStatistic)
            {
                // No reply is sent; the test learns of the close only through ClosedTag and
                // Closed.
                ClosedTag = ((RequestCloseStatistic)request).StatisticId;
                Closed.Set();
            }
            return null;
        }

        /// <summary>Sends the agent's target state again, as the server does when it changes.</summary>
        public void SendAgentUpdate(string agentId)
        {
            IMessage updated = Generic(EventCurrentTargetStateTargetUpdated.MessageId, "Value", typeof(byte[]), "62");
            var bytes = new Bytes();
            bytes.Word(1);
            bytes.DWord(1);
            // Names the open agent statistic; if none has been opened, AgentTag is still -1 and
            // DWord writes four 0xFF bytes.
            bytes.DWord(AgentTag);
            TargetState(bytes, agentId);
            updated["Value"] = bytes.ToArray();
            // 0, because the update answers no request.
            updated["ReferenceId"] = 0;
            connection.Send(updated);
        }

        void TargetState(Bytes bytes, string agentId)
        {
            bytes.DWord(101); bytes.DWord(201);
            bytes.Text(agentId); bytes.Text("place1"); bytes.Text("login1");
            bytes.Word(1);                                       // media capacities
            Capacity(bytes, "voice");
            // The DN count comes before the DN entries; the capacities go to a separate buffer
            // with its own count, which is appended at the end as an extension.
            bytes.Word(Dns.Count);                               // DN statuses
            var devices = new Bytes();                           // their capacities (DEVCAP)
            devices.Word(Dns.Count);
            foreach (var dn in Dns)
            {
                bytes.Text(dn.Item1); bytes.Text("switch1");
                bytes.Word(dn.Item2);
                // The DN's state is its last action, so for { LoggedOut, WaitForNextCall } it is
                // WaitForNextCall.
                bytes.Word((int)dn.Item3[dn.Item3.Length - 1]);
                bytes.DWord(30);
                // Then every action, the state included, preceded by their count.
                bytes.Word(dn.Item3.Length);
                foreach (DnActions action in dn.Item3)
                {
                    bytes.Word((int)action); bytes.DWord(30); bytes.Word(0);  // no call data
                }
                devices.Word(0);                                 // not multimedia
                devices.DWord(1);
                Capacity(devices, "voice");
                devices.DWord(0);
            }
            // The capacities travel as a byte value under the key DEVCAP in a serialized key-value
            // collection, preceded by that collection's length in bytes.
            byte[] extensions = KeyValueCollectionSerializer.GetBytes(new KeyValueCollection { { "DEVCAP", devices.ToArray() } }, Encoding.Default);
            bytes.DWord(extensions.Length);
            bytes.AddRange(extensions);
        }

        static void Capacity(Bytes bytes, string media)
        {
            // A media name followed by four numbers; the presence tests read the first two back as
            // the voice capacity 0 and its maximum 1.
            bytes.Text(media); bytes.DWord(0); bytes.DWord(1); bytes.DWord(0); bytes.DWord(0);
        }

        sealed class Bytes : List<byte>
        {
            /// <summary>
            /// Big-endian 16 bits, so Word(258) writes 0x01 0x02; bits above the low 16 are
            /// dropped, so Word(65536) writes two zero bytes.
            /// </summary>
            public void Word(int v) { Add((byte)(v >> 8)); Add((byte)v); }
            /// <summary>
            /// Big-endian 32 bits as two words, high word first, so DWord(1) writes 00 00 00 01.
            /// </summary>
            public void DWord(int v) { Word(v >> 16); Word(v); }
            /// <summary>
            /// Length-prefixed ASCII, so Text("7001") writes 00 04 followed by the four digit
            /// bytes; the length counts characters, which map one to one onto ASCII bytes.
            /// </summary>
            public void Text(string s) { Word(s.Length); AddRange(Encoding.ASCII.GetBytes(s)); }
        }

        /// <summary>The library keeps its registration messages internal: the server reads and writes them as generic ones.</summary>
        sealed class ServerFactory : StatServerProtocolFactory
        {
            protected override IMessage CreateRequest(int id)
            {
                // Request 1024 is read as a generic message with ClientName and ClientId
                // attributes; every other id is left to the library.
                return id == 1024 ? Generic(1024, "ClientName", typeof(string), "1", "ClientId", typeof(int), "35") : base.CreateRequest(id);
            }
        }

        /// <summary>
        /// Builds a generic message from triples of attribute name, type and tag, always adding
        /// ReferenceId as the reference attribute; a count that is not a multiple of three throws.
        /// </summary>
        static IMessage Generic(int id, params object[] attributes)
        {
            var info = new Hashtable { { "ReferenceId", new AttributeInfo(typeof(int), "REQ_ID", "2") } };
            for (int i = 0; i < attributes.Length; i += 3)
                info[attributes[i]] = new AttributeInfo((Type)attributes[i + 1], (string)attributes[i], (string)attributes[i + 2]);
            return ProtocolUnknownMessage.Create(id, info, "ReferenceId", StatServerProtocol.Description);
        }
    }
}
