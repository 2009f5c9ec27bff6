/*
 * Converts a string value into the CanBeParent flag of the InteractionAttributes in the current
 * context.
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
  class RequestInsertInteractionInteractionAttributesCanBeParentAction : IAction 
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// BoolConverter.ToBool parses the text, and null passes through the string cast unchanged.
	  /// The same context is returned, so later keys stay on this object.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((InteractionAttributes)ctx.CurrentObject).CanBeParent = BoolConverter.ToBool((string)val);
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Both InteractionAttributes and a string or null value are required, because
		  // PerformAction casts both.
		  return ctx.CurrentObject is InteractionAttributes
			  && (val is string || val == null);
	  }

	  #endregion
  }
}
