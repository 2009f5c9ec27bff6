using System.Windows.Controls;
using System.ComponentModel;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Contacts.MainToolbarContainer
{
    /// <summary>
    /// MainToolbar container view interface.
    /// </summary>
    public interface IMainToolbarContainerView : IView, IMin, INotifyPropertyChanged, ISubRoom
    {
        /// <summary>
        /// MainToolbar container view model.
        /// </summary>
        IMainToolbarContainerViewModel Model { get; set; }
        /// <summary>
        /// Orientation of the panel that holds the toolbar.
        /// </summary>
        Orientation PanelOrientation { get; set; }

    }
}
