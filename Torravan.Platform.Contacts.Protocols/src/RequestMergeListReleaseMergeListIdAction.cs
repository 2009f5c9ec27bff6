/*
 * Stores a string MergeListId on a RequestMergeListRelease.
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
  class RequestMergeListReleaseMergeListIdAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// This is a plain assignment, so a later matching key overwrites the earlier value.
	  /// ListParsed is set and the context is returned unchanged.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((RequestMergeListRelease)ctx.CurrentObject).MergeListId = (string)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Matches the casts in PerformAction, which would throw for other types.
		  return ctx.CurrentObject is RequestMergeListRelease
			  && (val is string || val == null);
	  }

	  #endregion
  }
}
