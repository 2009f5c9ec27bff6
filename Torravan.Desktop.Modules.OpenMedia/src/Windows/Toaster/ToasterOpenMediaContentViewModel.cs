/*
 * Backs the incoming open-media toast with bindable state: the offered interaction, an auto-answer
 * countdown, an information line and localized texts for the accept and reject buttons. Initialize
 * stores the interaction, builds its contextual options, fills InformationText from attached data
 * and subscribes to the interaction's events; Release only drops that subscription, so the two are
 * called as a pair around the toast's life. Command and CanUseCommand resolve the
 * IWorkItemToasterExtension registered under the interaction's type to pick command names and the
 * decline permission. The countdown properties are written from outside, and each write of
 * AutoAnswerTimeLeft re-notifies the three accept-button texts so bindings redraw the remaining
 * time.
 */
using System;
using System.ComponentModel;
using System.Text;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Modules.Core;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Contacts.Utils;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.WPFCommon;
using Tomers.WPF.Localization;
using TimeSpanConverter = Torravan.Desktop.WPFCommon.TimeSpanConverter;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Toaster {
    /// <summary>
    /// Until Initialize supplies an interaction, Command and CanUseCommand have no type to resolve
    /// an extension with, since both read Interaction.Type.
    /// </summary>
    internal class ToasterOpenMediaContentViewModel: IToasterOpenMediaContentViewModel {
        /// <summary>
        /// Défini le <see cref="ILogger"/>global du module
        /// </summary>
	    private ILogger log;

        /// <summary>
        /// Défini le <see cref="IUnityContainer"/> du module
        /// </summary>
        protected readonly IUnityContainer container;

        ///<summary>
        ///Defines option manager
        ///</summary>
        private OpenMediaOptions openMediaOptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToasterOpenMediaContentViewModel"/> class.
        /// </summary>
        /// <param name="container"><see cref="IUnityContainer"/></param>
        /// <param name="log"><see cref="ILogger"/></param>
        /// <param name="applicationCore">Reference to the ApplicationCore view.</param>
        public ToasterOpenMediaContentViewModel(IUnityContainer container, ILogger log, IApplicationCore applicationCore)
        {
            this.container = container;

            // The child logger is kept for all later messages of this instance; the debug line
            // just below goes through the logger that was passed in.
            this.log = log.CreateChildLogger("ToasterOpenMediaContentViewModel");
            log.Debug("ToasterOpenMediaContentViewModel()");

            ApplicationCore = applicationCore;
        }

        /// <summary>
        /// Gets or sets a reference to the ApplicationCore view.
        /// </summary>
        /// <value>The application core view.</value>
        public IApplicationCore ApplicationCore { get; set; }

        /// <summary>
        /// Backing field for Interaction; Initialize and the event handler also read it directly
        /// once the setter has stored it.
        /// </summary>
        private IInteraction interaction;

        /// <summary>
        /// Gets the interaction.
        /// </summary>
        /// <value>The interaction.</value>
        public IInteraction Interaction
        {
            get { return interaction; }
            private set
            {
                // Comparison is by reference, so assigning the same object again raises no change
                // notice even if its contents changed.
                if (!ReferenceEquals(value, interaction))
                {
                    interaction = value;
                    OnPropertyChanged("IInteraction");
                }
            }
        }

        #region AutoAnswer

        private bool isAwaitingAutoAnswerTimer;

        /// <summary>
        /// Gets a value indicating whether AutoAnswer Timer is running.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [AutoAnswer timer]; otherwise, <c>false</c>.
        /// </value>
        public bool IsAwaitingAutoAnswerTimer
        {
            get
            {
                return isAwaitingAutoAnswerTimer;
            }
            set
            {
                // Only a real change is stored and notified; the accept-button texts read this
                // flag but are not re-notified here, so they pick up the new mode on the next
                // AutoAnswerTimeLeft write.
                if (isAwaitingAutoAnswerTimer != value)
                {
                    isAwaitingAutoAnswerTimer = value;
                    OnPropertyChanged("IsAwaitingAutoAnswerTimer");
                }
            }
        }

        private TimeSpan autoAnswerTimeLeft;

        /// <summary>
        /// Gets the AutoAnswer Timer Time Left
        /// </summary>
        public TimeSpan AutoAnswerTimeLeft
        {
            get { return autoAnswerTimeLeft; }
            set
            {
                // No equality check here: every write, even of an unchanged value, raises all four
                // notices, which lets a once-per-second tick redraw the countdown.
                autoAnswerTimeLeft = value;
                OnPropertyChanged("AutoAnswerTimeLeft");

                // These three texts embed the remaining time while IsAwaitingAutoAnswerTimer is
                // true, so they must be recomputed whenever the time changes.
                OnPropertyChanged("ContentButtonAccept");
                OnPropertyChanged("ToolTipButtonAccept");
                OnPropertyChanged("PropertiesNameButtonAccept");
            }
        }
        #endregion

        #region Public method

            /// <summary>
            /// Initializes the specified interaction.
            /// </summary>
            /// <param name="theInteraction">The interaction.</param>
            public void Initialize(IInteraction theInteraction)
            {
                // A null interaction is stored as is and nothing else happens: options stay unset,
                // InformationText keeps its value and no handler is attached.
                Interaction = theInteraction;
                if (Interaction != null)
                {
                    // Options come from the interaction's own contextual configuration, so the
                    // information key can differ per interaction; UpdateInformation and
                    // Interaction_InteractionEvent both rely on this field being set first.
                    openMediaOptions = OpenMediaOptions.CreateNewInstance(interaction.ContextualConfigManager);
                    UpdateInformation();
                    // Subscribing after the first read means later attribute updates keep
                    // InformationText current; Release removes exactly this handler.
                    Interaction.InteractionEvent += Interaction_InteractionEvent;
                }
            }

            /// <summary>
            /// Releases this instance.
            /// </summary>
            public void Release()
            {
                // With no interaction nothing was subscribed in Initialize, so there is nothing to
                // remove.
                if (Interaction != null)
                {
                    Interaction.InteractionEvent -= Interaction_InteractionEvent;

                }
            }

            /// <summary>
            /// Commands the specified command.
            /// </summary>
            /// <param name="command">The command.</param>
            public IChainOfCommand Command(String command)
            {
                ICommandManager commandManager = container.Resolve<ICommandManager>();
                // An empty name means no command was found; it stays empty for any name other than
                // Accept or Decline and when the extension resolves to null, leading to the error
                // log and a null return.
                string commandName = "";

                switch (command)
                {
                    case "Accept":
                        try
                        {
                            // The extension is looked up with the interaction's type as the
                            // registration name; for a chat interaction the chat extension would
                            // supply InteractionChatAcceptChat.
                            var toasterExtension = container.Resolve<IWorkItemToasterExtension>(Interaction.Type);
                            if (toasterExtension != null)
                            {
                                commandName = toasterExtension.AcceptNameCommand;
                            }
                        }
                        catch (Exception e)
                        {
                            log.Error(("No Injection IWorkItemToasterExtension for " + Interaction.Type + ", Exception"), e);
                            // When resolving throws, a fixed open-media accept command name is
                            // used instead, so the toast still gets a command to run.
                            commandName = "ToasterInteractionOpenMediaAccept";
                        }
                        break;

                    case "Decline":
                        try
                        {

                            var toasterExtension = container.Resolve<IWorkItemToasterExtension>(Interaction.Type);
                            if (toasterExtension != null)
                            {
                                commandName = toasterExtension.DeclineNameCommand;
                            }
                        }
                        catch (Exception e)
                        {
                            log.Error(("No Injection IWorkItemToasterExtension for " + Interaction.Type + ", Exception"), e);
                            // Same fallback as for Accept, with the fixed open-media decline
                            // command name.
                            commandName = "ToasterInteractionOpenMediaDecline";
                        }
                        break;
                }

                if (!String.IsNullOrEmpty(commandName))
                {
                    // The chain found by name is returned; the view runs it asynchronously with
                    // the interaction as CommandParameter and does nothing when the result is
                    // null.
                    return commandManager.GetChainOfCommandByName(commandName);
                }
                else
                {
                    log.ErrorFormat("No Command for the command {0},{1}", command, Interaction);
                }

                return null;
            }
            /// <summary>
            /// Determines whether this instance [can use command] the specified command.
            /// </summary>
            /// <param name="command">The command.</param>
            /// <returns>
            /// 	<c>true</c> if this instance [can use command] the specified command; otherwise, <c>false</c>.
            /// </returns>
            public bool CanUseCommand(String command) {
                // Only Decline is recognized; any other command name falls through to false.
                switch (command)
                {
                    case "Decline":
                        try
                        {
                            var toasterExtension = container.Resolve<IWorkItemToasterExtension>(Interaction.Type);
                            if (toasterExtension != null)
                            {
                                IWorkItemToastInteractionOverride overriden = toasterExtension as IWorkItemToastInteractionOverride;
                                // An extension that also implements
                                // IWorkItemToastInteractionOverride decides for this particular
                                // interaction; otherwise its fixed CanUseDeclineCommand value
                                // answers.
                                return overriden != null ? overriden.CanUseDeclineCommand(Interaction) : toasterExtension.CanUseDeclineCommand;
                            }
                        }
                        catch (Exception e)
                        {
                            // A failed resolution is logged and falls through to false, so the
                            // view leaves the reject button hidden.
                            log.Error(("No Injection IWorkItemToasterExtension for " + Interaction.Type + ", Exception"), e);
                        }
                        break;
                }
                
                return false;
            }

        #endregion

        #region Public properties
            /// <summary>
            /// Starts empty rather than null so bindings show nothing before any information
            /// arrives.
            /// </summary>
            private string informationText = "";

            /// <summary>
            /// Gets or sets the InformationText.
            /// </summary>
            public string InformationText
            {
                get
                {
                    return informationText;
                }
                private set
                {
                    // Only a changed value is stored and notified; the view listens for this
                    // notice to update the automation name of its information element.
                    if (value != informationText)
                    {
                        informationText = value;
                        OnPropertyChanged("InformationText");
                    }
                }
            }


            /// <summary>
            /// Gets the content button accept.
            /// </summary>
            /// <value>The content button accept.</value>
            public string ContentButtonAccept
            {
                get
                {
                    // While the countdown runs, the timer variant of the label is used and its
                    // placeholder receives the remaining time formatted by TimeSpanConverter.
                    if (IsAwaitingAutoAnswerTimer)
                        return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAcceptTimer", "Content", "_Accept ({0})", typeof(string)), new TimeSpanConverter().Convert(AutoAnswerTimeLeft, null, "{1:D2}:{2:D2}", null) as string);

                    // The fallback text starts with an underscore, which WPF treats as the
                    // access-key marker for the following letter.
                    return (string)LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAccept", "Content", "_Accept", typeof(string));
                }
            }

            /// <summary>
            /// Gets the tool tip button accept.
            /// </summary>
            /// <value>The tool tip button accept.</value>
            public String ToolTipButtonAccept
            {
                get
                {
                    // In the timer variant, placeholder 0 gets the configured accept shortcut and
                    // placeholder 1 the remaining time; the plain variant only has the shortcut.
                    if (IsAwaitingAutoAnswerTimer)
                        return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAcceptOpenMediaTimerTooltip", "ToolTip", "Accept the incoming interaction ({1}) {0}", typeof(string)), new ShortcutToStringConverter().Convert(WindowsOptions.Default.ShortcutToasterAccept, null, null, null), new TimeSpanConverter().Convert(AutoAnswerTimeLeft, null, "{1:D2}:{2:D2}", null) as string);
                    else
                        return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAcceptOpenMediaTooltip", "ToolTip", "Accept the incoming interaction {0}", typeof(string)), new ShortcutToStringConverter().Convert(WindowsOptions.Default.ShortcutToasterAccept, null, null, null));
                }
            }

            /// <summary>
            /// Gets the name of the properties button accept.
            /// </summary>
            /// <value>The name of the properties button accept.</value>
            public String PropertiesNameButtonAccept
            {
                get
                {
                    // Same texts as the tooltip but translated for the Name property, which serves
                    // as the button's accessible name.
                    if (IsAwaitingAutoAnswerTimer)
                        return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAcceptOpenMediaTimerTooltip", "Name", "Accept the incoming interaction ({1}) {0}", typeof(string)), new ShortcutToStringConverter().Convert(WindowsOptions.Default.ShortcutToasterAccept, null, null, null), new TimeSpanConverter().Convert(AutoAnswerTimeLeft, null, "{1:D2}:{2:D2}", null) as string);
                    else
                        return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAcceptOpenMediaTooltip", "Name", "Accept the incoming interaction {0}", typeof(string)), new ShortcutToStringConverter().Convert(WindowsOptions.Default.ShortcutToasterAccept, null, null, null));
                }
            }

            /// <summary>
            /// Gets the tool tip button reject.
            /// </summary>
            /// <value>The tool tip button reject.</value>
            public String ToolTipButtonReject
            {
                get
                {
                    // The reject texts have no timer variant and only show the configured decline
                    // shortcut.
                    return String.Format((string)LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonRejectOpenMediaTooltip", "ToolTip", "Reject the incoming interaction {0}", typeof(string)), new ShortcutToStringConverter().Convert(WindowsOptions.Default.ShortcutToasterDecline, null, null, null));
                }
            }

            /// <summary>
            /// Gets the name of the properties button reject.
            /// </summary>
            /// <value>The name of the properties button reject.</value>
            public String PropertiesNameButtonReject
            {
                get
                {
                    return String.Format((string)LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonRejectOpenMediaTooltip", "Name", "Reject the incoming interaction {0}", typeof(string)), new ShortcutToStringConverter().Convert(WindowsOptions.Default.ShortcutToasterDecline, null, null, null));
                }
            }
        #endregion

        #region INotifyPropertyChanged Members
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Method that's invoked when values on the class are changed in order to support data binding.
            /// </summary>
            /// <param name="propertyName">The property name.</param>
            private void OnPropertyChanged(String propertyName)
            {
                // Without subscribers there is nothing to raise.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        #endregion

        #region Functions

            private void UpdateInformation()
            {
                // Only open-media interactions carry an information key; for any other type
                // InformationText keeps its value.
                var info = interaction as IInteractionOpenMedia;
                if (info != null)
                {
                    // The attached-data key to show is configured per media type in the contextual
                    // options.
                    String information = openMediaOptions.ToastInformationKey(info.MediaType);

                    // A value that is not a string becomes null here.
                    InformationText = interaction.GetAttachedData(information) as String;
                }
            }

            private void Interaction_InteractionEvent(object sender, InteractionEventArgs e)
            {
                // The sender is checked for the open-media type, but attributes are read from the
                // stored interaction.
                var info = (sender as IInteractionOpenMedia);

                if (info != null)
                {
                    // Without a current enterprise interaction there is no attribute data to read,
                    // so the event is ignored.
                    if (interaction.EntrepriseInteractionCurrent == null)
                        return;

                    // Reason is tested as a flag set, so events that carry AttributesUpdated
                    // together with other reasons are handled too.
                    if ((e.ESDKInteraction.Header.CurrentContext.Reason
                         & InteractionReason.AttributesUpdated) == InteractionReason.AttributesUpdated)
                    {
                        String information = openMediaOptions.ToastInformationKey(info.MediaType);
                        // An empty key means no information is configured for this media type, and
                        // the text is left unchanged.
                        if (!String.IsNullOrEmpty(information))
                        {

                            // The information value is looked up among the interaction's UserData
                            // attributes.
                            var attributes = interaction.EntrepriseInteractionCurrent.Data["UserData"];
                            if (attributes.ContainsKey(information))
                            {
                                InformationText = attributes[information].Value.ToString();
                            }
                            else
                            {
                                // When the configured key is absent from the updated attributes,
                                // the text is cleared instead of keeping a stale value.
                                InformationText = "";
                            }
                        }
                    }
                }
            }
        #endregion
    }
}
