/*
 * Declares the inbound email toolbar view as an IView holding its model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailToolbarView
{
    public interface IInteractionInboundEmailToolbarView : IView
    {
        IInteractionInboundEmailToolbarViewModel Model { get; set; }
    }
}
