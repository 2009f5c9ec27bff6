/*
 * Creates an empty InteractionAttributes, stores it on the EventGetInteractionContent and returns
 * a child context pointing at it, so nested keys fill the new object.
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
	internal class EventGetInteractionContentInteractionAttributesAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			UnmarshalContext resCtx = ctx.CreateChildContext();
			
			// Each call builds a fresh object, replacing any InteractionAttributes the event held
			// before.
			InteractionAttributes value = new InteractionAttributes();
			resCtx.CurrentObject = value;
			((EventGetInteractionContent)ctx.CurrentObject).InteractionAttributes = value;
			
			return resCtx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Requires the event as current object and a KeyValueCollection or null value.
			return (ctx.CurrentObject is EventGetInteractionContent) && (val is KeyValueCollection || val == null);
		}
	}
}
