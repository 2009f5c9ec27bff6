/*
 * Exposes SIP endpoint settings as typed properties over one shared configuration manager. Each
 * getter looks up one fixed key and passes a fallback value in the same call. A single instance is
 * published through the static Default property once CreateInstance has received the manager, and
 * Default is null before that. Nothing is cached here, so every property read goes back to
 * configManager and a changed value appears on the next read. Most on/off switches come back as
 * text such as "0" or "1" rather than bool, and only the two volume properties write back.
 */
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
    /// <summary>
    /// Derives from Options, which holds the configManager field that every getter here uses. The
    /// constructor hands the manager to the base class, so the properties read from whatever
    /// manager was given to CreateInstance.
    /// </summary>
    public class SIPEndpointOptions : Options
    {
        #region Configuration instance

        /// <summary>
        /// Holds the instance built by CreateInstance, and the private setter lets only this class
        /// replace it. Dereferencing Default before CreateInstance has run throws a
        /// NullReferenceException, because nothing assigns it earlier.
        /// </summary>
        public static SIPEndpointOptions Default { get; private set; }

        /// <summary>
        /// Private, so the only way to get an instance is through CreateInstance, which stores it
        /// in Default for everyone else to share.
        /// </summary>
        private SIPEndpointOptions(IConfigManager configManager) : base(configManager)
        {
        }

        /// <summary>
        /// Builds a new instance around the given manager and stores it in Default. A second call
        /// replaces the stored instance, and later reads of Default then use the new manager. Any
        /// reference to the earlier instance taken before that call still points at the old
        /// manager.
        /// </summary>
        public static void CreateInstance(IConfigManager theConfigManager)
        {
            SIPEndpointOptions.Default = new SIPEndpointOptions(theConfigManager);
        }

        #endregion

        /// <summary>
        /// Returned as text, so callers compare against strings like "1" rather than testing a
        /// bool. When the key holds nothing, the fallback "1" comes back.
        /// </summary>
        public string AudioInAgcEnabled { get { return configManager.GetValueAsString("sipendpoint.audio.headset.audio_in_agc_enabled", "1"); } }

        public string UseAGC { get { return configManager.GetValueAsString("sipendpoint.audio.incoming.use_agc", "1"); } }

        /// <summary>
        /// The fallback "tos 46" holds a word and a number in one string, and it is handed on whole
        /// with no parsing in this class.
        /// </summary>
        public string AudioQos { get { return configManager.GetValueAsString("sipendpoint.system.qos.audio", "tos 46"); } }

        /// <summary>
        /// Text flag with fallback "0"; any splitting into separate settings is left to whoever
        /// reads it.
        /// </summary>
        public string DtmfForceSendInBand { get { return configManager.GetValueAsString("sipendpoint.system.dtmf.force_send_in_band", "0"); } }

        /// <summary>
        /// Read through GetValueAsInt with 40 as the fallback, so unlike the string flags around it
        /// this one reaches callers as a number.
        /// </summary>
        public int MinimumRFC2833PlayTime { get { return configManager.GetValueAsInt("sipendpoint.system.dtmf.minimum_rfc2833_play_time", 40); } }

        public string DtxEnabled { get { return configManager.GetValueAsString("sipendpoint.system.network.dtx_enabled", "0"); } }

        public string EnableLogging { get { return configManager.GetValueAsString("sipendpoint.system.diagnostics.enable_logging", "1"); } }

        /// <summary>
        /// Shares its key with log_level further down, but the two fallbacks differ. When the key
        /// is absent this property returns "Error" while log_level returns "0"; when the key is
        /// set, both return the same stored text.
        /// </summary>
        public string LogLevel { get { return configManager.GetValueAsString("sipendpoint.system.diagnostics.log_level", "Error"); } }

        public string EnableIndialogNotify { get { return configManager.GetValueAsString("sipendpoint.system.indialog_notify.enable_indialognotify", "1"); } }

        public string EnableRTP2833 { get { return configManager.GetValueAsString("sipendpoint.rtp.2833.enabled", "1"); } }

        /// <summary>
        /// Integer timings for the RFC 2833 group, with fallbacks of 100 here and 60 for the packet
        /// time below; the key names mark both as milliseconds.
        /// </summary>
        public int Rtp2833HoldOverTime { get { return configManager.GetValueAsInt("sipendpoint.rtp.2833.hold_over_time_in_ms", 100); } }

        public int Rtp2833PacketTime { get { return configManager.GetValueAsInt("sipendpoint.rtp.2833.packet_time_in_ms", 60); } }

        /// <summary>
        /// Payload number read as an int with fallback 101; it sits in the same rtp.2833 key group
        /// as the enable flag and the two timings.
        /// </summary>
        public int DTMFPayloadNumber { get { return configManager.GetValueAsInt("sipendpoint.rtp.2833.payload_number", 101); } }

        public string EnableRTPSessionInactivityTimer { get { return configManager.GetValueAsString("sipendpoint.rtp.inactivity.timer_enabled", "0"); } }

        /// <summary>
        /// Reads a key under the torravan device group and falls back to "0". use_headset below
        /// reads a different key under policy.device and falls back to "1", so the two report
        /// opposite values when neither key is set.
        /// </summary>
        public string UseUSBHeadset { get { return configManager.GetValueAsString("sipendpoint.torravan.device.use_headset", "0"); } }

        public string RejectCallWhenNoUSBHeadset { get { return configManager.GetValueAsString("sipendpoint.torravan.device.reject_call_when_headset_na", "0"); } }

        /// <summary>
        /// Int with fallback 480. sip_code_when_headset_na further down reads a separate policy key
        /// with the same fallback, so changing one key leaves the other property unchanged.
        /// </summary>
        public int ErrorCodeWhenNoUSBHeadset { get { return configManager.GetValueAsInt("sipendpoint.torravan.device.error_code_when_headset_na", 480); } }

        /// <summary>
        /// The headset and device names fall back to an empty string rather than null, so callers
        /// receive a string even when nothing is configured.
        /// </summary>
        public string USBHeadsetName { get { return configManager.GetValueAsString("sipendpoint.torravan.device.headset_name", ""); } }

        public string UseNonUSBHeadset { get { return configManager.GetValueAsString("sipendpoint.torravan.device.manual_audio_devices_configure", "0"); } }

        public string AudioInDeviceName { get { return configManager.GetValueAsString("sipendpoint.torravan.device.audio_in_device", ""); } }

        public string AudioOutDeviceName { get { return configManager.GetValueAsString("sipendpoint.torravan.device.audio_out_device", ""); } }

        /// <summary>
        /// Per-component log levels start here. Each getter reads its own key ending in a component
        /// name and falls back to 0, so an unset component stays at 0 whatever the others hold.
        /// </summary>
        public int LogLevelAbstractPhone { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_AbstractPhone", 0); } }

        public int LogLevelAudio { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Audio", 0); } }

        /// <summary>
        /// The key text contains a space before "Configuration", and the stored key must match that
        /// exact text, space included, for the lookup to find it.
        /// </summary>
        public int LogLevelAutoConfiguration { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Auto Configuration", 0); } }

        public int LogLevelCCM { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_CCM", 0); } }

        public int LogLevelConferencing { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Conferencing", 0); } }

        public int LogLevelContacts { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Contacts", 0); } }

        public int LogLevelDNS { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_DNS", 0); } }

        public int LogLevelJitter { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Jitter", 0); } }

        public int LogLevelLicensing { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Licensing", 0); } }

        public int LogLevelMedia { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Media", 0); } }

        public int LogLevelPrivacy { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Privacy", 0); } }

        public int LogLevelRTP { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_RTP", 0); } }

        public int LogLevelSTUN { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_STUN", 0); } }

        public int LogLevelSecurity { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Security", 0); } }

        public int LogLevelStorage { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Storage", 0); } }

        public int LogLevelTransport { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Transport", 0); } }

        /// <summary>
        /// This key also contains a space ("USB Devices"), which has to appear the same way in the
        /// stored configuration.
        /// </summary>
        public int LogLevelUSBDevices { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_USB Devices", 0); } }

        public int LogLevelUtilities { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Utilities", 0); } }

        /// <summary>
        /// Contains a space as well ("Voice Quality"), so the stored key needs it too.
        /// </summary>
        public int LogLevelVoiceQuality { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Voice Quality", 0); } }

        public int LogLevelXMPP { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_XMPP", 0); } }

        public int LogLevelEndpoint { get { return configManager.GetValueAsInt("sipendpoint.torravan.system.log_level_Endpoint", 0); } }

        public string PlayBeeptoneLocally { get { return configManager.GetValueAsString("sipendpoint.torravan.beeptone.play_locally", "0"); } }

        public string EnableBeepTone { get { return configManager.GetValueAsString("sipendpoint.torravan.beeptone.enable_beeptone", "1"); } }

        /// <summary>
        /// Int fallback of 30000. The beep tone flags above it are strings, so this is the one
        /// number in the beeptone group.
        /// </summary>
        public int BeeptoneTimeout { get { return configManager.GetValueAsInt("sipendpoint.torravan.beeptone.beeptone_timeout", 30000); } }

        public string PlayDTMFLocally { get { return configManager.GetValueAsString("sipendpoint.torravan.dtmf.play_locally", "0"); } }

        /// <summary>
        /// Int with fallback 100, read separately from the local DTMF playback flag above it.
        /// </summary>
        public int PauseStartStopDTMF { get { return configManager.GetValueAsInt("sipendpoint.torravan.dtmf.pause_start_stop_dtmf", 100); } }

        /// <summary>
        /// Reads control.auto_answer. The auto_answer property further down reads
        /// policy.session.auto_answer instead, and both fall back to "0".
        /// </summary>
        public string AutoAnswer { get { return configManager.GetValueAsString("sipendpoint.torravan.control.auto_answer", "0"); } }

        public string AllowMasterVolumeChange { get { return configManager.GetValueAsString("sipendpoint.tuning.mixer.allow_master_volume_change", "1"); } }

        /// <summary>
        /// Kept as the text "3600" rather than an int, unlike proxy0_reg_timeout and
        /// proxy0_reg_interval below, which read other keys as integers.
        /// </summary>
        public string ReregisterInSecondsProxy0 { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy0.reregister_in_seconds", "3600"); } }

        public string ReregisterInSecondsProxy1 { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy1.reregister_in_seconds", "3600"); } }

        /// <summary>
        /// Per-proxy encryption flag with fallback "0"; proxy0 and proxy1 each have their own key,
        /// so they can differ.
        /// </summary>
        public string MediaEncryptedProxy0 { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy0.media_encrypted", "0"); } }

        public string MediaEncryptedProxy1 { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy1.media_encrypted", "0"); } }

        #region property added to kv table in voice 8.5.111


        /// <summary>
        /// The properties from here to the end of the region read policy and proxy keys, several of
        /// them alongside older properties for similar settings under other key names, each with
        /// its own fallback.
        /// </summary>
        public string agc_mode { get { return configManager.GetValueAsString("sipendpoint.policy.session.agc_mode", "1"); } }
        
        public string auto_answer { get { return configManager.GetValueAsString("sipendpoint.policy.session.auto_answer", "0"); } }

        /// <summary>
        /// The policy.device names fall back to empty strings, independent of AudioInDeviceName and
        /// AudioOutDeviceName, which read torravan.device keys.
        /// </summary>
        public string audio_in_device { get { return configManager.GetValueAsString("sipendpoint.policy.device.audio_in_device", ""); } }

        public string audio_out_device { get { return configManager.GetValueAsString("sipendpoint.policy.device.audio_out_device", ""); } }

        public string capture_device { get { return configManager.GetValueAsString("sipendpoint.policy.device.capture_device", ""); } }

        public int sip_code_when_headset_na { get { return configManager.GetValueAsInt("sipendpoint.policy.session.sip_code_when_headset_na", 480); } }

        public string headset_name { get { return configManager.GetValueAsString("sipendpoint.policy.device.headset_name", ""); } }

        public string reject_session_when_headset_na { get { return configManager.GetValueAsString("sipendpoint.policy.session.reject_session_when_headset_na", "0"); } }

        public string use_headset { get { return configManager.GetValueAsString("sipendpoint.policy.device.use_headset", "1"); } }

        /// <summary>
        /// Int fallback 1800 for each proxy, read from reg_timeout keys that differ from the
        /// reregister_in_seconds keys above.
        /// </summary>
        public int proxy0_reg_timeout { get { return configManager.GetValueAsInt("sipendpoint.proxies.proxy0.reg_timeout", 1800); } }

        public int proxy1_reg_timeout { get { return configManager.GetValueAsInt("sipendpoint.proxies.proxy1.reg_timeout", 1800); } }

        /// <summary>
        /// Int fallback 0, read from a policy key separate from the string flag
        /// EnableRTPSessionInactivityTimer.
        /// </summary>
        public int rtp_inactivity_timeout { get { return configManager.GetValueAsInt("sipendpoint.policy.endpoint.rtp_inactivity_timeout", 0); } }

        /// <summary>
        /// Same key as LogLevel, but falls back to "0" instead of "Error".
        /// </summary>
        public string log_level { get { return configManager.GetValueAsString("sipendpoint.system.diagnostics.log_level", "0"); } }

        /// <summary>
        /// Falls back to the word "rfc2833" instead of a numeric flag, so callers compare against
        /// method names.
        /// </summary>
        public string dtmf_method { get { return configManager.GetValueAsString("sipendpoint.policy.session.dtmf_method", "rfc2833"); } }

        public string dtx_mode { get { return configManager.GetValueAsString("sipendpoint.policy.session.dtx_mode", "0"); } }

        /// <summary>
        /// RTP port bounds are read independently, and their ordering is left to whatever uses
        /// them. The defaults of 9000 to 9999 cover 1000 ports when both ends are counted.
        /// </summary>
        public int rtp_port_min { get { return configManager.GetValueAsInt("sipendpoint.policy.endpoint.rtp_port_min", 9000); } }

        public int rtp_port_max { get { return configManager.GetValueAsInt("sipendpoint.policy.endpoint.rtp_port_max", 9999); } }

        /// <summary>
        /// SIP port bounds default to 5060 and 5080, which cover 21 ports counting both ends. As
        /// with the RTP pair, min and max are separate lookups.
        /// </summary>
        public int sip_port_min { get { return configManager.GetValueAsInt("sipendpoint.policy.endpoint.sip_port_min", 5060); } }

        public int sip_port_max { get { return configManager.GetValueAsInt("sipendpoint.policy.endpoint.sip_port_max", 5080); } }

        /// <summary>
        /// Int with fallback 1000; the key name gives no unit.
        /// </summary>
        public int video_max_bitrate { get { return configManager.GetValueAsInt("sipendpoint.policy.endpoint.video_max_bitrate", 1000); } }

        /// <summary>
        /// Int fallback 30 per proxy, read from its own reg_interval key.
        /// </summary>
        public int proxy0_reg_interval { get { return configManager.GetValueAsInt("sipendpoint.proxies.proxy0.reg_interval", 30); } }

        public int proxy1_reg_interval { get { return configManager.GetValueAsInt("sipendpoint.proxies.proxy1.reg_interval", 30); } }

        /// <summary>
        /// Per-proxy text flags with fallback "0".
        /// </summary>
        public string proxy0_reg_match_received_rport { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy0.reg_match_received_rport", "0"); } }

        public string proxy1_reg_match_received_rport { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy1.reg_match_received_rport", "0"); } }

        /// <summary>
        /// Per-proxy domain text, empty when unset.
        /// </summary>
        public string proxy0_domain { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy0.domain", ""); } }

        public string proxy1_domain { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy1.domain", ""); } }
        
        /// <summary>
        /// The certificate file falls back to an empty string, while tls_enabled below defaults to
        /// "0".
        /// </summary>
        public string cert_file { get { return configManager.GetValueAsString("sipendpoint.system.security.cert_file", ""); } }

        public string tls_enabled { get { return configManager.GetValueAsString("sipendpoint.system.security.tls_enabled", "0"); } }

        /// <summary>
        /// Falls back to the word "optional" rather than "0" or "1", so this setting has more than
        /// two text states.
        /// </summary>
        public string use_srtp { get { return configManager.GetValueAsString("sipendpoint.system.security.use_srtp", "optional"); } }

        public string auto_accept_video {  get { return configManager.GetValueAsString("sipendpoint.policy.session.auto_accept_video", "0"); } }

        /// <summary>
        /// Int with fallback 0, read separately from the dtx_mode text.
        /// </summary>
        public int vad_level { get { return configManager.GetValueAsInt("sipendpoint.policy.session.vad_level", 0); } }

        /// <summary>
        /// The fallback is a whole comma-separated option list in one string, returned unparsed.
        /// </summary>
        public string log_options_provider { get { return configManager.GetValueAsString("sipendpoint.system.diagnostics.log_options_provider", "gsip=2, webrtc=(warning)"); } }

        /// <summary>
        /// NAT settings come in proxy0 and proxy1 pairs. Each reads its own key, so configuring one
        /// proxy leaves the other at its fallback.
        /// </summary>
        public string proxy0_nat_ice_enabled { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy0.nat.ice_enabled", "0"); } }

        public string proxy1_nat_ice_enabled { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy1.nat.ice_enabled", "0"); } }

        public string proxy0_nat_stun_server { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy0.nat.stun_server", ""); } }

        public string proxy1_nat_stun_server { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy1.nat.stun_server", ""); } }

        /// <summary>
        /// The STUN ports fall back to 3478 for both proxies, and so do the TURN ports further
        /// down.
        /// </summary>
        public int proxy0_nat_stun_server_port { get { return configManager.GetValueAsInt("sipendpoint.proxies.proxy0.nat.stun_server_port", 3478); } }

        public int proxy1_nat_stun_server_port { get { return configManager.GetValueAsInt("sipendpoint.proxies.proxy1.nat.stun_server_port", 3478); } }

        /// <summary>
        /// The TURN password is returned exactly as stored, with an empty string when unset.
        /// </summary>
        public string proxy0_nat_turn_password { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy0.nat.turn_password", ""); } }

        public string proxy1_nat_turn_password { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy1.nat.turn_password", ""); } }

        /// <summary>
        /// The relay type is text with fallback "0", per proxy.
        /// </summary>
        public string proxy0_nat_turn_relay_type { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy0.nat.turn_relay_type", "0"); } }

        public string proxy1_nat_turn_relay_type { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy1.nat.turn_relay_type", "0"); } }

        /// <summary>
        /// TURN server names fall back to empty strings, paired with int ports read from separate
        /// keys.
        /// </summary>
        public string proxy0_nat_turn_server { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy0.nat.turn_server", ""); } }

        public string proxy1_nat_turn_server { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy1.nat.turn_server", ""); } }

        public int proxy0_nat_turn_server_port { get { return configManager.GetValueAsInt("sipendpoint.proxies.proxy0.nat.turn_server_port", 3478); } }

        public int proxy1_nat_turn_server_port { get { return configManager.GetValueAsInt("sipendpoint.proxies.proxy1.nat.turn_server_port", 3478); } }

        /// <summary>
        /// The TURN user names fall back to empty strings, per proxy.
        /// </summary>
        public string proxy0_nat_turn_user_name { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy0.nat.turn_user_name", ""); } }

        public string proxy1_nat_turn_user_name { get { return configManager.GetValueAsString("sipendpoint.proxies.proxy1.nat.turn_user_name", ""); } }

        /// <summary>
        /// The key itself contains a slash ("g729/8000"), so it must be written exactly that way in
        /// the configuration. The fmtp fallback is returned as one string.
        /// </summary>
        public string codecs_g729_fmtp { get { return configManager.GetValueAsString("sipendpoint.codecs.g729/8000.fmtp", "annexb=yes"); } }

        /// <summary>
        /// The fmtp fallback for h264 is a single text value and is handed on as is.
        /// </summary>
        public string codecs_h264_fmtp { get { return configManager.GetValueAsString("sipendpoint.codecs.h264.fmtp", "profile-level-id=420028"); } }

        #endregion

        #region video related properties

        
        /// <summary>
        /// Read with GetValueAsDouble and a fallback of 0.25; this is the only floating-point
        /// setting in the class.
        /// </summary>
        public double ThumbnailVideoRatio { get { return configManager.GetValueAsDouble("sipendpoint.video.thumbnail-ratio", 0.25d); } }
        /// <summary>
        /// The frame size is kept as one text value in WIDTHxHEIGHT form, for example "352x288",
        /// with no splitting here.
        /// </summary>
        public string CameraFrameSize { get { return configManager.GetValueAsString("sipendpoint.video.camera-frame-size", "352x288"); } }
        /// <summary>
        /// Int with fallback 6, read separately from the frame size and frame rate.
        /// </summary>
        public int CameraRenderFormat { get { return configManager.GetValueAsInt("sipendpoint.video.camera-render-format", 6); } }
        public int CameraFrameRate { get { return configManager.GetValueAsInt("sipendpoint.video.camera-frame-rate", 30); } }
        /// <summary>
        /// Uses GetValueAsBoolean, so unlike the "0"/"1" string flags elsewhere it reaches callers
        /// as a bool, with a fallback of true.
        /// </summary>
        public bool AutoActivateVideo { get { return configManager.GetValueAsBoolean("sipendpoint.video.auto-activate", true); } }

        public bool VideoAlwaysOnTop { get { return configManager.GetValueAsBoolean("sipendpoint.video.always-on-top", true); } }

        /// <summary>
        /// Bool with fallback false, while the always-on-top setting above falls back to true.
        /// </summary>
        public bool VideoWindowTitle { get { return configManager.GetValueAsBoolean("sipendpoint.video.window-title", false); } }

        /// <summary>
        /// Int with fallback 100; the key name gives no unit.
        /// </summary>
        public int StopLocalVideoDelay { get { return configManager.GetValueAsInt("sipendpoint.video.stop-local-video-delay", 100); } }

        /// <summary>
        /// Int fallback 1500, read from a key outside the video group despite its place in this
        /// region.
        /// </summary>
        public int PingPeriod { get { return configManager.GetValueAsInt("sipendpoint.ping-period", 1500); } }
        #endregion

       #region logs related properties

        /// <summary>
        /// Falls back to the text "Trace", which differs from both diagnostics log level fallbacks
        /// above.
        /// </summary>
        public string LogVerbose { get { return configManager.GetValueAsString("sipendpoint.log.verbose", "Trace"); } }
 
        /// <summary>
        /// Key names exposed as static readonly fields so other code can use the same key without
        /// retyping it. Unlike the const hotkey keys below, these are read at run time and can't
        /// appear where a compile-time constant is needed, such as attribute arguments.
        /// </summary>
        public static readonly string LogSegmentConst = "sipendpoint.log.segment";
        /// <summary>
        /// The segment size is text with a unit suffix, for example "10MB", so it reaches callers
        /// unparsed.
        /// </summary>
        public string LogSegment { get { return configManager.GetValueAsString(LogSegmentConst, "10MB"); } }

         public static readonly string LogExpireConst = "sipendpoint.log.expire";
         /// <summary>
         /// Int with fallback 10, read through the same shared key field that other code can
         /// reference.
         /// </summary>
         public int LogExpire { get { return configManager.GetValueAsInt(LogExpireConst, 10); } }

        #endregion

       #region init attempt settings

        /// <summary>
        /// Int fallbacks of 1 and 10 for the two init attempt settings; their units aren't given by
        /// the keys.
        /// </summary>
        public int InitAttemptTimer { get { return configManager.GetValueAsInt("sipendpoint.init-attempt-timer", 1); } }

        public int NbInitAttempt { get { return configManager.GetValueAsInt("sipendpoint.init-attempt-nb", 10); } }

        #endregion

       #region UserActionRelated hotkeys
        /// <summary>
        /// The hotkey key names are public const, so their text is compiled into every assembly
        /// that uses them, and a changed key only reaches those assemblies when they are rebuilt.
        /// </summary>
        public const string HotkeyMuteSpeakerForActiveSIPCallKey = "keyboard.hotkey.mute-speaker-active-sip-call";
        /// <summary>
        /// Each read creates a KeyGestureConverter and parses the stored text again, so a changed
        /// binding takes effect on the next read. The as cast yields null instead of throwing when
        /// the result isn't a KeyGesture, but exceptions from ConvertFromString itself are not
        /// caught here.
        /// </summary>
        public KeyGesture HotkeyMuteSpeakerForActiveSIPCall => new KeyGestureConverter().ConvertFromString(configManager.GetValueAsString(HotkeyMuteSpeakerForActiveSIPCallKey, "")) as KeyGesture;
        public const string HotkeyIncreaseSpeakerVolumeForActiveSIPCallKey = "keyboard.hotkey.increase-speaker-volume-active-sip-call";
            /// <summary>
            /// Same pattern as the mute hotkey: the const key, then a parse on every read.
            /// </summary>
            public KeyGesture HotkeyIncreaseSpeakerVolumeForActiveSIPCall => new KeyGestureConverter().ConvertFromString(configManager.GetValueAsString(HotkeyIncreaseSpeakerVolumeForActiveSIPCallKey, "")) as KeyGesture;
        public const string HotkeyDecreaseSpeakerVolumeForActiveSIPCallKey = "keyboard.hotkey.decrease-speaker-volume-active-sip-call";
        public KeyGesture HotkeyDecreaseSpeakerVolumeForActiveSIPCall => new KeyGestureConverter().ConvertFromString(configManager.GetValueAsString(HotkeyDecreaseSpeakerVolumeForActiveSIPCallKey, "")) as KeyGesture;

        public const string HotkeyMuteMicrophoneForActiveSIPCallKey = "keyboard.hotkey.mute-microphone-active-sip-call";
        /// <summary>
        /// The microphone hotkeys repeat the speaker pattern with their own three keys.
        /// </summary>
        public KeyGesture HotkeyMuteMicrophoneForActiveSIPCall => new KeyGestureConverter().ConvertFromString(configManager.GetValueAsString(HotkeyMuteMicrophoneForActiveSIPCallKey, "")) as KeyGesture;
        public const string HotkeyIncreaseMicrophoneVolumeForActiveSIPCallKey = "keyboard.hotkey.increase-microphone-volume-active-sip-call";
        public KeyGesture HotkeyIncreaseMicrophoneVolumeForActiveSIPCall => new KeyGestureConverter().ConvertFromString(configManager.GetValueAsString(HotkeyIncreaseMicrophoneVolumeForActiveSIPCallKey, "")) as KeyGesture;
        public const string HotkeyDecreaseMicrophoneVolumeForActiveSIPCallKey = "keyboard.hotkey.decrease-microphone-volume-active-sip-call";
        public KeyGesture HotkeyDecreaseMicrophoneVolumeForActiveSIPCall => new KeyGestureConverter().ConvertFromString(configManager.GetValueAsString(HotkeyDecreaseMicrophoneVolumeForActiveSIPCallKey, "")) as KeyGesture;

        /// <summary>
        /// Bool with fallback false, read separately from the two volume values below.
        /// </summary>
        public bool RetainVolumeBetweenSessions { get { return configManager.GetValueAsBoolean("sipendpoint.retain-volume-settings-between-sessions", false); } }
        public int SpeakerVolume
        {
            // Falls back to -1 when nothing is stored. As long as only values of 0 or more are
            // written, -1 separates "never set" from a real stored level.
            get { return configManager.GetValueAsInt("sipendpoint.speaker.volume", -1); }
            // Writes the int as text through the manager's indexer under the key the getter reads,
            // so setting 65 stores "65" for the next read.
            set { configManager["sipendpoint.speaker.volume"] = value.ToString(); }
        }
        public int MicrophoneVolume
        {
            // Same -1 fallback as SpeakerVolume, on its own key.
            get { return configManager.GetValueAsInt("sipendpoint.microphone.volume", -1); }
            // Stores the value as text under the key the getter reads, for example 40 becomes
            // "40".
            set { configManager["sipendpoint.microphone.volume"] = value.ToString(); }
        }

        /// <summary>
        /// Bool with fallback false, while the auto-configuration flag below falls back to true.
        /// </summary>
        public bool EnforceConfiguredHeadsetUsage { get { return configManager.GetValueAsBoolean("sipendpoint.headset-enforce-configured-usage", false); } }
        public bool EnableHeadsetAutoConfiguration { get { return configManager.GetValueAsBoolean("sipendpoint.headset-enable-auto-configuration", true); } }
        /// <summary>
        /// The unplug and replug flags fall back to true, and each reads its own key.
        /// </summary>
        public bool HeadsetUnpluggedSetAgentNotReady { get { return configManager.GetValueAsBoolean("sipendpoint.headset-unplugged-set-not-ready", true); } }
        /// <summary>
        /// Text with an empty fallback, read from a key separate from the unplug flag.
        /// </summary>
        public string HeadsetUnpluggedNotReadyReason { get { return configManager.GetValueAsString("sipendpoint.headset-unplugged.not-ready-reason", ""); } }
        public bool HeadsetRepluggedSetAgentReady { get { return configManager.GetValueAsBoolean("sipendpoint.headset-replugged-set-ready", true); } }
        #endregion
       #region authentication related properties

        /// <summary>
        /// Bools with fallback false for the two authentication-region settings.
        /// </summary>
        public bool AuthenticateWithDNPassword { get { return configManager.GetValueAsBoolean("sipendpoint.authenticate-with-dn-password", false); } }
         
        public bool DisposeOnLogOff { get { return configManager.GetValueAsBoolean("sipendpoint.exit-on-voice-logoff", false); } }
        #endregion

       #region sip agent/telephone service  related properties
        /// <summary>
        /// The register address and port are both strings with empty fallbacks, so the port isn't
        /// parsed here.
        /// </summary>
        public string SipRegisterAddress { get { return configManager.GetValueAsString("sipendpoint.sbc-register-address", ""); } }

        public string SipRegisterPort { get { return configManager.GetValueAsString("sipendpoint.sbc-register-port", ""); } }

        /// <summary>
        /// The peer address and port read keys with a ".peer" suffix, separate from the primary
        /// pair.
        /// </summary>
        public string SipRegisterAddressDRPeer { get { return configManager.GetValueAsString("sipendpoint.sbc-register-address.peer", ""); } }

        public string SipRegisterPortDRPeer { get { return configManager.GetValueAsString("sipendpoint.sbc-register-port.peer", ""); } }

        /// <summary>
        /// Falls back to the text "UDP".
        /// </summary>
        public string SipTransportProtocol { get { return configManager.GetValueAsString("sipendpoint.transport-protocol", "UDP"); } }
        
        /// <summary>
        /// Int with fallback 5; the key gives no unit.
        /// </summary>
        public int SipEndpointDisposeTimeout { get { return configManager.GetValueAsInt("sipendpoint.dispose-timeout", 5); } }

        /// <summary>
        /// The enable-ipv6 and ip-version settings read different keys and both fall back to
        /// "auto".
        /// </summary>
        public string SipEndpointEnableIPv6 { get { return configManager.GetValueAsString("sipendpoint.enable-ipv6", "auto"); } }

        public string SipEndpointIPVersion { get { return configManager.GetValueAsString("sipendpoint.ip-version", "auto"); } }
        #endregion

        #region Standalone

        /// <summary>
        /// The protocol falls back to an empty string, while the port is an int with fallback 8000.
        /// </summary>
        public string HttpProtocol { get { return configManager.GetValueAsString("sipendpoint.standalone.protocol", ""); } }
        public int HttpServicePort { get { return configManager.GetValueAsInt("sipendpoint.standalone.port", 8000); } }
        /// <summary>
        /// Text with fallback "auto", read from the standalone key group.
        /// </summary>
        public string VDIDetectionModel { get { return configManager.GetValueAsString("sipendpoint.standalone.vdi-detection-model", "auto"); } }
        /// <summary>
        /// Int with fallback 0.
        /// </summary>
        public int HttpSecurityLevel { get { return configManager.GetValueAsInt("sipendpoint.standalone.security-level", 0); } }
        /// <summary>
        /// The certificate search and subject settings are plain text with empty fallbacks and are
        /// passed on unparsed.
        /// </summary>
        public string CertificateSearchValue { get { return configManager.GetValueAsString("sipendpoint.standalone.certificate-search-value", ""); } }
        public string SubjectCriteria { get { return configManager.GetValueAsString("sipendpoint.standalone.subject-criteria", ""); } }
        public string SubjectMatchingProperties { get { return configManager.GetValueAsString("sipendpoint.standalone.subject-matching-properties", ""); } }
        #endregion
    }
}
