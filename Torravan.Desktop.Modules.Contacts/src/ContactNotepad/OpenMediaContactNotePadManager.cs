/*
 * Remembers, per interaction id, the notepad text that existed before a transfer, so it can be
 * written back to that interaction's notepad view model on rollback. AddContext stores the text
 * and, on its first call, subscribes to the interaction manager's closed event. RollBackContext
 * restores and saves the stored text on the WPF dispatcher, then drops the entry. The closed-event
 * handler drops entries for interactions that end, and Destroy detaches that subscription.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Interactions;
using System.Windows.Threading;
using System;
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts.ContactNotepad
{
    internal class OpenMediaContactNotePadManager : IOpenMediaContactNotePadManager
    {
        #region Private Fields 
        
        /// <summary>
        /// Source of the InteractionClosed event that keeps the dictionary from holding entries for
        /// closed interactions.
        /// </summary>
        private IInteractionManager interactionManager;
        private readonly ILogger log;
        /// <summary>
        /// Keyed by InteractionId, with at most one entry per interaction, because later adds
        /// replace earlier ones.
        /// </summary>
        private IDictionary<string, NotePadInformation> interactionNotePadContext;
        /// <summary>
        /// Records whether the closed-event handler is attached, so it is attached once and only
        /// detached when it was attached.
        /// </summary>
        private bool isIniatialized = false;

        #endregion

        #region .ctor

        public OpenMediaContactNotePadManager(IInteractionManager interactionManager, ILogger log)
        {
            this.log = log.CreateChildLogger("OpenMediaContactNotePadManager");
            this.interactionManager = interactionManager;
            interactionNotePadContext = new Dictionary<string, NotePadInformation>();
        }

        #endregion

        #region Public method IOpenMediaContactNotePadManager
              
        /// <summary>
        /// Add a new NotePadInformation on the dictionary  interactionNotepadContext
        /// </summary>
        /// <param name="interaction"></param>
        /// <param name="oldNotePad"></param>
        /// <param name="transferText"></param>
        public void AddContext(IInteraction interaction, string oldNotePad, string transferText)
        {
            // Subscribes lazily on the first add rather than in the constructor; interaction must
            // be non-null, since its id is read below.
            if (!isIniatialized)
            {
                interactionManager.InteractionClosed += interactionManager_InteractionClosed;
                isIniatialized = true;
            }
            // The indexer overwrites any entry already stored for this id instead of throwing as
            // Add would.
            interactionNotePadContext[interaction.InteractionId] = new NotePadInformation { TransferText = transferText, OldNotePad = oldNotePad };

        }

        /// <summary>
        /// Restore the interactionNotePad for the interaction of the notepad before the transfer.
        /// </summary>
        /// <param name="interaction"></param>
        public void RollBackContext(IInteraction interaction)
        {
            // Nothing happens unless a context was stored for this interaction; without a notepad
            // view model or a running Application, the entry is kept.
            if(interaction!=null && interaction.UserData != null && interactionNotePadContext.ContainsKey(interaction.InteractionId)) 
            {
                var notepadViewModel = interaction.UserData.TryGetValue("NotepadViewModel") as INotepadViewModel;
                if (notepadViewModel != null && Application.Current != null)
                {
                    Dispatcher dispatcher = Application.Current.Dispatcher;
                    // Invoke runs the restore synchronously on the UI thread, so the text is saved
                    // and the entry removed before this method returns.
                    dispatcher.Invoke(delegate
                    {
                        string interactionid = interaction.InteractionId;
                        notepadViewModel.Text = interactionNotePadContext[interactionid].OldNotePad;
                        notepadViewModel.Save(true);
                        
                        // Removing the entry makes a second rollback for the same interaction a
                        // no-op.
                        interactionNotePadContext.Remove(interactionid);
                    });
                }    
            }          
        }

        /// <summary>
        /// Destructor unsubscribe event
        /// </summary>
        public void Destroy()
        {
            if (isIniatialized)
            {
                interactionManager.InteractionClosed -= interactionManager_InteractionClosed;
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Removes the NotePadInformation of the closed interaction from the dictionary.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void interactionManager_InteractionClosed(object sender, EventArgs<IInteraction> e)
        {
            var interaction = e.Value;
            // Interactions that never had a stored context are ignored.
            if (interaction != null && interactionNotePadContext.ContainsKey(interaction.InteractionId))
            {
                interactionNotePadContext.Remove(interaction.InteractionId);
            }                
        }

        #endregion
        #region Inner Class
        /// <summary>
        /// Structure of NotePadInformation to retrieve the famous NotePad.
        /// </summary>
        private class NotePadInformation
        {
            public string OldNotePad { get; set; }

            public string TransferText { get; set; }
        }

        #endregion

    }
}
