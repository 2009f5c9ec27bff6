/*
 * Copies one string value into the Description of the Attachment that the attachments action put
 * into a child context.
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
	internal class EventGetInteractionContentAttachmentDescriptionAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((Attachment)ctx.CurrentObject).Description = (string)val;
			// The flag is set on the child context, which is the one returned.
			ctx.ListParsed = true;
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Matches only while that Attachment is the current object and the value is a string
			// or null.
			return (ctx.CurrentObject is Attachment) && (val is string || val == null);
		}
	}
}
