/*
 * Answers agent-group queries from the local configuration cache. CanExecute accepts
 * CfgAgentGroupQuery instances that carry no dbid filter and pass ContainsKnownFilters over
 * UsedFilters. RetrieveMultipleObjects uses loadedFilter, under its lock, to decide whether
 * storage may answer, then scans every cached CfgAgentGroup through IsMatched. RetrieveObject runs
 * the same scan but returns the first match in storage order. Both paths share IsMatched, so
 * changing how one filter compares affects both.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Cache;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;

#endregion

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.QueryEngine
{
    internal class AgentGroupQueryEngine : ConfQueryEngineBase
    {
        /// <summary>
        /// Query key for groups containing a given agent; IsMatched tests it against GetAgentDBIDs
        /// rather than a field of GroupInfo.
        /// </summary>
        internal const string FilterPersonDbid = "person_dbid";

        /// <summary>
        /// Keys passed to ContainsKnownFilters and GetFilter. FilterDbid is listed but has no case
        /// in IsMatched, so a query that still carries it matches no group.
        /// </summary>
        private readonly IList<string> UsedFilters
            = new List<string>
                  {
                      FilterDbid,
                      FilterTenantDbid,
                      FilterPersonDbid,
                      FilterState,
                      FilterName,
                      FilterReadFolder,
                      FilterObjectPath
                  };

        public AgentGroupQueryEngine(IConfCacheStorage storage, bool isEnableFilerQuery)
            : base(storage, isEnableFilerQuery)
        {
        }

        public override bool CanExecute(ICfgQuery query)
        {
            if (query is CfgAgentGroupQuery)
            {
                var q = query as ICfgFilterBasedQuery;
                if (q != null)
                {
                    if (q[FilterDbid] != null)
                    {
                        return false;
                    }

                    return QueryEngineLibrary.ContainsKnownFilters(q, UsedFilters);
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
            // Contains and AddQueryFilter run under one lock, so no other caller holding this lock
            // can act between the check and the record.
            lock (loadedFilter.SyncRoot)
            {
                if (QueryEngineLibrary.ContainsKnownFilters(q, UsedFilters))
                {
                    if (IsEnableFilerQuery)
                    {
                        QueryHashtable filters = QueryEngineLibrary.GetFilterHastable(q);
                        if (filters != null)
                        {
                            // A filter set not yet in loadedFilter is handed to AddQueryFilter and
                            // answered with an empty collection; only a set already present
                            // reaches storage. A null hashtable leaves isUseCache false, which
                            // also yields an empty result.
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
                        // With filter queries disabled, any query with known filters goes straight
                        // to storage.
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

            IList<string> filterList = QueryEngineLibrary.GetFilter(q, UsedFilters);

            IEnumerable<CfgAgentGroup> groups = storage.Retrieve<CfgAgentGroup>();
            foreach (CfgAgentGroup cfgObj in groups)
            {
                if (IsMatched(cfgObj, filterList, q))
                {
                    aryList.Add(cfgObj);
                }
            }

            // ToArray(typeof(T)) builds a T[] that the as-cast exposes as ICollection<T>. T must
            // be assignable from CfgAgentGroup or ToArray throws InvalidCastException. No match
            // gives an empty array.
            return aryList.ToArray(typeof(T)) as ICollection<T>;
        }


        public override T RetrieveObject<T>(CfgObjectType type, int dbid)
        {
            // Dbid lookups are not served by this engine; default(T) is always returned.
            return default(T);
        }

        public override T RetrieveObject<T>(ICfgQuery query)
        {
            var q = query as ICfgFilterBasedQuery;

            if (q == null)
            {
                return default(T);
            }

            IList<string> filters = QueryEngineLibrary.GetFilter(q, UsedFilters);

            // there is no matched filter.
            if (filters.Count == 0)
            {
                return default(T);
            }

            IEnumerable<CfgAgentGroup> sourceAgentsGroup = storage.Retrieve<CfgAgentGroup>();
            foreach (CfgAgentGroup conObj in sourceAgentsGroup)
            {
                if (IsMatched(conObj, filters, q))
                {
                    ArrayList aryList = new ArrayList();
                    aryList.Add(conObj);
                    ICollection<T> groups = aryList.ToArray(typeof(T)) as ICollection<T>;
                    return groups.FirstOrDefault();
                }
            }

            return default(T);
        }

        private bool IsMatched(CfgAgentGroup cfgObj, IList<string> filters, ICfgFilterBasedQuery fbQuery)
        {
            // Each satisfied filter is removed from this copy, and the group matches only when the
            // copy ends empty. A continue resumes the outer foreach, skipping the removal. For
            // tenant_dbid 101 and name "Sales", a tenant-101 group named "Sales" matches, while
            // one named "Support" keeps "name" and fails. An empty filters list matches every
            // group.
            IList<string> tmpLstFilters = filters.ToList();

            foreach (string filter in filters)
            {
                switch (filter)
                {
                    case FilterTenantDbid:
                        // A group without GroupInfo never satisfies tenant, name or state filters.
                        if (cfgObj.GroupInfo == null)
                        {
                            continue;
                        }

                        int? tTenantDBID = cfgObj.GroupInfo.GetTenantDBID();
                        if (!tTenantDBID.HasValue)
                        {
                            continue;
                        }

                        int tDBID = (int)cfgObj.GroupInfo.GetTenantDBID();
                        // Unboxes the query value, which must be a boxed int; a null or other type
                        // throws here.
                        if ((int)fbQuery[FilterTenantDbid] != tDBID)
                        {
                            continue;
                        }
                        tmpLstFilters.Remove(filter);
                        break;

                    case FilterName:
                        // Ordinal string equality; a non-string query value becomes null and
                        // matches only a null name.
                        if (cfgObj.GroupInfo == null || (cfgObj.GroupInfo.Name != fbQuery[FilterName] as string))
                        {
                            continue;
                        }
                        tmpLstFilters.Remove(filter);
                        break;

                    case FilterState:
                        if (cfgObj.GroupInfo == null)
                        {
                            continue;
                        }

                        CfgObjectState? state = QueryEngineLibrary.ConvertToCfgObjectState(fbQuery[FilterState]);
                        if (!state.HasValue || state != cfgObj.GroupInfo.State)
                        {
                            continue;
                        }
                        tmpLstFilters.Remove(filter);
                        break;

                    case FilterPersonDbid:
                        ICollection<int> dbids = cfgObj.GetAgentDBIDs();

                        if (dbids == null)
                        {
                            continue;
                        }

                        // The inner break only leaves the member loop, so an absent agent leaves
                        // person_dbid in tmpLstFilters.
                        foreach (int dbid in dbids)
                        {
                            if (dbid == (int)fbQuery[FilterPersonDbid])
                            {
                                tmpLstFilters.Remove(filter);
                                break;
                            }
                        }
                        break;

                    case FilterReadFolder:
                    case FilterObjectPath:
                        tmpLstFilters.Remove(filter);   // Ignore this filter.
                        break;
                }
            }

            if (tmpLstFilters.Count == 0)
            {
                return true;
            }
            return false;
        }
    }
}
