/*
 * Answers place queries from the local configuration cache, but only for single-object lookups.
 * CanExecute accepts a place query that has no dbid filter and has at least one of the tenant,
 * name or DN filters set. RetrieveObject scans the cached CfgPlace objects and returns the first
 * one that satisfies every filter it was given. RetrieveMultipleObjects never answers from the
 * cache.
 */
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
	internal class PlaceQueryEngine : ConfQueryEngineBase
	{
		internal const string FilterDnDbid = "dn_dbid";

		private readonly IList<string> UsedFilters = new List<string>
		{
			"tenant_dbid",
			"name",
            "dn_dbid",
        };

        public PlaceQueryEngine(IConfCacheStorage storage, bool isEnableFilerQuery)
			: base(storage, isEnableFilerQuery)
		{

		}

		public override bool CanExecute(ICfgQuery query)
		{
			if (query is CfgPlaceQuery)
			{
				var filterBasedQuery = query as ICfgFilterBasedQuery;
				if (filterBasedQuery != null)
				{
                    if (filterBasedQuery[FilterDbid] != null)
                    {
                        return false;
                    }

                    // Unlike the other engines, only one listed key needs a value. Keys outside
                    // UsedFilters do not cause a refusal, and they are ignored when matching.
                    return QueryEngineLibrary.ContainsAtLeastOneFilter(filterBasedQuery, UsedFilters);
				}
			}

			return false;
		}

		/// <summary>
		/// Always empty. Multi-object place queries get no result from this engine.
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
            var filterBasedQuery = query as ICfgFilterBasedQuery;
            if (filterBasedQuery == null)
            {
                return default(T);
            }

            // Only non-null values among tenant_dbid, name and dn_dbid are used. With none of them
            // set, there is nothing to match and default is returned.
            var filter = QueryEngineLibrary.GetFilter(filterBasedQuery, UsedFilters);
            if (filter.Count == 0)
            {
                return default(T);
            }

            List<string> foundFilter;
            var cfgObjs = storage.Retrieve<CfgPlace>();
            foreach (var cfgObj in cfgObjs)
            {
                // The set of filters still to satisfy is reset for each object. Every filter must
                // be removed for the object to match.
                foundFilter = filter.ToList<string>();
                foreach (var f in filter)
                {
                    switch (f)
                    {
                        case FilterTenantDbid:
                        // A missing tenant dbid on the place leaves the filter in foundFilter, so
                        // that place cannot match a tenant query.
                        if(cfgObj.GetTenantDBID().HasValue)//Sometimes the dbid returned by the protocol message is not valid.
                        {
                            if (cfgObj.GetTenantDBID().Value == (int)filterBasedQuery[FilterTenantDbid])
                            {
                                foundFilter.Remove(f);
                            }
                        }
                        break;

                        case FilterName:
                        // This is a string equality test. A non-string query value becomes null
                        // through as, and then only a place with a null Name matches.
                        if (cfgObj.Name == (filterBasedQuery[FilterName] as string))
                        {
                            foundFilter.Remove(f);
                        }
                        break;

                        case FilterDnDbid:
                        var dbIds = cfgObj.GetDNDBIDs();
                        if (dbIds != null)
                        {
                            foreach (var dbId in dbIds)
                            {
                                // The query value must be a boxed int. One equal entry in the
                                // place's DN list is enough, for example DNs [3, 7] with dn_dbid
                                // 7.
                                if (dbId == (int)filterBasedQuery[FilterDnDbid])
                                {
                                    foundFilter.Remove(f);
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }

                if (foundFilter.Count == 0)
                {
                    ArrayList arrayObjects = new ArrayList();
                    arrayObjects.Add(cfgObj);
                    // The match is returned as T through a one-element T[], so T must accept a
                    // CfgPlace.
                    return (arrayObjects.ToArray(typeof(T)) as ICollection<T>).FirstOrDefault();
                }
            }

            return default(T);
        }
	}
}
