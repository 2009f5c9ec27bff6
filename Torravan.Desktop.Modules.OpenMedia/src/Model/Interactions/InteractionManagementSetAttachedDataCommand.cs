/*
 * Checks a string interaction id and a non-empty KeyValueCollection of user data, finds the
 * agent's open-media device, and then asks the open-media service to pull that interaction
 * asynchronously. Before the pull it builds one correlator string by chaining context-manager
 * entries. These are a silent-workflow context tagged InteractionManagementSetAttachedData with
 * the id, the user data, the optional workbins view and the multiple-interactions command context
 * id. That correlator is handed to BeginPull, and the callback passes the same value back when it
 * reports a failed pull. Execute returns true on every early exit and false once the pull has been
 * started.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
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
    /// Declares only CommandParameter, as a System.String; the UserData and WorkbinsView keys that
    /// Execute also reads are not listed in this attribute.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: System.String")]
    internal class InteractionManagementSetAttachedDataCommand : InteractionOpenMediaCommand
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the InteractionManagementSetAttachedDataCommand
        /// </summary>
        /// <param name="container"></param>
        public InteractionManagementSetAttachedDataCommand(IUnityContainer container) : base(container) {}
        #endregion
       
        #region Methods
        /// <summary>
        /// Interaction set attached data command method :
        /// The logic attached to the "SetAttachedData" command.
        /// </summary>
        /// <param name="parameters">The command parameters dictionary. This
        /// dictionary contains a key "CommandParameter" corresponding to the main
        /// parameter of the command : the id of the interaction.
        /// The key "UserData" holds the data to attach, the key "WorkbinsView" the optional workbins view.</param>
        /// <param name="progressUpdater">The given command progress updater object.</param>
        /// <returns>Returns a value indicating whether the command execution
        /// is complete.</returns>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {            
            #region Command Parameter interpretation
            log.Info("InteractionManagementSetAttachedDataCommand");

            // The `as` cast turns a value that is not a string into null, so a wrong type is
            // rejected by the check below exactly like a missing or empty id.
            string interactionId = parameters.TryGetValue("CommandParameter") as string;
            if (string.IsNullOrEmpty(interactionId))
            {
                log.Error("InteractionManagementSetAttachedDataCommand : interactionId in CommandParameter is null or empty ");
                // Returns true after only logging; unlike the missing-device case, nothing is
                // written to the multiple-interactions command context.
                return true;
            }

            KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;
            // Rejects null, a value of another type (null after the cast) and a collection with
            // zero entries, so a pull is never started with nothing to attach.
            if (userData == null || userData.Count == 0)
            {
                log.Error("InteractionManagementSetAttachedDataCommand: UserData is null or empty");
                return true;
            }

            // WorkbinsView is optional and is neither type-checked nor null-checked; whatever it
            // holds, null included, is later stored in the context as is.
            var workbinsView = parameters.TryGetValue("WorkbinsView");
            #endregion

            #region Command Parameter interpretation
            // The device comes from AgentMultimedia.DevicePlace when both are set; only when
            // either is null are the media of the agent's place searched instead.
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
                        // The first open-media entry ends the search even when its own DevicePlace
                        // is null; device then stays null, later media are not tried, and the
                        // check below aborts the command.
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
                // No correlator exists yet, so the failure is recorded through the overload that
                // takes the container and the command parameters.
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, textMessage);
                return true;
            }
            #endregion

            #region OpenMediaService.SetAttachedData
            // Resolved only after the device check, so the early failure paths never touch the
            // context manager.
            IContextManager contextManager = container.Resolve<IContextManager>();
            // Starts at null: the first AddContext call receives no correlator, and each later
            // call is given the previous result and replaces it, so every entry is tied to the one
            // final string.
            string correlatorData = null;
            try
            {
                var silentWorkflowOpenMedia = new SilentWorkflowOpenMediaContext()
                {
                    Id = interactionId,
                    Command = SilentWorkflowOpenMediaCommand.InteractionManagementSetAttachedData
                };
                correlatorData = contextManager.AddContext(correlatorData, "SilentWorkflowOpenMediaContext", silentWorkflowOpenMedia);
                log.Debug("[.OpenMedia.SilentWorkflow.] InteractionManagementSetAttachedDataCommand :   correlatorData [" + correlatorData + "] = SilentWorkflowOpenMediaCommand.InteractionManagementSetAttachedData ");
                // Extra parameters saved in context and can be retrieved in callback
                correlatorData = contextManager.AddContext(correlatorData, "UserData", userData);
                
                correlatorData = contextManager.AddContext(correlatorData, "WorkbinsView", workbinsView);
                
                // Ties the multiple-interactions command context id to the same correlator; the
                // failure calls in the callback and in the catch block pass this correlator back.
                correlatorData = MultipleInteractionsCommandContext.SaveMultipleInteractionsCommandContextIdWithCorrelatorData(contextManager, parameters, correlatorData);

                //Get the client channel to send a request
                 IClientChannel currentChannel = channelService.GetChannel(device);

                 // The 5000 is the pull timeout. An EndPull exception in this callback is caught
                 // and recorded in the context.
                 openMediaService.BeginPull(currentChannel,
                                            device,
                                            interactionId,
                                            null,
                                            null,
                                            5000,
                                            (ar) =>
                                            {
                                                IEnvelope<IOpenMediaInteraction> pullInteractionEnvelope = null;
                                                try
                                                {
                                                    pullInteractionEnvelope = openMediaService.EndPull(ar);
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Nests the translated exception reason inside the
                                                    // ActionFailed text, the same wording the outer
                                                    // catch builds for synchronous errors.
                                                    string exMessage = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Exception", "Text"));
                                                    log.Error("InteractionManagementSetAttachedDataCommand id = " + interactionId + ", Exception ", ex);
                                                    // Uses the TemporaryFailure variant with the
                                                    // captured correlator, whereas failures detected
                                                    // synchronously in Execute call
                                                    // SetSingleInteractionCommandContextFailure.
                                                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextTemporaryFailure(contextManager, correlatorData, parameters, exMessage);
                                                    return;
                                                }
                                                // A null envelope, a missing header or current
                                                // context, and any context state other than Failed
                                                // all fall through without a report from this
                                                // callback.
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
                                                        if (!String.IsNullOrEmpty(pullInteractionEnvelope.Header.Message))
                                                            message = message + " " + pullInteractionEnvelope.Header.Message;
                                                        log.Error("[.OpenMedia.SilentWorkflow.] InteractionManagementSetAttachedDataCommand id = " + interactionId + ", " + message);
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
                log.Error("InteractionManagementSetAttachedDataCommand id = " + interactionId + ", Exception ", e);
                // correlatorData holds whatever the last successful AddContext returned and is
                // still null if the first one threw, so this overload may receive a null
                // correlator.
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(contextManager, correlatorData, parameters, message);
                return true;
            }
            // False tells the caller execution is not complete: the pull has only been started,
            // and its failures reach the context through the callback.
            return false;
            #endregion

        }
        #endregion
    }
}
