/*
 * Adds one new Attribute to the InteractionAttributes list of a ContactInteraction and returns a
 * child context, so the nested key-value data fills that Attribute.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  class EventGetInteractionsForContactContactInteractionInteractionAttributesAction : IAction
  {
	  #region Implementation of IAction

	  public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
	  {
		// The list is created on first use and reused after that, so each call appends one more
		// entry and never replaces the list.
		var l = ((ContactInteraction)ctx.CurrentObject).InteractionAttributes ??
				(((ContactInteraction)ctx.CurrentObject).InteractionAttributes = new InteractionAttributeList());
		// Returning the child context moves later keys onto the new Attribute. This method never
		// reads val.
		UnmarshalContext cctx = ctx.CreateChildContext();
		Attribute o = new Attribute();
		cctx.CurrentObject = o;
		l.Add(o);
		return cctx;
	  }

	  public bool CheckConditions(string key, object val, UnmarshalContext ctx)
	  {
		  return ctx.CurrentObject is ContactInteraction
			  && (val is KeyValueCollection ||
				val == null);
	  }
	  #endregion
  }
}
