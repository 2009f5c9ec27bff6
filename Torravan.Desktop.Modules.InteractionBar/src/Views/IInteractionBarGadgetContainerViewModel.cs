using System.ComponentModel;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    /// <summary>
    /// View model of the gadget container view.
    /// </summary>
    public interface IInteractionBarGadgetContainerViewModel : INotifyPropertyChanged
    {
    }
}
