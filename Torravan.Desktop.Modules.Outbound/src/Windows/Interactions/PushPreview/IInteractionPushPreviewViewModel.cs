using System.ComponentModel;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.PushPreview
{
    /// <summary>
    /// Model of the push preview interaction view.
    /// </summary>
    public interface IInteractionPushPreviewViewModel : INotifyPropertyChanged
    {
    }
}
