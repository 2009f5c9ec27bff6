using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.OpenMedia.View.Container.Hamburger
{
    /// <summary>
    /// Menu entry that can be sorted among other entries.
    /// </summary>
    public interface IWorkbinMenuItemView : IView, INotifyPropertyChanged, ISortableItem, ISetSortableIndex
    {
        IWorkbinMenuItemViewModel Model { get; set; }
    }

    /// <summary>
    /// Presentation model interface
    /// </summary>
    public interface IWorkbinMenuItemViewModel
    {
        /// <summary>
        /// Header is the displayed text; HeaderKey is kept alongside it as a separate value.
        /// </summary>
        string Header { get; set; }

        string HeaderKey { get; set; }

        /// <summary>
        /// The view name this entry opens.
        /// </summary>
        string WorkbinViewName { get; set; }

        /// <summary>
        /// Initialize presentation model: e.g. load data into the Presentation Model and fill all the dummy fields declared in the model
        /// </summary>
        void Initialize();

        /// <summary>
        /// Release PresentationModel. Deinitialize and free all variables that were not freed earlier.
        /// </summary>
        void Release();
    }
 }
