/*
 * Pulls one open-media interaction by id from the server through the agent's place device, so that
 * later commands in the chain can work on it. Before pulling, it groups the case, bundle, queue,
 * source type, agent id and a pulled flag under one context id, which it passes with the pull. The
 * place comes from AgentMultimedia or, failing that, from the first open-media medium of the
 * agent's place. Each outcome is recorded in the multiple-interactions context referenced by the
 * parameters. A failed pull that is not recorded there is shown as a warning alert. Returning true
 * stops the chain and false continues it.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Extensions;
using Microsoft.Practices.Composite.Events;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// A command that pull an interaction.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: System.String|\r\n                queue: System.String|sourceType: System.String|agentId: System.String")]
    class PullInteractionOpenMediaCommand : InteractionOpenMediaCommand
    {
        /// <summary>
        /// Identifier
        /// </summary>
        private const string interactionId = "CommandParameter";


        /// <summary>
        /// Initializes a new instance of the <see cref="PullInteractionOpenMediaCommand"/> 
        /// class.
        /// </summary>
        /// <param name="container">The container.</param>
        public PullInteractionOpenMediaCommand(IUnityContainer container) :
            base(container)
        {
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="parameters">The command specific parameters.</param>
        /// <param name="progressUpdater">The callback interface to update the progress.</param>
        /// <returns>true if command execution can continue for command chaining.</returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PullInteractionOpenMediaCommand");

            // The interaction id is read from CommandParameter, the key
            // MultipleInteractionsCommand fills for each selected interaction.
            var id = parameters.TryGetValue(interactionId) as string;
            var queue = parameters.TryGetValue("queue") as string;
            var sourceType = parameters.TryGetValue("sourceType") as string;
            var agentId = parameters.TryGetValue("agentId") as string;

            // An empty id skips the pull and records nothing, yet lets the chain continue.
            if (string.IsNullOrEmpty(id))
            {
                log.Debug("[.OpenMedia.] PullInteractionOpenMediaCommand no interactionId in command parameter !");
                return false;
            }

            // newContext starts null, and each AddContext result is fed into the next call, so all
            // values go under the one id that is handed to Pull.
            string newContext = null;
            var contextManager = container.Resolve<IContextManager>();
            // Add Context Uid to view
            var caseUid = parameters.TryGetValue("CaseUid") as string;
            // CaseUid and BundleUid are added only when present.
            if (caseUid != null)
            {
                newContext = contextManager.AddContext(newContext, "CaseUid", caseUid);
                log.Debug("[.OpenMedia.] PullInteractionOpenMediaCommand : Add CaseUidContext to ContextManager... " + caseUid);
            }
            var bundleUid = parameters.TryGetValue("BundleUid") as string;
            if (bundleUid != null)
            {
                newContext = contextManager.AddContext(newContext, "BundleUid", bundleUid);
                log.Debug("[.OpenMedia.] PullInteractionOpenMediaCommand : Add BundleUidContext to ContextManager... " + bundleUid);
            }
            // Queue, source type and agent id are added even when they are null.
            newContext = contextManager.AddContext(newContext, "Queue", queue);
            newContext = contextManager.AddContext(newContext, "SourceType", sourceType);
            newContext = contextManager.AddContext(newContext, "AgentId", agentId);
            newContext = contextManager.AddContext(newContext, "IsInteractionPulled", "true");

            log.Debug("[.OpenMedia.] PullInteractionOpenMediaCommand... try to pull interaction id = " + id);
            var contextService = container.Resolve<IEnterpriseServiceProvider>();
            // The channel service is resolved by name from the enterprise service provider on
            // every run.
            var channelService = contextService.Resolve<IChannelService>("channelService");

            IDevice place = null;
            // Sometimes the property Place is not always set!
            if (AgentMultimedia != null && AgentMultimedia.DevicePlace != null)
            {
                place = AgentMultimedia.DevicePlace;
            }
            else if (Agent != null && Agent.Place != null)
            {
                foreach (var media in Agent.Place.ListOfMedia)
                {
                    // Only the first medium that is an IMediaOpenMedia is used; if none matches,
                    // place stays null.
                    var eOpenMediaMedia = media as Model.Agents.IMediaOpenMedia;
                    if (eOpenMediaMedia != null)
                    {
                        place = eOpenMediaMedia.AgentMultimedia.DevicePlace;
                        break;
                    }
                }
            }

            if (place != null)
            {
                // Pull
                var channel = channelService.GetChannel(place);
                // The pull waits up to 5000 ms. Only a Failed context in the header (the server's
                // error) counts as a failure, so a null response or header is treated as success.
                var response = openMediaService.Pull(channel, place, id, null, null, 5000, newContext);
                // Only a Failed context state is treated as a pull failure.
                if (response != null && response.Header != null && response.Header.CurrentContext != null
                    && response.Header.CurrentContext.ContextState == ContextStateType.Failed)
                {
                    log.Error("[.OpenMedia.] PullInteractionOpenMediaCommand... Pull failed!");
                    // The reason text is translated first and then placed inside the
                    // Warning.OpenAborted text.
                    var complementMessage = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.PullFailed", "Text");
                    var errorMessage = LanguageDictionary.Current.TranslateFormat("Warning.OpenAborted", "Text", complementMessage);
                    // Warning!!! -> does not try Check if it is from an unselected Multiselect. Instead, a pop up warning message is just shown!
                    if (!MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, errorMessage))
                    {
                        // The alert is published only when the failure was not recorded in a
                        // multiple-interactions context.
                        var target = AlertSection.Public;
                        if(parameters != null)
                        {
                            target = parameters.TryGetValue("WarningMessageTarget") as string;
                        }
                        // A missing or empty WarningMessageTarget falls back to the public alert
                        // section.
                        if(string.IsNullOrEmpty(target))
                        {
                            target = AlertSection.Public;
                        }
                        // The alert uses the Warning.OpenAborted id with the reason text as its
                        // parameter, so the text shown matches errorMessage.
                        container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertError(target) { Id = "Warning.OpenAborted", Target = "Text", Parameters = new object[] { complementMessage } });
                    }
                    // After a failed pull the chain always stops, whether the failure went to the
                    // context or to an alert.
                    return true; // break here!
                }
                // Success is recorded only after a pull that was not marked Failed.
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(container, parameters);
                // Go on with the command/chain
                return false;
            }
            else
            {
                // With no place the message uses Warning.ActionAborted.CannotPerform instead of
                // Warning.OpenAborted.
                var complementMessage = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.NoPlace", "Text");
                var errorMessage = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.CannotPerform", "Text", complementMessage);
                log.Warn("[.OpenMedia.] PullInteractionOpenMediaCommand id = " + id + ". " + errorMessage);
                // Warning!!! -> Check if it is from an unselected Multiselect
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, errorMessage);
                // Without a place no alert is published; the failure is only recorded and the
                // chain stops.
                return true; // break here!
            }
        }

    }
}
