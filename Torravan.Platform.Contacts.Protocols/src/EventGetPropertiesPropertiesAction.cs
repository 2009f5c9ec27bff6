/*
 * Stores a KeyValueCollection value whole as the Properties of an EventGetProperties. No child
 * context is opened, so the collection is not parsed into a separate object.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting Properties in Object  EventGetProperties
	internal class EventGetPropertiesPropertiesAction : IAction
	{
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventGetProperties) ctx.CurrentObject).Properties = (KeyValueCollection) val;
			ctx.ListParsed = true;
			return ctx;
		}

        /// <summary>
        /// The cast in PerformAction relies on this check: the current object must be an
        /// EventGetProperties and the value a KeyValueCollection or null.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is EventGetProperties) && 
				((val is KeyValueCollection) || (val == null));
		}
	}
}
