/*
 * Handles one entry of an EventGetSystemSettings' Database list. Each call appends a new
 * DatabaseInfo and returns a child context that holds it, so the nested keys of the entry fill
 * that item.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting Database in Object EventGetSystemSettings
	internal class EventGetSystemSettingsDatabaseAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			var interactionsStrings = ((EventGetSystemSettings) ctx.CurrentObject).Database;

			// The list is created only on the first entry and reused after that, so three entries
			// give three DatabaseInfo items.
			if (interactionsStrings == null)
			{
				interactionsStrings = new DatabaseInfoList();
				((EventGetSystemSettings) ctx.CurrentObject).Database = interactionsStrings;
			}

			var childContext = ctx.CreateChildContext();
			childContext.CurrentObject = new DatabaseInfo();
			interactionsStrings.Add((DatabaseInfo) childContext.CurrentObject);

			return childContext;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// PerformAction never reads val; only its type is checked here.
			return (ctx.CurrentObject is EventGetSystemSettings) && 
				((val is KeyValueCollection) || (val == null));
		}
	}
}
