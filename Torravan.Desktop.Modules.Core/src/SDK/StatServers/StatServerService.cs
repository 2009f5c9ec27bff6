/*
 * Presents one to three StatServer connections as a single IStatServerService, each held in a
 * StatServerServiceEx child keyed by role: "preferred", "dr-peer" or "sip-cluster". The
 * constructor reads the configured connections through FindStatServerApp, creates a child for each
 * role found and marks one child as current. Getters and queries read through to the current
 * child, while OpenStat, CloseStat, Close and Dispose act on every child. Child events reach
 * subscribers only when the sender is current, except StatisticOpened, which is always forwarded
 * and also suspends notifications on a standby child. When a connection ends, a one-shot timer
 * runs CheckForDRSwitch on the UI dispatcher; it flips the current child, resumes suspended
 * notifications and announces the switch, and in sip-cluster mode data-center switchover events
 * move the cluster child to a new location.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.DataCenter;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Utils.DataCenter;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Torravan.Platform.Reporting.Protocols.StatServer.Requests;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System.Linq;
using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;


namespace Torravan.Desktop.Modules.Core.SDK.StatServers
{
    /// <summary>
    /// The class holds no connection of its own. Every public member either goes through
    /// GetCurrentService or iterates StatDRPair, so when StatDRPair is empty the getters yield
    /// null, false or an empty name and the fan-out methods do nothing.
    /// </summary>
    public class StatServerService : IStatServerService
    {
        /// <summary>
        /// Role keys used by connectedStatServers, by StatDRPair and as the role handed to each
        /// child. CreateAndOpenService and DataCenterManager_DataCenterSwitchedOver compare against
        /// DR_ROLE_SIP_CLUSTER to pick the cluster behaviour.
        /// </summary>
        private const string DR_ROLE_PREFERRED = "preferred";
        private const string DR_ROLE_PEER = "dr-peer";
        private const string DR_ROLE_SIP_CLUSTER = "sip-cluster";

        /////dictionary for connection with statservers
        private SortedList<string, StatServerServiceEx> StatDRPair = new SortedList<string, StatServerServiceEx>();
        /// <summary>
        /// Supplies the working tenant and the StatServer connection definitions read in
        /// FindStatServerApp, and is passed on to each child.
        /// </summary>
        private IConfigurationService configurationService;
        /// <summary>
        /// Common for Interaction Workspace aggregator for sending messages between services and modules
        /// </summary>
        private IEventAggregator aggregator;
        /// <summary>
        /// Agent representation in Interaction Workspace
        /// </summary>
        private IAgent agent;
        /// <summary>
        /// Main logging for Statistics Service
        /// </summary>
        private ILogger log;
        /// <summary>
        /// Dabatase ID for tenant, currently used in application
        /// </summary>
        private int agentTenantDBID = 0;

        /// <summary>
        /// Role-to-application map built by FindStatServerApp and exposed as DRList. Because it is
        /// keyed by role, it holds at most one application per role.
        /// </summary>
        private SortedList<string, CfgApplication> connectedStatServers;
        /// <summary>
        /// Passed to each child, and used in IsStatServerCluster to resolve IDataCenterHelper.
        /// </summary>
        private IUnityContainer container;

        /// <summary>
        /// Backing fields for the public events. The add/remove accessors below update them with a
        /// compare-and-swap loop, and the StatServer_* relay handlers invoke them after a null
        /// check.
        /// </summary>
        private EventHandler<StatOpenedEventArgs> statisticOpened;
        private EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> statisticInvalid;
        private EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> statisticValid;
        private EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> statisticClosed;
        private EventHandler<Torravan.Desktop.Infrastructure.EventArgs<EventInfo>> statEventInfo;
        private EventHandler<StatErrorEventArgs> statisticError;
        private EventHandler statisticServerConnectionEnded;
        private EventHandler statisticServerConnectionReopened;

        public SortedList<string, CfgApplication> DRList
        {
            get
            {
                return connectedStatServers;
            }
        }
        /// <summary>
        /// Created signalled in the constructor (initialState true), so a wait on it does not
        /// block; nothing in this class resets it.
        /// </summary>
        public ManualResetEvent StatServerConnectedEvent { get; private set; }

        /// <summary>
        /// False when no child is current; otherwise the current child's own flag.
        /// </summary>
        public bool IsInitialConnectionOpenning
        {
            get
            {
                StatServerServiceEx service = GetCurrentService();
                if (service == null)
                {
                    return false;
                }
                return service.IsInitialConnectionOpenning;
            }
        }

        /// <summary>
        /// Subscribes without a lock: it reads the field, builds the combined delegate and stores
        /// it only if the field still holds what was read. CompareExchange returns the value it
        /// found, so a mismatch means another thread changed the field in between, and the loop
        /// retries from the fresh value.
        /// </summary>
        public event EventHandler<StatOpenedEventArgs> StatisticOpened
        {
            add
            {
                EventHandler<StatOpenedEventArgs> original;
                EventHandler<StatOpenedEventArgs> assumed;
                do
                {
                    original = this.statisticOpened;
                    EventHandler<StatOpenedEventArgs> newValue = (EventHandler<StatOpenedEventArgs>)System.Delegate.Combine(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler<StatOpenedEventArgs>>(ref this.statisticOpened, newValue, original);

                } while (assumed != original);
            }
            // Uses the same retry loop with Delegate.Remove. Removing a handler that is not
            // subscribed leaves the list as it was, and removing the last one leaves null, which
            // the relay handlers test before invoking.
            remove
            {
                EventHandler<StatOpenedEventArgs> original;
                EventHandler<StatOpenedEventArgs> assumed;
                do
                {
                    original = this.statisticOpened;
                    EventHandler<StatOpenedEventArgs> newValue = (EventHandler<StatOpenedEventArgs>)System.Delegate.Remove(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler<StatOpenedEventArgs>>(ref this.statisticOpened, newValue, original);

                } while (assumed != original);
            }

        }
        /// <summary>
        /// StatServer_StatisticInvalid raises this only for the current child; the accessors follow
        /// the compare-and-swap pattern of StatisticOpened.
        /// </summary>
        public event EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> StatisticInvalid
        {
            add
            {
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> original;
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> assumed;
                do
                {
                    original = this.statisticInvalid;
                    EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> newValue = (EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>>)System.Delegate.Combine(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>>>(ref this.statisticInvalid, newValue, original);

                } while (assumed != original);
            }
            remove
            {
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> original;
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> assumed;
                do
                {
                    original = this.statisticInvalid;
                    EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> newValue = (EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>>)System.Delegate.Remove(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>>>(ref this.statisticInvalid, newValue, original);

                } while (assumed != original);
            }

        }
        /// <summary>
        /// StatServer_StatisticValid raises this only when the sender is the current child.
        /// </summary>
        public event EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> StatisticValid
        {
            add
            {
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> original;
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> assumed;
                do
                {
                    original = this.statisticValid;
                    EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> newValue = (EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>>)System.Delegate.Combine(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>>>(ref this.statisticValid, newValue, original);

                } while (assumed != original);
            }
            remove
            {
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> original;
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> assumed;
                do
                {
                    original = this.statisticValid;
                    EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> newValue = (EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>>)System.Delegate.Remove(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>>>(ref this.statisticValid, newValue, original);

                } while (assumed != original);
            }

        }
        /// <summary>
        /// StatServer_StatisticClosed raises this only when the sender is the current child.
        /// </summary>
        public event EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> StatisticClosed
        {
            add
            {
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> original;
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> assumed;
                do
                {
                    original = this.statisticClosed;
                    EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> newValue = (EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>>)System.Delegate.Combine(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>>>(ref this.statisticClosed, newValue, original);

                } while (assumed != original);
            }
            remove
            {
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> original;
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> assumed;
                do
                {
                    original = this.statisticClosed;
                    EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>> newValue = (EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>>)System.Delegate.Remove(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler<Torravan.Desktop.Infrastructure.EventArgs<Int32>>>(ref this.statisticClosed, newValue, original);

                } while (assumed != original);
            }

        }
        /// <summary>
        /// Carries statistic values; StatServer_StatEventInfo forwards only those from the current
        /// child, so a standby's updates never reach subscribers.
        /// </summary>
        public event EventHandler<Torravan.Desktop.Infrastructure.EventArgs<EventInfo>> StatEventInfo
        {
            add
            {
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<EventInfo>> original;
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<EventInfo>> assumed;
                do
                {
                    original = this.statEventInfo;
                    EventHandler<Torravan.Desktop.Infrastructure.EventArgs<EventInfo>> newValue = (EventHandler<Torravan.Desktop.Infrastructure.EventArgs<EventInfo>>)System.Delegate.Combine(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler<Torravan.Desktop.Infrastructure.EventArgs<EventInfo>>>(ref this.statEventInfo, newValue, original);

                } while (assumed != original);
            }
            remove
            {
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<EventInfo>> original;
                EventHandler<Torravan.Desktop.Infrastructure.EventArgs<EventInfo>> assumed;
                do
                {
                    original = this.statEventInfo;
                    EventHandler<Torravan.Desktop.Infrastructure.EventArgs<EventInfo>> newValue = (EventHandler<Torravan.Desktop.Infrastructure.EventArgs<EventInfo>>)System.Delegate.Remove(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler<Torravan.Desktop.Infrastructure.EventArgs<EventInfo>>>(ref this.statEventInfo, newValue, original);

                } while (assumed != original);
            }

        }
        /// <summary>
        /// StatServer_StatisticError forwards errors only from the current child.
        /// </summary>
        public event EventHandler<StatErrorEventArgs> StatisticError
        {
            add
            {
                EventHandler<StatErrorEventArgs> original;
                EventHandler<StatErrorEventArgs> assumed;
                do
                {
                    original = this.statisticError;
                    EventHandler<StatErrorEventArgs> newValue = (EventHandler<StatErrorEventArgs>)System.Delegate.Combine(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler<StatErrorEventArgs>>(ref this.statisticError, newValue, original);

                } while (assumed != original);
            }
            remove
            {
                EventHandler<StatErrorEventArgs> original;
                EventHandler<StatErrorEventArgs> assumed;
                do
                {
                    original = this.statisticError;
                    EventHandler<StatErrorEventArgs> newValue = (EventHandler<StatErrorEventArgs>)System.Delegate.Remove(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler<StatErrorEventArgs>>(ref this.statisticError, newValue, original);

                } while (assumed != original);
            }

        }
        /// <summary>
        /// Raised for the current child's lost connection. StatServer_StatServerConnectionEnded
        /// also arms the DR timer whichever child the event came from.
        /// </summary>
        public event EventHandler StatServerConnectionEnded
        {
            add
            {
                EventHandler original;
                EventHandler assumed;
                do
                {
                    original = this.statisticServerConnectionEnded;
                    EventHandler newValue = (EventHandler)System.Delegate.Combine(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.statisticServerConnectionEnded, newValue, original);

                } while (assumed != original);
            }
            remove
            {
                EventHandler original;
                EventHandler assumed;
                do
                {
                    original = this.statisticServerConnectionEnded;
                    EventHandler newValue = (EventHandler)System.Delegate.Remove(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.statisticServerConnectionEnded, newValue, original);

                } while (assumed != original);
            }

        }
        /// <summary>
        /// Raised when the current child reconnects, and also by CheckForDRSwitch after a
        /// successful switch, with the newly current child as sender.
        /// </summary>
        public event EventHandler StatServerConnectionReopened
        {
            add
            {
                EventHandler original;
                EventHandler assumed;
                do
                {
                    original = this.statisticServerConnectionReopened;
                    EventHandler newValue = (EventHandler)System.Delegate.Combine(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.statisticServerConnectionReopened, newValue, original);

                } while (assumed != original);
            }
            remove
            {
                EventHandler original;
                EventHandler assumed;
                do
                {
                    original = this.statisticServerConnectionReopened;
                    EventHandler newValue = (EventHandler)System.Delegate.Remove(original, value);
                    assumed = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.statisticServerConnectionReopened, newValue, original);

                } while (assumed != original);
            }

        }

        /// <summary>
        /// Only stored here; OpenStat takes its own frequency argument and does not read this
        /// value.
        /// </summary>
        public Int32 Frequency { get; set; }

        /// <summary>
        /// CheckForDRSwitch reads the current child's IsStarted directly to decide whether a switch
        /// is needed; this getter exposes the same value, or false when no child is current.
        /// </summary>
        public Boolean IsStarted
        {
            get
            {
                StatServerServiceEx service = GetCurrentService();
                if (service == null)
                {
                    return false;
                }
                return service.IsStarted;
            }
        }

        /// <summary>
        /// Read at each access, so after a DR switch it returns the other child's protocol; null
        /// when no child is current.
        /// </summary>
        public IProtocol ProtocolStatServer
        {
            get
            {
                StatServerServiceEx service = GetCurrentService();
                if (service == null)
                {
                    return null;
                }
                return service.ProtocolStatServer;
            }
        }

        /// <summary>
        /// Read through to the current child at each access, so the array may come from a different
        /// server after a switch; null when no child is current.
        /// </summary>
        public string[] Filters
        {
            get
            {
                StatServerServiceEx service = GetCurrentService();
                if (service == null)
                {
                    return null;
                }
                return service.Filters;
            }
            private set
            {
            }
        }

        /// <summary>
        /// Same read-through as Filters: the current child's value, or null when no child is
        /// current.
        /// </summary>
        public string[] TimeProfiles
        {
            get
            {
                StatServerServiceEx service = GetCurrentService();
                if (service == null)
                {
                    return null;
                }
                return service.TimeProfiles;
            }
            private set
            {
            }
        }

        /// <summary>
        /// Same read-through: the current child's time ranges, or null.
        /// </summary>
        public string[] TimeRanges
        {
            get
            {
                StatServerServiceEx service = GetCurrentService();
                if (service == null)
                {
                    return null;
                }
                return service.TimeRanges;
            }
            private set
            {
            }
        }

        /// <summary>
        /// The current child's statistics table, or null. The standby child keeps its own table,
        /// which this getter never returns.
        /// </summary>
        public Hashtable Statistics
        {
            get
            {
                StatServerServiceEx service = GetCurrentService();
                if (service == null)
                {
                    return null;
                }
                return service.Statistics;
            }
            private set
            {
            }
        }

        /// <summary>
        /// The current child's channel, or null when no child is current.
        /// </summary>
        public IClientChannel StatServerChannel
        {
            get
            {
                StatServerServiceEx service = GetCurrentService();
                if (service == null)
                {
                    return null;
                }
                return service.StatServerChannel;
            }
            private set
            {
            }
        }

        public CfgApplication StatServerApplication { get; private set; }

        /// <summary>
        /// Host of whichever child is current at the time of the call, or null.
        /// </summary>
        public string StatServerHost
        {
            get
            {
                StatServerServiceEx service = GetCurrentService();
                if (service == null)
                {
                    return null;
                }
                return service.StatServerHost;
            }
            private set
            {
            }
        }

        /// <summary>
        /// Port of whichever child is current at the time of the call, or null.
        /// </summary>
        public string StatServerPort
        {
            get
            {
                StatServerServiceEx service = GetCurrentService();
                if (service == null)
                {
                    return null;
                }
                return service.StatServerPort;
            }
            private set
            {
            }
        }

        /// <summary>
        /// Unlike the other pass-through getters, this yields an empty string rather than null when
        /// no child is current.
        /// </summary>
        public string StatServerName
        {
            get
            {
                if (GetCurrentService() != null)
                {
                    return GetCurrentService().StatServerName;
                }
                return "";
            }
        }
        /// <summary>
        /// Source of DataCenterSwitchedOver. It is subscribed only when CreateAndOpenService builds
        /// a sip-cluster child in slave mode.
        /// </summary>
        private IDataCenterManager dataCenterManager;
        private string preferredLocation;

        /// <summary>
        /// Builds the children in a fixed order (preferred, dr-peer, sip-cluster), each only if
        /// FindStatServerApp returned that role, then chooses which one is current. Any exception
        /// is logged and swallowed, so StatDRPair keeps whatever children were added before the
        /// failure.
        /// </summary>
        public StatServerService(IUnityContainer container, Torravan.Desktop.Modules.Core.Trace.ILoggerManager loggerManager, ILogger log, IAgent agent, IConfigurationService configurationService, IEventAggregator aggregator, IDataCenterManager dataCenterManager)
        {
            StatServerServiceEx preferred = null;
            StatServerServiceEx peer = null;
            StatServerServiceEx sipCluster = null;
            this.configurationService = configurationService;
            this.log = log.CreateChildLogger("StatServerServiceDR");
            this.agent = agent;
            this.container = container;
            this.aggregator = aggregator;
            this.dataCenterManager = dataCenterManager;
            this.StatServerConnectedEvent = new ManualResetEvent(true);

            try
            {
                // Must run first: the role checks below all test the keys of this map.
                connectedStatServers = FindStatServerApp();

                if (connectedStatServers.Keys.Contains(DR_ROLE_PREFERRED))
                {
                    preferred = CreateAndOpenService(connectedStatServers[DR_ROLE_PREFERRED], DR_ROLE_PREFERRED);
                    // Set after CreateAndOpenService, which has already called Open for this role;
                    // isPreferred later picks the "Preferred" or "Reserved" wording in
                    // CheckForDRSwitch.
                    preferred.isPreferred = true;
                    log.Debug("[DisasterRecovery] Creating Channel for preferred site, adding to list...");
                    StatDRPair.Add(DR_ROLE_PREFERRED, preferred);
                }
                if (connectedStatServers.Keys.Contains(DR_ROLE_PEER))
                {
                    // The peer starts as non-current like every new child; the block after the
                    // role checks decides whether it becomes current.
                    peer = CreateAndOpenService(connectedStatServers[DR_ROLE_PEER], DR_ROLE_PEER);
                    peer.isPreferred = false;
                    log.Debug("[DisasterRecovery] Creating Channel for reserved site, adding to list...");
                    StatDRPair.Add(DR_ROLE_PEER, peer);
                }

                // In sip-cluster mode FindStatServerApp returns only this role, so preferred and
                // peer stay null.
                if (connectedStatServers.Keys.Contains(DR_ROLE_SIP_CLUSTER))
                {
                    sipCluster = CreateAndOpenService(connectedStatServers[DR_ROLE_SIP_CLUSTER], DR_ROLE_SIP_CLUSTER);
                    // Marked current at once because SelectStatServer below acts only on
                    // GetCurrentService.
                    sipCluster.isCurrent = true;
                    sipCluster.IsStatServerDataCenter = true;
                    sipCluster.PossibleDataCenterLocations = CoreOptions.Default.SipClusterDataCenterLocations;
                    log.DebugFormat("[DisasterRecovery][SipCluster] Creating Channel");
                    StatDRPair.Add(DR_ROLE_SIP_CLUSTER, sipCluster);

                    // Starts on the first configured location when the child is monolithic (not
                    // slave) or only one location exists. For example, with locations {A, B} in
                    // slave mode nothing is opened here, and the child waits for a
                    // DataCenterSwitchedOver event naming the location.
                    int size = CoreOptions.Default.SipClusterDataCenterLocations.Length;
                    if (!sipCluster.IsSlave || size == 1)
                    {
                        string geoLocation = CoreOptions.Default.SipClusterDataCenterLocations[0];
                        if (log.IsInfoEnabled)
                        {
                            string reason = "only one defined location";
                            if (!sipCluster.IsSlave)
                            {
                                reason = "it is not slave";
                            }
                            log.InfoFormat("[DataCenter][StatServer] Start on location {0} cause:{1}", geoLocation, reason);
                        }
                        // CreateAndOpenService does not open a sip-cluster child, so this call,
                        // through OpenDataCenter, is what connects it when CurrentLocation differs
                        // from geoLocation.
                        SelectStatServer(geoLocation);
                    }
                }

                // Preferred wins when both DR children exist; dr-peer becomes current only when
                // there is no preferred child. The sip-cluster child was already made current
                // above.
                if (connectedStatServers != null)
                {
                    //try to figure out which channel is current;
                    if (preferred != null)
                    {
                        preferred.isCurrent = true;
                        log.DebugFormat("[DisasterRecovery] Marking Preferred Channel as Current...");
                        if (peer != null)
                        {
                            peer.isCurrent = false;
                        }
                    }
                    else
                    {
                        if (peer != null)
                        {
                            log.DebugFormat("[DisasterRecovery] Marking Reserved Channel as Current...");
                            peer.isCurrent = true;
                        }
                    }

                }
            }
            catch (Exception fail)
            {
                // Logged through the logger passed in, not the child logger created above.
                log.Error("StatServerService Initialization failed, Exception", fail);
            }
        }

        /// <summary>
        /// Only switchover events for the sip-cluster channel type move the StatServer; other
        /// channel types are ignored.
        /// </summary>
        private void DataCenterManager_DataCenterSwitchedOver(object sender, Torravan.Desktop.Modules.Core.DataCenter.DataCenterSwitchedOverEventArgs e)
        {
            if (e.ChannelType == DR_ROLE_SIP_CLUSTER)
            {
                SelectStatServer(e.NewLocation);
            }
        }


        /// <summary>
        /// Creates connection to the chosen Statserver
        /// </summary>
        /// <returns>Statistics Service to be used for statistic work</returns>

        private StatServerServiceEx CreateAndOpenService(CfgApplication server, string role)
        {
            // Overload with no statistic list; the three-argument form passes null to
            // SetOpenedStatistics.
            return CreateAndOpenService(server, role, null);
        }
        /// <summary>
        /// Wires every child event to the matching relay before opening, so events from the first
        /// connection already pass through the isCurrent filters. Each child starts non-current,
        /// and the caller decides which one to promote.
        /// </summary>
        private StatServerServiceEx CreateAndOpenService(CfgApplication server, string role, IList<Stat> statlist)
        {
            StatServerServiceEx result = new StatServerServiceEx(server, role, this.container, this.log, this.agent, this.configurationService, this.aggregator);
            result.Parent = this;
            result.cfg_role = role;
            result.isCurrent = false;
            result.StatEventInfo += this.StatServer_StatEventInfo;
            result.StatisticClosed += this.StatServer_StatisticClosed;
            result.StatisticInvalid += this.StatServer_StatisticInvalid;
            result.StatisticError += this.StatServer_StatisticError;
            result.StatisticOpened += this.StatServer_StatisticOpened;
            result.StatisticValid += this.StatServer_StatisticValid;
            result.StatServerConnectionEnded += this.StatServer_StatServerConnectionEnded;
            result.StatServerConnectionReopened += this.StatServer_StatServerConnectionReopened;
            // Called before Open, so the child has its statistic list before it connects.
            result.SetOpenedStatistics(statlist);

            // Preferred and dr-peer children connect immediately. A sip-cluster child is left
            // closed and is opened later through SelectStatServer, which calls OpenDataCenter.
            if (role != DR_ROLE_SIP_CLUSTER)
            {
                result.Open();
            }
            else
            {
                // Slave is the opposite of the monolithic data-center mode option. Only a slave
                // child follows DataCenterSwitchedOver events.
                result.IsSlave = !CoreOptions.Default.IsSipClusterDataCenterModeMonolithic();

                if (result.IsSlave)
                {

                    dataCenterManager.DataCenterSwitchedOver += DataCenterManager_DataCenterSwitchedOver;
                    if (log.IsInfoEnabled)
                    {
                        log.InfoFormat("[DataCenter][StatServer] is Slave");
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// This and the query methods below run against the current child only and return null when
        /// none is current; the standby child is never consulted.
        /// </summary>
        public CfgPerson GetAgentFromDN(string dnName, string switchName, string tenantName, string tenantPassword)
        {
            StatServerServiceEx service = GetCurrentService();
            if (service == null)
            {
                return null;
            }
            return service.GetAgentFromDN(dnName, switchName, tenantName, tenantPassword);
        }

        /// <summary>
        /// Delegates to the current child; null when none is current.
        /// </summary>
        public string GetPlaceFromAgent(string agentId, string tenantName, string tenantPassword)
        {
            StatServerServiceEx service = GetCurrentService();
            if (service == null)
            {
                return null;
            }
            return service.GetPlaceFromAgent(agentId, tenantName, tenantPassword);
        }

        /// <summary>
        /// Delegates to the current child; null when none is current.
        /// </summary>
        public Torravan.Platform.Reporting.Protocols.StatServer.PlaceStatus GetStatusFromAgent(string agentId, string tenantName, string tenantPassword)
        {
            StatServerServiceEx service = GetCurrentService();
            if (service == null)
            {
                return null;
            }
            return service.GetStatusFromAgent(agentId, tenantName, tenantPassword);
        }

        /// <summary>
        /// Delegates to the current child; null when none is current.
        /// </summary>
        public Torravan.Platform.Reporting.Protocols.StatServer.PlaceGroup GetStatusFromPlaceGroup(string placeGroupId, string tenantName, string tenantPassword)
        {
            StatServerServiceEx service = GetCurrentService();
            if (service == null)
            {
                return null;
            }
            return service.GetStatusFromPlaceGroup(placeGroupId, tenantName, tenantPassword);
        }

        /// <summary>
        /// Delegates to the current child; null when none is current.
        /// </summary>
        public object GetPlaceFullStatus(string placeName, string tenantName, string tenantPassword)
        {
            StatServerServiceEx service = GetCurrentService();
            if (service == null)
            {
                return null;
            }
            return service.GetPlaceFullStatus(placeName, tenantName, tenantPassword);
        }

        /// <summary>
        /// Delegates to the current child; null when none is current.
        /// </summary>
        public string GetAgentFromPlace(string placeName, string tenantName, string tenantPassword)
        {
            StatServerServiceEx service = GetCurrentService();
            if (service == null)
            {
                return null;
            }
            return service.GetAgentFromPlace(placeName, tenantName, tenantPassword);
        }

        /// <summary>
        /// Reads the statistic from the current child only, even though OpenStat opened it on every
        /// child.
        /// </summary>
        public EventInfo GetStat(Stat stat)
        {
            StatServerServiceEx service = GetCurrentService();
            if (service == null)
            {
                return null;
            }
            return service.GetStat(stat);
        }

        /// <summary>
        /// Opens on every child, not only the current one, so the standby already holds the
        /// statistic when a switch happens. StatServer_StatisticOpened then suspends notifications
        /// for the children that are not current.
        /// </summary>
        public void OpenStat(Stat stat, StatisticInterval interval, int frequency)
        {
            foreach (IStatServerService srv in StatDRPair.Values)
            {
                srv.OpenStat(stat, interval, frequency);
            }
        }

        /// <summary>
        /// Closes the statistic on every child, keeping the children's open sets in step with
        /// OpenStat.
        /// </summary>
        public void CloseStat(Stat stat)
        {
            foreach (IStatServerService srv in StatDRPair.Values)
            {
                srv.CloseStat(stat);
            }
        }

        /// <summary>
        /// Data-center children are shut through CloseDataCenter instead of Close, and IsClosed
        /// makes each child receive exactly one of the two calls. A child that does not implement
        /// IStatServerDataCenterExtension always gets Close.
        /// </summary>
        public void Close()
        {
            foreach (IStatServerService srv in StatDRPair.Values)
            {
                bool IsClosed = false;
                var statServer = srv as IStatServerDataCenterExtension;

                if (statServer != null && statServer.IsStatServerDataCenter)
                {
                    IsClosed = true;
                    statServer.CloseDataCenter();
                }
                if (!IsClosed)
                {
                    srv.Close();
                }
            }
        }

        /// <summary>
        /// Disposes every child in key order without calling Close first.
        /// </summary>
        public void Dispose()
        {
            foreach (IStatServerService srv in StatDRPair.Values)
            {
                srv.Dispose();
            }
        }

        /// <summary>
        /// Created lazily on the first TimerCheckDR call and reused afterwards.
        /// </summary>
        Timer switchDRTimer;
        /// <summary>
        /// Arms the timer to run CheckForDRSwitch once after DisasterRecoveryTimeout seconds; for
        /// example, 30 becomes 30000 ms. Timeout.Infinite as the period stops it repeating, and
        /// calling this again before it fires restarts the countdown.
        /// </summary>
        public void TimerCheckDR()
        {
            if (switchDRTimer == null)
            {
                switchDRTimer = new Timer(CheckForDRSwitch);
            }
            switchDRTimer.Change(CoreOptions.Default.DisasterRecoveryTimeout * 1000, Timeout.Infinite);
        }

        private bool switchClusterGeoLocation(string geoLocation)
        {
            return false;
        }

        /// <summary>
        /// Moves the current data-center child to geoLocation by closing its data-center
        /// connection, setting CurrentLocation and opening again, in that order. Nothing but a log
        /// line happens when no child is current, when the current child is not a data-center
        /// StatServer, or when it is already at that location.
        /// </summary>
        private void SelectStatServer(string geoLocation)
        {
            StatServerServiceEx current = GetCurrentService();
            if (current != null)
            {
                if (current.IsStatServerDataCenter)
                {
                    if (current.CurrentLocation != geoLocation)
                    {
                        log.DebugFormat("[DisasterRecovery][SIPCluster] Move StatServer.Current location {0} to location {1}",
                            current.CurrentLocation, geoLocation);
                        current.CloseDataCenter();
                        current.CurrentLocation = geoLocation;
                        current.OpenDataCenter();
                    }
                    else
                    {
                        log.DebugFormat("[DisasterRecovery][SIPCluster] StatServer.Current is always on location {0}", geoLocation);
                    }
                }
                else
                {
                    log.Debug("[DisasterRecovery][SIPCluster]StatServer.Current is not Data Center StatServer");
                }
            }
            else
            {
                log.Debug("[DisasterRecovery][SIPCluster]StatServer.Current does not exist");
            }
        }

        /// <summary>
        /// Signature used to post CheckForDRSwitch onto the WPF dispatcher.
        /// </summary>
        private delegate void CheckForDRSwitchDelegate(object param);

        /// <summary>
        /// Timer callback, first entered on a thread-pool thread. It reposts itself to the
        /// dispatcher at Send priority and returns, so when a dispatcher exists the switch logic
        /// runs on the UI thread.
        /// </summary>
        private void CheckForDRSwitch(object param)
        {
            // With DR disabled, a timer tick does nothing beyond this log line.
            if (!CoreOptions.Default.DisasterRecoveryEnabled)
            {
                log.Debug("(NonCluster)Disaster Recovery disabled by option");
                return;
            }
            if (Application.Current == null)
            {
                log.Error("Application.Current does not exist");
                return;
            }

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                new CheckForDRSwitchDelegate(CheckForDRSwitch), param);
                return;
            }
            log.Debug("Checking for Disaster Recovery");
            // If no child is current, preferred is promoted so the started-check below has a
            // candidate.
            if (GetCurrentService() == null)
            {
                if (StatDRPair[DR_ROLE_PREFERRED] != null)
                {
                    StatDRPair[DR_ROLE_PREFERRED].isCurrent = true;
                }
                else
                {
                    throw new Exception("Service is not available");
                }
            }
            StatServerServiceEx current = GetCurrentService();
            // The current child being started means it has recovered or never failed, so no switch
            // is made.
            if (current != null && current.IsStarted)
            {
                log.Debug("Current site StatServer is up and running, continue with this");
                return;
            }

            // With two children this flips current to the other one; with one child it just marks
            // that child current again.
            tryToswitch();
            current = GetCurrentService();
            if (current != null)
            {

                // Example: preferred was current and stopped. The flip makes dr-peer current, and
                // if dr-peer is started its suspended notifications are resumed, a "Reserved"
                // alert is published and the reopened event is raised.
                if (current.IsStarted) //current StatServer works fine after switch
                {
                    log.DebugFormat("{0} site StatServer is up and running, switch to those", current.isPreferred ? "Preferred" : "DR-peer");

                    // Runs before the alert and the reopened event, so subscribers reacting to
                    // them already receive live values from the new child.
                    resumeAllStatistics(current);

                    // Publishes a public warning through the event aggregator; its single
                    // parameter names the side now in use.
                    aggregator
                        .GetEvent<AlertEvent>()
                        .Publish(new AlertWarning(AlertSection.Public)
                            {
                                Id = "StatisticServer.SwitchoverDR",
                                Target = "Text",
                                Parameters = new object[]
                                    {
                                        (current.isPreferred
                                             ? "Preferred"
                                             : "Reserved")
                                    }
                            });
                    // Calls the relay directly with the new child as sender; the relay forwards it
                    // because that child is now current.
                    StatServer_StatServerConnectionReopened(current, new EventArgs());
                }
                else
                { //Try to switch once again
                    // Flips back before rearming, so the next tick starts from the original child
                    // again. With two children each tick tests both sides until one reports
                    // IsStarted.
                    tryToswitch();
                    TimerCheckDR();
                }
            }
            else
            {
                log.Warn("StatServerServiceDR.checkForDRSwitch: GetCurrentService returned null");
            }
        }

        /// <summary>
        /// Sends a resume for each suspended id, then clears the list. An exception stops the loop
        /// and is logged, and Clear is skipped, so the remaining ids stay listed.
        /// </summary>
        private void resumeAllStatistics(StatServerServiceEx StatDRPeer)
        {
            try
            {
                foreach (int statID in StatDRPeer.suspendedNotifications)
                {
                    resumeNotification(StatDRPeer, statID);
                }

                StatDRPeer.suspendedNotifications.Clear();
            }
            catch (Exception e)
            {
                log.Debug("ERROR in Resume Notifications:" + e);
            }
        }

        /// <summary>
        /// Returns true only if at least one location has a non-empty
        /// "data-center.&lt;location&gt;.location" option in the "interaction-workspace" section
        /// and every such non-empty value is a site IDataCenterHelper reports enabled; one disabled
        /// site rejects the application. Example: locations {A, B}, option
        /// data-center.A.location=S1 and no key for B gives true when S1 is enabled. Missing or
        /// empty options are skipped.
        /// </summary>
        private bool IsStatServerCluster(CfgApplication application, String[] locations)
        {
            if (application != null && application.UserProperties != null)
            {
                if (application.Options.ContainsKey("interaction-workspace"))
                {
                    KeyValueCollection options = application.Options.GetAsKeyValueCollection("interaction-workspace");
                    if (options != null)
                    {
                        IDataCenterHelper dataCenterHelper = container.Resolve<IDataCenterHelper>();
                        bool isClusterAndEnable = false;

                        foreach (string location in locations)
                        {
                            string locationOption = string.Format("data-center.{0}.location", location);
                            if (options.ContainsKey(locationOption))
                            {
                                string site = options.GetAsString(locationOption);
                                if (!String.IsNullOrEmpty(site))
                                {
                                    if (dataCenterHelper.IsEnableLocation(site))
                                    {
                                        isClusterAndEnable = true;
                                        if (log.IsDebugEnabled)
                                        {
                                            log.DebugFormat("[SipCluster] StatServer '{0}' , location {1} is valided ", application.Name, locationOption);
                                        }
                                    }
                                    else
                                    {
                                        if (log.IsDebugEnabled)
                                        {
                                            log.DebugFormat("[SipCluster] StatServer Cluster '{0}' , location {1}({2}) isn't valided ", application.Name, locationOption, site);
                                        }
                                        // A single disabled site ends the check at once, even if
                                        // other locations were already accepted.
                                        return false;
                                    }
                                }
                            }
                        }
                        if (isClusterAndEnable == true)
                        {
                            log.DebugFormat("[SipCluster] Find StatServer '{0}' ", application.Name);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Selects StatServer application from the multiple available by the CME Connections (as IxnWorkspace)
        /// </summary>
        /// <returns>Application of type StatServer that should be used for connection</returns>
        private SortedList<string, CfgApplication> FindStatServerApp()
        {
            // The mode comes from options. With SipClusterDataCenterLocations non-empty, only a
            // PrimaryBackup connection that passes IsStatServerCluster is taken, under
            // sip-cluster. Otherwise, with DR disabled, the first connection becomes preferred and
            // later ones are skipped; with DR enabled, each connection's Site is matched against
            // the DisasterRecoveryPreferred and DisasterRecoveryPeer options.
            SortedList<string, CfgApplication> StatServerList
                = new SortedList<string, CfgApplication>();
            agentTenantDBID = configurationService.WorkingTenant;
            bool DREnabled = CoreOptions.Default.DisasterRecoveryEnabled;
            string localPreferred = CoreOptions.Default.DisasterRecoveryPreferred;
            string localPeer = CoreOptions.Default.DisasterRecoveryPeer;


            ICollection<IConnectionDefinition> connections =
                        configurationService.GetAllConnections(CfgAppType.CFGStatServer);

            // An empty result makes the constructor create no child, so every pass-through member
            // returns null or false.
            if (connections == null || connections.Count == 0)
            {
                if (log.IsErrorEnabled)
                {
                    log.Error("[DisasterRecovery]There are no applications connected to IxnWorkspace application in CME. So, no stat server to be used for statistics!");
                }
                return StatServerList;
            }

            string[] locations = CoreOptions.Default.SipClusterDataCenterLocations;
            Boolean IsDataCenterLocationDefined = false;
            // A null or empty location array selects the non-cluster branches below.
            if (locations != null && locations.Count() > 0) //SipCluster mode
            {
                IsDataCenterLocationDefined = true;
            }

            string preferred = null;

            //First pass - try to find according to defined preferred site
            foreach (IConnectionDefinition connDef in connections)
            {
                CfgApplication connApp = connDef.ReferenceApplication;
                if (IsDataCenterLocationDefined == false) //non SipCluster mode
                {
                    if (DREnabled == false) //single StatServer
                    {
                        #region Add Only One StatServer
                        CfgApplication application = connDef.ReferenceApplication;
                        // Only the first connection is kept in DR-disabled mode; later ones are
                        // logged and skipped.
                        if (StatServerList.Keys.Contains(DR_ROLE_PREFERRED))
                        {
                            log.WarnFormat("StatServer {0} from  Is not part neither Cluster nor DR. Skipped", application.Name, connDef);
                        }
                        else
                        {
                            log.WarnFormat("StatServer {0} Found in DR-Disabled mode from {1}. Considered as Only Server", application.Name, connDef, connDef);
                            StatServerList.Add(DR_ROLE_PREFERRED, application);
                        }
                        #endregion
                    }
                    else //DR enabled
                    {
                        #region Add Preferred (or DR-Peer) according to Site
                        CfgApplication application = connDef.ReferenceApplication;
                        log.DebugFormat("[DisasterRecovery]Traditional StatServer {0} Found in Interaction Workspace's connections from {1}",
                            application.Name, connDef);
                        string site = null;
                        string instanceOption = "";
                        site = connDef.Site;
                        // A connection without a site overwrites any earlier preferred entry
                        // through the indexer, and break ends the scan, so connections after it
                        // are not examined.
                        if (string.IsNullOrEmpty(site))
                        {
                            log.WarnFormat("[DisasterRecovery]StatServer {0} has no configured DR site. Considered as Preferred Server", application.Name);
                            StatServerList[DR_ROLE_PREFERRED] = application;
                            break;
                        }

                        // The peer site is tested before the preferred site. If both options name
                        // the same site, the first connection there becomes dr-peer and the next
                        // one becomes preferred.
                        if (site == localPeer)
                        {
                            // When dr-peer is already filled and preferred is empty, a further
                            // connection on this site skips this block and goes on to the
                            // preferred-site test and then the wrong-site warning.
                            if (!(StatServerList.Keys.Contains(DR_ROLE_PEER)) ||
                                (!string.IsNullOrEmpty(preferred) && preferred.Equals(instanceOption)))
                            {
                                if (string.IsNullOrEmpty(preferred) || preferred.Equals(instanceOption))
                                {
                                    log.ErrorFormat("[DisasterRecovery]StatServer: setting Reserved StatServer {0} on site {1} (instance '{2}')",
                                        application.Name, site, instanceOption);
                                    StatServerList[DR_ROLE_PEER] = application;
                                    continue;
                                }
                                else
                                {
                                    log.ErrorFormat("[DisasterRecovery]StatServer: found not matched Reserved StatServer {0} on site {1} (instance '{2}' != CSProxy instance '{3}')",
                                        application.Name, site, instanceOption != null ? instanceOption : "", preferred != null ? preferred : "''");
                                    if (StatServerList.ContainsKey(DR_ROLE_PEER) && StatServerList[DR_ROLE_PEER] != null)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        log.ErrorFormat("[DisasterRecovery]StatServer: setting Reserved StatServer {0} on site {1} (instance '{2}')",
                                            application.Name, site, instanceOption != null ? instanceOption : "", preferred != null ? preferred : "''");
                                        StatServerList[DR_ROLE_PEER] = application;
                                        continue;
                                    }
                                }
                            }
                        }

                        // The same selection as for the peer, applied to the preferred role.
                        if (site == localPreferred)
                        {
                            if (!(StatServerList.Keys.Contains(DR_ROLE_PREFERRED))
                                || (!string.IsNullOrEmpty(preferred) && preferred.Equals(instanceOption)))
                            {
                                if (string.IsNullOrEmpty(preferred) || preferred.Equals(instanceOption))
                                {
                                    log.ErrorFormat("[DisasterRecovery]StatServer: setting Preferred StatServer {0} on site {1} (instance '{2}')",
                                        application.Name, site, instanceOption);
                                    StatServerList[DR_ROLE_PREFERRED] = application;
                                    continue;
                                }
                                else
                                {
                                    log.ErrorFormat("[DisasterRecovery]StatServer: found not matched Reserved StatServer '{0}' on site '{1}' (instance '{2}' != CSProxy instance '{3}')",
                                        application.Name, site, instanceOption != null ? instanceOption : "", preferred != null ? preferred : "''");
                                    if (StatServerList.ContainsKey(DR_ROLE_PREFERRED) && StatServerList[DR_ROLE_PREFERRED] != null)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        log.ErrorFormat("[DisasterRecovery]StatServer: setting Preferred StatServer {0} on site {1} (instance '{2}')",
                                            application.Name, site, instanceOption != null ? instanceOption : "", preferred != null ? preferred : "''");
                                        StatServerList[DR_ROLE_PREFERRED] = application;
                                        continue;
                                    }
                                }
                            }
                        }

                        // Reached by connections whose site matches neither option, or whose role
                        // is already filled.
                        log.WarnFormat("[DisasterRecovery]StatServer: {0} has wrong configured preferred  site:{1}.Ignored",
                            application.Name, site);
                        #endregion
                    }
                }
                else //SipCluster mode 
                {
                    // Only PrimaryBackup connections can form a cluster, and break keeps at most
                    // one, so Add cannot meet a duplicate key.
                    if (connDef.ConnectionMode == ConnectionMode.PrimaryBackup)
                    {
                        CfgApplication application = connDef.ReferenceApplication;
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("[DisasterRecovery]Cluster StatServer {0} Found in Interaction Workspace's connections from {1} ",
                               application.Name, connDef);
                        }
                        if (this.IsStatServerCluster(application, locations))
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("[DisasterRecovery]StatServer {0} has all locations", application.Name);
                            }
                            log.InfoFormat("[DisasterRecovery]Cluster StatServer {0} is recognized", application.Name);
                            StatServerList.Add(DR_ROLE_SIP_CLUSTER, application);
                            break;
                        }
                    }
                }
            }
            return StatServerList;
        }


        /// <summary>
        /// False for a dbid of 0 or a null collection; otherwise true as soon as any tenant has
        /// that DBID.
        /// </summary>
        private bool ContainsTenant(ICollection<CfgTenant> collection, int dbid)
        {
            if (dbid == 0 || collection == null)
                return false;
            foreach (CfgTenant tenant in collection)
            {
                if (dbid == tenant.DBID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The id is recorded before sending, and the Contains check means a repeat call for the
        /// same id sends nothing. The request goes to the given child, which need not be the
        /// current one.
        /// </summary>
        private void suspendNotification(StatServerServiceEx s, int statID)
        {
            if (!s.suspendedNotifications.Contains(statID))
            {
                s.suspendedNotifications.Add(statID);
                Torravan.Platform.Reporting.Protocols.StatServer.Requests.RequestSuspendNotification request = Torravan.Platform.Reporting.Protocols.StatServer.Requests.RequestSuspendNotification.Create();
                request.StatisticId = statID;
                s.SendMessage(request);
            }
        }

        /// <summary>
        /// Sends only for ids still in the child's suspended list and does not remove them;
        /// resumeAllStatistics clears the list after its loop.
        /// </summary>
        private void resumeNotification(StatServerServiceEx s, int statID)
        {
            log.DebugFormat("Resumed statistic {0} on StatServer {1}", statID, s.StatServerName);
            if (s.suspendedNotifications.Contains(statID))
            {
                RequestResumeNotification request;
                request = RequestResumeNotification.Create();
                request.StatisticId = statID;
                log.DebugFormat("Sending message {0}", request.ToString());
                s.SendMessage(request);
            }
        }

        /// <summary>
        /// With one child, that child is made current. With two, each flag is inverted, so (true,
        /// false) becomes (false, true). Any other count only logs and leaves the flags unchanged.
        /// </summary>
        private void tryToswitch()
        {
            if (StatDRPair.Keys.Count == 1)
            {
                StatDRPair.Values[0].isCurrent = true;
                return;
            }

            if (StatDRPair.Keys.Count == 2)
            {
                foreach (string key in StatDRPair.Keys)
                {
                    StatDRPair[key].isCurrent = !StatDRPair[key].isCurrent;
                }
            }
            else
            {
                log.DebugFormat("DR statistic is not properly defined ");
            }
        }

        /// <summary>
        /// Exposes the current child through the interface, or null when none is current.
        /// </summary>
        public IStatServerService GetCurrentStatServerService()
        {
            return GetCurrentService();
        }

        /// <summary>
        /// Scans in SortedList key order (dr-peer, preferred, sip-cluster under the default string
        /// comparer) and returns the first current child, so if two were flagged current, dr-peer
        /// would be returned.
        /// </summary>
        private StatServerServiceEx GetCurrentService()
        {
            foreach (StatServerServiceEx service in StatDRPair.Values)
            {
                if (service.isCurrent)
                {
                    return service;
                }
            }
            return null;
        }

        /// <summary>
        /// Forwarded only when the sender is the current child, so subscribers see a single
        /// connection's reopenings.
        /// </summary>
        void StatServer_StatServerConnectionReopened(object sender, EventArgs e)
        {
            StatServerServiceEx StatServer = sender as StatServerServiceEx;

            if (StatServer != null && StatServer.isCurrent && this.statisticServerConnectionReopened != null)
            {
                this.statisticServerConnectionReopened(sender, e);
            }
        }

        /// <summary>
        /// Unlike the other relays, this arms the DR timer for every ending connection, current or
        /// not. A check started by a standby dropping returns early when the current child is still
        /// started.
        /// </summary>
        void StatServer_StatServerConnectionEnded(object sender, EventArgs e)
        {
            StatServerServiceEx StatServer = sender as StatServerServiceEx;

            if (StatServer != null && StatServer.isCurrent && this.statisticServerConnectionEnded != null)
            {
                this.statisticServerConnectionEnded(sender, e);
            }
            TimerCheckDR();
        }

        /// <summary>
        /// Forwarded only when the sender is the current child.
        /// </summary>
        void StatServer_StatisticValid(object sender, Torravan.Desktop.Infrastructure.EventArgs<Int32> e)
        {
            StatServerServiceEx StatServer = sender as StatServerServiceEx;

            if (StatServer != null && StatServer.isCurrent && this.statisticValid != null)
            {
                this.statisticValid(sender, e);
            }
        }

        /// <summary>
        /// Forwarded whatever the sender, because OpenStat opens each statistic on every child. For
        /// a non-current sender, notifications for e.ReferenceId are then suspended on that child
        /// until a switch resumes them.
        /// </summary>
        void StatServer_StatisticOpened(object sender, StatOpenedEventArgs e)
        {
            StatServerServiceEx StatServer = sender as StatServerServiceEx;
            if (this.statisticOpened != null)
            {
                this.statisticOpened(sender, e);
            }
            if (StatServer != null)
            {
                if (!StatServer.isCurrent)
                {
                    log.DebugFormat(" Statistic {0} is opened from DR site, Notifications Suspended ", e.StatId);
                    suspendNotification(StatServer, e.ReferenceId);
                }
            }

        }

        /// <summary>
        /// Errors from the standby child are dropped here, not forwarded.
        /// </summary>
        void StatServer_StatisticError(object sender, StatErrorEventArgs e)
        {
            StatServerServiceEx StatServer = sender as StatServerServiceEx;

            if (StatServer != null && StatServer.isCurrent && this.statisticError != null)
            {
                this.statisticError(sender, e);
            }
        }

        /// <summary>
        /// Forwarded only when the sender is the current child.
        /// </summary>
        void StatServer_StatisticInvalid(object sender, Torravan.Desktop.Infrastructure.EventArgs<Int32> e)
        {
            StatServerServiceEx StatServer = sender as StatServerServiceEx;

            if (StatServer != null && StatServer.isCurrent && this.statisticInvalid != null)
            {
                this.statisticInvalid(sender, e);
            }
        }

        /// <summary>
        /// Forwarded only when the sender is the current child.
        /// </summary>
        void StatServer_StatisticClosed(object sender, Torravan.Desktop.Infrastructure.EventArgs<Int32> e)
        {
            StatServerServiceEx StatServer = sender as StatServerServiceEx;

            if (StatServer != null && StatServer.isCurrent && this.statisticClosed != null)
            {
                this.statisticClosed(sender, e);
            }
        }


        /// <summary>
        /// Standby values are dropped, and after a switch resumeAllStatistics turns the new current
        /// child's notifications back on.
        /// </summary>
        void StatServer_StatEventInfo(object sender, Torravan.Desktop.Infrastructure.EventArgs<EventInfo> e)
        {
            StatServerServiceEx StatServer = sender as StatServerServiceEx;

            if (StatServer != null && StatServer.isCurrent && this.statEventInfo != null)
            {
                this.statEventInfo(sender, e);
            }
        }
    }
}
