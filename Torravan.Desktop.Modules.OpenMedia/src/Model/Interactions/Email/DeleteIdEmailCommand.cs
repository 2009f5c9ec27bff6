/*
 * Asks for an email, identified only by its string id, to be deleted. It records a delete request
 * for that id as correlator data and attaches it to an asynchronous pull of the interaction from
 * the agent's place device. The correlator data is built through the context manager and holds the
 * email context, an optional parent-inbound flag and the multiple-interactions context id. The
 * same correlator data identifies the entry that gets a failure if the pull fails or the setup
 * throws. Returning true stops the calling command chain, and false lets it go on.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Command DeleteIdEmailCommand
    /// </summary>
    ///<category>Commands</category>
    ///<description>Delete the Id Email Command</description>
    ///<seealso cref="Torravan.Desktop.Infrastructure.Commands.CommandArgs"/>    
    /// <example>
    /// The following example illustrates how <c>DeleteIdEmailCommand</c> command can be executed 
    /// in  any container presenter code.
    /// <code>
    /// CommandArgs argsDeleteIdEmail = new CommandArgs(new Dictionary&lt;string, object&gt;()
    /// {
    ///     {"CommandParameter", id},  //it is mandatory to have a string id => emailId
    ///     {"WorkbinId", workbinId}   //it is optional to have a string workbinId
    /// });
    /// Container.Resolve&lt;ICommandFactory&gt;().GetCommand&lt;DeleteIdEmailCommand &gt;().Execute(argsDeleteIdEmail);
    /// </code>
    /// <seealso cref="InteractionCommand.InteractionCommand"/>
    /// </example> 
    [ElementOfCommand(parameters = 
        @"CommandParameter: System.String|
                                    WorkbinId: System.String")]
    class DeleteIdEmailCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteIdEmailCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param> 
        public DeleteIdEmailCommand(IUnityContainer container)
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
            log.Info("DeleteIdEmailCommand");
            // The id must be a string, because the `as` cast turns any other type into null, and
            // null is then handled like a missing id.
            var outboundEmailId = parameters.TryGetValue("CommandParameter") as String;
            // This exit comes before any correlator data exists, so no failure is recorded through
            // the context manager. Only the log records it.
            if (string.IsNullOrEmpty(outboundEmailId))
            {
                log.Error("DeleteIdEmailCommand : outboundEmailId in CommandParameter is null or empty ");
                return true;
            }

            // The inherited connection check gets the whole parameter dictionary. If it fails, the
            // command stops before any context is created.
            if (!IsUcsConnectionOpened("DeleteIdEmailCommand", parameters))
            {
                return true; //shall not proceed
            }

            var workbinId = parameters.TryGetValue("WorkbinId") as String;
            if (string.IsNullOrEmpty(workbinId))
            {
                log.Debug("DeleteIdEmailCommand : workbinId is null or empty ");
                workbinId = "";
            }
            // correlatorData starts as null. Each AddContext call receives the current value and
            // its result replaces it, so the contexts build up in call order. It is declared
            // outside the try so that the catch block can still report a failure against whatever
            // was built before an exception, even if that is still null.
            IContextManager contextManager = Container.Resolve<IContextManager>();
            string correlatorData = null;
            try
            {
                // The Delete command in this context is what separates this pull from pulls made
                // by other email commands that build the same kind of context.
                var silentWorkflowEmailContext = new SilentWorkflowEmailContext() { EmailId = outboundEmailId, Command = SilentWorkflowEmailCommand.Delete };
                correlatorData = contextManager.AddContext(correlatorData, "SilentWorkflowEmailContext", silentWorkflowEmailContext);

                // Only the exact string "true" adds the flag. "True", "TRUE" or a boolean true is
                // skipped, because the `as String` cast and the Equals comparison are both exact.
                var doNotPullParentInbound_str = parameters.TryGetValue("DoNotPullParentInbound") as String;
                if (!string.IsNullOrEmpty(doNotPullParentInbound_str) && doNotPullParentInbound_str.Equals("true"))
                {
                    correlatorData = contextManager.AddContext(correlatorData, "DoNotPullParentInbound", "true");
                }

                // This links the request to a batch entry taken from the parameters, so later
                // success or failure calls on the same correlatorData update that entry.
                correlatorData = MultipleInteractionsCommandContext.SaveMultipleInteractionsCommandContextIdWithCorrelatorData(contextManager, parameters, correlatorData);
                log.Debug("[.Email.SilentWorkflow.] DeleteIdEmailCommand :   correlatorData [" + correlatorData + "] = " + "SilentWorkflowEmailCommand.Delete ");

                // Device lookup order: first the registered multimedia agent's DevicePlace. If
                // that agent or its DevicePlace is null, the agent's place is searched.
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
                        // Only the first open-media medium in the place is used. If its
                        // DevicePlace is null, devicePlace stays null and the no-place branch
                        // runs.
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
                    // The channel goes into the inherited field before the pull, and the pull uses
                    // that same value.
                    channel = channelService.GetChannel(devicePlace);
                    // The pull runs asynchronously. The lambda runs on completion and
                    // correlatorData rides along with the request. The method returns before the
                    // pull finishes, so a pull failure is reported only through the context
                    // manager and never through the return value.
                    openMediaService.BeginPull(channel, devicePlace, outboundEmailId, null, null, 5000,

                                                (ar) =>
                                                {
                                                    try
                                                    {
                                                    var pulledOpenMediaInteraction = openMediaService.EndPull(ar);

                                                    // A returned envelope whose current context is
                                                    // Failed is reported as a temporary failure. Any
                                                    // non-empty header message is added after the
                                                    // translated text.
                                                    if (pulledOpenMediaInteraction != null && pulledOpenMediaInteraction.Header != null
                                                        && pulledOpenMediaInteraction.Header.CurrentContext != null
                                                        && pulledOpenMediaInteraction.Header.CurrentContext.ContextState == ContextStateType.Failed)
                                                    {
                                                        String reason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.PullFailed", "Text");
                                                        String abortedMessage = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", reason);
                                                        if(!string.IsNullOrEmpty(pulledOpenMediaInteraction.Header.Message))
                                                        {
                                                            abortedMessage = abortedMessage + " " + pulledOpenMediaInteraction.Header.Message;
                                                        }
                                                        log.Error("[.Email.SilentWorkflow.] DeleteIdEmailCommand : id = " + outboundEmailId + "... " + abortedMessage);
                                                        MultipleInteractionsCommandContext.SetSingleInteractionCommandContextTemporaryFailure(contextManager, correlatorData, parameters, abortedMessage);
                                                    }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // An exception from EndPull, or from the failure
                                                        // handling above it, is recorded as a plain failure,
                                                        // not a temporary one as in the Failed-context case.
                                                        var exceptionReason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Exception", "Text");
                                                        var abortedException = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", exceptionReason);
                                                        log.Error("[.Email.SilentWorkflow.] DeleteIdEmailCommand : id = " + outboundEmailId + "... " + abortedException + ex);
                                                        MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(contextManager, correlatorData, parameters, abortedException);
                                                    }

                                                }, null, correlatorData);

                    // False here means only that the pull was started, not that the email is gone.
                    return false;
                }
                else
                {
                    // With no device there is nothing to pull from, so the failure is recorded at
                    // once and the chain stops.
                    var noPlace = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.NoPlace", "Text");
                    var abortedNoPlace = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.CannotPerform", "Text", noPlace);
                    log.Error("[.Email.SilentWorkflow.] DeleteIdEmailCommand : id = " + outboundEmailId + "... " + abortedNoPlace);
                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(contextManager, correlatorData, parameters, abortedNoPlace);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // This catches exceptions from building contexts, resolving services or starting
                // the pull. The failure is recorded with whatever correlatorData held when the
                // exception happened.
                var exceptionReason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Exception", "Text");
                var abortedException = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", exceptionReason);

                log.Error("[.Email.SilentWorkflow.] DeleteIdEmailCommand : id = " + outboundEmailId + "... " + abortedException + ex);
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(contextManager, correlatorData, parameters, abortedException);
                return true;
            }
        }
    }
}
