/*
 * Copies one string value into the TheName property of the Attachment currently being filled
 * inside an EventGetInteractionContent.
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
	internal class EventGetInteractionContentAttachmentTheNameAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((Attachment)ctx.CurrentObject).TheName = (string)val;
			ctx.ListParsed = true;
			// Returning ctx unchanged keeps the remaining attachment keys on this Attachment.
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Requires an Attachment as current object and a string or null value.
			return (ctx.CurrentObject is Attachment) && (val is string || val == null);
		}
	}
}
