/*
 * Declares the inbound email view as an IView holding its model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailView
{
    public interface IInboundEmailView: IView
    {
        IInboundEmailViewModel Model { get; set; }
    }
}
