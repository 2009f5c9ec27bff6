/*
 * Exposes a contact-server notepad whose text is never stored here: every read and write goes
 * through the RequestText and SetText events that the view handles. Setting Context or Interaction
 * picks the record to edit, and setting Interaction registers this model in that interaction's
 * UserData. Load pulls the saved notepad through IContactHistoric. Save sends the text either
 * through IContactHistoric, for a live interaction, or as an asynchronous update of the record
 * named by InteractionUCSId. The static condition decides whether the view is offered at all.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Desktop.Modules.Contacts.ContactNotepad
{
    /// <summary>
    /// Notepad kept in the contact server: for a live interaction it is the comment of the
    /// interaction's record (through IContactHistoric), in the history it is the comment of the
    /// record shown (InteractionUCSId). The text lives in the view, read and written through
    /// RequestText and SetText; the interaction finds this model under "NotepadViewModel".
    /// </summary>
    internal class ContactNotepadViewModel : IContactNotepadViewModel, INotifyPropertyChanged
    {
        private readonly IUnityContainer container;
        private IInteraction interaction;
        private object context;

        public ContactNotepadViewModel(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Shown in the details of a voice-like interaction when the contact server is connected
        /// and the agent may use the interaction notepad.
        /// </summary>
        public static bool ContactNotepadViewModelCondition(ref object context)
        {
            var bundle = (context as IDictionary<string, object>).TryGetValue("Bundle") as IInteractionsBundle;
            // With no bundle or main interaction, or when the interaction is not voice-like, this
            // returns false without resolving the contact service.
            if (bundle == null || bundle.MainInteraction == null || !InteractionHelper.IsVoiceLikeUCSStorageControl(bundle.MainInteraction))
                return false;
            IContactService service = ContainerAccessPoint.Container.Resolve<IContactService>();
            // Both a live connection and the per-interaction option are required.
            return service != null && service.IsConnected
                && ContactsOptions.GetContextualInstance(bundle.MainInteraction).Task["InteractionWorkspace.Contacts.canUseInteractionNotepad"];
        }

        public string Header
        {
            get { return LanguageDictionary.Current.Translate("Windows.NotepadView.Header", "String", "Note", typeof(string)) as string; }
        }

        public string InteractionUCSId { get; set; }

        public IInteraction Interaction
        {
            get { return interaction; }
            set
            {
                // Assigning the same interaction again skips re-registration and raises no
                // notification.
                if (interaction != value)
                {
                    interaction = value;
                    if (interaction != null)
                        interaction.UserData["NotepadViewModel"] = this;
                    OnPropertyChanged("Interaction");
                }
            }
        }

        public string Text
        {
            // With no subscriber this reads null; with several subscribers, the value comes from
            // the last one invoked.
            get { return RequestText == null ? null : RequestText(); }
            set
            {
                // The new value is compared with the text read from the view, so writing identical
                // text raises no notification.
                if (Text != value)
                {
                    if (SetText != null)
                        SetText(value);
                    OnPropertyChanged("Text");
                }
            }
        }

        public event Func<string> RequestText;
        public event Action<string> SetText;

        public bool IsEnabled
        {
            // The notepad is enabled once either a live interaction or a stored record id is
            // known.
            get { return interaction != null || InteractionUCSId != null; }
        }

        public bool IsDirty { get; private set; }

        public bool IsReadOnly { get; set; }

        /// <summary>
        /// In the interaction details the context holds the bundle; its main interaction is the
        /// one noted.
        /// </summary>
        public object Context
        {
            get { return context; }
            set
            {
                context = value;
                var bundle = (context as IDictionary<string, object>).TryGetValue("Bundle") as IInteractionsBundle;
                // A context without a bundle leaves the current interaction unchanged.
                if (bundle != null)
                    Interaction = bundle.MainInteraction;
                OnPropertyChanged("Context");
            }
        }

        public void Load()
        {
            if (interaction != null)
                Text = container.Resolve<IContactHistoric>().GetNotepad(interaction) ?? Text;
        }

        public void Unload()
        {
            // The entry is removed only if this model is still the one registered, so a model that
            // took over the interaction keeps its entry.
            if (interaction != null && interaction.UserData.TryGetValue("NotepadViewModel") == this)
                interaction.UserData.Remove("NotepadViewModel");
        }

        public void Save(bool saveImmediately)
        {
            Save(saveImmediately, null);
        }

        public void Save(bool saveImmediately, UIElement control)
        {
            // A live interaction takes priority over InteractionUCSId; with neither set, Save does
            // nothing.
            if (interaction != null)
            {
                container.Resolve<IContactHistoric>().SaveNotepad(interaction, Text, saveImmediately, control, interaction.CaseId);
            }
            else if (InteractionUCSId != null)
            {
                // A null text is sent as an empty comment, so the stored comment is cleared rather
                // than left out.
                container.Resolve<IContactHandling>().UpdateInteractionByAsyncRequest(null, new InteractionAttributes { Id = InteractionUCSId, TheComment = Text ?? "" }, null, control, null);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
    }
}
