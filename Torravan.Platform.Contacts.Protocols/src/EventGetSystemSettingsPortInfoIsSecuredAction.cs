/*
 * Converts a string value with BoolConverter.ToBool and stores it as IsSecured on the current
 * PortInfo.
 */
using System;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting IsSecured in Object PortInfo
	internal class EventGetSystemSettingsPortInfoIsSecuredAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((PortInfo) ctx.CurrentObject).IsSecured = BoolConverter.ToBool((string)(val));
			ctx.ListParsed = true;
			return ctx;
		}

		/// <summary>
		/// Only string or null values pass, which the cast before conversion relies on.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is PortInfo) && 
				((val is string) || (val == null));
		}
	}
}
