using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.PushPreview
{
    /// <summary>
    /// Push preview interaction view interface
    /// </summary>
    public interface IInteractionPushPreviewView : IView 
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        IInteractionPushPreviewViewModel Model { get; set; }
    }
}
