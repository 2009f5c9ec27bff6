/*
 * Binds an integer value onto the InteractionIndex of the ContactInteraction being unmarshaled,
 * once CheckConditions has confirmed the current object type and the value shape.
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
  class EventGetInteractionsForContactContactInteractionIndexAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// The boxed int is unboxed and wrapped as NullableInt, so a value of 3 sets InteractionIndex
	  /// to 3. The same context is returned, so the next keys keep filling this ContactInteraction.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((ContactInteraction)ctx.CurrentObject).InteractionIndex = (NullableInt)(int)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // The casts in PerformAction depend on this check passing first.
		  return ctx.CurrentObject is ContactInteraction
			  && (val is int || val == null);
	  }

	  #endregion
  }
}
