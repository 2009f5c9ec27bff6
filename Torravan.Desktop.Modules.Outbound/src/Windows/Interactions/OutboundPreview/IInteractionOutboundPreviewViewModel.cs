using System.ComponentModel;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.OutboundPreview
{
    /// <summary>
    /// Model of the outbound preview interaction view.
    /// </summary>
    public interface IInteractionOutboundPreviewViewModel : INotifyPropertyChanged
    {
    }
}
