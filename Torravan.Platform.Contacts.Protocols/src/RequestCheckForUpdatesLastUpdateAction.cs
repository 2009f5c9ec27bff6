/*
 * Sets the LastUpdate of a RequestCheckForUpdates by converting the incoming string with
 * DateTimeConverter.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /**
	 * This code was automatically generated.
	 * Do not modify!
	 */
	internal class RequestCheckForUpdatesLastUpdateAction : IAction
	{
		/// <summary>
		/// The value arrives as text; the conversion to a date happens here, not in the caller.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((RequestCheckForUpdates)ctx.CurrentObject).LastUpdate = DateTimeConverter.ToDateTime((string)val);
			ctx.ListParsed = true;
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Matches a string or null value, the type the converter is given.
			return (ctx.CurrentObject is RequestCheckForUpdates) && (val is string || val == null);
		}
	}
}
