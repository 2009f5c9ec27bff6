/*
 * Declares the inbound email display model: sender, recipient arrays, subject, the sent date as
 * text, the message and structured text, and attachments with their temporary folder, plus Load
 * and Unload. To, From, ReplyTo and Subject are read-only here, while Cc can be set.
 */
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailView
{
    public interface IInboundEmailViewModel
    {
        IInteractionInboundEmail Interaction { get; set; }

        string SentDateStr { get; set; }

        string[] To { get; }
        string From { get; }
        string ReplyTo { get; }
        string[] Cc { get; set; }
        string Subject { get; }

        string MessageText { get; set; }
        string StructuredText { get; set; }

        ObservableCollection<IAttachmentGraphic> Attachments { get; set; }

        string AttachmentsTempFolder { get; set; }

        void Load();
        void Unload();
    }
}
