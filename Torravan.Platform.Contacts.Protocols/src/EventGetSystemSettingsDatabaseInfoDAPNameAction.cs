/*
 * Stores a string value as the DAPName of the DatabaseInfo that is current in the context.
 */
using Torravan.Platform.Commons.Collections.Binding;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting DAPName in Object DatabaseInfo
	internal class EventGetSystemSettingsDatabaseInfoDAPNameAction : IAction
	{
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((DatabaseInfo) ctx.CurrentObject).DAPName = (string)(val);
			ctx.ListParsed = true;
			return ctx;
		}

        /// <summary>
        /// This check guards the cast in PerformAction: a DatabaseInfo current object and a string
        /// or null value.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is DatabaseInfo) && 
				((val is string) || (val == null));
		}
	}
}
