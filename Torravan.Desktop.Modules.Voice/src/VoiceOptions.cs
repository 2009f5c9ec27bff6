// file: VoIP/PSDK/VoiceModule/Sources/VoiceOptions.cs
using System;
using System.Collections.Generic;
using System.Linq;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model;
using System.Windows.Media;
using System.Windows.Input;

namespace Torravan.Desktop.Modules.Voice
{

    /// <summary>
    /// Typed reader over voice and chat settings; every property reads the configuration on each
    /// access, so changes show up without rebuilding the object.
    /// </summary>
    public class VoiceOptions : Options
    {
        /// <summary>
        /// Queue type names; ACDQueue seeds LoginVoiceContainQueueDefaultValue, so both the voice
        /// and the chat queue lists fall back to a list holding only this name.
        /// </summary>
        public const string ACDQueue = "ACDQueue";
        public const string VirtualQueue = "VirtualQueue";
        public const string RoutingPoint = "RoutingPoint";

        /// <summary>
        /// Public key constants let other code name the same options these properties read:
        /// LoginVoiceAutoReady, LoginVoiceAutoNotReadyReason and LoginIMAutoNotReadyReason each
        /// read through one of them rather than through an inline string.
        /// </summary>
        public const string LoginVoiceAutoReadyKey = "login.voice.is-auto-ready";
        public const string LoginVoiceAutoNotReadReasonyKey = "login.voice.auto-not-ready-reason";
        public const string LoginIMAutoNotReadyReasonyKey = "login.im.auto-not-ready-reason";

        /// <summary>
        /// Name of the TServer section; the constants after it are bare option names such as
        /// "service-type", not full dotted keys like the login ones above.
        /// </summary>
        public const string TServerSectionName = "TServer"; 
        public const string TServerClusterServiceType_OptrionName = "service-type"; 
        public const string TServerClusterIgnoreLocation_OptrionName = "ignore-geo-location";
        public const string TServerClusterServiceType_ClusterNodes = "sip-cluster-nodes"; 
        public const string TServerAnnexRequestURI_OptionName = "request-uri";
        /// <summary>
        /// Read by VoiceCanMarkDone, which returns true when the key is not set.
        /// </summary>
        public const string VoiceCanMarkDoneKey = "voice.can-mark-done";

        //Shortcuts
        public const string ShortcutInteractionVoiceAnswerCallKey = "keyboard.shortcut.interaction.voice.answer-call";
        /// <summary>
        /// Each shortcut constant here is read by the KeyGesture property with the same name minus
        /// the Key suffix, e.g. ShortcutInteractionVoiceHoldCallKey by
        /// ShortcutInteractionVoiceHoldCall.
        /// </summary>
        public const string ShortcutInteractionVoiceReleaseCallKey = "keyboard.shortcut.interaction.voice.release-call";
        public const string ShortcutInteractionVoiceReconnectCallKey = "keyboard.shortcut.interaction.voice.reconnect-call";
        public const string ShortcutInteractionVoiceHoldCallKey = "keyboard.shortcut.interaction.voice.hold-call";
        public const string ShortcutInteractionVoiceResumeCallKey = "keyboard.shortcut.interaction.voice.resume-call";
        public const string ShortcutInteractionVoiceSingleStepTransferKey = "keyboard.shortcut.interaction.voice.single-step-transfer";
        public const string ShortcutInteractionVoiceSingleStepConferenceKey = "keyboard.shortcut.interaction.voice.single-step-conference";
        public const string ShortcutInteractionVoiceStartRecordingCallKey = "keyboard.shortcut.interaction.voice.start-recording-call";
        public const string ShortcutInteractionVoicePauseRecordingCallKey = "keyboard.shortcut.interaction.voice.pause-recording-call";
        public const string ShortcutInteractionVoiceResumeRecordingCallKey = "keyboard.shortcut.interaction.voice.resume-recording-call";
        public const string ShortcutInteractionVoiceStopRecordingCallKey = "keyboard.shortcut.interaction.voice.stop-recording-call";
        public const string ShortcutInteractionIMReleaseKey = "keyboard.shortcut.interaction.im.release";

        //Hotkeys
        public const string HotkeyReleaseActiveVoiceCallKey = "keyboard.hotkey.release-active-call";
        /// <summary>
        /// The hotkey constants pair with HotkeyReleaseActiveVoiceCall and
        /// HotkeyHoldActiveVoiceCall in the same way, and both default to an empty string.
        /// </summary>
        public const string HotkeyHoldActiveVoiceCallKey = "keyboard.hotkey.hold-active-call";
        
        /// <summary>
        /// Only CreateInstance assigns this, so it stays null until that runs;
        /// GetContextualInstance returns this value whenever it is given a null interaction.
        /// </summary>
        public static VoiceOptions Default { get; private set; }

        /// <summary>
        /// Public mutable field shared by both queue lists as their default; changing its contents
        /// changes the default for voice and chat alike.
        /// </summary>
        public string[] LoginVoiceContainQueueDefaultValue = new string[] {ACDQueue};

        private string DialPlanDescriptionOption = "Dial plan description option";

        /// <summary>
        /// Private, so instances come only from CreateInstance, CreateNewInstance or
        /// GetContextualInstance; every property reads through configManager, the manager handed to
        /// the Options base here.
        /// </summary>
        private VoiceOptions(IConfigManager configManager) : base(configManager) { }

        /// <summary>
        /// Must run before Default is read or GetContextualInstance is called with null, or those
        /// callers get null.
        /// </summary>
        public static void CreateInstance(IConfigManager theConfigManager)
        {
            // Replaces the shared Default; instances already handed out keep their old
            // configuration.
            Default = new VoiceOptions(theConfigManager);
        }

        /// <summary>
        /// Unlike CreateInstance, this leaves Default untouched and returns a separate instance
        /// over the given manager.
        /// </summary>
        public static VoiceOptions CreateNewInstance(IConfigManager theConfigManager)
        {
            return new VoiceOptions(theConfigManager);
        }

        /// <summary>
        /// Nothing in this class reads or writes this dictionary.
        /// </summary>
        private static Dictionary<IInteraction, VoiceOptions> dictionaryWindowsOptionsByInteraction = new Dictionary<IInteraction, VoiceOptions>();

        /// <summary>
        /// A null interaction yields the shared Default, which is null until CreateInstance has
        /// run; otherwise a new instance over the interaction's contextual configuration is built
        /// on every call.
        /// </summary>
        public static VoiceOptions GetContextualInstance(IInteraction interaction)
        {
            // Starting from Default means a null interaction skips the branch below and gets the
            // shared instance.
            VoiceOptions theVoiceOptions = Default;
            if( interaction != null )
            {
                // The interaction's own ContextualConfigManager is used, so its settings apply
                // instead of those behind Default; nothing is cached, so two calls for the same
                // interaction give two objects.
                theVoiceOptions = VoiceOptions.CreateNewInstance(interaction.ContextualConfigManager);
            }
            return theVoiceOptions;
        }

        /// <summary>
        /// Does nothing: GetContextualInstance keeps no per-interaction instances, so there is
        /// nothing to remove.
        /// </summary>
        [Obsolete("Since 8.1.3")]
        public static void RemoveContextualInstance(IInteraction interaction)
        {
        }

        /// <summary>
        /// Voice asks for a queue at login unless turned off (default true), while the chat
        /// counterpart LoginIMPromptQueue defaults to false.
        /// </summary>
        public bool LoginVoicePromptQueue
        {
            get { return configManager.GetValueAsBoolean("login.voice.prompt-queue", true); }
        }

        public bool LoginIMPromptQueue
        {
            get { return configManager.GetValueAsBoolean("login.im.prompt-queue", false); }
        }

        /// <summary>
        /// Each voice/chat pair reads its own key under "login.voice." or "login.im." and defaults
        /// to false, so the two channels are set separately.
        /// </summary>
        public bool LoginVoicePromptAgentLoginId
        {
            get { return configManager.GetValueAsBoolean("login.voice.prompt-agent-login-id", false); }
        }

        public bool LoginIMPromptAgentLoginId
        {
            get { return configManager.GetValueAsBoolean("login.im.prompt-agent-login-id", false); }
        }

        public bool LoginVoicePromptDnPassword
        {
            get { return configManager.GetValueAsBoolean("login.voice.prompt-dn-password", false); }
        }

        public bool LoginIMPromptDnPassword
        {
            get { return configManager.GetValueAsBoolean("login.im.prompt-dn-password", false); }
        }

        /// <summary>
        /// A method rather than a property; when "login.voice.available-queues" is unset the result
        /// comes from LoginVoiceContainQueueDefaultValue, e.g. {"ACDQueue"} as built above.
        /// </summary>
        public string[] LoginVoiceAvailableQueues()
        {
            return configManager.GetValueAsStringArray("login.voice.available-queues", LoginVoiceContainQueueDefaultValue);
        }

        public string[] LoginIMAvailableQueues()
        {
            // Chat falls back to the voice default queue list, ACDQueue.
            return configManager.GetValueAsStringArray("login.im.available-queues", LoginVoiceContainQueueDefaultValue);
        }

        /// <summary>
        /// Whether each channel may be left inactive is set separately; both default to false.
        /// </summary>
        public bool LoginVoiceCanUnactivateChannel
        {
            get { return configManager.GetValueAsBoolean("login.voice.can-unactivate-channel", false); }
        }

        public bool LoginIMCanUnactivateChannel
        {
            get { return configManager.GetValueAsBoolean("login.im.can-unactivate-channel", false); }
        }

        /// <summary>
        /// Defaults to false when "login.voice.prompt-dn-less-phone-number" is unset.
        /// </summary>
        public bool LoginVoicePromptDnLessPhoneNumber
        {
            get
            {
                return
                    configManager.GetValueAsBoolean("login.voice.prompt-dn-less-phone-number", false);
            }
        }

        public string LoginWorkmode
        {
            // "unknow" is the value returned when no work mode is configured.
            get { return configManager.GetValueAsString("login.workmode", "unknow"); }
        }

        /// <summary>
        /// Reads through LoginVoiceAutoReadyKey so the key text is the one other code sees as a
        /// constant; defaults to false.
        /// </summary>
        public bool LoginVoiceAutoReady
        {
            get { return configManager.GetValueAsBoolean(LoginVoiceAutoReadyKey, false); }
        }

        /// <summary>
        /// An empty string is returned when no reason is configured.
        /// </summary>
        public string LoginVoiceAutoNotReadyReason
        {
            get { return configManager.GetValueAsString(LoginVoiceAutoNotReadReasonyKey, ""); }
        }

        /// <summary>
        /// The chat auto-ready key is written inline, unlike the voice one and the chat reason key,
        /// which use the public constants.
        /// </summary>
        public bool LoginIMAutoReady
        {
            get { return configManager.GetValueAsBoolean("login.im.is-auto-ready", false); }
        }

        public string LoginIMAutoNotReadyReason
        {
            get { return configManager.GetValueAsString(LoginIMAutoNotReadyReasonyKey, ""); }
        }

        /// <summary>
        /// The property name differs from its key: AutoReLogin reads "login.voice.force-relogin"
        /// and defaults to false.
        /// </summary>
        public bool AutoReLogin
        {
            get { return configManager.GetValueAsBoolean("login.voice.force-relogin", false); }
        }

        /// <summary>
        /// An empty string is returned when no cluster phone number is configured.
        /// </summary>
        public string LoginSIPClusterPhoneNumber
        {
            get
            {
                return configManager.GetValueAsString("login.sip-cluster.phone-number", "");
            }
        }

        /// <summary>
        /// switchName is joined as it stands; a null switchName gives the key
        /// "login..voice.sip-cluster-phone-number", since C# string concatenation treats null as
        /// empty.
        /// </summary>
        public string GetLoginSIPClusterRecentPhoneNumber(string switchName)
        {
                // The key is built per switch, e.g. switch "sw1" reads
                // "login.sw1.voice.sip-cluster-phone-number"; an empty result means nothing
                // stored.
                return configManager.GetValueAsString("login." + switchName + ".voice.sip-cluster-phone-number", "");
        }

        /// <summary>
        /// Builds the same per-switch key as GetLoginSIPClusterRecentPhoneNumber, so both sides
        /// must keep the "login." + switchName + ".voice.sip-cluster-phone-number" pattern in step.
        /// </summary>
        public void SetLoginSIPClusterRecentPhoneNumber(string switchName, string sipClusterPhoneNumber)
        {
            // Writes only to the local user dictionary, named "ConfigLocalUser"; if that
            // dictionary is not in the chain, the number is silently not stored.
            IConfigDictionary localUserDictionary = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigLocalUser");
            if (localUserDictionary != null)
            {
                // Assigning overwrites any number stored earlier for the same switch; only one
                // recent number is kept per switch.
                localUserDictionary["login." + switchName + ".voice.sip-cluster-phone-number"] = sipClusterPhoneNumber;
                // Saved right away so the number outlives the session.
                localUserDictionary.Save();
            }
        }

        /// <summary>
        /// Defaults to true, so the recent-number option is on unless configured off.
        /// </summary>
        public bool LoginSIPClusterStoreRecentPhoneNumber
        {
            get
            {
                return configManager.GetValueAsBoolean("login.sip-cluster.store-recent-phone-number", true);
            }
        }

        public string VoiceConnectionTServerTimeout
        {
            get
            {
                // Returned as text, not as a number; callers must parse it.
                return configManager.GetValueAsString("voice.connection.tserver.timeout", "10");
            }
        }

        /// <summary>
        /// Defaults to false when "voice.mark-done-on-release" is unset.
        /// </summary>
        public bool VoiceMarkDoneOnRelease
        {
            get { return configManager.GetValueAsBoolean("voice.mark-done-on-release", false); }
        }

        /// <summary>
        /// Defaults to false, so calls are not answered automatically unless configured.
        /// </summary>
        public bool VoiceAutoAnswer
        {
            get { return configManager.GetValueAsBoolean("voice.auto-answer", false); }
        }

        public int DtmfTypingTimeout
        {
            // Defaults to 500, read as an int.
            get { return configManager.GetValueAsInt("voice.dtmf-inactivity-typing-timeout", 500); }
        }

        public bool VoiceEnableMakeCallConsultation
        {
            get { return configManager.GetValueAsBoolean("voice.enable-make-call-consultation", false); }
        }

        public bool VoicePromptForEnd
        {
            get { return configManager.GetValueAsBoolean("voice.prompt-for-end", false); }
        }

        /// <summary>
        /// Defaults to true, unlike most voice flags here, and reads through the public
        /// VoiceCanMarkDoneKey.
        /// </summary>
        public bool VoiceCanMarkDone
        {
            get { return configManager.GetValueAsBoolean(VoiceCanMarkDoneKey, true); }
        }

        public bool VoiceCancelAfterCallWorkOnDone
        {
            get { return configManager.GetValueAsBoolean("voice.cancel-after-call-work-on-done", false); }
        }

        /// <summary>
        /// Defaults to false when "voice.NortelDMS100.send-answer-after-make" is unset.
        /// </summary>
        public bool VoiceNortelDMS100AnswerCall
        {
            get { return configManager.GetValueAsBoolean("voice.NortelDMS100.send-answer-after-make", false); }
        }
        
        //IM Text color
        public SolidColorBrush IMAgentTextColor
        {
            // Each colour is read from a hex string in #AARRGGBB form; agent text and prompt share
            // one default, other-agent text and prompt share another, and system text has its own.
            get { return configManager.GetValueAsSolidColorBrush("im.agent.text-color", "#FF385078"); }
        }

        public SolidColorBrush IMAgentPromptColor
        {
            get { return configManager.GetValueAsSolidColorBrush("im.agent.prompt-color", "#FF385078"); }
        }

        public SolidColorBrush IMOtherAgentTextColor
        {
            get { return configManager.GetValueAsSolidColorBrush("im.other-agent.text-color", "#FFD88000"); }
        }

        public SolidColorBrush IMOtherAgentPromptColor
        {
            get { return configManager.GetValueAsSolidColorBrush("im.other-agent.prompt-color", "#FFD88000"); }
        }

        public SolidColorBrush IMSystemTextColor
        {
            get { return configManager.GetValueAsSolidColorBrush("im.system.text-color", "#FF8C8C8C"); }
        }

        /// <summary>
        /// Read as an int with 10 as the default; no unit is stated in this class.
        /// </summary>
        public int IMToasterTimeoutInteractionIM
        {
            get { return configManager.GetValueAsInt("im.toast-timeout", 10); }
        }
        /// <summary>
        /// Defaults to true, so time stamps are on unless turned off.
        /// </summary>
        public bool IMTimeStamp
        {
            get { return configManager.GetValueAsBoolean("im.time-stamp", true); }
        }
        //General IM option
        public string IMNewMessageBell
        {
            // An empty string is returned when no bell is configured.
            get { return configManager.GetValueAsString("im.new-message-bell", ""); }
        }

        //General IM option
        public bool IMAutoAnswer
        {
            get { return configManager.GetValueAsBoolean("im.auto-answer", false); }
        }

        //General IM option
        public bool IMPromptForEnd
        {
            get { return configManager.GetValueAsBoolean("im.prompt-for-end", false); }
        }

        /// <summary>
        /// Defaults to true, unlike the other chat flags in this group.
        /// </summary>
        public bool IMIsAutoEstablishedMode
        {
            get { return configManager.GetValueAsBoolean("im.auto-established-mode", true); }
        }

        /// <summary>
        /// Defaults to false when "voice.enable-init-conference" is unset.
        /// </summary>
        public bool EnableInitConference
        {
            get { return configManager.GetValueAsBoolean("voice.enable-init-conference", false); }
        }

        /// <summary>
        /// With no value set, the default "reconnect" is the same text as
        /// END_CONSULT_METHOD_RECONNECT.
        /// </summary>
        public string EndConsultationMethod
        {
            // Expected to match END_CONSULT_METHOD_RECONNECT or END_CONSULT_METHOD_RELEASE below.
            get { return configManager.GetValueAsString("voice.end-consultation-method", "reconnect"); }
        }

        //Shortcuts
        public KeyGesture ShortcutInteractionVoiceAnswerCall
        {
            // An empty string means no shortcut by default; only release call and chat release
            // default to Ctrl+D.
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionVoiceAnswerCallKey, "")); }
        }
        /// <summary>
        /// The configured text is read and converted by Utils.ConvertKeyGesture on every access, so
        /// a change in configuration shows up on the next read; this and
        /// ShortcutInteractionIMRelease both default to "Ctrl+D".
        /// </summary>
        public KeyGesture ShortcutInteractionVoiceReleaseCall
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionVoiceReleaseCallKey, "Ctrl+D")); }
        }

        public KeyGesture ShortcutInteractionVoiceReconnectCall
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionVoiceReconnectCallKey, "")); }
        }

        public KeyGesture ShortcutInteractionVoiceHoldCall
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionVoiceHoldCallKey, "")); }
        }

        public KeyGesture ShortcutInteractionVoiceResumeCall
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionVoiceResumeCallKey, "")); }
        }

        public KeyGesture ShortcutInteractionVoiceSingleStepTransfer
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionVoiceSingleStepTransferKey, "")); }
        }

        public KeyGesture ShortcutInteractionVoiceSingleStepConference
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionVoiceSingleStepConferenceKey, "")); }
        }

        public KeyGesture ShortcutInteractionVoiceStartRecordingCall
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionVoiceStartRecordingCallKey, "")); }
        }

        public KeyGesture ShortcutInteractionVoicePauseRecordingCall
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionVoicePauseRecordingCallKey, "")); }
        }

        public KeyGesture ShortcutInteractionVoiceResumeRecordingCall
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionVoiceResumeRecordingCallKey, "")); }
        }

        public KeyGesture ShortcutInteractionVoiceStopRecordingCall
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionVoiceStopRecordingCallKey, "")); }
        }

        public KeyGesture ShortcutInteractionIMRelease
        {
            // Shares its "Ctrl+D" default with ShortcutInteractionVoiceReleaseCall, so the two
            // carry the same gesture unless one is configured.
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(ShortcutInteractionIMReleaseKey, "Ctrl+D")); }
        }

        //Hotkeys
        public KeyGesture HotkeyReleaseActiveVoiceCall
        {
            // Hotkeys default to an empty string, like most shortcuts above.
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(HotkeyReleaseActiveVoiceCallKey, "")); }
        }

        public KeyGesture HotkeyHoldActiveVoiceCall
        {
            get { return Utils.ConvertKeyGesture(configManager.GetValueAsString(HotkeyHoldActiveVoiceCallKey, "")); }
        }

        //Disaster recovery
        public bool DisasterRecoveryAutoSwitchoverBack
        {
            // Defaults to true, so switching back after recovery is on unless configured off.
            get { return configManager.GetValueAsBoolean("disaster-recovery.auto-restore", true); }
        }

        public int DisasterRecoveryPhoneRegistrationTimeout
        {
            // 0 is the default timeout.
            get { return configManager.GetValueAsInt("disaster-recovery.wait-for-sipphone-timeout", 0); }
        }

        //Recording
        public string ActiveVoiceRecordingType
        {
            // Returned as text; "NETANN" is returned when the key is unset.
            get { return configManager.GetValueAsString("active-recording.voice.recording-type", "NETANN"); }
        }
        //Recording
        public string ActiveVoiceRecordingRecorderURI
        {
            // An empty string is returned when no recorder URI is configured.
            get { return configManager.GetValueAsString("active-recording.voice.recorder-uri", ""); }
        }

        //Recording
        public bool ActiveVoiceRecordingUseAckAtStop
        {
            // Defaults to false when "active-recording.voice.use-ack-at-stop" is unset.
            get { return configManager.GetValueAsBoolean("active-recording.voice.use-ack-at-stop", false); }
        }

        //SIP Switch Based Swicthover
        public bool ActiveReservedSipServerEnabled
        {
            // Defaults to false, so the reserved SIP server behaviour is off unless configured.
            get { return configManager.GetValueAsBoolean("active-reserved-sip-server.enabled", false); }
        }
        /// <summary>
        /// Read as an int with 60 as the default; no unit is stated in this class.
        /// </summary>
        public int ActiveReservedSipServerTimeout
        {
            get { return configManager.GetValueAsInt("active-reserved-sip-server.timeout", 60); }
        }
        /// <summary>
        /// Reads an "active-recording." key even though it sits among the reserved SIP server
        /// options; defaults to false.
        /// </summary>
        public bool ActiveRecordingConsultCalls
        {
            get { return configManager.GetValueAsBoolean("active-recording.control-record-consult-calls", false); }
        }

		public int NbMaxIndependentCalls
        {
            // 0 is the default.
            get { return configManager.GetValueAsInt("voice.nb-max-independent-calls", 0); }
        }

        /// <summary>
        /// Defaults to false when "contact.lookup.voice.use-dialed-phone-number" is unset.
        /// </summary>
        public bool ContactLookupVoiceUseDialedPhoneNumber
        {
            get
            {
                return configManager.GetValueAsBoolean( "contact.lookup.voice.use-dialed-phone-number", false );
            }
        }

        //Used for development only
        public bool IsUsedEventUserEventProtoptypeParty
        {
            // Reads a key under "debug.prototype." and defaults to false.
            get { return configManager.GetValueAsBoolean("debug.prototype.voice.sip.party", false); }
        }

        //Call monitoring Tool
        public bool VoiceEnableCallMonitoringToolMode
        {
            // Defaults to false when "voice.enable-call-monitoring-tool-mode" is unset.
            get { return configManager.GetValueAsBoolean("voice.enable-call-monitoring-tool-mode", false); }
        }

        /// <summary>
        /// Defaults to false, so hold duration is not shown unless configured.
        /// </summary>
        public bool ShowHoldDuration
        {
            get { return configManager.GetValueAsBoolean("voice.show-hold-duration", false); }
        }

        /// <summary>
        /// Defaults to false, so post-call duration is not shown unless configured.
        /// </summary>
        public bool ShowPostCallDuration
        {
            get { return configManager.GetValueAsBoolean("voice.show-post-call-duration", false); }
        }

        /// <summary>
        /// The default array is built anew on each access, unlike the queue lists, whose default is
        /// the shared public field.
        /// </summary>
        public string[] HoldIndicatorTimer
        {
            get
            {
                // Two timer values as strings, 30 and 60 by default; callers parse them.
                return configManager.GetValueAsStringArray("voice.hold-indicator-timer", new[] { "30", "60" } );
            }
        }
        
        //Agent Reservation
        public bool VoiceEnableAgentReservation
        {
            // Defaults to false when "voice.enable-agent-reservation" is unset.
            get { return configManager.GetValueAsBoolean("voice.enable-agent-reservation", false); }
        }

        /// <summary>
        /// Public static fields rather than constants, so they can be reassigned at runtime.
        /// </summary>
        public static string END_CONSULT_METHOD_RECONNECT = "reconnect";
        /// <summary>
        /// Paired with END_CONSULT_METHOD_RECONNECT as the two values EndConsultationMethod is
        /// expected to return.
        /// </summary>
        public static string END_CONSULT_METHOD_RELEASE = "release";

    }
    
}
