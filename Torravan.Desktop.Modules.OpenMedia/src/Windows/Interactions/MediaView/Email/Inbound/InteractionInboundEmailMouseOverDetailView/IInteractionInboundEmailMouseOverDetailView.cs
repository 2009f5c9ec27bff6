/*
 * Declares the inbound email mouse-over detail view, which reuses the full inbound email view
 * model type rather than a separate one.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailView;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InteractionInboundEmailMouseOverDetailView
{
    public interface IInteractionInboundEmailMouseOverDetailView : IView
    {
        IInboundEmailViewModel Model { get; set; }
    }
}
