/*
 * Declares a single-member contract for a gadget menu view of interaction filters. SetSortIndex
 * takes an int position, and nothing here fixes its range or whether it is zero-based.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Agent;
using Microsoft.Practices.Composite.Wpf.Commands;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Windows.Interactions;
using System.Windows.Threading;
using System.Windows.Controls;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.View.Gadget
{
    public interface IGadgetInteractionFiltersMenuView
    {
        void SetSortIndex(int iSortIndex);
    }
}
