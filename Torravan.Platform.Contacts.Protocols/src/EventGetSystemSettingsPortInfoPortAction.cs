/*
 * Stores the string value as the Port of the current PortInfo, unparsed as text.
 */
using Torravan.Platform.Commons.Collections.Binding;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting Port in Object PortInfo
	internal class EventGetSystemSettingsPortInfoPortAction : IAction
	{
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((PortInfo) ctx.CurrentObject).Port = (string)(val);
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
