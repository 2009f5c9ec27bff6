/*
 * Toolbar button view for workbins, with change notification and a call that collapses the
 * workbin.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.View.Container.ContainerButtonView
{
    public interface IMainToolbarWorkbinsContainerButtonView : IView, INotifyPropertyChanged
    {
        void CollapseWorkbin();
    }
}
