/*
 * Asks for an email, identified by its string id, to be marked done. It records a stop-processing
 * request as correlator data and sends it with an asynchronous pull of the interaction from the
 * agent's place device. The correlator data holds the email context and the multiple-interactions
 * context id, plus an optional message for a missing disposition. Pull problems reported in the
 * callback are recorded through the context manager as temporary failures. A missing device and
 * exceptions thrown during setup are recorded as plain failures. Returning true stops the calling
 * command chain, and false lets it go on.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Command MarkDoneIdEmailCommand
    /// </summary>
    ///<category>Commands</category>
    ///<description>MarkDone the Id Email Command</description>
    ///<seealso cref="Torravan.Desktop.Infrastructure.Commands.CommandArgs"/>    
    /// <example>
    /// The following example illustrates how <c>MarkDoneIdEmailCommand</c> command can be executed 
    /// in  any container presenter code.
    /// <code>
    /// CommandArgs argsMarkDoneIdEmail = new CommandArgs(new Dictionary&lt;string, object&gt;()
    /// {
    ///     {"CommandParameter", id},  //it is mandatory to have a string id => emailId
    ///     {"WorkbinId", workbinId}   //it is optional to have a string workbinId
    /// });
    /// Container.Resolve&lt;ICommandFactory&gt;().GetCommand&lt;MarkDoneIdEmailCommand &gt;().Execute(argsMarkDoneIdEmail);
    /// </code>
    /// <seealso cref="InteractionCommand.InteractionCommand"/>
    /// </example> 
    [ElementOfCommand(parameters =
        @"CommandParameter: System.String|
                WorkbinId: System.String")]
    class MarkDoneIdEmailCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MarkDoneIdEmailCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param> 
        public MarkDoneIdEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Executes the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progressUpdater"></param>
        /// <returns></returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("MarkDoneIdEmailCommand");
            // A non-string CommandParameter becomes null through the `as` cast and ends the
            // command like an empty id. No context failure is recorded, because none exists yet.
            var emailId = parameters.TryGetValue("CommandParameter") as String;
            if (string.IsNullOrEmpty(emailId))
            {
                log.Error("MarkDoneIdEmailCommand : emailId in CommandParameter is null or empty ");
                return true;
            }

            // The inherited connection check gets the parameter dictionary. If it fails, the
            // command stops before any correlator data is built.
            if (!IsUcsConnectionOpened("MarkDoneIdEmailCommand", parameters))
            {
                return true; //shall not proceed
            }

            var workbinId = parameters.TryGetValue("WorkbinId") as String;
            if (string.IsNullOrEmpty(workbinId))
            {
                log.Debug("MarkDoneIdEmailCommand : workbinId is null or empty ");
                workbinId = "";
            }

            // The disposition message is optional. It is added to the correlator data only when it
            // is non-empty.
            var dispositionMissingErrorMessage = parameters.TryGetValue("DispositionMissingErrorMessage") as String;

            IContextManager contextManager = Container.Resolve<IContextManager>();
            // correlatorData is declared outside the try so the catch block can pass the partly
            // built value, possibly null, to the failure call. Each AddContext result replaces it,
            // so the contexts build up in call order.
            string correlatorData = null;
            try
            {
                // The StopProcessing command in this context is what marks the pull as a mark-done
                // request rather than another email action.
                var silentWorkflowEmailContext = new SilentWorkflowEmailContext() { EmailId = emailId, Command = SilentWorkflowEmailCommand.StopProcessing };
                correlatorData = contextManager.AddContext(correlatorData, "SilentWorkflowEmailContext", silentWorkflowEmailContext);

                correlatorData = MultipleInteractionsCommandContext.SaveMultipleInteractionsCommandContextIdWithCorrelatorData(contextManager, parameters, correlatorData);

                if (!string.IsNullOrEmpty(dispositionMissingErrorMessage))
                {
                    // This is added after the multiple-interactions context id, so it goes onto
                    // the correlator data returned by that call.
                    correlatorData = contextManager.AddContext(correlatorData, "DispositionMissingErrorMessage", dispositionMissingErrorMessage);
                }

                log.Debug("[.Email.SilentWorkflow.] MarkDoneIdEmailCommand :   correlatorData [" + correlatorData + "] = " + "SilentWorkflowEmailCommand.StopProcessing ");

                // Device lookup order: first the registered multimedia agent's DevicePlace. If
                // that is missing, the first open-media medium on the agent's place is used. A
                // null DevicePlace on that medium leads to the no-place branch.
                var agentMultimedia = Container.Resolve<IAgentMultimedia>();
                IDevice devicePlace = null;
                if (agentMultimedia != null && agentMultimedia.DevicePlace != null)
                {
                    devicePlace = agentMultimedia.DevicePlace;
                }
                else
                {
                    IAgent agent = Container.Resolve<IAgent>();
                    if (agent != null && agent.Place != null)
                    {
                        foreach (IMedia media in agent.Place.ListOfMedia)
                        {
                            IMediaOpenMedia mediaOpenMedia = media as IMediaOpenMedia;
                            if (mediaOpenMedia != null)
                            {
                                devicePlace = mediaOpenMedia.AgentMultimedia.DevicePlace;
                                break;
                            }
                        }
                    }
                }

                if (devicePlace != null)
                {
                    // The inherited channel field is set from the device and then passed to the
                    // pull.
                    channel = channelService.GetChannel(devicePlace);
                    // The method returns right after starting the pull. The lambda handles the
                    // result later, so neither of its failure paths can change the return value.
                    openMediaService.BeginPull(channel, devicePlace, emailId, null, null, 5000,
                        (ar) =>
                        {
                            Torravan.Enterprise.Model.Envelope.IEnvelope<IOpenMediaInteraction> pulledOpenMediaInteraction;
                            try
                            {
                                // EndPull is wrapped on its own so that an exception at completion
                                // is recorded as a temporary failure. The return then skips the
                                // envelope check, because pulledOpenMediaInteraction was never
                                // assigned.
                                pulledOpenMediaInteraction = openMediaService.EndPull(ar);
                            }
                            catch (Exception ex)
                            {
                                String exMessage = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Exception", "Text"));
                                log.Error("[.Email.SilentWorkflow.] MarkDoneIdEmailCommand : id = " + emailId + "... " + exMessage, ex);
                                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextTemporaryFailure(contextManager, correlatorData, parameters, exMessage);
                                return;
                            }

                            // A Failed current context in the returned envelope is also reported
                            // as a temporary failure, with any non-empty header message added
                            // after the translated text.
                            if (pulledOpenMediaInteraction != null && pulledOpenMediaInteraction.Header != null
                                && pulledOpenMediaInteraction.Header.CurrentContext != null
                              && pulledOpenMediaInteraction.Header.CurrentContext.ContextState == ContextStateType.Failed)
                            {
                                String reason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.PullFailed", "Text");
                                String abortedMessage = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", reason);
                                if (!string.IsNullOrEmpty(pulledOpenMediaInteraction.Header.Message))
                                {
                                    abortedMessage = abortedMessage + " " + pulledOpenMediaInteraction.Header.Message;
                                }
                                log.Error("[.Email.SilentWorkflow.] MarkDoneIdEmailCommand : id = " + emailId + "... " + abortedMessage);
                                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextTemporaryFailure(contextManager, correlatorData, parameters, abortedMessage);
                            }

                        }, null, correlatorData);

                    // False means only that the pull request was started.
                    return false;
                }
                else
                {
                    // With no device the request is never sent, so a plain failure is recorded at
                    // once and the chain stops.
                    var noPlace = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.NoPlace", "Text");
                    var abortedNoPlace = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.CannotPerform", "Text", noPlace);
                    log.Error(abortedNoPlace);
                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(contextManager, correlatorData, parameters, abortedNoPlace);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // This catches exceptions from building contexts, resolving services or starting
                // the pull. The failure is recorded against correlatorData as built so far.
                var exceptionReason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Exception", "Text");
                var abortedException = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", exceptionReason);

                log.Error(abortedException, ex);
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(contextManager, correlatorData, parameters, abortedException);
                return true;
            }
        }
    }
}
