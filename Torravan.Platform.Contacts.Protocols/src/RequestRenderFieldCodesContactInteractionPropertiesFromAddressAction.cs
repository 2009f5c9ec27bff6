using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestRenderFieldCodes' inner attribute 'ContactInteractionProperties' inner attribute 'FromAddress'.
	/// </summary>
	class RequestRenderFieldCodesContactInteractionPropertiesFromAddressAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactInteractionProperties)ctx.CurrentObject).FromAddress=(String)val;
			// Flags the key consumed and returns the same child context.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The sender address follows the same rule: the current object must be
		/// ContactInteractionProperties and the value a string or null.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactInteractionProperties && (val is String || val==null);
		}
	}
}
