using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestGetDocument' inner attribute 'DocumentId'.
	/// </summary>
	class RequestGetDocumentDocumentIdAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestGetDocument)ctx.CurrentObject).DocumentId=(String)val;
			// Marks the key consumed. Returning the same context keeps RequestGetDocument as the
			// target.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Only a RequestGetDocument with a string or null value qualifies. Any other current
		/// object leaves this action unused for the key.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestGetDocument && (val is String || val==null);
		}
	}
}
