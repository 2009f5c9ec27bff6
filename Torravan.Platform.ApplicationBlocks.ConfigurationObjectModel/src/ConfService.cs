/*
 * Reads, saves and watches configuration objects over one ConfServerProtocol, with an optional
 * cache and a policy deciding when the cache is consulted or filled. A read registers a
 * PendingRead under a fresh reference before sending, and OnReceived fills it from the receive
 * side until Done is set; the reading thread waits on that and then turns each element into a
 * typed object through Make and Take. Saves go through Ask, which sends a request and waits for
 * its single answer. Change events update the cache first, then queue a notice onto the
 * dispatching task chain, so handlers run one notice at a time and in arrival order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Cache;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.ConfServer.Events;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects;
using Torravan.Platform.Configuration.Protocols.Metadata;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.Utilities;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;

namespace Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel
{
  /// <summary>
  /// The configuration service over one ConfServerProtocol. A read sends RequestReadObjects and
  /// gathers the objects of every EventObjectsRead of that reference until EventObjectsSent
  /// (EventError fails it). Change notices update the cache and go, in their order, to the
  /// registered handlers on a thread of their own, so that a handler may read again.
  /// </summary>
  internal class ConfService : AbstractLogEnabled, IConfService
  {
    private readonly ConfServerProtocol protocol;
    private readonly IConfServicePolicy policy;
    private readonly DefaultConfCache cache;
    /// <summary>
    /// Open reads keyed by request reference; always touched under its own lock, since the receive
    /// side and reading threads both use it.
    /// </summary>
    private readonly Dictionary<int, PendingRead> reads = new Dictionary<int, PendingRead>();
    /// <summary>
    /// Handler paired with an optional filter; a null filter means the handler gets every notice.
    /// </summary>
    private readonly List<KeyValuePair<Action<ConfEvent>, IPredicate<ConfEvent>>> handlers = new List<KeyValuePair<Action<ConfEvent>, IPredicate<ConfEvent>>>();
    /// <summary>
    /// Tail of the notice chain; it starts completed so the first notice runs at once, and each
    /// later one continues the last.
    /// </summary>
    private Task dispatching = Task.FromResult(0);

    /// <summary>
    /// Filled on the receive side and read by the waiting thread only after Done is set, which
    /// orders the two.
    /// </summary>
    private class PendingRead
    {
      public readonly List<XElement> Objects = new List<XElement>();
      /// <summary>
      /// Parallel to Objects by position; a path missing at an index leaves that object without a
      /// path.
      /// </summary>
      public readonly List<string> Paths = new List<string>();
      public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
      public EventError Error;
    }

    public ConfService(ConfServerProtocol protocol, IConfServicePolicy policy, DefaultConfCache cache)
    {
      this.protocol = protocol;
      this.policy = policy;
      this.cache = cache;
      // Every message of the protocol passes through OnReceived from here until Release removes
      // the handler.
      protocol.Received += OnReceived;
    }

    internal void Release()
    {
      protocol.Received -= OnReceived;
    }

    public IProtocol Protocol
    {
      get { return protocol; }
    }

    #region Reading

    public T RetrieveObject<T>(ICfgQuery query) where T : ICfgObject
    {
      // Both the cache and the policy must be present for the cache to be tried at all.
      if (cache != null && policy != null && policy.QueryCacheOnRetrieve(query))
      {
        T cached = cache.RetrieveObject<T>(query);
        if (cached != null) return cached;
      }
      // A null cache hit falls through to the server, and an empty read yields default(T).
      return Read<T>(query).FirstOrDefault();
    }

    public ICfgObject RetrieveObject(ICfgQuery query)
    {
      return RetrieveObject<ICfgObject>(query);
    }

    public ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query) where T : ICfgObject
    {
      if (cache != null && policy != null && policy.QueryCacheOnRetrieveMultiple(query))
      {
        ICollection<T> cached = cache.RetrieveMultipleObjects<T>(query);
        // An empty cached collection counts as a miss, so the server is read instead.
        if (cached != null && cached.Count > 0) return cached;
      }
      return Read<T>(query);
    }

    private List<T> Read<T>(ICfgQuery query) where T : ICfgObject
    {
      // The query must be a CfgFilterBasedQuery, since only its QueryType and Filter are sent; any
      // other query fails this cast.
      var filterQuery = (CfgFilterBasedQuery)query;
      List<string> paths;
      var objects = Read(filterQuery.QueryType, filterQuery.Filter, out paths);
      var result = new List<T>();
      for (int i = 0; i < objects.Count; i++)
      {
        // Paths line up with objects by index; for example, 3 objects with 2 paths give the third
        // a null path.
        var obj = Take(objects[i], i < paths.Count ? paths[i] : null);
        // Elements of a class Make does not know, or of another type than T, are dropped, so the
        // list may be shorter than the read.
        if (obj is T) result.Add((T)(object)obj);
      }
      return result;
    }

    /// <summary>
    /// The object of a link: from the cache when the policy says so, else read by DBID.
    /// </summary>
    internal T Resolve<T>(int dbid) where T : CfgObject
    {
      // The cache and the server are both addressed by object type plus DBID.
      var type = CfgObject.TypeOf(typeof(T));
      if (cache != null && policy != null && policy.AttemptLinkResolutionThroughCache(type))
      {
        var cached = cache.Find(type, dbid) as T;
        if (cached != null) return cached;
      }
      var xml = Read(type, dbid);
      // Null when the server returns no object with that DBID.
      return xml == null ? null : Take(xml, null) as T;
    }

    internal XElement Read(CfgObjectType type, int dbid)
    {
      List<string> paths;
      // A filter of the single "dbid" entry; only the first object returned is kept.
      return Read(type, new KeyValueCollection { { "dbid", dbid } }, out paths).FirstOrDefault();
    }

    /// <summary>
    /// A read object as the cache keeps it: a cached one stays unless the policy has the new
    /// one overwrite it.
    /// </summary>
    private CfgObject Take(XElement xml, string path)
    {
      var obj = Make(xml) as CfgObject;
      if (obj == null) return null;
      obj.Path = path;
      // Path is set before caching so a stored new object keeps it; when the cached object is
      // returned instead, its own path stands.
      if (cache != null && policy != null && policy.CacheOnRetrieve(obj))
      {
        var cached = cache.Find(obj.ObjectType, obj.DBID) as CfgObject;
        // Without permission to overwrite, the object already cached wins and the freshly read one
        // is discarded, so callers share one instance per DBID.
        if (cached != null && !policy.OverwriteCachedVersionOnRetrieve(obj)) return cached;
        cache.Put(obj);
      }
      return obj;
    }

    /// <summary>
    /// The object of the class the element is named after, or null for a class not kept here.
    /// </summary>
    internal CfgBase Make(XElement xml)
    {
      // The class is found by the element's local name under the CfgObjects namespace of this
      // assembly; for example, an element named CfgHost maps to CfgObjects.CfgHost.
      var type = typeof(CfgObject).Assembly.GetType(typeof(CfgObject).Namespace + ".CfgObjects." + xml.Name.LocalName);
      // NonPublic is needed because the (IConfService, XElement) constructors are internal; the
      // service passed is this one.
      return type == null ? null : (CfgBase)Activator.CreateInstance(type, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new object[] { this, xml }, null);
    }

    private List<XElement> Read(CfgObjectType type, KeyValueCollection filter, out List<string> paths)
    {
      var request = RequestReadObjects.Create((int)type, filter);
      // A fresh reference per read lets concurrent reads be told apart when their events come
      // back.
      int reference = protocol.CreateReference();
      request.ReferenceId = reference;
      var read = new PendingRead();
      // Registered before Send so events that arrive before Wait begins are still gathered.
      lock (reads) reads[reference] = read;
      try
      {
        protocol.Send(request);
        // Done is set by EventObjectsSent or by EventError; neither within the protocol timeout
        // throws.
        if (!read.Done.Wait(protocol.Timeout))
          throw new ProtocolTimeoutException("No answer to the read of " + type + " in " + protocol.Timeout);
        if (read.Error != null)
          throw new ProtocolException("Read of " + type + " failed: " + read.Error.ErrorCode + " " + read.Error.Description);
        paths = read.Paths;
        return read.Objects;
      }
      finally
      {
        // Removed even after a timeout or error, so late events for this reference find no entry
        // and are ignored.
        lock (reads) reads.Remove(reference);
      }
    }

    private PendingRead Pending(int reference)
    {
      lock (reads)
      {
        PendingRead read;
        // Null for a reference that is not, or no longer, being read.
        return reads.TryGetValue(reference, out read) ? read : null;
      }
    }

    #endregion

    #region Saving

    private CfgMetadata Metadata
    {
      get { return protocol.Context.CfgMetadata; }
    }

    internal XElement Create(CfgObject obj)
    {
      var description = Metadata.GetClass<CfgDescriptionClass>(obj.Xml.Name.LocalName);
      if (description != null)
      {
        // Class-typed attributes that are not lists are listed under the name of their referenced
        // class rather than their own name, since that is how their elements are named.
        var order = description.Attributes.Select(a => a.IsCfgType(CfgTypeMask.Class) && !a.IsCfgType(CfgTypeMask.List) ? ((CfgDescriptionAttributeReference)a).Class.Name : a.Name).ToList();
        // Children are reordered to the metadata's attribute order, and names not found sort last;
        // OrderBy is stable, so unknown elements keep their relative order.
        obj.Xml.ReplaceNodes(obj.Xml.Elements().OrderBy(e => { int i = order.IndexOf(e.Name.LocalName); return i < 0 ? int.MaxValue : i; }).ToList());
      }
      var created = (EventObjectCreated)Ask(RequestCreateObject.Create((int)obj.ObjectType, Document(obj.Xml)));
      // The server's copy of the new object, the first element inside the answer's root.
      return created.ConfObject.Root.Elements().First();
    }

    internal XElement Update(CfgObject obj, XElement saved)
    {
      // Only the difference between the last saved XML and the current one is sent.
      var delta = new CfgUtilities(Metadata).CreateDelta(saved, obj.Xml);
      Ask(RequestUpdateObject.Create((int)obj.ObjectType, Document(delta)));
      // Always returns null; the answer serves only to surface an error through Ask.
      return null;
    }

    internal void Saved(CfgObject obj)
    {
      if (cache != null && policy != null && policy.CacheOnSave(obj)) cache.Put(obj);
    }

    internal void ApplyDelta(XElement xml, XElement delta)
    {
      new CfgUtilities(Metadata).ApplyDelta(xml, delta);
    }

    private static XDocument Document(XElement xml)
    {
      // Requests carry objects wrapped in a ConfData root element.
      return new XDocument(new XElement("ConfData".GetXName(), xml));
    }

    /// <summary>
    /// The answer to a request; an error event or no answer throws.
    /// </summary>
    private IMessage Ask(IMessage request)
    {
      var answer = protocol.Request(request);
      // A null answer from Request is treated as no answer and throws.
      if (answer == null) throw new ProtocolTimeoutException("No answer to " + request.Name);
      var error = answer as EventError;
      if (error != null) throw new ProtocolException(request.Name + " failed: " + error.ErrorCode + " " + error.Description);
      return answer;
    }

    #endregion

    #region Notifications

    public Subscription Subscribe(ICfgObject cfgObject)
    {
      return Subscribe(new NotificationQuery { ObjectType = cfgObject.ObjectType, ObjectDbid = cfgObject.ObjectDbid });
    }

    public Subscription Subscribe(NotificationQuery query)
    {
      var notification = query.ToSubscription();
      // Registered on the server first; the returned Subscription keeps the same notification,
      // which Unsubscribe sends back.
      Ask(RequestRegisterNotification.Create(notification));
      return new Subscription(notification);
    }

    public void Unsubscribe(Subscription subscription)
    {
      Ask(RequestUnregisterNotification.Create(subscription.Notification));
    }

    public void Register(Action<ConfEvent> handler)
    {
      Register(handler, null);
    }

    public void Register(Action<ConfEvent> handler, IPredicate<ConfEvent> filter)
    {
      // The same handler registered twice is called twice for each notice.
      lock (handlers) handlers.Add(new KeyValuePair<Action<ConfEvent>, IPredicate<ConfEvent>>(handler, filter));
    }

    public void Unregister(Action<ConfEvent> handler)
    {
      // Removes every registration of the handler, whatever its filter.
      lock (handlers) handlers.RemoveAll(h => h.Key == handler);
    }

    private void OnReceived(object sender, EventArgs e)
    {
      var message = ((MessageEventArgs)e).Message;
      if (message == null) return;
      PendingRead read;
      switch (message.Id)
      {
        // Read events for one reference may come several times; each adds its objects, and the
        // read is finished only at EventObjectsSent.
        case EventObjectsRead.MessageId:
          var objects = (EventObjectsRead)message;
          read = Pending(objects.ReferenceId);
          if (read != null && objects.ConfObject != null)
          {
            read.Objects.AddRange(objects.ConfObject.Root.Elements());
            // Each path item goes through "as string", so a non-string becomes null instead of
            // shifting later paths out of line.
            if (objects.ObjectPaths != null) read.Paths.AddRange(objects.ObjectPaths.Cast<object>().Select(p => p as string));
          }
          break;
        case EventObjectsSent.MessageId:
          read = Pending(((EventObjectsSent)message).ReferenceId);
          if (read != null) read.Done.Set();
          break;
        case EventError.MessageId:
          read = Pending(((EventError)message).ReferenceId);
          // Only errors carrying the reference of an open read end it; any others pass by here.
          if (read != null)
          {
            read.Error = (EventError)message;
            read.Done.Set();
          }
          break;
        case EventObjectCreated.MessageId:
        case EventObjectUpdated.MessageId:
        case EventObjectDeleted.MessageId:
          Notify(message);
          break;
      }
    }

    private void Notify(IMessage message)
    {
      ConfEvent notice;
      var created = message as EventObjectCreated;
      var updated = message as EventObjectUpdated;
      var deleted = message as EventObjectDeleted;
      if (created != null)
      {
        // A created object of a class Make does not know is skipped entirely, with no cache change
        // and no notice.
        var obj = Make(created.ConfObject.Root.Elements().First()) as CfgObject;
        if (obj == null) return;
        if (cache != null) cache.Created(obj);
        notice = new ConfEventObjectCreated(obj);
      }
      else if (updated != null)
      {
        var delta = updated.ConfObject.Root.Elements().First();
        var type = (CfgObjectType)updated.ObjectType;
        // The DBID comes from the first DBID element anywhere in the delta, read from its value
        // attribute; with none found it is 0.
        var dbidElement = delta.Descendants("DBID".GetXName()).FirstOrDefault();
        int dbid = dbidElement == null ? 0 : int.Parse(dbidElement.Attribute("value").Value);
        // The cache is updated before dispatch, so a handler that queries the cache already sees
        // the change.
        if (cache != null) cache.Updated(type, dbid, delta);
        // The object carried by the notice is built from the delta alone, and is null when Make
        // does not know the class.
        notice = new ConfEvent(ConfEventType.ObjectUpdated, type, dbid, Make(delta) as ICfgObject);
      }
      else
      {
        if (cache != null) cache.Deleted((CfgObjectType)deleted.ObjectType, deleted.Dbid);
        notice = new ConfEvent(ConfEventType.ObjectDeleted, (CfgObjectType)deleted.ObjectType, deleted.Dbid, null);
      }
      // Chained under the lock so two notices arriving together cannot both continue the same task
      // and lose one of them; the continuation runs whether or not the previous one failed.
      lock (handlers) dispatching = dispatching.ContinueWith(t => Dispatch(notice));
    }

    private void Dispatch(ConfEvent notice)
    {
      KeyValuePair<Action<ConfEvent>, IPredicate<ConfEvent>>[] registered;
      // A snapshot, so a handler may register or unregister during dispatch without changing the
      // list being looped over.
      lock (handlers) registered = handlers.ToArray();
      foreach (var handler in registered)
      {
        try
        {
          if (handler.Value == null || handler.Value.Invoke(notice)) handler.Key(notice);
        }
        catch (Exception ex)
        {
          // A failing handler or filter is logged, and the remaining handlers still get the
          // notice.
          Logger.Error("A change notice handler failed", ex);
        }
      }
    }

    #endregion
  }
}
