/*
 * Stores a string value as the HostName of the HostInfo that is current in the context.
 */
using Torravan.Platform.Commons.Collections.Binding;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting HostName in Object HostInfo
	internal class EventGetSystemSettingsHostInfoHostNameAction : IAction
	{
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((HostInfo) ctx.CurrentObject).HostName = (string)(val);
			ctx.ListParsed = true;
			return ctx;
		}

        /// <summary>
        /// This check guards the cast in PerformAction: a HostInfo current object and a string or
        /// null value.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is HostInfo) && 
				((val is string) || (val == null));
		}
	}
}
