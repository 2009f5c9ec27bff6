/*
 * Serves CfgPerson queries from the cache storage given to the base class. CanExecute decides
 * which queries this engine takes. RetrieveMultipleObjects and RetrieveObject then scan every
 * stored CfgPerson and keep those that match all the present filters among tenant DBID, user name
 * and employee ID. RetrieveMultipleObjects also requires a tenant filter and checks it against
 * loadedFilter under its lock. When filter queries are enabled, it passes a tenant filter not yet
 * seen to AddQueryFilter and returns nothing for that call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using System;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Cache;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.QueryEngine
{
    internal class PersonQueryEngine : ConfQueryEngineBase
    {
        public PersonQueryEngine(IConfCacheStorage storage, bool isEnableFilerQuery)
            : base(storage, isEnableFilerQuery)
        {
        }

        internal const string FilterSwitchDbid = "switch_dbid";
        internal const string FilterLoginDbid = "login_dbid";
        internal const string FilterUserName = "user_name";
        internal const string FilterEmployeeId = "employee_id";

        /// <summary>
        /// These are the filters compared during matching; a query's other filters take no part in
        /// it.
        /// </summary>
        private readonly IList<string> UsedFilters = new List<string>()
        {FilterTenantDbid,FilterUserName,FilterEmployeeId};

        /// <summary>
        /// Example: a CfgPersonQuery with only user_name set is accepted. The same query with a
        /// dbid filter, or with none of the three filters, is rejected, and so is any query that is
        /// not a person query.
        /// </summary>
        public override bool CanExecute(ICfgQuery query)
        {
            if (query is CfgPersonQuery)
            {
                var filterBasedQuery = query as ICfgFilterBasedQuery;
                if (filterBasedQuery != null)
                {
                    if (filterBasedQuery[FilterDbid] != null)
                    {
                        return false;
                    }
                    return QueryEngineLibrary.ContainsAtLeastOneFilter(filterBasedQuery, UsedFilters);
                }
            }
            return false;
        }

        /// <summary>
        /// A multi-object query must carry a tenant DBID filter before anything is returned.
        /// </summary>
        private readonly IList<string> RetrieveMultipleFilter1 = new List<string>()
        { FilterTenantDbid };

        public override ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query)
        {
            var filterBasedQuery = query as ICfgFilterBasedQuery;
            if (filterBasedQuery != null)
            {
                var isLoadedFilter = false;
                // Under the lock, isLoadedFilter ends true only when the tenant filter is present
                // and either filter queries are disabled or its hashtable is already in
                // loadedFilter. Every other path returns an empty collection.
                lock (loadedFilter.SyncRoot)
                {
                    if (QueryEngineLibrary.ContainsAllFilters(filterBasedQuery, RetrieveMultipleFilter1))
                    {
                        if (IsEnableFilerQuery)
                        {
                            var filterHastable =
                                QueryEngineLibrary.GetFilterHastable(filterBasedQuery, RetrieveMultipleFilter1);

                            if (filterHastable != null)
                            {
                                // On first sight of this tenant filter hashtable, it is passed to
                                // AddQueryFilter and this call returns an empty collection instead
                                // of scanning the storage.
                                if (!loadedFilter.Contains(filterHastable))
                                {
                                    AddQueryFilter(filterHastable);
                                    return new Collection<T>();
                                }
                                isLoadedFilter = true;
                            }
                        }
                        else
                        {
                            isLoadedFilter = true;
                        }
                    }
                }//EndLock

                if(isLoadedFilter == false)
                {
                    return new Collection<T>();
                }
                //Start retrieving
                var filter = UsedFilters;
                // Matching uses every one of the three UsedFilters present in the query, not only
                // the tenant filter checked above.
                var curFilterProp = QueryEngineLibrary.GetFilter(filterBasedQuery, filter);
                var personArray = new ArrayList();
                TraceUseCacheRetrieveMultipleObjects(filterBasedQuery);
                var allPersons = storage.Retrieve<CfgPerson>();
                foreach (var person in allPersons)
                {
                    // Each person starts with a copy of the present filter names and loses one for
                    // each match, and is kept only when none remain. Example: for tenant 101 and
                    // user_name "agent1", a person in tenant 101 named "agent1" clears both and is
                    // kept, while one in tenant 102 keeps the tenant entry and is skipped.
                    var unmatchedFilters = curFilterProp.ToList();
                    foreach (var filterName in curFilterProp)
                    {
                        switch (filterName)
                        {
                            case FilterTenantDbid:
                                {
                                    // A person without a tenant DBID never matches a tenant
                                    // filter. The unboxing cast throws InvalidCastException if the
                                    // filter value is not a boxed int.
                                    if (person.GetTenantDBID() != null)
                                    {
                                        var tenantDbid = (person.GetTenantDBID().Value);
                                        if (tenantDbid == (int)filterBasedQuery[filterName])
                                        {
                                            unmatchedFilters.Remove(filterName);
                                        }
                                    }
                                    break;
                                }
                            case FilterUserName:
                                {
                                    // If the filter value is not a string, as yields null and only
                                    // a person with a null UserName matches. The comparison is
                                    // ordinal and case-sensitive.
                                    if (person.UserName == filterBasedQuery[filterName] as string)
                                    {
                                        unmatchedFilters.Remove(filterName);
                                    }
                                    break;
                                }
                            case FilterEmployeeId:
                                {
                                    if (person.EmployeeID == filterBasedQuery[filterName] as string)
                                    {
                                        unmatchedFilters.Remove(filterName);
                                    }
                                    break;
                                }
                        }
                    }
                    if (unmatchedFilters.Count == 0)
                    {
                        personArray.Add(person);
                    }
                }
                // ToArray(typeof(T)) builds a T[], which satisfies ICollection<T>. It throws
                // InvalidCastException if CfgPerson is not assignable to T.
                return (personArray.ToArray(typeof(T)) as ICollection<T>);
            }
            // Queries that are not filter-based yield an empty collection.
            return new Collection<T>();
        }

        /// <summary>
        /// Lookup by type and DBID is not served here and always returns default(T).
        /// </summary>
        public override T RetrieveObject<T>(Torravan.Platform.Configuration.Protocols.Types.CfgObjectType type, int dbid)
        {
            return default(T);
        }

        /// <summary>
        /// Scans storage without the tenant-filter and loadedFilter checks of
        /// RetrieveMultipleObjects. Returns the first matching person in storage order, or
        /// default(T) when the query has none of the three filters or nothing matches.
        /// </summary>
        public override T RetrieveObject<T>(ICfgQuery query)
        {
            var filterBasedQuery = query as ICfgFilterBasedQuery;
            if (filterBasedQuery == null) return default(T);

            var curFilterProp = QueryEngineLibrary.GetFilter(filterBasedQuery, UsedFilters);
            if (curFilterProp.Count == 0) return default(T);
            var allPersons = storage.Retrieve<CfgPerson>();
            foreach (var person in allPersons)
            {
                var unmatchedFilters = curFilterProp.ToList();
                foreach (var filterName in curFilterProp)
                {
                    switch (filterName)
                    {
                        case FilterTenantDbid:
                            {
                                if (person.GetTenantDBID() != null)
                                {
                                    var tenantDbid = (person.GetTenantDBID().Value);
                                    if (tenantDbid == (int)filterBasedQuery[filterName])
                                    {
                                        unmatchedFilters.Remove(filterName);
                                    }
                                }
                                break;
                            }
                        case FilterUserName:
                            {
                                if (person.UserName == filterBasedQuery[filterName] as string)
                                {
                                    unmatchedFilters.Remove(filterName);
                                }
                                break;
                            }
                        case FilterEmployeeId:
                            {
                                if (person.EmployeeID == filterBasedQuery[filterName] as string)
                                {
                                    unmatchedFilters.Remove(filterName);
                                }
                                break;
                            }
                    }
                }
                if (unmatchedFilters.Count == 0)
                {
                    var personArray = new ArrayList();
                    personArray.Add(person);
                    // The match goes through the same ToArray cast as the multi-object path, so
                    // CfgPerson must be assignable to T.
                    var persons = (personArray.ToArray(typeof(T)) as ICollection<T>);
                    return persons.FirstOrDefault();
                }
            }

            return default(T);
        }
    }
}
