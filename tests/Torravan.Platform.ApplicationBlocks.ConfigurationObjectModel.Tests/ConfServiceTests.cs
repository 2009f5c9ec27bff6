/*
 * Runs a configuration server on a loopback channel and opens a ConfServerProtocol to it in the
 * constructor, so each test starts after the open exchange. The server reads requests as generic
 * messages through PeerFactory. Each request is recorded in requests and answered by Answer, which
 * returns the event or events for its id, each carrying back the request's ReferenceId. Object
 * data is built as CfgLib text by the small helpers from the marker constants. The tests read
 * objects through the configuration service, then check the objects' fields and the filters the
 * server received. They also cover the cache after a change notice, what Save sends, and a refused
 * read.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Threading;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Cache;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Xunit;

namespace Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Tests
{
  /// <summary>
  /// The configuration service over a ConfServerProtocol opened to a server channel on 127.0.0.1.
  /// The peer answers reads by their filter with objects in the CfgLib text form of the schema,
  /// each read as one or more EventObjectsRead followed by EventObjectsSent.
  /// </summary>
  public class ConfServiceTests : IDisposable
  {
    /// <summary>
    /// One wait used for opening, closing and every request taken from requests.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    /// <summary>
    /// Delimiters of the text form. Open and Close bound every element, and the marker that follows
    /// Open (or follows a key, in pairs and sections) says whether the element holds an int,
    /// string, list, key-value list or object.
    /// </summary>
    private const char Open = '\u0017', Close = '\u0018', Int = '\u0019', Str = '\u001B', List = '\u001C', Kv = '\u001D', Obj = '\u001F';
    /// <summary>
    /// An element with no content, used wherever an attribute is left empty.
    /// </summary>
    private static readonly string None = "" + Open + Close;

    /// <summary>
    /// Objects are positional: each one is its attribute values in schema order. Moving or dropping
    /// a value shifts every later field.
    /// </summary>
    private static readonly string Tenant = Object(I(1), S("Resources"), None, I(1), None);
    private static readonly string Host = Object(I(5), S("host-a"), S("127.0.0.1"), I(1), None);
    /// <summary>
    /// The two persons differ in DBID, first name, user name and skill, so tests can tell which one
    /// a filter selected.
    /// </summary>
    private static readonly string John = Person(101, "John", "jdoe", 5);
    private static readonly string Rick = Person(102, "Rick", "rroe", 3);
    /// <summary>
    /// The application links by DBID to the host (5) and to another application (202). Following
    /// ServerInfo.Host or AppServer resolves those links through reads that Answer serves with Host
    /// and Backup.
    /// </summary>
    private static readonly string StatServer = Object(I(201), S("StatServer"), I((int)CfgAppType.CFGStatServer),
      Object(I(5), S("7000"), I(202), I(10), I(3)),
      Items(Object(I(202), S("addp"), I(30), I(60), I(1), S("default"), None)),
      Items(I(1)), I(2), Items(Object(S("default"), S("7000"), S("main"), None)), I(2), I(1),
      KvList(Pair("log-level", 2)), None);
    /// <summary>
    /// CallingList, TableAccess, Format and Field form a chain by DBID (1201, 1301, 1401) that the
    /// calling-list test walks.
    /// </summary>
    private static readonly string CallingList = Object(I(1101), I(1), S("SpringList"), S(""), I(1201), I(1), None);
    private static readonly string TableAccess = Object(I(1201), I(1), S("SpringList"), S(""), I(1301), I(0), I(1), None);
    private static readonly string Format = Object(I(1301), I(1), S("Customer List"), S(""), Items(I(1401)), I(1), None);
    /// <summary>
    /// The field's options hold a default section with a send_attribute string value. It is written
    /// out by hand because Pair only makes int values.
    /// </summary>
    private static readonly string Field = Object(I(1401), I(1), S("first_name"), I((int)CfgDataType.CFGDTVarChar), I(64), I((int)CfgFieldType.CFGFTCustomField),
      I((int)CfgFlag.CFGTrue), S(""), I(1), KvList(Section("default", "" + Open + "send_attribute" + Str + "FirstName" + Close)));
    /// <summary>
    /// Returned for any application read whose name filter is not StatServer. This is how DBID 202
    /// resolves to StatServer_bk.
    /// </summary>
    private static readonly string Backup = Object(I(202), S("StatServer_bk"), I((int)CfgAppType.CFGStatServer),
      None, None, None, I(1), None, None, I(1), None, None);

    private readonly PeerFactory factory = new PeerFactory();
    private readonly ServerChannel server;
    private readonly BlockingCollection<IMessage> requests = new BlockingCollection<IMessage>();
    private readonly ConfServerProtocol protocol;
    /// <summary>
    /// Set on the receive thread by every request. The change-notice test sends its unsolicited
    /// event through it.
    /// </summary>
    private DuplexChannel peer;

    public ConfServiceTests()
    {
      server = new ServerChannel(new Endpoint("127.0.0.1", 0), factory);
      server.Received += (sender, e) =>
      {
        var request = (IMessage)((MessageEventArgs)e).Message;
        peer = (DuplexChannel)sender;
        // Recorded before any reply goes out, so once the client has its answer the request is
        // already in the collection for Served to find.
        requests.Add(request);
        foreach (IMessage reply in Answer(request))
        {
          // Every reply, including each packet of a multi-packet read, carries the request's
          // ReferenceId so the client gathers them under one request.
          reply["ReferenceId"] = request["ReferenceId"];
          peer.Send(reply);
        }
      };
      server.Open();
      // Opening here leaves the open exchange's requests in requests before any test runs. Served
      // drops them by id.
      protocol = new ConfServerProtocol(new Endpoint("desktop", "127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port)) { UserName = "jdoe", UserPassword = "pw" };
      protocol.Open(Wait);
    }

    public void Dispose()
    {
      protocol.Close(Wait);
      server.Close();
      server.Dispose();
    }

    /// <summary>
    /// For example, I(5) is Open, Int, 5, Close.
    /// </summary>
    private static string I(int value) { return "" + Open + Int + value + Close; }

    private static string S(string value) { return "" + Open + Str + value + Close; }

    /// <summary>
    /// Attributes are concatenated as given, so callers must pass them in schema order.
    /// </summary>
    private static string Object(params string[] attributes) { return "" + Open + Obj + string.Concat(attributes) + Close; }

    private static string Items(params string[] items) { return "" + Open + List + string.Concat(items) + Close; }

    private static string KvList(string pairs) { return "" + Open + Kv + pairs + Close; }

    /// <summary>
    /// Unlike I, a pair puts its key before the Int marker. Section nests a key-value list under a
    /// key the same way.
    /// </summary>
    private static string Pair(string key, int value) { return "" + Open + key + Int + value + Close; }

    private static string Section(string key, string pairs) { return "" + Open + key + Kv + pairs + Close; }

    /// <summary>
    /// Persons share tenant, last name and layout. Their options hold an agent section with skill,
    /// which tests read back through UserProperties.
    /// </summary>
    private static string Person(int dbid, string first, string user, int skill)
    {
      return Object(I(dbid), I(1), S("Doe"), S(first), S(user), S("E-" + dbid), None, I(2), I(1), KvList(Section("agent", Pair("skill", skill))));
    }

    private IMessage Event(int id, params object[] attributes)
    {
      IMessage message = factory.CreateMessage(id);
      // Attributes come as name, value pairs: even indexes are names and the following odd index
      // is the value, so the array length must be even.
      for (int i = 0; i < attributes.Length; i += 2) message[(string)attributes[i]] = attributes[i + 1];
      return message;
    }

    private IMessage Objects(int type, string objects)
    {
      // Each object event carries a single object with ObjectCount 1. A read of several objects
      // sends several of these events.
      return Event(73, "ObjectType", type, "ObjectCount", 1, "ConfObject", objects);
    }

    private IMessage[] Answer(IMessage request)
    {
      var filter = request["Filter"] as KeyValueCollection;
      switch (request.Id)
      {
        // Request 49 is answered with a protocol version and request 3 with session data. These
        // two exchanges are what protocol.Open waits on in the constructor.
        case 49: return new[] { Event(50, "OldProtocolVersion", "CfgProtocol 5.1.3.80") };
        case 3: return new[] { Event(19, "SessionId", 7, "ProtocolVersion", "CfgProtocol 5.1.3.80", "ServerDbid", 99) };
        // Reads: the object type picks a fixed object, and for persons and applications the filter
        // also decides.
        case 10:
          int type = (int)request["ObjectType"];
          // Switch reads are always refused with an error event, whatever the filter. The service
          // raises that event as a ProtocolException carrying the Description.
          if (type == (int)CfgObjectType.CFGSwitch) return new[] { Event(2, "ErrorCode", 4, "Description", "No permission") };
          // For persons, a filter with tenant_dbid yields null and so both persons. Otherwise
          // user_name rroe yields Rick and anything else yields John; a read by dbid 101 also gets
          // John.
          string found =
            type == (int)CfgObjectType.CFGTenant ? Tenant :
            type == (int)CfgObjectType.CFGHost ? Host :
            type == (int)CfgObjectType.CFGApplication ? (filter.GetAsString("name") == "StatServer" ? StatServer : Backup) :
            type == (int)CfgObjectType.CFGCallingList ? CallingList :
            type == (int)CfgObjectType.CFGTableAccess ? TableAccess :
            type == (int)CfgObjectType.CFGFormat ? Format :
            type == (int)CfgObjectType.CFGField ? Field :
            filter.ContainsKey("tenant_dbid") ? null : filter.GetAsString("user_name") == "rroe" ? Rick : John;
          // Each read ends with event 20 after its object events. In the null case two object
          // events, John then Rick, come before it.
          return found == null
            ? new[] { Objects(type, John), Objects(type, Rick), Event(20, "ObjectType", type) }
            : new[] { Objects(type, found), Event(20, "ObjectType", type) };
        // Request 8 is echoed back as event 75 with the same object type and object text.
        case 8: return new[] { Event(75, "ObjectType", request["ObjectType"], "ConfObject", request["ConfObject"]) };
        // Request 78 is acknowledged with event 13 and no attributes.
        case 78: return new[] { Event(13) };
      }
      // Any other request is recorded but gets no reply.
      return new IMessage[0];
    }

    /// <summary>
    /// Takes requests in arrival order and drops those with other ids until one with the given id
    /// appears. Each take waits up to 10 s, so it throws only after 10 s pass with no request at
    /// all. Requests it takes are gone, so a later call sees only newer ones.
    /// </summary>
    private IMessage Served(int id)
    {
      IMessage request;
      while (requests.TryTake(out request, Wait))
        if (request.Id == id) return request;
      throw new TimeoutException("request #" + id + " not received");
    }

    /// <summary>
    /// Counts reads still in the collection. Because Served removes what it takes, the count is
    /// only meaningful compared before and after a step.
    /// </summary>
    private int ReadsServed()
    {
      return requests.Count(r => r.Id == 10);
    }

    [Fact]
    public void ReadsPersonAndApplicationWithTheirLinkedObjects()
    {
      IConfService service = ConfServiceFactory.CreateConfService(protocol);

      var person = service.RetrieveObject<CfgPerson>(new CfgPersonQuery { UserName = "jdoe" });
      // Served(10) returns the person read after skipping the requests left from opening.
      Assert.Equal("jdoe", ((KeyValueCollection)Served(10)["Filter"]).GetAsString("user_name"));
      Assert.Equal(101, person.DBID);
      Assert.Equal("John", person.FirstName);
      Assert.Equal("E-101", person.EmployeeID);
      Assert.Null(person.EmailAddress);
      Assert.Equal(CfgFlag.CFGTrue, person.IsAgent);
      Assert.Equal(5, person.UserProperties.GetAsKeyValueCollection("agent").GetAsInt("skill"));
      // The tenant's name comes from a separate read, which Answer serves by type with the Tenant
      // object.
      Assert.Equal("Resources", person.Tenant.Name);

      var application = service.RetrieveObject<CfgApplication>(new CfgApplicationQuery { Name = "StatServer" });
      Assert.Equal(CfgAppType.CFGStatServer, application.Type);
      Assert.Equal(CfgHAType.CFGHTWarmStanby, application.RedundancyType);
      Assert.Equal("7000", application.ServerInfo.Port);
      Assert.Equal(10, application.ServerInfo.Timeout);
      Assert.Equal("host-a", application.ServerInfo.Host.Name);
      Assert.Equal(202, application.ServerInfo.GetBackupServerDBID());
      Assert.Equal("main", application.PortInfos.Single().Description);
      CfgConnInfo connection = application.AppServers.Single();
      Assert.Equal("addp", connection.ConnProtocol);
      Assert.Equal(CfgTraceMode.CFGTMLocal, connection.Mode);
      Assert.Equal("StatServer_bk", connection.AppServer.Name);
      Assert.Equal("Resources", application.Tenants.Single().Name);
      Assert.Equal(2, application.Options.GetAsInt("log-level"));
    }

    [Fact]
    public void ReadsACallingListsFieldsThroughItsTableAccessAndFormat()
    {
      IConfService service = ConfServiceFactory.CreateConfService(protocol);

      // Single() checks that the read returns exactly one list.
      var list = service.RetrieveMultipleObjects<CfgCallingList>(new CfgCallingListQuery { TenantDbid = 1, Name = "SpringList" }).Single();
      Assert.Null(list.TableAccess.DbAccess);
      // The format's DBID comes through the table access link (1201, then 1301) and goes out as
      // format_dbid.
      var field = service.RetrieveMultipleObjects<CfgField>(new CfgFieldQuery { TenantDbid = 1, FormatDbid = list.TableAccess.Format.DBID }).Single();

      // Uses Last instead of Served because the link reads leave several reads in requests, and
      // the field read is the most recent.
      Assert.Equal(1301, ((KeyValueCollection)requests.Last(r => r.Id == 10)["Filter"]).GetAsInt("format_dbid"));
      Assert.Equal("first_name", field.Name);
      Assert.Equal(CfgDataType.CFGDTVarChar, field.Type);
      Assert.Equal(CfgFieldType.CFGFTCustomField, field.FieldType);
      Assert.Equal(64, field.Length);
      Assert.Equal(CfgFlag.CFGTrue, field.IsNullable);
      Assert.Equal("FirstName", field.UserProperties.GetAsKeyValueCollection("default").GetAsString("send_attribute"));
    }

    [Fact]
    public void FilterQueryGathersEveryPacketOfTheRead()
    {
      IConfService service = ConfServiceFactory.CreateConfService(protocol);

      // Answer sends John and Rick as two packets before the end event, and the service must
      // return both.
      var persons = service.RetrieveMultipleObjects<CfgPerson>(new CfgPersonQuery { TenantDbid = 1, State = CfgObjectState.CFGEnabled });

      var filter = (KeyValueCollection)Served(10)["Filter"];
      Assert.Equal(1, filter.GetAsInt("tenant_dbid"));
      Assert.Equal((int)CfgObjectState.CFGEnabled, filter.GetAsInt("state"));
      // The order follows the packets: jdoe first, then rroe.
      Assert.Equal(new[] { "jdoe", "rroe" }, persons.Select(p => p.UserName).ToArray());
    }

    [Fact]
    public void ChangeNoticeUpdatesTheCachedObjectAndReachesHandlers()
    {
      // Storage, query engine and cache are built explicitly so that the cache follows the KeepAll
      // policy.
      var storage = new DefaultConfCacheStorage();
      var engine = new CompositeConfCacheQueryEngine();
      engine.Register(new DefaultConfCacheQueryEngine(storage));
      var policy = new KeepAll();
      IConfService service = ConfServiceFactory.CreateConfService(protocol, policy, new DefaultConfCache(policy, storage, engine));
      var person = service.RetrieveObject<CfgPerson>(new CfgPersonQuery { UserName = "jdoe" });
      // Subscribing sends request 78 with the person's DBID in its Subscription.
      service.Subscribe(person);
      Assert.Equal(101, ((KeyValueCollection)Served(78)["Subscription"]).GetAsInt("object_dbid"));
      ConfEvent notice = null;
      var noticed = new ManualResetEventSlim();
      service.Register(e => { notice = e; noticed.Set(); });

      // A change object: the nested object carries DBID 101 and the new first name with its other
      // attributes empty, and the options list sets skill to 6.
      string change = Object(Object(I(101), None, None, S("Johnny"), None, None, None, None, None, None, None), None, KvList(Section("agent", Pair("skill", 6))));
      // Sent unprompted down the captured peer channel, without a ReferenceId, as a change notice
      // from the server.
      peer.Send(Event(75, "ObjectType", (int)CfgObjectType.CFGPerson, "ConfObject", change, "UnsolisitedEventNumber", 12));

      Assert.True(noticed.Wait(Wait));
      Assert.Equal(ConfEventType.ObjectUpdated, notice.EventType);
      Assert.Equal(101, notice.ObjectId);
      Assert.Equal("Johnny", ((CfgDeltaPerson)notice.Delta).FirstName);
      // Counted before the cached read, so the next assertion shows that read sent nothing to the
      // server.
      int reads = ReadsServed();
      var cached = service.RetrieveObject<CfgPerson>(new CfgPersonQuery { Dbid = 101 });
      // KeepAll returns no copies and never overwrites on retrieve, so the cache hands back the
      // original object, now carrying the change.
      Assert.Same(person, cached);
      Assert.Equal(reads, ReadsServed());
      Assert.Equal("Johnny", cached.FirstName);
      Assert.Equal(6, cached.UserProperties.GetAsKeyValueCollection("agent").GetAsInt("skill"));
    }

    [Fact]
    public void SaveSendsWhatChangedSinceTheRead()
    {
      IConfService service = ConfServiceFactory.CreateConfService(protocol);
      var person = service.RetrieveObject<CfgPerson>(new CfgPersonQuery { UserName = "jdoe" });

      // Changes a single option, so what Save sends can be checked against it.
      person.UserProperties.GetAsKeyValueCollection("agent")["skill"] = 7;
      person.Save();

      IMessage update = Served(8);
      Assert.Equal((int)CfgObjectType.CFGPerson, update["ObjectType"]);
      string sent = (string)update["ConfObject"];
      Assert.Contains(I(101), sent);
      // The new skill pair arrives inside the agent section. The unchanged user name is not in the
      // sent text.
      Assert.Contains("agent" + Kv + Open + "skill" + Int + "7", sent);
      Assert.DoesNotContain("jdoe", sent);
    }

    [Fact]
    public void ReadRefusedByTheServerThrows()
    {
      IConfService service = ConfServiceFactory.CreateConfService(protocol);

      var error = Assert.Throws<ProtocolException>(() => service.RetrieveObject<CfgSwitch>(new CfgSwitchQuery { Name = "sw" }));
      Assert.Contains("No permission", error.Message);
    }

    /// <summary>
    /// Caches everything, tracks updates and returns the cached instances themselves, which the
    /// change-notice test relies on.
    /// </summary>
    private sealed class KeepAll : IConfServicePolicy, IConfCachePolicy
    {
      public bool ReturnCopies { get { return false; } }
      public bool RemoveOnDelete(ICfgObject obj) { return true; }
      public bool CacheOnCreate(ICfgObject obj) { return true; }
      public bool TrackUpdates(ICfgObject obj) { return true; }
      public bool AttemptLinkResolutionThroughCache(CfgObjectType objectType) { return true; }
      public bool CacheOnRetrieve(ICfgObject obj) { return true; }
      public bool CacheOnSave(ICfgObject obj) { return true; }
      public bool OverwriteCachedVersionOnRetrieve(ICfgObject newObj) { return false; }
      public bool QueryCacheOnRetrieve(ICfgQuery query) { return true; }
      public bool QueryCacheOnRetrieveMultiple(ICfgQuery query) { return true; }
    }

    /// <summary>
    /// The peer reads and writes the protocol's messages by their wire ids as generic messages;
    /// object data travels as CfgLib text.
    /// </summary>
    private sealed class PeerFactory : IMessageFactory
    {
      /// <summary>
      /// Maps each attribute name the tests use to its wire name and id. Filter and Subscription
      /// are key-value lists encoded with KeyValueCodec.
      /// </summary>
      private static readonly Hashtable Attributes = new Hashtable
      {
        { "ReferenceId", new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2") },
        { "ErrorCode", new AttributeInfo(typeof(int), "IATRCFG_ERRORCODE", "0") },
        { "OldProtocolVersion", new AttributeInfo(typeof(string), "SATRCFG_PROTOCOL", "1") },
        { "ConfObject", new AttributeInfo(typeof(string), "SATRCFG_OBJECT", "9") },
        { "ObjectType", new AttributeInfo(typeof(int), "IATRCFG_OBJECTTYPE", "10") },
        { "Filter", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "BATRCFG_FILTER", "15", false, false, true, false) },
        { "ObjectCount", new AttributeInfo(typeof(int), "IATRCFG_OBJECTCOUNT", "16") },
        { "UnsolisitedEventNumber", new AttributeInfo(typeof(int), "IATRCFG_UNSOLEVENTNUM", "21") },
        { "SessionId", new AttributeInfo(typeof(int), "IATRCFG_SESSIONNUMBER", "22") },
        { "ServerDbid", new AttributeInfo(typeof(int), "IATRCFG_CFGSERVERDBID", "34") },
        { "ProtocolVersion", new AttributeInfo(typeof(string), "SATRCFG_PROTOCOLEX", "41") },
        { "Subscription", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "BATRCFG_SUBSCRIPTION", "43", false, false, true, false) },
        { "Description", new AttributeInfo(typeof(string), "SATRCFG_DESCRIPTION", "45") }
      };

      public ProtocolDescription ProtocolDescription { get { return ConfServerProtocol.Description; } }

      public object ProtocolData { get; set; }

      public IMessage CreateMessage(int id)
      {
        // Every message gets the same attribute table whatever its id, with ReferenceId named as
        // its reference attribute.
        return ProtocolUnknownMessage.Create(id, Attributes, "ReferenceId", ConfServerProtocol.Description);
      }

      public IMessage CreateMessage(int id, string name)
      {
        // The name is ignored; messages are told apart by id alone.
        return CreateMessage(id);
      }
    }
  }
}
