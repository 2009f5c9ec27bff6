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
    /// <summary>
    /// Engine for querying Transaction from Configuration Database.
    /// </summary>
    internal class TransactionQueryEngine : ConfQueryEngineBase
    {
        /// <summary>
        /// Filter key for the transaction type. It is compared against CfgTransaction.Type in
        /// IsMatched.
        /// </summary>
        internal const string FilterObjectType = "object_type";

        /// <summary>
        /// The used filters for current engine
        /// </summary>
        private readonly IList<string> UsedFilters = new List<string>
        {
            FilterName, FilterTenantDbid, FilterObjectType, FilterState, FilterReadFolder, FilterObjectPath
        };

        public TransactionQueryEngine(IConfCacheStorage storage, bool isEnableFilerQuery)
            : base(storage, isEnableFilerQuery)
        {
        }

        /// <summary>
        /// Determines whether this instance can execute by using the specified query.
        /// </summary>      
        public override bool CanExecute(ICfgQuery query)
        {            
            if (query is CfgTransactionQuery)
            {
                var cfgQuery = query as ICfgFilterBasedQuery;
                if (cfgQuery != null)
                {
                    // A query carrying a dbid filter is declined, so dbid lookups never reach this
                    // engine.
                    if (cfgQuery[FilterDbid] != null)
                    {
                        return false;
                    }

                    // This accepts a query that has at least one filter from UsedFilters.
                    // RetrieveMultipleObjects then checks ContainsKnownFilters, so a query that
                    // passes here but fails that check gets an empty collection.
                    return QueryEngineLibrary.ContainsAtLeastOneFilter(cfgQuery, UsedFilters);
                }
            }

            return false;
        }

        /// <summary>
        /// Retrieves the multiple objects.
        /// </summary>      
        public override ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query)
        {          
            var filteredQuery = query as ICfgFilterBasedQuery;
            if (filteredQuery == null)
            {
                return new Collection<T>();
            }
          
            var collectingClientData = false;
            // The loadedFilter lookup and AddQueryFilter run under one lock, so two threads cannot
            // interleave between checking and recording the same filter table.
            lock (loadedFilter.SyncRoot)
            {
                if (QueryEngineLibrary.ContainsKnownFilters(filteredQuery, UsedFilters))
                {
                    if (IsEnableFilerQuery)
                    {
                        // To ensure query related folder is loaded, need to check
                        // whether it's already been loaded.
                        var filterTable = QueryEngineLibrary.GetFilterHastable(filteredQuery);
                        // A null filter table leaves collectingClientData false, and the call
                        // returns an empty collection.
                        if (filterTable != null)
                        {
                            // A filter table not yet in loadedFilter is handed to AddQueryFilter,
                            // and this call returns empty instead of reading the cache.
                            if (!loadedFilter.Contains(filterTable))
                            {
                                // Cache missed filter
                                AddQueryFilter(filterTable);

                                // There may have two use cases here
                                // (1) Desktop request data from UCS 
                                // (2) OM request data from ConfServer
                                return new Collection<T>();
                            }

                            // Client data has been already loaded, query the data from cache.
                            collectingClientData = true;
                        }
                    }
                    else
                    {
                        // With filter queries disabled, the cache is read directly without any
                        // loaded-filter bookkeeping.
                        collectingClientData = true;
                    }
                }
            }

            // In legacy ConfServer case, client data is not loaded firstly. Need to load it when used.
            if (!collectingClientData)
            {
                return new Collection<T>();
            }

            var filteredData = new ArrayList();

            // Trace the use of cache for RetrieveMultipleObjects.
            TraceUseCacheRetrieveMultipleObjects(filteredQuery);

            var queryFilters = QueryEngineLibrary.GetFilter(filteredQuery, UsedFilters);

            // Every matching transaction is collected, in storage order.
            var entities = storage.Retrieve<CfgTransaction>();
            foreach (var entity in entities)
            {
                if (IsMatched(entity, queryFilters, filteredQuery))
                {
                    filteredData.Add(entity);
                }
            }

            // An empty match list still yields an empty T[], never null. A CfgTransaction that
            // cannot be stored as T throws InvalidCastException.
            var matchItems = filteredData.ToArray(typeof(T)) as ICollection<T>;

            return matchItems;
        }

        /// <summary>
        /// Retrieves the object.
        /// </summary>        
        public override T RetrieveObject<T>(CfgObjectType type, int dbid)
        {         
            return default(T);
        }

        /// <summary>
        /// Retrieves the object.
        /// </summary>
        public override T RetrieveObject<T>(ICfgQuery query)
        {                  
            var filteredQuery = query as ICfgFilterBasedQuery;
            if (filteredQuery == null)
            {
                return default(T);
            }

            // With none of the used filters present, nothing is scanned and default(T) is
            // returned.
            var queryFilters = QueryEngineLibrary.GetFilter(filteredQuery, UsedFilters);
            if (queryFilters.Count == 0)
            {
                return default(T);
            }

            var entities = storage.Retrieve<CfgTransaction>();
            foreach (var entity in entities)
            {
                if (IsMatched(entity, queryFilters, filteredQuery))
                {
                    var filteredTransactions = new ArrayList();
                    filteredTransactions.Add(entity);
                    var transactions = filteredTransactions.ToArray(typeof(T)) as ICollection<T>;

                    // The first transaction in storage order that satisfies all filters wins.
                    var foundTransaction = transactions.FirstOrDefault();
                    return foundTransaction;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Determines whether the specified cfg object is matched.
        /// </summary>
        /// <param name="cfgObject">The query cfg object.</param>
        /// <param name="filters">The filters.</param>
        /// <param name="fbQuery">The filter is used to match.</param>
        /// <returns>
        ///   <c>true</c> if the specified cfg object is matched; otherwise, <c>false</c>.
        /// </returns>
        private bool IsMatched(CfgTransaction cfgObject, IList<string> filters, ICfgFilterBasedQuery fbQuery)
        {
            // Each satisfied filter is removed from this copy, and the transaction matches only if
            // the copy ends empty.
            var tempFilters = filters.ToList();
            foreach (var filter in filters)
            {
                switch (filter)
                {
                    case FilterTenantDbid:
                        if (cfgObject.GetTenantDBID().Value != (int)fbQuery[FilterTenantDbid])
                        {
                            continue;
                        }

                        tempFilters.Remove(filter);

                        continue;
                    case FilterName:
                        if (cfgObject.Name != fbQuery[FilterName] as string)
                        {
                            continue;
                        }

                        tempFilters.Remove(filter);

                        continue; 
                    case FilterObjectType:
                        // The filter value must be a boxed CfgTransactionType, or its underlying
                        // integer, for this unboxing cast to succeed.
                        if (cfgObject.Type != (CfgTransactionType)fbQuery[FilterObjectType])
                        {
                            continue;
                        }

                        tempFilters.Remove(filter);

                        continue;  
                    case FilterState:
                        // A state value that does not convert leaves the filter in place, so
                        // nothing matches.
                        var state = QueryEngineLibrary.ConvertToCfgObjectState(fbQuery[FilterState]);
                        if (state == null)
                        {
                            continue;
                        }

                        if (cfgObject.State != state)
                        {
                            continue;
                        }

                        tempFilters.Remove(filter);
                        continue;
                    // Both folder filters are always removed, so they never exclude a transaction.
                    case FilterObjectPath:
                        // Folder processed by OM itself, it's to engine.
                        tempFilters.Remove(filter);
                        continue;
                    case FilterReadFolder:
                        // Filter read_folder effects return folder and children data, not related to this data.                   
                        tempFilters.Remove(filter);
                        continue;
                    default:
                        continue;
                }
            }

            if (tempFilters.Count == 0)
            {
                return true;
            }

            return false;
        }
    }
}
