/*
 * Binds a nested collection to the StandardResponse of an EventGetStandardResponse. It opens a
 * child context around a new StandardResponse, attaches that object to the event, and returns the
 * child so the object becomes the current object there.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class EventGetStandardResponseStandardResponseAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
            UnmarshalContext context = ctx.CreateChildContext();
			StandardResponse underlyingResponseObj = new StandardResponse();
			context.CurrentObject = underlyingResponseObj;
			((EventGetStandardResponse)ctx.CurrentObject).StandardResponse = underlyingResponseObj;
			// Returning the child rather than ctx means the context handed back holds the
			// StandardResponse, not the event.
			return context;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// A null value still leaves an empty StandardResponse on the event.
			return ctx.CurrentObject is EventGetStandardResponse && (val is KeyValueCollection || val == null);
		}
	}	
}
