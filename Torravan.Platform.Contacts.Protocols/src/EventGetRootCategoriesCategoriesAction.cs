/*
 * Builds the Categories list of an EventGetRootCategories one Category per matching nested
 * collection. It creates the list on first use and returns a child context whose current object is
 * the newly added Category.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class EventGetRootCategoriesCategoriesAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			CategoryList catslist = ((EventGetRootCategories)ctx.CurrentObject).Categories;
			// An existing list is reused, so earlier entries survive. Four nested entries give a
			// list of four Category objects.
			if (catslist == null)
			{
				catslist = new CategoryList();
				((EventGetRootCategories)ctx.CurrentObject).Categories = catslist;
			}
		
            UnmarshalContext context = ctx.CreateChildContext();
			context.CurrentObject = new Category();
			// The Category is added before its contents are bound through the child context.
			catslist.Add(((Category)context.CurrentObject));
			return context;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EventGetRootCategories && (val is KeyValueCollection || val == null);
		}
	}	
}
