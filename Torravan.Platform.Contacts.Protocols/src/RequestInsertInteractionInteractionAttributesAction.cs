/*
 * Creates the single InteractionAttributes object of a RequestInsertInteraction and enters it
 * through a child context, so the InteractionAttributes field actions see it as CurrentObject.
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
  class RequestInsertInteractionInteractionAttributesAction : IAction
  {
	  #region Implementation of IAction

	  /// <summary>
	  /// This is a property, not a list. Each call builds a fresh object and assigns it, replacing
	  /// any earlier one, and val is not read.
	  /// </summary>
	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		  UnmarshalContext cctx = ctx.CreateChildContext();
		  InteractionAttributes o = new InteractionAttributes();
		  cctx.CurrentObject = o;
		  ((RequestInsertInteraction)ctx.CurrentObject).InteractionAttributes = o;
		  return cctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  return ctx.CurrentObject is RequestInsertInteraction
			  && (val is KeyValueCollection ||
				val == null);
	  }
	  #endregion
  }
}
