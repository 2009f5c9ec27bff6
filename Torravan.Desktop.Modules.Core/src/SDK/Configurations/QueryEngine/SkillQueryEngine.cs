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
    /// Engine for querying skills from Configuration Database.
    /// </summary>
    internal class SkillQueryEngine : ConfQueryEngineBase
    {
        /// <summary>
        /// The used filters for current engine
        /// </summary>
        private readonly IList<string> UsedFilters = new List<string>
        {
            FilterName, FilterTenantDbid, FilterState, FilterReadFolder, FilterObjectPath 
        };

        /// <summary>
        /// The storage is also kept in this.storage, which RetrieveObject scans for cached skills.
        /// </summary>
        public SkillQueryEngine(IConfCacheStorage storage, bool isEnableFilerQuery)
            : base(storage, isEnableFilerQuery)
        {
            this.storage = storage;
        }

        /// <summary>
        /// Determines whether this instance can execute by using the specified query.
        /// </summary>      
        public override bool CanExecute(ICfgQuery query)
        {            
            if (query is CfgSkillQuery)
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

                    return QueryEngineLibrary.ContainsKnownFilters(cfgQuery, UsedFilters);
                }
            }

            return false;
        }

        /// <summary>
        /// Retrieves the multiple objects.
        /// </summary>      
        public override ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query)
        {       
            return new Collection<T>();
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

            var queryFilters = QueryEngineLibrary.GetFilter(filteredQuery, UsedFilters);

            // In desktop case object used to submit request are not initialized with "filters" field so no filter was 
            // retrieved. Sent empty response to avoid use error
            if (queryFilters.Count == 0)
            {
                return default(T);
            }

            // Scans every cached skill. The first skill that satisfies all filters is returned, so
            // when several match, storage order decides.
            var entities = storage.Retrieve<CfgSkill>();
            foreach (var entity in entities)
            {
                if (IsMatched(entity, queryFilters, filteredQuery))
                {
                    var filteredSwitches = new ArrayList();
                    filteredSwitches.Add(entity);
                    // ToArray(typeof(T)) builds a one-element T[]. It throws InvalidCastException
                    // if a CfgSkill cannot be stored as T.
                    var switches = filteredSwitches.ToArray(typeof(T)) as ICollection<T>;

                    var foundSwitch = switches.FirstOrDefault();
                    return foundSwitch;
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
        private bool IsMatched(CfgSkill cfgObject, IList<string> filters, ICfgFilterBasedQuery fbQuery)
        {
            // Each satisfied filter is removed from this copy, and the skill matches only if the
            // copy ends empty. A filter the switch below does not remove therefore rejects the
            // skill.
            var tempFilters = filters.ToList();
            foreach (var filter in filters)
            {
                switch (filter)
                {
                    // A skill with no tenant keeps this filter in the list, so it never matches a
                    // tenant-filtered query.
                    case FilterTenantDbid:
                        // This is to compatible with legacy Configure Server
                        if (cfgObject.GetTenantDBID() == null)
                        {
                            continue;
                        }

                        if (cfgObject.GetTenantDBID() != (int)fbQuery[FilterTenantDbid])
                        {
                            continue;
                        }

                        tempFilters.Remove(filter);

                        continue;
                    case FilterName:
                        // String inequality here is ordinal and case-sensitive. A non-string
                        // filter value becomes null and matches only a skill with no name.
                        if (cfgObject.Name != fbQuery[FilterName] as string)
                        {
                            continue;
                        }

                        tempFilters.Remove(filter);
                        continue;
                    case FilterState:
                        // A state value that does not convert leaves the filter in place, so no
                        // skill matches.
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
                    // Both folder filters are always removed, so they never exclude a skill.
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
