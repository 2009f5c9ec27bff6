/*
 * Sets SourceContactId on the MergeDataDetails held by the current context.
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
  class EventMergeListGetMergeDataDetailsSourceContactIdAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// The string is stored directly, so null gives a null SourceContactId. Returning the same
	  /// context keeps later keys on this object.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((MergeDataDetails)ctx.CurrentObject).SourceContactId = (string)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // The two casts in PerformAction rely on both parts of this check.
		  return ctx.CurrentObject is MergeDataDetails
			  && (val is string || val == null);
	  }

	  #endregion
  }
}
