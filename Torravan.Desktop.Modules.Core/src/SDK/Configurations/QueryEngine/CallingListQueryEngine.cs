/*
 * Lists the calling lists of one tenant from the configuration cache. CanExecute takes
 * CfgCallingListQuery instances without a dbid filter that contain tenant_dbid, provided
 * ContainsAtLeastOneFilter over AllFilters, with RetrieveMultipleFilter1 as its third argument,
 * reports false. RetrieveMultipleObjects gates on the same loadedFilter bookkeeping as the other
 * engines, keyed only by tenant_dbid. It then keeps each cached list whose tenant matches. Both
 * RetrieveObject overloads return default(T).
 */
using System;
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
    internal class CallingListQueryEngine : ConfQueryEngineBase
    {
        internal const string FilterFilterDbid = "filter_dbid";
        internal const string FilterLogTableAccessDbid = "log_table_access_dbid";
        internal const string FilterTableAccessDbid = "table_access_dbid";
        internal const string FilterScriptDbid = "script_dbid";
        internal const string FilterTreatmentDbid = "treatment_dbid";
        internal const string FilterState = "state";


        /// <summary>
        /// The one required key: CanExecute demands it, and it alone goes into the filter
        /// hashtable.
        /// </summary>
        private readonly IList<string> RetrieveMultipleFilter1 = new List<string> { FilterTenantDbid };

        /// <summary>
        /// Consulted by CanExecute, together with RetrieveMultipleFilter1, to decide whether other
        /// keys rule the query out.
        /// </summary>
        private readonly IList<string> AllFilters
            = new List<string>
            {
                FilterDbid,
                FilterTenantDbid, FilterFilterDbid, FilterLogTableAccessDbid, FilterTableAccessDbid, 
                FilterScriptDbid, FilterTreatmentDbid, FilterState, FilterName
            };

        public CallingListQueryEngine(IConfCacheStorage storage, bool isEnableFilerQuery)
            : base(storage, isEnableFilerQuery)
        {

        }

        public override bool CanExecute(ICfgQuery query)
        {
            if (query is CfgCallingListQuery)
            {
                var q = query as ICfgFilterBasedQuery;
                if (q!= null)
                {
                    if (q[FilterDbid] != null)
                    {
                        return false;
                    }

                    if (QueryEngineLibrary.ContainsAllFilters(q, RetrieveMultipleFilter1) &&
                        !QueryEngineLibrary.ContainsAtLeastOneFilter(q, AllFilters, RetrieveMultipleFilter1))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query)
        {
            var q = query as ICfgFilterBasedQuery;
            if (q == null)
            {
                return new Collection<T>();
            }

            bool isUseCache = false;
            lock (loadedFilter.SyncRoot)
            {
                if (QueryEngineLibrary.ContainsAllFilters(q, RetrieveMultipleFilter1))
                {
                    if (IsEnableFilerQuery)
                    {
                        // The hashtable is built from RetrieveMultipleFilter1 only, so it carries
                        // just tenant_dbid whatever else the query holds.
                        QueryHashtable filters = QueryEngineLibrary.GetFilterHastable(q, RetrieveMultipleFilter1);
                        if (filters != null)
                        {
                            // A set not yet in loadedFilter is passed to AddQueryFilter and
                            // answered empty; only one already present reaches storage. A null
                            // hashtable also ends in an empty result.
                            if (!loadedFilter.Contains(filters))
                            {
                                AddQueryFilter(filters);
                                return new Collection<T>();
                            }

                            isUseCache = true;
                        }
                    }
                    else
                    {
                        isUseCache = true;
                    }
                }
            }

            if (!isUseCache)
            {
                return new Collection<T>();
            }

            TraceUseCacheRetrieveMultipleObjects(q);

            ArrayList aryList = new ArrayList();

            IEnumerable<CfgCallingList> callingLists = storage.Retrieve<CfgCallingList>();

            foreach (CfgCallingList cfgObj in callingLists)
            {
                // Lists without a tenant dbid are skipped. For tenant_dbid 101, lists of tenant
                // 101 are kept and those of tenant 102 dropped.
                if (q[FilterTenantDbid] != null)
                {
                    int? tPersonTenantDbid = cfgObj.GetTenantDBID();
                    if (tPersonTenantDbid.HasValue)
                    {
                        int tDbid = (int)cfgObj.GetTenantDBID();
                        // Unboxes the query value, which must be a boxed int.
                        if ((int)q[FilterTenantDbid] == tDbid)
                        {
                            aryList.Add(cfgObj);
                        }
                    }
                }
            }

            // T must be assignable from CfgCallingList for ToArray to succeed; with no matches an
            // empty array is returned.
            return aryList.ToArray(typeof(T)) as ICollection<T>;
        }


        public override T RetrieveObject<T>(CfgObjectType type, int dbid)
        {
            return default(T);
        }

        /// <summary>
        /// Single-object queries are not served by this engine.
        /// </summary>
        public override T RetrieveObject<T>(ICfgQuery query)
        {
            return default(T);
        }
    }
}
