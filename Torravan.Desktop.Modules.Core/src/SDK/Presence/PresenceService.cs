/*
 * Tracks live presence for agents, agent groups, queues, interaction queues and routing points,
 * and reports each change to callers through one delegate per name. Agent and group statuses come
 * from the monitor service over the stat server channel: the subscribe methods cache the first
 * status returned, and PamServiceEvent refreshes that cache and calls the registered delegate.
 * Queue-like objects are opened as statistics on the stat server, using presence sections read
 * from configuration in the constructor. statServerService_StatEventInfo formats each incoming
 * value and grades it Free, Warning or Error against that section's levels. Subscriptions are
 * counted per name, and the server view and cached entries are released only when an unsubscribe
 * brings the count to zero or below. When the stat server connection reopens on a different
 * channel, every cache and counter is cleared, the new channel is attached and
 * StatServerSwitchedOver is raised.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.StatFormatting;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Services.Model;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;
using Microsoft.Practices.Unity;
using ILogger = Torravan.Platform.Commons.Logging.ILogger;


namespace Torravan.Desktop.Modules.Core.SDK.Presence
{
    /// <summary>
    /// Represents the Presence Services to provide features
    /// </summary>
    public class PresenceService : IPresenceServiceEx, IPresenceService
    {
        /// <summary>
        /// Indicate if we are connected to PresenceServer
        /// </summary>
        private bool connected;

        /// <summary>
        /// Gets the Enterprise Channel to Stat Server configured for Presence Service
        /// </summary>
        public IClientChannel StatServerChannel { get; private set; }
        /// <summary>
        /// Gets the PAM Service
        /// </summary>
        public IMonitorService PamService { get; private set; }
        /// <summary>
        /// Gets a value indicating whether this instance is available.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is available; otherwise, <c>false</c>.
        /// </value>
        public bool IsAvailable { get; private set; }

        /// <summary>
        /// Source of the stat server channel, one-shot and opened statistics, and the statistic
        /// descriptions used for formatting. It stays null if the constructor returns before
        /// resolving it, and the statistic methods check it before use.
        /// </summary>
        private IStatServerService statServerService = null;
        /// <summary>
        /// Occurs when [stat server connection ended].
        /// </summary>
        public event EventHandler StatServerConnectionEnded;
        /// <summary>
        /// Occurs when [stat server connection opened].
        /// </summary>
        public event EventHandler StatServerConnectionOpened;
        /// <summary>
        /// Occurk when statServer Server has switched on backup server
        /// </summary>
        public event EventHandler StatServerSwitchedOver;

        /// <summary>
        /// Kept so ReadConfigPresenceMapping can read named option sections from the application
        /// configuration each time ReadConfig runs.
        /// </summary>
        private IConfigurationService configurationService = null;
        private ILogger logger;

        // Presence configuration
        private PresenceSection defaultQueuePresence;
        /// <summary>
        /// The three default sections are the first section in each metrics list that names no
        /// objects. PresenceSectionByObject falls back to them when a name has no explicit mapping.
        /// </summary>
        private PresenceSection defaultInteractionQueuePresence;
        private PresenceSection defaultRoutingPointPresence;
        /// <summary>
        /// Object name to presence section, one dictionary per object kind, built by
        /// ReadConfigPresenceMapping. They are assigned in the constructor before any early return,
        /// so lookups never meet a null dictionary.
        /// </summary>
        private Dictionary<string, PresenceSection> queuesPresenceMapping;
        private Dictionary<string, PresenceSection> interactionQueuesPresenceMapping;
        private Dictionary<string, PresenceSection> routingPointsPresenceMapping;

        // AgentStatus delegates management
        private Dictionary<string, AgentPresenceMethodDelegate> agentDelegateList = new Dictionary<string, AgentPresenceMethodDelegate>();
        /// <summary>
        /// Holds one delegate per key, so registering again for the same agent or group replaces
        /// the earlier delegate instead of adding a second listener.
        /// </summary>
        private Dictionary<string, AgentGroupPresenceMethodDelegate> agentGroupDelegateList = new Dictionary<string, AgentGroupPresenceMethodDelegate>();
        // ObjStats deleagates management
        private Dictionary<int, ObjStatPresenceMethodDelegate> objStatDelegateList = new Dictionary<int, ObjStatPresenceMethodDelegate>();

        /// <summary>
        /// Tables for opened statistics. The first is keyed by object name and the rest by
        /// GenericStat.StatId, because stat events come back carrying only eventInfo.Tag, which the
        /// event handler looks up here.
        /// </summary>
        private Dictionary<string, GenericStat> objStatsByObjectName = new Dictionary<string, GenericStat>();
        /// <summary>
        /// SubscribeStatObject fills all these StatId tables together and UnsubscribeStatObject
        /// empties them together, so they hold the same keys.
        /// </summary>
        private Dictionary<int, GenericStat> objStatsByStatId = new Dictionary<int, GenericStat>();
        private Dictionary<int, string> objNameByStatId = new Dictionary<int, string>();
        private Dictionary<int, StatisticObjectType> objTypeByStatId = new Dictionary<int, StatisticObjectType>();
        private Dictionary<int, PresenceSection> objPresenceSectionByStatId = new Dictionary<int, PresenceSection>();

        // Statuses
        private Dictionary<string, IMonitorAgentStatus> dicoMonitorAgentStatus = new Dictionary<string, IMonitorAgentStatus>();
        /// <summary>
        /// Status caches per agent id and group id. An entry exists only between a successful
        /// subscribe and the matching final unsubscribe, and PamServiceEvent overwrites an entry
        /// only when its key is already present.
        /// </summary>
        private Dictionary<string, IMonitorAgentGroupStatus> dicoMonitorAgentGroupStatus = new Dictionary<string, IMonitorAgentGroupStatus>();
        /// <summary>
        /// Last graded status per object name. Only the stat event handler writes it, so
        /// GetStatObject serves it only after at least one event has arrived for that object.
        /// </summary>
        private Dictionary<string, ObjectStatisticPresence> dicoMonitorObjStatsStatus = new Dictionary<string, ObjectStatisticPresence>();

        // Management of Stat subscription
        private Dictionary<string, int> dicoNbSubscribePerAgentStatus = new Dictionary<string, int>();
        /// <summary>
        /// Subscriber counts per key. Each subscribe adds one, even when the service is
        /// unavailable, and each unsubscribe removes one. The entry stays in the dictionary at zero
        /// rather than being removed.
        /// </summary>
        private Dictionary<string, int> dicoNbSubscribePerAgentGroupStatus = new Dictionary<string, int>();
        private Dictionary<string, int> dicoNbSubscribePerObjStats = new Dictionary<string, int>();

        /// <summary>
        /// Wires the service in stages and stops at the first missing dependency, so IsAvailable
        /// becomes true only when the monitor service, the stat server service and its channel all
        /// exist.
        /// </summary>
        public PresenceService(IUnityContainer container, ILogger logger, IConfigurationService configService)
        {
            // A child logger gives every message from this class its own source name.
            this.logger = logger.CreateChildLogger("PresenceService");

            configurationService = configService;
            // Configuration is read before any early return, so the presence mappings exist even
            // when the service ends up unavailable. GetStatObject and SubscribeStatObject depend
            // on this.
            ReadConfig();

            // The enterprise service provider is taken from the resolved agent. Without it there
            // is no monitor service, and the service stays unavailable.
            IEnterpriseServiceProvider espObject = container.Resolve<IAgent>().EntrepriseService;

            if (espObject == null)
                return;

            string monitorServiceName = "MonitorService";
            // The monitor service is resolved by its registered name. Agent and group presence go
            // through it.
            PamService = espObject.Resolve<IMonitorService>(monitorServiceName);

            if (PamService == null)
                return;
            // Without a stat server service, or with one that has no server name configured, no
            // handlers are attached and the channel is never set.
            statServerService = container.Resolve<IStatServerService>();

            if (statServerService == null || string.IsNullOrEmpty(statServerService.StatServerName))
                return;
            // The channel service is resolved only so that a missing one stops construction. Its
            // members are not used here.
            string channelServiceName = "channelService";
            IChannelService channelService = espObject.Resolve<IChannelService>(channelServiceName);

            // Both handlers are attached before the channel checks below. Stat events and reopen
            // notifications are therefore still received when construction stops early, and the
            // reopen handler can later attach a channel and set IsAvailable.
            statServerService.StatEventInfo += statServerService_StatEventInfo;
            statServerService.StatServerConnectionReopened += statServerService_StatServerConnectionReopened;

            if (channelService == null)
                return;

            // The channel is owned by the stat server service and only borrowed here. It is added
            // to the monitor service so presence requests and events travel over it.
            StatServerChannel = statServerService.StatServerChannel;
            if (StatServerChannel == null)
                return;

            PamService.AddChannel(StatServerChannel);
            // PamServiceEvent becomes the single callback for every presence event arriving on
            // this channel.
            PamService.RegisterEvents(StatServerChannel, PamServiceEvent);

            // Only reached once every dependency exists. The subscribe and get methods check this
            // flag before calling the monitor service.
            IsAvailable = true;
        }



        /// <summary>
        /// Runs when the stat server connection is reopened. It acts only when the service now
        /// exposes a different channel object, which swaps every piece of state tied to the old
        /// channel.
        /// </summary>
        private void statServerService_StatServerConnectionReopened(object sender, EventArgs e)
        {
            // This is a reference comparison, so a reopen that keeps the same channel object
            // leaves all subscriptions and caches untouched.
            if (statServerService.StatServerChannel != StatServerChannel)
            {
                if (StatServerChannel != null && PamService != null)
                {
                    // The flag is cleared first, so subscribe calls made during the swap only
                    // count and return null instead of using the old channel.
                    IsAvailable = false;
                    try
                    {
                        // A channel that is already disposed is not removed. Any exception during
                        // removal is logged at debug level so the reset can continue.
                        if (!StatServerChannel.IsDisposed)
                        {
                            PamService.RemoveChannel(StatServerChannel);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Debug("StatServerConnectionReopened , Exception", ex);
                    }

                    // All delegates, caches and counters are dropped because they describe views
                    // opened on the old channel. Callers must subscribe again to receive updates,
                    // and GetAgentStatus returns null until they do.
                    agentDelegateList.Clear();
                    agentGroupDelegateList.Clear();
                    objStatDelegateList.Clear();
                    objStatDelegateList.Clear();
                    objStatsByObjectName.Clear();
                    objStatsByStatId.Clear();
                    objNameByStatId.Clear();
                    objTypeByStatId.Clear();
                    objPresenceSectionByStatId.Clear();
                    dicoMonitorAgentStatus.Clear();
                    dicoMonitorAgentGroupStatus.Clear();
                    dicoMonitorObjStatsStatus.Clear();
                    dicoNbSubscribePerAgentStatus.Clear();
                    dicoNbSubscribePerAgentGroupStatus.Clear();
                    dicoNbSubscribePerObjStats.Clear();
                }

                // The new channel is attached the same way the constructor does it. If the stat
                // server service has no channel yet, IsAvailable stays false until a later reopen.
                StatServerChannel = statServerService.StatServerChannel;
                if (StatServerChannel != null)
                {
                    PamService.AddChannel(StatServerChannel);
                    PamService.RegisterEvents(StatServerChannel, PamServiceEvent);
                    IsAvailable = true;
                    // Raised only after the new channel is registered and the flag is set, so
                    // listeners that resubscribe from this event reach a working service.
                    OnStatServerSwitchedOver();
                }
            }
        }

        /// <summary>
        /// Raises StatServerSwitchedOver with empty arguments when at least one handler is
        /// attached.
        /// </summary>
        private void OnStatServerSwitchedOver()
        {
            if (StatServerSwitchedOver != null)
            {
                // Notify the agents, if they need to do something
                StatServerSwitchedOver(this, new EventArgs());
            }

        }

        /// <summary>
        /// The finalizer detaches any handlers on the two connection events. It runs only when the
        /// garbage collector finalizes this instance.
        /// </summary>
        ~PresenceService()
        {
            StatServerConnectionEnded = null;
            StatServerConnectionOpened = null;

        }

        /// <summary>
        /// Gets the status of the agent url specified.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <param name="tenantPwd">The tenant PWD.</param>
        /// <returns>AgentStatus</returns>
        public IMonitorAgentStatus GetAgentStatus(string employeeId, string tenantName, string tenantPwd)
        {
            // Reads only the cache. It does not query the server, so it returns null for an agent
            // that has no active SubscribeAgentStatus, and the cached status is the last one
            // pushed by PamServiceEvent.
            logger.Debug(string.Format("PresenceService.GetAgentStatus({0},{1})", employeeId, tenantName));
            // Note : tenantPwd is never used and it's fine like that
            if (dicoMonitorAgentStatus.ContainsKey(employeeId))
                return dicoMonitorAgentStatus[employeeId];

            return null;
        }

        /// <summary>
        /// Gets the status of the agent url specified.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <param name="apmd">delegate call when status change</param>
        /// <returns>AgentStatus</returns>
        public IMonitorAgentStatus GetAgentStatus(string employeeId, string tenantName, string tenantPwd, AgentPresenceMethodDelegate apmd)
        {
            // Stores the delegate without subscribing or changing the count, and replaces any
            // delegate already stored for this id. PamServiceEvent calls it for any event carrying
            // this agent id until UnsubscribeAgentStatus removes it.
            agentDelegateList[employeeId] = apmd;
            return GetAgentStatus(employeeId, tenantName, tenantPwd);
        }

        /// <summary>
        /// Gets the status of the agent url specified and register to presence service
        /// to always get the current status.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <returns>AgentStatus</returns>
        public IMonitorAgentStatus SubscribeAgentStatus(string employeeId, string tenantName, string tenantPwd, AgentPresenceMethodDelegate apmd)
        {

            try
            {
                string employeeIdKey = employeeId;
                IMonitorAgentStatus agentStatus = null;

                // The count is raised before availability is checked, so a call made while
                // unavailable still needs a matching UnsubscribeAgentStatus. For example, a first
                // call sets the count to 1 and a second call sets it to 2.
                if (dicoNbSubscribePerAgentStatus.ContainsKey(employeeIdKey))
                {
                    dicoNbSubscribePerAgentStatus[employeeIdKey] = dicoNbSubscribePerAgentStatus[employeeIdKey] + 1;
                }
                else
                {
                    dicoNbSubscribePerAgentStatus[employeeIdKey] = 1;
                }

                // When unavailable, the method skips the monitor service and returns null, apart
                // from updating the count.
                if (PamService != null && IsAvailable)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug(string.Format("PresenceService.SubscribeAgentStatus({0},{1})", employeeId, tenantName));
                    }

                    // A null password is turned into an empty string before it is passed to the
                    // monitor service.
                    if (tenantPwd == null) tenantPwd = "";

                    // The latest caller's delegate replaces any earlier one, so only one listener
                    // per agent id is notified.
                    agentDelegateList[employeeIdKey] = apmd;

                    // The server view is opened only once per agent id, by the first subscriber.
                    // Later subscribers receive the cached status and share the same view.
                    if (!dicoMonitorAgentStatus.ContainsKey(employeeIdKey))
                    {
                        // Subscribe is the first parameter if status change and if not, it returns a first status
                        agentStatus = PamService.SubscribePresenceView(StatServerChannel, MonitorObjectType.Agent, employeeId, tenantName, tenantPwd, MonitorNotificationMode.Normal, 0) as IMonitorAgentStatus;
                        // Add is used rather than the indexer because the key was just checked as
                        // absent. The value may be null when the returned status is not an agent
                        // status.
                        dicoMonitorAgentStatus.Add(employeeIdKey, agentStatus);

                        if (logger.IsDebugEnabled)
                        {
                            logger.Debug(string.Format("PamService.SubscribeStatus({0},{1})", employeeId, tenantName));
                        }
                    }
                    else
                    {
                        // A repeat subscriber gets whatever PamServiceEvent last stored, not a
                        // fresh status from the server.
                        agentStatus = dicoMonitorAgentStatus[employeeIdKey];
                    }
                }

                if (logger.IsDebugEnabled)
                {
                    if (agentStatus == null)
                    {
                        logger.Debug(string.Format("Status for {0} is null", employeeId));
                    }
                    else
                    {
                        logger.Debug(string.Format("Status for {0} is {1}", employeeId, agentStatus.Status.ToString()));
                    }
                }
                return agentStatus;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Exception in SubscribeAgentStatus. Exception is {0}", ex.ToString());
                // Any failure, including one from the monitor service, is logged and turned into a
                // null result. The subscriber count has already been raised by then.
                return null;
            }
        }

        /// <summary>
        /// Unsubscribes the agent status.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="tenantName">Name of the tenant.</param>
        public bool UnsubscribeAgentStatus(string employeeId, string tenantName)
        {
            try
            {
                string employeeIdKey = employeeId;
                // The count starts at 0, so an id that was never counted, or whose count is
                // already 0, still goes through the full unsubscribe.
                int clientRef = 0;
                if (dicoNbSubscribePerAgentStatus.ContainsKey(employeeIdKey) && dicoNbSubscribePerAgentStatus[employeeIdKey] > 0)
                {
                    // Worked example: after two subscribes the count is 2. The first unsubscribe
                    // lowers it to 1 and returns false, and the second lowers it to 0 and releases
                    // everything.
                    clientRef = (dicoNbSubscribePerAgentStatus[employeeIdKey] = dicoNbSubscribePerAgentStatus[employeeIdKey] - 1);
                }
                if (clientRef <= 0)
                {
                    // The server view is closed only while available. The local cache and delegate
                    // are still removed either way, so the local state is cleared even without a
                    // channel.
                    if (PamService != null && IsAvailable)
                    {
                        PamService.UnsubscribePresenceView(StatServerChannel, MonitorObjectType.Agent, employeeId, tenantName, MonitorNotificationMode.Normal);
                        logger.Debug(string.Format("PresenceService.UnsubscribeAgentStatus({0},{1})", employeeId, tenantName));
                    }
                    if (dicoMonitorAgentStatus.ContainsKey(employeeIdKey))
                    {
                        dicoMonitorAgentStatus.Remove(employeeIdKey);
                    }
                    // Remove on a missing key simply returns false, so no existence check is
                    // needed here.
                    agentDelegateList.Remove(employeeIdKey);
                    return true;
                }                
                // A false result means other subscribers still hold the view. The cache and
                // delegate stay in place for them.
                logger.Debug("Do not unsubscribe. There are still some subscribers to this stat");
                return false;
            }
            catch (Exception)
            {
                // Exceptions are swallowed and reported only as false, so a false result does not
                // tell the caller whether other subscribers remain.
                return false;
            }
        }

        /// <summary>
        /// Monitor the Pam Message.
        /// </summary>
        /// <param name="message">The message.</param>
        protected void PamServiceEvent(IEnvelope<IMonitorEventStatus> message)
        {
            // Locking on the instance serializes deliveries to this handler. The registered
            // delegates are called while the lock is held.
            lock (this)
            {
                try
                {
                    if (message != null)
                    {
                        // The body is tried as an agent status first and as an agent group status
                        // only when that cast fails.
                        IMonitorAgentStatus monitorAgentStatus = message.Body as IMonitorAgentStatus;
                        // Manage Agent Status changes
                        if (monitorAgentStatus != null)
                        {
                            // Only keys that are already cached are updated, so events for agents
                            // without a subscription do not add entries.
                            if (dicoMonitorAgentStatus.ContainsKey(monitorAgentStatus.AgentID))
                            {
                                dicoMonitorAgentStatus[monitorAgentStatus.AgentID] = monitorAgentStatus;
                            }
                            // The delegate is called even when the agent has no cached entry. This
                            // is how a delegate stored by the four-argument GetAgentStatus gets
                            // notified.
                            if (agentDelegateList.ContainsKey(monitorAgentStatus.AgentID))
                            {
                                agentDelegateList[monitorAgentStatus.AgentID](monitorAgentStatus);
                            }
                        }
                        else
                        {
                            // Manage AgentGroup Status changes
                            var monitorAgentGroupStatus = message.Body as IMonitorAgentGroupStatus;
                            // Group events without a group id are ignored, because the id is the
                            // key for both the cache and the delegate lookup.
                            if (monitorAgentGroupStatus != null && !string.IsNullOrEmpty(monitorAgentGroupStatus.GroupID))
                            {
                                if (dicoMonitorAgentGroupStatus.ContainsKey(monitorAgentGroupStatus.GroupID))
                                {
                                    dicoMonitorAgentGroupStatus[monitorAgentGroupStatus.GroupID] = monitorAgentGroupStatus;
                                }
                                if (logger.IsDebugEnabled)
                                {
                                    logger.DebugFormat("PamServiceEvent: New Status for {0} : {1}", monitorAgentGroupStatus.GroupID, monitorAgentGroupStatus.Status.ToString());
                                }
                                if (agentGroupDelegateList.ContainsKey(monitorAgentGroupStatus.GroupID))
                                {
                                    agentGroupDelegateList[monitorAgentGroupStatus.GroupID](monitorAgentGroupStatus);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message);
                }
            }
        }

        #region AgentGroup Presence

        /// <summary>
        /// Gets the status about specified agent group.
        /// </summary>
        /// <param name="agentGroupName">Name of the agent group.</param>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <param name="tenantPwd">The tenant PWD</param>
        /// <returns></returns>
        public IMonitorAgentGroupStatus GetAgentGroupStatus(string agentGroupName, string tenantName, string tenantPwd)
        {
            // Unlike the subscribe method, this does not touch the subscriber count and opens no
            // lasting view.
            string agentGroupNameKey = agentGroupName;
            if (PamService != null && IsAvailable)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug(string.Format("PresenceService.GetAgentGroupStatus({0},{1})", agentGroupName, tenantName));
                }
                if (tenantPwd == null) tenantPwd = "";
                // A subscribed group is answered from the cache, which PamServiceEvent keeps
                // current, without a server round trip.
                if (dicoMonitorAgentGroupStatus.ContainsKey(agentGroupNameKey))
                    return dicoMonitorAgentGroupStatus[agentGroupNameKey];

                // For a group that is not subscribed, PeekStatus asks once for the current status.
                // The result is returned without being cached.
                var evtStatus =
                    PamService.PeekStatus(StatServerChannel, MonitorObjectType.AgentGroup, agentGroupName, tenantName, tenantPwd);
                if (logger.IsDebugEnabled)
                {
                    logger.Debug(string.Format("PamService.PeekStatus({0},{1})", agentGroupName, tenantName));
                }
                // Event received?
                if (evtStatus != null && evtStatus.Body != null)
                {
                    // The as-cast gives null when the body is a different status type, and that
                    // null is returned to the caller.
                    var monitorAgentGroupStatus = evtStatus.Body as IMonitorAgentGroupStatus;
                    if (logger.IsDebugEnabled)
                    {
                        if (monitorAgentGroupStatus == null)
                        {
                            logger.Debug(string.Format("Status for {0} : null", agentGroupName));
                        }
                        else
                        {
                            logger.Debug(string.Format("Status for {0} : {1}", agentGroupName, monitorAgentGroupStatus.Status.ToString()));
                        }
                    }
                    return monitorAgentGroupStatus;
                }
            }
            // Null is returned when the service is unavailable or the peek brought back no body.
            return null;
        }

        /// <summary>
        /// Gets the status about specified agent group, and register to presence 
        /// service to always get the current status. 
        /// </summary>
        /// <param name="agentGroupName">Name of the agent group.</param>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <param name="agpmd">agpmd.</param>
        /// <returns></returns>
        public IMonitorAgentGroupStatus GetAndSubscribeAgentGroupStatus(string agentGroupName, string tenantName, string tenantPwd, AgentGroupPresenceMethodDelegate agpmd)
        {
            try
            {
                string agentGroupNameKey = agentGroupName;
                IMonitorAgentGroupStatus agentGroupStatus = null;

                // Counted per group name before availability is checked, the same way as for
                // agents, so every call needs a matching UnsubscribeAgentGroupStatus.
                if (dicoNbSubscribePerAgentGroupStatus.ContainsKey(agentGroupNameKey))
                {
                    dicoNbSubscribePerAgentGroupStatus[agentGroupNameKey] = dicoNbSubscribePerAgentGroupStatus[agentGroupNameKey] + 1;
                }
                else
                {
                    dicoNbSubscribePerAgentGroupStatus[agentGroupNameKey] = 1;
                }
                // When unavailable, the count is still raised and null is returned.
                if (PamService != null && IsAvailable)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug(string.Format("PresenceService.SubscribeAgentStatus({0},{1})", agentGroupName, tenantName));
                    }

                    if (tenantPwd == null) tenantPwd = "";

                    // One delegate per group name, and the latest caller replaces any earlier one.
                    agentGroupDelegateList[agentGroupNameKey] = agpmd;

                    // The first subscriber opens the group view and caches the initial status.
                    // Later subscribers share that view and get the cached value.
                    if (!dicoMonitorAgentGroupStatus.ContainsKey(agentGroupNameKey))
                    {
                        // Subscribe is the first parameter if status change and if not, it returns a first status
                        agentGroupStatus = PamService.SubscribePresenceView(StatServerChannel, MonitorObjectType.AgentGroup, agentGroupName, tenantName, tenantPwd, MonitorNotificationMode.Normal, 0) as IMonitorAgentGroupStatus;
                        dicoMonitorAgentGroupStatus.Add(agentGroupNameKey, agentGroupStatus);

                        if (logger.IsDebugEnabled)
                        {
                            logger.Debug(string.Format("PamService.SubscribeStatus({0},{1})", agentGroupName, tenantName));
                        }
                    }
                    else
                    {
                        // The cached value is whatever PamServiceEvent last stored for this group.
                        agentGroupStatus = dicoMonitorAgentGroupStatus[agentGroupNameKey];
                    }
                }

                if (logger.IsDebugEnabled)
                {
                    if (agentGroupStatus == null)
                    {
                        logger.Debug(string.Format("Status for {0} is null", agentGroupName));
                    }
                    else
                    {
                        logger.Debug(string.Format("Status for {0} is {1}", agentGroupName, agentGroupStatus.Status.ToString()));
                    }
                }
                // The result can be null if the returned status was not a group status, or if the
                // service was unavailable.
                return agentGroupStatus;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Exception in GetAndSubscribeAgentGroupStatus. Exception is {0}", ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Unsubscribes the agent group status.
        /// </summary>
        /// <param name="agentGroupName">Name of the agent group.</param>
        /// <param name="tenantName">Name of the tenant.</param>
        public bool UnsubscribeAgentGroupStatus(string agentGroupName, string tenantName)
        {
            try
            {
                string agentGroupNameKey = agentGroupName;
                int clientRef = 0;
                // The count starts at 0, so a group that was never counted is treated as the last
                // subscriber and released.
                if (dicoNbSubscribePerAgentGroupStatus.ContainsKey(agentGroupNameKey) && dicoNbSubscribePerAgentGroupStatus[agentGroupNameKey] > 0)
                {
                    clientRef = (dicoNbSubscribePerAgentGroupStatus[agentGroupNameKey] = dicoNbSubscribePerAgentGroupStatus[agentGroupNameKey] - 1);
                }
                // For example, with three subscribers the first two calls return false, and the
                // third releases the view, the cache entry and the delegate.
                if (clientRef <= 0)
                {
                    if (PamService != null && IsAvailable)
                    {
                        PamService.UnsubscribePresenceView(StatServerChannel, MonitorObjectType.AgentGroup, agentGroupName, tenantName, MonitorNotificationMode.Normal);
                        logger.DebugFormat("PresenceService.UnsubscribeAgentGroupStatus({0},{1}", agentGroupName, tenantName);
                    }
                    if (dicoMonitorAgentGroupStatus.ContainsKey(agentGroupNameKey))
                    {
                        dicoMonitorAgentGroupStatus.Remove(agentGroupNameKey);
                    }
                    // The delegate is removed even when the view could not be closed because the
                    // service was unavailable.
                    agentGroupDelegateList.Remove(agentGroupNameKey);
                    return true;
                }                
                logger.Debug("PresenceService.UnsubscribeAgentGroupStatus: Do not unsubscribe for this stat; there are still some subscribers on it");
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region StatObjects(Queue, RouitingPoint Presence)

        /// <summary>
        /// Evaluate the status according of the stat value, warning level and error level
        /// </summary>
        /// <param name="dblValue">stat value</param>
        /// <param name="warningLevel">warning level</param>
        /// <param name="errorLevel">Error level</param>
        /// <returns></returns>
        public ObjectStatisticPresenceStatus EvaluateStatus(double dblValue, double warningLevel, double errorLevel)
        {
            // No configuration for the gauge color => nothing to check
            // So always on a green level
            if (warningLevel == errorLevel && errorLevel == 0)
                return ObjectStatisticPresenceStatus.Free;

            // Test in increasing order
            if (warningLevel <= errorLevel)
            {
                // Increasing scale, where higher is worse. With warning 5 and error 10, a value of
                // 3 is Free, 7 is Warning, and 10 or more is Error. If both levels are 5, a value
                // below 5 is Free and 5 or more is Error, so Warning never occurs.
                if (dblValue < warningLevel)
                {
                    return ObjectStatisticPresenceStatus.Free;
                }
                // The error level is tested on or above the threshold, so a value exactly at the
                // error level counts as Error, not Warning.
                if (dblValue >= errorLevel)
                {
                    return ObjectStatisticPresenceStatus.Error;
                }
                // Only values in the half-open range from warning up to, but not including, error
                // reach this line.
                return ObjectStatisticPresenceStatus.Warning;
            }

            // Test in decreasing order
            if (dblValue > warningLevel)
            {
                // Decreasing scale, where lower is worse, used when warning is above error. With
                // warning 50 and error 20, a value of 60 is Free, 30 is Warning, and 20 or less is
                // Error.
                return ObjectStatisticPresenceStatus.Free;
            }
            // Here a value exactly at the error level is also Error, and a value exactly at the
            // warning level is Warning, because the Free test is strict.
            if (dblValue <= errorLevel)
            {
                return ObjectStatisticPresenceStatus.Error;
            }

            // Values above the error level and at or below the warning level end here.
            return ObjectStatisticPresenceStatus.Warning;
        }

        /// <summary>
        /// Gets the queue status.
        /// </summary>
        /// <param name="queueName">Name of the queue.</param>
        /// <returns></returns>
        public ObjectStatisticPresence GetQueueStatus(string queueName, string tenantName, string tenantPwd)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug(string.Format("PresenceService.GetQueueStatus({0},{1})", queueName, tenantName));
            }
            // Voice queues use the Queue object type, which selects the queue presence sections.
            return GetStatObject(queueName, tenantName, tenantPwd, StatisticObjectType.Queue);
        }

        /// <summary>
        /// Gets the interaction queue status.
        /// </summary>
        /// <param name="queueName">Name of the queue.</param>
        /// <returns></returns>
        public ObjectStatisticPresence GetInteractionQueueStatus(string queueName, string tenantName, string tenantPwd)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug(string.Format("PresenceService.GetInteractionQueueStatus({0},{1})", queueName, tenantName));
            }
            // Interaction queues use the StagingArea object type, which selects the interaction
            // queue presence sections.
            return GetStatObject(queueName, tenantName, tenantPwd, StatisticObjectType.StagingArea);
        }

        /// <summary>
        /// Subscribes the queue status.
        /// </summary>
        /// <param name="queueName">Name of the queue.</param>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <param name="tenantPwd">The tenant PWD.</param>
        /// <param name="qpmd">The qpmd.</param>
        public void SubscribeQueueStatus(string queueName, string tenantName, string tenantPwd, ObjStatPresenceMethodDelegate qpmd)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug(string.Format("PresenceService.SubscribeQueueStatus({0},{1})", queueName, tenantName));
            }
            // The type only chooses the configuration. Counting and caching in SubscribeStatObject
            // are keyed by name alone, so objects of different kinds with the same name share
            // them.
            SubscribeStatObject(queueName, tenantName, tenantPwd, StatisticObjectType.Queue, qpmd);
        }

        /// <summary>
        /// Unsubscribes the queue status.
        /// </summary>
        /// <param name="queueName">Name of the queue.</param>
        /// <returns></returns>
        public bool UnsubscibeQueueStatus(string queueName)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug(string.Format("PresenceService.UnsubscibeQueueStatus({0})", queueName));
            }
            // Only the name is passed, so this call lowers the same counter as any other
            // subscription made under that name, whatever its kind.
            return UnsubscribeStatObject(queueName);
        }

        /// <summary>
        /// Subscribes the interaction queue status.
        /// </summary>
        /// <param name="queueName">Name of the queue.</param>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <param name="tenantPwd">The tenant PWD.</param>
        /// <param name="qpmd">The qpmd.</param>
        public void SubscribeInteractionQueueStatus(string queueName, string tenantName, string tenantPwd, ObjStatPresenceMethodDelegate qpmd)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug(string.Format("PresenceService.SubscribeInteractionQueueStatus({0},{1})", queueName, tenantName));
            }
            SubscribeStatObject(queueName, tenantName, tenantPwd, StatisticObjectType.StagingArea, qpmd);
        }

        /// <summary>
        /// Unsubscribes the interaction queue status.
        /// </summary>
        /// <param name="queueName">Name of the queue.</param>
        /// <returns></returns>
        public bool UnsubscibeInteractionQueueStatus(string queueName)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug(string.Format("PresenceService.UnsubscibeInteractionQueueStatus({0})", queueName));
            }
            // Uses the same name-keyed release as the queue and routing point variants.
            return UnsubscribeStatObject(queueName);
        }

        /// <summary>
        /// Gets the routing point status.
        /// </summary>
        /// <param name="routingPointName">Name of the routing point.</param>
        /// <returns></returns>
        public ObjectStatisticPresence GetRoutingPointStatus(string routingPointName, string tenantName, string tenantPwd)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug(string.Format("PresenceService.GetRoutingPointStatus({0},{1})", routingPointName, tenantName));
            }
            // Routing points use the RoutePoint type, which selects the routing point presence
            // sections.
            return GetStatObject(routingPointName, tenantName, tenantPwd, StatisticObjectType.RoutePoint);
        }

        /// <summary>
        /// Subscribes the routing point status.
        /// </summary>
        /// <param name="routingPointName">Name of the routing point.</param>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <param name="tenantPwd">The tenant PWD.</param>
        /// <param name="rpmd">The rpmd.</param>
        public void SubscribeRoutingPointStatus(string routingPointName, string tenantName, string tenantPwd, ObjStatPresenceMethodDelegate rpmd)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug(string.Format("PresenceService.SubscribeRoutingPointStatus({0},{1})", routingPointName, tenantName));
            }
            SubscribeStatObject(routingPointName, tenantName, tenantPwd, StatisticObjectType.RoutePoint, rpmd);
        }

        /// <summary>
        /// Unsubscribes the routing point status.
        /// </summary>
        /// <param name="routingPointName">Name of the routing point.</param>
        /// <returns></returns>
        public bool UnsubscribeRoutingPointStatus(string routingPointName)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug(string.Format("PresenceService.UnsubscribeRoutingPointStatus({0})", routingPointName));
            }
            // Releases by name only, the same as the queue unsubscribe methods.
            return UnsubscribeStatObject(routingPointName);
        }

        /// <summary>
        /// Gets the stat object status.
        /// </summary>
        /// <param name="objName">Name of the obj.</param>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <param name="tenantPwd">The tenant PWD.</param>
        /// <param name="sot">The sot.</param>
        /// <returns></returns>
        public ObjectStatisticPresence GetStatObject(string objName, string tenantName, string tenantPwd, StatisticObjectType sot)
        {
            // An empty or null name returns null, not the Undefined status built below.
            ObjectStatisticPresence status = new ObjectStatisticPresence();
            
            if (string.IsNullOrEmpty(objName))
                return null;

            // Find the statistic name from the configuration 
            string statisticName = PresenceStatisticNameByObject(objName, sot);
            // Both levels are 0 when no section applies, which EvaluateStatus treats as always
            // Free.
            double warningLevel = PresenceWarningLevelByObject(objName, sot);
            double errorLevel = PresenceErrorLevelByObject(objName, sot);

            // Get from stat server
            if (dicoMonitorObjStatsStatus.ContainsKey(objName))
                return dicoMonitorObjStatsStatus[objName];

            // This default is returned whenever the server cannot be queried, no statistic is
            // configured, or the query gives no event.
            status.StatisticStatus = ObjectStatisticPresenceStatus.Undefined;
            status.StatisticFormatedText = "";

            if (statServerService != null && statServerService.IsStarted)
            {
                // A name with no statistic name in its section, or no section at all, returns
                // Undefined with empty text.
                if (String.IsNullOrEmpty(statisticName))
                    return status;

                PresenceSection sectionSAT = PresenceSectionByObject(objName, sot);
                if (sectionSAT != null)
                {
                    // A section can map the object name to a different server object id. In that
                    // case the request uses that id and the section's object type instead of the
                    // name and the requested type.
                    string statObjectId = sectionSAT.AssociatedObjectId(objName);
                    if (!string.IsNullOrEmpty(statObjectId))
                    {
                        sot = sectionSAT.AssociatedObjectType;
                    }
                    else
                    {
                        // Without a mapped id, the object is requested under its own name and the
                        // requested type.
                        statObjectId = objName;
                    }
                    GenericStat genericStat = new GenericStat(tenantName, tenantPwd, statObjectId,
                                                              statisticName, sot, "", "", "", "");
                    // A one-shot query. Nothing is opened or cached, so repeated calls query the
                    // server again until a subscription fills the cache.
                    EventInfo eventInfo = statServerService.GetStat(genericStat);
                    if (eventInfo != null)
                    {
                        // The text is formatted before the value is parsed, so a value that is not
                        // numeric still produces text while the status stays Undefined.
                        status.StatisticFormatedText = FormatStatisticText(sectionSAT.StatisticText, eventInfo, genericStat);
                        try
                        {
                            // The invariant culture makes a decimal point parse the same way on
                            // every machine locale. A parse failure is swallowed and leaves the
                            // status Undefined.
                            double dblValue = Double.Parse(eventInfo.StringValue, System.Globalization.CultureInfo.InvariantCulture);
                            status.StatisticStatus = EvaluateStatus(dblValue, warningLevel, errorLevel);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// Subscribes the stat object.
        /// </summary>
        /// <param name="objName">Name of the obj.</param>
        /// <param name="tenantName">Name of the tenant.</param>
        /// <param name="tenantPwd">The tenant PWD.</param>
        /// <param name="sot">The sot.</param>
        /// <param name="ospmd">The ospmd.</param>
        public void SubscribeStatObject(string objName, string tenantName, string tenantPwd, StatisticObjectType sot, ObjStatPresenceMethodDelegate ospmd)
        {
            // Find the statistic name from the configuration 
            string statisticName = PresenceStatisticNameByObject(objName, sot);

            // Counted before any check, including the empty-name and missing-statistic exits
            // below, so every call must be matched by UnsubscribeStatObject to bring the count
            // back to zero.
            if (dicoNbSubscribePerObjStats.ContainsKey(objName))
            {
                dicoNbSubscribePerObjStats[objName] = dicoNbSubscribePerObjStats[objName] + 1;
            }
            else
            {
                dicoNbSubscribePerObjStats[objName] = 1;
            }

            // If the stat server service is missing or not started, nothing is opened and the
            // delegate is not stored. Only the count changes.
            if (statServerService != null && statServerService.IsStarted)
            {
                if (String.IsNullOrEmpty(objName)) return;

                // Once an event has filled the status cache for this name, the call adds nothing,
                // and the delegate already stored for the stat keeps receiving events.
                if (!dicoMonitorObjStatsStatus.ContainsKey(objName))
                {
                    if (String.IsNullOrEmpty(statisticName)) return;

                    // The statistic is opened only for the first subscriber of a name. Later ones
                    // only replace the delegate, in the else branch.
                    if (!objStatsByObjectName.ContainsKey(objName))
                    {
                        PresenceSection sectionSAT = PresenceSectionByObject(objName, sot);
                        // A missing section gives an empty id, so the object falls back to its own
                        // name and the requested type.
                        string statObjectId = sectionSAT != null? sectionSAT.AssociatedObjectId(objName) : string.Empty;
                        StatisticObjectType sotFinal = sot;
                        if (!string.IsNullOrEmpty(statObjectId))
                        {
                            sotFinal = sectionSAT.AssociatedObjectType;
                        }
                        else
                        {
                            statObjectId = objName;
                        }
                        // The tenant, object id, statistic name and object type describe the
                        // statistic to the server. The four trailing empty strings are passed
                        // through unchanged.
                        GenericStat genericStat = new GenericStat(tenantName, tenantPwd, statObjectId,
                                                                  statisticName, sotFinal, "", "", "", "");
                        try
                        {
                            // Every table is filled before the statistic is opened, so an event
                            // that arrives right after OpenStat already finds its delegate, name
                            // and type through eventInfo.Tag.
                            objStatDelegateList[genericStat.StatId] = ospmd;
                            objStatsByObjectName[objName] = genericStat;
                            objStatsByStatId[genericStat.StatId] = genericStat;
                            objNameByStatId[genericStat.StatId] = objName;
                            // The requested type is stored rather than sotFinal, so later
                            // configuration lookups for this stat use the kind the caller asked
                            // for, not the associated object's type.
                            objTypeByStatId[genericStat.StatId] = sot;
                            objPresenceSectionByStatId[genericStat.StatId] = sectionSAT;
                        }
                        catch (ArgumentException ex)
                        {
                            logger.Error("ArgumentException in SubscribeStatObject().", ex);
                            return;
                        }
                        catch (NotSupportedException ex)
                        {
                            logger.Error("NotSupportedException in SubscribeStatObject().", ex);
                            return;
                        }

                        try
                        {
                            // The started state is checked again just before opening. A
                            // ProtocolException is logged and the tables stay filled, so a later
                            // unsubscribe can still clear them.
                            if (statServerService.IsStarted)
                                statServerService.OpenStat(genericStat, StatisticInterval.GrowingWindow, 10);
                        }
                        catch (ProtocolException ex)
                        {
                            logger.Error("ProtocolException in SubscribeStatObject().", ex);
                        }
                    }
                    else
                    {                        
                        // Repeat subscriber before the first event: the stored GenericStat is
                        // reused and its delegate is replaced, so only the latest callback is
                        // notified.
                        GenericStat genericStat = objStatsByObjectName[objName];
                        if (genericStat != null)
                        {
                            if (objStatDelegateList.ContainsKey(genericStat.StatId))
                                objStatDelegateList[genericStat.StatId] = ospmd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes the stat object.
        /// </summary>
        /// <param name="objName">Name of the obj.</param>
        /// <returns></returns>
        public bool UnsubscribeStatObject(string objName)
        {
            int clientRef = 0;
            // The count starts at 0, so a name without a positive count goes straight to release.
            if (dicoNbSubscribePerObjStats.ContainsKey(objName) && dicoNbSubscribePerObjStats[objName] > 0)
            {
                clientRef = (dicoNbSubscribePerObjStats[objName] = dicoNbSubscribePerObjStats[objName] - 1);
            }
            // For example, after two subscribes the first call lowers the count to 1, logs and
            // returns false, and the second lowers it to 0 and closes the stat.
            if (clientRef <= 0)
            {
                // A name that was counted but never opened, for example because the server was not
                // started, returns false even when its count reaches zero.
                if (objStatsByObjectName.ContainsKey(objName))
                {
                    try
                    {
                        GenericStat genericStat = objStatsByObjectName[objName];
                        if (genericStat != null)
                        {
                            // CloseStat runs before the tables are cleared. If it throws a
                            // ProtocolException, everything stays in place and false is returned.
                            if (statServerService.IsStarted)
                                statServerService.CloseStat(genericStat);
                            if (objStatDelegateList.ContainsKey(genericStat.StatId))
                                objStatDelegateList.Remove(genericStat.StatId);
                            if (objStatsByStatId.ContainsKey(genericStat.StatId))
                                objStatsByStatId.Remove(genericStat.StatId);
                            if (objNameByStatId.ContainsKey(genericStat.StatId))
                                objNameByStatId.Remove(genericStat.StatId);
                            if (objTypeByStatId.ContainsKey(genericStat.StatId))
                                objTypeByStatId.Remove(genericStat.StatId);
                            if (objPresenceSectionByStatId.ContainsKey(genericStat.StatId))
                                objPresenceSectionByStatId.Remove(genericStat.StatId);
                        }
                        // The name entry and the cached status are removed last, after the StatId
                        // tables, so a failed close leaves the object fully registered.
                        objStatsByObjectName.Remove(objName);
                        if (dicoMonitorObjStatsStatus.ContainsKey(objName))
                            dicoMonitorObjStatsStatus.Remove(objName);
                        return true;
                    }
                    catch (ProtocolException ex)
                    {
                        logger.Error("ProtocolException in UnsubscribeStatObject().", ex);
                        return false;
                    }
                    catch (ArgumentException ex)
                    {
                        logger.Error("ArgumentException in UnsubscribeStatObject().", ex);
                        return false;
                    }
                    catch (NotSupportedException ex)
                    {
                        logger.Error("NotSupportedException in UnsubscribeStatObject().", ex);
                        return false;
                    }
                }
            }
            else
            {
                logger.Debug("Do not unsubscribe. There are still some subscribers to this stat");
            }
            // Reached when other subscribers remain, or when no opened statistic exists for this
            // name.
            return false;
        }

        /// <summary>
        /// Returns the value placeholder found in the text
        /// </summary>
        /// <param name="text"></param>
        /// <returns>The placeholder from "{0" up to the closing '}'; empty if it was not found. </returns>
        private String FormatInText(String text)
        {
            // Finds the first placeholder for argument zero, with or without a format. For "Wait
            // {0:mm:ss} now" the start index is 5 and the closing brace is at 13, giving 13 - 5 +
            // 1 = 9 characters, "{0:mm:ss}".
            string retVal = string.Empty;
            int indexStart = text.IndexOf("{0");
            if (indexStart >= 0)
            {
                // The closing brace is searched from two characters after the start, so for "{0}"
                // it is found immediately. Text with "{0" and no closing brace gives an empty
                // result.
                int indexEnd = text.IndexOf("}", indexStart + 2);
                if (indexEnd > 0)
                {
                    retVal = text.Substring(indexStart, indexEnd - indexStart + 1);
                }
            }

            return retVal;

        }

        /// <summary>
        /// Returns formated statistic text which calling stat server.
        /// The only format specificity for Presence is {0} replaced by value. 
        /// </summary>
        /// <param name="statText">format text which will be translated</param>
        /// <param name="eventInfo">eventInfo of stat</param>
        /// <returns></returns>
        private string FormatStatisticText(string statText, EventInfo eventInfo, GenericStat stat)
        {
            // If no branch replaces it, the configured text is returned unchanged. This also
            // happens for a value format that none of the cases handle.
            string retVal = statText;
            // An empty placeholder means the value is put in front of the text. Otherwise the text
            // itself is used as the format string.
            var inText = FormatInText(statText);
            // The statistic's description is looked up by name to learn how its value is
            // formatted. It is fetched before the try block, so this lookup is not covered by the
            // catch below.
            StatisticDescription presenceStatisticDescription = (StatisticDescription)this.statServerService.Statistics[stat.StatisticName];

            try
            {
                if (presenceStatisticDescription != null)
                {
                    // The value format is also copied onto the GenericStat that was passed in, as
                    // a side effect on the caller's object.
                    stat.StatValueFormat = presenceStatisticDescription.statValueFormat;
                    switch (presenceStatisticDescription.statValueFormat)
                    {
                        case StatisticValueFormat.DateTime:
                        case StatisticValueFormat.Duration:
                            // Both date-time and duration values are treated as a number of
                            // seconds and shown as a clock time.
                            int i = eventInfo.IntValue;
                            String s = eventInfo.StringValue;// IntValue may return 0 for a large value that StringValue gives in exponent notation, e.g. 1.34688E+09
                            // The fallback parse runs only when the integer is 0 and the string
                            // contains an exponent. Its result is cut to a whole Int32, and any
                            // parse failure leaves the value at 0.
                            if (i == 0 && s != null && s.IndexOf("e", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                try
                                {
                                    Single f = Single.Parse(s, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);
                                    i = (Int32)f;// Sometimes value returned from Stat server might be in a float format e.g. 1.3468814E+09
                                }
                                catch
                                {
                                }
                            }

                            // Splits seconds into hours, minutes and seconds, e.g. 3725 gives hours =
                            // 1, secondsAfterHours = 125, minutes = 2, seconds = 5, i.e. 01:02:05.
                            int hours = i / 3600;
                            int secondsAfterHours = i - hours * 3600;
                            int minutes = secondsAfterHours / 60;
                            int seconds = secondsAfterHours - minutes * 60;

                            // A TimeSpan turned into DateTime ticks gives a time on the first day,
                            // so the HH, mm and ss date formats can be applied to it.
                            TimeSpan timeSpan = new TimeSpan(hours, minutes, seconds);
                            DateTime time = new DateTime(timeSpan.Ticks);
                            
                            if (!string.IsNullOrEmpty(inText))
                            {
                                // A bare "{0}" gets a fixed clock format. For 125 seconds, hours
                                // is 0, so "Wait {0}" becomes "Wait 02:05". For 3725 seconds it
                                // becomes "Wait 01:02:05".
                                if (inText == "{0}")//mm:ss
                                {
                                    var formatString = hours > 0 ? "{0:HH:mm:ss}" : "{0:mm:ss}";
                                    string minSec = string.Format(formatString, time);
                                    retVal = string.Format(statText, minSec);
                                }
                                else
                                {
                                    try
                                    {
                                        // Any other placeholder, such as "{0:HH:mm}", formats the
                                        // DateTime directly with the configured format. An invalid
                                        // format string logs an error and shows the localized
                                        // configuration-error text.
                                        retVal = string.Format(statText, time);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        logger.ErrorFormat("stat '{2}' Configuration Error '{0}', Exception {1}", statText, ex.Message, stat.StatisticName);
                                        retVal = Tomers.WPF.Localization.LanguageDictionary.Current.TranslateFormat("Statistic.Configuration.Error", "Text");
                                    }
                                }
                            }
                            else
                            {
                                // Without a placeholder, the time goes in front of the text. For
                                // example, 3725 seconds with the text "in queue" gives "01:02:05
                                // in queue".
                                if (hours > 0)
                                {
                                    retVal = string.Format("{0:HH:mm:ss} {1}", time, statText);
                                }
                                else
                                {
                                    retVal = string.Format("{0:mm:ss} {1}", time, statText);
                                }
                            }
                            break;

                        case StatisticValueFormat.Number:
                            // Number values are formatted from the raw string value and then
                            // placed into the text, or put in front of it.
                            String value = Torravan.Desktop.Infrastructure.StatFormatting.Formatting.FormatDoubleValue(eventInfo.StringValue);
                            if (!string.IsNullOrEmpty(inText))
                            {
                                retVal = string.Format(statText, value);
                            }
                            else
                            {
                                // With the text "calls" and a formatted value of 12, the result is
                                // "12 calls".
                                retVal = string.Format("{0} {1}", value, statText);
                            }
                            break;

                        case StatisticValueFormat.Percentage:
                            String percentageValue = Torravan.Desktop.Infrastructure.StatFormatting.Formatting.FormatDoubleValue(eventInfo.StringValue);
                            if (!string.IsNullOrEmpty(inText))
                            {
                                try
                                {
                                    // Only an exact "{0}" gets a percent sign, so "Busy {0}" with
                                    // 42 becomes "Busy 42%". A formatted placeholder such as
                                    // "{0:F1}" is left without a percent sign.
                                    statText = statText.Replace("{0}", "{0}%");
                                    retVal = string.Format(statText, percentageValue);
                                }
                                catch (System.Exception ex)
                                {
                                    logger.ErrorFormat("stat '{2}' Configuration Error '{0}', Exception {1}", statText, ex.Message, stat.StatisticName);
                                    retVal = Tomers.WPF.Localization.LanguageDictionary.Current.TranslateFormat("Statistic.Configuration.Error", "Text");
                                }
                            }
                            else
                            {
                                // Without a placeholder, the value and percent sign go in front of
                                // the text, for example "42% busy".
                                retVal = string.Format("{0}% {1}", percentageValue, statText);
                            }
                            break;

                        case StatisticValueFormat.Status:
                            // Status-format statistics return this fixed text immediately,
                            // skipping the configured text completely.
                            return "Status value format";
                    }
                }
                else
                {
                    // A statistic without a description is formatted like a number.
                    string value = Formatting.FormatDoubleValue(eventInfo.StringValue);
                    if (!string.IsNullOrEmpty(inText))
                    {
                        retVal = string.Format(statText, value);
                    }
                    else
                    {
                        retVal = string.Format("{0} {1}", value, statText);
                    }
                }
            }
            catch (Exception)
            {
                // Any other formatting failure gives the configured text prefixed with
                // "Exception", so callers always receive a string.
                retVal = string.Format("Exception {0}", statText);
            }

            return retVal;
        }

        /// <summary>
        /// Callback when Stat Event Info is issue by StatServer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void statServerService_StatEventInfo(object sender, Torravan.Desktop.Infrastructure.EventArgs<Torravan.Platform.Reporting.Protocols.StatServer.Events.EventInfo> e)
        {
            // The status starts as Free with empty text, and the delegate receives it unchanged if
            // any step below fails.
            ObjectStatisticPresence status = new ObjectStatisticPresence();
            status.StatisticStatus = ObjectStatisticPresenceStatus.Free;
            status.StatisticFormatedText = "";
            
            Torravan.Platform.Reporting.Protocols.StatServer.Events.EventInfo eventInfo = e.Value;
            // Events are matched to subscriptions through eventInfo.Tag, so events for stats not
            // opened by SubscribeStatObject are ignored.
            if (eventInfo != null && objStatDelegateList.ContainsKey(eventInfo.Tag))
            {
                try
                {
                    GenericStat stat = this.objStatsByStatId[eventInfo.Tag];
                    // The value is parsed before anything is formatted, so a value that is not
                    // numeric skips both formatting and caching, and the delegate still gets Free
                    // with empty text.
                    double dblValue = Double.Parse(eventInfo.StringValue, System.Globalization.CultureInfo.InvariantCulture);
                    if (stat != null)
                    {
                        // Text and levels are looked up again from configuration using the stored
                        // name and requested type, so they follow the mappings as of the latest
                        // ReadConfig.
                        StatisticObjectType statObjectType = objTypeByStatId[eventInfo.Tag];
                        string objectName = objNameByStatId[eventInfo.Tag];
                        string statText = PresenceStatisticTextByObject(objectName, statObjectType);
                        status.StatisticFormatedText = FormatStatisticText(statText, eventInfo, stat);
                        status.StatisticStatus = EvaluateStatus(dblValue, PresenceWarningLevelByObject(objectName, statObjectType), PresenceErrorLevelByObject(objectName, statObjectType));
                        // Storing the status here is what makes GetStatObject and
                        // SubscribeStatObject treat the object as live from now on.
                        dicoMonitorObjStatsStatus[objectName] = status;                        
                    }
                }
                catch
                { }

                // The delegate is called outside the try, so an exception thrown by the
                // subscriber's callback is not swallowed here.
                objStatDelegateList[eventInfo.Tag](status);
            }
        }

        /// <summary>
        /// Get presence section by object name and object type
        /// </summary>
        /// <param name="objectName">Name of object. E.g. "Queue0"</param>
        /// <param name="sot">Stat object type</param>
        /// <returns>Returns presence section or null if not found. </returns>
        PresenceSection PresenceSectionByObject(String objectName, StatisticObjectType sot)
        {
            // An explicit mapping wins over the default section. For example, with "Queue0" mapped
            // to section A and default D, "Queue0" gets A and "Queue9" gets D. Without a default,
            // "Queue9" gets null.
            PresenceSection presence = null;

            // Only the queue, staging area and route point types have configuration. Every other
            // type falls through and returns null.
            switch (sot)
            {
                case StatisticObjectType.Queue:
                    if (queuesPresenceMapping.ContainsKey(objectName))
                    {
                        presence = queuesPresenceMapping[objectName];
                    }
                    else if (defaultQueuePresence != null)
                    {
                        presence = defaultQueuePresence;
                    }
                    break;

                case StatisticObjectType.StagingArea:
                    if (interactionQueuesPresenceMapping.ContainsKey(objectName))
                    {
                        presence = interactionQueuesPresenceMapping[objectName];
                    }
                    else if (defaultInteractionQueuePresence != null)
                    {
                        presence = defaultInteractionQueuePresence;
                    }
                    break;

                case StatisticObjectType.RoutePoint:
                    if (routingPointsPresenceMapping.ContainsKey(objectName))
                    {
                        presence = routingPointsPresenceMapping[objectName];
                    }
                    else if (defaultRoutingPointPresence != null)
                    {
                        presence = defaultRoutingPointPresence;
                    }
                    break;
            }

            return presence;
        }

        /// <summary>
        /// Gives an empty string when no section applies, which GetStatObject and
        /// SubscribeStatObject treat as "nothing to monitor".
        /// </summary>
        string PresenceStatisticNameByObject(String objectName, StatisticObjectType sot)
        {
            string result = string.Empty;
            PresenceSection section = PresenceSectionByObject(objectName, sot);
            if (section != null)
                result = section.StatisticName;
            return result;
        }

        /// <summary>
        /// Gives 0 when no section applies. Together with an error level of 0, this makes
        /// EvaluateStatus always return Free.
        /// </summary>
        double PresenceWarningLevelByObject(String objectName, StatisticObjectType sot)
        {
            double result = 0;
            PresenceSection section = PresenceSectionByObject(objectName, sot);
            if (section != null)
                result = section.WarningLevel;
            return result;
        }
        double PresenceErrorLevelByObject(String objectName, StatisticObjectType sot)
        {
            double result = 0;
            PresenceSection section = PresenceSectionByObject(objectName, sot);
            if (section != null)
                result = section.ErrorLevel;
            return result;
        }

        /// <summary>
        /// Gives an empty string when no section applies, so FormatStatisticText then shows only
        /// the value.
        /// </summary>
        string PresenceStatisticTextByObject(String objectName, StatisticObjectType sot)
        {
            string result = string.Empty;
            PresenceSection section = PresenceSectionByObject(objectName, sot);
            if (section != null)
                result = section.StatisticText;
            return result;
        }

        /// <summary>
        /// Builds the name-to-section map for one object kind from a comma-separated list of option
        /// section names, and returns the default section through the out parameter.
        /// </summary>
        private Dictionary<string, PresenceSection> ReadConfigPresenceMapping(String presenceMetrics, out PresenceSection defaultSection)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("ReadConfigPresenceMapping(metrics '{0}') in",
                                   presenceMetrics);
            }

            // The default is reset first, so it stays null when the list is empty or no section
            // qualifies.
            defaultSection = null;
            Dictionary<string, PresenceSection> presenceMapping = new Dictionary<string, PresenceSection>();

            if (string.IsNullOrEmpty(presenceMetrics))
            {
                logger.Debug("ReadConfigPresenceMapping: option of presence metric is empty");
            }
            else
            {                
                // Names are used exactly as split, with any surrounding spaces, when the option
                // sections are looked up.
                string[] names = presenceMetrics.Split(new char[] { ',' } );
                foreach (string name in names)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("ReadConfigPresenceMapping: presence section '{0}'", name);
                    }
                    // A name that does not resolve to a key-value section is logged as a warning
                    // and skipped, and the remaining names are still processed.
                    KeyValueCollection section = configurationService.MyApplication.Options[name] as KeyValueCollection;
                    if (section == null)
                    {
                        if (logger.IsWarnEnabled)
                        {
                            logger.WarnFormat("ReadConfigPresenceMapping: presence section '{0}' not found in configuration", name);
                        }
                    }
                    else
                    {
                        PresenceSection presenceSection = new PresenceSection(section, logger);

                        // The first section that lists no objects becomes the default. A later
                        // section with no objects falls into the else branch, adds no keys, and so
                        // has no effect.
                        if (presenceSection.ObjectIds.Count == 0 && defaultSection == null)
                        {
                            if (logger.IsDebugEnabled)
                            {
                                logger.DebugFormat("ReadConfigPresenceMapping: presence section '{0}'is default section. List of objects is empty", name);
                            }
                            defaultSection = presenceSection;
                        }
                        else
                        {
                            foreach (String key in presenceSection.ObjectIds.Keys)
                            {
                                // The first section listing an object keeps it. For example, with
                                // "A,B" where A lists Q1 and B lists Q1 and Q2, Q1 maps to A and
                                // Q2 maps to B.
                                if (!presenceMapping.ContainsKey(key))
                                    presenceMapping.Add(key, presenceSection);
                            }
                        }
                    
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("ReadConfigPresenceMapping: presence section '{0}' StatisticName = {1}", name, presenceSection.StatisticName);
                            logger.DebugFormat("ReadConfigPresenceMapping: presence section '{0}' StatisticText = {1}", name, presenceSection.StatisticText);
                            logger.DebugFormat("ReadConfigPresenceMapping: presence section '{0}' WarningLevel = {1}", name, presenceSection.WarningLevel);
                            logger.DebugFormat("ReadConfigPresenceMapping: presence section '{0}' ErrorLevel = {1}", name, presenceSection.ErrorLevel);
                            logger.DebugFormat("ReadConfigPresenceMapping: presence section '{0}' ObjectIds = {1}", name, presenceSection.ObjectIds);
                        }
                    }
                }
            }

            if (logger.IsDebugEnabled)
            {
                logger.Debug("ReadConfigPresenceMapping() out");
            }

            return presenceMapping;
        }

        /// <summary>
        /// Replaces all three mappings and defaults with new dictionaries. Statistics that are
        /// already open keep the GenericStat built from the old settings, while later lookups by
        /// name use the new ones.
        /// </summary>
        public void ReadConfig()
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("PresenceService.ReadConfig");
            }

            // Each object kind gets its own metrics option, so queues, interaction queues and
            // routing points are configured independently.
            queuesPresenceMapping = ReadConfigPresenceMapping(PresenceOptions.Default.QueuePresenceMetrics, out defaultQueuePresence);
            interactionQueuesPresenceMapping = ReadConfigPresenceMapping(PresenceOptions.Default.InteractionQueuePresenceMetrics, out defaultInteractionQueuePresence);
            routingPointsPresenceMapping = ReadConfigPresenceMapping(PresenceOptions.Default.RoutingPointPresenceMetrics, out defaultRoutingPointPresence);
        }

        /// <summary>
        /// Gets the presence statistic text for an object. 
        /// </summary>
        /// <param name="objName">Name of the object. </param>
        /// <param name="objType">Type of the object.</param>
        /// <returns>Stat text from configuration</returns>
        public string ObjectPresenceStatisticText(string objName, StatisticObjectType objType)
        {
            // Uses the same explicit-then-default lookup as PresenceSectionByObject. It returns an
            // empty string, not null, when nothing matches or the type is not handled.
            string statText = string.Empty;
            switch (objType)
            {
                case StatisticObjectType.Queue:
                    if (queuesPresenceMapping.ContainsKey(objName))
                    {
                        statText = queuesPresenceMapping[objName].StatisticText;
                    }
                    else if (defaultQueuePresence != null)
                    {
                        statText = defaultQueuePresence.StatisticText;
                    }
                    break;

                case StatisticObjectType.StagingArea:
                    if (interactionQueuesPresenceMapping.ContainsKey(objName))
                    {
                        statText = interactionQueuesPresenceMapping[objName].StatisticText;
                    }
                    else if (defaultInteractionQueuePresence != null)
                    {
                        statText = defaultInteractionQueuePresence.StatisticText;
                    }
                    break;

                case StatisticObjectType.RoutePoint:
                    if (routingPointsPresenceMapping.ContainsKey(objName))
                    {
                        statText = routingPointsPresenceMapping[objName].StatisticText;
                    }
                    else if (defaultRoutingPointPresence != null)
                    {
                        statText = defaultRoutingPointPresence.StatisticText;
                    }
                    break;
            }
            return statText;
        }

        /// <summary>
        /// Returns default statistic text for queue.
        /// </summary>
        public string QueuePresenceStatisticText
        {
            get
            {
                // Unlike ObjectPresenceStatisticText, this property returns null, not an empty
                // string, when no default queue section was configured.
                if (null == defaultQueuePresence)
                    return null;

                return defaultQueuePresence.StatisticText;
            }
        }

        /// <summary>
        /// Returns default statistic text for interaction queue.
        /// </summary>
        public string InteractionQueuePresenceStatisticText
        {
            get
            {
                if (null == defaultInteractionQueuePresence)
                    return null;

                return defaultInteractionQueuePresence.StatisticText;
            }
        }

        /// <summary>
        /// Returns default statistic text for routing point.
        /// </summary>
        public string RoutingPointPresenceStatisticText
        {
            get
            {
                if (null == defaultRoutingPointPresence)
                    return null;

                return defaultRoutingPointPresence.StatisticText;
            }
        }

        #endregion

    }
}
