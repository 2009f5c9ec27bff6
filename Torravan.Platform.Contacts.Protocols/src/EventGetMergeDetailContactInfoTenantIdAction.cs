/*
 * Stores an integer TenantId on the current ContactInfo by unboxing the value. It then sets
 * ListParsed and returns ctx itself.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class EventGetMergeDetailContactInfoTenantIdAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactInfo)ctx.CurrentObject).TenantId = (int)val;
			ctx.ListParsed = true;
			return ctx;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// A boxed int or null passes; any other numeric type fails the check.
			return ctx.CurrentObject is ContactInfo && (val is int || val == null);
		}
	}	
}
