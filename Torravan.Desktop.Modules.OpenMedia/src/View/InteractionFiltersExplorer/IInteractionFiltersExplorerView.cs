/*
 * Declares the view side of the interaction filters explorer: an IView with minimum-size support
 * and change notification that holds its model. Callers can select a tree item by name or activate
 * the current filter.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Enterprise.Model.Channel;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer
{
    public interface IInteractionFiltersExplorerView : IView, global::Torravan.Desktop.Modules.Windows.Common.DimSize.IMin, INotifyPropertyChanged
    {
        IInteractionFiltersExplorerViewModel Model { get; set; }

        void SelectedItemInTreeView(string Name);

        void ActivateCurrentInteractionsFilter();
    }
}
