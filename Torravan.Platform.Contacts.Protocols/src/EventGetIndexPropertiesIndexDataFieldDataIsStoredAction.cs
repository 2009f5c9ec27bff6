/*
 * Sets IsStored on the current FieldData by converting the string value with BoolConverter.ToBool.
 * It then sets ListParsed and returns ctx itself rather than a child.
 */
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class EventGetIndexPropertiesIndexDataFieldDataIsStoredAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((FieldData)ctx.CurrentObject).IsStored = BoolConverter.ToBool((string)val);
			ctx.ListParsed = true;
			return ctx;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// A value of any other type, such as a boxed bool, is rejected here because it is
			// neither a string nor null.
			return ctx.CurrentObject is FieldData && (val is string || val == null);
		}
	}	
}
