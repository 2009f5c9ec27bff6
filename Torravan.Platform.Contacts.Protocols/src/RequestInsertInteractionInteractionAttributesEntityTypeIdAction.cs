/*
 * Maps an integer value onto the EntityTypeId of the current InteractionAttributes.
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
  class RequestInsertInteractionInteractionAttributesEntityTypeIdAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// This takes two steps: val is unboxed to int and wrapped as NullableInt, then
	  /// EntityTypesEnumConverter.ToEnum converts that value, and the converter's result is what
	  /// gets stored.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((InteractionAttributes)ctx.CurrentObject).EntityTypeId = EntityTypesEnumConverter.ToEnum((NullableInt)(int)val);
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // PerformAction relies on this type check for its casts.
		  return ctx.CurrentObject is InteractionAttributes
			  && (val is int || val == null);
	  }

	  #endregion
  }
}
