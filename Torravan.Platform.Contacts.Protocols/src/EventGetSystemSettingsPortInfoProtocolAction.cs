/*
 * Stores a string value as the Protocol of the PortInfo that is current in the context.
 */
using Torravan.Platform.Commons.Collections.Binding;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting Protocol in Object PortInfo
	internal class EventGetSystemSettingsPortInfoProtocolAction : IAction
	{
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((PortInfo) ctx.CurrentObject).Protocol = (string)(val);
			ctx.ListParsed = true;
			return ctx;
		}

        /// <summary>
        /// This check guards the cast in PerformAction: a PortInfo current object and a string or
        /// null value.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is PortInfo) && 
				((val is string) || (val == null));
		}
	}
}
