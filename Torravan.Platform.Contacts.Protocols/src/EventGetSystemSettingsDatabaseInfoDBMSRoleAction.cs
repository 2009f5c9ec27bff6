/*
 * Converts a string value through DataSourceTypeEnumConverter.ToEnum and stores the result as the
 * DBMSRole of the current DatabaseInfo.
 */
using Torravan.Platform.Commons.Collections.Binding;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting DBMSRole in Object DatabaseInfo
	internal class EventGetSystemSettingsDatabaseInfoDBMSRoleAction : IAction
	{
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((DatabaseInfo) ctx.CurrentObject).DBMSRole = DataSourceTypeEnumConverter.ToEnum((string) val);
			ctx.ListParsed = true;
			return ctx;
		}

        /// <summary>
        /// Only string or null values pass, which the cast to string before conversion relies on.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is DatabaseInfo) && 
				((val is string) || (val == null));
		}
	}
}
