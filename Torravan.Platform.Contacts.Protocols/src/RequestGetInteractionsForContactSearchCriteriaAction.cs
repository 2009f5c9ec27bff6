/*
 * Adds one search criterion to a RequestGetInteractionsForContact, builds the concrete criterion
 * from the incoming KeyValueCollection, and continues unmarshaling inside it.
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
  class RequestGetInteractionsForContactSearchCriteriaAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// Unlike the other list actions, the element is not created with new.
	  /// BaseSearchCriteria.Resolve receives the collection itself, and the object it returns is
	  /// added to the list and made the child context's CurrentObject.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		var l = ((RequestGetInteractionsForContact)ctx.CurrentObject).SearchCriteria ??
				(((RequestGetInteractionsForContact)ctx.CurrentObject).SearchCriteria = new SearchCriteriaCollection());
		UnmarshalContext cctx = ctx.CreateChildContext();
		var o = BaseSearchCriteria.Resolve((KeyValueCollection)val);
		cctx.CurrentObject = o;
		l.Add(o);
		return cctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Null also passes here, and PerformAction then passes a null collection to Resolve.
		  return ctx.CurrentObject is RequestGetInteractionsForContact
			  && (val is KeyValueCollection ||
				val == null);
	  }
	  #endregion
  }
}
