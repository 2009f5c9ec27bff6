/*
 * Answers configuration queries for enumerators and enumerator values from objects already held in
 * the cache storage, by matching each cached object against the query's filters. Each engine first
 * accepts or rejects a query in CanExecute and then serves it from storage.Retrieve. The
 * enumerator engine returns the first enumerator that matches every supplied filter. The value
 * engine records each new filter set in the shared loadedFilter list under a lock. It returns
 * nothing the first time a set is seen, and scans the cache only for sets it has recorded before.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Cache;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.QueryEngine
{
	internal class EnumeratorQueryEngine : ConfQueryEngineBase
	{
		/// <summary>
		/// Only tenant DBID and name are matched; every other filter on an enumerator query is
		/// ignored.
		/// </summary>
		private readonly IList<string> UsedFilters = new List<string>()
					{
						FilterTenantDbid,
						FilterName
					};

		#region Constructor and Destorctor

		public EnumeratorQueryEngine(IConfCacheStorage storage, bool isEnableFilerQuery)
			: base(storage, isEnableFilerQuery)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Accepts an enumerator query that has no DBID filter and at least one of the tenant or
		/// name filters.
		/// </summary>
		public override bool CanExecute(ICfgQuery query)
		{
			if (query is CfgEnumeratorQuery)
			{
				ICfgFilterBasedQuery fbQuery = query as ICfgFilterBasedQuery;
				if (fbQuery != null)
				{
					if (fbQuery[FilterDbid] != null)
					{
						return false;
					} 

					return QueryEngineLibrary.ContainsAtLeastOneFilter(fbQuery, UsedFilters);
				}
			}

			return false;
		}

		/// <summary>
		/// Always returns an empty collection, so multi-object enumerator queries get no cached
		/// results here.
		/// </summary>
		public override ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query)
		{
			return new Collection<T>();
		}

		public override T RetrieveObject<T>(CfgObjectType type, int dbid)
		{
			return default(T);
		}

		public override T RetrieveObject<T>(ICfgQuery query)
		{
			ICfgFilterBasedQuery fbQuery = query as ICfgFilterBasedQuery;
			if (fbQuery == null)
			{
				return default(T);
			}

			// Holds the names of the supplied filters this engine understands; with none, no
			// object could be chosen.
			IList<string> filters = QueryEngineLibrary.GetFilter(fbQuery, UsedFilters);
			if (filters.Count == 0)
			{
				return default(T);
			}

			var objects = storage.Retrieve<CfgEnumerator>();
			IList<string> checkList;
			foreach (CfgEnumerator cfgObject in objects)
			{
				// Each object starts from a fresh copy of the filter names, and a name is removed
				// once that filter matches.
				checkList = filters.ToList();
				foreach (string filter in filters)
				{
					switch (filter)
					{
						case FilterTenantDbid:
							// An enumerator without a tenant never satisfies a tenant filter.
							if (cfgObject.GetTenantDBID() == null)
							{
								break;
							}
							if (cfgObject.GetTenantDBID() != (int)fbQuery[FilterTenantDbid])
							{
								break;
							}
							checkList.Remove(filter);
							break;
						case FilterName:
							if (cfgObject.Name == fbQuery[FilterName] as string)
							{
								checkList.Remove(filter);
							}
							break;
						default:
							break;
					}

					// The check runs after each filter, so the object is returned as soon as its
					// last filter matches. For example, with tenant 101 and name "A", an object
					// with both values drops to zero after the name step.
					if (checkList.Count == 0)
					{
						var col = new ArrayList();
						col.Add(cfgObject);
						// Copies the object into a T[] so it is returned as T through the array's
						// element type.
						var clon = col.ToArray(typeof(T)) as ICollection<T>;
						return clon.FirstOrDefault();
					}
				}
			}

			return default(T);
		}
		#endregion
	}

	/// <summary>
	/// Serves multi-object enumerator value queries from cache; its single-object lookups always
	/// return default.
	/// </summary>
	internal class EnumeratorValueQueryEngine : ConfQueryEngineBase
	{
		internal const string FilterEnumeratorDbid = "enumerator_dbid";

		internal const string FilterDisplayName = "display_name";

		internal const string FilterDefaultValue = "default_value";

		private readonly IList<string> UsedFilters = new List<string>()
					{
						FilterDbid,
						FilterTenantDbid, 
						FilterEnumeratorDbid,
						FilterState,
						FilterName, 
						FilterDisplayName,
						FilterDefaultValue,
						FilterReadFolder,
						FilterObjectPath
					};

		#region Constructor and Destorctor

		public EnumeratorValueQueryEngine(IConfCacheStorage storage, bool isEnableFilerQuery)
			: base(storage, isEnableFilerQuery)
		{
			// Shared list of filter sets seen so far; its SyncRoot guards every read and write.
			this.loadedFilter = new ArrayList();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Rejects value queries filtered by DBID and otherwise needs only known filter names.
		/// </summary>
		public override bool CanExecute(ICfgQuery query)
		{
			if (query is CfgEnumeratorValueQuery)
			{
				ICfgFilterBasedQuery fbQuery = query as ICfgFilterBasedQuery;
				if (fbQuery != null)
				{
					if (fbQuery[FilterDbid] != null)
					{
						return false;
					}

					if (fbQuery != null)
					{
						if (fbQuery[FilterDbid] != null)
						{
							return false;
						}
					}

					return QueryEngineLibrary.ContainsKnownFilters(fbQuery, UsedFilters);
				}
			}

			return false;
		}

		public override ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query)
		{
			var fbQuery = query as ICfgFilterBasedQuery;
			if (fbQuery == null)
			{
				return new Collection<T>();
			}

			bool isTryQueryCached = false;

			lock (loadedFilter.SyncRoot)
			{
				if (QueryEngineLibrary.ContainsKnownFilters(fbQuery, UsedFilters))
				{
					if (this.IsEnableFilerQuery)
					{
						QueryHashtable hashtable = QueryEngineLibrary.GetFilterHastable(fbQuery);
						if (hashtable != null)
						{
							// The first sighting of a filter set is recorded and answered with an
							// empty collection. Only a repeat of the same set reaches the cache
							// search.
							if (!loadedFilter.Contains(hashtable))
							{
								this.AddQueryFilter(hashtable);
								return new Collection<T>();
							}
							else
							{
								// query is cached already, try to search cached object below.
								isTryQueryCached = true;
							}
						}
					}
					else
					{
						// With filter queries disabled, every query carrying known filters goes
						// straight to the cache.
						isTryQueryCached = true;
					}
				}
			}

			// Also reached when the query has no known filters or yields no filter hashtable.
			if (isTryQueryCached == false)
			{
				return new Collection<T>();
			}

			this.TraceUseCacheRetrieveMultipleObjects(fbQuery);

			var retObjs = new ArrayList();
			var filters = QueryEngineLibrary.GetFilter(fbQuery, UsedFilters);
			var objects = storage.Retrieve<CfgEnumeratorValue>();
			 
			foreach (CfgEnumeratorValue cfgObject in objects)
			{
				if (IsMatched(cfgObject, filters, fbQuery))
				{
					retObjs.Add(cfgObject);
				}
			}

			return retObjs.ToArray(typeof(T)) as ICollection<T>;
		}

		public override T RetrieveObject<T>(CfgObjectType type, int dbid)
		{
			return default(T);
		}

		public override T RetrieveObject<T>(ICfgQuery query)
		{
			return default(T);
		}

		/// <summary>
		/// Returns true only when every filter name is removed from checkList; an empty filter list
		/// matches every object.
		/// </summary>
		private bool IsMatched(CfgEnumeratorValue cfgObject, IList<string> filters, ICfgFilterBasedQuery fbQuery)
		{
			var checkList = filters.ToList();
			foreach (string filter in filters)
			{
				switch (filter)
				{
					case FilterTenantDbid:
						if (cfgObject.GetTenantDBID() == null)
						{
							break;
						}
						if (cfgObject.GetTenantDBID() != (int)fbQuery[FilterTenantDbid])
						{
							break;
						}
						checkList.Remove(filter);
						break;
					case FilterName:
						if (cfgObject.Name != fbQuery[FilterName] as string)
						{
							break;
						}
						checkList.Remove(filter);
						break;
					case FilterDisplayName:
						if (cfgObject.DisplayName != fbQuery[FilterDisplayName] as string)
						{
							break;
						}
						checkList.Remove(filter);
						break;
					case FilterDefaultValue:
						// A default-value filter that cannot be converted to a flag never matches.
						CfgFlag? defaultFlag = QueryEngineLibrary.ConvertToCfgFlag(fbQuery[FilterDefaultValue]);
						if (!defaultFlag.HasValue)
						{
							break;
						}
						if (cfgObject.IsDefault != defaultFlag)
						{
							break;
						}
						checkList.Remove(filter);
						break;
					case FilterEnumeratorDbid:
						if (cfgObject.GetEnumeratorDBID() == null)
						{
							break;
						}
						if (cfgObject.GetEnumeratorDBID() != (int)fbQuery[FilterEnumeratorDbid])
						{
							break;
						}
						checkList.Remove(filter);
						break;
					case FilterState:
						CfgObjectState? cfgObjectState = QueryEngineLibrary.ConvertToCfgObjectState(fbQuery[FilterState]);
						if (!cfgObjectState.HasValue)
						{
							break;
						}

						if (cfgObject.State != cfgObjectState)
						{
							break;
						}

						checkList.Remove(filter);
						break;
					// Object path and read folder are counted as matched without comparing the
					// object.
					case FilterObjectPath:
						checkList.Remove(filter);
						break;
					case FilterReadFolder:
						checkList.Remove(filter);
						break;
					// A filter name without a case stays in checkList, so the object is rejected.
					default:
						break;
				}
			}

			if (checkList.Count == 0)
			{
				return true;
			}

			return false;
		}
		#endregion
	}
}
