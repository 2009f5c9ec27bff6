/*
 * Sets RecordCount on an EventMergeListGet from an integer value.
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
  class EventMergeListGetRecordCountAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// The boxed int is unboxed and wrapped as NullableInt, so 0 is stored as 0. The same context
	  /// is returned.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((EventMergeListGet)ctx.CurrentObject).RecordCount = (NullableInt)(int)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // This is the type guard for both casts in PerformAction.
		  return ctx.CurrentObject is EventMergeListGet
			  && (val is int || val == null);
	  }

	  #endregion
  }
}
