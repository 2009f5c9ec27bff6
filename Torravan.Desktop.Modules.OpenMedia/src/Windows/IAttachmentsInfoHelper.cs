/*
 * Declares lookups for images embedded in email content. Both GetEmbeddedImages and
 * GetEmbeddedImagesDocumentId have an overload for IIWInteractionContent and one for
 * IInteractionEmail: the first returns graphics keyed by string, the second a set of ids. A
 * further method reads embedded images from the email's parent interaction.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;

namespace Torravan.Desktop.Modules.OpenMedia.Windows
{
    public interface IAttachmentsInfoHelper
    {
        IDictionary<string, IAttachmentGraphic> GetEmbeddedImages(IIWInteractionContent interactionContent);

        HashSet<string> GetEmbeddedImagesDocumentId(IIWInteractionContent interactionContent);

        IDictionary<string, IAttachmentGraphic> GetEmbeddedImages(IInteractionEmail interactionEmail);

        IDictionary<string, IAttachmentGraphic> GetEmbeddedImagesFromParentInteraction(IInteractionEmail interactionEmail);

        HashSet<string> GetEmbeddedImagesDocumentId(IInteractionEmail interactionEmail);
    }
}
