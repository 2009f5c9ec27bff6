/*
 * Stores an integer TenantId on the current RequestGetRootCategories by unboxing the value
 * directly. It then sets ListParsed and returns ctx itself.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class RequestGetRootCategoriesTenantIdAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestGetRootCategories)ctx.CurrentObject).TenantId = (int)val;
			ctx.ListParsed = true;
			return ctx;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Only a boxed int or null passes. A numeric string such as one holding a tenant
			// number is rejected.
			return ctx.CurrentObject is RequestGetRootCategories && (val is int || val == null);
		}
	}	
}
