/*
 * Turns a string value into the HasNext flag of an EventMergeListGetNextPage.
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
  class EventMergeListGetNextPageHasNextAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// The flag arrives as text and BoolConverter.ToBool converts it. The cast to string passes
	  /// null through as null.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((EventMergeListGetNextPage)ctx.CurrentObject).HasNext = BoolConverter.ToBool((string)val);
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Only string or null is accepted, so an integer flag value fails this check.
		  return ctx.CurrentObject is EventMergeListGetNextPage
			  && (val is string || val == null);
	  }

	  #endregion
  }
}
