/*
 * Answers script queries from the local configuration cache. CanExecute accepts a script query
 * only when it has no dbid filter and uses only keys from UsedFilters. RetrieveMultipleObjects
 * checks, under the loadedFilter lock, whether the exact filter set has been seen before answering
 * from the cached CfgScript objects. RetrieveObject returns the first cached script that passes
 * the same IsMatched test.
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
	internal class ScriptQueryEngine : ConfQueryEngineBase
	{
		internal const string FilterScriptType = "script_type";

        /// <summary>
        /// Keys this engine accepts. Any other key makes CanExecute refuse the query, and their
        /// order sets the order in which IsMatched checks filters.
        /// </summary>
        private readonly IList<string> UsedFilters = new List<string>
		{
		    "tenant_dbid",
            "name",
            "script_type",
            "state",
            "read_folder_dbid",
            "object_path",
        };

        public ScriptQueryEngine(IConfCacheStorage storage, bool isEnableFilerQuery)
			: base(storage, isEnableFilerQuery)
		{

		}

		public override bool CanExecute(ICfgQuery query)
		{
			if (query is CfgScriptQuery)
			{
				var filterBasedQuery = query as ICfgFilterBasedQuery;
				if (filterBasedQuery != null)
				{
                    // Dbid lookups are refused. Tenant, name, type and state filters must account
                    // for every key, as ContainsKnownFilters requires.
                    if (filterBasedQuery[FilterDbid] != null)
                    {
                        return false;
                    }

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
            
            // The lookup in loadedFilter and the AddQueryFilter call happen under the same lock,
            // so other code locking SyncRoot cannot act in between.
            lock (loadedFilter.SyncRoot)
            {
                if (QueryEngineLibrary.ContainsKnownFilters(filterBasedQuery, UsedFilters))
                {
                    if (IsEnableFilerQuery)
                    {
                        var ht = QueryEngineLibrary.GetFilterHastable(filterBasedQuery);
                        if (ht != null)
                        {
                            // The first time a filter set is not found in loadedFilter, it is
                            // recorded and an empty collection is returned. Only sets already
                            // recorded are served from the cache.
                            if (!loadedFilter.Contains(ht))
                            {
                                AddQueryFilter(ht);
                                return new Collection<T>(); 
                            }

                            foundInCache = true;
                        }
                    }
                    else
                    {
                        // With filter queries off, any query whose keys are all known goes
                        // straight to the cache.
                        foundInCache = true;
                    }
                }
            }

            // Unknown keys, or a null hashtable, also lead to an empty result.
            if (!foundInCache) return new Collection<T>();

            var arrayObjects = new ArrayList();
			
            TraceUseCacheRetrieveMultipleObjects(filterBasedQuery);

            // With no non-null known filter, the list is empty and every cached script matches.
            var filter = QueryEngineLibrary.GetFilter(filterBasedQuery, UsedFilters);
            var cfgObjs = storage.Retrieve<CfgScript>();
            foreach (var item in cfgObjs)
            {
                if (IsMatched(item, filter, filterBasedQuery))
                {
                    arrayObjects.Add(item);
                }
            }

            // Converts the matches to T[]. T must be a type that can hold CfgScript, or ToArray
            // throws.
            return arrayObjects.ToArray(typeof(T)) as ICollection<T>;
		}

        /// <summary>
        /// Always returns default(T). Scripts are not looked up by dbid here.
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
            // A query with no usable filter value gets default rather than an arbitrary script.
            if (filter.Count == 0)
			{
				return default(T);
			}

            var cfgObjs = storage.Retrieve<CfgScript>();
            foreach (var cfgObj in cfgObjs)
			{
                if (IsMatched(cfgObj, filter, filterBasedQuery))
				{
                    ArrayList arrayObjects = new ArrayList();
                    arrayObjects.Add(cfgObj);
                    return (arrayObjects.ToArray(typeof(T)) as ICollection<T>).FirstOrDefault();
				}
			}

            return default(T);
		}

        private bool IsMatched(CfgScript script, IList<string> filters, ICfgFilterBasedQuery fbQuery)
        {
            // Filters are removed from this copy as the script satisfies them. The script matches
            // only when all have been removed.
            IList<string> found = filters.ToList<string>();
            foreach (string f in filters)
            {
                switch (f)
                {
                    case FilterTenantDbid:
                        // A script without a tenant dbid keeps this filter unmatched. The query
                        // value must be a boxed int for the cast.
                        if (!script.GetTenantDBID().HasValue) break;//Sometimes the dbid returned by the protocol message is not valid.

                        var dbId = script.GetTenantDBID();
                        if (dbId.Value != (int)fbQuery[FilterTenantDbid]) break;

                        found.Remove(f);
                        break;
                    case FilterName:
                        if (script.Name != fbQuery[FilterName] as string) break;

                        found.Remove(f);
                        break;
                    case FilterScriptType:
                        // The script type is converted inline. A value that cannot be unboxed to
                        // CfgScriptType gives null, so the filter stays unmatched.
                        CfgScriptType? e;
                        try
                        {
                            e = (CfgScriptType)(fbQuery[FilterScriptType]);
                        }
                        catch
                        {
                            e = null;
                        }

                        if (!e.HasValue) break;
                        if (script.Type != e.Value) break;
                        found.Remove(f);
                        break;
                     case FilterState:
                        // The same null-on-failure conversion is used for state. For example, a
                        // state filter holding a string never matches any script.
                        var state = QueryEngineLibrary.ConvertToCfgObjectState(fbQuery[FilterState]);
                        if (!state.HasValue) break;
                        if (script.State != state.Value) break;

                        found.Remove(f);
                        break;
                    // Object-path and read-folder filters are removed without checking, so they
                    // never exclude a script.
                    case FilterObjectPath:
                        found.Remove(f);
                        break;
                    case FilterReadFolder:
                        found.Remove(f);
                        break;
                }
            }

            // True only when every filter in the list was satisfied.
            if(found.Count == 0)
            {
                return true;
            }

            return false;
        }
	}
}
