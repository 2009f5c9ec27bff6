using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;

namespace Torravan.Desktop.Modules.OpenMedia.View
{
    /// <summary>
    /// Agent workbin explorer view.
    /// </summary>
    public interface IWorkbinsExplorerView : IView, IMin, INotifyPropertyChanged
    {
        IWorkbinsExplorerViewModel Model { get; set; }

        /// <summary>
        /// Selects a tree item by name.
        /// </summary>
        void SelectedItemInTreeView(string Name);

        /// <summary>
        /// Call when tabitem addworkbin is deselect
        /// </summary>
        void ActivatedWorkbinCurrent();

        /// <summary>
        /// Removes every workbin from the view.
        /// </summary>
        void ClearAllWorkbins();

    }

    /// <summary>
    /// Call Initialize before use and Release when done.
    /// </summary>
    public interface IWorkbinsExplorerViewModel
    {
        string Header { get; }
        /// <summary>
        /// Settable collection of groups that can be sorted.
        /// </summary>
        SortableObservableCollection<IGroup> ListWorkbins { get; set; }

        /// <summary>
        /// Initialize presentation model: e.g. load data into the Presentation Model and fill all the dummy fields declared in the model
        /// </summary>
        void Initialize();

        /// <summary>
        /// Release PresentationModel. Deinitialize and free all variables that were not freed earlier.
        /// </summary>
        void Release();

        /// <summary>
        /// Flag shown when workbins can be reached.
        /// </summary>
        bool WorkbinsAreAvailable { get; set; }

        ILastAlertErrorViewModel LastAlertErrorViewModel { get; set; }
    }
}
