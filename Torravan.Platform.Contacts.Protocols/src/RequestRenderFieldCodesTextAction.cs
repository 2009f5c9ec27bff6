using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestRenderFieldCodes' inner attribute 'Text'.
	/// </summary>
	class RequestRenderFieldCodesTextAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestRenderFieldCodes)ctx.CurrentObject).Text=(String)val;
			// Flags the key consumed and keeps the request as the target.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The field-code template text must be a string or null on a RequestRenderFieldCodes.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestRenderFieldCodes && (val is String || val==null);
		}
	}
}
