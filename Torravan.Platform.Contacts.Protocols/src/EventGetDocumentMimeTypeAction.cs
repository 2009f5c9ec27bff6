using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'EventGetDocument' inner attribute 'MimeType'.
	/// </summary>
	class EventGetDocumentMimeTypeAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Events.EventGetDocument)ctx.CurrentObject).MimeType=(String)val;
			// Marks parsed and keeps EventGetDocument as the target for the remaining document
			// attributes.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Applies only while the current object is an EventGetDocument, with a string or null MIME
		/// type.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Events.EventGetDocument && (val is String || val==null);
		}
	}
}
