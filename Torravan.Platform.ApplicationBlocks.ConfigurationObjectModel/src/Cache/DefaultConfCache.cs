/*
 * Caches configuration objects by type and DBID and answers reads from them. A storage keeps the
 * objects, and query engines report which queries they can answer. A composite engine hands each
 * query to the first registered engine able to run it, and the default engine covers lookups by
 * DBID alone. DefaultConfCache ties these together: reads reach an engine only after CanExecute
 * and may return copies, while the server's create, update and delete notices change the storage
 * as far as the policy allows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Cache
{
  /// <summary>
  /// How the cache follows the server's change notices and whether it hands out copies.
  /// </summary>
  public interface IConfCachePolicy
  {
    /// <summary>
    /// Read for every object returned. When true, callers get objects rebuilt from a copy of the
    /// cached XML.
    /// </summary>
    bool ReturnCopies { get; }

    bool RemoveOnDelete(ICfgObject obj);

    bool CacheOnCreate(ICfgObject obj);

    bool TrackUpdates(ICfgObject obj);
  }

  /// <summary>
  /// Where cached objects are kept.
  /// </summary>
  public interface IConfCacheStorage
  {
    IEnumerable<T> Retrieve<T>() where T : ICfgObject;

    /// <summary>
    /// The default storage returns null when nothing is stored under that type and DBID.
    /// </summary>
    ICfgObject Retrieve(CfgObjectType type, int dbid);

    void Add(ICfgObject obj);

    void Remove(ICfgObject obj);

    void Clear();
  }

  /// <summary>
  /// Answers the queries it can from the cached objects.
  /// </summary>
  public interface IConfCacheQueryEngine
  {
    bool CanExecute(ICfgQuery query);

    ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query) where T : ICfgObject;

    T RetrieveObject<T>(CfgObjectType type, int dbid) where T : ICfgObject;

    T RetrieveObject<T>(ICfgQuery query) where T : ICfgObject;
  }

  /// <summary>
  /// Objects by type and DBID.
  /// </summary>
  public class DefaultConfCacheStorage : IConfCacheStorage
  {
    /// <summary>
    /// Two keys match when both type and DBID are equal, so objects of different types may share a
    /// DBID.
    /// </summary>
    private readonly Dictionary<KeyValuePair<CfgObjectType, int>, ICfgObject> objects = new Dictionary<KeyValuePair<CfgObjectType, int>, ICfgObject>();

    private static KeyValuePair<CfgObjectType, int> Key(CfgObjectType type, int dbid)
    {
      return new KeyValuePair<CfgObjectType, int>(type, dbid);
    }

    public IEnumerable<T> Retrieve<T>() where T : ICfgObject
    {
      // OfType filters by runtime type, and ToList copies the result while the lock is held.
      lock (objects) return objects.Values.OfType<T>().ToList();
    }

    public ICfgObject Retrieve(CfgObjectType type, int dbid)
    {
      lock (objects)
      {
        ICfgObject obj;
        return objects.TryGetValue(Key(type, dbid), out obj) ? obj : null;
      }
    }

    public void Add(ICfgObject obj)
    {
      // An object with the same type and DBID replaces the stored one.
      lock (objects) objects[Key(obj.ObjectType, obj.ObjectDbid)] = obj;
    }

    public void Remove(ICfgObject obj)
    {
      // Removes whatever is stored under the object's type and DBID, even if it is a different
      // instance.
      lock (objects) objects.Remove(Key(obj.ObjectType, obj.ObjectDbid));
    }

    public void Clear()
    {
      lock (objects) objects.Clear();
    }
  }

  /// <summary>
  /// Asks its engines in the order they were registered; the first that can run a query answers it.
  /// </summary>
  public class CompositeConfCacheQueryEngine : IConfCacheQueryEngine
  {
    private readonly List<IConfCacheQueryEngine> engines = new List<IConfCacheQueryEngine>();

    public void Register(IConfCacheQueryEngine engine)
    {
      lock (engines) engines.Add(engine);
    }

    private IConfCacheQueryEngine For(ICfgQuery query)
    {
      // Each engine's CanExecute runs while the lock is held. The first engine that answers true
      // wins, even if a later one could also run the query.
      lock (engines) return engines.FirstOrDefault(e => e.CanExecute(query));
    }

    public bool CanExecute(ICfgQuery query)
    {
      return For(query) != null;
    }

    public ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query) where T : ICfgObject
    {
      var engine = For(query);
      // Null when no engine can run the query.
      return engine == null ? null : engine.RetrieveMultipleObjects<T>(query);
    }

    public T RetrieveObject<T>(CfgObjectType type, int dbid) where T : ICfgObject
    {
      // Unlike the query forms, this asks every engine in order without CanExecute and returns the
      // first non-null object. Select is lazy, so engines after that one are not called.
      IConfCacheQueryEngine[] all;
      lock (engines) all = engines.ToArray();
      return all.Select(e => e.RetrieveObject<T>(type, dbid)).FirstOrDefault(o => o != null);
    }

    public T RetrieveObject<T>(ICfgQuery query) where T : ICfgObject
    {
      var engine = For(query);
      return engine == null ? default(T) : engine.RetrieveObject<T>(query);
    }
  }

  /// <summary>
  /// Answers a query by DBID alone, and a lookup by type and DBID.
  /// </summary>
  public class DefaultConfCacheQueryEngine : IConfCacheQueryEngine
  {
    private readonly IConfCacheStorage storage;

    public DefaultConfCacheQueryEngine(IConfCacheStorage storage)
    {
      this.storage = storage;
    }

    public bool CanExecute(ICfgQuery query)
    {
      var filterQuery = query as CfgFilterBasedQuery;
      // Only a filter query whose filter has exactly one entry, and that entry is "dbid",
      // qualifies. For example {dbid: 105} qualifies, but {dbid: 105, name: "x"} does not.
      return filterQuery != null && filterQuery.Filter.Count == 1 && filterQuery["dbid"] != null;
    }

    public ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query) where T : ICfgObject
    {
      var obj = RetrieveObject<T>(query);
      // Gives an empty list when nothing is found, which the caller can tell apart from the null
      // the cache returns when no engine can run the query.
      return obj == null ? new List<T>() : new List<T> { obj };
    }

    public T RetrieveObject<T>(CfgObjectType type, int dbid) where T : ICfgObject
    {
      var obj = storage.Retrieve(type, dbid);
      // An object of another type stored under the same key gives default(T).
      return obj is T ? (T)obj : default(T);
    }

    public T RetrieveObject<T>(ICfgQuery query) where T : ICfgObject
    {
      // Relies on CanExecute having returned true. The cast and the unboxing of "dbid" to int
      // throw InvalidCastException on any other query or value type.
      var filterQuery = (CfgFilterBasedQuery)query;
      return RetrieveObject<T>(filterQuery.QueryType, (int)filterQuery["dbid"]);
    }
  }

  /// <summary>
  /// The service's cache: its storage, the engines that query it, and the policy that says how
  /// change notices and reads change it.
  /// </summary>
  public class DefaultConfCache : IDisposable
  {
    private readonly IConfCachePolicy policy;
    private readonly IConfCacheStorage storage;
    private readonly IConfCacheQueryEngine queryEngine;

    public DefaultConfCache(IConfCachePolicy policy, IConfCacheStorage storage, IConfCacheQueryEngine queryEngine)
    {
      this.policy = policy;
      this.storage = storage;
      this.queryEngine = queryEngine;
    }

    /// <summary>
    /// When ReturnCopies is set and obj is a CfgObject, its XML is deep-copied with new XElement
    /// and made into a new object by the object's service, so changes callers make do not reach the
    /// cache. Other objects, and null, pass through unchanged.
    /// </summary>
    private T Out<T>(T obj)
    {
      var cfgObject = obj as CfgObject;
      return cfgObject != null && policy.ReturnCopies ? (T)(object)cfgObject.Service.Make(new XElement(cfgObject.Xml)) : obj;
    }

    internal T RetrieveObject<T>(ICfgQuery query) where T : ICfgObject
    {
      return queryEngine.CanExecute(query) ? Out(queryEngine.RetrieveObject<T>(query)) : default(T);
    }

    internal ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query) where T : ICfgObject
    {
      // Null means no engine can run the query, which differs from an empty result.
      if (!queryEngine.CanExecute(query)) return null;
      var found = queryEngine.RetrieveMultipleObjects<T>(query);
      return found == null ? null : found.Select(Out).ToList();
    }

    internal ICfgObject Find(CfgObjectType type, int dbid)
    {
      // Goes straight to storage, without the query engines.
      return Out(storage.Retrieve(type, dbid));
    }

    internal void Put(ICfgObject obj)
    {
      // Adds whatever the policy says, unlike Created.
      storage.Add(obj);
    }

    internal void Created(CfgObject obj)
    {
      if (policy.CacheOnCreate(obj)) storage.Add(obj);
    }

    internal void Updated(CfgObjectType type, int dbid, XElement delta)
    {
      var obj = storage.Retrieve(type, dbid) as CfgObject;
      // Only objects already cached are changed, and they are changed in place. Copies handed out
      // earlier by Out keep the old values, while callers holding the cached instance see the
      // change.
      if (obj != null && policy.TrackUpdates(obj)) obj.Apply(delta);
    }

    internal void Deleted(CfgObjectType type, int dbid)
    {
      var obj = storage.Retrieve(type, dbid);
      // An object that is not in the cache is ignored.
      if (obj != null && policy.RemoveOnDelete(obj)) storage.Remove(obj);
    }

    public void Dispose()
    {
      // Only empties the storage.
      storage.Clear();
    }
  }
}
