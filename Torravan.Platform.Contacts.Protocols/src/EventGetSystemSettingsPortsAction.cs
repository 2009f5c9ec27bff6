/*
 * Handles one entry of an EventGetSystemSettings' Ports list. Each call appends a new PortInfo and
 * returns a child context that holds it, so the nested keys of the entry fill that port.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting Ports in Object EventGetSystemSettings
	internal class EventGetSystemSettingsPortsAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			var interactionsStrings = ((EventGetSystemSettings) ctx.CurrentObject).Ports;

			// The list is created only on the first entry and reused after that, so two port
			// entries give two PortInfo items.
			if (interactionsStrings == null)
			{
				interactionsStrings = new PortInfoList();
				((EventGetSystemSettings) ctx.CurrentObject).Ports = interactionsStrings;
			}

			var childContext = ctx.CreateChildContext();
			childContext.CurrentObject = new PortInfo();
			interactionsStrings.Add((PortInfo) childContext.CurrentObject);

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
