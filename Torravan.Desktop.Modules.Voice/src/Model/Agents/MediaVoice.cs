/*
 * Models one agent's voice or IM line on a DN. It binds the device to a channel, waits for
 * registration, logs on and off, drives ready, not-ready and DND through named command chains,
 * places calls and IMs, and tracks MediaState from server agent and DN events. AgentEvent and
 * DnEvent update flags such as isRegistered, isSipEndpointRegistered and IsItPossibleDRLogOff, and
 * LogOnEx and the failover code read them. Three failover schemes share this state: a DR pair of
 * two instances on one DN at different sites (found by getDRPair), a reserved-server switch on a
 * one-shot timer, and a cluster that moves between data centers.
 */
#region Using directives
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Agent;
using Torravan.Platform.Voice.Protocols.TServer.Requests;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Enterprise.Model;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Interaction;

using Torravan.Enterprise.Core;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Protocols;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.ComponentModel;


using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ObjectFormat;

using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.IWException;
using Torravan.Desktop.Modules.Core.SDK;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Agents.ActionCode;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.DataCenter;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Protocol;

using Torravan.Desktop.Modules.Windows;

using Torravan.Desktop.Modules.Voice.DisplayFormat;
using Torravan.Desktop.Modules.Voice.Model.DialPlan;
using Torravan.Desktop.Modules.Voice.DisasterRecovery;

using IAgent = Torravan.Enterprise.Agent.IAgent;
using MakeCallType = Torravan.Enterprise.Model.Interaction.MakeCallType;
#endregion

namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
    /**
     * Class representing a generic Media.
     */
    class MediaVoice : Media, IMediaVoice, IMediaDisasterRecovery, IDisposable
    {
        public const int NODE_CHANGE = 8201;
        /// <summary>
        /// Matches an optional sip: prefix, an optional user@ part, then group 3, which is a dotted
        /// IPv4 address or a dotted host name with an optional :port, then an optional
        /// ;transport=tcp or udp suffix. LogOnEx reads group 3 as the host:port of the request-uri.
        /// IsPossible(DnLessLogin) only needs the match to succeed.
        /// </summary>
        private const string Pattern = @"(sip:)?([A-Za-z0-9-]+@)?(((([0-9]{1,3}[\.]){3}[0-9]{1,3})|([A-Za-z0-9\-]+(\.)?)*)(:[0-9]{0,5})?)(;transport=(tcp|udp))?";
        /// <summary>
        /// Created unset in the constructor. ClusterDisasterRecovery_NoAvailableDataCenter sets it
        /// when no data center can be reached, so code waiting on it can go on. Dispose closes it.
        /// </summary>
        public ManualResetEvent ClusterLoginAvailabilityEvent { get; set; }
        /// <summary>
        /// Serializes AgentEvent, CheckForDRSwitch and CancelAfterCallWork, so a timer-driven
        /// switchover check cannot interleave with state changes from a server event.
        /// </summary>
        private object agentEventLock = new object();
        /// <summary>
        /// True while no reserved-server timer is pending. SetTimerSuperHA arms the timer only
        /// while this is true and clears it; SwitchSuperHA sets it again when the timer fires. Both
        /// read and write it under timersuperHALock.
        /// </summary>
        private bool isExpiredTimerSuperHA = true;
        private object timersuperHALock = new object();
        /// <summary>
        /// Channel_AllEndpointsTriedUnsuccessfully sets it and Protocol_Opened clears it.
        /// Protocol_Closed starts the reserved-server timer only while it is true. It starts true,
        /// so a close before any open also arms the timer.
        /// </summary>
        private bool isSetSuperHA = true;
        /// <summary>
        /// PrivateMsgID that PrivateInfo treats as a server request for a forced DR switchover.
        /// </summary>
        public const int DR_FORCE_SWITCHOVER = 4023;

        /// <summary>
        /// Handed unchanged to PublishChannelError in DnEvent together with the error code string;
        /// that method decides how the entries are used.
        /// </summary>
        private static readonly IErrorCodeManagerHelper[] errorCodeManagerHelper = new IErrorCodeManagerHelper[]{
            IErrorCodeManagerHelper.Unknown,
            IErrorCodeManagerHelper.Unreachable,
            IErrorCodeManagerHelper.Unknown,
            IErrorCodeManagerHelper.UnableConnectLocalCPServer,
            IErrorCodeManagerHelper.AllTServersFailure,
            IErrorCodeManagerHelper.UnableConnectLocalTServer
        };

        /// <summary>
        /// Returns the per-place options built by SetConfigDictionaryPlace. Before that call, or
        /// after Release clears theCoreOptions, it returns the shared defaults, so callers never
        /// get null.
        /// </summary>
        private CoreOptions coreOptions
        {
            get
            {
                if (theCoreOptions != null)
                {
                    return theCoreOptions;
                }
                return CoreOptions.Default;
            }
        }

        /// <summary>
        /// Same fallback as coreOptions, for the voice options: per-place values after
        /// SetConfigDictionaryPlace, the shared defaults otherwise.
        /// </summary>
        private VoiceOptions voiceOptions
        {
            get
            {
                if (theVoiceOptions != null)
                {
                    return theVoiceOptions;
                }
                return VoiceOptions.Default;
            }
        }

        private string loginId;
        private string password;
        private string queue;
        private string sipPhoneNumber;
        private string sipClusterPhoneNumber;
        private string initialSIPPhoneNumberValue;
        /// <summary>
        /// True once the DN's SIP endpoint is known to be registered. Set by EventDNBackInService
        /// and by an EventRegistered whose status extension is not 128. Cleared by
        /// EventDNOutOfService, by status 128 and by an agent out-of-service event. LogOnEx will
        /// not log SIP media on while it is false.
        /// </summary>
        private bool isSipEndpointRegistered = false;
        /// <summary>
        /// Set when LogOnEx is called before the DN's EventRegistered. The EventRegistered branch
        /// of AgentEvent clears it and calls LogOn again. While set, it also stops the LogOnFailed
        /// alert after a failed relogin.
        /// </summary>
        private bool IsWaitingForRegistration = false;
        /// <summary>
        /// Set when LogOnEx is refused because the SIP endpoint is not registered. DnEvent clears
        /// it and calls LogOn on the next EventDNBackInService.
        /// </summary>
        private bool isWaitingBackInServiceToLogon = false;
        /// <summary>
        /// Set when CheckForDisasterRecoveryRestorPreferrdSiteAbility starts a switch back to the
        /// preferred site, and cleared whenever TimerTryToSwitchBackOverDR re-arms.
        /// ResetPreferredDR raises the endpoint-not-available alert only while it is set.
        /// </summary>
        private bool disasterRecoverySwitchOverInitiated;
        private bool isSIPMedia;
        private bool isSIPCluster;
        private bool isCiscoCallManagerMedia;

        private CoreOptions theCoreOptions;
        private VoiceOptions theVoiceOptions;
        private string dNMailbox;

        private string agentMailBox;
        /// <summary>
        /// Set by CheckForActiveCall before it moves to the preferred data center, and cleared at
        /// the end of ResetLocation.
        /// </summary>
        public bool clusterNodeMovingInProgress = false;
        private bool notFirstConnectTrigger = false;
        /// <summary>
        /// Read-once flag. The getter returns the stored value and then stores true, so the first
        /// read after construction or after assigning false returns false and every later read
        /// returns true. DnEvent and ProcessEventRegistered read it to skip the back-in-service
        /// alert on the first cluster connection.
        /// </summary>
        public bool NotFirstConnectTrigger
        {
            get { bool ret = this.notFirstConnectTrigger; if (!ret) notFirstConnectTrigger = true; return ret; } 
            set { notFirstConnectTrigger = value; }
        }

        public bool MustReload { get; set; }
        public bool AskReload { get; set; }

        /// <summary>
        /// One-shot timers. Each is created on first use by its Timer* method and armed with
        /// Change(dueTime, 0), so it fires once per arming. Release parks all four with Change(-1,
        /// -1) without disposing them.
        /// </summary>
        private System.Threading.Timer switchMediaVoiceDRTimer;
        private System.Threading.Timer CheckForActiveCallTimer;
        private System.Threading.Timer switchBackMediaVoiceDRTimer;
        private System.Threading.Timer checkDRByDNOutOfServiceTimer;
        /// <summary>
        /// Static, so it is shared by every instance. The ConfigVolatile getter fills it on first
        /// use from that instance's contextual config chain, and all instances then reuse that
        /// dictionary.
        /// </summary>
        private static IConfigDictionary configVolatile;

        /// <summary>
        /// Wires the per-instance collaborators and resets flags. It resolves the display
        /// formatter, the DR helper, a media state used as the last non-ACW snapshot and the
        /// reservation manager from the container, and links the reservation manager back to this
        /// instance. The registration, connection and cluster wait handles start unset.
        /// </summary>
        public MediaVoice(IUnityContainer container, Torravan.Desktop.Modules.Core.Model.Agents.IAgent agent, ILogger log, ICommandManager commandManager, IConfigurationService configurationService)
            : base(container, agent)
        {
            this.log = log.CreateChildLogger("MediaVoice");
            this.log.Debug("MediaVoice()");
            this.commandManager = commandManager;
            MustReload = false;
            AskReload = false;
            isItPossibleDRLogOff = true;
            DisplayMediaVoice = container.Resolve<IFormattedDisplayMediaVoice>();
            // Assigning false re-arms the read-once flag, so the first later read returns false.
            NotFirstConnectTrigger = false;
            this.configurationService = configurationService;
            isSipEndpointRegistered = false;
            // Every DR switchover notice from the configuration service runs RefreshCfgDN with the
            // current DN.
            configurationService.DRSwitchover += new EventHandler(configurationService_DRSwitchover);
            manualEventDNRegistered = new ManualResetEvent(false);
            ConnectedEvent = new ManualResetEvent(false);
            ClusterLoginAvailabilityEvent = new ManualResetEvent(false);
            newCapacity = new List<string>();
            // Arms the read-once failure gates, so the first out-of-service or unregistered-pair
            // alert is published.
            FirstFailure = true;
            FirstSEPFailure = true;
            clusterNodeMovingInProgress = false;
            password = "";
            // Stays true until a MediaVoiceLogOn chain reports success.
            // IsNeedToConfirmLoginInformation forces the prompt options only while it is true.
            isNeverLogOn = true;
            disasterRecovery = container.Resolve<ISIPDisasterRecovery>();
            lastNoneACWStatus = container.Resolve<IMediaState>();
            agentReservationManager = container.Resolve<IAgentReservationManager>();
            // Back-reference, so the reservation manager can reach this media.
            agentReservationManager.MediaVoice = this;
            // On switch-type places, AgentEvent later recomputes ownership from the AgentID of
            // incoming events.
            IsAgentOwner = true;
        }

        #region identity

        private bool disposed = false;
        private IConfigurationService configurationService;
        private ICommandManager commandManager;

        /// <summary>
        /// These setters raise PropertyChanged only when the value really changes, so assigning the
        /// same string, or null over null, raises nothing.
        /// </summary>
        public String LoginId
        {
            get { return loginId; }
            set { if (loginId != value) { loginId = value; OnPropertyChanged("LoginId"); } }
        }

        public String Password
        {
            get { return password; }
            set { if (password != value) { password = value; OnPropertyChanged("Password"); } }
        }

        public String Queue
        {
            get { return queue; }
            set { if (queue != value) { queue = value; OnPropertyChanged("Queue"); } }
        }

        /// <summary>
        /// Number used for DN-less SIP login. LogOnEx builds the request-uri from it and LogOffEx
        /// writes it back. The reserved side of a DR pair copies it from its peer at logon.
        /// </summary>
        public String SIPPhoneNumber
        {
            get { return sipPhoneNumber; }
            set
            {
                if (sipPhoneNumber != value)
                {
                    sipPhoneNumber = value;
                    OnPropertyChanged("SIPPhoneNumber");
                }
            }
        }
        public string SIPClusterPhoneNumber
        {
            get
            {
                return sipClusterPhoneNumber;
            }
            set
            {
                if (sipClusterPhoneNumber != value)
                {
                    sipClusterPhoneNumber = value;
                    OnPropertyChanged("SIPClusterPhoneNumber");
                }
            }
        }
        /// <summary>
        /// Fallback that LogOffEx writes as the request-uri when SIPPhoneNumber is empty.
        /// </summary>
        public String InitialSIPPhoneNumber
        {
            get { return initialSIPPhoneNumberValue; }
            set
            {
                if (initialSIPPhoneNumberValue != value)
                {
                    initialSIPPhoneNumberValue = value;
                    OnPropertyChanged("InitialSIPPhoneNumber");
                }
            }
        }



        /// <summary>
        /// Selects the SIP paths: endpoint registration checks in LogOnEx, DnEvent and
        /// ProcessEventRegistered, DR pairing in getDRPair, and DN-less login.
        /// </summary>
        public override bool IsSIPMedia
        {
            get
            {
                return isSIPMedia;
            }
            set
            {
                if (isSIPMedia != value)
                {
                    isSIPMedia = value;
                    OnPropertyChanged("IsSIPMedia");
                }
            }
        }
        /// <summary>
        /// Cluster mode changes several paths. Initialize resolves the cluster DR helper,
        /// RegisterDevice sends the cluster.dn.* properties, LogOnEx sends the cluster.agent.*
        /// properties, and channel moves go through ResetLocation.
        /// </summary>
        public bool IsSIPCluster
        {
            get
            {
                return isSIPCluster;
            }
            set
            {
                if (isSIPCluster != value)
                {
                    isSIPCluster = value;
                    OnPropertyChanged("IsSIPCluster");
                }
            }
        }


        public bool IsCiscoCallManagerMedia
        {
            get
            {
                return isCiscoCallManagerMedia;
            }
            set
            {
                if (isCiscoCallManagerMedia != value)
                {
                    isCiscoCallManagerMedia = value;
                    OnPropertyChanged("IsCiscoCallManagerMedia");
                }
            }
        }

        public String SwitchName { get; private set; }
        public CfgSwitchType SwitchType { get; private set; }

        /// <summary>
        /// Falls back to 0 when GetSwitchDBID yields null.
        /// </summary>
        public int SwitchDbid { get { return (ConfDN.GetSwitchDBID() ?? 0); } }


        private CfgDN confDNValue;
        /// <summary>
        /// Setting a DN copies its number and switch name into the display formatter and caches
        /// Switch, SwitchName and SwitchType; a switch with no type gives SwitchType 0. Assigning
        /// null only clears the stored DN and keeps the cached switch data. Clone writes
        /// confDNValue directly, which skips these steps.
        /// </summary>
        public CfgDN ConfDN
        {
            get
            {
                return confDNValue;
            }
            set
            {
                confDNValue = value;
                if (ConfDN != null)
                {
                    DisplayMediaVoice.Number = ConfDN.Number;

                    Switch = ConfDN.Switch;
                    SwitchName = Switch.Name;
                    if (Switch.Type != null)
                        SwitchType = (CfgSwitchType)Switch.Type;
                    else
                        SwitchType = 0;

                    DisplayMediaVoice.SwitchName = SwitchName;
                }
            }
        }

        public CfgSwitch Switch { get; private set; }
        #endregion

        public String AgentMailBox
        {
            get
            {
                return (this.agentMailBox);
            }
            set
            {
                this.agentMailBox = value;
            }
        }
        public String DNMailBox
        {
            get
            {
                return (this.dNMailbox);
            }
            set
            {
                this.dNMailbox = value;
            }
        }

        public ObservableCollection<String> AgentLoginId { get; set; }

        /// <summary>
        /// Queues offered at login. IsEmptyLoginQueue counts one entry or fewer as empty.
        /// </summary>
        private ObservableCollection<IFormattedObject> loginQueues;
        public ObservableCollection<IFormattedObject> LoginQueue
        {
            get { return loginQueues; }
            set { if (value != loginQueues) { loginQueues = value; OnPropertyChanged("LoginQueue"); } }
        }

        /// <summary>
        /// Server application this media connects to. Equals and GetHashCode depend on it, and
        /// SuperHASwitchOver replaces it with the server that SIPSuperHA picks.
        /// </summary>
        public CfgApplication TServer { get; set; }

        /// <summary>
        /// Gets or sets the voice service.
        /// </summary>
        /// <value>The voice service.</value>
        public IVoiceService VoiceService { get; set; }
        /// <summary>
        /// Gets or sets the IM service.
        /// </summary>
        /// <value>The IM service.</value>
        public IIMService IMService { get; set; }

        /// <summary>
        /// Collects every config key that starts with cluster.dn., strips that prefix and returns
        /// the values as user properties for BindDevice in cluster mode. For example, a key
        /// cluster.dn.foo with value bar becomes foo=bar. GetValueAsString is called with an empty
        /// default, so a key with no value becomes an empty string.
        /// </summary>
        private Torravan.Platform.Commons.Collections.KeyValueCollection CreateDNUserProperties()
        {
            IConfigManager configManager = Container.Resolve<IConfigManager>();
            Torravan.Platform.Commons.Collections.KeyValueCollection config = new Torravan.Platform.Commons.Collections.KeyValueCollection();
            foreach (string keyname in configManager.AllKeys)
            {
                if (keyname.StartsWith("cluster.dn."))
                {
                    string frg = keyname.Substring("cluster.dn.".Length);
                    config.Add(frg, configManager.GetValueAsString(keyname, ""));
                }
            }
            return config;
        }
        /// <summary>
        /// Binds the device to the channel, then blocks until the DN registration handle is set.
        /// That happens when EventRegistered is processed: by AgentEvent, or by
        /// ProcessEventRegistered in cluster mode. Binding errors are only logged, so the wait
        /// still runs and ends in a timeout. On timeout it returns quietly when messages are
        /// suppressed or in cluster mode; otherwise it throws a Timeout exception naming the DN and
        /// the media.
        /// </summary>
        public void RegisterDevice(IChannelService channelService)
        {
            try
            {
                if (log.IsInfoEnabled)
                {
                    log.InfoFormat("RegisterDevice " + LogSet);
                }
                // The handle is reset before BindDevice, so only a registration that arrives after
                // this reset releases the wait below.
                isRegistered = false;
                // Allows DR logoff again until an EventOffHook reports a call.
                IsItPossibleDRLogOff = true;
                manualEventDNRegistered.Reset();
                if (!isSIPCluster)
                {
                    channelService.BindDevice(Device, Channel);
                }
                else
                {
                    channelService.BindDevice(Device, Channel, CreateDNUserProperties());
                }
            }
            catch (Exception error)
            {
                log.Error("RegisterDevice, Exception" + LogSet, error);
            }
            // The option is in seconds; for example "10" gives a 10000 ms wait. A value that is
            // not an integer makes int.Parse throw here, outside the try block.
            int timeout = int.Parse(voiceOptions.VoiceConnectionTServerTimeout) * 1000;
            // When login errors are suppressed and DR is enabled, the wait is cut to 2000 ms
            // whatever the option says.
            if (coreOptions.BCSupressLoginErrors && disasterRecovery.IsEnabled == true)
            {
                timeout = 2000;
            }
            if (!manualEventDNRegistered.WaitOne(timeout))
            {
                string dr_info = "";
                // Only SIP or IM media with DR enabled get a site suffix in the message, naming
                // the preferred or reserved side.
                if (isSIPMedia || IsIMMediaCapacity)
                {
                    if (disasterRecovery != null && disasterRecovery.IsEnabled == true)
                    {
                        dr_info = disasterRecovery.IsPreferred ? " at Preferred Site" : " at Reserved Site";
                    }
                }
                // Suppressed or cluster media only log the failure and return normally, and the
                // caller goes on as if the DN were registered.
                if (IsMessageSuppressed() || isSIPCluster)
                {
                    log.InfoFormat("[Initialize in DR mode]Warning DN cannot be regisered, at {0} \n{1}", dr_info, LogSet);
                    return;
                }
                throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.Timeout, new object[] { ConfDN.Number + dr_info, Name });
            }
        }

        /// <summary>
        /// These three wrappers tolerate a missing DR helper: they do nothing, or return null.
        /// </summary>
        public void SetLastMediaState(IMediaState mediaState)
        {
            if (disasterRecovery != null)
            {
                disasterRecovery.RememberLastMediaState(mediaState);
            }
        }

        public IMediaState GetLastMediaState()
        {
            if (disasterRecovery != null)
            {
                return disasterRecovery.LastMediaState;
            }
            return null;
        }

        public void SetCurrent(bool enable)
        {
            if (disasterRecovery != null)
            {
                disasterRecovery.IsCurrent = enable;
            }
        }
        
        /// <summary>
        /// Raises PropertyChanged for "DR" so bindings read the DR state again; DoSwitchover and
        /// ResetPreferredDR raise the same name themselves.
        /// </summary>
        public void RefreshDR()
        {
            OnPropertyChanged("DR");
        }

        #region IMedia impl.

        /// <summary>
        /// After the base setup, cluster media resolve the cluster DR helper for this DN number and
        /// subscribe to its channel-opened and no-data-center events; Release removes the same
        /// handlers. ConfDN must be set before this call, because its Number is dereferenced here.
        /// </summary>
        override public void Initialize()
        {
            base.Initialize();
            if (isSIPCluster)
            {
                ClusterDisasterRecovery = Container.Resolve<ISIPClusterDisasterRecovery>();
                ClusterDisasterRecovery.Initialize(ConfDN.Number, this);
                ClusterDisasterRecovery.ChannelOpened += new EventHandler(ClusterDisasterRecovery_PreferredChannelOpened);
                ClusterDisasterRecovery.NoAvailableDataCenter += new EventHandler(ClusterDisasterRecovery_NoAvailableDataCenter);
            }
        }

        /// <summary>
        /// Stops all four timers with Change(-1, -1) without disposing them, then detaches the
        /// cluster handlers. It also drops the per-place options and the contextual config manager,
        /// so coreOptions and voiceOptions fall back to defaults.
        /// </summary>
        override public void Release()
        {
            base.Release();

            if (switchMediaVoiceDRTimer != null)
            {
                switchMediaVoiceDRTimer.Change(-1, -1);
            }
            if (CheckForActiveCallTimer != null)
            {
                CheckForActiveCallTimer.Change(-1, -1);
            }
            
            if (checkDRByDNOutOfServiceTimer != null)
            {
                checkDRByDNOutOfServiceTimer.Change(-1, -1);
            }
            if (switchBackMediaVoiceDRTimer != null)
            {
                switchBackMediaVoiceDRTimer.Change(-1, -1);
            }
            if (isSIPCluster)
            {
                // Removing a new delegate instance works, because delegate equality compares the
                // target and the method.
                ClusterDisasterRecovery.ChannelOpened -= new EventHandler(ClusterDisasterRecovery_PreferredChannelOpened);
                ClusterDisasterRecovery.NoAvailableDataCenter -= new EventHandler(ClusterDisasterRecovery_NoAvailableDataCenter);
                ClusterDisasterRecovery.Release();
            }
            theCoreOptions = null;
            theVoiceOptions = null;
            if (contextualConfigManager != null)
            {
                contextualConfigManager.Release();
                contextualConfigManager = null;
            }
        }
        private void configurationService_DRSwitchover(object sender, EventArgs e)
        {
            RefreshCfgDN(ConfDN);
        }

        #region IPublisher Management
        /// <summary>
        /// Supplies the next server for SuperHASwitchOver. It must be set before the
        /// reserved-server timer can fire, because that path dereferences it.
        /// </summary>
        public ISuperHA SIPSuperHA
        {
            get; set;
        }
        #endregion IPublisher Management

        #region Interim rep
        /// <summary>
        /// Whether the agent may be logged off for a DR move, which EventOnHook and EventOffHook
        /// track. For non-cluster media with DR disabled, or on the reserved site, the getter
        /// always answers true and ignores the field. Otherwise it returns the field. The setter
        /// compares with the field and, on a change, calls OnProperyChanged, which can run a
        /// pending forced switchover.
        /// </summary>
        private bool IsItPossibleDRLogOff
        {
            get
            {
                if (!isSIPCluster)
                {
                    if (!coreOptions.DisasterRecoveryEnabled || disasterRecovery.IsPreferred == false)
                    {
                        return true;
                    }
                }
                return isItPossibleDRLogOff;
                
            }
            set
            {
                if (value != isItPossibleDRLogOff)
                {
                    isItPossibleDRLogOff = value;
                    OnProperyChanged("IsItPossibleDRLogOff");
                }
            }
        }
        private bool firstFailure = false;
        private bool firstSEPFailure = false;

        public Torravan.Desktop.Modules.Voice.DisasterRecovery.ISIPDisasterRecovery disasterRecovery { get; set; }
        public ISIPClusterDisasterRecovery ClusterDisasterRecovery { get; set; }

        public IAgentReservationManager AgentReservationManager
        {
            get
            {
                return agentReservationManager;
            }
        }

        /// <summary>
        /// Read-once alert gate shared with the DR peer. A read returns true if either side's flag
        /// is set and clears both, so only the first reader of the pair sees true. Without a peer
        /// it clears and returns this side's flag. The setter arms only this side.
        /// </summary>
        public bool FirstFailure
        {
            get {
                MediaVoice peer = getDRPair() as MediaVoice;
                if (peer != null)
                {
                    if (firstFailure || peer.firstFailure)
                    {
                        firstFailure = false;
                        peer.firstFailure = false;
                        return true; 
                    }
                    return false; // was once expired
                }
                if (firstFailure == true)
                {
                    firstFailure = false;
                    return true;
                }
                return false;// was once expired
            }
            set { firstFailure= value; }
        }

        /// <summary>
        /// Same read-once gate as FirstFailure, for the alert that neither SIP endpoint of the pair
        /// is registered. EventDNOutOfService and the agent out-of-service event re-arm it.
        /// </summary>
        private bool FirstSEPFailure 
        {
            get
            {
                MediaVoice peer = getDRPair() as MediaVoice;
                if (peer != null)
                {
                    if (firstSEPFailure || peer.firstSEPFailure)
                    {
                        firstSEPFailure = false;
                        peer.firstSEPFailure = false;
                        return true;
                    }
                    return false; // was once expired
                }
                if (firstSEPFailure == true)
                {
                    firstSEPFailure = false;
                    return true;
                }
                return false;// was once expired
            }
            set { firstSEPFailure = value; }
        }


        #endregion Interim rep
        #region Display Media

        private IFormattedDisplayMediaVoice displayMediaVoiceValue;
        /// <summary>
        /// Formatter that produces Name. Setting a new non-null formatter moves the PropertyChanged
        /// subscription from the old one to the new one; null, or the same instance, is ignored.
        /// Clone hands the same formatter to the copy, so both instances subscribe to it.
        /// </summary>
        public IFormattedDisplayMediaVoice DisplayMediaVoice
        {
            get { return displayMediaVoiceValue; }
            protected set
            {
                if (value != null && value != displayMediaVoiceValue)
                {
                    if ( DisplayMediaVoice != null)
                    {
                        DisplayMediaVoice.PropertyChanged -= displayMediaVoice_PropertyChanged;
                    }
                    displayMediaVoiceValue = value;
                    DisplayMediaVoice.PropertyChanged += displayMediaVoice_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Any formatter change is reported as a Name change, because Name is read from the
        /// formatter.
        /// </summary>
        private void displayMediaVoice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Name");
        }

        public void NameFromDictionary(string nameKey, string nameTarget)
        {
            DisplayMediaVoice.NameKey = nameKey;
            DisplayMediaVoice.NameTarget = nameTarget;
        }
        #endregion

        /// <summary>
        /// The getter returns the formatted string, not the value that was set; the setter only
        /// feeds the formatter's NameMedia input.
        /// </summary>
        override public String Name
        {
            set
            {
                DisplayMediaVoice.NameMedia = value;
            }
            get
            {
                return DisplayMediaVoice.FormattedString;
            }
        }

        override public string LongName
        {
            get {
                string names = "";
                foreach (IDevice p in Device.Group.Values)
                {
                    if (string.IsNullOrEmpty(names))
                    {
                        names += p.Name;
                    }
                    else
                    {
                        names += "," + p.Name;
                    }
                }
                if (isSIPCluster && ClusterDisasterRecovery != null)
                {
                    if (!ClusterDisasterRecovery.IsMonolithCluster)
                    {
                        return names + "@" + SwitchName + ":" + ClusterDisasterRecovery.GetCurrentDataCenter(Channel).GeoLocation;
                    }
                    return names + "@" + SwitchName + ":" + ClusterDisasterRecovery.GetCurrentDataCenter(Channel).ActualGeoLocation;
                }
                return names + "@" + SwitchName; 
            }
        }
        /// <summary>
        /// AgentEvent compares it with one particular switch policy label to pick the log wording
        /// and to decide whether auto relogin applies.
        /// </summary>
        public string SwitchPolicyLabel { get; set;}

        /// <summary>
        /// Index used in the login.&lt;switch&gt;.&lt;media&gt;.&lt;index&gt;.* keys written by
        /// StoreLoginInformation and StoreTechnicalLoginInformation.
        /// </summary>
        public int InternalIndex { get; set; }

        /// <summary>
        /// Boolean form of LogOnEx; the aborted and stop-failure details are dropped.
        /// </summary>
        override public bool LogOn()
        {
            MediaCommandReturn retVal = LogOnEx();
            return retVal.IsSuccess;
        }
        /// <summary>
        /// Gated logon. Every gate before the command reports failure except the cluster endpoint
        /// wait. The gates run in order: DN registration, then SIP endpoint registration for places
        /// that are not of switch type, then a saved DR logout state, then the DR passive-site and
        /// endpoint checks. Then it may rewrite the DN's request-uri for DN-less login and runs the
        /// MediaVoiceLogOn chain, or reports the current state when logon is not possible.
        /// Exceptions are logged and turned into failure.
        /// </summary>
        override public MediaCommandReturn LogOnEx() 
        {
            MediaCommandReturn retVal = new MediaCommandReturn();
            // Before EventRegistered the request is parked; the EventRegistered branch of
            // AgentEvent calls LogOn again.
            if (!isRegistered)
            {
                log.DebugFormat("DN is not registered yet, wait for EventRegistered {0}",LogSet);
                IsWaitingForRegistration = true;
                retVal.IsSuccess = false;
                return retVal;
            }

            // Only voice-capable SIP media on a place that is not of switch type wait for the
            // endpoint here; DnEvent retries on EventDNBackInService.
            if (Agent.Place.TypePlace != TypePlace.Switch && !isSipEndpointRegistered && isSIPMedia && IsVoiceMediaCapacity)
            {
                isWaitingBackInServiceToLogon = true;
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("SIPEndpoint is not registered yet, wait for EventBackInService {0}", LogSet);
                }
                retVal.IsSuccess = false;
                return retVal;
            }
            // A saved DR state of Logout is used up here. resetDRLastState marks the saved state
            // of both DR sides empty and this call fails, so a later call goes on to log on.
            if (disasterRecovery.IsEnabled && disasterRecovery.LastMediaState.State == Status.Logout)
            {
                log.Debug("LogOn Resets last state 'LogOff' from DisasterRecovery due to Locked state from manual LogOff");
                resetDRLastState();
                retVal.IsSuccess = false;
                return retVal;
            }
            if (isSIPMedia || IsIMMediaCapacity)
            {
                if (log.IsInfoEnabled)
                    log.InfoFormat("LogOn {0}", LogSet);
                if (disasterRecovery.IsEnabled || isSIPCluster)
                {
                    // On the passive site the media is marked inactive and the logon is skipped.
                    if (disasterRecovery.IsEnabled && !disasterRecovery.IsCurrent)
                    {
                        MediaState.IsActive = false;
                        log.Debug("LogOn , Bypassed due to PassiveDR mode for site " + disasterRecovery.Site);
                        retVal.IsSuccess = false;
                        return retVal;
                    }
                    // A registered endpoint disposes the pending phone-registration timer.
                    // Otherwise the logon is parked until EventDNBackInService.
                    if (isSipEndpointRegistered)
                    {
                        if (checkDRByDNOutOfServiceTimer != null)
                        {
                            checkDRByDNOutOfServiceTimer.Dispose();
                            checkDRByDNOutOfServiceTimer = null;
                        }
                    }
                    else
                    {
                        isWaitingBackInServiceToLogon = true;
                        log.DebugFormat("LogOn Failed due to SIPRegistration Issue ... Is Registered = {0} isSipRegistered = {1}", isRegistered,isSipEndpointRegistered);
                        retVal.IsSuccess = false;
                        return retVal;
                    }
                    // On the reserved site the queue and SIP number are taken from the DR peer, so
                    // both sides log on with the same values.
                    if (disasterRecovery.IsEnabled && disasterRecovery.IsPreferred == false)
                    {
                        MediaVoice peer = getDRPair() as MediaVoice;
                        if (peer != null)
                        {
                            Queue = peer.Queue;
                            SIPPhoneNumber = peer.SIPPhoneNumber;
                        }
                    }
                    if (isSIPCluster && !isSipEndpointRegistered)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("[Cluster]LogOn Failed: Waiting for SIPRegistration : {0}", LogSet);
                        }
                        retVal.IsSuccess = true;
                        return retVal;
                    }
                    if (disasterRecovery.IsEnabled && disasterRecovery.LastMediaState.State == Status.Logout)
                    {
                        log.InfoFormat("LogOn, bypassed due to DR.SavedState {0}"+LogSet, disasterRecovery.LastMediaState.State.ToString());
                        RestoreLastState();
                        retVal.IsSuccess = false;
                        return retVal;
                    }
                }
            }
            try
            {
                log.Info("LogOn Action " + LogSet);
                // Cleanup request-uri if already existing to force extinfo to be added.
                if (IsPossibleDnLessLogin)
                {
                    // For DN-less login the request-uri is rebuilt as
                    // sip:<SIPPhoneNumber>@<host:port>, where host:port is group 3 of Pattern
                    // applied to the contact option, and then the DN is saved. For example, number
                    // 5000 and contact sip:x@h:5060 give sip:5000@h:5060. With no SIP number the
                    // request-uri is emptied. Failures are logged and logon goes on.
                    KeyValueCollection tsCollection = ConfDN.UserProperties["TServer"] as KeyValueCollection;

                    if (tsCollection != null)
                    {
                        if (!String.IsNullOrEmpty(SIPPhoneNumber))
                        {
                            try
                            {

                                string ruri = tsCollection["contact"] as string;
                                Regex regex = new Regex(Pattern, RegexOptions.IgnoreCase);
                                Match match = regex.Match(ruri);
                                if (match.Success)
                                {
                                    string hostport = match.Groups[3].ToString();
                                    log.InfoFormat("DnLessLogin request-uri:'{0}'","sip:" + SIPPhoneNumber + "@" + hostport);
                                    ((KeyValueCollection)ConfDN.UserProperties["TServer"]).Set("request-uri", "sip:" + SIPPhoneNumber + "@" + hostport);
                                    ConfDN.Save();
                                }

                            }
                            catch (Exception exp)
                            {
                                log.Error("LogOn, Exception in Sip Dn Less " + LogSet, exp);
                            }
                        }
                        else
                        {
                            try
                            {
                                log.InfoFormat("DnLessLogin request-uri is cleared");
                                ((KeyValueCollection)ConfDN.UserProperties["TServer"]).Set("request-uri", "");
                                ConfDN.Save();
                            }
                            catch (Exception exp)
                            {
                                log.Error("LogOn, Exception in Sip Dn Less " + LogSet, exp);
                            }
                        }
                    }
                }
                {
                    // While the base flag isNotLogOnAtFisrtTime is set, one logon is skipped and
                    // reported as success, and the flag is cleared.
                    if (isNotLogOnAtFisrtTime)
                    {
                        log.Debug("Not LogOn at the first time");
                        isNotLogOnAtFisrtTime = false;
                        retVal.IsSuccess = true;
                        return retVal;
                    }

                    if (IsPossibleLogOn)
                    {
                        // Work mode: with DR enabled and a saved DR state other than OutOfService
                        // the agent logs on in manual-in. Otherwise the login workmode option
                        // picks auto-in or manual-in, case-insensitively. Any other option value,
                        // or a released media, leaves Unknown.
                        WorkMode wm = WorkMode.Unknown;

                        if (IsReleased == false)
                        {
                            if (coreOptions.DisasterRecoveryEnabled && disasterRecovery.LastMediaState.State != Status.OutOfService)
                            {
                                wm = WorkMode.ManualIn;
                            }
                            else if ("auto-in".Equals(voiceOptions.LoginWorkmode.ToLower()))
                            {
                                wm = WorkMode.AutoIn;
                            }
                            else if ("manual-in".Equals(voiceOptions.LoginWorkmode.ToLower()))
                            {
                                wm = WorkMode.ManualIn;
                            }
                        }

                        log.InfoFormat("LogOn Queue:'{0}' WorkMode:'{1}' , {2}", Queue, wm.ToString(), LogSet);

                        // Arguments for the MediaVoiceLogOn chain. The commands answer through the
                        // same dictionary with ReturnCommandValue, IsAborted and RootCauseError.
                        Dictionary<string, object> args = new Dictionary<string, object>();
                        args["EnterpriseAgent"] = EntrepriseAgent;
                        args["Channel"] = Channel;
                        args["Queue"] = Queue;
                        args["WorkMode"] = wm;
                        args["Password"] = Password;
                        args["Media"] = this;

                        // A cluster logon also carries the cluster.agent.* options as extensions.
                        if (isSIPCluster)
                        {
                            var agentInfo = CreateAgentProperties();
                            args["Extensions"] = agentInfo;
                        }
                        commandManager.GetChainOfCommandByName("MediaVoiceLogOn").Execute(args);

                        // A missing or non-boolean ReturnCommandValue counts as failure.
                        if (args.ContainsKey("ReturnCommandValue"))
                        {
                            bool returnCommand = false;
                            if (Boolean.TryParse(args["ReturnCommandValue"] as string, out returnCommand))
                            {
                                // On success no login prompt is needed any more and isNeverLogOn
                                // is cleared. A logon on the preferred DR site is remembered for
                                // the later switch alert. Both DR sides are marked IsUsed, so
                                // SaveDRPeerLastState will keep a Logout state from then on.
                                if (returnCommand)
                                {
                                    IsNeedToConfirmLoginInformation = false;
                                    isNeverLogOn = false;
                                    if (!hasLoggedOnDisasterRecoveryPreferredSite)
                                    {
                                        hasLoggedOnDisasterRecoveryPreferredSite = disasterRecovery != null &&
                                                                                    disasterRecovery.IsEnabled &&
                                                                                    disasterRecovery.IsPreferred;
                                    }
                                    if (disasterRecovery != null && disasterRecovery.IsEnabled)
                                    {
                                        disasterRecovery.IsUsed = true;
                                        MediaVoice peer = getDRPair() as MediaVoice;
                                        if (peer != null && peer.disasterRecovery != null)
                                        {
                                            peer.disasterRecovery.IsUsed = true;
                                        }
                                    }
                                }
                                if (args.ContainsKey("IsAborted"))
                                {
                                    retVal.IsAborted = true;
                                }
                                // RootCauseError values -1 and 1706 mark a stopped failure. A
                                // value that is not a boxed int makes the cast throw; the error is
                                // logged and the value ignored.
                                int err = 0;
                                if (args.ContainsKey("RootCauseError"))
                                {
                                    try
                                    {
                                        err = (int)args["RootCauseError"];
                                        if (err == -1)
                                        {
                                            retVal.IsStoppedFailure = true;
                                        }
                                        if (err == 1706 )
                                        {
                                            retVal.IsStoppedFailure = true;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error("LogOnEx RootCauseError Exception" , ex);
                                    }
                                }
                                retVal.IsSuccess =  returnCommand;
                                return retVal;
                            }
                        }
                        retVal.IsSuccess = false;
                        return retVal;
                    }
                    else
                    {
                        // When logon is not possible: an out-of-service media fails. An already
                        // logged-on media succeeds, refreshes the voice mail indicator when that
                        // task is allowed, and marks itself selected.
                        log.Info("The media is not possible to log on" + LogSet);
                        if (IsOutOfService)
                        {
                            log.Info("The media is OutOfService" + LogSet);
                            retVal.IsSuccess = false;
                            return retVal;
                        }
                        else if (IsLogOff == false)
                        {
                            log.Info("The media is already LogOn" + LogSet);

                            // Query VQueue for VoiceMail indicator only for registered DN which are in login state
                            if (!IsReleased && coreOptions.Task["InteractionWorkspace.VoiceMail.canUse"] == true)
                            {
                                QueryVoiceMailState();
                            }

                            IsNeedToConfirmLoginInformation = false;
                            IsSelected = true;
                            if (!hasLoggedOnDisasterRecoveryPreferredSite)
                            {
                                hasLoggedOnDisasterRecoveryPreferredSite = disasterRecovery != null &&
                                                    disasterRecovery.IsEnabled &&
                                                    disasterRecovery.IsPreferred;
                            }
                            retVal.IsSuccess = true;
                            return retVal;
                        }
                        else
                        {
                            retVal.IsSuccess = true;
                            return retVal;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                log.Error("LogOn, Exception" + LogSet, error);
                retVal.IsSuccess = false;
                return retVal;
            }
        }

        /// <summary>
        /// Sends a user event on this DN with a gsipmwi-query key, using user event number 96 as
        /// given, to ask for the voice mail indicator. Send errors are only logged.
        /// </summary>
        private void QueryVoiceMailState()
        {
            try
            {
                var userData = CommonProperties.Create();
                userData.ThisDN = ConfDN.Number;
                userData.UserEvent = 96;
                userData.UserData = new KeyValueCollection();
                userData.UserData.Add("gsipmwi-query", "");

                var request = RequestDistributeUserEvent.Create(ConfDN.Number, userData);

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Sending VoiceMail Query for FeatureServer:\n{0}", request);
                }

                Channel.Protocol.Send(request);
            }
            catch (Exception error)
            {
                log.Error("Request Query FeatureServer Exception:", error);
            }
        }


        /**
         * Logs off the media.
         */
        override public void LogOff()
        {
            LogOffEx();
        }
        /// <summary>
        /// First restores the DN's request-uri for DN-less login: the current SIP number if set,
        /// else the initial SIP number, else it is left alone. Then an out-of-service or already
        /// logged-off media returns true without a request. Otherwise the MediaVoiceLogOff chain
        /// runs and its parsed ReturnCommandValue is returned, or true if the chain set none.
        /// Exceptions give false.
        /// </summary>
        override public bool LogOffEx() 
        {
            bool retVal = true;
            try
            {
                log.Info("LogOff" + LogSet);
                if (IsPossibleDnLessLogin)
                {
                    if (!String.IsNullOrEmpty(SIPPhoneNumber))
                    {
                        try
                        {
                            ((KeyValueCollection)ConfDN.UserProperties["TServer"]).Set("request-uri", SIPPhoneNumber);
                            ConfDN.Save();
                        }
                        catch (Exception exp)
                        {
                            log.Error("LogOff, Exception in Sip Dn Less", exp);
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(InitialSIPPhoneNumber))
                        {
                            try
                            {
                                ((KeyValueCollection)ConfDN.UserProperties["TServer"]).Set("request-uri", InitialSIPPhoneNumber);
                                ConfDN.Save();
                            }
                            catch (Exception exp)
                            {
                                log.Error("LogOff, Exception in Sip Dn Less", exp);
                            }

                        }

                    }
                }

                if (IsOutOfService)
                {
                    log.Info("The media is Out Of Service" + LogSet);
                    retVal = true;
                }
                else if (IsLogOff)
                {
                    log.Info("The media is already LogOff" + LogSet);
                    retVal = true;
                }
                else
                {
                    log.InfoFormat("LogOff Queue:'{0}', {1}", Queue, LogSet);

                    Dictionary<string, object> args = new Dictionary<string, object>();
                    args["EnterpriseAgent"] = EntrepriseAgent;
                    args["Channel"] = Channel;

                    args["Queue"] = Queue;
                    args["Password"] = Password; // For DNLess login
                    args["Media"] = this;
                    commandManager.GetChainOfCommandByName("MediaVoiceLogOff").Execute(args);

                    if (args.ContainsKey("ReturnCommandValue"))
                    {
                        bool returnCommand = false;
                        if (Boolean.TryParse(args["ReturnCommandValue"] as string, out returnCommand))
                        {
                            return returnCommand;
                        }
                    }
                }

            }
            catch (Exception error)
            {
                log.Error("LogOff, Exception" + LogSet, error);
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Set the private reservation
        /// </summary>
        override public bool Reservation()
        {
            // Reserves this place on the switch before logon. A released media, a timeout option
            // of 0 and a closed channel skip the request and return true. If the place already
            // holds the id, no request is sent. An EventError reply returns false without
            // recording the id. An exception returns true without recording it. Any other reply,
            // like an already-held id, records the id on the place.
            log.Info("Reservation: " + LogSet);
            if (IsReleased)
            {
                return true;
            }

            int timeout = coreOptions.LoginPlaceGroupReservationTimeout;
            if (timeout == 0)
            {
                if (log.IsWarnEnabled)
                {
                    log.WarnFormat("Reservation: It is skipped by option" + LogSet);
                }
                return true;
            }

            // The id is <place>@<switch>; for example place P1 on switch S gives P1@S.
            string id = string.Format("{0}@{1}", Agent.Place.ConfPlace.Name, Switch.Name);

            if (!Agent.Place.IsReserved(id))
            {
                if (Channel.State != ChannelState.Opened)
                {
                    if (log.IsWarnEnabled)
                    {
                        log.WarnFormat("Reservation: Channel is not opened" + LogSet);
                    }
                    return true;
                }

                try
                {
                    var requestReserveAgent = RequestReserveAgent.Create();
                    requestReserveAgent.ThisDN = Device.Name;
                    // The reservation is sent for the first DN of the device group when the group
                    // has any; otherwise for the device itself.
                    if (Device.Group != null && Device.Group.Values != null && Device.Group.Values.Count > 0)
                    {
                        requestReserveAgent.ThisDN = Device.Group.Values.FirstOrDefault().Name;
                    }
                    requestReserveAgent.Place = string.Format("{0}{1}", Agent.Place.ConfPlace.Name, AgentReservationManager.PrivateReservationSuffix);
                    requestReserveAgent.Timeout = timeout*1000;

                    IMessage response = Channel.Protocol.Request(requestReserveAgent);

                    if (response is EventError)
                    {
                        EventError eventError = response as EventError;
                        log.WarnFormat("Reservation: It is not possible to reserve {0}: {1}[{2}]", LogSet, eventError.ErrorMessage, eventError.ErrorCode);
                        return false;
                    }
                }
                catch (Exception exception)
                {
                    log.ErrorFormat("Reservation " + LogSet+" Exception", exception);
                    return true;
                }
            }

            Agent.Place.Reserve(id);

            return true;
        }
        #endregion

        #region media state IO

        public IConfigManager ContextualConfigManager { get { return contextualConfigManager; } }
        protected IConfigDictionary ConfigDictionaryPlace { get; set; }

        /// <summary>
        /// Builds the option view for this place. With a place dictionary, it clones the global
        /// config manager and inserts that dictionary after ConfigTasks; without one, it uses the
        /// global manager itself. coreOptions and voiceOptions are then rebuilt from it, so the
        /// place's values take precedence over the defaults. Until this runs, all option reads use
        /// the defaults.
        /// </summary>
        public void SetConfigDictionaryPlace(IConfigDictionary configDictionary) 
        {
            ConfigDictionaryPlace = configDictionary;
            if (configDictionary != null)
            {
                contextualConfigManager = Container.Resolve<IConfigManager>().Clone(LogSet).InsertAfter(configDictionary, "ConfigTasks");
            }
            else
            {
                contextualConfigManager = Container.Resolve<IConfigManager>();
            }
            theCoreOptions = CoreOptions.CreateNewInstance(ContextualConfigManager);
            theVoiceOptions = VoiceOptions.CreateNewInstance(ContextualConfigManager);
        }

        /// <summary>
        /// Stops the switchover and active-call timers, then logs out straight through
        /// AgentServiceExtensions, bypassing the command chains. It does so only when the channel
        /// is open and the initial media state is not logged off, out of service or unknown. Errors
        /// are logged.
        /// </summary>
        override public void EmergencyLogoff()
        {
            try
            {
                if (switchMediaVoiceDRTimer != null)
                {
                    switchMediaVoiceDRTimer.Change(-1, -1);
                }
                if (CheckForActiveCallTimer != null)
                {
                    CheckForActiveCallTimer.Change(-1, -1);
                }
                log.Info("EmergencyLogoff" + LogSet);
                if (Channel.State == ChannelState.Opened && InitMediaState != AgentStateType.LoggedOff
                    && InitMediaState != AgentStateType.OutOfService && InitMediaState != AgentStateType.Unknown)
                {
                    log.InfoFormat("EmergencyLogoff Queue:'{0}', {1}", Queue, LogSet);
                    AgentServiceExtensions.Logout(IdentityService, EntrepriseAgent, Channel, Queue, Password, null, null);
                }
            }
            catch (Exception error)
            {
                log.Error("EmergencyLogoff, Exception" + LogSet, error);
            }
        }
        #endregion


        #region Call Send

        /// <summary>
        /// Resolved from the container on first use and cached.
        /// </summary>
        private IDialPlanManager DialPlanManager 
        {
            get
            {
                if (dialPlanManager == null)
                {
                    dialPlanManager = Container.Resolve<IDialPlanManager>();
                }
                return dialPlanManager;
            }
        }

        /// <summary>
        /// Synchronous overload of MakeCall.
        /// </summary>
        public bool MakeCall(string phoneNumber, string location, MakeCallType makeTypeCall, 
            Torravan.Platform.Commons.Collections.KeyValueCollection userData, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, 
            string correlatorData)
        {
            return MakeCall(phoneNumber, location, makeTypeCall, 
                userData, reasons, extensions,  correlatorData, true);
        }
        /// <summary>
        /// Returns false unless the media has voice capacity. The number is stripped of characters
        /// outside the supported-chars expression, may be stored in userData under PhoneNumber (an
        /// existing key is kept; null userData is created), and is then mapped through the dial
        /// plan. A synchronous call returns true only for a Success reply. An asynchronous call
        /// returns true as soon as BeginMakeCall is issued. A null VoiceService or any exception
        /// gives false.
        /// </summary>
        public bool MakeCall(string phoneNumber, string location, MakeCallType makeTypeCall, 
            Torravan.Platform.Commons.Collections.KeyValueCollection userData, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, 
            string correlatorData, bool synchrone)
        {
            try
            {
                if (MediaCapacities.Contains("voice") != true)
                {
                    log.InfoFormat("MakeCall error, this media has not Voice capacity "+LogSet);
                    return false;
                }

                // The PhoneNumber stored in userData is the cleaned number from before the dial
                // plan rewrite.
                phoneNumber = VoiceUtils.CleanContent(phoneNumber, coreOptions.ExpressionPhoneNumberSupportedChars);

                if (voiceOptions.ContactLookupVoiceUseDialedPhoneNumber)
                {
                    if (userData != null)
                    {
                        if (userData.ContainsKey("PhoneNumber") == false)
                        {
                            userData["PhoneNumber"] = phoneNumber;
                            if (log.IsInfoEnabled)
                            {
                                log.InfoFormat("MakeCall set Key PhoneNumber '{0}'", phoneNumber);
                            }
                        }
                        else if (log.IsWarnEnabled)
                        {
                            log.Warn("MakeCall Key PhoneNumber is already exists");
                        }
                    }
                    else
                    {
                        userData = new Torravan.Platform.Commons.Collections.KeyValueCollection();
                        userData["PhoneNumber"] = phoneNumber;
                        if (log.IsInfoEnabled)
                        {
                            log.InfoFormat("MakeCall add Key PhoneNumber '{0}'", phoneNumber);
                        }
                    }

                }

                phoneNumber = DialPlanManager.ResolveDestination(phoneNumber);

                log.InfoFormat("MakeCall CallNumber '{0}' Location '{1}' , CorrelatorData '{2}'"+LogSet, phoneNumber, location, correlatorData != null ? correlatorData : "None");

                if (VoiceService != null)
                {
                    if (synchrone)
                    {
                        IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> retour = VoiceService.MakeCall(EntrepriseAgent, Channel, phoneNumber, makeTypeCall, location, userData, reasons, extensions, correlatorData);
                        if (retour.Header.State != MessageResponseState.Success)
                        {
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        if (log.IsInfoEnabled)
                        {
                            log.InfoFormat("MakeCall uses BeginMakeCall "+LogSet);
                        }
                        VoiceService.BeginMakeCall(EntrepriseAgent, Channel, phoneNumber, makeTypeCall, location, userData, reasons, extensions, null, null, correlatorData);
                    }
                    return true;
                }
                log.Error("MakeCall " + phoneNumber + " is impossible, the InteractionService is null" + LogSet);
                return false;
            }
            catch (Exception error)
            {
                log.Error("MakeCall, Exception "+LogSet, error);
                return false;
            }
        }

        /// <summary>
        /// Needs IM capacity and an IM service. The correlator overload is used only when
        /// correlatorData is not empty. Returns true once the request is issued, without waiting
        /// for a result.
        /// </summary>
        public bool MakeIM(string destination, string location, MakeCallType makeTypeCall, Torravan.Platform.Commons.Collections.KeyValueCollection userData,
            Torravan.Platform.Commons.Collections.KeyValueCollection reasons, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, string correlatorData)
        {

            try
            {
                if (MediaCapacities.Contains("im") != true)
                {
                    log.InfoFormat("MakeIM error, this media has not IM capacity " + LogSet);
                    return false;
                }

                if (IMService != null)
                {
                    if (String.IsNullOrEmpty(correlatorData))
                    {
                        log.InfoFormat("MakeIM Destination '{0}' Location '{1}'"+LogSet, destination, location);
                        IMService.MakeIM(EntrepriseAgent, Channel, destination, makeTypeCall, location, userData, reasons, extensions);
                    }
                    else
                    {
                        log.InfoFormat("MakeIM Destination '{0}' Location '{1}' CorrelatorData {2}"+LogSet, destination, location, correlatorData);
                        IMService.MakeIM(EntrepriseAgent, Channel, destination, makeTypeCall, location, userData, reasons, extensions, correlatorData);
                    }

                    return true;
                }
                log.Error("MakeIM " + destination + " is impossible, the IMService is null" + LogSet);
                return false;
            }
            catch (Exception error)
            {
                log.Error("MakeIM, Exception " + LogSet, error);
                return false;
            }
        }

        /// <summary>
        /// Sets an unconditional forward. A null or non-Success reply publishes a
        /// Channel.SetForwardError alert with the destination and returns false. Exceptions are
        /// only logged and return false, with no alert.
        /// </summary>
        override public bool SetForward(string destination)
        {

            try
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Forward To " + destination + LogSet);
                }
                IEnvelope<IAgent> result = AgentServiceExtensions.CallForwardSet(IdentityService, entrepriseAgent, Channel, destination, ForwardModeType.Unconditional, null, null);
                if (result == null || (result != null && result.Header.State != MessageResponseState.Success))
                {
                    Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertError(AlertSection.Forward)
                    {
                        Id = "Channel.SetForwardError",
                        Target = "Text",
                        Parameters = new string[] { destination }
                    });
                    return false;
                }
                return true;
            }
            catch (Exception error)
            {
                log.Error("SetForward, Exception " + LogSet, error);
                return false;
            }
        }

        /// <summary>
        /// Cancels the unconditional forward. Returns true only for a Success reply, and raises no
        /// alert on failure.
        /// </summary>
        override public bool CancelForward()
        {
            try
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("CancelForward " + LogSet);
                }
                IEnvelope<IAgent> returnedResult = AgentServiceExtensions.CallForwardCancel(IdentityService, entrepriseAgent, Channel, ForwardModeType.Unconditional, null, null);
                if (returnedResult == null)
                {
                    return false;
                }
                if (returnedResult.Header.State != MessageResponseState.Success)
                {
                    return false;
                }
                return true;
            }
            catch (Exception error)
            {
                log.Error("CancelForward, Exception " + LogSet, error);
                return false;
            }
        }

        #endregion

        #region identity

        /// <summary>
        /// Log suffix that identifies this media, for example " [Voice, AgentId:42, 5001(5001)]"
        /// for device 5001 whose group holds only itself. Cluster media append the current data
        /// center location and the endpoint URI, or "undefined" when there is none.
        /// </summary>
        override public String LogSet
        {
            get
            {
                string deviceName = "DeviceNull";
                if (Device != null)
                {
                    deviceName = Device.Name;
                }

                string name = " [" + Name + ", AgentId:" + loginId + ", " + deviceName;
                if (Device != null)
                {
                    foreach (IDevice dName in Device.Group.Values)
                    {
                        name += "(" + dName.Name + ")";
                    }
                }
                name += "]";
                if (isSIPCluster && ClusterDisasterRecovery != null && Channel != null)
                {
                    string url = "undefined";
                    if (Channel != null && Channel.Protocol != null && Channel.Protocol.Endpoint != null)
                        url = Channel.Protocol.Endpoint.Uri.ToString();
                    name += string.Format("({0} :({1}))", (ClusterDisasterRecovery.GetCurrentDataCenter(Channel).GeoLocation),url);
                }
                return name;
            }
        }
        #endregion

        #region Possible actions
        /// <summary>
        /// After-call work is always offered for this media type.
        /// </summary>
        override public bool IsItCapableAfterCallWork
        {
            get { return true; }
        }

        /// <summary>
        /// Both DND directions must be supported by the protocol on the current channel.
        /// </summary>
        override public bool IsItCapableDnd
        {
            get { return IsCapable(ProtocolAction.DndOn) && IsCapable(ProtocolAction.DndOff); }
        }

        /// <summary>
        /// Needs the canForward task, voice capacity, and protocol support for both forward set and
        /// forward cancel.
        /// </summary>
        virtual public bool IsItCapableForward
        {
            get
            {
                if (voiceOptions.Task["InteractionWorkspace.Voice.canForward"])
                {
                    if (!IsVoiceMediaCapacity)
                    {
                        return false;
                    }
                    return IsCapable(ProtocolAction.ForwardSet) && IsCapable(ProtocolAction.ForwardCancel);
                }

                return false;
            }
        }

        /// <summary>
        /// Asks the protocol service whether the channel supports an action. A released, not-owned
        /// or out-of-service media, or a missing service, answers false without asking. Exceptions
        /// are logged and answer false.
        /// </summary>
        protected bool IsCapable(ProtocolAction action)
        {
            if (IsReleased)
            {
                return false;
            }

            if (!IsAgentOwner)
            {
                return false;
            }

            if (IsOutOfService)
            {
                return false;
            }

            if (PSTService == null)
            {
                return false;
            }
            try
            {
                var ret = PSTService.IsCapable(Channel, action);
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("IsCapable {0}:{1}, {2}", action.ToString(), ret, LogSet);
                }
                return ret;
            }
            catch (Exception error)
            {
                log.Error("IsCapable " + action.ToString() + " " + LogSet + ", Exception", error);
            }
            return false;
        }

        private String forwardValue;
        /// <summary>
        /// Current forward destination, taken from ForwardChanged agent events. It is saved and
        /// restored across DR and cluster switches. An empty value makes IsItPossibleCancelForward
        /// false.
        /// </summary>
        public String Forward
        {
            get { return forwardValue; }
            protected set
            {
                if (forwardValue != value)
                {
                    forwardValue = value;
                    OnPropertyChanged("Forward");
                }
            }
        }


        private bool isItPossibleAfterCallWorkValue;
        override public bool IsItPossibleAfterCallWork
        {
            get { return isItPossibleAfterCallWorkValue; }
            protected set
            {
                if (value != isItPossibleAfterCallWorkValue)
                {
                    isItPossibleAfterCallWorkValue = value;
                    OnPropertyChanged("IsItPossibleAfterCallWork");

                    if (log.IsDebugEnabled)
                    {
                        log.Debug("Set Possible AfterCallWork:" + value + LogSet);
                    }
                }
            }
        }

        private bool isItPossibleSetForwardValue;
        /// <summary>
        /// The getter ignores the backing field: it is false when out of service and otherwise
        /// IsPossible, which always answers true. The setter only stores the value, raises
        /// PropertyChanged and logs.
        /// </summary>
        public bool IsItPossibleSetForward
        {
            get
            {
                if (IsOutOfService)
                {
                    return false;
                }
                return IsPossible(DeviceAction.ForwardSet);
            }
            protected set
            {
                if (value != isItPossibleSetForwardValue)
                {
                    isItPossibleSetForwardValue = value;
                    OnPropertyChanged("IsItPossibleSetForward");
                    log.Info("Set Possible SetForward:" + value + LogSet);
                }
            }
        }

        private bool isItPossibleCancelForwardValue;
        /// <summary>
        /// Like IsItPossibleSetForward, but it also needs a current forward destination.
        /// </summary>
        public bool IsItPossibleCancelForward
        {
            get
            {
                if (IsOutOfService)
                {
                    return false;
                }
                return IsPossible(DeviceAction.ForwardCancel) && string.IsNullOrEmpty(Forward) == false;
            }
            protected set
            {
                if (value != isItPossibleCancelForwardValue)
                {
                    isItPossibleCancelForwardValue = value;
                    OnPropertyChanged("IsItPossibleCancelForward");

                    log.Info("Set Possible CancelForward:" + value + LogSet);
                }
            }
        }
        /// <summary>
        /// Whether the DN is registered at the server. EventRegistered and EventDNBackInService set
        /// it. Each RegisterDevice clears it. An agent out-of-service event clears it, unless the
        /// event names another agent.
        /// </summary>
        private bool isRegistered;
        /// <summary>
        /// Remembers a logon on the preferred DR site. DoSwitchover shows the switched-to-backup
        /// alert once after such a logon and clears it.
        /// </summary>
        private bool hasLoggedOnDisasterRecoveryPreferredSite;


        /// <summary>
        /// Gets a value indicating whether the login is possible..
        /// </summary>
        /// <value><c>true</c> if [it possible log on]; otherwise, <c>false</c>.</value>
        override public bool IsPossibleLogOn
        {
            // Out of service, which includes Unknown, allows logon only with an open channel.
            // Otherwise logon is possible only from Logout.
            get
            {
                if (IsOutOfService)
                {
                    if (Channel == null)
                    {
                        return false;
                    }
                    else if (Channel.State == ChannelState.Opened)
                    {
                        return true;
                    }
                    return false;
                }
                return IsLogOff;
            }
        }

        override public bool IsLogOff
        {
            get
            {
                if ((Status.Logout).Equals(MediaState.State))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Unknown counts as out of service, so a media whose state was never reported is treated
        /// as down.
        /// </summary>
        override public bool IsOutOfService
        {
            get
            {
                if ((Status.OutOfService).Equals(MediaState.State) || (Status.Unknown).Equals(MediaState.State))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Every device action is treated as possible.
        /// </summary>
        protected bool IsPossible(DeviceAction action)
        {
            return true;
        }

        /// <summary>
        /// Pushes the four tracked device actions into the IsItPossible* properties. With a server
        /// array, each action's flag is read at index (int)action, so the array must reach the
        /// highest of those values. Without an array, each action gets IsPossible, which is true.
        /// </summary>
        void RefreshArePossible(bool[] arePossible)
        {
            foreach (DeviceAction action in arePossibleAction)
            {
                bool possible;
                if (arePossible != null)
                {
                    possible = arePossible[(int)action];
                }
                else
                {
                    possible = IsPossible(action);
                }

                switch (action)
                {
                    case DeviceAction.ForwardSet:
                        IsItPossibleSetForward = possible;
                        break;
                    case DeviceAction.ForwardCancel:
                        IsItPossibleCancelForward = possible;
                        break;
                    case DeviceAction.DndOff:
                        IsItPossibleDndOff = possible;
                        break;
                    case DeviceAction.DndOn:
                        IsItPossibleDndOn = possible;
                        break;
                }
            }
        }

        /// <summary>
        /// Marks all four actions possible; AgentEvent calls it when a DR media is out of service.
        /// </summary>
        void ResetPossible()
        {
            IsItPossibleSetForward = true;
            IsItPossibleCancelForward = true;
            IsItPossibleDndOff = true;
            IsItPossibleDndOn = true;
        }
        /// <summary>
        /// Reads as (login errors suppressed and DR enabled) or cluster, because &amp;&amp; binds
        /// tighter than ||.
        /// </summary>
        private bool IsMessageSuppressed()
        {
            if (coreOptions.BCSupressLoginErrors && disasterRecovery.IsEnabled == true || isSIPCluster)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Actions refreshed by RefreshArePossible, in this order.
        /// </summary>
        static readonly DeviceAction[] arePossibleAction = 
        {
                DeviceAction.ForwardSet,
                DeviceAction.ForwardCancel,
                DeviceAction.DndOff,
                DeviceAction.DndOn
        };
        #endregion

        IList<string> newCapacity;

        /// <summary>
        /// Last state seen outside after-call work. It is updated at the end of each AgentEvent,
        /// and CancelAfterCallWork replays it.
        /// </summary>
        Torravan.Desktop.Modules.Core.Model.Agents.IMediaState lastNoneACWStatus;
        private IAgentReservationManager agentReservationManager;
        /// <summary>
        /// Handles server private messages. A DR_FORCE_SWITCHOVER message copies its ReasonCode and
        /// action extensions into the DR helper and starts ForcedSwitchover, which does nothing
        /// when no action was supplied. Other messages are ignored.
        /// </summary>
        public void PrivateInfo(object sender, EventArgs e)
        {
            MessageEventArgs args = e as MessageEventArgs;

            if (args != null && args.Message != null)
            {
                EventPrivateInfo privateInfo = args.Message as EventPrivateInfo;

                if (privateInfo != null && privateInfo.PrivateMsgID == DR_FORCE_SWITCHOVER)
                {
                    KeyValueCollection data = privateInfo.Extensions;
                    if (data != null && data.ContainsKey("ReasonCode"))
                    {
                        disasterRecovery.SwitchoverReasonCode = data.GetAsString("ReasonCode");
                    }
                    if (data != null && data.ContainsKey("action"))
                    {
                        disasterRecovery.SwitchoverAction = data.GetAsString("action");
                    }
                    ForcedSwitchover();
                }
            }
        }
        /// <summary>
        /// Handles DN-level events. It first refreshes the possible-action flags, then turns server
        /// errors into alerts, then tracks on-hook, off-hook and SIP endpoint registration. Only
        /// messages whose ThisDN reads as non-null drive the state switch. Exceptions are logged
        /// and swallowed.
        /// </summary>
        public void DnEvent(IEnvelope<IDN> eventDn)
        {
            try
            {
                if (eventDn != null)
                {
                    RefreshArePossible(eventDn.Body.ActionsTransitions);
                    if (eventDn.Header.CurrentContext.msg != null)
                    {
                        log.DebugFormat("[EVENT]{0} - [DNEvent] {1} ", eventDn.Header.CurrentContext.msg.Name, LogSet);

                        IMessage message = eventDn.Header.CurrentContext.msg;

                        if (eventDn.Header.CurrentContext.msg.Name.Equals("EventError", StringComparison.OrdinalIgnoreCase))
                        {
                            EventError eventError = message as EventError;
                            if (eventError != null)
                            {
                                log.InfoFormat("[DeviceEvent] {0} ({1}) : {2}"+LogSet, message.Name, eventError.ErrorCode, eventError.ErrorMessage);
                                // Error 1706 on a switch-type place gets no alert at all.
                                bool dropMessageTranslation = false;
                                if (eventError.ErrorCode == 1706 && Agent.Place != null && Agent.Place.TypePlace == TypePlace.Switch)
                                {
                                    dropMessageTranslation = true;
                                }

                                // Before registration the error is also shown in the login
                                // section; after it, only the public alert applies.
                                if (isRegistered == false && dropMessageTranslation == false)
                                {
                                    this.Container.Resolve<IErrorCodeManager>().PublishChannelError(Name + " (" + LongName + ")", "Channel.DnErrorEvent",
                                        errorCodeManagerHelper, eventError.ErrorCode.ToString(),
                                        "TServer.Error", eventError.ErrorMessage, AlertSection.Login);
                                }

                                // For SIP media with the UseSIPEndpoint task, error 56 gets no
                                // public alert; every other error gets one unless dropped above.
                                if (isSIPMedia == false || coreOptions.Task["InteractionWorkspace.SIP.UseSIPEndpoint"] == false
                                    || eventError.ErrorCode != 56)
                                {
                                    if (dropMessageTranslation == false)
                                    {
                                        this.Container.Resolve<IErrorCodeManager>().PublishChannelError(Name + " (" + LongName + ")", "Channel.DnErrorEvent",
                                            errorCodeManagerHelper, eventError.ErrorCode.ToString(),
                                            "TServer.Error", eventError.ErrorMessage, AlertSection.Public);
                                    }
                                }
                            }
                        }
                        else
                        {
                            log.InfoFormat("[DeviceEvent] {0}"+LogSet, message.Name);
                            log.DebugFormat("::--:: {0}", message.ToString());
                        }
                        String ThisDNValue = Helper.GetPropertyAsString("ThisDN", message);
                        // isDR covers both site DR and cluster mode, which both track the
                        // endpoint.
                        bool isDR = coreOptions.DisasterRecoveryEnabled || this.isSIPCluster;
                        if (ThisDNValue != null)
                        {
                            switch (message.Name)
                            {
                                case "EventRegistered":
                                    break;
                                // Endpoint lost: DR logoff is allowed, the unregistered-pair alert
                                // is re-armed, and later logons wait for back-in-service.
                                case "EventDNOutOfService":
                                    IsItPossibleDRLogOff = true;
                                    FirstSEPFailure = true;
                                    isSipEndpointRegistered = false;
                                    break;
                                // Back in service marks the DN registered. For DR or cluster SIP
                                // or IM media it also marks the endpoint registered, turns
                                // OutOfService into Logout, and clears a DR failure with an alert.
                                // On the preferred site that is not current, with auto switch-back
                                // on, it saves the peer's state and switches back. Cluster media
                                // show an alert on every back-in-service except the first.
                                case "EventDNBackInService":
                                    isRegistered = true;
                                    if (isDR && (isSIPMedia || IsIMMediaCapacity))
                                    {
                                        isSipEndpointRegistered = true;
                                        if (MediaState.State == Status.OutOfService)
                                        {
                                            if (log.IsDebugEnabled)
                                            {
                                                log.DebugFormat("EventDNBackInService Force State Logout {0}", LogSet);
                                            }
                                            MediaState.State = Status.Logout;
                                        }
                                        if (disasterRecovery.IsEnabled)
                                        {
                                            if (disasterRecovery.HasFailed)
                                            {
                                                Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                                    {
                                                        Id = "Channel.BackInService",
                                                        Target = "Text",
                                                        Parameters = new string[] { Name }
                                                    });
                                                disasterRecovery.HasFailed = false;
                                            }
                                            if (disasterRecovery.IsPreferred && disasterRecovery.IsCurrent == false && voiceOptions.DisasterRecoveryAutoSwitchoverBack)
                                            {
                                                MediaVoice peer = getDRPair() as MediaVoice;
                                                if (peer != null && peer.MediaState.State != Status.OutOfService)
                                                {
                                                    peer.SaveDRPeerLastState();
                                                }
                                                ResetPreferredDR(this);
                                            }
                                        }
                                        if (isSIPCluster && NotFirstConnectTrigger)
                                        {
                                            Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                            {
                                                Id = "Channel.BackInService",
                                                Target = "Text",
                                                Parameters = new string[] { Name }
                                            });
                                        }
                                    }
                                    else if (isSIPMedia)
                                    {
                                        // Plain SIP media only track the endpoint and move
                                        // OutOfService to Logout.
                                        isSipEndpointRegistered = true;
                                        if (MediaState.State == Status.OutOfService)
                                        {
                                            if (log.IsDebugEnabled)
                                            {
                                                log.DebugFormat("EventDNBackInService Force State Logout {0}", LogSet);
                                            }
                                            MediaState.State = Status.Logout;
                                        }
                                    }

                                    // Resumes a logon that LogOnEx parked because the endpoint was
                                    // not registered.
                                    if (isSipEndpointRegistered && isWaitingBackInServiceToLogon)
                                    {
                                        isWaitingBackInServiceToLogon = false;
                                        if (log.IsDebugEnabled)
                                        {
                                            log.DebugFormat("DeviceEvent][AgentEvent] EventDNBackInService received when LogOn is pending, proceed to LogOn: {0}", LogSet);
                                        }
                                        LogOn();
                                    }
                                    break;
                                // On hook allows DR logoff again; the setter may then run a
                                // pending forced switchover.
                                case "EventOnHook":
                                    IsItPossibleDRLogOff = true;
                                    break;
                                case "EventOffHook":
                                    // Going off hook blocks DR logoff until on hook. In a cluster
                                    // on a reserved data center, when the preferred channel is
                                    // open, CheckForActiveCall moves back once the call has ended.
                                    IsItPossibleDRLogOff = false;
                                    if (isSIPCluster && !ClusterDisasterRecovery.GetCurrentDataCenter(Channel).IsPreferred)
                                    {
                                        if (ClusterDisasterRecovery.GetPreferredDataCenter().Channel.State == ChannelState.Opened)
                                            TimerCheckForActiveCall(null);
                                    }
                                    break;
                                default: break;
                            }
                            log.DebugFormat("Device {0} AttributeThisDN({1}); status = {2}", Device.Name, ThisDNValue, Device.State.ToString());
                        }
                    }
                }
            }
            catch (Exception error)
            {
                log.Error("[DeviceEvent], Exception", error);
            }
        }

        /// <summary>
        /// Process EventRegistered event
        /// </summary>
        void ProcessEventRegistered(EventRegistered evr)
        {
            // For cluster media this is what releases RegisterDevice. With DR, cluster or
            // reserved-server setups and SIP or IM media, the status extension decides. Status 128
            // forces OutOfService, marks the endpoint unregistered and, with DR, starts the
            // phone-registration timer. Any other status clears a DR failure, marks the endpoint
            // registered and, for an active media with a saved state, runs the DR check at once.
            // Plain SIP media toggle state from the same status.
            bool isDR = coreOptions.DisasterRecoveryEnabled || isSIPCluster;
            if (isSIPCluster)
            {
                log.Info("[Event], EventRegistered Set Event" + LogSet);
                isRegistered = true;
                if (manualEventDNRegistered != null)
                {
                    manualEventDNRegistered.Set();
                }
            }
            if (isDR || voiceOptions.ActiveReservedSipServerEnabled)
            {
                if (isSIPMedia || IsIMMediaCapacity)
                {
                    if (evr != null)
                    {
                        KeyValueCollection extensions = evr.Extensions;
                        if (extensions != null)
                        {
                            int status = extensions.GetAsInt("status");
                            if (status == 128)
                            {
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("[DisasterRecovery]EventRegistered  has State = 128 - Force State Out Of Service {0}", LogSet);
                                }
                                MediaState.State = Status.OutOfService;
                                isRegisteredWithState128 = true;
                                if (coreOptions.DisasterRecoveryEnabled)
                                {
                                    TimerCheckDRByDNOutOfService("ProcessEventRegistered");
                                }
                                isSipEndpointRegistered = false;
                                return;
                            }

                            if (disasterRecovery.HasFailed)
                            {
                                Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                    {
                                        Id = "Channel.BackInService",
                                        Target = "Text",
                                        Parameters = new string[] { Name }
                                    });
                                disasterRecovery.HasFailed = false;

                            }
                            // Reading NotFirstConnectTrigger uses up its read-once flag, so the
                            // first cluster registration shows no alert.
                            if (isSIPCluster && NotFirstConnectTrigger)
                            {
                                Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                {
                                    Id = "Channel.BackInService",
                                    Target = "Text",
                                    Parameters = new string[] { Name }
                                });
                            }
                            isSipEndpointRegistered = true;
                            if (MediaState.IsActive && disasterRecovery.LastMediaState.State != Status.OutOfService)
                            {
                                CheckDRByDNOutOfService(this);
                            }
                        }
                        // For these setups with SIP or IM media and an event, handling ends here;
                        // the block below serves only the other setups.
                        return;
                    }
                }
            }
            if (isSIPMedia && evr != null)
            {
                KeyValueCollection extensions = evr.Extensions;
                if (extensions != null)
                {
                    int status = extensions.GetAsInt("status");
                    if (status == 128 )
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("EventRegistered HasState = 128 - Force State Out Of Service {0}", LogSet);
                        }
                        // Stops the next back-in-service alert in AgentEvent, which sets this back
                        // to true after one use.
                        isAllowedBackInserviceMessage = false;
                        MediaState.State = Status.OutOfService;
                    }
                    else
                    {
                        isSipEndpointRegistered = true;
                    }
                }
            }
        }
        #region time features

        /// <summary>
        /// Sets DND feature to Off
        /// </summary>
        override public void DndOff()
        {
            // Skipped on a passive DR media. Runs the MediaVoiceDNDOff chain only when DND is both
            // supported and currently possible.
            if (!IsActionPossible())
                return;
            try
            {
                if (IsItCapableDnd && IsItPossibleDndOff)
                {
                    log.InfoFormat("SetDndOff {0}", LogSet);
                    Dictionary<string, object> args = new Dictionary<string, object>();
                    args["EnterpriseAgent"] = EntrepriseAgent;
                    args["Channel"] = Channel;
                    args["Media"] = this;

                    commandManager.GetChainOfCommandByName("MediaVoiceDNDOff").Execute(args);
                }
            }
            catch (Exception error)
            {
                log.Error("DndOff, Exception " + LogSet, error);
            }
        }

        /// <summary>
        /// Sets DND feature to On
        /// </summary>
        override public void DndOn()
        {
            // Same guard as DndOff; when DND cannot be set, it only logs why.
            if (!IsActionPossible())
                return;
            try
            {
                if (IsItCapableDnd && IsItPossibleDndOn)
                {
                    log.InfoFormat("SetDndOn {0}", LogSet);
                    Dictionary<string, object> args = new Dictionary<string, object>();
                    args["EnterpriseAgent"] = EntrepriseAgent;
                    args["Channel"] = Channel;
                    args["Media"] = this;

                    commandManager.GetChainOfCommandByName("MediaVoiceDNDOn").Execute(args);
                }
                else 
                {
                    log.DebugFormat("Warning: Impossible to set DND ON due to IsItCapableDnd = {0} and IsItPossibleDndOn = {1}",
                        IsItCapableDnd.ToString(), IsItPossibleDndOn.ToString());
                }
            }
            catch (Exception error)
            {
                log.Error("DndOn, Exception " + LogSet, error);
            }
        }

        /// <summary>
        /// Sets ready status
        /// </summary>
        override public void Ready()
        {

            // Works only on a logged-on media. It clears DND first, then runs MediaVoiceReady with
            // WorkMode Unknown and empty reasons.
            if (!IsActionPossible())
                return;
            try
            {
                log.Info("Ready()" + LogSet);
                if (IsOutOfService)
                {
                    log.Info("The media is Out Of Service" + LogSet);
                }
                else if (IsLogOff)
                {
                    log.Info("The media is LogOff" + LogSet);
                }
                else
                {
                    DndOff();
                    Dictionary<string, object> args = new Dictionary<string, object>();
                    args["EnterpriseAgent"] = EntrepriseAgent;
                    args["Channel"] = Channel;
                    args["Queue"] = Queue;
                    args["WorkMode"] = WorkMode.Unknown;
                    args["Reasons"] = new Torravan.Platform.Commons.Collections.KeyValueCollection();
                    args["Media"] = this;
                    commandManager.GetChainOfCommandByName("MediaVoiceReady").Execute(args);
                }
            }
            catch (Exception error)
            {
                log.Error("Ready, Exception" + LogSet, error);
            }
        }

        /// <summary>
        /// Sets not ready status
        /// </summary>
        override public void NotReady()
        {
            // Same guard and DND clearing as Ready, then runs MediaVoiceNotReady without reasons.
            if (!IsActionPossible())
                return;
            try
            {
                if (log.IsInfoEnabled)
                {
                    log.Info("NotReady()" + LogSet);

                }
                if (IsOutOfService)
                {
                    log.Info("The media is Out Of Service" + LogSet);
                }
                else if (IsLogOff)
                {
                    log.Info("The media is LogOff" + LogSet);
                }
                else
                {
                    DndOff();
                    Dictionary<string, object> args = new Dictionary<string, object>();
                    args["EnterpriseAgent"] = EntrepriseAgent;
                    args["Channel"] = Channel;
                    args["Queue"] = Queue;
                    args["WorkMode"] = WorkMode.Unknown;
                    args["Media"] = this;
                    commandManager.GetChainOfCommandByName("MediaVoiceNotReady").Execute(args);
                }
            }
            catch (Exception error)
            {
                log.Error("NotReady, Exception " + LogSet, error);
            }
        }

        /// <summary>
        /// Maps a configured not-ready action code name to its code; an unknown name gives an empty
        /// string. SetMediaState uses it to replay a saved action-code state.
        /// </summary>
        private string GetActionCodeFromName(string name)
        {
            foreach (CfgActionCode ac in Agent.NotReadyActionCodes)
            {
                if (ac.Name.Equals(name))
                {
                    return ac.Code;
                }
            }
            return "";
        }


        /// <summary>
        /// Action-code form. The code's work mode, reasons and extensions come from the agent's
        /// not-ready codes and are sent with MediaVoiceNotReady. A null code keeps WorkMode Unknown
        /// and sends no reasons.
        /// </summary>
        override public void NotReady(string actionCode)
        {
            if (!IsActionPossible())
                return;
            try
            {
                if (log.IsInfoEnabled)
                {
                    log.Info("NotReady('" + actionCode + "')" + LogSet);

                }
                if (IsOutOfService)
                {
                    log.Info("The media is Out Of Service" + LogSet);
                }
                else if (IsLogOff)
                {
                    log.Info("The media is LogOff" + LogSet);
                }
                else
                {
                    IActionCodeManager actionCodeManager = Container.Resolve<IActionCodeManager>();
                    IActionCodeUtil actionCodeUtil = actionCodeManager.GetActionCodeUtil(actionCode, Agent.NotReadyActionCodes) ;
                    DndOff();
                    Dictionary<string, object> args = new Dictionary<string, object>();
                    args["EnterpriseAgent"] = EntrepriseAgent;
                    args["Channel"] = Channel;
                    args["Queue"] = Queue;
                    args["WorkMode"] = WorkMode.Unknown;
                    args["Media"] = this;
                    if (actionCode != null)
                    {
                        args["WorkMode"] = actionCodeUtil.WorkMode;
                        args["Reasons"] = actionCodeUtil.Reasons;
                        args["Extensions"] = actionCodeUtil.Extensions;
                    }
                    commandManager.GetChainOfCommandByName("MediaVoiceNotReady").Execute(args);
                }
            }
            catch (Exception error)
            {
                log.Error("NotReady('" + actionCode + "', Exception " + LogSet, error);
            }
        }

        /// <summary>
        /// Sets not ready After call work status
        /// </summary>
        override public void NotReadyAfterCallWork()
        {

            // Same as NotReady, but asks for the AfterCallWork work mode.
            if (!IsActionPossible())
                return;
            try
            {
                log.Info("NotReadyAfterCallWork()" + LogSet);


                if (IsOutOfService)
                {
                    log.Info("The media is Out Of Service" + LogSet);
                }
                else if (IsLogOff)
                {
                    log.Info("The media is LogOff" + LogSet);
                }
                else
                {
                    DndOff();
                    Dictionary<string, object> args = new Dictionary<string, object>();
                    args["EnterpriseAgent"] = EntrepriseAgent;
                    args["Channel"] = Channel;
                    args["Queue"] = Queue;
                    args["WorkMode"] = WorkMode.AfterCallWork;
                    args["Media"] = this;
                    commandManager.GetChainOfCommandByName("MediaVoiceNotReady").Execute(args);


                }
            }
            catch (Exception error)
            {
                log.Error("NotReadyAfterCallWork, Exception " + LogSet, error);
            }
        }

        #endregion

        #region Enterprise Event
        /// <summary>
        /// On SIP or IM media with DR enabled, a media that is not active (the passive site)
        /// refuses state changes; all other media allow them.
        /// </summary>
        private bool IsActionPossible()
        {
            if (IsSIPMedia || IsIMMediaCapacity)
            {
                if (disasterRecovery.IsEnabled && !MediaState.IsActive)
                {
                    log.Debug("Action declined due to PassiveDR mode for the site " + disasterRecovery.Site);
                    return false;
                }
            }
            return true;
        }

        private void RefreshCfgDN(CfgDN dn)
        {
            if (coreOptions.DisasterRecoveryEnabled)
            {
                dn = configurationService.RetrieveObject<CfgDN>(new CfgDNQuery { Dbid = dn.DBID });
            }
        }

        #region IMedia Implementation
        /// <summary>
        /// Same prefix scan as CreateDNUserProperties, for cluster.agent.* keys; the result goes
        /// out as logon extensions.
        /// </summary>
        private KeyValueCollection CreateAgentProperties()
        {
            IConfigManager configManager = Container.Resolve<IConfigManager>();
            KeyValueCollection config = new KeyValueCollection();
            foreach (string keyname in configManager.AllKeys)
            {
                if (keyname.StartsWith("cluster.agent."))
                {
                    string frg = keyname.Substring("cluster.agent.".Length);
                    config.Add(frg, configManager.GetValueAsString(keyname, ""));
                }
            }
            return config;
        }

        private bool isNeverLogOn { get; set; }
        override public bool IsSelectable 
        { 
            // True when the agent may deactivate this media: the voice option for voice capacity,
            // or the IM option for IM capacity. False with neither capacity.
            get 
            {
                bool ret = false;

                if (IsVoiceMediaCapacity)
                {
                    ret = voiceOptions.LoginVoiceCanUnactivateChannel;
                }
                if (IsIMMediaCapacity)
                {
                    ret = ret || voiceOptions.LoginIMCanUnactivateChannel;
                }
                return ret;
            }
        }

        /// <summary>
        /// False once released. Otherwise DN-less login must be possible and the media must carry
        /// voice.
        /// </summary>
        public bool IsPossibleDnLessLogin
        {
            get
            {
                if (IsReleased)
                {
                    return false;
                }
                return IsPossible(MediaVoiceAction.DnLessLogin) && IsVoiceMediaCapacity;
            }
        }
        /// <summary>
        /// Determines whether the specified media voice action is possible.
        /// </summary>
        /// <param name="mediaVoiceAction">The media voice action.</param>
        /// <returns>
        /// 	<c>true</c> if the specified media voice action is possible; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPossible(MediaVoiceAction mediaVoiceAction)
        {
            // DN-less login is allowed when the prompt option is on and either the media is a
            // cluster, or it is SIP and its DN's TServer section has a contact that Pattern
            // matches. A missing section, a missing contact or an unmatched contact is logged as
            // an error. Every other action is not possible.
            switch (mediaVoiceAction)
            {
                case MediaVoiceAction.DnLessLogin:

                    if (voiceOptions.LoginVoicePromptDnLessPhoneNumber && IsSIPCluster)
                    {
                        return true;
                    }
                    if (voiceOptions.LoginVoicePromptDnLessPhoneNumber && IsSIPMedia)
                    {
                        KeyValueCollection tsCollection = ConfDN.UserProperties["TServer"] as KeyValueCollection;

                        if (tsCollection != null)
                        {
                            string ruri = tsCollection["contact"] as string;
                            if (!string.IsNullOrEmpty(ruri))
                            {
                                Regex regex = new Regex(Pattern, RegexOptions.IgnoreCase);

                                Match match = regex.Match(ruri);

                                if (match.Success)
                                {
                                    return true;
                                }
                                else
                                {
                                    log.ErrorFormat("IsPossibleDnLessLogin format of contact is not correct {0} {1}", ruri, LogSet);
                                }

                            }
                            else
                            {
                                log.ErrorFormat("IsPossibleDnLessLogin no propertie contact {0}", LogSet);
                            }
                        }
                        else
                        {
                            log.ErrorFormat("IsPossibleDnLessLogin no section TServer {0}", LogSet);
                        }
                    }

                    return false;

                default:
                    return false;
            }
        }

        /// <summary>
        /// One queue or fewer counts as empty; for example two queues give false.
        /// </summary>
        public bool IsEmptyLoginQueue
        {
            get
            {
                if (LoginQueue != null && LoginQueue.Count > 1)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Stores the login choices under login.&lt;switch&gt;.&lt;case&gt;.&lt;index&gt;.*. The
        /// case is voice for voice capacity, im for IM only, and voice.im when the media has
        /// neither. For switch SW and index 0, the selection goes to
        /// login.SW.voice.0.dn-isselected. Queue and agent login are stored only for a selected
        /// media, and null becomes an empty string. In cluster mode the recent phone number is
        /// stored only when storing is enabled and no fixed number is configured; otherwise it is
        /// cleared.
        /// </summary>
        override public void StoreLoginInformation()
        {
            string mediaCase = "";
            if (IsVoiceMediaCapacity)
            {
                mediaCase = "voice";

                if (IsPossibleDnLessLogin)
                {
                    voiceOptions["login." + SwitchName + ".voice." + InternalIndex + ".dn-sip-phone-number"] = SIPPhoneNumber == null ? "" : SIPPhoneNumber;
                }
            }
            else if (IsIMMediaCapacity)
            {
                mediaCase = "im";
            }
            else
            {
                mediaCase = "voice.im";
            }

            voiceOptions["login." + SwitchName + "." + mediaCase + "." + InternalIndex + ".dn-isselected"] = IsSelected.ToString();
            if (isSIPCluster)
            {
                if (voiceOptions.LoginSIPClusterStoreRecentPhoneNumber 
                    && string.IsNullOrEmpty(voiceOptions.LoginSIPClusterPhoneNumber))
                {
                    voiceOptions.SetLoginSIPClusterRecentPhoneNumber(SwitchName, this.SIPClusterPhoneNumber);
                }
                else
                {
                    voiceOptions.SetLoginSIPClusterRecentPhoneNumber(SwitchName, "");
                }
            }
            if (IsSelected)
            {
                voiceOptions["login." + SwitchName + "." + mediaCase + "." + InternalIndex + ".dn-queue"] = Queue == null ? "" : Queue;
                voiceOptions["login." + SwitchName + "." + mediaCase + "." + InternalIndex + ".dn-agent-login"] = LoginId == null ? "" : LoginId;
            }
        }


        /// <summary>
        /// Stores the login information in a volatile way which are valid only for this session and user.
        /// </summary>
        protected IConfigDictionary ConfigVolatile
        {
            // Looks up the dictionary named ConfigVolatile in the contextual chain. The result
            // goes into the static field and is shared by all instances. A failed lookup leaves
            // null, so the next read tries again.
            get
            {
                if (configVolatile == null)
                {
                    configVolatile = contextualConfigManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigVolatile");
                }

                return configVolatile;
            }
        }

        /// <summary>
        /// Same keys as StoreLoginInformation under a login.technical. prefix, written to the
        /// volatile dictionary so they last for the session only. The cluster phone number is not
        /// stored here.
        /// </summary>
        override public void StoreTechnicalLoginInformation()
        {

            string mediaCase = "";
            if (IsVoiceMediaCapacity)
            {
                mediaCase = "voice";

                if (IsPossibleDnLessLogin)
                {
                    ConfigVolatile["login.technical." + SwitchName + ".voice." + InternalIndex + ".dn-sip-phone-number"] = SIPPhoneNumber == null ? "" : SIPPhoneNumber;
                }
            }
            else if (IsIMMediaCapacity)
            {
                mediaCase = "im";
            }
            else
            {
                mediaCase = "voice.im";
            }
            ConfigVolatile["login.technical." + SwitchName + "." + mediaCase + "." + InternalIndex + ".dn-isselected"] = IsSelected.ToString();
            if (IsSelected)
            {
                ConfigVolatile["login.technical." + SwitchName + "." + mediaCase + "." + InternalIndex + ".dn-queue"] = Queue == null ? "" : Queue;
                ConfigVolatile["login.technical." + SwitchName + "." + mediaCase + "." + InternalIndex + ".dn-agent-login"] = LoginId == null ? "" : LoginId;
            }



        }

        public void ConnectUsingFQDNResolution()
        {
        }

        public override string Type
        {
            get
            {
                return "MediaVoice";
            }
        }

        override public IList<string> MediaCapacities
        {
            get
            {
                return newCapacity;
            }
        }

        /// <summary>
        /// Snapshot of the login fields as a new dictionary. Site is added only when the DR helper
        /// has one, and SIPClusterPhoneNumber only for cluster media.
        /// </summary>
        override public IDictionary<string, object> LoginInformation
        {
            get
            {
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("LoginId", LoginId);
                parameters.Add("SIPPhoneNumber", SIPPhoneNumber);
                parameters.Add("Queue", Queue);
                parameters.Add("Password", Password);
                parameters.Add("Switch", SwitchName);
                if (disasterRecovery != null && string.IsNullOrEmpty(disasterRecovery.Site) == false)
                {
                    parameters.Add("Site", disasterRecovery.Site);
                }
                if (isSIPCluster)
                {
                    parameters.Add("SIPClusterPhoneNumber", SIPClusterPhoneNumber);
                }
                return parameters;
            }
        }

        /// <summary>
        /// Builds a fresh instance through the constructor, so it has its own wait handles, flags
        /// and event subscriptions, then copies the login and configuration fields.
        /// DisplayMediaVoice, LoginQueue, AgentLoginId, Device and MediaState are shared
        /// references, while the DR helper is cloned. ConfDN is written to the field directly,
        /// which skips the setter. Channel and the cluster helper are not copied.
        /// </summary>
        override public IMedia Clone()
        {
            MediaVoice clone = new MediaVoice(Container, Agent, log, this.commandManager, this.configurationService);

            clone.DisplayMediaVoice = DisplayMediaVoice;
            clone.InternalIndex = InternalIndex;
            clone.IsAvailbleMedia = IsAvailbleMedia;
            clone.IsSelected = IsSelected;
            clone.LoginId = this.loginId;
            clone.AgentMailBox = this.AgentMailBox;
            clone.DNMailBox = this.DNMailBox;
            clone.Password = this.Password;
            clone.Queue = this.Queue;
            clone.LoginQueue = LoginQueue;
            
            foreach (string mediaCapacity in MediaCapacities)
            {
                clone.AddMediaCapacity(mediaCapacity);
            }

            clone.AgentLoginId = AgentLoginId;
            clone.TServer = TServer;
            clone.confDNValue = ConfDN;
            clone.Switch = Switch;
            clone.SwitchType = SwitchType;
            clone.SwitchName = SwitchName;
            clone.Device = Device;
            clone.IsSIPMedia = IsSIPMedia;
            clone.IsCiscoCallManagerMedia = IsCiscoCallManagerMedia;
            clone.InitialSIPPhoneNumber = InitialSIPPhoneNumber;
            clone.SIPPhoneNumber = SIPPhoneNumber;
            clone.MediaState = this.MediaState;
            clone.disasterRecovery = this.disasterRecovery.Clone();
            clone.SwitchPolicyLabel = this.SwitchPolicyLabel;
            // Rebuilds the option view from the same place dictionary, so the clone gets its own
            // contextual config manager and option objects.
            clone.SetConfigDictionaryPlace(this.ConfigDictionaryPlace);

            clone.IsSIPCluster = this.IsSIPCluster;
            clone.SIPClusterPhoneNumber = this.SIPClusterPhoneNumber;
            return clone;
        }

        override public IAgent EntrepriseAgent
        {
            get
            {
                return entrepriseAgent;
            }
            set
            {
                entrepriseAgent = value;
            }
        }

        public bool IsVoiceMediaCapacity
        {
            get
            {
                return IsMediaCapacity("voice");
            }
        }

        public bool IsIMMediaCapacity
        {
            get
            {
                return IsMediaCapacity("im");
            }
        }

        /// <summary>
        /// Compares queue, login ID and password, but only for fields that are non-null here, so a
        /// null field on this side matches anything. A media that is not an IMediaVoice never
        /// matches.
        /// </summary>
        override public bool IsSameLoginInformation(IMedia media)
        {
            IMediaVoice mediaVoice = media as IMediaVoice;

            if (mediaVoice == null)
            {
                return false;
            }

            if (Queue != null && false == Queue.Equals(mediaVoice.Queue))
            {
                return false;
            }

            if (loginId != null && false == loginId.Equals(mediaVoice.LoginId))
            {
                return false;
            }

            if (Password != null && false == Password.Equals(mediaVoice.Password))
            {
                return false;
            }

            return true;
        }

        // Override to correctly compare two media instance
        public override bool Equals(object obj)
        {
            // Two voice media are equal when they use the same server DBID, the other reports this
            // media's capacities through IsMediaCapacities, and they share the DN number. TServer
            // and ConfDN must be set on both.
            IMediaVoice mediaVoice = obj as IMediaVoice;

            if (mediaVoice != null)
            {
                if (TServer.DBID.Equals(mediaVoice.TServer.DBID)
                    && mediaVoice.IsMediaCapacities(MediaCapacities.ToArray())
                    && mediaVoice.ConfDN.Number.Equals(ConfDN.Number))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// XOR of the hash of the server object and the hash of the capacity list.
        /// </summary>
        override public int GetHashCode()
        {
            return TServer.GetHashCode() ^ MediaCapacities.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Set when EventRegistered is processed; RegisterDevice resets it and waits on it. Dispose
        /// closes it.
        /// </summary>
        private ManualResetEvent manualEventDNRegistered;
        private IAgent entrepriseAgent;
        private IConfigManager contextualConfigManager;
        private IDialPlanManager dialPlanManager;
        private bool isItPossibleDRLogOff = false;

        #region NodeSelection
        /// <summary>
        /// Arms the reserved-server timer once per outage. When no timer is pending, it creates the
        /// timer if needed, clears the expired flag and starts a one-shot wait of
        /// ActiveReservedSipServerTimeout seconds; for example 30 gives 30000 ms. Calls while the
        /// timer is pending do nothing. Monitor.Enter with lockWasTaken and the finally block
        /// behave like a lock statement.
        /// </summary>
        public void SetTimerSuperHA()
        {
            
            bool lockWasTaken = false;
            object temp = timersuperHALock;

            try
            {
                Monitor.Enter(temp, ref lockWasTaken);
                if (isExpiredTimerSuperHA == true)
                {
                   if (TimerSuperHA == null) TimerSuperHA = new System.Threading.Timer(SwitchSuperHA);
                   if (log.IsDebugEnabled) log.DebugFormat ("[SuperHA]Timer set for Switchover for {0} Seconds ",voiceOptions.ActiveReservedSipServerTimeout);

                   isExpiredTimerSuperHA = false;
                   TimerSuperHA.Change((int)voiceOptions.ActiveReservedSipServerTimeout * 1000, 0);

                }
              

            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(temp);
                }
            }
        }
        private System.Threading.Timer TimerSuperHA = null;
        
        private delegate void SwitchSuperHADelegate(object state);
        /// <summary>
        /// Timer callback. On another thread it re-posts itself to the UI dispatcher and returns.
        /// On the dispatcher it marks the timer expired under the lock, so a later close can re-arm
        /// it, and then runs the switchover.
        /// </summary>
        private void SwitchSuperHA(object state)
        {
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Send, new SwitchSuperHADelegate(SwitchSuperHA), state);
                return;        
            }
            bool lockWasTaken = false;
            object temp = timersuperHALock;

            try
            {
                Monitor.Enter(temp, ref lockWasTaken);
                isExpiredTimerSuperHA = true;

            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(temp);
                }
            }
            SuperHASwitchOver();
        }

        /// <summary>
        /// Detaches this DN from the current channel and tears the channel down. The voice service
        /// drops the channel only when no device is still bound to it. The channel is closed,
        /// disconnected and disposed, and Channel is set to null. The DN is then unregistered from
        /// the desktop channel manager, using the channel reference kept before the null
        /// assignment.
        /// </summary>
        private void ReleaseChannel()
        {
            IChannelService channelService = Agent.EntrepriseService.Resolve<IChannelService>("channelService");
            if (channelService != null)
            {
                log.InfoFormat("UnbindDevice " + LogSet);
                channelService.UnbindDevice(Device, Channel);

                IClientChannel activeChannel = Channel;
                IDevice[] devices = ((Torravan.Enterprise.Model.Channel.IChannelManager)channelService).ListDevices(activeChannel.Name);
                if (devices == null || (devices != null && devices.Count() == 0))
                {
                    if (VoiceService != null)
                    {
                        VoiceService.RemoveChannel(activeChannel);
                    }
                }
                Channel.Close();
                ((Torravan.Enterprise.Model.Channel.IChannelManager)channelService).Disconnect(Channel);
                Channel.Dispose();
                Channel = null;
                Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager channelManager = Container.Resolve<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>();
                channelManager.Unregister(activeChannel.Name, ConfDN.Number);

            }
        }
        /// <summary>
        /// Counterpart of ReleaseChannel. It registers a channel for the current TServer and DN,
        /// attaches the protocol handlers, adds it to the voice service and registers this media
        /// for interactions. The channel is not opened here.
        /// </summary>
        private void InitializeChannel()
        {
            IInteractionManager interactionManager = Container.Resolve<IInteractionManager>();
            Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager channelManager = Container.Resolve<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>();
            IChannelService channelService = Agent.EntrepriseService.Resolve<IChannelService>("channelService");
            if (channelService != null)
            {
                log.DebugFormat("InitializeChannel  {0}@{1}",ConfDN.Number, TServer.Name);
                IClientChannel activeChannel = channelManager.Register(TServer, ConfDN.Number);
                Channel = activeChannel;
                MediaVoiceHelper.AddESDKProtocol(activeChannel, this, log);
                VoiceService.AddChannel(Channel);
                interactionManager.Register(this);
            }
        }

        /// <summary>
        /// Moves to another server when the reserved-server feature is on and the channel is still
        /// not open. It unregisters interactions, releases the channel, marks the media
        /// OutOfService, takes the next TServer from SIPSuperHA, announces the change and builds a
        /// new channel. It then opens the channel and waits on ConnectedEvent with no timeout. If
        /// the channel is open afterwards, the DN is registered again, which can itself wait or
        /// throw.
        /// </summary>
        private void SuperHASwitchOver()
        {

            if (voiceOptions.ActiveReservedSipServerEnabled == false || Channel.State == ChannelState.Opened)
            {
                return;
            }

            IInteractionManager interactionManager = Container.Resolve<IInteractionManager>();
            log.DebugFormat("[SuperHA]Channel State {0} SuperHASwitchover begins old  TServer={1}",Channel.State.ToString(),TServer.Name);

            if (ChannelState.Opened.Equals(Channel.State) == false)
            {
                log.Debug("[SuperHA]Timer expired All opened interactions became invalid, attempting to change the Channel");
                interactionManager.Unregister(this);
                ReleaseChannel();

                MediaState.State = Status.OutOfService;
               
                TServer = SIPSuperHA.SuperSwitchover();
                log.DebugFormat ("[SuperHA]Switchover  {0} ",TServer.Name);

                this.OnActiveChannelChanged();
                InitializeChannel();


                ConnectedEvent.Reset();
                Channel.OpenStraightWay();
                ConnectedEvent.WaitOne();

                if (ChannelState.Opened.Equals(Channel.State))
                {
                    IChannelService channelService = Agent.EntrepriseService.Resolve<IChannelService>("channelService");
                    if (channelService != null)
                    {
                        // Register DN.
                        RegisterDevice(channelService);
                    }
                }
            }
        }
        /// <summary>
        /// Reacts to a data-center channel opening. A null sender is rejected. If the new channel
        /// differs from the current one and the current one is open with a working agent, then on a
        /// preferred current center the newcomer is closed and ignored. On a reserved one the state
        /// and forward are saved, and the agent is logged off and the device unbound; during a call
        /// it is set NotReady and the move is left to CheckForActiveCall. Otherwise the media moves
        /// via ResetLocation.
        /// </summary>
        public void ClusterDisasterRecovery_PreferredChannelOpened(object sender, EventArgs e)
        {
            IClientChannel actualChannel = sender as IClientChannel;
            var ea = e as ConnectionAvailableEventArgs;
            bool isPreferred = false;
            if (ea != null)
            {
                // For a monolith cluster, preferred means the event's actual location equals the
                // preferred data center's location. Otherwise it is the flag of the data center
                // that owns the channel. Without ConnectionAvailableEventArgs it stays false and
                // only affects the log.
                if (ClusterDisasterRecovery.IsMonolithCluster)
                {
                    isPreferred = (ClusterDisasterRecovery.GetPreferredDataCenter().GeoLocation == ea.ActualGeoLocation);
                }
                else
                {
                    isPreferred = ClusterDisasterRecovery.GetCurrentDataCenter(actualChannel).IsPreferred;
                }
            }

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("[Cluster]Opened_{0}_WorkingChannel at Location:{1}",
                    isPreferred ? "PREFERRED" : "RESERVED",
                    ClusterDisasterRecovery.GetCurrentDataCenter(actualChannel).GeoLocation);
            }

            if (actualChannel == null)
            {
                log.ErrorFormat("[Cluster]SwitchoverLocation: current DataCenter does not have Channel defined...");
                return;
            }

            if (Channel != actualChannel)
            {
                log.ErrorFormat("[Cluster]current channelState is:{0} ; MediaState:{1}", Channel.State.ToString(), MediaState.State.ToString());

                IChannelService channelService = Agent.EntrepriseService.Resolve<IChannelService>("channelService");
                if (Channel.State == ChannelState.Opened && MediaState.State != Status.OutOfService)
                {
                    if (ClusterDisasterRecovery.GetCurrentDataCenter(Channel).IsPreferred)
                    {
                        log.DebugFormat("[Cluster]Preferred Channel is opened , close unused reserved from location:{0}...",
                            ClusterDisasterRecovery.GetCurrentDataCenter(actualChannel));
                        actualChannel.Close();
                        return;
                    }
                    else
                    {
                        log.DebugFormat("[Cluster]It is {0} POSSIBLE to logOff",IsItPossibleDRLogOff? "" : "NOT");
                        if (!ClusterDisasterRecovery.GetCurrentDataCenter(Channel).IsPreferred)
                        {
                            ClusterDisasterRecovery.RememberLastMediaState(MediaState);
                            ClusterDisasterRecovery.RememberLastForward(Forward);
                        }

                        if(IsItPossibleDRLogOff)
                        {
                            log.Debug("[Cluster]LogOff()");
                            LogOff();
                        }
                        else
                        {
                            log.Debug("[Cluster]Set NotReady() and waiting for call to complete");
                            NotReady();
                            TimerCheckForActiveCall(null);
                            return;
                        }
                        log.Debug("[Cluster]UnbindDevice()");
                        channelService.UnbindDevice(base.Device, Channel);
                    }
                }
            }
            log.DebugFormat("[Cluster]Channel is opened {0}, Move to this Chanel...",actualChannel.Protocol.Endpoint.Uri.ToString());

            ResetLocation(ClusterDisasterRecovery.GetCurrentDataCenter(actualChannel));
        }
        /// <summary>
        /// Only a media whose state was never reported becomes OutOfService. It then releases
        /// waiters on ClusterLoginAvailabilityEvent and sets NotFirstConnectTrigger, so the next
        /// back-in-service alert is shown.
        /// </summary>
        private void ClusterDisasterRecovery_NoAvailableDataCenter(object sender, EventArgs e)
        {
            if (MediaState.State == Status.Unknown)
            {
                MediaState.State = Status.OutOfService;
                MediaState.ActionCode = "";
                NotFirstConnectTrigger = true; 
                ClusterLoginAvailabilityEvent.Set();
            }
        }

        /// <summary>
        /// Moves straight to the preferred data center, logging off and unbinding first; it returns
        /// early when already on that channel.
        /// </summary>
        private void SwitcBackOverToPreferred()
        {
            if (Channel == ClusterDisasterRecovery.GetPreferredDataCenter().Channel)
                return;
            LogOff();
            IChannelService channelService = Agent.EntrepriseService.Resolve<IChannelService>("channelService");
            channelService.UnbindDevice(base.Device, Channel);
            ResetLocation(ClusterDisasterRecovery.GetPreferredDataCenter());
        }

        /// <summary>
        /// Moves this media onto a data center's channel and binds the device again. The Closed
        /// handler is removed before the swap and added again at the end, so it is attached only to
        /// the channel in use. The old channel is closed if still open. On a reserved center of a
        /// non-monolith cluster, it starts single-center checking of the preferred center unless
        /// that is already running. The media is set to Logout and listeners are told the channel
        /// changed.
        /// </summary>
        private void ResetLocation(ISIPClusterDataCenter dc)
        {
            IClientChannel availableChannel = dc.Channel;
            log.DebugFormat("[Cluster]MovingToNewChannel: channel is available on {0} location...", dc.GeoLocation);
            IChannelService channelService = Agent.EntrepriseService.Resolve<IChannelService>("channelService");
            Channel.Closed -= new EventHandler(ActiveChannel_Closed);
            if (availableChannel != Channel)
            {
                if (Channel.State == ChannelState.Opened)
                {
                    log.DebugFormat("[Cluster]Closing current channel at location:{0}", ClusterDisasterRecovery.GetCurrentDataCenter(Channel).GeoLocation);
                    Channel.Close();
                }
                else
                {
                    log.DebugFormat("[Cluster]Current channel is closed co switch to location:{0}", dc.GeoLocation);
                }
                Channel = availableChannel;
                OnPropertyChanged("LongName");
                log.DebugFormat("[Cluster]DataCenter is changed to use location:{0}...", dc.GeoLocation);
            }
            else
            {
                log.DebugFormat("[Cluster]Keep: DataCenter is continued {0}...", dc.GeoLocation);
            }


            // monitoring channels
            if (!ClusterDisasterRecovery.IsMonolithCluster)
            {
                if (!dc.IsPreferred)
                {
                    ISIPClusterDataCenter pdc = ClusterDisasterRecovery.GetPreferredDataCenter();
                    if (!pdc.IsInProgress)
                    {
                        log.DebugFormat("[Cluster]New Channel is located on Reserved DC. Start pinging Preferred DC : {0}...", pdc.GeoLocation);
                        pdc.StartSingleDatacenterConnectionChecking();
                    }
                    else
                    {
                        log.DebugFormat("[Cluster]New Channel is located on Reserved DC. Continue pinging Preferred DC : {0}...", pdc.GeoLocation);
                    }
                }
            }

            MediaState.State = Status.Logout;
            Channel.Closed += new EventHandler(ActiveChannel_Closed);
            MediaVoiceHelper.AddESDKProtocol(Channel, this, log);
            VoiceService.AddChannel(Channel);
            channelService.BindDevice(Device, Channel);
            OnActiveChannelChanged();
            clusterNodeMovingInProgress = false;
        }

        /// <summary>
        /// Handles loss of the active cluster channel: it detaches itself, unbinds the device,
        /// removes the channel from the voice service and restarts the search. Monolith clusters,
        /// and a lost preferred center, continue searching from that center. For a lost reserved
        /// center it either releases the preferred-only check so the whole cluster is scanned, or
        /// starts a cluster-wide check. Exceptions are logged at debug level only.
        /// </summary>
        private void ActiveChannel_Closed(object sender, EventArgs e)
        {
            IProtocol protocol = sender as IProtocol;
            if (protocol != null)
            {
                log.InfoFormat("[Cluster]Protocol {0} ActiveChannel Closed, {1}", protocol.Endpoint, LogSet);
            }
            if (Channel != null)
            {
                try
                {
                    ISIPClusterDataCenter dataCenter = ClusterDisasterRecovery.GetCurrentDataCenter(Channel);
                    Channel.Closed -= new EventHandler(ActiveChannel_Closed);
                    log.DebugFormat("[Cluster]ActiveChannel_Closed Channel {3} {2} event fired in state ({0}) Protocol state {1}",
                        Channel.State.ToString(), Channel.Protocol.State.ToString(),
                        Channel.Protocol.Endpoint != null ? Channel.Protocol.Endpoint.Uri.ToString() : "null", Channel.Name);
                    IChannelService channelService = Agent.EntrepriseService.Resolve<IChannelService>("channelService");
                    channelService.UnbindDevice(Device, Channel);
                    VoiceService.RemoveChannel(Channel);
                    if (ClusterDisasterRecovery.IsMonolithCluster)
                    {
                        ClusterDisasterRecovery.ContinueSearchFrom(dataCenter);
                    }
                    else if (dataCenter.IsPreferred)
                    {
                        log.DebugFormat("[Cluster]ActiveChannel_Closed PreferrededChannel {3} {2} event fired in state ({0}) Protocol state {1}",
                            Channel.State.ToString(), Channel.Protocol.State.ToString(),
                            Channel.Protocol.Endpoint != null ? Channel.Protocol.Endpoint.Uri.ToString() : "null", Channel.Name);
                        ClusterDisasterRecovery.ContinueSearchFrom(dataCenter);
                    }
                    else
                    {
                        dataCenter = ClusterDisasterRecovery.GetPreferredDataCenter();
                        if (dataCenter.IsInProgress)
                        {
                            log.DebugFormat("[Cluster]ActiveChannel_Closed ReservedChannel. Release Preferred pind to scan whole cluster");
                            dataCenter.ReleaseSingleLoop();
                        }
                        else
                        {
                            log.DebugFormat("[Cluster]ActiveChannel_Closed ReservedChannel.Start lookint for availabe TC clusterwide");
                            ClusterDisasterRecovery.StartConnectionCheck();
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.DebugFormat("CloseActiveChannel: Exception:\n{0}", ex.ToString());
                }
            }
        }

        #endregion

        /// <summary>
        /// Skips one back-in-service alert for SIP media after a status-128 registration;
        /// AgentEvent reads it and sets it back to true.
        /// </summary>
        private bool isAllowedBackInserviceMessage = true;

       
        /// <summary>
        /// Set by CheckDRByDNOutOfService when the endpoint is back but the agent is not yet logged
        /// out. A logged-off EventRegistered then disposes the timer and logs on again.
        /// </summary>
        private bool isDRWaitingForStateLogout;

        /// <summary>
        /// Set when an EventRegistered had status 128. Cluster logged-off handling then keeps the
        /// media out of service for registration events.
        /// </summary>
        private bool isRegisteredWithState128 = false;

        #region Protocol managment

        /// <summary>
        /// Together these track whether the last close followed a full failed endpoint sweep:
        /// opening clears isSetSuperHA, a failed sweep sets it, and a close while it is set starts
        /// the reserved-server timer.
        /// </summary>
        override protected void Protocol_Opened(object sender, EventArgs e)
        {
            base.Protocol_Opened(sender, e);
            isSetSuperHA = false;
        }

        override protected void Channel_AllEndpointsTriedUnsuccessfully(object sender, EventArgs e)
        {
            base.Channel_AllEndpointsTriedUnsuccessfully(sender, e);
            isSetSuperHA = true;
        }

        override protected void Protocol_Closed(object sender, EventArgs e)
        {
            base.Protocol_Closed(sender, e);
            if (isSetSuperHA == true && voiceOptions != null && voiceOptions.ActiveReservedSipServerEnabled)
            {
                SetTimerSuperHA();
               
            }
        }

        #endregion

        /// <summary>
        /// Runs only on a passive DR media. When it was OutOfService and the new server state is
        /// not, and it is the preferred site but not the current one, the preferred server is back.
        /// With auto switch-back on, the peer's state is saved and switch-back starts; otherwise
        /// this is only logged. Other passive transitions are logged.
        /// </summary>
        private void CheckForDisasterRecoveryRestorPreferrdSiteAbility(IEnvelope<IAgent> eventAgent)
        {
            AgentStateType state = eventAgent.Body.State(Channel);
            if (MediaState.IsActive == false)
            {
                if ((Status.OutOfService).Equals(MediaState.State) && false == (AgentStateType.OutOfService).Equals(state))
                {
                    if (disasterRecovery.IsPreferred && disasterRecovery.IsCurrent == false)
                    {
                        if (voiceOptions.DisasterRecoveryAutoSwitchoverBack)
                        {
                            log.DebugFormat("[DisasterRecovery] Preferred Server {0} is Back to life  ",LongName);
                            MediaVoice peer = getDRPair() as MediaVoice;
                            if (peer != null)
                            {
                                peer.SaveDRPeerLastState();
                            }
                            disasterRecoverySwitchOverInitiated = true;
                            ResetPreferredDR(this);
                        }
                        else
                        {
                            log.InfoFormat("[DisasterRecovery] Preferred Server {0} is Started  but switchover is closed by opton",LongName);
                        }
                    }
                }
                else
                {
                    log.DebugFormat("[DisasterRecovery] Passive Server Event {0} StateFrom={1} to={2} ", eventAgent.Header.CurrentContext.msg != null ? eventAgent.Header.CurrentContext.msg.Name : "connection related", MediaState.State.ToString(), state.ToString());
                }
            }
        }

        /// <summary>
        /// Only the active side saves; the passive side logs and skips.
        /// </summary>
        private void SaveDRLastState()
        {
            if (MediaState.IsActive)
            {
                SaveDRPeerLastState();
            }
            else
            {
                log.DebugFormat("[DisasterRecovery]Skip Saving Passive State of {0} ", LongName);
            }
        }

        /// <summary>
        /// Saves the current state and forward for a later restore. OutOfService is never saved,
        /// nor Logout before the media was ever used. A saved OutOfService marks an empty slot,
        /// which resetDRLastState writes, so with a DR peer each side's slot is filled only when
        /// empty. Without a peer the reserved-server mode overwrites every time, and cluster mode
        /// also saves into the cluster helper.
        /// </summary>
        private void SaveDRPeerLastState()
        {
            if (MediaState.State == Status.OutOfService ||
                (MediaState.State == Status.Logout && disasterRecovery.IsUsed == false)) //The second case is for early SIP discovery at startup
            {
                log.DebugFormat("MediaState is not saved due to Agent state {0}", MediaState.State.ToString());
                return;
            }
            MediaVoice peer = getDRPair() as MediaVoice;
            if (peer != null)
            {
                log.DebugFormat("[DisasterRecovery]Saving State in {0} ", LongName);
                if (disasterRecovery.LastMediaState.State == Status.OutOfService)
                {
                    log.DebugFormat("[DisasterRecovery]Saving Active State {1} in {0} ", LongName, MediaState.State.ToString());
                    disasterRecovery.RememberLastMediaState(MediaState);
                    disasterRecovery.RememberLastForward(Forward);
                }
                if (peer.disasterRecovery.LastMediaState.State == Status.OutOfService)
                {
                    log.DebugFormat("[DisasterRecovery]Saving Active State {1} in {0} ", peer.LongName, MediaState.State.ToString());
                    peer.disasterRecovery.RememberLastMediaState(MediaState);
                    peer.disasterRecovery.RememberLastForward(Forward);
                }
            }
            else if (voiceOptions.ActiveReservedSipServerEnabled)
            {
                log.DebugFormat("[SuperHA]Saving Active State in {0} ",LongName);                
                    disasterRecovery.RememberLastMediaState(MediaState);
                    disasterRecovery.RememberLastForward(Forward);
            }
            if (isSIPCluster)
            {
                log.DebugFormat("[Cluster]Saving Active State in {0} ", LongName);
                ClusterDisasterRecovery.RememberLastMediaState(MediaState);
                ClusterDisasterRecovery.RememberLastForward(Forward);
            }
        }

        /// <summary>
        /// Empties the saved state. In cluster mode that is the cluster helper; otherwise this side
        /// and the peer go back to OutOfService, with no action code and unknown DND.
        /// </summary>
        private void resetDRLastState()
        {
            if(isSIPCluster)
            {
                ClusterDisasterRecovery.ResetLastMediaState();
                return;
            }
            log.Debug("[DisasterRecovery]ResetState by " + LongName);
            disasterRecovery.LastMediaState.State = Status.OutOfService;
            disasterRecovery.LastMediaState.ActionCode = "";
            disasterRecovery.LastMediaState.DndStatus = DndStatus.Unknown;
            MediaVoice peer = getDRPair() as MediaVoice;
            if (peer != null)
            {
                peer.disasterRecovery.LastMediaState.State = Status.OutOfService;
                peer.disasterRecovery.LastMediaState.ActionCode = "";
                peer.disasterRecovery.LastMediaState.DndStatus = DndStatus.Unknown;
            }

        }

        /// <summary>
        /// Cluster media replay the saved cluster state when restore is enabled and a state was
        /// saved, and turn DND on if it was on. They always clear the saved state and return true.
        /// Other media go through RestoreDRLastState.
        /// </summary>
        private bool RestoreLastState()
        {
            
            if (isSIPCluster)
            {
                if (coreOptions.BCRestoreLastState && (Status.OutOfService).Equals(ClusterDisasterRecovery.LastMediaState.State) == false)
                {
                    log.DebugFormat("[Cluster]Restoring last seen state {0}, DNDStatus {1}", ClusterDisasterRecovery.LastMediaState.State.ToString(),ClusterDisasterRecovery.LastMediaState.DndStatus.ToString());
                    SetMediaState(ClusterDisasterRecovery.LastMediaState, "DisasterRecovery");
                    if (ClusterDisasterRecovery.LastMediaState.DndStatus == DndStatus.DndOn)
                    {
                        DndOn();
                        log.DebugFormat("[Cluster]Restoring State DNDOn for {0} located datacenter",ClusterDisasterRecovery.GetCurrentDataCenter(Channel).GeoLocation);
                    }
                }
                ClusterDisasterRecovery.ResetLastMediaState();
                return true;
            }
            return RestoreDRLastState();

        }

        /// <summary>
        /// Restores only in DR or reserved-server mode and when a state was saved. A DR media with
        /// a stacked call returns false and keeps the saved state. The saved forward is reapplied
        /// if it differs, or forwarding is cancelled when none was saved. With state restore on,
        /// the saved state and DND are replayed; otherwise the switch's state stands and auto-ready
        /// is applied. The saved state is then cleared and true returned.
        /// </summary>
        public bool RestoreDRLastState()
        {
            if (((voiceOptions.ActiveReservedSipServerEnabled == true || disasterRecovery.IsEnabled == true)
                && (Status.OutOfService).Equals(disasterRecovery.LastMediaState.State) == false))
            {
                if (disasterRecovery.IsEnabled == true && disasterRecovery.HasStackedCall == true)
                {
                    return false;
                }

                log.DebugFormat("[DisasterRecovery]Restoring state {0} for "+LongName, disasterRecovery.LastMediaState.State.ToString());

                if (string.IsNullOrEmpty(disasterRecovery.ForwardNumber) == false)
                {
                    if (disasterRecovery.ForwardNumber != Forward)
                    {
                        SetForward(disasterRecovery.ForwardNumber);
                    }
                }
                else
                {
                    CancelForward();
                }

                this.isFirstTimeStatusReadyOrNotReady = false;
                if (coreOptions.BCRestoreLastState == true)
                {
                    SetMediaState(disasterRecovery.LastMediaState, "DisasterRecovery");
                    if (disasterRecovery.LastMediaState.DndStatus == DndStatus.DndOn)
                    {
                        DndOn();
                        log.DebugFormat("[DisasterRecovery]Restoring State DNDOn for {0} ", LongName);
                    }
                }
                else
                {
                    log.DebugFormat("[DisasterRecovery]StateRestore is closed by option:let switch decide state for {0} and check if autoready is set ", LongName);
                    ManageAutoReady();
                }


                resetDRLastState();
                return true;
            }
            return false;

        }

        /// <summary>
        /// Restaures state identified with media
        /// </summary>
        /// <param name="state"></param>
        private void SetMediaState(IMediaState state, string reason)
        {
            // Replays a saved state by issuing the matching command: NotReady with the action code
            // looked up by name, after-call work, NotReady, Ready, LogOff or DndOn. Nothing is
            // sent for null, for a state that already matches, or for other states. The commands
            // still go through IsActionPossible, so a passive media ignores them.
            if (state == null)
            {
                return;
            }

            if (MediaState.State != state.State)
            {

                switch (state.State)
                {
                    case Status.NotReadyActionCode:
                        {
                            NotReady(GetActionCodeFromName(state.ActionCode));
                            log.DebugFormat("[{2}]Restoring State NotReadyActionCode for {0} ActionCode {1}", LongName, state.ActionCode,reason);
                        }
                        break;
                    case Status.NotReadyAfterCallWork:
                        {
                            NotReadyAfterCallWork();
                            log.DebugFormat("[{1}]Restoring State NotReadyACW for {0} ",LongName, reason);
                        }
                        break;


                    case Status.NotReady:
                        {
                            NotReady();
                            log.DebugFormat("[{1}]Restoring State NotReady for {0} ",LongName, reason);
                        }
                        break;
                    case Status.Ready:
                        {
                            Ready();
                            log.DebugFormat("[{1}]Restoring State Ready for {0} ", LongName, reason);
                        }
                        break;
                    case Status.Logout:
                        {
                            LogOff();
                            log.DebugFormat("[{1}]Restoring State LogOut for {0} ", LongName, reason);
                        }
                        break;
                    case Status.DndOn:
                        {
                            DndOn();
                            log.DebugFormat("[{1}]Restoring State DNDOn for {0} ",LongName, reason);
                        }
                        break;
                    default:
                        {
                        }
                        break;
                }
            }
            else
            {
                log.DebugFormat("[DisasterRecovery]Restoring State skipped State is already set to {1} for {0} ",LongName,state.State.ToString());
            }
        }

        /// <summary>
        /// Schedules CheckForActiveCall once, 5 seconds from now; a second call before it fires
        /// pushes it back. Skipped after release.
        /// </summary>
        private void TimerCheckForActiveCall(object node)
        {
            if (IsReleased == true)
            {
                log.DebugFormat("TimerCheckForActiveCall {0} is skipped media is released",LogSet);
                return;
            }

            if (CheckForActiveCallTimer == null)
            {
                CheckForActiveCallTimer = new System.Threading.Timer(CheckForActiveCall);
            }
            CheckForActiveCallTimer.Change(5 * 1000, 0);
        }
        /// <summary>
        /// Schedules CheckForDRSwitch once after DisasterRecoveryTimeout seconds; for example 15
        /// gives 15000 ms. Re-arming restarts the wait.
        /// </summary>
        private void TimerCheckMediaVoiceDR(object state)
        {
            if (IsReleased == true)
            {
                log.DebugFormat("TimerCheckMediaVoiceDR {0} is skipped media is released", LogSet);
                return;
            }
            if (switchMediaVoiceDRTimer == null)
            {
                switchMediaVoiceDRTimer = new System.Threading.Timer(CheckForDRSwitch);
            }
            log.DebugFormat("[DisasterRecovery]Timer set for Switchover for {0} Seconds for {1}",coreOptions.DisasterRecoveryTimeout, LongName);

            switchMediaVoiceDRTimer.Change(coreOptions.DisasterRecoveryTimeout * 1000, 0);
        }

        /// <summary>
        /// Schedules another ResetPreferredDR attempt after the DR timeout. It clears
        /// disasterRecoverySwitchOverInitiated first, so retries do not repeat the endpoint-missing
        /// alert. The callback runs on the timer thread.
        /// </summary>
        private void TimerTryToSwitchBackOverDR(object state)
        {
            if (IsReleased == true)
            {
                log.DebugFormat("TimerTryToSwitchBackOverDR {0} is skipped media is released", LogSet);
                return;
            }

            disasterRecoverySwitchOverInitiated = false;
            if (switchBackMediaVoiceDRTimer == null)
            {
                switchBackMediaVoiceDRTimer = new System.Threading.Timer(ResetPreferredDR);
            }
            log.DebugFormat("[DisasterRecovery]Timer set for Switchover back to preferred for {0} Seconds for {1} ", coreOptions.DisasterRecoveryTimeout, LongName);
            switchBackMediaVoiceDRTimer.Change(coreOptions.DisasterRecoveryTimeout * 1000, 0);
        }


        /// <summary>
        /// Waits DisasterRecoveryPhoneRegistrationTimeout seconds for the SIP phone to register,
        /// then runs CheckDRByDNOutOfService; a timeout of 0 turns the check off. LogOnEx and the
        /// registered logoff event dispose this timer, and this method creates it again when
        /// needed.
        /// </summary>
        private void TimerCheckDRByDNOutOfService(string reason)
        {
            log.DebugFormat("TimerCheckDRByDNOutOfService {0} {1}", reason, LogSet);
            if (IsReleased == true)
            {
                log.DebugFormat("TimerCheckDRByDNOutOfService {0} {1} is skipped media is already released", reason, LogSet);
                return;
            }
            if (voiceOptions.DisasterRecoveryPhoneRegistrationTimeout == 0)
            {
                return;
            }

            if (checkDRByDNOutOfServiceTimer == null)
            {
                checkDRByDNOutOfServiceTimer = new System.Threading.Timer(CheckDRByDNOutOfService);
            }
            log.DebugFormat("[DisasterRecovery]Timer set for Waiting for SIPPhone Registration for {0} Seconds for {1}", voiceOptions.DisasterRecoveryPhoneRegistrationTimeout, LongName);

            checkDRByDNOutOfServiceTimer.Change(voiceOptions.DisasterRecoveryPhoneRegistrationTimeout * 1000, 0);
        }

        private delegate void CheckDRByDNOutOfServiceDelegate(object state);
        private delegate void CheckForDRSwitchDelegate(object state);
        private delegate void ResetPreferredDRDelegate(object state);
        /// <summary>
        /// Decides what to do after the phone-registration wait; ProcessEventRegistered also calls
        /// it directly. If the endpoint is registered, it logs on again when logged out on the
        /// current site, otherwise it waits for Logout and checks again. If only the peer's
        /// endpoint is registered, it switches over. If neither is, it alerts once through
        /// FirstSEPFailure and checks again. Unlike CheckForDRSwitch, it does not re-post to the
        /// dispatcher.
        /// </summary>
        private void CheckDRByDNOutOfService(object media)
        {
            log.DebugFormat("[DisasterRecovery] Check if SipPhone is available({0})", LongName);
            if (isSipEndpointRegistered)
            {
                log.DebugFormat("[DisasterRecovery]SipPhone is registered on {0} continue with current ...", LongName);
                if (MediaState.State == Status.Logout && disasterRecovery.IsCurrent)
                {
                    log.DebugFormat("[DisasterRecovery]Agent in state LogOut on {0}, attampt to relogin", LongName);
                    LogOn();
                }
                else
                {
                    log.DebugFormat("[DisasterRecovery]Agent in state {0} wait for state Logout on {1}", MediaState.State,LongName);
                    isDRWaitingForStateLogout = true;
                    TimerCheckDRByDNOutOfService("CheckDRByDNOutOfService");
                }
                return;
            }
            MediaVoice peer = getDRPair() as MediaVoice;
            if (peer != null)
            {
                if (peer.isSipEndpointRegistered)
                {
                    log.DebugFormat("[DisasterRecovery]SipPhone is  registered on DR-Peer, switching over from ({0})", LongName);
                    DoSwitchover(false);
                    return;
                }
                else
                {
                    if (FirstSEPFailure)
                    {
                        Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                            {
                                Id = "Channel.DRBothUnreg",
                                Target = "Text",
                                Parameters = new String[] { ConfDN.Number }
                            });
                    }
                    log.DebugFormat("[DisasterRecovery]Both SipPhones in the DR pair are not registered during configured timeout, continue to wait on ({0})...", LongName);
                    TimerCheckDRByDNOutOfService("CheckDRByDNOutOfService 2");
                }
            }

        }
        /// <summary>
        /// Hands the agent to the DR peer; only an active DR SIP or IM media acts. If this side is
        /// only logged out with its endpoint registered and this is not a graceful shutdown, it
        /// logs on again instead. With a live, registered peer and a lost endpoint (or a graceful
        /// shutdown), the active and current flags swap, the peer logs on and an alert is shown.
        /// Otherwise the DR timer retries later.
        /// </summary>
        private void DoSwitchover(bool gracefull_shutdown)
        {

            if (((isSIPMedia || IsIMMediaCapacity) && disasterRecovery.IsEnabled && MediaState.IsActive) == false)
            {
                log.DebugFormat("[DisasterRecovery]Dropped switchover by {0} which is {1}...", LongName, (MediaState.IsActive == true) ? "Active" : "Inactive");
                return;
            }
            log.DebugFormat("[DisasterRecovery] Attempt to switchover from {0} ...", LongName);
            if (MediaState.State == Status.Logout && isSipEndpointRegistered && gracefull_shutdown == false)
            {
                log.DebugFormat("[DisasterRecovery] Server {0} is alive, attempt to relogin", LongName);
                LogOn();
                return;
            }
            MediaVoice peer = (getDRPair() as MediaVoice);
            if (peer != null)
            {
                log.DebugFormat("[DisasterRecovery]IsPreferred=\"{0}\" current '{3}' DR '{4}' state= {1} DR state =  {2}", (disasterRecovery.IsPreferred).ToString(), MediaState.State.ToString(), peer.MediaState.State.ToString(), LongName,peer.LongName);
                if (peer.MediaState.State != Status.OutOfService && peer.isSipEndpointRegistered)
                {
                    if (isSipEndpointRegistered == false || gracefull_shutdown)
                    {
                        log.DebugFormat("[DisasterRecovery] Attempt to switchover {0} to {1}", LongName, peer.LongName);
                        MediaState.IsActive = false;
                        peer.MediaState.IsActive = true;
                        disasterRecovery.IsCurrent = false;
                        peer.disasterRecovery.IsCurrent = true;
                        // Only an out-of-service or shutting-down side raises the channel-changed
                        // event.
                        if (MediaState.State == Status.OutOfService || gracefull_shutdown == true)
                        {
                            OnActiveChannelChanged();
                        }
                        peer.isFirstTimeStatusReadyOrNotReady = true;
                        OnPropertyChanged("DR");
                        log.DebugFormat(" {0} [DisasterRecovery] Attempt to Loginto {1}", LongName,peer.LongName);
                        peer.LogOn();
                        if (peer.disasterRecovery.IsPreferred)
                        {
                            log.DebugFormat("[DisasterRecovery] The channel {0} switched to Preferred  service", Name);
                            Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                            {
                                Id = "Channel.BackDRPreferred",
                                Target = "Text",
                                Parameters = new String[] { Name }
                            });
                        }
                        else if (hasLoggedOnDisasterRecoveryPreferredSite)
                        {
                            log.DebugFormat("[DisasterRecovery] The channel {0} switched to Reserved service", Name);
                            
                            // The backup alert is shown once after a preferred-site logon; later
                            // switches to the reserved site are only logged.
                            hasLoggedOnDisasterRecoveryPreferredSite = false;
                            
                            Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                            {
                                Id = "Channel.ToDRBackup",
                                Target = "Text",
                                Parameters = new String[] { Name }
                            });
                        }
                        else
                        {
                            log.DebugFormat("[DisasterRecovery] The channel {0} switched to Reserved service", Name);                            
                        }
                    }
                    else
                    {
                        log.DebugFormat("[DisasterRecovery] Attempt to switchover from {0} failed SipPhone is not ready , waiting", LongName);
                        TimerCheckMediaVoiceDR(null);
                    }

                }
                else
                {
                    // FirstFailure is read first and clears both sides' flags, so
                    // peer.FirstFailure is read only when this side's read returned false.
                    if (FirstFailure ||  peer.FirstFailure )
                    {
                        Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                            {
                                Id = "Channel.DRBothDown",
                                Target = "Text",
                                Parameters = new String[] { ConfDN.Number }
                            });
                    }
                    log.DebugFormat("[DisasterRecovery] Attempt to switchover from {0}  failed due to state {1} of {2} ,when SIPPhone Registered is '{3}', waiting", LongName,peer.MediaState.State.ToString(),peer.LongName, peer.isSipEndpointRegistered.ToString());
                    TimerCheckMediaVoiceDR(null);
                }
            }
            else
            {
                log.DebugFormat("[DisasterRecovery] Attempt to switchover from {0}  failed due to impossibility to obtain paired Channel ", LongName);
                TimerCheckMediaVoiceDR(null);
            }
        }

        /// <summary>
        /// Timer callback for the DR timeout; it re-posts to the UI dispatcher when called on
        /// another thread. Under agentEventLock it does nothing once the media is back (not
        /// OutOfService, endpoint registered); otherwise it tries DoSwitchover. When AgentEvent
        /// calls it on the UI thread while holding the lock, the nested lock is re-entered, which
        /// Monitor allows.
        /// </summary>
        private void CheckForDRSwitch(object media)
        {
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Send, new CheckForDRSwitchDelegate(CheckForDRSwitch), media);
                return;
            }
            lock (agentEventLock)
            {
                if (MediaState.State != Status.OutOfService && isSipEndpointRegistered == true)
                {
                    return;
                }
                DoSwitchover(false);
            }
        }

        /// <summary>
        /// Finds the other half of this DR pair among the place's media: a SIP or IM MediaVoice
        /// with DR enabled, the same DN number, the same pair name and a different site. The site
        /// test rules out this instance. Returns null when nothing matches or when ConfDN is null.
        /// </summary>
        public IMediaVoice getDRPair()
        {
            foreach (IMedia med in Agent.Place.ListOfMedia)
            {
                MediaVoice peer = med as MediaVoice;
                if (peer != null)
                {
                    if (peer.isSIPMedia || peer.IsIMMediaCapacity)
                    {
                        if (peer.disasterRecovery.IsEnabled == true && peer.ConfDN != null && ConfDN != null && peer.ConfDN.Number == ConfDN.Number
                            && disasterRecovery.PairName == peer.disasterRecovery.PairName
                            && disasterRecovery.Site != peer.disasterRecovery.Site)
                        {

                            return peer;
                        }
                    }
                }
            }
            return null;
        }

        private delegate void CheckForActiveCallDelegate(object node);
        /// <summary>
        /// Runs on the UI dispatcher. If no call blocks logoff, it logs off, closes the reserved
        /// channel and moves to the preferred data center; otherwise it checks again in 5 seconds.
        /// </summary>
        private void CheckForActiveCall(object node)
        {
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Send, new CheckForActiveCallDelegate(CheckForActiveCall), node);
                return;
            }
            log.DebugFormat("Timer Fired - lets Check for possibility to Switch backOver to preferred location");

            if (IsItPossibleDRLogOff)
            {
                clusterNodeMovingInProgress = true;
                LogOff();
                Channel.Closed -= new EventHandler(ActiveChannel_Closed);
                Channel.Close();
                Channel = ClusterDisasterRecovery.GetPreferredDataCenter().Channel;
                MediaVoiceHelper.AddESDKProtocol(Channel, this, log);
                ResetLocation(ClusterDisasterRecovery.GetPreferredDataCenter());
            }
            else
            {
                log.DebugFormat("Reset Timer TimerCheckForActiveCall()");
                TimerCheckForActiveCall(null);
            }
        }
        #region forcedSwitchover
        /// <summary>
        /// Carries out a server-requested switch to the peer site. It needs a pending action and a
        /// peer that is in service with a registered endpoint; an unsuitable peer drops the
        /// request. While a call blocks logoff nothing happens and the action stays pending, and
        /// the IsItPossibleDRLogOff setter calls back here when the call ends. Otherwise the agent
        /// is logged off unless already in Logout or after-call work, the flags move to the peer
        /// and the peer logs on.
        /// </summary>
        private void ForcedSwitchover()
        {
            if (disasterRecovery.SwitchoverAction == null)
                return;
            log.DebugFormat("[DisasterRecovery]Attempt to switchOver forced by Server from {0} site", disasterRecovery.IsPreferred ? "PREFERRED" : "RESERVED");
            MediaVoice peer = (getDRPair() as MediaVoice);
            if (peer != null)
            {
                if (peer.MediaState.State != Status.OutOfService && peer.isSipEndpointRegistered)
                {
                    if (IsItPossibleDRLogOff)
                    {
                        if (MediaState.State != Status.Logout && MediaState.State != Status.NotReadyAfterCallWork)
                        {
                            LogOff();
                        }
                        log.DebugFormat("[DisasterRecovery] Forced switchover Attempt from {0} to {1}",LongName,peer.LongName);
                        

                        MediaState.IsActive = false;
                        peer.disasterRecovery.IsCurrent = true;
                        if (MediaState.State == Status.OutOfService)
                        {
                            OnActiveChannelChanged();
                        }
                        disasterRecovery.IsCurrent = false;
                        peer.MediaState.IsActive = true;
                        peer.isFirstTimeStatusReadyOrNotReady = true;
                        OnPropertyChanged("DR");
                        disasterRecovery.SwitchoverAction = null;
                        peer.LogOn();
                    }
                }
                else
                {
                    log.DebugFormat("[DisasterRecovery] Forced switchover Attempt from {0} to {1} impossible while remote site state is \"{2}\" and SIPEndpoint is:\"{3}\"", LongName,peer.LongName,peer.MediaState.State.ToString(), peer.isSipEndpointRegistered ? "Registered" : "NotRegistered");
                    disasterRecovery.SwitchoverAction = null;
                }
            }
        }

        /// <summary>
        /// Internal hook called by the IsItPossibleDRLogOff setter. It is separate from
        /// OnPropertyChanged and notifies no bindings.
        /// </summary>
        private void OnProperyChanged(string name)
        {
            switch (name)
            {
                case "IsItPossibleDRLogOff":
                    if (disasterRecovery.SwitchoverAction != null)
                    {
                        if (IsItPossibleDRLogOff)
                        {
                            ForcedSwitchover();
                        }
                    }
                    break;
            } 
        }


        #endregion forcedSwitchover

        /// <summary>
        /// Tries to move the agent from the reserved peer back to this preferred media; an active
        /// media returns at once. If this endpoint is registered and the peer has no call or is
        /// logged out, the flags swap, the peer logs off, an alert is shown and this side logs on.
        /// Otherwise a busy peer is set NotReady. If this side is still OutOfService, the peer is
        /// marked free and the method runs again, taking the swap path. Any unmet case re-arms the
        /// switch-back timer.
        /// </summary>
        private void ResetPreferredDR(object media)
        {
            if (MediaState.IsActive == true)
            {
                return;
            }
            log.Debug("[DisasterRecovery]Attempt to switchBack to Preferred Site");
            MediaVoice peer = (getDRPair() as MediaVoice);
            if (peer != null)
            {
                log.DebugFormat("[DisasterRecovery]Attemt to switchBack to Preferred Site:\n Preferred is {0} registered;\n Reserved is {1} registered;\nPreferred SIPEndpoint is {2} registered;\nResreved SIPEndpoint is {3} registered;",
                        isRegistered ? "" : "NOT",
                        peer.isRegistered ? "" : "NOT",
                        isSipEndpointRegistered ? "" : "NOT",
                        peer.isSipEndpointRegistered ? "" : "NOT"
                    );
                if (isSipEndpointRegistered)
                {
                    // Reads the peer's raw field, not its IsItPossibleDRLogOff property, so the
                    // property's reserved-site answer of true does not apply here.
                    if (peer.isItPossibleDRLogOff || peer.MediaState.State == Status.Logout)
                    {
                        if (peer.MediaState.State == Status.OutOfService)
                        {
                            peer.OnActiveChannelChanged();
                        }

                        peer.disasterRecovery.IsCurrent = false;
                        disasterRecovery.IsCurrent = true;

                        if (peer.MediaState.State != Status.Logout)
                        {
                            peer.LogOff();
                        }
                        MediaState.IsActive = true;
                        peer.MediaState.IsActive = false;
                        log.DebugFormat("[DisasterRecovery] The channel {0} switched to Preferred voice service", Name);
                        OnPropertyChanged("DR");
                        Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                        {
                            Id = "Channel.BackDRPreferred",
                            Target = "Text",
                            Parameters = new String[] { Name }
                        });
                        isFirstTimeStatusReadyOrNotReady = true;
                        LogOn();
                        return;
                    }
                }
                else
                {
                    if(disasterRecoverySwitchOverInitiated)
                    {
                        Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                            {
                                Id = "Channel.BackDRPreferredNotSipEndpointAvailable",
                                Target = "Text",
                                Parameters = new String[] { Name }
                            });
                    }
                    log.DebugFormat("[DisasterRecovery] SIP-Device is not available for  {0} on Preferred site, wait for DRTimeout...",SIPPhoneNumber);
                }

                if (isSipEndpointRegistered)
                {
                    if (peer.MediaState.State != Status.NotReady && peer.MediaState.State != Status.Logout && peer.MediaState.State != Status.OutOfService)
                    {
                        peer.NotReady();
                    }
                    if (MediaState.State == Status.OutOfService)
                    {
                        peer.isItPossibleDRLogOff = true;
                        log.Debug("[DisasterRecovery] There is stacked call on disconnected service cleaning up ...");
                        ResetPreferredDR(null);
                        return;
                    }
                    else
                    {
                        log.Debug("[DisasterRecovery] Agent is busy serving the Call, wait for DRTimeout...");
                    }
                }

                // Failback condition is unachieved allow set timeout.
                TimerTryToSwitchBackOverDR(this);
            }
        }
        #endregion

        #region miscellaneous
        /// <summary>
        /// Before the first successful logon, any enabled voice or IM prompt option (password,
        /// queue, agent login ID) forces confirmation; after it, the stored flag decides. Released
        /// media never ask.
        /// </summary>
        override public bool IsNeedToConfirmLoginInformation
        {
            get
            {
                if (IsReleased)
                {
                    return false;
                }

                if (IsMediaCapacity("voice") && isNeverLogOn)
                {
                    if (voiceOptions.LoginVoicePromptDnPassword)
                        return true;
                    if (voiceOptions.LoginVoicePromptQueue)
                        return true;
                    if (voiceOptions.LoginVoicePromptAgentLoginId)
                        return true;
                }

                if (IsMediaCapacity("im") && isNeverLogOn)
                {
                    if (voiceOptions.LoginIMPromptDnPassword)
                        return true;
                    if (voiceOptions.LoginIMPromptQueue)
                        return true;
                    if (voiceOptions.LoginIMPromptAgentLoginId)
                        return true;
                }

                return isNeedToComfirmeLoginInformation;
            }
            protected set
            {
                if (value != isNeedToComfirmeLoginInformation)
                {
                    isNeedToComfirmeLoginInformation = value;
                    OnPropertyChanged("IsNeedToConfirmLoginInformation");
                }
            }
        }
        /// <summary>
        /// Whether the login dialog must show fields for this media. Non-cluster voice prompts for
        /// a queue choice with more than one queue, a password prompt, DN-less login, or an
        /// available-queues option that returns an empty array. Cluster voice prompts when no fixed
        /// cluster phone number is set. IM uses the same queue and password tests with the IM
        /// options. Released media never prompt.
        /// </summary>
        override public bool IsPromptInformation
        {
            get
            {
              
                if (IsReleased)
                {
                    return false;
                }
                
                string[] availableQueues = null;
                if (IsMediaCapacity("voice"))
                {
                    if (!isSIPCluster)
                    {
                        availableQueues = voiceOptions.LoginVoiceAvailableQueues();
                        if (voiceOptions.LoginVoicePromptQueue && IsEmptyLoginQueue == false ||
                        voiceOptions.LoginVoicePromptDnPassword || IsPossibleDnLessLogin ||
                        (availableQueues != null && availableQueues.Length == 0))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(voiceOptions.LoginSIPClusterPhoneNumber))
                        {
                            return true;
                        }
                    }
                }

                if (IsMediaCapacity("im"))
                {
                    availableQueues = voiceOptions.LoginIMAvailableQueues();
                    if (voiceOptions.LoginIMPromptQueue && IsEmptyLoginQueue == false ||
                        voiceOptions.LoginIMPromptDnPassword ||
                        (availableQueues != null && availableQueues.Length == 0))
                    {
                        return true;
                    }
                }
                
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Leaves after-call work by replaying the last non-ACW state under agentEventLock, so it
        /// cannot interleave with AgentEvent updating that snapshot.
        /// </summary>
        public void CancelAfterCallWork()
        {
            bool lockWasTaken = false;
            object temp = agentEventLock;
            try
            {
                Monitor.Enter(temp, ref lockWasTaken);
                SetMediaState(lastNoneACWStatus, "CancelAfterCallWork");
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(temp);
                }
            }
        }

        #region IDisposable Membres

        /// <summary>
        /// Closes both wait handles and releases the cluster helper once. disposed is set only
        /// after those calls return, so an exception leaves it false and a later call tries again.
        /// The finalizer calls this same method.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                try
                {
                    manualEventDNRegistered.Close();

                    if (ClusterDisasterRecovery != null)
                    {
                        ClusterDisasterRecovery.Release();
                    }
                    ClusterLoginAvailabilityEvent.Close();

                    disposed = true;
                    DisplayMediaVoice.PropertyChanged -= displayMediaVoice_PropertyChanged;

                }
                catch (Exception ex)
                {
                    log.DebugFormat("Exception on Cluster Datacenters Release :\n{0}", ex.ToString());
                }
            }

            GC.SuppressFinalize(this);
        }

        ~MediaVoice()
        {
            Dispose();

        }
        #endregion

        #region IMediaDisasterRecovery Membres

        /// <summary>
        /// Raised by OnActiveChannelChanged after a DR pair or reserved-server switch.
        /// </summary>
        public event EventHandler DisasterRecoverySwitchedActivePairChanged;

        /// <summary>
        /// In a non-monolith cluster it records the current data center as switched over and
        /// refreshes LongName. The event fires only when DR or the reserved-server feature is
        /// enabled, so a plain cluster move does not raise it.
        /// </summary>
        private void OnActiveChannelChanged()
        {
            if (isSIPCluster && !ClusterDisasterRecovery.IsMonolithCluster)
            {
                Container.Resolve<IDataCenterManager>().SetSwitchedOver("sip-cluster", ClusterDisasterRecovery.GetCurrentDataCenter(Channel).ActualGeoLocation);
                OnPropertyChanged("LongName");
            }
            if (!coreOptions.DisasterRecoveryEnabled && !voiceOptions.ActiveReservedSipServerEnabled)
            {
                return;
            }
            log.Debug ("[DisasterRecovery][SuperHA] [AgentEvent] Event CurrentChannelChanged distributed ...");
            if (this.DisasterRecoverySwitchedActivePairChanged != null)
            {
                this.DisasterRecoverySwitchedActivePairChanged(this, new EventArgs());
            }
        }
        #endregion



        /// <summary>
        /// Media_s the active interaction event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Torravan.Desktop.Modules.Core.Model.Agents.ActiveInteractionEventArgs"/> instance containing the event data.</param>
        override protected void Media_ActiveInteractionEvent(object sender, ActiveInteractionEventArgs e)
        {
            // Updates the active interaction count only for events on this channel whose sub-key
            // names one of this media's grouped devices.
            if (e.MediaKey == Channel)
            {
                if (Device != null && Device.Group != null && Device.Group.Values != null)
                {
                    foreach (IDevice device in Device.Group.Values)
                    {
                        if (e.SubMediaKey == device.Name)
                        {
                            MediaState.RefreshNumberActiveInteraction(e.MediaTotalActive);
                        }
                    }
                }
            }
        }
        IUnityContainer IMediaVoice.Container
        {
            get
            {
                return Container;
            }
        }

        /// <summary>
        /// Called when [agent event].
        /// </summary>
        /// <param name="eventAgent">The event agent.</param>
        public void AgentEvent(IEnvelope<IAgent> eventAgent)
        {
            // Main handler for agent state events. Under agentEventLock it updates ownership, maps
            // the server state to MediaState, drives the DR, cluster and relogin decisions,
            // applies DND and forward changes, handles switch events such as EventRegistered, and
            // snapshots the last non-ACW state. The event is then published outside the lock;
            // early returns inside the lock skip publishing. Exceptions are logged and swallowed.
            try
            {
                string eventName = "?";
                lock (agentEventLock)
                {
                    if (Channel == null)
                    {
                        log.InfoFormat("[AgentEvent] Channel null,{0}", LogSet);
                        return;
                    }

                    bool isNeedToLogOn = false;
                    AgentStateType stateType = eventAgent.Body.State(Channel);
                    // The reservation manager sees every event before any filtering below.
                    agentReservationManager.HandleAgentEvent(eventAgent);

                    if (eventAgent.Header.CurrentContext.msg != null)
                    {
                        eventName = eventAgent.Header.CurrentContext.msg.Name;

                        log.InfoFormat("[AgentEvent Begin] {0} AgentID {1} State:{2} {3}", eventName, eventAgent.Header.CurrentContext.msg["AgentID"] != null ? eventAgent.Header.CurrentContext.msg["AgentID"].ToString() : "?", stateType, LogSet);
                        log.DebugFormat("[EVENT]{0} - [AgentEvent] AgentID {1} State:{2} {3}", eventAgent.Header.CurrentContext.msg.Name, eventAgent.Header.CurrentContext.msg["AgentID"] != null ? eventAgent.Header.CurrentContext.msg["AgentID"].ToString() : "?", stateType, LogSet);
                        Torravan.Desktop.Modules.Core.Model.Agents.IAgent entrepriseAgent = Container.Resolve<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>();
                        // On switch-type places, ownership follows the AgentID of events other
                        // than ids 128, 57, 92 and 151. A different non-empty ID marks this agent
                        // as not the owner and arms restoring the last state; an empty ID restores
                        // ownership.
                        if (entrepriseAgent.Place.TypePlace == TypePlace.Switch
                            && eventAgent.Header.CurrentContext.msg.Contains("AgentID")
                            && eventAgent.Header.CurrentContext.msg.Id != 128
                            && eventAgent.Header.CurrentContext.msg.Id != 57
                            && eventAgent.Header.CurrentContext.msg.Id != 92
                            && eventAgent.Header.CurrentContext.msg.Id != 151)
                        {
                            string newAgentId = eventAgent.Header.CurrentContext.msg["AgentID"] as string;
                            if (string.IsNullOrEmpty(newAgentId) == false)
                            {
                                IsAgentOwner = newAgentId == EntrepriseAgent.Name;

                                if (log.IsDebugEnabled && IsAgentOwner == false)
                                {
                                    log.WarnFormat("Agent is not the owner of {0} on {1}", LogSet, eventAgent.Header.CurrentContext.msg.Name);
                                }
                                if (IsAgentOwner == false)
                                {
                                    this.IsEnabledToRestoreLastMediaState = true;
                                }
                            }
                            else
                            {
                                IsAgentOwner = true;
                            }
                        }
                        // Cluster media ignore an EventAddressInfo (id 92) for another DN; the
                        // early return also skips publishing.
                        if (isSIPCluster && eventAgent.Header.CurrentContext.msg.Id == 92)
                        {
                            EventAddressInfo evt = eventAgent.Header.CurrentContext.msg as EventAddressInfo;
                            if (evt != null && evt.ThisDN != ConfDN.Number)
                            {
                                log.DebugFormat("[EVENT]EventAddressInfo - Is not this Agent Event, Skipped...");
                                return;
                            }
                        }
                    }
                    else
                    {
                        log.InfoFormat("[AgentEvent Begin] State:{0} {1}", stateType, LogSet);
                        log.DebugFormat("[EVENT]{0} - [AgentEvent] {1} ", "Connection related", LogSet);
                    }

                    IMessage eventFromSwitch = eventAgent.Header.CurrentContext.msg;

                    // The state logic runs only for status changes or connection events; DND and
                    // forward changes are handled separately below.
                    if ((eventAgent.Header.CurrentContext.Reason & EnvelopeContextReason.StatusChanged) == EnvelopeContextReason.StatusChanged
                        || (eventAgent.Header.CurrentContext.Reason & EnvelopeContextReason.ConnectionRelated) == EnvelopeContextReason.ConnectionRelated)
                    {
                        // With DR, the preferred-site recovery check runs. Without DR and outside
                        // clusters, a return from OutOfService shows the back-in-service alert,
                        // skipped once after a status-128 SIP registration. It asks for relogin
                        // when the agent was working before the outage.
                        if (disasterRecovery.IsEnabled)
                        {
                            if (((Status.OutOfService).Equals(MediaState.State)))
                            {
                                ResetPossible();

                            }
                            CheckForDisasterRecoveryRestorPreferrdSiteAbility(eventAgent);
                        }
                        else if ((Status.OutOfService).Equals(MediaState.State) && isSIPCluster == false && (AgentStateType.OutOfService).Equals(stateType) == false)
                        {
                            bool isAllowedMessage = true;
                            if (isSIPMedia)
                            {
                                isAllowedMessage = isAllowedBackInserviceMessage;
                                isAllowedBackInserviceMessage = true;
                            }
                            if (isAllowedMessage)
                            {
                                Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                {
                                    Id = "Channel.BackInService",
                                    Target = "Text",
                                    Parameters = new String[] { Name }
                                });

                            }
                            // Only reask login if agent was previously signed.
                            if (StateBeforeOutOfService != Status.OutOfService && StateBeforeOutOfService != Status.Logout)
                            {
                                isNeedToLogOn = true;
                                if (isFirstTimeStatusReadyOrNotReady == false)
                                {
                                    IsEnabledToRestoreLastMediaState = true;
                                }
                            }
                        }
                        switch (stateType)
                        {
                            // A logon is first reported as NotReady, then any saved DR or cluster
                            // state is replayed, then the state from before an outage if that
                            // restore was armed.
                            case AgentStateType.LoggedOn:
                                MediaState.ActionCode = "";
                                log.InfoFormat("Agent is logged on the Server[{0}] Endpoint is {1} ..." + LogSet, LongName, isRegistered == true ? "registered" : "not registered");
                                MediaState.State = Status.NotReady;

                                // Restore Last State.
                                RestoreLastState();
                                if (this.IsEnabledToRestoreLastMediaState)
                                {
                                    this.IsEnabledToRestoreLastMediaState = false;
                                    SetMediaState(LastMediaStateBeforeOutOfService, "RestoreLastMediaStateBeforeOutService");
                                }
                                break;
                            // LoggedOff. An EventRegistered after a DR wait for Logout disposes
                            // the phone timer and asks for relogin. A logoff without ReferenceID
                            // is checked for DR reason codes. An EventAgentLogout with a
                            // ReferenceID stays logged out. Cluster media go back to OutOfService
                            // unless the endpoint is registered and the event is not a status-128
                            // registration.
                            case AgentStateType.LoggedOff:
                                bool isDnRegistered = false;
                                bool stateLogout = false;
                                if (eventAgent.Header.CurrentContext.msg != null)
                                {
                                    EventRegistered evtReg = eventAgent.Header.CurrentContext.msg as EventRegistered;

                                    if (evtReg != null)
                                    {
                                        if (isDRWaitingForStateLogout)
                                        {
                                            isDRWaitingForStateLogout = false;
                                            if (checkDRByDNOutOfServiceTimer != null)
                                            {
                                                checkDRByDNOutOfServiceTimer.Dispose();
                                                checkDRByDNOutOfServiceTimer = null;
                                            }
                                            isNeedToLogOn = true;

                                        }
                                        if (isRegisteredWithState128 == true)
                                        {
                                            isDnRegistered = true;
                                        }
                                    }
                                    else if (eventAgent.Header.CurrentContext.msg.Contains("ReferenceID") == false)
                                    {
                                        // Logged as unexpected; the switch policy label only
                                        // changes the wording.
                                        if (SwitchPolicyLabel != "LucentDefinityG3")
                                        {
                                            log.InfoFormat("[Unexpected AgentLogoutEvent]  " + LogSet, eventAgent.Header.CurrentContext.msg.Name);
                                        }
                                        else
                                        {
                                            log.InfoFormat("[AgentLogoutEvent ('LucentDefinityG3')]  " + LogSet, eventAgent.Header.CurrentContext.msg.Name);                                            
                                        }
                                        if (disasterRecovery.IsEnabled)
                                        {
                                            EventAgentLogout evt = eventAgent.Header.CurrentContext.msg as EventAgentLogout;
                                            // DR handling for the owner only.
                                            // graceful_shutdown_logout saves state and hands over
                                            // to the peer. dr_forced_logout asks for relogin if
                                            // the endpoint is registered, or else waits for it.
                                            // Any other reason stays logged out.
                                            if (IsAgentOwner == true && evt != null)
                                            {
                                                SaveDRLastState();
                                                MediaState.State = Status.Logout;
                                                if (evt != null && evt.Extensions != null)
                                                {
                                                    var rc = evt.Extensions["ReasonCode"] as string;
                                                    if(rc != null && rc == "graceful_shutdown_logout")
                                                    {
                                                        log.DebugFormat ("[Unexpected AgentLogoutEvent]Graceful shutdown , continue to switchover ...  ");
                                                        SaveDRPeerLastState();
                                                        DoSwitchover(true);
                                                        return;
                                                    }
                                                    else if (rc != null && rc == "dr_forced_logout")
                                                    {
                                                        if (isSipEndpointRegistered == false)
                                                        {
                                                            log.DebugFormat("[Unexpected AgentLogoutEvent]Endpoint is out of service continue to relogin ...  ");
                                                            TimerCheckDRByDNOutOfService("AgentEvent dr_forced_logout");
                                                            return;
                                                        }
                                                        
                                                        isNeedToLogOn = true;
                                                        
                                                    }
                                                    else
                                                    {
                                                        isNeedToLogOn = false;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                MediaState.State = Status.Logout;
                                            }
                                            
                                        }
                                        // Auto relogin applies for every switch policy but one,
                                        // and overrides the DR decision above.
                                        if (SwitchPolicyLabel != "LucentDefinityG3" && voiceOptions.AutoReLogin)
                                        {
                                            isNeedToLogOn = true;
                                        }
                                    }
                                    else if (eventAgent.Header.CurrentContext.msg is EventAgentLogout)
                                    {
                                        log.DebugFormat("[AgentEvent]Event LogOut originated by agent... ");
                                        MediaState.State = Status.Logout;

                                        stateLogout = true;
                                        isNeedToLogOn = false;
                                    }
                                }
       
                                // Paths that reach here end in Logout; cluster media may still be
                                // turned OutOfService just below.
                                MediaState.State = Status.Logout;
                                if (isSIPCluster && !stateLogout)
                                {
                                    if (isSipEndpointRegistered && isDnRegistered == false)
                                    {
                                        log.DebugFormat("[AgentEvent]After DNBackInService Login permitted");
                                        isNeedToLogOn = true;
                                    }
                                    else
                                    {
                                        if (isDnRegistered == true)
                                        {
                                            log.DebugFormat("[AgentEvent] Attempt to Login from EventRegistered (state=128) when DNBackInServive already gotten - skipped (Waiting for AddressInfo)");
                                        }
                                        MediaState.State = Status.OutOfService;
                                    }
                                }
                                break;
                            case AgentStateType.Ready:
                                MediaState.ActionCode = "";
                                MediaState.State = Status.Ready;
                                ManageAutoReady();
                                break;
                            // The action code is derived from the event's reasons and extensions;
                            // none means plain NotReady.
                            case AgentStateType.NotReady:
                                IActionCodeManager ce = Container.Resolve<IActionCodeManager>();
                                InteractionData reasons = (InteractionData)eventAgent.Body.Attributes["Reasons"];
                                InteractionData extensions = (InteractionData)eventAgent.Body.Attributes["Extensions"];
                                string actionCode = ce.GetActionCode(reasons, extensions, Agent.NotReadyActionCodes);
                                if (string.IsNullOrEmpty(actionCode))
                                {
                                    MediaState.ActionCode = "";
                                    MediaState.State = Status.NotReady;
                                }
                                else
                                {
                                    MediaState.ActionCode = actionCode;
                                    MediaState.State = Status.NotReadyActionCode;
                                }

                                log.Info("[AgentEvent]  AgentID " + loginId + " Media '" + Name + "' State NotReady (Action Code:" + actionCode + ")" + LogSet);
                                ManageAutoReady();
                                break;
                            case AgentStateType.AfterCallWork:
                                MediaState.ActionCode = "";
                                MediaState.State = Status.NotReadyAfterCallWork;
                                ManageAutoReady();
                                break;
                            // OutOfService. On the first transition the outage alert is shown, the
                            // failure alerts are re-armed, and the prior state is kept for
                            // restore. isRegistered ends true only when the event names another
                            // agent. DR, reserved-server and cluster setups save the state. On the
                            // current DR site, an event with a message waits for the phone and
                            // asks for relogin; one without a message switches over at once if
                            // already out of service, else after the DR timeout.
                            case AgentStateType.OutOfService:
                                bool isRegistered1 = (Status.OutOfService).Equals(MediaState.State);

                                isRegistered = false;
                                if (eventAgent.Header.CurrentContext.msg != null)
                                {
                                    string newAgentId = eventAgent.Header.CurrentContext.msg["AgentID"] as string;
                                    if (string.IsNullOrEmpty(newAgentId) == false && newAgentId != EntrepriseAgent.Name)
                                    {
                                        isRegistered = true;
                                    }
                                }

                                if (isRegistered1 == false)
                                {
                                    string lb = Name;
                                    if (isSIPCluster)
                                    {
                                        lb = string.Format("{0}@{1}", Name,ClusterDisasterRecovery.GetCurrentDataCenter(Channel).ActualGeoLocation);
                                    }
                                    Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                    {
                                        Id = "Channel.OutOfService",
                                        Target = "Text",
                                        Parameters = new String[] { lb }
                                    });

                                    FirstFailure = true; // In Error pair is showing this popup once
                                    FirstSEPFailure = true;
                                    StateBeforeOutOfService = MediaState.State;

                                    LastMediaStateBeforeOutOfService.State = MediaState.State;
                                    LastMediaStateBeforeOutOfService.ActionCode = MediaState.ActionCode;
                                    LastMediaStateBeforeOutOfService.DndStatus = MediaState.DndStatus;
                                }

                                if (disasterRecovery.IsEnabled || voiceOptions.ActiveReservedSipServerEnabled || isSIPCluster)
                                {

                                    SaveDRLastState();
                                    if (!isSIPCluster)
                                    {
                                        disasterRecovery.HasFailed = true;
                                    }
                                }
                                MediaState.State = Status.OutOfService;
                                isSipEndpointRegistered = false;
                                MediaState.ActionCode = "";
                                // A non-owner on a switch-type place asks for relogin after an
                                // outage.
                                if (IsAgentOwner == false && Container.Resolve<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>().Place.TypePlace == TypePlace.Switch)
                                {
                                    isNeedToLogOn = true;
                                }
                                if (disasterRecovery.IsEnabled)
                                {
                                    if(disasterRecovery.IsCurrent)
                                    {
                                        if (eventAgent.Header.CurrentContext.msg != null)
                                        {
                                            log.DebugFormat("[DisasterRecovery] OutOfService by SIPPhone  {0} set timer for for SipPhone reanimation", eventAgent.Header.CurrentContext.msg.Name);
                                            TimerCheckDRByDNOutOfService("AgentEvent LA ");
                                            isNeedToLogOn = true;
                                        }
                                        else
                                        {
                                            log.Debug("[DisasterRecovery] OutOfService by Server disconnect. Checking for solution ... ");
                                            if (isRegistered1)
                                            {
                                                log.DebugFormat("[DisasterRecovery] Statrup Time {0} SipServer is not available - SWITCHOVER ", disasterRecovery.IsPreferred ? "Preferred" : "DR-Peer");
                                                CheckForDRSwitch(this);
                                            }
                                            else
                                            {
                                                log.DebugFormat("[DisasterRecovery] Connection to {0} SipServer lost - SWITCHOVER ", disasterRecovery.IsPreferred ? "Preferred" : "DR-Peer");
                                                TimerCheckMediaVoiceDR(this);
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                        
                        log.InfoFormat("[AgentEvent] AgentID {0} New State:'{1}'" + LogSet, loginId, MediaState.State.ToString());

                        // A passive DR media never logs on again from events; only the active one
                        // acts on isNeedToLogOn.
                        if (MediaState.IsActive == false)
                        {
                            if (eventAgent.Header.CurrentContext.msg != null)
                            {
                                log.InfoFormat("[AgentEvent] {0}:{1} on media in  PassiveDR mode... skipped", LogSet, eventAgent.Header.CurrentContext.msg.Name);
                            }
                            else
                            {
                                log.InfoFormat("[AgentEvent] {0} on media in  PassiveDR mode... skipped", LogSet);
                            }
                        }
                        else
                        {
                            bool result = false;
                            log.DebugFormat("[AgentEvent] ReLogin is {0} permitted", isNeedToLogOn == true ? "" : "Not");
                            if (isNeedToLogOn)
                            {
                                isNeedToLogOn = false;

                                log.InfoFormat("[AgentEvent], try to LogOn again the channel" + LogSet);
                                if (coreOptions.DisasterRecoveryEnabled && (isSIPMedia || IsIMMediaCapacity))
                                {
                                    log.InfoFormat("[LogOn in DR mode] {0} attempt to login in disaster recovery mode ", LogSet);
                                    result = LogOn();
                                }
                                else
                                {
                                    result = LogOn();
                                    // A cluster still waiting for its endpoint gets a postponed
                                    // alert. Other failures get a failed alert, unless LogOnEx
                                    // parked the call to wait for registration.
                                    if (result == false)
                                    {
                                        if (isSIPCluster && isSipEndpointRegistered==false)
                                        {
                                            Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                            {
                                                Id = "Channel.LogOnPostponed",
                                                Target = "Text",
                                                Parameters = new String[] { Name }
                                            });
                                        }
                                        else if (IsWaitingForRegistration == false)
                                        {
                                            Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                            {
                                                Id = "Channel.LogOnFailed",
                                                Target = "Text",
                                                Parameters = new String[] { Name }
                                            });
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // DND changes for a DN owned by another agent are ignored.
                    if ((eventAgent.Header.CurrentContext.Reason & EnvelopeContextReason.DnDChanged) == EnvelopeContextReason.DnDChanged)
                    {
                        if (IsAgentOwner)
                        {
                            if (eventAgent.Body.DndState(Channel))
                            {
                                MediaState.DndStatus = DndStatus.DndOn;
                            }
                            else
                            {
                                MediaState.DndStatus = DndStatus.DndOff;
                            }
                        }
                        else
                        {
                            if (log.IsWarnEnabled)
                            {
                                log.WarnFormat("DND event is skipped, Agent is not the owner of {0}", LogSet);
                            }
                        }
                    }

                    if ((eventAgent.Header.CurrentContext.Reason & EnvelopeContextReason.ForwardChanged) == EnvelopeContextReason.ForwardChanged)
                    {
                        Forward = eventAgent.Body.ForwardNumber(Channel);
                        log.InfoFormat("Forward has been changed, the new value is '{0}'" + LogSet, Forward);
                    }

                    if (eventFromSwitch != null)
                    {
                        switch (eventFromSwitch.Name)
                        {
                            // After ProcessEventRegistered, non-cluster media release the wait in
                            // RegisterDevice, and a logon parked for registration is retried.
                            case "EventRegistered":
                                isRegistered = true;
                                EventRegistered evtRegistered = eventAgent.Header.CurrentContext.msg as EventRegistered;

                                ProcessEventRegistered(evtRegistered);
                                if (isSIPCluster == false)
                                {
                                    log.Info("[AgentEvent], EventRegistered Set Event" + LogSet);
                                    manualEventDNRegistered.Set();
                                }

                                if (IsWaitingForRegistration)
                                {
                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("[AgentEvent] EventRegistered received when LogOn is pending, proceed to LogOn: {0}", LogSet);
                                    }
                                    IsWaitingForRegistration = false;
                                    LogOn();
                                }
                                break;
                            case "EventError":
                                log.Info("[AgentEvent], EventError " + LogSet);
                                break;
                            // Only a logout from the queue this media logged into changes its
                            // state.
                            case "EventQueueLogout":
                                String lastUpdateQueue = EntrepriseAgent.LastUpdateQueue(Channel);
                                if (Queue == lastUpdateQueue)
                                {
                                    MediaState.State = Status.Logout;
                                    log.InfoFormat("[AgentEvent], EventQueueLogout Queue:{0}, AgentID {1} New State:'{2}', {3}", Queue, loginId, MediaState.State.ToString(), LogSet);
                                }
                                else
                                {
                                    log.InfoFormat("[AgentEvent], EventQueueLogout LastUpdatedQueue:{0}, {1}", lastUpdateQueue, LogSet);
                                }
                                break;
                        }
                    }

                    // After-call work is left out, so CancelAfterCallWork can return to the state
                    // before it.
                    if (MediaState.State != Status.NotReadyAfterCallWork)
                    {
                        lastNoneACWStatus.State = MediaState.State;
                        lastNoneACWStatus.ActionCode = MediaState.ActionCode;
                        lastNoneACWStatus.DndStatus = MediaState.DndStatus;
                    }

                    log.InfoFormat("[AgentEvent End] AgentID {0}," + LogSet, loginId);
                }

                // Published after the lock is released.
                Container.Resolve<IMediaPublisher>().Publish(this, eventAgent);
                log.InfoFormat("[AgentEvent End] Event {1} Published AgentID {0}," + LogSet, loginId, eventName);
            }
            catch (Exception error)
            {
                log.Error("[AgentEvent] " + LogSet + ", Exception", error);
            }
        }
    }
}
