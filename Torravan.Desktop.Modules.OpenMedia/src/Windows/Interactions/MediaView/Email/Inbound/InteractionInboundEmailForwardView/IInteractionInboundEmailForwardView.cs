/*
 * Declares the inbound email forward view, which holds its model and a method returning the view's
 * actual height.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InteractionInboundEmailForwardView
{
    public interface IInteractionInboundEmailForwardView : IView
    {
        IInteractionInboundEmailForwardViewModel Model { get; set; }
        double GetActualHeight();
    }
}
