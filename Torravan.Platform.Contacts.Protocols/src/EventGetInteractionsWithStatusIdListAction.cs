/*
 * Appends each string value to the IdList of an EventGetInteractionsWithStatus, creating the
 * StringList on first use.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /**
	 * This code was automatically generated.
	 * Do not modify!
	 */
	internal class EventGetInteractionsWithStatusIdListAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			StringList value = ((EventGetInteractionsWithStatus)ctx.CurrentObject).IdList;
			// Reusing an existing list keeps earlier ids; values "a" then "b" give a two-entry
			// list in that order.
			if (value == null)
			{
				value = new StringList();
				((EventGetInteractionsWithStatus)ctx.CurrentObject).IdList = value;
			}
			
			value.Add((string)val);
			// Returns ctx unchanged and, unlike the scalar setters here, does not set ListParsed.
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is EventGetInteractionsWithStatus) && (val == null || val is string);
		}
	}
}
