/*
 * Holds the list state of one workbin view: item counts, a loaded flag, a basic search text, and a
 * sort order stored through WorkbinsOptions. The stored sort is keyed by ParentWB and Parameter,
 * so set both before reading or writing CurrentSort or SortedBy. CurrentSort and SortedBy read and
 * write the same stored text, and LastOrderBy formats CurrentSort as an order-by clause.
 */
using System;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    public class ContextWB
    {
        public int total;
        public int filtered;
        public bool isLoaded;

        public string ParentWB { get; set; }

        public string Parameter { get; set; }

        public string LastOrderBy
        {
            get
            {
                // For example, PropertyName "Subject" with Descending gives "Subject DESC", while
                // Ascending gives "Subject " with a trailing space.
                return string.Format("{0} {1}", CurrentSort.PropertyName, CurrentSort.Direction == ListSortDirection.Descending ? "DESC" : "");
            }
        }

        public string LastBasicSearch { get; set; }

        public SortDescription CurrentSort
        {
            get
            {
                string sortingField = WorkbinsOptions.Default.GetWBSortingField(ParentWB, Parameter);
                if (string.IsNullOrWhiteSpace(sortingField))
                {
                    return currentSort;
                }
                // Stored text "Subject;Ascending" splits into two parts. Any other part count
                // leaves currentSort as it was, which starts as "UNKNOWN" Ascending. Any direction
                // other than "Ascending" (case-insensitive) is read as Descending.
                string[] parts = sortingField.Split(new char[] { ';' });
                if (parts != null && parts.Length == 2)
                {
                    currentSort.PropertyName = parts[0];
                    currentSort.Direction = parts[1].Equals("Ascending", StringComparison.InvariantCultureIgnoreCase) ? ListSortDirection.Ascending : ListSortDirection.Descending;
                }
                return currentSort;
            }
            set
            {
                // Writes "Name;Direction" using the enum name, the format the getter parses.
                // currentSort itself is only updated on the next get.
                WorkbinsOptions.Default.SetWBSortingField(ParentWB, Parameter, string.Format("{0};{1}", value.PropertyName, value.Direction.ToString()));
            }
        }

        public string SortedBy
        {
            get
            {
                return WorkbinsOptions.Default.GetWBSortingField(ParentWB, Parameter);
            }
            set
            {
                WorkbinsOptions.Default.SetWBSortingField(ParentWB, Parameter, value);
            }
        }

        /// <summary>
        /// Fallback returned while nothing usable is stored.
        /// </summary>
        private SortDescription currentSort = new SortDescription("UNKNOWN", ListSortDirection.Ascending);

        public ContextWB()
        {
        }
    }
}
