/*
 * Manages the client's session with the configuration server. It builds an endpoint list from
 * stored login options, opens the protocol through a warm-standby wrapper, and blocks on a reset
 * event until the open, close or exhaustion handler reports the outcome. After a successful open
 * it creates the query service, cache and notification subscriptions, reads the application object
 * to work out the connections to other servers, and writes backup or cluster node strings back
 * into options for the next login. Asynchronous read requests are tracked by reference id, and
 * their replies go either to the WPF dispatcher or to a background publisher. Disconnections and
 * disaster-recovery site changes are handled by rewriting the warm-standby endpoint list in place.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.DisasterRecovery;
using Torravan.Desktop.Modules.Core.ExceptionAnalyze;
using Torravan.Desktop.Modules.Core.IWException;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Core.Trace;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Cache;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Auth;
using Torravan.Platform.Commons.Util;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.ConfServer;
using Torravan.Platform.Configuration.Protocols.ConfServer.Events;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.Utilities;
using Torravan.Platform.Standby;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

using Endpoint = Torravan.Platform.Commons.Protocols.Endpoint;
using System.Windows;
using System.Windows.Threading;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    /// <summary>
    /// Invoke implements IPredicate&lt;ConfEvent&gt; and is passed with ConfigServiceHandler when
    /// registering, so the conf service can filter change events down to those about the current
    /// application object. PropertyChanged is raised only by the host, port, service principal name
    /// and application name setters.
    /// </summary>
    internal class ConfigurationService : IConfigurationService, INotifyPropertyChanged, IPredicate<ConfEvent>
    {
        #region Constants

        /// <summary>
        /// Used as the protocol configuration name in SetupConfiguration, in the UnregisterProtocol
        /// debug trace, and as the fallback CfgApplication value when a backup setting entry cannot
        /// be added.
        /// </summary>
        private const string ConfigurationName = "ConfigurationServer";

        /// <summary>
        /// This key and the next two are looked up in the LastLoginInfo collection of the protocol
        /// context, in SetupCacheAndUpdateBackupInfo and in LastLoginTime.
        /// </summary>
        private const string LAST_LOGIN_PERSON = "LAST_LOGIN_PERSON";

        private const string LAST_LOGIN_TIME = "LAST_LOGIN_TIME";

        private const string LAST_LOGIN_APPLICATION = "LAST_LOGIN_APPLICATION";

        /// <summary>
        /// Retry delay, in seconds, that SetupConfiguration starts from. A Timeout entry in the
        /// node options or in a compatibility URL overrides it. SetupWarmStandby multiplies the
        /// value by 1000, so the default becomes a 10000 ms retry delay.
        /// </summary>
        private const int WS_DEFAULT_TIMEOUT = 10;

        private const int WS_DEFAULT_DISASTER_TIMEOUT = 2;

        #endregion

        #region Fields

        private readonly IUnityContainer container;

        private readonly ILogger log;

        /// <summary>
        /// Lets the failure branch of ConnectEx publish the host/port message for registration and
        /// channel-opening failures once. The branch clears it, and a successful connection sets it
        /// again.
        /// </summary>
        private bool FirstTimeError = true;

        /// <summary>
        /// Non-null AppServer applications taken from each connection of myApplication.
        /// SetConnectedApplications rebuilds it under lockConnectedApplications. The public getter
        /// hands out this live list without taking the lock.
        /// </summary>
        private List<CfgApplication> readableConnectedApplications = new List<CfgApplication>();

        /// <summary>
        /// The application object read after login. The MyApplication property and
        /// ConfigServiceHandler read and replace it under lockApplication.
        /// </summary>
        private CfgApplication myApplication;

        /// <summary>
        /// The cache passed to ConfServiceFactory. CreateCache disposes the previous instance
        /// before building a new one on each successful connect.
        /// </summary>
        private DefaultConfCache confCache;

        private object lockApplication = new object();

        /// <summary>
        /// AppServers collection of myApplication, kept so that cluster entries and trace output
        /// can find each connection's protocol and server DBID.
        /// </summary>
        private ICollection<CfgConnInfo> connectedApplications;

        private object lockConnectedApplications = new object();

        /// <summary>
        /// Only definitions whose IsAvailable is true. RefreshConnectionDefinition clears and
        /// refills it, and the Get* lookups scan it in insertion order.
        /// </summary>
        private List<IConnectionDefinition> availableConnections = new List<IConnectionDefinition>();

        /// <summary>
        /// Cluster applications keyed by their Name. A later cluster with the same name overwrites
        /// the earlier entry during a refresh.
        /// </summary>
        private IDictionary<string, IClusterApplication> clusterApplications = new Dictionary<string, IClusterApplication>();

        private ICfgDisasterRecoveryCluster disasterRecoveryCluster;

        /// <summary>
        /// Public and overwritten in the constructor from
        /// CoreOptions.Default.LoginDRSwitchOverAttempts, so the initializer value is replaced at
        /// construction.
        /// </summary>
        public int dr_attempts = 2;
        private int initialAttempts = 5;

        private Subscription subscriptionApplication;

        private Subscription subscriptionEnumeratorValue;

        private Subscription subscriptionEnumerator;

        private Subscription subscriptionTransaction;
        private Subscription subscriptionScript;

        private ILogger logCOM;

        private ILogger logCOMRetrieve;

        /// <summary>
        /// Handshake between a connecting thread and the protocol callbacks. ConnectEx and
        /// SwitchOverRegistrationPassword reset it and then wait on it with no timeout. The Opened
        /// handler sets it, the Closed handler sets it unless the error contains "Error opening
        /// connection", and the warm-standby exhaustion handler sets it unless it returns early
        /// after loading peer endpoints.
        /// </summary>
        private ManualResetEvent manualEventTimeout = new ManualResetEvent(false);

        private bool firstAttempt = true;

        private string configServerHost;

        private string configServerPort;

        private string applicationName;

        private string url;

        /// <summary>
        /// Set by the Closed handler when registration fails with an application-exception error
        /// whose text starts with "Application type doesn't match". ConnectEx then retries once
        /// with the CFGAgentDesktop type.
        /// </summary>
        private bool isApplicationTypeError = false;

        /// <summary>
        /// Set when the server rejects the person or the password. Together with isAlreadyOpened,
        /// an invalid password after a session had been opened raises
        /// SwitchOverUserMustChangePasswordEvent.
        /// </summary>
        private bool isLoginTypeError = false;

        /// <summary>
        /// True after a close that carried a cause, false after any successful open. ConnectEx
        /// reads it after the wait to choose between the failure and success paths.
        /// </summary>
        private bool isError;

        /// <summary>
        /// Set when an established connection closes. The next Opened uses it to publish
        /// back-in-service alerts and to resubscribe notifications when the session was not
        /// restored.
        /// </summary>
        private bool isOutOfService;

        private bool isItSelfBackupServer;

        /// <summary>
        /// Serializes closing and clearing of WarmStandby in UnregisterProtocol.
        /// </summary>
        private object warmStandbyServiceLock = new object();

        /// <summary>
        /// Message of the last close cause, or an empty string for a close without a cause.
        /// ConnectEx matches its prefixes to choose the alert key, and the Closed handler checks it
        /// before releasing the waiter.
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// Holds up to three entries: addp-timeout, addp-remote-timeout and addp-trace. It is
        /// cleared and refilled on each successful connect and then applied by ConfigureAddp.
        /// </summary>
        private IDictionary<string, string> addpParameters = new Dictionary<string, string>();

        /// <summary>
        /// Pool node list built as "[host:port]" segments, lower-cased, followed by ",Timeout=n".
        /// Example: nodes CS1:2020 and cs2:2021 with retry delay 10 give
        /// "[cs1:2020][cs2:2021],Timeout=10", the same format SetupConfiguration parses at the next
        /// login.
        /// </summary>
        private string TheConfigPool = "";

        /// <summary>
        /// Node list of the pool definition that carries an environment name, in the same bracketed
        /// format. It is stored under login.cluster.nodes.&lt;environment name&gt;.
        /// </summary>
        private string TheConfigPoolEnvironement = "";

        private IProtocolManagerService protocolManagerService;

        private IConnectionHelper connectionHelper;

        private bool isEnabledClusterSwicthOver;

        /// <summary>
        /// This flag and the next are set when the preload option contains the $All$ keyword for
        /// transactions or for business attributes.
        /// </summary>
        private bool isPreloadCacheTransationAll;

        private bool isPreloadCacheBusinessAttributeAll;

        /// <summary>
        /// Retry delays saved by SetupWarmStandby when disaster recovery is enabled, so the first
        /// cycle runs with a 2-second delay. The first exhaustion event restores them and sets this
        /// field back to null.
        /// </summary>
        private int[] IntialRetryDelay;

        /// <summary>
        /// Pending asynchronous requests keyed by the reference id set on each request. Entries are
        /// added before sending and removed when EventError or EventObjectsSent arrives for that
        /// id. Replies with unknown ids are ignored.
        /// </summary>
        private IDictionary<int, IReferenceReadObjects> referenceIdAction = new ConcurrentDictionary<int, IReferenceReadObjects>();

        /// <summary>
        /// Runs reply callbacks off the UI thread for requests whose BackgroundMode is not
        /// UIDispatcher.
        /// </summary>
        private AsyncDelegatePublisher AsyncDelegatePublisher = new AsyncDelegatePublisher();

        /// <summary>
        /// Counter used in names of endpoints created after login (Node_n, NodePeer_n). It starts
        /// at 100, so these names differ from the Node_1, Node_2 names SetupConfiguration gives at
        /// login.
        /// </summary>
        private int indexNew = 100;

        public event EventHandler DRSwitchover;

        /// <summary>
        /// Always reports false.
        /// </summary>
        public bool IsDisasterResoveryPairedServer
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Construction

        /// <summary>
        /// Only stores collaborators and defaults. No connection is attempted until ConnectEx. The
        /// COM loggers are children of the "PSDK" logger from the logger manager.
        /// </summary>
        public ConfigurationService(IUnityContainer container, ILogger log, ICfgDisasterRecoveryCluster disasterRecoveryCluster)
        {
            this.container = container;
            this.disasterRecoveryCluster = disasterRecoveryCluster;

            this.log = log.CreateChildLogger("ConfigurationService");
            this.log.Debug("ConfigurationService()");

            lockApplication = new object();
            lockConnectedApplications = new object();
            configServerHost = "";
            configServerPort = "";
            applicationName = "";
            FirstTimeError = true;
            // Initial client type. ConnectEx resets it to this value on every attempt and may
            // switch it to CFGAgentDesktop after an application-type mismatch.
            AppType = CfgAppType.CFGInteractionWorkspace;
            ApplicationType = "CfgInteractionWorkspace";

            ILoggerManager loggerManager = container.Resolve<ILoggerManager>();
            ILogger loggerCOM = loggerManager.GetLogger("PSDK");
            logCOM = loggerCOM.CreateChildLogger("COM");
            logCOMRetrieve = logCOM.CreateChildLogger("Retrieve");

            dr_attempts = CoreOptions.Default.LoginDRSwitchOverAttempts;
            IsUnitTestConfiguration = false;
            // Setting the tenant runs RefreshConnectionDefinition. Here the application list is
            // still empty, so the refresh only clears empty collections.
            WorkingTenant = -1;
        }

        #endregion

        #region Properties

        public string ActiveURL { get; set; }

        public string ConfigurationKey { get; set; }

        public string ClusterEnvironmentName { get; private set; }

        /// <summary>
        /// Resolved lazily from the container on first use and then reused.
        /// </summary>
        private IConnectionHelper ConnectionHelper
        {
            get
            {
                if (connectionHelper == null)
                {
                    IConnectionHelper service = container.Resolve<IConnectionHelper>();
                    connectionHelper = service;
                }

                return connectionHelper;
            }
        }

        #region URI

        public string URL
        {
            get
            {
                return url;
            }

            set
            {
                try
                {
                    if (url != value)
                    {
                        SetConfigParameters(value);
                        url = value;
                    }
                }
                catch (UriFormatException ex)
                {
                    // The Uri constructor throws before any field is touched, so host, port and
                    // application name still hold earlier values. Empty values for all three
                    // select the "URL empty" information alert instead of the "URL incorrect"
                    // error.
                    url = value;
                    IAlertManager alertManager = container.Resolve<IAlertManager>();
                    if (string.IsNullOrEmpty(ConfigServerHost) && string.IsNullOrEmpty(ConfigServerPort) && string.IsNullOrEmpty(ApplicationName))
                    {
                        alertManager.AddAlert(new AlertInformation(AlertSection.Login)
                        {
                            Id = "Windows.ErrorLoginView.URLEmpty",
                            Target = "Text"
                        });
                    }
                    else
                    {
                        alertManager.AddAlert(new AlertError(AlertSection.Login)
                        {
                            Id = "Windows.ErrorLoginView.URLIncorrect",
                            Target = "Text",
                            Parameters = new object[] { value }
                        });
                    }

                    log.Error("Exception in URL, the URL of connection is not correct", ex);
                }
                catch (Exception ex)
                {
                    // Reached, for example, when the URL has no path segment. SetConfigParameters
                    // then throws while indexing the empty segment array, before changing any
                    // property.
                    url = value;
                    IAlertManager alertManager = container.Resolve<IAlertManager>();
                    alertManager.AddAlert(new AlertError(AlertSection.Login)
                    {
                        Id = "Windows.ErrorLoginView.URLIncorrect",
                        Target = "Text",
                        Parameters = new object[] { value }
                    });

                    log.Error("Exception in URL, the URL of connection is not correct", ex);
                }
            }
        }

        public string ConfigServerHost
        {
            get
            {
                return configServerHost;
            }

            set
            {
                // Each change raises PropertyChanged and recomputes ConfigurationKey, which
                // depends on both host and port.
                if (configServerHost != value)
                {
                    configServerHost = value;
                    OnPropertyChanged("ConfigServerHost");
                    SetConfigurationKey();
                    SetConfigUrl();
                }
            }
        }

        public string ConfigServerPort
        {
            get
            {
                return configServerPort;
            }

            set
            {
                if (configServerPort != value)
                {
                    configServerPort = value;
                    OnPropertyChanged("ConfigServerPort");
                    SetConfigurationKey();
                    SetConfigUrl();
                }
            }
        }

        /// <summary>
        /// A non-empty value switches login to Kerberos. SetupConfiguration leaves out user name
        /// and password, and every created endpoint gets this principal name.
        /// </summary>
        public string ServicePrincipalName
        {
            get
            {
                return servicePrincipalName;
            }

            set
            {
                if (servicePrincipalName != value)
                {
                    servicePrincipalName = value;
                    OnPropertyChanged("ServicePrincipalName");
                }
            }
        }

        public string ApplicationName
        {
            get
            {
                return applicationName;
            }

            set
            {
                if (applicationName != value)
                {
                    applicationName = value;
                    OnPropertyChanged("ApplicationName");
                    SetConfigUrl();
                }
            }
        }

        /// <summary>
        /// String twin of AppType, kept in step with it by the constructor and ConnectEx.
        /// </summary>
        public string ApplicationType { get; protected set; }

        private bool useChangePasswordRegistration;
        private string newChangePasswordRegistration;

        /// <summary>
        /// Only stores the new password. The next ConnectEx or SwitchOverRegistrationPassword
        /// passes it to the protocol. A later Opened copies it into Password and clears it, while
        /// Closed discards it.
        /// </summary>
        public void ChangePasswordRegistration(string newPassword)
        {
            newChangePasswordRegistration = newPassword;
            useChangePasswordRegistration = true;
        }

        #endregion

        public bool ApplicationIsInitialized { get; set; }

        public bool IsConnected { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string ClientPort { get; set; }

        public string ClientAddress { get; set; }

        public string CodePageEncoding { get; private set; }

        /// <summary>
        /// Rebuilds clusterApplications and availableConnections from the applications this client
        /// connects to. Applications without a Type are skipped. A cluster application is wrapped
        /// in a new IClusterApplication and may expand into several definitions, while any other
        /// application yields at most one. Runs under lockConnectedApplications. The lock is
        /// re-entrant, so calls from SetConnectedApplications on the same thread do not block.
        /// </summary>
        private void RefreshConnectionDefinition()
        {
            lock (lockConnectedApplications)
            {
                clusterApplications.Clear();
                availableConnections.Clear();

                foreach (CfgApplication cfgApplication in ReadableConnectedApplications)
                {
                    if (cfgApplication.Type.HasValue)
                    {
                        if (cfgApplication.Type.Value == CfgAppType.CFGApplicationCluster)
                        {
                            // Stays null when no connection entry has this cluster's server DBID,
                            // and null is then passed to Initialize.
                            CfgConnInfo cfgConnInfo = null;
                            foreach (CfgConnInfo connInfo in ConnectedApplications)
                            {
                                if (connInfo.GetAppServerDBID().Value == cfgApplication.DBID)
                                {
                                    cfgConnInfo = connInfo;
                                    break;
                                }
                            }

                            IClusterApplication clusterApplication = container.Resolve<IClusterApplication>();
                            clusterApplication.Initialize(cfgApplication, cfgConnInfo);
                            clusterApplications[clusterApplication.Name] = clusterApplication;

                            // The helper may return null, in which case the cluster adds no
                            // definitions.
                            IList<IConnectionDefinition> connectionDefinitions = ConnectionHelper.GetConnection(clusterApplication);
                            if (connectionDefinitions != null)
                            {
                                foreach (IConnectionDefinition definition in connectionDefinitions)
                                {
                                    if (definition.IsAvailable)
                                    {
                                        AvailableConnections.Add(definition);
                                    }
                                    else
                                    {
                                        if (log.IsWarnEnabled)
                                        {
                                            log.WarnFormat("The ConnectionDefinition is not Available for {0}/{1} Tenant:{2}", definition.Name, definition.Type, WorkingTenant);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            IConnectionDefinition connectionDefinition = ConnectionHelper.GetConnection(cfgApplication);
                            if (connectionDefinition != null)
                            {
                                if (connectionDefinition.IsAvailable)
                                {
                                    AvailableConnections.Add(connectionDefinition);
                                }
                            }

                            // The warning covers both a null definition and an unavailable one,
                            // because only available definitions are added above.
                            if (log.IsWarnEnabled)
                            {
                                if (connectionDefinition == null || !connectionDefinition.IsAvailable)
                                {
                                    log.WarnFormat("The ConnectionDefinition is not Available for {0}/{1} Tenant:{2}", cfgApplication.Name, cfgApplication.Type, WorkingTenant);
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Requires myApplication to be set. It is called from the MyApplication setter and from
        /// ConfigServiceHandler, both while holding lockApplication, so locks are always taken in
        /// the order lockApplication then lockConnectedApplications.
        /// </summary>
        private void SetConnectedApplications()
        {
            lock (lockConnectedApplications)
            {
                readableConnectedApplications.Clear();
                // Keeps a reference to the application's collection. A later refresh of the
                // application object can therefore be seen through ConnectedApplications.
                connectedApplications = myApplication.AppServers;
                foreach (CfgConnInfo appServer in connectedApplications)
                {
                    CfgApplication cfgApplication = appServer.AppServer;
                    if (cfgApplication != null)
                    {
                        readableConnectedApplications.Add(cfgApplication);
                    }
                }

                RefreshConnectionDefinition();
            }
        }

        #region RemoteApplications

        /// <summary>
        /// Reads and writes go through lockApplication. Setting the property also rebuilds the
        /// connected application list and available connections before the setter returns.
        /// </summary>
        public CfgApplication MyApplication
        {
            get
            {
                CfgApplication cfgApplication;
                lock (lockApplication)
                {
                    cfgApplication = myApplication;
                }

                return cfgApplication;
            }

            protected set
            {
                lock (lockApplication)
                {
                    myApplication = value;
                    SetConnectedApplications();
                }
            }
        }

        public int WorkingTenant
        {
            get
            {
                return workingTenant;
            }

            // Every assignment, even of the same value, rebuilds available connections. The tenant
            // id appears in this class only in warnings and queries.
            set
            {
                workingTenant = value;
                RefreshConnectionDefinition();
            }
        }

        public string WorkingTenantName { get; set; }

        public string WorkingTenantPassword { get; set; }

        public List<CfgApplication> ReadableConnectedApplications
        {
            get
            {
                return readableConnectedApplications;
            }
        }

        public ICollection<CfgConnInfo> ConnectedApplications
        {
            get
            {
                ICollection<CfgConnInfo> apps;
                lock (lockConnectedApplications)
                {
                    apps = connectedApplications;
                }

                return apps;
            }
        }

        /// <summary>
        /// Returns the live list without copying or locking, so callers see later refreshes and can
        /// alter it.
        /// </summary>
        public ICollection<IConnectionDefinition> AvailableConnections
        {
            get
            {
                return availableConnections;
            }
        }

        /// <summary>
        /// For contact and interaction servers, when an e-service disaster-recovery site is
        /// configured, a definition of that type on that site wins and is marked
        /// IsEDisasterContext. That flag is set on the shared definition. Otherwise the first
        /// definition of the type in list order is returned, or null. Example: interaction servers
        /// on sites A and B with the option set to B return B flagged; with the option empty,
        /// whichever comes first.
        /// </summary>
        public IConnectionDefinition GetAvailableConnection(CfgAppType appType)
        {
            if (appType == CfgAppType.CFGContactServer ||
                appType == CfgAppType.CFGInteractionServer)
            {
                if (!string.IsNullOrEmpty(CoreOptions.Default.DisasterRecoveryEserviceSite))
                {
                    foreach (IConnectionDefinition connectionDefinition in AvailableConnections)
                    {
                        if (connectionDefinition.Type == appType &&
                            connectionDefinition.Site == CoreOptions.Default.DisasterRecoveryEserviceSite)
                        {
                            connectionDefinition.IsEDisasterContext = true;
                            return connectionDefinition;
                        }
                    }
                }
            }

            foreach (IConnectionDefinition connectionDefinition in AvailableConnections)
            {
                if (connectionDefinition.Type == appType)
                {
                    return connectionDefinition;
                }
            }

            return null;
        }

        /// <summary>
        /// Always returns a new list, possibly empty, never null.
        /// </summary>
        public ICollection<IConnectionDefinition> GetAllConnections(CfgAppType appType)
        {
            List<IConnectionDefinition> result = new List<IConnectionDefinition>();
            foreach (IConnectionDefinition connectionDefinition in AvailableConnections)
            {
                if (connectionDefinition.Type == appType)
                {
                    result.Add(connectionDefinition);
                }
            }

            return result;
        }

        /// <summary>
        /// Exact, case-sensitive comparison. A null site matches definitions whose Site is null.
        /// </summary>
        public ICollection<IConnectionDefinition> GetAllConnections(string site)
        {
            List<IConnectionDefinition> result = new List<IConnectionDefinition>();
            foreach (IConnectionDefinition connectionDefinition in AvailableConnections)
            {
                if (connectionDefinition.Site == site)
                {
                    result.Add(connectionDefinition);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first definition matching both type and site, or null.
        /// </summary>
        public IConnectionDefinition GetConnection(string site, CfgAppType appType)
        {
            IConnectionDefinition result = null;
            foreach (IConnectionDefinition connectionDefinition in AvailableConnections)
            {
                if (connectionDefinition.Type == appType)
                {
                    if (site == connectionDefinition.Site)
                    {
                        result = connectionDefinition;
                        break;
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Logs one block describing configured applications, their connection protocol, cluster
        /// details and every available definition. Applications are first indexed by DBID in a
        /// hashtable. Each connection entry then looks up its server DBID, so entries with an
        /// unknown or missing DBID are printed in raw form.
        /// </summary>
        public void TraceConfiguredConnections()
        {
            log.Info("*********************************  Configured Connections Begin *****************************");
            Version version = Assembly.GetEntryAssembly().GetName().Version;
            log.InfoFormat("Version:{0:D}.{1:D}.{2:D3}.{3:D2}", version.Major, version.Minor, version.Build, version.Revision);
            log.InfoFormat("URL:{0}", URL);
            log.InfoFormat("Agent:{0}", UserName);

            StringBuilder traceConnections = new StringBuilder();
            Hashtable hash = new Hashtable();
            List<int> disasterDatabaseAccessApplication = new List<int>();
            foreach (CfgApplication cfgApplication in ReadableConnectedApplications)
            {
                // Name and type are padded to 35 and 22 characters so lines align in the log.
                hash[cfgApplication.DBID] = string.Format("Application:{0,-35} Type:{1,-22} DBID:{2}", cfgApplication.Name, cfgApplication.Type.ToString(), cfgApplication.DBID);
                if (cfgApplication.Type.HasValue)
                {
                    if (cfgApplication.Type.Value == CfgAppType.CFGApplicationCluster)
                    {
                        disasterDatabaseAccessApplication.Add(cfgApplication.DBID);
                    }
                }
            }

            foreach (CfgConnInfo connInfo in ConnectedApplications)
            {
                // A connection with no server DBID is looked up under key 0.
                int key = connInfo.GetAppServerDBID().GetValueOrDefault(0);
                if (hash.ContainsKey(key))
                {
                    traceConnections.AppendLine(string.Format("{0} ConnProtocol:{1,-6}", (string)hash[key], connInfo.ConnProtocol));
                    if (disasterDatabaseAccessApplication.Contains(key))
                    {
                        // clusterApplications is keyed by name, so the cluster for this DBID is
                        // found by scanning its values.
                        foreach (string key2 in clusterApplications.Keys)
                        {
                            if (clusterApplications[key2].DBID == key)
                            {
                                traceConnections.AppendLine(clusterApplications[key2].TraceInformation());
                                break;
                            }
                        }
                    }
                }
                else
                {
                    traceConnections.AppendLine(string.Format("Application:{0}", connInfo.ToString()));
                }
            }

            traceConnections.AppendLine("\nConnection Definitions:");
            // Trace all available connections
            foreach (IConnectionDefinition connectionDefinition in AvailableConnections)
            {
                traceConnections.AppendLine(connectionDefinition.TraceInformation());
            }

            log.InfoFormat("\nConnections:\n{0}", traceConnections.ToString());
            hash.Clear();
            disasterDatabaseAccessApplication.Clear();

            log.Info("*********************************  Configured Connections End *****************************\n");
        }
        #endregion

        #endregion

        #region Protocol

        public ConfServerProtocol ConfigServerProtocol { get; protected set; }

        public WarmStandby WarmStandby { get; protected set; }

        public IConfService ConfigService { get; private set; }

        /// <summary>
        /// Returns null until a protocol with a context exists, that is before the first open.
        /// </summary>
        public string GetServerVersion()
        {
            if (ConfigServerProtocol != null && ConfigServerProtocol.Context != null)
            {
                return ConfigServerProtocol.Context.ServerVersion;
            }

            return null;
        }

        /// <summary>
        /// True only when the context reports the value 1. Null, 0 or any other value gives false,
        /// as does a missing protocol or context.
        /// </summary>
        public bool IsExternalAuthentication
        {
            get
            {
                if (ConfigServerProtocol != null && ConfigServerProtocol.Context != null)
                {
                    if (ConfigServerProtocol.Context.ExternalAuthentication != null)
                    {
                        if (ConfigServerProtocol.Context.ExternalAuthentication == 1)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        public EventBrokerService BrokerService { get; private set; }

        public CfgAppType AppType { get; set; }

        /// <summary>
        /// Copied from ApplicationName when SetupConfiguration runs. It is used as the client name
        /// at registration and as the name queried for the application object after login.
        /// </summary>
        private string mainAppName { get; set; }

        /// <summary>
        /// Builds the protocol from the first endpoint only. The full list goes to the warm standby
        /// in SetupWarmStandby. Returns null when there are no endpoints. Credentials are copied
        /// only when no ServicePrincipalName entry is present, so Kerberos logins register without
        /// them.
        /// </summary>
        private ConfServerProtocol RegisterProtocol(Enterprise.Model.Channel.IProtocolConfiguration2 configuration)
        {
            if (configuration.EndPoints.Count == 0)
            {
                return null;
            }

            Enterprise.Model.Channel.IEndPointConfiguration endPointConfiguration = configuration.EndPoints[0];
            Endpoint endPoint = new Endpoint(endPointConfiguration.Uri.Host, endPointConfiguration.Uri.Port,
                                endPointConfiguration.KeyValueConfiguration);

            if (!string.IsNullOrEmpty(ServicePrincipalName))
            {
                endPoint.ServicePrincipalName = ServicePrincipalName;
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("[Kerberos] RegisterProtocol Create endPoint '{0}' SPN:'{1}'", endPoint, ServicePrincipalName);
                }
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("RegisterProtocol Create endPoint '{0}'", endPoint);
                }
            }
            ConfServerProtocol confProtocol = new ConfServerProtocol(endPoint);

            confProtocol.ClientApplicationType =
                (int)configuration.ProtocolInformation["ClientApplicationType"];
            confProtocol.ClientName =
                configuration.ProtocolInformation["ClientName"] as string;

            if (!configuration.ProtocolInformation.ContainsKey("ServicePrincipalName"))
            {
                confProtocol.UserName =
                    configuration.ProtocolInformation["UserName"] as string;
                confProtocol.UserPassword =
                    configuration.ProtocolInformation["UserPassword"] as string;
            }

            return confProtocol;
        }

        // Register the Configuration Server protocol and its warm standby
        private ConfServerProtocol ConfigServerSetupConfigurationAndRegister(string configurationKey, bool isPreferred)
        {
            // Setup configuration

            Enterprise.Model.Channel.IProtocolConfiguration2 configuration = SetupConfiguration(configurationKey);
            // Raised before any protocol exists, so ConnectEx propagates it to its caller without
            // a wait.
            if (configuration.EndPoints.Count == 0)
            {
                throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.MissingConfigurationInformation, configurationKey);
            }

            // Replaces any earlier instance. Handlers below are attached to this new object only.
            ConfigServerProtocol = RegisterProtocol(configuration);

            this.SetupProtocolHandlers();

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("RegisterProtocol protocol  {1} as ({0})", configuration.Name, ConfigServerProtocol.ProtocolId);
            }

            // The warm standby wraps the same protocol instance. Its three events are subscribed
            // here and unsubscribed with equal delegates in Disconnect.
            SetupWarmStandby(configuration, ConfigServerProtocol);
            if (WarmStandby != null)
            {
                WarmStandby.AllEndpointsTriedUnsuccessfully += new EventHandler(WarmStandby_AllEndpointsTriedUnsuccessfully);
                WarmStandby.ChannelOpened += new EventHandler(WarmStandby_ChannelOpened);
                WarmStandby.ChannelDisconnected += new EventHandler(WarmStandby_ChannelDisconnected);
            }

            // The Opened handler later checks Context.IsSessionRestored to decide whether
            // subscriptions must be created again.
            ConfigServerProtocol.UseSession = true;

            return ConfigServerProtocol;
        }

        /// <summary>
        /// Attaches Opened, Error and Closed. Received is attached separately by SetReceivedHandler
        /// when the first asynchronous request is made.
        /// </summary>
        private void SetupProtocolHandlers()
        {
            if (ConfigServerProtocol != null)
            {
                log.DebugFormat("Setup Event Handlers for protocol[{0}] ...", ConfigServerProtocol.ProtocolId);
                ConfigServerProtocol.EnableLogging(logCOM.CreateChildLogger("ConfigServerProtocol"));

                ConfigServerProtocol.Opened += ConfigServerProtocol_Opened;
                ConfigServerProtocol.Error += ConfigServerProtocol_Error;
                ConfigServerProtocol.Closed += ConfigServerProtocol_Closed;

            }
        }

        /// <summary>
        /// Detaches the handlers attached by SetupProtocolHandlers. Disconnect calls it first, so
        /// the Closed event raised while tearing down does not publish out-of-service alerts.
        /// </summary>
        private void RemoveProtocolHandlers()
        {
            if (ConfigServerProtocol != null)
            {
                log.DebugFormat("Remove Event Handlers for protocol[{0}] ...", ConfigServerProtocol.ProtocolId);
                ConfigServerProtocol.Opened -= ConfigServerProtocol_Opened;
                ConfigServerProtocol.Error -= ConfigServerProtocol_Error;
                ConfigServerProtocol.Closed -= ConfigServerProtocol_Closed;

            }
        }

        /// <summary>
        /// Does not connect. It logs an error and returns false.
        /// </summary>
        [Obsolete("Since 8.1.4, Use ConnectEx")]
        public bool Connect()
        {
            log.Error("!!!!!!!                Connect is deprecated since 8.5.111.XX              !!!!!");
            return false;
        }

        /// <summary>
        /// Any open session is closed first. The host and port are recorded as the initial values
        /// that CreateConfiguration uses to build option keys. The private overload is then run for
        /// the preferred site.
        /// </summary>
        public IConfigurationServerResponse ConnectEx()
        {
            if (IsConnected)
            {
                Disconnect();
            }

            ConfigServerInitialHost = ConfigServerHost;
            ConfigServerInitialPort = ConfigServerPort;
            disasterRecoveryCluster.InitFromLocalUser(ConfigurationKey);

            return ConnectEx(true);
        }

        /// <summary>
        /// Snapshot taken in the public ConnectEx. Later URL changes do not affect option keys
        /// built from it until the next connect.
        /// </summary>
        public String ConfigServerInitialHost;

        public String ConfigServerInitialPort;

        private string servicePrincipalName;

        private int workingTenant;

        private ConfigurationServerResponse configurationServerResponse;

        /// <summary>
        /// Backup definition derived once from the connected server's application object in
        /// primary/backup mode. It is reused as the fallback endpoint source when all endpoints
        /// fail.
        /// </summary>
        private IConnectionDefinition TheConfigurationPrimaryBackup = null;

        /// <summary>
        /// Last login time in Unix seconds, as read from the server. It is kept so LastLoginTime
        /// can still answer after the channel closes. 0 means no login is known.
        /// </summary>
        private int unixTime=0;

        /// <summary>
        /// Set on the first Opened and never cleared in this class. The Closed handler then treats
        /// an invalid password as a mid-session change-password request rather than a login
        /// failure.
        /// </summary>
        private bool isAlreadyOpened = false;
        private bool preferredBackInService = false;

        #region CheckTime Update

        /// <summary>
        /// Resolved lazily from the container under the registration name "configServer".
        /// </summary>
        private IProtocolManagerService ProtocolManagerService
        {
            get
            {
                if (protocolManagerService == null)
                {
                    protocolManagerService = container.Resolve<IProtocolManagerService>("configServer");
                }

                return protocolManagerService;
            }
        }

        /// <summary>
        /// Accepts only the three listed names. Null, empty or any other text throws
        /// InvalidCastException.
        /// </summary>
        private static FaultToleranceMode ConvertRedundancyType(string faultToleranceMode)
        {
            if (string.IsNullOrEmpty(faultToleranceMode))
            {
                throw new InvalidCastException("'" + faultToleranceMode + "' is unknown FaultToleranceMode");
            }

            switch (faultToleranceMode)
            {
                case "WarmStandby":
                    return FaultToleranceMode.WarmStandby;
                case "HotStandby":
                    return FaultToleranceMode.WarmStandby;
                case "None":
                    return FaultToleranceMode.WarmStandby;
            }

            throw new InvalidCastException("'" + faultToleranceMode + "' is unknown FaultToleranceMode");
        }
        #endregion

        /// <summary>
        /// Requires a successful connect, because ConfigService is created in
        /// SetupCacheAndUpdateBackupInfo and set back to null on disconnect. Timing is measured
        /// only when the retrieve logger has debug enabled. A null result is logged with count -1,
        /// and the count is zero-padded to 8 digits, so 42 prints as 00000042.
        /// </summary>
        public ICollection<T> RetrieveMultipleObjects<T>(ICfgQuery query) where T : ICfgObject
        {
            ICollection<T> collection = null;

            DateTime? date = null;

            if (logCOMRetrieve.IsDebugEnabled)
            {
                date = DateTime.Now;
            }

            collection = this.ConfigService.RetrieveMultipleObjects<T>(query);

            if (logCOMRetrieve.IsDebugEnabled && date.HasValue)
            {
                int count = -1;
                if (collection != null)
                    count = collection.Count;
                TimeSpan timeSpan = DateTime.Now - date.Value;
                logCOMRetrieve.DebugFormat("RetrieveMultipleObjects {0,35}({2:D8}) in {1,10:F3} ms", typeof(T).Name, timeSpan.TotalMilliseconds, count);
            }

            return collection;
        }

        /// <summary>
        /// Same timing pattern as RetrieveMultipleObjects. The result of ConfigService is returned
        /// unchanged, including default(T).
        /// </summary>
        public T RetrieveObject<T>(ICfgQuery query) where T : ICfgObject
        {
            T tObject = default(T);
            DateTime? date = null;

            if (logCOMRetrieve.IsDebugEnabled)
            {
                date = DateTime.Now;
            }

            tObject = this.ConfigService.RetrieveObject<T>(query);

            if (logCOMRetrieve.IsDebugEnabled && date.HasValue)
            {
                TimeSpan timeSpan = DateTime.Now - date.Value;
                logCOMRetrieve.DebugFormat("RetrieveObject<T>       {0,35} in {1,10:F3} ms", typeof(T).Name, timeSpan.TotalMilliseconds);
            }

            return tObject;
        }

        /// <summary>
        /// Non-generic form. The type column of its trace line is left blank because no type
        /// parameter is available.
        /// </summary>
        public ICfgObject RetrieveObject(ICfgQuery query)
        {
            ICfgObject collection = null;

            DateTime? date = null;

            if (logCOMRetrieve.IsDebugEnabled)
            {
                date = DateTime.Now;
            }

            collection = this.ConfigService.RetrieveObject(query);

            if (logCOMRetrieve.IsDebugEnabled && date.HasValue)
            {
                TimeSpan timeSpan = DateTime.Now - date.Value;
                logCOMRetrieve.DebugFormat("RetrieveObject          {0,35} in {1,10:F3} ms", "", timeSpan.TotalMilliseconds);
            }

            return collection;
        }

        // check connected application (MessageServer, stat server et al)
        public bool IsAvailableConnection(CfgAppType cfgAppType)
        {
            // True when some connected application of the given type lists the working tenant
            // among its tenants. Null entries in the list are skipped.
            foreach (CfgApplication cfgApp in ReadableConnectedApplications)
            {
                if (cfgApp != null &&
                    cfgApp.Type == cfgAppType &&
                    ContainsTenant(cfgApp.Tenants, WorkingTenant))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false for a tenant DBID of 0 or a null tenant collection. Otherwise it is a
        /// linear search by DBID.
        /// </summary>
        internal static bool ContainsTenant(ICollection<CfgTenant> collection, int dbid)
        {
            if (dbid == 0 || collection == null)
            {
                return false;
            }

            foreach (CfgTenant item in collection)
            {
                if (dbid == item.DBID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// isReceiver keeps Received subscribed at most once, although every read request calls
        /// this method. When no protocol exists it only logs a warning, and replies will then not
        /// be handled.
        /// </summary>
        public void SetReceivedHandler()
        {
            if (this.ConfigServerProtocol != null)
            {
                if (!isReceiver)
                {
                    isReceiver = true;
                    this.ConfigServerProtocol.Received += ConfigServerProtocol_Received;
                }
            }
            else
            {
                log.WarnFormat("SetReceivedHandler, ConfigServerProtocol is null");
            }
        }

        /// <summary>
        /// Mirrors SetReceivedHandler and clears the flag, so a later request subscribes again.
        /// </summary>
        public void UnsetReceivedHandler()
        {
            if (this.ConfigServerProtocol != null)
            {
                if (isReceiver)
                {
                    isReceiver = false;
                    this.ConfigServerProtocol.Received -= ConfigServerProtocol_Received;
                }
            }
            else
            {
                log.WarnFormat("UnsetReceivedHandler, ConfigServerProtocol is null");
            }
        }

        /// <summary>
        /// Only MessageEventArgs payloads are forwarded, and other event arguments are ignored.
        /// </summary>
        void ConfigServerProtocol_Received(object sender, EventArgs e)
        {
            MessageEventArgs eMsg = e as MessageEventArgs;
            if (eMsg != null)
            {
                this.Handle(eMsg.Message);
            }
        }

        /// <summary>
        /// Routes error, object-read, brief-info and objects-sent messages to their handlers. Other
        /// message ids are ignored. Each handler also ignores reference ids it did not register, so
        /// unrelated traffic on the channel is dropped.
        /// </summary>
        public void Handle(Platform.Commons.Protocols.IMessage obj)
        {
            if (obj != null)
            {
                switch (obj.Id)
                {
                    case EventError.MessageId:
                        OnConfEventError(obj);
                        break;
                    case EventObjectsRead.MessageId:
                        OnConfEventObjectsRead(obj);
                        break;
                    case EventBriefInfo.MessageId:
                        OnConfEventBriefInfo(obj);
                        break;
                    case EventObjectsSent.MessageId:
                        OnConfEventObjectsSent(obj);
                        break;
                }
            }
        }

        /// <summary>
        /// Default overload that delivers the callback on the UI dispatcher.
        /// </summary>
        public void RequestReadObjects(Action<IEventConfReadObjects> Action, CfgObjectType cfgObjectType, KeyValueCollection filterKey, bool keepUserProperties)
        {
            RequestReadObjects(Action, cfgObjectType, filterKey, keepUserProperties, BackgroundMode.UIDispatcher);
        }

        /// <summary>
        /// When disconnected nothing is sent and the callback is never called. On success the
        /// callback runs once per EventObjectsRead packet with increasing PacketId, then once with
        /// IsFinished on EventObjectsSent, or once with IsError on EventError. Exceptions,
        /// including a duplicate reference id in the map, are logged and the request is not sent.
        /// </summary>
        public void RequestReadObjects(Action<IEventConfReadObjects> Action, CfgObjectType cfgObjectType, KeyValueCollection filterKey, bool keepUserProperties, BackgroundMode mode)
        {
            if (this.IsConnected)
            {
                try
                {
                    this.SetReceivedHandler();

                    RequestReadObjects requestReadObjects = Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects.RequestReadObjects.Create((int)cfgObjectType, filterKey);
                    // The reference id must be assigned before the entry is stored, because
                    // replies are matched by this id.
                    this.ConfigService.Protocol.ReferenceBuilder.UpdateReference(requestReadObjects);

                    IReferenceReadObjects referenceReadObjects = new ReferenceReadObjects()
                    {
                        ReferenceId = requestReadObjects.ReferenceId,
                        ObjectType = cfgObjectType,
                        Action = Action,
                        RemoveUserProperties = !keepUserProperties,
                        BackgroundMode = mode
                    };
                    // Registered before Send so that a reply arriving quickly on the receiving
                    // thread already finds its entry.
                    referenceIdAction.Add(requestReadObjects.ReferenceId, referenceReadObjects);
                    if (logCOMRetrieve.IsDebugEnabled)
                    {
                        // Start time is kept only for the debug trace of the total duration
                        // written when EventObjectsSent arrives.
                        referenceReadObjects.StartDate = DateTime.Now;
                    }

                    string strFilterKey = "";
                    if (filterKey != null)
                    {
                        strFilterKey = Torravan.Platform.Commons.Collections.Processor.KeyValuePrinter.DefaultPrinter.ToString(filterKey);
                    }

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("RequestReadObjects ReferenceId:'{0,5}' ObjectType:'{1}' Filter:'{2}'", referenceReadObjects.ReferenceId, referenceReadObjects.ObjectType, strFilterKey);
                    }
                    this.ConfigService.Protocol.Send(requestReadObjects);
                }
                catch (Exception ex)
                {
                    log.Error("RequestReadObjects , Exception", ex);
                }
            }
        }

        /// <summary>
        /// Default overload that delivers the callback on the UI dispatcher.
        /// </summary>
        public void RequestBriefInfo(Action<IEventConfReadObjects> Action, CfgObjectType cfgObjectType, KeyValueCollection filterKey)
        {
            RequestBriefInfo(Action, cfgObjectType, filterKey, BackgroundMode.UIDispatcher);
        }

        /// <summary>
        /// Same bookkeeping as RequestReadObjects, with brief-info replies. User properties are
        /// never stripped because the entry is created with RemoveUserProperties false.
        /// </summary>
        public void RequestBriefInfo(Action<IEventConfReadObjects> Action, CfgObjectType cfgObjectType, KeyValueCollection filterKey, BackgroundMode mode)
        {
            if (this.IsConnected)
            {
                try
                {
                    this.SetReceivedHandler();

                    RequestGetBriefInfo requestBriefInfo = RequestGetBriefInfo.Create((int)cfgObjectType, filterKey);
                    this.ConfigService.Protocol.ReferenceBuilder.UpdateReference(requestBriefInfo);

                    IReferenceReadObjects referenceReadObjects = new ReferenceReadObjects()
                    {
                        ReferenceId = requestBriefInfo.ReferenceId,
                        ObjectType = cfgObjectType,
                        Action = Action,
                        RemoveUserProperties = false,
                        BackgroundMode = mode
                    };
                    referenceIdAction.Add(requestBriefInfo.ReferenceId, referenceReadObjects);
                    if (logCOMRetrieve.IsDebugEnabled)
                    {
                        referenceReadObjects.StartDate = DateTime.Now;
                    }

                    string strFilterKey = "";
                    if (filterKey != null)
                    {
                        strFilterKey = Torravan.Platform.Commons.Collections.Processor.KeyValuePrinter.DefaultPrinter.ToString(filterKey);
                    }

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("RequestBriefInfo ReferenceId:'{0,5}' ObjectType:'{1}' Filter:'{2}'", referenceReadObjects.ReferenceId, referenceReadObjects.ObjectType, strFilterKey);
                    }
                    this.ConfigService.Protocol.Send(requestBriefInfo);
                }
                catch (Exception ex)
                {
                    log.Error("RequestBriefInfo , Exception", ex);
                }
            }
        }

        /// <summary>
        /// Turns a server error for a pending request into a single callback with IsError true. The
        /// entry is then removed, so later packets with that id are ignored. The entry is removed
        /// even when the callback cannot be queued because no dispatcher exists.
        /// </summary>
        private void OnConfEventError(Torravan.Platform.Commons.Protocols.IMessage theMessage)
        {
            EventError evt = theMessage as EventError;

            if (evt != null)
            {
                if (referenceIdAction.ContainsKey(evt.ReferenceId))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("OnConfEventError  ReferenceId:'{0,5}'", evt.ReferenceId);
                    }

                    IReferenceReadObjects referenceReadObjects = referenceIdAction[evt.ReferenceId];
                    IEventConfReadObjects eventConReadObjects = container.Resolve<IEventConfReadObjects>();
                    eventConReadObjects.ReferenceId = evt.ReferenceId;
                    eventConReadObjects.IsError = true;
                    if (referenceReadObjects != null)
                    {
                        if (referenceReadObjects.BackgroundMode == BackgroundMode.UIDispatcher)
                        {
                            if (System.Windows.Application.Current.Dispatcher != null)
                            {
                                // BeginInvoke queues without blocking the protocol thread.
                                // ContextIdle priority lets the callback run after pending
                                // higher-priority UI work.
                                System.Windows.Application.Current.Dispatcher.BeginInvoke(referenceReadObjects.Action, DispatcherPriority.ContextIdle, new object[] {eventConReadObjects });
                            }
                        }
                        else
                        {
                            AsyncDelegatePublisher.Handle(() => referenceReadObjects.Action(eventConReadObjects));
                        }
                    }

                    referenceIdAction.Remove(evt.ReferenceId);
                }
            }
        }

        /// <summary>
        /// Handles one packet of a read request and keeps the entry, since more packets may follow.
        /// The callback receives the packet's count, the server's total count, a packet number
        /// counted from 1 and the matching XML elements. Example: 800 persons sent as 500 and 300
        /// produce callbacks with PacketId 1/Count 500 and PacketId 2/Count 300, each with
        /// TotalCount 800.
        /// </summary>
        private void OnConfEventObjectsRead(Torravan.Platform.Commons.Protocols.IMessage theMessage)
        {
            EventObjectsRead objectsRead = theMessage as EventObjectsRead;

            if (objectsRead == null)
            {
                return;
            }
            if (referenceIdAction.ContainsKey(objectsRead.ReferenceId))
            {
                IEventConfReadObjects eventConfReadObjects = container.Resolve<IEventConfReadObjects>();

                eventConfReadObjects.ReferenceId = objectsRead.ReferenceId;
                eventConfReadObjects.Count = objectsRead.ObjectCount;
                eventConfReadObjects.TotalCount = objectsRead.ObjectTotalCount;

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("OnConfEventObjectsRead  ReferenceId:'{0,5}' Count:{1}", objectsRead.ReferenceId, objectsRead.ObjectCount);
                }

                IReferenceReadObjects referenceReadObjects = referenceIdAction[objectsRead.ReferenceId];
                referenceReadObjects.PacketId++;
                eventConfReadObjects.PacketId = referenceReadObjects.PacketId;
                // The running count and first non-zero total are kept only for the debug trace.
                if (logCOMRetrieve.IsDebugEnabled)
                {
                    referenceReadObjects.Count += objectsRead.ObjectCount;
                    if (referenceReadObjects.TotalCount == 0)
                    {
                        referenceReadObjects.TotalCount = objectsRead.ObjectTotalCount;
                    }

                    logCOMRetrieve.DebugFormat("OnConfEventObjectsRead  ReferenceId:'{0,5}' Count:{1,5}/{2} PacketId:{3,5}", objectsRead.ReferenceId, objectsRead.ObjectCount, referenceReadObjects.TotalCount, referenceReadObjects.PacketId);
                }

                if (objectsRead.ConfObject != null)
                {
                    // Remove user properties
                    if (referenceReadObjects.RemoveUserProperties)
                    {
                        // Empties each userProperties element in place, so the callback sees those
                        // elements without children or attributes.
                        IEnumerable<XElement> userProperties = HelperConfReadObjects.GetDescendants(objectsRead.ConfObject, "userProperties");
                        if (userProperties != null)
                        {
                            foreach (XElement element in userProperties)
                            {
                                element.RemoveAll();
                            }
                        }
                    }

                    string name = HelperConfReadObjects.GetName(referenceReadObjects.ObjectType);
                    if (!string.IsNullOrEmpty(name))
                    {
                        if (objectsRead.ConfObject.Root != null)
                        {
                            // Elements are matched with the root's namespace, because an
                            // unqualified name would not match namespaced elements.
                            XNamespace ns = objectsRead.ConfObject.Root.Name.Namespace;
                            // Elements is a deferred LINQ to XML query over the received document,
                            // evaluated when the callback enumerates it.
                            eventConfReadObjects.Elements = objectsRead.ConfObject.Root.Elements(ns + name);
                        }
                        else
                        {
                            log.ErrorFormat("OnConfEventObjectsRead no Root element {0}", referenceReadObjects.ReferenceId);
                        }
                    }
                    else
                    {
                        log.ErrorFormat("OnConfEventObjectsRead unknow type {0}", referenceReadObjects.ObjectType);
                    }
                }

                if (referenceReadObjects.BackgroundMode == BackgroundMode.UIDispatcher)
                {
                    if (System.Windows.Application.Current.Dispatcher != null)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(referenceReadObjects.Action, DispatcherPriority.ContextIdle, new object[] { eventConfReadObjects });
                    }
                }
                else
                {
                    AsyncDelegatePublisher.Handle(() => referenceReadObjects.Action(eventConfReadObjects));
                }

            }
        }

        /// <summary>
        /// Final message of a read request. It sends one callback with IsFinished true and then
        /// removes the entry.
        /// </summary>
        private void OnConfEventObjectsSent(Torravan.Platform.Commons.Protocols.IMessage theMessage)
        {
            Torravan.Platform.Configuration.Protocols.ConfServer.Events.EventObjectsSent objectsSent = theMessage as Torravan.Platform.Configuration.Protocols.ConfServer.Events.EventObjectsSent;
            if (objectsSent != null)
            {
                if (referenceIdAction.ContainsKey(objectsSent.ReferenceId))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("OnConfEventObjectsSent  ReferenceId:'{0,5}'", objectsSent.ReferenceId);
                    }

                    IReferenceReadObjects referenceReadObjects = referenceIdAction[objectsSent.ReferenceId];
                    if (referenceReadObjects != null)
                    {
                        if (logCOMRetrieve.IsDebugEnabled)
                        {
                            TimeSpan timeSpan = DateTime.Now - referenceReadObjects.StartDate.Value;
                            logCOMRetrieve.DebugFormat("OnConfEventObjectsSent  ReferenceId:'{0,5}' Count:{1,5}/{2} in {3,10:F3} ms", objectsSent.ReferenceId, referenceReadObjects.Count, referenceReadObjects.TotalCount, timeSpan.TotalMilliseconds);
                        }
                        IEventConfReadObjects eventConfReadObjects = container.Resolve<IEventConfReadObjects>();

                        eventConfReadObjects.ReferenceId = objectsSent.ReferenceId;
                        eventConfReadObjects.IsFinished = true;

                        if (referenceReadObjects.BackgroundMode == BackgroundMode.UIDispatcher)
                        {
                            if (System.Windows.Application.Current.Dispatcher != null)
                            {
                                System.Windows.Application.Current.Dispatcher.BeginInvoke(referenceReadObjects.Action, DispatcherPriority.ContextIdle, new object[] { eventConfReadObjects });
                            }
                        }
                        else
                        {
                            AsyncDelegatePublisher.Handle(() => referenceReadObjects.Action(eventConfReadObjects));
                        }
                    }

                    // Removed even when the stored entry is null, so the id cannot be matched
                    // again.
                    referenceIdAction.Remove(objectsSent.ReferenceId);
                }
            }
        }

        /// <summary>
        /// Handles one brief-info packet. Unlike object reads, TotalCount is set to this packet's
        /// count and element names come from GetBriefInfoName. The entry stays until EventError or
        /// EventObjectsSent arrives for the same id.
        /// </summary>
        private void OnConfEventBriefInfo(Torravan.Platform.Commons.Protocols.IMessage theMessage)
        {
            EventBriefInfo objectsRead = theMessage as EventBriefInfo;

            if (objectsRead == null)
            {
                return;
            }

            // Also written to standard output, independently of the logger configuration.
            Console.WriteLine(string.Format("BriefInfo Id:{0} Type:{1} Count:{2} ", objectsRead.ReferenceId, objectsRead.ObjectType, objectsRead.ObjectCount));
            if (referenceIdAction.ContainsKey(objectsRead.ReferenceId))
            {
                IEventConfReadObjects eventConfReadObjects = container.Resolve<IEventConfReadObjects>();

                eventConfReadObjects.ReferenceId = objectsRead.ReferenceId;
                eventConfReadObjects.Count = objectsRead.ObjectCount;
                eventConfReadObjects.TotalCount = objectsRead.ObjectCount;

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("OnConfEventBriefInfo  ReferenceId:'{0,5}' Count:{1}", objectsRead.ReferenceId, objectsRead.ObjectCount);
                }
                IReferenceReadObjects referenceReadObjects = referenceIdAction[objectsRead.ReferenceId];
                referenceReadObjects.PacketId++;
                eventConfReadObjects.PacketId = referenceReadObjects.PacketId;
                if (logCOMRetrieve.IsDebugEnabled)
                {
                    referenceReadObjects.Count += objectsRead.ObjectCount;
                    logCOMRetrieve.DebugFormat("OnConfEventBriefInfo  ReferenceId:'{0,5}' Count:{1,5}/{2} PacketId:{3,5}", objectsRead.ReferenceId, objectsRead.ObjectCount, referenceReadObjects.TotalCount, referenceReadObjects.PacketId);
                }

                string name = HelperConfReadObjects.GetBriefInfoName(referenceReadObjects.ObjectType);
                if (!string.IsNullOrEmpty(name))
                {
                    if (objectsRead.BriefInfo.Root != null)
                    {
                        XNamespace ns = objectsRead.BriefInfo.Root.Name.Namespace;
                        eventConfReadObjects.Elements = objectsRead.BriefInfo.Root.Elements(ns + name);
                    }
                    else
                    {
                        log.ErrorFormat("OnConfEventBriefInfo no Root element {0}", referenceReadObjects.ReferenceId);
                    }
                }
                else
                {
                    log.ErrorFormat("OnConfEventBriefInfo unknow type {0}", referenceReadObjects.ObjectType);
                }

                if (referenceReadObjects.BackgroundMode == BackgroundMode.UIDispatcher)
                {
                    if (System.Windows.Application.Current.Dispatcher != null)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(referenceReadObjects.Action, DispatcherPriority.ContextIdle, new object[] { eventConfReadObjects });
                    }
                }
                else
                {
                    AsyncDelegatePublisher.Handle(() => referenceReadObjects.Action(eventConfReadObjects));
                }
            }
        }



        #endregion

        #region Subscription

        /// <summary>
        /// Opens the channel and blocks until a handler reports the outcome. On an application-type
        /// mismatch it retries once with the CFGAgentDesktop type. On failure it turns the close
        /// cause into a published login alert and returns the response built by the Closed handler.
        /// On success it builds the service, cache and backup information. Throws ArgumentException
        /// when ConfigurationKey is empty.
        /// </summary>
        private IConfigurationServerResponse ConnectEx(bool isPreferred)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("ConnetEx Using ConfigurationKey={0}", ConfigurationKey);
            }

            disasterRecoveryCluster.InitFromLocalUser(ConfigurationKey);
            if (string.IsNullOrEmpty(ConfigurationKey))
            {
                throw new ArgumentException("ConfigurationKey property must be set before calling this method.");
            }

            AppType = CfgAppType.CFGInteractionWorkspace;
            ApplicationType = "CfgInteractionWorkspace";
            isApplicationTypeError = false;

            // Reuses an existing protocol. After a failure UnregisterProtocol sets it to null, so
            // the next attempt rebuilds endpoints from the current options.
            if (ConfigServerProtocol == null)
            {
                ConfigServerProtocol = ConfigServerSetupConfigurationAndRegister(ConfigurationKey, isPreferred);
            }

            // Reset before the open is started. A reset after AutoRestore could erase a Set from a
            // fast handler and leave WaitOne blocked.
            manualEventTimeout.Reset();
            log.DebugFormat("Connecting to ({0}/{1})", ConfigurationKey, ApplicationName);
            // Applies a password stored by ChangePasswordRegistration before opening, so
            // registration carries the new password.
            if (useChangePasswordRegistration)
            {
                log.Info("UseChangePasswordRegistration");
                ConfigServerProtocol.UseChangePasswordRegistration(newChangePasswordRegistration);
            }
            log.DebugFormat("ConfigServerProtocol uses protID:{0}", ConfigServerProtocol.ProtocolId);
            if (WarmStandby != null)
            {
                // connect secondary if primary not available
                WarmStandby.AutoRestore();
            }

            // wait for confirmation that connection is opened - through the ConfigServerProtocol_Opened handler.
            // If using warm standby, also wait for that protocol to report failure
             log.InfoFormat("WaitOne Opened or Closed event in ConnectEx on Protocol [{0}]", ConfigServerProtocol.ProtocolId.ToString());
            // Waits without a timeout. It is released by Opened, by Closed unless the message
            // contains "Error opening connection", or by the warm-standby exhaustion handler.
            manualEventTimeout.WaitOne();

            // The whole configuration is rebuilt because SetupConfiguration writes AppType into
            // the protocol information as ClientApplicationType.
            if (isError && isApplicationTypeError)
            {
                log.Info("Connection with type CFGInteractionWorkspace failed, Try the type CFGAgentDesktop");

                UnregisterProtocol();
                AppType = CfgAppType.CFGAgentDesktop;
                ApplicationType = "CfgAgentDesktop";
                ConfigServerProtocol = ConfigServerSetupConfigurationAndRegister(ConfigurationKey, isPreferred);

                manualEventTimeout.Reset();
                log.Info("WaitOne Opened or Closed event");
                log.DebugFormat("Error in connecting to the {0} ...", isPreferred ? "Preferred site5" : "DR site");
                if (WarmStandby != null)
                {
                    WarmStandby.AutoRestore();
                }

                manualEventTimeout.WaitOne();
            }

            // Failure path. The protocol and warm standby are disposed, so the next ConnectEx
            // starts from a clean channel.
            if (isError)
            {
                UnregisterProtocol();
                
                manualEventTimeout.Reset();
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Error in connecting to the {0} ...", isPreferred ? "Preferred site" : "DR site");
                }


                // Default alert parameters for the general case: URL, host, port, application name
                // and user name.
                object[] parameters = new object[]
                                      {
                                          URL,
                                          ConfigServerHost,
                                          ConfigServerPort,
                                          ApplicationName,
                                          UserName
                                      };
                // FirstTimeError gates only the "Client registration failed" and "Exception
                // occured during channel opening" prefixes. A message starting with "[" that
                // contains "Error opening connection" takes this branch on every attempt.
                if (FirstTimeError &&
                    (errorMessage.StartsWith("Client registration failed", StringComparison.Ordinal) ||
                     errorMessage.StartsWith("Exception occured during channel opening", StringComparison.Ordinal)) ||
                    (errorMessage.StartsWith("[psdkendpoint", StringComparison.Ordinal) && errorMessage.Contains("Error opening connection")) ||
                    (errorMessage.StartsWith("[ConfigurationServer", StringComparison.Ordinal) && errorMessage.Contains("Error opening connection")) ||
                    (errorMessage.StartsWith("[", StringComparison.Ordinal) && errorMessage.Contains("Error opening connection")))
                {
                    // Host-based message. When the key has no port, for example a bare cluster
                    // name, the configuration-key message with only ConfigurationKey is used
                    // instead.
                    string key = "HostPortConnectionFailed";
                    parameters = new object[]
                                {
                                    ConfigServerHost,
                                    ConfigServerPort
                                };
                    if (string.IsNullOrEmpty(configServerPort))
                    {
                        key = "ConfigurationConnectionFailed";
                        parameters = new object[]
                                {
                                    ConfigurationKey
                                };
                    }

                    // Decorates the response object created by the Closed handler with the
                    // formatted text and returns it.
                    configurationServerResponse.FormattedMessage = container.Resolve<IProtocolExceptionAnalyzer>().PublishMessageEx
                        (   key
                         ,  AlertSection.Login
                         ,  parameters);
                    FirstTimeError = false;
                    return configurationServerResponse;
                }

                // Other errors use the server message text itself as the analyzer key and are
                // flagged as login errors.
                configurationServerResponse.FormattedMessage = container.Resolve<IProtocolExceptionAnalyzer>().PublishMessageEx
                    (errorMessage
                         , AlertSection.Login
                         , parameters);
                isLoginTypeError = true;
                return configurationServerResponse;
            }

            // Success path. FirstTimeError is restored, so the next connection failure again gets
            // the host/port message.
            if (IsConnected)
            {
                FirstTimeError = true;

                try
                {
                    // subscribe on Application and Application Connections object change and update the
                    //  available Connections according to notifications
                    SetupCacheAndUpdateBackupInfo();
                }
                catch (Exception ex)
                {
                    // A failure while building the service returns an error response. The channel
                    // itself stays open and IsConnected stays true.
                    log.Debug("SetupCacheAndUpdateBackupInfo Exception", ex);
                    return new ConfigurationServerResponse() { IsError = true, Description = ex.Message,Exception=ex };
                }

                if (log.IsDebugEnabled)
                {
                    log.Debug("ConfigurationService.Connect ConfServerProtocol object created. \n" +
                        "\t\tConnected to " + URL + "\n" +
                        "\t\tUsername:'" + UserName + "'");
                }

                return new ConfigurationServerResponse() { IsError = false };
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("ConfigurationService.Connect ConfServerProtocol object was not created - not connected");
            }

            // Neither an error nor a connection, for example when only warm-standby exhaustion
            // released the wait. The Closed handler's response is reused if present; otherwise a
            // bare error response is created.
            if (configurationServerResponse == null)
            {
                configurationServerResponse = new ConfigurationServerResponse() { IsError = true };
            }

            return configurationServerResponse;
        }

        /// <summary>
        /// Closes the warm standby under its lock before disposing the protocol, then clears both
        /// properties. Dispose exceptions are only logged at debug level, so the properties may
        /// stay set after a failed dispose.
        /// </summary>
        private void UnregisterProtocol()
        {
            lock (warmStandbyServiceLock)
            {
                if (WarmStandby != null)
                {
                    WarmStandby.Close();
                    WarmStandby = null;
                }
            }

            try
            {
                if (ConfigServerProtocol != null)
                {
                    ConfigServerProtocol.Dispose();
                    ConfigServerProtocol = null;
                }
                else
                {
                    log.DebugFormat("UnregisterProtocol failed: ({0}) protocol not found", ConfigurationName);
                }
            }
            catch (Exception e)
            {
                log.DebugFormat("Exception in UnregisterProtocol Dispose Channel", e.ToString());
            }
        }

        /// <summary>
        /// Releases the conf service through the factory and closes the event broker when one was
        /// set. Both properties are null afterwards.
        /// </summary>
        private void UnregisterAll()
        {
            if (this.ConfigService != null)
            {
                ConfServiceFactory.ReleaseConfService(this.ConfigService);
            }

            this.ConfigService = null;

            if (BrokerService != null)
            {
                BrokerService = null;
                ProtocolManagerService.CloseEventBroker();
            }
        }

        protected bool IsUnitTestConfiguration { get; set; }

        /// <summary>
        /// Disposes any earlier cache, then builds a composite query engine over one shared
        /// storage. The type-specific engines are registered first and the default engine last.
        /// Preloading is turned off when IsUnitTestConfiguration is set.
        /// </summary>
        private DefaultConfCache CreateCache()
        {
            if (confCache != null)
            {
                confCache.Dispose();
            }

            MyConfCachePolicy policy = new MyConfCachePolicy();
            DefaultConfCacheStorage cacheStorage = new DefaultConfCacheStorage();
            CompositeConfCacheQueryEngine cacheQueryService = new CompositeConfCacheQueryEngine();

            // Do not cache information is we are in unit test
            bool preload = true;
            if (IsUnitTestConfiguration)
            {
                preload = false;
            }

            cacheQueryService.Register(new QueryEngine.EnumeratorValueQueryEngine(cacheStorage, preload));
            cacheQueryService.Register(new QueryEngine.EnumeratorQueryEngine(cacheStorage, preload));
            cacheQueryService.Register(new QueryEngine.TransactionQueryEngine(cacheStorage, preload));
            cacheQueryService.Register(new QueryEngine.ScriptQueryEngine(cacheStorage, preload));

            cacheQueryService.Register(new QueryEngine.SwitchQueryEngine(cacheStorage, preload));
            cacheQueryService.Register(new QueryEngine.AgentLoginQueryEngine(cacheStorage, preload));
            cacheQueryService.Register(new QueryEngine.PersonQueryEngine(cacheStorage, preload));
            cacheQueryService.Register(new QueryEngine.PlaceQueryEngine(cacheStorage, preload));
            cacheQueryService.Register(new QueryEngine.AgentGroupQueryEngine(cacheStorage, preload));
            cacheQueryService.Register(new QueryEngine.DNQueryEngine(cacheStorage, preload));
            cacheQueryService.Register(new QueryEngine.CallingListQueryEngine(cacheStorage, preload));
            cacheQueryService.Register(new QueryEngine.SkillQueryEngine(cacheStorage, preload));
            cacheQueryService.Register(new QueryEngine.PlaceGroupQueryEngine(cacheStorage, preload));

            cacheQueryService.Register(new DefaultConfCacheQueryEngine(cacheStorage));

            return new DefaultConfCache(policy, cacheStorage, cacheQueryService);
        }

        #endregion

        #region WarmStandBy

        /// <summary>
        /// Applies collected addp options only when at least two keys exist, that is addp-trace
        /// plus at least one timeout. Example: addp-timeout "30" with addp-trace gives two keys and
        /// the options are applied; addp-trace alone is skipped. Every warm-standby endpoint gets
        /// the options, and the current protocol endpoint is reconfigured with a modified clone of
        /// its configuration.
        /// </summary>
        private void ConfigureAddp()
        {
            if (addpParameters.Keys.Count > 1)
            {
                IConnectionConfiguration configurationEndPoint = null;
                IConnectionConfiguration configurationClient = null;

                if (WarmStandby != null)
                {
                    foreach (Endpoint endpoint in WarmStandby.Configuration.Endpoints)
                    {
                        // An endpoint without configuration gets a fresh empty one, so options can
                        // be set on it.
                        configurationEndPoint = endpoint.GetConfiguration();
                        if (configurationEndPoint == null)
                        {
                            configurationEndPoint = new KeyValueConfiguration(new KeyValueCollection());
                        }
                        configurationEndPoint.SetOption("protocol", "addp");
                        configurationEndPoint.SetBoolean("x-addp-active", true);

                        if (addpParameters.ContainsKey("addp-remote-timeout"))
                        {
                            configurationEndPoint.SetOption("addp-remote-timeout", addpParameters["addp-remote-timeout"]);
                        }

                        if (addpParameters.ContainsKey("addp-timeout"))
                        {
                            configurationEndPoint.SetOption("addp-timeout", addpParameters["addp-timeout"]);
                        }

                        if (addpParameters.ContainsKey("addp-trace"))
                        {
                            configurationEndPoint.SetOption("addp-trace", addpParameters["addp-trace"]);
                        }

                        endpoint.SetConfiguration(configurationEndPoint);

                        log.InfoFormat("Configuration Server, Set Addp Configuration for EndPoint {0}", endpoint);
                    }
                }

                configurationClient = ConfigServerProtocol.Endpoint.GetConfiguration();
                configurationEndPoint = null;
                if (configurationClient != null)
                {
                    // Cloned so the endpoint's stored configuration object is not modified before
                    // Configure.
                    configurationEndPoint = configurationClient.Clone() as IConnectionConfiguration;
                }
                if (configurationEndPoint == null)
                {
                    configurationEndPoint = new KeyValueConfiguration(new KeyValueCollection());
                }

                configurationEndPoint.SetOption("protocol", "addp");
                configurationEndPoint.SetBoolean("x-addp-active", true);

                if (addpParameters.ContainsKey("addp-remote-timeout"))
                {
                    configurationEndPoint.SetOption("addp-remote-timeout", addpParameters["addp-remote-timeout"]);
                }

                if (addpParameters.ContainsKey("addp-timeout"))
                {
                    configurationEndPoint.SetOption("addp-timeout", addpParameters["addp-timeout"]);
                }

                if (addpParameters.ContainsKey("addp-trace"))
                {
                    configurationEndPoint.SetOption("addp-trace", addpParameters["addp-trace"]);
                }

                log.InfoFormat("Configuration Server, Set Addp Configuration for the Current EndPoint {0}", ConfigServerProtocol.Endpoint);
                ConfigServerProtocol.Configure(configurationEndPoint);

            }
        }

        /// <summary>
        /// Runs after each successful open. It recreates cache and service, logs last-login
        /// details, reads the application and connected server objects, derives addp options and
        /// backup or cluster node lists, and stores them in options under the keys
        /// SetupConfiguration reads. Throws InteractionWorkspaceException when the application
        /// named at login cannot be read.
        /// </summary>
        private void SetupCacheAndUpdateBackupInfo()
        {
            // Cleared so a value from a previous login does not survive if no pool definition
            // names an environment this time.
            ClusterEnvironmentName = "";
            // Releases the previous service and broker before new ones are created over the
            // current protocol.
            UnregisterAll();

            // Cleared so addp values from a previous login are not applied to a server that no
            // longer uses addp.
            addpParameters.Clear();
            MyConfServicePolicy policy = new MyConfServicePolicy();
            confCache = CreateCache();
            this.ConfigService = ConfServiceFactory.CreateConfService(ConfigServerProtocol, policy, confCache);

            if (log.IsDebugEnabled)
            {
                log.Debug("ConfigService is created");
            }

            this.ConfigService.EnableLogging(logCOM.CreateChildLogger("ConfigService"));

            KeyValueCollection lastLoginInfo = ConfigServerProtocol.Context.LastLoginInfo;

            if (ConfigServerProtocol.Context.ExternalAuthentication != null)
            {
                if (log.IsInfoEnabled)
                {
                    log.InfoFormat("ExternalAuthentication {0}", ConfigServerProtocol.Context.ExternalAuthentication.Value);
                }
            }

            if (lastLoginInfo != null)
            {
                int personDbid = 0;
                string pLastLoginApplication = "";
                if (lastLoginInfo.ContainsKey(LAST_LOGIN_TIME))
                {
                    // A missing key leaves unixTime at its previous value.
                    unixTime = lastLoginInfo.GetAsInt(LAST_LOGIN_TIME);
                }

                if (lastLoginInfo.ContainsKey(LAST_LOGIN_PERSON))
                {
                    personDbid = lastLoginInfo.GetAsInt(LAST_LOGIN_PERSON);
                }

                if (lastLoginInfo.ContainsKey(LAST_LOGIN_APPLICATION))
                {
                    pLastLoginApplication = lastLoginInfo.GetAsString(LAST_LOGIN_APPLICATION);
                }

                // "Never" is logged when no login time is known (0).
                string dateTime = "Never";
                if (unixTime != 0)
                {
                    DateTime pLastLoginDateTime = UnixTimeConverter.FromUnixTimeToDateTime(unixTime, 0);
                    DateTime localLastLoginDateTime = pLastLoginDateTime.ToLocalTime();
                    dateTime = localLastLoginDateTime.ToString();
                }

                if (log.IsInfoEnabled)
                {
                    log.InfoFormat("Last Login Information: Person Dbid:'{0}' Date:{1}  Application:'{2}'",
                                                     personDbid,
                                                     dateTime,
                                                     pLastLoginApplication);
                }

            }


            // A non-empty context description is shown to the user as a public warning alert.
            string radiusMessage = ConfigServerProtocol.Context.Description;
            if (!string.IsNullOrEmpty(radiusMessage))
            {
                IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<AlertEvent>().Publish
                    (new AlertWarning(AlertSection.Public) { Id = "Warning", Target = "Text", Parameters = new object[] { radiusMessage } });

                if (log.IsInfoEnabled)
                {
                    log.InfoFormat("Radius Message '{0}'", radiusMessage);
                }
            }

            // Get the app
            CfgApplication cfgApp = null;
            ConfigServerProtocol.Endpoint.GetConfiguration();
            try
            {
                // An InvalidOperationException from the query is reported as an unknown
                // application. A null result is handled the same way further down.
                cfgApp = RetrieveObject<CfgApplication>(new CfgApplicationQuery { Name = mainAppName });
            }
            catch (InvalidOperationException ioe)
            {
                log.ErrorFormat("Impossible get Application '{0}', {1}", mainAppName, ioe.Message, ioe);
                throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.ApplicationUnknown, mainAppName);
            }

            // Application object of the configuration server this session is connected to,
            // identified by the context DBID.
            CfgApplication thisApplication = RetrieveObject<CfgApplication>(new CfgApplicationQuery { Dbid = ConfigServerProtocol.Context.Dbid });
            if (cfgApp != null)
            {
                // Setting MyApplication must come first, because GetAllConnections below scans the
                // definitions it rebuilds.
                MyApplication = cfgApp;
                // Register for changes on that app
                ConfigService.Register(ConfigServiceHandler, this);

                CfgConnInfo connInfo = null;
                // Looks for the first pool definition. If it has no environment name the search
                // stops. Otherwise its name and node list are recorded for saving under the
                // environment's own option key.
                ICollection<IConnectionDefinition> definitions = GetAllConnections(CfgAppType.CFGConfigServer);

                if (definitions != null)
                {
                    foreach (IConnectionDefinition connectionDefinition in definitions)
                    {
                        if (connectionDefinition.ConnectionMode == ConnectionMode.Pool)
                        {
                            if (string.IsNullOrEmpty(connectionDefinition.EnvironmentName))
                            {
                                break;
                            }
                            ClusterEnvironmentName = connectionDefinition.EnvironmentName;
                            foreach (IConnectionParameters parameters in connectionDefinition.ConnectionParameters)
                            {
                                TheConfigPoolEnvironement += string.Format("[{0}:{1}]", parameters.ServerInformation.Host.Name, parameters.ServerInformation.Port).ToLowerInvariant();
                            }

                            if (string.IsNullOrEmpty(TheConfigPool))
                            {
                                break;
                            }
                            TheConfigPoolEnvironement += ",Timeout=" + connectionDefinition.RetryDelay;
                            break;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(TheConfigPoolEnvironement))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Found Environment Name:'{0}' with definition:'{1}'", ClusterEnvironmentName, TheConfigPoolEnvironement);
                    }

                    CoreOptions.Default.SetConfigBackupServer("login.cluster.nodes." + ClusterEnvironmentName, TheConfigPoolEnvironement);

                }

                // In primary/backup mode the addp settings come from this application's connection
                // to the connected server, matched on the appServerDBID attribute of each entry's
                // XML. SingleOrDefault throws InvalidOperationException if two connection entries
                // point to the same server.
                if (ConnectionMode == ConnectionMode.PrimaryBackup)
                {
                    connInfo = ConnectedApplications.Where(s => s.ToXml().Element(s.ToXml().Name.Namespace + "appServerDBID").Attribute("value").Value.Equals(ConfigServerProtocol.Context.Dbid.ToString())).SingleOrDefault();
                    // When connected to a backup that the application does not list, the primary
                    // whose backup is this server is looked up and its connection entry is used
                    // instead.
                    if (connInfo == null)
                    {
                        CfgApplication primary = null;
                        try
                        {
                            primary = RetrieveObject<CfgApplication>(new CfgApplicationQuery { BackupServerDbid = ConfigServerProtocol.Context.Dbid });
                        }
                        catch
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("No PrimaryApplication for Backup Application {0}", ConfigServerProtocol.Context.Dbid);
                            }
                        }

                        if (primary != null)
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("Find PrimaryApplication {0} for Backup Application {1}", primary.DBID, ConfigServerProtocol.Context.Dbid);
                            }

                            connInfo = ConnectedApplications.Where(s => s.ToXml().Element(s.ToXml().Name.Namespace + "appServerDBID").Attribute("value").Value.Equals(primary.DBID.ToString())).SingleOrDefault();
                        }
                    }

                    // Timeouts greater than 0 are stored as text, while 0 or less stays "OFF" and
                    // is only logged. Example: local 30 and remote 0 store addp-timeout "30" and
                    // addp-trace, so ConfigureAddp applies them. Both timeouts at 0 store nothing
                    // and log an error.
                    if (connInfo != null && "addp".Equals(connInfo.ConnProtocol))
                    {
                        // CTI-15818
                        if (connInfo.TimoutRemote > 0 || connInfo.TimoutLocal > 0)
                        {
                            string addpTimeoutRemote = "OFF";
                            if (connInfo.TimoutRemote > 0)
                            {
                                addpTimeoutRemote = connInfo.TimoutRemote.ToString();
                                addpParameters["addp-remote-timeout"] = addpTimeoutRemote;
                            }

                            string addpTimeoutLocal = "OFF";
                            if (connInfo.TimoutLocal > 0)
                            {
                                addpTimeoutLocal = connInfo.TimoutLocal.ToString();
                                addpParameters["addp-timeout"] = addpTimeoutLocal;
                            }

                            string addpTraceMode = ConnectionHelper.ConvertTraceMode(connInfo.Mode).ToString();
                            addpParameters["addp-trace"] = addpTraceMode;

                            log.InfoFormat("Configuration Server, Use Addp Connection Mode, Local Timeout:{0} Remote Timeout:{1} Trace Mode:{2}", addpTimeoutLocal, addpTimeoutRemote, addpTraceMode);
                        }
                        else
                        {
                            log.Error("Configuration Server, Addp Connection is not correctly configured");
                        }
                    }
                }
                else
                {
                    // Pool mode. Addp settings are taken from the first node of the first pool
                    // definition that uses addp, and every node of that definition is appended to
                    // TheConfigPool.
                    definitions = GetAllConnections(CfgAppType.CFGConfigServer);
                    if (definitions != null)
                    {
                        bool isAddpAlreadySet = false;
                        foreach (IConnectionDefinition connectionDefinition in definitions)
                        {
                            if (connectionDefinition.ConnectionMode == ConnectionMode.Pool)
                            {
                                foreach (IConnectionParameters parameters in connectionDefinition.ConnectionParameters)
                                {
                                    if (parameters.UseAddp && !isAddpAlreadySet)
                                    {
                                        log.InfoFormat("Use Addp Connection Mode, '{0}[{1}]'", parameters.Application.Name, parameters.Application.DBID);
                                        if (parameters.AddpTimeoutLocal != "OFF")
                                        {
                                            addpParameters["addp-timeout"] = parameters.AddpTimeoutLocal;
                                        }
                                        if (parameters.AddpTimeoutRemote != "OFF")
                                        {
                                            addpParameters["addp-remote-timeout"] = parameters.AddpTimeoutRemote;
                                        }

                                        addpParameters["addp-trace"] = parameters.AddpTraceMode.ToString();

                                        log.InfoFormat("Configuration Server, Use Addp Connection Mode, Local Timeout:{0} Remote Timeout:{1} Trace Mode:{2}", parameters.AddpTimeoutLocal, parameters.AddpTimeoutRemote, parameters.AddpTraceMode);
                                        isAddpAlreadySet = true;
                                    }

                                    TheConfigPool += string.Format("[{0}:{1}]", parameters.ServerInformation.Host.Name, parameters.ServerInformation.Port).ToLowerInvariant();
                                }
                                if (string.IsNullOrEmpty(TheConfigPool))
                                {
                                    break;
                                }
                                // The definition's retry delay is appended, then the search stops
                                // at this first pool definition.
                                TheConfigPool += ",Timeout=" + connectionDefinition.RetryDelay;
                                break;
                            }
                        }
                    }
                }
                // Runs for both modes, after addpParameters has been filled.
                ConfigureAddp();
            }
            else
            {
                // Reached when the query returned null without throwing.
                throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.ApplicationUnknown, mainAppName);
             }

            // Port details of the connected server seed the disaster-recovery state. The site it
            // reports is remembered so Opened can detect a later switch to another site.
            PortInformation serverInformation = ConnectionHelper.GetPortInformation(thisApplication, ConfigServerProtocol.Endpoint.Port.ToString());
            disasterRecoveryCluster.InitialConfigurationServer(thisApplication, serverInformation);

            currentSite = disasterRecoveryCluster.CurrentSite;

            if (ConnectionMode == ConnectionMode.PrimaryBackup)
            {

                string backupConfigServer = null;

                // Computed once per service lifetime. A later connect reuses the definition built
                // at the first login.
                if (TheConfigurationPrimaryBackup == null && thisApplication != null)
                {
                    var portMode = ConnectionHelper.GetPortMode(thisApplication, ConfigServerProtocol.Endpoint.Port.ToString());
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("ConfigServer ({0}|PortMode:{1})", thisApplication.Name, portMode);
                    }

                    PortInformation parentInformation = ConnectionHelper.GetPortInformation(thisApplication, ConfigServerProtocol.Endpoint.Port.ToString());
                    TheConfigurationPrimaryBackup = ConnectionHelper.GetConnectionWithoutConnectionToWDE(thisApplication, parentInformation);
                    if (TheConfigurationPrimaryBackup != null)
                    {
                        foreach (IConnectionParameters eachConnectionParameter in TheConfigurationPrimaryBackup.ConnectionParameters)
                        {
                            // addp-trace is always set together with any timeout above, so the
                            // trace entry is present whenever the dictionary is non-empty. A
                            // missing timeout is written as "OFF".
                            if (addpParameters.Count() > 0)
                            {
                                eachConnectionParameter.UseAddp = true;
                                if (addpParameters.ContainsKey("addp-timeout"))
                                {
                                    eachConnectionParameter.AddpTimeoutLocal = addpParameters["addp-timeout"];
                                }
                                else
                                {
                                    eachConnectionParameter.AddpTimeoutLocal = "OFF";
                                }
                                if (addpParameters.ContainsKey("addp-remote-timeout"))
                                {
                                    eachConnectionParameter.AddpTimeoutRemote = addpParameters["addp-remote-timeout"];
                                }
                                else
                                {
                                    eachConnectionParameter.AddpTimeoutRemote = "OFF";
                                }

                                Platform.Commons.Connection.Configuration.AddpTraceMode parsedStr;
                                if (Enum.TryParse(addpParameters["addp-trace"], out parsedStr))
                                {
                                    eachConnectionParameter.AddpTraceMode = parsedStr;
                                }
                            }
                        }

                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("Connection Definition ConfigServer from Context {0})", TheConfigurationPrimaryBackup);
                        }
                    }
                }

                if (TheConfigurationPrimaryBackup != null)
                {
                    backupConfigServer = TheConfigurationPrimaryBackup.GetConfiguration();
                }

                if (!string.IsNullOrEmpty(backupConfigServer))
                {
                    // Saved under the same key name that SetupConfiguration reads as
                    // confServerName at the next login.
                    CoreOptions.Default.SetConfigBackupServer("login.nodes." + ConfigurationKey, backupConfigServer);
                }

                if (TheConfigurationPrimaryBackup == null)
                {
                    log.InfoFormat("Information backup Configuration Server is not available for DBID:'{0}'", ConfigServerProtocol.Context.Dbid);
                }

            }
            else
            {
                // Configuration Server in Cluster
                if (!string.IsNullOrEmpty(ClusterEnvironmentName) && !string.IsNullOrEmpty(TheConfigPoolEnvironement) && TheConfigPoolEnvironement == TheConfigPool)
                {
                    // When the pool node list equals the environment's node list, the entry under
                    // the configuration key is removed and nothing more is stored.
                    CoreOptions.Default.RemoveConfigBackupServer("login.cluster.nodes." + ConfigurationKey);
                    return;
                }

                // Saved under login.cluster.nodes.<key>, the key SetupConfiguration reads as
                // pickListProperties.
                if (!string.IsNullOrEmpty(TheConfigPool))
                {
                    CoreOptions.Default.SetConfigBackupServer("login.cluster.nodes." + ConfigurationKey, TheConfigPool);
                }
            }
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Refreshes the cached time from the open channel when the server provides it, otherwise
        /// uses the last value seen. Returns null when no time is known (0), else the local time.
        /// </summary>
        public DateTime? LastLoginTime
        {
            get
            {
                DateTime? result = null;

                ConfServerProtocol protocol = ConfigServerProtocol;
                if (protocol != null && protocol.State == ChannelState.Opened)
                {
                    KeyValueCollection lastLoginInfo = protocol.Context.LastLoginInfo;
                    if (lastLoginInfo != null &&
                        lastLoginInfo.ContainsKey(LAST_LOGIN_TIME))
                    {
                        unixTime = lastLoginInfo.GetAsInt(LAST_LOGIN_TIME);
                    }
                }

                if (unixTime != 0)
                {
                    result = UnixTimeConverter.FromUnixTimeToDateTime(unixTime, 0);
                    return result.Value.ToLocalTime();
                }

                return result;
            }
        }
        #endregion

        #region event handlers

        /// <summary>
        /// Notification kinds enabled in options, loaded on the first RegisterNotification. While
        /// it is null every SubscribeNotification call fails.
        /// </summary>
        List<eConfigServerNotification> updateNotification;

        /// <summary>
        /// True while ConfigServerProtocol_Received is attached to Received.
        /// </summary>
        bool isReceiver;

        /// <summary>
        /// Marks the session as connected and releases any thread waiting in ConnectEx. Order
        /// matters: IsConnected is set before the event, so the waiter sees true. After an outage
        /// it publishes back-in-service alerts and resubscribes when the server did not restore the
        /// session. With disaster recovery enabled, opening on a site other than the remembered one
        /// raises a switchover alert.
        /// </summary>
        private void ConfigServerProtocol_Opened(object sender, EventArgs e)
        {
            isAlreadyOpened = true;
            // Cleared on a successful open, so later exhaustion events no longer replace endpoints
            // with the peer-site list.
            if (EndPointsPeer != null)
            {
                EndPointsPeer.Clear();
                EndPointsPeer = null;
            }
            string endPoint = "";
            IProtocol protocol = sender as IProtocol;
            if (protocol != null && protocol.Endpoint != null)
            {
                endPoint = protocol.Endpoint.ToString();
            }
            log.Info("ConfigServerProtocol_Opened  " + endPoint);

            // A pending new password becomes the current Password once the server has accepted the
            // registration.
            if (useChangePasswordRegistration)
            {
                useChangePasswordRegistration = false;
                Password = newChangePasswordRegistration;
                newChangePasswordRegistration = "";
            }

            isEnabledClusterSwicthOver = true;
            isError = false;

            this.IsConnected = true;
            manualEventTimeout.Set();

            if (isOutOfService)
            {
                isOutOfService = false;
                
                // CTI-15878
                IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<AlertEvent>().Publish
                    (new AlertInformation(AlertSection.Login) { Id = "ConfigurationServer.BackInService", Target = "Text" });
                eventAggregator.GetEvent<AlertEvent>().Publish
                    (new AlertWarning(AlertSection.Public) { Id = "ConfigurationServer.BackInService", Target = "Text" });

                // Subscriptions made on the old session are gone, so the local list is cleared and
                // every subscriber is asked to register again.
                if (!ConfigServerProtocol.Context.IsSessionRestored)
                {
                    log.Info("The session is not restored, need susbscribe notification again");
                    OnNecessaryNotificationAgainEvent();
                }
            }

            if (disasterRecoveryCluster.IsEnabled)
            {
                if (!string.IsNullOrEmpty(currentSite))
                {
                    // The first open only records the site, and an alert is published only when a
                    // later open reports a different one.
                    if (currentSite != disasterRecoveryCluster.CurrentSite)
                    {
                        container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish
                            (new AlertError(AlertSection.Public) { Id = "ConfigurationServer.DisasterRecovery.Switchover", Target = "Text" });
                        currentSite = disasterRecoveryCluster.CurrentSite;
                    }
                }
                else
                {
                    currentSite = disasterRecoveryCluster.CurrentSite;
                }
            }
        }

        /// <summary>
        /// Records why the channel closed for ConnectEx. The cause becomes a response object and
        /// sets isError, errorMessage and the application-type and login flags. When an established
        /// session is lost it publishes out-of-service alerts, and an invalid password after a
        /// session had opened raises SwitchOverUserMustChangePasswordEvent. Exceptions inside the
        /// handler are logged, not rethrown.
        /// </summary>
        private void ConfigServerProtocol_Closed(object sender, EventArgs e)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ConfigServerProtocol_Closed");
            }

            // A pending new password is discarded, so it is not applied on a later open.
            if (useChangePasswordRegistration)
            {
                useChangePasswordRegistration = false;
                newChangePasswordRegistration = "";
            }

            // Cleared first, so ConnectEx never returns a response from an earlier close.
            configurationServerResponse = null;
            try
            {
                ClosedEventArgs eClosed = e as ClosedEventArgs;
                if (eClosed != null)
                {
                    log.DebugFormat("ConfigServerProtocol_Closed handler called: on prev. channel state:'{0}'", eClosed.PreviousChannelState);
                    if (eClosed.Cause != null)
                    {
                        log.InfoFormat("ConfigServerProtocol_Closed: Exception:{0}, previous channel state:'{1}'", eClosed.Cause, eClosed.PreviousChannelState);
                    }
                    else
                    {
                        log.InfoFormat("ConfigServerProtocol_Closed: {0}, previous channel state:'{1}'", eClosed.Cause != null ? eClosed.Cause.Message : "", eClosed.PreviousChannelState);
                    }

                    if (eClosed.Cause != null)
                    {
                        if (eClosed.Cause is Torravan.Platform.Configuration.Protocols.Exceptions.ChangePasswordException &&
                            log.IsDebugEnabled)
                        {
                            log.Debug("Configuaration server requests user must change password");
                        }

                        // Registration errors carry an EventError, which supplies the error type
                        // and numeric code. Its description, when not empty, replaces the
                        // exception message.
                        if (eClosed.Cause is RegistrationException)
                        {
                            RegistrationException registrationException = eClosed.Cause as RegistrationException;
                            if (registrationException != null)
                            {
                                CfgErrorType? errorType = CfgUtilities.GetErrorCode(((EventError)registrationException.ResponseMessage).ErrorCode).ErrorType;
                                int errorCode = ((EventError)registrationException.ResponseMessage).ErrorCode;

                                log.ErrorFormat("EventError  {0}", errorType);

                                configurationServerResponse = new ConfigurationServerResponse { IsError = true };
                                configurationServerResponse.CfgErrorType = errorType;
                                configurationServerResponse.ErrorCode = errorCode;
                                configurationServerResponse.Description = registrationException.Message;
                                configurationServerResponse.Exception = eClosed.Cause;
                                EventError eventError = registrationException.ResponseMessage as EventError;
                                if (eventError != null)
                                {
                                    // The server's description is preferred because the exception
                                    // message may wrap it.
                                    if (!string.IsNullOrEmpty(eventError.Description))
                                    {
                                        configurationServerResponse.Description = eventError.Description;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Other causes, including Kerberos ticket failures, produce a response
                            // with only the message and exception.
                            if (eClosed.Cause is KerberosTicketAcquirerException)
                            {
                                log.DebugFormat("[Kerberos] Exception '{0}'", eClosed.Cause.Message);
                            }
                            configurationServerResponse = new ConfigurationServerResponse { IsError = true };
                            configurationServerResponse.Description = eClosed.Cause.Message;
                            configurationServerResponse.Exception = eClosed.Cause;
                        }

                        isError = true;
                        errorMessage = eClosed.Cause.Message;

                        if (configurationServerResponse.CfgErrorType.HasValue)
                        {
                            // Error type and message text must both match for ConnectEx to retry
                            // with the agent desktop type.
                            if (configurationServerResponse.CfgErrorType.Value == CfgErrorType.CFGEApplicationException &&
                                eClosed.Cause.Message.StartsWith("Error registering. Code: 2230535 Description: Application type doesn't match"))
                            {
                                isApplicationTypeError = true;
                            }

                            if (configurationServerResponse.CfgErrorType.Value == CfgErrorType.CFGEPersonException)
                            {
                                isLoginTypeError = true;
                            }

                            if (configurationServerResponse.CfgErrorType.Value == CfgErrorType.CFGEInvalidPassword)
                            {
                                isLoginTypeError = true;
                            }
                        }
                    }
                    else
                    {
                        // A close without a cause is still reported as an error, with an empty
                        // message.
                        configurationServerResponse = new ConfigurationServerResponse { IsError = true };
                        errorMessage = "";
                        log.Info("ConfigServerProtocol_Closed ");
                    }
                }

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("ConfigServerProtocol_Closed:Initial attempt {0} ; URL:{1} HA.Mode:{2}", initialAttempts, URL, (isItSelfBackupServer ? "StandaloneAlone" : "WarmStandby"));
                }

                // Only a session that had been connected counts as out of service. The alert text
                // differs depending on whether ApplicationIsInitialized was already set.
                if (IsConnected)
                {
                    isOutOfService = true;

                    this.IsConnected = false;
                    IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                    // CTI-15570
                    if (!this.ApplicationIsInitialized)
                    {
                        // Alerts are published to both the login and the public sections.
                        eventAggregator.GetEvent<AlertEvent>().Publish
                            (new AlertError(AlertSection.Login) { Id = "ConfigurationServer.OutOfServiceLater", Target = "Text", Parameters = new object[] { } });
                        eventAggregator.GetEvent<AlertEvent>().Publish
                            (new AlertError(AlertSection.Public) { Id = "ConfigurationServer.OutOfServiceLater", Target = "Text", Parameters = new object[] { } });
                    }
                    else
                    {
                        eventAggregator.GetEvent<AlertEvent>().Publish
                            (new AlertError(AlertSection.Login) { Id = "ConfigurationServer.OutOfService", Target = "Text", Parameters = new object[] { } });
                        eventAggregator.GetEvent<AlertEvent>().Publish
                            (new AlertError(AlertSection.Public) { Id = "ConfigurationServer.OutOfService", Target = "Text", Parameters = new object[] { } });
                    }
                }

                if (isLoginTypeError && isAlreadyOpened && configurationServerResponse != null)
                {
                    if (configurationServerResponse.CfgErrorType == CfgErrorType.CFGEInvalidPassword)
                    {
                        OnSwitchOverUserMustChangePasswordEvent();
                    }
                }

                // A message containing "Error opening connection" does not release the waiter. The
                // warm standby may still try further endpoints, and its exhaustion handler
                // releases the wait.
                if (!errorMessage.Contains("Error opening connection"))
                {
                    manualEventTimeout.Set();
                }
            }
            catch (Exception exp)
            {
                log.Error("ConfigServerProtocol_Closed Exception", exp);
            }
        }

        private System.Threading.Timer waitTimer;
        /// <summary>
        /// Set by the timer callback and read by the next exhaustion event to decide whether to
        /// switch disaster-recovery sites.
        /// </summary>
        private bool IsEnabedDRSwitchOver = false;

        /// <summary>
        /// Starts a one-shot countdown only when none is running, so repeated exhaustion events do
        /// not restart it. Example: a DisasterRecoveryTimeout of 30 sets a 30000 ms due time with
        /// period -1, so the timer fires once.
        /// </summary>
        private void StartWaitSwithoverTimeout()
        {
            if (waitTimer == null)
            {
                waitTimer = new System.Threading.Timer(new TimerCallback(EnableSwitchOver));
                log.DebugFormat("[DisasterRecovery]Timer is set in {0} Seconds for {1}", CoreOptions.Default.DisasterRecoveryTimeout, "Delayed Switchover");
                IsEnabedDRSwitchOver = false;
                waitTimer.Change(CoreOptions.Default.DisasterRecoveryTimeout * 1000, -1);
            }
        }

        private void StopWaitSwithoverTimeout()
        {
            if (waitTimer != null)
            {
                // Disables the timer before disposing it and clears the flag, so a switch is
                // allowed only after a new full countdown.
                waitTimer.Change(-1, -1);
                waitTimer.Dispose();
                waitTimer = null;
                IsEnabedDRSwitchOver = false;
                if (log.IsDebugEnabled)
                {
                    log.Debug("[DisasterRecovery]Timer Waiting Switchover Stopped");
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when the countdown ends. It only sets the flag, and the
        /// site switch happens at the next exhaustion event.
        /// </summary>
        private void EnableSwitchOver(object state)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("[DisasterRecovery]Timer Fires for Delayed Switchover Switchover is enabled");
            }

            IsEnabedDRSwitchOver = true;

        }

        private bool isDRSelfBackup()
        {
            return false;
        }

        private bool IsBackup(IProtocol prot)
        {
            return false;
        }

        /// <summary>
        /// Only logs. Session outcomes are decided in the Closed handler.
        /// </summary>
        private void ConfigServerProtocol_Error(object sender, EventArgs e)
        {
            ErrorArgs eErr = e as ErrorArgs;
            if (eErr != null)
            {
                log.Error("ConfigServerProtocol_Error ", eErr.Cause);
            }
            else
            {
                log.ErrorFormat("ConfigServerProtocol_Error {0}", e.ToString());
            }
        }

        public event EventHandler SwitchOverUserMustChangePasswordEvent;

        /// <summary>
        /// Raised from the Closed handler when an invalid password is reported after a session had
        /// been opened.
        /// </summary>
        private void OnSwitchOverUserMustChangePasswordEvent()
        {
            if (SwitchOverUserMustChangePasswordEvent != null)
            {
                log.Debug("Fire SwitchOverUserMustChangePasswordEvent");
                SwitchOverUserMustChangePasswordEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Reopens the existing protocol with the stored new password and waits like ConnectEx, but
        /// without rebuilding configuration or service. Returns success when Opened ran, otherwise
        /// the Closed handler's response or a bare error.
        /// </summary>
        public IConfigurationServerResponse SwitchOverRegistrationPassword( )
        {
            log.Info("SwitchOverRegistrationPassword");
            if (useChangePasswordRegistration)
            {
                log.Info("UseChangePasswordRegistration");
                ConfigServerProtocol.UseChangePasswordRegistration(newChangePasswordRegistration);
            }


            log.Info("WaitOne Opened or Closed event");

            // Reset before AutoRestore for the same reason as in ConnectEx.
            manualEventTimeout.Reset();

            if (WarmStandby != null)
            {
                // connect secondary if primary not available
                WarmStandby.AutoRestore();
            }

            // wait for confirmation that connection is opened - through the ConfigServerProtocol_Opened handler.
            // If using warm standby, also wait for that protocol to report failure
            manualEventTimeout.WaitOne();

            if (IsConnected)
            {
                log.Info("RegistrationPassword is correct");
                return new ConfigurationServerResponse() { IsError = false };
            }

            if (configurationServerResponse == null)
            {
                configurationServerResponse = new ConfigurationServerResponse() { IsError = true };
            }

            log.Info("RegistrationPassword is not Correct");
            return configurationServerResponse;
        }

        #endregion

        #region Events
        /// <summary>
        /// Reacts to change events for the application object. The object is refreshed under
        /// lockApplication, and connections are rebuilt only when the delta adds, changes or
        /// deletes application servers. Other deltas are ignored.
        /// </summary>
        public void ConfigServiceHandler(ConfEvent message)
        {
            CfgDeltaApplication app = message.Delta as CfgDeltaApplication;

            if (app != null)
            {
                lock (lockApplication)
                {
                    // Refresh the connection to the application

                    myApplication.Refresh();
                    if (app.AddedAppServers != null ||
                         app.ChangedAppServers != null ||
                         app.DeletedAppServers != null)
                    {
                        SetConnectedApplications();
                    }
                }
            }
        }

        #endregion

        #region Disconnection

        public void Disconnect()
        {
            log.DebugFormat("Disconnect()");
            // Does nothing when no protocol exists.
            if (ConfigServerProtocol != null)
            {
                // Handlers are removed before anything is closed, so the resulting Closed event
                // does not publish out-of-service alerts or change error state.
                RemoveProtocolHandlers();
                UnsetReceivedHandler();
                try
                {
                    // Unsubscribing runs while IsConnected is still true, because
                    // UnsubscribeNotification only unsubscribes on the server when connected.
                    if (subscriptionApplication != null)
                    {
                        this.ConfigService.Unregister(ConfigServiceHandler);
                        UnsubscribeNotification(subscriptionApplication, this);
                        subscriptionApplication = null;
                    }
                    if (subscriptionEnumerator != null)
                    {
                        UnsubscribeNotification(subscriptionEnumerator, this);
                        subscriptionEnumerator = null;
                    }

                    if (subscriptionEnumeratorValue != null)
                    {
                        UnsubscribeNotification(subscriptionEnumeratorValue, this);
                        subscriptionEnumeratorValue = null;
                    }
                    if (subscriptionTransaction != null)
                    {
                        UnsubscribeNotification(subscriptionTransaction, this);
                        subscriptionTransaction = null;
                    }
                    if (subscriptionScript != null)
                    {
                        UnsubscribeNotification(subscriptionScript, this);
                        subscriptionScript = null;
                    }

                    if (this.ConfigService != null)
                    {
                        ConfServiceFactory.ReleaseConfService(this.ConfigService);
                    }

                    this.ConfigService = null;

                    // Equal delegate instances are removed, since delegate equality compares
                    // target and method.
                    if (WarmStandby != null)
                    {
                        WarmStandby.AllEndpointsTriedUnsuccessfully -= new EventHandler(WarmStandby_AllEndpointsTriedUnsuccessfully);
                        WarmStandby.ChannelOpened -= new EventHandler(WarmStandby_ChannelOpened);
                        WarmStandby.ChannelDisconnected -= new EventHandler(WarmStandby_ChannelDisconnected);
                    }

                    // IsConnected is cleared before the warm standby begins closing.
                    if (this.IsConnected)
                    {
                        this.IsConnected = false;

                        if (WarmStandby != null)
                        {
                            WarmStandby.BeginClose(null, null);
                        }
                    }

                    // Closes the warm standby and disposes the protocol, so the next ConnectEx
                    // rebuilds both. An exception earlier in this block skips this step and is
                    // only logged.
                    UnregisterProtocol();
                }
                catch (Exception exception)
                {
                    log.Error("Cannot close ConfServerProtocol: " + exception.ToString());
                }
            }

            log.Debug("Disconnect() End");
        }

        #endregion

        #region Alert

        public bool IsItPossibleToSubscribe
        {
            get;
            set;
        }

        /// <summary>
        /// Loads the enabled notification kinds on first use, then subscribes to the application
        /// object and to enumerators, enumerator values, transactions and scripts of the working
        /// tenant. Each subscription may come back null when disconnected or when that kind is not
        /// enabled in options.
        /// </summary>
        public void RegisterNotification()
        {
            if (updateNotification == null)
            {
                updateNotification = CoreOptions.Default.UpdateNotification;
            }
            // Called in case of ConfigService disconnection
            log.Debug("RegisterNotifications");
            subscriptionApplication = SubscribeNotification(MyApplication, this);
            NotificationQuery query = new NotificationQuery { ObjectType = CfgObjectType.CFGEnumerator, TenantDbid = WorkingTenant };
            subscriptionEnumerator = SubscribeNotification(query, this);
            query = new NotificationQuery { ObjectType = CfgObjectType.CFGEnumeratorValue, TenantDbid = WorkingTenant };
            subscriptionEnumeratorValue = SubscribeNotification(query, this);
            query = new NotificationQuery { ObjectType = CfgObjectType.CFGTransaction, TenantDbid = WorkingTenant };
            subscriptionTransaction = SubscribeNotification(query, this);
            query = new NotificationQuery { ObjectType = CfgObjectType.CFGScript, TenantDbid = WorkingTenant };
            subscriptionScript = SubscribeNotification(query, this);
        }

        /// <summary>
        /// Classifies an object or query for the enabled-kinds check. A specific DBID matching the
        /// application, agent or tenant wins; otherwise the object type decides, and unknown types
        /// give None. Example: a CfgPerson whose DBID equals AgentDbid gives ThisAgent, any other
        /// person gives Persons. A DBID of -1 means no specific object.
        /// </summary>
        private eConfigServerNotification IdentifyNotification(object obj)
        {
            ICfgObject iCfgObject = obj as ICfgObject;
            NotificationQuery notificationQuery = obj as NotificationQuery;

            //NotificationHandling
            CfgObjectType cfgObjectType = CfgObjectType.CFGNoObject;
            if (iCfgObject != null)
            {
                if (iCfgObject.ObjectDbid != -1)
                {
                    if (MyApplication != null)
                    {
                        if (MyApplication.DBID == iCfgObject.ObjectDbid)
                        {
                            return eConfigServerNotification.ThisApplication;
                        }
                    }
                    if (AgentDbid == iCfgObject.ObjectDbid)
                    {
                        return eConfigServerNotification.ThisAgent;
                    }
                    if (WorkingTenant == iCfgObject.ObjectDbid)
                    {
                        return eConfigServerNotification.ThisTenant;
                    }
                }

                cfgObjectType = iCfgObject.ObjectType;
            }

            if (notificationQuery != null)
            {
                if (notificationQuery.ObjectDbid != -1)
                {
                    if (MyApplication != null)
                    {
                        if (MyApplication.DBID == notificationQuery.ObjectDbid)
                        {
                            return eConfigServerNotification.ThisApplication;
                        }
                    }
                    if (AgentDbid == notificationQuery.ObjectDbid)
                    {
                        return eConfigServerNotification.ThisAgent;
                    }
                    if (WorkingTenant == notificationQuery.ObjectDbid)
                    {
                        return eConfigServerNotification.ThisTenant;
                    }
                }
                cfgObjectType = notificationQuery.ObjectType;
            }

            if (cfgObjectType != CfgObjectType.CFGNoObject)
            {
                switch (cfgObjectType)
                {
                    case CfgObjectType.CFGTransaction:
                        return eConfigServerNotification.Transactions;
                    case CfgObjectType.CFGPerson:
                        return eConfigServerNotification.Persons;
                    case CfgObjectType.CFGDN:
                        return eConfigServerNotification.DNs;
                    case CfgObjectType.CFGSkill:
                        return eConfigServerNotification.Skills;
                    case CfgObjectType.CFGAgentGroup:
                        return eConfigServerNotification.AgentGroups;
                    case CfgObjectType.CFGEnumerator:
                        return eConfigServerNotification.BusinessAttributes;
                    case CfgObjectType.CFGEnumeratorValue:
                        return eConfigServerNotification.BusinessAttributeValues;

                    case CfgObjectType.CFGScript:
                        return eConfigServerNotification.Script;
                }
            }
            return eConfigServerNotification.None;
        }

        public int AgentDbid { get; set; }

        /// <summary>
        /// Shares one server subscription per distinct object among callers. Returns null for a
        /// null object or asker, an unclassified object, a disconnected session, an unloaded kind
        /// list or a disabled kind. Otherwise the asker is appended, duplicates included, and the
        /// shared Subscription is returned.
        /// </summary>
        public Subscription SubscribeNotification(ICfgObject cfgObject, object asker)
        {
            if (cfgObject == null)
                return null;

            if (asker == null)
            {
                return null;
            }

            eConfigServerNotification typeNotification = IdentifyNotification(cfgObject);

            if (typeNotification == eConfigServerNotification.None)
            {
                return null;
            }

            // All list access locks the list's SyncRoot, so subscribe and unsubscribe from
            // different threads do not interleave.
            lock (((ICollection)notificationObjectList).SyncRoot)
            {
                if (IsConnected)
                {
                    if (updateNotification == null)
                    {
                        log.ErrorFormat("SubscribeNotification (notification:'{0}' asker:'{1}' impossible, the configManager dictionary is not ready", cfgObject, asker);
                        return null;
                    }
                    if (!updateNotification.Contains(typeNotification) &&
                        !updateNotification.Contains(eConfigServerNotification.All))
                    {
                        return null;
                    }
                    // An existing entry found by SubscribeObject equality is reused instead of
                    // subscribing on the server again.
                    NotificationObject notification = GetNotificationObject(cfgObject);

                    if (notification == null)
                    {
                        notification = new NotificationObject(new SubscribeObject(cfgObject));

                        Subscription subscription = this.ConfigService.Subscribe(cfgObject);
                        notification.Subscription = subscription;

                        notificationObjectList.Add(notification);
                    }

                    notification.Subscribers.Add(asker);
                    return notification.Subscription;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Same rules as the object overload. A TenantDbid of -1 is replaced with the working
        /// tenant on the caller's query object before it is classified and matched.
        /// </summary>
        public Subscription SubscribeNotification(NotificationQuery notificationQuery, object asker)
        {
            if (notificationQuery == null)
                return null;

            if (notificationQuery.TenantDbid == -1)
            {
                notificationQuery.TenantDbid = WorkingTenant;
            }

            eConfigServerNotification typeNotification = IdentifyNotification(notificationQuery);

            if (typeNotification == eConfigServerNotification.None)
            {
                return null;
            }
            lock (((ICollection)notificationObjectList).SyncRoot)
            {

                if (IsConnected)
                {
                    if (updateNotification == null)
                    {
                        log.ErrorFormat("SubscribeNotification (notification:'{0}' asker:'{1}' impossible, the configManager dictionay is not ready", notificationQuery, asker);
                        return null;
                    }

                    if (!updateNotification.Contains(typeNotification)
                        && !updateNotification.Contains(eConfigServerNotification.All))
                    {
                        return null;
                    }

                    NotificationObject notification = GetNotificationObject(notificationQuery);
                    if (notification == null)
                    {
                        notification = new NotificationObject(new SubscribeObject(notificationQuery));

                        Subscription subscription = this.ConfigService.Subscribe(notificationQuery);
                        notification.Subscription = subscription;
                        notificationObjectList.Add(notification);
                    }
                    notification.Subscribers.Add(asker);

                    return notification.Subscription;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// One entry per server subscription. Cleared when the session must be rebuilt.
        /// </summary>
        IList<NotificationObject> notificationObjectList = new List<NotificationObject> { };

        /// <summary>
        /// Identity key for a subscription: object type, tenant and DBID, each -1 or CFGNoObject
        /// when not given.
        /// </summary>
        class SubscribeObject
        {
            public CfgObjectType CfgObjectType { get; set; }

            public int TenantDbid { get; set; }

            public int Dbid { get; set; }

            public SubscribeObject(object obj)
            {
                ICfgObject iCfgObject = obj as ICfgObject;
                NotificationQuery notificationSubscription = obj as NotificationQuery;
                Dbid = -1;
                TenantDbid = -1;
                CfgObjectType = CfgObjectType.CFGNoObject;
                if (iCfgObject != null)
                {
                    CfgObjectType = iCfgObject.ObjectType;
                    // Objects always carry tenant -1, while queries keep their tenant, so an
                    // object and a query only match through the DBID rule in Equals.
                    TenantDbid = -1;
                    Dbid = iCfgObject.ObjectDbid;
                }
                else if (notificationSubscription != null)
                {
                    CfgObjectType = notificationSubscription.ObjectType;
                    TenantDbid = notificationSubscription.TenantDbid;
                    Dbid = notificationSubscription.ObjectDbid;
                }
            }

            /// <summary>
            /// Equal when both have the same DBID other than -1, or the same object type, tenant
            /// and DBID.
            /// </summary>
            public bool Equals(SubscribeObject subscribeObject)
            {
                if (subscribeObject == null)
                {
                    return false;
                }

                // Example: an object with DBID 101 equals a query with ObjectDbid 101 whatever
                // their types or tenants.
                if (Dbid == subscribeObject.Dbid && Dbid != -1)
                {
                    return true;
                }

                if (CfgObjectType == subscribeObject.CfgObjectType && TenantDbid == subscribeObject.TenantDbid && Dbid == subscribeObject.Dbid)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Pairs one server subscription with the callers sharing it. Subscribers is an ArrayList,
        /// so the same asker may appear more than once.
        /// </summary>
        class NotificationObject
        {
            public NotificationObject(SubscribeObject subscribeObject)
            {
                SubscribeObject = subscribeObject;
                Subscribers = new ArrayList();
            }

            public System.Collections.ArrayList Subscribers { get; private set; }

            public Subscription Subscription { get; set; }

            public SubscribeObject SubscribeObject { get; private set; }
        }

        public event EventHandler NecessaryNotificationAgainEvent;

        /// <summary>
        /// Runs when the server did not restore the session. The local list is dropped, this
        /// class's own subscriptions are registered again, and then other subscribers are told to
        /// resubscribe. Exceptions are logged.
        /// </summary>
        private void OnNecessaryNotificationAgainEvent()
        {
            try
            {
                notificationObjectList.Clear();
                RegisterNotification();

                if (NecessaryNotificationAgainEvent != null)
                {
                    NecessaryNotificationAgainEvent(this, new EventArgs());
                }


            }
            catch (Exception exception)
            {
                log.Error("OnNecessaryNotificationAgainEvent ,Exception", exception);
            }
        }

        /// <summary>
        /// Removes one occurrence of the asker. The server subscription is dropped, and its entry
        /// removed, only when no askers remain and the session is connected; otherwise the entry
        /// stays in the list. Unknown subscriptions are ignored.
        /// </summary>
        public void UnsubscribeNotification(Subscription subscription, object asker)
        {
            lock (((ICollection)notificationObjectList).SyncRoot)
            {
                NotificationObject notification = GetNotificationObject(subscription);

                if (notification != null)
                {
                    notification.Subscribers.Remove(asker);

                    // If there is no subscribers unregister it
                    if (notification.Subscribers.Count == 0 && IsConnected)
                    {
                        this.ConfigService.Unsubscribe(subscription);

                        notificationObjectList.Remove(notification);
                    }
                }
            }
        }

        /// <summary>
        /// Subscriptions are matched by reference. Any other object is turned into a
        /// SubscribeObject and matched with its Equals rules.
        /// </summary>
        NotificationObject GetNotificationObject(object obj)
        {
            Subscription subscription = obj as Subscription;
            SubscribeObject subscribeObject;
            if (subscription != null)
            {
                foreach (NotificationObject not in notificationObjectList)
                {
                    if (not.Subscription == subscription)
                    {
                        return not;
                    }
                }
            }
            else
            {
                subscribeObject = new SubscribeObject(obj);
                foreach (NotificationObject not in notificationObjectList)
                {
                    if (not.SubscribeObject.Equals(subscribeObject))
                    {
                        return not;
                    }
                }
            }
            return null;
        }

        #endregion

        #region config

        protected void SetConfigParameters(string value)
        {
            Uri uri = new Uri(value);

            string[] menues = uri.LocalPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            if (menues.Count() > 0 && string.IsNullOrEmpty(menues[0]))
            {
                throw new Exception("The URL is not correct '" + value + "', decision IW");
            }

            // Properties are set in the order application name, port, host. ConfigurationKey
            // reflects both values only after the host setter has run.
            ApplicationName = menues[0];

            if (uri.Port != -1)
            {
                ConfigServerPort = uri.Port.ToString();
                ConfigServerHost = uri.Host;
            }
            else
            {
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"tcp:\/\/(.{1,})\/(.{1,})");

                if (reg.IsMatch(value))
                {
                    System.Text.RegularExpressions.Match match = reg.Match(value);
                    ConfigServerHost = match.Groups[1].Value;
                }

                ConfigServerPort = "";
            }
        }

        /// <summary>
        /// Example: host "cs1" with port "2020" gives "cs1:2020", and an empty port gives "cs1". A
        /// non-numeric port such as "abc" leaves the previous key unchanged.
        /// </summary>
        protected void SetConfigurationKey()
        {
            if (string.IsNullOrEmpty(ConfigServerPort))
            {
                ConfigurationKey = ConfigServerHost;
            }
            else
            {
                int port = 0;
                if (!int.TryParse(ConfigServerPort, out port))
                {
                    return;
                }

                ConfigurationKey = ConfigServerHost + ":" + ConfigServerPort;
            }
        }

        protected void SetConfigUrl()
        {
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Config Server

        /// <summary>
        /// Predicate used when registering for change events: true only for events about the
        /// current application's DBID, and false while no application is set.
        /// </summary>
        public bool Invoke(ConfEvent obj)
        {
            if (this.MyApplication != null)
            {
                if (obj.ObjectId.Equals(MyApplication.DBID))
                {
                    return true;
                }
            }

            return false;
        }

        #region Nested classes

        /// <summary>
        /// Endpoint "host:port" and retry delay in seconds, parsed from an older single-URL option
        /// string.
        /// </summary>
        class CompatibilityInformation
        {
            public string EndPoint { get; set; }

            public int RetryDelay { get; set; }
        }

        #endregion

        #endregion

        #region Preload transaction configuration

        /// <summary>
        /// Fetches transactions and business attributes named in options so they pass through
        /// ConfigService, which was created over confCache; only counts are kept. "$All$" fetches
        /// every object of the working tenant. Returns the number of objects retrieved, 0 when
        /// disconnected. Example: $All$ transactions returning 120, plus attributes A (found, 5
        /// values) and B (missing), give 120 + 1 + 5 = 126.
        /// </summary>
        public int PreloadCacheObjects()
        {
#pragma warning disable 219
            ICollection<CfgTransaction> transactions;
            ICollection<CfgEnumerator> businessAttributes;
#pragma warning restore 219
            int loads = 0;
            if (log.IsDebugEnabled)
            {
                log.Debug("PreloadCacheObjects Begin");
            }

            string[] THETRANSACTIONS = CoreOptions.Default.GeneralConfigurationCacheTransaction();
            string[] THEBUSINESSATTRIBUTES = CoreOptions.Default.GeneralConfigurationCacheBusinessAttribute();

            if (THETRANSACTIONS.Length > 0 || THEBUSINESSATTRIBUTES.Length > 0)
            {
                // Nothing is preloaded when disconnected, and 0 is returned.
                if (!IsConnected)
                {
                    log.WarnFormat("PreloadCacheObjects it is not possible to preload objects config server is not connected");
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("PreloadCacheObjects End");
                    }
                    return loads;
                }

                StringBuilder builder = new StringBuilder();
                builder.AppendLine("PreloadCacheObjects");
                if (THETRANSACTIONS.Length > 0)
                {
                    if (IsContainedKeyWord(THETRANSACTIONS, "$All$"))
                    {
                        // CTI-17412
                        isPreloadCacheTransationAll = true;
                        // The $All$ keyword replaces any names listed with it.
                        log.Info("Preload All transaction objects of tenant");
                        try
                        {

                            CfgTransactionQuery query = new CfgTransactionQuery();
                            query.TenantDbid = WorkingTenant;
                            query.ObjectType = CfgTransactionType.CFGTransactionList;

                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("Preload RetrieveMultipleObjects {0} Begin CfgTransaction", "$All$");
                            }
                            // A failure of this bulk query is logged and the business-attribute
                            // part still runs.
                            transactions = RetrieveMultipleObjects<CfgTransaction>(query);

                            if (transactions != null)
                            {
                                loads = transactions.Count;
                                builder.AppendLine(string.Format("\t Transaction All '{0}'", transactions.Count));
                            }

                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("Preload RetrieveMultipleObjects {0} End CfgTransaction", "$All$");
                            }


                        }
                        catch (Exception ex)
                        {
                            log.Error("Preload transaction objects, Exception", ex);
                        }
                    }
                    else
                    {
                        string transactionsNames = "";

                        // Each named transaction is fetched separately. Empty names are skipped
                        // and a failing name is logged without stopping the loop.
                        for (int i = 0; i < THETRANSACTIONS.Length; i++)
                        {
                            CfgTransaction transaction = null;
                            string key = THETRANSACTIONS[i];
                            if (!string.IsNullOrEmpty(key))
                            {
                                try
                                {
                                    CfgTransactionQuery query = new CfgTransactionQuery();
                                    query.TenantDbid = WorkingTenant;
                                    query.ObjectType = CfgTransactionType.CFGTransactionList;
                                    query.Name = key;

                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("Preload RetrieveObject Begin CfgTransaction {0}", key);
                                    }
                                    transaction = RetrieveObject<CfgTransaction>(query);
                                    if (transaction != null)
                                    {
                                        loads++;
                                    }

                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("Preload RetrieveObject End CfgTransaction {0}", key);
                                    }
                                }
                                catch (Exception exception)
                                {
                                    log.Error("CfgTransaction '" + key + "': Exception ", exception);
                                }

                                if (log.IsInfoEnabled && transaction != null)
                                {
                                    if (string.IsNullOrEmpty(transactionsNames))
                                    {
                                        transactionsNames = "'" + key + "'";
                                    }
                                    transactionsNames = transactionsNames + ",'" + key + "'";
                                }
                            }
                        }

                        if (log.IsInfoEnabled)
                        {
                            builder.AppendLine(string.Format("\t Transaction All '{0}'", loads));
                            builder.AppendLine("\t\t" + transactionsNames);
                        }
                    }
                }

                if (THEBUSINESSATTRIBUTES.Length > 0)
                {
                    // In $All$ mode the values are fetched for the whole tenant, not per
                    // enumerator.
                    if (IsContainedKeyWord(THEBUSINESSATTRIBUTES, "$All$"))
                    {
                        log.Info("Preload All business attribute objects of tenant");
                        // CTI-17412
                        isPreloadCacheBusinessAttributeAll = true;
                        try
                        {
                            CfgEnumeratorQuery query = new CfgEnumeratorQuery();
                            query.TenantDbid = WorkingTenant;

                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("Preload RetrieveMultipleObjects {0} Begin CfgEnumerator", "$All$");
                            }
                            businessAttributes = RetrieveMultipleObjects<CfgEnumerator>(query);
                            if (businessAttributes != null)
                            {
                                loads += businessAttributes.Count;
                                builder.AppendLine(string.Format("\t Business Attribute All '{0}'", businessAttributes.Count));
                            }

                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("Preload RetrieveMultipleObjects {0} End CfgEnumerator", "$All$");
                            }

                            try
                            {
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("Preload RetrieveMultipleObjects {0} Begin CfgEnumeratorValue", "$All$");
                                }

                                CfgEnumeratorValueQuery queryValue = new CfgEnumeratorValueQuery();
                                queryValue.TenantDbid = WorkingTenant;

                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("Preload RetrieveMultipleObjects {0} End CfgEnumeratorValue", "$All$");
                                }
                            
                                // A failure here is logged separately and does not discard the
                                // enumerator count already added.
                                ICollection<CfgEnumeratorValue> businessAttributesValues = RetrieveMultipleObjects<CfgEnumeratorValue>(queryValue);
                                if (businessAttributesValues != null)
                                {
                                    loads += businessAttributesValues.Count;
                                    builder.AppendLine(string.Format("\t\t Business Attribute Values  {0} Count:'{1}' ", "$All$", businessAttributesValues.Count));
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("Preload business attribute value objects, Exception", ex);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error("Preload business attribute objects, Exception", ex);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < THEBUSINESSATTRIBUTES.Length; i++)
                        {
                            CfgEnumerator enumerator = null;
                            string key = THEBUSINESSATTRIBUTES[i];
                            if (!string.IsNullOrEmpty(key))
                            {
                                try
                                {
                                    CfgEnumeratorQuery query = new CfgEnumeratorQuery();
                                    query.TenantDbid = WorkingTenant;
                                    query.Name = key;

                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("Preload RetrieveObject {0} Begin CfgEnumerator", key);
                                    }
                                    enumerator = RetrieveObject<CfgEnumerator>(query);

                                    if (enumerator != null)
                                    {
                                        loads++;
                                    }
                                    else
                                    {
                                        if (log.IsDebugEnabled)
                                        {
                                            log.DebugFormat("Preload CfgEnumerator no result for {0}", key);
                                        }
                                    }

                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("Preload RetrieveObject {0} End CfgEnumerator", key);
                                    }

                                    // Values are fetched only for enumerators that were found,
                                    // filtered by the enumerator's DBID.
                                    if (enumerator != null)
                                    {
                                        try
                                        {
                                            CfgEnumeratorValueQuery queryValue = new CfgEnumeratorValueQuery();
                                            queryValue.EnumeratorDbid = enumerator.DBID;
                                            queryValue.TenantDbid = WorkingTenant;
                                            string name = enumerator.Name;
                                            if (log.IsDebugEnabled)
                                            {
                                                log.DebugFormat("Preload RetrieveMultipleObjects Begin CfgEnumeratorValue {0}", name);
                                            }
                                            ICollection<CfgEnumeratorValue> businessAttributesValues = RetrieveMultipleObjects<CfgEnumeratorValue>(queryValue);
                                            if (log.IsDebugEnabled)
                                            {
                                                log.DebugFormat("Preload RetrieveMultipleObjects End CfgEnumeratorValue {0}", name);
                                            }
                                            if (businessAttributesValues != null)
                                            {
                                                loads += businessAttributesValues.Count;
                                                builder.AppendLine(string.Format("\t\t Business Attribute Value of '{0}'  Count:'{1}' ", name, businessAttributesValues.Count));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Error("Preload business attribute value objects, Exception", ex);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    log.Error("Preload business attribute objects, Exception", ex);
                                    continue;
                                }
                            }
                        }
                    }
                }

                if (log.IsDebugEnabled)
                {
                    log.Debug(builder.ToString());
                }
            }

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("PreloadCacheObjects End  objects:'{0}'", loads);
            }
            return loads;
        }

        #endregion

        #region HA / WarmStandby / DisasterRecovery

        private string currentSite;

        /// <summary>
        /// Selected by SetupConfiguration from whichever option produced the nodes. Primary/backup
        /// names endpoints Primary/Backup, while Pool names them Node_n and shuffles them.
        /// </summary>
        private ConnectionMode ConnectionMode = ConnectionMode.PrimaryBackup;

        /// <summary>
        /// Peer-site "host:port" tokens from SetupConfiguration. The first exhaustion event loads
        /// them as the endpoint list, and Opened clears them.
        /// </summary>
        private IList<string> EndPointsPeer;

        /// <summary>
        /// Builds the option key from site, role and the initial host and port. Example: preferred
        /// site, backup role, initial "cs1" and "2020" read "login.preferred-site.backup.cs1:2020"
        /// from the backup settings. Disaster-recovery keys are read through GetConfigDRServer.
        /// </summary>
        private KeyValueCollection CreateConfiguration(bool isPreferred, bool isPrimary)
        {
            KeyValueCollection kv = new KeyValueCollection();
            string configurationBackup;

            if (!isPrimary)
            {
                if (isPreferred)
                {
                    configurationBackup = CoreOptions.Default.GetConfigBackupServer("login.preferred-site.backup." + ConfigServerInitialHost + ":" + ConfigServerInitialPort);
                }

                else
                {
                    configurationBackup = CoreOptions.Default.GetConfigDRServer("login.dr-site.backup." + ConfigServerInitialHost + ":" + ConfigServerInitialPort);
                }
            }

            else
            {
                if (isPreferred)
                {
                    configurationBackup = CoreOptions.Default.GetConfigBackupServer("login.preferred-site.primary." + ConfigServerInitialHost + ":" + ConfigServerInitialPort);
                }

                else
                {
                    configurationBackup = CoreOptions.Default.GetConfigDRServer("login.dr-site.primary." + ConfigServerInitialHost + ":" + ConfigServerInitialPort);
                }
            }

            isItSelfBackupServer = false;
            return ParseBackupConfiguration(configurationBackup);
        }

        private KeyValueCollection ParseBackupConfiguration(string configurationBackup)
        {
            KeyValueCollection kv = new KeyValueCollection();
            if (!string.IsNullOrEmpty(configurationBackup))
            {
                log.InfoFormat("Config Server uses WarmStandby Settings '{0}'", configurationBackup);
                string[] configurationParams = configurationBackup.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (configurationParams != null)
                {
                    foreach (string param in configurationParams)
                    {
                        string[] parameter = param.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parameter != null)
                        {
                            if ("url".Equals(parameter[0], StringComparison.InvariantCultureIgnoreCase))
                            {
                                //Url
                                try
                                {
                                    Uri url = new Uri(parameter[1]);
                                    kv.Add("Url", url.ToString());
                                }
                                catch (Exception exception)
                                {
                                    log.Error("Config Server , WarmStandby Settings '" + configurationBackup + "',URL Expection", exception);
                                }
                            }
                            else if ("Attempts" == parameter[0])
                            {
                                //Attempts
                                try
                                {
                                    kv.Add("Attempts", (int)short.Parse(parameter[1]));
                                }
                                catch (Exception exception)
                                {
                                    log.Error("Config Server , WarmStandby Settings '" + configurationBackup + "',Attempts Expection", exception);
                                }
                            }
                            else if ("Timeout" == parameter[0])
                            {
                                try
                                {
                                    kv.Add("Timeout", int.Parse(parameter[1]));
                                }
                                catch (Exception exception)
                                {
                                    log.Error("Config Server, WarmStandby Settings '" + configurationBackup + "',Timeout Expection", exception);
                                }
                            }
                            else if ("FaultTolerance" == parameter[0])
                            {
                                try
                                {
                                    kv.Add("FaultTolerance", parameter[1]);
                                }
                                catch (Exception exception)
                                {
                                    log.Error("Config Server , WarmStandby Settings '" + configurationBackup + "',FaultTolerance Expection", exception);
                                }
                            }
                            else if ("CfgApplication" == parameter[0])
                            {
                                try
                                {
                                    kv.Add("CfgApplication", parameter[1]);
                                }
                                catch (Exception exception)
                                {
                                    log.Error("Config Server , WarmStandby Settings '" + configurationBackup + "',FaultTolerance Expection", exception);
                                    kv.Add("CfgApplication", ConfigurationName);
                                }
                            }
                        }
                    }
                }
            }

            return kv;
        }

        /// <summary>
        /// Creates one named endpoint per configured endpoint and wraps the protocol in a new warm
        /// standby. The retry delay is converted from seconds to milliseconds, so 10 becomes 10000.
        /// With disaster recovery enabled that value is saved and replaced by 2000 ms until the
        /// first exhaustion event restores it.
        /// </summary>
        private void SetupWarmStandby(Enterprise.Model.Channel.IProtocolConfiguration2 config, ClientChannel protocol)
        {
            IList<Endpoint> endpoints = new List<Endpoint>();

            foreach (Enterprise.Model.Channel.IEndPointConfiguration conf in config.EndPoints)
            {
                Endpoint endpoint = new Endpoint(conf.Name, conf.Uri.Host, conf.Uri.Port, conf.KeyValueConfiguration);
                if (!string.IsNullOrEmpty(ServicePrincipalName))
                {
                    endpoint.ServicePrincipalName = ServicePrincipalName;
                }
                if (log.IsInfoEnabled)
                {
                    if (!string.IsNullOrEmpty(endpoint.ServicePrincipalName))
                    {
                        log.InfoFormat("SetupWarmStandby:EndPoint: {0} Uri:{1} SPN:{3}\n{2}", conf.Name, conf.Uri, conf.KeyValueConfiguration, endpoint.ServicePrincipalName);
                    }
                    else
                    {
                        log.InfoFormat("SetupWarmStandby:EndPoint: {0} Uri:{1} \n{2}", conf.Name, conf.Uri, conf.KeyValueConfiguration);
                    }
                }
                endpoints.Add(endpoint);
            }

            WarmStandby = new WarmStandby("WS_CS", protocol, endpoints.ToArray());
            WarmStandby.EnableLogging(log.CreateChildLogger("WS_CS"));

            WarmStandby.Configuration.RetryDelay = new int[] { config.RetryDelay * 1000 };

            if (disasterRecoveryCluster.IsEnabled)
            {
                // Specific to Disaster Recovery
                IntialRetryDelay = WarmStandby.Configuration.RetryDelay;
                WarmStandby.Configuration.RetryDelay = new int[] { 2 * 1000 };
            }
            
            // CTI-16098
            WarmStandby.Configuration.ReconnectionRandomDelayRange = config.ReconnectionRandomDelayRange;

            if (log.IsInfoEnabled)
            {
                log.InfoFormat("Retry {0}", WarmStandby.Configuration.RetryDelay[0]);
                log.InfoFormat("ReconnectionRandomDelayRange {0}", WarmStandby.Configuration.ReconnectionRandomDelayRange);
            }
        }

        /// <summary>
        /// Runs when the warm standby has failed on every endpoint, and rewrites its endpoint list.
        /// On the first such event peer-site endpoints are loaded, if any were configured. Later
        /// events either start the disaster-recovery countdown or switch site once it has fired.
        /// The endpoints are then merged with the chosen definition: known nodes are kept, new ones
        /// added, others dropped. Finally any connecting thread is released.
        /// </summary>
        private void WarmStandby_AllEndpointsTriedUnsuccessfully(object sender, EventArgs e)
        {
            WSAllTriedUnsuccessfullyEvent args = e as WSAllTriedUnsuccessfullyEvent;
            if (args != null)
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("[WS] AllEndpointsTriedUnsuccessfully  Retry:{0}", args.RetryNumber);
                }
            }
            if (WarmStandby != null)
            {
                IConnectionDefinition newConnection = null;
                IConnectionDefinition definitionPrimaryBackup = null;

                // With disaster recovery the current site's definition is used. Otherwise a
                // configuration-server definition is chosen from the available connections.
                if (disasterRecoveryCluster.IsEnabled)
                {
                    definitionPrimaryBackup = disasterRecoveryCluster.GetConnectionDefinition(disasterRecoveryCluster.CurrentSite);
                }
                else
                {
                    foreach (IConnectionDefinition eachConnectionDefinition in GetAllConnections(CfgAppType.CFGConfigServer))
                    {
                        // A definition qualifies when it is the pool named by ConfigurationKey, or
                        // any primary/backup definition, and has at least one connection
                        // parameter. The outer loop does not stop, so the last qualifying
                        // definition in list order is kept.
                        if ((eachConnectionDefinition.ConnectionMode == ConnectionMode.Pool && eachConnectionDefinition.EnvironmentName == ConfigurationKey) ||
                             eachConnectionDefinition.ConnectionMode == ConnectionMode.PrimaryBackup)
                        {
                            foreach (var connectionParameters in eachConnectionDefinition.ConnectionParameters)
                            {
                                definitionPrimaryBackup = eachConnectionDefinition;
                                break;
                            }
                        }
                    }

                    // Falls back to the backup definition built from the connected server at
                    // login.
                    if (definitionPrimaryBackup == null)
                    {
                        definitionPrimaryBackup = TheConfigurationPrimaryBackup;
                    }
                }

                // Specific to Disaster Recovery
                if (IntialRetryDelay != null)
                {
                    // The 2-second disaster-recovery delay applies to the first cycle only, and
                    // the configured delay is restored here.
                    log.DebugFormat("[WS][Disaster] Restore RetryDelay value {0}", IntialRetryDelay[0]);
                    WarmStandby.Configuration.RetryDelay = IntialRetryDelay;
                    IntialRetryDelay = null;
                }

                if (EndPointsPeer != null)
                {
                    if (EndPointsPeer.Count > 0)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("[WS][DisasterRecovery] BootsTrap SwitchOver");
                        }

                        // Endpoints for the peer-site tokens. Each clones the first current
                        // endpoint's configuration and resolves its connected host and port
                        // through the server information manager.
                        List<Endpoint> epts = new List<Endpoint>();
                        foreach (string eachEndPoint in EndPointsPeer)
                        {
                            // Tokens that do not split into exactly host and port are skipped.
                            string[] values = eachEndPoint.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                            if (values != null && values.Count() == 2)
                            {
                                IConnectionConfiguration configurationEndPoint = WarmStandby.Configuration.Endpoints[0].GetConfiguration().Clone() as IConnectionConfiguration;

                                IServerInformation serverInformation = container.Resolve<IServerInformation>();
                                IServerHost serverHost = container.Resolve<IServerHost>();
                                serverHost.Name = values[0];
                                serverInformation.Host = serverHost;
                                serverInformation.Port = values[1];


                                IServerInformationManager serverInformationManager = container.Resolve<IServerInformationManager>();
                                serverInformationManager.UpdateConnectedServerInformation(serverInformation);

                                string name = "";
                                string hostPort = string.Format("{0}:{1}", serverInformation.Host.Name, serverInformation.Port);
                                if (ConnectionMode == ConnectionMode.Pool)
                                {
                                    name = string.Format("NodePeer_{0}.{1}", indexNew++, hostPort);
                                }
                                else
                                {
                                    // The first peer becomes PrimaryPeer and later ones
                                    // BackupPeer. The counter still advances so later generated
                                    // names stay unique.
                                    if (epts.Count() == 0)
                                    {
                                        name = string.Format("PrimaryPeer.{0}", hostPort);
                                    }
                                    else
                                    {
                                        name = string.Format("BackupPeer.{0}", hostPort);
                                    }
                                    indexNew++;
                                }

                                // CTI-16099
                                Endpoint eptPeer = new Endpoint(name
                                              , serverInformation.ConnectedHost.Name
                                              , int.Parse(serverInformation.ConnectedPort)
                                              , configurationEndPoint);

                                if (!string.IsNullOrEmpty(ServicePrincipalName))
                                {
                                    eptPeer.ServicePrincipalName = ServicePrincipalName;
                                }

                                epts.Add(eptPeer);
                            }
                        }

                        // The tokens are used once. The list is emptied whether or not any
                        // endpoint was built.
                        EndPointsPeer.Clear();

                        if (epts.Count > 0)
                        {
                            WarmStandby.Configuration.Endpoints.Clear();
                            foreach (Endpoint eptn in epts)
                            {
                                WarmStandby.Configuration.Endpoints.Add(eptn);
                            }

                            // Shuffle endpoints if pool
                            if (ConnectionMode == ConnectionMode.Pool)
                            {
                                log.InfoFormat("[WS:Pool][DisasterRecovery][Boostrap] Shuffle EndPoints");
                                WarmStandby.Configuration.Endpoints.Shuffle();
                            }
                            // Returns without releasing manualEventTimeout, so a waiting ConnectEx
                            // keeps waiting while the warm standby tries the peer endpoints.
                            return;
                        }
                    }

                    // No usable peer token was found, so later events skip this branch.
                    EndPointsPeer = null;
                }
                else if (IsEnabedDRSwitchOver)
                {
                    // The countdown has fired: the timer is stopped and the connection moves to
                    // the other site. It goes to the preferred site when not on it, otherwise to
                    // the peer site; the current site changes only when that site has a
                    // definition.
                    StopWaitSwithoverTimeout();

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("[WS][DisasterRecovery] Timeout SwitchOver");
                    }

                    if (disasterRecoveryCluster.CurrentSite != disasterRecoveryCluster.PreferredSite)
                    {
                        newConnection = disasterRecoveryCluster.GetConnectionDefinitionPreferredSite();
                        if (newConnection != null)
                        {
                            // CTI-16101
                            disasterRecoveryCluster.CurrentSite = disasterRecoveryCluster.PreferredSite;
                        }
                    }
                    else
                    {
                        newConnection = disasterRecoveryCluster.GetConnectionDefinitionPeerSite();
                        if (newConnection != null)
                        {
                            // CTI-16101
                            disasterRecoveryCluster.CurrentSite = disasterRecoveryCluster.PeerSite;
                        }
                    }

                    if (newConnection != null)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("[WS][DisasterRecovery] SwitchOver to {0}", disasterRecoveryCluster.CurrentSite);
                        }

                        definitionPrimaryBackup = newConnection;
                    }
                }
                else
                {
                    // First exhaustion without peers: the countdown starts, and the definition
                    // chosen above is still merged below.
                    StartWaitSwithoverTimeout();
                }

                // Merge example: current endpoints Primary.cs1:2020 and Backup.cs2:2020, with a
                // definition listing cs2:2020 and cs3:2020. Backup.cs2:2020 is kept,
                // Node_100.cs3:2020 is created when the counter has not been used yet, and
                // Primary.cs1:2020 is removed.
                if (definitionPrimaryBackup != null)
                {
                    IList<string> allEndpoints = new List<string>();
                    IList<Endpoint> endpointsToAdd = new List<Endpoint>();
                    bool isDefinitionSamePreviousAndNew = false;
                    foreach (Endpoint eachEndPoint in WarmStandby.Configuration.Endpoints)
                    {
                        // Names are lower-cased so the suffix match against "host:port" ignores
                        // case.
                        allEndpoints.Add(eachEndPoint.Name.ToLowerInvariant());
                    }

                    foreach (IConnectionParameters parameters in definitionPrimaryBackup.ConnectionParameters)
                    {
                        isDefinitionSamePreviousAndNew = true;

                        // Existing endpoints match when their name ends with the definition's
                        // configured "host:port", lower-cased.
                        string hostToCompare = string.Format("{0}:{1}", parameters.ServerInformation.Host.Name, parameters.ServerInformation.Port).ToLowerInvariant();
                        bool remove = false;
                        foreach (string name in allEndpoints)
                        {
                            if (name.EndsWith(hostToCompare))
                            {
                                if (log.IsDebugEnabled)
                                {
                                    if (ConnectionMode == ConnectionMode.Pool)
                                    {
                                        log.DebugFormat("[WS:Pool] Keep Node:{0}", name);
                                    }
                                    else
                                    {
                                        log.DebugFormat("[WS] Keep Node:{0}", name);
                                    }
                                }

                                // A matched name leaves the candidate list, so only unmatched
                                // names remain for removal.
                                allEndpoints.Remove(name);
                                remove = true;
                                break;
                            }
                        }

                        if (!remove)
                        {
                            // New endpoints clone the current protocol endpoint's configuration,
                            // then set addp options from the definition's parameters.
                            IConnectionConfiguration configurationEndPoint = ConfigServerProtocol.Endpoint.GetConfiguration().Clone() as IConnectionConfiguration;

                            string hostPort = string.Format("{0}:{1}", parameters.ServerInformation.Host.Name, parameters.ServerInformation.Port);
                            string name = string.Format("Node_{0}.{1}", indexNew++, hostPort);

                            // Updates the connected host and port that the new endpoint's address
                            // is taken from.
                            container.Resolve<IServerInformationManager>().UpdateConnectedServerInformation(parameters.ServerInformation);

                            if (!parameters.UseAddp)
                            {
                                configurationEndPoint.SetBoolean("x-addp-active", false);
                            }
                            else
                            {
                                configurationEndPoint.SetOption("protocol", "addp");
                                configurationEndPoint.SetBoolean("x-addp-active", true);
                                if (parameters.AddpTimeoutLocal != "OFF")
                                {
                                    configurationEndPoint.SetOption("addp-timeout", parameters.AddpTimeoutLocal);
                                }

                                if (parameters.AddpTimeoutRemote != "OFF")
                                {
                                    configurationEndPoint.SetOption("addp-remote-timeout", parameters.AddpTimeoutRemote);
                                }

                                configurationEndPoint.SetOption("addp-trace", parameters.AddpTraceMode.ToString());
                            }

                            Endpoint eptn = new Endpoint(name
                                               , parameters.ServerInformation.ConnectedHost.Name
                                               , int.Parse(parameters.ServerInformation.ConnectedPort)
                                               , configurationEndPoint);

                            if (!string.IsNullOrEmpty(ServicePrincipalName))
                            {
                                eptn.ServicePrincipalName = ServicePrincipalName;
                            }

                            endpointsToAdd.Add(eptn);

                            if (log.IsDebugEnabled)
                            {
                                if (ConnectionMode == ConnectionMode.Pool)
                                {
                                    log.DebugFormat("[WS:Pool] New Node:{0}", name);
                                }
                                else
                                {
                                    log.DebugFormat("[WS] New Node:{0}", name);
                                }
                            }

                            // The definition's delay is in seconds. A value of 0 uses the
                            // WarmStandbyRetryDelay option instead, so 15 becomes 15000 ms and 0
                            // with an option of 10 becomes 10000 ms.
                            if (definitionPrimaryBackup.RetryDelay != WarmStandby.Configuration.GetRetryDelay(0))
                            {
                                if (definitionPrimaryBackup.RetryDelay == 0)
                                {
                                    WarmStandby.Configuration.SetRetryDelay(new int[] { CoreOptions.Default.WarmStandbyRetryDelay * 1000 });
                                }
                                else
                                {
                                    WarmStandby.Configuration.SetRetryDelay(new int[] { definitionPrimaryBackup.RetryDelay * 1000 });
                                }
                            }
                        }
                    }

                    // Removal only happens when the definition listed at least one parameter, so
                    // an empty definition leaves the endpoint list untouched.
                    if (isDefinitionSamePreviousAndNew)
                    {
                        // Remove not matching endpoints
                        foreach (string name in allEndpoints)
                        {
                            foreach (Endpoint eachEndPoint in WarmStandby.Configuration.Endpoints)
                            {
                                if (eachEndPoint.Name.ToLowerInvariant().EndsWith(name))
                                {
                                    if (log.IsDebugEnabled)
                                    {
                                        if ( ConnectionMode == ConnectionMode.Pool )
                                        {
                                            log.DebugFormat("[WS:Pool] Remove Node:{0}", eachEndPoint.Name);
                                        }
                                        else
                                        {
                                            log.DebugFormat("[WS] Remove Node:{0}", eachEndPoint.Name);
                                        }
                                    }
                                    // Removing ends the inner loop at once, so the collection is
                                    // not enumerated after it changes.
                                    WarmStandby.Configuration.Endpoints.Remove(eachEndPoint);
                                    break;
                                }
                            }
                        }
                    }


                    if (endpointsToAdd.Count > 0)
                    {
                        foreach (Endpoint eachEndPoint in endpointsToAdd)
                        {
                            WarmStandby.Configuration.Endpoints.Add(eachEndPoint);
                        }

                        // Shuffle endpoints if pool
                        if (ConnectionMode == ConnectionMode.Pool)
                        {
                            if (log.IsInfoEnabled)
                            {
                                log.InfoFormat("[WS:Pool] Shuffle EndPoints");
                            }
                            // Pool endpoints are shuffled after new nodes are added.
                            WarmStandby.Configuration.Endpoints.Shuffle();
                        }
                    }
                }
            }

            // Releases a thread blocked in ConnectEx or SwitchOverRegistrationPassword, which then
            // sees whatever state the Opened or Closed handlers left.
            manualEventTimeout.Set();
        }

        void WarmStandby_ChannelDisconnected(object sender, EventArgs e)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("[WS] ChannelDisconnected ");
            }
        }

        void WarmStandby_ChannelOpened(object sender, EventArgs e)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("[WS] ChannelOpened");
            }

            // A successful open stops the disaster-recovery countdown, so a site switch needs a
            // new uninterrupted run of failures.
            StopWaitSwithoverTimeout();
        }

        /// <summary>
        /// Exact, case-sensitive match. A null array gives false.
        /// </summary>
        bool IsContainedKeyWord(string[] array, string keyword)
        {
            if (array == null)
            {
                return false;
            }

            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == keyword)
                {
                    return true;
                }
            }
            return false;
        }

        #region Parse Service Configuration

        /// <summary>
        /// Extracts the bracketed tokens from a node string. Example: "[cs1:2020][cs2:2020]" gives
        /// "cs1:2020" and "cs2:2020". Text before an opening bracket is discarded. A string with no
        /// closing bracket, such as "cs1:2020", yields no token.
        /// </summary>
        protected IList<string> ParseFormatNodes(string format)
        {
            char deb = '[';
            char end = ']';

            StringBuilder stack = null;
            IList<string> tokens = new List<string>();
            char[] chars = null;

            try
            {
                chars = format.ToCharArray();
            }
            catch (ArgumentOutOfRangeException aooe)
            {
                this.log.Error("Exception in ParseFormat, format string is '" + format + "'", aooe);
                return tokens;
            }

            bool flagStart = false;
            int count;
            char current;
            for (count = 0; count < chars.Length; ++count)
            {
                current = chars[count];
                if (current == deb) /* [ */
                {
                    // On repere le delimiteur de debut de node
                    if (flagStart)
                    {
                        // Ce n'est pas le debut
                        stack.Append(current);
                        AddKeyText(tokens, stack.ToString());
                        stack = null;
                        flagStart = false;
                    }
                    else
                    {
                        // An opening bracket starts a new token and clears text gathered outside
                        // brackets.
                        flagStart = true;
                        if (stack == null)
                        {
                            stack = new StringBuilder();
                        }
                        else
                        {
                            stack.Remove(0, stack.Length);
                        }
                    }
                }
                else if (current == end) /* ] */
                {
                    // On repere le delimteur de fin de node
                    AddKeyText(tokens, stack.ToString());
                    stack = null;
                    flagStart = false;
                }
                else
                {
                    if (stack == null)
                    {
                        stack = new StringBuilder();
                    }
                    stack.Append(current);
                }
            }

            return tokens;
        }

        /// <summary>
        /// Keeps a token only when it has a colon after its first character and is not already
        /// present. "cs1" and ":2020" are both rejected.
        /// </summary>
        protected void AddKeyText(IList<string> tokens, string text)
        {
            if (text.IndexOf(':') > 0 && !tokens.Contains(text))
            {
                tokens.Add(text);
            }
        }

        CompatibilityInformation GetCompatibilityInformation(string configuration)
        {
            CompatibilityInformation information = new CompatibilityInformation();

            if (!string.IsNullOrEmpty(configuration))
            {
                log.InfoFormat("Config Server uses WarmStandby Settings '{0}'", configuration);
                string[] configurationParams = configuration.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (configurationParams != null)
                {
                    foreach (string param in configurationParams)
                    {
                        string[] parameter = param.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parameter != null)
                        {
                            if ("url".Equals(parameter[0], StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Url
                                try
                                {
                                    Uri url = new Uri(parameter[1]);
                                    information.EndPoint = string.Format("{0}:{1}", url.Host, url.Port);
                                }
                                catch (Exception exception)
                                {
                                    log.Error("Config Server , WarmStandby Settings '" + configuration + "',Expection", exception);
                                }
                            }
                            else if ("Timeout" == parameter[0])
                            {
                                // Timeout
                                try
                                {
                                    int delay = int.Parse(parameter[1]) / 1000;
                                    information.RetryDelay = delay;
                                }
                                catch (Exception exception)
                                {
                                    log.Error("Config Server, WarmStandby Settings '" + configuration + "',Timeout Expection", exception);
                                }
                            }
                        }
                    }
                }
            }
            return information;
        }
        #endregion

        /// <summary>
        /// Chooses where the endpoint list comes from, in this order: preferred-site primary/backup
        /// nodes, preferred-site cluster nodes, disaster-recovery compatibility URLs, plain
        /// primary/backup nodes, plain cluster nodes, and finally the configuration key itself plus
        /// the older backup option. ConnectionMode reflects the source that was used. It then
        /// builds the protocol configuration with credentials or Kerberos, and one endpoint per
        /// token with binding, encoding and IP options.
        /// </summary>
        private Enterprise.Model.Channel.IProtocolConfiguration2 SetupConfiguration(string configurationKey)
        {
            // create configuration
            mainAppName = ApplicationName;
            int retryDelay = WS_DEFAULT_TIMEOUT;

            log.InfoFormat("ConfigurationServerProtocol is creating from  {0}", configurationKey);

            // Normal behavior
            string keyHosts = configurationKey;
            // This option name and the next two are per-key lookups for the primary/backup nodes,
            // cluster nodes and older backup setting.
            string confServerName = string.Format("login.nodes.{0}", keyHosts);
            string pickListProperties = string.Format("login.cluster.nodes.{0}", keyHosts);
            string pickListPropertiesBackup = string.Format("login.backup.{0}", keyHosts);
            // DisasterRecovery
            string confServerPreferred = string.Format("login.nodes.preferred-site.{0}", keyHosts);
            // Peer-site lists feed EndPointsPeer, which the first exhaustion event loads.
            string confServerPeer = string.Format("login.nodes.peer-site.{0}", keyHosts);
            string pickListPropertiesPreferred = string.Format("login.cluster.nodes.preferred-site.{0}", keyHosts);
            string pickListPropertiesPeer = string.Format("login.cluster.nodes.peer-site.{0}", keyHosts);

            IList<string> tokens = null;
            IList<string> configTokens = null;
            string nodes = null;
            string nodesConfigServerBackup = null;

            ConnectionMode = ConnectionMode.PrimaryBackup;

            // Disaster Recovery Url
            log.DebugFormat("[DisasterRecovery] Primary ?");
            ConnectionMode = ConnectionMode.PrimaryBackup;
            nodes = CoreOptions.Default.GetConfigInformationNodes(confServerPreferred);
            nodesConfigServerBackup = CoreOptions.Default.GetConfigInformationNodes(confServerPeer);

            // No preferred-site primary/backup list, so the preferred-site cluster list and its
            // peer are tried.
            if (string.IsNullOrEmpty(nodes))
            {
                log.DebugFormat("[DisasterRecovery] Cluster ?");
                ConnectionMode = ConnectionMode.Pool;
                nodes = CoreOptions.Default.GetConfigInformationNodes(pickListPropertiesPreferred);
                nodesConfigServerBackup = CoreOptions.Default.GetConfigInformationNodes(pickListPropertiesPeer);
            }

            if (string.IsNullOrEmpty(nodes))
            {
                // Compatibility mode: preferred URLs fill tokens and reserved URLs fill the peer
                // tokens. The retry delay comes from the last preferred URL parsed.
                if (disasterRecoveryCluster.IsEnabled)
                {
                    log.DebugFormat("[DisasterRecovery] Primary Compatibility?");
                    tokens = new List<string>();
                    configTokens = new List<string>();
                    ConnectionMode = ConnectionMode.PrimaryBackup;
                    if (!string.IsNullOrEmpty(disasterRecoveryCluster.PreferredURL))
                    {
                        CompatibilityInformation information = GetCompatibilityInformation(disasterRecoveryCluster.PreferredURL);
                        if (!string.IsNullOrEmpty(information.EndPoint))
                        {
                            tokens.Add(information.EndPoint);
                        }
                        retryDelay = information.RetryDelay;
                    }
                    if (!string.IsNullOrEmpty(disasterRecoveryCluster.PreferredURLbackup))
                    {
                        CompatibilityInformation information = GetCompatibilityInformation(disasterRecoveryCluster.PreferredURLbackup);
                        if (!string.IsNullOrEmpty(information.EndPoint))
                        {
                            tokens.Add(information.EndPoint);
                        }
                        retryDelay = information.RetryDelay;
                    }

                    if (!string.IsNullOrEmpty(disasterRecoveryCluster.ReservedURL))
                    {
                        CompatibilityInformation information = GetCompatibilityInformation(disasterRecoveryCluster.ReservedURL);
                        if (!string.IsNullOrEmpty(information.EndPoint))
                        {
                            configTokens.Add(information.EndPoint);
                        }
                    }
                    if (!string.IsNullOrEmpty(disasterRecoveryCluster.ReservedURLbackup))
                    {
                        CompatibilityInformation information = GetCompatibilityInformation(disasterRecoveryCluster.ReservedURLbackup);
                        if (!string.IsNullOrEmpty(information.EndPoint))
                        {
                            configTokens.Add(information.EndPoint);
                        }
                    }

                    if (tokens.Count == 0 && configTokens.Count == 0)
                    {
                        if (log.IsWarnEnabled)
                        {
                            log.WarnFormat("[DisasterRecovery] Disabled DisasterRecovery");
                        }
                    }
                    else
                    {
                        // Sentinel meaning tokens are already filled. It skips the plain lookups
                        // and the node parsing below.
                        nodes = "DisasterCompatibility";
                    }
                }
            }

            if (string.IsNullOrEmpty(nodes))
            {
                log.DebugFormat("Primary ?");
                ConnectionMode = ConnectionMode.PrimaryBackup;
                nodes = CoreOptions.Default.GetConfigInformationNodes(confServerName);
            }

            if (string.IsNullOrEmpty(nodes))
            {
                log.DebugFormat("Cluster ?");
                ConnectionMode = ConnectionMode.Pool;
                nodes = CoreOptions.Default.GetConfigInformationNodes(pickListProperties);
            }

            // Node strings are comma separated. Timeout=n sets the retry delay in seconds, and
            // each other segment is parsed for bracketed tokens. Example:
            // "[cs1:2020][cs2:2020],Timeout=10" gives two tokens and a retry delay of 10.
            if (!string.IsNullOrEmpty(nodes) && nodes != "DisasterCompatibility")
            {
                // Preferred
                string[] nodeParams = nodes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (nodeParams != null)
                {
                    foreach (string nd in nodeParams)
                    {
                        if (nd.StartsWith("Timeout"))
                        {
                            string[] timeout = nd.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                            if (timeout != null)
                            {
                                try
                                {
                                    retryDelay = int.Parse(timeout[1]);
                                }
                                catch (Exception exception)
                                {
                                    log.Error("Config Server, WarmStandby Settings '" + nodes + "',Timeout Expection", exception);
                                }
                            }
                            continue;
                        }

                        // Each non-Timeout segment replaces tokens, so the last such segment wins.
                        tokens = ParseFormatNodes(nd);
                    }
                }
            }

            if (!string.IsNullOrEmpty(nodesConfigServerBackup))
            {
                // Peer
                string[] nodeParams = nodesConfigServerBackup.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (nodeParams != null)
                {
                    foreach (string nd in nodeParams)
                    {
                        // The peer Timeout is only checked for parsing; retryDelay keeps the
                        // preferred value.
                        if (nd.StartsWith("Timeout"))
                        {
                            string[] timeout = nd.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                            if (timeout != null)
                            {
                                try
                                {
                                    int.Parse(timeout[1]);
                                }
                                catch (Exception exception)
                                {
                                    log.Error("Config Server, WarmStandby Settings '" + nodesConfigServerBackup + "',Timeout Expection", exception);
                                }
                            }
                            continue;
                        }

                        configTokens = ParseFormatNodes(nd);
                    }
                }
            }


            if (log.IsDebugEnabled)
            {
                log.DebugFormat("NodeDefinition:'{0}'", nodes);
                if(nodesConfigServerBackup != null)
                    log.DebugFormat("NodeDefinition Peer:'{0}'", nodesConfigServerBackup);
            }

            // No option produced nodes, so the configuration key itself is tried. Example: key
            // "cs1:2020" yields one endpoint named Primary.cs1:2020. A key without a port gives no
            // endpoint unless the older backup option supplies one.
            if (string.IsNullOrEmpty(nodes))
            {
                // Degraded
                log.DebugFormat("Primary Compatibility?");
                tokens = new List<string>();
                tokens.Add(configurationKey);
                ConnectionMode = ConnectionMode.PrimaryBackup;
                string configServer = CoreOptions.Default.GetConfigInformationNodes(pickListPropertiesBackup);
                if (!string.IsNullOrEmpty(configServer))
                {
                    CompatibilityInformation information = GetCompatibilityInformation(configServer);
                    if (!string.IsNullOrEmpty(information.EndPoint))
                    {
                        tokens.Add(information.EndPoint);
                    }
                    retryDelay = information.RetryDelay;
                }
            }

            // May be null when no peer list exists, in which case exhaustion events skip the peer
            // bootstrap.
            EndPointsPeer = configTokens;

            Enterprise.Model.Channel.IProtocolConfiguration2 configuration = container.Resolve<Enterprise.Model.Channel.IProtocolConfiguration2>();

            configuration.EndPoints = new List<Enterprise.Model.Channel.IEndPointConfiguration>();
            configuration.Name = ConfigurationName;
            configuration.ProtocolInformation = new Dictionary<string, object>();
            configuration.RetryDelay = retryDelay;
            configuration.ReconnectionRandomDelayRange = CoreOptions.Default.WarmStandbyReconnectionRandomDelayRange;

            // AppType at this moment decides the registered client type, which is why ConnectEx
            // rebuilds the configuration after switching type.
            configuration.ProtocolInformation["ClientApplicationType"] = AppType;
            configuration.ProtocolInformation["ClientName"] = mainAppName;

            // Without a principal name the user name and password are sent. With one, only the
            // principal name is stored, and RegisterProtocol then leaves credentials unset.
            if (string.IsNullOrEmpty(ServicePrincipalName))
            {
                configuration.ProtocolInformation["UserName"] = UserName;
                configuration.ProtocolInformation["UserPassword"] = Password;
            }
            else
            {
                log.InfoFormat("[Kerberos] Use ServicePrincipalName '{0}'", ServicePrincipalName);
                configuration.ProtocolInformation["ServicePrincipalName"] = ServicePrincipalName;
            }


            if (tokens != null)
            {
                // Pool tokens are shuffled before endpoints are created, so the first attempt is
                // not always the same node.
                if (ConnectionMode == ConnectionMode.Pool)
                {
                    log.InfoFormat("Shuffle EndPoints");
                    tokens.Shuffle();
                }

                foreach (string nodeLocation in tokens)
                {
                    string[] nodeContents = nodeLocation.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    // Tokens that do not split into exactly host and port are skipped.
                    if (nodeContents != null && nodeContents.Count() == 2)
                    {
                        IServerInformation serverInformation = container.Resolve<IServerInformation>();
                        IServerHost serverHost = container.Resolve<IServerHost>();
                        serverHost.Name = nodeContents[0];
                        serverInformation.Host = serverHost;
                        serverInformation.Port = nodeContents[1];

                        IServerInformationManager serverInformationManager = container.Resolve<IServerInformationManager>();
                        serverInformationManager.UpdateConnectedServerInformation(serverInformation);

                        // The address uses the connected host and port from the server information
                        // manager, while the name below uses the configured ones.
                        Uri confSrvUri = new Uri("tcp://" + serverInformation.ConnectedHost.Name + ":" + serverInformation.ConnectedPort);
                        Enterprise.Model.Channel.IEndPointConfiguration endpoint = container.Resolve<Enterprise.Model.Channel.IEndPointConfiguration>();

                        endpoint.Uri = confSrvUri;

                        endpoint.KeyValueConfiguration = new KeyValueConfiguration(new KeyValueCollection());
                        endpoint.KeyValueConfiguration.BlockingMode = true;

                        IChannelManager channelManager = container.Resolve<IChannelManager>();
                        if (channelManager != null)
                        {
                            // A non-Unicode encoding from the channel manager is applied to this
                            // endpoint and exposed through CodePageEncoding. Otherwise
                            // CodePageEncoding is set to null.
                            string encoding = channelManager.GetNonUnicodeConnectionEncoding();

                            if (!string.IsNullOrEmpty(encoding))
                            {
                                log.InfoFormat("Use encoding '{0}'", encoding);
                                endpoint.KeyValueConfiguration.StringsEncoding = encoding;
                                CodePageEncoding = encoding;
                            }
                            else
                            {
                                CodePageEncoding = null;
                            }
                        }
                        // The literal "[ToBeChanged transport_address]" is treated like an empty
                        // client address, so no local binding is set.
                        if (!string.IsNullOrEmpty(ClientAddress) && !"[ToBeChanged transport_address]".Equals(ClientAddress))
                        {
                            log.InfoFormat("Use Client Address '{0}'", ClientAddress);
                            endpoint.KeyValueConfiguration.LocalBindingHost = ClientAddress;
                        }
                        if (!string.IsNullOrEmpty(ClientPort))
                        {
                            int port = 0;

                            // Non-numeric or zero client ports leave the local port unbound.
                            if (int.TryParse(ClientPort, out port))
                            {
                                if (port != 0)
                                {
                                    log.InfoFormat("Use Client Port '{0}'", port);
                                    endpoint.KeyValueConfiguration.LocalBindingPort = port;
                                }
                            }
                        }

                        if (CoreOptions.Default.IsEnabledIPv6)
                        {
                            log.InfoFormat("Use IPv6 '{0}'", CoreOptions.Default.IpVersion);
                            endpoint.KeyValueConfiguration.IPv6Enabled = true;
                            endpoint.KeyValueConfiguration.IPVersion = CoreOptions.Default.IpVersion;
                        }
                        else
                        {
                            endpoint.KeyValueConfiguration.IPv6Enabled = false;
                            endpoint.KeyValueConfiguration.IPVersion = CoreOptions.IpVersion4_6;
                        }
                        configuration.EndPoints.Add(endpoint);

                        string hostPort = string.Format("{0}:{1}", serverInformation.Host.Name, serverInformation.Port);

                        // Set after the endpoint is added, so the count includes it. Pool
                        // endpoints are named Node_1, Node_2 and so on, while primary/backup names
                        // the first Primary and the rest Backup.
                        if (ConnectionMode == ConnectionMode.Pool)
                        {
                            endpoint.Name = string.Format("Node_{0}.{1}", configuration.EndPoints.Count(), hostPort);
                        }
                        else
                        {
                            if (configuration.EndPoints.Count() == 1)
                            {
                                endpoint.Name = string.Format("Primary.{0}", hostPort);
                            }
                            else
                            {
                                endpoint.Name = string.Format("Backup.{0}", hostPort);
                            }
                        }
                    }
                }
            }



            return configuration;
        }

        #endregion
    }
}
