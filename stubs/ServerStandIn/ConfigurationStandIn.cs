// Stand-in for the configuration server: the configuration objects of App.config (persons, roles,
// places, DNs, agent logins, agent groups, applications, business attributes, the interaction server's queues and workbins
// as scripts, the switch, host and tenant, the campaigns and calling lists with their formats and fields) in CfgLib text.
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
    /// Configuration server (base port + 1): registers the client and reads, as CfgLib text, the objects of
    /// a type that the read's filter picks (each of its keys the object has, equal, a "*" in a text for any
    /// characters): the persons of App.config (CfgPersons) with their agent info, their tenant, the roles of
    /// the registered person (CfgRoles), the places (CfgPlaces) and the switch's DNs (theirs and SwitchDNs, with their option sections of CfgDNSections),
    /// the agent logins, the switch and its host, the applications of CfgApplications (the servers at the
    /// other stand-in servers' ports; the others, with the options of CfgOptions, connected to those) and the
    /// server itself, the business attributes with their values (CfgEnumerators), the agent groups with their managers
    /// (CfgAgentGroups), and the interaction queues and workbins (Queues, Workbins) as scripts, the outbound campaigns with
    /// their calling lists (CallingLists), the calling lists' table accesses, formats and fields (CfgCallingLists, CfgFormats); each read closed by
    /// EventObjectsSent. It registers the persons of CfgPersons only, each client in a session of its own, with the password
    /// each first logged in with or changed to, and authenticates and changes a person's password against that one. It tells its version (CfgServerVersion) in the schema information and (un)registers
    /// notifications. The library keeps the server's side of its messages to itself, so they are generic
    /// messages by wire id.
    /// </summary>
    sealed class ConfigurationStandIn : StandIn
    {
        // CfgLib text delimiters: open, close, and the integer, string, key-value and object marks.
        private const char Open = '\u0017', Close = '\u0018', Int = '\u0019', Str = '\u001B', List = '\u001C', Kv = '\u001D', Obj = '\u001F';

        private static readonly Hashtable Attributes = new Hashtable
        {
            { "ReferenceId", new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2") },
            { "UserName", new AttributeInfo(typeof(string), "SATRCFG_USERNAME", "3") },
            { "UserPassword", new AttributeInfo(typeof(string), "SATRCFG_USERPASS", "4") },
            { "NewUserPassword", new AttributeInfo(typeof(string), "SATRCFG_NEWPASS", "46") },
            { "ClientName", new AttributeInfo(typeof(string), "SATRCFG_APPNAME", "5") },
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

        /// <summary>The schema information: the server's version (CfgServerVersion), in the older CfgLib text (class
        /// open, class close, string quote and item end marks).</summary>
        private static string SchemaInfo()
        {
            return "cfglib_schema=\u001DCfgServerVersion=\u001DszVersion=\u001F" + ConfigurationManager.AppSettings["CfgServerVersion"] + "\u001F\u0018\u001E\u001E";
        }

        /// <summary>The person each client registered as.</summary>
        private readonly Dictionary<DuplexChannel, string> users = new Dictionary<DuplexChannel, string>();

        /// <summary>The password each person first logged in with or changed to, as the client's codec sends it (the same password comes the same).</summary>
        private readonly Dictionary<string, string> passwords = new Dictionary<string, string>();

        /// <summary>Whether the password is the person's kept one: any while none is kept (a first login keeps its own).</summary>
        private bool Matches(IMessage request)
        {
            string kept;
            lock (passwords) return !passwords.TryGetValue((string)request["UserName"] ?? "", out kept) || kept == (string)request["UserPassword"];
        }

        /// <summary>The refusal of a wrong password: an incorrect login on a CfgPerson, as the login tells an incorrect user by.</summary>
        private static IMessage WrongPassword()
        {
            return Event(2, "ErrorCode", 0x610304, "Description", "Login incorrect: wrong password");
        }

        /// <summary>The last session number given to a registered client.</summary>
        private int sessions;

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

        /// <summary>The switch's DNs: type and number, in order (the places' first).</summary>
        private static string[][] DNs()
        {
            return VoiceStandIn.SwitchDNs().ToArray();
        }

        /// <summary>A CfgPlace: DBID, tenant, name, its DNs' DBIDs, enabled, an empty section.</summary>
        private static string Place(int dbid, KeyValuePair<string, string[][]> place, int firstDn)
        {
            return "" + Open + Obj + I(dbid) + I(1) + S(place.Key) + Open + List + string.Concat(place.Value.Select((d, i) => I(firstDn + i))) + Close
                + I(1) + Section + Close;
        }

        /// <summary>A CfgDN on the switch (DBID 601): DBID, switch, tenant, type, number, name, enabled, an empty
        /// interaction-workspace section and its option sections (CfgDNSections).</summary>
        private static string DN(int dbid, string[] dn)
        {
            return "" + Open + Obj + I(dbid) + I(601) + I(1) + I((int)System.Enum.Parse(typeof(CfgDNType), "CFG" + dn[0])) + S(dn[1]) + S(dn[1]) + I(1)
                + Open + Kv + Open + "interaction-workspace" + Kv + Close + Sections(dn[1], "CfgDNSections") + Close + Close;
        }

        /// <summary>An options list with an empty interaction-workspace section (an empty list reads as none).</summary>
        private static readonly string Section = "" + Open + Kv + Open + "interaction-workspace" + Kv + Close + Close;

        /// <summary>A CfgApplication: DBID, name, type, its server on the host 127.0.0.1 (DBID 5) at its port
        /// (without port, none), its connections to other applications by DBID, the tenant, not primary,
        /// its port ("default"), enabled, its interaction-workspace options section (key=value pairs) and its other
        /// sections (CfgSections); a T-Server names
        /// its switch (DBID 601) in its flexible properties' connection info.</summary>
        private static string Application(int dbid, string name, CfgAppType type, int? port = null, IEnumerable<int> connections = null, IEnumerable<string[]> options = null)
        {
            return "" + Open + Obj + I(dbid) + S(name) + I((int)type)
                + (port == null ? "" + Open + Close : "" + Open + Obj + I(5) + S("" + port) + I(0) + I(10) + I(1) + Close)
                + Open + List + string.Concat((connections ?? new int[0]).Select(c => "" + Open + Obj + I(c) + Open + Close + I(0) + I(0) + I(0) + S("default") + Open + Close + Close)) + Close
                + Open + List + I(1) + Close + I(2)
                + (port == null ? "" + Open + Close : "" + Open + List + Open + Obj + S("default") + S("" + port) + S("default") + Open + Close + Close + Close)
                + I(1) + I(1) + Open + Kv + Open + "interaction-workspace" + Kv
                + string.Concat((options ?? new string[0][]).Select(o => "" + Open + o[0] + Str + o[1] + Close)) + Close + Sections(name) + Close
                + Open + Kv + Close
                + (type == CfgAppType.CFGTServer ? "" + Open + Kv + Open + "CONN_INFO" + Kv + Open + "CFGSwitch" + Kv + Open + "601" + Str + "Switch" + Close + Close + Close + Close : "" + Open + Close) + Close;
        }

        /// <summary>The application's other option sections (CfgSections: application/section:key=value,...), such as a
        /// statistics server's statistic definitions and the KPIs of a client's options; or a DN's (CfgDNSections: number/section:...).</summary>
        private static string Sections(string application, string setting = "CfgSections")
        {
            return string.Concat(Data(setting).Where(e => e.Key.Split('/')[0] == application).Select(e => "" + Open + e.Key.Split('/')[1] + Kv
                + string.Concat(e.Value.Select(o => "" + Open + o[0] + Str + o[1] + Close)) + Close));
        }

        /// <summary>
        /// The applications of CfgApplications (name:type=port offset, or name:type for a client; DBID 211 on): the
        /// servers at the other stand-in servers' ports, the clients connected to those with the options of
        /// CfgOptions; and this server (DBID 99).
        /// </summary>
        private IEnumerable<CfgItem> Applications()
        {
            var all = Data("CfgApplications").Select((a, i) => new { Dbid = 211 + i, a.Key, Type = (CfgAppType)System.Enum.Parse(typeof(CfgAppType), "CFG" + a.Value[0][0]),
                Port = a.Value[0].Length > 1 ? basePort + int.Parse(a.Value[0][1]) : (int?)null }).ToArray();
            int[] servers = all.Where(a => a.Port != null).Select(a => a.Dbid).ToArray();
            string callbackService = "" + (basePort + int.Parse(ConfigurationManager.AppSettings["CallbackServicePort"]));
            var options = ConfigurationManager.AppSettings["CfgOptions"].Split(',').Select(o => o.Replace("{CallbackServicePort}", callbackService).Split(new[] { '=' }, 2));
            return all.Select(a => Item(a.Port != null ? Application(a.Dbid, a.Key, a.Type, a.Port) : Application(a.Dbid, a.Key, a.Type, null, servers, options),
                    "dbid", a.Dbid, "name", a.Key, "app_type", (int)a.Type, "backup_server_dbid", 0))
                .Concat(new[] { Item(Application(99, "confserv", CfgAppType.CFGConfigServer), "dbid", 99, "name", "confserv", "app_type", (int)CfgAppType.CFGConfigServer, "backup_server_dbid", 0) });
        }

        /// <summary>The DBID of the switch's T-Server: the first T-Server of CfgApplications.</summary>
        private static int SwitchServer()
        {
            return 211 + Data("CfgApplications").TakeWhile(a => a.Value[0][0] != "TServer").Count();
        }

        /// <summary>One configuration object: its CfgLib text and the fields a read's filter may name.</summary>
        private sealed class CfgItem
        {
            public string Text;
            public Dictionary<string, object> Fields = new Dictionary<string, object>();
        }

        private static CfgItem Item(string text, params object[] fields)
        {
            var item = new CfgItem { Text = text };
            for (int i = 0; i < fields.Length; i += 2)
                item.Fields[(string)fields[i]] = fields[i + 1];
            return item;
        }

        /// <summary>Whether the filter picks the object: each of its keys that the object has is equal ("*" in a text: any
        /// characters; a negative number: any, as the tenant the login reads its person in before it knows it).</summary>
        private static bool Picks(KeyValueCollection filter, CfgItem item)
        {
            return filter == null || filter.AllKeys.Where(k => item.Fields.ContainsKey(k) && !(filter[k] is int && (int)filter[k] < 0)).All(k =>
                System.Text.RegularExpressions.Regex.IsMatch("" + item.Fields[k], "^" + string.Join(".*", ("" + filter[k]).Split('*').Select(System.Text.RegularExpressions.Regex.Escape)) + "$"));
        }

        /// <summary>A CfgEnumerator (DBID 801 on): DBID, tenant, name, display name, no description, an empty section; and
        /// a CfgEnumeratorValue (DBID 901 on, in order): DBID, its enumerator, tenant, name, display name, no description,
        /// not default, enabled, its option sections (CfgSections) or an empty one.</summary>
        private static IEnumerable<CfgItem> Enumerators(bool values)
        {
            int value = 901;
            foreach (var e in Data("CfgEnumerators").Select((e, i) => new { Dbid = 801 + i, e.Key, e.Value }))
            {
                if (!values)
                    yield return Item("" + Open + Obj + I(e.Dbid) + I(1) + S(e.Key) + S(e.Key) + S("") + Section + Close, "dbid", e.Dbid, "name", e.Key, "tenant_dbid", 1);
                else
                    foreach (string[] v in e.Value)
                        yield return Item("" + Open + Obj + I(value) + I(e.Dbid) + I(1) + S(v[0]) + S(v[1]) + S("") + I((int)CfgFlag.CFGFalse) + I(1) + ValueSections(e.Key + "." + v[0]) + Close,
                            "dbid", value++, "enumerator_dbid", e.Dbid, "tenant_dbid", 1, "name", v[0], "state", 1);
            }
        }

        /// <summary>A business attribute value's options: its sections of CfgSections ("attribute.value/section:..."), else an
        /// empty interaction-workspace section.</summary>
        private static string ValueSections(string value)
        {
            string sections = Sections(value);
            return sections.Length == 0 ? Section : "" + Open + Kv + sections + Close;
        }

        /// <summary>The objects of the type, with the fields a filter may pick them by.</summary>
        private IEnumerable<CfgItem> Objects(CfgObjectType type, DuplexChannel client, KeyValueCollection filter)
        {
            var persons = ConfigurationManager.AppSettings["CfgPersons"].Split(';').Select(p => p.Split(','));
            switch (type)
            {
                case CfgObjectType.CFGPerson:
                    return persons.Select((p, i) => Item(Person(101 + i, p), "dbid", 101 + i, "user_name", p[0], "first_name", p[1], "last_name", p[2],
                        "employee_id", "E-" + (101 + i), "tenant_dbid", 1, "state", 1, "login_dbid", 701 + i));
                case CfgObjectType.CFGApplication:
                    return Applications();
                case CfgObjectType.CFGRole:
                    // The roles that have the registered person among their members ("person=user name").
                    string member;
                    lock (users) users.TryGetValue(client, out member);
                    return Data("CfgRoles").Select((r, i) => new { r.Key, Item = Item(Role(301 + i, r.Key, filter == null ? null : filter.GetAsString("rbac_app_ns"), r.Value.Where(p => p[0] != "person")), "dbid", 301 + i, "name", r.Key), r.Value })
                        .Where(r => r.Value.Any(p => p[0] == "person" && p[1] == member)).Select(r => r.Item);
                case CfgObjectType.CFGPlace:
                    int dn = 501;
                    return Data("CfgPlaces").Select((p, i) => Item(Place(401 + i, p, (dn += p.Value.Length) - p.Value.Length), "dbid", 401 + i, "name", p.Key, "tenant_dbid", 1, "state", 1)).ToArray();
                case CfgObjectType.CFGDN:
                    return DNs().Select((d, i) => Item(DN(501 + i, d), "dbid", 501 + i, "dn_number", d[1], "dn_type", (int)System.Enum.Parse(typeof(CfgDNType), "CFG" + d[0]),
                        "switch_dbid", 601, "tenant_dbid", 1, "state", 1));
                case CfgObjectType.CFGAgentLogin:
                    // The persons' agent logins (DBID 701 on): switch, tenant, login code, enabled.
                    return persons.Select((p, i) => Item("" + Open + Obj + I(701 + i) + I(601) + I(1) + S(p[4]) + I(1) + Section + Close, "dbid", 701 + i, "login_code", p[4], "switch_dbid", 601, "tenant_dbid", 1));
                case CfgObjectType.CFGCallingList:
                case CfgObjectType.CFGTableAccess:
                case CfgObjectType.CFGFormat:
                case CfgObjectType.CFGField:
                    return CallingLists(type);
                case CfgObjectType.CFGCampaign:
                    // The outbound stand-in's campaigns (CallingLists, DBID 1501 on): DBID, tenant, name, no description, its
                    // calling lists (those of CfgCallingLists: list, share 10, active), enabled, an empty section.
                    var listNames = Data("CfgCallingLists").Select(l => l.Key).ToList();
                    return Data("CallingLists").Select((c, i) => Item("" + Open + Obj + I(1501 + i) + I(1) + S(c.Key) + S("") + Open + List
                        + string.Concat(c.Value.Select(p => listNames.IndexOf(p[0])).Where(l => l >= 0).Distinct().Select(l => "" + Open + Obj + I(1101 + l) + I(10) + I((int)CfgFlag.CFGTrue) + Close))
                        + Close + I(1) + Section + Close, "dbid", 1501 + i, "name", c.Key, "tenant_dbid", 1, "state", 1)).ToArray();
                case CfgObjectType.CFGSwitch:
                    // The DNs' SIP switch (DBID 601) and its T-Server.
                    return new[] { Item("" + Open + Obj + I(601) + I(1) + S("Switch") + I((int)CfgSwitchType.CFGSIPSwitch) + I(SwitchServer()) + I(1) + Section + Close, "dbid", 601, "name", "Switch", "tenant_dbid", 1) };
                case CfgObjectType.CFGHost:
                    // The servers' host (DBID 5): 127.0.0.1.
                    return new[] { Item("" + Open + Obj + I(5) + S("127.0.0.1") + S("127.0.0.1") + I(1) + Section + Close, "dbid", 5, "name", "127.0.0.1") };
                case CfgObjectType.CFGTenant:
                    // The persons' tenant: DBID 1, with an empty interaction-workspace section.
                    return new[] { Item("" + Open + Obj + I(1) + S("Resources") + Open + Close + I(1) + Section + Close, "dbid", 1, "name", "Resources") };
                case CfgObjectType.CFGAgentGroup:
                    // The agent groups (CfgAgentGroups, DBID 1101 on): its group info (DBID, tenant, name, its managers'
                    // DBIDs, no route DNs, enabled, an empty section) and its agents' DBIDs, persons by user name.
                    var dbids = persons.Select((p, i) => new { p, i }).ToDictionary(p => p.p[0], p => 101 + p.i);
                    return Data("CfgAgentGroups").Select((g, i) => Item("" + Open + Obj + Open + Obj + I(1101 + i) + I(1) + S(g.Key)
                        + Open + List + string.Concat(g.Value.Where(m => m[0] == "manager").Select(m => I(dbids[m[1]]))) + Close + Open + List + Close + I(1) + Section + Close
                        + Open + List + string.Concat(g.Value.Where(m => m[0] == "agent").Select(m => I(dbids[m[1]]))) + Close + Close,
                        "dbid", 1101 + i, "name", g.Key, "tenant_dbid", 1, "state", 1)).ToArray();
                case CfgObjectType.CFGEnumerator:
                case CfgObjectType.CFGEnumeratorValue:
                    return Enumerators(type == CfgObjectType.CFGEnumeratorValue);
                case CfgObjectType.CFGScript:
                    // The interaction server's queues (Queues: interaction queues) and workbins (Workbins), DBID 1001 on: DBID,
                    // tenant, name, type, enabled, an empty section.
                    return Data("Queues").Select(q => new { q.Key, Type = CfgScriptType.CFGInteractionQueue }).Concat(Data("Workbins").Select(w => new { w.Key, Type = CfgScriptType.CFGNoScriptType }))
                        .Select((q, i) => Item("" + Open + Obj + I(1001 + i) + I(1) + S(q.Key) + I((int)q.Type) + I(1) + Section + Close, "dbid", 1001 + i, "name", q.Key, "tenant_dbid", 1, "script_type", (int)q.Type, "state", 1)).ToArray();
            }
            return new CfgItem[0];
        }

        /// <summary>
        /// The calling lists' formats (CfgCallingLists: list:format=format name) and the formats' fields (CfgFormats:
        /// format:field=data type/field type/send attribute/display name,...): a CfgCallingList (DBID 1101 on): DBID, tenant,
        /// name, no description, its table access, enabled, an empty section; its CfgTableAccess (DBID 1201 on, the list's
        /// index): DBID, tenant, name, no description, its format, no database access, enabled, an empty section; a CfgFormat
        /// (DBID 1301 on): DBID, tenant, name, no description, its fields' DBIDs, enabled, an empty section; a CfgField (DBID
        /// 1401 on, in order): DBID, tenant, name, data type, no length, field type, nullable unless a record id, no
        /// description, enabled, and the send attribute (default section) and display name (interaction-workspace) it names.
        /// </summary>
        private static IEnumerable<CfgItem> CallingLists(CfgObjectType type)
        {
            var formats = Data("CfgFormats").ToArray();
            var lists = Data("CfgCallingLists").ToArray();
            int field = 1401;
            var fields = formats.SelectMany((f, i) => f.Value.Select(d => new { Dbid = field++, Format = 1301 + i, Name = d[0], Info = d[1].Split('/') })).ToArray();
            switch (type)
            {
                case CfgObjectType.CFGCallingList:
                case CfgObjectType.CFGTableAccess:
                    return lists.Select((l, i) => type == CfgObjectType.CFGCallingList
                        ? Item("" + Open + Obj + I(1101 + i) + I(1) + S(l.Key) + S("") + I(1201 + i) + I(1) + Section + Close, "dbid", 1101 + i, "name", l.Key, "tenant_dbid", 1, "state", 1)
                        : Item("" + Open + Obj + I(1201 + i) + I(1) + S(l.Key) + S("") + I(1301 + System.Array.FindIndex(formats, f => f.Key == l.Value[0][1])) + I(0) + I(1) + Section + Close,
                            "dbid", 1201 + i, "name", l.Key, "tenant_dbid", 1, "state", 1));
                case CfgObjectType.CFGFormat:
                    return formats.Select((f, i) => Item("" + Open + Obj + I(1301 + i) + I(1) + S(f.Key) + S("") + Open + List + string.Concat(fields.Where(d => d.Format == 1301 + i).Select(d => I(d.Dbid))) + Close
                        + I(1) + Section + Close, "dbid", 1301 + i, "name", f.Key, "tenant_dbid", 1, "state", 1));
                default:
                    return fields.Select(d =>
                    {
                        var fieldType = (CfgFieldType)System.Enum.Parse(typeof(CfgFieldType), "CFGFT" + d.Info[1]);
                        return Item("" + Open + Obj + I(d.Dbid) + I(1) + S(d.Name) + I((int)System.Enum.Parse(typeof(CfgDataType), "CFGDT" + d.Info[0])) + I(0) + I((int)fieldType)
                            + I((int)(fieldType == CfgFieldType.CFGFTRecordID ? CfgFlag.CFGFalse : CfgFlag.CFGTrue)) + S("") + I(1)
                            + Open + Kv + (d.Info.Length > 2 ? "" + Open + "default" + Kv + Open + "send_attribute" + Str + d.Info[2] + Close + Close : "")
                            + Open + "interaction-workspace" + Kv + (d.Info.Length > 3 ? "" + Open + "display-name" + Str + d.Info[3] + Close : "") + Close + Close + Close,
                            "dbid", d.Dbid, "name", d.Name, "format_dbid", d.Format, "tenant_dbid", 1, "state", 1);
                    });
            }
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
                case 3: // RequestRegisterClient: an application named that its data lacks is refused (EventError with the
                        // code of an application error on a CfgApplication, as the login tells "Application not found" by)
                    string application = (string)request["ClientName"];
                    if (!string.IsNullOrEmpty(application) && !Applications().Any(a => (string)a.Fields["name"] == application))
                    {
                        yield return Event(2, "ErrorCode", 0x220907, "Description", "Application not found");
                        break;
                    }
                    // A user name that CfgPersons lacks, an empty one included, is refused (the code of an incorrect login
                    // on a CfgPerson, as the login tells an incorrect user by); each client registered gets a session of its own.
                    string user = (string)request["UserName"];
                    if (string.IsNullOrEmpty(user) || !ConfigurationManager.AppSettings["CfgPersons"].Split(';').Any(p => p.Split(',')[0] == user))
                    {
                        yield return Event(2, "ErrorCode", 0x590304, "Description", "Login incorrect: no person " + user);
                        break;
                    }
                    if (!Matches(request))
                    {
                        yield return WrongPassword();
                        break;
                    }
                    lock (passwords) if (!passwords.ContainsKey(user)) passwords[user] = (string)request["UserPassword"];
                    lock (users) users[client] = user;
                    yield return Event(19, "SessionId", System.Threading.Interlocked.Increment(ref sessions), "ProtocolVersion", "CfgProtocol 5.1.3.80", "ServerDbid", 99);
                    break;
                case 69: // RequestAuthenticate: EventAuthenticated for the person's password
                    yield return Matches(request) ? Event(70) : WrongPassword();
                    break;
                case 81: // RequestChangePassword: the old password the person's, the new one is kept (EventPasswordChanged)
                    bool changed = Matches(request);
                    if (changed)
                        lock (passwords) passwords[(string)request["UserName"]] = (string)request["NewUserPassword"];
                    yield return changed ? Event(82) : WrongPassword();
                    break;
                case 43: // RequestReadSchemaInfo
                    yield return Event(44, "SchemaInfo", SchemaInfo());
                    break;
                case 78: // RequestRegisterNotification: registered (the stand-in sends no changes)
                    yield return Event(13);
                    break;
                case 77: // RequestUnregisterNotification
                    yield return Event(12);
                    break;
                case 10: // RequestReadObjects: the objects of the type that the filter picks
                    var filter = (KeyValueCollection)request["Filter"];
                    var found = Objects((CfgObjectType)(int)request["ObjectType"], client, filter).Where(o => Picks(filter, o)).Select(o => o.Text).ToArray();
                    yield return Event(73, "ObjectType", request["ObjectType"], "ObjectCount", found.Length, "ConfObject", string.Concat(found));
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
