using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestRenderFieldCodes' inner attribute 'ContactInteractionProperties' inner attribute 'ToAddress'.
	/// </summary>
	class RequestRenderFieldCodesContactInteractionPropertiesToAddressAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactInteractionProperties)ctx.CurrentObject).ToAddress=(String)val;
			// Flags the key consumed. The child context is returned for further fields.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The destination address is stored as given. Only a string or null on an
		/// interaction-properties object passes.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactInteractionProperties && (val is String || val==null);
		}
	}
}
