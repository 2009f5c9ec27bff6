/*
 * Builds the Indexes list of an EventGetIndexProperties one IndexData at a time. Each matching
 * nested collection creates a new IndexData, adds it to the list and returns a child context on
 * it. The IndexName, Description and Fields actions then act on that IndexData as the current
 * object.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class EventGetIndexPropertiesIndexesAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			IndexList indexlist = ((EventGetIndexProperties)ctx.CurrentObject).Indexes;
			// The list is created only when absent, so entries from earlier calls are kept. Two
			// nested entries produce a list of two IndexData objects.
			if (indexlist == null)
			{
				indexlist = new IndexList();
				((EventGetIndexProperties)ctx.CurrentObject).Indexes = indexlist;
			}

            UnmarshalContext context = ctx.CreateChildContext();
			context.CurrentObject = new IndexData();
			// The element is added empty and is filled through the returned child context.
			indexlist.Add((IndexData)context.CurrentObject);
			return context;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is EventGetIndexProperties && (val is KeyValueCollection || val == null);
		}
	}	
}
