/*
 * Has the same single-member shape as the other gadget menu contracts: an interaction management
 * menu item that accepts an int sort index through SetSortIndex.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Composite.Wpf.Commands;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;

namespace Torravan.Desktop.Modules.OpenMedia.View.Gadget
{
    public interface IGadgetInteractionManagementMenuItem
    {
        void SetSortIndex(int iSortIndex);
    }
}
