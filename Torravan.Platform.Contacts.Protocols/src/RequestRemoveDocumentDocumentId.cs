using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestRemoveDocument' inner attribute 'DocumentId'.
	/// </summary>
	class RequestRemoveDocumentDocumentIdAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestRemoveDocument)ctx.CurrentObject).DocumentId=(String)val;
			// Flags the key consumed. The request stays current, so the interaction id can follow.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Applies only to a RequestRemoveDocument, with a string or null document id.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestRemoveDocument && (val is String || val==null);
		}
	}
	/// <summary>
	/// Provides an action to parse a message for the 'RequestRemoveDocument' inner attribute 'InteractionId'.
	/// </summary>
	class RequestRemoveDocumentInteractionIdAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Requests.RequestRemoveDocument)ctx.CurrentObject).InteractionId=(String)val;
			// Flags the key consumed.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The interaction id follows the same rule: the current object must be a
		/// RequestRemoveDocument and the value a string or null.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Requests.RequestRemoveDocument && (val is String || val==null);
		}
	}
}
