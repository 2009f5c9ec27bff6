/*
 * Creates an empty ContactInfo, makes it the DestinationContact of an EventGetMergeDetail, and
 * returns a child context that holds it, so nested keys fill that contact instead of the event.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting DestinationContact in Event EventGetMergeDetail
	internal class EventGetMergeDetailDestinationContactAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			// The parent context keeps the event as its current object, and the assignment below
			// depends on that.
			var childContext = ctx.CreateChildContext();

			var obj = new ContactInfo();
			childContext.CurrentObject = obj;

			((EventGetMergeDetail) ctx.CurrentObject).DestinationContact = obj;

			return childContext;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// val is not read, so a repeated key replaces DestinationContact with a new empty
			// ContactInfo.
			return (ctx.CurrentObject is EventGetMergeDetail) 
				&& ((val is KeyValueCollection) || (val == null));
		}
	}
}
