/*
 * Appends one FieldData to the Fields list of the current IndexData each time a matching nested
 * collection arrives. The list is created on first use. The method returns a child context centred
 * on the new element.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class EventGetIndexPropertiesIndexDataFieldsAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			FieldDataList fieldlist = ((IndexData)ctx.CurrentObject).Fields;
			// The first call creates the list, and later calls reuse it. Three nested entries
			// therefore yield one list holding three FieldData objects.
			if (fieldlist == null)
			{
				fieldlist = new FieldDataList();
				((IndexData)ctx.CurrentObject).Fields = fieldlist;
			}
		
            UnmarshalContext context = ctx.CreateChildContext();
			context.CurrentObject = new FieldData();
			// The element joins the list before its own fields are filled in through the returned
			// child context.
			fieldlist.Add((FieldData)context.CurrentObject);
			return context;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return ctx.CurrentObject is IndexData && (val is KeyValueCollection || val == null);
		}
	}	
}
