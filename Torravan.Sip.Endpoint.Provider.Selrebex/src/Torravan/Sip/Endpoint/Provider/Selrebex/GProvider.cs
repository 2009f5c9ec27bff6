/*
 * Adapts the GcuLib native stack to the endpoint's provider contract. Initialize creates the
 * GcuCore and subscribes to its registration and call reports. ApplyConfiguration stores the
 * connectivity settings that Start later uses to add and enable one connection, while
 * BeginActivate and BeginDeactivate start and stop the core. The two report handlers translate
 * stack states into ConnectionStatus and SessionStatus values and pass them to the private
 * connection and session managers, whose collections and events the class exposes again.
 * Call-control and device members forward straight to the core and turn its boolean or id results
 * into GsStatus codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GcuLib;
using Torravan.Sip.Endpoint.Configuration;

namespace Torravan.Sip.Endpoint.Provider.Selrebex
{
    /// <summary>
    /// The provider the endpoint loads by name. It drives the native stack (GcuLib), turns its
    /// registration and call reports into connection and session events, and offers call control
    /// and the audio devices as services, resolved by interface type. Members over media or
    /// signalling this stack does not carry (video, transfer, SIP messages, statistics, DTMF,
    /// audio frames) throw NotSupportedException.
    /// </summary>
    public class GProvider : EndpointProviderBase, ISessionManager, IConnectionManager, ICallControl, IExtendedService, IDisposable
    {
        public override void Initialize()
        {
            // The core exists only from this point on, so Initialize has to run before any other
            // member that uses core. The handlers are attached here, before BeginActivate starts
            // the core.
            this.core = new GcuCore();
            this.core.RegistrationChanged += this.OnRegistrationChanged;
            this.core.CallChanged += this.OnCallChanged;
            // Call control and the extended device service are both this same object, registered
            // under their interface types so callers resolve them by type.
            this.AddService(typeof(ICallControl), this);
            this.AddService(typeof(IExtendedService), this);
            this.Status = EndpointProviderStatus.Initialized;
        }

        protected override void ApplyConfiguration(EndpointConnectivityConfiguration conf)
        {
            // The settings are only stored here; nothing is registered until Start reads them, and
            // a later call replaces what Start and Uri see.
            this.connectivity = conf;
        }

        public override void BeginActivate()
        {
            // Activating is assigned without raising an event; only the final Active state goes
            // through SetStatus and fires StatusChanged. If core.Start throws, the provider stays
            // in Activating and no event is raised.
            this.Status = EndpointProviderStatus.Activating;
            this.core.Start();
            this.SetStatus(EndpointProviderStatus.Active);
        }

        public override void BeginDeactivate()
        {
            // As in BeginActivate, only the final Inactive state raises StatusChanged.
            this.Status = EndpointProviderStatus.Deactivating;
            this.core.Stop();
            this.SetStatus(EndpointProviderStatus.Inactive);
        }

        /// <summary>
        /// Registers the connection the configuration names, if any.
        /// </summary>
        public override void Start()
        {
            // Both a user and a server are required. With no configuration, or with either value
            // empty, Start does nothing, and no connection exists until AddConnection is called
            // directly.
            if (this.connectivity != null && !String.IsNullOrEmpty(this.connectivity.User) && !String.IsNullOrEmpty(this.connectivity.Server))
            {
                // AddConnection first records the connection as Disabled. EnableConnection then
                // asks the core to register it and marks it Failed if the core refuses.
                this.EnableConnection(this.AddConnection(this.connectivity.User, this.connectivity.Server, this.connectivity.Protocol));
            }
        }

        public override Uri Uri
        {
            // Built from the configured user and server, e.g. user u and server s give sip:u@s. It
            // is null until ApplyConfiguration has supplied settings.
            get { return this.connectivity == null ? null : new Uri("sip:" + this.connectivity.User + "@" + this.connectivity.Server); }
        }

        /// <summary>
        /// The int id of the session last reported.
        /// </summary>
        public override int SessionId
        {
            // Every call report in OnCallChanged overwrites this value, so with several calls it
            // follows whichever one changed most recently. It is zero until the first report
            // arrives.
            get { return this.sessionId; }
        }

        public void Dispose()
        {
            // The core is stopped only if it was created and is running, so Dispose does nothing
            // to the core before Initialize or after BeginDeactivate. The status becomes Disposed
            // without a StatusChanged event.
            if (this.core != null && this.core.IsStarted)
            {
                this.core.Stop();
            }
            this.Status = EndpointProviderStatus.Disposed;
        }

        #region Connections

        public ConnectionCollection Connections
        {
            get { return this.connectionManager.Connections; }
        }

        public event EventHandler<ConnectionEventArgs> ConnectionStatusChanged
        {
            add { this.connectionManager.ConnectionStatusChanged += value; }
            remove { this.connectionManager.ConnectionStatusChanged -= value; }
        }

        public override int[] GetAllConnections()
        {
            // The ids come from the manager's collection, so they reflect what AddConnection and
            // the registration handler have recorded rather than a query to the core.
            return this.connectionManager.Connections.Select(c => c.Id).ToArray();
        }

        public override int AddConnection(string user, string domain, string transport)
        {
            int id = this.core.AddConnection(user, domain, transport);
            // The core's id serves as both the connection id and its configuration id. The entry
            // starts as Disabled until a registration report updates it.
            this.connectionManager.HandleConnection(id, id, user, ServerUri(domain), transport, ConnectionStatus.Disabled, new Dictionary<string, object>());
            return id;
        }

        public override void EnableConnection(int connectionId)
        {
            // A false result from the core shows up only in the status: the stored record is sent
            // again as Failed. An id the manager does not know produces no change at all.
            if (!this.core.Enable(connectionId))
            {
                Connection c = this.connectionManager.Connections.FirstOrDefault(x => x.Id == connectionId);
                if (c != null)
                {
                    this.connectionManager.HandleConnection(c.Id, c.ConfId, c.User, c.Server, c.Transport, ConnectionStatus.Failed, new Dictionary<string, object>());
                }
            }
        }

        public override void DisableConnection(int connectionId)
        {
            // Only the core is told here; the manager's entry changes only if a registration
            // report follows.
            this.core.Disable(connectionId);
        }

        public override void RemoveConnection(int connectionId)
        {
            this.core.Remove(connectionId);
        }

        public override Uri GetConnectionUri(int connectionId)
        {
            Connection c = this.connectionManager.Connections.FirstOrDefault(x => x.Id == connectionId);
            // The user is joined to the path part of the server Uri that ServerUri built from sip:
            // plus the domain. Unknown ids give null.
            return c == null ? null : new Uri("sip:" + c.User + "@" + c.Server.AbsolutePath);
        }

        private static Uri ServerUri(string domain)
        {
            return new Uri("sip:" + domain);
        }

        private void OnRegistrationChanged(object sender, GcuRegEventArgs e)
        {
            ConnectionStatus status;
            // Registered maps to Opened, and any state not listed here falls back to Disabled.
            switch (e.State)
            {
                case GcuRegState.Registering: status = ConnectionStatus.Registering; break;
                case GcuRegState.Registered: status = ConnectionStatus.Opened; break;
                case GcuRegState.Unregistering: status = ConnectionStatus.Unregistering; break;
                case GcuRegState.Unregistered: status = ConnectionStatus.Unregistered; break;
                default: status = ConnectionStatus.Disabled; break;
            }
            // The whole connection record is rebuilt from the report each time. The connection id
            // is also used as the configuration id, as in AddConnection.
            this.connectionManager.HandleConnection(e.ConnectionId, e.ConnectionId, e.User, ServerUri(e.Domain), e.Transport, status, new Dictionary<string, object>());
        }

        #endregion

        #region Sessions

        public SessionCollection Sessions
        {
            get { return this.sessionManager.Sessions; }
        }

        public event EventHandler<SessionEventArgs> SessionStatusChanged
        {
            add { this.sessionManager.SessionStatusChanged += value; }
            remove { this.sessionManager.SessionStatusChanged -= value; }
        }

        public event EventHandler<SessionEventArgs> SipInfoReceived
        {
            add { this.sessionManager.SipInfoReceived += value; }
            remove { this.sessionManager.SipInfoReceived -= value; }
        }

        private void OnCallChanged(object sender, GcuCallEventArgs e)
        {
            SessionStatus status;
            // Dialing maps to InProgress, and every state not listed maps to Disconnected.
            switch (e.State)
            {
                case GcuCallState.Dialing: status = SessionStatus.InProgress; break;
                case GcuCallState.Alerting: status = SessionStatus.Alerting; break;
                case GcuCallState.Ringing: status = SessionStatus.Ringing; break;
                case GcuCallState.Connected: status = SessionStatus.Connected; break;
                case GcuCallState.Held: status = SessionStatus.Held; break;
                default: status = SessionStatus.Disconnected; break;
            }
            // This is recorded before the manager is notified, so SessionStatusChanged handlers
            // already see this call in SessionId.
            this.sessionId = e.CallId;
            // The session key is the call id's decimal text, e.g. call 7 becomes "7", which is the
            // form GetRemotePartyAddress searches for. The remote party comes from the report.
            this.sessionManager.HandleSession(e.CallId.ToString(), status, e.CallId, e.ConnectionId, e.Video, null, e.Remote, new Dictionary<string, object>());
        }

        #endregion

        #region ICallControl

        public GsStatus Dial(int connectionId, string destination, bool video, string data, out int callId)
        {
            // The core returns the new call id, or a negative value on failure. callId is passed
            // out in both cases, so a caller must check the returned status before using it.
            callId = this.core.Dial(connectionId, destination, video);
            return callId < 0 ? GsStatus.GsStatusFailure : GsStatus.GsStatusSuccess;
        }

        public GsStatus Dial(int connectionId, string destination, bool video, string data)
        {
            int callId;
            // Same as the out overload, with the call id discarded.
            return this.Dial(connectionId, destination, video, data, out callId);
        }

        /// <summary>
        /// These forward to the core and translate its boolean through Result, so any refusal
        /// appears as GsStatusInvalidArg rather than GsStatusFailure.
        /// </summary>
        public GsStatus Answer(int sessionId, bool video) { return Result(this.core.Answer(sessionId, video)); }
        public GsStatus Release(int sessionId) { return Result(this.core.Release(sessionId)); }
        public GsStatus Retrieve(int sessionId) { return Result(this.core.Retrieve(sessionId)); }
        public GsStatus Hold(int sessionId) { return Result(this.core.Hold(sessionId)); }
        public GsStatus MuteOutgoingAudio(int sessionId, bool muteAudio) { return Result(this.core.MuteCall(sessionId, muteAudio)); }
        public bool IsOutgoingAudioMuted(int sessionId) { return this.core.IsCallMuted(sessionId); }

        public string GetRemotePartyAddress(string sessionId)
        {
            // The lookup uses the string session id, which OnCallChanged sets to the call id's
            // decimal text. The result is null if no such session has been reported.
            Session session = this.sessionManager.Sessions.FirstOrDefault(s => s.Id == sessionId);
            return session == null ? null : session.RemotePartyAddress;
        }

        public GsStatus OneStepTransfer(int sessionId, string destination, bool video, string data) { throw new NotSupportedException(); }
        public GsStatus OneStepTransfer(int sessionId, string destination) { throw new NotSupportedException(); }
        public GsStatus TwoStepTransferInitiate(int sessionId, string destination, bool video, string data, out int callId) { throw new NotSupportedException(); }
        public GsStatus TwoStepTransferInitiate(int sessionId, string destination, bool video, string data) { throw new NotSupportedException(); }
        public GsStatus TwoStepTransferComplete(int activeSessionId, int heldSessionId) { throw new NotSupportedException(); }
        public GsStatus SendSipInfo(int sessionId, string contentType, string content) { throw new NotSupportedException(); }
        public string GetSipInviteHeader(int endpointId, int sessionId, string header) { throw new NotSupportedException(); }
        public string GetRemotePartyDisplayName(string sessionId) { throw new NotSupportedException(); }
        public void PauseOutgoingVideo(string sessionId, bool muteVideo) { throw new NotSupportedException(); }
        public GsStatus SendVideoOffer(int sessionId) { throw new NotSupportedException(); }
        public GsStatus AnswerVideoOffer(int sessionId, bool accept) { throw new NotSupportedException(); }
        public GsStatus RemoveVideoStream(int sessionId) { throw new NotSupportedException(); }
        public Dictionary<string, object> GetAudioStatistics(int sessionId) { throw new NotSupportedException(); }
        public Dictionary<string, object> GetVideoStatistics(int sessionId) { throw new NotSupportedException(); }
        public string GetCodecName(int sessionId) { throw new NotSupportedException(); }
        public string GetRemoteSDP(int sessionId) { throw new NotSupportedException(); }
        public string GetSIPMessage(int sessionId, string name) { throw new NotSupportedException(); }
        public string GetSIPMessage(int sessionId, int index) { throw new NotSupportedException(); }

        private static GsStatus Result(bool done)
        {
            // True maps to success and false to InvalidArg. Call control and SetPassword share
            // this mapping.
            return done ? GsStatus.GsStatusSuccess : GsStatus.GsStatusInvalidArg;
        }

        #endregion

        #region IExtendedService

        public string GetSipEndpointSdkVersion() { return this.core.Version; }
        public bool isEndpointStarted() { return this.core.IsStarted; }
        public void StopCore() { this.core.Stop(); }
        /// <summary>
        /// Stop runs before Start, so the restart always begins from a stopped core.
        /// </summary>
        public void RestartCore() { this.core.Stop(); this.core.Start(); }

        /// <summary>
        /// The mic and speaker setters write straight to the core's device objects and always
        /// report success. No range is checked here on volume.
        /// </summary>
        public GsStatus MicMute(bool mute) { this.core.Mic.Muted = mute; return GsStatus.GsStatusSuccess; }
        public bool IsMicMuted() { return this.core.Mic.Muted; }
        /// <summary>
        /// Reports the same muted flag as IsMicMuted, expressed as a GSFlagState.
        /// </summary>
        public GSFlagState IsMicDeviceMuted() { return this.core.Mic.Muted ? GSFlagState.GSFlagStateTrue : GSFlagState.GSFlagStateFalse; }
        public int GetMicVolume() { return this.core.Mic.Volume; }
        public GsStatus SetMicVolume(int volume) { this.core.Mic.Volume = volume; return GsStatus.GsStatusSuccess; }
        public string GetMicName() { return this.core.Mic.Name; }
        /// <summary>
        /// Only names listed in AudioInDevices are accepted; see SetDevice.
        /// </summary>
        public GsStatus SetAudioInDevice(string name) { return SetDevice(this.core.Mic, this.core.AudioInDevices, name); }

        public GsStatus SpeakerMute(bool mute) { this.core.Speaker.Muted = mute; return GsStatus.GsStatusSuccess; }
        public bool IsSpeakerMuted() { return this.core.Speaker.Muted; }
        public GSFlagState IsSpeakerDeviceMuted() { return this.core.Speaker.Muted ? GSFlagState.GSFlagStateTrue : GSFlagState.GSFlagStateFalse; }
        public int GetSpeakerVolume() { return this.core.Speaker.Volume; }
        public GsStatus SetSpeakerVolume(int volume) { this.core.Speaker.Volume = volume; return GsStatus.GsStatusSuccess; }
        public string GetSpeakerName() { return this.core.Speaker.Name; }
        public GsStatus SetAudioOutDevice(string name) { return SetDevice(this.core.Speaker, this.core.AudioOutDevices, name); }

        public GsStatus SetRingerDevice(string name)
        {
            // The ringer must be one of the output devices. Any other name returns InvalidArg and
            // leaves the ringer unchanged.
            if (!this.core.AudioOutDevices.Contains(name)) return GsStatus.GsStatusInvalidArg;
            this.core.RingerName = name;
            return GsStatus.GsStatusSuccess;
        }

        public string GetRingerName() { return this.core.RingerName; }
        public string[] GetAllSystemAudioInDevices() { return this.core.AudioInDevices; }
        public string[] GetAllSystemAudioOutDevices() { return this.core.AudioOutDevices; }
        public void RefreshDevices() { this.core.RefreshDevices(); }
        /// <summary>
        /// The message parameters are ignored. Any device-change notification just re-enumerates
        /// the devices, like RefreshDevices.
        /// </summary>
        public void DeviceChange(IntPtr WParam, IntPtr LParam) { this.core.RefreshDevices(); }
        public bool IsHeadsetAvailable { get { return this.core.HeadsetAvailable; } }
        public bool IsUseHeadset { get { return this.core.HeadsetAvailable; } }
        public bool IsVideoCodecAvailable { get { return false; } }

        public GsStatus SetPassword(int connectionId, string password) { return Result(this.core.SetPassword(connectionId, password)); }
        /// <summary>
        /// Writes through the core's settings indexer, so an existing key is overwritten.
        /// </summary>
        public void SetConfigStringSetting(string key, string value) { this.core.Settings[key] = value; }

        public string GetConfigStringSetting(string key)
        {
            string value;
            // A missing key gives null instead of throwing.
            return this.core.Settings.TryGetValue(key, out value) ? value : null;
        }

        public void LogAllConfigurationSettings()
        {
            foreach (KeyValuePair<string, string> setting in this.core.Settings)
            {
                // Each setting is logged at level 4 as key=value. With no logger set, LogPrint
                // drops them without notice.
                this.LogPrint(4, setting.Key + "=" + setting.Value);
            }
        }

        /// <summary>
        /// Reports only whether the core is running; nothing else is applied.
        /// </summary>
        public bool ApplyPolicy() { return this.core.IsStarted; }
        public void SetLogger(IGLogger logger) { this.logger = logger; }

        public void LogPrint(int level, string message)
        {
            // Messages are discarded until SetLogger has supplied a logger.
            if (this.logger != null)
            {
                this.logger.LogMessage(level, message);
            }
        }

        public GsStatus SendDtmf(int sessionId, string digits) { throw new NotSupportedException(); }
        public GsStatus SetCallMicVolume(int sessionId, int volume) { throw new NotSupportedException(); }
        public GsStatus SetCallSpeakerVolume(int sessionId, int volume) { throw new NotSupportedException(); }
        public GsStatus EnableAudioMonitor(int streamType) { throw new NotSupportedException(); }
        public void RestartFailedAudio(GSDeviceType device_added) { throw new NotSupportedException(); }
        public int MainThreadDelayMsec() { throw new NotSupportedException(); }

        public Dictionary<string, object> LastAudioMicFrame { get; set; }
        public Dictionary<string, object> LastAudioSpeakerFrame { get; set; }
        public Dictionary<string, object> TestControlCommandResult { get; set; }

        public event EventHandler<EndpointEventArgs> HeadsetStatusChanged;
        public event EventHandler<EndpointEventArgs> AudioFrameDelivered;
        public event EventHandler<EndpointEventArgs> DeviceConfigured;
        public event EventHandler<EndpointEventArgs> DeviceChanged;
        public event EventHandler<EndpointEventArgs> TestControlCommandReceived;

        private static GsStatus SetDevice(GcuAudioDevice device, string[] devices, string name)
        {
            // Membership compares the exact strings in the core's device list, so a name that
            // differs only in case is rejected with InvalidArg and the device keeps its current
            // name.
            if (!devices.Contains(name)) return GsStatus.GsStatusInvalidArg;
            device.Name = name;
            return GsStatus.GsStatusSuccess;
        }

        #endregion

        private void SetStatus(EndpointProviderStatus status)
        {
            this.Status = status;
            // The status is set before the event fires, so listeners that read Status see the new
            // value. Each event carries a new EndpointContext.
            this.FireStatusChanged(new EndpointProviderEventArgs(new EndpointContext(), status));
        }

        /// <summary>
        /// Created in Initialize and used by almost every member; it is null before that.
        /// </summary>
        private GcuCore core;
        /// <summary>
        /// Set by ApplyConfiguration and read by Start and Uri.
        /// </summary>
        private EndpointConnectivityConfiguration connectivity;
        private int sessionId;
        private IGLogger logger;
        /// <summary>
        /// These hold the connection and session records built from core reports. The public
        /// collections and events delegate to them.
        /// </summary>
        private readonly ConnectionManager connectionManager = new ConnectionManager();
        private readonly SessionManager sessionManager = new SessionManager();
    }
}
