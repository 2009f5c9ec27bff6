/*
 * Gadget workspace window holding its view model, with IMin support and property change
 * notification.
 */
using System.ComponentModel;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget
{
    public interface IGadgetMyWorkspaceWindow : IView, IMin, INotifyPropertyChanged
    {
        IGadgetMyWorkspaceWindowViewModel Model { get; set; }
    }
}
