/*
 * Copies one string value into the InteractionId of the RequestSetInteractionStatus being
 * unmarshalled.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /**
	 * This code was automatically generated.
	 * Do not modify!
	 */
	internal class RequestSetInteractionStatusInteractionIdAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((RequestSetInteractionStatus)ctx.CurrentObject).InteractionId = (string)val;
			ctx.ListParsed = true;
			// The same context is returned, so later keys keep filling this request.
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Requires a RequestSetInteractionStatus as current object and a string or null value.
			return (ctx.CurrentObject is RequestSetInteractionStatus) && (val is string || val == null);
		}
	}
}
