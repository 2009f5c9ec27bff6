/*
 * Copies a string value into the ContactId property of the current ContactInfo. It then sets
 * ListParsed and returns ctx unchanged.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class EventGetMergeDetailContactInfoIdAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactInfo)ctx.CurrentObject).ContactId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// The check is on ContactInfo, not on the merge event, so this action applies inside
			// the child context holding a ContactInfo.
			return ctx.CurrentObject is ContactInfo && (val is string || val == null);
		}
	}	
}
