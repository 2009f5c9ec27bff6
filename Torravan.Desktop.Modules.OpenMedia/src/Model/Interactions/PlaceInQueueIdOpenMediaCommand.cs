/*
 * Checks a string interaction id and a destination queue id, finds the agent's open-media device,
 * and starts an asynchronous pull of that interaction through the open-media service. Before the
 * pull it chains context-manager entries into one correlator string. These are a silent-workflow
 * context tagged PlaceInQueue with the id, the multiple-interactions command context id, and the
 * queue id under PlaceInQueueDestination. BeginPull carries that correlator, and the callback uses
 * it to record either an EndPull exception or a Failed context state as a temporary failure.
 * Execute returns true on each early exit or synchronous exception and false once the pull has
 * been started.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Device;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Envelope;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// Lists two string parameters, CommandParameter and Destination, separated by '|'; the line
    /// break and spaces sit inside the string itself.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: System.String|\r\n                Destination: System.String")]
    internal class PlaceInQueueIdOpenMediaCommand : InteractionOpenMediaCommand
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the PlaceInQueueIdOpenMediaCommand
        /// </summary>
        /// <param name="container"></param>
        public PlaceInQueueIdOpenMediaCommand(IUnityContainer container) : base(container) {}
        #endregion
       
        #region Methods
        /// <summary>
        /// Interaction place in queue command method :
        /// The logic attached to the "PlaceInQueue" command.
        /// </summary>
        /// <param name="parameters">The command parameters dictionary. This
        /// dictionary contains a key "CommandParameter" corresponding to the main
        /// parameter of the command : the id of the interaction.
        /// The key "Destination" holds the queueId to place the interaction to.</param>
        /// <param name="progressUpdater">The given command progress updater object.</param>
        /// <returns>Returns a value indicating whether the command execution
        /// is complete.</returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {            
            #region Command Parameter interpretation
            log.Info("PlaceInQueueIdOpenMediaCommand");

            // The `as` cast turns a non-string value into null, so a wrong type is rejected below
            // like a missing or empty id.
            string interactionId = parameters.TryGetValue("CommandParameter") as string;
            if (string.IsNullOrEmpty(interactionId))
            {
                log.Error("PlaceInQueueIdOpenMediaCommand : interactionId in CommandParameter is null or empty ");
                return true;
            }

            String queueId = parameters.TryGetValue("Destination") as string;
            // The queue id is required: a null, non-string or empty Destination stops the command
            // before any device lookup.
            if (String.IsNullOrEmpty(queueId))
            {
                log.Error("PlaceInQueueIdOpenMediaCommand queueId is Null or Empty");
                // Returns true after only logging; nothing is written to the multiple-interactions
                // command context on this path.
                return true;
            }
            #endregion


            #region Command Parameter interpretation
            // The device comes from AgentMultimedia.DevicePlace when both are set; only when
            // either is null are the media of the agent's place searched.
            IDevice device = null;

            // Check Initiate Capability and Place CallPlace
            if (AgentMultimedia != null && AgentMultimedia.DevicePlace != null)
            {
                device = AgentMultimedia.DevicePlace;
            }
            else if (Agent != null && Agent.Place != null)
            {
                // find associated media.        
                foreach (IMedia currentMedia in Agent.Place.ListOfMedia)
                {
                    IMediaOpenMedia mediaOpenMedia = currentMedia as IMediaOpenMedia;
                    if (mediaOpenMedia != null)
                    {
                        // The first open-media entry ends the search even if its DevicePlace is
                        // null, leaving device null so the check below aborts; later media are not
                        // tried.
                        device = mediaOpenMedia.AgentMultimedia.DevicePlace;
                        break;
                    }
                }
            }

            if (device == null)
            {
                //Reason 
                string textAbortReason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.NoPlace", "Text");

                //Warning message
                string textMessage = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.CannotPerform", "Text", textAbortReason);
                log.Error(textMessage);
                // No correlator exists yet, so the failure goes through the overload taking the
                // container and the command parameters.
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure( container, parameters, textMessage);
                return true;
            }
            #endregion

            // Resolved only after every check has passed, so the early exits never touch the
            // context manager.
            IContextManager contextManager = container.Resolve<IContextManager>();
            // Starts at null; each AddContext call below is given the previous correlator and its
            // result replaces it, so all entries are tied to one final string.
            string correlatorData = null;
            try
            {
                var silentWorkflowOpenMedia = new SilentWorkflowOpenMediaContext()
                {
                    Id = interactionId,
                    Command = SilentWorkflowOpenMediaCommand.PlaceInQueue
                };
                correlatorData = contextManager.AddContext(correlatorData, "SilentWorkflowOpenMediaContext", silentWorkflowOpenMedia);
                log.Debug("[.SilentWorkflow.] PlaceInQueueIdOpenMediaCommand :   correlatorData [" + correlatorData + "] = SilentWorkflowOpenMediaContext.PlaceInQueue ");
                // Extra parameters saved in context and can be retrieved in callback
                correlatorData = MultipleInteractionsCommandContext.SaveMultipleInteractionsCommandContextIdWithCorrelatorData(contextManager, parameters, correlatorData);
                // The queue id is added last; the callback and the catch block pass this final
                // correlator to their failure calls.
                correlatorData = contextManager.AddContext(correlatorData, "PlaceInQueueDestination", queueId);

                //Get the client channel to send a request
                 IClientChannel currentChannel = channelService.GetChannel(device);

                 // Only the start of the pull happens here; Execute returns false right after, and
                 // failures found later are reported from the callback.
                 openMediaService.BeginPull(currentChannel,
                                            device,
                                            interactionId,
                                            null,
                                            null,
                                            5000,
                                            (ar) =>
                                            {
                                                // An exception thrown by EndPull inside this
                                                // callback is caught here and recorded in the context.
                                                IEnvelope<IOpenMediaInteraction> pullInteractionEnvelope = null;
                                                try
                                                {
                                                    // EndPull finishes the pull begun above; if it
                                                    // throws, the envelope stays null and the catch
                                                    // below handles the failure.
                                                    pullInteractionEnvelope = openMediaService.EndPull(ar);
                                                }
                                                catch (Exception ex)
                                                {
                                                    string exReason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Exception", "Text");
                                                    string exMessage = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", exReason);
                                                    // The translated message itself is the log text,
                                                    // without the interaction id, and is then recorded
                                                    // as a temporary failure.
                                                    log.Error(exMessage, ex);
                                                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextTemporaryFailure(contextManager,
                                                                                                                                    correlatorData, parameters, exMessage);
                                                    // Returning here skips the envelope checks, which
                                                    // would have nothing to inspect after EndPull threw.
                                                    return;
                                                }
                                                // A null envelope, a missing header or current
                                                // context, and any state other than Failed produce
                                                // no report from this callback.
                                                if (pullInteractionEnvelope != null)
                                                {
                                                    if (pullInteractionEnvelope.Header != null &&
                                                        pullInteractionEnvelope.Header.CurrentContext != null &&
                                                        pullInteractionEnvelope.Header.CurrentContext.ContextState == ContextStateType.Failed)
                                                    {
                                                        string reason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.PullFailed", "Text");
                                                        string message = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", reason);
                                                        // The server's header message, when present, is
                                                        // appended after one space: a translated text T and
                                                        // a header message M give "T M".
                                                        if(!String.IsNullOrEmpty(pullInteractionEnvelope.Header.Message))
                                                            message = message + " " + pullInteractionEnvelope.Header.Message;
                                                        log.Error("PlaceInQueueIdOpenMediaCommand id = " + interactionId + ", " + message);
                                                        // The TemporaryFailure variant is used for failures
                                                        // seen in the callback, whereas synchronous errors
                                                        // in Execute use
                                                        // SetSingleInteractionCommandContextFailure.
                                                        MultipleInteractionsCommandContext.SetSingleInteractionCommandContextTemporaryFailure(contextManager,
                                                                                                                                        correlatorData, parameters, message);
                                                    }
                                                }
                                            },
                                            null,
                                            correlatorData
                    );
                
                

            }
            catch (Exception e)
            {
                string reason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Exception", "Text");
                string message = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", reason);
                // Logs the translated message, not the interaction id; correlatorData is still
                // null here if the first AddContext threw.
                log.Error(message, e);
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(contextManager, correlatorData, parameters, message);
                return true;
            }
            // False tells the caller execution is not complete, since only the start of the pull
            // has happened here.
            return false;
        }
        #endregion
    }
}
