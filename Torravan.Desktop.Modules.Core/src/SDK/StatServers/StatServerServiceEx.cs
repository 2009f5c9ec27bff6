using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Utils.DataCenter;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;
using Torravan.Enterprise.Protocols;
using EventArgs = System.EventArgs;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.Core.SDK.StatServers
{
    /// <summary>
    /// One instance serves one configured server application and role. Parent supplies the shared
    /// connected signal, and the two connection modes share the statistic tables, the channel and
    /// the connection-history flags.
    /// </summary>
    internal class StatServerServiceEx : IDisposable, IStatServerService, IStatServerDataCenterExtension
    {
        #region editable information set by the constructor

        /// <summary>
        /// The event aggregator.
        /// </summary>
        private IEventAggregator aggregator;


        public List<int> suspendedNotifications;

        /// <summary>
        /// True while the channel is open. The Opened handlers set it, and it is cleared by the
        /// Closed handlers, by Close and by protocol failures in OpenStat, GetStat and CloseStat.
        /// It is volatile because the retry timer callbacks run on thread-pool threads, not on the
        /// caller's thread.
        /// </summary>
        private volatile bool isRunning;

        public bool isPreferred;
        private string regName;

        public bool isCurrent;

        //flags to track missing statserver connection 
        private bool previouslyConnectedToStatServer;
        /// <summary>
        /// Works together with previouslyConnectedToStatServer to choose which alert the open and
        /// close handlers publish. The three cases are: never connected and not yet reported,
        /// connected before, or already reported as down. This flag is set when a loss is first
        /// reported and is cleared on every successful open.
        /// </summary>
        private bool previouslyDisconnectedFromStatServer;

        /// <summary>
        /// Null until first read. ReadStatServerOptions fills this field and the three caches below
        /// it in a single pass, and leaves an empty array for any section that is absent.
        /// </summary>
        private string[] filters;

        private string[] timeProfiles;

        private string[] timeRanges;

        /// <summary>
        /// Maps an option section name to the StatisticDescription built from it by
        /// ReadStatServerOptions.
        /// </summary>
        private Hashtable statServerStatisticsHashtable;

        /// <summary>
        /// Used to resolve IChannelManager and IDataCenterHelper at the moment they are needed,
        /// rather than keeping references to them.
        /// </summary>
        private readonly IUnityContainer container;
        #endregion

        private readonly ILogger log;
        private readonly IConfigurationService configurationService;
        private readonly IAgent agent;
        /// <summary>
        /// Every statistic callers asked to open. It survives reconnects so the Opened handlers can
        /// reopen each one, and it is emptied only by Close.
        /// </summary>
        private IList<Stat> statisticsList;
        /// <summary>
        /// Maps StatId to Stat, so that server replies, which carry that id as their Tag, can be
        /// matched back to the Stat object.
        /// </summary>
        private Hashtable statisticsHashtable;
        /// <summary>
        /// Host name and port for CurrentLocation, supplied by the data-center helper. RefreshFQDN
        /// resolves its HostName to the list of addresses that MoveNode tries.
        /// </summary>
        private IDataCenterEndPoint dataCenterEndPoint;
        /// <summary>
        /// One-shot retry timer, created on first use by SetTimerMoveNextNode. Its callback is
        /// fixed when it is created, based on IsSlave.
        /// </summary>
        private Timer timerMoveNextNode;

        /// <summary>
        /// Cache from DN number to place name. It is filled only with non-empty results, so a DN
        /// with no place is looked up again on every call.
        /// </summary>
        private Hashtable dnPlacesHashtable = new Hashtable();
        /// <summary>
        /// Cache from switch name to switch DBID, filled by GetSwitchDBID.
        /// </summary>
        private Hashtable switchsHashtable = new Hashtable();
        private Hashtable dnAgentHashtable = new Hashtable();
        /// <summary>
        /// Signalled by either the Opened or the Closed handler to end Open's one-second wait. Open
        /// replaces it before each open attempt and closes it afterwards.
        /// </summary>
        private ManualResetEvent manualEventTimeout = new ManualResetEvent(false);
        /// <summary>
        /// Index into QueueDataCenterLocations. The value -1 means no location has been chosen yet;
        /// in that case OpenDataCenter starts at index 0 and rebuilds the queue from
        /// PossibleDataCenterLocations.
        /// </summary>
        private int currentIndexLocation = -1;
        /// <summary>
        /// True while an IP attempt is pending. The data-center Closed handler re-resolves the host
        /// only when this is false, that is, when an established connection dropped rather than
        /// when an attempt failed.
        /// </summary>
        private bool askingMoveNode = true;

        /// <summary>
        /// These statistic events are raised from the message handlers below. Close sets every
        /// event field to null, which drops all current subscribers.
        /// </summary>
        public event EventHandler<StatOpenedEventArgs> StatisticOpened;
        public event EventHandler<EventArgs<int>> StatisticInvalid;
        public event EventHandler<EventArgs<int>> StatisticValid;
        public event EventHandler<EventArgs<int>> StatisticClosed;
        public event EventHandler<EventArgs<EventInfo>> StatEventInfo;
        public event EventHandler<StatErrorEventArgs> StatisticError;
        /// <summary>
        /// StatServerConnectionEnded is raised when a connection loss is reported, and
        /// StatServerConnectionReopened is raised on every successful open in either mode.
        /// </summary>
        public event EventHandler StatServerConnectionEnded;
        public event EventHandler StatServerConnectionReopened;

        /// <summary>
        /// Set by InitServer before the host lookup, so it is updated even when that lookup fails.
        /// ReadStatServerOptions reads its Options, and both Opened and Closed handlers read its
        /// Name.
        /// </summary>
        public CfgApplication StatServerApplication { get; private set; }

        /// <summary>
        /// Holds either an IP address or a host name. InitServer prefers the host name whenever DNS
        /// returns at least one address for it.
        /// </summary>
        public string StatServerHost { get; private set; }

        public string StatServerPort { get; private set; }

        public string StatServerName { get; private set; }

        /// <summary>
        /// Must be set before the first Opened notification, because both StatServerConnectedEvent
        /// and statServerProtocol_Opened dereference it.
        /// </summary>
        public StatServerService Parent { get; set; }

        /// <summary>
        /// Forwards to the parent's event, so every instance that shares a parent signals the same
        /// handle.
        /// </summary>
        public ManualResetEvent StatServerConnectedEvent
        {
            get { return Parent.StatServerConnectedEvent; }
        }

        /// <summary>
        /// True from the start of Open until an Opened notification arrives. It stays true if
        /// opening throws or times out.
        /// </summary>
        public bool IsInitialConnectionOpenning { get; private set; }

        /// <summary>
        /// Protocol of the registered channel, assigned by Open or OpenDataCenter. SendMessage and
        /// RequestMessage send through it, so it must be assigned before any statistic request.
        /// </summary>
        public IProtocol ProtocolStatServer { get; private set; }

        /// <summary>
        /// Role string. dr_role maps "dr-peer" and "preferred" to alert labels, and a non-empty
        /// value is embedded in regName.
        /// </summary>
        public string cfg_role { get; set; }

        /// <summary>
        /// The application used for channel registration and for the switchover lookup. InitServer
        /// assigns it last, so it keeps its earlier value (null on the first call) when the host
        /// cannot be read.
        /// </summary>
        private CfgApplication StatServer { get; set; }

        /// <summary>
        /// Fallback period passed to OpenStat for stats whose RefreshTime is zero or negative. It
        /// is set to 10 only when name, host and port were all found; otherwise it stays 0.
        /// </summary>
        private int Frequency { get; set; }

        /// <summary>
        /// Builds an idle service: no channel is registered until Open or OpenDataCenter runs. It
        /// returns early, leaving host, port and Frequency unset, when the configuration service is
        /// disconnected, when it has no own application, or when InitServer throws. In each of
        /// these cases the problem is only logged.
        /// </summary>
        public StatServerServiceEx(CfgApplication app, String role, IUnityContainer container, ILogger log,
                                   IAgent agent, IConfigurationService configurationService, IEventAggregator aggregator)
        {
            this.container = container;
            cfg_role = role;
            regName = "IW_" + role + "_@StatService";
            isPreferred = true;
            isCurrent = true;
            IsInitialConnectionOpenning = false;

            this.log = log.CreateChildLogger("StatServerService");
            if (log.IsDebugEnabled)
            {
                this.log.Debug("StatServerService()");
            }

            statisticsList = new List<Stat>();
            statisticsHashtable = new Hashtable();
            suspendedNotifications = new List<int>();
            isRunning = false;

            this.configurationService = configurationService;
            // Subscribed before the early returns below, so the switchover handler stays attached
            // however construction ends.
            this.configurationService.DRSwitchover += configurationService_DRSwitchover;
            this.agent = agent;
            this.aggregator = aggregator;

            previouslyDisconnectedFromStatServer = false;

            // Without a configuration connection no server data can be read, so the instance stays
            // without host and port.
            if (!configurationService.IsConnected)
            {
                log.Error("Connection to the configuration server is stopped.");
                return;
            }

            CfgApplication cfgApp = configurationService.MyApplication;

            if (cfgApp == null)
            {
                if (log.IsErrorEnabled)
                {
                    log.Error("Can't find the Interaction Workspace application in CME");
                }
                return;
            }

            // InitServer fills name, host and port from the given application. An exception here
            // is logged and leaves the instance without a usable server.
            try
            {
                //Découverte serveur de stat
                InitServer(app);
            }
            catch (Exception e)
            {
                log.Error("Exception in the constructor of the StatServerService. Exception is " + e);
                return;
            }

            // Only a complete endpoint gets the default refresh period. Otherwise Frequency stays
            // 0 and an error is logged.
            if (!String.IsNullOrEmpty(StatServerName) && !String.IsNullOrEmpty(StatServerHost) &&
                !String.IsNullOrEmpty(StatServerPort))
            {
                Frequency = 10;
            }
            else
            {
                if (log.IsErrorEnabled)
                {
                    log.Error(
                        "There is no stat server application connected to IxnWorkspace application in CME. So, no stat server to be used for statistics!");
                }
            }
        }

        /// <summary>
        /// Returns this instance itself; no other service is looked up.
        /// </summary>
        public IStatServerService GetCurrentStatServerService()
        {
            return this;
        }


        /// <summary>
        /// Appends the stats without checking for duplicates or for isRunning, and sends nothing.
        /// The next Opened notification passes each of them through OpenStat, which is also when
        /// they enter statisticsHashtable and become matchable by Tag.
        /// </summary>
        public void SetOpenedStatistics(IList<Stat> list)
        {
            if (null != list)
            {
                foreach (Stat stat in list)
                {
                    statisticsList.Add(stat);
                }
            }
        }

        private IList<Stat> GetOpenedStatistics()
        {
            List<Stat> list = new List<Stat>();
            if (null != statisticsList)
            {
                foreach (Stat stat in statisticsList)
                {
                    list.Add(stat);
                }
            }
            return list;
        }

        private void ReOpenStatistics(IList<Stat> list)
        {
            if (list != null && list.Count > 0)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("ReOpenStatistics");
                }
                foreach (Stat stat in list)
                {
                    stat.IsOpened = false;
                    int frequency = stat.RefreshTime;
                    if (frequency <= 0)
                    {
                        frequency = Frequency;
                    }
                    OpenStat(stat, StatisticInterval.Last1Day, frequency);
                }
            }
        }


        /// <summary>
        /// After a switchover, reads the same application again by StatServer's DBID and re-runs
        /// InitServer, so name, host and port follow the new configuration. The channel that is
        /// already open is not reopened here. Any exception is logged and swallowed.
        /// </summary>
        private void configurationService_DRSwitchover(object sender, System.EventArgs e)
        {
            try
            {
                CfgApplication newStatServer =
                    configurationService.RetrieveObject<CfgApplication>(new CfgApplicationQuery
                        {
                            Dbid = StatServer.DBID
                        });
                InitServer(newStatServer);
            }
            catch (Exception ex)
            {
                log.Error("ConfigurationServiceDRSwitchover Exception", ex);
            }
        }

        /// <summary>
        /// Fills name, host and port from the application's server info. ServerInfo and its host
        /// DBID must be present, because .Value is read on the DBID directly.
        /// </summary>
        public void InitServer(CfgApplication connectedApp)
        {
            StatServerApplication = connectedApp;
            StatServerName = connectedApp.Name;

            CfgServer server = connectedApp.ServerInfo;
            CfgHost host =
                configurationService.RetrieveObject<CfgHost>(new CfgHostQuery {Dbid = server.GetHostDBID().Value});
            // A host object that cannot be read leaves StatServerHost, StatServerPort and
            // StatServer at their previous values, so this application is not used.
            if (host == null)
            {
                log.DebugFormat("Init	StatServer ERROR:StatServer Host Object DBID-{0} is not readable in Config Database (Check access permissions)",
                                server.GetHostDBID().Value);
                log.DebugFormat("StatServer application {0} Will not be used ... ", StatServerName);
                return;
            }

            // How the host is chosen: with no IP configured, the host name is used. With an IP
            // configured, the name replaces it only if DNS returns at least one address. An empty
            // DNS result or a resolution exception keeps the IP. For example, a configured IP plus
            // a name that resolves to one address gives the name.
            StatServerHost = host.IPaddress;
            if (StatServerHost == null)
            {
                StatServerHost = host.Name;
            }
            else
            {
                try
                {
                    IPAddress[] addresses = Dns.GetHostAddresses(host.Name);
                    if (addresses != null && addresses.Length > 0)
                    {
                        StatServerHost = host.Name;
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Impossible to resolve the host name '" + host.Name + "', Exception", ex);
                    log.Error("So, use host IP Address " + host.IPaddress + " instead");
                }
            }
            StatServerPort = server.Port;

            // The connected applications are walked only to write info logs; nothing here depends
            // on them.
            if (log.IsInfoEnabled)
            {
                log.Info(string.Format("StatServer connected to IW application is {0} ({1}:{2})", StatServerName,
                                       StatServerHost, StatServerPort));

                ICollection<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgConnInfo> applicationsConnected = connectedApp.AppServers;
                if (applicationsConnected == null)
                {
                    log.Info("The Stat Server application is not connected to any application");
                }
                else
                {
                    log.Info("***********************  Application connected to the Stat Server - Begin ********************\n");
                    foreach (Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgConnInfo appServer in
                        applicationsConnected)
                    {
                        // An application entry without a DBID is logged as 0.
                        log.InfoFormat("Application_DBID:{0}", appServer.GetAppServerDBID() ?? 0);
                    }
                    log.Info("***********************  Application connected to the Stat Server - End ********************\n");
                }
            }
            // Assigned last, so the early return above keeps the previous StatServer.
            StatServer = connectedApp;
        }


        /**
         * Disposes the instance.
         */

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /**
         * Disposes the instance.
         *
         *@param disposing a boolean of whether the instance is disposed
         */

        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit dispose path does any work. The mode flag chooses between
            // data-center teardown and single-server teardown. InvalidOperationException, which
            // Close raises when unregistering fails, is swallowed so that Dispose does not throw.
            if (disposing)
            {
                try
                {
                    if (IsStatServerDataCenter)
                    {
                        CloseDataCenter();
                    }
                    else
                    {
                        Close();
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>
        /// Another name for the same flag as isRunning; the data-center Opened and Closed handlers
        /// set both.
        /// </summary>
        public bool IsStarted
        {
            get
            {
                return isRunning;
            }
            private set { isRunning = value; }
        }

        /**
         * Opens the connection with statServer.
         */

        public void Open()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Open()");
            }
            // A running connection is closed first. Close also nulls every event field and clears
            // statisticsList, so stats opened before this call are not reopened and subscribers
            // must attach again.
            try
            {
                if (isRunning)
                {
                    Close();
                }
            }
            catch (InvalidOperationException)
            {
            }

            // Stays true until statServerProtocol_Opened clears it.
            IsInitialConnectionOpenning = true;
            try
            {
                // Uses the role-based registration name; an empty role keeps the form set by the
                // constructor.
                if (!String.IsNullOrEmpty(cfg_role))
                {
                    regName = "IW_" + cfg_role + "@StatService";
                }
                // The channel manager is resolved on each call. Register returns the channel for
                // this application and name, and the same name is later given to Unregister.
                var channelManager = container.Resolve<IChannelManager>();
                StatServerChannel = channelManager.Register(StatServer, regName);
                // The "reporting" entry is added only if the channel's dictionary lacks it, since
                // a channel obtained again from the manager may already carry it.
                if (!StatServerChannel.EnterpriseProtocols.ContainsKey("reporting"))
                {
                    StatServerChannel.EnterpriseProtocols.Add("reporting",ReportingProtocolRequest.CreateCommands("statistics", null));
                    log.Info("Add Enterprise Protocol reporting");
                }
                ProtocolStatServer = StatServerChannel.Protocol;

                // Handlers are attached on every Open. Close detaches Received, Closed and Opened,
                // which is what keeps repeated Open calls from stacking them.
                ProtocolStatServer.Received += ProtocolStatServer_Received;
                StatServerChannel.Closed += statServerProtocol_Closed;
                StatServerChannel.Opened += statServerProtocol_Opened;
                // If the channel is not yet open, open it and block for at most 1000 ms until
                // either handler signals. On a timeout Open simply returns, and the handlers still
                // run when the channel later opens or closes. An already opened channel skips the
                // wait and calls the Opened handler directly, which re-sends the stat opens.
                if (StatServerChannel.State != ChannelState.Opened)
                {
                    // A fresh unsignalled event is created before opening so that a stale signal
                    // cannot end the wait early; the Opened and Closed handlers set it.
                    manualEventTimeout = new ManualResetEvent(false);
                    StatServerChannel.OpenStraightWay();
                    manualEventTimeout.WaitOne(1000);
                    // Once the handle is closed, the handlers skip their Set calls because they
                    // check IsClosed first.
                    manualEventTimeout.Close();
                }
                else
                {
                    statServerProtocol_Opened(StatServerChannel, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                // Any failure while registering or opening is logged and the wait handle is
                // closed; the exception does not leave Open.
                log.Error("Open StatServerProtocol, Exception", e);
                manualEventTimeout.Close();
            }
            if (log.IsDebugEnabled)
            {
                log.Debug("Connect StatServerProtocol object created. \n\t\tConnected to " + StatServerChannel.Endpoint);
            }
        }

        /// <summary>
        /// Dispatches on the message Id to the handler for that message type. Each handler casts to
        /// its expected event type and does nothing when the cast fails. Ids not listed here, and
        /// event args that are not MessageEventArgs, are dropped without a log.
        /// </summary>
        private void ProtocolStatServer_Received(object sender, System.EventArgs e)
        {
            var message = e as MessageEventArgs;
            if (message != null && (message).Message != null)
            {
                switch (message.Message.Id)
                {
                    case 3:
                        OnEventStatisticClosed(message.Message);
                        break;
                    case 22:
                        OnEventStatisticOpened(message.Message);
                        break;
                    case 9:
                        OnEventStatisticValid(message.Message);
                        break;
                    case 10:
                        OnEventStatisticInvalid(message.Message);
                        break;
                    case 2:
                        OnEventInfo(message.Message);
                        break;
                    case 1:
                        OnEventStatisticError(message.Message);
                        break;
                }
            }
        }

        /// <summary>
        /// Channel returned by Register or RegisterLocation. It is not cleared by Close or
        /// CloseDataCenter.
        /// </summary>
        public IClientChannel StatServerChannel { get; private set; }

        /**
         * Closes the connection.
         */

        public void Close()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Close()");
            }
            // In data-center mode Close returns at once, without clearing tables or events;
            // teardown in that mode goes through CloseDataCenter.
            if (IsStatServerDataCenter)
            {
                return;
            }
            // Detached first, so no message handler runs against the tables that are cleared
            // below.
            if (ProtocolStatServer != null)
            {
                ProtocolStatServer.Received -= ProtocolStatServer_Received;
            }
            // Close requests are sent only while connected, and CloseStats sends one only for each
            // stat still marked opened.
            if (isRunning)
            {
                if (statisticsList != null)
                {
                    if (statisticsList.Count > 0)
                    {
                        CloseStats();
                    }
                }
            }
            // The tables and caches are emptied whether or not the channel was running, so a later
            // Open starts with no stats to restore.
            if (null != statisticsList)
            {
                statisticsList.Clear();
            }
            if (null != statisticsHashtable)
            {
                statisticsHashtable.Clear();
            }
            if (null != dnPlacesHashtable)
            {
                dnPlacesHashtable.Clear();
            }
            if (null != switchsHashtable)
            {
                switchsHashtable.Clear();
            }
            // Unregisters only if a protocol was obtained. A ProtocolException from this block is
            // rethrown as InvalidOperationException, which Dispose and Open swallow.
            if (ProtocolStatServer != null)
            {
                try
                {
                    StatServerChannel.Closed -= statServerProtocol_Closed;
                    StatServerChannel.Opened -= statServerProtocol_Opened;
                    if (isRunning)
                    {
                        isRunning = false;
                    }

                    var channelManager = container.Resolve<IChannelManager>();
                    channelManager.Unregister(StatServerChannel.Name,regName);
                }
                catch (ProtocolException pe)
                {
                    throw new InvalidOperationException("StatServerService::Close error -- (" + pe.Message + ").");
                }
            }

            // Garbage Collection.
            StatisticOpened = null;
            // Clearing the event fields drops every subscriber, so code that needs events after a
            // later Open must subscribe again.
            StatisticInvalid = null;
            StatisticValid = null;
            StatisticClosed = null;
            StatEventInfo = null;
            StatisticError = null;
            StatServerConnectionEnded = null;
            StatServerConnectionReopened = null;
        }

        /**
         *Open statistic.
         * @param	Stat stat une classe qui décrit les statistiques à ouvrir en termes de:
         * l'agent, le dn ou la queue, les 
         */

        public void OpenStat(Stat stat, StatisticInterval interval, int frequency)
        {
            // Records the stat for reconnects even when the service is not running. The open
            // request is sent only while running, and only for a stat not already marked opened;
            // stat.OpenStat builds it in periodical notification mode with the given frequency.
            if (log.IsDebugEnabled)
            {
                log.Debug("OpenStats for statistic id " + stat.StatId);
            }

            try
            {
                // Contains keeps the list free of the same object twice. The table write replaces
                // any entry with the same StatId, so a second Stat with that id takes over reply
                // matching.
                if ((statisticsList != null) && (!statisticsList.Contains(stat)))
                {
                    statisticsList.Add(stat);
                }
                statisticsHashtable[stat.StatId] = stat;

                if (isRunning)
                {
                    if (stat != null && stat.IsOpened == false)
                    {
                        // Stored so that the reopen loops in the Opened handlers reuse this
                        // frequency rather than the default.
                        stat.RefreshTime = frequency;
                        Torravan.Platform.Reporting.Protocols.StatServer.Requests.RequestOpenStatistic
                            requestOpenPackage = stat.OpenStat(NotificationMode.Periodical, frequency);
                        // SendMessage logs and swallows ProtocolException, so the catch below only
                        // sees one raised outside the send. That catch marks the stat closed and
                        // the service stopped, then rethrows.
                        SendMessage(requestOpenPackage);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("requestOpenPackage request sent to stat server for stat " + stat.StatId);
                        }
                    }
                }
            }
            catch (ProtocolException)
            {
                stat.IsOpened = false;
                isRunning = false;
                throw;
            }
        }

        public EventInfo GetStat(Stat stat)
        {
            // One-shot blocking query. It returns null when not running, when the stat is already
            // opened, or when the reply is not an EventInfo. A ProtocolException marks the service
            // stopped and returns null instead of throwing.
            if (log.IsDebugEnabled)
            {
                log.Debug("GetStat for statistic id " + stat.StatId);
            }
            try
            {
                if (isRunning)
                {
                    if (stat != null && stat.IsOpened == false)
                    {
                        Torravan.Platform.Reporting.Protocols.StatServer.Requests.RequestGetStatistic
                            requestOpenPackage = stat.GetStat();
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("RequestGetStatistic request sent to stat server for stat " + stat.StatId);
                        }
                        return RequestMessage(requestOpenPackage);
                    }
                }
                return null;
            }
            catch (ProtocolException)
            {
                stat.IsOpened = false;
                isRunning = false;
                return null;
            }
        }

        public void CloseStat(Stat stat)
        {
            // Sends the close request and forgets the stat only when the stat is opened and the
            // service is running. Otherwise the stat stays in the list and is reopened on the next
            // connect. InvalidOperationException is ignored, and ProtocolException marks the
            // service stopped and is rethrown.
            try
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("CloseStat for statistic id " + stat.StatId);
                }
                if (stat != null && stat.IsOpened && isRunning)
                {
                    Torravan.Platform.Reporting.Protocols.StatServer.Requests.RequestCloseStatistic
                        requestClosePackage = stat.CloseStat();
                    SendMessage(requestClosePackage);

                    statisticsList.Remove(stat);
                    statisticsHashtable.Remove(stat);
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (ProtocolException)
            {
                stat.IsOpened = false;
                isRunning = false;
                throw;
            }
        }

        private void CloseStats()
        {
            // Sends close requests for every opened stat without removing any of them. Unless
            // Close clears the list afterwards, the same stats drive the reopen after the next
            // connect.
            if (null != statisticsList)
            {
                foreach (Stat stat in statisticsList)
                {
                    if (stat != null && stat.IsOpened && isRunning)
                    {
                        Torravan.Platform.Reporting.Protocols.StatServer.Requests.RequestCloseStatistic
                            requestClosePackage = stat.CloseStat();
                        SendMessage(requestClosePackage);
                    }
                }
            }
        }


        public void SendMessage(IMessage message)
        {
            // Fire-and-forget send: a ProtocolException is logged and not rethrown, so callers
            // cannot tell that a send failed.
            try
            {
                ProtocolStatServer.Send(message);
            }
            catch (ProtocolException pe)
            {
                if (log.IsErrorEnabled)
                {
                    log.Error("Error while sending message to stat server. Error is " + pe.Message);
                }
            }
        }

        private EventInfo RequestMessage(IMessage message)
        {
            // Blocking request and response. The reply is returned only when its Id equals
            // EventInfo.MessageId; any other reply, a null reply or a ProtocolException gives
            // null.
            try
            {
                var evtInfo = ProtocolStatServer.Request(message);
                if (evtInfo == null)
                {
                    log.Error("Response from stat server is null for message.");
                    return null;
                }

                return evtInfo.Id == EventInfo.MessageId
                    ? evtInfo as EventInfo
                    : null;
            }
            catch (ProtocolException pe)
            {
                if (log.IsErrorEnabled)
                {
                    log.Error("Error while requesting a message to stat server. Error is " + pe.Message);
                }
                return null;
            }
        }

        private string RequestPlaceStatusMessage(IMessage message)
        {
            // Returns the agent id from a PlaceStatus state value. Any other reply shape gives an
            // empty string, never null.
            EventInfo eventInfo = RequestMessage(message);

            if (eventInfo != null && eventInfo.StateValue != null)
            {
                PlaceStatus place = eventInfo.StateValue as PlaceStatus;
                if (place != null)
                {
                    return place.AgentId;
                }
            }

            return "";
        }

        private string RequestAgentStatusMessage(IMessage message)
        {
            // Returns the agent's place id only if the place itself is not out of service and at
            // least one DN's last recorded action is not OutOfService. For example, two DNs whose
            // last actions are OutOfService and something else return the place id, while two DNs
            // ending in OutOfService return an empty string.
            EventInfo eventInfo = RequestMessage(message);

            if (eventInfo != null && eventInfo.StateValue != null)
            {
                AgentStatus agStatus = eventInfo.StateValue as AgentStatus;
                if (agStatus != null && agStatus.Place != null)
                {
                    // A place-level OutOfService status returns an empty string without checking
                    // the individual DNs.
                    if (agStatus.Place.Status == (int)DnActions.OutOfService)
                    {
                        return "";
                    }

                    foreach (DnStatus dnStatus in agStatus.Place.DnStatuses)
                    {
                        // A DN with no actions (ActionCount 0) never qualifies the place.
                        if (dnStatus.ActionCount > 0 &&
                            dnStatus.Actions[dnStatus.ActionCount - 1].Action != DnActions.OutOfService)
                        {
                            return agStatus.Place.PlaceId;
                        }
                    }
                }
            }

            return "";
        }

        /**
         *Request aget from place
         */

        public string GetAgentFromPlace(string placeName, string tenantName, string tenantPassword)
        {
            // Returns an empty string when not running, and a null password is sent as an empty
            // one. The query pairs an AgentPlace object with an AgentInPlace metric, and the agent
            // id is read from the PlaceStatus reply.
            if (!isRunning)
            {
                return "";
            }
            if (null == tenantPassword)
            {
                tenantPassword = "";
            }

            StatisticObject soPlace = StatisticObject.Create(placeName, StatisticObjectType.AgentPlace, tenantName,
                                                             tenantPassword);
            // Both action masks come from CreateDnActionMask and the last two metric strings are
            // empty; the other queries in this class build their metric the same way and differ
            // only in subject and object type.
            StatisticMetricEx smPlaceAndAgent = StatisticMetricEx.Create(StatisticCategory.Reported,
                                                                         ActionsMask.CreateDnActionMask(),
                                                                         ActionsMask.CreateDnActionMask(),
                                                                         StatisticSubject.AgentInPlace, "", "");
            RequestGetStatisticEx requestGetStatistic = RequestGetStatisticEx.Create(soPlace, smPlaceAndAgent);

            string agentId = RequestPlaceStatusMessage(requestGetStatistic);

            return agentId;
        }


        /**
        * Get the full status of a place in a given tenant
        *
        */

        public object GetPlaceFullStatus(string placeName, string tenantName, string tenantPassword)
        {
            // Returns the raw EventInfo or null, but an empty string when not running, so callers
            // have to check the returned type.
            if (!isRunning)
            {
                return "";
            }
            if (null == tenantPassword)
            {
                tenantPassword = "";
            }
            StatisticObject soPlace = StatisticObject.Create(placeName, StatisticObjectType.AgentPlace, tenantName,
                                                             tenantPassword);
            StatisticMetricEx smPlaceFullStatus = StatisticMetricEx.Create(StatisticCategory.Reported,
                                                                           ActionsMask.CreateDnActionMask(),
                                                                           ActionsMask.CreateDnActionMask(),
                                                                           StatisticSubject.DNStatus, "", "");
            RequestGetStatisticEx requestGetStatistic = RequestGetStatisticEx.Create(soPlace, smPlaceFullStatus);

            return RequestMessage(requestGetStatistic);
        }

        private int GetSwitchDBID(string switchName)
        {
            // Cached switch DBIDs are returned without asking configuration again. An unknown
            // switch or a failed lookup returns 0 and is not cached, so it is queried again on the
            // next call.
            if (switchsHashtable.ContainsKey(switchName))
            {
                return (int) switchsHashtable[switchName];
            }
            var cfgQuery = new CfgSwitchQuery();
            cfgQuery.Name = switchName;
            try
            {
                var cfgSwitch = configurationService.RetrieveObject<CfgSwitch>(cfgQuery);
                if (cfgSwitch != null)
                {
                    switchsHashtable[switchName] = cfgSwitch.DBID;
                    return cfgSwitch.DBID;
                }
            }
            catch (ProtocolException ex)
            {
                log.WarnFormat("GetSwitchDBID: Connection Config Server Exception: {0}", ex.Message);
            }
            catch (Exception ex)
            {
                log.Error("GetSwitchDBID , Exception", ex);
            }
            return 0;
        }

        private CfgPerson GetAgent(string agentId)
        {
            // Looks up a person by employee id within the working tenant. It returns null when
            // there is no match or when the lookup throws, and the error is logged.
            try
            {
                var cfgqueryperson = new CfgPersonQuery();
                cfgqueryperson.EmployeeId = agentId;
                cfgqueryperson.TenantDbid = configurationService.WorkingTenant;
                CfgPerson person = configurationService.RetrieveObject<CfgPerson>(cfgqueryperson);
                return person;
            }
            catch (ProtocolException ex)
            {
                log.WarnFormat("GetAgent Connection Config Server Exception: {0}", ex.Message);
            }
            catch (Exception e)
            {
                log.Error("Exception occurs in GetAgent(). Exception is {0}", e);
            }
            return null;
        }

        private string GetAssociatedPlaceFromDN(string dnName, string switchName)
        {
            // Resolves a DN to its place through configuration in three steps: switch DBID, then
            // the DN by number and switch, then the place by DN DBID. Only ACD position and
            // extension DNs are accepted. Any failure returns an empty string.
            if (dnPlacesHashtable.ContainsKey(dnName))
            {
                return dnPlacesHashtable[dnName] as string;
            }
            string placeName = "";
            try
            {
                // An unknown switch yields 0, and that value still goes into the DN query.
                int switchDbid = GetSwitchDBID(switchName);

                var cfgqueryDN = new CfgDNQuery();
                cfgqueryDN.DnNumber = dnName;
                cfgqueryDN.SwitchDbid = switchDbid;

                CfgDN cfgDN = configurationService.RetrieveObject<CfgDN>(cfgqueryDN);

                if (cfgDN != null)
                {
                    if (cfgDN.Type != CfgDNType.CFGACDPosition && cfgDN.Type != CfgDNType.CFGExtension)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("GetAssociatedPlaceFromDN Type of Dn is not correct {0}",cfgDN.Type);
                        }
                    }
                    else
                    {
                        var cfgPlaceQuery = new CfgPlaceQuery();
                        cfgPlaceQuery.DnDbid = cfgDN.DBID;
                        CfgPlace cfgPlace = configurationService.RetrieveObject<CfgPlace>(cfgPlaceQuery);
                        if (cfgPlace != null)
                        {
                            placeName = cfgPlace.Name;
                        }
                    }
                }

                // Only non-empty place names are cached, so a miss is retried on the next call.
                if (!String.IsNullOrEmpty(placeName))
                {
                    dnPlacesHashtable[dnName] = placeName;
                }
            }
            catch (ProtocolException ex)
            {
                log.WarnFormat("GetAssociatedPlaceFromDN: Connection Config Server Exception: {0}", ex.Message);
            }
            catch (Exception ex)
            {
                log.Error("GetAssociatedPlaceFromDN , Exception", ex);
            }
            return placeName;
        }
        
        /**
         * Get the agent of a dn in a given tenant
         */

        public CfgPerson GetAgentFromDN(string dnName, string switchName, string tenantName, string tenantPassword)
        {
            // Chains three lookups: DN to place through configuration, place to agent id through a
            // server query, and agent id to person through configuration. Missing input, a stopped
            // service or any empty step returns null.
            if (!isRunning || String.IsNullOrEmpty(dnName) || String.IsNullOrEmpty(switchName) ||
                String.IsNullOrEmpty(tenantName))
            {
                return null;
            }
            if (null == tenantPassword)
            {
                tenantPassword = "";
            }

            string placeName = GetAssociatedPlaceFromDN(dnName, switchName);
            if (String.IsNullOrEmpty(placeName))
            {
                return null;
            }

            StatisticObject soPlace = StatisticObject.Create(placeName, StatisticObjectType.AgentPlace, tenantName,
                                                             tenantPassword);
            StatisticMetricEx statPlaceAndAgent = StatisticMetricEx.Create(StatisticCategory.Reported,
                                                                           ActionsMask.CreateDnActionMask(),
                                                                           ActionsMask.CreateDnActionMask(),
                                                                           StatisticSubject.AgentInPlace, "", "");
            RequestGetStatisticEx requestGetStatistic = RequestGetStatisticEx.Create(soPlace, statPlaceAndAgent);

            string agentId = RequestPlaceStatusMessage(requestGetStatistic);

            if (String.IsNullOrEmpty(agentId))
            {
                return null;
            }

            return GetAgent(agentId);
        }


        /**
         * Get the place of a agent in a given tenant
         */

        public string GetPlaceFromAgent(string agentId, string tenantName, string tenantPassword)
        {
            // Queries the agent with a DNStatus metric and returns its place id through
            // RequestAgentStatusMessage. The result is empty when not running, unknown, or out of
            // service.
            if (!isRunning)
            {
                return "";
            }
            if (null == tenantPassword)
            {
                tenantPassword = "";
            }

            StatisticObject soAgent = StatisticObject.Create(agentId, StatisticObjectType.Agent, tenantName,
                                                             tenantPassword);
            StatisticMetricEx statPlaceAndAgent = StatisticMetricEx.Create(StatisticCategory.Reported,
                                                                           ActionsMask.CreateDnActionMask(),
                                                                           ActionsMask.CreateDnActionMask(),
                                                                           StatisticSubject.DNStatus, "", "");
            RequestGetStatisticEx requestGetStatistic = RequestGetStatisticEx.Create(soAgent, statPlaceAndAgent);

            string placeName = RequestAgentStatusMessage(requestGetStatistic);

            return placeName;
        }

        /**
        * Get the place of a agent in a given tenant
        */

        public PlaceStatus GetStatusFromAgent(string agentId, string tenantName, string tenantPassword)
        {
            // Uses the AgentStatus metric and returns the agent's PlaceStatus unless the
            // place-level status is OutOfService. Unlike GetPlaceFromAgent, it does not look at
            // the individual DNs.
            if (!isRunning)
            {
                return null;
            }
            if (null == tenantPassword)
            {
                tenantPassword = "";
            }

            StatisticObject soAgent = StatisticObject.Create(agentId, StatisticObjectType.Agent, tenantName,
                                                             tenantPassword);
            StatisticMetricEx statPlaceAndAgentFullStatus = StatisticMetricEx.Create(StatisticCategory.Reported,
                                                                                     ActionsMask.CreateDnActionMask(),
                                                                                     ActionsMask.CreateDnActionMask(),
                                                                                     StatisticSubject.AgentStatus, "",
                                                                                     "");
            RequestGetStatisticEx requestGetStatistic = RequestGetStatisticEx.Create(soAgent,
                                                                                     statPlaceAndAgentFullStatus);
            EventInfo InfoPackage = RequestMessage(requestGetStatistic);

            if (InfoPackage != null && InfoPackage.StateValue != null)
            {
                AgentStatus agStatus = InfoPackage.StateValue as AgentStatus;
                if (agStatus != null && agStatus.Place != null &&
                    agStatus.Place.Status != (int)DnActions.OutOfService)
                {
                    return agStatus.Place;
                }
            }

            return null;
        }


        /**
        * Get the status of a place group in a given tenant
        */

        public PlaceGroup GetStatusFromPlaceGroup(string placeGroupId, string tenantName, string tenantPassword)
        {
            // Returns the reply's state as a PlaceGroup. The result is null when not running, when
            // the request fails, or when the state is of another type.
            if (!isRunning)
            {
                return null;
            }

            PlaceGroup pGroup = null;
            if (null == tenantPassword)
            {
                tenantPassword = "";
            }

            StatisticObject soPlaceGroup = StatisticObject.Create(placeGroupId, StatisticObjectType.GroupPlaces,
                                                                  tenantName, tenantPassword);
            StatisticMetricEx statPlaceAndAgentFullStatus = StatisticMetricEx.Create(StatisticCategory.Reported,
                                                                                     ActionsMask.CreateDnActionMask(),
                                                                                     ActionsMask.CreateDnActionMask(),
                                                                                     StatisticSubject.DNStatus, "", "");
            RequestGetStatisticEx requestGetStatistic = RequestGetStatisticEx.Create(soPlaceGroup,
                                                                                     statPlaceAndAgentFullStatus);
            EventInfo InfoPackage = RequestMessage(requestGetStatistic);

            if (InfoPackage != null && InfoPackage.StateValue != null)
            {
                pGroup = InfoPackage.StateValue as PlaceGroup;
            }

            return pGroup;
        }

        /**Get the filters from "option" section of Statserver
         *
         */

        public string[] Filters
        {
            // Loaded lazily: the first read of any of the four option properties parses all option
            // sections at once. The caches are not reset by InitServer or Close, so later reads
            // keep returning the first result.
            get
            {
                if (filters == null)
                {
                    ReadStatServerOptions();
                }
                return filters;
            }
        }

        /**Get the statistics from "option" section of Statserver
         *
         */

        public Hashtable Statistics
        {
            get
            {
                if (statServerStatisticsHashtable == null)
                {
                    ReadStatServerOptions();
                }
                return statServerStatisticsHashtable;
            }
        }

        /**Get the name of the timeprofiles from "option" section of Statserver
         *
         */

        public string[] TimeProfiles
        {
            get
            {
                if (timeProfiles == null)
                {
                    ReadStatServerOptions();
                }
                return timeProfiles;
            }
        }

        /**Get the name of the timeranges from "option" section of Statserver
         *
         */

        public string[] TimeRanges
        {
            get
            {
                if (timeRanges == null)
                {
                    ReadStatServerOptions();
                }
                return timeRanges;
            }
        }

        private object ReadOption<T>(KeyValueCollection options, string optionName)
        {
            // Returns the value unchanged when it is already of type T, and parses a string as
            // enum T ignoring case. A missing key, any other type, or a parse failure returns
            // null, and the failure is logged at debug level. For example, "reported" read for
            // StatisticCategory gives StatisticCategory.Reported.
            try
            {
                if (options.ContainsKey(optionName))
                {
                    object statObjType = options[optionName];
                    if (statObjType is T)
                    {
                        return statObjType;
                    }
                    if (statObjType is string)
                    {
                        return Enum.Parse(typeof (T), (string) statObjType, true);
                    }
                }
            }
            catch (Exception)
            {
                log.Debug("ReadOption does not work for " + optionName);
            }
            return null;
        }

        /**
         * Read statistic from the options section of StatServer's application object
         */

        private void ReadStatServerOptions()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ReadStatServerOptions(" + StatServerName + ")");
            }
            // All four caches are reset to empty first, so a missing application or missing
            // options still leave non-null results and stop further lazy reloads.
            statServerStatisticsHashtable = new Hashtable();
            timeProfiles = new string[] {};
            filters = new string[] {};
            timeRanges = new string[] {};

            if (StatServerApplication == null)
            {
                if (log.IsErrorEnabled)
                {
                    log.Error("The stat server application with name " + StatServerName +
                              " can't be found in CME");
                }
                return;
            }
            if (StatServerApplication.Options == null || StatServerApplication.Options.Count == 0)
            {
                if (log.IsErrorEnabled)
                {
                    log.Error("The stat server application with name " + StatServerName +
                              " doesn't have any options. There is no statistic configured.");
                }
                return;
            }
            // Each option section whose value is itself a key-value collection is one of three
            // kinds. Filters, TimeProfiles and TimeRanges contribute their key names. A section
            // with an "Objects" key is treated as a statistic definition. Section names are
            // compared ordinally and case-sensitively, and all other sections are ignored.
            foreach (var innerSection in StatServerApplication.Options.AllKeys)
            {
                log.Debug(innerSection);
                if (StatServerApplication.Options[innerSection] is KeyValueCollection)
                {
                    // A failure anywhere in one section, such as an "Objects" value that is not a
                    // string, is logged, and only that section is skipped.
                    try
                    {
                        var innerSectionCollection = (KeyValueCollection) StatServerApplication.Options[innerSection];
                        if (String.Compare(innerSection, "Filters", StringComparison.Ordinal) == 0)
                        {
                            filters = innerSectionCollection.AllKeys;
                        }
                        else if (String.Compare(innerSection, "TimeProfiles", StringComparison.Ordinal) == 0)
                        {
                            timeProfiles = innerSectionCollection.AllKeys;
                        }
                        else if (String.Compare(innerSection, "TimeRanges", StringComparison.Ordinal) == 0)
                        {
                            timeRanges = innerSectionCollection.AllKeys;
                        }
                        else if (innerSectionCollection.ContainsKey("Objects"))
                        {
                            var statDescription = new StatisticDescription();
                            // A missing or unparsable Category leaves the category null and sets
                            // the value format to Duration. A valid category derives the format
                            // through StatServerObjectConversion.
                            if (innerSectionCollection.ContainsKey("Category"))
                            {
                                object statCategory = ReadOption<StatisticCategory>(innerSectionCollection,
                                                                                    "Category");
                                if (statCategory != null)
                                {
                                    statDescription.category = (StatisticCategory) statCategory;
                                    statDescription.statValueFormat =
                                        StatServerObjectConversion.GetStatValueFormat(statDescription.category);
                                }
                                else
                                {
                                    statDescription.category = null;
                                    statDescription.statValueFormat = StatisticValueFormat.Duration;
                                }
                            }
                            else
                            {
                                statDescription.category = null;
                                statDescription.statValueFormat = StatisticValueFormat.Duration;
                            }
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("\tCategory={0}",
                                                statDescription.category.HasValue
                                                    ? statDescription.category.Value.ToString()
                                                    : "null");
                            }

                            // The subject is null when the key is absent or its value cannot be
                            // read as a StatisticSubject.
                            if (innerSectionCollection.ContainsKey("Subject"))
                            {
                                object statisticSubject = ReadOption<StatisticSubject>(innerSectionCollection,
                                                                                       "Subject");
                                if (statisticSubject != null)
                                {
                                    statDescription.subject = (StatisticSubject) statisticSubject;
                                }
                                else
                                {
                                    statDescription.subject = null;
                                }
                            }
                            else
                            {
                                statDescription.subject = null;
                            }
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("\tSubject={0}",
                                                statDescription.subject.HasValue
                                                    ? statDescription.subject.Value.ToString()
                                                    : "null");
                            }

                            // "Objects" is split on commas and each entry is converted on its own.
                            // For example, "Agent,Place" yields an array of two object types, in
                            // that order.
                            String objects = (string) innerSectionCollection["Objects"];
                            String[] tab = objects.Split(',');
                            statDescription.objectTypes = new StatisticObjectType[tab.Length];
                            for (int i = 0; i < tab.Length; i++)
                            {
                                statDescription.objectTypes[i] = StatServerObjectConversion.GetAssociatedStatObjectType(tab[i]);
                            }

                            // The description is stored under the section name, and Statistics
                            // later exposes it by that name.
                            statServerStatisticsHashtable.Add(innerSection, statDescription);

                        }
                    }
                    catch (Exception e)
                    {
                        if (log.IsErrorEnabled)
                        {
                            log.Error(e.Message);
                        }
                    }
                }
            }
        }

        /**
         * A notification of StatServer's statistics, here the event StatisticOpened.
         * @param sender the object that sends the event
         * @param e     the event's arguments
         */

        private void statServerProtocol_Opened(object sender, System.EventArgs e)
        {
            // Runs on each successful open in single-server mode. It marks the service running,
            // signals Parent and Open's wait, picks an alert from the two history flags, raises
            // StatServerConnectionReopened, and re-sends open requests for every tracked stat.
            // StatServerApplication and Parent must both be set.
            string descriptor = string.Format("role: {0} App: {1}", cfg_role, StatServerApplication.Name);
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("statServerProtocol_Opened {0}",descriptor);
            }
            isRunning = true;
            IsInitialConnectionOpenning = false;
            Parent.StatServerConnectedEvent.Set();
            // Open may already have closed this handle after its wait timed out, so it is set only
            // while still valid.
            if (manualEventTimeout.SafeWaitHandle != null && !manualEventTimeout.SafeWaitHandle.IsClosed && !manualEventTimeout.SafeWaitHandle.IsInvalid)
            {
                manualEventTimeout.Set();
            }


            // How the alert is chosen: after an earlier successful connection, a restart warning.
            // After a reported failure with no earlier connection, a started notice. On a first
            // connect with no failure reported, no alert at all.
            if (previouslyConnectedToStatServer)
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Reconnected successfully {0}",descriptor);
                }
                aggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                                              {
                                                                  Id = "StatisticServer.ConnectionRestarted",
                                                                  Target = "Text",
                                                                  Parameters = new object[]{dr_role}
                                                              });
            }
            else if (previouslyDisconnectedFromStatServer)
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Connected successfully {0}",descriptor);
                }
                aggregator.GetEvent<AlertEvent>().Publish(new AlertInformation(AlertSection.Public)
                                                              {
                                                                  Id = "StatisticServer.ConnectionStarted",
                                                                  Target = "Text",
                                                                  Parameters = new object[] { dr_role }
                                                              });
            }
            // Updated after the alert is chosen, so the choice reflects the history before this
            // open.
            previouslyConnectedToStatServer = true;
            previouslyDisconnectedFromStatServer = false;

            if (StatServerConnectionReopened != null)
            {
                StatServerConnectionReopened(this, new EventArgs());
            }

            StatServerChannel.Closed += statServerProtocol_Closed;
            // Each stat is marked not opened so that OpenStat sends it again. A RefreshTime of 0
            // or less falls back to Frequency; for example, RefreshTime 0 with Frequency 10
            // reopens at 10.
            if (statisticsList != null && statisticsList.Count > 0)
            {
                foreach (Stat stat in statisticsList)
                {
                    stat.IsOpened = false;
                    int frequency = stat.RefreshTime;
                    if (frequency <= 0)
                    {
                        frequency = Frequency;
                    }
                    OpenStat(stat, StatisticInterval.Last1Day, frequency);
                }
            }
        }

        /**
        * A notification of StatServer's statistics, here the event StatisticClose.
        * @param sender the object that sends the event
        * @param e     the event's arguments
        */

        private void statServerProtocol_Closed(object sender, System.EventArgs e)
        {
            try
            {
                // Marks the service stopped and releases Open's wait. Alerts and
                // StatServerConnectionEnded fire only on the first close after an open: if it
                // never connected, the alert is "not started"; if it connected before, the alert
                // is the DR close. Further closes before the next open are silent, and every
                // exception is logged.
                string descriptor = string.Format("role: {0} App: {1}", cfg_role, StatServerApplication.Name);
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("statServerProtocol_Closed {0}", descriptor);
                }
                isRunning = false;
                if (manualEventTimeout.SafeWaitHandle != null && !manualEventTimeout.SafeWaitHandle.IsClosed && !manualEventTimeout.SafeWaitHandle.IsInvalid)
                {
                    manualEventTimeout.Set();
                }


                // The sender is logged only when it is an IProtocol; other senders change nothing
                // here.
                var iProt = sender as IProtocol;
                if (iProt != null && log.IsDebugEnabled)
                {
                    log.DebugFormat("StatServerProtocol {0} state is {1}", descriptor, iProt.State);
                }
                if (!previouslyDisconnectedFromStatServer)
                {
                    previouslyDisconnectedFromStatServer = true;
                    if (!previouslyConnectedToStatServer)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("StatServerProtocol StatisticServerNotStarted {0}", descriptor);
                        }
                        aggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                                                      {
                                                                          Id = "StatisticServer.StatisticServerNotStarted",
                                                                          Target = "Text",
                                                                          Parameters = new object[] { dr_role }
                                                                      });
                        if (StatServerConnectionEnded != null)
                        {
                            StatServerConnectionEnded(this, new EventArgs());
                        }
                    }
                    else
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("StatServerProtocol ConnectionClosedDR {0}", descriptor);
                        }

                        aggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                                                      {
                                                                          Id = "StatisticServer.ConnectionClosedDR",
                                                                          Target = "Text",
                                                                          Parameters = new object[] { dr_role }
                                                                      });
                        if (StatServerConnectionEnded != null)
                        {
                            StatServerConnectionEnded(this, new EventArgs());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("statServerProtocol_Closed Exception", ex);
            }
        }

        /**
         * A notification of StatServer's statistics, here the event EventStatisticClose.
         */

        private void OnEventStatisticClosed(IMessage message)
        {
            // Looks up the tracked Stat by the reply's Tag, which is the StatId key, and marks it
            // closed. StatisticClosed is raised even when no tracked Stat matches.
            var evt = message as EventStatisticClosed;
            if (evt != null)
            {
                var stat = statisticsHashtable[evt.Tag] as Stat;
                if (stat != null)
                {
                    stat.IsOpened = false;
                }
                if (StatisticClosed != null)
                {
                    // Fire StatisticClosed event.
                    StatisticClosed(this, new EventArgs<int>(evt.Tag));
                }
            }
        }

        /**
         * A notification of StatServer's statistics, here the event EventStatisticOpened.
         */

        private void OnEventStatisticOpened(IMessage message)
        {
            // Marks the matched stat opened and stores the server's ReferenceId. OpenStat relies
            // on IsOpened to avoid sending the same stat twice.
            var evt = message as EventStatisticOpened;
            if (evt != null)
            {
                var stat = statisticsHashtable[evt.Tag] as Stat;
                if (stat != null)
                {
                    stat.IsOpened = true;
                    stat.ReferenceId = evt.ReferenceId;
                }
                if (StatisticOpened != null)
                {
                    // Fire StatisticOpened event.		
                    StatisticOpened(this, new StatOpenedEventArgs(evt.Tag, evt.ReferenceId));
                }
            }
        }

        /**
         * A notification of StatServer's statistics, here the event EventStatisticValid.
         */

        private void OnEventStatisticValid(IMessage message)
        {
            // Valid and invalid replies only forward their Tag; the tracked Stat is not changed.
            var evt = message as EventStatisticValid;
            if (evt != null)
            {
                if (StatisticValid != null)
                {
                    //Fire StatisticValid event.					 
                    StatisticValid(this, new EventArgs<int>(evt.Tag));
                }
            }
        }


        /**
         * A notification of StatServer's statistics, here the event EventStatisticInvalid.
         */

        private void OnEventStatisticInvalid(IMessage message)
        {
            var evt = message as EventStatisticInvalid;
            if (evt != null)
            {
                if (StatisticInvalid != null)
                {
                    //Fire StatisticInvalid event.					 
                    StatisticInvalid(this, new EventArgs<int>(evt.Tag));
                }
            }
        }

        /**
         * A notification of StatServer's statistics, here the event EventInfo.
         */

        private void OnEventInfo(IMessage message)
        {
            // Forwards the whole EventInfo, including updates whose Tag is not tracked in this
            // instance.
            var evt = message as EventInfo;
            if (evt != null && StatEventInfo != null)
            {
                //Fire EventInfo event.					 
                StatEventInfo(this, new EventArgs<EventInfo>(evt));
            }
        }

        /**
         * A notification of StatServer's statistics, here the event EventStatisticError.
         */

        private void OnEventStatisticError(IMessage message)
        {
            // Error replies forward the Tag together with the text in StringValue.
            var evt = message as EventError;
            if (evt != null)
            {
                if (StatisticError != null)
                {
                    //Fire StatisticError event.					 
                    StatisticError(this, new StatErrorEventArgs(evt.Tag, evt.StringValue));
                }
            }
        }

        #region Methodes IStatServerDataCenterExtension

        /// <summary>
        /// Selects data-center mode: Dispose routes to CloseDataCenter, and Close returns without
        /// doing anything.
        /// </summary>
        public bool IsStatServerDataCenter { get; set; }
        /// <summary>
        /// In slave mode the service never moves to another location on its own; its retry timer
        /// re-resolves the host and retries the IPs of the current location. Otherwise, failures
        /// move down the location queue and the timer resets the service to the first location.
        /// </summary>
        public bool IsSlave { get; set; }

        /// <summary>
        /// Ordered list of configured locations. It is copied into QueueDataCenterLocations on
        /// every reset and must be non-null before the first OpenDataCenter.
        /// </summary>
        public string[] PossibleDataCenterLocations { get; set; }

        /// <summary>
        /// Working order of locations. After a successful open, the connected location is moved to
        /// the front.
        /// </summary>
        private IList<string> QueueDataCenterLocations { get; set; }

        /// <summary>
        /// Addresses from the most recent DNS resolution; ip_enumerator walks this list.
        /// </summary>
        private List<IPAddress> a_query { get; set; }

        /// <summary>
        /// Cursor over a_query. Each MoveNode call advances it by one address.
        /// </summary>
        private IEnumerator<IPAddress> ip_enumerator { get; set; }

        /// <summary>
        /// Must be set by the caller before the first OpenDataCenter. Inside this class it is
        /// changed only when moving to another location or resetting to the first.
        /// </summary>
        public string CurrentLocation { get; set; }

        public void CloseDataCenter()
        {
            // Tears down the current location: disarms the retry timer, detaches handlers, drops
            // the IP cursor, sends close requests if the channel is open, closes the channel,
            // clears the caches and unregisters. It does nothing when CurrentLocation is empty.
            // statisticsList is kept, so the Opened handler for the next location reopens the same
            // stats.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("[DataCenter][StatServer] CloseDataCenter(), {0}", PrintLocation());
            }

            if (string.IsNullOrEmpty(CurrentLocation))
            {
                return;
            }

            if (timerMoveNextNode != null)
            {
                // Change with Infinite disarms the timer without disposing it, so
                // SetTimerMoveNextNode can arm it again later.
                timerMoveNextNode.Change(Timeout.Infinite, Timeout.Infinite);
            }

            if (ProtocolStatServer != null)
            {
                ProtocolStatServer.Received -= ProtocolStatServer_Received;
            }

            if (StatServerChannel != null)
            {
                StatServerChannel.Closed -= StatServerProtocolDataCenter_Closed;
                StatServerChannel.Opened -= StatServerProtocolDataCenter_Opened;
            }

            // The cursor is disposed and nulled, so MoveNode cannot continue through old addresses
            // until RefreshFQDN runs again.
            if (ip_enumerator != null)
            {
                ip_enumerator.Dispose();
                ip_enumerator = null;
            }
            if (a_query != null)
            {
                a_query.Clear();
            }

            if (StatServerChannel != null)
            {
                if (StatServerChannel.State == ChannelState.Opened)
                {
                    if (statisticsList != null && statisticsList.Count > 0)
                    {
                        CloseStats();
                    }

                    StatServerChannel.Close();
                }
                if (statisticsHashtable != null)
                {
                    statisticsHashtable.Clear();
                }
                if (dnPlacesHashtable != null)
                {
                    dnPlacesHashtable.Clear();
                }
                if (switchsHashtable != null)
                {
                    switchsHashtable.Clear();
                }

                var channelManager = container.Resolve<IChannelManager>();
                channelManager.Unregister(StatServerChannel.Name,regName);
            }
        }

        public void OpenDataCenter()
        {
            // Opens the current location: gets its endpoint from the data-center helper, resolves
            // the host to IPs, registers a channel and starts the first IP attempt. If the helper
            // returns no endpoint, it returns without a channel.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("[DataCenter][StatServer] OpenDataCenter(), {0}", PrintLocation());
            }

            // Marks an attempt as in progress, so a Closed notification during the attempt moves
            // to the next IP without re-resolving.
            askingMoveNode = true;

            try
            {
                if (!string.IsNullOrEmpty(cfg_role))
                {
                    regName = "IW_" + cfg_role + "@StatService";
                }
                IDataCenterHelper dataCenterHelper = container.Resolve<IDataCenterHelper>();
                string locationInformation = dataCenterHelper.GetLocationInformation(StatServer, CurrentLocation);
                dataCenterEndPoint = dataCenterHelper.GetEndPoint(locationInformation);

                if (dataCenterEndPoint == null)
                {
                    log.ErrorFormat("[DataCenter][StatServer] OpenDataCenter: The EndPoint definition ('{0}') is not correct for {1}", locationInformation, PrintLocation());
                    return;
                }

                try
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("[DataCenter][StatServer] OpenDataCenter() RefreshFQDN , {0}", PrintLocation());
                    }
                    // A resolution failure is only logged. ip_enumerator then stays null, MoveNode
                    // below reports failure, and control passes to EndLoop.
                    RefreshFQDN();
                }
                catch (Exception ex)
                {
                    log.Error("[DataCenter][StatServer] OpenDataCenter: Impossible to resolve the '" + dataCenterEndPoint.HostName + "' ," + PrintLocation(), ex);
                }

                // On the first open only, sets the index to 0 and copies
                // PossibleDataCenterLocations into the queue.
                if (currentIndexLocation == -1)
                {
                    currentIndexLocation = 0;
                    ResetQueueDataCenterLocations();
                }

                var channelManager = container.Resolve<IChannelManager>();
                // Registration is per location, and the same regName is later given to Unregister.
                StatServerChannel = channelManager.RegisterLocation(StatServer, CurrentLocation, regName);
                if (!StatServerChannel.EnterpriseProtocols.ContainsKey("reporting"))
                {
                    StatServerChannel.EnterpriseProtocols.Add("reporting", Enterprise.Protocols.ReportingProtocolRequest.CreateCommands("statistics", null));
                    log.Info("[DataCenter][StatServer] Add Enterprise Protocol reporting");
                }
                ProtocolStatServer = StatServerChannel.Protocol;

                ProtocolStatServer.Received += ProtocolStatServer_Received;
                StatServerChannel.Closed += StatServerProtocolDataCenter_Closed;
                StatServerChannel.Opened += StatServerProtocolDataCenter_Opened;
                // MoveNode starts the first IP attempt. A false result means no address could be
                // tried, and EndLoop then decides between the next location and a timed retry.
                if (!MoveNode())
                {
                    EndLoop();
                }
            }
            catch (Exception e)
            {
                log.Error("[DataCenter][StatServer] OpenDataCenter StatServerProtocol, Exception", e);
            }

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("[DataCenter][StatServer] Connect StatServerProtocol object created. {0}\n\t\tConnected to " + StatServerChannel.Endpoint, PrintLocation());
            }
        }

        private void StatServerProtocolDataCenter_Closed(object sender, EventArgs e)
        {
            // Handles both a failed IP attempt and a live connection that dropped. After a live
            // drop (askingMoveNode false) the host is resolved again, so the loop starts over with
            // a fresh address list; after a failed attempt the cursor just advances. When the
            // addresses run out, EndLoop takes over.
            var iProt = sender as IProtocol;
            if (iProt != null)
            {
                log.InfoFormat("[DataCenter][StatServer] Protocol {0} Closed, {1}", iProt.Endpoint, PrintLocation());
            }

            IsStarted = false;
            isRunning = false;
            if (!askingMoveNode)
            {
                try
                {
                    RefreshFQDN();
                }
                catch (Exception ex)
                {
                    log.Error("[DataCenter][StatServer] OnDataCenterClosed: Impossible to resolve the '" + dataCenterEndPoint.HostName + "' ," + PrintLocation(), ex);
                }
            }

            if (!MoveNode())
            {
                EndLoop();
            }
        }

        /// <summary>
        /// Label passed to alerts. It is empty when disaster recovery is off, "Reserved" for
        /// "dr-peer", "Preferred" for "preferred", and "Unknown" for any other role, including an
        /// empty one.
        /// </summary>
        private string dr_role
        {
            get
            {
                if (!CoreOptions.Default.DisasterRecoveryEnabled)
                {
                    return "";
                }
                if (cfg_role == "dr-peer")
                {
                    return "Reserved";
                }
                if (cfg_role == "preferred")
                {
                    return "Preferred";
                }
                return "Unknown";
            }
        }

        private void EndLoop()
        {
            // Runs when every IP of the current location has failed. A non-slave instance moves to
            // the next location if one remains, and reports nothing in that case. Otherwise (a
            // slave, or the last location) it reports the loss and arms the retry timer.
            bool sendEvent = true;

            if (!IsSlave && MoveToNextDataCenter())
            {
                sendEvent = false;
            }

            if (sendEvent)
            {
                // The extra alert is published only when no loss has been reported yet and the
                // protocol is Closed or Opening. Which alert is sent depends on whether a
                // connection ever succeeded.
                if (!previouslyDisconnectedFromStatServer && ProtocolStatServer != null)
                {
                    if (ProtocolStatServer.State == ChannelState.Closed || ProtocolStatServer.State == ChannelState.Opening)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("StatServerProtocol state is " + ProtocolStatServer.State);
                        }

                        if (!previouslyConnectedToStatServer)
                        {
                            aggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                                                          {
                                                                              Id = "StatisticServer.StatisticServerNotStarted",
                                                                              Target = "Text",
                                                                              Parameters = new object[] { dr_role }
                                                                          });
                            if (StatServerConnectionEnded != null)
                            {
                                StatServerConnectionEnded(this, new EventArgs());
                            }
                        }
                        else
                        {
                            aggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                                                          {
                                                                              Id = "StatisticServer.ConnectionClosed",
                                                                              Target = "Text",
                                                                              Parameters = new object[]{dr_role}
                                                                          });
                            if (StatServerConnectionEnded != null)
                            {
                                StatServerConnectionEnded(this, new EventArgs());
                            }
                        }
                    }
                }
                // Marks the loss as reported, so later passes skip the alert above until a
                // successful open clears the flag. StatServerConnectionEnded is raised on every
                // call that reaches this point.
                previouslyDisconnectedFromStatServer = true;
                if (StatServerConnectionEnded != null)
                {
                    StatServerConnectionEnded(this, new EventArgs());
                }
                // Arms the one-shot retry; the callback chosen when the timer was created decides
                // whether it retries IPs in place or resets to the first location.
                SetTimerMoveNextNode();
            }
        }

        private void StatServerProtocolDataCenter_Opened(object sender, EventArgs e)
        {
            // Successful open in data-center mode. It stops the retry timer, clears askingMoveNode
            // so that a later drop re-resolves the host, moves the current location to the front
            // of the queue, publishes the same alerts as single-server mode, and reopens every
            // tracked stat.
            var iProt = sender as IProtocol;
            if (iProt != null)
            {
                log.InfoFormat("[DataCenter][StatServer] Protocol {0} Opened, {1}", iProt.Endpoint, PrintLocation());
            }

            isRunning = true;

            IsStarted = true;
            askingMoveNode = false;
            if (timerMoveNextNode != null)
            {
                timerMoveNextNode.Change(Timeout.Infinite, Timeout.Infinite);
            }

            // Must run before later moves, because it resets currentIndexLocation to 0 in the
            // reordered queue.
            RefreshQueueDataCenterLocations();

            if (previouslyConnectedToStatServer)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Reconnected successfully");
                }
                aggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                                              {
                                                                  Id = "StatisticServer.ConnectionRestarted",
                                                                  Target = "Text",
                                                                  Parameters = new object[] { dr_role }
                                                              });
            }
            else if (previouslyDisconnectedFromStatServer)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Connected successfully");
                }
                aggregator.GetEvent<AlertEvent>().Publish(new AlertInformation(AlertSection.Public)
                                                              {
                                                                  Id = "StatisticServer.ConnectionStarted",
                                                                  Target = "Text",
                                                                  Parameters = new object[] { dr_role }
                                                              });
            }
            previouslyConnectedToStatServer = true;
            previouslyDisconnectedFromStatServer = false;

            if (StatServerConnectionReopened != null)
            {
                StatServerConnectionReopened(this, new EventArgs());
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("Restore Statistic");
            }
            // Same reopen rule as single-server mode: each stat is sent again, using its
            // RefreshTime, or Frequency when that is 0 or less.
            if (statisticsList != null && statisticsList.Count > 0)
            {
                foreach (Stat stat in statisticsList)
                {
                    stat.IsOpened = false;
                    int frequency = stat.RefreshTime;
                    if (frequency <= 0)
                    {
                        frequency = Frequency;
                    }
                    OpenStat(stat, StatisticInterval.Last1Day, frequency);
                }
            }
        }

        private string PrintResolveFQDN(IPAddress[] ips)
        {
            // Formats the addresses one per tab-indented line after a leading newline, or "No
            // resolution" for a null or empty array.
            StringBuilder sbIPs = new StringBuilder();
            sbIPs.AppendLine();
            if (ips == null || ips.Length == 0)
            {
                sbIPs.Append("No resolution");
            }
            else
            {
                foreach (IPAddress ip in ips)
                {
                    sbIPs.AppendFormat("\t{0} \n", ip);
                }
            }
            return sbIPs.ToString();
        }


        private bool MoveNode()
        {
            // Tries the next resolved address: builds an endpoint from it with the current port
            // and configuration, assigns it to the channel's protocol, and opens without waiting.
            // The outcome arrives later through the Opened or Closed handler. It returns true only
            // when an attempt was started, and false when the addresses are used up, the cursor is
            // missing, or the channel is null.
            askingMoveNode = true;
            if (timerMoveNextNode != null)
            {
                // Any pending retry is disarmed, so the timer cannot start a second attempt while
                // this one runs.
                timerMoveNextNode.Change(Timeout.Infinite, Timeout.Infinite);
            }
            if (ip_enumerator != null)
            {
                if (ip_enumerator.MoveNext())
                {
                    log.InfoFormat("[DataCenter][StatServer] Trying IP:'{1}',{0}", PrintLocation(), ip_enumerator.Current.ToString());

                    if (StatServerChannel != null)
                    {
                        var endPoint = new Endpoint(ip_enumerator.Current.ToString(), ip_enumerator.Current.ToString(), StatServerChannel.Protocol.Endpoint.Port,
                                                    StatServerChannel.Protocol.Endpoint.GetConfiguration());
                        StatServerChannel.Protocol.Endpoint = endPoint;
                        StatServerChannel.OpenStraightWay();

                        return true;
                    }
                    if (log.IsWarnEnabled)
                    {
                        log.WarnFormat("[DataCenter][StatServer] Echec Channel is null  IP:'{1}',{0}", PrintLocation(), ip_enumerator.Current.ToString());
                    }
                }
                else
                {
                    // End of the address list; returning false makes the caller go to EndLoop.
                    log.InfoFormat("[DataCenter][StatServer] End of loop of IPs, {0}", PrintLocation());
                    return false;
                }
            }
            else
            {
                log.InfoFormat("[DataCenter][StatServer] MoveNode Impossible to determine current IP, {0}", PrintLocation());
            }
            return false;
        }

        private void SetTimerMoveNextNode()
        {
            // The callback is picked once, at creation, from IsSlave; changing IsSlave later does
            // not change it. The timer fires once after ClusterDRTimeout seconds, since a period
            // of 0 means no repeat. For example, a timeout of 30 arms it for 30000 ms.
            if (timerMoveNextNode == null)
            {
                if (IsSlave)
                {
                    timerMoveNextNode = new Timer(MoveNextNodeCallBack);
                }
                else
                {
                    timerMoveNextNode = new Timer(ResetDataCenterCallBack);
                }
            }
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("[DataCenter][StatServer] Timer set for next loop {0} Seconds, {1} ", CoreOptions.Default.ClusterDRTimeout, PrintLocation());
            }
            timerMoveNextNode.Change(CoreOptions.Default.ClusterDRTimeout * 1000, 0);
        }

        private void MoveNextNodeCallBack(object state)
        {
            // Slave retry: resolves the host again and restarts the IP loop in the same location.
            // If no attempt can start, it goes back to EndLoop, which arms the timer again.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("[DataCenter][StatServer] TimerCallBack, {0}", PrintLocation());
            }
            try
            {
                RefreshFQDN();
            }
            catch (Exception ex)
            {
                log.Error("[DataCenter][StatServer] MoveNextNodeCallBack: Impossible to resolve the '" + dataCenterEndPoint.HostName + "' ," + PrintLocation(), ex);
            }

            if (!MoveNode())
            {
                EndLoop();
            }
        }

        private void ResetDataCenterCallBack(object state)
        {
            // Non-slave retry. When not at the first queued location, it closes the current one,
            // rebuilds the queue from PossibleDataCenterLocations, and reopens at index 0. When
            // already at index 0, it resolves the host again and tries the IPs once more.
            // Exceptions are logged, and MoveNode is tried only in the second case.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("[DataCenter][StatServer] ResetDataCenterCallBack ");
            }
            bool move = false;
            try
            {
                if (currentIndexLocation != 0)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("[DataCenter][StatServer] ResetDataCenterCallBack Close the last location {0}", PrintLocation());
                    }

                    CloseDataCenter();

                    ResetQueueDataCenterLocations();
                    currentIndexLocation = 0;
                    CurrentLocation = QueueDataCenterLocations[currentIndexLocation];

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("[DataCenter][StatServer] ResetDataCenterCallBack reset to first location {0}", PrintLocation());
                    }
                    OpenDataCenter();
                }
                else
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("[DataCenter][StatServer] ResetDataCenterCallBack RefreshFQDN, {0}", PrintLocation());
                    }

                    move = true;
                    RefreshFQDN();
                }
            }
            catch (Exception ex)
            {
                log.Error("[DataCenter][StatServer] ResetDataCenterCallBack Exception", ex);
            }

            // The move flag keeps MoveNode from running after the first branch, because
            // OpenDataCenter there has already started its own attempt.
            if (move && !MoveNode())
            {
                EndLoop();
            }
        }

        private void RefreshFQDN()
        {
            // Replaces the address list with a fresh DNS lookup of the endpoint's host. The cursor
            // is nulled first, so a lookup that throws leaves no cursor and MoveNode then fails.
            // Reset places the cursor before the first address, so MoveNode's first MoveNext
            // yields it.
            if (ip_enumerator != null)
            {
                ip_enumerator.Dispose();
            }
            ip_enumerator = null;

            var ips = Dns.GetHostAddresses(dataCenterEndPoint.HostName);
            if (a_query == null)
            {
                a_query = new List<IPAddress>();
            }

            a_query.Clear();
            log.InfoFormat("[DataCenter][StatServer] RefreshFQDN {0} Port:'{1}' FQDN:'{2}' \n\tIps:{3}", PrintLocation(), dataCenterEndPoint.Port, dataCenterEndPoint.HostName, PrintResolveFQDN(ips));
            foreach (var ip in ips)
            {
                a_query.Add(ip);
            }

            ip_enumerator = a_query.GetEnumerator();
            ip_enumerator.Reset();
        }

        private string PrintLocation()
        {
            return string.Format("[Location: '{0}']", CurrentLocation);
        }

        private bool MoveToNextDataCenter()
        {
            // Returns false at the end of the queue. Otherwise it closes the current location and
            // opens the next one. For example, with queue [A,B,C] at index 1 it moves to C, and at
            // index 2 it returns false.
            int nexLocation = GetNextIndexLocation();

            if (nexLocation == -1)
            {
                return false;
            }

            CloseDataCenter();

            currentIndexLocation = nexLocation;
            CurrentLocation = QueueDataCenterLocations[currentIndexLocation];
            OpenDataCenter();

            return true;
        }

        private int GetNextIndexLocation()
        {
            // Returns the next index, or -1 once it would pass the last entry.
            int ind = currentIndexLocation + 1;
            if (ind >= QueueDataCenterLocations.Count)
            {
                return -1;
            }
            return ind;
        }


        private void ResetQueueDataCenterLocations()
        {
            // Copies the configured list, so that RefreshQueueDataCenterLocations can reorder the
            // queue without changing PossibleDataCenterLocations.
            QueueDataCenterLocations = PossibleDataCenterLocations.ToList();
        }

        private void RefreshQueueDataCenterLocations()
        {
            // Moves the location just connected to the front and keeps the others in configured
            // order, then sets the index to 0. For example, configured [A,B,C] with a connection
            // at C gives [C,A,B], so a later failure tries A next.
            IList<string> queue = new List<string>();
            queue.Add(QueueDataCenterLocations[currentIndexLocation]);

            foreach (string loc in PossibleDataCenterLocations)
            {
                if (loc != CurrentLocation)
                {
                    queue.Add(loc);
                }
            }
            QueueDataCenterLocations = queue;
            currentIndexLocation = 0;

            if (log.IsDebugEnabled)
            {
                StringBuilder sb = new StringBuilder("[DataCenter][StatServer]RefhreshQueueDataCenterLocations, new order:\n");
                foreach (string loc in QueueDataCenterLocations)
                {
                    sb.AppendFormat("\t{0} \n", loc);
                }
                log.Debug(sb.ToString());
            }
        }
        #endregion Methodes IStatServerDataCenterExtension
    }
}
