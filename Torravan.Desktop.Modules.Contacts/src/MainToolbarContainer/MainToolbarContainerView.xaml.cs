/*
 * Hosts the main contact screen as a grid with two parts: a contact-directory panel (Panel1) and
 * an information panel (Panel2), divided by a GridSplitter and placed side by side or stacked
 * according to PanelOrientation. Create chooses the directory region, fills the regions,
 * subscribes to aggregator events and restores persisted settings. Loaded collects each child
 * view's MSize into ContactSizeManager so CalcMinSizeContact can derive MinSize, and Destroy
 * reverses the subscriptions and regions and persists the sizes. Showing, hiding or reorienting
 * Panel2, and restoring the window, publish GenericResizingEvent deltas so the host window grows
 * or shrinks by the panel's size. SizeChanged handlers redistribute the grid tracks, and
 * oldWidthCol1, oldHeightRow1, oldPanel2 and oldPanel2Maximized are remembered sizes that all
 * these paths read and write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.DimSizeWnd;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Contacts.MainToolbarContainer
{
    /// <summary>
    /// Interaction logic for MainToolbarContainerView.xaml
    /// </summary>
    public partial class MainToolbarContainerView : UserControl, IMainToolbarContainerView, IView, IMin, System.ComponentModel.INotifyPropertyChanged, ISubRoom
    {
        #region Fields
        private readonly IViewManager viewManager;
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;
        private readonly ILogger log;
        /// <summary>
        /// Receives the sizing trace messages (DebugFormat, WarnFormat) written throughout the
        /// layout code; log is a separate child logger that only ArrangeOverride writes to.
        /// </summary>
        private ITraceHelperSize traceHelperSize;
        /// <summary>
        /// Built once in the constructor from PercentVariableLeft and PercentVariableRight, with 1
        /// and 0 on the other axis.
        /// </summary>
        private PositionOrientation posHorizontal;
        private PositionOrientation posVertical;
        /// <summary>
        /// Token from the MyWorkplaceButtonViewEvent subscription, used by Destroy to unsubscribe.
        /// </summary>
        private SubscriptionToken subscriptionTokenMyWorkplaceButtonViewEvent;
        private SubscriptionToken subscriptionTokenActionEventHandler;
        /// <summary>
        /// Stays false until the Loaded handler has applied SwitchTo and computed MinSize. Until
        /// then the PanelOrientation setter only stores the value, so an orientation restored
        /// before Loaded causes no panel moves, size saves or resize events.
        /// </summary>
        private bool Initialized = false;
        /// <summary>
        /// Host window, found lazily by IsWinMainInit and null while the control is not inside a
        /// window. Its SizeChanged and StateChanged events are hooked once and unhooked in Destroy.
        /// Several methods treat a null window the same as a window in Normal state.
        /// </summary>
        System.Windows.Window windMainInit = null;
        /// <summary>
        /// Set from the second parameter of the ActivedThisPanel action. While it is true,
        /// ActivedByProgrammThisPanel publishes no activation events for the selected items, and
        /// the next information-tab SelectionChanged skips its activation publish and clears the
        /// flag.
        /// </summary>
        bool bModeCreateNewContactActivated = false;
        /// <summary>
        /// Backing field of MinSize; the instance is mutated in place by CalcMinSizeContact and the
        /// orientation and deactivation code.
        /// </summary>
        private MSize _MinSize;
        /// <summary>
        /// True when the directory has fewer than two views and is shown in a single ContentControl
        /// instead of the tab control. Loaded, ClearContactSizemanager, Destroy and the activation
        /// code all branch on it, so they read the same container that Create filled.
        /// </summary>
        private bool alternativeContactDirectory;
        /// <summary>
        /// Tracks this control's IsVisible while the host window is visible. The restore path in
        /// windMainInit_StateChanged only publishes a resize when it is true.
        /// </summary>
        private bool IsVisibleView;
        /// <summary>
        /// Backing fields of oldWidthCol1 and oldHeightRow1. The constructor writes them directly
        /// through ToolSize.GetSize, which bypasses the clamp in the public setters.
        /// </summary>
        private double _oldWidthCol1;
        private double _oldHeightRow1;
        /// <summary>
        /// Set when the splitter captures the mouse, so LostMouseCapture pins column or row 1 only
        /// after a drag that this view unlocked.
        /// </summary>
        private bool MoveSplitterGrid;
        /// <summary>
        /// Split ratios passed to the two PositionOrientation objects; together 0.425 and 0.575
        /// make 1.
        /// </summary>
        private double PercentVariableLeft = 0.425;
        private double PercentVariableRight = 0.575;
        private double DeltaHeight = 38.5;
        private double DeltaWidth = 16;
        /// <summary>
        /// Lower bounds for the four grid tracks. They start at these defaults and are replaced by
        /// the panels' greatest minimum sizes in UpdateContent and UpdateContentMaximized whenever
        /// those are non-zero. The oldWidthCol1 and oldHeightRow1 setters clamp against the current
        /// values.
        /// </summary>
        private double MinWidthCol1 = 390;
        private double MinWidthCol2 = 370;
        private double MinHeightRow1 = 235;
        private double MinHeightRow2 = 200;
        /// <summary>
        /// Last known Panel2 size while the window is in Normal state. It is recorded by
        /// SaveOldSize and deactivateByProgramm, restored from settings, and is the amount added
        /// back to the window when the information panel reappears.
        /// </summary>
        private Size oldPanel2 = new Size(0, 0);
        /// <summary>
        /// Panel2 size remembered while maximized; UpdateContentMaximized prefers it over the
        /// minimum when it is larger.
        /// </summary>
        private Size oldPanel2Maximized = new Size(0, 0);
        #endregion Fields

        #region DependencyProperty
        /// <summary>
        /// Backs ContactSizeManager. The CLR setter below writes it and also raises PropertyChanged
        /// for the same name.
        /// </summary>
        private static DependencyProperty ContactSizeManagerProperty =
            DependencyProperty.Register("ContactSizeManager", typeof(ContactSizeManager), typeof(MainToolbarContainerView));

        /// <summary>
        /// Backs PanelOrientation. The layout work lives in the CLR setter, and WPF bindings or
        /// XAML that set the dependency property directly do not run that setter.
        /// </summary>
        private static DependencyProperty PanelOrientationProperty =
            DependencyProperty.Register("PanelOrientation", typeof(Orientation), typeof(MainToolbarContainerView));

        /// <summary>
        /// The VisibilityInformation CLR property below reads and writes Panel2.Visibility, not
        /// this dependency property.
        /// </summary>
        private static DependencyProperty VisibilityInformationProperty =
            DependencyProperty.Register("VisibilityInformation", typeof(Visibility), typeof(MainToolbarContainerView));
        #endregion

        #region Constructors
        /// <summary>
        /// All collaborators arrive through constructor injection. The grid starts with column 1
        /// and row 1 holding all the space, and Create and Loaded must run before the two-panel
        /// layout is active.
        /// </summary>
        public MainToolbarContainerView(IMainToolbarContainerViewModel viewModel,
                                    IViewManager viewManager,
                                    ILogger log,
                                    IUnityContainer container,
                                    IEventAggregator eventAggregator,
                                    ITraceHelperSize traceHelperSize)
        {
            // Stores the view model as DataContext before InitializeComponent, so bindings created
            // from XAML already see it.
            Model = viewModel;
            this.viewManager = viewManager;
            this.container = container;
            this.eventAggregator = eventAggregator;
            // All ArrangeOverride messages go to a child logger named after this view.
            this.log = log.CreateChildLogger("MainToolbarContainerView");
            this.traceHelperSize = traceHelperSize;
            ContactSizeManager = new ContactSizeManager();

            // Border allowance of 4 in each direction. CalcMinSizeContact adds it on the axis
            // where the two panels overlap, where the larger minimum is taken rather than the sum.
            ContactSizeManager.DeltaMainBorder.Width = 4;
            ContactSizeManager.DeltaMainBorder.Height = 4;

            posHorizontal = new PositionOrientation(Orientation.Horizontal, PercentVariableLeft, PercentVariableRight, 1, 0);
            posVertical = new PositionOrientation(Orientation.Vertical, 1, 0, PercentVariableLeft, PercentVariableRight);

            InitializeComponent();

            // MinSize is taken from the Width and Height set in XAML, read just after
            // InitializeComponent. The control is then switched to automatic size (NaN), so it
            // follows its container.
            MinSize = new MSize { Width = this.Width, Height = this.Height };

            this.Width = Double.NaN;
            this.Height = Double.NaN;

            // Reads the saved primary-panel size into the backing fields. A zero width or height,
            // including a failed parse that leaves 0, falls back to 390 x 350 through the clamping
            // setters.
            ToolSize.GetSize(ContactsOptions.Default.SizePrimaryPanelMainContact, out _oldWidthCol1, out _oldHeightRow1);

            if ((oldWidthCol1 == 0) || (oldHeightRow1 == 0))
            {
                oldWidthCol1 = 390;
                oldHeightRow1 = 350;
            }

            // Column 2 and row 2 start with star weight 0, so column 1 and row 1 take the whole
            // grid until Panel2 is placed and sized. With a single non-zero star track, its value
            // acts only as a weight.
            ColumnDefinition1.Width = new GridLength(this.oldWidthCol1, GridUnitType.Star);
            ColumnDefinition2.Width = new GridLength(0, GridUnitType.Star);

            RowDefinition1.Height = new GridLength(this.oldHeightRow1, GridUnitType.Star);
            RowDefinition2.Height = new GridLength(0, GridUnitType.Star);

        }
        #endregion Constructors

        #region ContactSizeManager
        /// <summary>
        /// Holds the per-panel minimum-size lists and flags that CalcMinSizeContact combines. The
        /// constructor replaces the instance once, and all other code mutates it in place.
        /// </summary>
        public ContactSizeManager ContactSizeManager
        {
            get { return (ContactSizeManager)GetValue(ContactSizeManagerProperty); }
            set
            {
                this.SetValue(ContactSizeManagerProperty, value);
                OnPropertyChanged("ContactSizeManager");
            }
        }
        #endregion ContactSizeManager

        #region MinSize
        /// <summary>
        /// Elsewhere Width and Height of the current instance are changed in place. The
        /// PropertyChanged handler attached in Create is on whichever instance is current at that
        /// time.
        /// </summary>
        public MSize MinSize
        {
            get { return _MinSize; }
            set
            {
                _MinSize = value;
                OnPropertyChanged("MinSize");
            }
        }

        /// <summary>
        /// Attached in Loaded to each child view's MinSize. Any change to a child's minimum
        /// recomputes this view's MinSize and re-raises ContactSizeManager so bindings on it
        /// refresh.
        /// </summary>
        private void MinSize_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CalcMinSizeContact();
            OnPropertyChanged("ContactSizeManager");
        }

        /// <summary>
        /// Attached in Create to this view's own MinSize, only to trace each change.
        /// </summary>
        private void MyMinSize_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            traceHelperSize.DebugFormat("[MainToolBarContact]  MinSize:{0}", MinSize);
        }
        #endregion MinSize

        #region CalcMinSizeContact
        /// <summary>
        /// Combines the panel minima into MinSize. Side by side, the widths add, and the height is
        /// the greater of the left height and the right height plus the tab header row, plus the
        /// border. Stacked, the roles swap. Example: left 390x235, right 370x200, header 24, border
        /// 4. Horizontal gives width 760, and height 239 if GetTheGreatestMinSize returns the
        /// largest entry. Vertical gives width 394 and height 459. With Panel2 hidden, the left
        /// minimum is used alone, and without DeltaMainBorder MinSize becomes 0 x 0.
        /// </summary>
        public void CalcMinSizeContact()
        {
            // Each value is the largest minimum among the views registered in that panel's
            // ListMinSize, or 0 when the panel is not visible or has no list.
            double contactLeftMinWidth = CalcPanel("width", ContactSizeManager.PanelContactLeft);
            double contactLeftMinHeight = CalcPanel("height", ContactSizeManager.PanelContactLeft);
            double contactRightMinWidth = CalcPanel("width", ContactSizeManager.PanelContactRight);
            double contactRightMinHeight = CalcPanel("height", ContactSizeManager.PanelContactRight);

            // Height of the tab headers of the information panel
            double headerHeight = 0;
            // The header height is read from a named row inside the TabControl's template. It
            // stays 0 when no template is applied or it has no TabControlHeaderRow. Because it is
            // an actual height, it is also 0 before the first layout pass.
            ControlTemplate template = this.tabControlContactPanelRightMultiMediaViews.Template;
            if (template != null)
            {
                RowDefinition headerRow = (RowDefinition)template.FindName("TabControlHeaderRow", this.tabControlContactPanelRightMultiMediaViews);
                if (headerRow != null)
                {
                    headerHeight = headerRow.ActualHeight;
                }
            }

            if (ContactSizeManager.DeltaMainBorder != null)
            {
                if (ContactSizeManager.PanelContactRightIsVisibile == System.Windows.Visibility.Visible)
                {
                    if (ContactSizeManager.OrientationPanelContact == Orientation.Horizontal)
                    {
                        MinSize.Width = contactRightMinWidth + contactLeftMinWidth;
                        MinSize.Height = ToolSize.GetTheGreatestMinSize(new List<double> { contactLeftMinHeight, contactRightMinHeight + headerHeight }) + ContactSizeManager.DeltaMainBorder.Height;
                    }
                    else
                    {
                        MinSize.Width = ToolSize.GetTheGreatestMinSize(new List<double> { contactLeftMinWidth, contactRightMinWidth }) + ContactSizeManager.DeltaMainBorder.Width;
                        MinSize.Height = contactRightMinHeight + headerHeight + contactLeftMinHeight;
                    }
                }
                else
                {
                    MinSize.Width = contactLeftMinWidth;
                    MinSize.Height = contactLeftMinHeight;
                }
            }
            else
            {
                MinSize.Width = 0;
                MinSize.Height = 0;
            }
        }

        /// <summary>
        /// Variant for one IMin panel. When the panel is present and visible, it returns the
        /// panel's own minimum plus OffsetSizeIsVisible, and EmptySize is added in every case, even
        /// for a null or hidden panel. Example: minimum width 300, offset width 10, empty width 20
        /// gives 330 when visible and 20 when hidden.
        /// </summary>
        protected double CalcPanel(string coordName, IMin Panel, GestPanelSize gestPanelSize)
        {
            double size = 0;
            if ((Panel != null) && (gestPanelSize.IsVisible == System.Windows.Visibility.Visible))
            {
                double maxWidth = 0;
                double maxHeight = 0;
                // The running maxima start at 0, so a negative minimum counts as 0.
                if (maxWidth < Panel.MinSize.Width)
                {
                    maxWidth = Panel.MinSize.Width;
                }
                if (maxHeight < Panel.MinSize.Height)
                {
                    maxHeight = Panel.MinSize.Height;
                }
                // coordName is compared case-insensitively, and any value other than "width"
                // selects the height.
                size += string.Compare(coordName, "width", true) == 0 ? maxWidth : maxHeight;
                size += string.Compare(coordName, "width", true) == 0 ? gestPanelSize.OffsetSizeIsVisible.Width : gestPanelSize.OffsetSizeIsVisible.Height;
            }
            size += string.Compare(coordName, "width", true) == 0 ? gestPanelSize.EmptySize.Width : gestPanelSize.EmptySize.Height;
            return size;
        }

        /// <summary>
        /// Largest minimum of all registered child views along one axis. Unlike the IMin overload,
        /// it adds no offset or EmptySize. An empty or missing list, or a hidden panel, gives 0.
        /// Example: entries 300x200 and 350x180 give 350 for "width" and 200 for "height"; each
        /// axis is taken separately, so the two values can come from different views.
        /// </summary>
        protected double CalcPanel(string coordName, GestPanelSize gestPanelSize)
        {
            double size = 0;
            if ((gestPanelSize.ListMinSize != null) && (gestPanelSize.IsVisible == System.Windows.Visibility.Visible))
            {
                double maxWidth = 0;
                double maxHeight = 0;
                // Each MSize is the live object owned by a child view, so the result reflects its
                // current values at call time.
                foreach (MSize minSize in gestPanelSize.ListMinSize)
                {
                    if (maxWidth < minSize.Width)
                    {
                        maxWidth = minSize.Width;
                    }
                    if (maxHeight < minSize.Height)
                    {
                        maxHeight = minSize.Height;
                    }
                }
                size += string.Compare(coordName, "width", true) == 0 ? maxWidth : maxHeight;
            }
            return size;
        }
        #endregion CalcMinSizeContact

        #region IView
        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Holds a string-keyed dictionary once Create has run; the view model's Context refers to
        /// the same dictionary.
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// Either "ContactMain" or "GadgetContactMain", set in Create. ActionEventHandler compares
        /// incoming contexts with it, and VisibilityInformation sends it as the ActivatedEvent
        /// source. It is null before Create.
        /// </summary>
        private string ContactMode { get; set; }
        #endregion IView

        #region IInitialize implementation
        /// <summary>
        /// Must run once, after construction, with Context already set to an IDictionary&lt;string,
        /// object&gt;. A copy is made, and the Dictionary constructor throws when Context is
        /// anything else; Add throws if ContactMode is already a key. The copy becomes both this
        /// view's and the view model's Context.
        /// </summary>
        public void Create()
        {
            IMainToolbarContainerViewModel viewModelObject = Model;

            IMainToolbarContainerViewModel toViewModel = viewModelObject;
            IDictionary<string, object> decThisContext = new Dictionary<string, object>(Context as IDictionary<string, object>) as IDictionary<string, object>;
            decThisContext.Add("ContactMode", "ContactMain");

            Context = toViewModel.Context = decThisContext;

            ContactMode = "ContactMain";

            // Pour le contact gadget
            System.Windows.Window parentWindow = WPFCommon.Utils.FindParent<Window>(this);

            // A host window that is not an IToolbarWindow marks this instance as the gadget
            // variant. A control not yet inside any window keeps ContactMain, and the key is
            // overwritten through both context references.
            if (parentWindow != null)
            {
                if (!(parentWindow is Torravan.Desktop.Modules.Windows.Views.Toolbar.IToolbarWindow))
                {
                    IDictionary<string, object> decthisExternalContext = (toViewModel.Context as IDictionary<string, object>);
                    if (decthisExternalContext != null)
                        decthisExternalContext["ContactMode"] = "GadgetContactMain";

                    IDictionary<string, object> decThisContext2 = (Context as IDictionary<string, object>);
                    if (decThisContext2 != null)
                        decThisContext2["ContactMode"] = "GadgetContactMain";

                    ContactMode = "GadgetContactMain";
                }
            }

            SubRoom = null;
            // Both subscriptions pass true for keepSubscriberReferenceAlive, so the aggregator
            // holds a strong reference to this view, and both handle events on the publishing
            // thread. Destroy removes both.
            subscriptionTokenMyWorkplaceButtonViewEvent = eventAggregator.GetEvent<MyWorkplaceButtonViewEvent>().Subscribe(
                    MainToolbarContainerButtonViewEventHandler,
                    ThreadOption.PublisherThread,
                    true);

            this.subscriptionTokenActionEventHandler = eventAggregator.GetEvent<GenericViewEvent>().Subscribe(
                    ActionEventHandler,
                    ThreadOption.PublisherThread,
                    true);

            // With two or more directory views, they go into the tab control. Otherwise the
            // single-content alternative region is filled instead. alternativeContactDirectory
            // records the choice so Loaded, ClearContactSizemanager and Destroy use the same
            // container.
            ObservableCollection<ViewActivator> veiwActivators = viewManager.ViewsByRegionName["ContactDirectoryMultiRegion"];
            if (veiwActivators.Count > 1)
            {
                this.BorderTabContactDirectory.Visibility = Visibility.Visible;
                this.BorderContentControlContactDirectory.Visibility = Visibility.Collapsed;

                this.alternativeContactDirectory = false;
                viewManager.InstantiateViewsInRegion(this, "ContactDirectoryMultiRegion");
            }
            else
            {
                this.alternativeContactDirectory = true;

                this.BorderTabContactDirectory.Visibility = Visibility.Collapsed;
                this.BorderContentControlContactDirectory.Visibility = Visibility.Visible;

                viewManager.InstantiateViewsInRegion(this, "ContactDirectoryAlternativeRegion");

            }

            // The information and history views are instantiated in every case.
            viewManager.InstantiateViewsInRegion(this, "ContactInfoHistoryMultiRegion");


            // Tries to hook the host window now. If the control is not yet inside one,
            // MainToolbarContainerView_IsVisibleChanged tries again later.
            IsWinMainInit();

            this.MinSize.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MyMinSize_PropertyChanged);
            this.IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(MainToolbarContainerView_IsVisibleChanged);

            // If Loaded has not run yet, Initialized is still false, so restoring the orientation
            // only stores it. Restoring visibility always goes through the full
            // VisibilityInformation setter.
            InitMemoValue();
        }

        /// <summary>
        /// Idempotent: once a window is found, later calls do nothing, so the two window handlers
        /// are attached only once.
        /// </summary>
        private void IsWinMainInit()
        {
            if (windMainInit == null)
            {
                windMainInit = ToolsWindow.FindParent<System.Windows.Window>(this);
                if (windMainInit != null)
                {
                   windMainInit.SizeChanged += new SizeChangedEventHandler(MainToolbarContainerView_SizeChanged);
                   windMainInit.StateChanged += new EventHandler(windMainInit_StateChanged);
        }
            }
        }

        /// <summary>
        /// Runs after the state has already changed. Leaving Normal calls SaveOldSize, which then
        /// sees the new state: it records Panel2 into oldPanel2Maximized when maximizing and
        /// records nothing when minimizing.
        /// </summary>
        void windMainInit_StateChanged(object sender, EventArgs e)
        {
            if (sender != null)
            {
                if (windMainInit.WindowState != System.Windows.WindowState.Normal)
                {
                    SaveOldSize();
                }
                else
                {
                    // On return to Normal, and only while this view is shown, the difference
                    // between the remembered layout height and the current ActualHeight is sent to
                    // the window as a Plus resize.
                    if (windMainInit.WindowState == System.Windows.WindowState.Normal && IsVisibleView)
                    {
                        double valHeight = 0;
                        if (this.VisibilityInformation == System.Windows.Visibility.Visible)
                        {
                            // Example, side by side: ActualHeight 600 and oldHeightRow1 400 give
                            // -200, so the window shrinks by 200. Stacked adds the remembered
                            // Panel2 height; with oldPanel2.Height 250 the result is +50.
                            if (this.PanelOrientation == Orientation.Horizontal)
                            {
                                valHeight = -this.ActualHeight+this.oldHeightRow1;
                            }
                            else
                            {
                                valHeight = -this.ActualHeight + this.oldHeightRow1 + this.oldPanel2.Height;
                            }
                        }
                        else
                        {
                            // With Panel2 hidden, this path only shrinks: a row 1 taller than its
                            // remembered height gives a negative delta, and a shorter one gives
                            // none.
                            if (RowDefinition1.ActualHeight > oldHeightRow1)
                            {
                                valHeight = oldHeightRow1 - RowDefinition1.ActualHeight;
                            }
                        }
                        if (valHeight != 0)
                        {
                            // The target names the kind of window to resize. Any window that is
                            // not an IToolbarWindow is addressed as the gadget window.
                            string sTarget = "IToolbarWindow";
                            if (!(windMainInit is Torravan.Desktop.Modules.Windows.Views.Toolbar.IToolbarWindow))
                            {
                                sTarget = "IGadgetMyWorkspaceWindow";
                            }

                            eventAggregator.GetEvent<GenericResizingEvent>().Publish(new ResizingEvent
                            {
                                Source = "Contact",
                                Target = sTarget,
                                Width = 0,
                                Height = valHeight,
                                Operator = ResizingEvent.OperatorResize.Plus
                            });
                }
                        // With Panel2 hidden, MinSize is recomputed after the restore.
                        if (VisibilityInformation != System.Windows.Visibility.Visible)
                {
                    CalcMinSizeContact();
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Also retries hooking the host window, and then reads windMainInit, so it relies on a
        /// window having been found by then. IsVisibleView follows the new value only while that
        /// window is itself Visible; while the window is not Visible, IsVisibleView keeps its last
        /// value.
        /// </summary>
        void MainToolbarContainerView_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            IsWinMainInit();
            if (sender!=null && sender == (object)this)
            {
                if (e.Property.Name == "IsVisible")
            {
                    if (windMainInit.Visibility == System.Windows.Visibility.Visible)
                    {
                        this.IsVisibleView = (bool)e.NewValue;
                    }
                }
            }
        }

        /// <summary>
        /// Reverses Create. Removing handlers with new delegate instances works because delegates
        /// compare by target and method. Both aggregator subscriptions are dropped, the views are
        /// removed from whichever directory region Create filled, and the settings are persisted
        /// last from the current actual track sizes.
        /// </summary>
        public void Destroy()
        {
            MinSize.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(MyMinSize_PropertyChanged);
             this.IsVisibleChanged -= new System.Windows.DependencyPropertyChangedEventHandler(MainToolbarContainerView_IsVisibleChanged);

             if (windMainInit != null)
             {
                 windMainInit.SizeChanged -= new SizeChangedEventHandler(MainToolbarContainerView_SizeChanged);
                 windMainInit.StateChanged -= new EventHandler(windMainInit_StateChanged);
             }

             eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
             eventAggregator.GetEvent<MyWorkplaceButtonViewEvent>().Unsubscribe(subscriptionTokenMyWorkplaceButtonViewEvent);


            if (alternativeContactDirectory==false)
            {
                viewManager.RemoveAllViewsInRegion(this, "ContactDirectoryMultiRegion");
            }
             else
             {
                 viewManager.RemoveAllViewsInRegion(this, "ContactDirectoryAlternativeRegion");

             }

            viewManager.RemoveAllViewsInRegion(this, "ContactInfoHistoryMultiRegion");


            SaveMemoValue();
        }
        #endregion IInitialize implementation

        /// <summary>
        /// Handler for MyWorkplaceButtonViewEvent. The view is shown only when the activated name
        /// equals "MainToolbarContainerView" and collapsed for any other name. When shown, it is
        /// also made the active view of ToolbarWorksheetRegion.
        /// </summary>
        void MainToolbarContainerButtonViewEventHandler(string activatedView)
        {
            this.Visibility = activatedView == "MainToolbarContainerView" ? Visibility.Visible : Visibility.Collapsed;
            if (activatedView == "MainToolbarContainerView")
            {
                viewManager.ActivateViewInRegion(this, "ToolbarWorksheetRegion", "MainToolbarContainerView");
            }
        }
        #region New Methode
        /// <summary>
        /// Looks up the parent window on each call instead of using windMainInit. A missing window
        /// and a non-toolbar window both give the gadget target used in GenericResizingEvent.
        /// </summary>
        public string GetCible()
        {
            System.Windows.Window parentWindow = WPFCommon.Utils.FindParent<System.Windows.Window>(this);

            if ((parentWindow != null) && (parentWindow is IToolbarWindow))
            {
                return "IToolbarWindow";
            }
            return "IGadgetMyWorkspaceWindow";
        }
        #endregion

        #region PanelOrientation

        /// <summary>
        /// Before Initialized, the setter only stores the value. Afterwards, on a real change, it
        /// records sizes from the old layout, moves the panels, and, with Panel2 visible, asks the
        /// window to grow along the new split axis and shrink along the old one. Setting the same
        /// orientation again still runs SwitchTo and raises PropertyChanged, but skips the size
        /// save, the resize and the recalculation.
        /// </summary>
        public Orientation PanelOrientation
        { get { return (Orientation)GetValue(PanelOrientationProperty); }
          set
          {
              // Compared before SetValue, since the getter returns the new value afterwards.
              bool changedOrientation = (value == PanelOrientation) ? false : true;
              
              this.SetValue(PanelOrientationProperty, value);
              if (Initialized == true)
              {
                  
                  if ((changedOrientation == true) && (VisibilityInformation == System.Windows.Visibility.Visible))
                  {
                      // MinSize is cleared here, and CalcMinSizeContact at the end recomputes it
                      // for the new orientation.
                      MinSize.Width = MinSize.Height = 0;
                  }

                  if (changedOrientation==true)
                  {
                     // Must run before SwitchTo so the saved sizes describe the layout being left.
                     SaveOldSize();
                  }

                  string sTarget = GetCible();
                 
                  SwitchTo(value);

                  OnPropertyChanged("PanelOrientation");

                  ContactSizeManager.OrientationPanelContact = PanelOrientation;
                  // The docked state decides both whether the width shrinks when going to stacked
                  // and whether sizes are redistributed instead of the window being resized.
                  IApplicationCore _ApplicationCore = container.Resolve<IApplicationCore>();

                  if (changedOrientation==true  && (VisibilityInformation == System.Windows.Visibility.Visible))
                  {
                      double valWidth = 0;
                      double valHeight = 0;
                      // Going side by side, the window widens by Panel2's remembered width plus
                      // the change of column 1 from its actual width to oldWidthCol1, and loses
                      // Panel2's remembered height. Example: oldPanel2 370x250, column 1 actual
                      // 400, oldWidthCol1 390 give width +360 and height -250. Actual sizes still
                      // describe the layout before SwitchTo, because no layout pass has run yet.
                      if (PanelOrientation == Orientation.Horizontal)
                      {
                          valWidth = oldPanel2.Width-ColumnDefinition1.ActualWidth+oldWidthCol1;

                          valHeight = -oldPanel2.Height;

                          // A negative width delta is replaced by the right panel's greatest
                          // minimum width, and a warning is traced.
                          if (valWidth < 0)
                          {
                              double greatestMin = ContactSizeManager.PanelContactRight.GetTheGreatestMinSize("width");
                              traceHelperSize.WarnFormat("[MainToolBarContact] Bad Width situation replace {0} by {1}", valWidth, greatestMin);

                              valWidth = greatestMin;
                          }
                      }
                      else
                      {
                          // Going stacked, the window grows in height by Panel2's remembered
                          // height plus the change of row 1 to oldHeightRow1. It narrows by
                          // Panel2's remembered width only when the toolbar is not docked.
                          // Example: oldPanel2 370x250, row 1 actual 300, oldHeightRow1 350 give
                          // height +300 and width -370.
                          valHeight = oldPanel2.Height-RowDefinition1.ActualHeight+oldHeightRow1;
                          if (!_ApplicationCore.ToolbarIsDocked)
                          {
                              valWidth = -oldPanel2.Width;
                          }
                          if (valHeight<0)
                          {
                              double greatestMin = ContactSizeManager.PanelContactRight.GetTheGreatestMinSize("height");
                              traceHelperSize.WarnFormat("[MainToolBarContact] Bad Height situation replace {0} by {1}", valHeight, greatestMin);

                              valHeight = greatestMin;
                          }
                      }
                      eventAggregator.GetEvent<GenericResizingEvent>().Publish(new ResizingEvent
                      {
                          Source = "Contact",
                          Target = sTarget,
                          Width = valWidth,
                          Height = valHeight,
                          Operator = ResizingEvent.OperatorResize.Plus
                      });
                  }

                  if (changedOrientation==true)
                  {
                      // When the window cannot be resized (maximized or docked), the new
                      // orientation's tracks are divided inside the current size instead.
                      if (((windMainInit != null) && (windMainInit.WindowState == System.Windows.WindowState.Maximized)) || (_ApplicationCore.ToolbarIsDocked==true))
                      {
                          UpdateContentMaximized();
                      }

                      if (VisibilityInformation == System.Windows.Visibility.Visible)
                  {
                      CalcMinSizeContact();
                  }
                  }
                  Initialized = true;
              }
          }
        }

        /// <summary>
        /// Moves Panel1, GridSplitter and Panel2 into the cells for the given orientation.
        /// Horizontal: the splitter and Panel2 share column 1, the 10-wide splitter is aligned
        /// left, and Panel2's left margin of 11 keeps its content clear of it. Vertical is the same
        /// along rows, with a 10-high splitter at the top. Track sizes are left alone, except that
        /// the first track is frozen.
        /// </summary>
        private void SwitchTo(Orientation orientationPanel)
        {
            if (orientationPanel == Orientation.Horizontal)
            {
                this.Panel2.Margin = new Thickness(11, 3, 3, 3);

                // An unbounded column 1 is frozen at its current actual width. Once MaxWidth is
                // finite, this step leaves it alone until other code sets it back to infinity.
                if (ColumnDefinition1.MaxWidth==Double.PositiveInfinity)
                {
                    ColumnDefinition1.MaxWidth = ColumnDefinition1.ActualWidth;
                }

                Grid.SetRow(Panel1, 0);
                Grid.SetColumn(Panel1, 0);

                Grid.SetRow(GridSplitter, 0);
                Grid.SetColumn(GridSplitter, 1);

                Grid.SetRow(Panel2, 0);
                Grid.SetColumn(Panel2, 1);

                this.GridSplitter.HorizontalAlignment = HorizontalAlignment.Left;
                this.GridSplitter.VerticalAlignment = VerticalAlignment.Stretch;
                this.GridSplitter.Width = 10;
                this.GridSplitter.Height = Double.NaN;
                // SetResourceReference looks the style up by key dynamically, so a replaced
                // resource is picked up later.
                this.GridSplitter.SetResourceReference(FrameworkElement.StyleProperty, "VerticalGridSplitterStyle");

            }
            else
            {
                // Same freeze for row 1 when stacking.
                if (RowDefinition1.MaxHeight==Double.PositiveInfinity)
                {
                    RowDefinition1.MaxHeight = RowDefinition1.ActualHeight;
                }
                this.Panel2.Margin = new Thickness(3,11, 3, 3);
                Grid.SetRow(Panel1, 0);
                Grid.SetColumn(Panel1, 0);
                Grid.SetRow(GridSplitter, 1);
                Grid.SetColumn(GridSplitter, 0);
                Grid.SetRow(Panel2, 1);
                Grid.SetColumn(Panel2, 0);

                this.GridSplitter.HorizontalAlignment = HorizontalAlignment.Stretch;
                this.GridSplitter.VerticalAlignment = VerticalAlignment.Top;
                this.GridSplitter.Width = Double.NaN;
                this.GridSplitter.Height = 10;
                this.GridSplitter.SetResourceReference(FrameworkElement.StyleProperty, "HorizontalGridSplitterStyle");

            }
        }
        #endregion PanelOrientation

        #region oldWidthCol1
        /// <summary>
        /// Clamped setter: a value below MinWidthCol1 is stored as MinWidthCol1, so with the
        /// default 390, setting 200 stores 390. Larger values are stored as given. The limit is
        /// MinWidthCol1 at the time of the call, which the layout methods may have changed.
        /// </summary>
        public double oldWidthCol1 {
            get { return _oldWidthCol1; }
            set
            {
                if (value<MinWidthCol1)
                {
                    _oldWidthCol1 = MinWidthCol1;
                }
                else if (value != 0)
                {
                    _oldWidthCol1 = value;
                }
            }
        }
        #endregion oldWidthCol1

        #region oldHeightRow1
        /// <summary>
        /// Same clamp against MinHeightRow1; with the default 235, setting 100 stores 235.
        /// </summary>
        public double oldHeightRow1
        {
            get { return _oldHeightRow1; }
            set
            {
                if (value<MinHeightRow1)
                {
                    _oldHeightRow1 = MinHeightRow1;
                }
                else if (value != 0 ) 
                {
                    _oldHeightRow1 = value;
                }
            }
        }
        #endregion oldHeightRow1

        #region SaveOldSize
        /// <summary>
        /// Records sizes only in Normal or Maximized state; with a minimized window or no window,
        /// nothing is recorded. In Normal, it updates oldPanel2 while Panel2 is visible and updates
        /// the first-track sizes through the clamping setters. In Maximized, it only updates
        /// oldPanel2Maximized. Zero actual sizes are skipped, so a collapsed track does not erase
        /// the remembered value.
        /// </summary>
        private void SaveOldSize()
        {
            if (windMainInit != null)
            {
                if (windMainInit.WindowState == System.Windows.WindowState.Normal)
                {
                    if (VisibilityInformation == System.Windows.Visibility.Visible)
                    {
                        if (RowDefinition2.ActualHeight != 0)
                        {
                            this.oldPanel2.Height = RowDefinition2.ActualHeight;
                        }

                        if (ColumnDefinition2.ActualWidth != 0)
                        {
                            this.oldPanel2.Width = ColumnDefinition2.ActualWidth;
                        }
                    }
                    if (ColumnDefinition1.ActualWidth != 0)
                    {
                        // The actual width is combined with the track's MinWidth by
                        // ToolSize.GetTheGreatestMinLong before the setter applies its own clamp.
                        oldWidthCol1 = ToolSize.GetTheGreatestMinLong(ColumnDefinition1.ActualWidth, ColumnDefinition1.MinWidth);
                    }

                    if (RowDefinition1.ActualHeight != 0)
                    {
                        oldHeightRow1 = ToolSize.GetTheGreatestMinLong(RowDefinition1.ActualHeight, RowDefinition1.MinHeight);
                    }
                }
                else if (windMainInit.WindowState == System.Windows.WindowState.Maximized)
                {
                    if (VisibilityInformation == System.Windows.Visibility.Visible)
                    {
                        if (RowDefinition2.ActualHeight != 0)
                        {
                            this.oldPanel2Maximized.Height = RowDefinition2.ActualHeight;
                        }

                        if (ColumnDefinition2.ActualWidth != 0)
                        {
                            this.oldPanel2Maximized.Width = ColumnDefinition2.ActualWidth;
                        }
                    }
                }
            }
        }
        #endregion SaveOldSize

        #region UpdateContentMaximized
        /// <summary>
        /// Used when the window size is fixed (maximized or docked toolbar). Instead of asking the
        /// window to resize, it divides the control's current ActualWidth or ActualHeight between
        /// the two tracks. The first track is pinned (MinWidth = MaxWidth), the second keeps an
        /// infinite MaxWidth, and the off-axis second track is set to 0 so the first track fills
        /// that axis.
        /// </summary>
        protected void UpdateContentMaximized()
        {
            // Compute size of all element
                double contactLeftMinWidth = ContactSizeManager.PanelContactLeft.GetTheGreatestMinSize("width");
                double contactRightMinWidth = ContactSizeManager.PanelContactRight.GetTheGreatestMinSize("width");
                double contactLeftMinHeight = ContactSizeManager.PanelContactLeft.GetTheGreatestMinSize("height");
                double contactRightMinHeight = ContactSizeManager.PanelContactRight.GetTheGreatestMinSize("height");

                if (VisibilityInformation == System.Windows.Visibility.Visible)
                {
            this.GridSplitter.Visibility = Visibility.Visible;

            if (this.PanelOrientation == Orientation.Horizontal)
            {
                if (contactLeftMinWidth != 0)
                {
                    this.MinWidthCol1 = contactLeftMinWidth;
                }

                if (contactRightMinWidth != 0)
                {
                    this.MinWidthCol2 = contactRightMinWidth;
                }

                        double valColMin2 = this.MinWidthCol2;

                // Side by side there is one row: row 2 is zeroed, and row 1 takes the whole height
                // with a minimum derived from both panels' minimum heights.
                RowDefinition2.MinHeight = 0;
                        RowDefinition2.Height = new GridLength(0, GridUnitType.Star);
                        RowDefinition1.MinHeight = ToolSize.GetTheGreatestMinLong(contactLeftMinHeight, contactRightMinHeight);
                        RowDefinition1.Height = new GridLength(this.ActualHeight, GridUnitType.Star);
                        RowDefinition1.MaxHeight = Double.PositiveInfinity;

                // Panel2 gets its remembered maximized width when that is larger than the minimum,
                // otherwise MinWidthCol2, and column 1 gets the rest, but never less than
                // MinWidthCol1. Example: ActualWidth 1200, MinWidthCol2 370,
                // oldPanel2Maximized.Width 500 give 700 and 500. With ActualWidth 800, column 1
                // would be 300, so it becomes 390 and column 2 becomes 410.
                if ((oldPanel2Maximized.Width != 0) && (oldPanel2Maximized.Width > this.MinWidthCol2))
                {
                            valColMin2 = oldPanel2Maximized.Width;
                }

                double valColMin1 = this.ActualWidth - valColMin2;

                if (this.MinWidthCol1 > valColMin1)
                {
                    valColMin1 = this.MinWidthCol1;
                            valColMin2 = this.ActualWidth - valColMin1;
                }

                        ColumnDefinition1.MinWidth = valColMin1;
                        ColumnDefinition1.MaxWidth = valColMin1;
                        ColumnDefinition1.Width = new GridLength(valColMin1, GridUnitType.Star);

                        ColumnDefinition2.MinWidth = MinWidthCol2;
                        ColumnDefinition2.MaxWidth = Double.PositiveInfinity;
                        ColumnDefinition2.Width = new GridLength(valColMin2, GridUnitType.Star);

                    }
            else
            {
                if (contactLeftMinHeight != 0)
                {
                    this.MinHeightRow1 = contactLeftMinHeight;
                }

                if (contactRightMinHeight != 0)
                {
                    this.MinHeightRow2 = contactRightMinHeight;
                }

                        double valRowMin2 = this.MinHeightRow2;

                ColumnDefinition2.MinWidth = 0;
                        ColumnDefinition2.Width = new GridLength(0, GridUnitType.Star);
                        ColumnDefinition1.MinWidth = ToolSize.GetTheGreatestMinLong(contactLeftMinWidth, contactRightMinWidth);
                        ColumnDefinition1.Width = new GridLength(this.ActualWidth, GridUnitType.Star);
                        ColumnDefinition1.MaxWidth = Double.PositiveInfinity;

                // Same rule along rows. Example: ActualHeight 900, MinHeightRow2 200 and no
                // remembered maximized height give row 2 200 and row 1 700, unless MinHeightRow1
                // is larger than 700.
                if ((oldPanel2Maximized.Height != 0) && (oldPanel2Maximized.Height > this.MinHeightRow2))
                {
                            valRowMin2 = oldPanel2Maximized.Height;
                }

                        double valRowMin1 = this.ActualHeight - valRowMin2;

                if (this.MinHeightRow1 > valRowMin1)
                {
                    valRowMin1 = this.MinHeightRow1;
                            valRowMin2 = this.ActualHeight - valRowMin1;
                }

                        RowDefinition1.MinHeight = valRowMin1;
                        RowDefinition1.MaxHeight = valRowMin1;
                        RowDefinition1.Height = new GridLength(valRowMin1, GridUnitType.Star);

                        RowDefinition2.MinHeight = MinHeightRow2;
                        RowDefinition2.MaxHeight = Double.PositiveInfinity;
                        RowDefinition2.Height = new GridLength(valRowMin2, GridUnitType.Star);
                    }
                }
                else
                {
                    // With Panel2 hidden, the splitter is collapsed and the first track is pinned
                    // to the whole ActualWidth or ActualHeight.
                    this.GridSplitter.Visibility = Visibility.Collapsed;
                    if (this.PanelOrientation == Orientation.Horizontal)
                    {
                        this.ColumnDefinition1.MinWidth = this.ActualWidth;
                        this.ColumnDefinition1.MaxWidth = this.ActualWidth;
                        this.ColumnDefinition1.Width = new GridLength(this.ActualWidth, GridUnitType.Star);
                    }
                    else
                    {
                        this.RowDefinition1.MinHeight = this.ActualHeight;
                        this.RowDefinition1.MaxHeight = this.ActualHeight;

                        this.RowDefinition1.Height = new GridLength(this.ActualHeight, GridUnitType.Star);
                    }
                }
                }
        #endregion UpdateContentMaximized

        #region UpdateContent
        /// <summary>
        /// Called on each SizeChanged of this control through
        /// MyMainToolbarContainerView_SizeChanged. Column 1 or row 1 stays pinned, and the second
        /// track absorbs the change. When the second track would fall below its minimum, the first
        /// track is shrunk, but not below its own minimum. Off-axis tracks are reset so the first
        /// one fills the new size.
        /// </summary>
        protected void UpdateContent(SizeChangedEventArgs e)
        {
            // Compute size of all element
            double contactLeftMinWidth = ContactSizeManager.PanelContactLeft.GetTheGreatestMinSize("width");
            double contactRightMinWidth = ContactSizeManager.PanelContactRight.GetTheGreatestMinSize("width");
            double contactLeftMinHeight = ContactSizeManager.PanelContactLeft.GetTheGreatestMinSize("height");
            double contactRightMinHeight = ContactSizeManager.PanelContactRight.GetTheGreatestMinSize("height");

            if (VisibilityInformation == System.Windows.Visibility.Visible)
            {
                this.GridSplitter.Visibility = Visibility.Visible;

                if (this.PanelOrientation == Orientation.Horizontal)
                {
                    if (contactLeftMinWidth != 0)
                    {
                        this.MinWidthCol1 = contactLeftMinWidth;
                    }

                    if (contactRightMinWidth != 0)
                    {
                        this.MinWidthCol2 = contactRightMinWidth;
                    }

                    // Side by side there is only one row: row 2 is zeroed, and row 1 takes the
                    // full new height, with the minimum ToolSize.GetTheGreatestMinLong derives
                    // from both panels' minimum heights.
                    this.RowDefinition2.MinHeight = 0;
                    this.RowDefinition2.Height = new GridLength(0, GridUnitType.Star);
                    this.RowDefinition1.MinHeight = ToolSize.GetTheGreatestMinLong(contactLeftMinHeight, contactRightMinHeight);
                    this.RowDefinition1.Height = new GridLength(e.NewSize.Height, GridUnitType.Star);
                    this.RowDefinition1.MaxHeight = Double.PositiveInfinity;

                    // Keeps the previous minimum so that a change of MinWidthCol2 alone, with no
                    // width change, still triggers redistribution.
                    double savePostPanel2PreviousMin = ColumnDefinition2.MinWidth;

                    ColumnDefinition2.MinWidth = MinWidthCol2;

                    if (e.WidthChanged == true || ((MinWidthCol2 != savePostPanel2PreviousMin) && (e.WidthChanged == false)))
                    {
                        // Space left for column 2 beside the pinned column 1. When it reaches the
                        // minimum, column 2 simply takes it.
                        var valWidthCol2 = e.NewSize.Width - ColumnDefinition1.ActualWidth;
                        // on veut que la deuxième colonne prenne le plus de place possible.
                        if (valWidthCol2 >= ColumnDefinition2.MinWidth)
                        {
                            ColumnDefinition2.Width = new GridLength(valWidthCol2, GridUnitType.Star);

                        }
                        else
                        {
                            // Otherwise column 1 gives way if it is above its minimum. Example:
                            // new width 800, column 1 actual 500, MinWidthCol2 370, column 2
                            // actual 300. Since 300 is under 370, column 1 is pinned at 800 - 370
                            // = 430 and column 2 is set to 370. A result below MinWidthCol1 is
                            // raised to it. If column 1 is already at its minimum, nothing
                            // changes.
                            if (ColumnDefinition1.ActualWidth>MinWidthCol1)
                            {
                                double minCol1 = 0;
                                //On regarde si quelqu'un prend déjà l'espace.
                                if (ColumnDefinition2.ActualWidth != 0)
                                {
                                    //On regarde s'il le prend légitimement ou il y a besoin de le récupérer.
                                    if (ColumnDefinition2.ActualWidth >= ColumnDefinition2.MinWidth)
                                    {
                                        minCol1 = e.NewSize.Width - ColumnDefinition2.ActualWidth;
                                    }
                                    else
                                    {
                                        minCol1 = e.NewSize.Width - MinWidthCol2;
                                    }
                                }
                                else
                                {   // Il ne prend pas d'espace on le rend à la colonne 1.
                                    minCol1 = e.NewSize.Width - MinWidthCol2;
                                }

                                var valMinCol1 = minCol1;
                                if (minCol1<MinWidthCol1)
                                {
                                    valMinCol1 = MinWidthCol1;
                                }
                                ColumnDefinition1.MinWidth = valMinCol1;
                                ColumnDefinition1.MaxWidth = valMinCol1;
                                ColumnDefinition1.Width = new GridLength(valMinCol1, GridUnitType.Star);
                                if (ColumnDefinition2.Width.Value != ColumnDefinition2.MinWidth)
                                {
                                    ColumnDefinition2.Width = new GridLength(ColumnDefinition2.MinWidth, GridUnitType.Star);
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (contactLeftMinHeight != 0)
                    {
                        this.MinHeightRow1 = contactLeftMinHeight;
                    }

                    if (contactRightMinHeight != 0)
                    {
                        this.MinHeightRow2 = contactRightMinHeight;
                    }
                    // Stacked, row 2's minimum is applied at once, and column 1 spans the full new
                    // width.
                    this.RowDefinition2.MinHeight = this.MinHeightRow2;
                    ColumnDefinition2.MinWidth = 0;
                    ColumnDefinition2.Width = new GridLength(0, GridUnitType.Star);
                    ColumnDefinition1.MinWidth = ToolSize.GetTheGreatestMinLong(contactLeftMinWidth, contactRightMinWidth);
                    ColumnDefinition1.Width = new GridLength(e.NewSize.Width, GridUnitType.Star);
                    ColumnDefinition1.MaxWidth = Double.PositiveInfinity;

                    // Stacked, only height changes are handled. The shrink case subtracts the
                    // remembered oldPanel2.Height rather than row 2's current height. Example: new
                    // height 700, row 1 actual 500, MinHeightRow2 200 leaves 200 for row 2, which
                    // fits. At 650 only 150 is left, so row 1, if above MinHeightRow1, is pinned
                    // to 650 minus oldPanel2.Height, or minus MinHeightRow2 when row 2 currently
                    // has no height.
                    if (e.HeightChanged == true)
                    {
                        var valRowMin2 = e.NewSize.Height - RowDefinition1.ActualHeight;
                        // On veut que la deuxième Ligne prenne le plus de place possible.
                        if (valRowMin2 >= RowDefinition2.MinHeight)
                        {
                            RowDefinition2.Height = new GridLength(valRowMin2, GridUnitType.Star);
                        }

                        else
                        {
                            if (RowDefinition1.ActualHeight>MinHeightRow1)
                            {
                                double minRow1 = 0;
                                // On regarde si quelqu'un prend déjà l'espace.
                                if (RowDefinition2.ActualHeight != 0)
                                {
                                    minRow1 = e.NewSize.Height - oldPanel2.Height;
                                }
                                else // Il ne prend pas d'espace on le rend à la colonne 1.
                                {
                                    minRow1 = e.NewSize.Height - this.MinHeightRow2;
                                }
                                var valMinRow1 = minRow1;
                                if (minRow1<MinHeightRow1)
                                {
                                    valMinRow1 = MinHeightRow1;
                                }
                                RowDefinition1.MinHeight = valMinRow1;
                                RowDefinition1.MaxHeight = valMinRow1;
                                RowDefinition1.Height = new GridLength(valMinRow1, GridUnitType.Star);
                            }
                        }
                    }
                }
            }
            else
            {
                // With Panel2 hidden, only the first track matters. Side by side it follows a new
                // width, raised to its minimum, but only when the width changed and the column
                // already meets that minimum. Stacked, row 1 follows the new height under the same
                // minimum rule. The other axis stays unbounded, with the panel minimum as its
                // lower bound.
                this.GridSplitter.Visibility = Visibility.Collapsed;

                if (this.PanelOrientation == Orientation.Horizontal)
                {
                    // Col1
                    if (contactLeftMinWidth != 0)
                    {
                        this.MinWidthCol1 = contactLeftMinWidth;
                    }

                    if ((e.WidthChanged == true) && (ColumnDefinition1.ActualWidth >= MinWidthCol1)) 
                    {
                        var valWidthCol1 = e.NewSize.Width;
                        var valColMin1 = valWidthCol1;
                        if (valWidthCol1 < MinWidthCol1)
                        {
                            valColMin1 = this.MinWidthCol1;
                        }

                        ColumnDefinition1.MinWidth = valColMin1;
                        ColumnDefinition1.MaxWidth = valColMin1;
                        ColumnDefinition1.Width = new GridLength(valColMin1, GridUnitType.Star);
                    }

                    if (contactLeftMinHeight != 0)
                    {
                        this.MinHeightRow1 = contactLeftMinHeight;
                    }

                    RowDefinition1.MinHeight = this.MinHeightRow1;
                    RowDefinition1.Height = new GridLength(e.NewSize.Height, GridUnitType.Star);
                    RowDefinition1.MaxHeight = Double.PositiveInfinity;
                }
                else
                {
                    //Row 1
                        if (RowDefinition1.ActualHeight >= MinHeightRow1)
                        {
                        var valRowHeight1 = e.NewSize.Height;
                        var valRowMin1 = valRowHeight1;
                        if (valRowHeight1 < MinHeightRow1)
                        {
                            valRowMin1 = this.MinHeightRow1;
                        }
                        RowDefinition1.MinHeight = valRowMin1;
                        RowDefinition1.MaxHeight = valRowMin1;
                        RowDefinition1.Height = new GridLength(valRowMin1, GridUnitType.Star);

                    }

                    //Col1
                    if (contactLeftMinWidth != 0)
                    {
                        this.MinWidthCol1 = contactLeftMinWidth;
                    }
                    ColumnDefinition1.MinWidth = this.MinWidthCol1;
                    ColumnDefinition1.Width = new GridLength(e.NewSize.Width, GridUnitType.Star);
                    ColumnDefinition1.MaxWidth = Double.PositiveInfinity;
                }
            }
        }
        #endregion UpdateContent

        #region deactivateByProgramm
        /// <summary>
        /// Handles the DeactiveThisPanel action. It deactivates the selected information view and
        /// remembers the current sizes. With no window or a window in Normal state, it marks the
        /// left panel hidden and asks the window to shrink by the full height of both rows, leaving
        /// the width unchanged. MinSize ends at 0 x 0 after CalcMinSizeContact has run with the
        /// left panel hidden.
        /// </summary>
        private void deactivateByProgramm()
        {
            if (tabControlContactPanelRightMultiMediaViews.SelectedItem != null)
            {
                eventAggregator.GetEvent<ActivatedViewEvent>().Publish(
                     new ActivatedEvent
                     {
                         Source = null,
                         Target = tabControlContactPanelRightMultiMediaViews.SelectedItem,
                         Active = false,
                     });
            }

            if (ColumnDefinition2.ActualWidth != 0)
            {
                this.oldPanel2.Width = ColumnDefinition2.ActualWidth;
            }

            if (RowDefinition2.ActualHeight != 0)
            {
                this.oldPanel2.Height = RowDefinition2.ActualHeight;
            }
            // These setters clamp, so a first track smaller than its minimum is remembered at the
            // minimum.
            this.oldWidthCol1 = ColumnDefinition1.ActualWidth;
            this.oldHeightRow1 = RowDefinition1.ActualHeight;

            if ((windMainInit == null) || ((windMainInit != null) && (windMainInit.WindowState == System.Windows.WindowState.Normal)))
            {
                string sTarget = "IToolbarWindow";
                // A null window is not an IToolbarWindow, so it also selects the gadget target.
                if (!(windMainInit is Torravan.Desktop.Modules.Windows.Views.Toolbar.IToolbarWindow))
                {
                    sTarget = "IGadgetMyWorkspaceWindow";
                }

                ContactSizeManager.PanelContactLeft.IsVisible = Visibility.Collapsed;
                CalcMinSizeContact();
                MinSize.Width = MinSize.Height = 0;
                double valWidth = 0;
                double valHeight = 0;
                // Example: rows of 300 and 250 give a height delta of -550 with the Plus operator.
                valHeight = -RowDefinition1.ActualHeight - RowDefinition2.ActualHeight;

                eventAggregator.GetEvent<GenericResizingEvent>().Publish(new ResizingEvent
                {
                    Source = "Contact",
                    Target = sTarget,
                    Width = valWidth,
                    Height = valHeight,
                    Operator = ResizingEvent.OperatorResize.Plus
                });
            }


        }
        #endregion deactivateByProgramm
        #region VisibilityInformation
        /// <summary>
        /// Reads Panel2.Visibility directly. The setter forces Collapsed when there are no
        /// information tabs and tells the selected information view whether it is active on every
        /// set, whether or not the value changed. It saves sizes before a change, then applies the
        /// result to Panel2, the history tab, the splitter's tab stop and ContactSizeManager.
        /// </summary>
        public Visibility VisibilityInformation
        {
            get { return this.Panel2.Visibility; }
            set
            {
                Visibility valuelocal = value;
                if (this.tabControlContactPanelRightMultiMediaViews.Items.Count == 0)
                {
                    valuelocal = System.Windows.Visibility.Collapsed;
                }

                if (valuelocal == System.Windows.Visibility.Visible)
                {
                    if (tabControlContactPanelRightMultiMediaViews.SelectedItem != null)
                    {
                        eventAggregator.GetEvent<ActivatedViewEvent>().Publish(
                             new ActivatedEvent
                             {
                                 Source = ContactMode,
                                 Target = tabControlContactPanelRightMultiMediaViews.SelectedItem,
                                 Active = true,
                             });
                    }
                }
                else if (valuelocal != System.Windows.Visibility.Visible)
                {
                    if (tabControlContactPanelRightMultiMediaViews.SelectedItem != null)
                    {
                        eventAggregator.GetEvent<ActivatedViewEvent>().Publish(
                             new ActivatedEvent
                             {
                                 Source = ContactMode,
                                 Target = tabControlContactPanelRightMultiMediaViews.SelectedItem,
                                 Active = false,
                             });
                    }
                }

                // SaveOldSize runs before Panel2 changes, so it records the sizes of the layout
                // that is about to change.
                bool changedView = (Panel2.Visibility == valuelocal) ? false : true;
                if (changedView)
                {
                    SaveOldSize();
                }
                Panel2.Visibility = valuelocal;
                if (Panel2.Visibility != System.Windows.Visibility.Visible)
                {
                    // A hidden splitter is removed from the keyboard tab order.
                    GridSplitter.IsTabStop = false;
                }
                else
                {
                    GridSplitter.IsTabStop = true;
                }
                TabContactInformationHistory.Visibility = valuelocal;
                ContactSizeManager.PanelContactRightIsVisibile = this.Panel2.Visibility;
                if (changedView == true)
                {
                    IApplicationCore _ApplicationCore = container.Resolve<IApplicationCore>();

                    // With no window, or a Normal window and an undocked toolbar, the window is
                    // resized by the panel's size. When maximized or docked, the space is
                    // redistributed inside the control instead.
                    if ((windMainInit == null)
                        || ((windMainInit != null) && (windMainInit.WindowState == System.Windows.WindowState.Normal) && (_ApplicationCore.ToolbarIsDocked==false)))
                    {
                        string sTarget = "IToolbarWindow";
                        if (!(windMainInit is Torravan.Desktop.Modules.Windows.Views.Toolbar.IToolbarWindow))
                        {
                            sTarget = "IGadgetMyWorkspaceWindow";
                        }



                        // Order matters here: MinSize is lowered before the shrink request when
                        // hiding, and raised only after the grow request when showing.
                        if (this.Panel2.Visibility == System.Windows.Visibility.Collapsed)
                        {
                            CalcMinSizeContact();
                        }

                        double valWidth = 0;
                        double valHeight = 0;

                        if (PanelOrientation == Orientation.Horizontal)
                        {
                            // Example side by side: column 2 actually 370 wide. Hiding sends width
                            // -370, and because SaveOldSize stored 370 in oldPanel2.Width, showing
                            // again sends +370. Only the split axis changes; the other delta stays
                            // 0.
                            valWidth = Panel2.Visibility == System.Windows.Visibility.Collapsed ? -ColumnDefinition2.ActualWidth : this.oldPanel2.Width;
                        }
                        else
                        {
                            valHeight = Panel2.Visibility == System.Windows.Visibility.Collapsed ? -RowDefinition2.ActualHeight : this.oldPanel2.Height;
                        }

                        traceHelperSize.DebugFormat("[MainToolBarContact] VisibilityInformation valWidth:{0} valHeight:{1}", valWidth, valHeight);
                        eventAggregator.GetEvent<GenericResizingEvent>().Publish(new ResizingEvent
                        {
                            Source = "Contact",
                            Target = sTarget,
                            Width = valWidth,
                            Height = valHeight,
                            Operator = ResizingEvent.OperatorResize.Plus
                        });
                        if (Panel2.Visibility == System.Windows.Visibility.Visible)
                        {
                            CalcMinSizeContact();
                        }
                    }
                    else if (((windMainInit != null) && (windMainInit.WindowState == System.Windows.WindowState.Maximized)) 
                        || (_ApplicationCore.ToolbarIsDocked==true))
                    {
                        CalcMinSizeContact();
                        UpdateContentMaximized();
                    }
                }
            }
        }
        #endregion VisibilityInformation

        #region Model
        /// <summary>
        /// The view model lives in DataContext, and a DataContext of any other type reads back as
        /// null.
        /// </summary>
        public IMainToolbarContainerViewModel Model
        {
            get { return this.DataContext as IMainToolbarContainerViewModel; }
            set { this.DataContext = value; }
        }
        #endregion Model

        #region INotifyPropertyChanged
        /// <summary>
        /// Raised by hand for ContactSizeManager, MinSize and PanelOrientation. The dependency
        /// properties notify WPF bindings on their own.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
        #endregion INotifyPropertyChanged

        #region PanelResize
        /// <summary>
        /// Traces the full grid and panel state, then hands the same event args to UpdateContent,
        /// which does the redistribution.
        /// </summary>
        private void MyMainToolbarContainerView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            traceHelperSize.DebugFormat("[MainToolBarContact] SizeChanged New Size:{0}, Previous Size:{1} Orientation:{2}", e.NewSize, e.PreviousSize, PanelOrientation);
            traceHelperSize.DebugFormat("[MainToolBarContact] SizeChanged ColumnDefinition1 MinWidth:{0}, Width:{1}, MaxWidth:{2}, ActualWidth:{3}", ColumnDefinition1.MinWidth, ColumnDefinition1.Width, ColumnDefinition1.MaxWidth, ColumnDefinition1.ActualWidth);
            traceHelperSize.DebugFormat("[MainToolBarContact] SizeChanged ColumnDefinition2 MinWidth:{0}, Width:{1}, MaxWidth:{2}, ActualWidth:{3}", ColumnDefinition2.MinWidth, ColumnDefinition2.Width, ColumnDefinition2.MaxWidth, ColumnDefinition2.ActualWidth);
            traceHelperSize.DebugFormat("[MainToolBarContact] SizeChanged RowDefinition1 MinHeight:{0}, Height:{1}, MaxHeight:{2}, ActualHeight:{3}", RowDefinition1.MinHeight, RowDefinition1.Height, RowDefinition1.MaxHeight, RowDefinition1.ActualHeight);
            traceHelperSize.DebugFormat("[MainToolBarContact] SizeChanged RowDefinition2 MinHeight:{0}, Height:{1}, MaxHeight:{2}, ActualHeight:{3}", RowDefinition2.MinHeight, RowDefinition2.Height, RowDefinition2.MaxHeight, RowDefinition2.ActualHeight);

            traceHelperSize.DebugFormat("[MainToolBarContact] SizeChanged Panel1 MinHeight:{0}, Height:{1}, MaxHeight:{2}, ActualHeight:{3}", Panel1.MinHeight, Panel1.Height, Panel1.MaxHeight, Panel1.ActualHeight);
            traceHelperSize.DebugFormat("[MainToolBarContact] SizeChanged Panel1 MinWidth:{0}, Width:{1}, MaxWidth:{2}, ActualWidth:{3}", Panel1.MinWidth, Panel1.Width, Panel1.MaxWidth, Panel1.ActualWidth);

            traceHelperSize.DebugFormat("[MainToolBarContact] SizeChanged Panel2 MinHeight:{0}, Height:{1}, MaxHeight:{2}, ActualHeight:{3}", Panel2.MinHeight, Panel2.Height, Panel2.MaxHeight, Panel2.ActualHeight);
            traceHelperSize.DebugFormat("[MainToolBarContact] SizeChanged Panel2 MinWidth:{0}, Width:{1}, MaxWidth:{2}, ActualWidth:{3}", Panel2.MinWidth, Panel2.Width, Panel2.MaxWidth, Panel2.ActualWidth);

            traceHelperSize.DebugFormat("[MainToolBarContact] SizeChanged MinHeight:{0}, Height:{1}, MaxHeight:{2}, ActualHeight:{3}", this.MinHeight, this.Height, this.MaxHeight, this.ActualHeight);
            traceHelperSize.DebugFormat("[MainToolBarContact] SizeChanged MinWidth:{0}, Width:{1}, MaxWidth:{2}, ActualWidth:{3}", this.MinWidth, this.Width, this.MaxWidth, this.ActualWidth);

            this.UpdateContent(e);

        }

        /// <summary>
        /// Clears first, because WPF can raise Loaded more than once. It then subscribes to each
        /// child view's MinSize and adds it to the left or right ListMinSize, so CalcMinSizeContact
        /// sees the current views. SwitchTo reapplies the placement for the stored orientation,
        /// MinSize is computed, and Initialized enables the full PanelOrientation setter.
        /// </summary>
        private void MyMainToolbarContainerView_Loaded(object sender, RoutedEventArgs e)
        {
            ClearContactSizemanager();
            // ou plus l'on sait que le contrôle est crée.
            if (Torravan.Desktop.Modules.Windows.WindowsOptions.Default.GeneralSizeInformationIsEnable == true)
            {
                this.SizeInformationPopup.IsOpen = true;
                this.Panel2.BorderThickness = new Thickness(2);
                this.Panel2.BorderBrush = Brushes.Green;
                this.Panel1.BorderThickness = new Thickness(2);
                this.Panel1.BorderBrush = Brushes.Yellow;
            }
            if (alternativeContactDirectory == false)
            {
                // The foreach casts every tab item to UserControl, so an item of another type
                // throws InvalidCastException. Items that do not implement IMin are skipped.
                foreach (UserControl childchild in tabControlContactPanelLeftMultiMediaViews.Items)
                {
                    IMin myChild = childchild as IMin;
                    if (myChild != null)
                    {
                        myChild.MinSize.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MinSize_PropertyChanged);
                        this.ContactSizeManager.PanelContactLeft.ListMinSize.Add(myChild.MinSize);
                    }
                }
            }
            else
            {
                IMin myChild = contentControlPanelLeft.Content as IMin;
                if (myChild != null)
                {
                    myChild.MinSize.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MinSize_PropertyChanged);
                    this.ContactSizeManager.PanelContactLeft.ListMinSize.Add(myChild.MinSize);

                }
            }
            // The left panel's EmptySize is reset to a default MSize each time.
            this.ContactSizeManager.PanelContactLeft.EmptySize = new MSize();
            //contactInformation
            foreach (UserControl child in this.tabControlContactPanelRightMultiMediaViews.Items)
            {
                IMin myChild = child as IMin;
                if (myChild != null)
                {
                    myChild.MinSize.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MinSize_PropertyChanged);
                    this.ContactSizeManager.PanelContactRight.ListMinSize.Add(myChild.MinSize);
                }
            }
            // Pour reset
            this.SwitchTo(PanelOrientation);

            // Calcule Min SIze
            this.CalcMinSizeContact();
            Initialized = true;
        }

        /// <summary>
        /// Arranges with at least MinWidth and MinHeight even when the parent offers less. Example:
        /// offered 300x500 with MinWidth 390 arranges at 390x500. Offers larger than the minimum
        /// pass through unchanged.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            Size newBounds = new Size(arrangeBounds.Width, arrangeBounds.Height);

            if (arrangeBounds.Height < this.MinHeight)
                newBounds.Height = this.MinHeight;

            if (arrangeBounds.Width < this.MinWidth)
                newBounds.Width = this.MinWidth;

            this.log.DebugFormat("MainToolbarContainerView.ArrangeOverride ({0})", arrangeBounds.ToString());
            traceHelperSize.DebugFormat("[MainToolBarContact] ArrangeOverride  ActualHeight:{0} Height:{3} MaxHeight:{1}  MinHeight:{2}", this.ActualHeight, this.MaxHeight, this.MinHeight, this.Height);
            traceHelperSize.DebugFormat("[MainToolBarContact] ArrangeOverride  ActualWidth:{0} Width:{3} MaxWidth:{1}  MinWidth:{2}", this.ActualWidth, this.MaxWidth, this.MinWidth, this.Width);

            return base.ArrangeOverride(newBounds);
        }

        /// <summary>
        /// Undoes Loaded's registrations; a later Loaded adds them again.
        /// </summary>
        private void MyMainToolbarContainerView_Unloaded(object sender, RoutedEventArgs e)
        {
            ClearContactSizemanager();
        }

        /// <summary>
        /// Reverses the registration in Loaded: detaches MinSize_PropertyChanged from the same
        /// children and empties both ListMinSize collections. It relies on
        /// alternativeContactDirectory and the tab items being the same as when Loaded ran.
        /// </summary>
        private void ClearContactSizemanager()
        {
            if (alternativeContactDirectory == false)
            {
                foreach (UserControl child in this.tabControlContactPanelLeftMultiMediaViews.Items)
                {
                    IMin myChild = child as IMin;
                    if (myChild != null)
                    {
                        myChild.MinSize.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(MinSize_PropertyChanged);
                    }
                }
            }
            else
            {
                IMin myChild = contentControlPanelLeft.Content as IMin;
                if (myChild != null)
                {
                    myChild.MinSize.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(MinSize_PropertyChanged);
                }
            }
            foreach (UserControl child in this.tabControlContactPanelRightMultiMediaViews.Items)
            {
                IMin myChild = child as IMin;
                if (myChild != null)
                {
                    myChild.MinSize.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(MinSize_PropertyChanged);
                }
            }

            ContactSizeManager.PanelContactLeft.ListMinSize.Clear();
            ContactSizeManager.PanelContactRight.ListMinSize.Clear();

        }
        #endregion PanelResize
        private void tabControlContactPanelLeftMultiMediaViews_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (e.AddedItems.Count > 0 && e.AddedItems[0] != null)
            {
                Type ty = e.AddedItems[0].GetType();
            }
            if (e.RemovedItems.Count > 0 && e.RemovedItems[0] != null)
            {
                Type ty = e.RemovedItems[0].GetType();
            }
        }
        /// <summary>
        /// Publishes activation for the newly selected information view and deactivation for the
        /// one left. While bModeCreateNewContactActivated is set, the activation is skipped once
        /// and the flag is cleared. Deactivation is always sent.
        /// </summary>
        private void tabControlContactPanelRightMultiMediaViews_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bModeCreateNewContactActivated == false)
            {
                if (e.AddedItems.Count > 0 && e.AddedItems[0] != null)
                {
                    {
                        eventAggregator.GetEvent<ActivatedViewEvent>().Publish(
                            new ActivatedEvent
                            {
                                Source = null,
                                Target = e.AddedItems[0],
                                Active = true,
                            });
                    }
                }
            }
            else
            {
                bModeCreateNewContactActivated = false;
            }

            if (e.RemovedItems.Count > 0 && e.RemovedItems[0] != null)
            {
                eventAggregator.GetEvent<ActivatedViewEvent>().Publish(
                    new ActivatedEvent
                    {
                        Source = null,
                        Target = e.RemovedItems[0],
                        Active = false,
                    });
            }

        }


        #region ISubRoom
        private string subRoom;

        /// <summary>
        /// Plain string property; Create sets it to null.
        /// </summary>
        public string SubRoom
        {
            get { return subRoom; }
            set { subRoom = value; }
        }
        #endregion ISubRoom

        #region Setting
        /// <summary>
        /// Restores the orientation, the information-panel visibility and the two panel sizes saved
        /// by SaveMemoValue. Strings are compared with the enum names SaveMemoValue writes, so
        /// anything other than "Vertical" gives Horizontal, and anything other than "Visible" gives
        /// Collapsed. The visibility assignment runs the full VisibilityInformation setter and may
        /// publish activation and resize events.
        /// </summary>
        private void InitMemoValue()
        {
            if (ContactsOptions.Default.OrientationMainContact == "Vertical")
            {
                ContactSizeManager.OrientationPanelContact = PanelOrientation = Orientation.Vertical;
            }
            else
            {
                ContactSizeManager.OrientationPanelContact = PanelOrientation = Orientation.Horizontal;
            }

            if (ContactsOptions.Default.VisibilitySecondPanelMainContact == "Visible")
            {
                ContactSizeManager.PanelContactRightIsVisibile = VisibilityInformation = Visibility.Visible;
            }
            else
            {
                ContactSizeManager.PanelContactRightIsVisibile = VisibilityInformation = Visibility.Collapsed;
            }
            double valWidth = 0;
            double valHeight = 0;

            // The second-panel size is applied only when ToolSize.GetSize reports success;
            // otherwise oldPanel2 keeps its current value.
            if (ToolSize.GetSize(ContactsOptions.Default.SizeSecondPanelMainContact, out valWidth, out valHeight))
            {
                this.oldPanel2.Width = valWidth;
                this.oldPanel2.Height = valHeight;
            }

            if (ToolSize.GetSize(ContactsOptions.Default.SizePrimaryPanelMainContact, out valWidth, out valHeight))
            {
                bool sizeIsExist = true;
                // A zero width or height in the saved primary size counts as no saved size. The
                // values already in oldWidthCol1 and oldHeightRow1 are used, and the window
                // position may replace the width below.
                if ((valWidth == 0) || (valHeight == 0))
                {
                    sizeIsExist = false;
                    valWidth = this.oldWidthCol1;
                    valHeight = this.oldHeightRow1;
                }
                double valueLocalWindowLeftMain = 0.0;
                // ToolbarWindowLocation is a semicolon-separated string that needs at least four
                // fields. Its third field is parsed with invariant culture, and Double.Parse
                // throws on a malformed field.
                string sPositionWindow = WindowsOptions.Default.ToolbarWindowLocation;
                bool validPositionWindow = false;
                if (!string.IsNullOrEmpty(sPositionWindow))
                {
                    string[] locationWindow = sPositionWindow.Split(';');
                    if (locationWindow.Length >= 4)
                    {
                        valueLocalWindowLeftMain = Double.Parse(locationWindow[2], System.Globalization.CultureInfo.InvariantCulture);  // Get left orientation
                        validPositionWindow = true;
                    }
                }
                // A left coordinate of 0, whether parsed or missing, marks the position invalid,
                // so the width below is not derived from it.
                if (valueLocalWindowLeftMain == 0)
                {
                    // La fenêtre est sur l'écran principale c'est la premier atteri.
                    System.Windows.Forms.Screen scr = WindowHelper.GetScreen(this);
                    valueLocalWindowLeftMain = scr.Bounds.Width / 2; // On l'implement au centre par Defaut
                    validPositionWindow = false;
                }
                // Only with a valid position and no saved size does the window's left coordinate
                // become column 1's width. Example: left 800, side by side, Panel2 collapsed with
                // oldPanel2.Width 370 gives 430. If the result is 0 or less, column 1 falls back
                // to oldWidthCol1, and Panel2 gets whatever remains of the left coordinate.
                if (validPositionWindow == true)
                {
                    if (sizeIsExist == false)
                    {
                        valWidth = valueLocalWindowLeftMain;
                        if (this.PanelOrientation == Orientation.Horizontal)
                        {
                            if (VisibilityInformation == System.Windows.Visibility.Collapsed)
                            {
                                valWidth = valueLocalWindowLeftMain - this.oldPanel2.Width;
                            }

                            // Cas d'ou il n'y aurait plus de place pour le premier panel.
                            if (valWidth <= 0)
                            {
                                valWidth = oldWidthCol1;
                                if (valueLocalWindowLeftMain - oldWidthCol1 > 0)
                                {
                                    oldPanel2.Width = valueLocalWindowLeftMain - oldWidthCol1;
                                }
                            }
                        }
                    }
                }

                // The setters may raise these values to the track minima, but the tracks are
                // pinned to the raw valWidth and valHeight, so the remembered and applied sizes
                // can differ.
                oldWidthCol1 = valWidth;
                oldHeightRow1 = valHeight;
                ColumnDefinition1.MinWidth = valWidth;
                ColumnDefinition1.MaxWidth = valWidth;
                ColumnDefinition1.Width = new GridLength(valWidth, GridUnitType.Star);
                RowDefinition1.MinHeight = valHeight;
                RowDefinition1.MaxHeight = valHeight;
                RowDefinition1.Height = new GridLength(valHeight, GridUnitType.Star);
                // With Panel2 hidden, its track gets the remembered Panel2 size as a star weight
                // on the split axis.
                if (VisibilityInformation == System.Windows.Visibility.Collapsed)
                {
                    if (this.PanelOrientation == Orientation.Horizontal)
                    {
                        ColumnDefinition2.Width = new GridLength(oldPanel2.Width, GridUnitType.Star);
                    }
                    else
                    {
                        RowDefinition2.Height = new GridLength(oldPanel2.Height, GridUnitType.Star);
                    }
                }
            }
        }


        /// <summary>
        /// Writes the values that InitMemoValue and the constructor read back. Visibility and
        /// orientation are stored by enum name. The second-panel size is "width;height": when
        /// Panel2 is visible, the split-axis value is the live track size and the other comes from
        /// oldPanel2; when hidden, both come from oldPanel2. The primary size is column 1's actual
        /// width and row 1's actual height.
        /// </summary>
        private void SaveMemoValue()
        {
            ContactsOptions.Default.VisibilitySecondPanelMainContact = VisibilityInformation.ToString();
            ContactsOptions.Default.OrientationMainContact = PanelOrientation.ToString();
            if (VisibilityInformation == System.Windows.Visibility.Visible)
            {
                if (PanelOrientation == Orientation.Horizontal)
                {
                    ContactsOptions.Default.SizeSecondPanelMainContact = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0};{1}", ColumnDefinition2.ActualWidth.ToString(), oldPanel2.Height);
                }
                else
                {
                    ContactsOptions.Default.SizeSecondPanelMainContact = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0};{1}", oldPanel2.Width, RowDefinition2.ActualHeight.ToString());
                }
            }
            else
            {
                ContactsOptions.Default.SizeSecondPanelMainContact = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0};{1}", oldPanel2.Width.ToString(), oldPanel2.Height.ToString());
            }
            ContactsOptions.Default.SizePrimaryPanelMainContact = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0};{1}", ColumnDefinition1.ActualWidth.ToString(), RowDefinition1.ActualHeight.ToString());
        }
        #endregion Setting


        #region ActionEventHandler
        /// <summary>
        /// Acts only on GenericEvent objects whose Context is ToolbarWorksheet, ContactMain or
        /// GadgetContactMain, whose TargetId is null, and whose Target is ContainerView or null.
        /// Each GenericAction with a string name is handled in list order, and unknown names are
        /// ignored. Parameters are cast without checks, so each action expects the types its case
        /// uses.
        /// </summary>
        public void ActionEventHandler(object EventObject)
        {
            GenericEvent thisEventObject = EventObject as GenericEvent;
            GestDictionnary.GetContextId(this.Context);
            if (thisEventObject != null)
            {
                if ((thisEventObject.Context == "ToolbarWorksheet") || (thisEventObject.Context == "ContactMain") || (thisEventObject.Context == "GadgetContactMain"))
                {
                    if (thisEventObject.TargetId == null)
                    {
                        if ((thisEventObject.Target == "ContainerView") || (thisEventObject.Target == null))
                        {
                            foreach (object actionObject in thisEventObject.Action)
                            {
                                GenericAction action = actionObject as GenericAction;
                                if (action != null)
                                {
                                    string sAction = action.Action as string;
                                    object[] parms = action.Parameters;

                                    if (sAction != null)
                                    {
                                        switch (sAction)
                                        {
                                            case "ShowHidePanelRight":
                                                // For contact contexts, or when the source is
                                                // AdjustMaximizeWindow, the action applies only when
                                                // the context equals this instance's ContactMode, so
                                                // a ContactMain event is ignored by the gadget
                                                // instance and vice versa. The break ends only this
                                                // action.
                                                if ((thisEventObject.Context == "ContactMain") || (thisEventObject.Context == "GadgetContactMain")
                                                    || (thisEventObject.SourceId == "AdjustMaximizeWindow"))
                                                {

                                                    if (thisEventObject.Context != this.ContactMode)
                                                    {
                                                        break;
                                                    }
                                                }
                                                // Accepted forms are [visibility] or [visibility,
                                                // "MainToolbarContainerView"]; other lengths or
                                                // names are ignored.
                                                if ((parms.Length == 1) ||
                                                    ((parms.Length == 2) &&
                                                     (string.Compare((string)parms[1], "MainToolbarContainerView") == 0)))
                                                {
                                                    this.VisibilityInformation = (Visibility)parms[0];
                                                }
                                                break;

                                            case "OrientationPanelRight":
                                                // The first parameter must be an Orientation; it
                                                // goes through the full PanelOrientation setter.
                                                PanelOrientation = (Orientation)parms[0];
                                                break;

                                            case "ActivedThisPanel":
                                                // The flag is cleared, then set only when the second
                                                // parameter is the string
                                                // ModeCreateNewContactActived, before
                                                // ActivedByProgrammThisPanel runs.
                                                bModeCreateNewContactActivated = false;
                                                if ( parms.Length> 1)
                                                {
                                                    string valParm =  parms[1] as string;
                                                    if ( !string.IsNullOrEmpty(valParm))
                                                    {
                                                    bModeCreateNewContactActivated = string.Compare(valParm, "ModeCreateNewContactActived") == 0;
                                                }
                                                }

                                                ActivedByProgrammThisPanel(parms[0]);
                                                break;

                                            case "DeactiveThisPanel":
                                                // Accepted only as ["MainToolbarContainerView"], and
                                                // never for the ToolbarWorksheet context.
                                                if ((parms.Length == 1) &&
                                                    (string.Compare((string)parms[0], "MainToolbarContainerView") == 0)
                                                    &&
                                                    (thisEventObject.Context != "ToolbarWorksheet"))
                                                {
                                                    deactivateByProgramm();
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// There are three cases. When the string equals this class's name, this view is activated
        /// and, if Panel2 is hidden, the window may grow to fit the directory. Any other string is
        /// taken as an interface full name: the matching tab is selected and activation is
        /// published. A non-string object other than this view deactivates both selected items.
        /// </summary>
        private void ActivedByProgrammThisPanel(object interfaceNamePanel)
        {
            if (interfaceNamePanel is string)
            {
                string interfaceNamePanelStr = this.GetType().Name;
                if (((string)interfaceNamePanel).CompareTo(interfaceNamePanelStr) == 0)
                {
                    if (alternativeContactDirectory == false)
                    {
                        eventAggregator.GetEvent<ActivatedViewEvent>().Publish(
                            new ActivatedEvent
                            {
                                Source = null,
                                Target = this.tabControlContactPanelLeftMultiMediaViews.SelectedItem,
                                Active = true,
                            });
                    }

                    if ((VisibilityInformation == System.Windows.Visibility.Collapsed))
                    {
                        this.IsVisibleView = true;


                        ContactSizeManager.PanelContactLeft.IsVisible = Visibility.Visible;
                        if ((windMainInit == null) || ((windMainInit != null) && (windMainInit.WindowState == System.Windows.WindowState.Normal)))
                        {
                            double valWidth = 0;
                            double valHeight = 0;

                            CalcMinSizeContact();
                            // The window grows so it can hold the remembered column 1 and row 1
                            // sizes, or MinSize if that is larger. Example: oldWidthCol1 500,
                            // MinSize.Width 390, window ActualWidth 420 give +80. oldHeightRow1
                            // 350 against a window height of 400 gives -50, which is clamped to 0.
                            // Only growth is requested, and nothing is sent without a window.
                            if (windMainInit != null)
                            {
                                if (oldWidthCol1 > MinSize.Width)
                                {
                                    valWidth = oldWidthCol1 - windMainInit.ActualWidth;
                                    ColumnDefinition1.Width = new GridLength(oldWidthCol1, GridUnitType.Star);
                                }
                                else
                                {
                                    valWidth = MinSize.Width - windMainInit.ActualWidth;
                                }

                                if (oldHeightRow1 > MinSize.Height)
                                {
                                    valHeight = oldHeightRow1 - windMainInit.ActualHeight;
                                    RowDefinition1.Height = new GridLength(oldHeightRow1, GridUnitType.Star);
                                }
                                else
                                {
                                    valHeight = MinSize.Height - windMainInit.ActualHeight;
                                }

                            }
                            string sTarget = "IToolbarWindow";
                            if (!(windMainInit is Torravan.Desktop.Modules.Windows.Views.Toolbar.IToolbarWindow))
                            {
                                sTarget = "IGadgetMyWorkspaceWindow";
                            }


                            if (valHeight < 0)
                            {
                                valHeight = 0;
                            }
                            if (valWidth < 0)
                            {
                                valWidth = 0;
                            }

                            if ((valHeight != 0) || (valWidth != 0))
                            {
                                eventAggregator.GetEvent<GenericResizingEvent>().Publish(new ResizingEvent
                                {
                                    Source = "Contact",
                                    Target = sTarget,
                                    Width = valWidth,
                                    Height = valHeight,
                                    Operator = ResizingEvent.OperatorResize.Plus
                                });
                            }
                        }
                    }
                    else
                    {
                        // With Panel2 already visible, the left panel is marked visible and, in
                        // tab mode, the selected information view is activated.
                        ContactSizeManager.PanelContactLeft.IsVisible = Visibility.Visible;
                        if (alternativeContactDirectory == false)
                        {
                            eventAggregator.GetEvent<ActivatedViewEvent>().Publish(
                                new ActivatedEvent
                                {
                                    Source = null,
                                    Target = this.tabControlContactPanelRightMultiMediaViews.SelectedItem,
                                    Active = true,
                                });
                        }
                    }
                }
                else  // On est Actif
                {
                    // TestIfGoodPanel selects the first tab implementing the named interface,
                    // searching the left tabs first and then the right. IsActivedOther tells
                    // whether one was found.
                    bool bContactInformation = false;
                    bool IsActivedOther = false;

                    // Recherche dans le centre directory.
                    if (alternativeContactDirectory == false)
                    {
                        foreach (UserControl child in this.tabControlContactPanelLeftMultiMediaViews.Items)
                        {
                            if (this.TestIfGoodPanel(this.tabControlContactPanelLeftMultiMediaViews, child, (string)interfaceNamePanel))
                            {
                                IsActivedOther = true;
                                break;
                            }
                        }
                    }
                    // Recherche dans Information
                    if (IsActivedOther == false)
                    {
                        foreach (UserControl child in this.tabControlContactPanelRightMultiMediaViews.Items)
                        {
                            if (this.TestIfGoodPanel(this.tabControlContactPanelRightMultiMediaViews, child, (string)interfaceNamePanel))
                            {
                                interfaceNamePanelStr = interfaceNamePanel as string;
                                if (!string.IsNullOrEmpty(interfaceNamePanelStr))
                                {
                                    // bContactInformation becomes true when Type.GetType resolves
                                    // the name to the same type that the selected information item
                                    // reports for that interface. In that case no activation
                                    // events are published here.
                                    Type interfacePanel = Type.GetType(interfaceNamePanelStr);
                                    Type selFullName = this.tabControlContactPanelRightMultiMediaViews.SelectedItem.GetType();
                                    Type selected = selFullName.GetInterface(interfaceNamePanelStr);
                                    bContactInformation = (interfacePanel == selected) ? true : false;
                                }
                                IsActivedOther = true;
                                break;
                            }
                        }
                    }
                    // Publishes for both selected items with Active equal to whether a panel was
                    // found, so an unknown name deactivates them. The left item is published only
                    // in tab mode, and both only outside create-new-contact mode.
                    if (bContactInformation == false)
                    {
                        if ((alternativeContactDirectory == false) && (this.bModeCreateNewContactActivated == false))
                        {
                            eventAggregator.GetEvent<ActivatedViewEvent>().Publish(
                                new ActivatedEvent
                                {
                                    Source = null,
                                    Target = this.tabControlContactPanelLeftMultiMediaViews.SelectedItem,
                                    Active = IsActivedOther,
                                });
                        }
                        if  (this.bModeCreateNewContactActivated == false) 
                        { 
                        eventAggregator.GetEvent<ActivatedViewEvent>().Publish(
                            new ActivatedEvent
                            {
                                Source = null,
                                Target = this.tabControlContactPanelRightMultiMediaViews.SelectedItem,
                                Active = IsActivedOther,
                            });
                    }
                }
            }

            }
            else
            {
                // A non-string parameter that is not this view deactivates both selected items;
                // this is also suppressed in create-new-contact mode.
                if (interfaceNamePanel != (object)this)
                {
                    if ((alternativeContactDirectory == false) && (this.bModeCreateNewContactActivated == false))
                    {
                        eventAggregator.GetEvent<ActivatedViewEvent>().Publish(
                        new ActivatedEvent
                        {
                            Source = null,
                            Target = this.tabControlContactPanelLeftMultiMediaViews.SelectedItem,
                            Active = false,
                        });
                    }
                    if (this.bModeCreateNewContactActivated == false)
                    {
                    eventAggregator.GetEvent<ActivatedViewEvent>().Publish(
                        new ActivatedEvent
                        {
                            Source = null,
                            Target = this.tabControlContactPanelRightMultiMediaViews.SelectedItem,
                            Active = false,
                        });
                }
                }
            }
        }

        /// <summary>
        /// Matches the full name of any interface the control's type implements. As a side effect,
        /// it selects that control in the given tab control, which raises its SelectionChanged.
        /// </summary>
        private bool TestIfGoodPanel(System.Windows.Controls.TabControl tabControl, UserControl userControl, string interfaceNamePanel)
        {
            Type[] tabListInterface = userControl.GetType().GetInterfaces();
            foreach (Type fulltype in tabListInterface)
            {
                if (fulltype.FullName == interfaceNamePanel)
                {
                    tabControl.SelectedItem = userControl;
                    return true;
                }

            }
            return false;
        }
        #endregion ActionEventHandler

        #region SizeWindow

        /// <summary>
        /// Hooked on the host window. While the window is in Normal state, row 1's current actual
        /// height is remembered through the clamping setter; the window's new size is only traced.
        /// </summary>
        private void MainToolbarContainerView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (windMainInit.WindowState == System.Windows.WindowState.Normal)
            {
                this.oldHeightRow1 = RowDefinition1.ActualHeight;
            }

            traceHelperSize.DebugFormat("[MainToolBarContact] SizeChanged OnWindow New Size:{0}, Previous Size:{1} PanelOrientation:{2}", e.NewSize, e.PreviousSize, PanelOrientation);
        }

        #endregion SizeWindow

        #region MySplitter

        /// <summary>
        /// While the splitter holds the mouse, column or row 1 is unlocked so the drag can resize
        /// it.
        /// </summary>
        private void SplitterGrid_GotMouseCapture(object sender, RoutedEventArgs e)
        {
            MoveSplitterGrid = true;
            UnlockPanel1();
        }

        private void SplitterGrid_LostMouseCapture(object sender, RoutedEventArgs e)
        {
            // Pins the track at the size the drag left it, but only when this splitter had
            // captured the mouse.
            if (MoveSplitterGrid == true)
            {
                LockPanel1();
            }
            MoveSplitterGrid = false;
        }

        /// <summary>
        /// Pinning sets MinWidth = MaxWidth = current actual width, which fixes the star track.
        /// UpdateContent and UpdateContentMaximized pin tracks the same way.
        /// </summary>
        void LockPanel1()
        {
            if (this.PanelOrientation == Orientation.Horizontal)
            {
                this.ColumnDefinition1.MinWidth = this.ColumnDefinition1.ActualWidth;
                this.ColumnDefinition1.MaxWidth = this.ColumnDefinition1.ActualWidth;
            }
            else
            {
                this.RowDefinition1.MinHeight = this.RowDefinition1.ActualHeight;
                this.RowDefinition1.MaxHeight = this.RowDefinition1.ActualHeight;
            }
        }

        /// <summary>
        /// Restores the minimum from MinWidthCol1 or MinHeightRow1 with an unbounded maximum, and
        /// sets the star weight to the track's current actual size.
        /// </summary>
        void UnlockPanel1()
        {
            if (this.PanelOrientation == Orientation.Horizontal)
            {
                double delta1 = this.ColumnDefinition1.ActualWidth;
                this.ColumnDefinition1.MinWidth = this.MinWidthCol1;
                this.ColumnDefinition1.MaxWidth = Double.PositiveInfinity;
                this.ColumnDefinition1.Width = new GridLength(delta1, GridUnitType.Star);
            }
            else
            {
                double delta1 = this.RowDefinition1.ActualHeight;
                this.RowDefinition1.MinHeight = this.MinHeightRow1;
                this.RowDefinition1.MaxHeight = Double.PositiveInfinity;
                this.RowDefinition1.Height = new GridLength(delta1, GridUnitType.Star);

            }
        }

        #endregion MySplitter

        #region SizeInformationPopup

        #region Refresh

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            RefreshSizeInformation();
        }


        /// <summary>
        /// Fills the diagnostic popup labels from the host window and the grid tracks. Does nothing
        /// unless the size-information option is on.
        /// </summary>
        private void RefreshSizeInformation()
        {
            if (Torravan.Desktop.Modules.Windows.WindowsOptions.Default.GeneralSizeInformationIsEnable == true)
            {
                System.Windows.Window window = System.Windows.Window.GetWindow(this);
                if (window != null)
                {
                    this.LabelWindow_ActualWidth.Content = window.ActualWidth;
                    this.LabelWindow_ActualHeight.Content = window.ActualHeight;
                    this.LabelWindow_Width.Content = window.Width;
                    this.LabelWindow_Height.Content = window.ActualHeight;
                    this.LabelWindow_MinWidth.Content = window.MinWidth;
                    this.LabelWindow_MinHeight.Content = window.MinHeight;
                    this.LabelWindow_MaxWidth.Content = window.MaxWidth;
                    this.LabelWindow_MaxHeight.Content = window.MaxHeight;
                }
                this.LabelRowDefinition1_ActualHeight.Content = this.RowDefinition1.ActualHeight;
                this.LabelRowDefinition2_ActualHeight.Content = this.RowDefinition2.ActualHeight;
                this.LabelColumnDefinition1_ActualWidth.Content = this.ColumnDefinition1.ActualWidth;
                this.LabelColumnDefinition2_ActualWidth.Content = this.ColumnDefinition2.ActualWidth;
            }
        }
        #endregion Refresh

        #region Close
        /// <summary>
        /// Closes the diagnostic popup if it is open.
        /// </summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            if (this.SizeInformationPopup.IsOpen == true)
            {
                this.SizeInformationPopup.IsOpen = false;
            }
        }
        #endregion Close

        #region OnMouseDown
        /// <summary>
        /// Releasing the left button with Ctrl, Alt or Shift held reopens the diagnostic popup when
        /// the size-information option is on.
        /// </summary>
        private void MyMainToolbarContainerView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) > 0 ||
               (Keyboard.Modifiers & ModifierKeys.Alt) > 0 ||
               (Keyboard.Modifiers & ModifierKeys.Shift) > 0)
            {
                if (Torravan.Desktop.Modules.Windows.WindowsOptions.Default.GeneralSizeInformationIsEnable == true)
                {
                    if (this.SizeInformationPopup.IsOpen == false)
                    {
                        this.SizeInformationPopup.IsOpen = true;
                    }
                }
            }
        }
        #endregion OnMouseDown
        #endregion SizeInformationPopup
    }
}
