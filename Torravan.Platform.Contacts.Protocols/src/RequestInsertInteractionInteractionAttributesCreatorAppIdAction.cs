/*
 * Stores an integer CreatorAppId on the InteractionAttributes being unmarshaled.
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
  class RequestInsertInteractionInteractionAttributesCreatorAppIdAction : IAction 
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// The boxed int is unboxed and wrapped as NullableInt, so a value of 12 gives CreatorAppId
	  /// 12.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  ((InteractionAttributes)ctx.CurrentObject).CreatorAppId = (NullableInt)(int)val;
		  ctx.ListParsed = true;
		  return ctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  // Only int or null is accepted, so a string holding digits fails the check.
		  return ctx.CurrentObject is InteractionAttributes
			  && (val is int || val == null);
	  }

	  #endregion
  }
}
