#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Statistics.CallCenterStatistics;
using Torravan.Desktop.Modules.Statistics.KPIs;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Modules.Statistics.Gadget.Views.SingleStat;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Statistics.Gadget.Views;
using System.Xaml;

#endregion

namespace Torravan.Desktop.Modules.Statistics.Gadget.Views
{
    /// <summary>
    /// Presenter for the statistics gadget. Statistics live in one of two lists: scrollingStats,
    /// which the gadget cycles through one at a time, and taggedStats, which is pinned and shown a
    /// page at a time. The counters for KPIs, call-centre statistics and warnings follow those two
    /// lists. Timer callbacks and event aggregator handlers run off the UI thread. Each entry point
    /// therefore re-posts itself to the dispatcher at Send priority, and the *Safe variants expect
    /// to run on the UI thread.
    /// </summary>
    internal class GadgetStatisticsPresenter : IGadgetStatisticsPresenter, INotifyPropertyChanged, IDisposable
    {
        #region Constructors

        public GadgetStatisticsPresenter(IUnityContainer container, ILogger log, IConfigurationService configurationService, IStatServerService statServerService, IAgent agent, IViewManager viewManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("GadgetStatisticsPresenter");
            if (log.IsDebugEnabled)
            {
                this.log.Debug("GadgetStatisticsPresenter()");
            }
            this.configurationService = configurationService;
            this.agent = agent;
            this.viewManager = viewManager;

            // Initialization des backgrounds
            backgroundColor = GadgetBrushes.BrushOK;

            // Number of statistics displayed in the tagged statistics region
            if (StatisticsOptions.Default != null)
            {
                // Without options, nbStatisticsPerTaggedPage stays 0, so no tagged view is ever
                // created directly by TagStatSafe.
                nbStatisticsPerTaggedPage = StatisticsOptions.Default.NbTaggedStatisticsPerPage;
            }

            // Index of first and last statistics displayed in the tagged statistics region
            indexStartTaggedStat = 1;
            // The tagged window is 1-based and inclusive, starting at 1..page size.
            indexEndTaggedStat = nbStatisticsPerTaggedPage;

            // Statistics Configuration
            try
            {
                statisticsConfiguration = container.Resolve<IStatisticsConfiguration>();
            }
            catch (Exception)
            {
                // When the container has no IStatisticsConfiguration yet, one is registered with a
                // container-controlled lifetime. Every later resolve then returns this same
                // instance.
                container.RegisterType<IStatisticsConfiguration, StatisticsConfiguration>(new ContainerControlledLifetimeManager());
                statisticsConfiguration = container.Resolve<IStatisticsConfiguration>();
            }
            if (statisticsConfiguration == null)
            {
                log.Error("Can't get the IStatisticsConfiguration object.");
                // The constructor stops here with ApplicationCore still null.
                // IsGadgetStatisticsAvailable then reads false and ignores writes.
                return;
            }

            // Get the application core
            ApplicationCore = container.Resolve<IApplicationCore>();

            // Session management
            statSession = statServerService;
            // Statistics, timers and the event subscription are set up only when a stat server is
            // named. Without one, both lists stay empty.
            if (!string.IsNullOrEmpty(statSession.StatServerName))
            {
                IsStatServerStarted = statSession.IsStarted;
                statSession.StatServerConnectionEnded += new EventHandler(statSession_StatServerConnectionEnded);
                statSession.StatServerConnectionReopened += new EventHandler(statSession_StatServerConnectionReopened);

                // Statistics collection
                GetStats();

                // IsGadgetStatisticsAvailable : Used to activate/deactivate the GadgetStatistics menu item
                IsGadgetStatisticsAvailable = true;
                // IsCallCenterStatsDisplayed : Used to display/not display Call center stats
                IsCallCenterStatsDisplayed = nbCallCenterStats > 0;
                // IsKPIsDisplayed : Used to display/not display Kpis
                IsKPIsDisplayed = nbKPIs > 0;
                // IsItPossibleToHideKPIs : Used to activate/deactivate the HideKPI menu item
                IsItPossibleToHideKPIs = IsItPossibleToHideCallCenterStats = (nbCallCenterStats > 0) && (nbKPIs > 0);
                // IsItPossibleToShowKPIs : Used to activate/deactivate the ShowKPI menu item
                IsItPossibleToShowCallCenterStats = IsItPossibleToShowKPIs = false;
                // IsItPossibleToScroll : Used to activate/deactivate the ScrollDirectionUp and ScrollDirectionDown buttons
                IsItPossibleToScroll = (nbCallCenterStats + nbKPIs) > 1;

                // Timer initialization
                if (isItPossibleToScroll)
                {
                    TimerCallback updateStatCallback = new TimerCallback(UpdateStat);
                    // The single-argument Timer constructor creates a timer with infinite due time
                    // and period. Nothing fires until StartStatsScrolling calls Change.
                    gadgetScrollTimer = new Timer(updateStatCallback);

                    TimerCallback updateAnimationCallback = new TimerCallback(UpdateAnimation);
                    gadgetScrollAnimationTimer = new Timer(updateAnimationCallback);

                    StartStatsScrolling();
                }

                // Right panel visibility
                IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                // Handled on the publisher's thread, hence the dispatcher re-post in
                // ActionEventHandler. The last argument makes the aggregator hold a strong
                // reference to this presenter.
                eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);
            }
        }

        void statSession_StatServerConnectionReopened(object sender, EventArgs e)
        {
            IsStatServerStarted = true;
        }

        void statSession_StatServerConnectionEnded(object sender, EventArgs e)
        {
            IsStatServerStarted = false;
        }
        #endregion Constructors

        #region Private methods

        /// <summary>
        /// Collect all the statistics to display laying in volumes and tagged statistics
        /// </summary>
        private void GetStats()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("GetStats()");
            }

            // Agent CallCenterStats
            if (statisticsConfiguration.CCStatsInGadgetView != null && statisticsConfiguration.CCStatsInGadgetView.Count > 0)
            {
                foreach (CallCenterStatistic statObj in statisticsConfiguration.CCStatsInGadgetView)
                {
                    // Only stat server statistics are collected. Call-centre statistics are added
                    // before KPIs, so scrollingStats[0] is the first call-centre statistic when
                    // there is one.
                    if (statObj.IsStatServerStatistic)
                    {
                        nbCallCenterStats++;
                        // Incremented through the property so that NbScrollingStats and the
                        // show/hide flags follow each addition.
                        NbCallCenterStatsInScrollingRegion++;

                        // Subscriptions are made per statistic. ClearAll removes the same handlers
                        // from the same configuration lists.
                        statObj.StatisticWarningUpdated += statObject_StatisticWarningUpdated;
                        statObj.StatisticErrorUpdated += statObject_StatisticErrorUpdated;
                        scrollingStats.Add(statObj);
                    }
                }
            }

            // KPIs
            if (statisticsConfiguration.KPIsInGadgetView != null && statisticsConfiguration.KPIsInGadgetView.Count > 0)
            {
                foreach (KPI statObj in statisticsConfiguration.KPIsInGadgetView)
                {
                    // A KPI must also be an agent statistic to appear in the gadget.
                    if (statObj.IsAgentStatistic && statObj.IsStatServerStatistic)
                    {
                        nbKPIs++;
                        NbKPIsInScrollingRegion++;

                        statObj.StatisticWarningUpdated += statObject_StatisticWarningUpdated;
                        statObj.StatisticErrorUpdated += statObject_StatisticErrorUpdated;
                        scrollingStats.Add(statObj);
                    }
                }
            }
        }

        /// <summary>
        /// Initialization of the gadget statistics
        /// </summary>
        public void Initialize()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Initialize()");
            }

            if (scrollingStats == null || scrollingStats.Count == 0)
            {
                log.Debug("Initialize - No Statistics to be displayed");
            }
            else
            {
                // Scrolling statistics initialization
                string[] nonScrollingStats = StatisticsOptions.Default.NonScrollingStats;
                if (nonScrollingStats != null && nonScrollingStats.Count() > 0)
                {
                    string name;
                    string id;
                    foreach (string strStat in nonScrollingStats)
                    {
                        name = strStat;
                        id = "";

                        // Parse the name
                        if (!string.IsNullOrEmpty(strStat))
                        {
                            int start = strStat.IndexOf(TAGGED_STAT_ID);
                            if (start != -1)
                            {
                                name = strStat.Substring(0, start);
                                // Entries are "Name" or "Name-Id=ObjectId", split at the first
                                // "-Id=". For "Abc-Id=7", start is 3, name is "Abc" and id is
                                // Substring(7, 8 - 3 - 4) = "7".
                                id = strStat.Substring(start + TAGGED_STAT_ID.Length, strStat.Length - start - TAGGED_STAT_ID.Length);
                            }
                        }

                        // Check against Stats
                        StatisticObject foundStat = null;
                        // The search stops at the first name match when no id was stored. With an
                        // id, it stops only at a call-centre statistic whose ObjectId matches.
                        // Otherwise foundStat ends as the last statistic with that name.
                        foreach (StatisticObject stat in scrollingStats)
                        {
                            if (stat.Name == name)
                            {
                                foundStat = stat;
                                if (string.IsNullOrEmpty(id))
                                {
                                    break;
                                }
                                CallCenterStatistic ccStat = stat as CallCenterStatistic;
                                if (ccStat != null)
                                {
                                    if (ccStat.ObjectId == id)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        if (foundStat != null)
                        {
                            // Tagging runs in the order the entries were saved, so the tagged list
                            // comes back in the same order.
                            TagStat(foundStat);
                        }
                    }
                }
                // TagStatSafe never empties scrollingStats, so index 0 exists here even after
                // every saved tag has been applied.
                DisplayedStatistic = scrollingStats[0];
            }
            ApplicationCore.ShowGadgetStatistics = StatisticsOptions.Default.GadgetStatisticsShow;
        }

        /// <summary>
        /// Initialization of the buttons relative to the activate/deactivate the KPIs and CallCenterStats
        /// </summary>
        public void InitializePossibles()
        {
            // Offered when either the main view or the gadget view can be shown, and then narrowed
            // by each kind's task permission.
            IsItPossibleToShowCCStatsInMainWindow = IsItPossibleToShowKPIsInMainWindow = (ApplicationCore.IsItPossibleShowMainView || ApplicationCore.IsItPossibleShowGadgetView);
            IsItPossibleToShowKPIsInMainWindow &= StatisticsOptions.Default.Task["InteractionWorkspace.KPI.canUse"];
            IsItPossibleToShowCCStatsInMainWindow &= StatisticsOptions.Default.Task["InteractionWorkspace.ObjectStatistics.canUse"];
        }

        /// <summary>
        /// Disposal of the gadget statistics
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !isCleared)
            {
                // Clean stats
                ClearAll();
            }
        }

        private void ClearAll()
        {
            // Set first so that a second Dispose does nothing.
            isCleared = true;

            // Initialization of the statistics
            if (statisticsConfiguration != null)
            {
                // The handlers are detached before scrollingStats is nulled below, because the
                // warning handler reads that list.
                if (statisticsConfiguration.CCStatsInGadgetView != null && statisticsConfiguration.CCStatsInGadgetView.Count > 0)
                {
                    foreach (CallCenterStatistic statObj in statisticsConfiguration.CCStatsInGadgetView)
                    {
                        statObj.StatisticWarningUpdated -= statObject_StatisticWarningUpdated;
                        statObj.StatisticErrorUpdated -= statObject_StatisticErrorUpdated;
                    }
                }

                if (statisticsConfiguration.KPIsInGadgetView != null && statisticsConfiguration.KPIsInGadgetView.Count > 0)
                {
                    foreach (KPI statObj in statisticsConfiguration.KPIsInGadgetView)
                    {
                        statObj.StatisticWarningUpdated -= statObject_StatisticWarningUpdated;
                        statObj.StatisticErrorUpdated -= statObject_StatisticErrorUpdated;
                    }
                }

            }

            if (statSession != null)
            {
                // A new delegate with the same target and method compares equal, so this removes
                // the handler added in the constructor.
                statSession.StatServerConnectionEnded -= new EventHandler(statSession_StatServerConnectionEnded);
                statSession.StatServerConnectionReopened -= new EventHandler(statSession_StatServerConnectionReopened);
            }

            if (gadgetScrollTimer != null && gadgetScrollAnimationTimer != null)
            {
                // The timers are stopped before disposal so that no further ticks are queued.
                StopStatsScrolling();

                gadgetScrollTimer.Dispose();
                gadgetScrollAnimationTimer.Dispose();
                gadgetScrollTimer.Dispose();

                gadgetScrollTimer = null;
                gadgetScrollAnimationTimer = null;
            }

            // Runs while taggedStats is still a list. It clears it and resets the tagged counters
            // and the NbTaggedStats window.
            ClearTaggedStatsRegion();

            if (scrollingStats != null)
            {
                scrollingStats.Clear();
            }

            ClearViewsInScrollingRegion();

            // Others initialization
            taggedStats = null;
            scrollingStats = null;
        }

        // event detecting when statistic warning is updated
        private void statObject_StatisticWarningUpdated(StatisticObject statObj)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("statObject_StatisticWarningUpdated()");
            }
            // Only scrolling statistics are counted. A tagged statistic changing state leaves the
            // counter alone. Each event counts as one transition: becoming a warning adds one and
            // leaving warning removes one.
            if (scrollingStats.Contains(statObj))
            {
                if (statObj.IsWarning)
                {
                    NbStatsInWarningStatus++;
                }
                else
                {
                    NbStatsInWarningStatus--;
                }
            }

            // Runs for every statistic, but the colour depends only on the displayed one.
            UpdateBackground();		// Gadget Color Update
        }

        // event detecting when statistic error is updated
        private void statObject_StatisticErrorUpdated(StatisticObject statObj)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("statObject_StatisticErrorUpdated()");
            }
            // Errors are not counted. They only recolour the gadget when the displayed statistic
            // is in error.
            UpdateBackground();			// Gadget Color Update
        }

        #endregion Private methods

        #region IGadgetStatisticsPresenter Members
        public IApplicationCore ApplicationCore
        {
            get; 
            private set;
        }

        /// <summary>
        /// Raised when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Invoke the PropertyChanged event
        /// </summary>
        /// <param name="info"></param>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Represents the IsThereWarning status used to switch on the Tag button in the gadget statistics
        /// </summary>
        public bool AreThereStatsInAlert
        {
            get
            {
                return areThereStatsInAlert;
            }
            private set
            {
                if (areThereStatsInAlert != value)
                {
                    areThereStatsInAlert = value;
                    OnPropertyChanged("AreThereStatsInAlert");
                }
            }
        }

        /// <summary>
        /// Represents the ShowAlertingStats value
        /// </summary>
        public bool ShowAlertingStatsOnly
        {
            get
            {
                return showAlertingStatsOnly;
            }
            set
            {
                if (showAlertingStatsOnly != value)
                {
                    showAlertingStatsOnly = value;
                    // Turning the filter on jumps to an alerting statistic. Turning it off leaves
                    // the current one displayed and only recomputes whether scrolling is possible.
                    if (showAlertingStatsOnly)
                    {
                        ShowAlertStats();
                    }

                    UpdateScrollPossibility();
                    OnPropertyChanged("ShowAlertingStatsOnly");
                }
            }
        }

        /// <summary>
        /// Represents the IsStatsScrolling status so as to activate the ResumeScroll or PauseScroll button
        /// Begin value =  true : Statistics scroll every n seconds
        /// </summary>
        public bool IsStatsScrolling
        {
            get
            {
                return isStatsScrolling;
            }
            private set
            {
                if (isStatsScrolling != value)
                {
                    isStatsScrolling = value;
                    OnPropertyChanged("IsStatsScrolling");
                }
            }
        }

        /// <summary>
        /// Represents the possibility of scroll so as to activate or not the ScrollDirectionUp and ScrollDirectionDown buttons
        /// </summary>
        public bool IsItPossibleToScroll
        {
            get
            {
                return isItPossibleToScroll;
            }
            private set
            {
                if (value != isItPossibleToScroll)
                {
                    isItPossibleToScroll = value;
                    OnPropertyChanged("IsItPossibleToScroll");
                }
            }
        }

        /// <summary>
        /// Represents the possibility of scroll the tagged statistic region
        /// Begin value = false
        /// </summary>
        public bool IsItPossibleToScrollTaggedStat
        {
            get
            {
                return isItPossibleToScrollTaggedStat;
            }
            private set
            {
                if (value != isItPossibleToScrollTaggedStat)
                {
                    isItPossibleToScrollTaggedStat = value;
                    OnPropertyChanged("IsItPossibleToScrollTaggedStat");
                }
            }
        }

        /// <summary>
        /// Number of tagged statistics replaced the nb stats
        /// </summary>
        public int NbTaggedStats
        {
            get
            {
                return nbTaggedStats;
            }
            private set
            {
                if (nbTaggedStats != value)
                {
                    nbTaggedStats = value;

                    // if nb tagged stat > nbStatisticsPerTaggedPage then the Scroll region is visible and the buttons too
                    IsItPossibleToScrollTaggedStat = (nbTaggedStats > nbStatisticsPerTaggedPage);
                    IsTaggedStatRegionVisible = (nbTaggedStats > 0);

                    // update index
                    if (nbTaggedStats < indexEndTaggedStat)
                    {
                        if (indexEndTaggedStat > nbStatisticsPerTaggedPage)
                        {
                            IndexEndTaggedStat = nbTaggedStats;
                        }
                        else
                        {
                            IndexEndTaggedStat = nbStatisticsPerTaggedPage;
                        }

                        if (indexStartTaggedStat > 1)
                        {
                            IndexStartTaggedStat--;
                        }
                    }
                    OnPropertyChanged("NbTaggedStats");
                }
            }
        }

        /// <summary>
        /// Allows to display, sequentially, every statistics laying in the ScrollingStatsRegion that are stored in scrollingStats
        /// </summary>
        public int NbScrollingStats
        {
            get
            {
                return nbScrollingStats;
            }
            private set
            {
                if (nbScrollingStats != value)
                {
                    nbScrollingStats = value;

                    // Activate the tag button
                    GadgetSingleStatView gadgetSingleStat = viewManager.GetViewInRegion(View, GADGET_SCROLLING_REGION, GADGET_SINGLE_STAT_VIEW) as GadgetSingleStatView;
                    if (gadgetSingleStat != null)
                    {
                        // The tag button is enabled only with more than one scrolling statistic,
                        // which matches the refusal in TagStatSafe.
                        gadgetSingleStat.Model.IsItPossibleToTagStat = (nbScrollingStats > 1);
                    }

                    OnPropertyChanged("NbScrollingStats");
                }
            }
        }

        /// <summary>
        /// Represents the index of the first statistic displayed in the TaggedStatisticsRegion
        /// Begin value = 1
        /// </summary>
        public int IndexStartTaggedStat
        {
            get
            {
                return indexStartTaggedStat;
            }
            private set
            {
                if (indexStartTaggedStat != value)
                {
                    indexStartTaggedStat = value;
                    OnPropertyChanged("IndexStartTaggedStat");
                }
            }
        }

        /// <summary>
        /// Represents the index of the last statistic displayed in the TaggedStatisticsRegion
        /// Begin value = nbStatisticsPerTaggedPage
        /// </summary>
        public int IndexEndTaggedStat
        {
            get
            {
                return indexEndTaggedStat;
            }
            private set
            {
                if (indexEndTaggedStat != value)
                {
                    indexEndTaggedStat = value;
                    OnPropertyChanged("IndexEndTaggedStat");
                }
            }
        }

        /// <summary>
        /// Represents the IsItPossibleShowKPIs status used to switch on the Show KPIs menu item
        /// </summary>
        public bool IsItPossibleToShowKPIs
        {
            get
            {
                return isItPossibleToShowKPIs;
            }
            private set
            {
                if (value != isItPossibleToShowKPIs)
                {
                    isItPossibleToShowKPIs = value;
                    OnPropertyChanged("IsItPossibleToShowKPIs");
                }
            }
        }

        /// <summary>
        /// Represents the IsItPossibleHideKPIs status used to switch on the Hide KPIs menu item
        /// </summary>
        public bool IsItPossibleToHideKPIs
        {
            get
            {
                return isItPossibleToHideKPIs;
            }
            private set
            {
                if (value != isItPossibleToHideKPIs)
                {
                    isItPossibleToHideKPIs = value;
                    OnPropertyChanged("IsItPossibleToHideKPIs");
                }
            }
        }

        /// <summary>
        /// Represents the IsItPossibleShowCallCenterStats status used when switching on the Show CallCenterStats menu item
        /// </summary>
        public bool IsItPossibleToShowCallCenterStats
        {
            get
            {
                return isItPossibleToShowCallCenterStats;
            }
            private set
            {
                if (value != isItPossibleToShowCallCenterStats)
                {
                    isItPossibleToShowCallCenterStats = value;
                    OnPropertyChanged("IsItPossibleToShowCallCenterStats");
                }
            }
        }

        /// <summary>
        /// Represents the IsItPossibleHideCallCenterStats status used to switch on the Hide CallCenterStats menu item
        /// </summary>
        public bool IsItPossibleToHideCallCenterStats
        {
            get
            {
                return isItPossibleToHideCallCenterStats;
            }
            private set
            {
                if (value != isItPossibleToHideCallCenterStats)
                {
                    isItPossibleToHideCallCenterStats = value;
                    OnPropertyChanged("IsItPossibleToHideCallCenterStats");
                }
            }
        }

        /// <summary>
        /// Represents the statistic to display when IsItPossibleToScroll = true and IsStatsScrolling = false
        /// </summary>
        public StatisticObject DisplayedStatistic
        {
            get
            {
                return displayedStatistic;
            }
            private set
            {
                // Compared by reference. Assigning the same statistic again does not refresh the
                // view or the colour.
                if (value != displayedStatistic)
                {
                    displayedStatistic = value;

                    // Instantiation of the GadgetScrollingRegion
                    object singleStatView = viewManager.GetViewInRegion(View, GADGET_SCROLLING_REGION, GADGET_SINGLE_STAT_VIEW);
                    // The first assignment creates the scrolling view with its parameters. Later
                    // ones update that view's model in place.
                    if (singleStatView == null)
                    {
                        Dictionary<string, object> dico = new Dictionary<string, object>
                        {
                            {"ObjectStatistic", displayedStatistic},
                            {"IsTagStatButtonVisible", (nbScrollingStats > 1)},
                            {"IsUntagStatButtonVisible", false}
                        };
                        viewManager.InstantiateDynamicViewInRegion(View, GADGET_SCROLLING_REGION, GADGET_SINGLE_STAT_VIEW, GADGET_SINGLE_STAT_VIEW, dico);
                    }
                    else
                    {
                        GadgetSingleStatView gadgetSingleStat = viewManager.GetViewInRegion(View, GADGET_SCROLLING_REGION, GADGET_SINGLE_STAT_VIEW) as GadgetSingleStatView;
                        if (gadgetSingleStat != null)
                        {
                            // Dynamic update on the displayed stats
                            gadgetSingleStat.Model.ObjectStat = displayedStatistic;
                            gadgetSingleStat.Model.IsItPossibleToTagStat = (nbScrollingStats > 1);
                            // The untag button never shows in the scrolling region. Untagging is
                            // offered only on tagged views.
                            gadgetSingleStat.Model.IsItPossibleToUntagStat = false;
                        }
                    }

                    // Check the QualityStatistic type and update IsKPIDisplayed used to select the good displayed view
                    IsKPIDisplayed = (displayedStatistic is KPI);

                    // Gadget Color Update
                    UpdateBackground();
                }
            }
        }

        /// <summary>
        /// Does the displayed statistic is a kpi or a callcenterstat
        /// </summary>
        public bool IsKPIDisplayed
        {
            get
            {
                return isKPIDisplayed;
            }
            private set
            {
                if (value != isKPIDisplayed)
                {
                    isKPIDisplayed = value;
                    OnPropertyChanged("IsKPIDisplayed");
                }
            }
        }

        /// <summary>
        /// The tagged statistics region visibility
        /// </summary>
        public bool IsTaggedStatRegionVisible
        {
            get
            {
                return isTaggedStatRegionVisible;
            }
            private set
            {
                if (isTaggedStatRegionVisible != value)
                {
                    isTaggedStatRegionVisible = value;
                    OnPropertyChanged("IsTaggedStatRegionVisible");
                }
            }
        }

        /// <summary>
        /// Represents the IsStatServerStarted status used to switch on the Show KPIs and Call Center Stats named "View Kpis and OV" in the gadget statistics
        /// </summary>
        public bool IsStatServerStarted
        {
            get
            {
                return isStatServerStarted;
            }
            private set
            {
                if (isStatServerStarted != value)
                {
                    isStatServerStarted = value;
                    // While the stat server is down, every show/hide menu item is disabled.
                    UpdatePossible();
                    OnPropertyChanged("IsStatServerStarted");
                }
            }
        }

        /// <summary>
        /// The possibility of checking the KPIs item into the right panel
        /// </summary>
        public bool IsItPossibleToShowKPIsInMainWindow
        {
            get
            {
                return isItPossibleToShowKPIsInMainWindow;
            }
            private set
            {
                if (isItPossibleToShowKPIsInMainWindow != value)
                {
                    isItPossibleToShowKPIsInMainWindow = value;
                    OnPropertyChanged("IsItPossibleToShowKPIsInMainWindow");
                }
            }
        }

        /// <summary>
        /// The possibility of checking the CallCenterStats item into the right panel
        /// </summary>
        public bool IsItPossibleToShowCCStatsInMainWindow
        {
            get
            {
                return isItPossibleToShowCCStatsInMainWindow;
            }
            private set
            {
                if (isItPossibleToShowCCStatsInMainWindow != value)
                {
                    isItPossibleToShowCCStatsInMainWindow = value;
                    OnPropertyChanged("IsItPossibleToShowCCStatsInMainWindow");
                }
            }
        }

        /// <summary>
        /// Permit to change the background color of the application in function of the statistic warning and error
        /// </summary>
        public SolidColorBrush BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            private set
            {
                if (backgroundColor != value)
                {
                    backgroundColor = value;
                    OnPropertyChanged("BackgroundColor");
                }
            }
        }

        /// <summary>
        /// Represents the IsStatisticsOptionVisible status used to switch on the GadgetStatistics menu item
        /// </summary>
        public bool IsGadgetStatisticsAvailable
        {
            get
            {
                // The flag lives on ApplicationCore. Without it, the value reads false and writes
                // are ignored.
                if (ApplicationCore == null)
                {
                    return false;
                }
                else
                {
                    return ApplicationCore.IsGadgetStatisticsAvailable;
                }
            }
            set
            {
                if (ApplicationCore == null)
                {
                    return;
                }
                if (ApplicationCore.IsGadgetStatisticsAvailable != value)
                {
                    ApplicationCore.IsGadgetStatisticsAvailable = value;
                    OnPropertyChanged("IsGadgetStatisticsAvailable");
                }
            }
        }

        /// <summary>
        /// Represents the IsGadgetDisplayed status used to switch on the DisplayGadget/HideGadget menu item
        /// </summary>
        public bool GadgetStatisticsIsTopmost
        {
            get
            {
                return gadgetStatisticsIsTopmost;
            }
            set
            {
                if (gadgetStatisticsIsTopmost != value)
                {
                    gadgetStatisticsIsTopmost = value;
                    OnPropertyChanged("GadgetStatisticsIsTopmost");
                }
            }
        }

        /// <summary>
        /// Method raised each time the gadgetScrollTimer reach its delay : every 5000 ms
        /// </summary>
        /// <param name="stateInfo"></param>
        private void UpdateStat(object stateInfo)
        {
            NextStat();
        }

        private delegate void ActionEventHandlerDelegate(object eventObject);
        private delegate void ShowPreviousStatDelegate();
        private delegate void StartStatsScrollingDelegate();
        private delegate void StopStatsScrollingDelegate();
        private delegate void TagStatDelegate(StatisticObject objStat);
        private delegate void UntagStatDelegate(StatisticObject objStat);
        private delegate void UpdateAnimationDelegate();
        private delegate void UpdateBackgroundDelegate();

        private void UpdateAnim()
        {
            try
            {
                // Errors from the storyboard are logged here, so they do not escape the dispatcher
                // callback.
                View.ApplyStoryboard();
            }
            catch (Exception ex)
            {
                log.Error("UpdateAnim Exception", ex);
            }
        }

        /// <summary>
        /// Method raised each time the gadgetScrollAnimationTimer reach its delay : every 4500 ms
        /// The stats are going to exit trigerring new stat in, every 5000 ms, after NextStat()
        /// </summary>
        /// <param name="stateInfo"></param>
        private void UpdateAnimation(object stateInfo)
        {
            // Timer callbacks run on a thread-pool thread. Only the re-posted call reaches the
            // storyboard, and a call already on the UI thread does nothing.
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (UpdateAnimationDelegate)UpdateAnim);
                return;
            }
        }

        private delegate void NextStatDelegate();

        /// <summary>
        /// The the background color of the application in function of the statistic warning and error
        /// </summary>
        private void UpdateBackground()
        {
            // A warning or error event can arrive from any thread, so the colour is always set on
            // the UI thread.
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (UpdateBackgroundDelegate)UpdateBackgroundSafe);
                return;
            }
            UpdateBackgroundSafe();
        }

        private void UpdateBackgroundSafe()
        {
            // Gadget Color Update
            if (displayedStatistic != null)
            {
                // Error wins over warning. With no displayed statistic, the colour is left as it
                // is.
                if (displayedStatistic.IsError)
                {
                    BackgroundColor = GadgetBrushes.BrushCritical;
                }
                else if (displayedStatistic.IsWarning)
                {
                    BackgroundColor = GadgetBrushes.BrushWarning;
                }
                else
                {
                    BackgroundColor = GadgetBrushes.BrushOK;
                }
            }
        }

        private void NextStat()
        {
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (NextStatDelegate)NextStatSafe);
                return;
            }
            NextStatSafe();
        }

        private void NextStatSafe()
        {
            if (showAlertingStatsOnly)
            {
                ShowNextWarningStat();
            }
            else
            {
                // Wraps to the first statistic. With 3 statistics and the index at 2, it becomes 3
                // and then 0.
                indexOfDisplayedStatistic++;
                if (indexOfDisplayedStatistic >= scrollingStats.Count)
                {
                    indexOfDisplayedStatistic = 0;
                }
                if (scrollingStats != null && scrollingStats.Count > indexOfDisplayedStatistic)
                {
                    DisplayedStatistic = scrollingStats[indexOfDisplayedStatistic];
                }
            }
        }

        /// <summary>
        /// Shows the next statistics in the mixed structure scrollingStats
        /// </summary>
        public void ShowNextStat()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ShowNextStat()");
            }

            NextStat();

            // Restarts both countdowns, so a manual step gets a full 5 s before the next automatic
            // one.
            if (isStatsScrolling)
            {
                StartStatsScrolling();
            }
        }

        /// <summary>
        /// Shows the previous statistics in the mixed structure scrollingStats
        /// </summary>
        public void ShowPreviousStat()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ShowPreviousStat()");
            }

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (ShowPreviousStatDelegate)ShowPreviousStat);
                return;
            }
            ShowPreviousStatSafe();
        }

        private void ShowPreviousStatSafe()
        {
            if (showAlertingStatsOnly)
            {
                ShowPreviousWarningStat();
            }
            else
            {
                // Wraps to the last statistic. With 3 statistics and the index at 0, it becomes -1
                // and then 2.
                indexOfDisplayedStatistic--;
                if (scrollingStats == null || scrollingStats.Count == 0)
                {
                    return;
                }
                if (indexOfDisplayedStatistic < 0)
                {
                    indexOfDisplayedStatistic = scrollingStats.Count - 1;
                }
                DisplayedStatistic = scrollingStats[indexOfDisplayedStatistic];
            }

            // Restarts the countdowns after a manual step back, as ShowNextStat does.
            if (isStatsScrolling)
            {
                StartStatsScrolling();
            }
        }

        /// <summary>
        /// Shows all the alert stats in the scrollingStats. If there are statistics in Warning or Critical status, the first encountered will be the first to be displayed.
        /// If there is an alert, the scrolling is stopped and the first warning stat is displayed.
        /// If there is no alert, the first stat of the scrollingStats is shown
        /// </summary>
        public void ShowAlertStats()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ShowAlertStats()");
            }

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (ShowAlertStatsDelegate)ShowAlertStatsSafe);
                return;
            }
            ShowAlertStatsSafe();
        }

        private delegate void ShowAlertStatsDelegate();

        private void ShowAlertStatsSafe()
        {
            if (scrollingStats == null || scrollingStats.Count == 0)
            {
                return;
            }
            // With exactly one alerting statistic there is nothing to cycle between, so scrolling
            // stops.
            if (nbStatsInWarningStatus == 1)
            {
                StopStatsScrolling();
            }

            // When the displayed statistic is already in warning, it is kept.
            if (!DisplayedStatistic.IsWarning)
            {
                ShowNextWarningStat();
            }
        }

        private void ShowNextWarningStat()
        {
            int startIndex = indexOfDisplayedStatistic;
            bool stopLoop = false;
            do
            {
                // Walks at most once around the list from the current position. The starting
                // statistic is checked last, so a lone alerting statistic is found again. If no
                // statistic is in warning, the index ends back at its start and the display is
                // unchanged.
                indexOfDisplayedStatistic++;
                if (indexOfDisplayedStatistic >= scrollingStats.Count)
                {
                    indexOfDisplayedStatistic = 0;
                }
                StatisticObject objStat = scrollingStats[indexOfDisplayedStatistic];
                if (objStat != null && objStat.IsWarning)
                {
                    DisplayedStatistic = objStat;
                    stopLoop = true;
                    break;
                }
            } while (!stopLoop && startIndex != indexOfDisplayedStatistic);
        }

        private void ShowPreviousWarningStat()
        {
            int startIndex = indexOfDisplayedStatistic;
            bool stopLoop = false;
            do
            {
                // Same walk as ShowNextWarningStat in the other direction. With 4 statistics and
                // the index at 0, the checks go 3, 2, 1, 0.
                indexOfDisplayedStatistic--;
                if (indexOfDisplayedStatistic < 0)
                {
                    indexOfDisplayedStatistic = scrollingStats.Count - 1;
                }
                StatisticObject objStat = scrollingStats[indexOfDisplayedStatistic];
                if (objStat != null && objStat.IsWarning)
                {
                    DisplayedStatistic = objStat;
                    stopLoop = true;
                    break;
                }
            } while (!stopLoop && startIndex != indexOfDisplayedStatistic);
        }

        /// <summary>
        /// Moves the StatisticObject from the ScrollingStatsRegion to the TaggedStatisticsRegion
        /// </summary>
        /// <param name="objStat"></param>
        private void TagStat(StatisticObject objStat)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("TagStat()");
            }

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (TagStatDelegate)TagStatSafe, objStat);
                return;
            }
            TagStatSafe(objStat);
        }

        private void TagStatSafe(StatisticObject objStat)
        {
            try
            {
                // If all stats are tagged, we do nothing
                if (scrollingStats.Count <= 1)
                {
                    return;
                }

                // if it's a warning
                if (objStat.IsWarning)
                {
                    // Only scrolling statistics are counted in nbStatsInWarningStatus, so the
                    // count drops when an alerting statistic moves to the tagged list.
                    NbStatsInWarningStatus--;
                }

                // Remove from scroll stat collection and add it to tagged stat
                scrollingStats.Remove(objStat);

                if (objStat is KPI)
                {
                    NbKPIsInScrollingRegion--;
                    NbKPIsInTaggedStatisticRegion++;
                }
                else
                {
                    NbCallCenterStatsInScrollingRegion--;
                    NbCallCenterStatsInTaggedStatisticRegion++;
                }

                // A view is created only while the first page is not full. Statistics beyond it
                // are reached by paging, which reloads the existing views.
                if (nbTaggedStats < nbStatisticsPerTaggedPage)
                {
                    AddStatInTaggedStatRegion(objStat);
                }
                // NbTaggedStats is updated after the add, so its window logic sees the new count.
                taggedStats.Add(objStat);
                NbTaggedStats = taggedStats.Count;
                UpdateScrollPossibility();

                // Do not modify this order. Since ShowNextStat does the DispatcherInvoke
                ShowNextStat();
                if (!isItPossibleToScroll)
                {
                    StopStatsScrolling();
                }
            }
            catch (Exception ex)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Exception occurs in TagStat() method. Exception is " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Moves the objStat from the TaggedStatRegion to the ScroingStatRegion
        /// </summary>
        /// <param name="objStat"></param>
        private void UntagStat(StatisticObject objStat)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("UntagStat()");
            }

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (UntagStatDelegate)UntagStatSafe, objStat);
                return;
            }
            UntagStatSafe(objStat);
        }

        private void UntagStatSafe(StatisticObject objStat)
        {
            try
            {
                // Check whether the stat has to be added to the scrollingRegion depending of the stat type.
                // if yes add the stat in the ScrollingStatsRegion and take into account the isWarning
                if (isCallCenterStatsDisplayed && objStat is CallCenterStatistic)
                {
                    scrollingStats.Add(objStat);
                    NbCallCenterStatsInScrollingRegion++;
                    NbCallCenterStatsInTaggedStatisticRegion--;
                }
                else if (isKPIsDisplayed && objStat is KPI)
                {
                    scrollingStats.Add(objStat);
                    NbKPIsInScrollingRegion++;
                    NbKPIsInTaggedStatisticRegion--;
                }

                if (objStat.IsWarning && scrollingStats.Contains(objStat))
                {
                    NbStatsInWarningStatus++;
                }

                taggedStats.Remove(objStat);
                NbTaggedStats = taggedStats.Count;

                if (nbTaggedStats > nbStatisticsPerTaggedPage)
                {
                    // if we delete a statistic and that it was the last display then we only have to recollect the stat two by two
                    if (nbTaggedStats == indexEndTaggedStat)
                    {
                        IndexEndTaggedStat--;
                        IndexStartTaggedStat--;
                    }

                    // update the region depending of the indexStart Tagged and indexEnd Tagged
                    DisplayTaggedStat(indexStartTaggedStat - 1, indexEndTaggedStat - 1);
                }
                else
                {
                    // delete the last stat displayed in the taggedStatRegion
                    string taggedStatView = GADGET_SINGLE_STAT_VIEW + nbTaggedStats.ToString();
                    viewManager.RemoveViewInRegion(View, GADGET_TAGGED_REGION, taggedStatView);
                    DisplayTaggedStat(0, nbTaggedStats - 1);
                }
                UpdateScrollPossibility();
            }
            catch (Exception ex)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Exception occurs in UntagStat() method. Exception is " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Displays the tagged stats from the startIndex to the stopIndex
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="stopIndex"></param>
        private void DisplayTaggedStat(int startIndex, int stopIndex)
        {
            // Display tagged stats
            for (int iStat = startIndex; iStat <= stopIndex; iStat++)
            {
                // Statistics to display is really managed inside this one
                GadgetSingleStatView gadgetSingleStat = viewManager.GetViewInRegion(View, GADGET_TAGGED_REGION, GADGET_SINGLE_STAT_VIEW + (iStat - startIndex)) as GadgetSingleStatView;
                if (gadgetSingleStat != null)
                {
                    // Dynamic update on the displayed stats (if null we don't have more stats to display in this tagged table)
                    gadgetSingleStat.Model.ObjectStat = taggedStats[iStat];
                }
            }
        }

        /// <summary>
        /// Starts the periodic statistics scrolling
        /// </summary>
        public void StartStatsScrolling()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("StartStatsScrolling()");
            }

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (StartStatsScrollingDelegate)StartStatsScrolling);
                return;
            }
            StartStatsScrollingSafe();
        }

        private void StartStatsScrollingSafe()
        {
            if (gadgetScrollTimer != null && gadgetScrollAnimationTimer != null)
            {
                // Both timers fire every 5000 ms. The animation timer starts 500 ms earlier (4500
                // ms), so the exit storyboard plays just before NextStat swaps the statistic.
                // Calling Change again restarts both countdowns from zero.
                gadgetScrollTimer.Change(5000, 5000);
                // Keep the 500 ms lead if these numbers change. If the animation due time is not
                // below the scroll due time, the swap happens before the exit animation.
                gadgetScrollAnimationTimer.Change(4500, 5000);
            }
            // Set even when no timers exist, so the button state follows the request.
            IsStatsScrolling = true;
        }

        /// <summary>
        /// Stops the periodic statistics scrolling
        /// </summary>
        public void StopStatsScrolling()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("StopStatsScrolling()");
            }

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (StopStatsScrollingDelegate)StopStatsScrolling);
                return;
            }
            StopStatsScrollingSafe();
        }

        private void StopStatsScrollingSafe()
        {
            if (gadgetScrollTimer != null && gadgetScrollAnimationTimer != null)
            {
                // -1 is Timeout.Infinite, so both timers are disabled until the next Change.
                gadgetScrollTimer.Change(-1, -1);
                gadgetScrollAnimationTimer.Change(-1, -1);
            }
            IsStatsScrolling = false;
        }

        /// <summary>
        /// Dynamic update of the taggedStatRegion. Updating the regions consist of adding, deleting, updating statistics laying in this region
        /// </summary>
        /// <param name="statObj"></param>
        private void AddStatInTaggedStatRegion(StatisticObject statObj)
        {
            // Names the new view after the number of views already present. Tagged views are
            // therefore numbered 0..n-1 in order, which DisplayTaggedStat and UntagStatSafe both
            // rely on.
            int nbViews = System.Linq.Enumerable.Count((object[])viewManager.GetAllViewsInRegion(View, GADGET_TAGGED_REGION));
            viewManager.InstantiateDynamicViewInRegion(View, GADGET_TAGGED_REGION, GADGET_SINGLE_STAT_VIEW, GADGET_SINGLE_STAT_VIEW + nbViews,
                                        new Dictionary<string, object>
                                        {
                                            {"ObjectStatistic", statObj},
                                            {"IsTagStatButtonVisible", false},
                                            {"IsUntagStatButtonVisible", true}
                                        });
        }
        #endregion

        #region constant

        private const string GADGET_SINGLE_KPI_VIEW = "GadgetSingleKPIView";
        private const string GADGET_SINGLE_CALL_CENTER_STAT_VIEW = "GadgetSingleCallCenterStatView";
        /// <summary>
        /// Used both as the view type and as the name prefix of tagged views:
        /// "GadgetSingleStatView0", "GadgetSingleStatView1", and so on.
        /// </summary>
        private const string GADGET_SINGLE_STAT_VIEW = "GadgetSingleStatView";
        private const string GADGET_SCROLLING_REGION = "GadgetScrollingStatisticRegion";
        private const string GADGET_TAGGED_REGION = "GadgetTaggedStatisticRegion";
        /// <summary>
        /// Separator between a statistic name and its ObjectId in the saved NonScrollingStats
        /// entries. Changing it stops earlier saved entries from matching their id.
        /// </summary>
        private const string TAGGED_STAT_ID = "-Id=";

        #endregion constant

        #region Private variable

        /// <summary>
        /// Provides an access point to the container.
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// Logger
        /// </summary>
        private readonly ILogger log;

        /// <summary>
        /// ConfigurationService
        /// </summary>
        private readonly IConfigurationService configurationService;

        /// <summary>
        /// Represents an agent (SO, description, type, version, etc.)
        /// </summary>
        private readonly IAgent agent;
        /// <summary>
        /// Permit to get the statisticsConfiguration
        /// </summary>
        private IStatisticsConfiguration statisticsConfiguration;

        private readonly IViewManager viewManager;

        /// <summary>
        /// Represents the StatServerSession
        /// </summary>
        private IStatServerService statSession;

        /// <summary>
        /// Represents the mixed structure of kpis and callcenterstats laying in the ScrollingStatsRegion
        /// </summary>
        private List<StatisticObject> scrollingStats = new List<StatisticObject>();

        /// <summary>
        /// Represents the list of statistics displayed in the tagged statistics region
        /// </summary>
        private List<StatisticObject> taggedStats = new List<StatisticObject>();

        /// <summary>
        /// Represents the IsCleared status, used so as to avoid redo the clear
        /// False at the beginning
        /// </summary>
        private bool isCleared;
        /// <summary>
        /// Allow the toggle between the IsKPIDisplayed to select the IsKPIsDisplayed and IsCallCenterStatsDisplayed properties.
        /// isKPIsDisplayed initialization at true
        /// </summary>
        private bool isKPIsDisplayed = true;

        /// <summary>
        /// Allow the toggle between the IsKPIDisplayed to select the IsKPIsDisplayed and IsCallCenterStatsDisplayed properties.
        /// isCallCenterStatsDisplayed initialization at true
        /// </summary>
        private bool isCallCenterStatsDisplayed = true;

        /// <summary>
        /// Index on the ScrollingStats structure for displaying the next/previous statistic in the gadgetStatistic
        /// </summary>
        private int indexOfDisplayedStatistic;

        /// <summary>
        /// Nb of Kpis in everywhere (Scrolling and Tagged Statistic)
        /// </summary>
        private int nbKPIs;

        /// <summary>
        /// Number of KPIs in the ScrollingStatsRegion
        /// </summary>
        private int nbKPIsInScrollingRegion;

        /// <summary>
        /// Number of KPIs in the TaggedStatisticRegion region
        /// </summary>
        private int nbKPIsInTaggedStatisticRegion;

        /// <summary>
        /// Nb of CallCenterStats everywhere (Scrolling and Tagged Statistic)
        /// </summary>
        private int nbCallCenterStats;

        /// <summary>
        /// Number of CallCenterStats in the ScrollingStatsRegion
        /// </summary>
        private int nbCallCenterStatsInScrollingRegion;

        /// <summary>
        /// Number of CallCenStats in the TaggedStatisticRegion region
        /// </summary>
        private int nbCallCenterStatsInTaggedStatisticRegion;

        /// <summary>
        /// Represents the number of statistics in warning status (this number is updated in the StatisticWarningUpdated event handler)
        /// </summary>
        private int nbStatsInWarningStatus = 0;

        /// <summary>
        /// Represents the timer allowing gadgets view to scroll between stats
        /// </summary>
        private System.Threading.Timer gadgetScrollTimer;

        /// <summary>
        /// Represents the timer triggering the scrolling animation
        /// </summary>
        private System.Threading.Timer gadgetScrollAnimationTimer;

        /// <summary>
        /// Represent the number of statistics per page which can be displayed in the tagged statistics region. 
        /// </summary>
        private int nbStatisticsPerTaggedPage;

        /// <summary>
        /// Represents the AreThereStatsInAlert status
        /// </summary>
        private bool areThereStatsInAlert;

        /// <summary>
        /// Represents the ShowAlertiStatsOnly status
        /// </summary>
        private bool showAlertingStatsOnly;

        /// <summary>
        /// Represents the IsStatsScrolling status
        /// </summary>
        private bool isStatsScrolling = true;

        /// <summary>
        /// Represents the possibility to scroll into the statistics region
        /// </summary>
        private bool isItPossibleToScroll;

        /// <summary>
        /// Represents the possibility to scroll into the tagged statistics region
        /// </summary>
        private bool isItPossibleToScrollTaggedStat;

        /// <summary>
        /// Represents the number of stats tagged
        /// </summary>
        private int nbTaggedStats;

        /// <summary>
        /// Identifies the number of stats in the scrolling region
        /// </summary>
        private int nbScrollingStats;

        /// <summary>
        /// Identifies the index of the first stat that is displayed in the tagged statistics region
        /// </summary>
        private int indexStartTaggedStat = 1;

        /// <summary>
        /// identifies the index of the last stat that is displayed in the tagged statistics region
        /// </summary>
        private int indexEndTaggedStat;

        /// <summary>
        /// Represents the IsItPossibleShowKPIs status
        /// </summary>
        private bool isItPossibleToShowKPIs;
        /// <summary>
        /// Represents the IsItPossibleToHideKPIs status
        /// </summary>
        private bool isItPossibleToHideKPIs;

        /// <summary>
        /// Represents the IsItPossibleToShowCallCenterStats status
        /// </summary>
        private bool isItPossibleToShowCallCenterStats;

        /// <summary>
        /// Represents the IsItPossibleToHideCallCenterStats status
        /// </summary>
        private bool isItPossibleToHideCallCenterStats;

        /// <summary>
        /// Represents the statistic to display
        /// </summary>
        private StatisticObject displayedStatistic;

        /// <summary>
        /// Represents the IsKPIDisplayed status - Toggle representation with the IsCallCenterStatsDisplayed
        /// displayedStatistic type = KPI : IsKPIDisplayed = true
        /// displayedStatistic type = CallCenterStat : IsKPIDisplayed = false
        /// </summary>
        private bool isKPIDisplayed;

        /// <summary>
        /// Represents the tagged statistics region visibility
        /// </summary>
        private bool isTaggedStatRegionVisible;

        /// <summary>
        /// Represents the IsStatServerStarted status
        /// </summary>
        private bool isStatServerStarted = true;
                
        /// <summary>
        /// Represents the possibility of checking the KPis item into the right panel
        /// </summary>
        private bool isItPossibleToShowKPIsInMainWindow = true;

        /// <summary>
        /// Represents the possibility of checking the callCenterStats item into the right panel
        /// </summary>
        private bool isItPossibleToShowCCStatsInMainWindow = true;
        
        /// <summary>
        /// Represents the background color
        /// </summary>
        private SolidColorBrush backgroundColor;

        /// <summary>
        /// Represents the IsGadgetDisplayed status in the gadgetStatistics
        /// </summary>
        private bool gadgetStatisticsIsTopmost;

        #endregion

        #region Public variable

        /// <summary>
        /// Number of statistics in scrolling region (displayed statistic)
        /// </summary>
        private int NbKPIsInScrollingRegion
        {
            get
            {
                return nbKPIsInScrollingRegion;
            }
            set
            {
                if (nbKPIsInScrollingRegion != value)
                {
                    nbKPIsInScrollingRegion = value;
                    // NbScrollingStats is kept as the sum of both scrolling counters.
                    NbScrollingStats = NbKPIsInScrollingRegion + nbCallCenterStatsInScrollingRegion;
                    UpdatePossible();
                }
            }
        }

        /// <summary>
        /// Number of KPIs in the tagged statistic region
        /// </summary>
        private int NbKPIsInTaggedStatisticRegion
        {
            get
            {
                return nbKPIsInTaggedStatisticRegion;
            }
            set
            {
                if (nbKPIsInTaggedStatisticRegion != value)
                {
                    nbKPIsInTaggedStatisticRegion = value;
                    UpdatePossible();
                }
            }
        }

        /// <summary>
        /// Number of CallCenterStatistics in the scrolling statistic region
        /// </summary>
        private int NbCallCenterStatsInScrollingRegion
        {
            get
            {
                return nbCallCenterStatsInScrollingRegion;
            }
            set
            {
                if (nbCallCenterStatsInScrollingRegion != value)
                {
                    nbCallCenterStatsInScrollingRegion = value;
                    NbScrollingStats = NbKPIsInScrollingRegion + nbCallCenterStatsInScrollingRegion;
                    UpdatePossible();
                }
            }
        }

        /// <summary>
        /// Number of CallCenterStatistics in the tagged statistic region
        /// </summary>
        private int NbCallCenterStatsInTaggedStatisticRegion
        {
            get
            {
                return nbCallCenterStatsInTaggedStatisticRegion;
            }
            set
            {
                if (nbCallCenterStatsInTaggedStatisticRegion != value)
                {
                    nbCallCenterStatsInTaggedStatisticRegion = value;
                    UpdatePossible();
                }
            }
        }

        /// <summary>
        /// Update of the nbStats in warning status during the scrolling statistiques
        /// </summary>
        private int NbStatsInWarningStatus
        {
            get
            {
                return nbStatsInWarningStatus;
            }
            set
            {
                if (nbStatsInWarningStatus != value)
                {
                    nbStatsInWarningStatus = value;
                    UpdateWarning();
                }
            }
        }

        /// <summary>
        /// Whether the KPIs are displayed in the scrolling region
        /// </summary>
        private bool IsKPIsDisplayed
        {
            get
            {
                return isKPIsDisplayed;
            }
            set
            {
                if (isKPIsDisplayed != value)
                {
                    isKPIsDisplayed = value;
                    UpdatePossible();
                }
            }
        }

        /// <summary>
        /// Whether the CallCenterStats are displayed in the scrolling region
        /// </summary>
        private bool IsCallCenterStatsDisplayed
        {
            get
            {
                return isCallCenterStatsDisplayed;
            }
            set
            {
                if (isCallCenterStatsDisplayed != value)
                {
                    isCallCenterStatsDisplayed = value;
                    UpdatePossible();
                }
            }
        }
        #endregion

        #region CallCenterStats and KPis functions

        /// <summary>
        /// Performs the full set of operation to update the gadget view so as to show the callcenterstats
        /// </summary>
        public void ShowCallCenterStats()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ShowCallCenterStats()");
            }

            // Does nothing when there are no call-centre statistics or when all of them are
            // tagged.
            if (nbCallCenterStats == 0 || nbCallCenterStats == nbCallCenterStatsInTaggedStatisticRegion)        // All ccstats are in the tagged stat region
            {
                return;
            }
            IsCallCenterStatsDisplayed = true;

            // Scrolling is paused while the list changes. It resumes only if it was running before
            // and more than one statistic remains.
            bool wasStatsScrollingInProgress = IsStatsScrolling;
            if (wasStatsScrollingInProgress)
            {
                StopStatsScrolling();
            }

            // update the list of stats displayed on scroll stat view
            foreach (CallCenterStatistic objStat in statisticsConfiguration.CCStatsInGadgetView)
            {
                // Re-adds every stat server call-centre statistic that is not tagged.
                if (objStat.IsStatServerStatistic && !taggedStats.Contains(objStat))
                {
                    if (objStat.IsWarning)
                    {
                        NbStatsInWarningStatus++;
                    }
                    scrollingStats.Add(objStat);
                    NbCallCenterStatsInScrollingRegion++;
                }
            }

            UpdateScrollPossibility();
            if (isItPossibleToScroll)
            {
                if (wasStatsScrollingInProgress)
                {
                    StartStatsScrolling();
                }
            }
        }

        public void HideCallCenterStats()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("HideCallCenterStats()");
            }

            //No Kpi of stats was added
            if (nbKPIs == 0 || nbCallCenterStatsInScrollingRegion == 0)
            {
                return;
            }
            IsCallCenterStatsDisplayed = false;

            // No more callcenterstats in the scrolling region
            int nbWarning = 0;
            List<StatisticObject> listOfItemToRemove = new List<StatisticObject>();
            foreach (StatisticObject statObj in scrollingStats)
            {
                if (statObj is CallCenterStatistic)
                {
                    if (statObj.IsWarning)
                    {
                        nbWarning++;
                    }
                    listOfItemToRemove.Add(statObj);
                }
            }

            // No more kpis in the ScrollingRegion
            if (listOfItemToRemove.Count == scrollingStats.Count)
            {
                return;
            }

            // update the nbStatsInWarning
            NbStatsInWarningStatus -= nbWarning;
            
            // Impossible to modify the scrolling stat collection in the foreach loop.
            // So, We modify the scrolling collection after the foreach loop.
            bool wasStatsScrollingInProgress = IsStatsScrolling;
            if (wasStatsScrollingInProgress)
            {
                StopStatsScrolling();
            }

            // Remove from scroll stat collection
            foreach (StatisticObject objStat in listOfItemToRemove)
            {
                scrollingStats.Remove(objStat);
            }

            listOfItemToRemove.Clear();

            NbCallCenterStatsInScrollingRegion = 0;

            // update displayed stat in the gadgetStatistics
            if (DisplayedStatistic is CallCenterStatistic)
            {
                // The list still holds KPIs here, because of the check above, so index 0 exists.
                DisplayedStatistic = scrollingStats[0];
            }

            UpdateScrollPossibility();
            if (isItPossibleToScroll)
            {
                if (wasStatsScrollingInProgress)
                {
                    StartStatsScrolling();
                }
            }
        }

        /// <summary>
        /// Performs the full set of operation to update the gadget view so as to show the kpis
        /// </summary>
        public void ShowKPIs()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ShowKPIs()");
            }

            // Does nothing when there are no KPIs or when all of them are tagged.
            if (nbKPIs == 0 || nbKPIs == nbKPIsInTaggedStatisticRegion)
            {
                return;
            }
    
            IsKPIsDisplayed = true;

            bool wasStatsScrollingInProgress = IsStatsScrolling;
            if (wasStatsScrollingInProgress)
            {
                StopStatsScrolling();
            }

            // update the list of stats displayed on scroll stat view
            foreach (KPI objStat in statisticsConfiguration.KPIsInGadgetView)
            {
                // Re-adds every agent stat server KPI that is not tagged.
                if (objStat.IsAgentStatistic && objStat.IsStatServerStatistic && !taggedStats.Contains(objStat))
                {
                    if (objStat.IsWarning)
                    {
                        NbStatsInWarningStatus++;
                    }
                    scrollingStats.Add(objStat);
                    NbKPIsInScrollingRegion++;
                }
            }

            UpdateScrollPossibility();
            if (isItPossibleToScroll)
            {
                if (wasStatsScrollingInProgress)
                {
                    StartStatsScrolling();
                }
            }
        }

        public void HideKPIs()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("HideKPIs()");
            }

            // No CallCenterStats or No kpi in the ScrollingRegion
            if (nbCallCenterStats == 0 || nbKPIsInScrollingRegion == 0)
            {
                return;
            }
            IsKPIsDisplayed = false;

            // No more kpis in the scrolling region
            int nbWarning = 0;
            List<StatisticObject> listOfItemToRemove = new List<StatisticObject>();
            foreach (StatisticObject statObj in scrollingStats)
            {
                if (statObj is KPI)
                {
                    if (statObj.IsWarning)
                    {
                        nbWarning++;
                    }
                    listOfItemToRemove.Add(statObj);
                }
            }

            // No more callCenterStats in the ScrollingRegion
            if (listOfItemToRemove.Count == scrollingStats.Count)
            {
                return;
            }

            // update the nbStatsInWarning
            NbStatsInWarningStatus -= nbWarning;

            // Impossible to modify the scrolling stat collection in the foreach loop.
            // So, We modify the scrolling collection after the foreach loop.
            bool wasStatsScrollingInProgress = IsStatsScrolling;
            if (wasStatsScrollingInProgress)
            {
                StopStatsScrolling();
            }
            foreach (StatisticObject objStat in listOfItemToRemove)
            {
                scrollingStats.Remove(objStat);
            }
            listOfItemToRemove.Clear();

            NbKPIsInScrollingRegion = 0;

            // update displayed stat in the gadgetStatistics
            if (DisplayedStatistic is KPI)
            {
                // The list still holds call-centre statistics here, because of the check above, so
                // index 0 exists.
                DisplayedStatistic = scrollingStats[0];
            }

            UpdateScrollPossibility();
            if (isItPossibleToScroll)
            {
                if (wasStatsScrollingInProgress)
                {
                    StartStatsScrolling();
                }
            }
        }

        // Update of the IsItPossibleXX
        private void UpdatePossible()
        {
            if (IsStatServerStarted)
            {
                // Show is offered only while the kind is hidden and some of its statistics are not
                // tagged.
                IsItPossibleToShowKPIs = (!isKPIsDisplayed && (nbKPIs > nbKPIsInTaggedStatisticRegion));
                IsItPossibleToShowCallCenterStats = (!isCallCenterStatsDisplayed && (nbCallCenterStats > nbCallCenterStatsInTaggedStatisticRegion));

                // Hide is offered only while both kinds are scrolling, so the region never runs
                // out of statistics.
                IsItPossibleToHideKPIs = (isKPIsDisplayed && (nbCallCenterStatsInScrollingRegion > 0) && (nbKPIsInScrollingRegion > 0));
                IsItPossibleToHideCallCenterStats = (isCallCenterStatsDisplayed && (nbKPIsInScrollingRegion > 0) && (nbCallCenterStatsInScrollingRegion > 0));
            }
            else
            {
                IsItPossibleToHideCallCenterStats = IsItPossibleToHideKPIs = IsItPossibleToShowCallCenterStats = IsItPossibleToShowKPIs = false;
            }
        }
        #endregion

        #region gadget statistics

        /// <summary>
        /// Update the AreThereStatsInAlert and ShowAlertingStatsOnly properties according to the NbStatsInWarningStatus
        /// </summary>
        private void UpdateWarning()
        {
            AreThereStatsInAlert = (nbStatsInWarningStatus > 0);
            // Alert-only mode switches itself off once no statistic is in warning.
            ShowAlertingStatsOnly = (showAlertingStatsOnly && AreThereStatsInAlert);
            UpdateScrollPossibility();
        }

        private void UpdateScrollPossibility()
        {
            if (ShowAlertingStatsOnly)
            {
                // In alert-only mode, only the alerting statistics are cycled, so scrolling needs
                // at least two of them.
                IsItPossibleToScroll = (nbStatsInWarningStatus > 1);
            }
            else
            {
                IsItPossibleToScroll = (scrollingStats.Count > 1);
            }
            // Stops the timers whenever only one candidate remains.
            if (!isItPossibleToScroll)
            {
                StopStatsScrolling();
            }
        }

        /// <summary>
        /// Clears the tagged statistics region
        /// </summary>
        private void ClearTaggedStatsRegion()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ClearTaggedStatsRegion()");
            }

            ClearViewsInTaggedStatsRegion();
            IsTaggedStatRegionVisible = false;		// tagged stats region management Visible / Collapsed
            // These setters refresh the show/hide flags.
            NbCallCenterStatsInTaggedStatisticRegion = NbKPIsInTaggedStatisticRegion = 0;

            if (taggedStats != null)
            {
                taggedStats.Clear();
            }
            NbTaggedStats = 0;
        }

        /// <summary>
        /// clears the tagged statistics region views
        /// </summary>
        private void ClearViewsInTaggedStatsRegion()
        {
            viewManager.RemoveAllViewsInRegion(View, GADGET_TAGGED_REGION);
        }

        /// <summary>
        /// clears the scrolling statistics region
        /// </summary>
        private void ClearViewsInScrollingRegion()
        {
            viewManager.RemoveAllViewsInRegion(View, GADGET_SCROLLING_REGION);
        }


        /// <summary>
        /// Hides gadget statistics
        /// </summary>
        public void HideStatisticsGadget()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("HideStatisticsGadget()");
            }
            ApplicationCore.ShowGadgetStatistics = false;
        }

        /// <summary>
        /// Scroll down the Tagged Stat
        /// </summary>
        public void ScrollDownTaggedStat()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ScrollDownTaggedStat()");
            }

            // If the indexStart is over the 1st stats, we can decrement those indexes, otherwise we have to go to the end of Tagged stats
            if (indexStartTaggedStat > 1)
            {
                // Moves the window back by one statistic: 3..5 becomes 2..4.
                IndexEndTaggedStat--;
                IndexStartTaggedStat--;
            }
            else
            {
                // Wraps from the first page to the last one. With 7 tagged and 3 per page, the
                // window becomes 5..7.
                IndexStartTaggedStat = nbTaggedStats - (nbStatisticsPerTaggedPage - 1);
                IndexEndTaggedStat = nbTaggedStats;
            }

            // Display tagged stats
            DisplayTaggedStat(indexStartTaggedStat - 1, indexEndTaggedStat - 1);
        }

        /// <summary>
        /// Scroll up the Tagged Stat
        /// </summary>
        public void ScrollUpTaggedStat()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ScrollUpTaggedStat()");
            }

            // If the indexEnd is less than the maximum, we can increment those indexes, otherwise we have to go to the beginning of Tagged stats
            if (indexEndTaggedStat < nbTaggedStats)
            {
                // Moves the window forward by one statistic: 2..4 becomes 3..5.
                IndexEndTaggedStat++;
                IndexStartTaggedStat++;
            }
            else
            {
                // Wraps from the last page back to the first one, 1..page size.
                IndexStartTaggedStat = 1;
                IndexEndTaggedStat = nbStatisticsPerTaggedPage;
            }

            // Display tagged stats
            DisplayTaggedStat(indexStartTaggedStat - 1, indexEndTaggedStat - 1);
        }

        /// <summary>
        /// This event handler updates listed stats in tagged stat view and in scrolling stat view
        /// </summary>
        /// <param name="eventObject"></param>
        public void ActionEventHandler(object eventObject)
        {
            // There is no application to dispatch to, for example during shutdown.
            if (Application.Current == null)
            {
                return;
            }

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (ActionEventHandlerDelegate)ActionEventHandler, eventObject);
                return;
            }

            // Action of the user event
            GenericEvent evt = eventObject as GenericEvent;
            if (evt == null)	// Not treated event
            {
                return;
            }
            // Only events aimed at "GadgetView" are handled, with actions "TagStat" or "UntagStat"
            // each carrying exactly one StatisticObject.
            if (evt.Target == "GadgetView")
            {
                foreach (GenericAction action in evt.Action)
                {
                    string actionType = action.Action as string;
                    if (!string.IsNullOrEmpty(actionType))
                    {
                        switch (actionType)
                        {
                            case "UntagStat":
                                object[] parametersUntagStat = action.Parameters;
                                if (parametersUntagStat != null && parametersUntagStat.Length == 1)
                                {
                                    StatisticObject stat = parametersUntagStat[0] as StatisticObject;
                                    if (stat != null)
                                    {
                                        UntagStat(stat);
                                    }
                                }
                                break;
                            case "TagStat":
                                object[] parametersTagStat = action.Parameters;
                                if (parametersTagStat != null && parametersTagStat.Length == 1)
                                {
                                    StatisticObject stat = parametersTagStat[0] as StatisticObject;
                                    if (stat != null)
                                    {
                                        TagStat(stat);
                                    }
                                }
                                break;
                        }
                    }
                 }
            }
        }

        /// <summary>
        /// Save the graphical datas
        /// </summary>
        public void SaveGraphicalData()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("SaveGraphicalData()");
            }

            StatisticsOptions.Default.GadgetStatisticsShow = ApplicationCore.ShowGadgetStatistics;

            // save of the tagged statistics in the appCfg
            if (taggedStats != null && taggedStats.Count > 0)
            {
                string[] statStorages = new string[taggedStats.Count];
                int indice = 0;
                foreach (StatisticObject statObj in taggedStats)
                {
                    // The format written here must stay the one Initialize parses: the name alone,
                    // or name + "-Id=" + ObjectId for a call-centre statistic with a non-empty
                    // ObjectId.
                    StringBuilder statFriendlyId = new StringBuilder(statObj.Name);
                    CallCenterStatistic callCenterStat = statObj as CallCenterStatistic;
                    if (callCenterStat != null && !string.IsNullOrEmpty(callCenterStat.ObjectId))
                    {
                        statFriendlyId.Append(TAGGED_STAT_ID + callCenterStat.ObjectId);
                    }
                    statStorages[indice++] = statFriendlyId.ToString();
                }
                StatisticsOptions.Default.NonScrollingStats = statStorages;
            }
            else
            {
                // With nothing tagged, the stored list is cleared, so the next start-up tags
                // nothing.
                StatisticsOptions.Default.NonScrollingStats = null;
            }

            // Turns the GadgetStatistics menu item off. This runs last, after the options have
            // been copied.
            IsGadgetStatisticsAvailable = false;
        }
        #endregion
        public IGadgetStatisticsWindow View { get; set; }

        /// <summary>
        /// The gadget brushes are taken from the element. The background is reset to the OK brush
        /// until the next UpdateBackground recolours it from the displayed statistic.
        /// </summary>
        public void SetColors(FrameworkElement frameworkElement)
        {
            GadgetBrushes.SetColors(frameworkElement);
            BackgroundColor = GadgetBrushes.BrushOK;
        }
    }
}
