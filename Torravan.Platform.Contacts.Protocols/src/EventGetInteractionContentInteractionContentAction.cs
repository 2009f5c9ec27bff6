/*
 * Creates an empty InteractionContent, stores it on the EventGetInteractionContent and returns a
 * child context pointing at it, so nested keys fill the new object.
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
	internal class EventGetInteractionContentInteractionContentAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			UnmarshalContext resCtx = ctx.CreateChildContext();
			
			// Each call builds a fresh object, replacing any InteractionContent the event held
			// before.
			InteractionContent value = new InteractionContent();
			resCtx.CurrentObject = value;
			((EventGetInteractionContent)ctx.CurrentObject).InteractionContent = value;
			
			return resCtx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Requires the event as current object and a KeyValueCollection or null value.
			return (ctx.CurrentObject is EventGetInteractionContent) && (val is KeyValueCollection || val == null);
		}
	}
}
