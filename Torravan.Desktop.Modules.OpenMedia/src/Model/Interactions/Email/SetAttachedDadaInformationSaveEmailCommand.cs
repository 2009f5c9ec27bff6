/*
 * Before saving, it builds the attached data to send with the update. For outbound e-mails this is
 * a resend or inline-forward marker holding the current interaction id. It adds the interaction's
 * attached-data information when that option is enabled for its media type, and the parent inbound
 * workbin for MoveToWorkbin chains. It then reads the notepad and, for outbound e-mails, calls the
 * view model's update on the UI thread. Only if that succeeds is the interaction updated through
 * eMailService with the collected data. Every failure or exception returns true to stop the chain,
 * and false means the save went through.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailView;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services.Multimedia;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;


namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Saves the e-mail with extra attached data. The caller's UserData is extended with resend or
    /// inline-forward markers, disposition information and the parent workbin.
    /// </summary>
    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail|
                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    internal class SetAttachedDadaInformationSaveEmailCommand : InteractionEmailCommand
    {
        public SetAttachedDadaInformationSaveEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Returns false only after a successful update. Every earlier failure path, and the catch,
        /// returns true.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("SetAttachedDadaInformationSaveEmailCommand");
            // Null when CommandParameter is missing or not an e-mail. The first member access
            // below then throws, and the catch returns true.
            var interactionEmail = parameters.TryGetValue("CommandParameter") as IInteractionEmail;

            // When the caller passed a collection, entries are added to that same object.
            // Otherwise one is created on first use, and it stays null when nothing needs adding,
            // so null is what Update receives.
            var attachedDataToAdd = parameters.TryGetValue("UserData") as KeyValueCollection;

            try
            {
                if (interactionEmail is IInteractionOutboundEmail)
                {
                    var emailOut = interactionEmail as IInteractionOutboundEmail;

                    // Resend takes precedence. An e-mail flagged as both gets only the resend
                    // marker.
                    if (emailOut.IsCreatedFromResendAction())
                    {
                        // Created lazily. The same null check repeats before each addition because
                        // any of the branches may be the first to need it.
                        if (attachedDataToAdd == null)
                        {
                            attachedDataToAdd = new KeyValueCollection();
                        }

                        // The indexer overwrites any value the caller already passed under this
                        // key.
                        attachedDataToAdd["IW_EmailCreatedFromResendAction"] = emailOut.EntrepriseInteractionCurrent.Id;
                        log.Debug("[.Resend.] SetAttachedDadaInformationSaveEmailCommand... add intercationId in IWEmailCreatedFromResendAction attachedDataToAdd ");
                    }
                    else if (emailOut.IsCreatedFromInLineForwardAction())
                    {
                        if (attachedDataToAdd == null)
                        {
                            attachedDataToAdd = new KeyValueCollection();
                        }

                        // Like the resend marker, it holds the current enterprise interaction id.
                        attachedDataToAdd["IW_EmailCreatedFromInLineForwardAction"] = emailOut.EntrepriseInteractionCurrent.Id;
                        log.Debug("[.InLineForward.] SetAttachedDadaInformationSaveEmailCommand... add intercationId in IWEmailCreatedFromInLineForwardAction attachedDataToAdd ");
                    }
                    else
                    {
                        log.Debug("[.Resend.InLineForward.] SetAttachedDadaInformationSaveEmailCommand... emailOut.IsCreatedFromResendAction() and IsCreatedFromInLineForwardAction() == FALSE do not add intercationId in IWEmailCreatedFromResendAction nor in IWEmailCreatedFromInLineForwardAction attachedDataToAdd ");
                    }
                }
                else
                {
                    log.Debug("[.Resend.InLineForward.] SetAttachedDadaInformationSaveEmailCommand... it is not an email out... do not add intercationId in IWEmailCreatedFromResendAction nor in IWEmailCreatedFromInLineForwardAction attachedDataToAdd ");
                }

                // The option check takes the e-mail's media type. When it is off, neither the
                // disposition entries nor IWAttachedDataInformation are added.
                if (OpenMediaOptions.Default.InteractionAttachedDataInformationIsEnable(interactionEmail.MediaType))
                {
                    // Entries are added straight into the interaction's own
                    // AttachedDataInformation collection, so they stay on it after this call.
                    var attachedDataInformationValue = interactionEmail.AttachedDataInformation;

                    if (interactionEmail.DispositionCode != null)
                    {
                        // The indexer overwrites keys already present when this command runs
                        // twice. Any exception stops the chain through the catch below.
                        attachedDataInformationValue["DispositionCode.Key"] = interactionEmail.DispositionCode.CodeKeyName;
                        attachedDataInformationValue["DispositionCode.Label"] = interactionEmail.DispositionCode.Label;

                        // Each value becomes its own key. For example, a value named Reason with
                        // display name Billing gives DispositionCodeValues.Reason = Billing.
                        foreach (IDispositionCodeValue item in interactionEmail.DispositionCode.ListOfDispositionCodeValue)
                        {
                            // Values with an empty name are skipped, since they would give a key
                            // of just "DispositionCodeValues.".
                            if (!string.IsNullOrEmpty(item.Name))
                                attachedDataInformationValue["DispositionCodeValues." + item.Name] = item.DisplayName;
                        }
                    }
                    else
                    {
                        log.Debug("SetAttachedDadaInformationSaveEmailCommand... DispositionCode == null");
                    }

                    if (attachedDataToAdd == null)
                    {
                        attachedDataToAdd = new KeyValueCollection();
                    }

                    // The whole information collection is nested as one value under a single key,
                    // not merged entry by entry.
                    attachedDataToAdd.Add("IWAttachedDataInformation", attachedDataInformationValue);
                }
                else
                {
                    log.Debug("SetAttachedDadaInformationSaveEmailCommand... InteractionAttachedDataInformationIsEnable = false");
                }

                // Supplied by the caller in parameters. When it is absent, the workbin step is
                // skipped.
                var chainOfCommandName = parameters.TryGetValue("ChainOfCommandName") as String;
                // Matched by substring, so any chain name containing "MoveToWorkbin" records the
                // parent inbound workbin.
                if (chainOfCommandName != null && chainOfCommandName.Contains("MoveToWorkbin"))
                {
                    var outboundInteraction = interactionEmail as IInteractionOutboundEmail;
                    // Only outbound e-mails that carry the workbin of their parent inbound e-mail
                    // get this entry. Others pass through unchanged.
                    if (outboundInteraction != null && !String.IsNullOrEmpty(outboundInteraction.ParentInboundWorkbinId))
                    {
                        if (attachedDataToAdd == null)
                        {
                            attachedDataToAdd = new KeyValueCollection();
                        }

                        attachedDataToAdd.Add("IW_ParentInboundEmailWorkbinId", outboundInteraction.ParentInboundWorkbinId);
                    }
                }

                {
                    // Stays null unless a notepad view model is found. In that case the
                    // interaction's Notepad is still overwritten with null below.
                    string notePad = null;
                    // Starts true so that saving continues when there is no UI application, the
                    // e-mail is not outbound, or no view model is in UserData.
                    bool updateReturnValue = true;

                    // This uses the same UI-thread read of the notepad and outbound view model as
                    // SaveEmailCommand.
                    if (Application.Current != null)
                    {
                        Dispatcher dispatcher = Application.Current.Dispatcher;

                        // Invoke runs the lambda on the UI thread and blocks until it finishes, so
                        // notePad and updateReturnValue are set before they are read below.
                        dispatcher.Invoke((Action)(() =>
                                                {
                                                        // Reads the e-mail's own UserData, not the UserData
                                                        // parameter of this command.
                                                        var notepadViewModel = interactionEmail.UserData.TryGetValue("NotepadViewModel") as INotepadViewModel;
                                                        if (notepadViewModel != null)
                                                        {
                                                            notePad = notepadViewModel.Text;
                                                        }

                                                      var outboundEmail = interactionEmail as IInteractionOutboundEmail;
                                                      if (outboundEmail != null)
                                                      {
                                                          var outboundEmailViewModelInUserData = interactionEmail.UserData.TryGetValue("OutboundEmailViewModel") as OutboundEmailViewModel;

                                                          if (outboundEmailViewModelInUserData != null)
                                                          {
                                                              // Called on the UI thread. A false result aborts the
                                                              // save below without an alert.
                                                              updateReturnValue = outboundEmailViewModelInUserData.UpdateEnterpriseEmailInteractionCurrent();
                                                          }
                                                          else
                                                          {
                                                              log.Debug("SetAttachedDadaInformationSaveEmailCommand ... no outboundEmailView in UserData");
                                                          }
                                                      }
                                                      else
                                                      {
                                                          log.Debug("SetAttachedDadaInformationSaveEmailCommand ... interactionEmail is not an IInteractionOutboundEmail");
                                                      }
                                                }
                                                )
                        );
                    }

                    // This failure stops the chain with only a log entry, and no alert is
                    // published.
                    if (!updateReturnValue)
                    {
                        log.Error("SetAttachedDadaInformationSaveEmailCommand error during UpdateEnterpriseEmailInteractionCurrent " + interactionEmail);

                        return true;
                    }
                    else
                    {
                        // The notepad is set just before Update, so it goes out in the same call
                        // as the collected attached data.
                        interactionEmail.EntrepriseEmailInteractionCurrent.Notepad = notePad;
                        eMailService.Update(interactionEmail.EntrepriseEmailInteractionCurrent, attachedDataToAdd);
                        // Only outbound e-mails check whether the contact-server context update
                        // went through. A failure raises a warning on the case and stops the
                        // chain.
                        if (interactionEmail.Type == "InteractionOutboundEmail" && !eMailService.GetLastContactServiceUpdateSuccessful(interactionEmail.EntrepriseEmailInteractionCurrent.Id))
                        {
                            log.Debug("SetAttachedDadaInformationSaveEmailCommand ...the UCS Context is not updated");

                            var eventAggregator = container.Resolve<IEventAggregator>();
                            // The alert is tied to the e-mail's case and carries no format
                            // arguments.
                            eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(interactionEmail.CaseId)
                                                                           {
                                                                               Id = "Warning.EmailActionAborted.UpdateError",
                                                                               Target = "Text",
                                                                               Parameters = new object[0]
                                                                           }
                            );
                            return true;
                        }
                    }
                }

                // Reached after a successful update, or for inbound e-mails, which skip the
                // context check, so the chain goes on.
                return false;
            }
            catch (Exception ex)
            {
                // Covers failures from the option read, the disposition data and Update alike.
                // Nothing is alerted, and the chain stops.
                log.Error("SetAttachedDadaInformationSaveEmailCommand Update, Exception " + interactionEmail, ex);

                return true;
            }
        }
    }
}
