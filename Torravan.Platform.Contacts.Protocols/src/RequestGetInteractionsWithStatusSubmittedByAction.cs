/*
 * Copies one string value into the SubmittedBy of the RequestGetInteractionsWithStatus being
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
	internal class RequestGetInteractionsWithStatusSubmittedByAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((RequestGetInteractionsWithStatus)ctx.CurrentObject).SubmittedBy = (string)val;
			ctx.ListParsed = true;
			// The same context is returned, so later keys keep filling this request.
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Requires a RequestGetInteractionsWithStatus as current object and a string or null
			// value.
			return (ctx.CurrentObject is RequestGetInteractionsWithStatus) && (val is string || val == null);
		}
	}
}
