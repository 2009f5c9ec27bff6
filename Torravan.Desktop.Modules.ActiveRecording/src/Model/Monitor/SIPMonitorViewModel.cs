/*
 * Tracks and publishes the voice recording state of one SIP voice call for the active-recording
 * monitor. The state is an int (0 recording, 1 stopped, 2 paused) taken from the GSIP_RECORD key.
 * It is read from the call's attached data when Load finds the call established, and from the user
 * data of T-Server events afterwards. Each change raises PropertyChanged and, while anyone
 * listens, is forwarded to the shared IActiveRecordingControl under the call's interaction id.
 * Interaction must be set before Load. Unload reverses Load's subscriptions and reports -1 to the
 * controller.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;

using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;

using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Interaction;

using Torravan.Enterprise.Services;
using Microsoft.Practices.Composite.Events;

using Microsoft.Practices.Composite.Wpf.Events;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon.Controls;

using Torravan.Platform.Commons.Logging;
using gwsAssembly = Torravan.Platform.Voice.Protocols.TServer;
using gwsEvent = Torravan.Platform.Voice.Protocols.TServer.Events;
using gwsRequest = Torravan.Platform.Voice.Protocols.TServer.Requests;
using gwsTEvent = Torravan.Platform.Voice.Protocols.TServer.TServerEvent;
using g2sEvents = Torravan.Platform.Commons.Protocols;
using g2sCollections = Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using System.Windows.Threading;
using Torravan.Desktop.Modules.ActiveRecording.Model.Control;

using Torravan.Enterprise.Commons;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Monitor
{
    /// <summary>
    /// One instance follows one Interaction at a time; the handlers attached in Load are removed in
    /// Unload, so both must run while the same Interaction is set.
    /// </summary>
    internal class SIPMonitorViewModel : ISIPMonitorViewModel, IButtonStyle
    {
        #region Members
        readonly private IUnityContainer container;
        readonly private ILogger log;
        readonly private IEventAggregator eventAggregator;
        readonly private IAgent agent;
        readonly private IInteractionManager interactionManager;
        readonly private IEnterpriseServiceProvider entrepriseService;
        readonly private IVoiceService voiceService;
        /// <summary>
        /// Resolved once in the constructor; voice state changes of this call are written into it
        /// by OnPropertyChanged, Interaction_PropertyChanged and Unload.
        /// </summary>
        private IActiveRecordingControl recordingControl;
        private IInteractionVoice interaction;
        /// <summary>
        /// Receives the interaction in the Interaction setter when T-Server recording is enabled.
        /// </summary>
        private IActiveVoiceInteractions activeInteractions;
        /// <summary>
        /// Starts at 1, the value the GSIP_RECORD mapping uses for off, so a new monitor shows no
        /// recording until data or events say otherwise.
        /// </summary>
        private int recordingState = 1;
        private int recordingStateScreen = 1;

        #endregion

        #region Properties
        public IActiveRecordingControl RecordingControl {
            get {
                return recordingControl;
            }
        }
        /// <summary>
        /// Screen monitoring permission comes from a module-wide option, not from the call.
        /// </summary>
        public bool IsScreenRecordingPermitted
        {
            get
            {
                return ActiveRecordingOptions.Default.ActiveRecordingScreenCanMonitor;
                
            }
        }
        public bool IsVoiceRecordingPermitted
        {
            get
            {
                // Looked up by task name in the options' Task collection.
                return ActiveRecordingOptions.Default.Task["InteractionWorkspace.Voice.canMonitorRecording"];                
            }
        }
        public bool IsPrimaryInteraction
        {
            get
            {

                // Requires Interaction and its current enterprise interaction to be set; compares
                // the profile with Primary.
                return (Interaction.EntrepriseInteractionCurrent.Profile == ProfileType.Primary);
                
            }
        }
        /// <summary>
        /// Hold the state used in Command Measure Event StartRecording /PausedRecording and StopRecording
        /// </summary>
        public int RecordingState
        {
            get
            {
                return recordingState;
            }
            set
            {
                // Equal values raise nothing, so a repeated GSIP_RECORD value does not notify the
                // controller again.
                if (recordingState != value)
                {
                    recordingState = value;
                    OnPropertyChanged("RecordingState");
                }
            }
        }
        /// <summary>
        /// Hold the state used in Command Measure Event StartRecording /PausedRecording and StopRecording
        /// </summary>
        public int RecordingStateScreen
        {
            get
            {
                return recordingStateScreen;
            }
            set
            {
                if (recordingStateScreen != value)
                {
                    recordingStateScreen = value;
                    OnPropertyChanged("RecordingStateScreen");
                }
            }
        }
        public IInteractionVoice Interaction
        {
            get
            {
                return interaction;
            }
            set
            {
                // Reference comparison: assigning the same interaction again neither re-adds it to
                // activeInteractions nor raises PropertyChanged.
                if (interaction != value)
                {
                    interaction = value;
                    // A null value clears the field and still raises PropertyChanged, but adds
                    // nothing to the registry.
                    if(interaction!=null)
                        if (ActiveRecordingOptions.Default.ActiveRecordingUseTServer)
                        {
                            activeInteractions.Add(Interaction);
                                
                        }
                    OnPropertyChanged("Interaction");
                }
            }
        }

        public virtual IAgent Agent
        {
            get
            {
                return agent;
            }
        }

        /// <summary>
        /// The ten command chains are set only in the constructor, fetched by their registered
        /// names, which differ from the property names.
        /// </summary>
        public IChainOfCommand StartRecordingVoiceCallCommand { get; private set; }

        public IChainOfCommand StopRecordingVoiceCallCommand { get; private set; }

        public IChainOfCommand PauseRecordingVoiceCallCommand { get; private set; }

        public IChainOfCommand ResumeRecordingVoiceCallCommand { get; private set; }

        public IChainOfCommand UpFrontExplicitPauseRecordingVoiceCallCommand { get; private set; }

        public IChainOfCommand UpFrontExplicitResumeRecordingVoiceCallCommand { get; private set; }

        public IChainOfCommand StartRecordingScreenSIPCallCommand { get; private set; }

        public IChainOfCommand StopRecordingScreenSIPCallCommand { get; private set; }

        public IChainOfCommand PauseRecordingScreenSIPCallCommand { get; private set; }

        public IChainOfCommand ResumeRecordingScreenSIPCallCommand { get; private set; }

       #endregion

        #region Methods

        ButtonStyle buttonStyle;

        /// <summary>
        /// Raises PropertyChanged only when the style actually changes.
        /// </summary>
        public ButtonStyle ButtonStyle
        {
            get { return buttonStyle; }
            set {
                if (buttonStyle != value)
                {
                    buttonStyle = value;
                    OnPropertyChanged("ButtonStyle");
                }
            }
        }


        #endregion

        #region Constructors

        public SIPMonitorViewModel(IUnityContainer container,
                                            ILogger log,
                                            IEventAggregator eventAggregator,
                                            IAgent agent,
                                            IInteractionManager interactionManager,
                                            IEnterpriseServiceProvider entrepriseService,
                                            ICommandManager commandManager)
        {
            this.container = container;
            // Both the registry and the recording controller are looked up by fixed registration
            // names, not created here.
            activeInteractions = container.Resolve<IActiveVoiceInteractions>("ActiveInteractions");
            // Child logger named for this module so its lines can be filtered apart from the
            // parent logger's.
            this.log = log.CreateChildLogger("ActiveRecordingViewModel");
            this.log.Debug("ActiveRecording SIPMonitorViewModel()");
            this.eventAggregator = eventAggregator;
            this.agent = agent;
            this.interactionManager = interactionManager;
            this.entrepriseService = entrepriseService;
            this.recordingControl = this.container.Resolve<IActiveRecordingControl>("ActiveRecordingControl");
            // The voice service comes from the enterprise service provider, not from the Unity
            // container.
            this.voiceService = this.entrepriseService.Resolve<VoiceService>("voiceService");

            this.StartRecordingVoiceCallCommand = commandManager.GetChainOfCommandByName("InteractionVoiceRecordCall");
            this.PauseRecordingVoiceCallCommand = commandManager.GetChainOfCommandByName("InteractionVoicePauseRecordCall");
            this.ResumeRecordingVoiceCallCommand = commandManager.GetChainOfCommandByName("InteractionVoiceResumeRecordCall");
            this.StopRecordingVoiceCallCommand = commandManager.GetChainOfCommandByName("InteractionVoiceStopRecordCall");

            // Up-front explicit pause and resume use their own named chains, separate from the
            // ordinary pause and resume chains above.
            this.UpFrontExplicitPauseRecordingVoiceCallCommand = commandManager.GetChainOfCommandByName("UpFrontPauseRecordingVoiceCallCommand");
            this.UpFrontExplicitResumeRecordingVoiceCallCommand = commandManager.GetChainOfCommandByName("UpFrontResumeRecordingVoiceCallCommand");

            this.StartRecordingScreenSIPCallCommand = commandManager.GetChainOfCommandByName("ActiveRecordingStartRecordScreenCallCommand");
            this.PauseRecordingScreenSIPCallCommand = commandManager.GetChainOfCommandByName("ActiveRecordingPauseRecordScreenCallCommand");
            this.ResumeRecordingScreenSIPCallCommand = commandManager.GetChainOfCommandByName("ActiveRecordingResumeRecordScreenCallCommand");
            this.StopRecordingScreenSIPCallCommand = commandManager.GetChainOfCommandByName("ActiveRecordingStopRecordScreenCallCommand");
        }
        #endregion

        #region Implement INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged, then for "RecordingState" (compared case-insensitively) also
        /// forwards the new state to RecordingControl. The forwarding sits inside the subscriber
        /// check, so with no PropertyChanged subscriber the controller is not told. Example: with a
        /// bound view, moving RecordingState from 1 to 2 calls
        /// SetVoiceRecordingState(InteractionId, 2).
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // subscriber list even if a handler is removed in between.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
                if (info.Equals("RecordingState", StringComparison.InvariantCultureIgnoreCase))
                {
                    log.DebugFormat("[UpdateActiveRecording]On Model RecordingState Changed Now {0}", RecordingState.ToString());
                    this.RecordingControl.SetVoiceRecordingState(this.Interaction.InteractionId, this.RecordingState);
                }
            }
        }

        #endregion

        #region Implement IMonitor

        /// <summary>
        /// Attaches ManageUserEvent to the Received event of the call's media channel protocol; the
        /// channel name is logged either way, and a missing channel or protocol leaves nothing
        /// attached. Needs Interaction.Media to be set.
        /// </summary>
        private void RegisterUserEvents()
        {
            IClientChannel l_SipChannel = this.Interaction.Media.Channel;
            this.log.DebugFormat("[ActiveRecording]SIP:  Subscribing Eventhandler on Channel {0}", (l_SipChannel != null) ? l_SipChannel.Name : "null");
            if (l_SipChannel != null && l_SipChannel.Protocol != null && l_SipChannel.Protocol != null)
            {
                l_SipChannel.Protocol.Received += new EventHandler(ManageUserEvent);
            }
        }

        /// <summary>
        /// Removes with a new delegate over the same instance and method; event removal matches on
        /// that pair, so this detaches the handler RegisterUserEvents added.
        /// </summary>
        private void UnRegisterUserEvents()
        {
            IClientChannel l_SipChannel = this.Interaction.Media.Channel;
            this.log.DebugFormat("[ActiveRecording]SIP:  Unsubscribing Eventhandler on Channel {0}", (l_SipChannel != null) ? l_SipChannel.Name : "null");
            if (l_SipChannel != null && l_SipChannel.Protocol != null && l_SipChannel.Protocol != null)
            {
                l_SipChannel.Protocol.Received -= new EventHandler(ManageUserEvent);
            }
        }

        /// <summary>
        /// Called for each message received on the channel protocol; only MessageEventArgs carrying
        /// an EventUserEvent get past the checks.
        /// </summary>
        private void ManageUserEvent(object sender, EventArgs e)
        {
            g2sEvents.MessageEventArgs mea = e as g2sEvents.MessageEventArgs;
            if (mea != null && mea.Message != null)
            {
                gwsEvent.EventUserEvent eue = mea.Message as gwsEvent.EventUserEvent;


                if (eue != null)
                {

                    var v = eue.UserData;
                }

            }
        }
        #endregion


        /// <summary>
        /// True only for SIP media whose T-Server options hold a TServer section with
        /// record-consult-calls; each missing piece returns false with a debug line. Example:
        /// record-consult-calls = "true" yields true, "false" yields false.
        /// </summary>
        public bool IsConsultRecordingPermitted
        {
            get
            {
                //Check Recording permitted
                if (null == Interaction
                            || null == Interaction.Media
                            || false == Interaction.Media.IsSIPMedia)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("IsConsultRecordingPermitted is false");
                    }
                    return false;
                }


                // Reads the T-Server options through the voice media interface of the call's
                // media.
                var configInfo = (Interaction.Media as IMediaVoice).TServer.Options;

                if (configInfo == null || configInfo["TServer"] == null)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("IsConsultRecordingPermitted is false");
                    }
                    return false;
                }

                var tserverConfigInfo = configInfo.GetAsKeyValueCollection("TServer");


                if (tserverConfigInfo == null || !tserverConfigInfo.Contains("record-consult-calls"))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("IsConsultRecordingPermitted is false");
                    }

                    return false;
                }
                // bool.Parse accepts only true or false text, in any case and with surrounding
                // spaces; any other value throws FormatException out of this getter.
                var result = bool.Parse(tserverConfigInfo.GetAsString("record-consult-calls"));
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("IsConsultRecordingPermitted is {0}, from option TServer\\record-consult-calls", result);
                }
                return result;

            }
        }

        public void Load()
        {
            // A consult call on SIP media without record-consult-calls permission returns before
            // any subscription, so the monitor stays idle and RecordingState stays 1.
            if (this.Interaction.EntrepriseInteractionCurrent.Profile == ProfileType.Consult && this.Interaction.Media.IsSIPMedia && !this.IsConsultRecordingPermitted)
            {
                log.Debug("[ActiveRecording]SIP monitor Is not loaded because Recording is not permitted on SIPServer side see \"TServer/record-consult-calls\" option of SIPSeverr...");
                return;
            }
            // Event handlers are attached before the initial state is read, so T-Server events
            // arriving from here on can update the state.
            this.Interaction.InteractionEvent += new EventHandler<InteractionEventArgs>(Interaction_InteractionEvent);
            RegisterUserEvents();
            // A call not yet Established keeps its initial state until T-Server events arrive.
            if (this.Interaction.State == InteractionStateType.Established)
                setState();
            // Subscribed last; Interaction_PropertyChanged reacts to the stop-command
            // notification.
            interaction.PropertyChanged += new PropertyChangedEventHandler(Interaction_PropertyChanged);
            log.Debug("[ActiveRecording]SIP monitor Loaded");
        }

        /// <summary>
        /// Sets RecordingState from the GSIP_RECORD attached data of the current call.
        /// </summary>
        private void setState()
        {
            Torravan.Platform.Commons.Collections.KeyValueCollection kvaData = interaction.GetAllAttachedData();
            // A null result (absent key or non-string value) takes the else branch and sets 1.
            String temp = kvaData["GSIP_RECORD"] as String;
            if (temp != null)
            {
                // Case-insensitive mapping: "On" gives 0, "OFF" gives 1, "Paused" gives 2. Any
                // other text, including "resumed", leaves the state unchanged.
                switch (temp.ToLowerInvariant())
                {
                    case "on":
                        RecordingState = 0;
                        break;
                    case "off":
                        RecordingState = 1;
                        break;
                    case "paused":
                        RecordingState = 2;
                        break;
                    default:
                        break;
                }
            }
            else
                RecordingState = 1;

            log.DebugFormat("RecordingState {0}", RecordingState.ToString());
        }

        void Interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // Without a WPF Application nothing is handled.
            if (System.Windows.Application.Current == null)
            {
                return;
            }

            // Calls from a background thread are re-dispatched synchronously at Send priority, and
            // this method runs again on the dispatcher thread; the background call then returns.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new EventHandler<PropertyChangedEventArgs>(Interaction_PropertyChanged), sender, new object[] { e });
                return;
            }

            IInteractionVoice sender_interaction = sender as IInteractionVoice;


            // Only the stop-command notification is handled. State goes to 1, which with
            // subscribers already forwards 1; the controller then receives -1 for this call, the
            // same value Unload sends. Example: state 0 yields SetVoiceRecordingState(id, 1) then
            // SetVoiceRecordingState(id, -1).
            if (sender_interaction != null && e.PropertyName == "ActiveCallRecordingStopCommandSent")
            {

                this.RecordingState = 1;
                this.RecordingControl.SetVoiceRecordingState(this.Interaction.InteractionId, -1);
            }
        }

        /// <summary>
        /// Updates RecordingState from T-Server events on the call and clears the indicators on
        /// release; marshalled to the UI thread the same way as Interaction_PropertyChanged.
        /// </summary>
        private void Interaction_InteractionEvent(object sender, InteractionEventArgs e)
        {
            if (Application.Current == null) return; // can be null when Unloading view in blend

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new EventHandler<InteractionEventArgs>(Interaction_InteractionEvent), sender, new object[] { e });
                return;
            }

            if (e != null)
            {
                // Each step below reads the current context's message, so events without a header
                // or context are ignored.
                if ((e.ESDKInteraction != null) && (e.ESDKInteraction.Header != null) && (e.ESDKInteraction.Header.CurrentContext != null))
                {
                    // Handle Events
                    if (e.ESDKInteraction.Header.CurrentContext.ContextState != ContextStateType.Complete &&
                          Core.CoreOptions.Default.IsActiveRecordingEvent(e.ESDKInteraction.Header.CurrentContext.msg.Id))
                    {
                        // Set the recording state dependant of the UserData "Key":"GSIP_RECORD"

                        string gsipRecord = null;

                        // Only messages that are TServerEvent carry UserData; any other message
                        // leaves gsipRecord null and falls to the absence branch.
                        var aUserData = e.ESDKInteraction.Header.CurrentContext.msg as gwsTEvent;
                        if (aUserData != null)
                        {
                            if (aUserData.UserData != null)
                            {
                                var KVs = aUserData.UserData;
                                gsipRecord = KVs.GetAsString("GSIP_RECORD");
                            }
                        }

                        // An empty value is treated like an absent key.
                        if (!string.IsNullOrEmpty(gsipRecord))
                        {
                            log.DebugFormat("[UpdateActiveRecording] Control: received Message '{0}' new state {1}", e.ESDKInteraction.Header.CurrentContext.msg.Name.ToString(), gsipRecord);

                            // Same mapping as setState, plus "resumed", which also gives 0
                            // (recording). Unknown values leave the state as it is.
                            switch (gsipRecord.ToLowerInvariant())
                            {
                                case "on":
                                    this.RecordingState = 0;
                                    break;
                                case "off":
                                    this.RecordingState = 1;
                                    break;
                                case "paused":
                                    this.RecordingState = 2;
                                    break;
                                case "resumed":
                                    this.RecordingState = 0;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Without the key, the indicator is cleared only when
                            // StopRecordingIndicatorByKVAbsence is set; otherwise the previous
                            // state stays.
                            if (CoreOptions.Default.StopRecordingIndicatorByKVAbsence)
                            {
                                log.DebugFormat("[UpdateActiveRecording]Control:  received Message '{0}' without GSIP_RECORD Key", e.ESDKInteraction.Header.CurrentContext.msg.Name.ToString());
                                RecordingState = 1;
                            }
                        }

                    }

                    // Clear the recording indicator when the call is released
                    if (e.ESDKInteraction.Header.CurrentContext.msg is gwsEvent.EventReleased)
                    {
                        var release = e.ESDKInteraction.Header.CurrentContext.msg as gwsEvent.EventReleased;
                        // Clearing at release is controlled by SIPActiveRecordingClearAtRelease;
                        // with it off, a released call keeps its last state.
                        if(release != null && ActiveRecordingOptions.Default.SIPActiveRecordingClearAtRelease)
                        {
                            // Voice state, the call's IsCallRecording flag and the controller's
                            // SIP screen state are each reset to their stopped values.
                            RecordingState = 1; // Recording Stopped
                            interaction.IsCallRecording = false;

                            var recordingControl = container.Resolve<IActiveRecordingControl>("ActiveRecordingControl");
                            recordingControl.RecordingStateScreenSIP = 1;
                        }
                    }

                   
                }
            }

        }

        /// <summary>
        /// Reports -1 first, while Interaction is still set, then removes the handlers Load added.
        /// Removing handlers that were never attached, as after an early return from Load for a
        /// consult call, has no effect.
        /// </summary>
        public void Unload()
        {
            this.recordingControl.SetVoiceRecordingState(this.Interaction.InteractionId, -1);
            UnRegisterUserEvents();
            this.Interaction.InteractionEvent -= new EventHandler<InteractionEventArgs>(Interaction_InteractionEvent);

            interaction.PropertyChanged -= new PropertyChangedEventHandler(Interaction_PropertyChanged);


            log.Debug("[ActiveRecording]SIP monitor Unloaded");
        }
    }
}
