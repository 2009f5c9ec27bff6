/*
 * Runs an in-process configuration server on a free loopback port that answers the handshake,
 * client registration, object reads and notification registration, so the desktop's real
 * configuration service can connect to it. Tests first add records through the builder methods.
 * Each record is stored as its serialized text together with the filter values it answers to.
 * Connect is then called with a container from CreateContainer. Each received request goes through
 * Answer, which chooses replies by request id. Every reply gets the request's ReferenceId and goes
 * back on the same connection. Both the requests decoded by Factory and the replies are generic
 * messages built over the Attributes table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Modules.Core.DisasterRecovery;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Core.Trace;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Xunit;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.Core.Tests
{
    /// <summary>
    /// A configuration server on 127.0.0.1: it registers the client and answers reads with the
    /// objects it holds (CfgLib text, as a server writes it) that match the read's filter. The
    /// server's side of the protocol is written with generic messages by wire id.
    /// </summary>
    sealed class ConfigurationServer : IDisposable
    {
        /// <summary>
        /// Markers of the record text: a value is Open, a type marker, its content and Close. I, S
        /// and None build single values and the record builders nest them.
        /// </summary>
        const char Open = '\u0017', Close = '\u0018', Int = '\u0019', Str = '\u001B', List = '\u001C', Kv = '\u001D', Obj = '\u001F';
        /// <summary>
        /// An empty value, Open directly followed by Close, written wherever a record has no entry
        /// for a field.
        /// </summary>
        static readonly string None = "" + Open + Close;

        /// <summary>
        /// Maps the attribute names used by Event and Answer to their wire names and ids; Factory's
        /// decoded requests use the same table, so requests and replies share one set of names.
        /// </summary>
        static readonly Hashtable Attributes = new Hashtable
        {
            { "ReferenceId", new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2") },
            { "OldProtocolVersion", new AttributeInfo(typeof(string), "SATRCFG_PROTOCOL", "1") },
            { "ConfObject", new AttributeInfo(typeof(string), "SATRCFG_OBJECT", "9") },
            { "ObjectType", new AttributeInfo(typeof(int), "IATRCFG_OBJECTTYPE", "10") },
            { "Filter", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "BATRCFG_FILTER", "15", false, false, true, false) },
            { "ObjectCount", new AttributeInfo(typeof(int), "IATRCFG_OBJECTCOUNT", "16") },
            { "SessionId", new AttributeInfo(typeof(int), "IATRCFG_SESSIONNUMBER", "22") },
            { "ServerDbid", new AttributeInfo(typeof(int), "IATRCFG_CFGSERVERDBID", "34") },
            { "ProtocolVersion", new AttributeInfo(typeof(string), "SATRCFG_PROTOCOLEX", "41") }
        };

        /// <summary>The objects by type, each with the filter values it answers to and its text.</summary>
        readonly List<Tuple<CfgObjectType, IDictionary<string, object>, string>> objects = new List<Tuple<CfgObjectType, IDictionary<string, object>, string>>();
        readonly ServerChannel server;

        public ConfigurationServer()
        {
            server = new ServerChannel(new Endpoint("127.0.0.1", 0), new Factory());
            // Replies go out on the connection that sent the request, so each client gets only its
            // own answers.
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                foreach (IMessage reply in Answer(request))
                {
                    // Event never sets ReferenceId, so it is copied here for the client to pair
                    // each reply with its request; for example, both messages answering a read
                    // carry that read's id.
                    reply["ReferenceId"] = request["ReferenceId"];
                    ((DuplexChannel)sender).Send(reply);
                }
            };
            server.Open();
        }

        /// <summary>
        /// Valid once the constructor has opened the listener, because the system only picks the
        /// port then.
        /// </summary>
        public int Port { get { return ((IPEndPoint)server.LocalEndPoint).Port; } }

        /// <summary>The configuration service with the core services it works with, registered as the core module does.</summary>
        internal static IUnityContainer CreateContainer()
        {
            var container = Fixtures.CreateContainer(new Dictionary<string, object>());
            var loggers = new Mock<ILoggerManager>();
            // Every logger name resolves to a NullLogger, so the services can log without any
            // logging setup.
            loggers.Setup(m => m.GetLogger(It.IsAny<string>())).Returns(new NullLogger());
            container.RegisterInstance(loggers.Object);
            container.RegisterInstance(new Mock<ICfgDisasterRecoveryCluster>().Object);
            container.RegisterInstance(new Mock<IChannelManager>().Object);
            container.RegisterInstance<IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
            Fixtures.Register<IServerHost>(container, "SDK.Protocol.ServerHost");
            Fixtures.Register<IServerInformation>(container, "SDK.Protocol.ServerInformation");
            Fixtures.Register<IServerInformationManager>(container, "SDK.Protocol.ServerInformationManager", true);
            Fixtures.Register<Torravan.Enterprise.Model.Channel.IProtocolConfiguration2>(container, "SDK.Protocol.ProtocolConfigurationInformation2");
            Fixtures.Register<Torravan.Enterprise.Model.Channel.IEndPointConfiguration>(container, "SDK.Protocol.EndPointConfiguration");
            Fixtures.Register<IHostHelper>(container, "SDK.Protocol.HostHelper", true);
            Fixtures.Register<IConnectionHelper>(container, "SDK.Configurations.Cluster.ConnectionHelper", true);
            Fixtures.Register<IClusterApplication>(container, "SDK.Configurations.Cluster.ClusterApplication");
            // Registered last, after the helpers and protocol types it uses, and resolved by
            // Connect.
            Fixtures.Register<IConfigurationService>(container, "SDK.Configurations.ConfigurationService", true);
            return container;
        }

        /// <summary>Logs the desktop "IW_Desktop" in as jdoe on this server.</summary>
        internal IConfigurationService Connect(IUnityContainer container)
        {
            var configuration = container.Resolve<IConfigurationService>();
            configuration.ConfigurationKey = "127.0.0.1:" + Port;
            configuration.ApplicationName = "IW_Desktop";
            configuration.UserName = "jdoe";
            configuration.Password = "secret";
            // ConnectEx runs on a pool thread so a missing answer shows up as the 20-second
            // timeout failing the assert instead of blocking the test.
            var connect = Task.Run(() => configuration.ConnectEx());
            Assert.True(connect.Wait(TimeSpan.FromSeconds(20)), "no answer from the configuration service");
            // A connect that completes with an error fails the test with the result's Description
            // as the message.
            Assert.False(connect.Result.IsError, connect.Result.Description);
            return configuration;
        }

        public void Dispose()
        {
            server.Close();
            server.Dispose();
        }

        /// <summary>
        /// Example: I(201) gives Open, Int, the digits 201, then Close.
        /// </summary>
        static string I(int value) { return "" + Open + Int + value + Close; }

        /// <summary>
        /// The value is written as it is, so it must not contain any of the marker characters.
        /// </summary>
        static string S(string value) { return "" + Open + Str + value + Close; }

        /// <summary>A CfgApplication: DBID, name, type, no server info, connections, tenants or ports, primary, no redundancy, enabled, no options.</summary>
        public void Application(int dbid, string name, CfgAppType type)
        {
            // Fields are positional: the appended values form the record in the order of the
            // summary, and the two empty Kv values end the object before its closing Close.
            string text = "" + Open + Obj + I(dbid) + S(name) + I((int)type) + None + None + None + I(2) + None + I(1) + I(1)
                + Open + Kv + Close + Open + Kv + Close + Close;
            // Reads find applications by name or dbid; a filter key the record does not list is
            // ignored by Answer, so such a read still matches.
            objects.Add(Tuple.Create(CfgObjectType.CFGApplication, (IDictionary<string, object>)new Dictionary<string, object> { { "name", name }, { "dbid", dbid } }, text));
        }

        /// <summary>A CfgPerson: DBID, tenant, last, first and user name, employee id, no e-mail, agent, enabled, no options.</summary>
        public void Person(int dbid, string user, string first, string last)
        {
            // The employee id is derived from the DBID; for example, 101 gives "E-101".
            string text = "" + Open + Obj + I(dbid) + I(1) + S(last) + S(first) + S(user) + S("E-" + dbid) + None + I(2) + I(1)
                + Open + Kv + Close + Close;
            // Persons answer to user_name and dbid filters.
            objects.Add(Tuple.Create(CfgObjectType.CFGPerson, (IDictionary<string, object>)new Dictionary<string, object> { { "user_name", user }, { "dbid", dbid } }, text));
        }

        /// <summary>A CfgTenant: DBID, name, no password, enabled, no options.</summary>
        public void Tenant(int dbid, string name)
        {
            // Tenants answer only to dbid filters.
            objects.Add(Tuple.Create(CfgObjectType.CFGTenant, (IDictionary<string, object>)new Dictionary<string, object> { { "dbid", dbid } },
                "" + Open + Obj + I(dbid) + S(name) + None + I(1) + Open + Kv + Close + Close));
        }

        /// <summary>A CfgAgentGroup: its group (DBID, tenant, name, its managers, no route DNs, enabled, no options) and its agents.</summary>
        public void AgentGroup(int dbid, string name, int[] managers, int[] agents)
        {
            // The group itself is an Obj nested in the outer Obj, followed by a List of agent
            // DBIDs. Managers {5, 6} give Open, List, I(5), I(6), Close, and an empty array gives
            // an empty List.
            string text = "" + Open + Obj + Open + Obj + I(dbid) + I(1) + S(name) + Open + List + string.Concat(managers.Select(I)) + Close + Open + List + Close
                + I(1) + Open + Kv + Close + Close + Open + List + string.Concat(agents.Select(I)) + Close + Close;
            // Every group answers only to tenant_dbid 1, so a read for tenant 1, or one without
            // that key, returns every group added.
            objects.Add(Tuple.Create(CfgObjectType.CFGAgentGroup, (IDictionary<string, object>)new Dictionary<string, object> { { "tenant_dbid", 1 } }, text));
        }

        /// <summary>A CfgEnumerator (business attribute): DBID, tenant, name, display name, no description, no options.</summary>
        public void Enumerator(int dbid, string name, string displayName)
        {
            string text = "" + Open + Obj + I(dbid) + I(1) + S(name) + S(displayName) + None + Open + Kv + Close + Close;
            // Enumerators are found only by name.
            objects.Add(Tuple.Create(CfgObjectType.CFGEnumerator, (IDictionary<string, object>)new Dictionary<string, object> { { "name", name } }, text));
        }

        /// <summary>
        /// A CfgEnumeratorValue (a business attribute's value): DBID, its enumerator, tenant, name,
        /// display name, no description, not default, enabled, options with the given "settings".
        /// </summary>
        public void EnumeratorValue(int dbid, int enumerator, string name, string displayName, string settingKey, string settingValue)
        {
            // The options hold one section, settings, whose single entry is written as Open, key,
            // Str, value, Close inside that section's Kv.
            string text = "" + Open + Obj + I(dbid) + I(enumerator) + I(1) + S(name) + S(displayName) + None + I(1) + I(1)
                + Open + Kv + Open + "settings" + Kv + Open + settingKey + Str + settingValue + Close + Close + Close + Close;
            // Values are found by their enumerator's DBID, so a read returns every value added for
            // that enumerator.
            objects.Add(Tuple.Create(CfgObjectType.CFGEnumeratorValue, (IDictionary<string, object>)new Dictionary<string, object> { { "enumerator_dbid", enumerator } }, text));
        }

        /// <summary>
        /// Arguments alternate name and value and must come in pairs. For example, Event(19,
        /// "SessionId", 1) sets SessionId to 1.
        /// </summary>
        static IMessage Event(int id, params object[] attributes)
        {
            // ReferenceId is declared as the reference attribute but left unset here; the receive
            // handler fills it in.
            IMessage message = ProtocolUnknownMessage.Create(id, Attributes, "ReferenceId", ConfServerProtocol.Description);
            for (int i = 0; i < attributes.Length; i += 2)
                message[(string)attributes[i]] = attributes[i + 1];
            return message;
        }

        IEnumerable<IMessage> Answer(IMessage request)
        {
            switch (request.Id)
            {
                case 49: // RequestProtocolVersion
                    return new[] { Event(50, "OldProtocolVersion", "CfgProtocol 5.1.3.80") };
                case 3: // RequestRegisterClient
                    return new[] { Event(19, "SessionId", 1, "ProtocolVersion", "CfgProtocol 5.1.3.80", "ServerDbid", 99) };
                case 10: // RequestReadObjects: the objects of the type whose values match every filter key they know
                    // A read without a filter gives null here, and then every stored object of the
                    // requested type matches.
                    var filter = (KeyValueCollection)request["Filter"];
                    // Values compare as strings, so a DBID stored as 201 matches a filter value of
                    // 201 sent as text or as a number. A filter key the record does not list
                    // passes. For example, a read of applications with name TS_Main returns only
                    // that record.
                    var found = objects.Where(o => (int)o.Item1 == (int)request["ObjectType"]
                        && (filter == null || filter.AllKeys.All(k => !o.Item2.ContainsKey(k) || Equals(o.Item2[k].ToString(), filter[k].ToString()))))
                        .Select(o => o.Item3).ToArray();
                    // One reply carries the number of matches and their concatenated texts (0 and
                    // empty text when nothing matches) and is always followed by event 20.
                    return new[] { Event(73, "ObjectType", request["ObjectType"], "ObjectCount", found.Length, "ConfObject", string.Concat(found)), Event(20) };
                case 78: // RequestRegisterNotification
                    // Notification registration gets a single event 13 with no attributes.
                    return new[] { Event(13) };
            }
            // Requests with any other id get no reply.
            return new IMessage[0];
        }

        /// <summary>
        /// Decodes incoming requests: every id, whatever its name, becomes a generic message over
        /// the Attributes table, so Answer reads request attributes by the same names it writes.
        /// </summary>
        sealed class Factory : IMessageFactory
        {
            public ProtocolDescription ProtocolDescription { get { return ConfServerProtocol.Description; } }

            public object ProtocolData { get; set; }

            public IMessage CreateMessage(int id) { return Event(id); }

            public IMessage CreateMessage(int id, string name) { return Event(id); }
        }
    }
}
