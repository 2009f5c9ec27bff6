/*
 * Shared helpers for the query engines. GetFilter and the Contains helpers check which filter keys
 * a query carries, with a key counting as present when its value is not null. GetFilterHastable
 * copies a query's filter values into a QueryHashtable, which is the record kept of filter sets
 * already seen. The Convert helpers turn loosely typed filter values into nullable enums so that
 * matching code can skip values that do not fit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.QueryEngine
{
	/// <summary>
	/// A filter set keyed by filter name. Index is only printed by ToString and takes no part in
	/// Equals.
	/// </summary>
	internal class QueryHashtable : Hashtable
	{
        public String Index { get; set; }

        /// <summary>
        /// Only this table's keys are checked. Each key must exist in the other table with an equal
        /// value, and null equals null. So {name:"A"}.Equals({name:"A", state:1}) is true, but the
        /// reverse is false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            QueryHashtable ht = obj as QueryHashtable;
            if (ht != null)
            {
                foreach (var o in Keys)
                {
                    if (ContainsKey(o) && ht.ContainsKey(o))
                    {
                        if (ht[o] != null)
                        {
                            if (!ht[o].Equals(this[o]))
                                return false;
                        }
                        else
                        {
                            if (this[o] != null)
                                return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                return true;
            }

            // A non-QueryHashtable argument falls back to Hashtable's reference equality.
            return base.Equals(obj);
        }

        /// <summary>
        /// Gives a multi-line text with one tab-indented ['key','value'] line per entry, used in
        /// trace output.
        /// </summary>
        public override string ToString()
        {
            var content = new System.Text.StringBuilder();
            content.AppendLine();
            if (!string.IsNullOrEmpty(Index))
            {
                content.AppendLine(string.Format("\tIndex:'{0}'", Index));
            }
            foreach (var o in Keys)
            {
                content.AppendLine(string.Format("\t['{0}','{1}']", o, this[o]));
            }

            return content.ToString();
        }
    }

	internal static class QueryEngineLibrary
	{
		/// <summary>
		/// Returns the listed keys whose value is set, in usedFilters order. A null query or list
		/// gives an empty list, never null.
		/// </summary>
		public static IList<string> GetFilter(ICfgFilterBasedQuery fbQuery, IList<string> usedFilters)
		{
			var filter = new List<string>();
			if (fbQuery != null && usedFilters != null)
			{
				foreach (var f in usedFilters)
				{
					if (fbQuery[f] != null)
					{
						filter.Add(f);
					}
				}
			}

			return filter;
		}

		/// <summary>
		/// True as soon as one listed key has a value. It is false for null arguments or when no
		/// listed key is set.
		/// </summary>
		public static bool ContainsAtLeastOneFilter(ICfgFilterBasedQuery fbQuery, IList<string> usedFilters)
		{
		 	if (fbQuery != null && usedFilters != null)
			{
			 	foreach (var f in usedFilters)
			 	{
					if (fbQuery[f] != null)
					{
					 	return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Keys in excludedFilters are skipped. That list is read without a null check, so callers
		/// must pass one.
		/// </summary>
		public static bool ContainsAtLeastOneFilter(ICfgFilterBasedQuery fbQuery, IList<string> usedFilters, IList<string> excludedFilters)
		{
			if (fbQuery != null && usedFilters != null)
			{
				foreach (var f in usedFilters)
				{
					if (!excludedFilters.Contains(f) && fbQuery[f] != null)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// The result is a new list: filter1 in its own order, then the items of filters2 not
		/// already there. For example, [a,b] with [b,c] gives [a,b,c]. Duplicates inside filter1
		/// are kept.
		/// </summary>
		public static IList<string> MergeFilterList(IList<string> filter1, IList<string> filters2)
		{
			IList<string> filter = new List<string>(filter1);

			foreach(var currFilter in filters2)
			{
				if (!filter.Contains(currFilter))
				{
					filter.Add(currFilter);
				}
			}

			return filter;
		}

		/// <summary>
		/// Every listed key must have a value. An empty list gives true, and a null query or list
		/// gives false.
		/// </summary>
		public static bool ContainsAllFilters(ICfgFilterBasedQuery fbQuery, IList<string> filters)
		{
			if (fbQuery != null && filters != null)
			{
				foreach (var filter in filters)
				{
					if (fbQuery[filter] == null)
					{
						return false;
					}
				}

				return true;
			}

		    return false;
		}

		/// <summary>
		/// Checks the query's keys against the list, which is the reverse of ContainsAllFilters. An
		/// empty Filter therefore gives true, while a null Filter gives false.
		/// </summary>
		public static bool ContainsKnownFilters(ICfgFilterBasedQuery fbQuery, IList<string> filters)
		{
			if (fbQuery != null && filters != null && fbQuery.Filter != null)
			{
				foreach (string filter in fbQuery.Filter.Keys)
				{
					if(!filters.Contains(filter))
					{
						return false;
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Copies exactly the listed keys, storing null for keys the query lacks.
		/// </summary>
		public static QueryHashtable GetFilterHastable(ICfgFilterBasedQuery fbQuery, IList<string> filters)
		{
			QueryHashtable ht = null;
			if (fbQuery != null && filters != null)
			{
				ht = new QueryHashtable();
				foreach (var filter in filters)
				{
					ht[filter] = fbQuery[filter];
				}
			}

			return ht;
		}

		/// <summary>
		/// Copies every key the query's Filter holds. Filter is read directly, so callers check it
		/// first.
		/// </summary>
		public static QueryHashtable GetFilterHastable(ICfgFilterBasedQuery fbQuery)
		{
			QueryHashtable ht = null;
			if (fbQuery != null)
			{
				ht = new QueryHashtable();
				foreach (string filter in fbQuery.Filter.Keys)
				{
					ht[filter] = fbQuery[filter];
				}
			}

			return ht;
		}

        /// <summary>
        /// Unboxing succeeds for a boxed CfgObjectState or a boxed value of its underlying type.
        /// Null or any other type is caught and gives null.
        /// </summary>
        public static CfgObjectState? ConvertToCfgObjectState(object obj)
        {
            CfgObjectState? state;
            try
            {
                state = (CfgObjectState)obj;
            }
            catch
            {
                state = null;
            }

            return state;
        }

        /// <summary>
        /// Same conversion rule as ConvertToCfgObjectState, applied to CfgFlag.
        /// </summary>
        public static CfgFlag? ConvertToCfgFlag(object obj)
        {
            CfgFlag? flag;
            try
            {
                flag = (CfgFlag)obj;
            }
            catch
            {
                flag = null;
            }

            return flag;
        }
    }
}
