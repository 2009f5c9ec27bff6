/*
 * Declares the model behind the interaction filters explorer tree. ListInteractionsFilters holds
 * the top-level nodes in a sortable observable collection, next to the settable
 * InteractionFiltersAreAvailable flag. Initialize, IsInitialized and Release give the model a
 * lifecycle that callers can check before reuse.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;
using System.ComponentModel;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer
{
    public interface IInteractionFiltersExplorerViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        string Header { get; }

        // All the first level of interactionFilters used to manage the TreeView ListInteractionsFilters
        global::Torravan.Desktop.Infrastructure.Collections.SortableObservableCollection<IInteractionsFilterExplorerObject> ListInteractionsFilters { get; set; }

        bool InteractionFiltersAreAvailable { get; set; }

        void Initialize();

        bool IsInitialized { get; }

        void Release();
    }
}
