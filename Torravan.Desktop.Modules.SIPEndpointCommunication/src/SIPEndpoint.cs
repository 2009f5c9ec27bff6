/*
 * Runs the desktop side of a separate SIP endpoint process, which is either launched locally and
 * reached over a WCF named pipe or started elsewhere and reached over HTTP. Start chooses between
 * reusing a running endpoint and launching one; StartSIPEndpoint then retries
 * ConfigureAndStartEndpoint until it succeeds or runs out of attempts. Every communication failure
 * discards serviceSIPEndpoint and rebuilds it through CreateNamedPipeOrHttpClient. A one-shot ping
 * timer re-arms itself after each run, raises status, headset and crash events, and tracks video
 * state. Volume, mute and video setters write to the endpoint, then poll it on short dispatcher
 * timers before raising PropertyChanged, while tracked voice interactions drive auto-start video
 * and are released when their calls end.
 */
using System;
using System.Timers;
using System.IO;
using System.Text;
using System.ComponentModel;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.NamedPipe;
using System.Diagnostics;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Utils.VDI;
using System.Windows.Threading;
using Torravan.Desktop.Modules.Core.Model.Agents;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Core;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication
{
    /// <summary>
    /// Exposes the endpoint's audio, headset and video state as bindable properties. Every call to
    /// the endpoint goes through the serviceSIPEndpoint field, which is replaced whenever a call on
    /// it fails, so no member may hold on to an earlier instance except the confirmation timers.
    /// </summary>
    public class SIPEndpoint : ISIPEndpoint, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Keys and values exchanged through the SIPEndpointParameters dictionary. IsWaitingHeadset
        /// compares the Status entry with Initializing or WaitingHeadset.
        /// </summary>
        private const string PARAMETER_STATUS = "Status";
        private const string PARAMETER_INITIALIZING = "Initializing";
        private const string PARAMETER_INITIALIZED = "Initialized";
        private const string PARAMETER_WAITING_HEADSET = "WaitingHeadset";
        private const string PARAMETER_ENFORCE_HEADSET_USAGE = "EnforceHeadsetUsage";
        private const string PARAMETER_HEADSET_ENABLE_AUTO_CONF = "EnableHeadsetAutoConf";
        private const string PARAMETER_SIPENDPOINT_DISPOSE_TIMEOUT = "SipEndpointDisposeTimeout";
        private const string PARAMETER_SIPENDPOINT_TRANSPORT_PROTOCOL = "SipEndpointTransportProtocol";
        /// <summary>
        /// Read by IsWaitingConnectionReady. Only an EndpointStatus entry that differs from the
        /// exact Ready value makes callers wait.
        /// </summary>
        private const string PARAMETER_ENDPOINT_STATUS = "EndpointStatus";
        private const string PARAMETER_ENDPOINT_STATUS_READY = "EndpointStatus_Ready";
        private const string PARAMETER_ENDPOINT_STATUS_NOT_READY = "EndpointStatus_NotReady";

        /// <summary>
        /// Video window and camera settings that ProvideIWProcessIdToEndpoint forwards to the
        /// endpoint under these keys.
        /// </summary>
        private const string PARAMETER_VIDEO_AUTO_ACTIVATE = "VideoAutoActivate";
        private const string PARAMETER_VIDEO_ALWAYS_ON_TOP = "VideoAlwaysOnTop";
        private const string PARAMETER_VIDEO_THUMBNAIL_RATIO = "VideoThumbnailRatio";
        private const string PARAMETER_VIDEO_LOCATION = "VideoLocation";
        private const string PARAMETER_VIDEO_WINDOW_TITLE = "VideoWindowTitle";

        private const string PARAMETER_CAMERA_FRAME_SIZE = "CameraFrameSize";
        private const string PARAMETER_CAMERA_FRAME_RATE = "CameraFrameRate";
        private const string PARAMETER_CAMERA_RENDER_FORMAT = "CameraRenderFormat";

        private const string PARAMETER_STOP_LOCAL_VIDEO_DELAY = "StopLocalVideoDelay";

        /// <summary>
        /// Values of the VideoStatus entry. Disabled, NoCamera and NoVideo make video impossible,
        /// and Started or Muted both count as video running. VideoControl is the key that is
        /// written to request a start or a stop.
        /// </summary>
        private const string PARAMETER_VIDEO_STATUS = "VideoStatus";
        private const string PARAMETER_VIDEO_CONTROL = "VideoControl";
        private const string PARAMETER_VIDEO_DISABLED = "VideoDisabled";
        private const string PARAMETER_NO_CAMERA = "NoCamera";
        private const string PARAMETER_NO_VIDEO = "NoVideo";
        private const string PARAMETER_VIDEO_STOPPED = "VideoStopped";
        private const string PARAMETER_VIDEO_STARTED = "VideoStarted";
        private const string PARAMETER_VIDEO_MUTED = "VideoMuted";

        /// <summary>
        /// Key under which the localized XML from GetIWSIPEndpointXmlDictionary is sent.
        /// </summary>
        private const string PARAMETER_DICTIONARY = "Dictionary";
        private const string PARAMETER_NPS_STATUS = "NPSStatus";
        private const string PARAMETER_NPS_WAITING = "WaitingClient";

        /// <summary>
        /// Network settings forwarded to the endpoint as parameters.
        /// </summary>
        private const string PARAMETER_ENABLE_IPV6 = "EnableIPv6";
        private const string PARAMETER_IP_VERSION = "IPVersion";

        /// <summary>
        /// Log settings are sent as parameters only in auto-start (HTTP) mode. In named-pipe mode
        /// they travel on the command line of the launched process instead.
        /// </summary>
        private const string PARAMETER_LOG_DIRECTORY = "LogDirectory";
        private const string PARAMETER_LOG_LEVEL = "LogLevel";
        private const string PARAMETER_LOG_SEGMENT = "LogSegment";
        private const string PARAMETER_LOG_EXPIRE = "LogExpire";

        private const string PARAMETER_AGENT_DISPLAY_NAME = "AgentDisplayName";
        /// <summary>
        /// Parallel arrays. Index 0 identifies this endpoint for the pipe name, the reuse check and
        /// streaming. Further pairs appear only on the launch command line, and only where both
        /// arrays have an entry at that index.
        /// </summary>
        private string[] sipDN;
        private string[] sipServerUri;
        /// <summary>
        /// Handle of the endpoint process launched by this instance, kept so the ping handler can
        /// kill it after a CommunicationException. It stays null when an already running endpoint
        /// was reused.
        /// </summary>
        private Process pss;
        private Dictionary<string, string> options;
        private ILogger log;
        /// <summary>
        /// Counts connection attempts made by StartSIPEndpoint and is compared with
        /// maxTryCommunicationSipEndpoint to decide when to stop or raise
        /// SIPEndpointApplicationNotStarted. Start resets it, except after a crash in auto-start
        /// mode.
        /// </summary>
        private int nbTryCommunicationSipEndpoint;
        private int maxTryCommunicationSipEndpoint = 10;
        /// <summary>
        /// Pause between attempts in milliseconds. The constructor derives it from
        /// InitAttemptTimer, which is given in seconds.
        /// </summary>
        private int intervalBetweenCommunicationSipEndpoint = 1;
        /// <summary>
        /// One-shot timer with AutoReset false. Each handler run restarts it at its end, so pings
        /// never overlap, and a run that does not restart it stops the cycle.
        /// </summary>
        private Timer timerPingSipEndpoint;
        private int pingSIPEndpointPeriod = 1500;// default ping period 1.5s

        /// <summary>
        /// Client for the endpoint service. It is set to null and rebuilt after communication
        /// failures, and most members call it without a null check and rely on their own catch
        /// blocks.
        /// </summary>
        private IXServiceSIPEndpoint serviceSIPEndpoint;

        private string logDirectory = "";
        private string sipEndpointLogLevel = "Standard";
        private string sipEndpointLogSegement = "10MB";
        private string sipEndpointLogExpire = "10";

        /// <summary>
        /// Set when the ping handler detects a lost endpoint or when StartSIPEndpoint exhausts its
        /// attempts. It keeps the crash handling from repeating, keeps the attempt count across
        /// restarts in auto-start mode, and makes the next success raise
        /// SIPEndpointApplicationRestarted.
        /// </summary>
        private bool hasSipEndpointCrashed = false;
        /// <summary>
        /// Records whether HeadsetWaitingChanged(true) was the last value raised, so the event
        /// fires only on transitions and not on every ping.
        /// </summary>
        private bool bPopMessageWaiting = false;
        /// <summary>
        /// Pending confirmation timers for volume changes. A new change replaces and stops the
        /// previous timer.
        /// </summary>
        private DispatcherTimer dtMicrophone;
        private DispatcherTimer dtSpeaker;
        /// <summary>
        /// isVideoPossible holds the value derived from the reported status. The IsVideoPossible
        /// getter narrows it further using the tracked interactions.
        /// </summary>
        private bool isVideoPossible;
        private bool isVideoButtonEnabled;
        private bool isVideoStarted;
        /// <summary>
        /// Version reported by the endpoint. It stays empty until ProvideIWProcessIdToEndpoint
        /// reads it, and it is compared with version thresholds to enable features.
        /// </summary>
        private string versionIWSEP = "";
        /// <summary>
        /// Recreated with each new client when the version is unknown or at least 8.5.000.08.
        /// Releasing remaining calls requires it.
        /// </summary>
        private SIPEndpointStreaming _streamingClient;
        /// <summary>
        /// SIP voice interactions being tracked, keyed by enterprise interaction id.
        /// </summary>
        private Dictionary<string, ISIPInteraction> _interactions = new Dictionary<string, ISIPInteraction>();
        /// <summary>
        /// _connectedProcessed makes the Connected handling run once per call. _autoStartVideo
        /// records that video should start as soon as the ping handler finds it possible.
        /// </summary>
        private bool _connectedProcessed = false;
        private bool _autoStartVideo = false;
        /// <summary>
        /// _isHttp selects the HTTP transport. In this class _isServiceAutoStart always equals it
        /// and means that no local process is launched.
        /// </summary>
        private bool _isHttp = false;
        private bool _isServiceAutoStart = false;
        /// <summary>
        /// Set by an IO or authentication failure in auto-start mode. It ends the retry loop and
        /// makes Start skip its connect step, and once set it stays set for the life of the
        /// instance.
        /// </summary>
        private bool _httpConnectionClosedByServer = false;
        private IHttpRestClient _httpClient;
        private IUnityContainer _container;
        private string _agentDisplayName;
        private string _agentEmailAddress;
        private IInteractionManager _interactionManager;

        /// <summary>
        /// Stores the identity, options and log settings and prepares the ping timer and retry
        /// limits, but does not connect; Start does that. NbInitAttempt or InitAttemptTimer values
        /// of 0 or less are raised to 1, so InitAttemptTimer 3 gives a 3000 ms pause between
        /// attempts.
        /// </summary>
        public SIPEndpoint(string[] sipDN, string[] sipServerUri, Dictionary<string, string> sipOptions, ILogger log, string logDirectory, bool isHttp, string agentDisplayName, string emailAddress)
        {
            nbTryCommunicationSipEndpoint = 0;
            this.log = log;
            this.sipDN = sipDN;
            this.sipServerUri = sipServerUri;
            this.logDirectory = logDirectory;
            this.sipEndpointLogLevel = SIPEndpointOptions.Default.LogVerbose; 
            this.sipEndpointLogExpire = SIPEndpointOptions.Default.LogExpire.ToString();
            this.sipEndpointLogSegement = SIPEndpointOptions.Default.LogSegment;
            this.options = sipOptions;
            _isHttp = isHttp;
            if (_isHttp)
            {
                // Over HTTP the endpoint is started on the other side, so this class never
                // launches a process in that mode.
                _isServiceAutoStart = true;
            }
            _agentDisplayName = agentDisplayName;
            _agentEmailAddress = emailAddress;
            if (sipDN != null && sipDN.Length > 1) log.DebugFormat("SIPEndpoint({0},{1})", sipDN[0], sipServerUri[0]);

            // Pinging period to manage SIP Endpoint status
            pingSIPEndpointPeriod = SIPEndpointOptions.Default.PingPeriod;
            // create the timer to ping SIP Endpoint
            timerPingSipEndpoint = new Timer();
            // The timer fires once per Start, and the handler re-arms it.
            timerPingSipEndpoint.AutoReset = false;
            timerPingSipEndpoint.Interval = pingSIPEndpointPeriod;
            timerPingSipEndpoint.Elapsed += new ElapsedEventHandler(timerPingSipEndpoint_Elapsed);

            maxTryCommunicationSipEndpoint = SIPEndpointOptions.Default.NbInitAttempt;
            // Clamping keeps the attempt limit positive, so the comparisons in StartSIPEndpoint
            // can be reached.
            if (maxTryCommunicationSipEndpoint <= 0)
            {
                log.WarnFormat("Bad value for NbInitAttempt({0}). Set it to 1", maxTryCommunicationSipEndpoint);
                maxTryCommunicationSipEndpoint = 1;
            }
            int initAttemptTimer = SIPEndpointOptions.Default.InitAttemptTimer;
            if (initAttemptTimer <= 0)
            {
                log.WarnFormat("Bad value for InitAttemptTimer({0}). Set it to 1", initAttemptTimer);
                initAttemptTimer = 1;
            }
            // Seconds are converted to milliseconds. The negative check catches unchecked int
            // overflow from very large settings, for example 3,000,000 seconds, and falls back to
            // one second.
            intervalBetweenCommunicationSipEndpoint = initAttemptTimer * 1000;
            if (intervalBetweenCommunicationSipEndpoint < 0)
            {
                intervalBetweenCommunicationSipEndpoint = 1000;
            }
            _interactions = new Dictionary<string, ISIPInteraction>();
            log.DebugFormat("SIPEndpoint Constructor - NbInitAttempt={0} - InitAttemptTimer={1}", maxTryCommunicationSipEndpoint, intervalBetweenCommunicationSipEndpoint);
            // Service container that supplies the interaction manager, the endpoint client, the
            // HTTP client, the folder manager and the terminal-server helper.
            _container = ContainerAccessPoint.Container;
            _interactionManager = _container.Resolve<IInteractionManager>();
        }

        public event EventHandler<Infrastructure.EventArgs<bool>> EndpointStatusChanged;
        public event EventHandler<Infrastructure.EventArgs<bool>> HeadsetStatusChanged;
        public event EventHandler<Infrastructure.EventArgs<bool>> HeadsetWaitingChanged;
        public event EventHandler SIPEndpointApplicationCrashed;
        public event EventHandler SIPEndpointApplicationRestarted;
        public event EventHandler SIPEndpointApplicationNotStarted;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Connects to an endpoint and returns true once it is configured and being pinged. It
        /// reuses an endpoint that already serves the same DN and server, or otherwise launches
        /// one. The ping handler also calls it to recover after a crash, on the timer's thread.
        /// </summary>
        public bool Start()
        {
            log.Debug("SIPEndpoint::Start()");
            // The attempt count survives only when an auto-started endpoint has crashed, so
            // recovery attempts keep counting against the same limit instead of starting again
            // from zero.
            if (!_isServiceAutoStart || !hasSipEndpointCrashed)
            {
                nbTryCommunicationSipEndpoint = 0;
            }
            // A fresh client is needed before the DN and server of the running endpoint are read
            // below.
            CreateNamedPipeOrHttpClient();

            int count = 0;
            if (!_isServiceAutoStart)
            {
                // Local mode only: counts processes with the endpoint's executable name to learn
                // whether one is already running.
                count = Process.GetProcessesByName(SIPEndpointCommunication.SIP_ENDPOINT_PSS_NAME).Length;
            }
            if (count > 0 || _isHttp)
            {
                log.Debug("There are alredy running SIP Endpoints");
                try
                {
                    String serviceSIPEndpointDn = serviceSIPEndpoint.DnSIP;
                    String serviceSIPEndpointServer = serviceSIPEndpoint.ServerSIP;
                    // An endpoint already registered with this DN and server is reused. If it is
                    // active, only the timer is restarted and the parameters are re-sent;
                    // otherwise StartSIPEndpoint configures it.
                    if ((serviceSIPEndpointDn == sipDN[0]) && (serviceSIPEndpointServer == sipServerUri[0]))
                    {
                        log.Debug(String.Format("The SIP Endpoint process for this SIP dn ({0}) is already running", sipDN[0]));
                        // This path skips StartSIPEndpoint, so the crash flag is simply cleared
                        // and no restarted event is raised.
                        if (serviceSIPEndpoint.IsEndpointActive)
                        {
                            if (timerPingSipEndpoint != null)
                            {
                                // Stop followed by Start restarts the one-shot timer's interval
                                // from zero.
                                timerPingSipEndpoint.Stop();
                                timerPingSipEndpoint.Start();
                            }
                            hasSipEndpointCrashed = false;
                            ProvideIWProcessIdToEndpoint();
                            // Test retain volume options
                            if (SIPEndpointOptions.Default.RetainVolumeBetweenSessions)
                            {
                                InitSoundVolume();
                            }
                            return true;
                        }
                        else
                        {
                            return StartSIPEndpoint();
                        }
                    }
                    else if (_isHttp && serviceSIPEndpointDn != null && serviceSIPEndpointServer != null)
                    {
                        // Reached over HTTP when the endpoint answers with some other DN and
                        // server. StartSIPEndpoint reconfigures it with this instance's values.
                        return StartSIPEndpoint();
                    }
                }
                catch (Exception)
                {
                    // A failure while reading the client means no usable endpoint was found. The
                    // client is rebuilt and control falls through to the launch path below, as it
                    // also does for a local endpoint serving another DN.
                    serviceSIPEndpoint = null;
                    CreateNamedPipeOrHttpClient();
                }
            }
            // In auto-start mode nothing is launched; otherwise the process is started first and a
            // launch failure returns false. The half-second pause comes before the first attempt.
            // If an earlier attempt marked the HTTP connection as closed, false is returned
            // without trying.
            if (_isServiceAutoStart || StartProcessForSIPEndpoint())
            {
                if (!_httpConnectionClosedByServer)
                {
                    System.Threading.Thread.Sleep(500);
                    return StartSIPEndpoint();
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a command line with the log settings, the user/domain pairs and the video window
        /// location. It then launches the endpoint executable hidden, from a subfolder named after
        /// it under the application folder, and tries the same subfolder under the parent folder if
        /// that fails. It returns false only if both launches throw.
        /// </summary>
        private bool StartProcessForSIPEndpoint()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("/logdirectory:\"{0}\" /loglevel:{1} /logsegment:{2} /logexpire:{3}",
                logDirectory,
                sipEndpointLogLevel,
                sipEndpointLogSegement,
                sipEndpointLogExpire);

            for (int i = 0; i < sipDN.Length; i++)
            {
                if (i < sipServerUri.Length)
                {
                    // The first pair uses /user and /domain, and later pairs add their index as a
                    // suffix. For example, DNs [a, b] with URIs [x, y] give /user:a /domain:x
                    // /user1:b /domain1:y.
                    String suffix = i == 0 ? "" : i.ToString();
                    sb.AppendFormat(" /user{0}:{1} /domain{0}:{2}", suffix, sipDN[i], sipServerUri[i]);
                }
            }
            string videoLocation = WindowsOptions.Default.VideoWindowLocation;
            if (!string.IsNullOrEmpty(videoLocation))
            {
                sb.AppendFormat(" /videoLocation:{0}", videoLocation);
            }
            else
            {
                // Default location string used when no location has been saved.
                sb.AppendFormat(" /videoLocation:{0}", "50;50;640;480");
            }

            // Relative executable name. Process.Start uses the shell by default here, so the name
            // is looked up in the WorkingDirectory set below.
            string sipEndpointPath = string.Format("{0}.exe", SIPEndpointCommunication.SIP_ENDPOINT_PSS_NAME);

            ProcessStartInfo psInfo = new ProcessStartInfo(sipEndpointPath, sb.ToString());
            psInfo.WindowStyle = ProcessWindowStyle.Hidden;
            if (log.IsDebugEnabled) log.DebugFormat("SIPEndpoint::StartProcessForSIPEndpoint with command: {0}", sb);

            IFolderManager folderManager = _container.Resolve<IFolderManager>();
            string cffPath = folderManager.GetExeFolder();
            try
            {
                psInfo.WorkingDirectory = Path.Combine(cffPath, SIPEndpointCommunication.SIP_ENDPOINT_PSS_NAME);
                log.DebugFormat("SIP Endpoint SDK Application process is {0}, running on directory {1}", sipEndpointPath, psInfo.WorkingDirectory);
                // Keeping the handle lets the ping handler kill this process when the channel
                // breaks.
                pss = Process.Start(psInfo);
                log.Debug("SIPEndpointSDK process started");

                return true;
            }
            catch (Exception e)
            {
                log.ErrorFormat("Exception occurs while starting SIP Endpoint SDK Application. Exception is {0}", e.ToString());
                log.Error("Try to start SIP Endpoint on upper folder");

                try
                {
                    // Second try, in the endpoint subfolder beside the application folder, that
                    // is, under its parent.
                    psInfo.WorkingDirectory = Path.Combine(Path.Combine(cffPath, ".."), SIPEndpointCommunication.SIP_ENDPOINT_PSS_NAME);
                    log.DebugFormat("SIP Endpoint SDK Application process is {0}, running on directory {1}", sipEndpointPath, psInfo.WorkingDirectory);
                    pss = Process.Start(psInfo);
                    log.Debug("SIPEndpointSDK process started");

                    return true;
                }
                catch (Exception e2)
                {
                    log.ErrorFormat("Exception occurs while starting SIP Endpoint SDK Application. Exception is {0}", e2.ToString());
                }

                return false;
            }
        }

        #region Configure Endpoint

        /// <summary>
        /// Translates one resource id through the current language dictionary, with defaultValue
        /// passed to Translate, and returns a Value element that has an Id attribute and an
        /// attribute named by type. For example, ("SIPEndpoint.OnHold", "Text", "On Hold...")
        /// yields Value with Id and Text attributes.
        /// </summary>
        private System.Xml.Linq.XElement CreateDictionaryElement(string id, string type, string defaultValue)
        {
            string value = (string)Tomers.WPF.Localization.LanguageDictionary.Current.Translate(id, type, defaultValue, typeof(string));
            System.Xml.Linq.XElement dictionaryValueElement = new System.Xml.Linq.XElement("Value");            
            dictionaryValueElement.Add(new System.Xml.Linq.XAttribute("Id", id));
            dictionaryValueElement.Add(new System.Xml.Linq.XAttribute(type, value));

            return dictionaryValueElement;
        }

        /// <summary>
        /// Builds the XML of localized strings and image resource keys that the endpoint uses for
        /// its own window, as one Dictionary root with a Value child per entry. On any error the
        /// empty string is returned and the endpoint receives an empty dictionary parameter.
        /// </summary>
        private string GetIWSIPEndpointXmlDictionary()
        {
            log.Debug("GetIWSIPEndpointXmlDictionary() in");
            string dictionary = string.Empty;
            try
            {
                System.Xml.Linq.XDocument xDocument = new System.Xml.Linq.XDocument();
                System.Xml.Linq.XElement dictionaryElement = new System.Xml.Linq.XElement(PARAMETER_DICTIONARY);

                dictionaryElement.Add(CreateDictionaryElement("Common.Images.CompanyLogo", "ResourceKey", "Common.CompanyLogo"));
                dictionaryElement.Add(CreateDictionaryElement("Common.Images.Video.VideoCam", "ResourceKey", "ic_videocam_1"));
                dictionaryElement.Add(CreateDictionaryElement("Common.Images.Video.VideoCamDisable", "ResourceKey", "ic_videocam_1_disable"));
                dictionaryElement.Add(CreateDictionaryElement("Common.Images.Video.ThumbnailHide", "ResourceKey", "ic_iw_video_thumbnail_hide"));
                dictionaryElement.Add(CreateDictionaryElement("Common.Images.Video.SwitchViews", "ResourceKey", "ic_iw_video_thumbnail_revert"));
                dictionaryElement.Add(CreateDictionaryElement("Common.Images.Video.ThumbnailShow", "ResourceKey", "ic_iw_video_thumbnail_show"));
                dictionaryElement.Add(CreateDictionaryElement("SIPEndpoint.ToolbarTitle", "Text", "Workspace..."));
                dictionaryElement.Add(CreateDictionaryElement("SIPEndpoint.SwitchViews", "ToolTip", "Switch Views..."));
                dictionaryElement.Add(CreateDictionaryElement("SIPEndpoint.ShowThumbnailVideo", "ToolTip", "Show Thumbnail Video..."));
                dictionaryElement.Add(CreateDictionaryElement("SIPEndpoint.HideThumbnailVideo", "ToolTip", "Hide Thumbnail Video..."));
                dictionaryElement.Add(CreateDictionaryElement("SIPEndpoint.MuteCamera", "ToolTip", "Stop Camera..."));
                dictionaryElement.Add(CreateDictionaryElement("SIPEndpoint.UnmuteCamera", "ToolTip", "Start Camera..."));
                dictionaryElement.Add(CreateDictionaryElement("SIPEndpoint.CameraStopped", "ToolTip", "Camera Stopped..."));
                dictionaryElement.Add(CreateDictionaryElement("SIPEndpoint.OnHold", "Text", "On Hold..."));
                dictionaryElement.Add(CreateDictionaryElement("SIPEndpoint.MenuItemExit", "Header", "Exit..."));
                dictionaryElement.Add(CreateDictionaryElement("SIPEndpoint.SystrayIconTooltip", "ToolTip", "Workspace SIP Endpoint"));

                xDocument.Add(dictionaryElement);
                dictionary = xDocument.ToString();
            }
            catch (Exception ex)
            {
                log.Error("GetIWSIPEndpointXmlDictionary -- Exception: " + ex.Message);
            }

            return dictionary;
        }

        private void ProvideIWProcessIdToEndpoint()
        {
            int iwProcessId = Process.GetCurrentProcess().Id;
            try
            {
                // The stored version also controls streaming creation, EnforceHeadsetUsage, and
                // the checks for remaining calls.
                versionIWSEP = serviceSIPEndpoint.VersionNumber;
                log.DebugFormat("The IW SIP Endpoint version number is {0}",versionIWSEP);
                int vc = Infrastructure.Comparer.VersionNumberComparer.Compare(versionIWSEP, "8.0.200.11");
                // If the version of the IW SIP Endpoint is recent enough, the process ID of the IW application could be provided to the IW SIP Endpoint
                if( vc > 0)
                {
                    log.DebugFormat("With this version of IW SIP Endpoint, the process ID ({0}) of the IW application could be provided.", iwProcessId);
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("IWProcessId", iwProcessId);
                    parameters.Add(PARAMETER_ENFORCE_HEADSET_USAGE, SIPEndpointOptions.Default.EnforceConfiguredHeadsetUsage);
                    parameters.Add(PARAMETER_HEADSET_ENABLE_AUTO_CONF, SIPEndpointOptions.Default.EnableHeadsetAutoConfiguration);
                    parameters.Add(PARAMETER_SIPENDPOINT_DISPOSE_TIMEOUT, SIPEndpointOptions.Default.SipEndpointDisposeTimeout);
                    parameters.Add(PARAMETER_SIPENDPOINT_TRANSPORT_PROTOCOL, SIPEndpointOptions.Default.SipTransportProtocol);
                    parameters.Add(PARAMETER_VIDEO_AUTO_ACTIVATE, SIPEndpointOptions.Default.AutoActivateVideo);
                    parameters.Add(PARAMETER_VIDEO_ALWAYS_ON_TOP, SIPEndpointOptions.Default.VideoAlwaysOnTop);
                    parameters.Add(PARAMETER_VIDEO_THUMBNAIL_RATIO, SIPEndpointOptions.Default.ThumbnailVideoRatio);
                    parameters.Add(PARAMETER_CAMERA_FRAME_SIZE, SIPEndpointOptions.Default.CameraFrameSize);
                    parameters.Add(PARAMETER_CAMERA_FRAME_RATE, SIPEndpointOptions.Default.CameraFrameRate);
                    parameters.Add(PARAMETER_CAMERA_RENDER_FORMAT, SIPEndpointOptions.Default.CameraRenderFormat);
                    parameters.Add(PARAMETER_VIDEO_LOCATION, WindowsOptions.Default.VideoWindowLocation);
                    parameters.Add(PARAMETER_VIDEO_WINDOW_TITLE, SIPEndpointOptions.Default.VideoWindowTitle);
                    parameters.Add(PARAMETER_STOP_LOCAL_VIDEO_DELAY, SIPEndpointOptions.Default.StopLocalVideoDelay);
                    parameters.Add(PARAMETER_ENABLE_IPV6, SIPEndpointOptions.Default.SipEndpointEnableIPv6);
                    parameters.Add(PARAMETER_IP_VERSION, SIPEndpointOptions.Default.SipEndpointIPVersion);
                    parameters.Add(PARAMETER_DICTIONARY, GetIWSIPEndpointXmlDictionary());
                    parameters.Add(PARAMETER_AGENT_DISPLAY_NAME, _agentDisplayName);
                    // Auto-start mode has no command line of its own, so the log settings go with
                    // the parameters instead.
                    if (_isServiceAutoStart)
                    {
                        parameters.Add(PARAMETER_LOG_DIRECTORY, logDirectory);
                        parameters.Add(PARAMETER_LOG_LEVEL, sipEndpointLogLevel);
                        parameters.Add(PARAMETER_LOG_SEGMENT, sipEndpointLogSegement);
                        parameters.Add(PARAMETER_LOG_EXPIRE, sipEndpointLogExpire);
                    }
                    // Assigning the whole dictionary delivers every setting in a single write.
                    serviceSIPEndpoint.SIPEndpointParameters = parameters;
                }
            }
            catch (Exception e)//Could be due to an older version
            {
                log.ErrorFormat("Exception while getting versionNumber for IW SEP, and setting IWProcessId. Exception is {0}", e.Message);
                // In case it's a communication problem, clear client to retry next time
                serviceSIPEndpoint = null;
                CreateNamedPipeOrHttpClient();
            }
        }

        /// <summary>
        /// Makes one connection attempt. It pushes options, the ping period and the parameters,
        /// applies headset enforcement, then calls Start with the server URIs and DNs. It returns
        /// false for transport failures so that StartSIPEndpoint retries, and true on success and
        /// for unrecognized exceptions, which ends the loop with a fresh, unconfigured client.
        /// </summary>
        private bool ConfigureAndStartEndpoint()
        {
            try
            {
                // Cleared on every attempt. It is set again below only for an authentication
                // failure in auto-start mode.
                IsInvalidServerCetificate = false;
                log.DebugFormat("Try to communicate with SIP Endpoint SDK Application ({0}/{1})", nbTryCommunicationSipEndpoint, maxTryCommunicationSipEndpoint);
                if (options != null && options.Count > 0)
                {
                    // Options are sent only when there are some; a null or empty dictionary leaves
                    // the endpoint's options as they are.
                    serviceSIPEndpoint.Options = options;
                }
                this.serviceSIPEndpoint.PingPeriod = this.pingSIPEndpointPeriod;
                ProvideIWProcessIdToEndpoint();
                EnforceHeadsetUsage = SIPEndpointOptions.Default.EnforceConfiguredHeadsetUsage;
                serviceSIPEndpoint.Start(sipServerUri, sipDN);
                if (_streamingClient != null)
                {
                    // A streaming client exists only if CreateNamedPipeOrHttpClient created one
                    // for a compatible version.
                    _streamingClient.ChangeTheme();
                }
                return true;
            }
            catch (TimeoutException e)
            {
                log.Error("TimeoutException occurs while communicating with the Endpoint. Exception: ", e);

                // In case it's a communication problem, clear client to retry next time
                serviceSIPEndpoint = null;
                CreateNamedPipeOrHttpClient();
                return false;
            }
            catch (System.ServiceModel.ProtocolException e)
            {
                log.Error("Exception occurs while communicating with the Endpoint. Exception: ", e);

                // In case it's a communication problem, clear client to retry next time
                serviceSIPEndpoint = null;
                CreateNamedPipeOrHttpClient();
                return false;
            }
            catch (Exception e)
            {
                var type = e.GetType();
                // Types are compared exactly, so subclasses of these types that are not listed
                // fall through to the else branch, which returns true.
                if ((type == typeof(System.ServiceModel.CommunicationException))
                    || (type == typeof(System.ServiceModel.EndpointNotFoundException))
                    || (type == typeof(System.Net.Sockets.SocketException))
                    || (type == typeof(System.Security.Authentication.AuthenticationException))
                    || (type == typeof(IOException)))
                {
                    // In auto-start mode an IO or authentication failure is treated as the HTTP
                    // connection being closed. The flag makes StartSIPEndpoint stop retrying and
                    // makes Start skip its connect step.
                    if (type == typeof(IOException) || type == typeof(System.Security.Authentication.AuthenticationException))
                    {
                        if (_isServiceAutoStart)
                        {
                            _httpConnectionClosedByServer = true;
                        }
                    }
                    // The SIP Endpoint seems not already available.
                    nbTryCommunicationSipEndpoint++;
                    // Only these failure kinds advance the attempt counter. An authentication
                    // failure in auto-start mode also sets IsInvalidServerCetificate for callers
                    // and is logged without a stack trace.
                    if (type == typeof(System.Security.Authentication.AuthenticationException) && _isServiceAutoStart)
                    {
                        IsInvalidServerCetificate = true;
                        log.Error("The IW SIP Endpoint is not available at this time. Exception while communicating with Endpoint: " + e.Message);
                    }
                    else
                    {
                        log.Error("The IW SIP Endpoint is not available at this time. Exception while communicating with Endpoint: ", e);
                    }
                    // In case it's a communication problem, clear client to retry next time
                    serviceSIPEndpoint = null;
                    CreateNamedPipeOrHttpClient();
                    // No start() because it is blocking. The starting of the sip endpoint will done later.
                    return false;
                }
                else
                {
                    // Exception occurs when communicating with the SIP Endpoint and it appears not to a problem with communication.
                    log.Error("Exception occurs while communicating with the Endpoint. Exception: ", e);
                    // Any other exception returns true, so the retry loop ends as if configuration
                    // had succeeded, with a newly built client.
                    serviceSIPEndpoint = null;
                    CreateNamedPipeOrHttpClient();
                    return true;
                }
            }
        }

        /// <summary>
        /// Retry loop around ConfigureAndStartEndpoint that sleeps
        /// intervalBetweenCommunicationSipEndpoint between attempts and blocks the calling thread
        /// throughout. On success it starts the ping timer, restores the saved volumes, raises
        /// SIPEndpointApplicationRestarted if a crash was recorded, and clears the crash flag.
        /// </summary>
        private bool StartSIPEndpoint()
        {
            nbTryCommunicationSipEndpoint++;
            while (!ConfigureAndStartEndpoint())
            {
                // If we have try too many times, send an event wich will kill and restart the SIP Endpoint application later.
                if (nbTryCommunicationSipEndpoint > maxTryCommunicationSipEndpoint || _httpConnectionClosedByServer)
                {
                    // If there was no try to start the SIP Endpoint ourself
                    if (!_isServiceAutoStart)
                    {
                        log.Info("Can't communicate with IW Sip Endpoint.");
                        // Return the failure
                        return false;
                    }

                    // We have try too many times, send an event wich will kill and restart the SIP Endpoint application later.
                    if (SIPEndpointApplicationNotStarted != null)
                    {
                        // Only auto-start mode gets here. When there are subscribers, the first
                        // attempt past the limit (the eleventh when ten are allowed), or a closed
                        // connection, records a crash. That attempt also raises the not-started
                        // event, unless a crash was already recorded or the connection was closed.
                        if (_httpConnectionClosedByServer || nbTryCommunicationSipEndpoint == maxTryCommunicationSipEndpoint + 1)
                        {
                            if (!hasSipEndpointCrashed || !_isServiceAutoStart)
                            {
                                if (!_httpConnectionClosedByServer)
                                {
                                    SIPEndpointApplicationNotStarted(this, new EventArgs());
                                }
                            }
                            hasSipEndpointCrashed = true;

                            // A closed HTTP connection ends the loop with failure instead of
                            // sleeping and trying again.
                            if (_httpConnectionClosedByServer)
                            {
                                return false;
                            }
                        }
                    }
                }

                log.InfoFormat("Go to sleep for {0}ms and try again", intervalBetweenCommunicationSipEndpoint);
                System.Threading.Thread.Sleep(intervalBetweenCommunicationSipEndpoint);
            }

            if (timerPingSipEndpoint != null)
            {
                timerPingSipEndpoint.Start();
            }
            // Test retain volume options
            if (SIPEndpointOptions.Default.RetainVolumeBetweenSessions)
            {
                InitSoundVolume();
            }

            log.Debug("Communication with SIP Endpoint SDK Application OK.");
            log.Info("SIP Endpoint SDK Application is now configured to make and receive SIP call");

            // A recorded crash turns this success into a restart notification for listeners.
            if (hasSipEndpointCrashed && SIPEndpointApplicationRestarted != null)
            {
                SIPEndpointApplicationRestarted(this, new EventArgs());
            }

            hasSipEndpointCrashed = false;
            return true;
        }
        #endregion

        private void CreateNamedPipeOrHttpClient()
        {
            if (_isHttp)
            {
                CreateHttpClient();
            }
            else
            {
                CreateNamedPipeClient();
            }
            // An empty version means the endpoint has not yet been queried, so streaming is set up
            // anyway.
            if (string.IsNullOrEmpty(versionIWSEP) || Infrastructure.Comparer.VersionNumberComparer.Compare(versionIWSEP, "8.5.000.08") >= 0)
            {
                if (_streamingClient != null)
                {
                    _streamingClient.Dispose();
                }
                // init streaming
                if (serviceSIPEndpoint != null)
                {
                    _streamingClient = new SIPEndpointStreaming(log);
                    // Streaming uses only the first DN and server.
                    _streamingClient.Start(serviceSIPEndpoint, _isHttp, sipServerUri[0], sipDN[0]);
                }

            }
        }

        /// <summary>
        /// Builds a WCF named-pipe channel at PIPE_URI followed by dn_server/dn from the first
        /// pair, for example 5001_host/5001 for DN 5001 and server host. It wraps the channel in a
        /// client resolved from the container. CreateChannel does not open the connection, so
        /// failures show up on the first call.
        /// </summary>
        private void CreateNamedPipeClient()
        {
            log.Debug("CreateSIPClient");

            // Configure the named pipe for communication with SIP Endpoint
            string channelAddress = String.Format(
                "{0}{1}_{2}/{1}",
                SIPEndpointCommunication.PIPE_URI,
                sipDN[0],
                sipServerUri[0]);

            log.DebugFormat("Name of the named pipe is {0}", channelAddress);

            // Configure and create the client (proxy) instance.
            System.ServiceModel.EndpointAddress endPointAddress = new System.ServiceModel.EndpointAddress(channelAddress);
            var binding = new System.ServiceModel.NetNamedPipeBinding();

            IServiceSIPEndpoint serviceSEP = System.ServiceModel.ChannelFactory<IServiceSIPEndpoint>.CreateChannel(binding, endPointAddress);

            serviceSIPEndpoint = _container.Resolve<IXServiceSIPEndpoint>();
            serviceSIPEndpoint.Initialize(serviceSEP);

            log.DebugFormat("SIPClientCreated on address {0}", channelAddress);
        }


        /// <summary>
        /// Disposes any previous HTTP client, then resolves a new one and a new endpoint client
        /// bound to it. It starts the HTTP client against the client address found by the
        /// terminal-server helper (or localhost), using the configured port, protocol, security
        /// level, certificate search value and agent e-mail. IPv6 is used only when it is enabled
        /// and the IP version option equals IpVersion6_4.
        /// </summary>
        private void CreateHttpClient()
        {
            log.Debug("CreateHttpClient()");

            // Create http client
            if (_httpClient != null)
            {
                _httpClient.Dispose();
            }
            _httpClient = _container.Resolve<IHttpRestClient>();

            // Create service for http
            if (serviceSIPEndpoint != null)
            {
                serviceSIPEndpoint = null;
            }
            serviceSIPEndpoint = _container.Resolve<IXServiceSIPEndpoint>();
            serviceSIPEndpoint.Initialize(_httpClient);

            int httpServicePort = SIPEndpointOptions.Default.HttpServicePort;
            string httpProtocol = SIPEndpointOptions.Default.HttpProtocol;
            bool enableIPv6 = (CoreOptions.Default.IsEnabledIPv6 && CoreOptions.Default.IpVersion == CoreOptions.IpVersion6_4);
            // VDI
            string httpAddr = SIPEndpointOptions.Default.VDIDetectionModel;
            // Get IP
            ITerminalServerHelper tshelper = _container.Resolve<ITerminalServerHelper>();
            string clientAddress = tshelper.DiscoverClientAddress(enableIPv6, httpAddr);
            if (string.IsNullOrEmpty(clientAddress)) // default value
            {
                clientAddress = "localhost";
            }
            int securityLevel = SIPEndpointOptions.Default.HttpSecurityLevel;
            string subjectCriteria = string.Empty;
            string matchingProperties = string.Empty;
            // Subject criteria and matching properties are passed only for security levels above
            // 2; lower levels send empty strings.
            if (securityLevel > 2)
            {
                subjectCriteria = SIPEndpointOptions.Default.SubjectCriteria;
                matchingProperties = SIPEndpointOptions.Default.SubjectMatchingProperties;
            }
            string certificateSearchValue = SIPEndpointOptions.Default.CertificateSearchValue;
            _httpClient.Start(clientAddress, httpServicePort, httpProtocol, enableIPv6, securityLevel, certificateSearchValue, _agentEmailAddress, subjectCriteria, matchingProperties);
        }

        #region Time Out Management
        /// <summary>
        /// Runs on a thread-pool thread for each ping. While headset usage is enforced and the
        /// endpoint is initializing or waiting for a headset, it only reports the waiting state;
        /// otherwise it pings and relays IsActive and HeadsetStatus. It then refreshes the video
        /// state and re-arms the timer. Failures rebuild the client, and communication, socket or
        /// IO failures go through crash handling once.
        /// </summary>
        private void timerPingSipEndpoint_Elapsed(Object sender, ElapsedEventArgs e)
        {
            try
            {
                log.Debug("SIPEndpoint::timerPingSipEndpoint_Elapsed");

                // IsWaitingHeadset rethrows IOException, so a broken HTTP channel reaches the IO
                // branch of the catch below.
                if (SIPEndpointOptions.Default.EnforceConfiguredHeadsetUsage && IsWaitingHeadset)
                {
                    if (!bPopMessageWaiting)
                    {
                        bPopMessageWaiting = true;
                        if (HeadsetWaitingChanged != null)
                        {
                            HeadsetWaitingChanged(this, new Infrastructure.EventArgs<bool>(true));
                        }
                    }
                    log.Debug("SIPEndpoint::timerPingSipEndpoint_Elapsed Waiting Headset");
                }
                else
                {
                    if (bPopMessageWaiting)
                    {
                        bPopMessageWaiting = false;
                        if (HeadsetWaitingChanged != null)
                        {
                            HeadsetWaitingChanged(this, new Infrastructure.EventArgs<bool>(false));
                        }
                    }
                    if (serviceSIPEndpoint != null)
                    {
                        // Ping returns flags keyed by name. A missing key raises no event, and a
                        // null or empty result changes nothing.
                        Dictionary<string, bool> parameters = serviceSIPEndpoint.Ping();

                        if ((parameters != null) && (parameters.Count > 0))
                        {
                            if (parameters.ContainsKey("IsActive"))
                            {
                                if (EndpointStatusChanged != null)
                                {
                                    EndpointStatusChanged(this, new Infrastructure.EventArgs<bool>(parameters["IsActive"]));
                                }
                            }
                            if (parameters.ContainsKey("HeadsetStatus"))
                            {
                                if (HeadsetStatusChanged != null)
                                {
                                    HeadsetStatusChanged(this, new Infrastructure.EventArgs<bool>(parameters["HeadsetStatus"]));
                                }
                            }
                        }
                    }
                }

                if (serviceSIPEndpoint != null)
                {
                    // An unreadable status counts as Disabled, which makes video impossible.
                    // previousIsVideoAvailable is true when video was running or a pending
                    // auto-start could now happen, and the UI is updated only when that differs
                    // from the newly reported started state.
                    String videoStatusReturned = GetVideoStatus(serviceSIPEndpoint);
                    IsVideoPossible = (videoStatusReturned != PARAMETER_VIDEO_DISABLED && videoStatusReturned != PARAMETER_NO_CAMERA && videoStatusReturned != PARAMETER_NO_VIDEO);
                    // Example: a call connected while no camera was present, which set
                    // _autoStartVideo. When the status becomes VideoStopped, IsVideoPossible turns
                    // true, previous is true and started is false, so the else branch clears the
                    // flag and requests a start.
                    bool previousIsVideoAvailable = isVideoStarted || (_autoStartVideo && IsVideoPossible);
                    isVideoStarted = (videoStatusReturned == PARAMETER_VIDEO_STARTED || (videoStatusReturned == PARAMETER_VIDEO_MUTED));
                    if (previousIsVideoAvailable != IsVideoStarted)
                    {
                        // Video reported as running while not possible, for example during a
                        // monitored call, is stopped through the setter.
                        if (isVideoStarted && !IsVideoPossible)
                        {
                            IsVideoStarted = false;
                        }
                        else
                        {
                            if (previousIsVideoAvailable && _autoStartVideo)
                            {
                                _autoStartVideo = false; // If he is able to start the video, then reset the flag
                                IsVideoStarted = true;
                            }
                            OnPropertyChanged("IsVideoStarted");
                            IsVideoButtonEnabled = true;
                        }
                    }
                }

                // Re-arming here happens only after a run without exceptions. Each catch branch
                // decides for itself whether to re-arm.
                if (timerPingSipEndpoint != null)
                {
                    timerPingSipEndpoint.Start();
                }
            }
            catch (Exception ex)
            {
                // Exact type checks, as in ConfigureAndStartEndpoint. Subclasses go to the final
                // branch.
                Type exType = ex.GetType();
                if (exType == typeof(TimeoutException))
                {
                    // A timeout rebuilds the client and keeps pinging, without treating the
                    // endpoint as crashed.
                    log.Error("TimeoutException occurs in timerPingSipEndpoint_Elapsed. Exception: ", ex);

                    // In case it's a communication problem, clear client to retry next time
                    serviceSIPEndpoint = null;
                    CreateNamedPipeOrHttpClient();

                    if (timerPingSipEndpoint != null)
                    {
                        timerPingSipEndpoint.Start();
                    }
                }
                else if (exType == typeof(System.ServiceModel.CommunicationException))
                {
                    // We should kill it once (because this is where the sip endpoint may be hung, but we should avoid needlessly
                    // creating new instances of the SIP endpoint if this is the case - otherwise we might accumulate new instances
                    // every few seconds, which could chew up orphaned sip endpoint instances - so only do this if we have
                    // not already detected it has crashed - only kill it once, and only restart it if we detect that the named pipe
                    // connection has been lost.
                    if (!hasSipEndpointCrashed)
                    {
                        hasSipEndpointCrashed = true;
                        // Stop time to avoir error in kill process.
                        if (timerPingSipEndpoint != null)
                        {
                            timerPingSipEndpoint.Stop();
                        }
                        // Notify softphone of fatal connection failure to sip endpoint
                        if (SIPEndpointApplicationCrashed != null)
                        {
                            SIPEndpointApplicationCrashed(this, new EventArgs());
                        }
                        log.Error("The SIP Endpoint application no longer respond. Try to start a new SIP Endpoint application. "
                            + "There was a Exception leading to that situation: ", ex);

                        // Go to disposed status
                        serviceSIPEndpoint = null;

                        // Kill process.
                        try
                        {
                            log.Debug("Try to remove the SIP Endpoint application process");
                            // pss is null when this instance reused an endpoint instead of
                            // launching one, and then nothing is killed.
                            if (pss != null)
                            {
                                pss.Kill();
                            }
                        }
                        catch (Exception)
                        {
                            log.Debug("The SIP Endpoint application process can't be stopped. It's probably already stopped. "
                                + "The exception we have trying to stop the SIP Endpoint application process is " + ex.Message);
                        }
                        // After the kill the timer stays stopped until Start succeeds and restarts
                        // it. Start runs here on the timer thread and may block in its retry loop.
                        pss = null;

                        // Start a new SIP Endpoint.
                        Start();
                    }
                    else
                    {
                        // If we already tried that before and are still waiting, we just need to reconnect.
                        serviceSIPEndpoint = null;
                        CreateNamedPipeOrHttpClient();
                    }
                }
                else if ((exType == typeof(System.Net.Sockets.SocketException)) || (exType == typeof(System.IO.IOException)))
                {
                    if (!hasSipEndpointCrashed)
                    {
                        // Socket or IO failure, as on the HTTP transport: the service is marked
                        // unavailable and the crash event is raised, but no process is killed
                        // before Start is called again.
                        serviceSIPEndpoint.ServiceAvailable = false;
                        hasSipEndpointCrashed = true;
                        // Stop time to avoir error in kill process.
                        if (timerPingSipEndpoint != null)
                        {
                            timerPingSipEndpoint.Stop();
                        }
                        // Notify softphone of fatal connection failure to sip endpoint
                        if (SIPEndpointApplicationCrashed != null)
                        {
                            SIPEndpointApplicationCrashed(this, new EventArgs());
                        }

                        log.Error("The SIP Endpoint application no longer respond. "
                            + "There was a Exception leading to that situation: ", ex);
                        Start();
                    }
                    else
                    {
                        serviceSIPEndpoint = null;
                        CreateNamedPipeOrHttpClient();
                    }
                }
                else
                {
                    // Example of exception occuring in this case:
                    // CommunicationObjectFaultedException.
                    log.Error("Exception occurs in timerPingSipEndpoint_Elapsed. Exception: ", ex);
                    // Any other failure, such as a faulted channel, rebuilds the client and keeps
                    // pinging.
                    serviceSIPEndpoint = null;
                    CreateNamedPipeOrHttpClient();

                    if (timerPingSipEndpoint != null)
                    {
                        timerPingSipEndpoint.Start();
                    }
                }
            }
        }
        #endregion // Time Out Management

        #region IDisposable members
        /// <summary>
        /// Unhooks interactions, stops streaming and the ping cycle, and saves the endpoint's last
        /// video window location to the options. It disposes the endpoint client only when the
        /// endpoint reports no active calls, so calls in progress keep the endpoint running. An
        /// exception is logged and skips the remaining steps, including disposing the HTTP client.
        /// </summary>
        public void Dispose()
        {
            try
            {
                ReleaseInteractions();
                if (_streamingClient != null)
                {
                    _streamingClient.Dispose();
                    _streamingClient = null;
                }
                log.Debug("Dispose Sip Endpoint");
                if (timerPingSipEndpoint != null)
                {
                    // Detaching the handler and clearing the field ends the ping cycle, because
                    // the handler is what restarts the one-shot timer.
                    timerPingSipEndpoint.Elapsed -= new ElapsedEventHandler(timerPingSipEndpoint_Elapsed);
                    timerPingSipEndpoint.Stop();
                }
                timerPingSipEndpoint = null;

                // Get the last video location before disposing the SIP Endpoint, store it in the configuration
                var endpointParams = serviceSIPEndpoint.SIPEndpointParameters;
                // The endpoint may have moved its video window. A non-empty location is saved, and
                // the next launch passes it on the command line.
                if ((endpointParams != null) && endpointParams.ContainsKey(PARAMETER_VIDEO_LOCATION))
                {
                    string videoWindowLocation = endpointParams[PARAMETER_VIDEO_LOCATION] as string;
                    if (!string.IsNullOrEmpty(videoWindowLocation))
                    {
                        WindowsOptions.Default.VideoWindowLocation = videoWindowLocation;
                    }
                }

                int nbActiveCalls = serviceSIPEndpoint.NbActiveCalls;
                if (nbActiveCalls == 0)
                {
                    log.Debug("0 active calls on SIP Endpoint. Dispose Service Sip Endpoint");

                    serviceSIPEndpoint.Dispose();
                }
                else
                {
                    log.DebugFormat("{0} active calls on SIP Endpoint. The IW SIP Endpoint is kept running while those interactions are not removed.", nbActiveCalls);
                }

                if (_httpClient != null)
                {
                    _httpClient.Dispose();
                }
            }
            catch (Exception e)
            {
                serviceSIPEndpoint = null;
                log.DebugFormat("Exception occurs while disposing the IW SIP Endpoint. Exception is {0}", e.ToString());
            }
            log.Debug("Dispose Sip Endpoint out");
        }

        /// <summary>
        /// Disposes the endpoint client only when no calls remain active, the same check as at the
        /// end of Dispose. Errors are only logged.
        /// </summary>
        private void RemoveSipEndpoint()
        {
            try
            {
                int nbActiveCalls = serviceSIPEndpoint.NbActiveCalls;
                if (nbActiveCalls == 0)
                {
                    log.Debug("0 active calls on SIP Endpoint. Dispose Service Sip Endpoint");

                    serviceSIPEndpoint.Dispose();
                }
                else
                {
                    log.DebugFormat("{0} active calls on SIP Endpoint. The IW SIP Endpoint is kept running while those interactions are not removed.", nbActiveCalls);
                }
            }
            catch (Exception e)
            {
                log.DebugFormat("Exception occurs while removing the IW SIP Endpoint. Exception is {0}", e.ToString());
            }
        }

        public bool HasRemainingSEPActiveCalls(bool ringing)
        {
            bool rc = false;
            int vc = Infrastructure.Comparer.VersionNumberComparer.Compare(versionIWSEP, "8.5.106.01");
            // Only with a recent enough version can we use the releasing of remaining active calls
            if (vc >= 0 && _streamingClient != null)
            {
                int nbActiveCalls = serviceSIPEndpoint.NbActiveCalls;
                log.DebugFormat("HasRemainingSEPActiveCalls -- ringing: {0} -- {1} active calls on SIP Endpoint -- {2} voice interactions.", ringing.ToString(), nbActiveCalls, _interactions.Count);
                rc = ((_interactions.Count == 0) && (nbActiveCalls > (ringing ? 1 : 0)));
                if (rc == true)
                {
                    foreach (IInteraction interact in _interactionManager.Interactions)
                    {
                        IInteractionVoice interactVoice = interact as IInteractionVoice;
                        if (interactVoice != null)
                        {
                            IMediaVoice media = interactVoice.Media as IMediaVoice;
                            if (media != null)
                            {
                                InteractionStateType state = interactVoice.State;
                                log.DebugFormat("HasRemainingSEPActiveCalls -- InteractionVoice ID: {0} -- state: {1}", interactVoice.InteractionId, state.ToString());
                                if (state == InteractionStateType.Connected)
                                {
                                    rc = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return rc;
        }

        /// <summary>
        /// Asks the streaming client to release the endpoint's sessions, under the same version and
        /// streaming conditions as HasRemainingSEPActiveCalls.
        /// </summary>
        public void ClearRemainingSEPActiveCalls()
        {
            int vc = Infrastructure.Comparer.VersionNumberComparer.Compare(versionIWSEP, "8.5.106.01");
            // Only with a recent enough version can we use the releasing of remaining active calls
            if (vc >= 0 && _streamingClient != null)
            {
                log.Debug("ClearRemainingSEPActiveCalls()");
                _streamingClient.ReleaseActiveSessions();
            }
        }
        #endregion

        #region Sound Management
        /// <summary>
        /// Applies the saved speaker and microphone volumes to the endpoint. A value of -1 in the
        /// options means none was saved, and that device is left as it is. It is called after
        /// connecting when RetainVolumeBetweenSessions is set.
        /// </summary>
        private void InitSoundVolume()
        {
            try
            {
                int defSpeakerVolume = SIPEndpointOptions.Default.SpeakerVolume;
                int defMicrophoneVolume = SIPEndpointOptions.Default.MicrophoneVolume;

                if (defSpeakerVolume == -1)
                {
                    log.DebugFormat("Don't set Speaker volume. No default value");
                }
                else
                {
                    log.DebugFormat("Set Speaker volume. SpeakerVolume = {0}", defSpeakerVolume);
                    serviceSIPEndpoint.SpeakerVolume = defSpeakerVolume;
                }

                if (defMicrophoneVolume == -1)
                {
                    log.DebugFormat("Don't set Microphone volume. No default value");
                }
                else
                {
                    log.DebugFormat("Set Microphone volume. MicrophoneVolume = {0}", defMicrophoneVolume);
                    serviceSIPEndpoint.MicrophoneVolume = defMicrophoneVolume;
                }
            }
            catch (Exception e)
            {
                log.Error("Exception occurs while setting volume for Microphone and Speaker", e);
            }
        }

        /// <summary>
        /// Reads go straight to the endpoint and give 0 on error. A write that differs is sent
        /// immediately. A 200 ms dispatcher timer then polls until the endpoint reports the new
        /// value or the tries run out, and only then raises PropertyChanged and saves the value.
        /// </summary>
        public int SpeakerVolume
        {
            get
            {
                try
                {
                    int v = serviceSIPEndpoint.SpeakerVolume;
                    log.DebugFormat("get_SpeakerVolume -- volume = {0}", v.ToString());
                    return v;
                }
                catch (Exception e)
                {
                    log.Error("Exception in SpeakerVolume(Get).", e);
                    return 0;
                }
            }
            set
            {
                try
                {
                    if (serviceSIPEndpoint.SpeakerVolume != value)
                    {
                        serviceSIPEndpoint.SpeakerVolume = value;
                        // A pending check for an earlier change is cancelled, so only the latest
                        // value is confirmed and saved.
                        if (dtSpeaker != null)
                        {
                            dtSpeaker.Tick -= new EventHandler(dtSpeakerVolume_Tick);
                            dtSpeaker.Stop();
                            dtSpeaker = null;
                        }

                        DispatcherTimer dt = new DispatcherTimer();
                        dt.Interval = TimeSpan.FromMilliseconds(200);
                        // The tag holds the client in use now, so a later client rebuild does not
                        // change which instance this check reads.
                        UpdatedEndpointStruct updatedSEP = new UpdatedEndpointStruct();
                        updatedSEP.serviceSipEndpoint = serviceSIPEndpoint;
                        updatedSEP.newMuteValue = false;
                        updatedSEP.newVolumeValue = value;
                        updatedSEP.nbTry = 0;
                        dt.Tag = updatedSEP;
                        dt.Tick += new EventHandler(dtSpeakerVolume_Tick);
                        dt.Start();
                        dtSpeaker = dt;
                    }
                }
                catch (Exception e)
                {
                    log.Error("Exception in SpeakerVolume(Set).", e);
                }
            }
        }

        /// <summary>
        /// Confirms a speaker volume change on each 200 ms tick by reading the endpoint's current
        /// value. Finishing raises PropertyChanged and detaches this handler, so later ticks of the
        /// same timer do nothing.
        /// </summary>
        private void dtSpeakerVolume_Tick(object sender, EventArgs e)
        {
            try
            {
                log.Debug("dtSpeakerVolume_Tick");

                DispatcherTimer dt = sender as DispatcherTimer;
                if (dt == null)
                {
                    log.Debug("dtSpeakerVolume_Tick: sender is not a DispatcherTimer");
                    return;
                }

                UpdatedEndpointStruct updatedSEP = (UpdatedEndpointStruct)dt.Tag;

                int value = updatedSEP.serviceSipEndpoint.SpeakerVolume;
                // nbTry++ compares before incrementing. Ticks with nbTry 0 to 5 fail the count
                // test, so at most seven ticks, about 1.4 s, run before the value is accepted
                // anyway.
                if (updatedSEP.nbTry++ > 5 || updatedSEP.newVolumeValue == value)
                {
                    OnPropertyChanged("SpeakerVolume");
                    dt.Tick -= new EventHandler(dtSpeakerVolume_Tick);
                    updatedSEP = null;

                    // Save value in settings.
                    try
                    {
                        log.DebugFormat("Save Speaker volume. SpeakerVolume = {0}", value);
                        // The value read from the endpoint, not the requested one, is saved, and
                        // only when volumes are retained between sessions.
                        if (SIPEndpointOptions.Default.RetainVolumeBetweenSessions)
                        {
                            SIPEndpointOptions.Default.SpeakerVolume = value;
                        }
                    }
                    catch (Exception saveException)
                    {
                        log.Error("Exception occurs while saving volume for Speaker", saveException);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in dtSpeakerVolume_Tick", ex);
            }
        }

        /// <summary>
        /// Same flow as SpeakerVolume for the microphone, with its own pending timer in
        /// dtMicrophone.
        /// </summary>
        public int MicrophoneVolume
        {
            get
            {
                try
                {
                    int v = serviceSIPEndpoint.MicrophoneVolume;
                    log.DebugFormat("get_MicrophoneVolume -- volume = {0}", v.ToString());
                    return v;
                }
                catch (Exception e)
                {
                    log.Error("Exception in MicrophoneVolume(Get).", e);
                    return 0;
                }
            }
            set
            {
                try
                {
                    if (serviceSIPEndpoint.MicrophoneVolume != value)
                    {
                        serviceSIPEndpoint.MicrophoneVolume = value;
                        if (dtMicrophone != null)
                        {
                            dtMicrophone.Tick -= new EventHandler(dtMicrophoneVolume_Tick);
                            dtMicrophone.Stop();
                            dtMicrophone = null;
                        }

                        DispatcherTimer dt = new DispatcherTimer();
                        dt.Interval = TimeSpan.FromMilliseconds(200);
                        UpdatedEndpointStruct updatedSEP = new UpdatedEndpointStruct();
                        updatedSEP.serviceSipEndpoint = serviceSIPEndpoint;
                        updatedSEP.newMuteValue = false;
                        updatedSEP.newVolumeValue = value;
                        updatedSEP.nbTry = 0;
                        dt.Tag = updatedSEP;
                        dt.Tick += new EventHandler(dtMicrophoneVolume_Tick);
                        dt.Start();
                        dtMicrophone = dt;
                    }
                }
                catch (Exception e)
                {
                    log.Error("Exception in MicrophoneVolume(Set).", e);
                }
            }
        }

        /// <summary>
        /// Microphone counterpart of dtSpeakerVolume_Tick. It finishes on a matching value or the
        /// seventh tick, raises PropertyChanged, and saves the read value when retention is on.
        /// </summary>
        private void dtMicrophoneVolume_Tick(object sender, EventArgs e)
        {
            log.Debug("dtMicrophoneVolume_Tick");
            try
            {
                DispatcherTimer dt = sender as DispatcherTimer;
                if (dt == null)
                {
                    log.Debug("dtMicrophoneVolume_Tick: sender is not a DispatcherTimer");
                    return;
                }

                UpdatedEndpointStruct updatedSEP = (UpdatedEndpointStruct)dt.Tag;

                int value = updatedSEP.serviceSipEndpoint.MicrophoneVolume;
                if (updatedSEP.nbTry++ > 5 || updatedSEP.newVolumeValue == value)
                {
                    OnPropertyChanged("MicrophoneVolume");
                    dt.Tick -= new EventHandler(dtMicrophoneVolume_Tick);
                    updatedSEP = null;

                    // Save value in settings.
                    try
                    {
                        log.DebugFormat("Save Microphone volume. MicrophoneVolume = {0}", value);
                        if (SIPEndpointOptions.Default.RetainVolumeBetweenSessions)
                        {
                            SIPEndpointOptions.Default.MicrophoneVolume = value;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("Exception occurs while saving volume for Speaker", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in dtSpeakerVolume_Tick", ex);
            }
        }

        /// <summary>
        /// Writes call MuteSpeaker or UnmuteSpeaker and then confirm through dtSpeakerMute_Tick.
        /// Pending checks are not tracked in a field here, so overlapping toggles each run their
        /// own timer. Reads give false on error.
        /// </summary>
        public bool IsSpeakerMuted
        {
            get
            {
                try
                {
                    return serviceSIPEndpoint.IsSpeakerMuted;
                }
                catch (Exception e)
                {
                    log.Error("Exception in IsSpeakerMuted(Get).", e);
                    return false;
                }
            }
            set
            {
                try
                {
                    if (serviceSIPEndpoint.IsSpeakerMuted != value)
                    {
                        if (value)
                        {
                            serviceSIPEndpoint.MuteSpeaker();
                        }
                        else
                        {
                            serviceSIPEndpoint.UnmuteSpeaker();
                        }

                        DispatcherTimer dt = new DispatcherTimer();
                        dt.Interval = TimeSpan.FromMilliseconds(200);
                        UpdatedEndpointStruct updatedSEP = new UpdatedEndpointStruct();
                        updatedSEP.serviceSipEndpoint = serviceSIPEndpoint;
                        updatedSEP.newMuteValue = value;
                        updatedSEP.newVolumeValue = 0;
                        updatedSEP.nbTry = 0;
                        dt.Tag = updatedSEP;
                        dt.Tick += new EventHandler(dtSpeakerMute_Tick);
                        dt.Start();
                    }
                }
                catch (Exception e)
                {
                    log.Error("Exception in IsSpeakerMuted(Set).", e);
                }
            }
        }

        /// <summary>
        /// Finishes when the endpoint reports the requested mute state or on the seventh tick, then
        /// raises PropertyChanged. Mute state is not saved to the options.
        /// </summary>
        private void dtSpeakerMute_Tick(object sender, EventArgs e)
        {
            log.Debug("dtSpeakerMute_Tick");
            try
            {
                DispatcherTimer dt = sender as DispatcherTimer;
                if (dt == null)
                {
                    log.Debug("dtSpeakerMute_Tick: sender is not a DispatcherTimer");
                    return;
                }

                UpdatedEndpointStruct updatedSEP = (UpdatedEndpointStruct)dt.Tag;

                bool value = updatedSEP.serviceSipEndpoint.IsSpeakerMuted;
                if (updatedSEP.nbTry++ > 5 || updatedSEP.newMuteValue == value)
                {
                    OnPropertyChanged("IsSpeakerMuted");
                    dt.Tick -= new EventHandler(dtSpeakerMute_Tick);
                    updatedSEP = null;
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in dtSpeakerVolume_Tick", ex);
            }
        }

        /// <summary>
        /// Microphone counterpart of IsSpeakerMuted, confirmed by dtMicrophoneMute_Tick. Reads give
        /// false on error.
        /// </summary>
        public bool IsMicrophoneMuted
        {
            get
            {
                try
                {
                    return serviceSIPEndpoint.IsMicrophoneMuted;
                }
                catch (Exception e)
                {
                    log.Error("Exception in IsMicrophoneMuted(Get).", e);
                    return false;
                }
            }
            set
            {
                try
                {
                    if (serviceSIPEndpoint.IsMicrophoneMuted != value)
                    {
                        if (value)
                        {
                            serviceSIPEndpoint.MuteMicrophone();
                        }
                        else
                        {
                            serviceSIPEndpoint.UnmuteMicrophone();
                        }

                        DispatcherTimer dt = new DispatcherTimer();
                        dt.Interval = TimeSpan.FromMilliseconds(200);
                        UpdatedEndpointStruct updatedSEP = new UpdatedEndpointStruct();
                        updatedSEP.serviceSipEndpoint = serviceSIPEndpoint;
                        updatedSEP.newMuteValue = value;
                        updatedSEP.newVolumeValue = 0;
                        updatedSEP.nbTry = 0;
                        dt.Tag = updatedSEP;
                        dt.Tick += new EventHandler(dtMicrophoneMute_Tick);
                        dt.Start();
                    }
                }
                catch (Exception e)
                {
                    log.Error("Exception in IsMicrophoneMuted(Set).", e);
                }
            }
        }

        /// <summary>
        /// Finishes when the endpoint reports the requested microphone mute state or on the seventh
        /// tick, then raises PropertyChanged and detaches itself.
        /// </summary>
        private void dtMicrophoneMute_Tick(object sender, EventArgs e)
        {
            log.Debug("dtMicrophoneMute_Tick");
            try
            {
                DispatcherTimer dt = sender as DispatcherTimer;
                if (dt == null)
                {
                    log.Debug("dtMicrophoneMute_Tick: sender is not a DispatcherTimer");
                    return;
                }

                UpdatedEndpointStruct updatedSEP = (UpdatedEndpointStruct)dt.Tag;
                bool value = updatedSEP.serviceSipEndpoint.IsMicrophoneMuted;
                log.Debug("dtMicrophoneMute_Tick");
                if (updatedSEP.nbTry++ > 5 || updatedSEP.newMuteValue == value)
                {
                    OnPropertyChanged("IsMicrophoneMuted");
                    dt.Tick -= new EventHandler(dtMicrophoneMute_Tick);
                    updatedSEP = null;
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in dtSpeakerVolume_Tick", ex);
            }
        }

        /// <summary>
        /// Gives false when the client cannot be read, so a broken channel looks the same as an
        /// inactive endpoint.
        /// </summary>
        public bool IsIWSIPEndpointActive
        {
            get
            {
                try
                {
                    return serviceSIPEndpoint.IsEndpointActive;
                }
                catch (Exception e)
                {
                    log.Error("Exception in IsIWSIPEndpointActive.", e);
                    return false;
                }
            }
        }

        /// <summary>
        /// Device names reported by the endpoint; an empty string on error.
        /// </summary>
        public string SpeakerName
        {
            get
            {
                try
                {
                    return serviceSIPEndpoint.SpeakerName;
                }
                catch (Exception e)
                {
                    log.Error("Exception in SpeakerName Property (Get).", e);
                    return "";
                }
            }
        }

        public string MicrophoneName
        {
            get
            {
                try
                {
                    return serviceSIPEndpoint.MicrophoneName;
                }
                catch (Exception e)
                {
                    log.Error("Exception in MicrophoneName Property (Get).", e);
                    return "";
                }
            }
        }
        #endregion

        /// <summary>
        /// True while the endpoint's Status parameter is Initializing or WaitingHeadset, and false
        /// when the parameter is absent. IOException is rethrown so the ping handler can treat it
        /// as a lost HTTP connection; other errors give false.
        /// </summary>
        public bool IsWaitingHeadset
        {
            get
            {
                bool rc = false;
                try
                {
                    var sepParams = serviceSIPEndpoint.SIPEndpointParameters;
                    if ((sepParams != null) && sepParams.ContainsKey(PARAMETER_STATUS))
                    {
                        string status = sepParams[PARAMETER_STATUS] as string;
                        rc = ((status == PARAMETER_INITIALIZING) || (status == PARAMETER_WAITING_HEADSET));
                    }
                    return rc;
                }
                catch (IOException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    log.Error("Exception in IsWaitingHeadset Property (Get).", e);
                    return false;
                }
            }
        }

        /// <summary>
        /// Makes callers wait only when the endpoint reports an EndpointStatus entry other than
        /// Ready. An absent key, missing parameters or any error all mean proceed.
        /// </summary>
        public bool IsWaitingConnectionReady
        {
            get
            {
                try
                {
                    var sepParams = serviceSIPEndpoint.SIPEndpointParameters;
                    if (sepParams != null)
                    {
                        if (sepParams.ContainsKey(PARAMETER_ENDPOINT_STATUS))
                        {
                            string status = sepParams[PARAMETER_ENDPOINT_STATUS] as string;
                            if (status == PARAMETER_ENDPOINT_STATUS_READY)
                            {
                                // Proceed
                                log.DebugFormat("IsWaitingConnectionReady::At least one endpoint connection is ready, no need to wait");
                                return false;
                            }
                            else
                            {
                                // Wait
                                log.DebugFormat("IsWaitingConnectionReady::No endpoint connection is ready, wait...");
                                return true;
                            }
                        }
                        else
                        {
                            log.DebugFormat("IsWaitingConnectionReady::Key {0} absent from endpoint parameters, ignore condition (Compatibility with old endpoints)", PARAMETER_ENDPOINT_STATUS);
                            // Proceed
                            return false;
                        }
                    }
                    else
                    {
                        log.DebugFormat("IsWaitingConnectionReady::No endpoint parameters, ignore condition (no condition to decide if we need to wait or not)");
                        // Proceed
                        return false;
                    }
                }
                catch (Exception e)
                {
                    log.Error("IsWaitingConnectionReady::Exception in Property (Get), ignore condition (no condition to decide if we need to wait or not)", e);
                    // Proceed
                    return false;
                }
            }
        }

        public bool EnforceHeadsetUsage
        {
            get
            {
                if (string.IsNullOrEmpty(versionIWSEP) || Infrastructure.Comparer.VersionNumberComparer.Compare(versionIWSEP, "8.0.202.04") < 0)
                {
                    log.Debug("The version of IW SIP Endpoint is not compatible with EnforceHeadsetUsage");
                    return false; // No enforcing in this case
                }
                bool rc = false;
                try
                {
                    var sepParams = serviceSIPEndpoint.SIPEndpointParameters;
                    if ((sepParams != null) && sepParams.ContainsKey(PARAMETER_ENFORCE_HEADSET_USAGE) && sepParams[PARAMETER_ENFORCE_HEADSET_USAGE] is bool)
                    {
                        rc = (bool)sepParams[PARAMETER_ENFORCE_HEADSET_USAGE];
                    }
                    return rc;
                }
                catch (Exception e)
                {
                    log.Error("Exception in EnforceHeadsetUsage Property (Get).", e);
                    return false;
                }
            }
            set
            {
                if (string.IsNullOrEmpty(versionIWSEP) || Infrastructure.Comparer.VersionNumberComparer.Compare(versionIWSEP, "8.0.202.04") < 0)
                {
                    log.Debug("The version of IW SIP Endpoint is not compatible with EnforceHeadsetUsage");
                    return; // No enforcing in this case
                }
                try
                {
                    var sepParams = serviceSIPEndpoint.SIPEndpointParameters;
                    if (sepParams != null)
                    {
                        if (sepParams.ContainsKey(PARAMETER_ENFORCE_HEADSET_USAGE))
                        {
                            // Updates the existing entry, or adds one, in the dictionary the
                            // client returns; a null dictionary leaves nothing written.
                            serviceSIPEndpoint.SIPEndpointParameters[PARAMETER_ENFORCE_HEADSET_USAGE] = value;
                        }
                        else
                        {
                            serviceSIPEndpoint.SIPEndpointParameters.Add(PARAMETER_ENFORCE_HEADSET_USAGE, value);
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("Exception in EnforceHeadsetUsage(Set).", e);
                }
            }
        }

        #region Video Management

        /// <summary>
        /// Reads VideoStatus from the given client. It returns VideoDisabled when the parameters or
        /// the key are missing or the read throws, and null when the entry is not a string.
        /// </summary>
        private string GetVideoStatus(IXServiceSIPEndpoint service)
        {
            string status = PARAMETER_VIDEO_DISABLED;
            try
            {
                var sepParams = service.SIPEndpointParameters;
                if ((sepParams != null) && sepParams.ContainsKey(PARAMETER_VIDEO_STATUS))
                {
                    status = sepParams[PARAMETER_VIDEO_STATUS] as string;
                }
            }
            catch (Exception e)
            {
                log.Error("Exception in GetVideoStatus().", e);
            }
            return status;
        }

        /// <summary>
        /// The getter narrows the last reported value: any tracked interaction monitored by this
        /// agent makes video impossible. The setter stores the reported value and raises
        /// PropertyChanged only when it changes.
        /// </summary>
        public bool IsVideoPossible
        {
            get
            {
                // If a monitored call is active, then video is not possible, even if the current video status indicates otherwise.
                bool retValue = false;
                if (isVideoPossible)
                {
                    retValue = true;
                    foreach (var sipInt in _interactions.Values)
                    {
                        if (sipInt.InteractionVoice.IsMonitoredByMe)
                        {
                            return false; // one monitored and active call means no video possible
                        }
                    }
                }
                return retValue;
            }
            set
            {
                if (isVideoPossible != value)
                {
                    isVideoPossible = value;
                    OnPropertyChanged("IsVideoPossible");
                }
            }
        }

        public bool IsVideoButtonEnabled
        {
            get
            {
                return isVideoButtonEnabled;
            }
            set
            {
                if (isVideoButtonEnabled != value)
                {
                    isVideoButtonEnabled = value;
                    OnPropertyChanged("IsVideoButtonEnabled");
                }
            }
        }

        /// <summary>
        /// The setter disables the button and requests a start or stop through the VideoControl
        /// parameter. Because the getter still returns the old field, the timer branch is normally
        /// taken, and dtVideoControl_Tick re-enables the button once the endpoint confirms. The
        /// field itself is updated only by the ping handler.
        /// </summary>
        public bool IsVideoStarted
        {
            get
            {
                return isVideoStarted;
            }
            set
            {
                try
                {
                    if (IsVideoStarted != value)
                    {
                        IsVideoButtonEnabled = false;

                        Dictionary<string, object> parameters = new Dictionary<string, object>();
                        parameters.Add(PARAMETER_VIDEO_CONTROL, value ? PARAMETER_VIDEO_STARTED : PARAMETER_VIDEO_STOPPED);
                        // This write carries only the VideoControl entry.
                        serviceSIPEndpoint.SIPEndpointParameters = parameters;

                        if (IsVideoStarted != value)
                        {
                            DispatcherTimer dt = new DispatcherTimer();
                            dt.Interval = TimeSpan.FromMilliseconds(200);
                            UpdatedEndpointStruct updatedSEP = new UpdatedEndpointStruct();
                            updatedSEP.serviceSipEndpoint = serviceSIPEndpoint;
                            updatedSEP.newVideoControlValue = value ? PARAMETER_VIDEO_STARTED : PARAMETER_VIDEO_STOPPED;
                            updatedSEP.nbTry = 0;
                            dt.Tag = updatedSEP;
                            dt.Tick += new EventHandler(dtVideoControl_Tick);
                            dt.Start();
                        }
                        else
                        {
                            OnPropertyChanged("IsVideoStarted");
                            IsVideoButtonEnabled = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("Exception in IsVideoStarted(Set).", e);
                }
            }
        }

        /// <summary>
        /// Polls VideoStatus every 200 ms until it equals the requested Started or Stopped value or
        /// seven ticks have passed, then raises PropertyChanged and re-enables the button. A Muted
        /// status never equals a start request, so such a start ends by count.
        /// </summary>
        private void dtVideoControl_Tick(object sender, EventArgs e)
        {
            log.Debug("dtVideoControl_Tick");
            try
            {
                DispatcherTimer dt = sender as DispatcherTimer;
                if (dt == null)
                {
                    log.Debug("dtVideoControl_Tick: sender is not a DispatcherTimer");
                    return;
                }

                UpdatedEndpointStruct updatedSEP = (UpdatedEndpointStruct)dt.Tag;

                string status = GetVideoStatus(updatedSEP.serviceSipEndpoint);
                log.DebugFormat("dtVideoControl_Tick status: {0} -- expected: {1}", status, updatedSEP.newVideoControlValue);

                if (updatedSEP.nbTry++ > 5 || updatedSEP.newVideoControlValue == status)
                {
                    OnPropertyChanged("IsVideoStarted");
                    dt.Tick -= new EventHandler(dtVideoControl_Tick);
                    updatedSEP = null;

                    IsVideoButtonEnabled = true;
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in dtSpeakerVolume_Tick", ex);
            }
        }

        #endregion

        /// <summary>
        /// Set by ConfigureAndStartEndpoint when an authentication failure occurs in auto-start
        /// mode, and cleared at the start of each attempt.
        /// </summary>
        public bool IsInvalidServerCetificate { get; set; }

        #region UpdateEndpointStruct
        /// <summary>
        /// Per-change state for the confirmation timers, carried in each timer's Tag. Each tick
        /// handler reads only the fields that apply to it, and nbTry counts its ticks.
        /// </summary>
        private class UpdatedEndpointStruct
        {
            internal IXServiceSIPEndpoint serviceSipEndpoint;
            internal int newVolumeValue;
            internal int nbTry;            
            internal bool newMuteValue;
            internal string newVideoControlValue; 
        }
        #endregion

        #region Property Changed Members
        /// <summary>
        /// Called from setters, from dispatcher timer ticks, and from the ping timer's thread, so
        /// listeners may be notified on either thread.
        /// </summary>
        protected void OnPropertyChanged(string info)       
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region Call Management
        /// <summary>
        /// Returns null for ids that are not tracked.
        /// </summary>
        private ISIPInteraction SIPInteractionById(string id)
        {
            if (!_interactions.ContainsKey(id))
            { 
                return null;
            }
            return _interactions[id];
        }

        /// <summary>
        /// Detaches the handlers added by UpdateInteractionVoice from every tracked interaction and
        /// empties the map. Dispose calls it before releasing the endpoint.
        /// </summary>
        private void ReleaseInteractions()
        {
            foreach (var sipI in _interactions.Values)
            {
                sipI.InteractionVoice.InteractionEvent -= _interaction_InteractionEvent;
                IMediaVoice m = sipI.InteractionVoice.Media as IMediaVoice;
                if (m != null)
                {
                    m.DisasterRecoverySwitchedActivePairChanged -= this._mediaVoice_DisasterRecoverySwitchedActivePairChanged;
                }
            }
            _interactions.Clear();
        }

        /// <summary>
        /// Stops tracking one interaction and resets the per-call video flags, so the next call's
        /// Connected event is handled afresh. Unknown ids are ignored.
        /// </summary>
        private void ReleaseInteraction(string id)
        {
            var session = SIPInteractionById(id);
            if (session != null)
            {
                this._connectedProcessed = false;
                this._autoStartVideo = false;
                session.InteractionVoice.InteractionEvent -= _interaction_InteractionEvent;
                IMediaVoice m = session.InteractionVoice.Media as IMediaVoice;
                if (m != null)
                {
                    m.DisasterRecoverySwitchedActivePairChanged -= this._mediaVoice_DisasterRecoverySwitchedActivePairChanged;
                }
                _interactions.Remove(id);
            }
        }

        /// <summary>
        /// Starts tracking a voice interaction under its current enterprise interaction id and
        /// subscribes to its events and its media's pair-switch event. An id that is already
        /// tracked is ignored, so repeated updates do not subscribe twice.
        /// </summary>
        public void UpdateInteractionVoice(IInteractionVoice interaction)
        {
            ISIPInteraction sipInt = this.SIPInteractionById(interaction.EntrepriseInteractionCurrent.Id);
            if (sipInt != null) { return; }

            sipInt = new SIPInteraction(interaction);

            this._interactions.Add(interaction.EntrepriseInteractionCurrent.Id, sipInt);
            interaction.InteractionEvent += new EventHandler<InteractionEventArgs>(_interaction_InteractionEvent);
            IMediaVoice m = interaction.Media as IMediaVoice;
            if (m != null)
            {
                m.DisasterRecoverySwitchedActivePairChanged += new EventHandler(_mediaVoice_DisasterRecoverySwitchedActivePairChanged);
            }
        }

        /// <summary>
        /// With auto-activation on, video starts at once if possible. Otherwise it is stopped and
        /// _autoStartVideo is set, so the ping handler starts it once it becomes possible.
        /// </summary>
        private void OnInteractionConnectedState(ISIPInteraction si)
        {
            if (SIPEndpointOptions.Default.AutoActivateVideo)
            {
                if (IsVideoPossible)
                {
                    IsVideoStarted = true;
                }
                else
                {
                    IsVideoStarted = false;
                    _autoStartVideo = true;
                }
            }
            _connectedProcessed = true;
        }
        #endregion

        /// <summary>
        /// Handles state changes of tracked interactions and ignores events for untracked ids. The
        /// transfer, conference and disconnect states release the interaction.
        /// </summary>
        private void _interaction_InteractionEvent(object sender, InteractionEventArgs e)
        {
            var sipInt = this.SIPInteractionById(e.ESDKInteraction.Body.Id);
            if (sipInt == null) { return; }

            switch (sipInt.InteractionVoice.State)
            {
                // The connected handling runs once per call, on the first Connected event after the
                // flags were cleared.
                case InteractionStateType.Connected:
                    if (!this._connectedProcessed)
                    {
                        OnInteractionConnectedState(sipInt);
                    }
                    break;
                // States to release the interaction.
                case InteractionStateType.TransferConnect:
                case InteractionStateType.ConfConnect:
                case InteractionStateType.Disconnected:
                    ReleaseInteraction(e.ESDKInteraction.Body.Id);
                    break;
            }            
        }

        /// <summary>
        /// On a disaster-recovery pair switch whose media is Ready, releases the first tracked
        /// interaction that uses that same media object. The loop stops right after the removal, so
        /// the modified dictionary is not enumerated further.
        /// </summary>
        private void _mediaVoice_DisasterRecoverySwitchedActivePairChanged(object sender, System.EventArgs e)
        {
            IMediaVoice mediaVoice = sender as IMediaVoice;
            if ((mediaVoice == null) || (mediaVoice.MediaState.State != Status.Ready))
            {
                // The event is triggered also on client's internal release of session of old pair,
                // only if the new connection is in ready state, close the old connection there
                return;
            }
            foreach (string key in _interactions.Keys)
            {
                var sipInteraction = SIPInteractionById(key);
                if (sipInteraction == null) { continue; }

                var interactionVoice = sipInteraction.InteractionVoice;
                IMediaVoice mediaRef = interactionVoice.Media as IMediaVoice;
                if (mediaVoice == mediaRef)
                {
                    // Sessions receiving this event as sender needs to be close
                    ReleaseInteraction(key);
                    break;
                }
            }
        }
    }
}
