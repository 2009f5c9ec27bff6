/*
 * Stores a KeyValueCollection value whole as the Options of an EventGetSystemSettings, without
 * opening a child context.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting Options in Object EventGetSystemSettings
	internal class EventGetSystemSettingsOptionsAction : IAction
	{
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventGetSystemSettings) ctx.CurrentObject).Options = (KeyValueCollection) val;
			ctx.ListParsed = true;
			return ctx;
		}

        /// <summary>
        /// The cast in PerformAction relies on this check: an EventGetSystemSettings current object
        /// and a KeyValueCollection or null value.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is EventGetSystemSettings) && 
				((val is KeyValueCollection) || (val == null));
		}
	}
}
