/*
 * Handles one entry of a ContactInfo's Attributes list. Each call appends a new AttributesHeader
 * and returns a child context whose current object is that header, so the nested keys of the entry
 * fill it.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting Attributes in Object ContactInfo from EventGetMergeDetail
	internal class EventGetMergeDetailContactInfoAttributesAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			var interactionsStrings = ((ContactInfo) ctx.CurrentObject).Attributes;

			// The list is created only on the first entry and reused after that, so two entries
			// yield a list of two headers.
			if (interactionsStrings == null)
			{
				interactionsStrings = new AttributesList();
				((ContactInfo) ctx.CurrentObject).Attributes = interactionsStrings;
			}

			var childContext = ctx.CreateChildContext();
			childContext.CurrentObject = new AttributesHeader();
			interactionsStrings.Add((AttributesHeader) childContext.CurrentObject);

			return childContext;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// PerformAction never reads val; only its type is checked here.
			return (ctx.CurrentObject is ContactInfo) && 
				((val is KeyValueCollection) || (val == null));
		}
	}
}
