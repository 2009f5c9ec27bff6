/*
 * Pulls one email interaction, named by its id, out of a workbin through the open media service,
 * and reports the outcome to the shared multiple-interaction command context. It checks the id and
 * the UCS connection, then builds correlator data with a context marker. It looks up the agent's
 * multimedia device place and pulls on that place's channel. It returns false only after a pull
 * whose envelope is not flagged as an error; every other path returns true.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Tomers.WPF.Localization;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Infrastructure.DependencyInjection;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// The command takes the email id as CommandParameter and an optional WorkbinId, which only
    /// appears in log text.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: System.String|
                WorkbinId: System.String")]
    internal class PullFromWorkbinIdEmailCommand : InteractionEmailCommand
    {
        #region ctor

        public PullFromWorkbinIdEmailCommand(IUnityContainer container)
            : base(container)
        {
        }
        #endregion

        /// <summary>
        /// Returns false to let the chain of commands go on and true to stop it, as the sibling
        /// command's comments state; failures set the shared context before returning true.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PullFromWorkbinIdEmailCommand");

            // A missing or non-string CommandParameter yields null here, and the command then
            // stops the chain without recording any failure context.
            var emailId =
                parameters.TryGetValue("CommandParameter") as string;

            if (string.IsNullOrEmpty(emailId))
            {
                log.Error("PullFromWorkbinIdEmailCommand emailId is Null or Empty");

                return true;
            }

            // Stops the chain when the UCS connection is not open, before any context or device
            // lookup is done.
            if (!IsUcsConnectionOpened("PullFromWorkbinIdEmailCommand", parameters))
                return true;

            var workbinId =
                parameters.TryGetValue("WorkbinId") as string;

            if (string.IsNullOrEmpty(workbinId))
            {
                log.Debug("PullFromWorkbinIdEmailCommand workbinId is Null or Empty");
                // The workbin id is normalised to empty only so the later log lines read cleanly;
                // the pull call below does not use it.
                workbinId = "";
            }

            var warningMessageTarget = parameters.TryGetValue("WarningMessageTarget") as string;
            if (string.IsNullOrEmpty(warningMessageTarget))
            {
                warningMessageTarget = AlertSection.Public;
            }

            try
            {
                // add an attribute when pulling an interaction from a workbin
                var contextManager = container.Resolve<IContextManager>();
                // AddContext starts from null and returns the updated correlator string, so each
                // call must reassign the variable to keep what it added.
                String correlatorData = null;
                // Exactly one marker goes into the correlator: the silent-workflow context when
                // the caller passed one, otherwise an IsInteractionPulled flag set to "true".
                var silentMode = parameters.TryGetValue("SilentWorkflowEmailContext") as SilentWorkflowEmailContext;
                if (silentMode != null)
                {
                    correlatorData = contextManager.AddContext(correlatorData, "SilentWorkflowEmailContext", silentMode);
                    log.Debug("[.Email.] PullFromWorkbinIdEmailCommand :   correlatorData [" + correlatorData + "] = " + silentMode.Command);
                }
                else
                {
                    correlatorData = contextManager.AddContext(correlatorData, "IsInteractionPulled", "true");
                }

                var agentMulti = container.Resolve<IAgentMultimedia>();
                IDevice devicePlace = null;

                // The multimedia agent's place is preferred; the agent's media list is searched
                // only when that place is missing.
                if (agentMulti != null && agentMulti.DevicePlace != null)
                {
                    devicePlace = agentMulti.DevicePlace;
                }
                else
                {
                    var agent = container.Resolve<IAgent>();
                    if (agent != null && agent.Place != null) {
                        // The first medium that is open media supplies the place, and the loop
                        // stops there, so any later open media entries are ignored.
                        foreach (IMedia media in agent.Place.ListOfMedia) {
                            var mediaOpenMedia = media as IMediaOpenMedia;
                            if (mediaOpenMedia != null) {
                                devicePlace = mediaOpenMedia.AgentMultimedia.DevicePlace;
                                break;
                            }
                        }
                    }
                }

                if (devicePlace != null)
                {
                    // Stores the channel in the inherited field before the pull uses it.
                    channel = channelService.GetChannel(devicePlace);
                    IEnvelope<IOpenMediaInteraction> envelope = null;
                    // The pull is by interaction id only, with the correlator data attached, so
                    // the server can see which marker was set.
                    envelope = openMediaService.Pull(channel, devicePlace, emailId, null, null, 5000, correlatorData);

                    // Only an envelope whose current context is in the Error state counts as a
                    // failure; a null envelope, a null header or a null context all fall through
                    // to the success path.
                    if (envelope != null
                        && envelope.Header != null
                        && envelope.Header.CurrentContext != null
                        && envelope.Header.CurrentContext.ContextState == ContextStateType.Error)
                    {
                        var abortedReasonText =
                               Tomers.WPF.Localization.LanguageDictionary.Current.TranslateFormat(
                                                                                 "Warning.ActionAbortedReason.PullFailed",
                                                                                 "Text");
                        var abortedText = Tomers.WPF.Localization.LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed",
                                                                "Text",
                                                                abortedReasonText);
                        // Any server-supplied header message is appended after the localized text,
                        // so the failure shown carries the server's reason.
                        if (!string.IsNullOrEmpty(envelope.Header.Message))
                        {
                            abortedText += " " + envelope.Header.Message;
                        }
                        
                        log.Error("PullFromWorkbinIdEmailCommand id = " + emailId + " from Workbin " + workbinId + ", " + abortedText);
                        MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, abortedText);
                            
                        return true;
                    }
                    // Success is recorded before returning false so callers that handle several
                    // interactions can tally this one.
                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(container, parameters);
                    return false;
                }
                else
                {
                    // With no device place the pull cannot be attempted, so a "no place" failure
                    // is recorded and the chain stops.
                    var abortedReasonText =
                        Tomers.WPF.Localization.LanguageDictionary.Current.TranslateFormat(
                                                                          "Warning.ActionAbortedReason.NoPlace",
                                                                          "Text");
                    var abortedText = Tomers.WPF.Localization.LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.CannotPerform",
                                                            "Text",
                                                            abortedReasonText);
                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, abortedText);
                    log.Warn("PullFromWorkbinIdEmailCommand id = " + emailId + "."+ abortedText);

                    return true;
                }
            }
            catch(Exception e)
            {
                // Exceptions are only logged; no failure context is set here, and the method then
                // stops the chain through the final return.
                log.Error("PullFromWorkbinIdEmailCommand emailId = " + emailId + ", workbinId = " + workbinId + " , Exception " + emailId, e);
            }

            return true;
        }
    }
}
