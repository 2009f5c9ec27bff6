/*
 * Copies a string value into StandardResponseId on the current RequestGetStandardResponse. It then
 * sets ListParsed and returns the same context.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class RequestGetStandardResponseStandardResponseIdAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestGetStandardResponse)ctx.CurrentObject).StandardResponseId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Null passes the check, so StandardResponseId may be set to null.
			return ctx.CurrentObject is RequestGetStandardResponse && (val is string || val == null);
		}
	}	
}
