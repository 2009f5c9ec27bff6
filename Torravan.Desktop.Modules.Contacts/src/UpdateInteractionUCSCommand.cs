/*
 * Command element that sends an interaction's current note pad text to the contact history
 * service. Push preview interactions supply the text through their view data. Other interactions
 * read it from a notepad view model in the user data, on the WPF dispatcher, and it stays null
 * when neither source is available.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using System.Windows;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols;


namespace Torravan.Desktop.Modules.Contacts
{
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
    internal class UpdateInteractionUCSCommand : InteractionUCSCommand
    {
        public UpdateInteractionUCSCommand(IUnityContainer container, IContactHistoric contactHistory)
            : base(container, contactHistory)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("UpdateInteractionUCSCommand");
            IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
            if (interaction != null)
            {
                string notePad = null;
                // Both conditions must hold; a push preview without NotepadView_Text falls through
                // to the view model branch.
                if (interaction.Type == "InteractionPushPreview" && ((IDictionary<string, object>)interaction.ViewData).ContainsKey("NotepadView_Text"))
                {
                    notePad = (((IDictionary<string, object>)interaction.ViewData))["NotepadView_Text"] as string;
                    log.Debug("UpdateInteractionUCSCommand, interaction is InteractionPushPreview... get notepad from INotepadViewModel, notePad = " + notePad);
                }
                else
                {
                    INotepadViewModel notepadViewModel = ((IDictionary<string, object>)interaction.UserData).TryGetValue("NotepadViewModel") as INotepadViewModel;
                    // Without a running WPF application there is no dispatcher, so the text is
                    // left null.
                    if (notepadViewModel != null && Application.Current != null)
                    {
                        // Invoke runs the read on the UI thread and blocks until it finishes, so
                        // notePad is set before the update call below.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            notePad = notepadViewModel.Text;
                        });
                    }
                }
                // The update is made even when notePad is null, and the third argument is always
                // true.
                contactHistory.UpdateInteractionUCS(interaction, notePad, true);
            }
            return false;
        }
    }
}
