/*
 * Stores a string value as the MergeListId of the EventMergeListGet in the current context.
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
  class EventMergeListGetMergeListIdAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// No child context is made because the value is scalar. The method sets ListParsed and
	  /// returns ctx itself.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((EventMergeListGet)ctx.CurrentObject).MergeListId = (string)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Checks the event type and a string or null value before PerformAction casts them.
		  return ctx.CurrentObject is EventMergeListGet
			  && (val is string || val == null);
	  }

	  #endregion
  }
}
