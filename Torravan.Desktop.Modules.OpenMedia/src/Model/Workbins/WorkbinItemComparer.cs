/*
 * Orders workbin items by the string value of one attribute column, negating every result when
 * Order is Descending.
 */
using System.Collections;
using System.ComponentModel;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    internal class WorkbinItemComparer : IComparer
    {
        public string Column { get; set; }

        public ListSortDirection Order { get; set; }

        public WorkbinItemComparer(string column, ListSortDirection Order)
        {
            Column = column;
            this.Order = Order;
        }

        public int Compare(object a, object b)
        {
            int result = 0;
            IItemWorkbins first = a as IItemWorkbins;
            IItemWorkbins second = b as IItemWorkbins;
            // Objects that are not IItemWorkbins count as null. Two of them are equal, and one
            // sorts before any item when ascending and after it when descending.
            if (first == null && second == null)
            {
                return 0;
            }
            if (first == null || second == null)
            {
                if (first == null)
                {
                    result = -1;
                }
                else if (second == null)
                {
                    result = 1;
                }
                if (Order == ListSortDirection.Descending)
                {
                    result *= -1;
                }
                return result;
            }
            // The same instance is equal without reading any attributes.
            if (first == second)
            {
                return 0;
            }
            // Culture-sensitive comparison, in which missing attributes ("") sort before any
            // non-empty text. For example, "B" against "A" is positive, so ascending puts "A"
            // first and descending reverses that.
            result = string.Compare(first.GetInteractionAttribute(Column), second.GetInteractionAttribute(Column));
            if (Order == ListSortDirection.Descending)
            {
                result *= -1;
            }
            return result;
        }
    }
}
