/*
 * Writes the Reason text of the current MergeDataDetails from a string or null value.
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
  class EventMergeListGetMergeDataDetailsReasonAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// A second matching key overwrites the earlier Reason, because the property is simply
	  /// assigned.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((MergeDataDetails)ctx.CurrentObject).Reason = (string)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // The object type and the value type must both match for this check to pass.
		  return ctx.CurrentObject is MergeDataDetails
			  && (val is string || val == null);
	  }

	  #endregion
  }
}
