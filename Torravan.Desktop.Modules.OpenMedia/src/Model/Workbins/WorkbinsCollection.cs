/*
 * Builds and maintains the agent's workbins for one open-media channel. Initialize resolves
 * services from the Unity container and reads the server's workbin configuration. It keeps only
 * the entries whose script name matches local configuration, and for each one creates a server bin
 * per parameter (own employee ID, monitored agents, agent groups, place, place groups), grouped
 * under one workbin object keyed by its configured name. A delegate started with BeginInvoke then
 * loads contents in the background, and its callback marks the collection initialized, while
 * content also arrives through synchronous searches and through notification events handled under
 * a lock. Lookups call Initialize lazily, and closing the channel calls Reset, which stops the
 * background load and clears all state so the next Initialize starts over.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    using Torravan.Desktop.Infrastructure;
    using Torravan.Desktop.Infrastructure.Events;
    using Torravan.Desktop.Modules.Core.Model.Agents;
    using Torravan.Desktop.Modules.Core.SDK.Configurations;
    using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
    using Torravan.Enterprise.Commons.Collections;
    using Torravan.Enterprise.Extensions;
    using Torravan.Enterprise.Model.Channel;
    using Torravan.Enterprise.Model.Device;
    using Torravan.Enterprise.Model.Envelope;
    using Torravan.Enterprise.Model.Interaction;
    using Torravan.Enterprise.Model.ServiceModel;
    using Torravan.Enterprise.Services;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Unity;
    using Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
    using Platform.Commons.Logging;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using EventArgs = System.EventArgs;
    using IAgent = Modules.Core.Model.Agents.IAgent;
    using IEventManager = Torravan.Enterprise.Services.IEventManager<Enterprise.Services.IWorkbinService, Enterprise.Model.Envelope.IEnvelope<Enterprise.Model.Interaction.IWorkbin>>;
    using Modules.OpenMedia.View;
    using Modules.OpenMedia.Config;
    using Torravan.Platform.OpenMedia.Protocols;
    using WorkbinsView = Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;

    /// <summary>
    /// State below is filled by Initialize for the agent's place channel and emptied by Reset; most
    /// public lookups trigger Initialize on first use.
    /// </summary>
    internal class WorkbinsCollection : IWorkbinsCollection
    {
        /// <summary>
        /// Raised only through OnSync, with this collection as sender.
        /// </summary>
        public event WorkbinsCollectionEventHandler Synchronized;

        #region Data
        /// <summary>
        /// Channel for the agent's place, taken in Initialize; every content request and
        /// registration in this class goes through it, and Reset detaches from its Closed event.
        /// </summary>
        private IClientChannel chan;
        private IAgentMultimedia agentMultimedia;
        /// <summary>
        /// Place device of the agent; null until Initialize finds one, and LoadBin does nothing
        /// while it stays null.
        /// </summary>
        private IDevice local_place { get; set; }
        /// <summary>
        /// Set only by endLoads, when the background load started by Initialize completes, not when
        /// Initialize itself returns.
        /// </summary>
        protected bool isInitialized { get; set; }
        /// <summary>
        /// True from the start of Initialize until endLoads runs, so calls to Initialize in that
        /// window return at once without rebuilding.
        /// </summary>
        protected bool isInitializing { get; set; }
        protected readonly IUnityContainer container;
        protected IWorkbinCfgCollection config;
        protected ILogger log;
        protected readonly IConfigurationService configurationService;
        protected IWorkbinService workbinService;
        /// <summary>
        /// Keyed by the configured workbin name (iwInfo.GetName()); each value groups the server
        /// bins created for that workbin, one per parameter such as an employee ID, group name or
        /// place name.
        /// </summary>
        public SortedList<string, IWorkbinObject> bins;
        /// <summary>
        /// Polled by the background load before each workbin and each parameter; the loop clears it
        /// again when it stops, so a later load is not stopped immediately.
        /// </summary>
        private bool forceStop = false;
        /// <summary>
        /// Handle of the running background load; Reset and TryToLoadBrokenWorkbins block on its
        /// AsyncWaitHandle before going on.
        /// </summary>
        private IAsyncResult WorkbinsLoadSynchroneInBackgroundProcess;

        #endregion

        protected virtual void OnSync(EventArgs e)
        {
            if (Synchronized != null)
            {
                Synchronized(this, e);
            }
        }

        //================ Accessors-Mutators ===============
        [Dependency]
        public IAgent agent { get; set; }

        public IClientChannel GetChan()
        {
            return chan;
        }

        public IDevice GetPlaceDevice()
        {
            return local_place;
        }

        /// <summary>
        /// Static, so LoadBin calls from every instance of this class run one at a time.
        /// </summary>
        public static object LockGetContent = new object();
        //================ Contructor, Destructor ===============
        public WorkbinsCollection(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            // Messages from this class are written through a child logger named after it.
            log = log.CreateChildLogger("WorkbinsCollection");
            configurationService = container.Resolve<IConfigurationService>();
            bins = new SortedList<string, IWorkbinObject>();
            config = null;
            isInitialized = false;
            isInitializing = false;
        }

        // - Lock for thread safety
        private object lockThis = new object();
        /// <summary>
        /// Guards Initialize so two threads cannot both pass the isInitialized/isInitializing
        /// check; lockThis instead serializes event handling.
        /// </summary>
        private object lockInit = new object();

        // - Following methods are called from Workbins Plugin to search workbins by name or workbinInfo obj.
        public String[] GetValidWorkbinsNames()
        {
            // Keys come back in sorted order because bins is a SortedList; while the background
            // load runs they reflect whatever Initialize already built.
            if (!isInitialized) Initialize();
            return bins.Keys.ToArray();
        }

        /// <summary>
        /// Returns the parameter-to-bin map of the workbin, or null when the name is not a key of
        /// bins.
        /// </summary>
        public SortedList<string, IWorkbin> GetESDKWorkbin(string Name)
        {
            IWorkbinObject wo = GetWorkbin(Name);
            if (wo != null) return wo.bin;
            return null;
        }

        public IWorkbinObject GetIWWorkbin(string name)
        {
            return GetWorkbin(name);
        }

        public IWorkbinObject GetIWWorkbinByDisplayName(string displayName)
        {
            if (!isInitialized)
            {
                Initialize();
            }

            // An empty collection or empty name returns null without logging, unlike a miss after
            // the scan below.
            if (bins == null || bins.Count == 0 || string.IsNullOrEmpty(displayName))
            {
                return null;
            }

            // Linear scan because bins is keyed by configured name, not display name; the first
            // match in key order wins.
            foreach (var wb in bins.Keys)
            {
                IWorkbinInfo iwi = bins[wb].cfg;
                if (iwi != null && iwi.GetDisplayName() == displayName)
                {
                    return bins[wb];
                }
            }
            log.ErrorFormat("Workbin {0} is not found", displayName);
            return null;
        }

        // returns workbins object by Workbin name
        public IWorkbinObject GetIWWorkbinByScriptName(string ScriptName)
        {
            return GetWorkbinByScriptName(ScriptName);
        }


        /// <summary>
        /// Which path runs depends on the workbin's notify option. With notifications on, one
        /// asynchronous content request goes out per parameter and results come back through
        /// HandleWorkbinEvent; with them off, the content is searched synchronously with the
        /// configured maximum result count, and that method sets isReady itself, hence the early
        /// return.
        /// </summary>
        public void RequestWorkbinContent(string Name)
        {
            IWorkbinObject wo = GetWorkbin(Name);
            if (wo != null)
            {
                if (wo.bin != null && wo.bin.Keys != null && wo.bin.Keys.Count > 0)
                {

                    if (WorkbinsOptions.Default.IsNotifyEnabled(wo.cfg.ConfigurationOption))
                    {
                        foreach (string parameter in wo.bin.Keys)
                        {
                            workbinService.GetWorkbinContent(chan, local_place, wo.bin[parameter], null, null);
                        }
                        wo.isReady = false;
                    }
                    else
                    {
                        SyncRequestSearchWorkbinContent(Name, null, null, WorkbinsOptions.Default.MaxResults(wo.cfg.ConfigurationOption));
                        return;
                    }
                }
                // A workbin with no bins is still marked not ready.
                wo.isReady = false;
            }
        }

        /// <summary>
        /// Runs one blocking search per parameter and stores each result in place. Example: a group
        /// workbin with parameters "G1" and "G2" issues two searches; if the first reports a failed
        /// context, an alert carrying the server message is published and the method returns, so
        /// "G2" is not searched and the update time is not touched.
        /// </summary>
        public void SyncRequestSearchWorkbinContent(string Name, string condition, string order, int maxresult)
        {
            IEnterpriseServiceProvider provider = container.Resolve<IEnterpriseServiceProvider>();

            IWorkbinObject wo = GetWorkbin(Name);
            if (wo != null)
            {
                if (wo.bin != null && wo.bin.Keys != null && wo.bin.Keys.Count > 0)
                {

                    int index = 0;
                    // Indexing instead of foreach lets the loop write the returned bin back into
                    // wo.bin while walking its keys.
                    while (wo != null && wo.bin != null && index < wo.bin.Keys.Count)
                    {
                        string parameter = wo.bin.Keys[index++];
                        var res = workbinService.SearchWorkbinContent(chan, local_place, wo.bin[parameter], null, null, condition, order, maxresult);
                        if (res.Header.CurrentContext.ContextState == ContextStateType.Failed)
                        {
                            container.Resolve<IEventAggregator>()
                                     .GetEvent<AlertEvent>()
                                     .Publish(new AlertError(AlertSection.Public)
                                     {
                                         Id = "InteractionServer.DBError",
                                         Target = "Text",
                                         Parameters = new object[] { res.Header.Message }
                                     });
                            return;
                        }
                        // The bin and its content are updated only when the search returns a body.
                        if (res.Body != null)
                        {
                            wo.bin[parameter] = res.Body;
                            // The message is cast to a full-content event; Update replaces the
                            // stored interactions for that parameter.
                            wo.Update(res.Body.Parameter, ((EventWorkbinContent)res.Header.CurrentContext.msg).Interactions);
                        }

                        wo.isReady = false;
                    }
                }
                // Reached when every search succeeds or the workbin has no bins; marks the content
                // fresh.
                wo.LastUpdateTime = DateTime.Now;
                wo.isReady = true;
            }
        }


        /// <summary>
        /// Fire-and-forget variant: a search goes out for every parameter with the given condition
        /// and order, the results are not read here, and the workbin is left not ready.
        /// </summary>
        public void RequestSearchWorkbinContent(string Name, string condition, string order)
        {
            IWorkbinObject wo = GetWorkbin(Name);
            if (wo != null)
            {
                if (wo.bin != null && wo.bin.Keys != null && wo.bin.Keys.Count > 0)
                {
                    foreach (string parameter in wo.bin.Keys)
                    {
                        workbinService.SearchWorkbinContent(chan, local_place, wo.bin[parameter], null, null, condition, order);
                        wo.isReady = false;
                    }
                }
                wo.isReady = false;
            }
        }

        /// <summary>
        // Accebts scriptName of the workbin and parameter - will request only this workbins with specific parameter
        /// </summary>
        public void RequestWorkbinContent(string scriptName, string workbinParam)
        {
            IWorkbinObject wo = GetWorkbin(scriptName);

            // A workbin flagged as disconnected from its database only raises the alert and
            // requests nothing; an unknown name falls through to the checks below.
            if (wo != null && !wo.IsDBConnected)
            {
                container.Resolve<IEventAggregator>()
                         .GetEvent<AlertEvent>()
                         .Publish(new AlertError(AlertSection.Public)
                         {
                             Id = "InteractionServer.DBDisonnected",
                             Target = "Text",
                             Parameters = new object[0]
                         });
                return;
            }

            // If split is disabled and workbin exists at least by one user - request all
            if ((String.IsNullOrEmpty(workbinParam)
                || (!WorkbinsOptions.Default.SplitSharedWBForGroups && workbinParam == "--shared--")))
            {
                RequestWorkbinContent(scriptName);
                return;
            }
            // Otherwise only the named parameter is requested, and only when notifications are on;
            // an unknown parameter changes nothing.
            if (wo != null && wo.bin != null && wo.bin.Keys != null && wo.bin.Keys.Contains(workbinParam))
            {
                if (WorkbinsOptions.Default.IsNotifyEnabled(wo.cfg.ConfigurationOption))
                {
                    workbinService.GetWorkbinContent(chan, local_place, wo.bin[workbinParam], null, null);
                }
                wo.isReady = false;
            }
        }

        private IWorkbinObject GetWorkbin(string Name)
        {
            if (!isInitialized) Initialize();
            // Lookup is by the collection key, the configured name, even when callers pass values
            // named as script names.
            if (Name != null && bins.ContainsKey(Name)) return bins[Name];
            // Misses are logged only when there is something to search and a name was given, so an
            // empty collection stays quiet.
            if (bins.Count > 0 && !string.IsNullOrEmpty(Name))
                log.ErrorFormat("Workbin {0} is not found", Name);
            return null;
        }

        /// <summary>
        /// Gets the workbin object from internal collection by its Script Name.
        /// </summary>
        /// <param name="scriptName">Script Name of the workbin to search for.</param>
        /// <returns>Workbin object with appropriate script name.</returns>
        protected IWorkbinObject GetWorkbinByScriptName(string scriptName)
        {
            if (!isInitialized)
            {
                Initialize();
            }

            // Matches the script name stored in each workbin's configuration, which is how server
            // events, carrying server workbin names, find their workbin object.
            foreach (var wb in bins.Keys)
            {
                IWorkbinInfo iwi = bins[wb].cfg;
                if (iwi != null && iwi.getScriptName() == scriptName)
                {
                    return bins[wb];
                }
            }
            if (bins.Count > 0 && !string.IsNullOrEmpty(scriptName))
                log.ErrorFormat("Workbin {0} is not found", scriptName);
            return null;
        }

        private void StopLoading()
        {
            forceStop = true;
        }
        /// <summary>
        /// Does nothing if Initialize never started. Order matters: a running background load is
        /// stopped and awaited first so it cannot touch bins while they are cleared; events are
        /// unregistered only while the channel is not disposed; then server bins are deleted, the
        /// Closed handler is detached and all state is cleared so the next Initialize rebuilds
        /// everything.
        /// </summary>
        public void Reset()
        {
            log.Debug("Channel Closed :");
            if (isInitialized || isInitializing)
            {
                if (isInitializing)
                {
                    log.Debug("Channel Closed : stopping background ...");
                    StopLoading();
                    // Blocks the caller until BackgroundInitWorkbins sees forceStop or returns,
                    // which can include a LoadBin in progress and its retry sleeps.
                    WorkbinsLoadSynchroneInBackgroundProcess.AsyncWaitHandle.WaitOne();
                }
                if (!chan.IsDisposed)
                {
                    try
                    {
                        workbinService.UnRegisterEvents(chan, HandleWorkbinEvent);
                    }
                    catch (Exception ex)
                    {
                        log.Warn("Reset, Exception", ex);
                    }
                }
                try
                {
                    workbinService.DeleteWorkbins();
                }
                catch (Exception ex)
                {
                    log.Warn("Reset, Exception", ex);
                }
                chan.Closed -= chan_Closed;
                bins.Clear();
                config = null;
                isInitialized = false;
                isInitializing = false;
            }
        }

        /// <summary>
        /// Any exception, including a protocol that is not the expected type, makes the check
        /// report search as unsupported.
        /// </summary>
        public static bool IsWorkbinSearchSupported(IClientChannel channel, ILogger logger)
        {
            try
            {
                var checkIxnVersion = channel.Protocol as InteractionServerProtocol;
                string version = checkIxnVersion.ServerContext.ServerVersion;
                if (version != null)
                {
                    //Search criteria are introduced in 8.5.104.00 version of IxnServer
                    if (version.CompareTo("8.5.104.00") > 0)
                    {
                        logger.InfoFormat(
                            "[WorkbinSearch]: Ixn Server version '{0}' is connected. Workbin search is supported",
                            version);
                        return true;
                    }
                    logger.WarnFormat(
                        "[WorkbinSearch]: Ixn Server version '{0}' is connected. Workbin search is not supported",
                        version);
                    return false;
                }
                    // if Interaction Server Proxy is used, version of the server would not be known - assume the best, but log.
                logger.Info(
                    "[WorkbinSearch]: Ixn Server version cannot be determined (Using Interaction Server Proxy?) - Workbin search is enabled but if actual Interaction Server version is smaller than 8.5.104.00 the search criteria will be ignored.");
                return true;
            }
            catch (Exception ex)
            {
                logger.Warn("[WorkbinSearch]: Exception while cheking Ixn Server version - Workbin search is not enabled");
                logger.DebugFormat("Exception:{0}", ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Updates main Interaction Workspace privilege called "InteractionWorkspace.Workbins.canSearch" according to 
        /// Ixn server version connected.
        /// If version is not higher than 8.5.104.00 search is not possible - the privilege will be disabled.
        /// </summary>
        private void SetWorkbinSearchAvailability(IClientChannel ch)
        {
            // Only disables the task when search is unsupported; otherwise the task is left as it
            // was.
            if (!IsWorkbinSearchSupported(ch, log))
            {
                Torravan.Desktop.Infrastructure.Extensions.DisableTask("InteractionWorkspace.Workbins.canSearch");
                log.Debug("[WorkbinSearch]:version of Ixn server connected is not supported for Workbin search - privilege is disabled...");
            }
        }


        public void Initialize()
        {
            // Steps: resolve agent, services and configuration; find the place and its channel;
            // register the event handler if updates by notification are on; fetch the server
            // workbin configuration; build the workbin objects. The background load is started
            // after the lock, except on the early returns below.
            lock (lockInit)
            {
                if (isInitialized || isInitializing) return;
                log.Debug("Initialize()");
                try
                {
                    isInitializing = true;
                    agent = container.Resolve<IAgent>();
                    var enterpriseLevelServiceProvider = container.Resolve<IEnterpriseServiceProvider>();
                    var channelLevelServiceProvider = enterpriseLevelServiceProvider.Resolve<IChannelService>("channelService");
                    workbinService = enterpriseLevelServiceProvider.Resolve<IWorkbinService>("workbinService");

                    // Local configuration is rebuilt on every initialization from the agent and
                    // configuration service.
                    config = new WorkbinCfgCollection("workbins", agent, log, configurationService);

                    local_place = null;
                    if (agent == null)
                    {
                        log.Error("Agent is not available - nothing to create ...");
                        return;
                    }
                    agentMultimedia = container.Resolve<IAgentMultimedia>();
                    local_place = agentMultimedia.DevicePlace;
                    if (local_place != null)
                    {
                        // Clean on each chanel init
                        if (bins.Count > 0)
                        {
                            // Clearing here keeps a repeated initialization from adding keys that
                            // already exist.
                            bins.Clear();
                        }
                        chan = channelLevelServiceProvider.GetChannel(local_place);
                        SetWorkbinSearchAvailability(chan);
                        // A later channel close runs Reset through chan_Closed.
                        chan.Closed += chan_Closed;
                        log.DebugFormat("Registering Events with workbinService on channel {0} in state {1}:Protocol {2} state {3}",
                                        chan.Name, chan.State.ToString(), chan.Protocol.ProtocolDescription.ProtocolName, ((IAsyncChannel)(chan.Protocol)).State.ToString());
                        if (WorkbinsOptions.Default.UseNotificationUpdate)
                        {
                            workbinService.RegisterEvents(chan, HandleWorkbinEvent);
                        }
                        // Server-side configuration; each entry is kept only when local
                        // configuration has a workbin with the same script name.
                        ICollection<IWorkbin> iwbs = workbinService.GetWorkbinsConfiguration(chan, local_place, null);
                        if (iwbs == null)
                        {
                            log.ErrorFormat("Initialization Error: Workbins Configuration is not available");
                            isInitializing = false;
                            return;
                        }
                        foreach (IWorkbin iw in iwbs)
                        {
                            IWorkbinInfo iwInfo;
                            if (config.tryToGetByScriptName(iw.Name, out iwInfo))
                            {
                                log.DebugFormat("Workbin {0} is used as {1} in the Interaction Workspace", iw.Name, iwInfo.GetName());
                                // Marks the local entry as present on the server;
                                // DebugPrintAllWorkbins reports entries that stay unmarked.
                                iwInfo.IsIxnServerObject = true;
                                if (workbinService == null) continue;
                                // One workbin object collects every per-parameter bin below;
                                // CreateESDKWorkbin returns the same object, so each call
                                // reassigns it in a chain.
                                IWorkbinObject wbo = new WorkbinObject(log);
                                switch (iw.Type)
                                {
                                    case WorkbinType.Agent:
                                        log.Debug("[WorkbinType.Agent]");
                                        // An agent workbin gets one bin for the agent's own
                                        // employee ID, plus one per monitored agent when the team
                                        // task is allowed. Example: agent "1001" monitoring "1002"
                                        // and "1003" yields three parameters under one workbin
                                        // object.
                                        wbo = CreateESDKWorkbin(iw, iwInfo, agent.ConfPerson.EmployeeID, wbo);
                                        //add other agents workbins, if allowed in IW Application
                                        if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"] && config.MonitoredAgents != null && config.MonitoredAgents.Count > 0)
                                        {
                                            foreach (CfgPerson monitoredAgent in config.MonitoredAgents)
                                            {
                                                wbo = CreateESDKWorkbin(iw, iwInfo, monitoredAgent.EmployeeID, wbo);
                                            }
                                        }
                                        // SortedList.Add throws on an existing key; the outer
                                        // catch would then log it, and the remaining server
                                        // entries would not be built.
                                        bins.Add(iwInfo.GetName(), wbo);

                                        // Failures while reading search settings are logged, and
                                        // the workbin already added stays in bins.
                                        try
                                        {
                                            wbo.QuickSearchAttributes = WorkbinsOptions.Default.GetWBQuickSearchAttributes(iwInfo.ConfigurationOption);
                                            // Pagination needs both a server version that supports
                                            // search and the per-workbin option.
                                            wbo.IsPaginationUsed = IsWorkbinSearchSupported(agentMultimedia.Channel, log) && WorkbinsOptions.Default.IsPaginationUsed(iwInfo.ConfigurationOption);
                                            wbo.AdvancedSearchAttributes = WorkbinsOptions.Default.GetWBAdvancedSearchAttributes(iwInfo.ConfigurationOption);
                                            log.DebugFormat("[Workbin Search](Agent) {0}({3})  quick '{1}', advanced '{2}'", iwInfo.GetName(),
                                                            string.Join(";", wbo.QuickSearchAttributes), string.Join(";", wbo.AdvancedSearchAttributes),
                                                            iwInfo.ConfigurationOption);
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Error("WorkbinSearch:", ex);
                                        }
                                        break;
                                    case WorkbinType.AgentGroup:
                                        // Added only when the agent belongs to at least one agent
                                        // group; each group name becomes one parameter.
                                        if (config.AgentGroups != null && config.AgentGroups.Count > 0)
                                        {
                                            log.Debug("[WorkbinType.AgentGroup]");
                                            foreach (CfgAgentGroup ag in config.AgentGroups)
                                            {
                                                wbo = CreateESDKWorkbin(iw, iwInfo, ag.GroupInfo.Name, wbo);
                                            }
                                            bins.Add(iwInfo.GetName(), wbo);
                                            log.DebugFormat("[Workbin Created] {0} ", iwInfo.GetName());
                                            try
                                            {
                                                wbo.IsPaginationUsed = IsWorkbinSearchSupported(agentMultimedia.Channel, log) && WorkbinsOptions.Default.IsPaginationUsed(iwInfo.ConfigurationOption);
                                                wbo.QuickSearchAttributes = WorkbinsOptions.Default.GetWBQuickSearchAttributes(iwInfo.ConfigurationOption);
                                                wbo.AdvancedSearchAttributes = WorkbinsOptions.Default.GetWBAdvancedSearchAttributes(iwInfo.ConfigurationOption);
                                                log.DebugFormat("[Workbin Search](AgentGroup) {0}({3})  quick '{1}', advanced '{2}'", iwInfo.GetName(),
                                                                string.Join(";", wbo.QuickSearchAttributes), string.Join(";", wbo.AdvancedSearchAttributes),
                                                                iwInfo.ConfigurationOption);
                                            }
                                            catch (Exception ex)
                                            {
                                                log.Error("WorkbinSearch:", ex);
                                            }
                                        }
                                        else
                                        {
                                            log.ErrorFormat("Agent {0} has shared workbin configured as AgentGroup shared, but is not included in any AgentGroup", local_place.Name.ToString());
                                        }
                                        break;
                                    case WorkbinType.Place:
                                        log.Debug("[WorkbinType.Place]");
                                        // A place workbin has a single bin, keyed by the place
                                        // name.
                                        wbo = CreateESDKWorkbin(iw, iwInfo, local_place.Name, wbo);
                                        bins.Add(iwInfo.GetName(), wbo);
                                        break;
                                    case WorkbinType.PlaceGroup:
                                        // As with AgentGroup, the workbin is added only when the
                                        // place belongs to at least one place group.
                                        if (config.PlaceGroups != null && config.PlaceGroups.Count > 0)
                                        {
                                            log.Debug("[WorkbinType.PlaceGroup]");
                                            foreach (CfgPlaceGroup pg in config.PlaceGroups)
                                            {
                                                wbo = CreateESDKWorkbin(iw, iwInfo, pg.GroupInfo.Name, wbo);
                                            }
                                            bins.Add(iwInfo.GetName(), wbo);
                                            log.DebugFormat("[Workbin Created] {0} ", iwInfo.GetName());
                                        }
                                        else
                                        {
                                            log.ErrorFormat("Place {0} has shared workbin configured as PlaceGroup shared, but is not included in any PlaceGroup", local_place.Name.ToString());
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                log.DebugFormat("Workbin {0} is not used by Interaction Workspace", iw.Name);
                            }
                        }
                        // Compares workbins kept against all server entries, then prints the full
                        // schema.
                        if (bins.Count > 0)
                        {
                            log.DebugFormat("Initialization Warning: {0} Workbins found out of {1} configured ", bins.Count, iwbs.Count);
                            DebugPrintAllWorkbins();
                        }
                        else
                        {
                            // Separates an empty server configuration from one where nothing
                            // matched local configuration.
                            if (iwbs.Count == 0)
                            {
                                log.ErrorFormat("Initialization Error: Workbins not found in configuration ");
                            }
                            else
                            {
                                log.ErrorFormat("Initialization Error: Configured Workbins not found on IxnServer ");
                            }
                            log.ErrorFormat("Workbins will not be available in current environment ");
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Error during creation of the WorkbinsCollection, Exception", ex);
                }
            }
            // Runs after lockInit is released, so the background load, which blocks on server
            // calls, never holds it; endLoads then sets isInitialized.
            WorkbinsLoadSynchroneInBackgroundProcess = WorkbinsLoadSynchroneInBackground(endLoads);
        }

        /// <summary>
        /// Completion callback of the background load; once it runs, lazy lookups stop calling
        /// Initialize.
        /// </summary>
        private void endLoads(IAsyncResult ar)
        {
            isInitializing = false;
            if (!isInitialized)
            {
                isInitialized = true;
            }
        }

        protected IWorkbinObject CreateESDKWorkbin(IWorkbin iw, IWorkbinInfo iwInfo, string wbParam, IWorkbinObject wbo)
        {
            // Asks the workbin service for a bin of the server workbin's type and name,
            // specialized by wbParam (employee ID, group name or place name).
            IWorkbin REQ_WorkBin = workbinService.CreateWorkbin(local_place, iw.Type, iw.Name, wbParam, "");
            if (REQ_WorkBin != null)
            {
                // cfg is assigned only when a bin is created, and the bin is filed under its
                // parameter.
                wbo.cfg = iwInfo;
                wbo.AddBin(wbParam, REQ_WorkBin);
                log.DebugFormat("[Workbin Creation] {0}({1})script {2} wbParam:{3} Interactions.Count {4}", iwInfo.GetName(),
                                REQ_WorkBin.Type.ToString(), iwInfo.getScriptName(), wbParam,
                                (REQ_WorkBin.Interactions != null) ? REQ_WorkBin.Interactions.Count.ToString() : "No Interactions");
                log.DebugFormat("\tW-Name:{0}\n\tW-Parameter:{1}\n\tW-Type{2}\n\tW-Actor:{3}\n\tW-ActorID:{4}",
                                REQ_WorkBin.Name,
                                REQ_WorkBin.Parameter.ToString(),
                                REQ_WorkBin.Type.ToString(),
                                REQ_WorkBin.Actor.ToString(),
                                REQ_WorkBin.ActorID);
            }
            else
            {
                log.WarnFormat("[Workbin Creation] Cant create workbin {0} in ESDK ", iwInfo.GetName());
                //remove invalid workbin
                iwInfo.Invalidate();
            }
            return wbo;
        }

        private void chan_Closed(object sender, EventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Runs BackgroundInitWorkbins on a thread-pool thread through the delegate's BeginInvoke;
        /// complete runs after it returns, including after a forced stop.
        /// </summary>
        public IAsyncResult WorkbinsLoadSynchroneInBackground(AsyncCallback complete)
        {
            var fetcher = new AsyncLoadCollection(BackgroundInitWorkbins);
            return fetcher.BeginInvoke(complete, this);
        }

        delegate void AsyncLoadCollection();

        /// <summary>
        /// Allows to printout to log all loaded configuration when workbins are initialized (if any)
        /// </summary>
        protected void DebugPrintAllWorkbins()
        {
            var workbinsSchema = new StringBuilder("Printout Working Workbins configuration\n\nWorkbins Schema:\n");

            // Lists each workbin with its configuration and the server bins created for it, one
            // line block per parameter.
            foreach (WorkbinObject wbo in bins.Values)
            {
                workbinsSchema.Append(string.Format("Workbin \"{0}\"\n\tCreated from option: {1}\n\tUses CfgScriptObject: {2}\n\tCan Contains Medias: {3}\n\tIncludes {4} groups of accessors\n",
                                                    wbo.cfg.GetDisplayName(), wbo.cfg.GetName(), wbo.cfg.getScriptName(), wbo.cfg.GetDisplayedMedia(), wbo.bin.Count));
                workbinsSchema.Append("\n\tChild workbins:\n");
                foreach (string wbp in wbo.bin.Keys)
                {
                    workbinsSchema.Append(string.Format("\tESDK-bin \"{0}\"\n\t\tCreated for access type: {1}\n\t\tWorkbinID: {2}\n", wbo.bin[wbp].Name, wbo.bin[wbp].Type.ToString(), wbo.bin[wbp].ID));
                }
            }
            // Second pass flags every configured entry that no server workbin matched.
            foreach (IWorkbinInfo wbi in config.GetBins().Values)
            {
                // this part allows to to notify the operator, that something wrong is not found
                if (!wbi.IsIxnServerObject)
                    workbinsSchema.Append(string.Format("ERROR:Workbin \"{0}\" from configuration option {1} NotFound in Interaction Server Runtime...", wbi.getScriptName(), wbi.GetName()));
            }
            log.Debug(workbinsSchema.ToString()); //log it
        }

        private static bool IsErrorCodeDBRelated(int code)
        {
            // Failure state codes in this configured list are treated as transient database errors
            // that SyncGetContent retries; any other failure ends the request.
            var vals = WorkbinsOptions.Default.DBRelatedErrorCodes;
            return vals.Contains(code);
        }

        delegate void HandleWorkbinEventDelegate(IEnvelope<IWorkbin> tsp);

        public void HandleWorkbinEvent(IEnvelope<IWorkbin> tsp)
        {
            // A first check outside the lock drops events for workbins with notifications off
            // without waiting on lockThis; lookup and check are repeated inside the lock, where
            // the update happens.
            IWorkbinObject wo = null;
            if (tsp != null && tsp.Body != null)
            {
                wo = GetWorkbinByScriptName(tsp.Body.Name);
            }
            if (wo != null && !WorkbinsOptions.Default.IsNotifyEnabled(wo.cfg.ConfigurationOption))
            {
                log.DebugFormat("Notifications are disabled for workbin {0} skipped ...", wo.cfg.GetName());
                return;
            }

            string parameter = null;
            lock (lockThis)
            {
                WorkbinsView.WBProfiler.startProfile("Workbin EventHandler", log);

                if (tsp != null && tsp.Body != null)
                {
                    // Correlation ID, message name and size are logged for every event with a
                    // body.
                    int RefID = tsp.Header.CorrelationId;
                    string binName = tsp.Body.Name;
                    string msg = tsp.Header.CurrentContext.msg.Name;
                    parameter = tsp.Body.Parameter;
                    log.DebugFormat("[WorkbinEvent Received(RefId: {0}) workbin:'{1}':'{3}'] {2} EventSize = {4}",
                                    RefID, binName, msg, parameter != null ? parameter : "null", tsp.Header.CurrentContext.msg.ToString().Length);
                    if (tsp.Body.Name != null)
                    {
                        log.DebugFormat("[WorkbinEvent (RefId: {0})] Bin:\"{1}\"({2})", RefID.ToString(), tsp.Body.Name, tsp.Body.Parameter);
                        wo = GetWorkbinByScriptName(tsp.Body.Name);
                        if (wo == null)
                        {
                            log.ErrorFormat("Workbin associated with script {0} not found ...", tsp.Body.Name);
                        }
                        else
                        {
                            if (!WorkbinsOptions.Default.IsNotifyEnabled(wo.cfg.ConfigurationOption))
                            {
                                log.DebugFormat("Notifications are disabled bor workbin {0} skipped ...", wo.cfg.GetName());
                            }
                            else
                            {
                                IMessage message = tsp.Header.CurrentContext.msg;
                                // A content-changed event applies one interaction operation to the
                                // parameter's contents, while a full-content event replaces them;
                                // either marks the database connected, and other message types
                                // change nothing.
                                EventWorkbinContentChanged EventContent = message as EventWorkbinContentChanged;
                                if (EventContent != null)
                                {
                                    wo.IsDBConnected = true;
                                    log.DebugFormat("Event Content Changed for workbin {0} operation : {1} Updating ...", wo.cfg.GetName(), EventContent.WorkbinContentOperation.ToString());
                                    wo.UpdateOne(tsp.Body.Parameter, EventContent.Interaction, EventContent.WorkbinContentOperation);
                                }
                                else
                                {
                                    EventWorkbinContent WBContent = message as EventWorkbinContent;
                                    if (WBContent != null)
                                    {
                                        wo.IsDBConnected = true;
                                        wo.Update(tsp.Body.Parameter, WBContent.Interactions);
                                    }
                                }
                            }
                        }
                    }
                }

                // Profiling brackets the whole locked section, including events that carry no
                // body.
                WorkbinsView.WBProfiler.StopProfile("Workbin EventHandler", log);
            }
        }

        /// <summary>
        /// Used to fetch a whole workbin
        /// </summary>
        /// <param name="name">Workbin name</param>
        public void FetchWorkbins(string name)
        {
            IWorkbinObject wb = GetIWWorkbin(name);
            if (wb != null)
            {
                // A null parameter asks the workbin object to publish every parameter; the false
                // flag differs from LoadBin, which passes true.
                wb.NotifyUpdate(wb.cfg.GetName(), false, null);
            }
        }

        /// <summary>
        /// Used to fetch interactions with specific parameters
        /// </summary>
        /// <param name="workbinParam">Specific parameter value</param>
        /// <param name="scriptName">Workbin name</param>
        public void FetchWorkbins(string workbinParam, string scriptName)
        {
            // An empty script name is ignored.
            if (string.IsNullOrEmpty(scriptName))
            {
                // do nothing
            }
            else
            {
                IWorkbinObject wb = GetIWWorkbin(scriptName);
                if (wb != null && wb.bin != null)
                {
                    // When shared workbins are not split per group, the parameter is passed on
                    // even if no bin uses it.
                    if (wb.bin.ContainsKey(workbinParam) || !WorkbinsOptions.Default.SplitSharedWBForGroups)
                    {
                        wb.NotifyUpdate(wb.cfg.GetName(), false, workbinParam);
                    }
                }
            }
        }

        /// <summary>
        /// The method will scan our internal collection of workbins to check if some of it's hierarchies are not loaded.
        /// </summary>
        /// <returns>True if some of the options are not loaded</returns>
        private Boolean CheckIfRefreshNeeded()
        {
            // True as soon as any notify-enabled bin has a context not yet loaded; workbins with
            // notifications off are never counted.
            foreach (WorkbinObject wb in bins.Values)
            {
                if (WorkbinsOptions.Default.IsNotifyEnabled(wb.cfg.ConfigurationOption))
                {
                    foreach (string parameter in wb.bin.Keys)
                    {
                        if (!wb.binContext[parameter].isLoaded)
                            return true;
                    }
                }
            }
            return false;
        }

        // - Background task which try to get all workbins 
        /// <summary>
        /// Used to load workbins on initialization
        /// </summary>
        protected void BackgroundInitWorkbins()
        {
            WorkbinsView.WBProfiler.startProfile("LoadWorkbins", log);
            // The option is in seconds and becomes milliseconds; for example 30 gives a 30000 ms
            // timeout per content request.
            int timeout = WorkbinsOptions.Default.SyncLoadingTimeout * 1000;

            log.Debug("BackgroundInitWorkbins()");
            // The agent's own bin loads first, then every other notify-enabled bin not yet loaded,
            // one at a time.
            LoadMyBins();
            foreach (WorkbinObject wb in bins.Values)
            {
                if (forceStop)
                {
                    log.Debug("Forced StopLoading ...");
                    // Clearing the flag before returning lets the next background load run; the
                    // profile is not stopped on this path.
                    forceStop = false;
                    return;
                }
                if (WorkbinsOptions.Default.IsNotifyEnabled(wb.cfg.ConfigurationOption))
                {
                    foreach (string parameter in wb.bin.Keys)
                    {
                        if (forceStop)
                        {
                            log.Debug("Forced StopLoading ...");
                            forceStop = false;
                            return;
                        }
                        // Bins loaded by LoadMyBins or an earlier run are skipped.
                        if (wb.binContext.ContainsKey(parameter) && wb.binContext[parameter].isLoaded)
                        {
                            log.DebugFormat("ESDK-bin object:\"{0}\" ({1}) is already loaded, skip ...", wb.bin[parameter].Name, wb.bin[parameter].ID);
                            continue;
                        }

                        log.DebugFormat("Process ESDK-bin object:\"{0}\" ({1}) ", wb.bin[parameter].Name, wb.bin[parameter].ID);
                        LoadBin(wb, parameter, timeout);
                        log.Debug(string.Format("Loaded ESDK-bin \"{0}\"\taccess type: {1}\tWorkbinID: {2}", wb.bin[parameter].Name, wb.bin[parameter].Type.ToString(), wb.bin[parameter].ID));
                    }
                }
            }
            WorkbinsView.WBProfiler.StopProfile("LoadWorkbins", log);
        }

        /// <summary>
        /// This method is here only for performance optimization - it is the last thing you would like to be stuck because of first press of F7 
        /// </summary>
        private void LoadMyBins()
        {
            int timeout = WorkbinsOptions.Default.SyncLoadingTimeout * 1000;
            log.Debug("LoadMyWorkbins()");

            foreach (WorkbinObject wb in bins.Values)
            {
                if (WorkbinsOptions.Default.IsNotifyEnabled(wb.cfg.ConfigurationOption))
                {
                    foreach (string parameter in wb.bin.Keys)
                    {
                        if (wb.binContext.ContainsKey(parameter) && wb.binContext[parameter].isLoaded)
                        {
                            log.DebugFormat("ESDK-bin object:\"{0}\" ({1}) is already loaded, skip ...", wb.bin[parameter].Name, wb.bin[parameter].ID);
                            continue;
                        }
                        // Only an agent-type workbin's bin whose parameter is the agent's own
                        // employee ID loads here.
                        if (wb.cfg.getType() == Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType.Agent && agent.ConfPerson.EmployeeID == parameter)
                        {
                            log.DebugFormat("Process ESDK-bin object:\"{0}\" ({1}) ", wb.bin[parameter].Name, wb.bin[parameter].ID);
                            LoadBin(wb, parameter, timeout);
                            log.Debug(string.Format("Loaded ESDK-bin \"{0}\"\taccess type: {1}\tWorkbinID: {2}", wb.bin[parameter].Name, wb.bin[parameter].Type.ToString(), wb.bin[parameter].ID));
                        }
                    }
                }
            }
        }

        /// <param name="wo">Workbin object</param>
        public void LoadBin(WorkbinObject wo, string parameter, int tout)
        {
            lock (LockGetContent)
            {
                // Nothing happens unless a place exists and the agent is logged in.
                if (local_place != null && agentMultimedia.IsLoggedIn)
                {
                    if (!isInitialized && (chan.State == ChannelState.Opened))
                    {
                        // Server notifications for the bin are registered only during the initial
                        // load, before endLoads sets isInitialized, and only on an open channel.
                        workbinService.RegisterNotifications(chan, local_place, wo.bin[parameter]);
                    }
                    SyncGetContent(wo, parameter, tout);
                    // The workbin object publishes the parameter's update with the true flag
                    // whatever SyncGetContent returned.
                    wo.NotifyUpdate(wo.cfg.GetName(), true, parameter);
                }
            }
        }

        /// <summary>
        /// Used to request workbins synchronously
        /// </summary>
        /// <param name="wo">workbin object</param>
        /// <param name="parameter">specific parameter to request. Returns workbins for user with ID == parameter value</param>
        /// <param name="tout">request timeout</param>
        /// <returns>success if channel is opended</returns>
        private bool SyncGetContent(WorkbinObject wo, string parameter, int tout)
        {
            // Returns false at once on a channel that is not open, and the loop re-checks each
            // time, so a closed channel ends the retries.
            if (chan.State != ChannelState.Opened) return false;
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("SyncGetContent for workbin {0} with parameter {1}", wo.cfg.GetName(), parameter);
            }
            bool loaded = false;
            // used for iw failover
            int xtout = WorkbinsOptions.Default.DBRelatedErrorRetryInitialTimeout * 1000;
            // Retry waits start at the initial option and double after each database-related
            // failure up to the maximum. Example: initial 5 and maximum 60 give waits of 5000,
            // 10000, 20000, 40000 and 60000 ms, then 60000 ms each time.
            int xmaxout = WorkbinsOptions.Default.DBRelatedErrorRetryMaxTimeout * 1000;

            while (!loaded)
            {
                if (chan.State != ChannelState.Opened) return false;
                IEnvelope<IWorkbin> workbinsEnvelope = workbinService.GetWorkbinContent(chan, local_place, wo.bin[parameter], null, null, tout);
                // A null envelope or header counts as success and ends the loop.
                if (workbinsEnvelope != null && workbinsEnvelope.Header != null &&
                    workbinsEnvelope.Header.CurrentContext.ContextState == ContextStateType.Failed)
                {
                    if (!IsErrorCodeDBRelated(workbinsEnvelope.Header.State))
                    {
                        return false;
                    }

                    // retry if IxnServer asks us to ...
                    log.DebugFormat("Ixn DBRecovery {0}[{1}] will be reloaded in {2} seconds",
                                    wo.bin[parameter].Name, wo.bin[parameter].Parameter, xtout);
                    System.Threading.Thread.Sleep(xtout);
                    if (xtout < xmaxout)
                    {
                        xtout = xtout * 2;
                        if (xtout > xmaxout)
                        {
                            xtout = xmaxout;
                        }
                    }
                    // ... end retry
                }
                else
                {
                    // The returned content is not read here; the caller only learns whether the
                    // request succeeded.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Used to handle the Workbins/Interactions refresh by F7.
        /// </summary>
        private void TryToLoadBrokenWorkbins()
        {
            // Starts a new background load only when some bin is still not loaded, after waiting
            // for the previous one; the null callback leaves isInitialized and isInitializing
            // unchanged.
            if (CheckIfRefreshNeeded())
            {
                WorkbinsLoadSynchroneInBackgroundProcess.AsyncWaitHandle.WaitOne();
                WorkbinsLoadSynchroneInBackgroundProcess = WorkbinsLoadSynchroneInBackground(null);
            }
        }
    }
}
