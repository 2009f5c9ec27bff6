/*
 * Assigns a string or null value to MergeId on the MergeDataDetails being unmarshaled.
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
  class EventMergeListGetMergeDataDetailsMergeIdAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// The value is stored as given with no conversion. ListParsed is set and the same context is
	  /// returned.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((MergeDataDetails)ctx.CurrentObject).MergeId = (string)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Other value types are rejected, so the string cast in PerformAction cannot fail.
		  return ctx.CurrentObject is MergeDataDetails
			  && (val is string || val == null);
	  }

	  #endregion
  }
}
