/*
 * Saves the current state of an email interaction to the contact server. After the connection
 * check, it reads the notepad text from the NotepadViewModel in the email's UserData on the WPF
 * dispatcher. For outbound emails it also asks the OutboundEmailViewModel in UserData to push its
 * edits into EntrepriseEmailInteractionCurrent. If that push succeeds, it writes the notepad text
 * onto the same object and sends it through eMailService.Update. It returns true on a closed
 * connection, a failed push or an exception, and false after a successful update.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services.Multimedia;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailView;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail")]
    internal class SaveEmailCommand : InteractionEmailCommand
    {
        public SaveEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("SaveEmailCommand");
            // A missing or wrongly typed CommandParameter becomes null here and is passed as is to
            // the connection check.
            var interactionEmail = parameters.TryGetValue("CommandParameter") as IInteractionEmail;

            if (!this.IsUcsConnectionOpened("SaveEmailCommand", interactionEmail))
            {
                return true;
            }

            try
            {
                string notePad = null;
                // Starts true, so inbound emails, outbound emails without a view model, and runs
                // without an application all count as a successful push.
                bool updateReturnValue = true;

                // Without a running WPF application the dispatcher block is skipped and notePad
                // stays null, so Notepad is later set to null.
                if (Application.Current != null)
                {
                    Dispatcher dispatcher = Application.Current.Dispatcher;

                    // Invoke runs synchronously, so notePad and updateReturnValue are already set
                    // when the checks below run.
                    dispatcher.Invoke((Action)(() =>
                                                  {
                                                      var notepadViewModel = interactionEmail.UserData.TryGetValue("NotepadViewModel") as INotepadViewModel;
                                                      // When no notepad view model is stored, notePad
                                                      // stays null and the saved Notepad is overwritten
                                                      // with null.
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
                                                              updateReturnValue = outboundEmailViewModelInUserData.UpdateEnterpriseEmailInteractionCurrent();
                                                          }
                                                          else
                                                          {
                                                              log.Debug("SaveEmailCommand ... no outboundEmailView in UserData");
                                                          }
                                                      }
                                                      else
                                                      {
                                                          log.Debug("SaveEmailCommand ... interactionEmail is not an IInteractionOutboundEmail");
                                                      }
                                                  }
                                                  )
                    );
                }

                // A failed push returns before Update, so neither the notepad nor the interaction
                // is saved.
                if (!updateReturnValue)
                {
                    log.Error("SaveEmailCommand error during UpdateEnterpriseEmailInteractionCurrent " + interactionEmail);

                    return true;
                }
                else
                {
                    // Notepad is assigned even when notePad is null.
                    interactionEmail.EntrepriseEmailInteractionCurrent.Notepad = notePad;
                    eMailService.Update(interactionEmail.EntrepriseEmailInteractionCurrent);
                }

                return false;
            }
            catch (Exception ex)
            {
                // Exceptions thrown by the dispatcher call or by the service update end here and
                // return true.
                log.Error("SaveEmailCommand Update, Exception " + interactionEmail, ex);

                return true;
            }
        }
    }
}
