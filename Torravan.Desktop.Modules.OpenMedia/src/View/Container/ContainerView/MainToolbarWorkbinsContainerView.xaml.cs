/*
 * Hosts a two-column workbins layout: a left tab control of explorer panels and a right tab
 * control of content panels, separated by a grid splitter. Create sets up language and
 * event-aggregator subscriptions, fills the two regions, resolves a workbins size manager and
 * registers each panel's minimum size with it, and Destroy undoes these steps in roughly reverse
 * order. Size-manager changes flow into this view's MinSize, and panel visibility changes flow
 * back into the size manager. Column widths start from saved option strings and are treated as
 * star proportions. The left column stays locked (MinWidth equal to MaxWidth) except while the
 * splitter holds the mouse capture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.OpenMedia.View.DimSize;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.AlertMessage;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.View.Container.ContainerView
{
    public partial class MainToolbarWorkbinsContainerView : UserControl, IMainToolbarWorkbinsContainerView, IMin,
                                            INotifyPropertyChanged
    {
        #region ================ Fields ================
        /// <summary>
        /// Registration behind WorkbinsSizeManager; the CLR wrapper stores the value here and also
        /// raises INotifyPropertyChanged for bindings.
        /// </summary>
        private static DependencyProperty WorkbinsSizeManagerProperty =
            DependencyProperty.Register("WorkbinsSizeManager", typeof(IWorkbinsSizeManager), typeof(MainToolbarWorkbinsContainerView));

        private static DependencyProperty VisibilityInformationProperty =
            DependencyProperty.Register("VisibilityInformation", typeof(Visibility), typeof(MainToolbarWorkbinsContainerView));

        private readonly IViewManager viewManager;
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Minimum size of the hosting window, filled by IsWinMainInit; it falls back to 490 x 50
        /// when no parent Window is found.
        /// </summary>
        private Size MinSizeWindMain = new Size(0, 0);

        private PositionOrientation posHorizontal;
        private PositionOrientation posVertical;

        /// <summary>
        /// Tokens returned by the aggregator; the MyWorkplace token is what Destroy passes to
        /// Unsubscribe.
        /// </summary>
        private SubscriptionToken subscriptionTokenMyWorkplaceButtonViewEvent = null;
        private SubscriptionToken subscriptionTokenActionEventHandler = null;

        /// <summary>
        /// Star weights for the two columns, read from the saved options in the constructor; both
        /// GetSize calls write oldHeightRowCol, so it ends up holding the second panel's height.
        /// </summary>
        private double oldWidthCol1;
        private double oldWidthCol2;
        private double oldHeightRowCol;

        private bool Initialized = false;

        /// <summary>
        /// Parent window found lazily; once it is non-null, the window handlers are attached and
        /// the lookup is not repeated.
        /// </summary>
        private Window windMainInit = null;

        public static double HeightTab= 25.0;
        public static double BorderTab = 10.0;
        private double DeltaHeight = 38.5;
        private double DeltaWidth = 16.0;

        /// <summary>
        /// Layout floors: MinWidthCol1 bounds the left column when it is resized or unlocked, and
        /// MinWidthCol2 is the initial right-column minimum and the default width of oldPanel2.
        /// </summary>
        private double MinWidthCol1 = 200;
        private double MinWidthCol2 = 430;
        private double MinHeightRow1 = 200;
        private double MinHeightRow2 = 200;

        /// <summary>
        /// Window chrome measures, reset to the same values in Create; GetHeaderWinMain adds header
        /// and status bar, 58 + 29 = 87.
        /// </summary>
        private double BordersWinMain = 4.0;
        private double HeaderWinMain = 58.0;
        private double StatusBarWinMain = 29.0;
        /// <summary>
        /// Splitter width, added to the right panel's minimum so the splitter never overlaps the
        /// right content.
        /// </summary>
        private double widthSplitterGrid = 7.0;
        private MSize _MinSize;
        private string subRoom;
        private AlertMessageView viewStatusBar;
        /// <summary>
        /// Last known size of the second panel; InitMemoValue loads it and SaveMemoValue writes it
        /// back.
        /// </summary>
        private Size oldPanel2 = new Size(0,0);
        
        #endregion ================ Fields ================

        #region ================ public ================

        /// <summary>
        /// DataContext is set before InitializeComponent, so bindings created while the XAML loads
        /// already see the view model.
        /// </summary>
        public MainToolbarWorkbinsContainerView(IMainToolbarWorkbinsContainerViewModel viewModel,
                                      IViewManager viewManager,
                                      IUnityContainer container,
                                      IEventAggregator eventAggregator)
        {
            Model = viewModel;
            this.viewManager = viewManager;
            this.container = container;
            this.eventAggregator = eventAggregator;

            InitializeComponent();

            // Captures the Width and Height as they stand after InitializeComponent as the view's
            // minimum, then resets both to NaN so the control stretches to its container.
            MinSize = new MSize() { Width = Width, Height = Height };
            this.Width = Double.NaN;
            this.Height = Double.NaN;

            // Size des colonnes 
            ToolSize.GetSize(WorkbinsOptions.Default.SizePrimaryPanelMainWorkbins, out oldWidthCol1, out oldHeightRowCol);
            // If either saved width is 0, for example when nothing was stored yet, both fall back
            // to the 200:350 ratio.
            ToolSize.GetSize(WorkbinsOptions.Default.SizeSecondPanelMainWorkbins, out oldWidthCol2 , out oldHeightRowCol);
            if ((oldWidthCol1 == 0) || (oldWidthCol2 == 0))
            {
                oldWidthCol1 = 200;
                oldWidthCol2 = 350;
            }

            // Star units make these values proportions rather than pixels: 200* and 350* split 550
            // px into 200 and 350, and 1100 px into 400 and 700.
            ColumnDefinition1.Width = new GridLength(oldWidthCol1, GridUnitType.Star);
            ColumnDefinition2.Width = new GridLength(oldWidthCol2, GridUnitType.Star);

            ColumnDefinition2.MinWidth = MinWidthCol2;
        }

        /// <summary>
        /// Reacts only to "MinSize" changes from the size manager. It assigns members of the
        /// existing MinSize object instead of replacing it, so the MinSize setter and its
        /// notification do not run here.
        /// </summary>
        private void WorkbinsSizeManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var workbinsSizeManager = sender as IWorkbinsSizeManager;
            if ((workbinsSizeManager != null) && (e.PropertyName.ToString() == "MinSize"))
            {
                if (MinSize.Width != workbinsSizeManager.MinSize.Width)
                {
                    MinSize.Width = workbinsSizeManager.MinSize.Width;
                    // The right column must fit the right panel's minimum plus the splitter and a
                    // 4 px margin, e.g. 430 + 7 + 4 = 441.
                    ColumnDefinition2.MinWidth = workbinsSizeManager.MinSizeRight.Width + widthSplitterGrid + 4.0;
                }
                // The height of the right tab control's header row is added to the manager's
                // minimum height; it stays 0 when the template or the "TabControlHeaderRow" part
                // is not found.
                double heigthHeaderTab = 0.0;
                ControlTemplate templateControl = tabControlContentWorkbinsPanelRightViews.Template;
                if (templateControl != null)
                {
                    // FindName on a template needs the templated parent to resolve the named part
                    // inside that control's applied template.
                    RowDefinition rowHeader = (RowDefinition)templateControl.FindName("TabControlHeaderRow", tabControlContentWorkbinsPanelRightViews);
                    if (rowHeader != null)
                        heigthHeaderTab = rowHeader.ActualHeight;
                }

                // Compares against the sum, including the header, so repeated notifications with
                // unchanged values assign nothing.
                if (MinSize.Height != workbinsSizeManager.MinSize.Height + heigthHeaderTab)
                {
                    MinSize.Height = workbinsSizeManager.MinSize.Height + heigthHeaderTab;
                }


            }

        }

        /// <summary>
        /// Called by Instance_PropertyChanged whenever the language culture or dictionary changes.
        /// </summary>
        protected void InitLabel()
        {
        }

        public IWorkbinsSizeManager WorkbinsSizeManager
        {
            get { return (IWorkbinsSizeManager)GetValue(WorkbinsSizeManagerProperty); }
            set
            {
                SetValue(WorkbinsSizeManagerProperty, value);
                OnPropertyChanged("WorkbinsSizeManager");
            }
        }

        /// <summary>
        /// The setter notifies only when the whole MSize object is replaced; changes to its Width
        /// or Height alone do not pass through here.
        /// </summary>
        public MSize MinSize
        {
            get { return this._MinSize; }
            set
            {
                this._MinSize = value;
                this.OnPropertyChanged("MinSize");

            }
        }

        /// <summary>
        /// Forwards straight to Panel2.Visibility; the ShowHidePanelRight action sets it from
        /// ActionEventHandler.
        /// </summary>
        public Visibility VisibilityInformation      // PERMET DE MASQUER LE PANEL PROPERTY
        {
            get { return this.Panel2.Visibility; }
            set { this.Panel2.Visibility = value; }
        }

        /// <summary>
        /// Relays a change in any registered panel's MinSize as a change of this view's MinSize;
        /// LoadWorkbinsSizeManager attaches it and ClearWorkbinsSizeManager removes it.
        /// </summary>
        private void MinSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("MinSize");
        }

        public IRegionManager RegionManager { get; set; }
        /// <summary>
        /// Replaced in Create by a copy that carries the workbins mode key; ActionEventHandler
        /// derives its context id from it.
        /// </summary>
        public object Context { get; set; }

        public string SubRoom
        {
            get { return subRoom; }
            set { subRoom = value; }
        }

        #endregion

        /// <summary>
        /// The second panel defaults to 430 x 200 and is replaced by the saved size when GetSize
        /// succeeds. A saved primary size with a zero part falls back to the constructor's values
        /// before the left column's star width is set.
        /// </summary>
        void InitMemoValue()
        {

            oldPanel2 = new Size(MinWidthCol2, MinHeightRow2);
            double width=0.0; 
            double height=0.0;

            if(ToolSize.GetSize(WorkbinsOptions.Default.SizeSecondPanelMainWorkbins, out width, out height))
            {
                oldPanel2.Width = width;
                oldPanel2.Height = height;
            }

            double width1 = 0.0;
            double height1 = 0.0;
            if(ToolSize.GetSize(WorkbinsOptions.Default.SizePrimaryPanelMainWorkbins, out width1, out height1))
            {
                if ((width1 == 0) || (height1 == 0))
                {
                    width1 = oldWidthCol1;
                    height1 = oldHeightRowCol;
                }
                ColumnDefinition1.Width = new GridLength(width1, GridUnitType.Star);
            }
            
        }

        /// <summary>
        /// Stores both panels as "width;height" strings; the primary panel uses the left column's
        /// rendered width and the whole grid's rendered height.
        /// </summary>
        void SaveMemoValue()
        {
            WorkbinsOptions.Default.SizeSecondPanelMainWorkbins = String.Format(CultureInfo.InvariantCulture,
                "{0};{1}", oldPanel2.Width.ToString(), oldPanel2.Height.ToString());

            WorkbinsOptions.Default.SizePrimaryPanelMainWorkbins =
                 String.Format(CultureInfo.InvariantCulture, "{0};{1}", ColumnDefinition1.ActualWidth.ToString(), GridContainer.ActualHeight.ToString());
        }

        /// <summary>
        /// Context must already hold an IDictionary&lt;string, object&gt; when this runs, because
        /// the Dictionary copy constructor throws on null. The view and the model then share the
        /// same new dictionary.
        /// </summary>
        public void Create()
        {
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
            Model.Context = Context = new Dictionary<string, object>(Context as IDictionary<string, object>) { { "WokbinsMode", "WokbinsMain" } };
            SubRoom = null;
            // The third argument keeps a strong reference to the handler, so the subscription
            // lasts until Destroy unsubscribes it. MyWorkplace events run on the publisher's
            // thread, while generic view events are marshalled to the UI thread.
            subscriptionTokenMyWorkplaceButtonViewEvent = eventAggregator.GetEvent<MyWorkplaceButtonViewEvent>().
                Subscribe(MainToolbarContainerButtonViewEventHandler,ThreadOption.PublisherThread,true);
            subscriptionTokenActionEventHandler = eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);

            // These calls come before LoadWorkbinsSizeManager, which registers only the panels
            // already in the two tab controls' Items.
            viewManager.InstantiateViewsInRegion(this, "WorkbinsExplorerMultiRegion");
            viewManager.InstantiateViewsInRegion(this, "WorkbinsContentMultiRegion");


            // The handler is attached after Init and the border deltas are set, so only later
            // MinSize changes reach WorkbinsSizeManager_PropertyChanged.
            WorkbinsSizeManager = container.Resolve<IWorkbinsSizeManager>();
            WorkbinsSizeManager.Init(300.0, 250.0);
            WorkbinsSizeManager.DeltaMainBorder.Width = 2 * 10.0;
            WorkbinsSizeManager.DeltaMainBorder.Height = 35;
            WorkbinsSizeManager.PropertyChanged += WorkbinsSizeManager_PropertyChanged;

            // The parent window may not be reachable yet if the view is not in a window's tree;
            // the IsVisibleChanged handler attached below retries the lookup.
            IsWinMainInit();
            this.BordersWinMain = 4;
            this.HeaderWinMain = 58;
            this.StatusBarWinMain = 29;

            this.IsVisibleChanged += this.MyWorkbinsView_IsVisibleChanged;

            LoadWorkbinsSizeManager();
       }

        /// <summary>
        /// Looks up the parent Window once, copies its minimum size and attaches its state and size
        /// handlers; while no window is found, the fallbacks apply and the lookup runs again on the
        /// next call.
        /// </summary>
        void IsWinMainInit()
        {
            if (windMainInit == null)
            {
                windMainInit = Modules.Windows.Common.DimSize.ToolsWindow.FindParent<Window>(this);
                MinSizeWindMain.Width = (windMainInit != null) ? windMainInit.MinWidth : 490.0;
                MinSizeWindMain.Height = (windMainInit != null) ? windMainInit.MinHeight : 50.0;
                if (windMainInit != null)
                {
                    windMainInit.StateChanged += new EventHandler(windMainInit_StateChanged);
                    windMainInit.SizeChanged += new SizeChangedEventHandler(windMainInit_SizeChanged);
                }
            }
        }

        void windMainInit_StateChanged(object sender, EventArgs e)
        {
        }

        void windMainInit_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Only culture or dictionary changes from the language context refresh the labels; other
        /// property names are ignored.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
                this.InitLabel();
        }

        double GetHeaderWinMain()
        {
            return (HeaderWinMain + StatusBarWinMain);
        }

        /// <summary>
        /// Returns the larger of the window's minimum width and the given width, e.g. with a
        /// minimum of 490, 300 gives 490 and 600 gives 600.
        /// </summary>
        public double GetTheGreatestWindMainMinWidth(double width)
        {
            return (MinSizeWindMain.Width < width) ? width : MinSizeWindMain.Width;
        }

        /// <summary>
        /// Same rule for height, e.g. with the fallback minimum of 50, 40 gives 50.
        /// </summary>
        public double GetTheGreatestWindMainMinHeight(double height)
        {
            return (MinSizeWindMain.Height < height) ? height : MinSizeWindMain.Height;
        }


        /// <summary>
        /// Undoes Create: it detaches the panels and the size-manager handler, then the window and
        /// visibility handlers, then empties both regions and drops both aggregator subscriptions.
        /// </summary>
        public void Destroy()
        {
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
            ClearWorkbinsSizeManager();
            this.WorkbinsSizeManager.PropertyChanged -= WorkbinsSizeManager_PropertyChanged;
            if (windMainInit != null)
            {
                windMainInit.StateChanged -= new EventHandler(windMainInit_StateChanged);
                windMainInit.SizeChanged -= new SizeChangedEventHandler(windMainInit_SizeChanged);
            }

            this.IsVisibleChanged -= this.MyWorkbinsView_IsVisibleChanged;

            viewManager.RemoveAllViewsInRegion(this, "WorkbinsExplorerMultiRegion");
            viewManager.RemoveAllViewsInRegion(this, "WorkbinsContentMultiRegion");

            // The generic view event is unsubscribed by its handler delegate, and the MyWorkplace
            // event by the token saved in Create.
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
            eventAggregator.GetEvent<MyWorkplaceButtonViewEvent>().Unsubscribe(subscriptionTokenMyWorkplaceButtonViewEvent);

        }

        /// <summary>
        /// Every item in both tab controls must be a UserControl, because each foreach casts its
        /// items. Items that do not implement IMin are skipped, and all panels start as Collapsed
        /// in the size manager.
        /// </summary>
        private void LoadWorkbinsSizeManager()
        {

            foreach (UserControl item in interactionManagementExplorersTabControl.Items)
            {
                var panelUserControl = item as IMin;
                if ((item != null) && (panelUserControl != null))
                {
                    // Left panels are all registered under the tab control's name, while right
                    // panels below use each panel's own Name.
                    WorkbinsSizeManager.AddMinSize(interactionManagementExplorersTabControl.Name, "PanelLeft", panelUserControl.MinSize, Visibility.Collapsed);
                    item.IsVisibleChanged += this.userControl_IsVisibleChanged;
                    panelUserControl.MinSize.PropertyChanged += this.MinSize_PropertyChanged;
                }
            }
            foreach (UserControl item in tabControlContentWorkbinsPanelRightViews.Items)
            {
                var panelUserControl = item as IMin;
                if ((item != null) && (panelUserControl != null))
                {
                    WorkbinsSizeManager.AddMinSize(item.Name, "PanelRight", panelUserControl.MinSize, Visibility.Collapsed);
                    item.IsVisibleChanged += this.userControl_IsVisibleChanged;
                    panelUserControl.MinSize.PropertyChanged += this.MinSize_PropertyChanged;

                }
            }

        }

        /// <summary>
        /// Tells the size manager, by the panel's Name, whether that panel is now visible, so it
        /// can recompute the minimum sizes.
        /// </summary>
        private void userControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var userControl = sender as UserControl;
            if ((userControl != null) && (e.Property.Name.ToString() == "IsVisible"))
            {
                WorkbinsSizeManager.Refresh(userControl.Name, (bool)e.NewValue);
            }

        }


        #region ================ Event Handle ================

        /// <summary>
        /// Shows this view only when the activated name matches it and hides it for any other name;
        /// on a match it also activates it in the toolbar worksheet region.
        /// </summary>
        private void MainToolbarContainerButtonViewEventHandler(string activatedView)
        {
            this.Visibility = (activatedView == "MainToolbarWorkbinsContainerView")
                                       ? Visibility.Visible
                                       : Visibility.Collapsed;
            if (activatedView == "MainToolbarWorkbinsContainerView")
                viewManager.ActivateViewInRegion(this, "ToolbarWorksheetRegion", "MainToolbarWorkbinsContainerView");
        }
        #endregion ======== Event Handle ================

        #region ================= View Model ==================================
        /// <summary>
        /// The model is simply the DataContext; the getter returns null when the DataContext is not
        /// this view-model type.
        /// </summary>
        public IMainToolbarWorkbinsContainerViewModel Model
        {
            get { return DataContext as IMainToolbarWorkbinsContainerViewModel; }
            set { DataContext = value; }
        }
        #endregion ============= View Model ==================================

        #region ================= INotifyPropertyChanged =======================
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying to a local first means a handler removed between the null check and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion ============== INotifyPropertyChanged =======================

        private void ToggleButtonHorizontalVertical_Click(object sender, RoutedEventArgs e)
        {
        }

 
  	    /// <summary>
  	    /// Any splitter drag still marked as in progress is ended by locking the left column at its
  	    /// current width. When the columns no longer fit, the left column is shrunk to what
  	    /// remains, but never below the left panel minimum or 200. For example, with ActualWidth
  	    /// 600 and a right column of 450, 150 is raised to 200, the left column is locked at 200
  	    /// and the right gets the right-panel minimum as its star weight.
  	    /// </summary>
  	    private void MyMainToolbarWorkbinsContainerView_SizeChanged(object sender, SizeChangedEventArgs e)
	    {
            if (MoveSplitterGrid)
            {
                MoveSplitterGrid = false;
                LockWidthPanel1(ColumnDefinition1.ActualWidth);
            }

            if (ActualWidth < (ColumnDefinition1.ActualWidth + ColumnDefinition2.ActualWidth))
            {
                double witdh = ActualWidth - ColumnDefinition2.ActualWidth;
                IMSize minSizeLeft = WorkbinsSizeManager.MinSizeLeft;
                IMSize minSizeRight = WorkbinsSizeManager.MinSizeRight;
                if (witdh < minSizeLeft.Width)
                    witdh = minSizeLeft.Width;
                if (witdh < MinWidthCol1)
                    witdh = MinWidthCol1;

                ColumnDefinition1.MinWidth = witdh;
                ColumnDefinition1.MaxWidth = witdh;
                ColumnDefinition1.Width = new GridLength(witdh, GridUnitType.Star);
                ColumnDefinition2.Width = new GridLength(minSizeRight.Width, GridUnitType.Star);

            }
        }



		/// <summary>
		/// Every visibility change retries the parent window lookup until it succeeds.
		/// </summary>
		private void MyWorkbinsView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
            IsWinMainInit();
		}

		/// <summary>
		/// Fixes the left column at its first rendered width, so later resizing goes to the
		/// star-sized right column.
		/// </summary>
		private void MyMainToolbarWorkbinsContainerView_Loaded(object sender, RoutedEventArgs e)
		{
            LockWidthPanel1(ColumnDefinition1.ActualWidth);
		}

		private void MyMainToolbarWorkbinsContainerView_Unloaded(object sender, RoutedEventArgs e)
		{
            
		}

        /// <summary>
        /// Mirrors LoadWorkbinsSizeManager, and skips panels whose MinSize is null.
        /// </summary>
        private void ClearWorkbinsSizeManager()
        {

            foreach (UserControl item in interactionManagementExplorersTabControl.Items)
            {
                var panelUserControl = item as IMin;
                if ((item != null) && (panelUserControl != null) && (panelUserControl.MinSize != null))
                {
                    panelUserControl.MinSize.PropertyChanged -= this.MinSize_PropertyChanged;
                    item.IsVisibleChanged -= this.userControl_IsVisibleChanged;
                }
            }
            foreach (UserControl item in tabControlContentWorkbinsPanelRightViews.Items)
            {
                var panelUserControl = item as IMin;
                if ((item != null) && (panelUserControl != null) && (panelUserControl.MinSize != null))
                {
                    panelUserControl.MinSize.PropertyChanged -= this.MinSize_PropertyChanged;
                    item.IsVisibleChanged -= this.userControl_IsVisibleChanged;
                }
            }
        }

        /// <summary>
        /// Acts only when a TabItemEx has focus. Down and Up cycle the left tab selection with
        /// wraparound: with 3 items, Down from index 2 gives 0 and Up from 0 gives 2. Tab moves
        /// focus backwards from the tab control (with Shift) or from the splitter, and any other
        /// key goes to base.OnPreviewKeyDown.
        /// </summary>
        private void interactionManagementExplorersTabControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyboardDevice.FocusedElement is TabItemEx)
            {
                if ((e.Key == Key.Down) || (e.Key == Key.Up))
                {
                    e.Handled = true;
                    int index = interactionManagementExplorersTabControl.SelectedIndex;
                    int newindex = index;
                    if (e.Key == Key.Down)
                    {
                        newindex++;
                        if (interactionManagementExplorersTabControl.Items != null)
                        {
                            if (newindex == interactionManagementExplorersTabControl.Items.Count)
                                newindex = 0;
                        }
                        interactionManagementExplorersTabControl.SelectedIndex = newindex;
                        return;
                    }
                    else if (e.Key == Key.Up)
                    {
                        newindex--;
                        if (interactionManagementExplorersTabControl.Items != null)
                        {
                            if (newindex == -1)
                                newindex = interactionManagementExplorersTabControl.Items.Count - 1;
                        }
                        interactionManagementExplorersTabControl.SelectedIndex = newindex;
                        return;
                    }
                }
                else if (e.Key == Key.Tab)
                {
                    e.Handled = true;
                    if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift)
                        interactionManagementExplorersTabControl.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    else
                        GridSplitter.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    return;

                }
            }
            base.OnPreviewKeyDown(e);
        }
        #region mise a jour de barre de title

        /// <summary>
        /// Activates the selected explorer and copies its header into Model.Header; any other kind
        /// of selected item clears the header. Events from a sender that is not a
        /// SortableTabControl are ignored.
        /// </summary>
        private void interactionManagementExplorersTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var taControlLeft = sender as SortableTabControl;
            if (taControlLeft == null)
                return;
            if (interactionManagementExplorersTabControl.SelectedItem is IWorkbinsExplorerView)
            {
                var wbExplorer = interactionManagementExplorersTabControl.SelectedItem as IWorkbinsExplorerView;
                wbExplorer.ActivatedWorkbinCurrent();
                Model.Header = wbExplorer.Model.Header;
            }
            else if (interactionManagementExplorersTabControl.SelectedItem is ITeamLeadWorkbinsExplorerView)
            {
                var wbExplorer = interactionManagementExplorersTabControl.SelectedItem as ITeamLeadWorkbinsExplorerView;
                wbExplorer.ActivatedWorkbinCurrent();
                Model.Header = wbExplorer.Model.Header;
            }
            else if (interactionManagementExplorersTabControl.SelectedItem is IInteractionFiltersExplorerView)
            {
                var wbExplorer = interactionManagementExplorersTabControl.SelectedItem as IInteractionFiltersExplorerView;
                wbExplorer.ActivateCurrentInteractionsFilter();
                Model.Header = wbExplorer.Model.Header;
            }
            else
                Model.Header = null;
            
        }

        /// <summary>
        /// Publishes activation for the first newly selected right panel and deactivation for the
        /// first deselected one; the view is named in Target, and Source is null.
        /// </summary>
        private void tabControlContentWorkbinsPanelRightViews_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((e.AddedItems.Count > 0) && (e.AddedItems[0] != null))
            {
                eventAggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent { Source = null, Target = e.AddedItems[0], Active = true });
            }
            if ((e.RemovedItems.Count > 0) && (e.RemovedItems[0] != null))
            {
                eventAggregator.GetEvent<ActivatedViewEvent>().Publish(new ActivatedEvent { Source = null, Target = e.RemovedItems[0], Active = false });
            }
        }
        #endregion

        /// <summary>
        /// Runs two independent checks on the same event. The first handles events whose Context
        /// equals this view's context id, with no TargetId and a Target of "ContainerView" or null.
        /// The second handles events with Context "WorkbinsExplorer" and Target "ContainerView". An
        /// event can match both if the two contexts are equal.
        /// </summary>
        public void ActionEventHandler(object EventObject)
        {

            var cEvent = EventObject as GenericEvent;
            string gestId = GestDictionnary.GetContextId(Context);
            if ((cEvent != null) && (cEvent.Context == gestId)
                    && (cEvent.TargetId == null))
            {
                if ((cEvent.Target == "ContainerView") || (cEvent.Target == null))
                {
                    foreach (var action in cEvent.Action)
                    {
                        var gAction = action as GenericAction;
                        if (gAction != null)
                        {
                            var gActionName = gAction.Action as string;
                            object[] gActionValues = gAction.Parameters;
                            switch (gActionName)
                            {
                                case "ShowHidePanelRight":
                                    // The first parameter must be a boxed Visibility, because the
                                    // unboxing cast throws otherwise.
                                    VisibilityInformation = (Visibility)gActionValues[0];
                                    break;
                                case "ActivedThisPanel":
                                    ActivedByProgrammThisPanel(gActionValues[0]);
                                    break;
                            }
                        }
                    }
                }
            }
            var argEvent = EventObject as GenericEvent;
            if ((argEvent == null) || (argEvent.Context != "WorkbinsExplorer"))
                return;
            if (argEvent.Target != "ContainerView")
                return;

            // Each action must be a GenericAction, because this foreach casts every element; the
            // first parameter is taken as the name of the view to activate in the explorer region.
            foreach (GenericAction ga in argEvent.Action)
            {
                var o = ga.Action as string;
                switch (o)
                {
                    case "ActivedThisPanel":
                        var panelNavigationViewName = ((object[])ga.Parameters)[0] as string;
                        viewManager.ActivateViewInRegion(this, "WorkbinsExplorerMultiRegion", panelNavigationViewName);
                        break;
                }
            }
        }

        /// <summary>
        /// Searches the left tab control first, then the right one, and stops at the first panel
        /// that matches; a name that is not a string does nothing.
        /// </summary>
        private void ActivedByProgrammThisPanel(object interfaceNamePanel)
        {
            if (interfaceNamePanel is String)
            {
                foreach (UserControl item in interactionManagementExplorersTabControl.Items)
                {
                    if (TestIfGoodPanel(interactionManagementExplorersTabControl, item, (String)interfaceNamePanel))
                        return;
                }
                foreach (UserControl item in tabControlContentWorkbinsPanelRightViews.Items)
                {
                    if (TestIfGoodPanel(tabControlContentWorkbinsPanelRightViews, item, (String)interfaceNamePanel))
                        return;
                }
            }
        }

        /// <summary>
        /// Matches against the full, namespace-qualified interface name, so a bare interface name
        /// never matches; on a match the panel becomes the tab control's selected item.
        /// </summary>
        private bool TestIfGoodPanel(TabControl tabControl, UserControl userControl, String interfaceNamePanel)
        {
            var interfaces = userControl.GetType().GetInterfaces();
            foreach (var item in interfaces)
            {
                if (item.FullName == interfaceNamePanel)
                {
                    tabControl.SelectedItem = userControl;
                    return true;

                }
            }
            return false;
        }

        private void MainToolbarContainerView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// True from the moment the splitter captures the mouse until it releases capture or the
        /// next SizeChanged, and whichever comes first relocks the left column.
        /// </summary>
        private bool MoveSplitterGrid = false;
        /// <summary>
        /// Unlocks the left column so the splitter can move it, unless the right column's star
        /// value is 0.
        /// </summary>
        private void SplitterGrid_GotMouseCapture(object sender, RoutedEventArgs e)
        {
            MoveSplitterGrid = true;
            if (ColumnDefinition2.Width.Value != 0)
            {
                UnlockWidthPanel1();
            }
         }

        /// <summary>
        /// With MinWidth equal to MaxWidth, layout cannot change the left column, and all size
        /// changes go to the right column.
        /// </summary>
        private void LockWidthPanel1(double oldColWidth1)
        {
            ColumnDefinition1.MinWidth = oldColWidth1;
            ColumnDefinition1.MaxWidth = oldColWidth1;
        }

        /// <summary>
        /// Turns the current pixel widths into star weights so nothing jumps when the lock is
        /// released, e.g. 250 px and 500 px become 250* and 500*, keeping 1:2. The minimum goes
        /// back to 200 and the maximum becomes unbounded.
        /// </summary>
        private void UnlockWidthPanel1()
        {
            double width1 = ColumnDefinition1.ActualWidth;
            double width2 = ColumnDefinition2.ActualWidth;

            ColumnDefinition1.MinWidth = MinWidthCol1;
            ColumnDefinition1.MaxWidth = Double.PositiveInfinity;

            ColumnDefinition1.Width = new GridLength(width1, GridUnitType.Star);
            ColumnDefinition2.Width = new GridLength(width2, GridUnitType.Star);
        }

        /// <summary>
        /// On release, the left column is locked again at the width the drag left it.
        /// </summary>
        private void SplitterGrid_LostMouseCapture(object sender, RoutedEventArgs e)
        {
            if (MoveSplitterGrid)
            {
                MoveSplitterGrid = false;
                LockWidthPanel1(ColumnDefinition1.ActualWidth);
            }
        }
   
    }
}
