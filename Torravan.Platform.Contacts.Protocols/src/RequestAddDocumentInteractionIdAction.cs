using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestAddDocument' inner attribute 'InteractionId'.
	/// </summary>
	class RequestAddDocumentInteractionIdAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestAddDocument)ctx.CurrentObject).InteractionId=(String)val;
			// Marks parsed and keeps the request as the target for its other attributes.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Applies only to a RequestAddDocument, with a string or null interaction id.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestAddDocument && (val is String || val==null);
		}
	}
}
