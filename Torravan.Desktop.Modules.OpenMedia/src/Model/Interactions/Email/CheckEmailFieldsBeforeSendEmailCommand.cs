/*
 * Guards an outbound email send. It returns true, after logging or alerting, when the email is
 * missing, when the UCS connection check fails, or when the current enterprise email has no To
 * recipient. Otherwise it returns false and sending may go ahead. The recipient failure publishes
 * two events through the container's event aggregator: one asks the disposition-code view of that
 * interaction to expand, and the other raises a warning on the case. Only To is examined. A null
 * EntrepriseEmailInteractionCurrent skips the recipient check entirely and returns false.
 */
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Windows;
using Microsoft.Practices.Composite.Events;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// CheckEmailFieldsBeforeSendEmailCommand
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionOutboundEmail")]
    internal class CheckEmailFieldsBeforeSendEmailCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckEmailFieldsBeforeSendEmailCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public CheckEmailFieldsBeforeSendEmailCommand(IUnityContainer container) : base(container) { }

        /// <summary>
        /// Executes the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progressUpdater">The progress updater.</param>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("CheckEmailFieldsBeforeSendEmailCommand");

            IInteractionOutboundEmail interactionMonitored = parameters.TryGetValue("CommandParameter") as IInteractionOutboundEmail;

            // When CommandParameter does not yield an IInteractionOutboundEmail, the error is
            // logged and the command returns true, the same result as a failed check.
            if (interactionMonitored == null)
            {
                log.Error("CheckEmailFieldsBeforeSendEmailCommand SendEmail, no IInteractionOutboundEmail found in CommandParameter");
                return true;
            }

            // IsUcsConnectionOpened comes from the base class and receives the command name and
            // the email. When it reports false, this method returns true without logging anything
            // further here.
            if (!IsUcsConnectionOpened("CheckEmailFieldsBeforeSendEmailCommand", interactionMonitored))
            {
                return true;
            }

            if (interactionMonitored.EntrepriseEmailInteractionCurrent != null)
            {
                // A null array and an empty array are treated alike, so a To of length 0 fails and
                // a single address passes. No other recipient field is consulted.
                if (interactionMonitored.EntrepriseEmailInteractionCurrent.To == null
                    || interactionMonitored.EntrepriseEmailInteractionCurrent.To.Length == 0)
                {
                    log.Debug("[.Email.] CheckEmailFieldsBeforeSendEmailCommand : Can't send email. It should contains at least one To recipiant !");
                    container.Resolve<IEventAggregator>().GetEvent<DispositionCodeEvent>().Publish(
                        new DispositionCodeAlert
                            {
                                ExpandView = true,
                                InteractionId = interactionMonitored.InteractionId
                            });

                    // The warning is raised against CaseId with the message id
                    // Warning.SendEmailActionAborted.NoToRecipient and no format arguments. The
                    // disposition alert above targets InteractionId instead.
                    container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
                        new AlertWarning(interactionMonitored.CaseId)
                            {
                                Id = "Warning.SendEmailActionAborted.NoToRecipient",
                                Target = "Text",
                                Parameters = new object[] { }
                            });

                    return true;
                }
            }

            return false;
        }
    }
}
