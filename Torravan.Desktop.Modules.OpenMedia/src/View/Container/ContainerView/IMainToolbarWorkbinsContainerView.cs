/*
 * Workbins container view on the main toolbar, with IMin and change notification, paired with a
 * model that holds an untyped Context and a Header.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.OpenMedia.View.Container.ContainerView
{
    public interface IMainToolbarWorkbinsContainerView : IView, IMin, INotifyPropertyChanged
    {
        IMainToolbarWorkbinsContainerViewModel Model { get; set; }
    }

    public interface IMainToolbarWorkbinsContainerViewModel
    {
        object Context { get; set; }
        string Header { get; set; }
    }
}
