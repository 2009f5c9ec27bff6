/*
 * Stores the string value as the LCAPort of the current HostInfo, unparsed as text.
 */
using Torravan.Platform.Commons.Collections.Binding;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting LCAPort in Object HostInfo
	internal class EventGetSystemSettingsHostInfoLCAPortAction : IAction
	{
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((HostInfo) ctx.CurrentObject).LCAPort = (string)(val);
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
