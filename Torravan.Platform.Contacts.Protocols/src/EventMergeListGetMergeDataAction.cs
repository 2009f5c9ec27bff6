/*
 * Appends a new MergeDataDetails to the MergeData list of an EventMergeListGet and enters it
 * through a child context, so the MergeDataDetails field actions receive it as CurrentObject.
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
  class EventMergeListGetMergeDataAction : IAction
  {
	  #region Implementation of IAction

	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		// MergeData is created empty only while it is still null, and each call adds exactly one
		// element.
		var l = ((EventMergeListGet)ctx.CurrentObject).MergeData ??
				(((EventMergeListGet)ctx.CurrentObject).MergeData = new MergeDataDetailsList());
		UnmarshalContext cctx = ctx.CreateChildContext();
		MergeDataDetails o = new MergeDataDetails();
		cctx.CurrentObject = o;
		l.Add(o);
		return cctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Null passes as well as a KeyValueCollection, and PerformAction ignores val either way.
		  return ctx.CurrentObject is EventMergeListGet
			  && (val is KeyValueCollection ||
				val == null);
	  }
	  #endregion
  }
}
