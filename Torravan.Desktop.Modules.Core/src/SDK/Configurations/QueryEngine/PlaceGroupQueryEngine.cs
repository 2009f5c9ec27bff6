/*
 * Answers place-group queries from the local configuration cache instead of sending them on.
 * CanExecute accepts a place-group query only when it has no dbid filter and every filter key is
 * in UsedFilters. RetrieveMultipleObjects first checks, under the shared loadedFilter lock,
 * whether this exact filter set has been seen before. It then scans the cached CfgPlaceGroup
 * objects through IsMatched. RetrieveObject uses the same IsMatched scan but stops at the first
 * hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Cache;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.QueryEngine
{
	internal class PlaceGroupQueryEngine : ConfQueryEngineBase
	{
		internal const string FilterPlaceDbid = "place_dbid";

		/// <summary>
		/// Filter keys this engine understands. A query carrying any other key is refused by
		/// CanExecute. GetFilter walks this list, so the order of the list sets the order in which
		/// IsMatched checks the filters.
		/// </summary>
		private readonly IList<string> UsedFilters = new List<string>
		{
			"dbid",
			"tenant_dbid",
			"place_dbid",
            "state",
			"name",
			"read_folder_dbid",
            "object_path",
		};

		public PlaceGroupQueryEngine(IConfCacheStorage storage, bool isEnableFilerQuery)
			: base(storage, isEnableFilerQuery)
		{

		}

		public override bool CanExecute(ICfgQuery query)
		{
            if (query is CfgPlaceGroupQuery)
			{
                var filterBasedQuery = query as ICfgFilterBasedQuery;
				if (filterBasedQuery != null)
				{
                    // Lookups by dbid are refused here, so RetrieveObject(type, dbid) below is not
                    // reached through CanExecute for this query type.
                    if (filterBasedQuery[FilterDbid] != null)
                    {
                        return false;
                    }

                    // Every key in the query's Filter must be listed. For example, {tenant_dbid,
                    // name} is accepted, while {tenant_dbid, switch_dbid} is refused.
                    return QueryEngineLibrary.ContainsKnownFilters(filterBasedQuery, UsedFilters);
				}
			}

			return false;
		}

		public override ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query)
		{
			var filterBasedQuery = query as ICfgFilterBasedQuery;
			if (filterBasedQuery == null)
			{
				return new Collection<T>();
			}
           
            var foundInCache = false;
           
            // Holding the lock makes the Contains check and AddQueryFilter one step with respect
            // to other code that locks loadedFilter.SyncRoot.
            lock (loadedFilter.SyncRoot)
            {
                if (QueryEngineLibrary.ContainsKnownFilters(filterBasedQuery, UsedFilters))
                {
                    if (IsEnableFilerQuery)
                    {
                        // Builds the key set from all of the query's Filter keys.
                        // ContainsKnownFilters has already required that Filter is not null.
                        var ht = QueryEngineLibrary.GetFilterHastable(filterBasedQuery);
                        if (ht != null)
                        {
                            if (!loadedFilter.Contains(ht))
                            {
                                // An unseen filter set is recorded and an empty result is
                                // returned, so the cache answers only filter sets already in
                                // loadedFilter.
                                AddQueryFilter(ht);
                                return new Collection<T>();
                            }

                            foundInCache = true;
                        }
                    }
                    else
                    {
                        // With filter queries disabled, every query whose keys are all known is
                        // answered from the cache.
                        foundInCache = true;
                    }
                }
            }

            // Queries with unknown keys also end here with an empty collection.
            if (!foundInCache) return new Collection<T>();

            TraceUseCacheRetrieveMultipleObjects(filterBasedQuery);
            
            var arrayObjects = new ArrayList();
            // Only the keys that have a non-null value take part in matching. With an empty list,
            // IsMatched is true for every object, so all cached place groups are returned.
            var filter = QueryEngineLibrary.GetFilter(filterBasedQuery, UsedFilters);
            var cfgObjs = storage.Retrieve<CfgPlaceGroup>();
            foreach (var item in cfgObjs)
            {
                if (IsMatched(item, filter, filterBasedQuery))
                {
                    arrayObjects.Add(item);
                }
            }

            // ToArray(typeof(T)) builds a T[], which is returned as ICollection<T>. T must be a
            // type the cached CfgPlaceGroup objects can be stored as, or ToArray throws.
            return arrayObjects.ToArray(typeof(T)) as ICollection<T>;
		}

        /// <summary>
        /// Always returns default(T). No cache lookup by dbid is done for place groups.
        /// </summary>
        public override T RetrieveObject<T>(CfgObjectType type, int dbid)
        {
            return default(T);
        }

        public override T RetrieveObject<T>(ICfgQuery query)
		{
            var filterBasedQuery = query as ICfgFilterBasedQuery;
			if (filterBasedQuery == null)
			{
				return default(T);
			}

            var filter = QueryEngineLibrary.GetFilter(filterBasedQuery, UsedFilters);
            // Unlike RetrieveMultipleObjects, a query with no non-null known filter returns
            // default here instead of the first object.
            if (filter.Count == 0)
			{
				return default(T);
			}

            var cfgObjs = storage.Retrieve<CfgPlaceGroup>();
            foreach (var item in cfgObjs)
			{
                if (IsMatched(item, filter, filterBasedQuery))
				{
                    ArrayList arrayObjects = new ArrayList();
                    arrayObjects.Add(item);
                    // Wraps the single match in a T[] so that it is converted to T the same way
                    // RetrieveMultipleObjects does.
                    return (arrayObjects.ToArray(typeof(T)) as ICollection<T>).FirstOrDefault();
				}
			}

            return default(T);
		}

        private bool IsMatched(CfgPlaceGroup cfgObj, IList<string> filters, ICfgFilterBasedQuery fbQuery)
        {
            // Each filter is removed from this copy once the object satisfies it. The object
            // matches only when no filter is left, so all filters must hold at once.
            IList<string> found = filters.ToList<string>();
            foreach (string f in filters)
            {
                switch (f)
                {
                    case FilterTenantDbid:
                    {
                        if (cfgObj.GroupInfo == null) break;
                        if (!cfgObj.GroupInfo.GetTenantDBID().HasValue) break;//Sometimes the dbid returned by the protocol message is not valid.

                        var dbId = cfgObj.GroupInfo.GetTenantDBID();
                        // The query value is unboxed to int, so the tenant filter must hold a
                        // boxed int.
                        if (dbId.Value != (int)fbQuery[FilterTenantDbid]) break;

                        found.Remove(f);
                        break;
                    }
                    case FilterName:
                    {
                        if (cfgObj.GroupInfo == null) break;
                        if (cfgObj.GroupInfo.Name != fbQuery[FilterName] as string) break;

                        found.Remove(f);
                        break;
                    }
                    case FilterState:
                    {
                        if (cfgObj.GroupInfo == null) break;
                        // A state value that cannot be cast to CfgObjectState gives null. The
                        // filter then stays in found and no object matches.
                        var state = QueryEngineLibrary.ConvertToCfgObjectState(fbQuery[FilterState]);
                        if (!state.HasValue) break;
                        if (cfgObj.GroupInfo.State != state) break;

                        found.Remove(f);
                        break;
                    }
                    case FilterPlaceDbid:
                    {
                        // The object matches if any of its place dbids equals the queried one. For
                        // example, places [5, 9] match place_dbid 9.
                        var dbIds = cfgObj.GetPlaceDBIDs();
                        if (dbIds == null) break;
                        
                        foreach(var dbId in dbIds)
                        {
                            if (dbId == (int)fbQuery[FilterPlaceDbid])
                            {
                                found.Remove(f);
                                // This break leaves only the inner foreach. The outer break then
                                // ends the case.
                                break;
                            }
                        }

                        break;
                    }
                    // The object-path and read-folder filters are treated as met by every object.
                    // They narrow nothing in this scan.
                    case FilterObjectPath:
                        found.Remove(f);
                        break;
                    case FilterReadFolder:
                        found.Remove(f);
                        break;
                }
            }

            if(found.Count == 0)
            {
                return true;
            }

            return false;
        }
	}
}
