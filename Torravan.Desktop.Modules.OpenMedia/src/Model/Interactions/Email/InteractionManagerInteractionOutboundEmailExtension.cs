/*
 * Creates outbound email interactions and handles silent-workflow envelopes for them. Both
 * CreateInteraction overloads resolve an IInteractionOutboundEmail from the container only for
 * Email media with the "email" sub-media and outbound direction, and return null otherwise.
 * SilentWorkflowEvent reads a SilentWorkflowEmailContext stored under the envelope's correlator
 * data. Depending on its command, it starts an asynchronous chain that either deletes the pulled
 * outbound email or pulls the related inbound email for stop processing, then removes the contexts
 * it used. It returns true only in the delete case.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    using System;
    using System.Collections.Generic;
    using Infrastructure;
    using Torravan.Desktop.Infrastructure.DependencyInjection;
    using Torravan.Enterprise.Model.Envelope;
    using Torravan.Enterprise.Model.Interaction;
    using Torravan.Enterprise.Model.Protocol;
    using Infrastructure.Commands;
    using Core.Utils.Context;
    using WPFCommon;
    using Torravan.Platform.Commons.Logging;
    using MediaType = Torravan.Enterprise.Services.Multimedia.MediaType;

    internal class InteractionManagerInteractionOutboundEmailExtension : IInteractionManagerInteractionOpenMediaExtension
    {
        /// <summary>
        /// Used to resolve interactions, the context manager and the command manager each time they
        /// are needed.
        /// </summary>
        private readonly IObjectContainer container;
        private readonly ILogger log;

        public InteractionManagerInteractionOutboundEmailExtension(IObjectContainer container, ILogger log)
        {
            this.container = container;
            this.log = log;
        }

        public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType)
        {
            if ((interactionType.MediaType == MediaType.Email) &&
                (interactionType.SubMediaType == "email") &&
                (interactionType.Direction == MediaDirectionType.Outbound))
            {
                return this.container.Resolve<IInteractionOutboundEmail>();
            }
            return null;
        }

        /// <summary>
        /// The context argument is ignored, so this gives the same result as the single-argument
        /// overload.
        /// </summary>
        public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType, object context)
        {
            if ((interactionType.MediaType == MediaType.Email) &&
                (interactionType.SubMediaType == "email") &&
                (interactionType.Direction == MediaDirectionType.Outbound))
            {
                return this.container.Resolve<IInteractionOutboundEmail>();
            }
            return null;
        }


        public bool SilentWorkflowEvent(IEnvelope<IInteraction> tsp)
        {
            // Without a header or a non-empty correlator there is no context to find, and the
            // method returns false.
            if ((tsp.Header != null) && (!string.IsNullOrEmpty(tsp.Header.CorrelatorData)))
            {
                IContextManager contextManager = container.Resolve<IContextManager>();
                SilentWorkflowEmailContext silentWorkflowEmailContext = contextManager.GetContext(tsp.Header.CorrelatorData, "SilentWorkflowEmailContext") as SilentWorkflowEmailContext;
                if (silentWorkflowEmailContext != null)
                {
                    // Initial Outbound Email pulled : Delete it
                    if (silentWorkflowEmailContext.Command == SilentWorkflowEmailCommand.Delete)
                    {
                        log.Debug("[.Email.SilentWorkflow.] SilentWorkflowEvent... Delete : email has been pulled and then can be deleted");
                        IDictionary<string, object> commandParameters = new Dictionary<string, object>();
                        // The email to delete is the one named in the context, and the envelope
                        // body is passed along as the command parameter.
                        commandParameters.Add("InteractionId", silentWorkflowEmailContext.EmailId);
                        commandParameters.Add("CommandParameter", tsp.Body);

                        string doNotPullParentInbound = contextManager.GetContext(tsp.Header.CorrelatorData, "DoNotPullParentInbound") as string;
                        // Only the exact string "true" adds the flag; any other non-empty value is
                        // left out but still removed below.
                        if (!string.IsNullOrEmpty(doNotPullParentInbound) && doNotPullParentInbound.Equals("true"))
                        {
                            // In Delete below an Ok or Cancel answers is possible, the DoNotPullParentInbound has to be passed to the command delete.
                            commandParameters.Add("DoNotPullParentInbound", "true");
                        }

                        // Reassigned because the helper returns the dictionary that should be used
                        // from here on.
                        commandParameters = MultipleInteractionsCommandContext.AddMultipleInteractionsCommandContextIdToCommandParameters(contextManager, tsp.Header.CorrelatorData, commandParameters);

                        ICommandManager commandManager = container.Resolve<ICommandManager>();
                        IChainOfCommand command = commandManager.GetChainOfCommandByName("InteractionEmailDelete");
                        // The chain runs asynchronously, so everything it needs has already been
                        // copied into the parameters before the contexts are removed below.
                        WPFCommon.Utils.ExecuteAsynchronousCommand(command, commandParameters, null);



                        if (!string.IsNullOrEmpty(doNotPullParentInbound))
                        {
                            contextManager.RemoveContext(tsp.Header.CorrelatorData, "DoNotPullParentInbound");
                        }
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "SilentWorkflowEmailContext");
                        
                        // True means the envelope was consumed by the delete workflow.
                        return true;
                    }
                    // Inbound StopProcessing
                    if (silentWorkflowEmailContext.Command == SilentWorkflowEmailCommand.InboundStopProcessing)
                    {
                        // Only an Initiating envelope triggers the pull; for any other state, the
                        // context stays in place for a later envelope with the same correlator.
                        if (tsp.Header.State == (int)InteractionStateType.Initiating)
                        {
                            log.Debug("[.Email.SilentWorkflow.] SilentWorkflowEvent... PullStopProcessing : pull corresponding inbound email (if any) before stopping it (but outbound email is created!)");
                            IDictionary<string, object> commandParameters = new Dictionary<string, object>();
                            commandParameters.Add("WorkbinId", WorkbinsOptions.Default.GetInProgressWorkbinId("email"));
                            commandParameters.Add("WorkbinOptionName", WorkbinsOptions.Default.GetInProgressWorkbinOptionName("email"));
                            commandParameters.Add("CommandParameter", silentWorkflowEmailContext.EmailId);

                            // A copy with the command switched to StopProcessing is passed to the
                            // pull, which is the command InteractionInboundEmail.Update checks for
                            // when it reads this kind of context.
                            SilentWorkflowEmailContext silentWorkflowEmailContextTmp = new SilentWorkflowEmailContext();
                            silentWorkflowEmailContextTmp.EmailId = silentWorkflowEmailContext.EmailId;
                            silentWorkflowEmailContextTmp.Command = SilentWorkflowEmailCommand.StopProcessing;

                            silentWorkflowEmailContextTmp.DispositionCode = silentWorkflowEmailContext.DispositionCode;
                            
                            silentWorkflowEmailContextTmp.DispositionCodeToSet = silentWorkflowEmailContext.DispositionCodeToSet;
                            silentWorkflowEmailContextTmp.AttachedDataInformation = silentWorkflowEmailContext.AttachedDataInformation;
                            commandParameters.Add("SilentWorkflowEmailContext", silentWorkflowEmailContextTmp);

                            ICommandManager commandManager = container.Resolve<ICommandManager>();
                            IChainOfCommand command = commandManager.GetChainOfCommandByName("InteractionEmailPullFromWorkbinById");
                            WPFCommon.Utils.ExecuteAsynchronousCommand(command, commandParameters, null);
                            
                            contextManager.RemoveContext(tsp.Header.CorrelatorData, "SilentWorkflowEmailContext");
                        }

                        // Returns false even after starting the pull, so only the delete case
                        // reports the event as handled.
                        return false;
                    }
                }
            }
            return false;
        }
    }
}
