/*
 * Copies a string value into SourceContactId on the current EventGetMergeDetail. It then sets
 * ListParsed and returns the same context.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class EventGetMergeDetailSourceContactIdAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventGetMergeDetail)ctx.CurrentObject).SourceContactId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Null is admitted, so SourceContactId may be set to null.
			return ctx.CurrentObject is EventGetMergeDetail && (val is string || val == null);
		}
	}	
}
