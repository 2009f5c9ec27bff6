using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestRenderFieldCodes' inner attribute 'ContactInteractionProperties' inner attribute 'StartDate'.
	/// </summary>
	class RequestRenderFieldCodesContactInteractionPropertiesStartDateAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactInteractionProperties)ctx.CurrentObject).StartDate=DateTimeConverter.ToDateTime((String)val);
			// Set after the converted date is stored.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The start date arrives as a string. DateTimeConverter.ToDateTime turns it into a date,
		/// so the guard checks for a string, not a DateTime.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactInteractionProperties && (val is String || val==null);
		}
	}
}
