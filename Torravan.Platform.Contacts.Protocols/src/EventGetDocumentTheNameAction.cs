using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'EventGetDocument' inner attribute 'TheName'.
	/// </summary>
	class EventGetDocumentTheNameAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Events.EventGetDocument)ctx.CurrentObject).TheName=(String)val;
			// Flags the key parsed. The context object is unchanged.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The wire attribute is 'TheName' and is stored unchanged on the event. Only a string or
		/// null passes.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Events.EventGetDocument && (val is String || val==null);
		}
	}
}
