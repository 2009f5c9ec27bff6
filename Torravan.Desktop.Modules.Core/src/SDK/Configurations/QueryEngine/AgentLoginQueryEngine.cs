/*
 * Resolves one agent login from the cached CfgAgentLogin objects by switch dbid, login code or
 * both. CanExecute takes CfgAgentLoginQuery instances without a dbid filter that carry at least
 * one of those keys. RetrieveObject then scans storage and returns the first login matching every
 * supplied key. Multi-object and dbid lookups return empty results.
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
    internal class AgentLoginQueryEngine : ConfQueryEngineBase
    {
        internal const string FilterSwitchDbid = "switch_dbid";
        internal const string FilterLoginCode = "login_code";

        /// <summary>
        /// GetFilter limits the query to these keys in RetrieveObject; nothing else is compared.
        /// </summary>
        private readonly IList<string> UsedFilters = new List<string> { FilterSwitchDbid, FilterLoginCode };

        public AgentLoginQueryEngine(IConfCacheStorage storage, bool isEnableFilerQuery)
            : base(storage, isEnableFilerQuery)
        {
        }

        public override bool CanExecute(ICfgQuery query)
        {
            if (query is CfgAgentLoginQuery)
            {
                var q = query as ICfgFilterBasedQuery;
                if (q != null)
                {
                    if (q[FilterDbid] != null)
                    {
                        return false;
                    }

                    return QueryEngineLibrary.ContainsAtLeastOneFilter(q, UsedFilters);
                }
            }

            return false;
        }

        public override ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query)
        {
            // Always empty: this engine answers only single-object queries.
            return new Collection<T>();
        }

        public override T RetrieveObject<T>(CfgObjectType type, int dbid)
        {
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

            IEnumerable<CfgAgentLogin> sourceAgentLogins = storage.Retrieve<CfgAgentLogin>();

            List<string> filterNotMatched;

            foreach (CfgAgentLogin conObj in sourceAgentLogins)
            {
                // The unmatched list is rebuilt for each login, so a partial match on one login
                // does not carry over to the next.
                filterNotMatched = filters.ToList();
                foreach (string filter in filters)
                {
                    switch (filter)
                    {
                        case FilterSwitchDbid:
                            int? switchDbid = conObj.GetSwitchDBID();
                            if (!switchDbid.HasValue)
                            {
                                // A login with no switch dbid keeps switch_dbid unmatched; this
                                // break only leaves the switch.
                                break;
                            }

                            int tDbid = (int)conObj.GetSwitchDBID();
                            // Unboxes the query value, which must be a boxed int.
                            if ((int)q[FilterSwitchDbid] == tDbid)
                            {
                                filterNotMatched.Remove(filter);
                            }
                            break;
                        case FilterLoginCode:
                           // Ordinal string equality; a non-string query value becomes null and
                           // matches only logins whose LoginCode is null.
                           if (conObj.LoginCode == (q[FilterLoginCode] as string))
                            {
                                filterNotMatched.Remove(filter);
                            }
                            break;
                    }

                    // The list can empty only once every supplied key has matched. For switch_dbid
                    // 5 and login_code "1001", a login on switch 5 with code "1001" is returned.
                    // One with code "1002" is passed over.
                    if (filterNotMatched.Count == 0)
                    {
                        ArrayList aryList = new ArrayList();
                        aryList.Add(conObj);
                        ICollection<T> dnObjs = aryList.ToArray(typeof(T)) as ICollection<T>;
                        return dnObjs.FirstOrDefault();
                    }
                }
            }

            return default(T);
        }
    }
}
