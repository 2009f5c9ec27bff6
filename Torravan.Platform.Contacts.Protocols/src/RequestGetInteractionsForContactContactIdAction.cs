/*
 * Copies a string value into the ContactId of a RequestGetInteractionsForContact.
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
  class RequestGetInteractionsForContactContactIdAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// No conversion happens here. The string, or null, is stored, ListParsed is set and the
	  /// unchanged context is returned.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((RequestGetInteractionsForContact)ctx.CurrentObject).ContactId = (string)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // PerformAction assumes this check passed, because its casts would throw for another
		  // object or value type.
		  return ctx.CurrentObject is RequestGetInteractionsForContact
			  && (val is string || val == null);
	  }

	  #endregion
  }
}
