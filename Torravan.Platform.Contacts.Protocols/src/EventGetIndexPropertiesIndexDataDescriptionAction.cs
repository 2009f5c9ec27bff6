/*
 * Copies a string value into the Description of the IndexData that ctx currently holds. It then
 * sets ListParsed on ctx and returns that same context.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class EventGetIndexPropertiesIndexDataDescriptionAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((IndexData)ctx.CurrentObject).Description = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Null passes the check, so Description can end up null.
			return ctx.CurrentObject is IndexData && (val is string || val == null);
		}
	}	
}
