using System.ComponentModel;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    /// <summary>
    /// View model of the toolbar container view.
    /// </summary>
    public interface IInteractionMainToolbarContainerViewModel : INotifyPropertyChanged
    {
    }
}
