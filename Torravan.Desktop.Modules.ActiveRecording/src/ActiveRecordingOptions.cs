/*
 * Exposes the active-recording and screen-recording configuration values as typed properties over
 * the base Options configManager. One shared instance sits in Default and is set by
 * CreateInstance, which ActiveRecordingModule.Initialize calls before reading any option. Each
 * getter queries configManager on every access instead of caching, and returns the literal default
 * given in code when the key is absent.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;

namespace Torravan.Desktop.Modules.ActiveRecording
{
	internal class ActiveRecordingOptions : Options
	{
	    #region Properties
	    #region Main options
        /// <summary>
        /// Null until CreateInstance runs; each later call replaces the instance with a new one
        /// bound to the given config manager.
        /// </summary>
        public static ActiveRecordingOptions Default { get; private set; }

        /// <summary>
        /// Private, so CreateInstance is the only way to build an instance.
        /// </summary>
        private ActiveRecordingOptions(IConfigManager configManager) : base(configManager)
        {
        }

        public static void CreateInstance(IConfigManager theConfigManager)
        {
            Default = new ActiveRecordingOptions(theConfigManager);
        }
        #endregion

        #region Voice Media
        //active recording specific options
        public string ActiveVoiceRecordingRecorderURI
        { get { return configManager.GetValueAsString("active-recording.voice.recorder-uri", ""); }
        }

        /// <summary>
        /// Defaults to false, so the in-front T-Server is not used unless configured.
        /// </summary>
        public bool ActiveRecordingUseTServer
        { get { return configManager.GetValueAsBoolean("active-recording.voice.use-in-front-tserver", false); }
        }

        /// <summary>
        /// Defaults to true, unlike most flags here, which default to false.
        /// </summary>
        public bool AllowStartStopRecording
        { get { return configManager.GetValueAsBoolean("active-recording.voice.start-stop-permitted", true); }
        }
		#endregion

        #region Screen Recording
		public string ActiveScreenRecordingScreenRecorderCmdLine
        { get { return configManager.GetValueAsString("active-recording.screen-recorder-command-line", ""); }
        }

        /// <summary>
        /// Returned as a string and not parsed here; the default is "8080".
        /// </summary>
        public string ScreenRecordingClientPort
        { get { return configManager.GetValueAsString("screen-recording.client.port", "8080"); }
        }

        /// <summary>
        /// Defaults to 10000; the caller decides what unit the number is in.
        /// </summary>
        public int ScreenRecordingClientPingInterval
        { get { return configManager.GetValueAsInt("screen-recording.client.ping-interval", 10000); }
        }

        /// <summary>
        /// Defaults to 5 when the key is absent.
        /// </summary>
        public int ScreenRecordingClientMaxAttempts
        { get { return configManager.GetValueAsInt("screen-recording.client.max-attempts", 5); }
        }

        public bool ScreenRecordingClientSecureConnection
        { get { return configManager.GetValueAsBoolean("screen-recording.client.secure-connection", false); }
        }

        /// <summary>
        /// Defaults to a loopback address on port 8081.
        /// </summary>
        public string ScreenRecordingHTCCUri
        { get { return configManager.GetValueAsString("screen-recording.htcc.uri", "http://127.0.0.1:8081"); }
        }
        #endregion
        
        #region Screen Recording
        public bool IXNActiveRecordingSupported
        {
            get { return configManager.GetValueAsBoolean("active-recording.screen.interaction-server-supported-by-zoom", false); }
        }

        public bool SIPActiveRecordingClearAtRelease
        {
            get { return configManager.GetValueAsBoolean("active-recording.voice.clear-recording-state-at-release", true); }
        }

        /// <summary>
        /// Returns the literal "$AgentLogin$" unless configured; nothing here replaces that token.
        /// </summary>
        public string SIPActiveRecordingAgentId
        {
            get { return configManager.GetValueAsString("active-recording.recording-client.agent-id", "$AgentLogin$"); }
        }

        public bool ActiveRecordingAttachExternalData
        {
            get { return configManager.GetValueAsBoolean("active-recording.screen.attach-data-for-zoom", false); }
        }

        /// <summary>
        /// Key and default value are matched as literal strings, so the configuration key must be
        /// spelled exactly as written here.
        /// </summary>
        public string ActiveRecordingAttachToInbound
        {
            get { return configManager.GetValueAsString("active-recording.screen.inbouund-key", "GEN_TEV_OTHER_AgentID"); }
        }

        public string ActiveRecordingAttachToOutbound
        {
            get { return configManager.GetValueAsString("active-recording.screen.outbouund-key", "GEN_TEV_AgentID"); }
        }

        public bool CanUseInteractionServer
        {
            get { return configManager.GetValueAsBoolean("active-recording.screen.use-ixn-server", false); }
        }

        /// <summary>
        /// RegisterViewsWithRegions reads this flag to decide whether the IxnMonitor view is added.
        /// </summary>
        public bool ActiveRecordingScreenCanControl
        {
            get { return configManager.GetValueAsBoolean("active-recording.screen.can-control", false); }
        }

        public bool ActiveRecordingScreenCanMonitor
        {
            get { return configManager.GetValueAsBoolean("active-recording.screen.can-monitor", false); }
        }
        #endregion
        #endregion
    }
}
