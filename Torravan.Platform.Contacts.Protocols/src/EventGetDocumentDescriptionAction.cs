using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'EventGetDocument' inner attribute 'Description'.
	/// </summary>
	class EventGetDocumentDescriptionAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Events.EventGetDocument)ctx.CurrentObject).Description=(String)val;
			// Marks parsed and returns the same context for sibling attributes.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The description may be null. Any non-string value is rejected before the cast.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Events.EventGetDocument && (val is String || val==null);
		}
	}
}
