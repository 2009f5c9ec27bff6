/*
 * Declares the outbound email toolbar view as an IView holding its model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailToolbarView
{
    public interface IInteractionOutboundEmailToolbarView : IView
    {
        IInteractionOutboundEmailToolbarViewModel Model { get; set; }
    }
}
