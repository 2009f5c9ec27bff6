/*
 * Fills MergeDate on the current EventGetMergeDetail by handing the string value to
 * DateTimeConverter.ToDateTime. It then sets ListParsed and returns the same context.
 */
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class EventGetMergeDetailMergeDateAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventGetMergeDetail)ctx.CurrentObject).MergeDate = DateTimeConverter.ToDateTime((string)val);
			ctx.ListParsed = true;
			return ctx;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// The value must arrive as a string or null; an already typed date value fails this
			// check.
			return ctx.CurrentObject is EventGetMergeDetail && (val is string || val == null);
		}
	}	
}
