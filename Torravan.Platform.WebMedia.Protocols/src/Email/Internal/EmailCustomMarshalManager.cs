/*
 * Registers one AttachmentCollection.CustomMarshaler instance under the "Attachments" key for both
 * marshalling and unmarshalling.
 */
using Torravan.Platform.WebMedia.Protocols.Email;

namespace Torravan.Platform.WebMedia.Protocols.Email.Internal
{

    class EmailCustomMarshalManager : CustomMarshalManager
    {
        public EmailCustomMarshalManager()
        {
            ICustomMarshaling attachmentCollectionFactory = new AttachmentCollection.CustomMarshaler();
            AddMarshaler("Attachments", attachmentCollectionFactory);
            AddUnMarshaler("Attachments", attachmentCollectionFactory);
        }
    }
}
