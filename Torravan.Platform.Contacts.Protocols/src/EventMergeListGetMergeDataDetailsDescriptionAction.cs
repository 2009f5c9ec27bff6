/*
 * Stores a string value as the Description of the MergeDataDetails held in the current context.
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
  class EventMergeListGetMergeDataDetailsDescriptionAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// A null val leaves Description null. ListParsed is set and the same context is returned, so
	  /// sibling fields continue on this MergeDataDetails.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((MergeDataDetails)ctx.CurrentObject).Description = (string)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // This must hold before PerformAction runs, because its casts assume these types.
		  return ctx.CurrentObject is MergeDataDetails
			  && (val is string || val == null);
	  }

	  #endregion
  }
}
