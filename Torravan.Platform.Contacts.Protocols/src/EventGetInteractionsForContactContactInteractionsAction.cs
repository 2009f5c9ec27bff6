/*
 * Starts a new ContactInteraction entry under an EventGetInteractionsForContact, creating its
 * ContactInteractions list on first use and returning a child context for the entry's own fields.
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
  class EventGetInteractionsForContactContactInteractionsAction : IAction
  {
	  #region Implementation of IAction

	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		// The ?? assignment creates the list only when it is null, and later calls reuse it. Three
		// matching entries therefore give a list of three ContactInteraction objects.
		var l = ((EventGetInteractionsForContact)ctx.CurrentObject).ContactInteractions ??
				(((EventGetInteractionsForContact)ctx.CurrentObject).ContactInteractions = new ContactInteractionList());
		// The child context's CurrentObject is the new entry, and that is the type the
		// ContactInteraction field actions test for.
		UnmarshalContext cctx = ctx.CreateChildContext();
		ContactInteraction o = new ContactInteraction();
		cctx.CurrentObject = o;
		l.Add(o);
		return cctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  return ctx.CurrentObject is EventGetInteractionsForContact
			  && (val is KeyValueCollection ||
				val == null);
	  }
	  #endregion
  }
}
