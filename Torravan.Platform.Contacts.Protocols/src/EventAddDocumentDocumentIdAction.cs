using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'EventAddDocument' inner attribute 'DocumentId'.
	/// </summary>
	class EventAddDocumentDocumentIdAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Events.EventAddDocument)ctx.CurrentObject).DocumentId=(String)val;
			// Marks parsed and returns the same event context.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Applies only to an EventAddDocument carrying a string or null document id.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Events.EventAddDocument && (val is String || val==null);
		}
	}
}
