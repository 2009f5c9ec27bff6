/*
 * Converts a string value into the MergeDate of the current MergeDataDetails.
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
  class EventMergeListGetMergeDataDetailsMergeDateAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// DateTimeConverter.ToDateTime does the conversion. The string reaches it unchanged,
	  /// including null when val is null.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((MergeDataDetails)ctx.CurrentObject).MergeDate = DateTimeConverter.ToDateTime((string)val);
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Only string or null values pass, because PerformAction casts val to string before
		  // converting it.
		  return ctx.CurrentObject is MergeDataDetails
			  && (val is string || val == null);
	  }

	  #endregion
  }
}
