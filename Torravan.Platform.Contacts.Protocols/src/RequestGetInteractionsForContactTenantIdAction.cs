/*
 * Reads an integer TenantId for a RequestGetInteractionsForContact and accepts null as an empty
 * value.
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
  class RequestGetInteractionsForContactTenantIdAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// Null is handled explicitly and yields default(NullableInt), while 42 becomes a NullableInt
	  /// holding 42. The int unboxing is reached only for non-null values.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((RequestGetInteractionsForContact)ctx.CurrentObject).TenantId = val == null ? default(NullableInt) : (NullableInt)(int)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Only int or null passes, which matches both branches in PerformAction.
		  return ctx.CurrentObject is RequestGetInteractionsForContact
			  && (val is int || val == null);
	  }

	  #endregion
  }
}
