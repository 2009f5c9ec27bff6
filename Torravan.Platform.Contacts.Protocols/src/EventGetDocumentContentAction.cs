using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'EventGetDocument' inner attribute 'Content'.
	/// </summary>
	class EventGetDocumentContentAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactServer.Events.EventGetDocument)ctx.CurrentObject).Content=(byte[])val;
			// The array reference is assigned as given. The flag marks the key consumed.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Content is raw bytes. The check accepts only a byte array or null, never a string.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactServer.Events.EventGetDocument && (val is byte[] || val==null);
		}
	}
}
