/*
 * Hosts the statistics gadget window. A presenter resolved from the Unity container becomes the
 * DataContext, and most button handlers here just forward to it. Construction loads the stored
 * statistics options. It then tears the window down at once if no stat server name is set;
 * otherwise it restores the saved position and topmost flag. Create relies on that presenter: it
 * registers theming, fills the root region, follows language changes and initializes the
 * presenter. Destroy undoes those registrations and closes, and the Closed handler writes
 * position, topmost flag and presenter data back to StatisticsOptions.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Statistics.KPIs.Views;
using Torravan.Desktop.Modules.Statistics.CallCenterStatistics.Views;
using Microsoft.Practices.Composite.Wpf.Events;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Statistics.Gadget.Views
{
    /// <summary>
    /// Interaction logic for GadgetStatisticsWindow.xaml
    /// </summary>
    public partial class GadgetStatisticsWindow : Window, IGadgetStatisticsWindow
    {
        private readonly IViewManager viewManager;

        /// <summary>
        /// Logger.
        /// </summary>
        private readonly ILogger log;
        private readonly IUnityContainer container;
        private readonly IRegionManager regionManager;
        /// <summary>
        /// Created lazily by ShowMainView on the first KPI request and reused on later clicks, so
        /// the same activator is handed to the gadget workspace controller each time.
        /// </summary>
        private ViewActivator viewActivatorKPI;
        /// <summary>
        /// Same lazy, per-window caching as viewActivatorKPI, but for the call-center statistics
        /// view.
        /// </summary>
        private ViewActivator viewActivatorCallCenterStats;

        public GadgetStatisticsWindow(IViewManager viewManager, ILogger log, IStatServerService statServerService, IUnityContainer container
            , IRegionManager regionManager, IConfigManager configManager)
        {

            this.container = container;
            this.viewManager = viewManager;
            this.regionManager = regionManager;
            // All later logging from this window goes through this child logger rather than the
            // injected one.
            this.log = log.CreateChildLogger("GadgetStatisticsWindow");
            this.log.Debug("GadgetStatisticsWindow()");
            // Must run before InitWindowPosition and the topmost read below, since both go through
            // StatisticsOptions.Default.
            StatisticsOptions.CreateInstance(configManager);
            InitializeComponent();
			// Hooked before the early exit below, so the handler is attached even when the window
			// is destroyed right away.
			IsVisibleChanged += GadgetStatisticsWindow_IsVisibleChanged;
            // With no stat server name the window is closed immediately and no presenter is
            // attached, so Model stays null for this instance.
            if (string.IsNullOrEmpty(statServerService.StatServerName))
            {
                Destroy();
                return;
            }
			

            Model = container.Resolve<IGadgetStatisticsPresenter>();
            Model.View = this;
            // A malformed stored location makes double.Parse throw; the error is only logged at
            // debug level, the window keeps its XAML position and the topmost flag is not applied
            // because that line comes after the parse.
            try
            {
                InitWindowPosition();
                Model.GadgetStatisticsIsTopmost = StatisticsOptions.Default.GadgetStatisticsIsTopmost;
            }
            catch (Exception exc)
            {
                log.DebugFormat("Error will getting the gadgetWindowLocation: {0}", exc.ToString());
            }
        
        }

        /// <summary>
        /// Stops automatic stat scrolling whenever the window leaves the Visible state (hidden or
        /// collapsed); any exception, including from a missing presenter, is logged at debug level
        /// and swallowed.
        /// </summary>
        private void GadgetStatisticsWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (Visibility != Visibility.Visible && Model.IsStatsScrolling)
                {
                    Model.StopStatsScrolling();
                }
            }
            catch (Exception exc)
            {
                log.DebugFormat("Error in GadgetStatisticsWindow_IsVisibleChanged: {0}", exc.ToString());
            }
        }

        /// <summary>
        /// Restores the position from a stored "left;top" string parsed with the invariant culture,
        /// or falls back to a default near the top-right of the primary screen; both paths go
        /// through WindowHelper.CheckAndFixWindowPosition.
        /// </summary>
        private void InitWindowPosition()
        {
            var location = StatisticsOptions.Default.GadgetStatisticsWindowLocation;
            if (!string.IsNullOrEmpty(location))
            {

                var positionInfo = location.Split(new[] { ';' });
                // Fields past the second are ignored; with fewer than two fields the position is
                // left untouched.
                if (positionInfo.Length >= 2)
                {
                    var left = double.Parse(positionInfo[0], CultureInfo.InvariantCulture);
                    var top = double.Parse(positionInfo[1], CultureInfo.InvariantCulture);
                    WindowHelper.CheckAndFixWindowPosition(this, left, top);
                }
            }
            else
            {
                var primaryScreenProperties = System.Windows.Forms.Screen.PrimaryScreen;

                // Example: a 1920-pixel-wide primary screen with Top 0 gives left 1770 and top 20;
                // Math.Max keeps left at 0 on screens narrower than 150 pixels.
                double left = Math.Max(0, primaryScreenProperties.Bounds.Width - 150);
                double top = primaryScreenProperties.Bounds.Top + 20;

                WindowHelper.CheckAndFixWindowPosition(this, left, top);
            }
        }

        #region Implement IView

        public object Context
        {
            get;
            set;
        }

        /// <summary>
        /// Order matters: the root region views are instantiated before the presenter's SetColors
        /// and Initialize run. The title is set before SizeToContent so that the window sizes
        /// itself around its content.
        /// </summary>
        public void Create()
        {
            container.Resolve<IThemeManager>().Register(this);
            viewManager.InstantiateViewsInRegion(this, "RootGadgetStatisticsRegion");

            // Lets the title be retranslated when the culture or dictionary changes (see
            // Instance_PropertyChanged).
            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;

            Model.SetColors(this);
            Model.Initialize();

            InitTitle();
            SizeToContent = SizeToContent.WidthAndHeight;

			
        }

        #endregion Implement IView

        private void ScrollingButtonsStackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateVisibility();
        }

        private void buttonShowAlertStat_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// Shows the scrolling dock panel while at least one of its two children is visible and
        /// collapses it otherwise; both children's IsVisibleChanged handlers call this.
        /// </summary>
        private void UpdateVisibility()
        {
            if (this.buttonShowAlertStat.IsVisible || this.ScrollingButtonsStackPanel.IsVisible)
            {
                this.DockPanelScrolling.Visibility = Visibility.Visible;
            }
            else
            {
                this.DockPanelScrolling.Visibility = Visibility.Collapsed;
            }
        }

        void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Culture and Dictionary changes retranslate the title; other language property
            // changes are ignored.
            if ((e.PropertyName.ToString() == "Culture") || (e.PropertyName.ToString() == "Dictionary"))
            {
                InitTitle();
            }
        }

        private void InitTitle()
        {
            // Translate may return null, so the coalesce keeps Title a non-null string.
            Title = LanguageDictionary.Current.Translate<string>("Statistics.Gadget.Title", "String") ?? "";
        }

        /// <summary>
        /// Also runs from the constructor when no stat server is configured. It clears bindings,
        /// empties the three gadget regions, unregisters from the theme manager, then closes.
        /// </summary>
        public void Destroy()
        {
            System.Windows.Data.BindingOperations.ClearAllBindings(this);
            viewManager.RemoveAllViewsInRegion(this, "GadgetTaggedStatisticRegion");
            viewManager.RemoveAllViewsInRegion(this, "GadgetScrollingStatisticRegion");
            viewManager.RemoveAllViewsInRegion(this, "RootGadgetStatisticsRegion");

            container.Resolve<IThemeManager>().Unregister(this);
            Close();
        }

        public IGadgetStatisticsPresenter Model
        {
            // Returns null whenever the DataContext is not a presenter, for example before the
            // constructor assigns one.
            get { return DataContext as IGadgetStatisticsPresenter; }
            set { DataContext = value; }
        }

        #region Callback
        private void NextStat_Click(object sender, RoutedEventArgs e)
        {
            Model.ShowNextStat();
        }

        private void PreviousStat_Click(object sender, RoutedEventArgs e)
        {
            Model.ShowPreviousStat();
        }

        private void StopStatsScrolling_Click(object sender, RoutedEventArgs e)
        {
            Model.StopStatsScrolling();
        }

        private void StartStatsScrolling_Click(object sender, RoutedEventArgs e)
        {
            Model.StartStatsScrolling();
        }

        private void ScrollDownTaggedStats_Click(object sender, RoutedEventArgs e)
        {
            Model.ScrollDownTaggedStat();
        }

        private void ScrollUpTaggedStats_Click(object sender, RoutedEventArgs e)
        {
            Model.ScrollUpTaggedStat();
        }

        /// <summary>
        /// In main-application mode, two GenericViewEvents are published: the first activates the
        /// requested panel in the ToolbarWorkplace context, the second shows the right panel in
        /// ToolbarWorksheet and activates MyWorkplaceContainerView. In gadget mode the matching
        /// view is shown in its own gadget workspace window. If neither mode is set, nothing
        /// happens.
        /// </summary>
        private void ShowMainView(string panelToDisplay)
        {
            var toolbarWindow = container.Resolve<IToolbarWindow>();
            var applicationCore = toolbarWindow.Model.ApplicationCore;
            if (applicationCore.ShowMain)
            {
                var eventAggregator = container.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
                {
                    Target = "ContainerView", //This is the target : container
                    Context = "ToolbarWorkplace",
                    Action = new[] { new GenericAction { Action = "ActivedThisPanel", Parameters = new object[] { panelToDisplay } }, }
                });
                eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
                {
                    Target = "ContainerView", //This is the target : container
                    Context = "ToolbarWorksheet",
                    Action =
                        new[]
                            {
                                new GenericAction
                                    {
                                        Action = "ShowHidePanelRight",
                                        Parameters = new object[] { Visibility.Visible, "MyWorkplaceContainerView" }
                                    },
                                new GenericAction
                                    {
                                        Action = "ActivedThisPanel",
                                        Parameters = new object[] { "MyWorkplaceContainerView" }
                                    },
                            }
                });
            }
            else
            {
                if (applicationCore.ShowGadget)
                {
                    IGadgetMyWorkspaceWindowController GadgetMyWorkspaceWindowController = container.Resolve<IGadgetMyWorkspaceWindowController>();
                    // string.Compare is culture-sensitive and case-sensitive here; 0 means the
                    // names match. Any panel name other than the two handled ones does nothing in
                    // this branch.
                    if (string.Compare(panelToDisplay, "MyStatisticsView") == 0)
                    {
                        #region KPI View
                        string containerViewName = "GadgetMyStatisticsWindow";
                        if (viewActivatorKPI == null)
                        {
                            // The callback resolves the KPI presenter and returns its View only
                            // when the activator is invoked, not at creation time.
                            viewActivatorKPI = new ViewActivator()
                            {
                                Callback = () => { return container.Resolve<Torravan.Desktop.Modules.Statistics.KPIs.Views.IMyStatisticsPresenter>().View; },
                            };
                        }
                        // AddView is called on every click with the same activator, followed by
                        // ShowView on the same container name.
                        GadgetMyWorkspaceWindowController.AddView(viewActivatorKPI, containerViewName);
                        GadgetMyWorkspaceWindowController.ShowView(containerViewName);
                        #endregion
                    }
                    if (string.Compare(panelToDisplay, "MyCallCenterStatisticsView") == 0)
                    {
                        #region CallCenter View
                        string containerViewName = "GadgetCallCenterStatisticsWindow";
                        if (viewActivatorCallCenterStats == null)
                        {
                            viewActivatorCallCenterStats = new ViewActivator()
                            {
                                Callback = () => { return container.Resolve<Torravan.Desktop.Modules.Statistics.CallCenterStatistics.Views.IMyCallCenterStatisticsPresenter>().View; },
                            };
                        }
                        GadgetMyWorkspaceWindowController.AddView(viewActivatorCallCenterStats, containerViewName);
                        GadgetMyWorkspaceWindowController.ShowView(containerViewName);
                        #endregion
                    }
                }
            }
        }

        private void ShowMainKPIView_Click(object sender, RoutedEventArgs e)
        {
            ShowMainView("MyStatisticsView");
        }
        private void ShowMainCallCenterStatView_Click(object sender, RoutedEventArgs e)
        {
            ShowMainView("MyCallCenterStatisticsView");
        }


        private void ShowKPIs_Click(object sender, RoutedEventArgs e)
        {
            Model.ShowKPIs();
        }

        private void HideKPIs_Click(object sender, RoutedEventArgs e)
        {
            Model.HideKPIs();
        }

        private void ShowCallCenterStats_Click(object sender, RoutedEventArgs e)
        {
            Model.ShowCallCenterStats();
        }

        private void HideCallCenterStats_Click(object sender, RoutedEventArgs e)
        {
            Model.HideCallCenterStats();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Model.HideStatisticsGadget();
        }
        /// <summary>
        /// Position is saved only when both coordinates are non-negative. A window left of or above
        /// the primary screen's origin therefore keeps the previously saved spot. Topmost and the
        /// presenter's graphical data are saved whenever a presenter is attached.
        /// </summary>
        private void gadgetWindow_Closed(object sender, EventArgs e)
        {
            if (Left >= 0 && Top >= 0)
            {
                // Written in the invariant "left;top" format that InitWindowPosition parses back,
                // e.g. "1770;20".
                StatisticsOptions.Default.GadgetStatisticsWindowLocation = string.Format(CultureInfo.InvariantCulture, "{0};{1}", Left, Top);
            }
            // Model is null when the constructor exited early, so only the position can be saved
            // in that case.
            if (Model == null)
            {
                return;
            }
            StatisticsOptions.Default.GadgetStatisticsIsTopmost = Model.GadgetStatisticsIsTopmost;
            Model.SaveGraphicalData();
        }
        #endregion


        /// <summary>
        /// Overrides without calling the base implementation, so nothing here cancels the close.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Any left-button press on the window starts a drag move; the base handler runs only
            // after the drag ends.
            DragMove();
            base.OnMouseLeftButtonDown(e);
        }
        /// <summary>
        /// Starts the "statisticStackPanelOpacity" storyboard if that resource resolves to a
        /// Storyboard; otherwise nothing happens.
        /// </summary>
        public void ApplyStoryboard()
        {
            // Resource lookup
            System.Windows.Media.Animation.Storyboard ApplyStoryboard1 =
                this.TryFindResource("statisticStackPanelOpacity") as System.Windows.Media.Animation.Storyboard;
            if (null != ApplyStoryboard1)
            {
                // Storyboard-specific code.
                this.BeginStoryboard(ApplyStoryboard1);
            }
        }

        private void dropDownButtonMainMenuGadget_Loaded(object sender, RoutedEventArgs e)
        {
            // Called when the main menu drop-down loads, so the presenter fills its possible
            // entries at that point.
            Model.InitializePossibles();
        }
    }
}
