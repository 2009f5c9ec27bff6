/*
 * Exposes the toolbar state and commands of one voice interaction for binding: a fixed set of
 * named command chains fetched in the constructor, a localized state string, and property change
 * notifications. Interaction must be assigned before Load, which subscribes to language changes
 * and to the interaction's events; Unload removes both subscriptions. Each interaction event is
 * moved onto the UI dispatcher and then does one of three things: publishes a telephony error,
 * handles the end of a child interaction (possibly closing its parent), or, for a completed main
 * interaction with mark-done-on-release, schedules its closing unless a SIP endpoint still has
 * calls. Apart from the early return when no WPF application exists, every handled event ends by
 * refreshing InteractionState and raising Update.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;

using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Agents;

using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Enterprise.Model.Interaction;
using Tomers.WPF.Localization;
using System.Windows;
using System.Windows.Input;


namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionVoiceToolbarView
{
    /// <summary>
    /// Acts as the binding source for the voice toolbar view; ButtonStyle satisfies IButtonStyle,
    /// and every bindable setter raises PropertyChanged only when the value really changes.
    /// </summary>
    internal class InteractionVoiceToolbarViewModel : IInteractionVoiceToolbarViewModel, IButtonStyle, INotifyPropertyChanged
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IEventAggregator eventAggregator;
        private readonly IAgent agent;
        private readonly IInteractionManager interactionManager;
        /// <summary>
        /// Resolved once in the constructor from the enterprise service provider under the name
        /// "voiceService"; it is never reassigned afterwards.
        /// </summary>
        private IVoiceService voiceService;
        private IEnterpriseServiceProvider entrepriseService;
        /// <summary>
        /// Starts as VoiceOptions.Default, is replaced with the interaction's contextual options
        /// whenever a non-null Interaction is assigned, and is set to null by Unload.
        /// </summary>
        private VoiceOptions voiceOptions;
        private bool isItPossibleToUseQualityReport;
        /// <summary>
        /// Cached copy of VoiceMarkDoneOnRelease taken from voiceOptions. The event handler reads
        /// it to decide whether a completed main interaction is closed automatically.
        /// </summary>
        private bool markDoneOnReleaseOption;
        private IInteractionVoice interaction;
        private bool areThereVisibleElementsInCustomRegion;
        private ButtonStyle buttonStyle;

        /// <summary>
        /// Gets or sets a value indicating whether [is it possible use quality report].
        /// </summary>
        /// <value>[true] if [is it possible use quality report], otherwise, [false].</value>
        public bool IsItPossibleToUseQualityReport
        {
            get
            {
                return this.isItPossibleToUseQualityReport;
            }
            set
            {
                // Comparing before assigning keeps repeated identical assignments from raising
                // redundant binding updates.
                if (this.isItPossibleToUseQualityReport != value)
                {
                    this.isItPossibleToUseQualityReport = value;
                    OnPropertyChanged("IsItPossibleToUseQualityReport");
                }
            }
        }

        #region Constructor/Destructor

        public InteractionVoiceToolbarViewModel(IUnityContainer container, ILogger log, IEventAggregator eventAggregator, IAgent agent, IInteractionManager interactionManager, IEnterpriseServiceProvider entrepriseService, ICommandManager commandManager)
        {
            this.container = container;
            // The child logger is named "CallViewModel", so this class's log lines appear under
            // that name.
            this.log = log.CreateChildLogger("CallViewModel");
            this.log.Debug("CallViewModel()");

            this.eventAggregator = eventAggregator;
            this.agent = agent;
            this.interactionManager = interactionManager;


            this.entrepriseService = entrepriseService;

            // Resolves the concrete VoiceService type by name and stores it through the
            // IVoiceService field.
            this.voiceService = entrepriseService.Resolve<VoiceService>("voiceService");

            // Default options apply until an Interaction is assigned, so the mark-done flag starts
            // out with the default value.
            this.voiceOptions = VoiceOptions.Default;
            this.IsItPossibleToUseQualityReport = false;
            this.markDoneOnReleaseOption = this.voiceOptions.VoiceMarkDoneOnRelease;

            // Each command chain is looked up by its registered name exactly once; the properties
            // have private setters and are assigned only here, so a view bound to them keeps these
            // same instances.
            this.AnswerCallCommand = commandManager.GetChainOfCommandByName("InteractionVoiceAnswerCall");
            this.ReleaseCallCommand = commandManager.GetChainOfCommandByName("InteractionVoiceReleaseCall");
            this.HoldCallCommand = commandManager.GetChainOfCommandByName("InteractionVoiceHoldCall");
            this.RetrieveCallCommand = commandManager.GetChainOfCommandByName("InteractionVoiceRetrieveCall");
            this.CompleteTransferCommand = commandManager.GetChainOfCommandByName("InteractionVoiceCompleteTransfer");
            this.CompleteConferenceCommand = commandManager.GetChainOfCommandByName("InteractionVoiceCompleteConference");
            this.AlternateCallCommand = commandManager.GetChainOfCommandByName("InteractionVoiceAlternateCall");
            this.ReconnectCallCommand = commandManager.GetChainOfCommandByName("InteractionVoiceReconnectCall");
            this.ResumeCommand = commandManager.GetChainOfCommandByName("InteractionVoiceResume");
            this.InitTransferCommand = commandManager.GetChainOfCommandByName("InteractionVoiceInitTransfer");
            this.InitConferenceCommand = commandManager.GetChainOfCommandByName("InteractionVoiceInitConference");
            this.MuteOnCommand = commandManager.GetChainOfCommandByName("InteractionVoiceMuteOn");
            this.MuteOffCommand = commandManager.GetChainOfCommandByName("InteractionVoiceMuteOff");
            this.SendDTMFCommand = commandManager.GetChainOfCommandByName("InteractionVoiceSendDTMF");
            this.AddVideoCommand = commandManager.GetChainOfCommandByName("InteractionVoiceAddVideo");
            this.RemoveVideoCommand = commandManager.GetChainOfCommandByName("InteractionVoiceRemoveVideo");
            this.DeleteFromConferenceCommand = commandManager.GetChainOfCommandByName("InteractionVoiceDeleteFromConference");
            this.ListenDisconnectCommand = commandManager.GetChainOfCommandByName("InteractionVoiceListenDisconnect");
            this.ListenReconnectCommand = commandManager.GetChainOfCommandByName("InteractionVoiceListenReconnect");
            this.CloseInteractionCommand = commandManager.GetChainOfCommandByName("InteractionVoiceIfPossibleCloseInteraction");
            this.RecordCallCommand = commandManager.GetChainOfCommandByName("InteractionVoiceRecordCall");
            this.PauseRecordCallCommand = commandManager.GetChainOfCommandByName("InteractionVoicePauseRecordCall");
            this.ResumeRecordCallCommand = commandManager.GetChainOfCommandByName("InteractionVoiceResumeRecordCall");
            this.StopRecordCallCommand = commandManager.GetChainOfCommandByName("InteractionVoiceStopRecordCall");
            this.ReportBadQualityOfMediaCommand = commandManager.GetChainOfCommandByName("InteractionVoiceReportBadQualityOfMedia");
        }
        #endregion

        /// <summary>
        /// Fires when the language context changes; raising InteractionState makes bound views
        /// fetch the state text again in the new language.
        /// </summary>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("InteractionState");
        }

        /// <summary>
        /// Gets the ccagent current.
        /// </summary>
        /// <value>The ccagent current.</value>
        public virtual IAgent Agent
        {
            get { return agent; }
        }


        /// <summary>
        /// Manage the visibility of custom region
        /// </summary>
        /// <value><c>true</c> if are there visible elements in the custom region; otherwise, <c>false</c>.</value>
        public bool AreThereVisibleElementsInCustomRegion
        {
            get
            {
                return this.areThereVisibleElementsInCustomRegion;
            }
            set
            {
                if (value != this.areThereVisibleElementsInCustomRegion)
                {
                    this.areThereVisibleElementsInCustomRegion = value;
                    OnPropertyChanged("AreThereVisibleElementsInCustomRegion");
                }
            }
        }

        /// <summary>
        /// Gets or sets the media.
        /// </summary>
        /// <value>The call.</value>
        public IInteractionVoice Interaction
        {
            get
            {
                return this.interaction;
            }
            set
            {
                // Assigning null clears the field but neither reloads the options nor raises
                // PropertyChanged, so the options of the previous interaction stay in effect. Load
                // dereferences Interaction, so it must be non-null before Load is called.
                if (this.interaction != value)
                {
                    this.interaction = value;
                    if (this.interaction != null)
                    {
                        // Options are resolved per interaction, so two calls can differ in whether
                        // they are marked done on release.
                        this.voiceOptions = VoiceOptions.GetContextualInstance(this.interaction);
                        this.markDoneOnReleaseOption = this.voiceOptions.VoiceMarkDoneOnRelease;
                        OnPropertyChanged("Interaction");              
                    }
                }
            }
        }

        public ButtonStyle ButtonStyle
        {
            get
            {
                return this.buttonStyle;
            }
            set
            {
                if (this.buttonStyle != value)
                {
                    this.buttonStyle = value;
                    this.OnPropertyChanged("ButtonStyle");
                }
            }
        }

        /// <summary>
        /// Gets the state of the call.
        /// </summary>
        /// <value>The state of the call.</value>
        public string InteractionState
        {
            // Maps Interaction.State to a dictionary key and translates it from the "Text"
            // category. A null interaction yields the Unknown text; Alerting and Dialing share the
            // Presented key, OfferedHeld and DialingHeld share HeldPresented, NoAnswer uses the
            // InvalidDestination key, and any unlisted state falls back to Unknown. Example: a
            // Dialing call gives "State.Interaction.Presented", which is then translated.
            get
            {
                string key = "";
                if (this.Interaction == null)
                    return LanguageDictionary.Current.Translate<string>("State.Interaction.Unknown", "Text");

                switch (Interaction.State)
                {
                    case InteractionStateType.Connected: key = "State.Interaction.Connected"; break;
                    case InteractionStateType.Alerting:
                    case InteractionStateType.Dialing: key = "State.Interaction.Presented"; break;
                    case InteractionStateType.OfferedHeld:
                    case InteractionStateType.DialingHeld: key = "State.Interaction.HeldPresented"; break;
                    case InteractionStateType.Held: key = "State.Interaction.Held"; break;
                    case InteractionStateType.Completed: key = "State.Interaction.Ended"; break;
                    case InteractionStateType.Abandonned: key = "State.Interaction.Abandonned"; break;
                    case InteractionStateType.Redirected: key = "State.Interaction.Redirected"; break;
                    case InteractionStateType.Queued: key = "State.Interaction.Queued"; break;
                    case InteractionStateType.Dropped: key = "State.Interaction.Dropped"; break;
                    case InteractionStateType.Busy: key = "State.Interaction.Busy"; break;
                    case InteractionStateType.NoAnswer: key = "State.Interaction.InvalidDestination"; break;
                    default: key = "State.Interaction.Unknown"; break;
                }
                return LanguageDictionary.Current.Translate<string>(key, "Text");
            }
        }
        #region INTERACTION VOICE - TOOLBAR

        /// <summary>
        /// Command chains bound by the toolbar buttons; each comes from the command manager under
        /// the name used for it in the constructor.
        /// </summary>
        public IChainOfCommand AnswerCallCommand { get; private set; }

        public IChainOfCommand ReleaseCallCommand { get; private set; }

        public IChainOfCommand HoldCallCommand { get; private set; }

        public IChainOfCommand RetrieveCallCommand { get; private set; }

        public IChainOfCommand CompleteTransferCommand { get; private set; }

        public IChainOfCommand CompleteConferenceCommand { get; private set; }

        public IChainOfCommand AlternateCallCommand { get; private set; }

        public IChainOfCommand ReconnectCallCommand { get; private set; }

        public IChainOfCommand ResumeCommand { get; private set; }

        public IChainOfCommand SendDTMFCommand { get; private set; }

        public IChainOfCommand InitTransferCommand { get; private set; }

        public IChainOfCommand InitConferenceCommand { get; private set; }

        public IChainOfCommand AddVideoCommand { get; private set; }

        public IChainOfCommand RemoveVideoCommand { get; private set; }

        public IChainOfCommand DeleteFromConferenceCommand { get; private set; }

        public IChainOfCommand MuteOnCommand { get; private set; }

        public IChainOfCommand MuteOffCommand { get; private set; }

        public IChainOfCommand ListenDisconnectCommand { get; private set; }

        public IChainOfCommand ListenReconnectCommand { get; private set; }

        public IChainOfCommand CloseInteractionCommand { get; private set; }

        public IChainOfCommand RecordCallCommand { get; private set; }

        public IChainOfCommand StopRecordCallCommand { get; private set; }

        public IChainOfCommand PauseRecordCallCommand { get; private set; }

        public IChainOfCommand ResumeRecordCallCommand { get; private set; }

        public IChainOfCommand ReportBadQualityOfMediaCommand { get; private set; }

        #endregion

        #region ICallViewModel Members

        /// <summary>
        /// Raised by OnUpdate after the InteractionState notification, so any subscriber can
        /// refresh itself once an interaction event has been handled.
        /// </summary>
        public event EventHandler Update;

        /// <summary>
        /// Interaction must already be set, or the second subscription throws. Each call adds one
        /// more pair of handlers, so calling Load twice without Unload makes every event get
        /// handled twice.
        /// </summary>
        public void Load()
        {
            LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);

            this.Interaction.InteractionEvent += new EventHandler<InteractionEventArgs>(Interaction_InteractionEvent);
        }

        /// <summary>
        /// Removing through a new delegate works because delegates compare equal when their target
        /// and method match. After this call voiceOptions is null, while markDoneOnReleaseOption
        /// keeps its last value.
        /// </summary>
        public void Unload()
        {
            LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);

            this.Interaction.InteractionEvent -= new EventHandler<InteractionEventArgs>(Interaction_InteractionEvent);

            this.voiceOptions = null;
        }
        #endregion

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Does nothing when no one is subscribed; otherwise notifies with the given property name.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
        #region OnUpdate event for outbound custom regions modules
        /// <summary>
        /// Used at the end of every handled event path so the state text and subscribers reflect
        /// the latest event.
        /// </summary>
        private void OnUpdate()
        {
            OnPropertyChanged("InteractionState");

            if (Update != null)
                Update(this, new EventArgs());
        }
        #endregion OnUpdate event

        #region EVENTS

        /// <summary>
        /// May be called on a non-UI thread. The body below the dispatcher check always runs on the
        /// dispatcher thread, unless there is no dispatcher, in which case it runs on the calling
        /// thread.
        /// </summary>
        void Interaction_InteractionEvent(object sender, InteractionEventArgs e)
        {

            // With no running WPF application the event is dropped entirely, and no update is
            // raised.
            if (Application.Current != null)
            {if (Application.Current.Dispatcher != null)
            {
                if (Application.Current.Dispatcher.CheckAccess() == false)
                {
                    // Synchronously re-invokes this same handler on the UI thread at Send
                    // priority; the return that follows keeps the event from being processed a
                    // second time on the original thread.
                    System.Windows.Application.Current.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Send,
                    new EventHandler<InteractionEventArgs>(Interaction_InteractionEvent), sender, e);
                    return;
                }
            }
            }
            else
                return;
            

            // An Error context means the last request failed: the error is logged and published,
            // and the normal state handling below is skipped.
            if (e.ESDKInteraction.Header.CurrentContext.ContextState == ContextStateType.Error)
            {
                IMessage msg = e.ESDKInteraction.Header.CurrentContext.msg;
                string errorMessage = null;
                // The error code comes from the message's "ErrorCode" field. If that is missing or
                // empty, the header state's text is used instead; for example, a message with only
                // ErrorMessage reports the header state as its code.
                string errorCode = "";
                if (msg != null)
                {
                    if (msg["ErrorCode"] != null)
                        errorCode = msg["ErrorCode"].ToString();
                    if (msg["ErrorMessage"] != null)
                        errorMessage = msg["ErrorMessage"].ToString();
                }
                if (String.IsNullOrEmpty(errorCode))
                {
                    errorCode = e.ESDKInteraction.Header.State.ToString();
                }
                if (errorMessage == null)
                {
                    errorMessage = "";
                }

                string tit = "";
                string error = "TServer.Error";

                // Translation failures are swallowed and leave the title empty. An empty title
                // switches the key passed to PublishError to the generic telephony error; the key
                // itself is passed, not the translated text.
                try
                {
                    tit = LanguageDictionary.Current.Translate<string>(error, "Text");
                }
                catch { }

                if (string.IsNullOrEmpty(tit))
                {
                    error = "Windows.VoiceView.TelephonyError";
                }

                log.InfoFormat("[InteractionEvent] ErrorCode({0}) : {1} -> {2}", errorCode, e.ESDKInteraction.Header.Message, errorMessage);
                // The error is tied to this interaction's CaseId, so Interaction must still be set
                // at this point.
                this.container.Resolve<IErrorCodeManager>().PublishError(error, errorCode, errorMessage, this.Interaction.CaseId);
               

                OnUpdate();
                return;
            }

            // Child interactions (such as consultation legs) follow their own path, which always
            // ends in OnUpdate and never reaches the mark-done logic for main interactions below.
            if (interaction.IsChildInteraction)
            {
                if (interaction.EntrepriseInteractionCurrent != null)
                {
                    switch (interaction.EntrepriseInteractionCurrent.State)
                    {
                        // Live states need no action and only lead to the update below; states not
                        // listed in this switch do nothing either.
                        case InteractionStateType.Alerting:
                        case InteractionStateType.Dialing:
                        case InteractionStateType.Connected:
                        case InteractionStateType.Held:

                            break;
                        case InteractionStateType.Completed:
                        case InteractionStateType.Dropped:
                        case InteractionStateType.Abandonned:

                            // The child is closed only once its context has completed and it is
                            // not a consult call.
                            if (e.ESDKInteraction.Header.CurrentContext.ContextState == ContextStateType.Complete && !interaction.EntrepriseInteractionCurrent.IsConsultCall())
                                this.interactionManager.CloseInteraction(this.interaction.InteractionId);
                            // The parent is closed only if its own contextual options (not this
                            // interaction's cached flag) ask for mark-done-on-release, its current
                            // enterprise interaction is idle or absent, and no other child is
                            // still active; each failed check leaves the switch through break.
                            IInteractionVoice parentInteraction = interaction.ParentInteraction as IInteractionVoice;
                            if (parentInteraction != null)
                            {
                                VoiceOptions parentOptions = VoiceOptions.GetContextualInstance(parentInteraction);

                                if (!parentOptions.VoiceMarkDoneOnRelease)
                                    break;

                                if (parentInteraction.EntrepriseInteractionCurrent != null && parentInteraction.EntrepriseInteractionCurrent.IsNonIdle())
                                    break;

                                if (parentInteraction.HasAnotherChildInteractionNonIdle())
                                    break;

                                ((ICommand)CloseInteractionCommand).Execute(parentInteraction);

                            }
                            break;
                    }
                }
                OnUpdate();
                return;
            }

            // Main interactions are closed automatically only when their current enterprise state
            // is Completed and markDoneOnReleaseOption is true; all other cases fall through to
            // the update at the end.
            if (this.interaction.EntrepriseInteractionCurrent != null)
            {
                InteractionStateType state = this.interaction.EntrepriseInteractionCurrent.State;
                if (state == InteractionStateType.Completed
                    && markDoneOnReleaseOption == true)
                {
                    // Completed does not necessarily mean that an Interaction should be forced to Done
                   // Need to check if there are Children Interactions that current active

                    if (Interaction.EntrepriseInteractionCurrent == null || !Interaction.EntrepriseInteractionCurrent.IsNonIdle())
                    {
                        // An interaction with another active child stays open, even though it is
                        // completed.
                        if (!Interaction.HasAnotherChildInteractionNonIdle())
                        {
                            // Check if this is a Call From Outbound PREVIEW interaction
                            if (!Interaction.IsCallFromOutboundPreviewInteraction())
                            {
                                // SIP ENDPOINT - DO NOT release the interaction yet
                                // Need to make sure the last SIP Endpoint call has ended before releasing the interaction
                                if (this.interaction.Media != null)
                                {
                                    IMediaVoice media = this.interaction.Media as IMediaVoice;

                                    // For SIP media the interaction stays open while the endpoint
                                    // still has calls. The check asks the
                                    // "SIPEndpointHasRemainingCalls" command, passing the
                                    // interaction as "CommandParameter" and reading "Result" back
                                    // from the same dictionary.
                                    if ((media != null) && media.IsSIPMedia)
                                    {
                                        ICommandManager commandMgr = this.container.Resolve<ICommandManager>();

                                        IChainOfCommand command = commandMgr.GetChainOfCommandByName("SIPEndpointHasRemainingCalls");
                                        // If that command is not registered, the check is skipped
                                        // and the interaction is closed as usual.
                                        if (command != null)
                                        {
                                            IDictionary<String, Object> parameters = new Dictionary<string, object> { { "CommandParameter", this.interaction } };
                                            command.Execute(parameters);

                                            // If the value read back is not a bool, the null from
                                            // the as-cast is treated as true, so the interaction
                                            // stays open instead of closing.
                                            bool? result = parameters.TryGetValue("Result") as bool?;
                                            if (result ?? true)
                                            {
                                                // There is another call that is out there... do not release interaction yet (it has previously been placed on HOLD.... during BLIND XFER)
                                                OnUpdate();
                                                return;
                                            }
                                        }
                                    }
                                }

                                log.Debug("Interaction_InteractionEvent... markDoneOnReleaseOption = true... call CloseInteractionCommand");
                                // Closing is deferred rather than run here: a lambda that executes
                                // CloseInteractionCommand is stored in the context manager as the
                                // "PostAction" entry keyed by the interaction id.
                                IContextManager contextManager = this.container.Resolve<IContextManager>();
                                Action postAction = () => ((ICommand)CloseInteractionCommand).Execute(this.interaction);
                                contextManager.AddContext(this.interaction.InteractionId, "PostAction", postAction);
                            }
                            else
                            {
                                // Calls that come from an outbound preview interaction are never
                                // closed automatically here, whatever the mark-done option says.
                                log.Debug("Interaction_InteractionEvent... markDoneOnReleaseOption = true... but it is a Call From an OutboundPreviewInteraction... ignore markDoneOnReleaseOption!");
                            }
                        }
                    }
                }
            }
            // Reached by every main-interaction event that did not return earlier, including all
            // states other than Completed.
            OnUpdate();
        }
        #endregion
    }
}
