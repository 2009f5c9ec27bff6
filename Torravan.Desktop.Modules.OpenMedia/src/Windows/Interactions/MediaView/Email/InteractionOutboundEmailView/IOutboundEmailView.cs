/*
 * Declares a sender address with a display name, and the outbound email view, which holds its
 * model and hands out its attachments viewer.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailView
{
    public interface IFromAddress
    {
        string Address { get; set; }

        string DisplayName { get; set; }
    }
    
    public interface IOutboundEmailView : IView
    {
        IOutboundEmailViewModel Model { get; set; }
        IAttachmentView GetAttachmentsViewer();
    }
}
