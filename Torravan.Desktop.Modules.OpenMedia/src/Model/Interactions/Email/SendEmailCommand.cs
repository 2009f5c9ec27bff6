/*
 * Sends an outbound email through the email service after choosing its queue, optionally attaching
 * a silent-workflow context and optionally taking ownership. The queue is the configured outbound
 * or in-line forward queue unless the email carries input queues of its own. For a final outbound
 * reply, the command registers a SilentWorkflowEmailContext with the context manager; that context
 * tells the parent inbound email to stop processing, and the resulting correlator data is passed
 * to Send. An interim send, flagged by the Interim parameter, skips that context. If an interim
 * send fails, the parent inbound email is moved to the in-progress workbin through a background
 * command chain.
 */
using System.Collections.Generic;
using System.Linq;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.Interaction;
using System;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// SendEmailCommand
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionOutboundEmail|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    internal class SendEmailCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SendEmailCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public SendEmailCommand(IUnityContainer container) : base(container) { }

        /// <summary>
        /// Executes the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progressUpdater">The progress updater.</param>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("SendEmailCommand");

            IInteractionOutboundEmail contextEmailMonitored = parameters.TryGetValue("CommandParameter") as IInteractionOutboundEmail;

            if (contextEmailMonitored == null)
            {
                log.Error("SendEmailCommand SendEmail, no IInteractionOutboundEmail found in CommandParameter");
                return true;
            }

            if (!IsUcsConnectionOpened("SendEmailCommand", contextEmailMonitored))
            {
                return true;
            }

            // Both flags are declared outside the try block so the catch block and the code after
            // it can read them. isError is only ever set while isInterim is true.
            var isInterim = false;
            var isError = false;
            try
            {
                string queueName = OpenMediaOptions.Default.EmailOutboundQueue;
                // In-line forwards get their own configured queue, but either option is still
                // overridden by the email's input queues below.
                if (contextEmailMonitored.IsCreatedFromInLineForwardAction())
                {
                    queueName = OpenMediaOptions.Default.EmailInLineForwardQueue;
                }


                // EntrepriseEmailInteractionCurrent is dereferenced here without a null check.
                // Because this is inside the try block, a null value becomes an exception handled
                // by the catch.
                if (contextEmailMonitored.EntrepriseEmailInteractionCurrent.InputQueues != null)
                {
                    // The queues are copied into a list so __STOP__ can be dropped, and only its
                    // first occurrence is removed. For example, [__STOP__, q1, q2] sends to q1,
                    // while [__STOP__] alone leaves the option queue in place.
                    IList<String> inputQueues = contextEmailMonitored.EntrepriseEmailInteractionCurrent.InputQueues.ToList();
                    if (inputQueues.Contains("__STOP__"))
                    {
                        inputQueues.Remove("__STOP__");
                        log.Debug("[.Email.] SendEmailCommand :  outbound email removes queue '__STOP__' in InputQueues");
                    }
                    if (inputQueues.Count >= 1)
                    {
                        queueName = inputQueues.ElementAt(0);
                        log.Debug("[.Email.] SendEmailCommand :  outbound email InputQueues number = " + inputQueues.Count + ", first queue = " + queueName);
                    }
                }
                else
                {
                    log.Debug("[.Email.] SendEmailCommand :  no outbound email InputQueues, use IW outbound-queue option = " + queueName);
                }

                string correlatorData = null;

                ////////////////////////////////////////////
                // Interim email
                //
                // do not set silentWorkflowEmailContext (x-silent-workflow-...)
                // otherwise the Email will be considered as final
                //
                string isInterimString = parameters.TryGetValue("Interim") as string;
                // Only the exact lowercase string true marks an interim send. Any other value, or
                // a non-string value, is treated as a final send.
                if (!string.IsNullOrEmpty(isInterimString) && isInterimString == "true")
                {
                    isInterim = true;
                }
                else
                {
                    // The silent-workflow context is built only for a final OutboundReply that is
                    // not for QA review, not a resend and not an in-line forward. Every other
                    // final send goes out with null correlator data.
                    if (contextEmailMonitored.EntrepriseEmailInteractionCurrent.IdType != null
                        && contextEmailMonitored.EntrepriseEmailInteractionCurrent.IdType.Subtype == "OutboundReply"
                        && !contextEmailMonitored.IsToBeQAReviewed()
                        && !contextEmailMonitored.IsCreatedFromResendAction()
                        && !contextEmailMonitored.IsCreatedFromInLineForwardAction()
                        )
                    {
                        string dispositionCodeToSet = null;
                        if (contextEmailMonitored.DispositionCode != null
                            && contextEmailMonitored.DispositionCode.SelectedDispositionCodeValue != null)
                        {
                            // The selected value's Name is placed in the context's
                            // DispositionCodeToSet; with no selection it stays null.
                            dispositionCodeToSet = contextEmailMonitored.DispositionCode.SelectedDispositionCodeValue.Name;
                        }

                        ////
                        /// Add AttachedDataInformation to silentWorkflowEmailContext
                        //
                        KeyValueCollection contextAttachedDataInformation = null;
                        // Attached-data enrichment depends on a per-media-type option. When that
                        // option is off, the context receives a null collection.
                        if (OpenMediaOptions.Default.InteractionAttachedDataInformationIsEnable(contextEmailMonitored.MediaType))
                        {
                            log.Debug("[.Email.] SendEmailCommand :   InteractionAttachedDataInformationIsEnable...");
                            contextAttachedDataInformation = contextEmailMonitored.AttachedDataInformation;
                            if (contextEmailMonitored.DispositionCode != null)
                            {
                                // disposition-code
                                log.Debug("[.Email.] SendEmailCommand :   InteractionAttachedDataInformationIsEnable... add DispositionCode to AttachedDataInformation");
                                // Entries are added to the collection returned by
                                // AttachedDataInformation, starting with the disposition code's
                                // key name and label.
                                contextAttachedDataInformation.Add("DispositionCode.Key", contextEmailMonitored.DispositionCode.CodeKeyName);
                                contextAttachedDataInformation.Add("DispositionCode.Label", contextEmailMonitored.DispositionCode.Label);

                                // disposition-code-values
                                foreach (IDispositionCodeValue item in contextEmailMonitored.DispositionCode.ListOfDispositionCodeValue)
                                {
                                    if (!string.IsNullOrEmpty(item.Name))
                                    {
                                        // A value named Resolved, for example, becomes the key
                                        // DispositionCodeValues.Resolved with its display name as
                                        // data. Values with an empty name were skipped by the
                                        // check above.
                                        contextAttachedDataInformation.Add(string.Format("DispositionCodeValues.{0}", item.Name), item.DisplayName);
                                    }
                                }
                            }
                        }

                        // EmailId is the reply's ParentID, so the stop-processing command
                        // addresses the inbound email being answered, not the outgoing reply.
                        var emailContext = new SilentWorkflowEmailContext
                                               {
                                                   EmailId = contextEmailMonitored.EntrepriseEmailInteractionCurrent.ParentID,
                                                   Command = SilentWorkflowEmailCommand.InboundStopProcessing,
                                                   DispositionCode = contextEmailMonitored.DispositionCode,
                                                   DispositionCodeToSet = dispositionCodeToSet,
                                                   AttachedDataInformation = contextAttachedDataInformation
                                               };


                        log.Debug("[.Email.Dispo.] SendEmailCommand :   correlatorData = emailContext.DispositionCodeToSet = " + emailContext.DispositionCodeToSet);
                        if (emailContext.DispositionCode != null
                            && emailContext.DispositionCode.SelectedDispositionCodeValue != null
                            && emailContext.DispositionCode.SelectedDispositionCodeValue.Name != null)
                        {
                            log.Debug("[.Email.Dispo.] SendEmailCommand :   correlatorData = DispositionCode... = " + emailContext.DispositionCode.SelectedDispositionCodeValue.Name);
                        }

                        // AddContext starts from null correlator data and returns the string that
                        // carries this context. Send receives that string as its last argument.
                        correlatorData = container.Resolve<IContextManager>().AddContext(correlatorData, "SilentWorkflowEmailContext", emailContext);

                        if (contextEmailMonitored.DispositionCode != null
                            && contextEmailMonitored.DispositionCode.SelectedDispositionCodeValue != null
                            && contextEmailMonitored.DispositionCode.SelectedDispositionCodeValue.Name != null)
                        {
                            log.Debug(string.Format("[.Email.SilentWorkflow.] SendEmailCommand :   correlatorData [{0}] = SilentWorkflowEmailCommand.InboundStopProcessing (DispositionCode = {1})", correlatorData, contextEmailMonitored.DispositionCode.SelectedDispositionCodeValue.Name));
                        }
                        else
                        {
                            log.Debug(string.Format("[.Email.SilentWorkflow.] SendEmailCommand :   correlatorData [{0}] = SilentWorkflowEmailCommand.InboundStopProcessing (DispositionCode = ? Default ?)", correlatorData));
                        }
                    }

                    // endelse interim
                }

                ////
                // OWNERSHIP
                //
                if (OpenMediaOptions.Default.EmailSetOwnerIdOnSend
                    && contextEmailMonitored != null
                    && contextEmailMonitored.EntrepriseEmailInteractionCurrent != null
                    && Agent != null
                    && Agent.ConfPerson != null
                    && Agent.ConfPerson.DBID != contextEmailMonitored.EntrepriseEmailInteractionCurrent.OwnerID)
                {
                    // Ownership is taken only when the option is on and the agent's DBID differs
                    // from OwnerID. An email that this agent is silently monitoring keeps its
                    // current owner.
                    if (contextEmailMonitored.IsSilentMonitoring && contextEmailMonitored.IsMonitoredByMe)
                    {
                        log.Debug("[.QAReview.] SendEmailCommand... Email monitored by the agent... DO NOT update OwnerId");
                    }
                    else
                    {
                        // The new owner is stored through a separate Update call, made before
                        // Send.
                        contextEmailMonitored.EntrepriseEmailInteractionCurrent.OwnerID = Agent.ConfPerson.DBID;
                        eMailService.Update(contextEmailMonitored.EntrepriseEmailInteractionCurrent);
                    }
                }

                // send mail
                var result = eMailService.Send(contextEmailMonitored.EntrepriseEmailInteractionCurrent, queueName, (parameters.TryGetValue("Reasons") ?? parameters.TryGetValue("Reason")) as KeyValueCollection, parameters.TryGetValue("Extensions") as KeyValueCollection, false, correlatorData);
                // Reasons is read first, with Reason as a fallback, and only KeyValueCollection
                // values are used. A header State above zero counts as a failure: a final send
                // then returns false, while an interim send falls through to the workbin move.
                if (result != null && result.Header != null && result.Header.State > 0)
                {
                    log.Error("SendEmailCommand SendEmail, Failed... ");
                    if (isInterim)
                    {
                        isError = true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception returns true for a final send and sets isError for an interim send.
                log.Error("SendEmailCommand SendEmail, Exception " + contextEmailMonitored, ex);
                if (isInterim)
                {
                    isError = true;
                }
                else
                {
                    return true;
                }
            }

            if (isError)
            {
                // Recovery applies only to an OutboundReply, whose ParentID identifies the inbound
                // email to act on.
                if (contextEmailMonitored.EntrepriseEmailInteractionCurrent != null
                    && contextEmailMonitored.EntrepriseEmailInteractionCurrent.IdType != null
                    && contextEmailMonitored.EntrepriseEmailInteractionCurrent.IdType.Subtype == "OutboundReply")
                {
                    string emailInboundId = contextEmailMonitored.EntrepriseEmailInteractionCurrent.ParentID;
                    var iManager = this.container.Resolve<IInteractionManager>();
                    if (iManager != null)
                    {
                        var cManager = this.container.Resolve<Infrastructure.Commands.ICommandManager>();
                        if (cManager != null)
                        {
                            // The named chain runs InteractionEmailMoveToWorkbin on the opened
                            // inbound email with that id. If the interaction manager, the command
                            // manager or the chain resolves to null, the move is skipped but true
                            // is still returned.
                            IChainOfCommand chain = cManager.GetChainOfCommandByName("InteractionEmailActionOnOpenedEmailById");

                            if (chain != null)
                            {
                                // The workbin id and option name come from the in-progress workbin
                                // settings for the email media. BackgroundChainExecution is passed
                                // as the string true.
                                var parametersMoveToInterim = new Dictionary<string, object>
                                                                  {
                                                                      { "CommandParameter", emailInboundId },
                                                                      { "OpenedInteractionCommand", "InteractionEmailMoveToWorkbin" },
                                                                      { "WorkbinId", WorkbinsOptions.Default.GetInProgressWorkbinId("email") },
                                                                      { "WorkbinOptionName", WorkbinsOptions.Default.GetInProgressWorkbinOptionName("email") },
                                                                      { "BackgroundChainExecution", "true" }
                                                                  };
                                log.Debug("[.Email.] SendEmailCommand aborted : launch InteractionEmailMoveToWorkbin on opened parent inbound interaction!");
                                // The chain is launched asynchronously, so true is returned
                                // without waiting for the move to finish.
                                Utils.ExecuteAsynchronousCommand(chain, parametersMoveToInterim);
                            }
                        }
                    }
                }

                return true;
            }

            // Reached only when Send completed without throwing and without a failing header
            // state.
            return false;
        }
    }
}
