/*
 * Copies a string MergeListId into a RequestMergeListGetNextPage.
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
  class RequestMergeListGetNextPageMergeListIdAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// The value is stored unchanged, so null gives a null MergeListId. Returning ctx keeps later
	  /// keys on this request.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((RequestMergeListGetNextPage)ctx.CurrentObject).MergeListId = (string)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Guards the request-type and string casts in PerformAction.
		  return ctx.CurrentObject is RequestMergeListGetNextPage
			  && (val is string || val == null);
	  }

	  #endregion
  }
}
