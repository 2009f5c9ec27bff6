/*
 * Starts one new Attachment per attachments entry of an EventGetInteractionContent: it ensures the
 * event has an AttachmentList, appends a fresh Attachment, and returns a child context whose
 * current object is that Attachment, so the Attachment-level actions can match the following keys.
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
	internal class EventGetInteractionContentAttachmentsAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			AttachmentList value = ((EventGetInteractionContent)ctx.CurrentObject).Attachments;
			// The list is created only on first use; later entries append to it, so three entries
			// yield three Attachments in arrival order.
			if (value == null)
			{
				value = new AttachmentList();
				((EventGetInteractionContent)ctx.CurrentObject).Attachments = value;
			}
			UnmarshalContext resCtx = ctx.CreateChildContext();
			resCtx.CurrentObject = new Attachment();
			
			value.Add((Attachment)resCtx.CurrentObject);
			// The child context, not ctx, is returned; the parent keeps the event as its current
			// object.
			return resCtx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is EventGetInteractionContent) && (val is KeyValueCollection || val == null);
		}
	}
}
