using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;

namespace ServerStandIn
{
    /// <summary>
    /// Configuration server (base port + 1): registers the client and reads the persons of
    /// App.config (CfgPersons) with their agent info, their tenant, the roles of the registered person (CfgRoles),
    /// the places and their DNs (CfgPlaces), the agent logins, the switch and its host, and the
    /// applications asked for by name (connected to the other stand-in servers of CfgApplications; those
    /// and the server itself by DBID) as CfgLib text, each read
    /// closed by EventObjectsSent; tells its version in the schema information and (un)registers notifications. The library keeps the server's
    /// side of its messages to itself, so they are generic messages by wire id.
    /// </summary>
    sealed class ConfigurationStandIn : StandIn
    {
        // CfgLib text delimiters: open, close, and the integer, string, key-value and object marks.
        private const char Open = '\u0017', Close = '\u0018', Int = '\u0019', Str = '\u001B', List = '\u001C', Kv = '\u001D', Obj = '\u001F';

        private static readonly Hashtable Attributes = new Hashtable
        {
            { "ReferenceId", new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2") },
            { "UserName", new AttributeInfo(typeof(string), "SATRCFG_USERNAME", "3") },
            { "ErrorCode", new AttributeInfo(typeof(int), "IATRCFG_ERRORCODE", "0") },
            { "Description", new AttributeInfo(typeof(string), "SATRCFG_DESCRIPTION", "45") },
            { "OldProtocolVersion", new AttributeInfo(typeof(string), "SATRCFG_PROTOCOL", "1") },
            { "ConfObject", new AttributeInfo(typeof(string), "SATRCFG_OBJECT", "9") },
            { "ObjectType", new AttributeInfo(typeof(int), "IATRCFG_OBJECTTYPE", "10") },
            { "Filter", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "BATRCFG_FILTER", "15", false, false, true, false) },
            { "ObjectCount", new AttributeInfo(typeof(int), "IATRCFG_OBJECTCOUNT", "16") },
            { "SessionId", new AttributeInfo(typeof(int), "IATRCFG_SESSIONNUMBER", "22") },
            { "SchemaInfo", new AttributeInfo(typeof(string), "SATRCFG_SCHEMAINFO", "27") },
            { "ServerDbid", new AttributeInfo(typeof(int), "IATRCFG_CFGSERVERDBID", "34") },
            { "ProtocolVersion", new AttributeInfo(typeof(string), "SATRCFG_PROTOCOLEX", "41") }
        };

        /// <summary>The schema information: the server's version, in the older CfgLib text (class
        /// open, class close, string quote and item end marks).</summary>
        private const string SchemaInfo = "cfglib_schema=\u001DCfgServerVersion=\u001DszVersion=\u001F8.1.300.01\u001F\u0018\u001E\u001E";

        /// <summary>The person each client registered as.</summary>
        private readonly Dictionary<DuplexChannel, string> users = new Dictionary<DuplexChannel, string>();

        /// <summary>The port the other stand-in servers listen at plus their offsets.</summary>
        private readonly int basePort;

        public ConfigurationStandIn(int basePort) : base(basePort + 1, new Factory()) { this.basePort = basePort; }

        private static IMessage Event(int id, params object[] attributes)
        {
            IMessage message = ProtocolUnknownMessage.Create(id, Attributes, "ReferenceId", ConfServerProtocol.Description);
            for (int i = 0; i < attributes.Length; i += 2)
                message[(string)attributes[i]] = attributes[i + 1];
            return message;
        }

        private static string I(int value) { return "" + Open + Int + value + Close; }

        private static string S(string value) { return "" + Open + Str + value + Close; }

        /// <summary>A CfgPerson: DBID, tenant, last, first and user name, employee id, no e-mail, agent, enabled, no options,
        /// and its agent info: its place and its agent login (the login of the same index).</summary>
        private static string Person(int dbid, string[] p)
        {
            return "" + Open + Obj + I(dbid) + I(1) + S(p[2]) + S(p[1]) + S(p[0]) + S("E-" + dbid) + Open + Close
                + I(2) + I(1) + Section + Open + Obj + I(PlaceDbid(p[3])) + Open + List + Open + Obj + I(dbid - 101 + 701) + I(0) + Close + Close + Close + Close;
        }

        /// <summary>The places of App.config (CfgPlaces, DBID 401 on), each with its DNs (DBID 501 on, in order).</summary>
        internal static int PlaceDbid(string name)
        {
            return 401 + Data("CfgPlaces").TakeWhile(p => p.Key != name).Count();
        }

        /// <summary>The DNs of the places: number and type, in order.</summary>
        private static string[][] DNs()
        {
            return Data("CfgPlaces").SelectMany(p => p.Value).ToArray();
        }

        /// <summary>A CfgPlace: DBID, tenant, name, its DNs' DBIDs, enabled, an empty section.</summary>
        private static string Place(int dbid, KeyValuePair<string, string[][]> place, int firstDn)
        {
            return "" + Open + Obj + I(dbid) + I(1) + S(place.Key) + Open + List + string.Concat(place.Value.Select((d, i) => I(firstDn + i))) + Close
                + I(1) + Section + Close;
        }

        /// <summary>A CfgDN on the switch (DBID 601): DBID, switch, tenant, type, number, name, enabled, an empty section.</summary>
        private static string DN(int dbid, string[] dn)
        {
            return "" + Open + Obj + I(dbid) + I(601) + I(1) + I((int)System.Enum.Parse(typeof(CfgDNType), "CFG" + dn[0])) + S(dn[1]) + S(dn[1]) + I(1) + Section + Close;
        }

        /// <summary>An options list with an empty interaction-workspace section (an empty list reads as none).</summary>
        private static readonly string Section = "" + Open + Kv + Open + "interaction-workspace" + Kv + Close + Close;

        /// <summary>A CfgApplication: DBID, name, type, its server on the host 127.0.0.1 (DBID 5) at its port
        /// (without port, none), its connections to other applications by DBID, the tenant, not primary,
        /// its port ("default"), enabled, an empty interaction-workspace options section; a T-Server names
        /// its switch (DBID 601) in its flexible properties' connection info.</summary>
        private static string Application(int dbid, string name, CfgAppType type, int? port = null, IEnumerable<int> connections = null)
        {
            return "" + Open + Obj + I(dbid) + S(name) + I((int)type)
                + (port == null ? "" + Open + Close : "" + Open + Obj + I(5) + S("" + port) + I(0) + I(10) + I(1) + Close)
                + Open + List + string.Concat((connections ?? new int[0]).Select(c => "" + Open + Obj + I(c) + Open + Close + I(0) + I(0) + I(0) + S("default") + Open + Close + Close)) + Close
                + Open + List + I(1) + Close + I(2)
                + (port == null ? "" + Open + Close : "" + Open + List + Open + Obj + S("default") + S("" + port) + S("default") + Open + Close + Close + Close)
                + I(1) + I(1) + Open + Kv + Open + "interaction-workspace" + Kv + Close + Close
                + Open + Kv + Close
                + (type == CfgAppType.CFGTServer ? "" + Open + Kv + Open + "CONN_INFO" + Kv + Open + "CFGSwitch" + Kv + Open + "601" + Str + "Switch" + Close + Close + Close + Close : "" + Open + Close) + Close;
        }

        /// <summary>The other stand-in servers as applications (CfgApplications: name:type=port offset; DBID 211 on).</summary>
        private IEnumerable<KeyValuePair<int, string>> Servers()
        {
            return Data("CfgApplications").Select((a, i) => new KeyValuePair<int, string>(211 + i,
                Application(211 + i, a.Key, (CfgAppType)System.Enum.Parse(typeof(CfgAppType), "CFG" + a.Value[0][0]), basePort + int.Parse(a.Value[0][1]))));
        }

        /// <summary>A CfgRole: DBID, tenant, name, enabled, and the tasks it grants (task=value) as the
        /// application namespace's section of its annex, one list with a "value" per task.</summary>
        private static string Role(int dbid, string name, string ns, IEnumerable<string[]> tasks)
        {
            return "" + Open + Obj + I(dbid) + I(1) + S(name) + I(1) + Open + Kv + Open + ns + Kv
                + string.Concat(tasks.Select(t => "" + Open + t[0] + Kv + Open + "value" + Str + t[1] + Close + Close)) + Close + Close + Close;
        }

        protected override IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client)
        {
            switch (request.Id)
            {
                case 49: // RequestProtocolVersion
                    yield return Event(50, "OldProtocolVersion", "CfgProtocol 5.1.3.80");
                    break;
                case 3: // RequestRegisterClient
                    lock (users) users[client] = (string)request["UserName"];
                    yield return Event(19, "SessionId", 1, "ProtocolVersion", "CfgProtocol 5.1.3.80", "ServerDbid", 99);
                    break;
                case 43: // RequestReadSchemaInfo
                    yield return Event(44, "SchemaInfo", SchemaInfo);
                    break;
                case 78: // RequestRegisterNotification: registered (the stand-in sends no changes)
                    yield return Event(13);
                    break;
                case 77: // RequestUnregisterNotification
                    yield return Event(12);
                    break;
                case 10: // RequestReadObjects: the configured persons the filter's user_name picks
                    var filter = (KeyValueCollection)request["Filter"];
                    string user = filter == null ? null : filter.GetAsString("user_name");
                    var persons = ConfigurationManager.AppSettings["CfgPersons"].Split(';').Select(p => p.Split(','))
                        .Select((p, i) => new { User = p[0], Text = Person(101 + i, p) })
                        .Where(p => (int)request["ObjectType"] == (int)CfgObjectType.CFGPerson && (user == null || user == p.User)).ToArray();
                    if ((int)request["ObjectType"] == (int)CfgObjectType.CFGApplication && filter != null)
                    {
                        // The application named in the filter (connected to the other stand-in servers), this
                        // server or another stand-in server by its DBID.
                        string name = filter.GetAsString("name");
                        int dbid = filter.ContainsKey("dbid") ? filter.GetAsInt("dbid") : 0;
                        string application = name != null ? Application(201, name, CfgAppType.CFGInteractionWorkspace, null, Servers().Select(a => a.Key))
                            : dbid == 99 ? Application(99, "confserv", CfgAppType.CFGConfigServer) : Servers().Where(a => a.Key == dbid).Select(a => a.Value).FirstOrDefault();
                        if (application != null)
                            persons = new[] { new { User = name, Text = application } };
                    }
                    if ((int)request["ObjectType"] == (int)CfgObjectType.CFGRole && filter != null)
                    {
                        // The roles that have the registered person among their members ("person=user name").
                        string member;
                        lock (users) users.TryGetValue(client, out member);
                        persons = Data("CfgRoles").Select((r, i) => new { User = r.Key, Text = Role(301 + i, r.Key, filter.GetAsString("rbac_app_ns"), r.Value.Where(p => p[0] != "person")), Members = r.Value })
                            .Where(r => r.Members.Any(p => p[0] == "person" && p[1] == member)).Select(r => new { r.User, r.Text }).ToArray();
                    }
                    if ((int)request["ObjectType"] == (int)CfgObjectType.CFGPlace)
                    {
                        // The places, by DBID or name.
                        int dn = 501;
                        persons = Data("CfgPlaces").Select((p, i) => new { User = p.Key, Text = Place(401 + i, p, (dn += p.Value.Length) - p.Value.Length), Dbid = 401 + i })
                            .Where(p => filter == null || (!filter.ContainsKey("dbid") || filter.GetAsInt("dbid") == p.Dbid) && (!filter.ContainsKey("name") || filter.GetAsString("name") == p.User))
                            .Select(p => new { p.User, p.Text }).ToArray();
                    }
                    if ((int)request["ObjectType"] == (int)CfgObjectType.CFGDN)
                        // The places' DNs, by DBID or number.
                        persons = DNs().Select((d, i) => new { User = d[1], Text = DN(501 + i, d), Dbid = 501 + i })
                            .Where(d => filter == null || (!filter.ContainsKey("dbid") || filter.GetAsInt("dbid") == d.Dbid) && (!filter.ContainsKey("dn_number") || filter.GetAsString("dn_number") == d.User))
                            .Select(d => new { d.User, d.Text }).ToArray();
                    if ((int)request["ObjectType"] == (int)CfgObjectType.CFGAgentLogin)
                        // The persons' agent logins (DBID 701 on): switch, tenant, login code, enabled.
                        persons = ConfigurationManager.AppSettings["CfgPersons"].Split(';').Select(p => p.Split(','))
                            .Select((p, i) => new { User = p[4], Text = "" + Open + Obj + I(701 + i) + I(601) + I(1) + S(p[4]) + I(1) + Section + Close, Dbid = 701 + i })
                            .Where(l => filter == null || !filter.ContainsKey("dbid") || filter.GetAsInt("dbid") == l.Dbid).Select(l => new { l.User, l.Text }).ToArray();
                    if ((int)request["ObjectType"] == (int)CfgObjectType.CFGSwitch)
                        // The DNs' SIP switch (DBID 601) and its T-Server (the first of CfgApplications).
                        persons = new[] { new { User = (string)null, Text = "" + Open + Obj + I(601) + I(1) + S("Switch") + I((int)CfgSwitchType.CFGSIPSwitch) + I(211) + I(1) + Section + Close } };
                    if ((int)request["ObjectType"] == (int)CfgObjectType.CFGHost)
                        // The servers' host (DBID 5): 127.0.0.1.
                        persons = new[] { new { User = (string)null, Text = "" + Open + Obj + I(5) + S("127.0.0.1") + S("127.0.0.1") + I(1) + Section + Close } };
                    if ((int)request["ObjectType"] == (int)CfgObjectType.CFGTenant)
                        // The persons' tenant: DBID 1, with an empty interaction-workspace section.
                        persons = new[] { new { User = (string)null, Text = "" + Open + Obj + I(1) + S("Resources") + Open + Close + I(1) + Section + Close } };
                    yield return Event(73, "ObjectType", request["ObjectType"], "ObjectCount", persons.Length, "ConfObject", string.Concat(persons.Select(p => p.Text)));
                    yield return Event(20, "ObjectType", request["ObjectType"], "ReferenceId", request["ReferenceId"]); // EventObjectsSent: the read is complete
                    break;
            }
        }

        private sealed class Factory : IMessageFactory
        {
            public ProtocolDescription ProtocolDescription { get { return ConfServerProtocol.Description; } }

            public object ProtocolData { get; set; }

            public IMessage CreateMessage(int id) { return Event(id); }

            public IMessage CreateMessage(int id, string name) { return Event(id); }
        }
    }
}
