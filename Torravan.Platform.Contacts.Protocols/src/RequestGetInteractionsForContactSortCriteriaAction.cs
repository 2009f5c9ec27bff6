/*
 * Appends a new SortCriteria to the SortCriteria collection of a RequestGetInteractionsForContact
 * and returns a child context, so the new entry's own fields are filled next.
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
  class RequestGetInteractionsForContactSortCriteriaAction : IAction
  {
	  #region Implementation of IAction

	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		// The collection is created when it is null and reused otherwise, so two matching entries
		// give two SortCriteria in arrival order.
		var l = ((RequestGetInteractionsForContact)ctx.CurrentObject).SortCriteria ??
				(((RequestGetInteractionsForContact)ctx.CurrentObject).SortCriteria = new SortCriteriaCollection());
		UnmarshalContext cctx = ctx.CreateChildContext();
		// A plain new SortCriteria is used, and this method does not read val.
		SortCriteria o = new SortCriteria();
		cctx.CurrentObject = o;
		l.Add(o);
		return cctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  return ctx.CurrentObject is RequestGetInteractionsForContact
			  && (val is KeyValueCollection ||
				val == null);
	  }
	  #endregion
  }
}
