using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.ComponentModel;
using Microsoft.Practices.Composite.Wpf.Events;
using System.Linq;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Windows.Views.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Infrastructure.Events;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Windows.Views.Common.DimSize;
using System.Windows.Input;
using System.Diagnostics;
using Torravan.Desktop.Modules.Windows.Event;
using Microsoft.Practices.Composite.Regions;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;

namespace Torravan.Desktop.Modules.Windows.Interactions
{

    public partial class CaseView : UserControl, ICaseView, IView, IMin, INotifyPropertyChanged, ISortableItem, IFlash
    {
        #region Private Fields
        /// <summary>
        /// Used to resolve the size tracer, the expander group opener, the size manager, the alert
        /// manager, the control extensions and the tooltip detail manager.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly IViewManager viewManager;
        private readonly IEventAggregator eventAggregator;
        private readonly ILogger log;
        /// <summary>
        /// Resolved in the constructor and given sizing trace messages, kept apart from the main
        /// logger.
        /// </summary>
        protected ITraceHelperSize TraceHelperSize;
        private RelativeSizeUsingFontSizeRatioOptionConverter sizeConverter = new RelativeSizeUsingFontSizeRatioOptionConverter();
        /// <summary>
        /// Stays false until the first PanelOrientation assignment, and while it is false
        /// UpdatePanel returns at once, so the assignment in Create places the panels without
        /// running CalcContent.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// The enclosing Window, found on load or on demand by GetOldSize; its WindowState decides
        /// how widths are remembered and whether RightColumn_SizeChanged stores them. Destroy
        /// clears it.
        /// </summary>
        private Window windMainInit;
        private DispatcherTimer dispatcherTimerFlashing;
        /// <summary>
        /// Set only in popup mode, when the case's media type lists the Pinned display mode;
        /// Destroy then knows the popup side button region was filled and must be emptied.
        /// </summary>
        private bool isEnabledCaseViewPopupSideButtonRegion;
        /// <summary>
        /// Label "[automationId|container]", or "[?|container]" when there is no case, used only in
        /// debug log lines.
        /// </summary>
        private string theId;
        /// <summary>
        /// Last MinHeight reported by the main bundle view through CaseViewEvent;
        /// RefreshMinSizeHeight adds it to the case data height.
        /// </summary>
        private double MainbundleViewMinHeight;
        /// <summary>
        /// True while the splitter holds mouse capture; during that time every size change locks
        /// column 1 at its current actual width.
        /// </summary>
        private bool MoveSplitterGrid;
        /// <summary>
        /// Remembered size of the information panel. Width starts from the stored information panel
        /// width in Create, GetOldSize refreshes it from the grid, and CalcContent raises it to
        /// column 2's minimum.
        /// </summary>
        private Size oldPanel2;
        /// <summary>
        /// Copy of the case id taken in Create, so Destroy can still log and find the alert section
        /// when Model.Case is null by then.
        /// </summary>
        private string caseId = "";
        /// <summary>
        /// Both flags hold bool.TrueString or bool.FalseString and are compared as strings.
        /// HasInteractionBody takes whatever string the event carries, so a null or other value
        /// matches neither branch that tests it.
        /// </summary>
        private string HasMainBundle = bool.FalseString;
        private string HasInteractionBody = bool.FalseString;
        /// <summary>
        /// Splitter allowance; CalcContent adds it and 2 more to the right panel's minimum width.
        /// </summary>
        private double widthSplitterGrid = 7;
        #endregion Private Fields


        #region Constructor

        /// <summary>
        /// Only wires dependencies and size defaults. Regions, subscriptions and the size manager
        /// are set up later in Create.
        /// </summary>
        public CaseView(IUnityContainer container, IViewManager viewManager, ICaseViewModel casePresentationModel, IEventAggregator eventAggregator, ILogger log)
        {

            this.container = container;
            TraceHelperSize = container.Resolve<ITraceHelperSize>();
            this.Model = casePresentationModel;
            this.viewManager = viewManager;
            this.eventAggregator = eventAggregator;
            // Set through the field, so no PropertyChanged is raised; the model flag is set
            // separately on the next line.
            this.leftPanelShown = true;

            Model.IsCaseInteractionPanelVisible = true;
            this.log = log.CreateChildLogger("CaseView");
            InitializeComponent();

            // Captures the Width and Height present right after InitializeComponent as the minimum
            // size, before the next two lines set them to NaN so layout can size the control
            // freely.
            this.MinSize = new MSize { Width = this.Width, Height = this.Height};

            this.Width = double.NaN;
            this.Height = double.NaN;
            // Only seeds oldHeightRow1 (42 or 350, depending on the size-to-content option); the
            // returned value is not used here.
            this.RedefineOldWidthCol1();

        }
        #endregion Constructor

        private double ConvertSizes(double originalSize)
        {
            return (double)sizeConverter.Convert(originalSize, (Type)null, null, (System.Globalization.CultureInfo)null);
        }

        #region Interface Implementations
        public IRegionManager RegionManager
        {
            get;
            set;
        }

        public object Context
        {
            get;
            set;
        }

        private string interactionType = "default";

        public Torravan.Desktop.Modules.Windows.Views.Interactions.Container.InteractionContainerType InteractionContainer
        {
            get;
            set;
        }

        /// <summary>
        /// Read by RefreshScrollVerticalVisibility in the main-bundle-without-body case. The setter
        /// only stores the value and raises nothing, so a change applies at the next refresh.
        /// </summary>
        private bool hasMainBubleCustomInfoOnInteractions = false;
        public bool HasMainBubleCustomInfoOnInteractions
        {
            get
            {
                return this.hasMainBubleCustomInfoOnInteractions;
            }
            set
            {
                if (value != this.hasMainBubleCustomInfoOnInteractions)
                {
                    this.hasMainBubleCustomInfoOnInteractions = value;
                }
            }
        }

        /// <summary>
        /// Builds the view once after construction, in a fixed order: subscriptions and context,
        /// then the container type and case, stored widths, the size manager, the regions, the
        /// information panel's visibility, Model.Load, the column 1 width, size registration and
        /// finally the flash timer. The context's Case entry has to hold a case, because its CaseId
        /// is read without a check later in this method.
        /// </summary>
        public virtual void Create()
        {
            // On the UI thread; CaseEventHandler keeps only events about this case that come from
            // the main bundle view.
            this.eventAggregator.GetEvent<CaseViewEvent>().Subscribe(this.CaseEventHandler, ThreadOption.UIThread);
            // Any change in the consultation bundle items rechecks the scroll bar mode and the
            // minimum height.
            consultationBundlesItemsControl.ItemContainerGenerator.ItemsChanged += new ItemsChangedEventHandler(this.ItemContainerGenerator_ItemsChanged);

            this.viewManager.SetRegionManagerForControl(this, this.detailToolTip);

            IDictionary<string, object> contextDictionary = this.Context as IDictionary<string, object>;
            if (contextDictionary != null)
            {
                // Puts this view and a freshly resolved expander group opener into the shared
                // context, so other views built with the same dictionary can reach both.
                contextDictionary["CaseView"] = this;
                contextDictionary["ExpanderGroupOpener"] = container.Resolve<IExpanderGroupOpener>();

                if (contextDictionary.ContainsKey("InteractionContainerType"))
                {
                    // An entry that is not an InteractionContainerType is swallowed by the empty
                    // catch, and InteractionContainer keeps its current value.
                    try {
                        InteractionContainer = (InteractionContainerType) contextDictionary["InteractionContainerType"];
                    } catch {}
                }
                if (InteractionContainer == InteractionContainerType.Popup)
                    (contextDictionary["ExpanderGroupOpener"] as IExpanderGroupOpener).ContainerDisplayMode = ContainerDisplayMode.Popup;
                else if (InteractionContainer == InteractionContainerType.Popup)
                    (contextDictionary["ExpanderGroupOpener"] as IExpanderGroupOpener).ContainerDisplayMode = ContainerDisplayMode.Pinned;

                // Anything in the Case entry that is not an ICase turns into null through the as
                // cast.
                this.Model.Case = contextDictionary.TryGetValue("Case") as ICase;

                this.theId = "["+"?" + "|" + this.InteractionContainer + "]";
                if (this.Model.Case != null)
                {
                    this.theId = "[" + this.Model.Case.AutomationId + "|" + this.InteractionContainer + "]";
                }

                if (log.IsDebugEnabled)
                    log.DebugFormat("CaseView: Create {0}", this.theId);


                // interactionType stays "default" when there is no main interaction. Every width
                // and visibility option is keyed by it, so cases of the same type share their
                // stored layout.
                if (Model.Case != null && Model.Case.MainInteraction != null)
                {
                    interactionType = Model.Case.MainInteraction.Type;
                }
            }

            // A stored width of 1 or less counts as unset and is replaced by 430 before it is
            // read; a stored 0, for example, becomes 430 and then seeds oldPanel2.Width.
            if (WindowsOptions.Default.GetInteractionWindowInformationPanelWidth(interactionType) <= 1)
            {
                WindowsOptions.Default.SetInteractionWindowInformationPanelWidth(interactionType, 430);
            }
            // Only the width matters here; the height stays 0 until GetOldSize reads the grid
            // rows.
            this.oldPanel2 = new Size(WindowsOptions.Default.GetInteractionWindowInformationPanelWidth(interactionType), 0);

            // One size manager per view, linked back through OwnerView. Its PropertyChanged events
            // drive MinSize and the column recalculation, and Destroy detaches and releases it.
            this.CaseViewSizeManager = container.Resolve<ICaseViewSizeManager>();
            this.CaseViewSizeManager.OwnerView = this;
            this.CaseViewSizeManager.PropertyChanged += CaseViewSizeManager_PropertyChanged;

            // The size-to-content option picks the starting values, 200 by 42 instead of 200 by
            // 200.
            if (!WindowsOptions.Default.InteractionBarSizeCaseViewToContent(this))
            {

                this.CaseViewSizeManager.Init(200, 200);
            }
            else
            {
                this.CaseViewSizeManager.Init(200, 42);
            }

            this.CaseViewSizeManager.DeltaMainBorder.Width = 10;
            this.CaseViewSizeManager.DeltaMainBorder.Height = 10;

            LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);

            // Each size change of the right panel writes the current widths back to the options.
            this.Panel2.SizeChanged += RightColumn_SizeChanged;

            // The third argument keeps a strong reference to the handler, so the view stays
            // subscribed until Destroy calls Unsubscribe.
            this.eventAggregator.GetEvent<GenericViewEvent>().Subscribe(this.ActionEventHandler, ThreadOption.UIThread, true);

            // The error region is always filled. The worksheet and the side buttons are filled
            // only outside a popup, and a popup may get the popup side buttons instead.
            viewManager.InstantiateViewsInRegion(this, "InteractionsErrorRegion");

            if(InteractionContainer != Torravan.Desktop.Modules.Windows.Views.Interactions.Container.InteractionContainerType.Popup)
                viewManager.InstantiateViewsInRegion(this, "InteractionWorksheetRegion");

            viewManager.InstantiateViewsInRegion(this, "CaseViewButtonRegion");
            if (InteractionContainer != Torravan.Desktop.Modules.Windows.Views.Interactions.Container.InteractionContainerType.Popup)
            {
                viewManager.InstantiateViewsInRegion(this, "CaseViewSideButtonRegion");
            }
            else
            {
                if (Model.Case != null)
                {
                    string mediaType = "";
                    // Without a MainInteractionMediaType entry, an empty media type is passed on
                    // to the display mode lookup.
                    if (Model.Case.UserData.ContainsKey("MainInteractionMediaType"))
                        mediaType = Model.Case.UserData["MainInteractionMediaType"] as string;
                    var buttons = HelperInteractionBarQuickAccessConfiguration.GetDisplayModeByMediaType(mediaType);
                    if (buttons.Contains(DisplayMode.Pinned))
                    {
                        this.isEnabledCaseViewPopupSideButtonRegion = true;
                    }
                }

                // In a popup the splitter and the normal side buttons are Hidden, which keeps
                // their layout space but makes them invisible.
                this.GridSplitter.Visibility = Visibility.Hidden;
                this.sideButtonItemsControl.Visibility = Visibility.Hidden;
                if (isEnabledCaseViewPopupSideButtonRegion)
                {
                    this.sideButtonPoupItemsControl.Visibility = Visibility.Visible;
                    viewManager.InstantiateViewsInRegion(this, "CaseViewPopupSideButtonRegion");
                }
                else
                {
                    this.sideButtonPoupItemsControl.Visibility = Visibility.Hidden;
                }
            }

            // Links the error view's model to this case. AlertSection is the case id, the same key
            // Destroy later removes from the alert manager.
            ILastAlertErrorView lv = viewManager.GetViewInRegion(this, "InteractionsErrorRegion", "InteractionsErrorView") as ILastAlertErrorView;
            if (lv != null)
            {
                Model.LastAlertErrorViewModel = lv.Model;
                Model.LastAlertErrorViewModel.AlertSection = Model.Case.CaseId;
            }

            // Kept apart from Model.Case so Destroy can still use it when the case has been
            // cleared.
            this.caseId = Model.Case.CaseId;

            // Instantiate the view displaying data of the case.
            if (Model.IsDisplayedCaseDataInformation)
            {
                viewManager.InstantiateViewsInRegion(this, "CaseDataRegion");
            }

            // This is the first orientation assignment, so SwitchTo runs even if Panel2 already
            // sits in column 1; its UpdatePanel call returns at once because initialized is still
            // false.
            this.PanelOrientation = System.Windows.Controls.Orientation.Horizontal;

            // The information panel starts visible only when the last shown panel exists in the
            // worksheet region and the stored show flag is true. Any other case collapses it, and
            // a popup always collapses it.
            string LastInformationView = WindowsOptions.Default.GetInteractionWindowLastInformationPanel(interactionType);
            bool ShowInformationView = WindowsOptions.Default.GetInteractionWindowShowInformationPanel(interactionType);
            if (viewManager.GetViewInRegion(this, "InteractionWorksheetRegion", LastInformationView) != null)
            {
                if (ShowInformationView != false)
                {
                    VisibilityInformation = Visibility.Visible;
                }
                else
                {
                    VisibilityInformation = Visibility.Collapsed;
                }
            }
            else
            {
                VisibilityInformation = Visibility.Collapsed;
            }
            if (this.InteractionContainer == InteractionContainerType.Popup)
            {
                VisibilityInformation = Visibility.Collapsed;
            }
            else
            {
                // Outside a popup, the chosen visibility is announced to the container together
                // with the name of the last panel.
                SendShowHideInformationView(VisibilityInformation, LastInformationView);
            }

            this.Model.Load();

            // The left column starts from the stored base width, or from FloatingWidth in a popup,
            // as a fixed pixel width.
            this.oldWidthCol1 = WindowsOptions.Default.GetInteractionWindowBasePanelWidth(interactionType);
            if (InteractionContainer == InteractionContainerType.Popup)
            {
                this.oldWidthCol1 = WindowsOptions.Default.FloatingWidth;
            }
            TraceHelperSize.DebugFormat("Create GetInteractionWindowBasePanelWidth: [{0}/{1}]", interactionType, this.oldWidthCol1);
            this.ColumnDefinition1.Width = new GridLength(this.oldWidthCol1, GridUnitType.Pixel);

            // Registers the region views' minimum sizes now that the regions are filled. It runs
            // again on Loaded and on ActivedThisPanel, and each run hooks IsVisibleChanged only
            // for views the manager reports as newly added.
            LoadCaseViewSizeManager();

            // Created last. Until Create has run, StartFlash sees a null timer and does nothing.
            dispatcherTimerFlashing = new DispatcherTimer();
            dispatcherTimerFlashing.Interval = TimeSpan.FromMilliseconds(1000);
            dispatcherTimerFlashing.Tick += new EventHandler(dispatcherTimerFlashing_Tick);
        }

        /// <summary>
        /// Reacts only to CaseEvents for this case whose source is "MainBundleView". Every handled
        /// property except Destroy marks the main bundle as present.
        /// </summary>
        private void CaseEventHandler(Object EventObject)
        {
            CaseEvent casEvt = EventObject as CaseEvent;

            if (this.Model != null && Model.Case != null && casEvt != null && casEvt.CaseId == Model.Case.CaseId && casEvt.Source == "MainBundleView")
            {
                if (casEvt.Property == "HasInteractionBody")
                {
                    this.HasInteractionBody = casEvt.Value as String;
                    this.HasMainBundle = bool.TrueString;
                    this.RefreshScrollVerticalVisibility();
                }
                else if (casEvt.Property == "MinHeight")
                {
                    // The value has to be a boxed double for this cast.
                    this.MainbundleViewMinHeight = (double)casEvt.Value;
                    this.HasMainBundle = bool.TrueString;
                    this.RefreshMinSizeHeight();
                }
                else if (casEvt.Property == "Create")
                {
                    this.HasMainBundle = bool.TrueString;
                    this.RefreshScrollVerticalVisibility();
                }
                else if (casEvt.Property == "Destroy")
                {
                    this.HasMainBundle = bool.FalseString;
                    this.RefreshScrollVerticalVisibility();
                }
            }
        }

        /// <summary>
        /// Sets MinSize.Height. With size-to-content on, it is the main bundle's minimum. Otherwise
        /// it follows the size manager, except when there is no body and fewer than two bundles:
        /// then it is the larger of the case data grid height plus the bundle minimum and the
        /// manager's height. For example, 80 + 150 = 230 against 200 gives 230. A body flag that is
        /// neither True nor False, with under two bundles, leaves it unchanged.
        /// </summary>
        private void RefreshMinSizeHeight()
        {
            if (WindowsOptions.Default.InteractionBarSizeCaseViewToContent(this))
            {
                MinSize.Height = this.MainbundleViewMinHeight;
            }
            else
            {
                if (this.CaseViewSizeManager != null)
                {
                    if (this.HasInteractionBody == bool.TrueString)
                    {
                        if (this.MinSize.Height != this.CaseViewSizeManager.MinSize.Height)
                        {
                            this.MinSize.Height = this.CaseViewSizeManager.MinSize.Height;
                        }
                    }
                    else if (consultationBundlesItemsControl.Items.Count >= 2)
                    {
                        if (this.MinSize.Height != this.CaseViewSizeManager.MinSize.Height)
                        {
                            this.MinSize.Height = this.CaseViewSizeManager.MinSize.Height;
                        }
                    }
                    else if (this.HasInteractionBody == bool.FalseString)
                    {
                        if (this.UniformGridCaseData.ActualHeight + this.MainbundleViewMinHeight > this.CaseViewSizeManager.MinSize.Height)
                        {
                            this.MinSize.Height = this.UniformGridCaseData.ActualHeight + this.MainbundleViewMinHeight;
                        }
                        else
                        {
                            this.MinSize.Height = this.CaseViewSizeManager.MinSize.Height;
                        }
                    }
                }
            }
        }

        private void ItemContainerGenerator_ItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            this.RefreshScrollVerticalVisibility();
        }

        /// <summary>
        /// Chooses the vertical scroll bar mode. In most cases it binds the mode to the
        /// ScrollViewer's own ScrollableHeight through IsNotZeroScrollBarVisibilityConverter, and
        /// only if no binding exists yet, so repeated calls never stack bindings. A main bundle
        /// without a body instead gets a fixed mode: Disabled, or Auto when custom info is shown.
        /// It ends by recomputing the minimum height.
        /// </summary>
        private void RefreshScrollVerticalVisibility()
        {
            if (this.HasInteractionBody == bool.TrueString)
            {
                if (BindingOperations.GetBinding(this.ScrollViewerCase, ScrollViewer.VerticalScrollBarVisibilityProperty) == null)
                {
                    Binding myBinding = new Binding();
                    myBinding.Converter = new IsNotZeroScrollBarVisibilityConverter();
                    myBinding.Path = new PropertyPath("ScrollableHeight");
                    myBinding.RelativeSource = RelativeSource.Self;

                    this.ScrollViewerCase.SetBinding(ScrollViewer.VerticalScrollBarVisibilityProperty, myBinding);
                }
            }
            else if (consultationBundlesItemsControl.Items.Count >= 2)
            {
                if (BindingOperations.GetBinding(this.ScrollViewerCase, ScrollViewer.VerticalScrollBarVisibilityProperty) == null)
                {
                    Binding myBinding = new Binding();

                    myBinding.Converter = new IsNotZeroScrollBarVisibilityConverter();
                    myBinding.Path = new PropertyPath("ScrollableHeight");
                    myBinding.RelativeSource = RelativeSource.Self;

                    this.ScrollViewerCase.SetBinding(ScrollViewer.VerticalScrollBarVisibilityProperty, myBinding);
                }
            }
            else if (this.HasMainBundle == bool.TrueString)
            {
                if (this.HasInteractionBody == bool.FalseString)
                {
                    // Clearing the binding lets the fixed value below take effect, and lets a
                    // later call in another branch find no binding and bind again.
                    System.Windows.Data.BindingOperations.ClearBinding(this.ScrollViewerCase, ScrollViewer.VerticalScrollBarVisibilityProperty);
                    if (!this.HasMainBubleCustomInfoOnInteractions)
                    {
                        this.ScrollViewerCase.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                    }
                    else
                    {
                        this.ScrollViewerCase.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    }
                }
            }
            else
            {
                if (BindingOperations.GetBinding(this.ScrollViewerCase, ScrollViewer.VerticalScrollBarVisibilityProperty) == null)
                {
                    Binding myBinding = new Binding();

                    myBinding.Converter = new IsNotZeroScrollBarVisibilityConverter();
                    myBinding.Path = new PropertyPath("ScrollableHeight");
                    myBinding.RelativeSource = RelativeSource.Self;

                    this.ScrollViewerCase.SetBinding(ScrollViewer.VerticalScrollBarVisibilityProperty, myBinding);
                }
            }

            this.RefreshMinSizeHeight();
        }

        /// <summary>
        /// Undoes Create. Everything runs inside one try, so an exception is logged with the saved
        /// case id and the steps after it are skipped.
        /// </summary>
        public virtual void Destroy()
        {
            if (log.IsDebugEnabled)
                log.DebugFormat("CaseView: Destroy {0}", this.theId);
            try
            {
                if (this.dispatcherTimerFlashing != null)
                {
                    this.dispatcherTimerFlashing.Stop();
                    // Removing a new delegate works because delegates for the same target and
                    // method compare equal.
                    this.dispatcherTimerFlashing.Tick -= new EventHandler(dispatcherTimerFlashing_Tick);
                }

              this.eventAggregator.GetEvent<CaseViewEvent>().Unsubscribe(this.CaseEventHandler);

                consultationBundlesItemsControl.ItemContainerGenerator.ItemsChanged -= new ItemsChangedEventHandler(this.ItemContainerGenerator_ItemsChanged);
                this.Panel2.SizeChanged -= RightColumn_SizeChanged;
                if (this.CaseViewSizeManager != null)
                {
                    this.CaseViewSizeManager.PropertyChanged -= CaseViewSizeManager_PropertyChanged;
                    // Released and set to null after detaching, so later handlers that check for
                    // null skip the manager; the setter also raises PropertyChanged.
                    this.CaseViewSizeManager.Release();
                    this.CaseViewSizeManager = null;
                }
                // Still valid with the manager gone, because unregistering only removes
                // IsVisibleChanged handlers from the region views.
                UnloadCaseViewSizeManager();

                this.windMainInit = null;

                if (this.Model.Case != null)
                {
                    if (log.IsDebugEnabled)
                        log.DebugFormat("Destroy CaseView {0}", this.Model.Case.CaseId);
                }
                else
                {
                    if (log.IsWarnEnabled)
                        log.WarnFormat("Destroy CaseView {0} but Model.Case is null", this.caseId);
                }

                LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
                this.eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(this.ActionEventHandler);
                viewManager.RemoveAllViewsInRegion(this, "CaseDataRegion");
                if (InteractionContainer != Torravan.Desktop.Modules.Windows.Views.Interactions.Container.InteractionContainerType.Popup)
                    viewManager.RemoveAllViewsInRegion(this, "InteractionWorksheetRegion");

                viewManager.RemoveAllViewsInRegion(this, "CaseViewButtonRegion");
                if (InteractionContainer != Torravan.Desktop.Modules.Windows.Views.Interactions.Container.InteractionContainerType.Popup)
                {
                    viewManager.RemoveAllViewsInRegion(this, "CaseViewSideButtonRegion");
                }
                else
                {
                    if (this.isEnabledCaseViewPopupSideButtonRegion)
                        viewManager.RemoveAllViewsInRegion(this, "CaseViewPopupSideButtonRegion");
                }
                viewManager.RemoveAllViewsInRegion(this, "InteractionsErrorRegion");

                // Remove the view displaying data of the case.
                if (Model.IsDisplayedCaseDataInformation)
                {
                    viewManager.RemoveAllViewsInRegion(this, "CaseDataRegion");
                }

                this.viewManager.UnsetRegionManagerForControl(this.detailToolTip);

                // The alert manager's list for this case is dropped. The section key is the live
                // case id, or the copy from Create when the case is gone.
                IDictionary<string, ObservableCollection<Alert>> alertsBySectionName = this.container.Resolve<IAlertManager>().AlertsBySectionName;
                ObservableCollection<Alert> alertS = null;
                string section = this.caseId;
                if (Model.Case != null)
                    section = Model.Case.CaseId;

                if ((alertS = alertsBySectionName.TryGetValue(section)) != null)
                {
                    alertsBySectionName.Remove(section);
                }

                // Actual widths are read before the model unloads. They are stored only when both
                // panels are visible outside a popup, while the information panel flag is stored
                // for any non-popup view.
                double col1Width = ColumnDefinition1.ActualWidth;
                double col2Width = ColumnDefinition2.ActualWidth;

                if (CaseInteractionPanel.Visibility == Visibility.Visible &&
                    VisibilityInformation == Visibility.Visible && 
                    InteractionContainer != Torravan.Desktop.Modules.Windows.Views.Interactions.Container.InteractionContainerType.Popup)
                {
                    WindowsOptions.Default.SetInteractionWindowBasePanelWidth(interactionType, col1Width);
                    TraceHelperSize.DebugFormat("Destroy SetInteractionWindowBasePanelWidth: [{0}/{1}]", interactionType, col1Width);
                    WindowsOptions.Default.SetInteractionWindowInformationPanelWidth(interactionType, col2Width);
                    TraceHelperSize.DebugFormat("Destroy SetInteractionWindowInformationPanelWidth: [{0}/{1}]", interactionType, col2Width);
                }
                if (InteractionContainer != Torravan.Desktop.Modules.Windows.Views.Interactions.Container.InteractionContainerType.Popup)
                {
                    WindowsOptions.Default.SetInteractionWindowShowInformationPanel(interactionType, this.VisibilityInformation == System.Windows.Visibility.Visible);
                }

                // Model.Unload comes last, after all region views have been removed.
                this.Model.Unload();
            }
            catch (Exception ex)
            {
                log.Error("Destroy CaseId:'" + this.caseId + "' Exception", ex);
            }
        }
        #endregion Interface Implementations

        #region Methods
        /// <summary>
        /// Never arranges below MinWidth or MinHeight. Bounds of 150x90 with minimums of 200x100
        /// are arranged as 200x100, even though the parent offered less.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            if (log.IsDebugEnabled)
                log.DebugFormat("CaseView: ArrangeOverride Begin {1}  {0}", this.theId, arrangeBounds);
            Size newSize = new Size(arrangeBounds.Width, arrangeBounds.Height);
            if (arrangeBounds.Width < this.MinWidth) newSize.Width = this.MinWidth;
            if (arrangeBounds.Height < this.MinHeight) newSize.Height = this.MinHeight;
            if (log.IsDebugEnabled)
                log.DebugFormat("CaseView: ArrangeOverride End {1}  {0}", this.theId, newSize);
            return base.ArrangeOverride(newSize);
        }

        /// <summary>
        /// For a MinSize change, the width is copied directly while the height goes through
        /// RefreshMinSizeHeight, since it also depends on the bundles. A left or right minimum
        /// change recalculates the columns through UpdatePanel.
        /// </summary>
        private void CaseViewSizeManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ICaseViewSizeManager theCaseViewSizeManager = sender as ICaseViewSizeManager;
            if (theCaseViewSizeManager != null)
            {
                if (e.PropertyName.ToString() == "MinSize")
                {
                    if (MinSize.Width != theCaseViewSizeManager.MinSize.Width)
                    {
                        MinSize.Width = theCaseViewSizeManager.MinSize.Width;
                    }
                    if (MinSize.Height != theCaseViewSizeManager.MinSize.Height)
                    {
                        this.RefreshMinSizeHeight();
                    }
                }
                else if (e.PropertyName.ToString() == "MinSizeLeft" || e.PropertyName.ToString() == "MinSizeRight")
                {
                    UpdatePanel(this.PanelOrientation, this.VisibilityInformation);
                }
            }
        }

        /// <summary>
        /// Registers the error, case data and worksheet regions, sets the side button width to 19
        /// and asks the manager to recompute everything.
        /// </summary>
        private void LoadCaseViewSizeManager()
        {
            // Registers to get diminsion of the views
            this.RegisterMinSizeByRegion("InteractionsErrorRegion");
            this.RegisterMinSizeByRegion("CaseDataRegion");
            this.RegisterMinSizeByRegion("InteractionWorksheetRegion");

            this.CaseViewSizeManager.WidthSideButtonItemsControl = 19;
            this.CaseViewSizeManager.RefreshAll();
        }

        /// <summary>
        /// Adds each view that is both a UserControl and an IMin under the control's Name, starting
        /// with its current visibility. The visibility handler is hooked only when AddMinSize
        /// accepts the entry, and the method returns true if any entry was accepted.
        /// </summary>
        private Boolean RegisterMinSizeByRegion(String region)
        {
            Boolean modified = false;
            foreach (object item in viewManager.GetAllViewsInRegion(this, region))
            {
                UserControl IUserControl = item as System.Windows.Controls.UserControl;
                IMin IMin = item as Torravan.Desktop.Modules.Windows.Common.DimSize.IMin;
                if (IUserControl != null && IMin != null)
                {
                    Visibility visibility = IUserControl.IsVisible ? Visibility.Visible : Visibility.Collapsed;
                    if (this.CaseViewSizeManager != null && this.CaseViewSizeManager.AddMinSize(IUserControl.Name, IMin.MinSize, visibility))
                    {
                        IUserControl.IsVisibleChanged += new DependencyPropertyChangedEventHandler(userControl_IsVisibleChanged);
                        modified = true;
                    }
                }
            }
            return modified;
        }

        /// <summary>
        /// Removes the visibility handlers that registration added.
        /// </summary>
        private void UnloadCaseViewSizeManager()
        {
            // Unregisters to get diminsion of the views
            this.UnregisterMinSizeByRegion("InteractionsErrorRegion");
            this.UnregisterMinSizeByRegion("CaseDataRegion");
            this.UnregisterMinSizeByRegion("InteractionWorksheetRegion");
        }
        private Boolean UnregisterMinSizeByRegion(String region)
        {
            Boolean modified = false;
            foreach (object item in viewManager.GetAllViewsInRegion(this, region))
            {
                UserControl IUserControl = item as System.Windows.Controls.UserControl;
                IMin IMin = item as Torravan.Desktop.Modules.Windows.Common.DimSize.IMin;
                if (IUserControl != null && IMin != null)
                {
                    IUserControl.IsVisibleChanged -= userControl_IsVisibleChanged;
                }
            }
            return modified;
        }

        /// <summary>
        /// Forwards each IsVisible change to the size manager under the control's name, so hidden
        /// views stop counting toward the minimums.
        /// </summary>
        private void userControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UserControl theUserControl = sender as UserControl;
            if (theUserControl != null && e.Property.Name.ToString() == "IsVisible")
            {
                CaseViewSizeManager.Refresh(theUserControl.Name, (bool)e.NewValue);
            }
        }

        /// <summary>
        /// Stays false until a size change manages to register at least one worksheet view.
        /// </summary>
        private Boolean InitContact = false;

        /// <summary>
        /// Worksheet views can appear after Create, so each size change retries their registration
        /// until one succeeds. It then recomputes all sizes once and stops trying.
        /// </summary>
        private void ContentControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.InitContact == false)
            {
                if (this.RegisterMinSizeByRegion("InteractionWorksheetRegion"))
                {
                    this.CaseViewSizeManager.RefreshAll();
                    this.InitContact = true;
                }
            }
        }
        /// <summary>
        /// The model is the DataContext; any DataContext that is not an ICaseViewModel reads as
        /// null.
        /// </summary>
        public ICaseViewModel Model
        {
            get { return DataContext as ICaseViewModel; }
            set { DataContext = value; }
        }

        private bool rightPanelShown = false;

        /// <summary>
        /// Raises PropertyChanged only when the value really changes.
        /// </summary>
        public bool RightPanelShown
        {
            get
            {
                return rightPanelShown;
            }
            set
            {
                if (rightPanelShown != value)
                {
                    rightPanelShown = value;
                    OnPropertyChanged("RightPanelShown");
                }
            }
        }

        private bool leftPanelShown = false;

        /// <summary>
        /// On change, also mirrors the value into the model's IsCaseInteractionPanelVisible before
        /// notifying.
        /// </summary>
        public bool LeftPanelShown
        {
            get
            {
                return leftPanelShown;
            }
            set
            {
                if (leftPanelShown != value)
                {
                    leftPanelShown = value;
                    this.Model.IsCaseInteractionPanelVisible = value;
                    OnPropertyChanged("LeftPanelShown");
                }
            }
        }

        /// <summary>
        /// Stored as a dependency property, and the setter also raises INotifyPropertyChanged, so
        /// both kinds of listeners see a new manager.
        /// </summary>
        private static DependencyProperty CaseViewSizeManagerProperty = DependencyProperty.Register("CaseViewSizeManager", typeof(Torravan.Desktop.Modules.Windows.Views.Common.DimSize.ICaseViewSizeManager), typeof(CaseView));
        public Torravan.Desktop.Modules.Windows.Views.Common.DimSize.ICaseViewSizeManager CaseViewSizeManager
        {
            get
            {
                return (Torravan.Desktop.Modules.Windows.Views.Common.DimSize.ICaseViewSizeManager)this.GetValue(CaseViewSizeManagerProperty);
            }
            set
            {
                this.SetValue(CaseViewSizeManagerProperty, value);
                OnPropertyChanged("CaseViewSizeManager");
            }
        }

        private MSize _MinSize = null;
        /// <summary>
        /// Only replacing the whole object raises PropertyChanged; changing Width or Height through
        /// the getter, as RefreshMinSizeHeight does, goes around this setter.
        /// </summary>
        public MSize MinSize
        {
            set
            {
                this._MinSize = value;
                OnPropertyChanged("MinSize");
            }
            get
            {
                return _MinSize;
            }
        }

        /// <summary>
        /// Orientation is read from the grid: Panel2 in column 1 means Horizontal, any other column
        /// means Vertical. The setter reapplies the layout when the value differs, and always on
        /// the first assignment.
        /// </summary>
        public Orientation PanelOrientation
        {
            set
            {
                Orientation previousPanelOrientation = Orientation.Vertical;
                if (Grid.GetColumn(this.Panel2) == 1)
                {
                    previousPanelOrientation = Orientation.Horizontal;
                }

                if (previousPanelOrientation != value || !initialized)
                {
                    SwitchTo(value);

                    OnPropertyChanged("PanelOrientation");

                    this.initialized = true;
                }
            }
            get
            {
                Orientation currentOrientation = Orientation.Vertical;
                if (Grid.GetColumn(this.Panel2) == 1)
                {
                    currentOrientation = Orientation.Horizontal;
                }
                return currentOrientation;
            }
        }

        /// <summary>
        /// The Horizontal layout places Panel1 in column 0 and the splitter and Panel2 in column 1.
        /// The splitter is 10 wide and left-aligned, and Panel2 has an 11 left margin so the
        /// splitter stays visible.
        /// </summary>
        private void SwitchTo(Orientation orientationPanel)
        {
            if (orientationPanel == System.Windows.Controls.Orientation.Horizontal)
            {
                // Columns are recalculated before the panels are moved; on the first call this
                // does nothing, because initialized is still false.
                UpdatePanel(orientationPanel, VisibilityInformation);

                Panel2.Margin = new System.Windows.Thickness(11, 0, 0, 0);

                Grid.SetRow(Panel1, 0);
                Grid.SetColumn(Panel1, 0);

                Grid.SetRow(GridSplitter, 0);
                Grid.SetColumn(GridSplitter, 1);

                Grid.SetRow(Panel2, 0);
                Grid.SetColumn(Panel2, 1);

                GridSplitter.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                GridSplitter.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

                GridSplitter.Width = 10;
                GridSplitter.Height = double.NaN;
            }
        }

        /// <summary>
        /// Replaced in Create by the stored base width, or by FloatingWidth in a popup.
        /// </summary>
        private double oldWidthCol1 = 350;
        private double oldHeightRow1 = 350;
        /// <summary>
        /// Sets oldHeightRow1 to 42 when the case view sizes to its content, and to 350 otherwise,
        /// then returns it.
        /// </summary>
        public double RedefineOldWidthCol1()
        {
            if (WindowsOptions.Default.InteractionBarSizeCaseViewToContent(this))
            {
                oldHeightRow1 = 42;
            }
            else
            {
                oldHeightRow1 = 350;
            }
            return oldHeightRow1;
        }

        /// <summary>
        /// Star widths saved before ShowHidePanelRight changes a visible information panel, and put
        /// back when it is shown. Until such a save has happened they hold the default GridLength.
        /// </summary>
        private GridLength previousIxnLength = new GridLength();
        private GridLength previousDetailLength = new GridLength();
        /// <summary>
        /// Makes RightColumn_SizeChanged apply the stored widths only on its first qualifying call.
        /// </summary>
        private bool init = true;
        /// <summary>
        /// Records the current layout in oldPanel2, oldWidthCol1 and oldHeightRow1. Panel2's size
        /// is taken only when both tracks have a nonzero actual size. In a Normal window, column
        /// 1's actual width (or its declared width before the first measure) goes to
        /// ToolSize.GetTheGreatestMinLong together with its MinWidth. In other window states,
        /// Panel2's width is subtracted first: 900 actual minus 300 passes 600. Without a window,
        /// only Panel2 is updated. It always returns true.
        /// </summary>
        private Boolean GetOldSize()
        {
            if (this.windMainInit == null)
            {
                this.windMainInit = ToolsWindow.FindParent<Window>(this);
            }

            // Get the last size
            if (RowDefinition2.ActualHeight != 0 && RowDefinition1.ActualHeight != 0)
            {
                oldPanel2.Height = RowDefinition2.ActualHeight;
            }
            if (ColumnDefinition2.ActualWidth != 0 && ColumnDefinition1.ActualWidth != 0)
            {
                oldPanel2.Width = ColumnDefinition2.ActualWidth;
            }

            if (this.windMainInit != null)
            {
                if (this.windMainInit.WindowState == System.Windows.WindowState.Normal)
                {
                    if (ColumnDefinition1.ActualWidth != 0)
                    {
                        oldWidthCol1 = ToolSize.GetTheGreatestMinLong(ColumnDefinition1.ActualWidth, ColumnDefinition1.MinWidth);
                    }
                    else
                    {
                        oldWidthCol1 = ToolSize.GetTheGreatestMinLong(ColumnDefinition1.Width.Value, ColumnDefinition1.MinWidth);
                    }

                    if (RowDefinition1.ActualHeight != 0)
                    {
                        oldHeightRow1 = ToolSize.GetTheGreatestMinLong(RowDefinition1.ActualHeight, RowDefinition1.MinHeight);
                    }
                    else
                    {
                        oldHeightRow1 = ToolSize.GetTheGreatestMinLong(RowDefinition1.Height.Value, RowDefinition1.MinHeight);
                    }
                }
                else
                {
                    if (ColumnDefinition1.ActualWidth != 0)
                    {
                        oldWidthCol1 = ToolSize.GetTheGreatestMinLong(ColumnDefinition1.ActualWidth - oldPanel2.Width, ColumnDefinition1.MinWidth);
                    }
                    else
                    {
                        oldWidthCol1 = ToolSize.GetTheGreatestMinLong(ColumnDefinition1.Width.Value - oldPanel2.Width, ColumnDefinition1.MinWidth);
                    }

                    if (RowDefinition1.ActualHeight != 0)
                    {
                        oldHeightRow1 = ToolSize.GetTheGreatestMinLong(RowDefinition1.ActualHeight - oldPanel2.Height, RowDefinition1.MinHeight);
                    }
                    else
                    {
                        oldHeightRow1 = ToolSize.GetTheGreatestMinLong(RowDefinition1.Height.Value - oldPanel2.Height, RowDefinition1.MinHeight);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Does nothing before the first orientation assignment; after that it captures the current
        /// sizes and recalculates the columns from them.
        /// </summary>
        private void UpdatePanel(Orientation orientationPanel, Visibility visibilityViewInformation)
        {
            if (!this.initialized)
            {
                return;
            }
            this.GetOldSize();

            CalcContent(orientationPanel, visibilityViewInformation, true);
        }

        /// <summary>
        /// With the information panel visible, column 2's minimum becomes the right minimum plus 7
        /// plus 2, so 300 gives 309. For Window and MainToolBar containers, a narrower remembered
        /// panel is widened to that minimum and the difference is taken from column 1: 600 and 280
        /// become 571 and 309. Both widths are then set as star weights, column 1 is pinned to its
        /// value and row 1 gets the left minimum height. With the panel hidden, column 2 gets
        /// weight 0 and column 1 loses its maximum.
        /// </summary>
        private void CalcContent(Orientation orientationPanel, Visibility visibilityViewInformation, bool OpGetOldSize)
        {
            if (visibilityViewInformation == Visibility.Visible)
            {
                if (CaseViewSizeManager != null)
                {
                    this.ColumnDefinition2.MinWidth = CaseViewSizeManager.MinSizeRight.Width + widthSplitterGrid +2;
                }

                if (this.InteractionContainer == InteractionContainerType.Window)
                {
                    if (oldPanel2.Width < ColumnDefinition2.MinWidth)
                    {
                        var oldWidth = oldPanel2.Width;
                        oldWidthCol1 += oldPanel2.Width - ColumnDefinition2.MinWidth;
                        oldPanel2.Width = ColumnDefinition2.MinWidth;
                        TraceHelperSize.DebugFormat("CalcContent: oldPanel2 width[{0}] < ColumnDefinition2.width [{1}] - setting min width. " +
                            "New dimensions ColumnDefinition1:ColumnDefinition2 [{2}:{3}]", oldWidth, ColumnDefinition2.MinWidth, oldWidthCol1, oldPanel2.Width);

                    }
                }
                if (this.InteractionContainer == InteractionContainerType.MainToolBar)
                {
                    if (oldPanel2.Width < ColumnDefinition2.MinWidth)
                    {
                        var oldWidth = oldPanel2.Width;
                        oldWidthCol1 += oldPanel2.Width - ColumnDefinition2.MinWidth;
                        oldPanel2.Width = ColumnDefinition2.MinWidth;
                        TraceHelperSize.DebugFormat("CalcContent: oldPanel2 width[{0}] < ColumnDefinition2.width [{1}] - setting min width. " +
                            "New dimensions ColumnDefinition1:ColumnDefinition2 [{2}:{3}]", oldWidth, ColumnDefinition2.MinWidth, oldWidthCol1, oldPanel2.Width);

                    }
                    else if (this.ActualWidth != 0 && oldWidthCol1 > this.ActualWidth - 20)
                    {
                        oldWidthCol1 -= oldPanel2.Width;
                    }
                }
                // Column 1 is never set below the left minimum width while the left panel is
                // visible.
                if (CaseInteractionPanel.Visibility == Visibility.Visible && CaseViewSizeManager != null && CaseViewSizeManager.MinSizeLeft != null)
                {
                    if (CaseViewSizeManager.MinSizeLeft.Width > oldWidthCol1)
                    {
                        oldWidthCol1 = CaseViewSizeManager.MinSizeLeft.Width;
                    }
                }

                ColumnDefinition2.Width = new GridLength(oldPanel2.Width, GridUnitType.Star);
                ColumnDefinition1.Width = new GridLength(oldWidthCol1, GridUnitType.Star);
                // After this, column 1 has equal MinWidth and MaxWidth, so its width is fixed
                // until the splitter or a toggle unlocks it.
                LockWidthPanel1(oldWidthCol1);

                // Row 2 is given weight 0 in both branches, so row 1 takes all the height, at
                // least the left minimum height.
                RowDefinition2.MinHeight = 0;

                RowDefinition1.MinHeight = CaseViewSizeManager.MinSizeLeft.Height;
                RowDefinition1.MaxHeight = double.PositiveInfinity;

                RowDefinition2.Height = new GridLength(0, GridUnitType.Star);
                if (!WindowsOptions.Default.InteractionBarSizeCaseViewToContent(this))
                {
                    RowDefinition1.Height = new GridLength(oldHeightRow1, GridUnitType.Star);
                }
                else
                {
                    RowDefinition1.Height = new GridLength(RowDefinition1.MinHeight, GridUnitType.Star);
                }

                // Captures the sizes again so the remembered values match the new column settings.
                UpdateWinMain(true, OpGetOldSize);
            }
            else
            {
                ColumnDefinition2.MinWidth = 0;

                ColumnDefinition1.MinWidth = CaseViewSizeManager.MinSizeLeft.Width;
                ColumnDefinition1.MaxWidth = double.PositiveInfinity;

                ColumnDefinition2.Width = new GridLength(0, GridUnitType.Star);
                ColumnDefinition1.Width = new GridLength(oldWidthCol1, GridUnitType.Star);

                RowDefinition2.MinHeight = 0;

                RowDefinition1.MinHeight = CaseViewSizeManager.MinSizeLeft.Height;
                RowDefinition1.MaxHeight = double.PositiveInfinity;

                RowDefinition2.Height = new GridLength(0, GridUnitType.Star);
                if (!WindowsOptions.Default.InteractionBarSizeCaseViewToContent(this))
                {
                    RowDefinition1.Height = new GridLength(oldHeightRow1, GridUnitType.Star);
                }
                else
                {
                    RowDefinition1.Height = new GridLength(RowDefinition1.MinHeight, GridUnitType.Star);
                }

                UpdateWinMain(true, OpGetOldSize);
            }
            // Panel2's visibility is set last, after its column has been sized.
            Panel2.Visibility = visibilityViewInformation;
        }
        /// <summary>
        /// Its only effect is to call GetOldSize when both flags are true and the window is unknown
        /// or in Normal state.
        /// </summary>
        private void UpdateWinMain(bool OpCalcSizeMain, bool OpGetOldSize)
        {
            if (OpCalcSizeMain)
            {
                if (this.windMainInit == null || this.windMainInit.WindowState == System.Windows.WindowState.Normal)
                {
                    if (OpGetOldSize)
                    {
                        this.GetOldSize();
                    }
                }
            }
        }

        private Visibility visibilityInformation = Visibility.Visible;

        /// <summary>
        /// The splitter and the model's toggle button always follow the requested value, even when
        /// the request is refused or unchanged. A real change is refused when it would collapse the
        /// right panel while the left one is already collapsed, so one panel always stays open.
        /// Otherwise the flag is stored outside a popup, the columns are recalculated and listeners
        /// are notified.
        /// </summary>
        public Visibility VisibilityInformation
        {
            set
            {
                Visibility newVisibilityInformation = value;
                if (newVisibilityInformation != Visibility.Visible)
                {
                    GridSplitter.IsEnabled = false;
                    GridSplitter.IsTabStop = false;
                    Model.IsCaseInteractionPanelToggleBtnEnabled = false;
                }
                else
                {
                    GridSplitter.IsEnabled = true;
                    GridSplitter.IsTabStop = true;
                    Model.IsCaseInteractionPanelToggleBtnEnabled = true;
                }

                if (visibilityInformation != newVisibilityInformation)
                {
                    // Avoid cgange to collapse while the left panel is already collapsed
                    if (newVisibilityInformation.Equals(Visibility.Collapsed) && CaseInteractionPanel.Visibility == Visibility.Collapsed)
                    {
                        log.WarnFormat("Right panel cannot be collapsed as left panel is already collapsed.");
                        return;
                    }

                    visibilityInformation = newVisibilityInformation;
                    if (InteractionContainer != Torravan.Desktop.Modules.Windows.Views.Interactions.Container.InteractionContainerType.Popup)
                        WindowsOptions.Default.SetInteractionWindowShowInformationPanel(interactionType, visibilityInformation == Visibility.Visible);

                    this.UpdatePanel(PanelOrientation, newVisibilityInformation);
                    
                    OnPropertyChanged("VisibilityInformation");
                }
            }

            get
            {
                return visibilityInformation;
            }
        }

        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName.ToString())
            {
                case "Culture":
                    break;
                case "Dictionary":
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends the container a LockMinSize true message, then the show or hide request, then
        /// LockMinSize false, all tagged with this case id. Showing the panel also asks the
        /// container to activate the named panel.
        /// </summary>
        private void SendShowHideInformationView(Visibility theVisibilityInformation, String lastPanelShown)
        {
            eventAggregator.GetEvent<GenericViewEvent>().Publish(
                new GenericEvent()
                {
                    SourceId = null,
                    Target = "ContainerView",
                    Context = this.Model.Case.CaseId,
                    TargetId = null,
                    Action = new GenericAction[] { 
                        new GenericAction() { Action = "LockMinSize", Parameters = new Object [] {true, "InteractionContainerView" }}}
                });
            // RightPanelShown is updated before the show or hide request is sent.
            this.RightPanelShown = (theVisibilityInformation == Visibility.Visible);
            if (this.RightPanelShown)
            {
                eventAggregator.GetEvent<GenericViewEvent>().Publish(
                    new GenericEvent()
                    {
                        SourceId = null,
                        Target = "ContainerView",
                        Context = this.Model.Case.CaseId,
                        TargetId = null,
                        Action = new GenericAction[] { 
                        new GenericAction() { Action = "ShowHidePanelRight", Parameters = new Object [] {theVisibilityInformation, lastPanelShown }},
                        new GenericAction() { Action = "ActivedThisPanel", Parameters = new Object [] {lastPanelShown }}}
                    });
            }
            else
            {
                eventAggregator.GetEvent<GenericViewEvent>().Publish(
                    new GenericEvent()
                    {
                        SourceId = null,
                        Target = "ContainerView",
                        Context = this.Model.Case.CaseId,
                        TargetId = null,
                        Action = new GenericAction[] { 
                        new GenericAction() { Action = "ShowHidePanelRight", Parameters = new Object [] {theVisibilityInformation, lastPanelShown }}}
                    });
            }
            eventAggregator.GetEvent<GenericViewEvent>().Publish(
                new GenericEvent()
                {
                    SourceId = null,
                    Target = "ContainerView",
                    Context = this.Model.Case.CaseId,
                    TargetId = null,
                    Action = new GenericAction[] { 
                        new GenericAction() { Action = "LockMinSize", Parameters = new Object [] {false, "InteractionContainerView" }}}
                });
        }

        /// <summary>
        /// Generic event handler for the view
        /// </summary>
        /// <param name="EventObject"></param>
        public void ActionEventHandler(Object EventObject)
        {
            // Handles only GenericEvents for this case whose target is ContainerView or null,
            // whose TargetId equals the context's SubRoom entry and whose SourceId is null.
            // Messages this view publishes with a null TargetId therefore come back here when the
            // context has no SubRoom.
            GenericEvent gencasEvt = EventObject as GenericEvent;
            string subRoomId = (Context as IDictionary<String, Object>).TryGetValue("SubRoom") as string;
            if (gencasEvt != null && Model.Case != null && gencasEvt.Context == Model.Case.CaseId)
            {
                if (gencasEvt.Target == "ContainerView" || gencasEvt.Target == null )
                {
                    if (gencasEvt.TargetId == subRoomId && gencasEvt.SourceId == null)
                    {
                        foreach (object action in gencasEvt.Action)
                        {
                            GenericAction theAction = action as GenericAction;
                            if (theAction != null)
                            {
                                String actionName = theAction.Action as String;
                                Object[] parameters = theAction.Parameters;
                                if (actionName != null)
                                {
                                    switch (actionName)
                                    {
                                        // Parameter 0 is the new visibility and parameter 1 the
                                        // panel name. Outside a popup, if the panel is currently
                                        // visible, the current star weights are saved both in the
                                        // fields and in the options. The new visibility is then
                                        // applied, and if it is Visible the saved weights are
                                        // restored, after unlocking column 1 in a Window with the
                                        // left panel open. A popup always collapses the panel.
                                        case "ShowHidePanelRight":
                                            {
                                                Visibility theVisibilityInformation = (Visibility)parameters[0];
                                                String lastPanelShown = parameters[1] as String;
                                                // Avoid change to collapse while the left panel is already collapsed
                                                if (theVisibilityInformation.Equals(Visibility.Collapsed) && CaseInteractionPanel.Visibility == Visibility.Collapsed)
                                                {
                                                    log.WarnFormat("Right panel cannot be collapsed as left panel is already collapsed.");
                                                }
                                                else if (this.InteractionContainer != InteractionContainerType.Popup)
                                                {
                                                    if (this.VisibilityInformation == Visibility.Visible)
                                                    {
                                                        this.previousIxnLength = new GridLength(ColumnDefinition1.Width.Value, GridUnitType.Star);
                                                        this.previousDetailLength = new GridLength(ColumnDefinition2.Width.Value, GridUnitType.Star);

                                                        WindowsOptions.Default.SetInteractionWindowBasePanelWidth(interactionType, ColumnDefinition1.Width.Value);
                                                        TraceHelperSize.DebugFormat("ShowHidePanelRight SetInteractionWindowBasePanelWidth: [{0}/{1}]", interactionType, ColumnDefinition1.Width.Value);

                                                        WindowsOptions.Default.SetInteractionWindowInformationPanelWidth(interactionType, ColumnDefinition2.Width.Value);
                                                        TraceHelperSize.DebugFormat("ShowHidePanelRight SetInteractionWindowInformationPanelWidth: [{0}/{1}]", interactionType, ColumnDefinition2.Width.Value);
                                                    }

                                                    this.VisibilityInformation = (Visibility)parameters[0];
                                                    if (this.VisibilityInformation == Visibility.Visible)
                                                    {
                                                        if (this.InteractionContainer == InteractionContainerType.Window && 
                                                            CaseInteractionPanel.Visibility == Visibility.Visible)
                                                        {
                                                            UnlockWidthPanel1();
                                                        }
                                                        this.ColumnDefinition1.Width = this.previousIxnLength;
                                                        this.ColumnDefinition2.Width = this.previousDetailLength;
                                                    }
                                                }
                                                else
                                                {
                                                    this.VisibilityInformation = Visibility.Collapsed;
                                                }

                                                // Outside a popup, the container is told the
                                                // resulting visibility with a UserControlLoaded
                                                // action.
                                                if (this.InteractionContainer != InteractionContainerType.Popup)
                                                {
                                                    this.eventAggregator.GetEvent<GenericViewEvent>().Publish(
                                                    new GenericEvent()
                                                    {
                                                        SourceId = null,
                                                        Target = "ContainerView",
                                                        Context = this.Model.Case.CaseId,
                                                        TargetId = null,
                                                        Action = new GenericAction[] { 
                                                    new GenericAction() { Action = "UserControlLoaded", Parameters = new Object [] {VisibilityInformation, lastPanelShown }}}
                                                    });
                                                }

                                                break;
                                            }
                                        case "OrientationPanelRight":
                                            {
                                                // Parameter 0 must be an Orientation; only a change
                                                // (or the first assignment) reaches SwitchTo.
                                                PanelOrientation = (Orientation)parameters[0];
                                                break;
                                            }
                                        // An empty panel name skips to the next action in the
                                        // event.
                                        case "ActivedThisPanel":
                                            {
                                                // Test the existence of the LastInformationView
                                                String LastInformationView = theAction.Parameters[0] as String;
                                                if (String.IsNullOrEmpty(LastInformationView))
                                                    continue;

                                                String LastInformationViewOption = WindowsOptions.Default.GetInteractionWindowLastInformationPanel(interactionType);
                                                bool PanelInfoShown = WindowsOptions.Default.GetInteractionWindowShowInformationPanel(interactionType);
                                                UserControl currentUC = viewManager.GetViewInRegion(this, "InteractionWorksheetRegion", LastInformationView
                                                    ) as UserControl;
                                                // When this panel is already the stored last panel,
                                                // exists in the region, the stored show flag is true
                                                // and its control is loaded and visible, the return
                                                // leaves the whole handler, so any later actions in
                                                // the same event are not processed.
                                                if ((LastInformationViewOption.Equals(LastInformationView))
                                                    && viewManager.GetViewInRegion(this, "InteractionWorksheetRegion", LastInformationViewOption
                                                    ) != null && PanelInfoShown == true &&  currentUC != null && currentUC.IsLoaded && currentUC.Visibility== System.Windows.Visibility.Visible)
                                                {
                                                    log.WarnFormat("Panel {0} is already active in region {1}. Not activating it again.", LastInformationView, "InteractionWorksheetRegion");
                                                    return;
                                                }
                                                // Sizes are registered again before activation, so
                                                // views that arrived in the worksheet region since
                                                // the last registration count toward the minimums.
                                                LoadCaseViewSizeManager();
                                                WindowsOptions.Default.SetInteractionWindowLastInformationPanel(interactionType, LastInformationView);
                                                viewManager.ActivateViewInRegion(this, "InteractionWorksheetRegion", LastInformationView);
                                                TraceHelperSize.DebugFormat("ActivateThisPanel: CaseView.ActualWidth[{0}]", this.ActualWidth);
                                                TraceHelperSize.DebugFormat("ActivateThisPanel: ColumnDefinition1[{0},{1},{2},{3}] ColumnDefinition2[{4},{5},{6},{7}]", ColumnDefinition1.MinWidth, ColumnDefinition1.Width, ColumnDefinition1.MaxWidth, ColumnDefinition1.ActualWidth, ColumnDefinition2.MinWidth, ColumnDefinition2.Width, ColumnDefinition2.MaxWidth, ColumnDefinition2.ActualWidth);
                                                break;
                                            }
                                        case "UserControlBlinking":
                                            {
                                                // Parameter 0 is a dictionary with UserControl,
                                                // CaseId and Command entries. Only this case, with
                                                // UserControl set to "CaseView" or "All", reacts,
                                                // and only to StartFlash or StopFlash.
                                                IDictionary<string, object> action_dictionary = theAction.Parameters[0] as IDictionary<string, object>;
                                                if(action_dictionary != null)
                                                {
                                                    string userControl = "";
                                                    if (action_dictionary.ContainsKey("UserControl"))
                                                    {
                                                        userControl = action_dictionary["UserControl"] as string;
                                                    }


                                                    string caseId = "";
                                                    if (action_dictionary.ContainsKey("CaseId"))
                                                    {
                                                        caseId = action_dictionary["CaseId"] as string;
                                                    }
                                                    if (!string.IsNullOrEmpty(caseId) && caseId.Equals(Model.Case.CaseId)
                                                        && !string.IsNullOrEmpty(userControl))
                                                    {
                                                        if (userControl.Equals("CaseView") || userControl.Equals("All"))
                                                        {
                                                            string command = action_dictionary["Command"] as string;
                                                            if (!string.IsNullOrEmpty(command) && command.Equals("StartFlash"))
                                                            {
                                                                log.DebugFormat("CaseView: Starting to flash");
                                                                StartFlash();
                                                            }
                                                            else if (!string.IsNullOrEmpty(command) && command.Equals("StopFlash"))
                                                            {
                                                                log.DebugFormat("CaseView: Stop flashing");
                                                                StopFlash();
                                                            }
                                                        }
                                                    }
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

        #endregion Methods

        #region function

        private void RightColumn_SizeChanged(Object sender, SizeChangedEventArgs e)
        {
            // On the first size change of a Window view with the left panel shown, the stored
            // widths replace the current ones as star weights. init keeps this to a single time.
            if (this.InteractionContainer == InteractionContainerType.Window &&
                CaseInteractionPanel.Visibility == Visibility.Visible &&
                init)
            {
                ColumnDefinition1.Width = new GridLength(WindowsOptions.Default.GetInteractionWindowBasePanelWidth(interactionType), GridUnitType.Star);
                ColumnDefinition2.Width = new GridLength(WindowsOptions.Default.GetInteractionWindowInformationPanelWidth(interactionType), GridUnitType.Star);
                init = false;
            }

            TraceHelperSize.DebugFormat("before RightColumn_SizeChanged: ColumnDefinition1[{0},{1},{2}] ColumnDefinition2[{3},{4},{5}]",
                ColumnDefinition1.MinWidth, ColumnDefinition1.Width, ColumnDefinition1.MaxWidth,
                ColumnDefinition2.MinWidth, ColumnDefinition2.Width, ColumnDefinition2.MaxWidth);

            // Widths are written back only when column 2 has a nonzero declared width, the window
            // is known and in Normal or Maximized state, and the left panel is visible. Column 2's
            // actual width is raised to its minimum before being stored, and column 1's width is
            // not stored for a popup.
            if (ColumnDefinition2.Width.Value > 0 && this.windMainInit != null)
            {
                if (this.windMainInit.WindowState == System.Windows.WindowState.Normal ||
                    this.windMainInit.WindowState == System.Windows.WindowState.Maximized)
                {
                    double width2 = ColumnDefinition2.ActualWidth;
                    if (width2 < ColumnDefinition2.MinWidth)
                    {
                        width2 = ColumnDefinition2.MinWidth;
                    }
                    if (CaseInteractionPanel.Visibility.Equals(Visibility.Visible))
                    {
                        WindowsOptions.Default.SetInteractionWindowInformationPanelWidth(interactionType, width2);

                        double col1Width = ColumnDefinition1.ActualWidth;
                        if (InteractionContainer != Torravan.Desktop.Modules.Windows.Views.Interactions.Container.InteractionContainerType.Popup)
                        {
                            WindowsOptions.Default.SetInteractionWindowBasePanelWidth(interactionType, col1Width);
                            TraceHelperSize.DebugFormat("RightColumn_SizeChanged SetInteractionWindowBasePanelWidth: [{0}/{1}]", interactionType, col1Width);
                        }
                    }
                }
            }
            TraceHelperSize.DebugFormat("after RightColumn_SizeChanged: ColumnDefinition1[{0},{1},{2}] ColumnDefinition2[{3},{4},{5}]",
                ColumnDefinition1.MinWidth, ColumnDefinition1.Width, ColumnDefinition1.MaxWidth,
                ColumnDefinition2.MinWidth, ColumnDefinition2.Width, ColumnDefinition2.MaxWidth);
        }

        /// <summary>
        /// While the splitter is being dragged, column 1 is locked at its actual width on each size
        /// change. In the Horizontal layout, when the two widths (each raised to its minimum)
        /// exceed the view, column 1 is cut to the rest: a 700 view with 450 and 300 gives 400,
        /// raised to a left minimum of 420 if that is larger.
        /// </summary>
        private void MyCaseView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.log.IsDebugEnabled)
                this.log.DebugFormat("CaseView: SizeChanged Begin {1}/{2}  {0}", this.theId, e.NewSize, e.PreviousSize);

            if (this.MoveSplitterGrid)
            {
                LockWidthPanel1(ColumnDefinition1.ActualWidth);
            }

            if (this.PanelOrientation == Orientation.Horizontal)
            {
                if (ColumnDefinition2.ActualWidth != 0)
                {
                    double width1 = ColumnDefinition1.ActualWidth;
                    double width2 = ColumnDefinition2.ActualWidth;

                    if (width2 < ColumnDefinition2.MinWidth)
                    {
                        width2 = ColumnDefinition2.MinWidth;
                    }

                    if (width1 < ColumnDefinition1.MinWidth)
                    {
                        width1 = ColumnDefinition1.MinWidth;
                    }

                    if (this.ActualWidth < (width1 + width2))
                    {
                        double width1MaxWidth = this.ActualWidth - width2;
                        if (CaseViewSizeManager != null)
                        {
                            // Going through object lets the as cast yield null when the manager's
                            // value is not an MSize, which skips the related step.
                            Torravan.Desktop.Modules.Windows.Common.DimSize.MSize MinSizeLeft = (object)CaseViewSizeManager.MinSizeLeft as Torravan.Desktop.Modules.Windows.Common.DimSize.MSize;
                            Torravan.Desktop.Modules.Windows.Common.DimSize.MSize MinSizeRight = (object)CaseViewSizeManager.MinSizeRight as Torravan.Desktop.Modules.Windows.Common.DimSize.MSize;
                            if (MinSizeLeft != null)
                            {
                                if (width1MaxWidth < MinSizeLeft.Width)
                                {
                                    width1MaxWidth = MinSizeLeft.Width;
                                }
                                ColumnDefinition1.MinWidth = MinSizeLeft.Width;
                            }
                            {
                                // This block runs whenever the manager exists: column 1 gets a
                                // fixed pixel width that is also its maximum.
                                this.ColumnDefinition1.MaxWidth = width1MaxWidth;
                                this.ColumnDefinition1.Width = new GridLength(width1MaxWidth, GridUnitType.Pixel);
                            }

                            if (MinSizeRight != null)
                            {
                                // IF WE REACH THIS CODE THEN THE WIDTH WILL NOT RESPECT THE MIN WIDTH. THIS IMPLIES THAT THE GRID SPLITER HAS BEEN MOVED
                                this.ColumnDefinition2.Width = new GridLength(MinSizeRight.Width, GridUnitType.Star);
                            }
                        }
                    }
                }
            }
            if (this.log.IsDebugEnabled)
                this.log.DebugFormat("CaseView: SizeChanged End {1}/{2}  {0}", this.theId, e.NewSize, e.PreviousSize);
        }

        /// <summary>
        /// Marks the drag as started and turns the current actual widths into star weights with no
        /// maximum, so the splitter can move column 1. A zero-width column 1 stays as it is.
        /// </summary>
        private void SplitterGrid_GotMouseCapture(object sender, RoutedEventArgs e)
        {
            TraceHelperSize.DebugFormat("SplitterGrid_GotMouseCapture: ColumnDefinition1[{0}/{1}/{2}/{3}] ColumnDefinition2[{4}/{5}/{6}/{7}] CaseViewSizeManager [{8},{9}]",
                ColumnDefinition1.MinWidth, ColumnDefinition1.Width, ColumnDefinition1.MaxWidth, ColumnDefinition1.ActualWidth,
                ColumnDefinition2.MinWidth, ColumnDefinition2.Width, ColumnDefinition2.MaxWidth, ColumnDefinition2.ActualWidth,
                CaseViewSizeManager.MinSizeLeft, CaseViewSizeManager.MinSizeRight);

            MoveSplitterGrid = true;
            if (ColumnDefinition1.Width.Value != 0)
            {
                UnlockWidthPanel1();
            }
        }
        
        /// <summary>
        /// Equal minimum and maximum fix column 1 at this width whatever its declared width.
        /// </summary>
        private void LockWidthPanel1(double oldColWidth1)
        {
            ColumnDefinition1.MinWidth = oldColWidth1;
            ColumnDefinition1.MaxWidth = oldColWidth1;
        }

        /// <summary>
        /// When the left panel is collapsed, column 1 is fixed to the side bar width. Otherwise it
        /// gets the stored base width, raised to the left minimum, with no maximum. Column 2 then
        /// gets what remains of the old total as a star weight. Example: actual widths 500 and 300
        /// with a stored width of 650 leave 150; under a right minimum of 250, column 1 becomes 800
        /// - 250 = 550 (never less than the left minimum) and column 2 gets 250.
        /// </summary>
        private void UnlockWidthPanel1(bool isLeftPanelCollapsed)
        {
            double width1 = ColumnDefinition1.ActualWidth;
            double width2 = ColumnDefinition2.ActualWidth;

            double leftPanelWidth = WindowsOptions.Default.GetInteractionWindowBasePanelWidth(interactionType);
             TraceHelperSize.DebugFormat("UnlockWidthPanel1 GetInteractionWindowBasePanelWidth: [{0}/{1}]", interactionType, leftPanelWidth);
            TraceHelperSize.DebugFormat("UnlockWidthPanel1: oldColWidth1[{0}] oldColWidth2[{1}] leftPanelWidth[{2}]", width1, width2, leftPanelWidth);
            if (isLeftPanelCollapsed)
            {
                ColumnDefinition1.MinWidth = SideBarPanel.ActualWidth;
                leftPanelWidth = ColumnDefinition1.MinWidth;
                ColumnDefinition1.Width = new GridLength(ColumnDefinition1.MinWidth, GridUnitType.Pixel);
                ColumnDefinition1.MaxWidth = SideBarPanel.ActualWidth;
            }
            else
            {
                if (leftPanelWidth < CaseViewSizeManager.MinSizeLeft.Width)
                {
                    leftPanelWidth = CaseViewSizeManager.MinSizeLeft.Width;
                }
                ColumnDefinition1.MinWidth = CaseViewSizeManager.MinSizeLeft.Width;
                ColumnDefinition1.Width = new GridLength(leftPanelWidth, GridUnitType.Pixel);
                ColumnDefinition1.MaxWidth = double.PositiveInfinity;
            }

            double width2Max = width1 + width2 - leftPanelWidth;
            TraceHelperSize.DebugFormat("UnlockWidthPanel1: {0}+{1}-{2}={3}", width1, width2, leftPanelWidth, width2Max);
            if (width2Max < CaseViewSizeManager.MinSizeRight.Width)
            {
                TraceHelperSize.DebugFormat("UnlockWidthPanel1: CaseViewSizeManager.MinSizeLeft.Width[{0}], CaseViewSizeManager.MinSizeRight.Width[{1}]",
                    CaseViewSizeManager.MinSizeLeft.Width,
                    CaseViewSizeManager.MinSizeRight.Width);
                double width1Max = width1 + width2 - CaseViewSizeManager.MinSizeRight.Width;
                if (width1Max < CaseViewSizeManager.MinSizeLeft.Width)
                {
                    TraceHelperSize.DebugFormat("UnlockWidthPanel1: CaseViewSizeManager.MinSizeLeft.Width[{0}], CaseViewSizeManager.MinSizeRight.Width[{1}], width1<CaseViewSizeManager.MinSizeLeft.Width: {2}",
                        CaseViewSizeManager.MinSizeLeft.Width,
                        CaseViewSizeManager.MinSizeRight.Width, width1Max);
                    width1Max = CaseViewSizeManager.MinSizeLeft.Width;
                }
                ColumnDefinition1.MinWidth = CaseViewSizeManager.MinSizeLeft.Width;
                ColumnDefinition1.Width = new GridLength(width1Max, GridUnitType.Pixel);
                ColumnDefinition1.MaxWidth = double.PositiveInfinity;

                TraceHelperSize.DebugFormat("UnlockWidthPanel1: width2[{0}] < minWidth[{1}] resize to min widths right panel ColumnDefinition1[{2}/{3}/{4}]",
                    width2Max, ColumnDefinition2.MinWidth,
                    ColumnDefinition1.MinWidth, ColumnDefinition1.Width, ColumnDefinition1.MaxWidth);
                width2Max = CaseViewSizeManager.MinSizeRight.Width;
            }
            ColumnDefinition2.Width = new GridLength(width2Max, GridUnitType.Star);

            TraceHelperSize.DebugFormat("UnlockWidthPanel1: ColumnDefinition1[{0},{1},{2}] ColumnDefinition2[{3},{4},{5}]",
                ColumnDefinition1.MinWidth, ColumnDefinition1.Width, ColumnDefinition1.MaxWidth,
                ColumnDefinition2.MinWidth, ColumnDefinition2.Width, ColumnDefinition2.MaxWidth);
        }

        /// <summary>
        /// Turns the current actual widths into star weights with the left minimum kept, so 600 and
        /// 300 become 600* and 300*. The 2:1 ratio stays and the splitter can move freely.
        /// </summary>
        private void UnlockWidthPanel1()
        {
            double width1 = ColumnDefinition1.ActualWidth;
            double width2 = ColumnDefinition2.ActualWidth;

            ColumnDefinition1.MinWidth = CaseViewSizeManager.MinSizeLeft.Width;
            ColumnDefinition1.MaxWidth = double.PositiveInfinity;
            ColumnDefinition1.Width = new GridLength(width1, GridUnitType.Star);
            ColumnDefinition2.Width = new GridLength(width2, GridUnitType.Star);
        }

        /// <summary>
        /// Only in the Horizontal layout: ends the drag and locks column 1 at the width the user
        /// dragged it to.
        /// </summary>
        private void SplitterGrid_LostMouseCapture(object sender, RoutedEventArgs e)
        {
            if (MoveSplitterGrid && PanelOrientation == Orientation.Horizontal)
            {
                MoveSplitterGrid = false;
                LockWidthPanel1(ColumnDefinition1.ActualWidth);
            }
        }

        private void MyCaseView_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.log.IsDebugEnabled)
                this.log.DebugFormat("CaseView: Load {0}", this.theId);

            // Only logs once the dispatcher reaches ContextIdle, which marks when loading has
            // settled.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate()
            {
                if (this.log.IsDebugEnabled)
                    this.log.DebugFormat("CaseView: Load ContextIdlde {0}", this.theId);
            }));

            // The window is needed by GetOldSize and RightColumn_SizeChanged to check its state.
            this.windMainInit = ToolsWindow.FindParent<Window>(this);
            // With the size information option on, colored borders are added to the view, the
            // right panel and the content border.
            if (WindowsOptions.Default.GeneralSizeInformationIsEnable)
            {
                this.BorderThickness = new System.Windows.Thickness(2);
                this.BorderBrush = System.Windows.Media.Brushes.Chocolate;

                this.Panel2.BorderThickness = new System.Windows.Thickness(2);
                this.Panel2.BorderBrush = System.Windows.Media.Brushes.DarkTurquoise;

                this.BorderCaseContent.BorderBrush = System.Windows.Media.Brushes.DarkBlue;
                this.BorderCaseContent.BorderThickness = new System.Windows.Thickness(2);
            }
            // Registration runs again on load, when region views have names and a real visibility.
            LoadCaseViewSizeManager();
        }

        #endregion


        #region INotifyPropertyChanged Implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name if anyone listens; every notifying setter in
        /// this view uses it.
        /// </summary>
        protected void OnPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Shows "?" instead of the case id when there is no case.
        /// </summary>
        public override string ToString()
        {
            return string.Format("CaseView: {0}", Model.Case == null ? "?" : Model.Case.CaseId);
        }

        #endregion INotifyPropertyChanged Implementation

        private void InteractionWorksheetContact_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Fixed sort position of 50 for every case view.
        /// </summary>
        public int SortIndex
        {
            get
            {
                return 50;
            }
        }

        #region "Flashing"

        /// <summary>
        /// Set by StartFlash and StopFlash and toggled every second by the flash timer while
        /// flashing.
        /// </summary>
        public bool IsFlashed
        {
            get { return (bool)GetValue(IsFlashedProperty); }
            set { SetValue(IsFlashedProperty, value); }
        }

        public static readonly DependencyProperty IsFlashedProperty =
            DependencyProperty.Register("IsFlashed", typeof(bool), typeof(CaseView), new UIPropertyMetadata(false));

        #endregion
        #region "Call Detail tooltip"

        /// <summary>
        /// Stops any flashing and toggles the left panel between LockMinSize true and false
        /// messages. Collapsing disables the splitter and, unless column 1 has zero width, pins it
        /// to the side bar width. Expanding enables the splitter and restores the stored left width
        /// through UnlockWidthPanel1(false).
        /// </summary>
        private void ToggleButton_Clicked(object sender, RoutedEventArgs e)
        {
            StopFlash();
            this.eventAggregator.GetEvent<GenericViewEvent>().Publish(
                new GenericEvent()
                {
                    SourceId = null,
                    Target = "ContainerView",
                    Context = this.Model.Case.CaseId,
                    TargetId = null,
                    Action = new GenericAction[] { 
                        new GenericAction() { Action = "LockMinSize", Parameters = new Object [] {true, "InteractionContainerView" }}}
                });
            if (CaseInteractionPanel.Visibility.Equals(Visibility.Visible))
            {
                CaseInteractionPanel.Visibility = Visibility.Collapsed;
                LeftPanelShown = false;
                this.GridSplitter.IsEnabled = false;
                if (this.ColumnDefinition1.Width.Value != 0)
                {
                    UnlockWidthPanel1(true);
                }
                StopFlash();
            }
            else if (CaseInteractionPanel.Visibility.Equals(Visibility.Collapsed))
            {
                this.GridSplitter.IsEnabled = true;
                CaseInteractionPanel.Visibility = Visibility.Visible;
                LeftPanelShown = true;
                UnlockWidthPanel1(false);
            }
            this.eventAggregator.GetEvent<GenericViewEvent>().Publish(
                new GenericEvent()
                {
                    SourceId = null,
                    Target = "ContainerView",
                    Context = this.Model.Case.CaseId,
                    TargetId = null,
                    Action = new GenericAction[] { 
                        new GenericAction() { Action = "LockMinSize", Parameters = new Object [] {false, "InteractionContainerView" }}}
                });
        }

        /// <summary>
        /// Starts only when the timer exists and is not running and the left panel is collapsed.
        /// IsFlashed turns true at once and is then toggled every second.
        /// </summary>
        public void StartFlash()
        {
            if (this.dispatcherTimerFlashing != null && !this.dispatcherTimerFlashing.IsEnabled)
            {
                if (CaseInteractionPanel.Visibility.Equals(Visibility.Collapsed))
                {
                    IsFlashed = true;
                    this.dispatcherTimerFlashing.Start();
                }
            }
        }
        /// <summary>
        /// Resets IsFlashed and stops the timer, whether or not it was running.
        /// </summary>
        public void StopFlash()
        {
            IsFlashed = false;
            this.dispatcherTimerFlashing.Stop();
        }
        /// <summary>
        /// Flashing ends on its own once the left panel is visible again; StopFlash then leaves
        /// IsFlashed false.
        /// </summary>
        private void dispatcherTimerFlashing_Tick(object unused, EventArgs args)
        {
            IsFlashed = !IsFlashed;
            if (CaseInteractionPanel.Visibility.Equals(Visibility.Visible))
            {
                StopFlash();
            }
        }

        /// <summary>
        /// Each mouse enter rebuilds the case detail tooltip views through the shared context,
        /// passing this view, the tooltip region name and a null InteractionBarCaseView. The
        /// tooltip is hidden when the detail list ends up empty.
        /// </summary>
        private void CaseInteractionPanelToggleBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            List<IInteractionControlExtension> xtensions = new List<IInteractionControlExtension>(this.container.ResolveAll<IInteractionControlExtension>());
            if (this.Model.Case != null && this.Model.Case.Interactions != null)
            {
                IDictionary<String, Object> contextDictionary = this.Context as IDictionary<String, Object>;
                if (contextDictionary != null)
                {
                    contextDictionary["View"] = this;
                    contextDictionary["Region"] = "InteractionToolTipCaseDetailRegion";
                    contextDictionary["InteractionBarCaseView"] = null;
                }
                this.container.Resolve<IInteractionToolTipCaseDetailManager>().CreateView(this.Model.Case, this, contextDictionary);
            }
            if (itemsControlCaseDetail.Items.Count <=0)
            {
                log.Debug("CaseInteractionPanelToggleBtn_MouseEnter: detailToolTip has no items to show, not showing the tooltip.");
                this.detailToolTip.Visibility = System.Windows.Visibility.Hidden;
                return;
            }
            this.detailToolTip.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Empties the tooltip region, so the next mouse enter builds fresh views.
        /// </summary>
        private void CaseInteractionPanelToggleBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            viewManager.RemoveAllViewsInRegion(this, "InteractionToolTipCaseDetailRegion");

        }
        /// <summary>
        /// A left click with Ctrl, Alt or Shift held opens the size information popup, but only
        /// when the size information option is on.
        /// </summary>
        private void MyCaseView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) > 0 ||
                (Keyboard.Modifiers & ModifierKeys.Alt) > 0 ||
                (Keyboard.Modifiers & ModifierKeys.Shift) > 0)
            {
                if (WindowsOptions.Default.GeneralSizeInformationIsEnable && !this.SizeInformationPopup.IsOpen)
                {
                    this.SizeInformationPopup.IsOpen = true;
                }
            }
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshSizeInformation();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            if (this.SizeInformationPopup.IsOpen)
            {
                this.SizeInformationPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Fills the popup labels with the window's sizes and limits and the two columns' actual
        /// widths, only when the size information option is on.
        /// </summary>
        private void RefreshSizeInformation()
        {
            if (WindowsOptions.Default.GeneralSizeInformationIsEnable)
            {
                Window theWindow = Window.GetWindow(this);
                if (theWindow != null)
                {
                    LabelWindow_ActualWidth.Content = theWindow.ActualWidth;
                    LabelWindow_ActualHeight.Content = theWindow.ActualHeight;
                    LabelWindow_Width.Content = theWindow.Width;
                    LabelWindow_Height.Content = theWindow.Height;
                    LabelWindow_MinWidth.Content = theWindow.MinWidth;
                    LabelWindow_MinHeight.Content = theWindow.MinHeight;
                    LabelWindow_MaxWidth.Content = theWindow.MaxWidth;
                    LabelWindow_MaxHeight.Content = theWindow.MaxHeight;
                }
                LabelColumnDefinition1_ActualWidth.Content = ColumnDefinition1.ActualWidth;
                LabelColumnDefinition2_ActualWidth.Content = ColumnDefinition2.ActualWidth;
            }
        }

        #endregion

        /// <summary>
        /// The case data grid's height feeds the minimum height, so any change in its size
        /// recomputes it.
        /// </summary>
        private void contentControlCaseData_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            RefreshMinSizeHeight();
        }

        /// <summary>
        /// Only logs, now and again at ContextIdle; teardown happens in Destroy, not on unload.
        /// </summary>
        private void MyCaseView_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.log.IsDebugEnabled)
                this.log.DebugFormat("CaseView: Unload {0}", this.theId);
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate()
            {
                if (this.log.IsDebugEnabled)
                    this.log.DebugFormat("CaseView: Unload ContextIdlde {0}", this.theId);
            }));
        }
    }
}
