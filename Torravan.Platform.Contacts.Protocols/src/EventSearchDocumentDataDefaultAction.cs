/*
 * Acts as a catch-all for DocumentData. Any key with any value, including null, is stored under
 * its own key in the Fields collection, which is created on first use.
 */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class EventSearchDocumentDataDefaultAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// Fields is created once and then reused, so values from later keys accumulate in the
			// same collection.
			if (((DocumentData)ctx.CurrentObject).Fields == null)
			{
				((DocumentData)ctx.CurrentObject).Fields = new KeyValueCollection();
			}
			((DocumentData)ctx.CurrentObject).Fields.Add(key, val);
			ctx.ListParsed = true;
			return ctx;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Only the object type is tested, so this action accepts every key and value type.
			return ctx.CurrentObject is DocumentData;
		}
	}	
}
