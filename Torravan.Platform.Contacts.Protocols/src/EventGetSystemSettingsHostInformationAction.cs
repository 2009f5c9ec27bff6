/*
 * Creates an empty HostInfo, makes it the Host of an EventGetSystemSettings, and returns a child
 * context that holds it, so the host fields nested under this key fill it.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting Host in Event EventGetSystemSettings
	internal class EventGetSystemSettingsHostInformationAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// The parent context keeps the event as its current object, and the assignment below
			// depends on that.
			var childContext = ctx.CreateChildContext();

			var obj = new HostInfo();
			childContext.CurrentObject = obj;

			((EventGetSystemSettings) ctx.CurrentObject).Host = obj;

			return childContext;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// val is not read, so a repeated key replaces Host with a new empty HostInfo.
			return (ctx.CurrentObject is EventGetSystemSettings) 
				&& ((val is KeyValueCollection) || (val == null));
		}
	}
}
