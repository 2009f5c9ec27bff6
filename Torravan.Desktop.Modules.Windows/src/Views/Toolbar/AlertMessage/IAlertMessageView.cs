/*
 * Alert message view that uses the same model type as the alert button view. It also implements
 * IMin and property change notification.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;

using Torravan.Desktop.Modules.Windows.Common.DimSize;

using System.Resources; 

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.AlertMessage
{
    public interface IAlertMessageView : IView, IMin, INotifyPropertyChanged
    {
        IAlertMessageViewModel Model { get; set; }
    }
}
