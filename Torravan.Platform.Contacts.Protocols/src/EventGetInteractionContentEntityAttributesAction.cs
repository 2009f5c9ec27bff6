/*
 * Builds the entity attributes of an EventGetInteractionContent in a child context, taking the
 * object from BaseEntityAttributes.Resolve instead of constructing a fixed type, and attaches it
 * to the event.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /**
	 * This code was automatically generated.
	 * Do not modify!
	 */
	internal class EventGetInteractionContentEntityAttributesAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			UnmarshalContext resCtx = ctx.CreateChildContext();
			
			// Resolve is given the parent context, whose current object is still the event, not
			// the new child.
			BaseEntityAttributes value = BaseEntityAttributes.Resolve(ctx);
			resCtx.CurrentObject = value;
			((EventGetInteractionContent)ctx.CurrentObject).EntityAttributes = value;
			
			// Later keys fill the attributes object through this child context.
			return resCtx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is EventGetInteractionContent) && (val is KeyValueCollection || val == null);
		}
	}
}
