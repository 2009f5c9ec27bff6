/*
 * Checks a string interaction id and a destination id, finds the agent's open-media device, and
 * then starts an asynchronous pull of that interaction through the open-media service. Before the
 * pull it chains context-manager entries into one correlator string. These are a silent-workflow
 * context tagged PlaceInWorkbin with the id, the multiple-interactions command context id, and the
 * destination id and destination parameter. The correlator is passed to BeginPull, and the
 * callback uses it to record a pull whose context state is Failed as a temporary failure. Execute
 * returns true on each early exit or synchronous exception and false once the pull has been
 * started.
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
    /// Lists three string parameters, CommandParameter, DestinationId and DestinationParameter,
    /// separated by '|'; the line breaks and spaces sit inside the string itself.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: System.String|\r\n                                     DestinationId: System.String|\r\n                                     DestinationParameter: System.String")]
    internal class MoveToWorkbinIdOpenMediaCommand : InteractionOpenMediaCommand
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the MoveToWorkbinIdOpenMediaCommand
        /// </summary>
        /// <param name="container"></param>
		public MoveToWorkbinIdOpenMediaCommand(IUnityContainer container) : base(container) {}
        #endregion
       
        #region Methods
		/// <summary>
		/// Interaction PlaceInWorkbin command  method :
		/// The logic attached to the "PlaceInWorkbin" command.
		/// </summary>
		/// <param name="parameters">The command parameters dictionary. This dictionary contains a key 
		/// "CommandParameter" corresponding to the main parameter of the command : the id of the interaction.
		/// The keys "DestinationId" and "DestinationParameter" define the workbin to place the interaction to.</param>
		/// <param name="progressUpdater">The given command progress updater object.</param>
		/// <returns>Returns a value indicating whether the command execution is complete.</returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {            
            #region Command Parameter interpretation
            log.Info("MoveToWorkbinIdOpenMediaCommand");

            // The `as` cast turns a non-string value into null, so a wrong type is rejected below
            // like a missing or empty id.
            string interactionId = parameters.TryGetValue("CommandParameter") as string;
            if (string.IsNullOrEmpty(interactionId))
            {
                log.Error("MoveToWorkbinIdOpenMediaCommand : interactionId in CommandParameter is null or empty ");
                return true;
            }

            String destinationId = parameters.TryGetValue("DestinationId") as string;
            // A missing or empty destination id ends the command with true after only logging;
            // nothing is recorded in the command context.
            if (String.IsNullOrEmpty(destinationId))
            {
                log.Error("MoveToWorkbinIdOpenMediaCommand DestinationId is Null or Empty");
                return true;
            }

            String destinationParameter = parameters.TryGetValue("DestinationParameter") as string;
            // Unlike DestinationId, a null or empty DestinationParameter is only logged: execution
            // continues and that value is still stored under PlaceInWorkbinDestinationParam.
            if ( String.IsNullOrEmpty(destinationParameter))
            {
                log.Error("MoveToWorkbinIdOpenMediaCommand DestinationParameter is Null or Empty");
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
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, textMessage);
                return true;
            }
            #endregion

            IContextManager contextManager = container.Resolve<IContextManager>();
            // Starts at null; each AddContext call below is given the previous correlator and its
            // result replaces it, so every entry is tied to one final string.
            string correlatorData = null;
            try
            {
                var silentWorkflowOpenMedia = new SilentWorkflowOpenMediaContext()
                {
                    Id = interactionId,
                    Command = SilentWorkflowOpenMediaCommand.PlaceInWorkbin
                };
                correlatorData = contextManager.AddContext(correlatorData, "SilentWorkflowOpenMediaContext", silentWorkflowOpenMedia);
                log.Debug("[.SilentWorkflow.] MoveToWorkbinIdOpenMediaCommand :   correlatorData [" + correlatorData + "] = SilentWorkflowOpenMediaContext.PlaceInWorkbin ");
                // Extra parameters saved in context and can be retrieved in callback
                correlatorData = MultipleInteractionsCommandContext.SaveMultipleInteractionsCommandContextIdWithCorrelatorData(contextManager, parameters, correlatorData);
                // The destination entries are added after the multiple-interactions context id,
                // each taking the correlator returned by the call before.
                correlatorData = contextManager.AddContext(correlatorData, "PlaceInWorkbinDestination", destinationId);
                correlatorData = contextManager.AddContext(correlatorData, "PlaceInWorkbinDestinationParam", destinationParameter);

                //Get the client channel to send a request
                IClientChannel currentChannel = channelService.GetChannel(device);

                // The IsDebugEnabled guard keeps DateTime.Now and the time formatting from running
                // when debug logging is off.
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("BeginPullInteraction Id= {0} started at : {1}", interactionId, DateTime.Now.ToLongTimeString());
                }
                // The pull is only started here; Execute returns false right after, and anything
                // learned about the pull is handled inside the callback.
                openMediaService.BeginPull(currentChannel,
                                           device,
                                           interactionId,
                                           null,
                                           null,
                                           5000,
                                           (ar) =>
                                           {
                                               // This try wraps the whole callback body, so an
                                               // exception from EndPull or from the checks is only
                                               // logged and, unlike the Failed-state case below, is
                                               // not written to the command context.
                                               try
                                           {
                                               if (log.IsDebugEnabled)
                                               {
                                                   log.DebugFormat("BeginPullInteraction Id= {0} Callback called at : {1}", interactionId, DateTime.Now.ToLongTimeString());
                                               }
                                               // EndPull finishes the pull begun above; together
                                               // with the two neighbouring debug lines it yields
                                               // callback-entry and finish times for the same id.
                                               IEnvelope<IOpenMediaInteraction> pullInteractionEnvelope = openMediaService.EndPull(ar);
                                               if (log.IsDebugEnabled)
                                               {
                                                   log.DebugFormat("EndPullInteraction Id= {0} finished at : {1}", interactionId, DateTime.Now.ToLongTimeString());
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
                                                       if (!String.IsNullOrEmpty(pullInteractionEnvelope.Header.Message))
                                                           message = message + " " + pullInteractionEnvelope.Header.Message;
                                                       log.Error("MoveToWorkbinIdOpenMediaCommand id = " + interactionId + ", " + message);
                                                       // Records a temporary failure against the captured
                                                       // correlator, whereas synchronous errors in Execute
                                                       // use SetSingleInteractionCommandContextFailure.
                                                       MultipleInteractionsCommandContext.SetSingleInteractionCommandContextTemporaryFailure(contextManager,
                                                                                                                                       correlatorData, parameters, message);
                                                   }
                                               }
                                           }
                                               catch (Exception ex)
                                               {
                                                   log.Error("MoveToWorkbinIdOpenMediaCommand id Exception:", ex);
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
                log.Error("MoveToWorkbinIdOpenMediaCommand id = " + interactionId + ", Exception ", e);
                // correlatorData holds the last value AddContext returned and is still null if the
                // first call threw, so this overload may receive a null correlator.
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
