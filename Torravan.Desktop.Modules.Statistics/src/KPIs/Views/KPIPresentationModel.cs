/*
 * Keeps the list of KPIs shown in the agent's statistics view in step with the statistics
 * configuration and the stat server connection. The constructor resolves the shared configuration
 * and attaches itself to the view as its model. Initialize then loads the KPIs, adds one column
 * per agent group, and subscribes to connection and per-KPI warning events. Two collections share
 * the state: AllKPIs holds every configured KPI, and KPIs holds the subset the view currently
 * displays. Connection loss, reconnection, warning filtering, menu toggles and agent-group changes
 * all move KPIs between these two lists. Event handlers marshal list changes onto the WPF
 * dispatcher.
 */
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Statistics.Gadget.Views;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Infrastructure.ViewManager;
using System.Collections;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Statistics.KPIs.Views
{
    public class KPIPresentationModel : IMyStatisticsPresenter, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Used to resolve the statistics configuration, the stat server service, group formatters,
        /// the view manager and the configuration service whenever they are needed.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// A child logger named for this class. It is created from the injected logger in the
        /// constructor.
        /// </summary>
        private readonly ILogger log;

        /// <summary>
        /// The displayed subset, bound by the view. It stays empty while the stat server is not
        /// started. ClearKPIs sets it to null.
        /// </summary>
        public ObservableCollection<KPI> KPIs { get; private set; }

        /// <summary>
        /// Every KPI currently configured for the main view, whether or not it is displayed.
        /// Filtering and reconnect restore KPIs from this list, so it must be refilled whenever the
        /// configuration reloads.
        /// </summary>
        private List<KPI> AllKPIs = new List<KPI>();

        private readonly IAgent agent;
        private IMyStatisticsView view;

        private IStatisticsConfiguration statisticsConfiguration;
        private IStatServerService statSession;

        /// <summary>
        /// When true, kpi_StatisticWarningUpdated adds and removes KPIs as their warning state
        /// changes. When false, that handler does nothing.
        /// </summary>
        private bool showWarningOnly;

        private string errorMessage;

        /// <summary>
        /// Raises PropertyChanged only when the text actually changes. Assigning the same message
        /// twice produces no notification.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }

        private string errorMessageAutomationProperty = "";
        /// <summary>
        /// Mirrors ErrorMessage with an "Error=" prefix. The constructor and AddStatServerKPIs
        /// reset it to just "Error=" when there is no error.
        /// </summary>
        public string ErrorMessageAutomationProperty
        {
            get { return errorMessageAutomationProperty; }
            set
            {
                if (errorMessageAutomationProperty != value)
                {
                    errorMessageAutomationProperty = value;
                    OnPropertyChanged("ErrorMessageAutomationProperty");
                }
            }
        }

        private string header;
        /// <summary>
        /// Unlike ErrorMessage, the setter notifies even when the value is unchanged, so every
        /// language change refreshes the binding.
        /// </summary>
        public string Header { get { return header; } private set { header = value; OnPropertyChanged("Header"); } }

        /// <summary>
        /// The order of steps matters. The view's Model must be set before Initialize, because
        /// Initialize calls back into the view to add columns and fill the context menu.
        /// CalcMinSize runs last, once the columns exist.
        /// </summary>
        public KPIPresentationModel(IUnityContainer container, ILogger log, IAgent agent, IMyStatisticsView view)
        {
            this.container = container;
            RefreshRate = 10;
            
            this.log = log.CreateChildLogger("KPIPresentationModel");
            if(log.IsDebugEnabled)
                this.log.Debug("KPIPresentationModel()");

            // If resolving fails, StatisticsConfiguration is registered as a container-wide
            // singleton and resolved again. Later resolutions anywhere in the container then share
            // that one instance.
            try
            {
                statisticsConfiguration = container.Resolve<IStatisticsConfiguration>();
            }
            catch (Exception)
            {
                container.RegisterType<IStatisticsConfiguration, StatisticsConfiguration>(new ContainerControlledLifetimeManager());
                statisticsConfiguration = container.Resolve<IStatisticsConfiguration>();
            }
            // Returning here, or on a null agent below, skips the view wiring and Initialize. KPIs
            // stays null in that case.
            if (statisticsConfiguration == null)
            {
                log.Error("Can't get the IStatisticsConfiguration object.");
                return;
            }

            this.agent = agent;

            if (agent == null)
            {
                log.Error("agent is null. Stop.");
                return;
            }

            this.view = view;
            view.Model = this;

            // Re-translates the header whenever the UI culture or dictionary changes. See
            // Instance_PropertyChanged.
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
            InitHeader();
            
            KPIs = new ObservableCollection<KPI>();
            ErrorMessage = "";
            ErrorMessageAutomationProperty = "Error=";

            Initialize();
            view.CalcMinSize();
        }

        /// <summary>
        /// With no stat server name, no KPIs are loaded and no events are subscribed; only the "no
        /// statistic server" message is shown. With a name present but the server not started, KPIs
        /// go only into AllKPIs and the not-started message is shown. They reach the display when
        /// the connection reopens.
        /// </summary>
        public void Initialize()
        {
            if(log.IsDebugEnabled)
                log.Debug("Initialize()");

            statSession = container.Resolve<IStatServerService>();
            
            if (!string.IsNullOrEmpty(statSession.StatServerName))
            {
                GetKPIs();

                if (statisticsConfiguration.KPIsInMainView != null && statisticsConfiguration.KPIsInMainView.Count > 0 && !statSession.IsStarted)
                {
                    AddErrorMessage(LanguageDictionary.Current.Translate<string>("Statistics.KPIView.StatisticServer.StatisticServerNotStarted", "Text"));
                }
            }
            else
            {
                // show that no stat server found in the app
                AddErrorMessage(LanguageDictionary.Current.Translate<string>("StatisticServer.NoStatisticServerInConnection", "Text"));
            }    
        }

        /// <summary>
        /// Standard dispose pattern. The managed teardown is ClearKPIs.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ClearKPIs();
            }
        }

        /// <summary>
        /// Agent-group columns are added before any KPI is loaded. If StatisticsOptions.Default is
        /// null, neither columns nor KPIs nor connection events are set up.
        /// </summary>
        private void GetKPIs()
        {
            if (StatisticsOptions.Default == null)
            {
                return;
            }
            if (StatisticsOptions.Default.ShowAgentGroups)
            {
                string groupName;
                // Each group becomes a view column bound to the KPI's indexed GroupResults. For
                // example, group "Sales" gives the binding path "GroupResults[Sales]". The
                // formatter only supplies the column's display text and is released right after.
                foreach (CfgAgentGroup group in agent.AgentGroupsForAgent)
                {
                    groupName = group.GroupInfo.Name;
                    Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedCfgAgentGroup fGroup = container.Resolve<Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedCfgAgentGroup>();
                    fGroup.Name = groupName;

                    view.AddDinamycColumn(groupName, fGroup.FormattedString, "GroupResults[" + groupName + "]");

                    fGroup.Release();
                }
            }

            // Connection events are subscribed only when at least one KPI is configured. With an
            // empty configuration, reconnect and disconnect never reach this model.
            if (statisticsConfiguration.KPIsInMainView != null && statisticsConfiguration.KPIsInMainView.Count > 0)
            {
                statSession.StatServerConnectionEnded += statSession_StatServerConnectionEnded;
                statSession.StatServerConnectionReopened += statSession_StatServerConnectionReopened;

                foreach (KPI kpi in statisticsConfiguration.KPIsInMainView)
                {
                    kpi.StatisticWarningUpdated += kpi_StatisticWarningUpdated;

                    // Every KPI goes into AllKPIs, but it is displayed only if the session is
                    // already started. Otherwise AddStatServerKPIs shows it on reconnect.
                    if (statSession.IsStarted)
                        KPIs.Add(kpi);
                    AllKPIs.Add(kpi);
                }
                view.FillKPIContextMenu();
            }
        }

        /// <summary>
        /// Listens to the localization context. Only the Culture and Dictionary property names
        /// trigger a new header; other properties are ignored.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" ||
                e.PropertyName.ToString() == "Dictionary")
            {
                InitHeader();
            }
        }

        private void InitHeader()
        {
            Header = LanguageDictionary.Current.Translate<string>("Statistics.KPIView.MyStatistics", "String");
        }

        /// <summary>
        /// Detaches this model from every configured KPI and from the stat server session, then
        /// empties and nulls both lists and the session field. Afterwards the instance is in its
        /// disposed state.
        /// </summary>
        public void ClearKPIs()
        {
            if (log.IsDebugEnabled)
                log.Debug("ClearKPIs()");
            
            if (statisticsConfiguration != null && statisticsConfiguration.KPIsInMainView != null && statisticsConfiguration.KPIsInMainView.Count > 0)
            {
                foreach (KPI kpi in statisticsConfiguration.KPIsInMainView)
                {
                    kpi.StatisticWarningUpdated -= kpi_StatisticWarningUpdated;
                }
            }

            if (statSession != null)
            {
                statSession.StatServerConnectionEnded -= statSession_StatServerConnectionEnded;
                statSession.StatServerConnectionReopened -= statSession_StatServerConnectionReopened;
                statSession = null;
            }

            if (KPIs != null)
            {
                KPIs.Clear();
            }
            if (AllKPIs != null)
            {
                AllKPIs.Clear();
            }

            KPIs = null;
            AllKPIs = null;
        }

        #region UpdateConfiguration
        /// <summary>
        /// Rebuilds the KPI set from the configuration. Warning handlers are detached from the
        /// current KPIs first and attached to whatever set UpdateKPIStatistics leaves behind. Any
        /// KPI object that leaves the configuration therefore stops calling into this model. The
        /// display follows the same started/not-started rule as GetKPIs.
        /// </summary>
        public void UpdateKPIs()
        {
            if (!string.IsNullOrEmpty(statSession.StatServerName) && statisticsConfiguration != null)
            {
                if (statisticsConfiguration.KPIsInMainView != null && statisticsConfiguration.KPIsInMainView.Count > 0)
                {
                    foreach (KPI kpi in statisticsConfiguration.KPIsInMainView)
                    {
                        kpi.StatisticWarningUpdated -= kpi_StatisticWarningUpdated;
                    }

                }
                KPIs.Clear();
                AllKPIs.Clear();
                statisticsConfiguration.UpdateKPIStatistics();

                if (statisticsConfiguration.KPIsInMainView != null && statisticsConfiguration.KPIsInMainView.Count > 0)
                {
                    foreach (KPI kpi in statisticsConfiguration.KPIsInMainView)
                    {
                        kpi.StatisticWarningUpdated += kpi_StatisticWarningUpdated;
                        if (statSession.IsStarted)
                            KPIs.Add(kpi);
                        AllKPIs.Add(kpi);
                    }
                }

                view.UpdateKPIContextMenu();
            }
        }

        /// <summary>
        /// Handles a membership change to one agent group, given by DBID. If the group is not yet
        /// known and this agent's DBID is among addedAgents, the group is fetched and added. If it
        /// is known and the agent is among deletedAgents, it is removed. Example: agent DBID 105,
        /// group 7 unknown, addedAgents [101, 105] gives a fetch of group 7, a new column, and a
        /// reload. Any other combination changes nothing and skips the reload.
        /// </summary>
        public void UpdateAgentGroup(int agentGroupId, IList<int> addedAgents, IList<int> deletedAgents)
        {
            if (!string.IsNullOrEmpty(statSession.StatServerName) && statisticsConfiguration != null)
            {
                int groupIndex = -1;
                bool changed = false;
                // Linear search by DBID. groupIndex stays -1 when the group is not in the agent's
                // list.
                for (int i = 0; i < statisticsConfiguration.AgentGroupsForAgent.Count; i++)
                {
                    if (agentGroupId == statisticsConfiguration.AgentGroupsForAgent[i].DBID)
                    {
                        groupIndex = i;
                        break;
                    }
                }

                if (addedAgents.Count > 0 || deletedAgents.Count > 0)
                {
                    // the agent group is new
                    if (groupIndex < 0)
                    {
                        foreach (int agentId in addedAgents)
                        {
                            if (agentId == agent.ConfPerson.DBID)
                            {
                                CfgAgentGroup confAgentGroup = GetAgentGroup(agentGroupId);
                                if (confAgentGroup != null)
                                {
                                    statisticsConfiguration.AgentGroupsForAgent.Add(confAgentGroup);                                   
                                    view.AddAgentGroup(confAgentGroup.GroupInfo.Name);
                                    changed = true;
                                }
                                // The loop stops at this agent's entry even when the fetch
                                // returned null. In that case changed stays false and nothing is
                                // reloaded.
                                break;
                            }
                        }
                    }
                    else 
                    {
                        foreach (int agentId in deletedAgents)
                        {
                            if (agentId == agent.ConfPerson.DBID)
                            {
                                CfgAgentGroup confAgentGroup = statisticsConfiguration.AgentGroupsForAgent[groupIndex];
                                statisticsConfiguration.AgentGroupsForAgent.RemoveAt(groupIndex);
                                view.DeleteAgentGroup(confAgentGroup.GroupInfo.Name);
                                changed = true;
                                break;
                            }
                        }
                    }
                }
                if(changed)
                     ReloadKPIStatistics();
            }
        }

        /// <summary>
        /// Adds the group only if this agent is a member, judged by the group's agent DBIDs. A null
        /// or empty member collection leaves everything untouched.
        /// </summary>
        public void AddAgentGroup(CfgAgentGroup confAgentGroup)
        {
            if (!string.IsNullOrEmpty(statSession.StatServerName) && statisticsConfiguration != null)
            {
                ICollection<int> agentDBIDs = confAgentGroup.GetAgentDBIDs();
                if (agentDBIDs != null && agentDBIDs.Count > 0)
                {
                    foreach (int agentDbid in agentDBIDs)
                    {
                        if (agentDbid == agent.ConfPerson.DBID)
                        {
                            statisticsConfiguration.AgentGroupsForAgent.Add(confAgentGroup);
                            view.AddAgentGroup(confAgentGroup.GroupInfo.Name);
                            ReloadKPIStatistics();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first group in the agent's list with a matching DBID, drops its column, and
        /// reloads the KPI statistics. An unknown DBID is ignored.
        /// </summary>
        public void DeleteAgentGroup(int agentGroupId)
        {
            if (!string.IsNullOrEmpty(statSession.StatServerName) && statisticsConfiguration != null)
            {
                int groupIndex = -1;
                for (int i = 0; i < statisticsConfiguration.AgentGroupsForAgent.Count; i++)
                {
                    if (agentGroupId == statisticsConfiguration.AgentGroupsForAgent[i].DBID)
                    {
                        groupIndex = i;
                        break;
                    }
                }

                if (groupIndex >= 0)
                {
                    CfgAgentGroup confAgentGroup = statisticsConfiguration.AgentGroupsForAgent[groupIndex];
                    statisticsConfiguration.AgentGroupsForAgent.RemoveAt(groupIndex);
                    view.DeleteAgentGroup(confAgentGroup.GroupInfo.Name);
                    ReloadKPIStatistics();
                }
            }
        }

        /// <summary>
        /// Group membership affects KPI statistics, so the configuration reloads them. The sequence
        /// is: warning handlers come off and both lists are emptied; an open gadget window is
        /// closed and its model disposed; the configuration reloads; the lists and handlers are
        /// rebuilt; the menu is refreshed; finally the gadget is re-created. This order lets the
        /// new gadget be built against the reloaded statistics.
        /// </summary>
        private void ReloadKPIStatistics()
        {
            if (statisticsConfiguration.KPIsInMainView != null && statisticsConfiguration.KPIsInMainView.Count > 0)
            {
                foreach (KPI kpi in statisticsConfiguration.KPIsInMainView)
                {
                    kpi.StatisticWarningUpdated -= kpi_StatisticWarningUpdated;
                }
            }
            KPIs.Clear();
            AllKPIs.Clear();

            IViewManager viewManagerSvc = container.Resolve<IViewManager>();
            //remove and dispose GadgetStatisticsWindow
            object[] shells = viewManagerSvc.GetAllShellViews("IGadgetStatisticsWindow");
            bool needToReDockGadget = false;
            // Only when exactly one gadget shell is found is it torn down and marked for
            // re-creation. With zero or several, no gadget is touched or re-created.
            if (shells.Length == 1)
            {
                KeyValuePair<string, Torravan.Desktop.Infrastructure.IView> item = (KeyValuePair<string, Torravan.Desktop.Infrastructure.IView>)shells[0];
                IGadgetStatisticsWindow fgs = item.Value as IGadgetStatisticsWindow;
                if (fgs != null)
                {
                    viewManagerSvc.RemoveShell("GadgetStatisticsWindow");
                    (fgs as IGadgetStatisticsWindow).Model.Dispose();
                    needToReDockGadget = true;
                }
            }
            //then reload gadget statistics
            statisticsConfiguration.ReloadKPIStatistics();

            if (statisticsConfiguration.KPIsInMainView != null && statisticsConfiguration.KPIsInMainView.Count > 0)
            {
                foreach (KPI kpi in statisticsConfiguration.KPIsInMainView)
                {
                    kpi.StatisticWarningUpdated += kpi_StatisticWarningUpdated;
                    if (statSession.IsStarted)
                        KPIs.Add(kpi);
                    AllKPIs.Add(kpi);
                }
            }

            view.UpdateKPIContextMenu();

            if (needToReDockGadget)
            {
                viewManagerSvc.InstantiateShell("RootGadgetStatisticsRegion", "GadgetStatisticsWindow", "GadgetStatisticsWindow", null);
            }
        }

        /// <summary>
        /// Fetches one agent group from the configuration server by DBID. Any exception is logged
        /// and null is returned, so callers must handle a missing group.
        /// </summary>
        private CfgAgentGroup GetAgentGroup(int agentGroupId)
        {
            CfgAgentGroup confAgentGroup = null;
            IConfigurationService configurationSvc = container.Resolve<IConfigurationService>();
            try
            {
                confAgentGroup = configurationSvc.ConfigService.RetrieveObject<CfgAgentGroup>(new CfgAgentGroupQuery() { Dbid = agentGroupId });
            }
            catch(Exception ex)
            {
                log.Error("ConfigService: Exception", ex);
            }
            return confAgentGroup;
        }
        #endregion UpdateConfiguration

        /// <summary>
        /// Initialized to 10 by the constructor.
        /// </summary>
        public int RefreshRate { get; set; }

        #region StatServer
        /// <summary>
        /// Raised by the stat server service, possibly off the UI thread. KPIs is bound to the
        /// view, so the restore is queued to the dispatcher at Send priority when needed. If there
        /// is no dispatcher, or the call is already on its thread, it runs inline.
        /// </summary>
        void statSession_StatServerConnectionReopened(object sender, EventArgs e)
        {
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new AddStatServerKPIsDelegate(AddStatServerKPIs));
            }
            else
            {
                AddStatServerKPIs();
            }
        }

        /// <summary>
        /// The translated message is resolved on the calling thread and passed as the delegate's
        /// argument. ClearStatServerKPIs then only touches UI-bound state on the dispatcher thread.
        /// </summary>
        void statSession_StatServerConnectionEnded(object sender, EventArgs e)
        {
            string errorMessage = LanguageDictionary.Current.Translate<string>("Statistics.KPIView.StatisticServer.ConnectionClosed", "Text");
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ClearStatServerKPIsDelegate(ClearStatServerKPIs), errorMessage);
            }
            else
            {
                ClearStatServerKPIs(errorMessage);
            }
        }

        /// <summary>
        /// Looks up the KPI that owns the failing statistic id. If one is found, the error text is
        /// forwarded to it; otherwise the error is dropped.
        /// </summary>
        private void AddErrorMessageForStatistic(StatErrorEventArgs statError)
        {
            if(log.IsDebugEnabled)
                log.Debug("AddErrorMessageForStatistic(). StatId = " + statError.StatId + ". Error is " + statError.ErrorMessage);

            KPI kpi = statisticsConfiguration.GetKPIForStatId(statError.StatId);
            if (kpi != null)
            {
                kpi.FillStatisticError(statError.StatId, statError.ErrorMessage);
            }
        }
        #endregion StatServer

        #region ShowKPI()
        /// <summary>
        /// Only affects the displayed list. The KPI stays in AllKPIs and keeps its warning
        /// subscription.
        /// </summary>
        public void HideKPI(KPI kpi)
        {
            if (KPIs.Contains(kpi))
            {
                KPIs.Remove(kpi);
            }
        }

        /// <summary>
        /// Inserts at the count of displayed KPIs whose Position is smaller, which preserves
        /// Position order in a sorted list. Example: displayed positions 1, 3, 5 and a new Position
        /// of 4 give index 2, between 3 and 5. With an equal Position the new KPI lands before the
        /// existing one. Duplicates are skipped by the Contains check.
        /// </summary>
        public void ShowKPI(KPI kpi)
        {
            try
            {
                if (!KPIs.Contains(kpi))
                {
                    int index = 0;
                    // check if need to insert
                    if (KPIs.Count == 0)
                    {
                        KPIs.Add(kpi);
                    }
                    else
                    {
                        foreach (KPI nextKPI in KPIs)
                        {
                            if (nextKPI.Position < kpi.Position)
                                index++;

                        }
                        KPIs.Insert(index, kpi);
                    }
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                if (log.IsErrorEnabled)
                    log.Error("ArgumentOutOfRangeException in ShowKPI. Exception is " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the filter flag, then removes every displayed KPI that is not in warning and
        /// unchecks its menu item. The loop walks AllKPIs, not KPIs, so removing from KPIs does not
        /// disturb the enumeration. Hidden KPIs already in warning are not added here; they appear
        /// on their next warning update.
        /// </summary>
        public void ShowWarningOnly()
        {
            try
            {
                showWarningOnly = true;
                if(log.IsDebugEnabled)
                    log.Debug("ShowWarningOnly()");

                foreach (KPI kpi in AllKPIs)
                {
                    if (!kpi.IsWarning && KPIs.Contains(kpi))
                    {
                        KPIs.Remove(kpi);
                        view.CheckKPIMenuItem(kpi.Description, false);
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                if (log.IsErrorEnabled)
                    log.Error("InvalidOperationException in FilterWarningKPI(). Exception is " + ex.Message);
            }
        }

        /// <summary>
        /// Clears the filter flag and restores every configured KPI at its Position-ordered index,
        /// using the same insertion rule as ShowKPI. Every menu item is checked, including those
        /// already displayed.
        /// </summary>
        public void ShowAllKPIs()
        {
            try
            {
                showWarningOnly = false;
                if(log.IsDebugEnabled)
                    log.Debug("ShowAllKPIs()");

                foreach (KPI kpi in AllKPIs)
                {
                    if (!KPIs.Contains(kpi))
                    {
                        int index = 0;
                        // check if need to insert
                        if (KPIs.Count == 0)
                        {
                            KPIs.Add(kpi);
                        }
                        else
                        {
                            foreach (KPI nextKPI in KPIs)
                            {
                                if (nextKPI.Position < kpi.Position)
                                    index++;

                            }
                            KPIs.Insert(index, kpi);
                        }
                    }
                    view.CheckKPIMenuItem(kpi.Description, true);
                }
            }
            catch (InvalidOperationException ex)
            {
                if (log.IsErrorEnabled)
                    log.Error("InvalidOperationException in ShowAllKPIs(). Exception is " + ex.Message);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                if (log.IsErrorEnabled)
                    log.Error("ArgumentOutOfRangeException in ShowAllKPIs(). Exception is " + ex.Message);
            }
        }

        private delegate void AddWarningKPIDelegate(KPI kpi);
        /// <summary>
        /// Appends at the end rather than at the Position index, and checks the menu item. Used by
        /// the warning handler, directly or through the dispatcher.
        /// </summary>
        private void AddWarningKPI(KPI kpi)
        {
            KPIs.Add(kpi);
            view.CheckKPIMenuItem(kpi.Description, true);
        }

        private delegate void RemoveWarningKPIDelegate(KPI kpi);
        private void RemoveWarningKPI(KPI kpi)
        {
            KPIs.Remove(kpi);
            view.CheckKPIMenuItem(kpi.Description, false);
        }

        /// <summary>
        /// Only KPI objects are handled, and only while the warning filter is on. A KPI entering
        /// warning is added if absent, and one leaving warning is removed if present. The Contains
        /// checks run on the raising thread, while the list change itself is marshaled to the
        /// dispatcher.
        /// </summary>
        private void kpi_StatisticWarningUpdated(StatisticObject statObj)
        {
            KPI kpi = statObj as KPI;
            if (kpi == null)
            {
                return;
            }
            if (showWarningOnly)
            {
                if (!KPIs.Contains(kpi) && kpi.IsWarning)
                {
                    if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
                    {
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new AddWarningKPIDelegate(AddWarningKPI), kpi);
                    }
                    else
                    {
                        AddWarningKPI(kpi);
                    }
                }
                else if (KPIs.Contains(kpi) && !kpi.IsWarning)
                {
                    if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
                    {
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new RemoveWarningKPIDelegate(RemoveWarningKPI), kpi);
                    }
                    else
                    {
                        RemoveWarningKPI(kpi);
                    }
                }
            }
        }
        #endregion ShowKPI()

        #region UserMethods
        private delegate void ClearStatServerKPIsDelegate(string errorMessage);
        /// <summary>
        /// Shows the disconnect message, then resets each displayed KPI's agent value and
        /// evaluation to "N/A". When agent groups are shown, their results are reinitialized too,
        /// from the configuration's groups if available or else from the agent's groups. Finally
        /// the display is emptied. AllKPIs is left intact so AddStatServerKPIs can restore the same
        /// set on reconnect.
        /// </summary>
        private void ClearStatServerKPIs(string errorMessage)
        {
            try
            {
                AddErrorMessage(errorMessage);

                if (KPIs.Count > 0)
                {
                    foreach (KPI kpi in KPIs)
                    {
                        kpi.AgentResult = "N/A";
                        if(StatisticsOptions.Default.ShowAgentGroups)
                        {
                            if (statisticsConfiguration != null)
                                kpi.InitGroupResult(statisticsConfiguration.AgentGroupsForAgent);
                            else
                                kpi.InitGroupResult(agent.AgentGroupsForAgent);
                        }
                        kpi.AgentEvaluationDisplay = "N/A";
                    }
                    KPIs.Clear();
                }
            }
            catch (InvalidOperationException ex)
            {
                if (log.IsErrorEnabled)
                    log.Error("Exception in ClearStatServerKPIs(). Exception is " + ex.Message);
            }
        }

        private delegate void AddStatServerKPIsDelegate();
        /// <summary>
        /// Clears the error text and returns every KPI from AllKPIs to the display in AllKPIs
        /// order. It also calls the view's AddKPIMenuItem for each KPI, including ones already
        /// displayed.
        /// </summary>
        private void AddStatServerKPIs()
        {
            try
            {
                ErrorMessage = "";
                ErrorMessageAutomationProperty = "Error=";
                foreach (KPI kpi in AllKPIs)
                {
                    if(!KPIs.Contains(kpi))
                        KPIs.Add(kpi);
                    view.AddKPIMenuItem(kpi);
                }
            }
            catch (InvalidOperationException ex)
            {
                if (log.IsErrorEnabled)
                    log.Error("Exception in AddStatServerKPIs(). Exception is " + ex.Message);
            }
        }

        /// <summary>
        /// Sets both error properties together. For a message "X", ErrorMessageAutomationProperty
        /// becomes "Error=X".
        /// </summary>
        private void AddErrorMessage(string errorMessage)
        {
            ErrorMessage = errorMessage;
            ErrorMessageAutomationProperty = "Error=" + errorMessage;
        }

        #endregion UserMethods

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event for the given property name. It does nothing when no handler is
        /// attached.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion PropertyChanged

        /// <summary>
        /// The setter replaces the view reference but, unlike the constructor, does not assign the
        /// new view's Model.
        /// </summary>
        public IMyStatisticsView View { get { return view; } set { view = value; } }

    }
}
