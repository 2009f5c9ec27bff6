/*
 * Saves a newly created outbound email to the contact server. After the connection check, it marks
 * the email with IsJustCreatedEmail in UserData. On the WPF dispatcher it has the
 * OutboundEmailViewModel push its edits, passing false, and then sends
 * EntrepriseEmailInteractionCurrent through eMailService.Update. Unlike SaveEmailCommand, it
 * ignores the view model's return value and saves no notepad text. It returns true for a closed
 * connection or an exception, otherwise false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Services.Multimedia;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailView;
using System.Windows.Threading;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail")]
    internal class SaveNewOutboundEmailCommand : InteractionEmailCommand
    {
        public SaveNewOutboundEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("SaveNewOutboundEmailCommand");
            var interactionEmail = parameters.TryGetValue("CommandParameter") as IInteractionEmail;

            if (!this.IsUcsConnectionOpened("SaveNewOutboundEmailCommand", interactionEmail))
            {
                return true;
            }

            Boolean result;
            try
            {
                if (Application.Current != null)
                {
                    Dispatcher dispatcher = Application.Current.Dispatcher;

                    dispatcher.Invoke((Action)(() =>
                    {
                        var outboundEmail = interactionEmail as IInteractionOutboundEmail;

                        if (outboundEmail != null)
                        {
                            var outboundEmailViewModelInUserData = interactionEmail.UserData.TryGetValue("OutboundEmailViewModel") as OutboundEmailViewModel;

                            if (outboundEmailViewModelInUserData != null)
                            {
                                // The flag is stored as the string "True" rather than a bool, and
                                // it is set only when a view model exists, before the push.
                                interactionEmail.UserData[@"IsJustCreatedEmail"] = Boolean.TrueString;

                                // The push's return value is discarded, so a failed push does not
                                // stop the update below.
                                outboundEmailViewModelInUserData.UpdateEnterpriseEmailInteractionCurrent(false);
                            }
                            else
                            {
                                log.Debug("SaveNewOutboundEmailCommand ... no outboundEmailView in UserData");
                            }
                        }
                        else
                        {
                            log.Debug("SaveNewOutboundEmailCommand ... interactionEmail is not an IInteractionOutboundEmail");
                        }
                    }
                           )
                    );
                }

                // Runs even when the dispatcher block was skipped or found no view model, so the
                // interaction is saved as it stands.
                eMailService.Update(interactionEmail.EntrepriseEmailInteractionCurrent);

                result = false;
            }
            catch (Exception ex)
            {
                log.Error("SaveNewOutboundEmailCommand Update, Exception " + interactionEmail, ex);

                // Exceptions from the dispatcher call or from Update land here. The single result
                // variable carries true from here and false from the success path to the one
                // return.
                result = true;
            }
            return result;
        }
    }
}
