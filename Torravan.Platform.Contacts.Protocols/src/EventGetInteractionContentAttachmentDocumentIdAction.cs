/*
 * Copies one string value into the DocumentId of the Attachment currently being filled inside an
 * EventGetInteractionContent.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /**
	 * This code was automatically generated.
	 * Do not modify!
	 */
	internal class EventGetInteractionContentAttachmentDocumentIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((Attachment)ctx.CurrentObject).DocumentId = (string)val;
			ctx.ListParsed = true;
			// The same child context is returned, so further attachment keys keep targeting this
			// Attachment.
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Requires an Attachment as current object and a string or null value.
			return (ctx.CurrentObject is Attachment) && (val is string || val == null);
		}
	}
}
