/*
 * Bridges the desktop and the SIP stack. The constructor builds the endpoint and resolves its
 * call, device and optional video services, and Start registers the configured lines. The property
 * and method calls that arrive from the desktop or the window are then passed on to those
 * services. Session and connection events from the stack come back through OnSessionStatusChanged
 * and OnConnectionStatusChanged, which keep the SIP session manager in step and re-raise them with
 * the whole manager. Settings arrive as a dictionary that is merged into _parameters and read back
 * by key. InstanceContextMode.Single makes one instance, with one VideoWindowLayout, serve every
 * call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Platform.Commons.Logging;
using Torravan.Sip.Endpoint;
using Torravan.Sip.Endpoint.Provider;
using SIPEndpointSDKApplication.SIPSessions;

// The version the desktop checks the endpoint's features against (VersionNumber).
[assembly: AssemblyVersion("8.5.106.1")]

namespace SIPEndpointSDKApplication
{
    /// <summary>
    /// The endpoint service the desktop drives over the named pipe (over HTTP through
    /// HttpServiceSIPEndpoint): it registers the agent's lines on the SIP endpoint, carries the
    /// desktop's device requests and the window's call requests to the stack, and reports the
    /// sessions and connections of the stack to the window.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ServiceSIPEndpoint : ServiceSIPEndpointStreaming, IServiceSIPEndpoint
    {
        /// <summary>
        /// Indexed by the integer value of VIDEO_STATUS when reporting VideoStatus, so its order
        /// has to follow the enum's values, and a value past the end throws.
        /// </summary>
        private static readonly string[] VideoStatusNames = { "VideoDisabled", "NoCamera", "NoVideo", "VideoStopped", "VideoStarted", "VideoMuted" };

        private readonly ILogger _logger;
        private readonly IEndpoint _endpoint;
        private readonly ICallControl _callControl;
        private readonly IExtendedService _devices;
        private readonly ISIPSessionManager _sipSessionManager;
        private readonly VideoWindowLayout _videoLayout;
        /// <summary>
        /// Holds every setting ever passed to SIPEndpointParameters, keyed by name; a later set
        /// overwrites a key but never removes one.
        /// </summary>
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        /// <summary>
        /// _dnId and _server are paired by index: user i registers at address i.
        /// </summary>
        private string[] _dnId;
        private string[] _server;
        private VIDEO_STATUS _videoStatus;

        public event EventHandler ClientDisconnected;
        public event EventHandler WorkspaceCloseChannel;
        public event EventHandler WorkspaceHttpDisconnected;
        public event EventHandler VideoStatusChanged;
        public event EventHandler<SessionManagerEventArgs> SessionStatusChanged;
        public event EventHandler<ConnectionManagerEventArgs> ConnectionStatusChanged;

        public ServiceSIPEndpoint(MainWindow parent, string[] dnId, string[] server, ILogger logger, bool isStandAlone, string videoLocation, string cameraFrameSize)
            : base(logger)
        {
            _logger = logger.CreateChildLogger("ServiceSIPEndpoint");
            MainWindow = parent;
            _dnId = dnId;
            _server = server;
            _videoLayout = new VideoWindowLayout(isStandAlone, videoLocation, cameraFrameSize, logger);
            _sipSessionManager = ContainerAccessPoint.Container.Resolve<ISIPSessionManager>();

            // The endpoint is the source of every other service; call control and devices are
            // required, while video is optional.
            _endpoint = EndpointFactory.CreateSipEndpoint();
            _callControl = (ICallControl)_endpoint.Resolve(typeof(ICallControl));
            _devices = (IExtendedService)_endpoint.Resolve(typeof(IExtendedService));
            _devices.SetLogger(new GLogger(logger));
            try
            {
                // A stack without video throws ArgumentException here; VideoControl then stays
                // null, which the status below and SetVideoDeviceInformation treat as no video.
                VideoControl = (IVideoControl)_endpoint.Resolve(typeof(IVideoControl));
            }
            catch (ArgumentException)
            {
                _logger.Info("ServiceSIPEndpoint() -- the stack has no video");
            }
            // Sets the starting status: no video service gives VIDEO_DISABLED, a service with a
            // camera gives VIDEO_STOPPED, and one without a camera gives VIDEO_NO_CAMERA.
            _videoStatus = VideoControl == null ? VIDEO_STATUS.VIDEO_DISABLED : VideoControl.HasCaptureDevice() ? VIDEO_STATUS.VIDEO_STOPPED : VIDEO_STATUS.VIDEO_NO_CAMERA;
            // Stays at this value until SetVideoDeviceInformation finds a camera and records the
            // stack's answer to SetCaptureDevice.
            IsCaptureDeviceSet = GsStatus.GServerNotConnected;
            // Handlers are attached last, once every field they use is set.
            _endpoint.SessionManager.SessionStatusChanged += OnSessionStatusChanged;
            _endpoint.ConnectionManager.ConnectionStatusChanged += OnConnectionStatusChanged;
        }

        #region Endpoint

        public virtual void Start()
        {
            Start(_server, _dnId);
        }

        /// <summary>
        /// Registers each user at the address of the same rank; lines registered before are
        /// dropped first.
        /// </summary>
        public virtual bool Start(string[] addresses, string[] users)
        {
            _logger.InfoFormat("Start() -- users: {0} -- addresses: {1}", string.Join(",", users), string.Join(",", addresses));
            _server = addresses;
            _dnId = users;
            try
            {
                // Deactivating first drops the lines of a previous Start, so calling Start again
                // replaces registrations rather than adding to them.
                StopEndpoint();
                _endpoint.Activate();
                // A missing or non-string SipEndpointTransportProtocol falls back to UDP.
                string transport = Parameter("SipEndpointTransportProtocol") as string ?? "UDP";
                // Registers only as many lines as the shorter array holds: three users and two
                // addresses register two lines.
                for (int i = 0; i < users.Length && i < addresses.Length; i++)
                {
                    _endpoint.ConnectionManager.EnableConnection(_endpoint.ConnectionManager.AddConnection(users[i], addresses[i], transport));
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure during activation or registration is logged and reported as false;
                // lines added before the failure are not removed here.
                _logger.Error("Start() -- Exception: " + ex.Message);
                return false;
            }
        }

        public virtual void StopEndpoint()
        {
            // Deactivate is called only on an active endpoint, so StopEndpoint can be called any
            // number of times.
            if (_endpoint.Status == EndpointStatus.Active)
            {
                _logger.Info("StopEndpoint()");
                _endpoint.Deactivate();
            }
        }

        public virtual void Stop()
        {
            StopEndpoint();
        }

        /// <summary>
        /// The desktop is done with the endpoint: its lines are dropped. Started by the desktop
        /// (named pipe), the application then ends; as the HTTP service it waits for the next one.
        /// </summary>
        public new virtual void Dispose()
        {
            _logger.Info("Dispose()");
            StopEndpoint();
            // ClientDisconnected is raised only when the application was not started as the HTTP
            // service, and only if something subscribed.
            if (!_isHttpService && ClientDisconnected != null)
            {
                ClientDisconnected(this, EventArgs.Empty);
            }
        }

        public virtual Dictionary<string, bool> Ping()
        {
            // Both values are read live on each call.
            return new Dictionary<string, bool> { { "IsActive", IsEndpointActive }, { "HeadsetStatus", IsHeadsetAvailable } };
        }

        public virtual string DnSIP
        {
            // The first user stands for the agent; the result is null before any users are set or
            // when the array is empty.
            get { return _dnId != null && _dnId.Length > 0 ? _dnId[0] : null; }
        }

        public virtual string ServerSIP
        {
            get { return _server != null && _server.Length > 0 ? _server[0] : null; }
        }

        /// <summary>
        /// The desktop's endpoint options, handed to the stack as its settings.
        /// </summary>
        public virtual Dictionary<string, string> Options
        {
            get { return _options; }
            set
            {
                _options = value;
                // Each option is pushed to the stack at once; options left out of a later
                // dictionary are not reset by this setter.
                foreach (KeyValuePair<string, string> option in value)
                {
                    _devices.SetConfigStringSetting(option.Key, option.Value);
                }
            }
        }

        public virtual int PingPeriod { get; set; }

        public virtual string VersionNumber
        {
            // Reads the AssemblyVersion declared at the top of this file.
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public virtual bool IsEndpointActive
        {
            // Active means at least one line is Opened, not merely that the endpoint was
            // activated.
            get { return _endpoint.ConnectionManager.Connections.Any(c => c.Status == ConnectionStatus.Opened); }
        }

        public virtual int NbActiveCalls
        {
            get { return _endpoint.SessionManager.Sessions.Count; }
        }

        public string AgentDisplayName
        {
            get { return Text("AgentDisplayName"); }
        }

        /// <summary>
        /// Set: the desktop's settings (language dictionary, log, video window, its process id,
        /// video on or off); they are kept. Get: the state the desktop waits on.
        /// </summary>
        public virtual Dictionary<string, object> SIPEndpointParameters
        {
            get
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                // Only a boxed true counts; a string such as "true" or a missing key reads as
                // false.
                bool enforceHeadset = true.Equals(Parameter("EnforceHeadsetUsage"));
                parameters["EnforceHeadsetUsage"] = enforceHeadset;
                // The desktop waits on WaitingHeadset only when the headset is enforced and
                // absent; in every other case it gets Initialized.
                parameters["Status"] = enforceHeadset && !IsHeadsetAvailable ? "WaitingHeadset" : "Initialized";
                parameters["EndpointStatus"] = IsEndpointActive ? "EndpointStatus_Ready" : "EndpointStatus_NotReady";
                parameters["VideoStatus"] = VideoStatusNames[(int)_videoStatus];
                parameters["VideoLocation"] = _videoLayout.GetVideoLocationParameter();
                return parameters;
            }
            set
            {
                // Values are stored before any step below, because those steps read them back
                // through Parameter and Text, including keys sent in this same call.
                foreach (KeyValuePair<string, object> parameter in value)
                {
                    _parameters[parameter.Key] = parameter.Value;
                }
                object v;
                if (value.TryGetValue("Dictionary", out v))
                {
                    // Only a string value reaches the language dictionary; any other type becomes
                    // null through the as cast.
                    LanguageDictionary.Initialize(v as string);
                }
                if (!_isHttpService && value.TryGetValue("IWProcessId", out v))
                {
                    // The desktop's process is watched only when not running as the HTTP service;
                    // Convert.ToInt32 throws if the value is not a number.
                    WatchClient(Convert.ToInt32(v));
                }
                if (value.ContainsKey("LogLevel") && MainWindow != null)
                {
                    // All four log settings are re-read whenever LogLevel is sent, so the other
                    // log keys may come from an earlier call.
                    MainWindow.UpdateRootLogger(Text("LogDirectory"), Text("LogLevel"), Text("LogExpire"), Text("LogSegment"));
                }
                // Missing numeric settings read as 0 and missing flags as false, since Convert
                // maps null to those; a VideoThumbnailRatio of 0.25, or none at all, reaches
                // Initialize as 0.75.
                if (value.ContainsKey("VideoLocation"))
                {
                    // The desktop gives the thumbnail's share of the window, the layout where it starts.
                    _videoLayout.Initialize(Convert.ToBoolean(Parameter("VideoAlwaysOnTop")), Text("VideoLocation"), Convert.ToBoolean(Parameter("VideoWindowTitle")),
                        1 - Convert.ToSingle(Parameter("VideoThumbnailRatio") ?? 0.25f), Text("CameraFrameSize"), Convert.ToInt32(Parameter("CameraFrameRate")),
                        Convert.ToInt32(Parameter("CameraRenderFormat")), Convert.ToInt32(Parameter("StopLocalVideoDelay")));
                }
                if (value.TryGetValue("VideoControl", out v))
                {
                    // Any value other than VideoStarted stops video on the connected sessions with
                    // destroy false and hide true.
                    if ("VideoStarted".Equals(v)) StartVideo(); else StopVideo(false, true);
                }
            }
        }

        /// <summary>
        /// A missing key gives null rather than throwing.
        /// </summary>
        private object Parameter(string key)
        {
            object value;
            _parameters.TryGetValue(key, out value);
            return value;
        }

        private string Text(string key)
        {
            return Convert.ToString(Parameter(key));
        }

        /// <summary>
        /// The desktop that started the application is watched: when it ends, so does this.
        /// </summary>
        private void WatchClient(int processId)
        {
            // GetProcessById throws ArgumentException when no process has that id, so a desktop
            // that has already exited makes this setter fail.
            Process client = Process.GetProcessById(processId);
            client.EnableRaisingEvents = true;
            // Exited fires on a thread-pool thread once the process ends, and Dispose then drops
            // the lines and raises ClientDisconnected.
            client.Exited += (sender, e) => Dispose();
        }

        private void OnConnectionStatusChanged(object sender, ConnectionEventArgs e)
        {
            _logger.InfoFormat("OnConnectionStatusChanged() -- user: {0} -- status: {1}", e.Connection.User, e.Status);
            if (ConnectionStatusChanged != null)
            {
                // Listeners get the whole connection manager, not just the single connection that
                // changed.
                ConnectionStatusChanged(this, new ConnectionManagerEventArgs(_endpoint.ConnectionManager));
            }
        }

        /// <summary>
        /// Each session of the stack has its SIP session while it lasts.
        /// </summary>
        private void OnSessionStatusChanged(object sender, SessionEventArgs e)
        {
            _logger.InfoFormat("OnSessionStatusChanged() -- session: {0} -- status: {1}", e.Session.Id, e.Status);
            // A Disconnected session's SIP session is destroyed; every other status looks up or
            // creates the SIP session, passing the new status along.
            if (e.Status == SessionStatus.Disconnected)
            {
                _sipSessionManager.DestroySIPSession(e.Session.SessionIntId);
            }
            else
            {
                _sipSessionManager.GetOrNewSIPSession(this, e.Session, e.Status);
            }
            if (SessionStatusChanged != null)
            {
                // Raised after the SIP session manager has been updated, so listeners see it in
                // step with the stack.
                SessionStatusChanged(this, new SessionManagerEventArgs(_endpoint.SessionManager));
            }
        }

        #endregion

        #region Devices

        public virtual bool MuteMicrophone()
        {
            // Only GsStatusSuccess counts as done; any other status returns false, and the same
            // holds for the three methods below.
            return _devices.MicMute(true) == GsStatus.GsStatusSuccess;
        }

        public virtual bool UnmuteMicrophone()
        {
            return _devices.MicMute(false) == GsStatus.GsStatusSuccess;
        }

        public virtual bool MuteSpeaker()
        {
            return _devices.SpeakerMute(true) == GsStatus.GsStatusSuccess;
        }

        public virtual bool UnmuteSpeaker()
        {
            return _devices.SpeakerMute(false) == GsStatus.GsStatusSuccess;
        }

        public virtual bool IsHeadsetAvailable
        {
            get { return _devices.IsHeadsetAvailable; }
        }

        public virtual bool IsMicrophoneMuted
        {
            get { return _devices.IsMicMuted(); }
        }

        public virtual bool IsSpeakerMuted
        {
            get { return _devices.IsSpeakerMuted(); }
        }

        public virtual int SpeakerVolume
        {
            get { return _devices.GetSpeakerVolume(); }
            set { _devices.SetSpeakerVolume(value); }
        }

        public virtual int MicrophoneVolume
        {
            get { return _devices.GetMicVolume(); }
            set { _devices.SetMicVolume(value); }
        }

        public virtual string SpeakerName
        {
            get { return _devices.GetSpeakerName(); }
        }

        public virtual string MicrophoneName
        {
            get { return _devices.GetMicName(); }
        }

        public void DeviceChangeDetected(IntPtr wParam, IntPtr lParam)
        {
            // Passes the window message parameters through unchanged for the stack to read.
            _devices.DeviceChange(wParam, lParam);
        }

        #endregion

        #region Calls

        /// <summary>
        /// Dials from the first registered line.
        /// </summary>
        public void VoiceDial(string destination, bool video, string data)
        {
            // With no Opened line, the dial request is dropped without an error.
            Connection line = _endpoint.ConnectionManager.Connections.FirstOrDefault(c => c.Status == ConnectionStatus.Opened);
            if (line != null)
            {
                _callControl.Dial(line.Id, destination, video, data);
            }
        }

        /// <summary>
        /// The call requests of the window name the session by its rank in the session list.
        /// </summary>
        public void VoiceAnswer(int index)
        {
            // ElementAt throws ArgumentOutOfRangeException unless index is below the session
            // count; with two sessions, index 1 is the second.
            Session session = _endpoint.SessionManager.Sessions.ElementAt(index);
            // Answers with video exactly when the offered session has video.
            _callControl.Answer(session.SessionIntId, session.HasVideo);
        }

        public void VoiceHangup(int index)
        {
            _callControl.Release(_endpoint.SessionManager.Sessions.ElementAt(index).SessionIntId);
        }

        public void VoiceHoldCall(int index)
        {
            _callControl.Hold(_endpoint.SessionManager.Sessions.ElementAt(index).SessionIntId);
        }

        public void VoiceRetrieveCall(int index)
        {
            _callControl.Retrieve(_endpoint.SessionManager.Sessions.ElementAt(index).SessionIntId);
        }

        /// <summary>
        /// Calls the desktop no longer has are cleared.
        /// </summary>
        public override void ReleaseActiveSessions()
        {
            // ToList takes a copy first, so releasing sessions does not run the loop over the live
            // session list.
            foreach (Session session in _endpoint.SessionManager.Sessions.ToList())
            {
                _callControl.Release(session.SessionIntId);
            }
        }

        #endregion

        #region Video

        public MainWindow MainWindow { get; private set; }

        public IVideoControl VideoControl { get; private set; }

        public GsStatus IsCaptureDeviceSet { get; set; }

        public IVideoWindowLayout VideoLayout
        {
            get { return _videoLayout; }
        }

        public int LocalVideoDeviceId { get; private set; }

        public VIDEO_STATUS VideoStatus
        {
            get { return _videoStatus; }
        }

        public void UpdateVideoStatus(VIDEO_STATUS status)
        {
            // The status is replaced even when unchanged, and the event fires on every call.
            _videoStatus = status;
            if (VideoStatusChanged != null)
            {
                VideoStatusChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Takes the current camera, if any, with the capture mode nearest the layout's.
        /// </summary>
        public void SetVideoDeviceInformation()
        {
            // Id 0 means no camera: either there is no video service, or there is no capture
            // device, or the stack reports 0.
            LocalVideoDeviceId = VideoControl != null && VideoControl.HasCaptureDevice() ? VideoControl.GetCurrentCaptureDeviceId() : 0;
            if (LocalVideoDeviceId > 0)
            {
                // The layout picks the capability first, because SetCaptureDevice uses the
                // CameraCapability it leaves behind.
                _videoLayout.SetLocalVideoCapabilities(VideoControl, LocalVideoDeviceId);
                IsCaptureDeviceSet = VideoControl.SetCaptureDevice(LocalVideoDeviceId, _videoLayout.CameraCapability);
            }
        }

        public void StartVideo()
        {
            foreach (ISIPSession sipSession in ConnectedSIPSessions())
            {
                sipSession.StartVideo(false);
            }
        }

        public void StopVideo(bool destroy, bool hide)
        {
            foreach (ISIPSession sipSession in ConnectedSIPSessions())
            {
                sipSession.StopVideo(destroy, hide);
            }
        }

        private List<ISIPSession> ConnectedSIPSessions()
        {
            // Returns only Connected sessions that already have a SIP session; the list is built
            // in full before any session is started or stopped.
            return _endpoint.SessionManager.Sessions.Where(s => s.Status == SessionStatus.Connected)
                .Select(s => _sipSessionManager.GetSIPSession(s)).Where(s => s != null).ToList();
        }

        #endregion
    }
}
