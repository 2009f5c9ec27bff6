/*
 * Models an invitation to join another agent's interaction as a conference, and drives both sides
 * from Update. Each envelope refreshes State. The inviting side recognises its own creation by the
 * correlator context, marks itself owner, stores the extended action with the invite manager and
 * starts the send chain. The invited side starts the conference chain once, when the state turns
 * Accepted. The acceptance rules read attached data through GetAttachedData.
 */
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using IInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite
{
    /// <summary>
    /// The invitation interaction ("InternalConferenceInvite" subtype) that carries an internal
    /// conference request between agents. On the inviting side it is queued through
    /// "InteractionInternalConferenceInviteSendInvite"; on the invited side, once accepted, it runs
    /// "InteractionInternalConferenceInviteConferenceAgent" with the parameters its submedia
    /// extension adds.
    /// </summary>
    internal class InteractionInternalConferenceInvite : InteractionOpenMedia, IInteractionInternalConferenceInvite
    {
        // Nothing in the tree names the attached-data keys of a forced-autoanswer or reject-asap
        // invitation; they follow the InternalConferenceInvite* keys of InternalConferenceInviteKey.
        private const string ForcedAutoAnswerKey = "InternalConferenceInviteForcedAutoAnswer";
        private const string TreatmentPriorityKey = "InternalConferenceInviteTreatmentPriority";

        /// <summary>
        /// Set on the first Accepted update, so later updates in the Accepted state do not start
        /// the conference chain again. It is never reset.
        /// </summary>
        private bool conferenceStarted;

        public InteractionInternalConferenceInvite(IUnityContainer container, ILogger log,
                                 IInteractionManager interactionManager,
                                 IEnterpriseServiceProvider entrepriseService,
                                 IAgent agent,
                                 IConfigManager configManager,
                                 IConfigAttachedDataManager configAttachedDataManager)
            : base(container, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
        {
            // log is a field of InteractionOpenMedia; the child logger is named after this class.
            this.log = log.CreateChildLogger("InteractionInternalConferenceInvite");
        }

        public override string Type
        {
            get { return "InteractionInternalConferenceInvite"; }
        }

        public override IFormattedObject EvaluateParty(IParty party)
        {
            return null;
        }

        /// <summary>
        /// Both conditions must hold, so a reject-asap invitation in the Inviting state still
        /// cannot be accepted.
        /// </summary>
        public bool IsItPossibleToAccept
        {
            get { return State == InteractionStateType.Inviting && !MustBeRejected; }
        }

        public bool IsItPossibleToAcceptConference
        {
            // A null or empty OwnerInteractionId makes this false even when plain acceptance is
            // allowed.
            get { return IsItPossibleToAccept && !string.IsNullOrEmpty(GetOwnerInteractionId()); }
        }

        public bool IsOwner { get; set; }

        public bool IsForcedAutoAnswer
        {
            // The comparison ignores case, so "True" and "TRUE" count. A missing or non-string
            // value gives false.
            get { return "true".Equals(GetAttachedData(ForcedAutoAnswerKey) as string, System.StringComparison.OrdinalIgnoreCase); }
        }

        public bool MustBeRejected
        {
            // Unlike the auto-answer flag, this is an exact, case-sensitive match.
            get { return GetAttachedData(TreatmentPriorityKey) as string == "TREATMENT_PRIORITY_REJECT_ASAP"; }
        }

        public string GetOwnerInteractionId()
        {
            return GetAttachedData(InternalConferenceInviteKey.OwnerInteractionId) as string;
        }

        public override void Update(IEnvelope<IInteraction> tsp)
        {
            // The base update runs first. Everything below works on EntrepriseInteractionCurrent
            // and stops when it is null.
            base.Update(tsp);
            if (EntrepriseInteractionCurrent == null) return;
            State = EntrepriseInteractionCurrent.State;
            ICommandManager commandManager = container.Resolve<ICommandManager>();
            IInteractionInternalConferenceInviteManager inviteManager = container.Resolve<IInteractionInternalConferenceInviteManager>();

            // Inviting side: the reply to MakeInteraction carries the context of
            // InteractionChatInviteCreateCommand; its extended action is handed to the manager and
            // the invitation is sent.
            if (tsp.Header != null && !string.IsNullOrEmpty(tsp.Header.CorrelatorData))
            {
                IContextManager contextManager = container.Resolve<IContextManager>();
                // The context is looked up by the envelope's correlator, so only the envelope
                // answering this agent's own create request matches.
                var context = contextManager.GetContext(tsp.Header.CorrelatorData, "CommandInternalConferenceInviteContext") as CommandInternalConferenceInviteContext;
                if (context != null && context.Command == CommandInternalConferenceInviteContextCommand.Create)
                {
                    // The context is removed before acting, so a later envelope with the same
                    // correlator data does not send the invitation twice. IsOwner then also keeps
                    // this side out of the invited branch below.
                    contextManager.RemoveContext(tsp.Header.CorrelatorData, "CommandInternalConferenceInviteContext");
                    IsOwner = true;
                    // The manager gets null when the ExtendedAction entry is not an
                    // IExtendedAction.
                    if (context.Context != null)
                        inviteManager.SetExtendedAction(EntrepriseInteractionCurrent.Id, context.Context.TryGetValue("ExtendedAction") as IExtendedAction);
                    IChainOfCommand sendInvite = commandManager.GetChainOfCommandByName("InteractionInternalConferenceInviteSendInvite");
                    // The chain runs asynchronously and EndExecute is called from the completion
                    // callback. A missing chain is skipped without notice.
                    if (sendInvite != null)
                        sendInvite.BeginExecute(new Dictionary<string, object> { { "CommandParameter", this } }, ar => sendInvite.EndExecute(ar), null);
                }
            }

            // Invited side: once accepted, this agent joins the owner's interaction.
            if (!IsOwner && !conferenceStarted && State == InteractionStateType.Accepted)
            {
                // Set before the chain starts, and it stays set even when the chain or the
                // extension is missing.
                conferenceStarted = true;
                var parameters = new Dictionary<string, object> { { "CommandParameter", this }, { "Destination", Agent.ConfPerson.EmployeeID } };
                // The extension is resolved under the sub-media type name. This lets each
                // sub-media add or change parameters before the conference chain reads them.
                IInteractionInternalConferenceInviteExtension extension = container.Resolve<IInteractionInternalConferenceInviteExtension>(EntrepriseInteractionCurrent.IdType.SubMediaType);
                if (extension != null)
                    extension.UpdateFinalCommandParameters(parameters, this);
                IChainOfCommand conference = commandManager.GetChainOfCommandByName("InteractionInternalConferenceInviteConferenceAgent");
                if (conference != null)
                    conference.BeginExecute(parameters, ar => conference.EndExecute(ar), null);
            }
        }
    }
}
