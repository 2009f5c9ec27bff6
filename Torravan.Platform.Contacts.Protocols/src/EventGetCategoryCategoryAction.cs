/*
 * Binds a nested collection to the Category of an EventGetCategory. It opens a child context
 * around a new Category and attaches that Category to the event before any of the Category's own
 * fields are read.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class EventGetCategoryCategoryAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
            UnmarshalContext context = ctx.CreateChildContext();
			Category underlyingCategoryObj = new Category();
			context.CurrentObject = underlyingCategoryObj;
			((EventGetCategory)ctx.CurrentObject).Category = underlyingCategoryObj;
			// The child context, not ctx, is returned. The context that comes back therefore holds
			// the new Category rather than the event.
			return context;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// A null value still passes the check, so the event receives an empty Category.
			return ctx.CurrentObject is EventGetCategory && (val is KeyValueCollection || val == null);
		}
	}	
}
