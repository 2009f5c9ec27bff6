using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'EventGetDocument' inner attribute 'TheSize'.
	/// </summary>
	class EventGetDocumentTheSizeAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			if (val != null)
				((ContactServer.Events.EventGetDocument)ctx.CurrentObject).TheSize=(NullableInt)(Int32)val;
			// The size is wrapped as NullableInt, so one on the wire of 1024 is stored as
			// NullableInt 1024.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// The size must be a boxed Int32 or null. Other numeric types fail the check rather than
		/// the unboxing cast.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Events.EventGetDocument && (val is Int32 || val==null);
		}
	}
}
