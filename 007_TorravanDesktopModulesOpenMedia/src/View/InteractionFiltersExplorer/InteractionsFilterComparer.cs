using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer
{
    /// <summary>
    /// Orders filters by name using invariant culture. When x has an empty name, x always sorts
    /// first.
    /// </summary>
    public class InteractionsFilterComparer : IComparer<IInteractionsFilterExplorerObject>
    {
        public int Compare(IInteractionsFilterExplorerObject x, IInteractionsFilterExplorerObject y)
        {
            if ("".Equals(x.Name))
            {
                return -1;
            }
            return String.Compare(x.Name, y.Name, StringComparison.InvariantCulture);
        }
    }
}
