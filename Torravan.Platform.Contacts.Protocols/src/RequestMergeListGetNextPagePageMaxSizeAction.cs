/*
 * Sets PageMaxSize on a RequestMergeListGetNextPage from an integer value.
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
  class RequestMergeListGetNextPagePageMaxSizeAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// The int is wrapped as NullableInt with no range check here, so 100 becomes PageMaxSize 100
	  /// and 0 stays 0.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((RequestMergeListGetNextPage)ctx.CurrentObject).PageMaxSize = (NullableInt)(int)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Only int or null is accepted, and only when the object is a
		  // RequestMergeListGetNextPage.
		  return ctx.CurrentObject is RequestMergeListGetNextPage
			  && (val is int || val == null);
	  }

	  #endregion
  }
}
