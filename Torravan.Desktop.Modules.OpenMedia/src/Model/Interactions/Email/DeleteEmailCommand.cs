/*
 * Holds two commands that act on an email interaction through the email service: one deletes it
 * and one stops it. Both accept CommandParameter either as the enterprise IEmailInteraction itself
 * or as an IInteractionEmail wrapper. With a wrapper, its EntrepriseEmailInteractionCurrent is
 * used and the connection check runs against the wrapper instead of the parameter dictionary. Both
 * commands return true when the email cannot be resolved, the connection check fails, or the
 * service call throws, and false on success. Deletion also tells the interactions list to drop the
 * item and records success or failure in the multiple-interactions command context.
 */
using System.Collections.Generic;
using System;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Windows.Event;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Composite.Events;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// DeleteEmailCommand : Delete a not sent interaction
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail")]
    class DeleteEmailCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteEmailCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public DeleteEmailCommand(IUnityContainer container) : base(container) { }

        /// <summary>
        /// Executes DeleteEmailCommand.
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="progressUpdater"></param>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("DeleteEmailCommand");

            // The raw enterprise email is tried first; the wrapper type is consulted only when
            // this cast yields null.
            IEmailInteraction interactionEmail = parameters.TryGetValue("CommandParameter") as IEmailInteraction;

            if (interactionEmail == null)
            {
                var interactionEmailMonitored = parameters.TryGetValue("CommandParameter") as IInteractionEmail;

                // A wrapper with no current enterprise email is rejected the same way as a missing
                // parameter, logged as an error and returned as true.
                if (interactionEmailMonitored == null || interactionEmailMonitored.EntrepriseEmailInteractionCurrent == null)
                {
                    log.Error("DeleteEmailCommand esdkOutboundEmail is null");
                    return true;
                }

                if (!IsUcsConnectionOpened("DeleteEmailCommand", interactionEmailMonitored))
                {
                    return true;
                }

                // From here on the command works on the enterprise email, whichever form the
                // parameter had.
                interactionEmail = interactionEmailMonitored.EntrepriseEmailInteractionCurrent;
            }
            else if (!IsUcsConnectionOpened("DeleteEmailCommand", parameters))
            {
                // With a raw enterprise email there is no wrapper, so the connection check
                // receives the whole parameter dictionary instead.
                return true;
            }

            try
            {
                // The catch block handles any exception from the delete, the event publication or
                // the success bookkeeping below. A failure can therefore be recorded even after
                // the service call itself succeeded.
                eMailService.Delete(interactionEmail, null, true);
                log.Debug("DeleteEmailCommand...  Send a Generic Event to update interactions list... interaction is now DELETED (" + interactionEmail.Id + " should be removed)! ");
                // The event targets the InteractionsList container view with one
                // InteractionDeleted action. That action's single parameter is a dictionary
                // holding the deleted id and a nested HistoricMessage dictionary whose value is
                // Delete. SourceId is left null.
                container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(
                    new GenericEvent
                    {
                        SourceId = null,
                        Target = "ContainerView",
                        TargetId = "InteractionsList",
                        Action = new GenericAction[]
                        {
                            new GenericAction
                            {
                                Action = "InteractionDeleted",
                                Parameters = new object[]
                                    {
                                        new Dictionary<string, object>
                                            {
                                                { "InteractionIdToDelete", interactionEmail.Id },
                                                {
                                                    "HistoricMessage",
                                                    new Dictionary<string, object>
                                                        {
                                                            { "HistoricMessage", "Delete" }
                                                        }
                                                }
                                            }
                                    }
                            }
                        }
                    });

                // Reports this email's success to the multiple-interactions context carried in
                // parameters, before false is returned.
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(container, parameters);

                return false;
            }
            catch (Exception esdkValidationException)
            {
                // The user-facing reason is built in two steps: a generic exception reason is
                // translated first, then inserted into the action-failed message. That message is
                // logged with the exception and also stored as the failure in the
                // multiple-interactions context.
                string messageTranslate = Infrastructure.Extensions.TranslateFormat(LanguageDictionary.Current, "Warning.ActionAbortedReason.Exception", "Text");
                string message = Infrastructure.Extensions.TranslateFormat(LanguageDictionary.Current, "Warning.ActionAborted.ActionFailed", "Text", messageTranslate);

                log.Error("DeleteEmailCommand " + interactionEmail + ", " + message, esdkValidationException);

                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, message);

                return true;
            }
        }
    }

    /// <summary>
    /// StopEmailCommand : Stop a email which is not finished
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail")]
    class StopEmailCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StopEmailCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public StopEmailCommand(IUnityContainer container) : base(container) { }

        /// <summary>
        /// Executes StopEmailCommand.
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="progressUpdater"></param>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("StopEmailCommand");

            // Resolving the email and checking the connection follow the same two-form rule as
            // DeleteEmailCommand, including which object the connection check receives.
            IEmailInteraction interactionEmail = parameters.TryGetValue("CommandParameter") as IEmailInteraction;

            if (interactionEmail == null)
            {
                var interactionEmailMonitored = parameters.TryGetValue("CommandParameter") as IInteractionEmail;

                if (interactionEmailMonitored == null || interactionEmailMonitored.EntrepriseEmailInteractionCurrent == null)
                {
                    log.Error("StopEmailCommand esdkOutboundEmail is null");
                    return true;
                }

                if (!IsUcsConnectionOpened("StopEmailCommand", interactionEmailMonitored))
                {
                    return true;
                }

                interactionEmail = interactionEmailMonitored.EntrepriseEmailInteractionCurrent;
            }
            else if (!IsUcsConnectionOpened("StopEmailCommand", parameters))
            {
                return true;
            }
            try
            {
                // Unlike deletion, stopping publishes no event and leaves the
                // multiple-interactions context untouched. The outcome shows only in the return
                // value and, on failure, the error log.
                eMailService.StopEmail(interactionEmail, null);
                return false;
            }
            catch (Exception esdkValidationException)
            {
                log.Error("StopEmailCommand StopEmail " + interactionEmail + " , Exception ", esdkValidationException);
                return true;
            }
        }
    }
}
