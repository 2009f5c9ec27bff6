/*
 * Drives the enabled state, labels and commands of the supervisor toolbar for one interactions
 * bundle. Assigning Bundle subscribes to its Interactions collection. Each membership change picks
 * the voice and chat interactions monitored by this user, attaches to their PropertyChanged events
 * and re-runs UpdatePossibles. UpdatePossibles combines each interaction's monitoring mode, party
 * count and release or switch abilities with TeamLeadOptions task permissions to set the
 * IsItPossible* flags, and each flag raises PropertyChanged only when its value changes. Labels
 * and tooltips are translated on every read and include the configured shortcut text, while the
 * five commands are looked up by name once in the constructor.
 */
using System;
using System.ComponentModel;
using System.Text;

using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model;
using Torravan.Desktop.Modules.Voice.Model;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;

using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.WPFCommon;
using Tomers.WPF.Localization;
using System.Windows;
using System.Linq;
using System.Collections.Specialized;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.TeamLead.Views.Interactions.Toolbar
{
    /// <summary>
    /// Also implements IButtonStyle, so the hosting toolbar can set ButtonStyle, which this class
    /// only stores and announces.
    /// </summary>
    public class TeamLeadToolbarViewModel : ITeamLeadToolbarViewModel, IButtonStyle, INotifyPropertyChanged
    {
        #region Private Fields

        private ILogger log;

        /// <summary>
        /// The currently attached voice and chat interactions; their PropertyChanged handlers are
        /// wired only by the InteractionVoice and InteractionChat setters, so any new assignment
        /// should go through those setters to keep subscriptions balanced.
        /// </summary>
        IInteractionVoice interactionVoice = null;
        IInteractionChat interactionChat = null;
        /// <summary>
        /// The bundle whose Interactions collection is observed; only the Bundle setter moves the
        /// CollectionChanged subscription, so replace it through that property.
        /// </summary>
        IInteractionsBundle bundle = null;

        /// <summary>
        /// Backing fields for the public flags. UpdatePossibles reads several of them directly
        /// right after assigning through the properties, which gives the same value because each
        /// setter writes its field before notifying.
        /// </summary>
        bool isItPossibleToBargeInChat, isItPossibleToStopMonitoringChat, isItPossibleToBargeInVoice, isItPossibleToStopMonitoringVoice,
            isItPossibleToStopMonitoring, areThereMonitoredInteractions, isItPossibleToSwitchToMuteVoice, isItPossibleToSwitchToCoachingVoice,
            hasBeenCoached;

        private readonly Model.ITeamLeadService teamLeadService;

        private readonly IUnityContainer container;

        /// <summary>
        /// Composite format that joins a translated label and a shortcut text with one space; it is
        /// used by the barge-in labels, whose default texts carry no {0} placeholder of their own.
        /// </summary>
        const string FORMAT_CONVERTER_SHORTCUT = "{0} {1}";

        #endregion
        #region Constructor

        /// <summary>
        /// Creates a child logger and resolves each toolbar command once by its registered chain
        /// name. No interaction or bundle is attached yet, so every flag starts false until Bundle
        /// is assigned.
        /// </summary>
        public TeamLeadToolbarViewModel(ICommandManager commandManager, ILogger log, Model.ITeamLeadService teamLeadService, IUnityContainer container)
        {
            this.log = log.CreateChildLogger("TeamLeadToolbarViewModel");
            this.log.Debug("TeamLeadToolbarViewModel()");

            this.teamLeadService = teamLeadService;
            this.container = container;

            SwitchToBargeInVoiceCommand = commandManager.GetChainOfCommandByName("TeamLeadSetSupervisorBargeInVoice");
            StopMonitoringVoiceCommand = commandManager.GetChainOfCommandByName("TeamLeadEndMonitoringVoice");

            SwitchToBargeInChatCommand = commandManager.GetChainOfCommandByName("TeamLeadSetSupervisorBargeInChat");
            StopMonitoringChatCommand = commandManager.GetChainOfCommandByName("TeamLeadEndMonitoringChat");

            StopMonitoringCommand = commandManager.GetChainOfCommandByName("TeamLeadEndMonitoring");
        }
        #endregion

        #region Properties

        #region Interactions

        /// <summary>
        /// Moves the PropertyChanged subscription from the old interaction to the new one, so only
        /// the current voice interaction drives UpdatePossibles. Assigning does not re-evaluate the
        /// flags itself; UpdateInteractionsFromBundle calls UpdatePossibles explicitly afterwards.
        /// </summary>
        public IInteractionVoice InteractionVoice
        {
            get { return interactionVoice; }
            set
            {
                if (interactionVoice != value)
                {
                    if (interactionVoice != null)
                    {
                        interactionVoice.PropertyChanged -= interactionVoice_PropertyChanged;
                    }
                    interactionVoice = value;
                    if (interactionVoice != null)
                    {
                        interactionVoice.PropertyChanged += interactionVoice_PropertyChanged;
                    }
                }
            }
        }

        // Manage updates possibilities
        void interactionVoice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // UpdatePossibles never reads Duration, so those changes are filtered out; any other
            // name, including a null name meaning all properties changed, re-runs the evaluation.
            if (e != null && e.PropertyName != "Duration")
                // Duration change not needed !
                UpdatePossibles();
        }

        /// <summary>
        /// Unlike InteractionVoice there is no equality check: reassigning the same instance
        /// detaches and then reattaches the handler, which still leaves exactly one subscription.
        /// </summary>
        public IInteractionChat InteractionChat
        {
            get { return interactionChat; }
            set
            {
                if (interactionChat != null)
                {
                    interactionChat.PropertyChanged -= interactionChat_PropertyChanged;
                }
                interactionChat = value;
                if (interactionChat != null)
                {
                    interactionChat.PropertyChanged += interactionChat_PropertyChanged;
                }
            }
        }

        // Manage updates possibilities
        void interactionChat_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e != null && e.PropertyName != "Duration")
                // Duration change not needed !
                UpdatePossibles();
        }

        /// <summary>
        /// Swaps the CollectionChanged subscription from the old bundle's Interactions to the new
        /// one, then reselects the monitored interactions. Assigning null detaches both
        /// interactions and clears the stop, barge-in, mute and coaching flags.
        /// </summary>
        public IInteractionsBundle Bundle
        {
            get { return bundle; }
            set
            {
                if (bundle != value)
                {
                    if (bundle != null)
                    {
                        (bundle.Interactions as INotifyCollectionChanged).CollectionChanged -= Bundle_CollectionChanged;
                    }
                    bundle = value;
                    if (bundle != null)
                    {
                        (bundle.Interactions as INotifyCollectionChanged).CollectionChanged += Bundle_CollectionChanged;
                    }

                    // Update Interactions from Bundle
                    UpdateInteractionsFromBundle();
                }
            }
        }

        /// <summary>
        /// Collection changes may arrive on another thread. In that case the handler re-invokes
        /// itself synchronously on the application dispatcher at Send priority, so the bound flags
        /// change only on the dispatcher thread. When Application.Current or its dispatcher is
        /// null, it updates directly on the calling thread.
        /// </summary>
        void Bundle_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                    new NotifyCollectionChangedEventHandler(Bundle_CollectionChanged), sender, e);
            }
            else
            {
                // Update Interactions from Bundle
                UpdateInteractionsFromBundle();
            }
        }

        #endregion
        #region Tooltips and Names

        /// <summary>
        /// Translated on every get, so the text follows the current LanguageDictionary. The default
        /// text has a {0} placeholder that receives the stop-voice shortcut converted to text.
        /// </summary>
        public string ToolTipStopMonitoringVoice
        {
            get { return string.Format(
                                                    (string)LanguageDictionary.Current.Translate("TeamLead.ButtonEndMonitoringVoice", "ToolTip", "End the monitoring of current voice interaction {0}", typeof(string)),
                                                    new ShortcutToStringConverter().Convert(
                                                               TeamLeadOptions.Default.ShortcutStopMonitoringVoice, null, null, null));
            }
        }

        /// <summary>
        /// Reads the Name entry of the same key and fills it with the same stop-voice shortcut.
        /// </summary>
        public string PropertiesNameStopMonitoringVoice
        {
            get { return string.Format(
                                                    (string)LanguageDictionary.Current.Translate("TeamLead.ButtonEndMonitoringVoice", "Name", "End the monitoring of current voice interaction {0}", typeof(string)),
                                                    new ShortcutToStringConverter().Convert(
                                                              TeamLeadOptions.Default.ShortcutStopMonitoringVoice, null, null, null)); }
        }

        /// <summary>
        /// Chat counterpart of the voice tooltip, using the chat key and the stop-chat shortcut.
        /// </summary>
        public string ToolTipStopMonitoringChat
        {
            get
            {
                return string.Format(
                                                        (string)LanguageDictionary.Current.Translate("TeamLead.ButtonEndMonitoringChat", "ToolTip", "End the monitoring of current chat interaction {0}", typeof(string)),
                                                        new ShortcutToStringConverter().Convert(
                                                               TeamLeadOptions.Default.ShortcutStopMonitoringChat, null, null, null));
            }
        }

        public string PropertiesNameStopMonitoringChat
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("TeamLead.ButtonEndMonitoringChat", "Name", "End the monitoring of current chat interaction {0}", typeof(string)),
                                                        new ShortcutToStringConverter().Convert(
                                                               TeamLeadOptions.Default.ShortcutStopMonitoringChat, null, null, null));
            }
        }

        /// <summary>
        /// ToolTipStopMonitoring and ToolTipStopMonitoring2 read the same key and ToolTip entry
        /// with the same shortcut; they differ only in the default text they pass.
        /// </summary>
        public string ToolTipStopMonitoring
        {
            get
            {
                return string.Format(
                                                        (string)LanguageDictionary.Current.Translate("TeamLead.ButtonEndMonitoring", "ToolTip", "End the monitoring of current interactions {0}", typeof(string)),
                                                        new ShortcutToStringConverter().Convert(
                                                               TeamLeadOptions.Default.ShortcutStopMonitoring, null, null, null));
            }
        }

        public string ToolTipStopMonitoring2
        {
            get
            {
                return string.Format(
                                                        (string)LanguageDictionary.Current.Translate("TeamLead.ButtonEndMonitoring", "ToolTip", "End the monitoring of the interactions (Voice and Chat) {0}", typeof(string)),
                                                        new ShortcutToStringConverter().Convert(
                                                               TeamLeadOptions.Default.ShortcutStopMonitoring, null, null, null));
            }
        }

        /// <summary>
        /// Name entry for the combined stop button, formatted with the combined stop-monitoring
        /// shortcut.
        /// </summary>
        public string PropertiesNameStopMonitoring
        {
            get
            {
                return string.Format(
                                                        (string)LanguageDictionary.Current.Translate("TeamLead.ButtonEndMonitoring", "Name", "End the monitoring of the interactions (Voice and Chat) {0}", typeof(string)),
                                                        new ShortcutToStringConverter().Convert(
                                                               TeamLeadOptions.Default.ShortcutStopMonitoring, null, null, null));
            }
        }

        /// <summary>
        /// Uses FORMAT_CONVERTER_SHORTCUT instead of a placeholder in the translation. With the
        /// default text, the result is the label, one space, then the barge-in-voice shortcut text.
        /// </summary>
        public string ToolTipBargeInVoice
        {
            get
            {
                return string.Format(
                                                        FORMAT_CONVERTER_SHORTCUT,
                                                        (string)LanguageDictionary.Current.Translate("TeamLead.ButtonSwitchToBargeInVoice", "ToolTip", "Switch to Barge In the voice interaction", typeof(string)),
                                                        new ShortcutToStringConverter().Convert(
                                                               TeamLeadOptions.Default.ShortcutBargeInVoice, null, null, null));
            }
        }

        public string PropertiesNameBargeInVoice
        {
            get
            {
                return string.Format(
                                                        FORMAT_CONVERTER_SHORTCUT,
                                                        (string)LanguageDictionary.Current.Translate("TeamLead.ButtonSwitchToBargeInVoice", "Name", "Switch to Barge In the voice interaction", typeof(string)),
                                                        new ShortcutToStringConverter().Convert(
                                                               TeamLeadOptions.Default.ShortcutBargeInVoice, null, null, null));
            }
        }

        /// <summary>
        /// Chat barge-in label built the same way, with the barge-in-chat shortcut appended after a
        /// space.
        /// </summary>
        public string ToolTipBargeInChat
        {
            get
            {
                return string.Format(
                                                        FORMAT_CONVERTER_SHORTCUT,
                                                        (string)LanguageDictionary.Current.Translate("TeamLead.ButtonSwitchToBargeInChat", "ToolTip", "Switch to Barge In the Chat interaction", typeof(string)),
                                                        new ShortcutToStringConverter().Convert(
                                                               TeamLeadOptions.Default.ShortcutBargeInChat, null, null, null));
            }
        }

        public string PropertiesNameBargeInChat
        {
            get
            {
                return string.Format(
                                                        FORMAT_CONVERTER_SHORTCUT,
                                                        (string)LanguageDictionary.Current.Translate("TeamLead.ButtonSwitchToBargeInChat", "Name", "Switch to Barge In the Chat interaction", typeof(string)),
                                                        new ShortcutToStringConverter().Convert(
                                                               TeamLeadOptions.Default.ShortcutBargeInChat, null, null, null));
            }
        }

        /// <summary>
        /// The coaching and mute labels carry no shortcut. By default the coaching action reads
        /// Unmute and the monitor action reads Mute.
        /// </summary>
        public string ToolTipCoachingVoice
        {
            get
            {
                return (string)LanguageDictionary.Current.Translate("TeamLead.ButtonUnmute", "ToolTip", "Unmute", typeof(string));
            }
        }

        public string PropertiesNameCoachingVoice
        {
            get
            {
                return (string)LanguageDictionary.Current.Translate("TeamLead.ButtonUnmute", "Name", "Unmute", typeof(string));
            }
        }

        public string ToolTipMonitorVoice
        {
            get
            {
                return (string)LanguageDictionary.Current.Translate("TeamLead.ButtonMute", "ToolTip", "Mute", typeof(string));
            }
        }

        public string PropertiesNameMonitorVoice
        {
            get
            {
                return (string)LanguageDictionary.Current.Translate("TeamLead.ButtonMute", "Name", "Mute", typeof(string));
            }
        }
        #endregion
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised by every flag setter only when the stored value actually changes; the null check
        /// skips raising when no handler is attached.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region ITeamLeadToolbarViewModel Members

        /// <summary>
        /// Command chains fetched by name in the constructor; the private setters keep them fixed
        /// for the lifetime of this model.
        /// </summary>
        public IChainOfCommand SwitchToBargeInVoiceCommand
        {
            get;
            private set;
        }

        public IChainOfCommand StopMonitoringVoiceCommand
        {
            get;
            private set;
        }

        public IChainOfCommand SwitchToBargeInChatCommand
        {
            get;
            private set;
        }

        public IChainOfCommand StopMonitoringChatCommand
        {
            get;
            private set;
        }

        public IChainOfCommand StopMonitoringCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Each flag setter compares before assigning, so UpdatePossibles can reassign all flags on
        /// every run without sending redundant notifications to the view.
        /// </summary>
        public bool IsItPossibleToBargeInChat
        {
            get
            {
                return isItPossibleToBargeInChat;
            }
            set
            {
                if (isItPossibleToBargeInChat != value)
                {
                    isItPossibleToBargeInChat = value;
                    OnPropertyChanged("IsItPossibleToBargeInChat");
                }
            }
        }

        public bool IsItPossibleToStopMonitoringChat
        {
            get
            {
                return isItPossibleToStopMonitoringChat;
            }
            set
            {
                if (isItPossibleToStopMonitoringChat != value)
                {
                    isItPossibleToStopMonitoringChat = value;
                    OnPropertyChanged("IsItPossibleToStopMonitoringChat");
                }
            }
        }

        public bool IsItPossibleToBargeInVoice
        {
            get
            {
                return isItPossibleToBargeInVoice;
            }
            set
            {
                if (isItPossibleToBargeInVoice != value)
                {
                    isItPossibleToBargeInVoice = value;
                    OnPropertyChanged("IsItPossibleToBargeInVoice");
                }
            }
        }

        public bool IsItPossibleToStopMonitoringVoice
        {
            get
            {
                return isItPossibleToStopMonitoringVoice;
            }
            set
            {
                if (isItPossibleToStopMonitoringVoice != value)
                {
                    isItPossibleToStopMonitoringVoice = value;
                    OnPropertyChanged("IsItPossibleToStopMonitoringVoice");
                }
            }
        }

        /// <summary>
        /// True only when both the voice and chat stop flags are true after the permission masks
        /// are applied in UpdatePossibles.
        /// </summary>
        public bool IsItPossibleToStopMonitoring
        {
            get
            {
                return isItPossibleToStopMonitoring;
            }
            set
            {
                if (isItPossibleToStopMonitoring != value)
                {
                    isItPossibleToStopMonitoring = value;
                    OnPropertyChanged("IsItPossibleToStopMonitoring");
                }
            }
        }

        /// <summary>
        /// Set in UpdatePossibles before the stop-permission masks, so it stays true for a
        /// monitored interaction even when the user lacks stop rights.
        /// </summary>
        public bool AreThereMonitoredInteractions
        {
            get
            {
                return areThereMonitoredInteractions;
            }
            set
            {
                if (areThereMonitoredInteractions != value)
                {
                    areThereMonitoredInteractions = value;
                    OnPropertyChanged("AreThereMonitoredInteractions");
                }
            }
        }

        public bool IsItPossibleToSwitchToMuteVoice
        {
            get { return isItPossibleToSwitchToMuteVoice; }
            set
            {
                if (isItPossibleToSwitchToMuteVoice != value)
                {
                    isItPossibleToSwitchToMuteVoice = value;
                    OnPropertyChanged("IsItPossibleToSwitchToMuteVoice");
                }
            }
        }

        public bool IsItPossibleToSwitchToCoachingVoice
        {
            get { return isItPossibleToSwitchToCoachingVoice; }
            set
            {
                if (isItPossibleToSwitchToCoachingVoice != value)
                {
                    isItPossibleToSwitchToCoachingVoice = value;
                    OnPropertyChanged("IsItPossibleToSwitchToCoachingVoice");
                }
            }
        }

        private ButtonStyle buttonStyle;

        /// <summary>
        /// Gets or sets the button style.
        /// </summary>
        /// <value>The button style.</value>
        public ButtonStyle ButtonStyle
        {
            get
            {
                return buttonStyle;
            }
            set
            {
                if (buttonStyle != value)
                {
                    buttonStyle = value;
                    OnPropertyChanged("ButtonStyle");
                }
            }
        }


        /// <summary>
        /// Mirrors the voice interaction's HasBeenCoached on each evaluation that has a voice
        /// interaction; it is not reset when no voice interaction is attached.
        /// </summary>
        public bool HasBeenCoached
        {
            get { return hasBeenCoached; }
            set
            {
                if (hasBeenCoached != value)
                {
                    hasBeenCoached = value;
                    OnPropertyChanged("HasBeenCoached");
                }
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Recomputes the toolbar flags in a fixed order: voice flags, chat flags, the combined
        /// AreThereMonitoredInteractions, the stop-permission masks, and finally the combined stop
        /// flag. The masks must come after AreThereMonitoredInteractions and before
        /// IsItPossibleToStopMonitoring; moving them changes both results.
        /// </summary>
        private void UpdatePossibles()
        {
            SupervisorMode currentMonitoringMode;
            // Manage button Barge In Voice

            if (interactionVoice != null)
            {
                currentMonitoringMode = interactionVoice.MonitoringMode;
                
                // Copied on every run, before the mode checks, so it follows the interaction even
                // when the other voice flags are forced off.
                HasBeenCoached = interactionVoice.HasBeenCoached;

                // Voice actions are disabled while the call is a monitored consult leg, once it
                // can be marked done, or when this user is not its monitor. The coaching and mute
                // flags keep their previous values in this branch.
                if (currentMonitoringMode == SupervisorMode.ConsultMonitored || interactionVoice.IsItPossibleToMarkDone
                    || !interactionVoice.IsMonitoredByMe)
                {
                    IsItPossibleToStopMonitoringVoice = IsItPossibleToBargeInVoice = false;
                }
                else
                {
                    // The stop flag depends only on whether the call can be released, not on the
                    // party count checked next.
                    IsItPossibleToStopMonitoringVoice = interactionVoice.IsItPossibleToReleaseCall;

                    // When Interaction is too fresh, no party info is here, cannot evaluate.
                    if (interactionVoice.InteractionParties != null
                        && interactionVoice.InteractionParties.Count >= 2)
                    {
                        // With two or more parties and IsCiscoCallManagerMedia true, only mute and
                        // coaching are evaluated, and coaching also needs the canCoachVoice task;
                        // barge-in keeps its previous value. Other media evaluate barge-in
                        // instead.
                        if (interactionVoice.Media is IMediaVoice
                        && ((IMediaVoice)interactionVoice.Media).IsCiscoCallManagerMedia)
                        {
                            IsItPossibleToSwitchToCoachingVoice = interactionVoice.IsItPossibleToSwitchToCoaching && TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canCoachVoice"];
                            IsItPossibleToSwitchToMuteVoice = interactionVoice.IsItPossibleToSwitchToMute;
                        }
                        else
                        {
                            // Barge-in from silent monitoring needs three conditions at once: the
                            // interaction allows it, the configured scope is Call, and the
                            // canBargeInVoice task is granted. For example, an allowed and
                            // permitted switch with scope Agent still gives false.
                            if (currentMonitoringMode == SupervisorMode.MonitoredSilent) IsItPossibleToBargeInVoice = interactionVoice.IsItPossibleToSwitchToBargeIn
                                && TeamLeadOptions.Default.TeamLeadMonitoringScope == Model.SupervisionScope.Call
                                && TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canBargeInVoice"];

                            // Whisper and barge-in modes both disable the button; any other mode
                            // leaves the previous barge-in value.
                            if (currentMonitoringMode == SupervisorMode.MonitoredWhisper) IsItPossibleToBargeInVoice = false;
                            if (currentMonitoringMode == SupervisorMode.MonitoredBargeIn) IsItPossibleToBargeInVoice = false;
                        }
                    }
                    else
                    {
                        // With no party list or fewer than two parties, barge-in is disabled,
                        // while the stop flag set above is kept.
                        IsItPossibleToBargeInVoice = false;
                    }
                }
            }
            else
            {
                // With no voice interaction attached, all four voice flags become false.
                IsItPossibleToStopMonitoringVoice = IsItPossibleToBargeInVoice = false;
                IsItPossibleToSwitchToCoachingVoice = IsItPossibleToSwitchToMuteVoice = false;
            }

            if (interactionChat != null)
            {
                currentMonitoringMode = interactionChat.MonitoringMode;

                // A monitored chat consult leg, or a chat ready to be marked done, disables both
                // chat actions.
                if (currentMonitoringMode == SupervisorMode.ConsultMonitored || interactionChat.IsItPossibleToMarkDone)
                {
                    IsItPossibleToStopMonitoringChat = IsItPossibleToBargeInChat = false;
                }
                else if (interactionChat.InteractionParties != null && interactionChat.InteractionParties.Count <= 1)
                {
                    // With one party or none, stopping is disabled, but the chat barge-in flag is
                    // not changed here. A null party list skips this branch and falls through to
                    // the general case.
                    IsItPossibleToStopMonitoringChat = false;
                }
                else
                {
                    // Stopping is possible when either the main chat or its consult chat can be
                    // released.
                    IsItPossibleToStopMonitoringChat = interactionChat.IsItPossibleToReleaseChat
                        || (interactionChat.InteractionChatConsult != null && interactionChat.InteractionChatConsult.IsItPossibleToReleaseChatConsult);
                    // Barge-in is judged when the main chat has at least two parties or the
                    // consult chat has at least one. For example, a main chat with a null party
                    // list but a consult with one party still enters.
                    if ((interactionChat.InteractionParties != null && interactionChat.InteractionParties.Count >= 2) 
                        || ((interactionChat.InteractionChatConsult != null) && (interactionChat.InteractionChatConsult.InteractionParties != null) && (interactionChat.InteractionChatConsult.InteractionParties.Count >= 1)))
                    {
                        // Silent and whisper monitoring both allow barge-in, subject to the
                        // canBargeInChat task; barge-in mode turns it off, and any other mode
                        // leaves the flag unchanged.
                        switch (currentMonitoringMode)
                        {
                            case SupervisorMode.MonitoredSilent:
                                IsItPossibleToBargeInChat = TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canBargeInChat"];
                                break;
                            case SupervisorMode.MonitoredWhisper:
                                IsItPossibleToBargeInChat = TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canBargeInChat"];
                                break;
                            case SupervisorMode.MonitoredBargeIn:
                                IsItPossibleToBargeInChat = false;
                                break;
                        }
                    }
                }
            }
            else
            {
                // With no chat interaction attached, both chat flags become false.
                IsItPossibleToStopMonitoringChat = IsItPossibleToBargeInChat = false;
            }
            

            // Reads the backing fields, already updated by the setters above, and is taken before
            // the stop-permission masks are applied.
            AreThereMonitoredInteractions = isItPossibleToStopMonitoringVoice || isItPossibleToStopMonitoringChat
                || isItPossibleToBargeInChat || isItPossibleToBargeInVoice;

            // Task permissions are applied last and only to the stop flags. The compound
            // assignment reads and writes through the property, so a change still notifies the
            // view.
            IsItPossibleToStopMonitoringVoice &= TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canStopMonitoringVoice"];
            IsItPossibleToStopMonitoringChat &= TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canStopMonitoringChat"];

            // Example: voice stop true and chat stop false, as when only a call is monitored,
            // gives false; the combined stop requires both media.
            IsItPossibleToStopMonitoring = isItPossibleToStopMonitoringChat && isItPossibleToStopMonitoringVoice;

            // The message is built only when debug logging is enabled, and lists each attached
            // interaction together with its stop flag.
            if (log.IsDebugEnabled)
            {
                StringBuilder msg = new StringBuilder("");

                if (interactionVoice != null)
                {
                    msg.AppendFormat("IsItPossibleToStopMonitoringVoice:{0} {1}", IsItPossibleToStopMonitoringVoice, interactionVoice);
                }

                if (interactionChat != null)
                {
                    if (interactionVoice != null) msg.Append(" ");
                    msg.AppendFormat("IsItPossibleToStopMonitoringChat:{0} {1}", IsItPossibleToStopMonitoringChat, interactionChat);
                }

                log.DebugFormat("AreThereMonitoredInteractions {0} [{1}]", AreThereMonitoredInteractions, msg.ToString());
            }
        }

        /// <summary>
        /// Picks from the bundle the voice and chat interactions monitored by this user. If several
        /// of one kind qualify, the last one in collection order wins, and an interaction
        /// implementing both interfaces can fill both slots.
        /// </summary>
        private void UpdateInteractionsFromBundle()
        {
            try
            {
                IInteractionVoice IAV = null;
                IInteractionChat IWC = null;

                if (bundle != null && bundle.Interactions != null)
                {
                    foreach (IInteraction I in bundle.Interactions)
                    {
                        IInteractionVoice IV = I as IInteractionVoice;
                        if (IV != null && IV.IsMonitoredByMe)
                        {
                            IAV = IV;
                        }

                        IInteractionChat IC = I as IInteractionChat;
                        if (IC != null && IC.IsMonitoredByMe)
                        {
                            IWC = IC;
                        }
                    }
                }

                // Assigning through the properties moves the PropertyChanged subscriptions; the
                // flags are then recomputed explicitly because those setters do not do it.
                InteractionVoice = IAV;
                InteractionChat = IWC;

                UpdatePossibles();
            }
            catch (Exception e)
            {
                // Any failure during selection or evaluation is logged and swallowed, so a
                // collection change never passes an exception back to its sender; flags set before
                // the failure keep their new values.
                log.Error("Exception is ", e);
            }
        }
        #endregion
    }
}
