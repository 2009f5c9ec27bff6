/*
 * Runs ConfServerProtocol against a plain ServerChannel on the loopback address whose Received
 * handler plays the configuration server. Every incoming request is queued for the tests to
 * inspect and answered by Answer, which builds generic messages through PeerFactory. Answer writes
 * object data as delimited text with the I, S, Object, KvList and Pair helpers.
 * refuseProtocolVersion and lastLogin steer Answer and must be set before OpenProtocol, since
 * registration runs inside Open. xUnit makes a new instance per test, so each test gets its own
 * server, queue and flags, and Dispose closes the server afterwards.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.ConfServer.Events;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects;
using Torravan.Platform.Configuration.Protocols.Metadata;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;
using Xunit;

namespace Torravan.Platform.Configuration.Protocols.Tests
{
    /// <summary>
    /// ConfServerProtocol against a server channel on 127.0.0.1. The peer reads and writes the
    /// protocol's messages by their wire ids with the library's generic messages, and writes
    /// object data in the CfgLib text form itself, as a server does.
    /// </summary>
    public class ConfServerProtocolTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        // CfgLib text delimiters: open, close, and the integer, string, key-value and object marks.
        private const char Open = '\u0017', Close = '\u0018', Int = '\u0019', Str = '\u001B', Kv = '\u001D', Obj = '\u001F';

        // An attribute without a value.
        private static readonly string None = "" + Open + Close;

        /// <summary>
        /// Attributes are positional. From this object the tests read DBID 101, lastName, userName,
        /// an absent emailAddress from None, isAgent, state, and a user-property list with one
        /// entry of value 5.
        /// </summary>
        private static readonly string Person =
            Object(I(101), I(1), S("Doe"), S("John"), S("jdoe"), S("E-7"), None, I(2), I(1), KvList(Pair("skill", 5)));

        private readonly PeerFactory factory = new PeerFactory();
        private readonly ServerChannel server;
        /// <summary>
        /// Filled by the Received handler on the channel's side and drained by Served on the test
        /// thread; BlockingCollection lets Served wait for items to arrive.
        /// </summary>
        private readonly BlockingCollection<IMessage> requests = new BlockingCollection<IMessage>();
        /// <summary>
        /// The channel of the last request received, kept so a test can push unsolicited events to
        /// the connected protocol.
        /// </summary>
        private DuplexChannel peer;
        /// <summary>
        /// Makes Answer refuse the protocol-version request with an error. It is read during Open,
        /// so a test sets it before OpenProtocol.
        /// </summary>
        private bool refuseProtocolVersion;
        /// <summary>
        /// When not null, this is sent back as the registration's Parameters2, which the protocol
        /// exposes as Context.LastLoginInfo. It is also set before OpenProtocol.
        /// </summary>
        private string lastLogin;

        public ConfServerProtocolTests()
        {
            server = new ServerChannel(new Endpoint("127.0.0.1", 0), factory);
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                peer = (DuplexChannel)sender;
                // Queued before the reply is sent, so a request is visible to Served by the time
                // its answer reaches the protocol.
                requests.Add(request);
                IMessage reply = Answer(request);
                if (reply != null)
                {
                    // The reply takes the request's ReferenceId so the protocol matches it to the
                    // pending request.
                    reply["ReferenceId"] = request["ReferenceId"];
                    peer.Send(reply);
                }
            };
            server.Open();
        }

        public void Dispose()
        {
            server.Close();
            server.Dispose();
        }

        private static string I(int value) { return "" + Open + Int + value + Close; }

        private static string S(string value) { return "" + Open + Str + value + Close; }

        private static string Object(params string[] attributes) { return "" + Open + Obj + string.Concat(attributes) + Close; }

        private static string KvList(string pairs) { return "" + Open + Kv + pairs + Close; }

        /// <summary>
        /// A pair puts the key before the integer mark. A key followed by the key-value mark
        /// instead opens a nested list, as KeepsNestedListOfLastLoginInfo builds by hand.
        /// </summary>
        private static string Pair(string key, int value) { return "" + Open + key + Int + value + Close; }

        private IMessage Event(int id, params object[] attributes)
        {
            IMessage message = factory.CreateMessage(id);
            // Arguments alternate name and value and must come in pairs; Event(2, "ErrorCode", 3)
            // builds message 2 with ErrorCode set to 3.
            for (int i = 0; i < attributes.Length; i += 2)
            {
                message[(string)attributes[i]] = attributes[i + 1];
            }
            return message;
        }

        private IMessage Answer(IMessage request)
        {
            // Matches on wire ids only. An id not listed gets no reply but is still queued for
            // Served.
            switch (request.Id)
            {
                case 49: // RequestProtocolVersion; EventError with code 3 when the server does not know it
                    return refuseProtocolVersion
                        ? Event(2, "ErrorCode", 3)
                        : Event(50, "OldProtocolVersion", "CfgProtocol 5.1.3.80");
                case 3: // RequestRegisterClient
                    IMessage registered = Event(19, "SessionId", 7, "ProtocolVersion", "CfgProtocol 5.1.3.80", "ServerDbid", 99, "Description", "stand-in");
                    if (lastLogin != null)
                    {
                        registered["Parameters2"] = lastLogin;
                    }
                    return registered;
                case 10: // RequestReadObjects
                    // Always answers with the one Person object, whatever filter was sent.
                    return Event(73, "ObjectType", request["ObjectType"], "ObjectCount", 1, "ConfObject", Person);
                case 7: // RequestCreateObject: the object back with its new DBID in place of the empty first attribute
                    return Event(74, "ObjectType", request["ObjectType"],
                                 "ConfObject", "" + Open + Obj + I(102) + ((string)request["ConfObject"]).Substring(5));
                case 8: // RequestUpdateObject
                    return Event(75, "ObjectType", request["ObjectType"], "ConfObject", request["ConfObject"]);
                case 9: // RequestDeleteObject
                    // Echoes the requested Dbid, which the delete test reads back as 102.
                    return Event(16, "ObjectType", request["ObjectType"], "Dbid", request["Dbid"]);
                case 78: // RequestRegisterNotification
                    return Event(13);
            }
            return null;
        }

        private ConfServerProtocol OpenProtocol()
        {
            int port = ((IPEndPoint)server.LocalEndPoint).Port;
            // The endpoint's first argument becomes the ClientName that the register request
            // carries, as RegistersClientApplication checks.
            var protocol = new ConfServerProtocol(new Endpoint("desktop", "127.0.0.1", port))
            {
                UserName = "jdoe",
                UserPassword = "secret"
            };
            // Open finishes the version and registration exchanges with Answer before it returns,
            // so the tests read Context right after it.
            protocol.Open(Wait);
            return protocol;
        }

        private IMessage Served(int id)
        {
            IMessage request;
            // Each TryTake waits up to Wait. Requests with other ids, such as the version request
            // before registration, are taken and dropped, so a later call cannot find them.
            while (requests.TryTake(out request, Wait))
            {
                if (request.Id == id)
                {
                    return request;
                }
            }
            throw new TimeoutException("request #" + id + " not received");
        }

        private static XElement Element(XContainer parent, string name)
        {
            // Names go through GetXName, as the documents built in CreatesUpdatesAndDeletesObject
            // do, so lookups use the same XName as the protocol's object documents. Returns null
            // for an absent element, which the missing-attribute checks rely on.
            return parent.Element(name.GetXName());
        }

        private static string Value(XContainer parent, string name)
        {
            // Only for elements known to exist: it uses Element's result and its 'value' attribute
            // directly.
            return Element(parent, name).Attribute("value").Value;
        }

        [Fact]
        public void RegistersClientApplication()
        {
            ConfServerProtocol protocol = OpenProtocol();
            try
            {
                IMessage register = Served(3);
                Assert.Equal("desktop", register["ClientName"]);
                Assert.Equal("jdoe", register["UserName"]);
                Assert.Equal(ChannelState.Opened, protocol.State);
                // 7, 99 and the description are the values that case 3 of Answer sends in its
                // registration event.
                Assert.Equal(7, protocol.Context.SessionId);
                Assert.Equal(99, protocol.Context.Dbid);
                Assert.Equal("stand-in", protocol.Context.Description);
            }
            finally
            {
                protocol.Close(Wait);
            }
        }

        [Fact]
        public void RegistersWhenServerRefusesProtocolVersionRequest()
        {
            refuseProtocolVersion = true;
            ConfServerProtocol protocol = OpenProtocol();
            try
            {
                // Error code 3 for the version request does not stop Open; registration still
                // follows and the session id is set.
                Assert.Equal("jdoe", Served(3)["UserName"]);
                Assert.Equal(ChannelState.Opened, protocol.State);
                Assert.Equal(7, protocol.Context.SessionId);
            }
            finally
            {
                protocol.Close(Wait);
            }
        }

        [Fact]
        public void KeepsNestedListOfLastLoginInfo()
        {
            lastLogin = KvList(Pair("count", 3) + Open + "previous" + Kv + Pair("time", 1700) + Close);
            ConfServerProtocol protocol = OpenProtocol();
            try
            {
                KeyValueCollection info = protocol.Context.LastLoginInfo;
                Assert.Equal(3, info.GetAsInt("count"));
                Assert.Equal(1700, info.GetAsKeyValueCollection("previous").GetAsInt("time"));
                // 'time' sits only in the nested list, so it must not appear at the top level.
                Assert.Null(info["time"]);
            }
            finally
            {
                protocol.Close(Wait);
            }
        }

        [Fact]
        public void ReadsObjectsByTypeAndFilter()
        {
            ConfServerProtocol protocol = OpenProtocol();
            try
            {
                var filter = new KeyValueCollection { { "user_name", "jdoe" } };
                var read = (EventObjectsRead)protocol.Request(RequestReadObjects.Create((int)CfgObjectType.CFGPerson, filter), Wait);

                // The filter travels as a key-value attribute, and the peer's codec decodes it
                // back to the user name that was sent.
                Assert.Equal("jdoe", ((KeyValueCollection)Served(10)["Filter"]).GetAsString("user_name"));
                Assert.Equal((int)CfgObjectType.CFGPerson, read.ObjectType);
                Assert.Equal(1, read.ObjectCount);
                XElement person = Element(read.ConfObject.Root, "CfgPerson");
                Assert.Equal("101", Value(person, "DBID"));
                Assert.Equal("Doe", Value(person, "lastName"));
                Assert.Equal("jdoe", Value(person, "userName"));
                // The email position in Person is None, so no element is produced for it.
                Assert.Null(Element(person, "emailAddress"));
                Assert.Equal("5", Element(person, "userProperties").Elements().Single().Attribute("value").Value);
            }
            finally
            {
                protocol.Close(Wait);
            }
        }

        [Fact]
        public void CreatesUpdatesAndDeletesObject()
        {
            ConfServerProtocol protocol = OpenProtocol();
            try
            {
                var person = new XDocument(new XElement("ConfData".GetXName(),
                    new XElement("CfgPerson".GetXName(),
                        new XElement("tenantDBID".GetXName(), new XAttribute("value", 1)),
                        new XElement("lastName".GetXName(), new XAttribute("value", "Roe")),
                        new XElement("userName".GetXName(), new XAttribute("value", "rroe")))));
                var created = (EventObjectCreated)protocol.Request(RequestCreateObject.Create((int)CfgObjectType.CFGPerson, person), Wait);
                XElement createdPerson = Element(created.ConfObject.Root, "CfgPerson");
                Assert.Equal("102", Value(createdPerson, "DBID"));
                Assert.Equal("Roe", Value(createdPerson, "lastName"));
                Assert.Equal("rroe", Value(createdPerson, "userName"));

                var delta = new XDocument(new XElement("ConfData".GetXName(),
                    new XElement("CfgDeltaPerson".GetXName(),
                        new XElement("CfgPerson".GetXName(),
                            new XElement("DBID".GetXName(), new XAttribute("value", 102)),
                            new XElement("firstName".GetXName(), new XAttribute("value", "Rick"))))));
                var updated = (EventObjectUpdated)protocol.Request(RequestUpdateObject.Create((int)CfgObjectType.CFGPerson, delta), Wait);
                XElement changed = Element(Element(updated.ConfObject.Root, "CfgDeltaPerson"), "CfgPerson");
                Assert.Equal("102", Value(changed, "DBID"));
                Assert.Equal("Rick", Value(changed, "firstName"));
                // The update event echoes the sent delta, which names only DBID and firstName, so
                // tenantDBID stays absent.
                Assert.Null(Element(changed, "tenantDBID"));

                var deleted = (EventObjectDeleted)protocol.Request(RequestDeleteObject.Create((int)CfgObjectType.CFGPerson, 102), Wait);
                Assert.Equal((int)CfgObjectType.CFGPerson, deleted.ObjectType);
                Assert.Equal(102, deleted.Dbid);
            }
            finally
            {
                protocol.Close(Wait);
            }
        }

        [Fact]
        public void SubscribesAndReceivesChangeNotification()
        {
            ConfServerProtocol protocol = OpenProtocol();
            try
            {
                var subscription = new KeyValueCollection { { "object_type", (int)CfgObjectType.CFGPerson } };
                IMessage registered = protocol.Request(RequestRegisterNotification.Create(subscription), Wait);
                Assert.IsAssignableFrom<EventNotificationRegistered>(registered);
                Assert.Equal((int)CfgObjectType.CFGPerson, ((KeyValueCollection)Served(78)["Subscription"]).GetAsInt("object_type"));

                // The outer object holds the changed person, an empty slot and the changed user
                // properties. The inner object sets only DBID 101 and the first name, leaving the
                // rest None.
                string change = Object(Object(I(101), None, None, S("Johnny"), None, None, None, None, None, None, None),
                                       None, KvList(Pair("skill", 6)));
                // Sent without a ReferenceId, so the protocol delivers it through Receive rather
                // than as a reply.
                peer.Send(Event(75, "ObjectType", (int)CfgObjectType.CFGPerson, "ConfObject", change, "UnsolisitedEventNumber", 12));

                var notified = (EventObjectUpdated)protocol.Receive(Wait);
                Assert.Equal(12, notified.UnsolisitedEventNumber);
                Assert.Equal(12, protocol.Context.LastUpdateId);
                XElement delta = Element(notified.ConfObject.Root, "CfgDeltaPerson");
                XElement person = Element(delta, "CfgPerson");
                Assert.Equal("101", Value(person, "DBID"));
                Assert.Equal("Johnny", Value(person, "firstName"));
                Assert.Null(Element(person, "tenantDBID"));
                // The changed user-property list becomes changedUserProperties beside the delta's
                // CfgPerson, holding the single value 6.
                Assert.Equal("6", Element(delta, "changedUserProperties").Elements().Single().Attribute("value").Value);
            }
            finally
            {
                protocol.Close(Wait);
            }
        }

        [Fact]
        public void MetadataDescribesObjectTypeAndReadsObject()
        {
            ConfServerProtocol protocol = OpenProtocol();
            try
            {
                CfgDescriptionObject description = protocol.Context.CfgMetadata.GetObject<CfgDescriptionObject>(CfgObjectType.CFGPerson);
                Assert.Equal("CfgPerson", description.Name);
                Assert.Equal(new[] { "DBID" }, description.Keys.Select(key => key.Name).ToArray());
                Assert.Equal(CfgObjectProperty.CFGUserName, description["userName"].CfgEnum);

                // A null filter is accepted here, and Answer returns Person either way.
                var read = (EventObjectsRead)protocol.Request(RequestReadObjects.Create((int)CfgObjectType.CFGPerson, null), Wait);
                XElement person = read.ConfObject.Root.Element(description.XName);
                // The description's attribute objects read typed values straight from the XML
                // element: DBID as the integer 101, isAgent and state as enum items, and
                // emailAddress as null.
                Assert.Equal(101, ((CfgDescriptionAttributeInteger)description["DBID"]).GetPrimitiveValue(person));
                Assert.Equal(CfgFlag.CFGTrue, ((CfgDescriptionAttributeEnumItem<CfgFlag>)description["isAgent"]).GetEnumValue(person));
                Assert.Equal(CfgObjectState.CFGEnabled, ((CfgDescriptionAttributeEnumItem<CfgObjectState>)description["state"]).GetEnumValue(person));
                Assert.Null(((CfgDescriptionAttributeString)description["emailAddress"]).GetPrimitiveValue(person));
            }
            finally
            {
                protocol.Close(Wait);
            }
        }

        [Fact]
        public void RefusesReadWithoutObjectTypeBeforeSending()
        {
            ConfServerProtocol protocol = OpenProtocol();
            try
            {
                var error = Assert.Throws<IllegalAttributeValueException>(
                    () => protocol.Request(RequestReadObjects.Create(), Wait));
                Assert.Contains("Required attribute is missing", error.Message);
                Assert.Equal(ChannelState.Opened, protocol.State);
            }
            finally
            {
                protocol.Close(Wait);
            }
        }

        /// <summary>
        /// Every message the peer reads or writes is a generic message with the protocol's
        /// attributes by their wire ids; object data travels as CfgLib text.
        /// </summary>
        private sealed class PeerFactory : IMessageFactory
        {
            /// <summary>
            /// Maps each attribute name the tests use to the wire id given as its last string, with
            /// ReferenceId on 2. Filter and Subscription use the key-value codec so the peer can
            /// read and write them as collections.
            /// </summary>
            private static readonly Hashtable Attributes = new Hashtable
            {
                { "ReferenceId", new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2") },
                { "ErrorCode", new AttributeInfo(typeof(int), "IATRCFG_ERRORCODE", "0") },
                { "OldProtocolVersion", new AttributeInfo(typeof(string), "SATRCFG_PROTOCOL", "1") },
                { "UserName", new AttributeInfo(typeof(string), "SATRCFG_USERNAME", "3") },
                { "ClientName", new AttributeInfo(typeof(string), "SATRCFG_APPNAME", "5") },
                { "ConfObject", new AttributeInfo(typeof(string), "SATRCFG_OBJECT", "9") },
                { "ObjectType", new AttributeInfo(typeof(int), "IATRCFG_OBJECTTYPE", "10") },
                { "Dbid", new AttributeInfo(typeof(int), "IATRCFG_DBID", "12") },
                { "Filter", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "BATRCFG_FILTER", "15", false, false, true, false) },
                { "ObjectCount", new AttributeInfo(typeof(int), "IATRCFG_OBJECTCOUNT", "16") },
                { "UnsolisitedEventNumber", new AttributeInfo(typeof(int), "IATRCFG_UNSOLEVENTNUM", "21") },
                { "SessionId", new AttributeInfo(typeof(int), "IATRCFG_SESSIONNUMBER", "22") },
                { "ServerDbid", new AttributeInfo(typeof(int), "IATRCFG_CFGSERVERDBID", "34") },
                { "ProtocolVersion", new AttributeInfo(typeof(string), "SATRCFG_PROTOCOLEX", "41") },
                { "Subscription", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "BATRCFG_SUBSCRIPTION", "43", false, false, true, false) },
                { "Description", new AttributeInfo(typeof(string), "SATRCFG_DESCRIPTION", "45") },
                { "Parameters2", new AttributeInfo(typeof(string), "SATRCFG_PARAMETERS", "67") }
            };

            public ProtocolDescription ProtocolDescription
            {
                // Shares ConfServerProtocol's description so the peer's messages belong to the
                // same protocol as the client's.
                get { return ConfServerProtocol.Description; }
            }

            public object ProtocolData { get; set; }

            public IMessage CreateMessage(int id)
            {
                // Every id, known or not, yields a generic message with the full attribute table
                // and ReferenceId as its reference attribute.
                return ProtocolUnknownMessage.Create(id, Attributes, "ReferenceId", ConfServerProtocol.Description);
            }

            public IMessage CreateMessage(int id, string name)
            {
                return CreateMessage(id);
            }
        }
    }
}
