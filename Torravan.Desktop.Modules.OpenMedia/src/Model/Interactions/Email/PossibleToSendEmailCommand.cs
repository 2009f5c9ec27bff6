/*
 * Decides whether an outbound e-mail may be sent, and stops the chain with true when it may not.
 * The e-mail must be present and the contact-server connection open. Its own input queues, minus
 * the "__STOP__" marker, are the main target. Only when none remain does it fall back to the
 * outbound-queue option, or the inline-forward option, and look that name up as a script in
 * configuration. The attachment-quota flag in UserData is checked last, and at most one warning is
 * published on the e-mail's case.
 */
using System.Linq;
using System.Collections.Generic;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.Interaction;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{

	/// <summary>
	/// Checks that an outbound e-mail has somewhere to go and is within the attachment quota before
	/// it is sent. It returns true to stop the chain and alert the agent.
	/// </summary>
	[ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionOutboundEmail")]
    internal class PossibleToSendEmailCommand : InteractionEmailCommand
    {
        public PossibleToSendEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PossibleToSendEmailCommand");

            var interactionEmail = parameters.TryGetValue("CommandParameter") as IInteractionOutboundEmail;
            // Without an e-mail there is no case to alert, so the chain stops with only a log
            // entry.
            if (interactionEmail == null)
            {
                log.Error("PossibleToSendEmailCommand : no IInteractionOutboundEmail found in CommandParameter");
                return true;
            }

            // Unlike PossibleToCreateEmailCommand, the e-mail itself is passed here, since it is
            // always present at this point.
            if (!this.IsUcsConnectionOpened("PossibleToSendEmailCommand", interactionEmail))
            {
                return true;
            }

            // Stays null when the interaction has no InputQueues, and the check below treats that
            // the same as an empty list.
            IList<string> queues = null;
            if (interactionEmail.EntrepriseEmailInteractionCurrent.InputQueues != null)
            {
                // ToList makes a copy, so removing the marker leaves the interaction's own
                // InputQueues unchanged. For example, ["__STOP__", "Q1"] becomes ["Q1"] and the
                // option checks are skipped.
                queues = interactionEmail.EntrepriseEmailInteractionCurrent.InputQueues.ToList();
                // "__STOP__" is not counted as a real target. If it is the only input queue, the
                // fallback queue option is checked.
                if (queues.Contains("__STOP__"))
                { 
                // remove queue '__STOP__'
                    queues.Remove("__STOP__");
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("PossibleToSendEmailCommand removes queue '__STOP__' in InputQueues");
                    }
                }
            }
            string alertId = null;

            object[] alertParameters = null;

            // The queue checks run only when the e-mail has no usable input queues of its own.
            if (queues == null || queues.Count == 0)
            {
                string emailOutboundQueue = OpenMediaOptions.Default.EmailOutboundQueue;

                // The option name reported in logs and alerts. It is swapped together with the
                // value, so messages name the option actually used.
                string emailOutboundQueueIWOption = "email.outbound-queue";

                // Inline forwards use their own queue option in place of email.outbound-queue.
                if (interactionEmail.IsCreatedFromInLineForwardAction())
                {
                    emailOutboundQueue = OpenMediaOptions.Default.EmailInLineForwardQueue;

                    emailOutboundQueueIWOption = "email.inline-forward-queue";
                }

                if (string.IsNullOrEmpty(emailOutboundQueue))
                {
                    log.Error("PossibleToSendEmailCommand : no InputQueues defined in interaction email nor " + emailOutboundQueueIWOption + " IW option to send the email !"); 

                    // Same alert as in PossibleToCreateEmailCommand, with the option name as its
                    // only argument.
                    alertId = "Warning.EmailActionAborted.OptionNotDefined";
                    alertParameters = new object[] { emailOutboundQueueIWOption };
                }
                else
                {
                    var configuration = container.Resolve<IConfigurationService>();
                    // When configuration is disconnected, the queue cannot be verified and sending
                    // is allowed.
                    if (configuration != null && configuration.IsConnected)
                    {
                        // Looks the queue up as a script object by name in the working tenant. A
                        // null result means it does not exist there.
                        var queueQuery = new CfgScriptQuery
                                             {
                                                 TenantDbid = configuration.WorkingTenant,
                                                 Name = emailOutboundQueue
                                             };

                        var queueDbQueue = configuration.RetrieveObject<Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgScript>(queueQuery);
                        if (queueDbQueue == null)
                        {
                            log.Error("PossibleToSendEmailCommand : no InputQueues defined in interaction email and " + emailOutboundQueueIWOption + " IW option ( = " + emailOutboundQueue + ")... queue not found on config side!");

                            alertId = "Warning.EmailActionAborted.OptionScriptValueNotFound";
                            alertParameters = new object[] { emailOutboundQueue, emailOutboundQueueIWOption };
                        }
                    }
                    else
                    {
                        log.Debug("PossibleToSendEmailCommand : can't check " + emailOutboundQueueIWOption + " IW option value ( = " + emailOutboundQueue + ") on config side");
                    }
                }
            }

            // The attachment quota is checked whatever the queues.
            if (interactionEmail.UserData != null)
            {
                // Compared as a string with Boolean.TrueString, so only the exact text "True"
                // triggers the quota alert. "true", or a stored bool that the as-cast turns into
                // null, does not.
                string isTotalAttachmentsSizeExceeded = interactionEmail.UserData.TryGetValue(@"IsTotalAttachmentsSizeExceeded") as string;

                // The attachment-size alert replaces any queue alert set above, so only one
                // warning is shown.
                if (isTotalAttachmentsSizeExceeded == System.Boolean.TrueString)
                {
                    // May be null when absent, in which case the log shows an empty size.
                    string emailMaxAttachmentsSize = interactionEmail.UserData.TryGetValue(@"EmailMaxAttachmentsSize") as string;

                    log.Error("PossibleToSendEmailCommand : Cannot send e-mail: total size of E-Mail attachments exceeds the granted quota (" + emailMaxAttachmentsSize + " Mb)");

                    alertId = "Warning.EmailActionNotPossible.TotalAttachmentsSizeError";
                    alertParameters = new object[] { emailMaxAttachmentsSize };
                }
            }

            if (!string.IsNullOrEmpty(alertId))
            {
                var eventAggregator = container.Resolve<IEventAggregator>();
                // Published on the e-mail's case with the last alert id that was set, and then the
                // chain stops.
                eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(interactionEmail.CaseId)
                                                               {
                                                                   Id = alertId,
                                                                   Target = "Text",
                                                                   Parameters = alertParameters
                                                               }
                );
                return true;
            }

            // Reached when the e-mail has its own queues, or the fallback queue was found or could
            // not be checked, and the quota flag is not set, so sending continues.
            return false;
        }
    }
}
