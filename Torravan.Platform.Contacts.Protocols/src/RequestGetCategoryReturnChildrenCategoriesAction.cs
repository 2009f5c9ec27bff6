/*
 * Sets ReturnChildrenCategories on the current RequestGetCategory by converting the string value
 * with BoolConverter.ToBool. It then sets ListParsed and returns ctx itself.
 */
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class RequestGetCategoryReturnChildrenCategoriesAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestGetCategory)ctx.CurrentObject).ReturnChildrenCategories = BoolConverter.ToBool((string)val);
			ctx.ListParsed = true;
			return ctx;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// A boxed bool is rejected because it is neither a string nor null. Only strings or
			// null, both of which the string cast accepts, pass.
			return ctx.CurrentObject is RequestGetCategory && (val is string || val == null);
		}
	}	
}
