/*
 * Command that refreshes the contact information panel and the contact history panel for a given
 * contact. It does this by publishing GenericViewEvent messages through the event aggregator, not
 * by calling the panels directly. It reads the contact, case id and interaction id from the
 * parameter dictionary. It then publishes, in order, a ContactIdChanged and a LoadInformationView
 * action to "ContactInformation", followed by a LoadHistoryView action to "ContactHistory". Each
 * event carries the case id as its Context and a null TargetId.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Event;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Contacts.IWContact;

namespace Torravan.Desktop.Modules.Contacts
{
	/// <summary>
	/// Declares the three parameters the command reads: the contact object, the case id and the
	/// interaction id.
	/// </summary>
	[ElementOfCommand(parameters = @"IWContact: Torravan.Desktop.Modules.Contacts.IWContact.IIWContact, output parameter|
								   CaseId: System.String |
								   InteractionId : 	 System.String")]
	internal class RefreshInformationHistoricPanelCommand : ContactCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RefreshInformationHistoricPanelCommand"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="agent">The agent.</param>
		public RefreshInformationHistoricPanelCommand(IUnityContainer container, IAgent agent)
			: base(container, agent)
		{
		}

		/// <summary>
		/// Executes the specified parameters.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		/// <param name="progress">The progress.</param>
		/// <returns></returns>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Info("RefreshInformationHistoricPanelCommand");

			var eventAggregator = container.Resolve<IEventAggregator>();
			// A missing or wrongly typed contact makes the command return true at once without
			// publishing anything.
			var contact = parameters.TryGetValue<string, object>("IWContact") as IIWContact;
			if (contact == null)
			{
				return true;
			}
			// Case id and interaction id may be null; they are passed on as they are.
			var caseId = parameters.TryGetValue<string, object>("CaseId") as string;
			var interactionId = parameters.TryGetValue<string, object>("InteractionId") as string;

			if (log.IsDebugEnabled)
				log.DebugFormat("RefreshInformationHistoricPanelCommand  Contact:'{0}', InteractionId:'{1}' CaseId:'{2}'", contact.Id, interactionId, caseId);

			// The contact id change is published first, so the information panel receives the new
			// identity before it is asked to load.
			eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
			{
				SourceId = "Command",
				Target = "ContactInformation",
				Context = caseId,
				TargetId = null,
				Action = new[] { new GenericAction { Action = "ContactIdChanged", Parameters = new object[] { interactionId, contact.Id, contact } } }
			});
			eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
			{
				SourceId = "Command",
				Target = "ContactInformation",
				Context = caseId,
				TargetId = null,
				Action = new[] { new GenericAction { Action = "LoadInformationView", Parameters = new object[] { contact } } }
			});
			eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
			{
				SourceId = "Command",
				Target = "ContactHistory",
				Context = caseId,
				TargetId = null,
				Action = new[] { new GenericAction { Action = "LoadHistoryView", Parameters = new object[] { contact } } }
			});
			// False is returned only after all three events have been published.
			return false;
		}
	}
}
