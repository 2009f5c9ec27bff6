using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestRenderFieldCodes' inner attribute 'ContactInteractionProperties' inner attribute 'TimeZone'.
	/// </summary>
	class RequestRenderFieldCodesContactInteractionPropertiesTimeZoneAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactInteractionProperties)ctx.CurrentObject).TimeZone=(String)val;
			// Flags the key consumed.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The time zone is kept as the raw string, with no conversion. A string or null is
		/// accepted.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactInteractionProperties && (val is String || val==null);
		}
	}
}
