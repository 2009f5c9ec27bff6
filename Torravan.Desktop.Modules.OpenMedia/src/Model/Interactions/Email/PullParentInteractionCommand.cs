/*
 * Pulls an open-media interaction by id on behalf of the current agent. It builds a context string
 * from optional case and bundle uids plus queue, source type, agent id and a pulled flag. It then
 * picks the agent's device, gets a channel for it and calls Pull on the open-media service with
 * that context. A Failed context state in the returned envelope is reported through a translated
 * log message.
 */
using System.Collections.Generic;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Device;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.OpenMedia.Windows;
using Torravan.Enterprise.Commons.Collections;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.Callback.Model.Interactions.IInteraction|
                IW_WebcallbackInteractionId: System.String")]
    class PullParentInteractionCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PullParentInteractionCommand(IUnityContainer container) : base(container) { }

        /// <summary>
        /// Pulls an interaction by id from a queue and sends case, bundle and queue details with it
        /// as context. Returns true when there is no device or the server refused the pull, and
        /// false otherwise, including when the id is missing.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PullParentInteractionCommand");

            // The id must arrive as a string under "CommandParameter". Any other object type
            // becomes null and leads to the early false return below.
            string interactionId = parameters.TryGetValue("CommandParameter") as string;
            // Queue, source type and agent id are optional and may be null, yet they are still
            // added to the context further down.
            string queue = parameters.TryGetValue("queue") as string;
            string sourceType = parameters.TryGetValue("sourceType") as string;
            string agentId = parameters.TryGetValue("agentId") as string;

            if (string.IsNullOrEmpty(interactionId))
            {
                log.Debug("[.Email.] PullParentInteractionCommand no interactionId in command parameter !");
                return false;
            }

            //** Manage optional information to set in context
            IContextManager _contextManager = container.Resolve<IContextManager>();
            // The context starts as null. Each AddContext call is given the string returned by the
            // previous call, and the last result is what Pull receives, so a step cannot be
            // skipped without breaking the chain.
            string currentContext = null;

            string caseUid = parameters.TryGetValue("CaseUid") as string;
            // CaseUid and BundleUid are added only when present, unlike the four entries added
            // unconditionally below.
            if (caseUid != null)
            {
                currentContext = _contextManager.AddContext(currentContext, "CaseUid", caseUid);
                log.Debug("[.Email.] PullParentInteractionCommand : Add CaseUidContext to ContextManager... " + caseUid);
            }

            string bundleUid = parameters.TryGetValue("BundleUid") as string;
            if (bundleUid != null)
            {
                currentContext = _contextManager.AddContext(currentContext, "BundleUid", bundleUid);
                log.Debug("[.Email.] PullParentInteractionCommand : Add BundleUidContext to ContextManager... " + bundleUid);
            }

            // Set other optional parameters in case of protocol 
            currentContext = _contextManager.AddContext(currentContext, "Queue", queue);
            currentContext = _contextManager.AddContext(currentContext, "SourceType", sourceType);
            currentContext = _contextManager.AddContext(currentContext, "AgentId", agentId);
            // The pulled flag is always added as the string "true".
            currentContext = _contextManager.AddContext(currentContext, "IsInteractionPulled", "true");

            log.Debug("[.Email.] PullParentInteractionCommand... try to pull interaction id = " + interactionId);
            IAgentMultimedia agentMultimedia = container.Resolve<IAgentMultimedia>();

            IDevice device = null;
            // The multimedia agent's device place is preferred when it exists.
            if (agentMultimedia != null && agentMultimedia.DevicePlace != null)
            {
                device = agentMultimedia.DevicePlace;
            }
            else
            {
                // Otherwise take the device of the first open media found on the agent's place.
                IAgent baseAgent = container.Resolve<IAgent>();
                if (baseAgent != null && baseAgent.Place != null)
                {
                    // Only the first open-media entry in the place's media list is used. If none
                    // is found, the device stays null and the command warns and returns true.
                    foreach (IMedia baseMedia in baseAgent.Place.ListOfMedia)
                    {
                        if (baseMedia is IMediaOpenMedia)
                        {
                            device = ((IMediaOpenMedia)baseMedia).AgentMultimedia.DevicePlace;
                            break;
                        }
                    }
                }
            }

            if (device != null)
            {
                // The channel is stored in an inherited field, so it stays set on this command
                // instance after the call.
                channel = channelService.GetChannel(device);
                // A 5000 timeout is passed to Pull. Only a Failed state (the server's error) is
                // treated as a failure here; a null envelope counts as success.
                IEnvelope<IOpenMediaInteraction> pullEnvelope = openMediaService.Pull(channel, device, interactionId, null, null, 5000, currentContext);
                // Each link of the header chain is checked for null before the state is read. Any
                // state other than Failed falls through to the false return.
                if (pullEnvelope != null && pullEnvelope.Header != null && pullEnvelope.Header.CurrentContext != null
                        && pullEnvelope.Header.CurrentContext.ContextState == ContextStateType.Failed)
                {
                    // The translated pull-failed text is formatted into the generic action-failed
                    // message. The server's own message is appended after a space when it is not
                    // empty.
                    string pullFailedString = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.PullFailed", "Text");
                    string reason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", pullFailedString);
                    if (!string.IsNullOrEmpty(pullEnvelope.Header.Message))
                    {
                        reason += " " + pullEnvelope.Header.Message;
                    }
                    // The failure is only logged here; the caller learns of it through the true
                    // return value.
                    log.Error(reason);

                    return true;
                }
            }
            else
            {
                log.Warn("[.Email.] PullParentInteractionCommand id = " + interactionId + ". Can't pull: There is no place for the agent.");
                return true;
            }

            // Reached after a pull that did not report Failed.
            return false;
        }
    }
}
