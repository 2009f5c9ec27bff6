/*
 * Stores a string value as the DBMSName of the DatabaseInfo that is current in the context.
 */
using Torravan.Platform.Commons.Collections.Binding;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting DBMSName in Object DatabaseInfo
	internal class EventGetSystemSettingsDatabaseInfoDBMSNameAction : IAction
	{
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((DatabaseInfo) ctx.CurrentObject).DBMSName = (string)(val);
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
