/*
 * My Workplace container view using the same model type as the button view, with IMin and property
 * change notification.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;

using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace
{
    public interface IMyWorkplaceContainerView : IView, IMin, INotifyPropertyChanged
    {
        IMyWorkplaceViewModel Model { get; set; }
    }
}
