/*
 * Registers the attachment-list marshaler under "Attachments" for both marshaling and
 * unmarshaling, so attachments are reshaped on send and on receive.
 */
namespace Torravan.Platform.WebMedia.Protocols.EspEmail.Internal
{
	internal class EspEmailCustomMarshalManager : CustomMarshalManager
	{
		public EspEmailCustomMarshalManager() : base()
		{
			ICustomMarshaling attachmentsList =new EmailAttachmentList.CustomMarshaler();
			this.AddMarshaler("Attachments" , attachmentsList );
			this.AddUnMarshaler("Attachments" , attachmentsList );

		}
	}
}
