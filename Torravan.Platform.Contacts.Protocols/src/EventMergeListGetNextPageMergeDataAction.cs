/*
 * Adds a new MergeDataDetails to the MergeData list of an EventMergeListGetNextPage and returns a
 * child context focused on it, the same pattern used for EventMergeListGet.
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
  class EventMergeListGetNextPageMergeDataAction : IAction
  {
	  #region Implementation of IAction

	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		// The list is allocated only when MergeData is null, so entries added by earlier calls are
		// kept.
		var l = ((EventMergeListGetNextPage)ctx.CurrentObject).MergeData ??
				(((EventMergeListGetNextPage)ctx.CurrentObject).MergeData = new MergeDataDetailsList());
		// Later keys then fill the fields of the new element.
		UnmarshalContext cctx = ctx.CreateChildContext();
		MergeDataDetails o = new MergeDataDetails();
		cctx.CurrentObject = o;
		l.Add(o);
		return cctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  return ctx.CurrentObject is EventMergeListGetNextPage
			  && (val is KeyValueCollection ||
				val == null);
	  }
	  #endregion
  }
}
