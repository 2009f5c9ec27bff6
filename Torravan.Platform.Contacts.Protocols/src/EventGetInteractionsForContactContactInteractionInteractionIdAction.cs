/*
 * Copies a string value into the InteractionId of the ContactInteraction being unmarshaled.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  class EventGetInteractionsForContactContactInteractionInteractionIdAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// A null val casts to a null string, so InteractionId becomes null. The same context is
	  /// returned, so the next keys stay on this object.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((ContactInteraction)ctx.CurrentObject).InteractionId = (string)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Guards the casts in PerformAction, which would throw for any other object or value
		  // type.
		  return ctx.CurrentObject is ContactInteraction
			  && (val is string || val == null);
	  }

	  #endregion
  }
}
