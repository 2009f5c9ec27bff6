/*
 * Answers DN queries from the configuration cache by matching cached CfgDN objects against the
 * query's filter keys. CanExecute takes CfgDNQuery instances without a dbid filter whose keys pass
 * ContainsKnownFilters over UsedFilters. RetrieveMultipleObjects uses loadedFilter, under its
 * lock, to decide whether storage may answer, then keeps every DN that IsMatched accepts.
 * RetrieveObject returns the first such DN in storage order. IsMatched holds the per-key
 * comparison rules both paths share.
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
    internal class DNQueryEngine : ConfQueryEngineBase
    {
        internal const string FilterDnNumber = "dn_number";
        internal const string FilterSwitchDbid = "switch_dbid";
        internal const string FilterDNType = "dn_type";
        internal const string FilterNoPlaceDbid = "no_place_dbid";
        internal const string FilterAssociation = "association";
        internal const string FilterGroupDbid = "group_dbid";
        internal const string FilterPlaceDbid = "place_dbid";
        internal const string FilterIvrDbid = "ivr_dbid";

        private readonly IList<string> AllFilters = new List<string>
            {
                FilterDbid, FilterName, FilterDnNumber, FilterSwitchDbid,
                FilterTenantDbid, FilterState, FilterDNType, FilterNoPlaceDbid,
                FilterAssociation, FilterGroupDbid, FilterPlaceDbid, FilterIvrDbid
            };

        /// <summary>
        /// Keys accepted by CanExecute and kept by GetFilter for matching. no_place_dbid,
        /// place_dbid and ivr_dbid are not among them. FilterDbid is, but IsMatched has no case for
        /// it, so its presence prevents any match.
        /// </summary>
        private readonly IList<string> UsedFilters
            = new List<string>
                  {
                      FilterDbid,
                      FilterName,
                      FilterDnNumber,
                      FilterSwitchDbid,
                      FilterTenantDbid,
                      FilterState,
                      FilterDNType,
                      FilterAssociation,
                      FilterGroupDbid,
                      FilterReadFolder,
                      FilterObjectPath
                  };

        public DNQueryEngine(IConfCacheStorage storage, bool isEnableFilerQuery)
            : base(storage, isEnableFilerQuery)
        {
        }

        public override bool CanExecute(ICfgQuery query)
        {
            if (query is CfgDNQuery)
            {
                var q = query as ICfgFilterBasedQuery;
                if (q != null)
                {
                    // Queries carrying a dbid are refused whatever else they contain.
                    if (q[FilterDbid] != null)
                    {
                        return false;
                    }

                    return QueryEngineLibrary.ContainsKnownFilters(q, UsedFilters);
                }
            }

            return false;
        }

        public override System.Collections.Generic.ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query)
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
                            // A filter set not yet in loadedFilter is recorded and answered with
                            // an empty collection; only a set already present is answered from
                            // storage. A null hashtable also ends in an empty result.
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

            ArrayList aryList = new ArrayList();

            TraceUseCacheRetrieveMultipleObjects(q);

            IList<string> filterList = QueryEngineLibrary.GetFilter(q, UsedFilters);

            IEnumerable<CfgDN> sourceDns = storage.Retrieve<CfgDN>();
            foreach (CfgDN dn in sourceDns)
            {
                if (IsMatched(dn, filterList, q))
                {
                    aryList.Add(dn);
                }
            }

            // T must be assignable from CfgDN or ToArray throws InvalidCastException; no match
            // yields an empty array.
            return aryList.ToArray(typeof(T)) as ICollection<T>;
        }

        public override T RetrieveObject<T>(CfgObjectType type, int dbid)
        {
            // Dbid lookups are not served here; default(T) is always returned.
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

            IEnumerable<CfgDN> sourceDns = storage.Retrieve<CfgDN>();
            foreach (CfgDN dn in sourceDns)
            {
                // The first DN IsMatched accepts is returned, so storage order decides between
                // several matches.
                if (IsMatched(dn, filters, q))
                {
                    ArrayList aryList = new ArrayList();
                    aryList.Add(dn);
                    ICollection<T> dnObjs = aryList.ToArray(typeof(T)) as ICollection<T>;
                    return dnObjs.FirstOrDefault();
                }
            }

            return default(T);
        }

        private bool IsMatched(CfgDN cfgObject, IList<string> filters, ICfgFilterBasedQuery fbQuery)
        {
            // Each filter the DN satisfies is removed from this copy, and the DN matches only when
            // the copy ends empty. A continue resumes the outer foreach and leaves that filter in
            // place. For dn_number "4100" and switch_dbid 7, a DN numbered "4100" on switch 7
            // matches, while one on switch 8 keeps switch_dbid and fails. An empty filters list
            // matches every DN.
            IList<string> tmpLstFilters = filters.ToList();

            foreach (string filter in filters)
            {
                switch (filter)
                {
                    case FilterTenantDbid:
                        int? tTenantDBID = cfgObject.GetTenantDBID();
                        if (!tTenantDBID.HasValue)
                        {
                            continue;
                        }

                        int tTenantID = (int)cfgObject.GetTenantDBID();
                        // Unboxes the query value, which must be a boxed int; a null or other type
                        // throws here rather than failing the match.
                        if ((int)fbQuery[FilterTenantDbid] != tTenantID)
                        {
                            continue;
                        }
                        tmpLstFilters.Remove(filter);
                        break;

                    case FilterName:
                        // Name, association and number use ordinal string equality. A query value
                        // that is not a string becomes null and matches only a null field.
                        if (cfgObject.Name != (fbQuery[FilterName] as string))
                        {
                            continue;
                        }
                        tmpLstFilters.Remove(filter);
                        break;

                    case FilterAssociation:
                        if (cfgObject.Association != (fbQuery[FilterAssociation] as string))
                        {
                            continue;
                        }
                        tmpLstFilters.Remove(filter);
                        break;

                    case FilterState:
                        // A state value the library cannot convert leaves the filter unmatched.
                        CfgObjectState? state = QueryEngineLibrary.ConvertToCfgObjectState(fbQuery[FilterState]);
                        if (!state.HasValue || state != cfgObject.State)
                        {
                            continue;
                        }
                        tmpLstFilters.Remove(filter);
                        break;

                    case FilterDnNumber:
                        if (cfgObject.Number != (fbQuery[FilterDnNumber] as string))
                        {
                            continue;
                        }
                        tmpLstFilters.Remove(filter);
                        break;

                    case FilterSwitchDbid:
                        int? tSwitchDbid = cfgObject.GetSwitchDBID();
                        if (!tSwitchDbid.HasValue)
                        {
                            continue;
                        }

                        int tSwitchDbidInt = (int)cfgObject.GetSwitchDBID();
                        // In this case fbQuery[filter] reads the same entry as
                        // fbQuery[FilterSwitchDbid].
                        if ((int)fbQuery[filter] != tSwitchDbidInt)
                        {
                            continue;
                        }
                        tmpLstFilters.Remove(filter);
                        break;

                    case FilterDNType:
                        // A DN without a type never satisfies dn_type.
                        if (cfgObject.Type == null)
                        {
                            continue;
                        }

                        CfgDNType? typeParam;
                        // A failed unboxing cast, such as one on a null or an incompatible value,
                        // is caught and treated as no type. The filter then stays unmatched
                        // instead of throwing.
                        try
                        {
                            typeParam = (CfgDNType)fbQuery[FilterDNType];
                        }
                        catch
                        {
                            typeParam = null;
                        }

                        if (!typeParam.HasValue)
                        {
                            continue;
                        }

                        if (cfgObject.Type != typeParam.Value)
                        {
                            continue;
                        }
                        tmpLstFilters.Remove(filter);
                        break;

                    case FilterGroupDbid:
                        int? groupDbid = cfgObject.GetGroupDBID();
                        if (!groupDbid.HasValue)
                        {
                            continue;
                        }

                        int tGroupDbidInt = (int)cfgObject.GetGroupDBID();
                        // Unboxes the group dbid query value, which must be a boxed int.
                        if ((int)fbQuery[FilterGroupDbid] != tGroupDbidInt)
                        {
                            continue;
                        }
                        tmpLstFilters.Remove(filter);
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
