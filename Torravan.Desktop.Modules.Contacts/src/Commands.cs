/*
 * Three interaction commands that pass data through one parameters dictionary using string keys.
 * One stores interactions under InteractionMarkDone0, 1, 2 and so on and loads their attached
 * data. One copies each voice-like interaction's notepad text into a TheComment_{id} entry. The
 * third reads both kinds of key and saves each stopped interaction with its disposition code and
 * comment on a background thread. When the same dictionary passes through all three, the first two
 * must run before the stopping one; otherwise, given a bundle, it finds no interactions, or it
 * saves them without comments. Each Execute returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;


namespace Torravan.Desktop.Modules.Contacts
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionsBundle")]
    internal class StoppedInteractionVoiceUCSCommand : InteractionVoiceUCSCommand
    {
        public StoppedInteractionVoiceUCSCommand(IUnityContainer container, IContactHistoric contactHistory) : base(container, contactHistory)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("StoppedInteractionVoiceUCSCommand");
            // A single interaction is handled directly; any other parameter, such as a bundle,
            // falls back to the indexed InteractionMarkDone keys.
            var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
            IList<IInteraction> interactions = new List<IInteraction>();
            if (interaction == null)
            {
                int i = 0;
                // Reads consecutive keys from 0 and stops at the first missing or non-interaction
                // value, so a gap hides every later entry; for a bundle of three, keys 0 to 2 are
                // read and key 3 ends the loop.
                do
                {
                    interaction = parameters.TryGetValue("InteractionMarkDone" + i) as IInteraction;
                    if (interaction != null)
                    {
                        interactions.Add(interaction);
                    }
                    i++;
                } while (interaction != null);
            }
            else
            {
                interactions.Add(interaction);
            }


            // Each call in the loop gets its own copy of these values. "TheComment" is set only
            // when a per-call key exists, so a call with no key is saved without a comment.
            var attributesToUpdate = new Dictionary<string, object>();
            // Null when the key is absent or holds a value that is not a string, and it is still
            // sent in every call.
            attributesToUpdate["DispositionCodeValue"] = parameters.TryGetValue("DispositionCodeValue") as string;

            // Copied before the thread starts, so the worker reads the entries as they stood here
            // even if the caller's dictionary changes afterwards.
            var commentParameters = new Dictionary<string, object>(parameters);
            var worker = new System.Threading.Thread(() =>
            {
                try
                {
                    foreach (IInteraction interact in interactions)
                    {
                        // Interactions that fail this check are skipped and get no stop record.
                        if (!InteractionHelper.IsVoiceLikeUCSStorageControl(interact))
                            continue;

                        var callAttributes = new Dictionary<string, object>(attributesToUpdate);
                        String theCommentParam = string.Format("TheComment_{0}", interact.InteractionId);
                        if (commentParameters.ContainsKey(theCommentParam))
                        {
                            callAttributes["TheComment"] = commentParameters[theCommentParam] as String;
                        }

                        contactHistory.StoppedInteractionUCS(interact, callAttributes);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only logged; one exception ends the loop, so the interactions
                    // after it in the list are not saved.
                    log.Error("StoppedInteractionVoiceUCSCommand: " + ex);
                }
            });
            worker.Start();
            // Returns at once without waiting for the worker, so the caller cannot tell from this
            // whether saving succeeded.
            return false;
        }
    }

    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionsBundle")]
    internal class GetAttachedDataInformationUCSCommand : InteractionVoiceUCSCommand
    {
        public GetAttachedDataInformationUCSCommand(IUnityContainer container, IContactHistoric contactHistory) : base(container, contactHistory)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("GetCaseDataInformationUCSCommand");
            int i = 0;
            // A parameter that is neither an interaction nor a bundle leaves the dictionary
            // untouched.
            var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
            if (interaction == null)
            {
                var bundle = parameters.TryGetValue("CommandParameter") as IInteractionsBundle;

                if (bundle != null)
                {
                    IList<IInteraction> interactions;
                    // The collection is copied under its SyncRoot lock so the loop works on a
                    // stable snapshot and the contact history calls run outside the lock; the cast
                    // throws if the collection does not implement ICollection.
                    lock (((ICollection)bundle.Interactions).SyncRoot)
                    {
                        interactions = bundle.Interactions.ToList();
                    }
                    foreach (IInteraction link in interactions)
                    {
                        // The index sets the order in which StoppedInteractionVoiceUCSCommand
                        // reads the interactions back; every bundle member is marked, voice-like
                        // or not.
                        parameters["InteractionMarkDone" + i] = link;
                        contactHistory.GetAttachedDataInformation(link);
                        i += 1;
                    }
                }
            }
            else
            {
                // A single interaction always lands at index 0.
                parameters["InteractionMarkDone" + i] = interaction;
                contactHistory.GetAttachedDataInformation(interaction);
            }

            return false;
        }
    }

    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionsBundle")]
    internal class UpdateNotePadInteractionVoiceUCSCommand : InteractionVoiceUCSCommand
    {
        public UpdateNotePadInteractionVoiceUCSCommand(IUnityContainer container, IContactHistoric contactHistory) : base(container, contactHistory)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("UpdateNotePadInteractionVoiceUCSCommand");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
            if (interaction == null)
            {
                var bundle = parameters.TryGetValue("CommandParameter") as IInteractionsBundle;

                if (bundle != null)
                {
                    IList<IInteraction> interactions;
                    lock (((ICollection)bundle.Interactions).SyncRoot)
                    {
                        interactions = bundle.Interactions.ToList();
                    }
                    foreach (IInteraction link in interactions)
                    {
                        if (InteractionHelper.IsVoiceLikeUCSStorageControl(link))
                        {
                            Action theCommentAction = null;
                            String theComment = "";
                            // No entry is written when the interaction has no notepad view model
                            // or there is no current WPF application, so the stop command then
                            // saves no comment; an empty notepad still writes an empty comment.
                            if (link.UserData.TryGetValue("NotepadViewModel") is INotepadViewModel notepadViewModel && Application.Current != null)
                            {
                                // Invoke runs the read synchronously on the UI thread, so
                                // theComment holds the notepad text before the next lines store
                                // it.
                                Application.Current.Dispatcher.Invoke(
                                    theCommentAction ?? (theCommentAction = () => { theComment = notepadViewModel.Text; })
                                );

                                string theCommentParam = String.Format("TheComment_{0}", link.InteractionId);
                                // Keyed by interaction id so the stop command can match each
                                // comment to its own interaction.
                                parameters[theCommentParam] = theComment;
                            }
                        }
                    }
                }
            }
            else
            {
                // Same steps as the bundle branch, applied to the one interaction.
                if (InteractionHelper.IsVoiceLikeUCSStorageControl(interaction))
                {
                    Action theCommentAction = null;
                    String theComment = "";
                    if (interaction.UserData.TryGetValue("NotepadViewModel") is INotepadViewModel notepadViewModel && Application.Current != null)
                    {
                        Application.Current.Dispatcher.Invoke(
                            theCommentAction ?? (theCommentAction = () => { theComment = notepadViewModel.Text; })
                        );

                        string theCommentParam = String.Format("TheComment_{0}", interaction.InteractionId);
                        parameters[theCommentParam] = theComment;
                    }
                }
            }
            return false;
        }
    }
}
