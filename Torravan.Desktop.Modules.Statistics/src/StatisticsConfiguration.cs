/*
 * Builds and maintains the agent's statistic subscriptions. KPI definitions and call-center object
 * statistics are read from named sections of the application options, placed into main-view and
 * gadget-view lists, and opened on the stat server through IStatServerService. Two name-keyed
 * Hashtables hold the definitions currently in use, and two stat-id-keyed Hashtables route server
 * events (opened, info, error) back to the owning KPI or statistic. The public Update and Reload
 * methods recompute the lists under lockStats and work out what to close and what to open. They
 * hand those lists to a background thread that takes lockStatsSubscribing, closes stats first,
 * then opens new ones one at a time with a configured pause. Info and error events are moved onto
 * the WPF dispatcher before values are written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Statistics.CallCenterStatistics;
using Torravan.Desktop.Modules.Statistics.KPIs;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Reporting.Protocols.StatServer;
using System.Globalization;
using Microsoft.Practices.Unity;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.StatFormatting;

namespace Torravan.Desktop.Modules.Statistics
{
    /// <summary>
    /// The view lists exposed here are mostly emptied and refilled in place by the Update methods,
    /// so a consumer holding a list reference sees new contents. The Reload methods also assign a
    /// new list when the option is non-empty.
    /// </summary>
    public class StatisticsConfiguration : IStatisticsConfiguration
    {
        /// <summary>
        /// Expanded queue ids, with placeholders resolved by AnalyseListObjectIds. A queue-type
        /// call-center statistic uses them when its own section has no object-id. GetStatistics and
        /// ReloadCallCenterStatistics refresh them.
        /// </summary>
        internal List<string> queueIds;
        /// <summary>
        /// Expanded routing point ids. A ROUTEPOINT-type call-center statistic uses them when its
        /// section has no object-id. They are refreshed at the same points as queueIds.
        /// </summary>
        internal List<string> routingPointIds;

        /// <summary>
        /// Ordered KPIs for the main view. It stays null when the KPI task is not granted or no
        /// KPIs are configured at start. The Update methods create it if it is still null.
        /// </summary>
        public List<KPIs.KPI> KPIsInMainView { get; private set; }

        /// <summary>
        /// May hold the same KPI instances as KPIsInMainView, because gadget reading first looks in
        /// the name table. The Update methods rely on this shared identity when deciding whether a
        /// removed KPI is still shown in the other view.
        /// </summary>
        public List<KPIs.KPI> KPIsInGadgetView { get; private set; }

        /// <summary>
        /// Flattened main-view call-center statistics. One option name can contribute several
        /// entries, one per resolved object id, each with its own Position.
        /// </summary>
        public List<CallCenterStatistics.CallCenterStatistic> CCStatsInMainView { get; private set; }

        /// <summary>
        /// Gadget-view call-center entries. Like the gadget KPIs, they can be the same instances as
        /// main-view entries when both views name the same option.
        /// </summary>
        public List<CallCenterStatistics.CallCenterStatistic> CCStatsInGadgetView { get; private set; }

        /// <summary>
        /// Copy of the agent's groups taken in the constructor. ReadKPI passes it to
        /// InitGroupResult, SubscribeKPI opens one group stat per entry, and AnalyseObjectId reads
        /// route DNs from it. It stays null if the constructor returns early.
        /// </summary>
        public List<CfgAgentGroup> AgentGroupsForAgent { get; private set; }



        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IConfigurationService configurationService;
        private readonly IAgent agent;
        private readonly IStatServerService statSession;
        /// <summary>
        /// Employee id of the agent, captured once in the constructor together with the tenant name
        /// and password below. All three go into every GenericStat, and they stay null when the
        /// constructor exits before reaching them.
        /// </summary>
        private string agentEmployeeId;

        private string agentTenantName;

        private string agentTenantPassword;

        /// <summary>
        /// Maps an option name to the KPI for every KPI currently wanted by either view. A name
        /// present here is reused instead of being read and subscribed again.
        /// </summary>
        private Hashtable KPIsHashtableByKPIName = new Hashtable();

        /// <summary>
        /// Maps a stat id to its KPI, filled by SubscribeKPI for the agent stat and each group
        /// stat. Event handlers use it to find the KPI, and the unsubscribe paths remove an id
        /// before closing its stat.
        /// </summary>
        private Hashtable KPIsHashtableByStatId = new Hashtable();

        /// <summary>
        /// Maps an option name to the whole list of CallCenterStatistic entries read for it. A
        /// gadget or update pass can then reuse an expanded group intact.
        /// </summary>
        private Hashtable CCStatsHashtableByCCStatName = new Hashtable();

        /// <summary>
        /// Maps a stat id to the single CallCenterStatistic that owns it. An entry is added whether
        /// or not the stat was actually opened on the server.
        /// </summary>
        private Hashtable CCStatsHashtableByStatId = new Hashtable();


        /// <summary>
        /// Guards the lists and hashtables while the Update and Reload methods rebuild them. It is
        /// also taken around each open and close, so those never interleave with a rebuild.
        /// </summary>
        private object lockStats;

        /// <summary>
        /// Serialises the background subscribe threads, so one batch of closes and paced opens
        /// finishes before the next starts. The Update and Reload methods never take it, so they
        /// wait at most for a single open, not a whole batch.
        /// </summary>
        private object lockStatsSubscribing;

        /// <summary>
        /// Queue and routing point ids seen at the previous ReloadCallCenterStatistics, compared
        /// with freshly expanded ids to decide whether a reload is needed. They start empty and
        /// GetStatistics does not set them, so the first reload compares against empty lists.
        /// </summary>
        List<string> prevQueueIds = new List<string>();
        List<string> prevRoutingPointIds = new List<string>();

        /// <summary>
        /// When a stat server is named, reads all definitions synchronously and starts the initial
        /// subscription on its own thread. Any early return leaves the view lists null, the
        /// hashtables empty and no stat server handler attached.
        /// </summary>
        public StatisticsConfiguration(IUnityContainer container, ILogger log, IAgent agent, IConfigurationService configurationService,
            IConfigManager configManager, IStatServerService statServerService)
        {
            this.container = container;
            this.statSession = statServerService;
            this.agent = agent;
            // Child logger used by every method after construction.
            this.log = log.CreateChildLogger("StatisticsConfiguration");
            if (log.IsDebugEnabled)
            {
                this.log.Debug("StatisticsConfiguration()");
            }
            this.configurationService = configurationService;

            lockStats = new object();
            lockStatsSubscribing = new object();

            // A non-null value under the STOP context's InProgress key means logout has begun.
            // Construction stops before options are loaded, so no statistics are opened during
            // shutdown.
            IContextManager contextManager = container.Resolve<IContextManager>();
            Object logoutObject = contextManager.GetContext("STOP", "InProgress");
            if (logoutObject != null)
            {
                if (log.IsInfoEnabled)
                {
                    log.Info("StatisticsConfiguration is aborted, logout of application is in progress");
                }
                return;
            }

            // StatisticsOptions is initialised from the config manager before GetStatistics and
            // the subscription thread make their StatisticsOptions.Default lookups.
            StatisticsOptions.CreateInstance(configManager);

            // Without a configuration person there is no employee id to subscribe agent statistics
            // for, so construction stops after logging.
            if (agent == null || agent.ConfPerson == null)
            {
                log.Error("ConfPerson is null, it is not possible to determine EmployeeID of agent");
                return;
            }
            this.agentEmployeeId = agent.ConfPerson.EmployeeID;
            this.agentTenantName = agent.Tenant.Name;
            this.agentTenantPassword = agent.Tenant.Password;

            // The groups are copied into a list owned by this class. Later enumeration in ReadKPI,
            // SubscribeKPI and AnalyseObjectId then works on this list rather than on the agent's
            // collection.
            AgentGroupsForAgent = new List<CfgAgentGroup>();
            foreach (CfgAgentGroup group in agent.AgentGroupsForAgent)
            {
                AgentGroupsForAgent.Add(group);
            }

            // An empty stat server name means nothing is read and no handlers are attached. Every
            // Update and Reload method later tests the same name and does no work.
            if (!string.IsNullOrEmpty(this.statSession.StatServerName))
            {
                GetStatistics();

                // The initial opens are paced with sleeps, so they run on a separate thread
                // instead of blocking construction. GetStatistics has already filled the
                // hashtables this thread copies.
                var thread = new Thread(SubscribeStatistics);
                thread.Start();
            }
        }


        /// <summary>
        /// Attaches the stat server handlers and fills the view lists and name hashtables from the
        /// options. The order matters: main KPIs, then queue and routing point id expansion, then
        /// main call-center statistics, then gadget items that reuse main items by name. Nothing is
        /// opened here; SubscribeStatistics later opens whatever ends up in the name tables.
        /// </summary>
        private void GetStatistics()
        {
            KeyValueCollection appOptions = configurationService.MyApplication.Options;

            // Handlers are attached before the subscription thread starts, so events for the first
            // opened stats find a handler.
            this.statSession.StatisticOpened += new EventHandler<StatOpenedEventArgs>(statSession_StatisticOpened);
            this.statSession.StatisticClosed += new EventHandler<Desktop.Infrastructure.EventArgs<int>>(statSession_StatisticClosed);
            this.statSession.StatEventInfo += new EventHandler<Desktop.Infrastructure.EventArgs<Torravan.Platform.Reporting.Protocols.StatServer.Events.EventInfo>>(statSession_StatEventInfo);
            this.statSession.StatisticError += new EventHandler<StatErrorEventArgs>(statSession_StatisticError);

            // Each view section is read only when its task permission is granted. Otherwise its
            // list property stays null.
            if (Desktop.Modules.Core.CoreOptions.Default.Task["InteractionWorkspace.KPI.canUse"] )
            {
                string[] displayedKpis = StatisticsOptions.Default.DisplayedKPIs;
                if (displayedKpis != null && displayedKpis.Length > 0)
                {
                    this.KPIsInMainView = new List<KPIs.KPI>();
                    // Position counts only KPIs that were read successfully, so a missing or
                    // nameless section leaves no gap. With options [A, X, B] where X has no
                    // section, A gets 0 and B gets 1.
                    int position = 0;
                    foreach (string kpiName in displayedKpis)
                    {
                        KPIs.KPI kpi = ReadKPI(appOptions, kpiName, position);
                        if (kpi != null)
                        {
                            position++;
                            this.KPIsInMainView.Add(kpi);
                            KPIsHashtableByKPIName[kpiName] = kpi;
                        }
                    }
                }
            }

            // The ids must be expanded before the call-center statistics below, because
            // ReadCallCenterStatistic falls back to queueIds and routingPointIds for sections
            // without an object-id.
            string[] ids = StatisticsOptions.Default.QueueIdsForStatistics;
            queueIds = AnalyseListObjectIds(ids);
            ids = StatisticsOptions.Default.RoutingPointIdsForStatistics;
            routingPointIds = AnalyseListObjectIds(ids);

            if (Desktop.Modules.Core.CoreOptions.Default.Task["InteractionWorkspace.ObjectStatistics.canUse"])
            {
                string[] displayedStatistics = StatisticsOptions.Default.DisplayedStatistics;
                if (displayedStatistics != null && displayedStatistics.Length > 0)
                {
                    this.CCStatsInMainView = new List<CallCenterStatistics.CallCenterStatistic>();
                    // Position is passed by reference and advances once per object id, so
                    // positions run across groups. If A expands to three ids and B to one, A gets
                    // 0 to 2 and B gets 3.
                    int position = 0;
                    foreach (string ccStatName in displayedStatistics)
                    {
                        IList<CallCenterStatistics.CallCenterStatistic> ccStats = ReadCallCenterStatistic(appOptions, ccStatName, ref position);
                        if (ccStats != null && ccStats.Count > 0)
                        {
                            foreach (CallCenterStatistics.CallCenterStatistic ccStat in ccStats)
                            {
                                this.CCStatsInMainView.Add(ccStat);
                            }

                            // The name keeps the whole group, so a later gadget pass or update can
                            // reuse it intact.
                            CCStatsHashtableByCCStatName[ccStatName] = ccStats;
                        }
                    }
                }
            }

            if (Desktop.Modules.Core.CoreOptions.Default.Task["InteractionWorkspace.GadgetStatistics.canUse"])
            {
                string[] displayedGadgetKpis = StatisticsOptions.Default.GadgetDisplayedKPIs;
                if (displayedGadgetKpis != null && displayedGadgetKpis.Length > 0)
                {
                    this.KPIsInGadgetView = new List<KPIs.KPI>();
                    int position = 0;
                    foreach (string kpiName in displayedGadgetKpis)
                    {
                        KPIs.KPI kpi;
                        // A KPI already read for the main view is reused as the same instance, so
                        // it is subscribed once and both views show its values. Its Position stays
                        // the one from the main view, while the gadget counter still advances.
                        if (KPIsHashtableByKPIName.ContainsKey(kpiName))
                        {
                            kpi = KPIsHashtableByKPIName[kpiName] as KPIs.KPI;
                        }
                        else
                        {
                            kpi = ReadKPI(appOptions, kpiName, position);
                        }

                        if (kpi != null)
                        {
                            position++;
                            this.KPIsInGadgetView.Add(kpi);
                            KPIsHashtableByKPIName[kpiName] = kpi;
                        }
                    }
                }

                string[] displayedCCStatistics = StatisticsOptions.Default.GadgetDisplayedCallCenterStatistics;
                if (displayedCCStatistics != null && displayedCCStatistics.Length > 0)
                {
                    this.CCStatsInGadgetView = new List<CallCenterStatistics.CallCenterStatistic>();
                    int position = 0;
                    foreach (string ccStatName in displayedCCStatistics)
                    {
                        IList<CallCenterStatistics.CallCenterStatistic> ccStats = null;
                        // A reused group keeps its main-view positions and does not advance
                        // position here. Only newly read groups take gadget positions from this
                        // counter.
                        if (CCStatsHashtableByCCStatName.ContainsKey(ccStatName))
                        {
                            ccStats = CCStatsHashtableByCCStatName[ccStatName] as List<CallCenterStatistics.CallCenterStatistic>;
                        }
                        else
                        {
                            ccStats = ReadCallCenterStatistic(appOptions, ccStatName, ref position);
                        }

                        if (ccStats != null && ccStats.Count > 0)
                        {
                            foreach (CallCenterStatistics.CallCenterStatistic ccStat in ccStats)
                            {
                                this.CCStatsInGadgetView.Add(ccStat);
                            }

                            CCStatsHashtableByCCStatName[ccStatName] = ccStats;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Brings the main KPI list in line with the current DisplayedKPIs option without touching
        /// KPIs that stay configured. Example: main [A, B], option [B, C], gadget empty. A is
        /// queued for closing and dropped from the name table, B is reused and repositioned to 0,
        /// and C is read at position 1 and queued for opening. Closing and opening then run on a
        /// background thread.
        /// </summary>
        public void UpdateKPIStatistics()
        {
            lock (lockStats)
            {
                if (!string.IsNullOrEmpty(this.statSession.StatServerName))
                {
                    if (Desktop.Modules.Core.CoreOptions.Default.Task["InteractionWorkspace.KPI.canUse"])
                    {
                        KeyValueCollection appOptions = configurationService.MyApplication.Options;
                        string[] displayedKpis = StatisticsOptions.Default.DisplayedKPIs;
                        List<KPIs.KPI> kpisToUnsubscribe = new List<KPIs.KPI>();
                        List<KPIs.KPI> kpisToSubscribe = new List<KPIs.KPI>();
                        // A KPI leaves the name table only when neither the new option nor the
                        // gadget view still shows it. A KPI still in the gadget view keeps both
                        // its subscription and its cache entry.
                        if (KPIsInMainView != null)
                        {
                            if (displayedKpis != null  && displayedKpis.Length > 0)
                            {
                                foreach (KPIs.KPI kpi in this.KPIsInMainView)
                                {
                                    if (!displayedKpis.Contains(kpi.Name))
                                    {
                                        if ((KPIsInGadgetView == null) || !KPIsInGadgetView.Contains(kpi))
                                        {
                                            kpisToUnsubscribe.Add(kpi);

                                            // REMOVE THIS KPI FROM HASHTABLE
                                            if (KPIsHashtableByKPIName.Contains(kpi.Name))
                                            {
                                                KPIsHashtableByKPIName.Remove(kpi.Name);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // An empty or missing option releases every main KPI that is not
                                // shared with the gadget view.
                                foreach (KPIs.KPI kpi in this.KPIsInMainView)
                                {
                                    if ((KPIsInGadgetView == null) || !KPIsInGadgetView.Contains(kpi))
                                    {
                                        kpisToUnsubscribe.Add(kpi);
                                        // REMOVE THIS KPI FROM HASHTABLE
                                        if (KPIsHashtableByKPIName.Contains(kpi.Name))
                                        {
                                            KPIsHashtableByKPIName.Remove(kpi.Name);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.KPIsInMainView = new List<KPIs.KPI>();
                        }

                        // CLEAR THE MAIN LIST
                        this.KPIsInMainView.Clear();


                        if (displayedKpis != null && displayedKpis.Length > 0)
                        {
                            int position = 0;
                            foreach (string kpiName in displayedKpis)
                            {
                                KPIs.KPI kpi;
                                if (KPIsHashtableByKPIName.ContainsKey(kpiName))
                                {
                                    kpi = KPIsHashtableByKPIName[kpiName] as KPIs.KPI;
                                    if (kpi != null)
                                    {
                                        // A reused KPI gets its position from the new option order
                                        // and is not subscribed again.
                                        kpi.Position = position;
                                    }
                                }
                                else
                                {
                                    // Only names missing from the name table are read, so only
                                    // these new KPIs are queued for opening.
                                    kpi = ReadKPI(appOptions, kpiName, position);
                                    if (kpi != null)
                                    {
                                        kpisToSubscribe.Add(kpi);
                                    }
                                }

                                if (kpi != null)
                                {
                                    position++;
                                    this.KPIsInMainView.Add(kpi);
                                    KPIsHashtableByKPIName[kpiName] = kpi;
                                }
                            }
                        }

                        // The background thread reads slot 0 as KPIs to close and slot 1 as KPIs
                        // to open. Both lists are built here under lockStats and are only iterated
                        // by the thread.
                        IList parameters = new ArrayList();
                        parameters.Add(kpisToUnsubscribe);
                        parameters.Add(kpisToSubscribe);
                        
                        // The thread starts while lockStats is still held. It first takes
                        // lockStatsSubscribing, then waits for this method to release lockStats
                        // before closing anything.
                        Thread thread = new Thread(UpdateKPIStatisticsSubscribing);
                        thread.Start(parameters);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds every KPI from scratch. All KPIs in the name table are queued for closing,
        /// fresh KPI objects are read for the main and gadget views, and every KPI in the rebuilt
        /// table is queued for opening. Unlike UpdateKPIStatistics, unchanged KPIs are also closed
        /// and reopened, so edits to an existing section take effect.
        /// </summary>
        public void ReloadKPIStatistics()
        {
            lock (lockStats)
            {
                if (!string.IsNullOrEmpty(this.statSession.StatServerName))
                {
                    KeyValueCollection appOptions = configurationService.MyApplication.Options;
                    List<KPIs.KPI> kpisToUnsubscribe = new List<KPIs.KPI>();
                    List<KPIs.KPI> kpisToSubscribe = new List<KPIs.KPI>();
                    if (KPIsHashtableByKPIName.Count > 0)
                    {
                        foreach (DictionaryEntry pair in KPIsHashtableByKPIName)
                        {
                            KPIs.KPI kpi = pair.Value as KPIs.KPI;
                            if (kpi != null)
                            {
                                kpisToUnsubscribe.Add(kpi);
                            }
                        }

                        // The name table is emptied before reading, so the gadget pass below can
                        // only reuse KPIs read during this call.
                        KPIsHashtableByKPIName.Clear();
                    }

                    // When the KPI task is not granted, the main list is left as it was even
                    // though its KPIs are queued for closing.
                    if (Desktop.Modules.Core.CoreOptions.Default.Task["InteractionWorkspace.KPI.canUse"])
                    {
                        string[] displayedKpis = StatisticsOptions.Default.DisplayedKPIs;

                        // CLEAR THE MAIN LIST
                        if (this.KPIsInMainView != null)
                        {
                            this.KPIsInMainView.Clear();
                        }

                        if (displayedKpis != null && displayedKpis.Length > 0)
                        {
                            this.KPIsInMainView = new List<KPIs.KPI>();
                            int position = 0;
                            foreach (string kpiName in displayedKpis)
                            {
                                KPIs.KPI kpi = ReadKPI(appOptions, kpiName, position);
                                if (kpi != null)
                                {
                                    position++;
                                    this.KPIsInMainView.Add(kpi);
                                    KPIsHashtableByKPIName[kpiName] = kpi;
                                }
                            }
                        }
                    }

                    if (Desktop.Modules.Core.CoreOptions.Default.Task["InteractionWorkspace.GadgetStatistics.canUse"])
                    {
                        string[] displayedGadgetKpis = StatisticsOptions.Default.GadgetDisplayedKPIs;

                        // CLEAR THE TAB LIST
                        if (this.KPIsInGadgetView != null)
                        {
                            this.KPIsInGadgetView.Clear();
                        }

                        if (displayedGadgetKpis != null && displayedGadgetKpis.Length > 0)
                        {
                            this.KPIsInGadgetView = new List<KPIs.KPI>();
                            int position = 0;
                            foreach (string kpiName in displayedGadgetKpis)
                            {
                                KPIs.KPI kpi;
                                // Shares the instance just read for the main view, so a KPI shown
                                // in both views appears once in the table and is opened once.
                                if (KPIsHashtableByKPIName.ContainsKey(kpiName))
                                {
                                    kpi = KPIsHashtableByKPIName[kpiName] as KPIs.KPI;
                                }
                                else
                                {
                                    kpi = ReadKPI(appOptions, kpiName, position);
                                }

                                if (kpi != null)
                                {
                                    position++;
                                    this.KPIsInGadgetView.Add(kpi);
                                    KPIsHashtableByKPIName[kpiName] = kpi;
                                }
                            }
                        }
                    }

                    // Every KPI left in the table is queued for opening, covering both views once
                    // each.
                    if (KPIsHashtableByKPIName.Count > 0)
                    {
                        foreach (DictionaryEntry pair in KPIsHashtableByKPIName)
                        {
                            KPIs.KPI kpi = pair.Value as KPIs.KPI;
                            if (kpi != null)
                            {
                                kpisToSubscribe.Add(kpi);
                            }
                        }
                    }

                    IList parameters = new ArrayList();
                    parameters.Add(kpisToUnsubscribe);
                    parameters.Add(kpisToSubscribe);

                    Thread thread = new Thread(UpdateKPIStatisticsSubscribing);
                    thread.Start(parameters);
                }
            }
        }

        /// <summary>
        /// Applies the main-view call-center option in the same way UpdateKPIStatistics does for
        /// KPIs, but by group. Entries dropped from the option and not in the gadget view are
        /// queued for closing. Groups still cached are reused and renumbered, and newly read groups
        /// are collected for opening.
        /// </summary>
        public void UpdateCallCenterStatistics()
        {
            lock (lockStats)
            {
                if (!string.IsNullOrEmpty(this.statSession.StatServerName))
                {
                    if (Desktop.Modules.Core.CoreOptions.Default.Task["InteractionWorkspace.ObjectStatistics.canUse"])
                    {
                        KeyValueCollection appOptions = configurationService.MyApplication.Options;
                        string[] displayedStatistics = StatisticsOptions.Default.DisplayedStatistics;
                        // Collects newly read groups and is passed in slot 1, which
                        // UpdateCallCenterStatisticsSubscribing opens.
                        List<IList<CallCenterStatistics.CallCenterStatistic>> ccStatsToUnsubscribeList = new List<IList<CallCenterStatistics.CallCenterStatistic>>();
                        // Individual entries whose stats are to be closed, passed in slot 0.
                        List<CallCenterStatistics.CallCenterStatistic> unSubscribeFromMainCC = new List<CallCenterStatistics.CallCenterStatistic>();
                        if (CCStatsInMainView != null)
                        {
                            if (displayedStatistics != null && displayedStatistics.Length > 0)
                            {
                                foreach (CallCenterStatistics.CallCenterStatistic callCenterStatistic in this.CCStatsInMainView)
                                {
                                    // The test is on the option name, so every entry expanded from
                                    // one name is released together, except for entries the gadget
                                    // view still holds.
                                    if (!displayedStatistics.Contains(callCenterStatistic.Name))
                                    {
                                        if ((CCStatsInGadgetView == null) || !CCStatsInGadgetView.Contains(callCenterStatistic))
                                        {
                                            unSubscribeFromMainCC.Add(callCenterStatistic);
                                            // REMOVE THIS CCSTAT FROM HASHTABLE
                                            if (CCStatsHashtableByCCStatName.Contains(callCenterStatistic.Name))
                                            {
                                                CCStatsHashtableByCCStatName.Remove(callCenterStatistic.Name);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With no option left, every main entry not shared with the gadget
                                // view is released.
                                foreach (CallCenterStatistics.CallCenterStatistic callCenterStatistic in this.CCStatsInMainView)
                                {
                                    if ((CCStatsInGadgetView == null) || !CCStatsInGadgetView.Contains(callCenterStatistic))
                                    {
                                        unSubscribeFromMainCC.Add(callCenterStatistic);
                                        // REMOVE THIS CCSTAT FROM HASHTABLE
                                        if (CCStatsHashtableByCCStatName.Contains(callCenterStatistic.Name))
                                        {
                                            CCStatsHashtableByCCStatName.Remove(callCenterStatistic.Name);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.CCStatsInMainView = new List<CallCenterStatistics.CallCenterStatistic>();
                        }

                        // CLEAR THE MAIN LIST
                        this.CCStatsInMainView.Clear();

                        // Refilling follows the option order, so the list order always matches
                        // DisplayedStatistics, with each group's entries kept together.
                        if (displayedStatistics != null  && displayedStatistics.Length > 0)
                        {
                            int position = 0;
                            foreach (string ccStatName in displayedStatistics)
                            {
                                IList<CallCenterStatistics.CallCenterStatistic> ccStats = null;
                                if (CCStatsHashtableByCCStatName.ContainsKey(ccStatName))
                                {
                                    ccStats = CCStatsHashtableByCCStatName[ccStatName] as List<CallCenterStatistics.CallCenterStatistic>;
                                    if (ccStats != null && ccStats.Count > 0)
                                    {
                                        foreach (CallCenterStatistics.CallCenterStatistic ccStat in ccStats)
                                        {
                                            // Cached entries are renumbered in the new order, and
                                            // the shared counter advances past them, so a new
                                            // group read afterwards gets the next free positions.
                                            // Example: cached A with two entries becomes 0 and 1,
                                            // and a new group B starts at 2.
                                            ccStat.Position = position++;
                                        }
                                    }
                                }
                                else
                                {
                                    ccStats = ReadCallCenterStatistic(appOptions, ccStatName, ref position);
                                    if (ccStats != null && ccStats.Count > 0)
                                    {
                                        ccStatsToUnsubscribeList.Add(ccStats);
                                    }
                                }
                                
                                if (ccStats != null && ccStats.Count > 0)
                                {
                                    foreach (CallCenterStatistics.CallCenterStatistic ccStat in ccStats)
                                    {
                                        this.CCStatsInMainView.Add(ccStat);
                                    }

                                    CCStatsHashtableByCCStatName[ccStatName] = ccStats;
                                }
                            }
                        }

                        // Slot 0 holds entries to close and slot 1 holds groups to open, the
                        // layout UpdateCallCenterStatisticsSubscribing expects.
                        IList parameters = new ArrayList();
                        parameters.Add(unSubscribeFromMainCC);
                        parameters.Add(ccStatsToUnsubscribeList);
                        Thread thread = new Thread(UpdateCallCenterStatisticsSubscribing);
                        thread.Start(parameters);
                    }
                }
            }
        }

        /// <summary>
        /// Reacts to changes in the expanded queue or routing point id sets. When neither set
        /// changed it returns without touching any list. Otherwise it closes every call-center
        /// statistic, rebuilds both views from the options and reopens everything in the rebuilt
        /// table.
        /// </summary>
        public void ReloadCallCenterStatistics()
        {
            lock (lockStats)
            {
                if (!string.IsNullOrEmpty(this.statSession.StatServerName))
                {
                    KeyValueCollection appOptions = configurationService.MyApplication.Options;
                    List<IList<CallCenterStatistics.CallCenterStatistic>> ccStatsToUnsubscribeList = new List<IList<CallCenterStatistics.CallCenterStatistic>>();
                    List<CallCenterStatistics.CallCenterStatistic> unSubscribeFromMainCC = new List<CallCenterStatistics.CallCenterStatistic>();

                    // The ids are expanded again because the placeholders depend on the agent's
                    // current login queues, DNs, place and groups.
                    string[] ids = StatisticsOptions.Default.QueueIdsForStatistics;
                    queueIds = AnalyseListObjectIds(ids);
                    ids = StatisticsOptions.Default.RoutingPointIdsForStatistics;
                    routingPointIds = AnalyseListObjectIds(ids);

                    bool idsChanged = false;
                    // Because AnalyseListObjectIds removes duplicates, comparing count and
                    // membership is a set comparison, and order does not matter. Previous [Q1, Q2]
                    // and new [Q2, Q1] count as unchanged, while [Q1, Q2] and [Q1, Q3] count as
                    // changed.
                    if (prevQueueIds.Count != queueIds.Count)
                    {
                        idsChanged = true;
                    }
                    else
                    {
                        foreach (string idQueue in queueIds)
                        {
                            if(!prevQueueIds.Contains(idQueue))
                            {
                                idsChanged = true;
                                break;
                            }
                        }
                    }
                    // The new list becomes the baseline before any early return, so the next call
                    // compares against these ids.
                    prevQueueIds = queueIds;

                    bool idsRPChanged = false;
                    if (prevRoutingPointIds.Count != routingPointIds.Count)
                    {
                        idsRPChanged = true;
                    }
                    else
                    {
                        
                        foreach (string idrp in routingPointIds)
                        {
                            if (!prevRoutingPointIds.Contains(idrp))
                            {
                                idsRPChanged = true;
                                break;
                            }
                        }
                    }
                    prevRoutingPointIds = routingPointIds;

                    // Nothing is closed, opened or rebuilt when both id sets are unchanged.
                    if (!idsChanged && !idsRPChanged)
                    {
                        return;
                    }


                    // Every entry of every cached group goes to slot 0. The close step only acts
                    // on stats still present in CCStatsHashtableByStatId.
                    if (CCStatsHashtableByCCStatName.Count > 0)
                    {
                        foreach (DictionaryEntry pair in CCStatsHashtableByCCStatName)
                        {
                            IList<CallCenterStatistics.CallCenterStatistic> ccStats = pair.Value as IList<CallCenterStatistics.CallCenterStatistic>;
                            {
                                foreach (CallCenterStatistics.CallCenterStatistic ccStat in ccStats)
                                {
                                    unSubscribeFromMainCC.Add(ccStat);
                                }
                            }
                        }

                        CCStatsHashtableByCCStatName.Clear();
                    }

                    if (Desktop.Modules.Core.CoreOptions.Default.Task["InteractionWorkspace.ObjectStatistics.canUse"])
                    {
                        string[] displayedStatistics = StatisticsOptions.Default.DisplayedStatistics;

                        // CLEAR THE MAIN LIST
                        if (this.CCStatsInMainView != null)
                        {
                            this.CCStatsInMainView.Clear();
                        }

                        if (displayedStatistics != null && displayedStatistics.Length > 0)
                        {
                            // A fresh list is assigned after the old one has been cleared, so old
                            // references end up empty rather than stale.
                            this.CCStatsInMainView = new List<CallCenterStatistics.CallCenterStatistic>();

                            int position = 0;
                            foreach (string ccStatName in displayedStatistics)
                            {
                                IList<CallCenterStatistics.CallCenterStatistic> ccStats = ReadCallCenterStatistic(appOptions, ccStatName, ref position);
                                if (ccStats != null && ccStats.Count > 0)
                                {
                                    foreach (CallCenterStatistics.CallCenterStatistic ccStat in ccStats)
                                    {
                                        this.CCStatsInMainView.Add(ccStat);
                                    }

                                    CCStatsHashtableByCCStatName[ccStatName] = ccStats;
                                }
                            }
                        }
                    }

                    if (Desktop.Modules.Core.CoreOptions.Default.Task["InteractionWorkspace.GadgetStatistics.canUse"])
                    {
                        string[] displayedGadgetCCStatistics = StatisticsOptions.Default.GadgetDisplayedCallCenterStatistics;

                        // CLEAR THE TAB LIST
                        if (this.CCStatsInGadgetView != null)
                        {
                            this.CCStatsInGadgetView.Clear();
                        }

                        if (displayedGadgetCCStatistics != null && displayedGadgetCCStatistics.Length > 0)
                        {
                            this.CCStatsInGadgetView = new List<CallCenterStatistics.CallCenterStatistic>();

                            int position = 0;
                            foreach (string ccStatName in displayedGadgetCCStatistics)
                            {
                                IList<CallCenterStatistics.CallCenterStatistic> ccStats = null;
                                // Reuses groups just read for the main view. A group read only
                                // here takes positions from the gadget counter.
                                if (CCStatsHashtableByCCStatName.ContainsKey(ccStatName))
                                {
                                    ccStats = CCStatsHashtableByCCStatName[ccStatName] as List<CallCenterStatistics.CallCenterStatistic>;
                                }
                                else
                                {
                                    ccStats = ReadCallCenterStatistic(appOptions, ccStatName, ref position);
                                }
                                
                                if (ccStats != null && ccStats.Count > 0)
                                {
                                    foreach (CallCenterStatistics.CallCenterStatistic ccStat in ccStats)
                                    {
                                        this.CCStatsInGadgetView.Add(ccStat);
                                    }

                                    CCStatsHashtableByCCStatName[ccStatName] = ccStats;
                                }
                            }
                        }
                    }

                    // All groups of the rebuilt table go to slot 1 and are opened by the
                    // background thread, one group per pause.
                    if(CCStatsHashtableByCCStatName.Count > 0)
                    {
                        foreach (DictionaryEntry pair in CCStatsHashtableByCCStatName)
                        {
                            IList<CallCenterStatistics.CallCenterStatistic> ccStats = pair.Value as IList<CallCenterStatistics.CallCenterStatistic>;
                            {
                                ccStatsToUnsubscribeList.Add(ccStats);
                            }
                        }
                    }


                    IList parameters = new ArrayList();
                    parameters.Add(unSubscribeFromMainCC);
                    parameters.Add(ccStatsToUnsubscribeList);
                    Thread thread = new Thread(UpdateCallCenterStatisticsSubscribing);
                    thread.Start(parameters);
                }
            }
        }

        /// <summary>
        /// Runs the same diff as the main-view updates for both gadget lists at once, protecting
        /// items the main view still shows. Four lists go to UpdateGadgetStatisticsSubscribing in
        /// this slot order: KPIs to close, call-center entries to close, KPIs to open and
        /// call-center groups to open.
        /// </summary>
        public void UpdateGadgetStatistics()
        {
            lock (lockStats)
            {
                if (!string.IsNullOrEmpty(this.statSession.StatServerName))
                {
                    if (Desktop.Modules.Core.CoreOptions.Default.Task["InteractionWorkspace.GadgetStatistics.canUse"])
                    {
                        KeyValueCollection appOptions = configurationService.MyApplication.Options;

                        string[] displayedKpis = StatisticsOptions.Default.GadgetDisplayedKPIs;
                        string[] displayedStatistics = StatisticsOptions.Default.GadgetDisplayedCallCenterStatistics;

                        // KPIS
                        List<KPIs.KPI> kpisGadgetToUnsubscribe = new List<KPIs.KPI>();
                        List<KPIs.KPI> kpisGadgetToSubscribe = new List<KPIs.KPI>();

                        // CCSTATS
                        List<IList<CallCenterStatistics.CallCenterStatistic>> ccStatsGadgetToUnsubscribeList = new List<IList<CallCenterStatistics.CallCenterStatistic>>();
                        List<CallCenterStatistics.CallCenterStatistic> unSubscribeFromGadgetCC = new List<CallCenterStatistics.CallCenterStatistic>();

                        // A gadget KPI is released only when the new gadget option drops it and
                        // the main view does not hold the same instance.
                        if (KPIsInGadgetView != null)
                        {
                            if (displayedKpis != null && displayedKpis.Length > 0)
                            {
                                foreach (KPIs.KPI kpi in this.KPIsInGadgetView)
                                {
                                    if (!displayedKpis.Contains(kpi.Name))
                                    {
                                        if ((KPIsInMainView == null) || !KPIsInMainView.Contains(kpi))
                                        {
                                            kpisGadgetToUnsubscribe.Add(kpi);

                                            // REMOVE THIS KPI FROM HASHTABLE
                                            if (KPIsHashtableByKPIName.Contains(kpi.Name))
                                            {
                                                KPIsHashtableByKPIName.Remove(kpi.Name);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (KPIs.KPI kpi in this.KPIsInGadgetView)
                                {
                                    if ((KPIsInMainView == null) || !KPIsInMainView.Contains(kpi))
                                    {
                                        kpisGadgetToUnsubscribe.Add(kpi);

                                        // REMOVE THIS KPI FROM HASHTABLE
                                        if (KPIsHashtableByKPIName.Contains(kpi.Name))
                                        {
                                            KPIsHashtableByKPIName.Remove(kpi.Name);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.KPIsInGadgetView = new List<KPIs.KPI>();
                        }

                        // CLEAR THE TAB LIST
                        this.KPIsInGadgetView.Clear();


                        if (displayedKpis != null && displayedKpis.Length > 0)
                        {
                            int position = 0;
                            foreach (string kpiName in displayedKpis)
                            {
                                KPIs.KPI kpi;
                                // A cached KPI is added without changing its Position. Position
                                // still advances, so a new KPI read after it gets the index it has
                                // in the gadget list.
                                if (KPIsHashtableByKPIName.ContainsKey(kpiName))
                                {
                                    kpi = KPIsHashtableByKPIName[kpiName] as KPIs.KPI;
                                }
                                else
                                {
                                    kpi = ReadKPI(appOptions, kpiName, position);
                                    if (kpi != null)
                                    {
                                        kpisGadgetToSubscribe.Add(kpi);
                                    }
                                }

                                if (kpi != null)
                                {
                                    position++;
                                    this.KPIsInGadgetView.Add(kpi);
                                    KPIsHashtableByKPIName[kpiName] = kpi;
                                }
                            }
                        }

                        // The call-center half follows the same pattern, protecting entries still
                        // held by the main view.
                        if (CCStatsInGadgetView != null)
                        {
                            if (displayedStatistics != null && displayedStatistics.Length > 0)
                            {
                                foreach (CallCenterStatistics.CallCenterStatistic callCenterStatistic in this.CCStatsInGadgetView)
                                {
                                    if (!displayedStatistics.Contains(callCenterStatistic.Name))
                                    {
                                        if ((CCStatsInMainView == null) || !CCStatsInMainView.Contains(callCenterStatistic))
                                        {
                                            unSubscribeFromGadgetCC.Add(callCenterStatistic);
                                            // REMOVE THIS CCSTAT FROM HASHTABLE
                                            if (CCStatsHashtableByCCStatName.Contains(callCenterStatistic.Name))
                                            {
                                                CCStatsHashtableByCCStatName.Remove(callCenterStatistic.Name);
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                foreach (CallCenterStatistics.CallCenterStatistic callCenterStatistic in this.CCStatsInGadgetView)
                                {
                                    if ((CCStatsInMainView == null) || !CCStatsInMainView.Contains(callCenterStatistic))
                                    {
                                        unSubscribeFromGadgetCC.Add(callCenterStatistic);
                                        // REMOVE THIS CCSTAT FROM HASHTABLE
                                        if (CCStatsHashtableByCCStatName.Contains(callCenterStatistic.Name))
                                        {
                                            CCStatsHashtableByCCStatName.Remove(callCenterStatistic.Name);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.CCStatsInGadgetView = new List<CallCenterStatistics.CallCenterStatistic>();
                        }

                        // CLEAR THE TAB LIST
                        this.CCStatsInGadgetView.Clear();


                        if (displayedStatistics != null && displayedStatistics.Length > 0)
                        {
                            int position = 0;
                            foreach (string ccStatName in displayedStatistics)
                            {
                                IList<CallCenterStatistics.CallCenterStatistic> ccStats = null;
                                // Cached groups are not renumbered here and do not advance
                                // position. Newly read groups are counted from 0 within this pass.
                                if (CCStatsHashtableByCCStatName.ContainsKey(ccStatName))
                                {
                                    ccStats = CCStatsHashtableByCCStatName[ccStatName] as List<CallCenterStatistics.CallCenterStatistic>;
                                }
                                else
                                {
                                    ccStats = ReadCallCenterStatistic(appOptions, ccStatName, ref position);
                                    if (ccStats != null && ccStats.Count > 0)
                                    {
                                        ccStatsGadgetToUnsubscribeList.Add(ccStats);
                                    }
                                }
                                
                                if (ccStats != null && ccStats.Count > 0)
                                {
                                    foreach (CallCenterStatistics.CallCenterStatistic ccStat in ccStats)
                                    {
                                        this.CCStatsInGadgetView.Add(ccStat);
                                    }

                                    CCStatsHashtableByCCStatName[ccStatName] = ccStats;
                                }
                            }


                        }

                        // The slot order must match the indexes read in
                        // UpdateGadgetStatisticsSubscribing.
                        IList parameters = new ArrayList();
                        parameters.Add(kpisGadgetToUnsubscribe);
                        parameters.Add(unSubscribeFromGadgetCC);
                        parameters.Add(kpisGadgetToSubscribe);
                        parameters.Add(ccStatsGadgetToUnsubscribeList);
                        Thread thread = new Thread(UpdateGadgetStatisticsSubscribing);
                        thread.Start(parameters);
                    }
                }
            }
        }


        /// <summary>
        /// Opens every KPI and call-center statistic that GetStatistics put in the name tables,
        /// KPIs first. Each step opens one KPI with its group stats, or one call-center group, and
        /// then sleeps for NbMillisecondsBetweenStatsOpening.
        /// </summary>
        private void SubscribeStatistics()
        {
            int nbMillisecondsBetweenStatsOpening = StatisticsOptions.Default.NbMillisecondsBetweenStatsOpening;

            lock (lockStatsSubscribing)
            {
                // The tables are copied under lockStats and each open takes lockStats, so an
                // option change may run between the paced requests of the first batch.
                DictionaryEntry[] kpiPairs;
                DictionaryEntry[] ccStatPairs;
                lock (lockStats)
                {
                    // Copying to arrays lets the loops run without holding lockStats. Enumerating
                    // a Hashtable that an Update method changes at the same time would throw.
                    kpiPairs = new DictionaryEntry[KPIsHashtableByKPIName.Count];
                    KPIsHashtableByKPIName.CopyTo(kpiPairs, 0);
                    ccStatPairs = new DictionaryEntry[CCStatsHashtableByCCStatName.Count];
                    CCStatsHashtableByCCStatName.CopyTo(ccStatPairs, 0);
                }

                foreach (DictionaryEntry pair in kpiPairs)
                {
                    KPIs.KPI kpi = pair.Value as KPIs.KPI;
                    if (kpi != null)
                    {
                        lock (lockStats)
                        {
                            SubscribeKPI(kpi);
                        }
                        Thread.Sleep(nbMillisecondsBetweenStatsOpening);
                    }
                }

                foreach (DictionaryEntry pair in ccStatPairs)
                {
                    IList<CallCenterStatistics.CallCenterStatistic> ccStats = pair.Value as IList<CallCenterStatistics.CallCenterStatistic>;
                    // A group's entries are opened together under one lock hold, and the pause
                    // follows the whole group rather than each entry.
                    lock (lockStats)
                    {
                        foreach (CallCenterStatistics.CallCenterStatistic ccStat in ccStats)
                        {
                            SubscribeCallCenterStatistic(ccStat);
                        }
                    }
                    Thread.Sleep(nbMillisecondsBetweenStatsOpening);
                }
            }
        }

        /// <summary>
        /// Background body for the KPI update and reload methods. All closes run under a single
        /// lockStats hold. Each new KPI is then opened under its own short hold with a pause after
        /// it, so an Update call can run between opens.
        /// </summary>
        private void UpdateKPIStatisticsSubscribing(object parameters)
        {
            lock (lockStatsSubscribing)
            {
                List<KPIs.KPI> kpisToUnsubscribe = (parameters as IList)[0] as List<KPIs.KPI>;

                if (kpisToUnsubscribe != null)
                {
                    lock (lockStats)
                    {
                        foreach (KPIs.KPI kpi in kpisToUnsubscribe)
                        {
                            // A KPI owns its agent stat plus one stat per group. A KPI with two
                            // group stats therefore leads to three close attempts.
                            foreach (Stat stat in kpi.AssociatedStatistics.Values)
                            {
                                try
                                {
                                    if (stat != null)
                                    {
                                        // Only stats still mapped are closed, and the mapping is
                                        // removed first, so later events for that id no longer
                                        // reach the KPI.
                                        if (KPIsHashtableByStatId.Contains(stat.StatId))
                                        {
                                            KPIsHashtableByStatId.Remove(stat.StatId);

                                            statSession.CloseStat(stat);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure on one stat is logged, and the loop moves on to
                                    // the next stat of the same KPI.
                                    if (this.log.IsErrorEnabled)
                                    {
                                        this.log.Error(ex.Message);
                                    }
                                }
                            }
                        }
                    }
                }

                // The pause is read once per batch, so a change to this option applies from the
                // next batch.
                int nbMillisecondsBetweenStatsOpening = StatisticsOptions.Default.NbMillisecondsBetweenStatsOpening;

                List<KPIs.KPI> kpisToSubscribe = (parameters as IList)[1] as List<KPIs.KPI>;

                if (kpisToSubscribe != null)
                {
                    foreach (KPIs.KPI kpi in kpisToSubscribe)
                    {
                        lock (lockStats)
                        {
                            SubscribeKPI(kpi);
                        }

                        Thread.Sleep(nbMillisecondsBetweenStatsOpening);
                    }
                }
            }
        }

        /// <summary>
        /// Background body for the call-center update and reload methods. Slot 0 holds single
        /// entries to close, and slot 1 holds groups to open, each group followed by a pause.
        /// </summary>
        private void UpdateCallCenterStatisticsSubscribing(object parameters)
        {
            lock (lockStatsSubscribing)
            {
                List<CallCenterStatistics.CallCenterStatistic> unSubscribeFromListCC = (parameters as IList)[0] as List<CallCenterStatistics.CallCenterStatistic>;

                if (unSubscribeFromListCC != null)
                {
                    lock (lockStats)
                    {
                        foreach (CallCenterStatistics.CallCenterStatistic ccStat in unSubscribeFromListCC)
                        {
                            try
                            {
                                if (ccStat.AssociatedStat != null)
                                {
                                    // An entry whose id is no longer mapped was already closed or
                                    // never registered, so it is skipped.
                                    if (CCStatsHashtableByStatId.Contains(ccStat.AssociatedStat.StatId))
                                    {
                                        CCStatsHashtableByStatId.Remove(ccStat.AssociatedStat.StatId);

                                        statSession.CloseStat(ccStat.AssociatedStat);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                if (this.log.IsErrorEnabled)
                                {
                                    this.log.Error(e.Message);
                                }
                            }
                        }
                    }
                }

                int nbMillisecondsBetweenStatsOpening = StatisticsOptions.Default.NbMillisecondsBetweenStatsOpening;

                List<IList<CallCenterStatistics.CallCenterStatistic>> listOfCCStatToSubscribe = (parameters as IList)[1] as List<IList<CallCenterStatistics.CallCenterStatistic>>;
                if (listOfCCStatToSubscribe != null)
                {
                    // Each group is opened under one lockStats hold, and the pause follows the
                    // group.
                    foreach (IList<CallCenterStatistics.CallCenterStatistic> ccStats in listOfCCStatToSubscribe)
                    {
                        lock (lockStats)
                        {
                            foreach (CallCenterStatistics.CallCenterStatistic ccStat in ccStats)
                            {
                                 SubscribeCallCenterStatistic(ccStat);
                            }
                        }

                        Thread.Sleep(nbMillisecondsBetweenStatsOpening);
                    }
                }
            }
        }

        /// <summary>
        /// Background body for UpdateGadgetStatistics. Gadget KPIs are closed with one lockStats
        /// hold per KPI and call-center entries under a single hold. KPIs and call-center groups
        /// are then opened, with a pause after each.
        /// </summary>
        private void UpdateGadgetStatisticsSubscribing(object parameters)
        {
            lock (lockStatsSubscribing)
            {
                List<KPIs.KPI> kpisGadgetToUnsubscribe = (parameters as IList)[0] as List<KPIs.KPI>;
                if (kpisGadgetToUnsubscribe != null)
                {
                    foreach (KPIs.KPI kpi in kpisGadgetToUnsubscribe)
                    {
                        lock (lockStats)
                        {
                            foreach (Stat stat in kpi.AssociatedStatistics.Values)
                            {
                                try
                                {
                                    if (stat != null)
                                    {
                                        if (KPIsHashtableByStatId.Contains(stat.StatId))
                                        {
                                            KPIsHashtableByStatId.Remove(stat.StatId);

                                            statSession.CloseStat(stat);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (this.log.IsErrorEnabled)
                                    {
                                        this.log.Error(ex.Message);
                                    }
                                }
                            }
                        }
                    }
                }

                // Slot 1 holds individual call-center entries, closed with the same mapped-id test
                // as the KPIs above.
                List<CallCenterStatistics.CallCenterStatistic> unSubscribeFromGadgetCC = (parameters as IList)[1] as List<CallCenterStatistics.CallCenterStatistic>;
                if (unSubscribeFromGadgetCC != null)
                {
                    lock (lockStats)
                    {
                        foreach (CallCenterStatistics.CallCenterStatistic ccStat in unSubscribeFromGadgetCC)
                        {
                            try
                            {
                                if (ccStat.AssociatedStat != null)
                                {
                                    if (CCStatsHashtableByStatId.Contains(ccStat.AssociatedStat.StatId))
                                    {
                                        CCStatsHashtableByStatId.Remove(ccStat.AssociatedStat.StatId);

                                        statSession.CloseStat(ccStat.AssociatedStat);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                if (this.log.IsErrorEnabled)
                                {
                                    this.log.Error(e.Message);
                                }
                            }
                        }
                    }
                }

                int nbMillisecondsBetweenStatsOpening = StatisticsOptions.Default.NbMillisecondsBetweenStatsOpening;
                // Slot 2 holds new gadget KPIs, each opened under its own lock hold.
                List<KPIs.KPI> kpisGadgetToSubscribe = (parameters as IList)[2] as List<KPIs.KPI>;
                if (kpisGadgetToSubscribe != null)
                {
                    foreach (KPIs.KPI kpi in kpisGadgetToSubscribe)
                    {
                        lock (lockStats)
                        {
                            SubscribeKPI(kpi);
                        }

                        Thread.Sleep(nbMillisecondsBetweenStatsOpening);
                    }
                }

                // Slot 3 holds new gadget call-center groups, opened one group per pause.
                List<IList<CallCenterStatistics.CallCenterStatistic>> ccStatsGadgetToSubList = (parameters as IList)[3] as List<IList<CallCenterStatistics.CallCenterStatistic>>;
                if (ccStatsGadgetToSubList != null)
                {
                    foreach (IList<CallCenterStatistics.CallCenterStatistic> ccStats in ccStatsGadgetToSubList)
                    {
                        lock (lockStats)
                        {
                            foreach (CallCenterStatistics.CallCenterStatistic ccStat in ccStats)
                            {
                                SubscribeCallCenterStatistic(ccStat);
                            }
                        }

                        Thread.Sleep(nbMillisecondsBetweenStatsOpening);
                    }
                }
            }
        }

        #region KPIs

        /// <summary>
        /// Builds a KPI from the option section named kpiName. It returns null when the section is
        /// absent or has no statistic-name, and callers then skip it without using up a position.
        /// The KPI's Position is the index argument.
        /// </summary>
        private KPIs.KPI ReadKPI(KeyValueCollection options, string kpiName, int index)
        {
            if (!options.ContainsKey(kpiName))
            {
                return null;
            }

            KeyValueCollection data = options[kpiName] as KeyValueCollection;
            string statName = Formatting.GetStringValue(data[STATNAME]);
            if (string.IsNullOrEmpty(statName))
            {
                return null;
            }
            
            KPIs.KPI kpi = new KPIs.KPI();
            kpi.Name = kpiName;
            // Group results are set up from the agent's groups before any stat exists for them.
            kpi.InitGroupResult(AgentGroupsForAgent);

            kpi.StatName = statName;

            // An empty description falls back to the option name, so the view always has a label.
            kpi.Description = Formatting.GetStringValue(data[DESCRIPTION]);
            if (string.IsNullOrEmpty(kpi.Description))
            {
                kpi.Description = kpiName;
            }

            kpi.LongDescription = Formatting.GetStringValue(data[LONGDESCRIPTION]);
            // An empty long description is stored as null rather than as an empty string.
            if (kpi.LongDescription.Length == 0) kpi.LongDescription = null;

            string kpiEvaluationDisplay = Formatting.GetStringValue(data[EVALDISPLAY]);
            // The value is compared upper-cased and ordinally, so evaluation, Evaluation and
            // EVALUATION all select Evaluation. Any other value, including an empty one, selects
            // Result.
            if (string.Compare(kpiEvaluationDisplay.ToUpperInvariant(), "EVALUATION", StringComparison.Ordinal) == 0)
            {
                kpi.EvaluationDisplay = KPIEvaluationDisplay.Evaluation;
            }
            else
            {
                kpi.EvaluationDisplay = KPIEvaluationDisplay.Result;
            }

            kpi.Period = Formatting.GetStringValue(data[PERIOD]);
            if (!string.IsNullOrEmpty(kpi.Period))
            {
                // Only the text before the first comma is kept, so a period of P1,P2 becomes P1.
                int indexComma = kpi.Period.IndexOf(',');
                if (indexComma != -1)
                {
                    kpi.Period = kpi.Period.Substring(0, indexComma);
                }
            }

            kpi.TimeRange = Formatting.GetStringValue(data[TIMERANGE]);
            // A time range is kept only when it exactly matches one the stat server reports.
            // Anything else becomes an empty string.
            kpi.TimeRange = FindOption(this.statSession.TimeRanges, kpi.TimeRange);
            kpi.TimeRange2 = Formatting.GetStringValue(data[TIMERANGE2]);
            kpi.TimeRange2 = FindOption(this.statSession.TimeRanges, kpi.TimeRange2);

            kpi.Filter = Formatting.GetStringValue(data[FILTER]);
            // The filter is kept only when it matches a filter name reported by the stat server.
            kpi.Filter = FindOption(statSession.Filters, kpi.Filter);

            // Target value and weight use the single-argument overload's default, while the worst,
            // warning and error levels default to -1 when absent.
            kpi.TargetValue = Formatting.GetDoubleValue(data[TARGETVALUE]);
            kpi.WorstValueLow = Formatting.GetDoubleValue(data[WORSTVALUELOW], -1);
            kpi.WorstValueHigh = Formatting.GetDoubleValue(data[WORSTVALUEHIGH], -1);
            kpi.Weight = Formatting.GetDoubleValue(data[WEIGHT]);
            kpi.WarningLevelLow = Formatting.GetDoubleValue(data[WARNINGLEVELLOW], -1);
            kpi.WarningLevelHigh = Formatting.GetDoubleValue(data[WARNINGLEVELHIGH], -1);
            kpi.ErrorLevelLow = Formatting.GetDoubleValue(data[ERRORLEVELLOW], -1);
            kpi.ErrorLevelHigh = Formatting.GetDoubleValue(data[ERRORLEVELHIGH], -1);

            // A refresh time of -1 means none was configured; SubscribeKPI replaces it with
            // KPIRefreshTime.
            kpi.RefreshTime = Formatting.GetIntValue(data[REFRESHTIME], -1);

            // Only an explicit false, in any letter case, turns group evaluation off. Any other
            // value leaves the KPI's own setting as it is.
            if (data.ContainsKey(AGENTGROUPEVALUATION))
            {
                string agentGroupEvaluation = Formatting.GetStringValue(data[AGENTGROUPEVALUATION]);
                if (agentGroupEvaluation.ToUpper(CultureInfo.InvariantCulture) == "FALSE")
                {
                    kpi.CalculationForAgentGroup = false;
                }
            }

            // A stat name the server knows marks the KPI as a server statistic. Its object types
            // record whether it applies to agents, to agent groups, or to both, and SubscribeKPI
            // uses the agent-group flag to decide whether to open group stats.
            if ((this.statSession.Statistics != null) && this.statSession.Statistics.ContainsKey(kpi.StatName))
            {
                StatisticDescription statDesc = this.statSession.Statistics[kpi.StatName] as StatisticDescription;
                kpi.IsStatServerStatistic = true;

                bool isAgentStatistic = false;
                bool isAgentGroupStatistic = false;
                if (statDesc.objectTypes != null)
                {
                    foreach (StatisticObjectType objType in statDesc.objectTypes)
                    {
                        if (objType == StatisticObjectType.Agent)
                        {
                            isAgentStatistic = true;
                        }
                        if (objType == StatisticObjectType.GroupAgents)
                        {
                            isAgentGroupStatistic = true;
                        }
                    }
                }
                kpi.IsAgentGroupStatistic = isAgentGroupStatistic;
                kpi.IsAgentStatistic = isAgentStatistic;
            }
            else
            {
                kpi.IsStatServerStatistic = false;
            }

            kpi.Position = index;
            return kpi;
        }

        /// <summary>
        /// Creates the agent stat for a KPI and, when allowed, one stat per agent group, opening
        /// each permanently if the server knows the statistic. Every created stat is registered in
        /// the KPI and in KPIsHashtableByStatId even when it is not opened, so it can later be
        /// looked up or closed. Every caller holds lockStats.
        /// </summary>
        private void SubscribeKPI(KPIs.KPI kpi)
        {
            try
            {
                StatisticDescription sd = this.statSession.Statistics[kpi.StatName] as StatisticDescription;
                GenericStat stat = new GenericStat(this.agentTenantName, this.agentTenantPassword, this.agentEmployeeId,
                                                kpi.StatName, StatisticObjectType.Agent, kpi.Period, kpi.Filter,
                                                kpi.TimeRange, kpi.TimeRange2);

                if (sd != null)
                {
                    // The KPIRefreshTime option replaces -1 and is written back to the KPI, so
                    // group stats and any later subscription use that value.
                    if (kpi.RefreshTime == -1)
                    {
                        kpi.RefreshTime = StatisticsOptions.Default.KPIRefreshTime;
                    }
                    // The flag is set again from the server's statistic table at open time,
                    // replacing the value ReadKPI computed.
                    kpi.IsStatServerStatistic = true;
                    stat.StatValueFormat = sd.statValueFormat;
                    this.statSession.OpenStat(stat, StatisticInterval.Permanent, kpi.RefreshTime);
                }
                else
                {
                    kpi.IsStatServerStatistic = false;
                }

                // The stat is registered after the open call, under the StatId it carries, so the
                // opened, info and error events for that id find this KPI.
                kpi.AssociatedStatistics.Add(stat.StatId, stat);
                KPIsHashtableByStatId[stat.StatId] = kpi;

                // STATISTICS FOR AGENT GROUPS
                if ((StatisticsOptions.Default.ShowAgentGroups) && (kpi.IsAgentGroupStatistic) &&
                    (kpi.CalculationForAgentGroup && AgentGroupsForAgent != null && AgentGroupsForAgent.Count > 0))
                {
                    // Group stats require the ShowAgentGroups option, an agent-group statistic,
                    // group evaluation enabled and at least one group. Each one is keyed by the
                    // group name instead of the employee id.
                    foreach (CfgAgentGroup group in this.AgentGroupsForAgent)
                    {
                        stat = new GenericStat(this.agentTenantName, this.agentTenantPassword, group.GroupInfo.Name, kpi.StatName,
                                                          StatisticObjectType.GroupAgents, kpi.Period, kpi.Filter, kpi.TimeRange, kpi.TimeRange2);

                        if (sd != null)
                        {
                            stat.StatValueFormat = sd.statValueFormat;
                            if (kpi.RefreshTime == -1)
                            {
                                kpi.RefreshTime = StatisticsOptions.Default.KPIRefreshTime;
                            }
                            this.statSession.OpenStat(stat, StatisticInterval.Permanent, kpi.RefreshTime);
                        }
                        kpi.AssociatedStatistics.Add(stat.StatId, stat);
                        KPIsHashtableByStatId[stat.StatId] = kpi;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged by message only and ends this KPI's subscription. Stats
                // registered before the failure stay registered.
                if (this.log.IsErrorEnabled)
                {
                    this.log.Error(e.Message);
                }
            }
        }

        /// <summary>
        /// Returns the KPI that owns a stat id, or null for an unknown id, such as one already
        /// removed by an unsubscribe.
        /// </summary>
        public KPIs.KPI GetKPIForStatId(int statId)
        {
            if (KPIsHashtableByStatId.ContainsKey(statId))
            {
                return KPIsHashtableByStatId[statId] as KPIs.KPI;
            }
            else
            {
                return null;
            }
        }
        #endregion KPIs

        #region CallCenterStats

        /// <summary>
        /// Reads one option section into one CallCenterStatistic per target object, all sharing the
        /// section's settings. It returns null when the section is missing or names no statistic,
        /// and an empty list when no object ids apply; callers skip both. index advances once per
        /// object id.
        /// </summary>
        private IList<CallCenterStatistics.CallCenterStatistic> ReadCallCenterStatistic(KeyValueCollection options, string objStatName, ref int index)
        {
            if (!options.ContainsKey(objStatName))
            {
                return null;
            }

            KeyValueCollection data = options[objStatName] as KeyValueCollection;
            string statName = Formatting.GetStringValue(data[STATNAME]);
            if (string.IsNullOrEmpty(statName))
            {
                return null;
            }

            IList<CallCenterStatistics.CallCenterStatistic> ccStats = new List<CallCenterStatistics.CallCenterStatistic>();

            string longDescription = Formatting.GetStringValue(data[LONGDESCRIPTION]);
            // As in ReadKPI, an empty long description becomes null and an empty description falls
            // back to the option name.
            if (longDescription.Length == 0)
            {
                longDescription = null;
            }

            string descr = Formatting.GetStringValue(data[DESCRIPTION]);
            if (string.IsNullOrEmpty(descr))
            {
                descr = objStatName;
            }

            string period = Formatting.GetStringValue(data[PERIOD]);
            if (!string.IsNullOrEmpty(period))
            {
                // Only the text before the first comma is kept, so P1,P2 becomes P1.
                int indexComma = period.IndexOf(',');
                if (indexComma != -1)
                {
                    period = period.Substring(0, indexComma);
                }
            }

            string timeRange = Formatting.GetStringValue(data[TIMERANGE]);
            // The time ranges and the filter survive only when they match names the stat server
            // reports exactly; otherwise they become empty strings.
            timeRange = FindOption(this.statSession.TimeRanges, timeRange);

            string timeRange2 = Formatting.GetStringValue(data[TIMERANGE2]);
            timeRange2 = FindOption(this.statSession.TimeRanges, timeRange2);

            string filter = Formatting.GetStringValue(data[FILTER]);
            filter = FindOption(this.statSession.Filters, filter);

            double warningLevelLow = Formatting.GetDoubleValue(data[WARNINGLEVELLOW], -1);
            double warningLevelHigh = Formatting.GetDoubleValue(data[WARNINGLEVELHIGH], -1);

            double errorLevelHigh = Formatting.GetDoubleValue(data[ERRORLEVELHIGH], -1);
            double errorLevelLow = Formatting.GetDoubleValue(data[ERRORLEVELLOW], -1);

            string statType = Formatting.GetStringValue(data[STATTYPE]);
            string statTypeU = statType.Trim().ToUpper(CultureInfo.InvariantCulture);
            // statistic-type is matched trimmed and case-insensitively. QUEUE and ROUTEPOINT turn
            // on DN lookup and the fallback id lists, while the untrimmed original value is stored
            // in StatisticType.
            bool isQueue = string.Compare(statTypeU, "QUEUE", StringComparison.Ordinal) == 0;
            bool isRouteQueue = string.Compare(statTypeU, "ROUTEPOINT", StringComparison.Ordinal) == 0;
           
            // -1 marks a refresh time that is not configured; SubscribeCallCenterStatistic
            // replaces it with CallCenterStatsRefreshTime.
            int refreshTime = Formatting.GetIntValue(data[REFRESHTIME], -1);

            // An explicit object-id is expanded through AnalyseObjectId. Without one, queue and
            // route point types use the ids from the global options, and any other type yields no
            // entries.
            string objId = Formatting.GetStringValue(data[OBJECTID]);
            List<string> objIds = new List<string>();
            if (!string.IsNullOrEmpty(objId))
            {
                objIds = AnalyseObjectId(objId);
            }
            else
            {
                if (isQueue)
                {
                    objIds = queueIds;
                }
                else
                {
                    if (isRouteQueue)
                    {
                        objIds = routingPointIds;
                    }
                }
            }

            if (objIds.Count > 0)
            {

                foreach (string objIdAnalyzed in objIds)
                {
                    // Position takes the counter value before it advances, so an entry skipped
                    // further down still uses up its position.
                    CallCenterStatistics.CallCenterStatistic ccStat = new CallCenterStatistics.CallCenterStatistic
                                                                        {
                                                                            Position = index++,
                                                                            Description = descr,
                                                                            Name = objStatName,
                                                                            StatName = statName,
                                                                            StatisticType = statType,
                                                                            Filter = filter,
                                                                            LongDescription = longDescription,
                                                                            ObjectId = objIdAnalyzed,
                                                                            Period = period,
                                                                            RefreshTime = refreshTime,
                                                                            TimeRange = timeRange,
                                                                            TimeRange2 = timeRange2,
                                                                            WarningLevelLow = warningLevelLow,
                                                                            WarningLevelHigh = warningLevelHigh,
                                                                            ErrorLevelHigh = errorLevelHigh,
                                                                            ErrorLevelLow = errorLevelLow
                                                                        };

                    // The display text starts as the raw id and is replaced only for queue or
                    // route point ids that resolve.
                    ccStat.DisplayedObjectId = ccStat.ObjectId;

                    if (isQueue || isRouteQueue)
                    {
                        // Ids of the form number@switch are resolved for display: 1234@SW1 gives
                        // DN number 1234 on switch SW1. An id without @ keeps the raw id as its
                        // displayed value.
                        int indexArobase = ccStat.ObjectId.IndexOf("@", StringComparison.InvariantCulture);
                        if (indexArobase != -1)
                        {
                            try
                            {
                                var switchQuery = new CfgSwitchQuery();
                                string switchName = ccStat.ObjectId.Substring(indexArobase + 1, ccStat.ObjectId.Length - indexArobase - 1);
                                string dnNumber = ccStat.ObjectId.Substring(0, indexArobase);
                                switchQuery.Name = switchName;
                                CfgSwitch swch = configurationService.RetrieveObject<CfgSwitch>(switchQuery);
                                // An unknown switch or DN drops this object id from the result
                                // entirely, not only its display text.
                                if (swch == null)
                                {
                                    continue;
                                }

                                CfgDNQuery dnQuery = new CfgDNQuery();
                                dnQuery.DnNumber = dnNumber;
                                dnQuery.SwitchDbid = swch.DBID;
                                CfgDN configDN = configurationService.RetrieveObject<CfgDN>(dnQuery);
                                if (configDN == null)
                                {
                                    continue;
                                }

                                string strDisplayedObjectId = null;
                                if (isQueue)
                                {
                                    // Virtual queues and other queue DNs use different formatters
                                    // resolved from the container. Each is filled with the DN's
                                    // name, switch, number and annex value before its formatted
                                    // string is taken.
                                    if (configDN.Type == CfgDNType.CFGVirtACDQueue)
                                    {
                                        IFormattedCfgVirtualQueue queue = container.Resolve<IFormattedCfgVirtualQueue>();
                                        queue.Alias = configDN.Name;
                                        queue.Location = switchName;
                                        queue.Id = queue.Number = configDN.Number;
                                        queue.AnnexValue = queue.GetAnnexValue(configDN.UserProperties);
                                        strDisplayedObjectId = queue.FormattedString;
                                    }
                                    else
                                    {
                                        IFormattedCfgACDQueue queue = container.Resolve<IFormattedCfgACDQueue>();
                                        queue.Alias = configDN.Name;
                                        queue.Location = switchName;
                                        queue.Id = queue.Number = configDN.Number;
                                        queue.AnnexValue = queue.GetAnnexValue(configDN.UserProperties);
                                        strDisplayedObjectId = queue.FormattedString;
                                    }
                                }
                                else if (isRouteQueue)
                                {
                                    // Route points use their own formatter, filled the same way
                                    // from the DN.
                                    IFormattedCfgRoutingPoint routingPoint = container.Resolve<IFormattedCfgRoutingPoint>();
                                    routingPoint.Alias = configDN.Name;
                                    routingPoint.Location = switchName;
                                    routingPoint.Id = routingPoint.Number = configDN.Number;
                                    routingPoint.AnnexValue = routingPoint.GetAnnexValue(configDN.UserProperties);
                                    strDisplayedObjectId = routingPoint.FormattedString;
                                }

                                ccStat.DisplayedObjectId = strDisplayedObjectId;
                            }
                            catch (Exception e)
                            {
                                // Any exception during lookup or formatting falls back to the raw
                                // id, and the entry is still added.
                                this.log.Error("DisplayedObjectId ObjectId:'" + ccStat.ObjectId + "',Exception", e);
                                ccStat.DisplayedObjectId = ccStat.ObjectId;
                            }
                        }
                    }
                    ccStats.Add(ccStat);
                }
            }

            return ccStats;
        }

        /// <summary>
        /// Expands a placeholder token into concrete object ids from the current agent, or returns
        /// the input as a single id. Tokens are matched trimmed and case-insensitively, but a
        /// non-token is returned untrimmed. Results carry no duplicates and keep first-seen order.
        /// </summary>
        private List<string> AnalyseObjectId(string strToAnalyze)
        {
            List<string> result = new List<string>();

            // The agent is resolved from the container here rather than taken from the constructor
            // argument.
            IAgent myAgent = container.Resolve<IAgent>();

            switch (strToAnalyze.Trim().ToUpper(CultureInfo.InvariantCulture))
            {
                case "$AGENT.LOGINQUEUE$":
                    {
                        foreach (string loginQueueName in myAgent.LoginQueues)
                        {
                            if (!result.Contains(loginQueueName))
                            {
                                result.Add(loginQueueName);
                            }
                        }
                    }
                    break;
                case "$AGENTGROUP.ORIGINATIONDNS$":
                    {
                        foreach (CfgAgentGroup agentGroup in AgentGroupsForAgent)
                        {
                            if (agentGroup.GroupInfo.RouteDNs != null)
                            {
                                foreach (CfgDN dn in agentGroup.GroupInfo.RouteDNs)
                                {
                                    // Route DNs are written as number@switchName, the form
                                    // ReadCallCenterStatistic later splits at @ for display
                                    // lookup.
                                    string str = dn.Number + "@" + dn.Switch.Name;
                                    if (!result.Contains(str))
                                    {
                                        result.Add(str);
                                    }
                                }
                            }
                        }
                    }
                    break;

                case "$AGENT.PLACE$":
                    {
                        // The place yields a single id, its place name.
                        string strToAdd = myAgent.Place.PlaceName;
                        if (!result.Contains(strToAdd))
                        {
                            result.Add(strToAdd);
                        }
                    }
                    break;

                case "$AGENT.LOGINDNS$":
                    {
                        foreach (string loginDN in myAgent.LoginDNs)
                        {
                            if (!result.Contains(loginDN))
                            {
                                result.Add(loginDN);
                            }
                        }
                    }
                    break;
                // Any other text, including an unrecognised dollar-sign token, passes through as a
                // literal id.
                default:
                    result.Add(strToAnalyze);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Expands each configured id and merges the results without duplicates, keeping first-seen
        /// order; null or empty input gives an empty list. Example: [$AGENT.LOGINQUEUE$, Q1] with
        /// login queues Q1 and Q2 gives [Q1, Q2].
        /// </summary>
        private List<string> AnalyseListObjectIds(string[] ids)
        {
            List<string> resultIds = new List<string>();

            if (ids != null && ids.Length > 0)
            {
                foreach (string id in ids)
                {
                    List<string> lstTmp = AnalyseObjectId(id);
                    if (lstTmp.Count > 0)
                    {
                        foreach (string strId in lstTmp)
                        {
                            if (!resultIds.Contains(strId))
                            {
                                resultIds.Add(strId);
                            }
                        }
                    }
                }
            }
            return resultIds;
        }

        /// <summary>
        /// Opens one call-center entry on its own object id and statistic type, using
        /// CallCenterStatsRefreshTime when refresh-time was -1. The stat is stored in
        /// AssociatedStat and CCStatsHashtableByStatId even when the server does not know the
        /// statistic, so values and errors can be looked up by id. Every caller holds lockStats.
        /// </summary>
        private void SubscribeCallCenterStatistic(CallCenterStatistics.CallCenterStatistic objStat)
        {
            try
            {
                StatisticDescription sd = this.statSession.Statistics[objStat.StatName] as StatisticDescription;
                GenericStat stat = new GenericStat(agentTenantName, agentTenantPassword, objStat.ObjectId,
                                                objStat.StatName, objStat.StatisticType, objStat.Period, objStat.Filter,
                                                objStat.TimeRange, objStat.TimeRange2);

                if (sd != null)
                {
                    objStat.IsStatServerStatistic = true;
                    stat.StatValueFormat = sd.statValueFormat;
                    if (objStat.RefreshTime == -1)
                    {
                        objStat.RefreshTime = StatisticsOptions.Default.CallCenterStatsRefreshTime;
                    }
                    this.statSession.OpenStat(stat, StatisticInterval.Permanent, objStat.RefreshTime);
                }
                else
                {
                    objStat.IsStatServerStatistic = false;
                }

                objStat.AssociatedStat = stat;
                CCStatsHashtableByStatId[stat.StatId] = objStat;
            }
            catch (Exception e)
            {
                // Failures are logged by message, and a stat created before the failure is then
                // left unregistered.
                if (this.log.IsErrorEnabled)
                {
                    this.log.Error(e.Message);
                }
            }
        }

        /// <summary>
        /// Returns the call-center entry that owns a stat id, or null for an unknown or already
        /// closed id.
        /// </summary>
        public CallCenterStatistics.CallCenterStatistic GetCCStatForStatId(int statId)
        {
            if (CCStatsHashtableByStatId.ContainsKey(statId))
            {
                return CCStatsHashtableByStatId[statId] as CallCenterStatistics.CallCenterStatistic;
            }
            else
            {
                return null;
            }
        }
        #endregion CallCenterStats

        /// <summary>
        /// Returns the list's own string when optionToFind matches one entry exactly, using an
        /// ordinal, case-sensitive comparison. A null or empty list, an empty option or no match
        /// gives an empty string. Example: [Short, Long] with long gives an empty string.
        /// </summary>
        private string FindOption(string[] listOfOptions, string optionToFind)
        {
            if (listOfOptions == null || listOfOptions.Length == 0 || string.IsNullOrEmpty(optionToFind))
            {
                return "";
            }

            foreach (string option in listOfOptions)
            {
                if (string.Compare(option, optionToFind, StringComparison.Ordinal) == 0)
                {
                    return option;
                }
            }
            return "";
        }


        /// <summary>
        /// Values are written on the WPF dispatcher. Off the dispatcher thread, the update is
        /// queued with BeginInvoke at Send priority and this handler returns. With no running WPF
        /// application, the event is dropped.
        /// </summary>
        private void statSession_StatEventInfo(object sender, Desktop.Infrastructure.EventArgs<Torravan.Platform.Reporting.Protocols.StatServer.Events.EventInfo> e)
        {
            if (System.Windows.Application.Current != null)
            {
                if ((System.Windows.Application.Current.Dispatcher != null) && !System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new StatEventInfoDelegate(UpdateStat), e.Value);
                    return;
                }
                
                UpdateStat(e.Value);
            }
        }

        /// <summary>
        /// The event Tag carries the stat id. KPI ownership is checked first, so an id present in
        /// both tables is handled as a KPI.
        /// </summary>
        private void UpdateStat(Torravan.Platform.Reporting.Protocols.StatServer.Events.EventInfo eventInfo)
        {
            int statId = eventInfo.Tag;

            if (KPIsHashtableByStatId.ContainsKey(statId))
            {
                KPIs.KPI kpi = KPIsHashtableByStatId[statId] as KPIs.KPI;
                if (kpi != null)
                {
                   // The stat id is passed along because a KPI owns several stats, one for the
                   // agent and one per group.
                   kpi.SetResult(statId, eventInfo);
                }
            }
            else if (CCStatsHashtableByStatId.ContainsKey(statId))
            {
                CallCenterStatistics.CallCenterStatistic ccStat = CCStatsHashtableByStatId[statId] as CallCenterStatistics.CallCenterStatistic;
                if (ccStat != null && ccStat.AssociatedStat != null)
                {
                    // The raw string is stored alongside the text produced by the stat's own value
                    // format.
                    ccStat.StatisticValue = eventInfo.StringValue;
                    ccStat.FormattedStatisticValue = ccStat.AssociatedStat.FormatStatisticValue(eventInfo);
                }
            }
        }


        /// <summary>
        /// Stores the server's reference id on the opened stat, found through the same stat id
        /// tables as value updates.
        /// </summary>
        private void statSession_StatisticOpened(object sender, StatOpenedEventArgs e)
        {
            int statId = e.StatId;
            if (this.log.IsDebugEnabled)
            {
                this.log.Debug("statsSession_StatisticsOpened(" + statId + ")");
            }

            if (KPIsHashtableByStatId.ContainsKey(statId))
            {
                KPIs.KPI kpi = KPIsHashtableByStatId[statId] as KPIs.KPI;
                if (kpi != null && kpi.AssociatedStatistics.ContainsKey(statId))
                {
                    Stat stat = kpi.AssociatedStatistics[statId];
                    if (stat != null)
                    {
                        stat.ReferenceId = e.ReferenceId;
                    }
                }
            }
            else if (CCStatsHashtableByStatId.ContainsKey(statId))
            {
                CallCenterStatistics.CallCenterStatistic ccStat = CCStatsHashtableByStatId[statId] as CallCenterStatistics.CallCenterStatistic;
                if (ccStat != null && ccStat.AssociatedStat != null)
                {
                    ccStat.AssociatedStat.ReferenceId = e.ReferenceId;
                }
            }
        }

        /// <summary>
        /// Only logs. The unsubscribe methods have already removed the id from the tables before
        /// calling CloseStat.
        /// </summary>
        private void statSession_StatisticClosed(object sender, Desktop.Infrastructure.EventArgs<int> e)
        {
            int statId = e.Value;
            if (this.log.IsDebugEnabled)
            {
                this.log.Debug("statsSession_StatisticsClosed(" + statId + ")");
            }
        }

        /// <summary>
        /// Moved onto the dispatcher in the same way as info events, so error text is written on
        /// the UI thread.
        /// </summary>
        private void statSession_StatisticError(object sender, StatErrorEventArgs e)
        {
            if (System.Windows.Application.Current != null)
            {
                if ((System.Windows.Application.Current.Dispatcher != null) && !System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new StatEventErrorDelegate(AddErrorMessageForStatistic), e);
                    return;
                }
                AddErrorMessageForStatistic(e);
            }
        }

        /// <summary>
        /// Routes a stat error to its owner. A KPI receives the stat id and message; a call-center
        /// entry has its raw value cleared and its displayed value replaced by the error text.
        /// </summary>
        private void AddErrorMessageForStatistic(StatErrorEventArgs statError)
        {
            if (this.log.IsDebugEnabled)
            {
                this.log.Debug("AddErrorMessageForStatistic(). StatId = " + statError.StatId + ". Error is " + statError.ErrorMessage);
            }

            int statId = statError.StatId;
            string errorMessage = statError.ErrorMessage;

            if (KPIsHashtableByStatId.ContainsKey(statId))
            {
                KPIs.KPI kpi = KPIsHashtableByStatId[statId] as KPIs.KPI;
                if (kpi != null)
                {
                    kpi.FillStatisticError(statId, errorMessage);
                }
            }
            else if (CCStatsHashtableByStatId.ContainsKey(statId))
            {
                CallCenterStatistics.CallCenterStatistic ccStat = CCStatsHashtableByStatId[statId] as CallCenterStatistics.CallCenterStatistic;
                if (ccStat != null)
                {
                    ccStat.StatisticValue = "";
                    ccStat.FormattedStatisticValue = errorMessage;
                }
            }
        }

        /// <summary>
        /// Key names used inside each KPI or call-center section of the application options.
        /// </summary>
        private static string DESCRIPTION = "description";
        private static string LONGDESCRIPTION = "long-description";
        private static string STATNAME = "statistic-name";
        private static string PERIOD = "period";
        private static string FILTER = "filter";
        private static string TIMERANGE = "time-range";
        private static string TIMERANGE2 = "time-range2";
        private static string STATTYPE = "statistic-type";
        private static string OBJECTID = "object-id";
        private static string REFRESHTIME = "refresh-time";
        private static string TARGETVALUE = "target-value";
        private static string WORSTVALUE = "worst-value";
        private static string WEIGHT = "weight";
        private static string EVALDISPLAY = "evaluation-display";
        private static string AGENTGROUPEVALUATION = "agent-group-evaluation";
        private static string WORSTVALUELOW = "worst-value-low";
        private static string WORSTVALUEHIGH = "worst-value-high";
        private static string WARNINGLEVELLOW = "warning-level-low";
        private static string WARNINGLEVELHIGH = "warning-level-high";
        private static string ERRORLEVELLOW = "error-level-low";
        private static string ERRORLEVELHIGH = "error-level-high";

        /// <summary>
        /// Typed delegates for Dispatcher.BeginInvoke, which needs a concrete delegate type to
        /// carry the single argument.
        /// </summary>
        private delegate void StatEventErrorDelegate(StatErrorEventArgs statErrorEventArgs);
        private delegate void StatEventInfoDelegate(Torravan.Platform.Reporting.Protocols.StatServer.Events.EventInfo eventInfo);
    }
}
