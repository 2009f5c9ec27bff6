/*
 * Sets the Timeshift of the current InteractionAttributes from an integer value.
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
  class RequestInsertInteractionInteractionAttributesTimeshiftAction : IAction 
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// No conversion is applied here, so a value of 60 is stored as Timeshift 60. ListParsed is
	  /// set and the same context is returned.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((InteractionAttributes)ctx.CurrentObject).Timeshift = (NullableInt)(int)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Only int or null is accepted, which matches the unboxing in PerformAction.
		  return ctx.CurrentObject is InteractionAttributes
			  && (val is int || val == null);
	  }

	  #endregion
  }
}
