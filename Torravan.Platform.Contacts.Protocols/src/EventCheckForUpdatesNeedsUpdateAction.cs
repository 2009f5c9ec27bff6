/*
 * Sets the NeedsUpdate flag of the EventCheckForUpdates being unmarshalled from one string value,
 * converting it with BoolConverter, after CheckConditions has confirmed the current object and
 * value type.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /**
	 * This code was automatically generated.
	 * Do not modify!
	 */
	internal class EventCheckForUpdatesNeedsUpdateAction : IAction
	{
		/// <summary>
		/// The cast relies on CheckConditions having matched; the value goes to the object the
		/// context currently points at.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((EventCheckForUpdates)ctx.CurrentObject).NeedsUpdate = BoolConverter.ToBool((string)val);
			ctx.ListParsed = true;
			// Returning the same context keeps later keys applied to this event.
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is EventCheckForUpdates) && (val is string || val == null);
		}
	}
}
