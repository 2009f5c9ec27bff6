/*
 * Turns configured enumerator values into a display order: enabled values named in a delimited
 * order string come first, in that order, and the rest follow sorted by display name.
 * EnumeratorValuesOrder carries each value's name, display name, rank and default flag, and its
 * CompareTo defines this ordering.
 */
using System;
using System.Collections.Generic;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Infrastructure.Config {
    public static class SortableEnumeratorValues {
        public static List<EnumeratorValuesOrder> Sort(string orderString, ICollection<CfgEnumeratorValue> valuesToSort) {
            // Null or empty input gives null rather than an empty list.
            if ((valuesToSort == null) || (valuesToSort.Count == 0)) {
                return null;
            }

            IList<string> sorting = new List<string>();
            if (!string.IsNullOrEmpty(orderString)) {
                // Names may be separated by comma, semicolon, pipe or either slash, and are
                // matched trimmed and lower-cased.
                string[] els = orderString.Split(new char[] { ',', ';', '|', '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < els.Length; i++) {
                    sorting.Add(els[i].Trim().ToLower());
                }
            }

            List<EnumeratorValuesOrder> ordered = new List<EnumeratorValuesOrder>();
            foreach (CfgEnumeratorValue val in valuesToSort) {
                // Only enabled values are kept; disabled ones never appear in the result.
                if ((val.State == CfgObjectState.CFGEnabled) && (val.State != null)) {
                    // Unlisted values get int.MaxValue so they sort after every listed one. A
                    // listed name takes the position IndexOf returns, its first one: the order
                    // string "High; low" ranks High 0 and Low 1, while Medium stays at
                    // int.MaxValue.
                    int order = int.MaxValue;
                    string lowerName = val.Name.Trim().ToLower();
                    if (sorting.Contains(lowerName)) {
                        order = sorting.IndexOf(lowerName);
                    }

                    bool isDefault = false;
                    if ((val.IsDefault == CfgFlag.CFGTrue) && (val.IsDefault != null)) {
                        isDefault = true;
                    }

                    ordered.Add(
                        new EnumeratorValuesOrder {
                            Name = val.Name,
                            DisplayName = val.DisplayName,
                            Order = order,
                            IsDefault = isDefault
                        }
                    );
                }
            }

            // List.Sort is not stable, but CompareTo breaks ties in rank by display name.
            ordered.Sort();

            return ordered;
        }
    }

    public class EnumeratorValuesOrder : IComparable<EnumeratorValuesOrder> {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public int Order { get; set; }
        public bool IsDefault { get; set; }

        #region IComparable<EnumeratorValuesOrder> Members

        /// <summary>
        /// Ranks compare first. Equal ranks, such as all unlisted values, fall back to a
        /// culture-sensitive comparison of DisplayName, which must be non-null on the instance
        /// being called.
        /// </summary>
        public int CompareTo(EnumeratorValuesOrder other) {
            if (Order != other.Order) {
                return Order.CompareTo(other.Order);
            }

            return DisplayName.CompareTo(other.DisplayName);
        }

        #endregion IComparable<EnumeratorValuesOrder> Members
    }
}
