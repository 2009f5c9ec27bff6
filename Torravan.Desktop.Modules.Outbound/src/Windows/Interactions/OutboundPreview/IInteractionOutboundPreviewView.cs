using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.OutboundPreview
{
    /// <summary>
    /// Outbound preview interaction view interface
    /// </summary>
    public interface IInteractionOutboundPreviewView : IView
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        InteractionOutboundPreviewViewModel Model { get; set; }
    }
}
