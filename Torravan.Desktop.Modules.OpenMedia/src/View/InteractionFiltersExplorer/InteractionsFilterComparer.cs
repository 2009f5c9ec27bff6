using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer
{
    /// <summary>
    /// Orders filters by name using invariant culture. When x has an empty name, x sorts
    /// first unless y's name is also empty.
    /// </summary>
    public class InteractionsFilterComparer : IComparer<IInteractionsFilterExplorerObject>
    {
        public int Compare(IInteractionsFilterExplorerObject x, IInteractionsFilterExplorerObject y)
        {
            if ("".Equals(x.Name))
            {
                return "".Equals(y.Name) ? 0 : -1;
            }
            return String.Compare(x.Name, y.Name, StringComparison.InvariantCulture);
        }
    }
}
