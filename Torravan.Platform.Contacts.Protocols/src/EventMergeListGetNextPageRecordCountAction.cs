/*
 * Copies an integer value into the RecordCount of an EventMergeListGetNextPage.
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
  class EventMergeListGetNextPageRecordCountAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// val is unboxed as int and then converted to NullableInt, so 25 sets RecordCount to 25.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((EventMergeListGetNextPage)ctx.CurrentObject).RecordCount = (NullableInt)(int)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // The value must be an int or null, so a numeric string does not pass.
		  return ctx.CurrentObject is EventMergeListGetNextPage
			  && (val is int || val == null);
	  }

	  #endregion
  }
}
