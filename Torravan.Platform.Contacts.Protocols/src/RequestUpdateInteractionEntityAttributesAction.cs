/*
 * Builds the entity attributes of a RequestUpdateInteraction in a child context, taking the object
 * from BaseEntityAttributes.Resolve, and attaches it to the request.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /**
	 * This code was automatically generated.
	 * Do not modify!
	 */
	internal class RequestUpdateInteractionEntityAttributesAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			UnmarshalContext resCtx = ctx.CreateChildContext();
			
			// Resolve is given the parent context, whose current object is still the request, not
			// the new child.
			BaseEntityAttributes value = BaseEntityAttributes.Resolve(ctx);
			resCtx.CurrentObject = value;
			((RequestUpdateInteraction)ctx.CurrentObject).EntityAttributes = value;
			
			// Later keys fill the attributes object through this child context, while the parent
			// keeps the request.
			return resCtx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Requires the request as current object and a KeyValueCollection or null value.
			return (ctx.CurrentObject is RequestUpdateInteraction) && (val is KeyValueCollection || val == null);
		}
	}
}
