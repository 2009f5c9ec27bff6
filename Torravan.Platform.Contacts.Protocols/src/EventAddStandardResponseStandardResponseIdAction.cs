/*
 * Stores a string value in the StandardResponseId of an EventAddStandardResponse being
 * unmarshaled, once CheckConditions has confirmed the types.
 */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting StandardResponseId in Object  EventAddStandardResponse
	internal class EventAddStandardResponseStandardResponseIdAction : IAction
	{
        /// <summary>
        /// The cast assumes CheckConditions returned true; a null value is stored as null.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventAddStandardResponse) ctx.CurrentObject).StandardResponseId = (string) val;
			// The same context is returned, so the keys that follow still fill this event.
			ctx.ListParsed = true;
			return ctx;
		}

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is EventAddStandardResponse) && 
				((val is string) || (val == null));
		}
	}
}
