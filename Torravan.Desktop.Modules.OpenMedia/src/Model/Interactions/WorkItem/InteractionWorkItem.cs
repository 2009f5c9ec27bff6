/*
 * Models a workitem interaction on top of the generic open-media interaction. Each interaction
 * event goes through Update: the base class applies it first, then the current state is copied, a
 * silent-workflow context carried in the correlator data is consumed, the item may be
 * auto-accepted through the "InteractionWorkItemAccept" chain, the action flags are recomputed by
 * RefreshPossibles, and a placeholder customer party is added if the interaction has none.
 * Changing IsRestoring also recomputes the flags, so they follow both the state and the restore
 * status.
 */
using System;
using Platform = Torravan.Platform;
using Object = System.Object;
using Text = System.Text;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Desktop = Torravan.Desktop;
using Torravan.Desktop.Modules.OpenMedia.DisplayFormat;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core;
using System.Text;
using IInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.WorkItem
{
	/// <summary>
	/// <p>The InteractionWorkItem class provides :
	///    <ul>
	///		<li>The Workitem agent's interaction model.</li>
	///		<li>The user interface to interact with a workitem interaction.</li>
	///		<li>Possible actions for a Workitem interaction.</li>
	///    </ul>
	/// </summary>
	internal class InteractionWorkItem : InteractionOpenMedia, IInteractionWorkItem
	{
		#region Constructors

		/// <summary>
		/// Builds the formatted object used for display before any event arrives, and gives it the
		/// interaction id and a main-party formatted object.
		/// </summary>
		public InteractionWorkItem(IUnityContainer container, ILogger log,
								 IInteractionManager interactionManager,
								 IEnterpriseServiceProvider entrepriseService,
								 IAgent agent,
								 IConfigManager configManager,
								 IConfigAttachedDataManager configAttachedDataManager)
			: base(container, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
		{
			// The child logger replaces whatever logger the base set, so all later output from
			// this class is tagged with its own name.
			this.log = log.CreateChildLogger("InteractionWorkItem");
			this.log.Debug("InteractionWorkItem()");

			// The container is expected to return an object that also implements IFormattedObject,
			// because it is cast to that type just below.
			IFormattedInteractionWorkItem formattedObjectWI = (IFormattedInteractionWorkItem)container.Resolve<DisplayFormat.IFormattedInteractionWorkItem>();
			formattedObjectWI.ConfigManager = ContextualConfigManager;
			FormattedObject = (IFormattedObject)formattedObjectWI;
			FormattedObject.Id = InteractionId;

			// Set the IFormattedParty's extended values for the Main Party
			IFormattedParty mainFormattedParty = (IFormattedParty)container.Resolve<IFormattedParty>();
			formattedObjectWI.MainPartyFormattedObject = mainFormattedParty;
		}

		#endregion Constructors

		#region Public methods

		public override string Type
		{
			get
			{
				return "InteractionWorkItem";
			}
		}

		/// <summary>
		/// Workitems give no formatted object for any party, whatever party is passed.
		/// </summary>
		public override IFormattedObject EvaluateParty(IParty party)
		{
			return null;
		}

		/// <summary>
		/// The task option is checked first, so when it is off the base disposition logic is never
		/// called and the result is false.
		/// </summary>
		public override bool CreateDispositionCode()
		{
			if (coreOptions.Task["InteractionWorkspace.WorkItem.canSetInteractionDisposition"] &&
				base.CreateDispositionCode())
				return true;
			return false;
		}

		#endregion

		#region Internal properties

		/// <summary>
		/// The IsRestoring indicator.
		/// </summary>
		public override bool IsRestoring
		{
			get
			{
				return isRestoring;
			}
			set
			{
				// Flags are recomputed and listeners notified only on a real change, and the
				// recompute runs before the notification so listeners read updated flags.
				if (isRestoring != value)
				{
					isRestoring = value;
					RefreshPossibles("IsRestoring");
					OnPropertyChanged("IsRestoring");
				}
			}
		}
		#endregion Public properties

		#region Update the WorkItem

		/// <summary>
		/// Updates the WorkItem related properties with the interaction event data.
		/// </summary>
		/// <param name="tsp"></param>
		public override void Update(IEnvelope<IInteraction> tsp)
		{
			// The base update runs first because the checks below read
			// EntrepriseInteractionCurrent, which it refreshes from the event.
			base.Update(tsp);

			if (EntrepriseInteractionCurrent != null)
			{
				State = EntrepriseInteractionCurrent.State;

				if (!string.IsNullOrEmpty(tsp.Header.CorrelatorData))
				{
					IContextManager contextManager = container.Resolve<IContextManager>();
					// A MarkDone request on a workitem pushes this context; when it comes back
					// with StopProcessing, the item is flagged so the disposition warning appears
					// when its view opens.
					var silentWorkflowContext = contextManager.GetContext(tsp.Header.CorrelatorData, "SilentWorkflowWorkitemContext") as SilentWorkflowWorkitemContext;
					if (silentWorkflowContext != null && silentWorkflowContext.Command == SilentWorkflowWorkitemCommand.StopProcessing)
					{
						log.Debug("[.WorkItem.SilentWorkflow.] OpenedToSetMandatoryDispositionCode = true... to then display the warning message when email view will be opened ");
						this.OpenedToSetMandatoryDispositionCode = true;
					}

					// Any silent-workflow context is removed once seen, so a later event with the
					// same correlator does not trigger it again.
					if (silentWorkflowContext != null)
					{
						contextManager.RemoveContext(tsp.Header.CorrelatorData, "SilentWorkflowWorkitemContext");
					}
				}

				if (EntrepriseInteractionCurrent.State == InteractionStateType.Accepted)
				{
					IsPending = false;
				}

				// Auto-accept needs all four conditions: the item is Inviting, auto-answer is
				// enabled for its sub media type, the auto-answer timer is zero or less, and the
				// event is a new one or still initiating. A timer of 3, for example, skips this
				// path.
				if (EntrepriseInteractionCurrent.State == InteractionStateType.Inviting &&
					openMediaOptions.WorkItemAutoAnswer(EntrepriseInteractionCurrent.IdType.SubMediaType) &&
					coreOptions.MediaTypeAutoAnswerTimer(EntrepriseInteractionCurrent.IdType.SubMediaType) <= 0 &&
					(((tsp.Header.CurrentContext.Reason & ContextReasonFlag.New) == ContextReasonFlag.New) || (tsp.Header.CurrentContext.ContextState == ContextStateType.Initiating)))
				{
					// The accept chain runs asynchronously, and its result is collected in the
					// callback; a missing chain is simply skipped.
					var command = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionWorkItemAccept");
					if (command != null)
						command.BeginExecute(new Dictionary<string, object> { { "CommandParameter", this } }, ar => command.EndExecute(ar), null);
				}

				RefreshPossibles("State");

				// Adds a single customer party only when the list is empty, so repeated updates
				// never add a second one.
				if (InteractionParties.Count == 0)
				{
					// Add another "dummy" party to be able to access the interaction as a party.
					WorkItemParty party = new WorkItemParty();

					party.Name = "TheParty!!!";

					IFormattedParty formattedParty = (IFormattedParty)container.Resolve<IFormattedParty>();
					formattedParty.RelatedInteraction = this;

					party.InteractionPartyType = InteractionPartyType.Customer;

					party.FormattedObject = (IFormattedObject)formattedParty;

					party.RelatedInteraction = this;

					SetCustomerInformation(party);

					// Needed by the ObjectFormat "Default" format to know how to format the information
					party.FormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;

					// Needed by the ObjectFormat "Default" format
					party.FormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;

					// The contact id comes from the attached data and may be null when the key is
					// absent or not a string.
					party.UserData["ContactId"] = GetAttachedData("ContactId") as String;

					// Finaly add CustomerParty
					InteractionParties.Add(party);
				}
			}
			// Get attached data of event update
			InteractionOpenMediaCorrelatorDataCommand(tsp.Header.CorrelatorData);
		}

		/// <summary>
		/// Derives every action flag from State, IsRestoring and task options. For example, State
		/// Established with IsRestoring false and canOneStepTransfer on gives one-step transfer
		/// true; State Parked makes IsIdle true, so Consult is false.
		/// </summary>
		private void RefreshPossibles(String source)
		{
			bool canBeDoneNow = (State == InteractionStateType.None ||
								  State == InteractionStateType.Initiating ||
								  State == InteractionStateType.Inviting ||
								  State == InteractionStateType.Established ||
								  State == InteractionStateType.Queued);

			this.IsIdle = (State == InteractionStateType.None ||
						  State == InteractionStateType.Parked ||
						  State == InteractionStateType.Alerting ||
						  State == InteractionStateType.Disconnected);

			// PossibleTo ("ToInsertStandardResponse" and "ToOneStepTransfer")
			canBeDoneNow = canBeDoneNow && !IsRestoring;

			// PossibleTo "OneStepTransfer"
			IsItPossibleToOneStepTransfer = canBeDoneNow && openMediaOptions.Task["InteractionWorkspace.WorkItem.canOneStepTransfer"];

			// PossibleTo "MoveToWorkbin"
			bool isInWorkflow = EntrepriseOpenMediaInteractionCurrent.IsInWorkflow;
			// Moving to a workbin depends on the workflow flag of the enterprise interaction
			// rather than on State.
			IsItPossibleToMoveToWorkbin = isInWorkflow && !IsRestoring && openMediaOptions.Task["InteractionWorkspace.WorkItem.canMoveToWorkbin"];

			// PossibleTo "OneStepConference"
			IsItPossibleToOneStepConference = false;

			// PossibleTo "IsItPossibleToMarkDone"
			IsItPossibleToMarkDone = openMediaOptions.Task["InteractionWorkspace.WorkItem.canMarkDone"] && !IsRestoring;

			// PossibleTo "Consult"
			IsItPossibleToConsult = !IsIdle && !IsRestoring;

			// PossibleTo "InsertStandardResponse"
			IsItPossibleToInsertStandardResponse = false;

			// The summary string is built only when debug logging is on, which avoids the extra
			// work on every state change.
			if (log.IsDebugEnabled)
			{
				StringBuilder log_Possible = new StringBuilder();
				AddIsPossibleToString("IsRestoring", log_Possible);
				AddIsPossibleToString("IsItPossibleToOneStepTransfer", log_Possible);
				AddIsPossibleToString("IsItPossibleToMoveToWorkbin", log_Possible);
				AddIsPossibleToString("IsItPossibleToMarkDone", log_Possible);
				AddIsPossibleToString("IsItPossibleToConsult", log_Possible);
				AddIsPossibleToString("IsItPossibleToInsertStandardResponse", log_Possible);
				AddIsPossibleToString("IsItPossibleToCreateDispositionCode", log_Possible);

				// The source name fills the {0} slot, showing whether the refresh came from a
				// state change or from IsRestoring.
				log.DebugFormat("Computed possibles {0},  Interaction:'" + this + "': " + log_Possible.ToString(), source);
			}
		}

		#endregion

		#region WorkItem specific fields

		/// <summary>
		/// Returns null when the formatted object is not a workitem formatter.
		/// </summary>
		IFormattedInteractionWorkItem FormattedInteractionWorkItem
		{
			get
			{
				return FormattedObject as IFormattedInteractionWorkItem;
			}
		}

		#endregion

		/// <summary>
		/// Party type used for the placeholder customer party created in Update; it adds a
		/// change-notifying release-from-conference flag.
		/// </summary>
		public class WorkItemParty : InteractionParty, IInteractionParty, System.ComponentModel.INotifyPropertyChanged
		{
			/// <summary>
			/// Is it possible to release party from Conference.
			/// </summary>
			private bool isItPossibleToReleasePartyFromConference;

			public virtual bool IsItPossibleToReleasePartyFromConference
			{
				get
				{
					return isItPossibleToReleasePartyFromConference;
				}
				set
				{
					// Raises the property event only when the value really changes.
					if (isItPossibleToReleasePartyFromConference != value)
					{
						isItPossibleToReleasePartyFromConference = value;
						OnPropertyChanged("IsItPossibleToReleasePartyFromConference");
					}
				}
			}

			#region Object overrides methods

			/// <summary>
			/// The custom implementation of toString() method.
			/// It gets the name and type of this party.
			/// </summary>
			/// <returns>The custom string representation of Party object.</returns>
			public override string ToString()
			{
				// Reads FormattedObject.FormattedString, so FormattedObject must be set before
				// this is called, as Update does for the placeholder party.
				return string.Format("Name:'{0}' DisplayName:'{1} 'Type:'{2}'", Name, FormattedObject.FormattedString, InteractionPartyType.ToString());
			}

			#endregion
		}
	}
}
