/*
 * Displays one contact's interaction history as a tree list or a grid, beside a details pane that
 * can use either of two prepared layouts. The constructor stores its injected services and makes
 * the view model the DataContext before InitializeComponent, so the model is in place when the
 * XAML loads. It then reads the list and details proportions from window options, fetches its
 * CollectionViewSource resources and sets up paging. createGVColumn adds one grid column for each
 * contact attribute field that the model reports for the history context. A selection goes through
 * SelectedItem, which pushes the item's id into the model. EnabledButtonOpenMarkDonePrint then
 * asks IsMarkdonePossibleInButtonMoreAction, which looks up the selected grid row in HasTab or
 * reads the selected tree item, and applies the merge and mark-done checks.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Contacts.Utils;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using System.Windows.Controls.Primitives;
using Torravan.Desktop.Infrastructure.ViewManager;
using System.Windows.Data;
using Torravan.Desktop.WPFCommon.Controls;
using System.Windows.Markup;
using Torravan.Platform.Commons.Threading;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Contacts.DimSizeWnd;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Windows.Event;
using Microsoft.Win32;
using Keyboard = System.Windows.Input.Keyboard;
using DataFormats = System.Windows.DataFormats;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using Rectangle = System.Windows.Shapes.Rectangle;
using Control = System.Windows.Controls.Control;
using Cursor = System.Windows.Input.Cursor;
using Cursors = System.Windows.Input.Cursors;
using DataObject = System.Windows.DataObject;
using Panel = System.Windows.Controls.Panel;

using Torravan.Desktop.Modules.Windows;

#endregion
namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    /// <summary>Defines the ContactHistoryView class.</summary>
    public partial class ContactHistoryView : UserControl, IMyContactHistoryView, Torravan.Desktop.Infrastructure.IView, Torravan.Desktop.Modules.Windows.Event.ISubRoom, IMin, INotifyPropertyChanged, ISortableItem
    {

        protected const string DefaultMedia = "      ";

        /// <summary>
        /// Backing field for SelectedItem, whose setter never stores null in it.
        /// </summary>
        private IInteractionItemViewModel selectedItem;

  

        public IInteractionItemViewModel SelectedItem
        {

            get
            {
                return selectedItem;
            }
            set
            {
                // Assigning the item already held does nothing, and null is ignored rather than
                // clearing the selection, so the previously chosen item stays selected.
                if (selectedItem != value)
                {

                    if (value != null)
                    {
                        selectedItem = value;
                        // The model's id is written only when it differs, so reselecting an item
                        // whose id the model already holds leaves the model untouched.
                        if (Model.SelectedInteractionId != selectedItem.Inx_Id)
                        {
                            Model.SelectedInteractionId = selectedItem.Inx_Id;
                        }
                        // Order matters: the field and the model id are updated first, so
                        // PropertyChanged listeners and the UpdateInteractionDetailContent call
                        // both see the new item. IsSelected is raised on it last, and the previous
                        // item's flag is not reset here.
                        OnPropertyChanged("SelectedItem");
                        UpdateInteractionDetailContent();
                        SelectedItem.IsSelected = true;
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ScrollViewer TopSv;
        public ScrollViewer BottomSv;
        public ScrollBar BottomSb;
        private int LasSeenIndexPage = 0;

        private IUnityContainer container = null;
        private readonly IViewManager viewManager;
        private readonly IEventAggregator aggregator;
        private readonly IInteractionManager interactionManager;
        private ITraceHelperSize traceHelperSize = null;

        private readonly IAgent agent = null;
        private readonly ILogger log;
        private readonly IConfigManager configManager;
        public IMemoSearch memoSearch = null;
        private bool Panel2VisibleMemo;
        PositionOrientation posOrientationMemo;
        PositionOrientation posHorizontal;
        PositionOrientation posVertical;
        ObservableCollection<IAdvancedSearchContact> _ConditionToSearchValueList;
        ObservableCollection<IAdvancedSearchContactGroup> _ConditionGroupToSearchValueList;
        private bool advancedSearchButtonEnabled;

        /// <summary>
        /// Derived on each read: true only when ListConditionGroupToSearch exists and holds at
        /// least one group. For example, a list with one condition group gives true, and an empty
        /// or null list gives false.
        /// </summary>
        public bool AdvancedSearchButtonEnabled
        {
            get
            {
                if (ListConditionGroupToSearch != null && ListConditionGroupToSearch.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        #region Size Member
        public ITabDetailViewSizeManager TabDetailSizeManager { get; set; }

        #endregion Size Member
        private double MinWrapPanelWidth = 466;
        private double InitBottomPanel = 100;
        /// <summary>
        /// Font-size ratio converter used by ConvertSizes to scale fixed pixel sizes.
        /// </summary>
        Torravan.Desktop.WPFCommon.RelativeSizeUsingFontSizeRatioOptionConverter r = new Torravan.Desktop.WPFCommon.RelativeSizeUsingFontSizeRatioOptionConverter();

        double HeaderWinMain = 22;
        double BordersWinMain = 8;

        double widthSplitterGrid = 3;
        double MinWidthCol1 = 100;
        double MinWidthCol2 = 100;
        double MinHeightRow1 = 100;
        double MinHeightRow2 = 100;
        double oldWidthCol2 = 203;
        double oldHeightRow2 = 203;

        protected CollectionViewSource listConditionToSearch;
        protected CollectionViewSource listConditionGroupToSearch;
        protected CollectionViewSource listingDataView;
        protected CollectionViewSource listingContactHistoryView;
        private ObservableCollection<IGraphicInteraction> _ListViewContactGraphic = new ObservableCollection<IGraphicInteraction>();

        protected DataTable tbl = null;
        protected IContactAttributes contactAttributes;
        List<String> listHeaderSortable = new List<string>();

        /// <summary>
        /// Keyed by interaction id. IsMarkdonePossibleInButtonMoreAction uses the id held in a grid
        /// row's first column to read that row's IGraphicInteraction from HasTab.
        /// </summary>
        protected Hashtable HasTab = new Hashtable();
        protected Hashtable HasTabInteractionIdToType = new Hashtable();
        protected Hashtable HasTabInteractionIdToTypeId = new Hashtable();

        protected string PhoneNumber = "PhoneNumber";
        protected string EmailAddress = "EmailAddress";

        private string savedBasicSearchText = "";

        private string LabelMenuItemCall = null;
        private string LabelMenuItemSendInstantMessage = null;
        private string LabelMenuItemStartVideoCall = null;
        private string LabelMenuItemNewEmail = null;
        private string LabelMenuItemMarkDone = null;
        private string LabelMenuItemMerge = null;
        private string LabelMenuItemUndoMerge = null;
        private string LabelMenuShowItemAllInteractions = null;
        private string LabelMenuShowDisplayNameMedia = null;
        private string LabelMenuShowOtherMedia = null;
        private string LabelMenuShowPhoneCalls = null;
        private string LabelMenuShowEmails = null;
        private string LabelMenuShowChats = null;
        private string LabelMenuShowSms = null;
        private string LabelMenuShowOpenMedia = null;
        private string LabelMenuShowItemAllCustomFilter = null;
        private string LabelMenuShowDisplayNameCustomFilter = null;
        private string LabelMenuShowOtherCustomFilter = null;
        private string LabelMenuItemModeTreeView = null;
        private string LabelMenuItemModeGridView = null;
        private string LabelMenuItemShowDetailsPaneRight = null;
        private string LabelMenuItemShowDetailsPanelBottom = null;
        private string LabelMenuItemHideDetailsPanel = null;

        private eFilterManualySelection filterManualySelection;
        private bool bInxFilters;
        private Hashtable DisplayedContacts = null;

        private bool AllowCommandActionToContact;
        private bool OptionLastPageAvailable;

        #region showInteractionDetailTimer
        private Timer showInteractionDetailTimer = null;
        #endregion showInteractionDetailTimer

        SubscriptionToken subscriptionTokenActionEventHandler = null;
        SubscriptionToken subscriptionActivatedView = null;

        private string PutFocusToControl = string.Empty;
        protected bool UCSInitialized = false;

        protected UIElement memoControlStartSearch = null;

        /////////////////////////////////////////////////////////////////////////////////////////
        //*******************************************************************************
        //Moved from Contact Directory
        //*******************************************************************************
        private IWInteraction.IIWInteraction selectedInteraction = null;

        #region AgentDisplayMnager
        private IAgentDisplayNameManager agentDisplayNameManager = null;
        #endregion AgentDisplayMnager

        #region setSliderTimer
        private Timer setSliderTimer = null;
        private eTimePeriod valueSlider = eTimePeriod.Undefined;
        #endregion setSliderTimer

        private IInteraction caseCurrentInteraction = null;

        public ObservableCollection<IIWInteraction> observableCollectionContactDirectory;
        /////////////////////////////////////////////////////////////////////////////////////////

        private AsyncDelegatePublisher asyncDelegatePublisher = null;
        private MSize _MinSize = null;
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the same MSize instance is set
        /// again.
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
        // <summary>
        // Gets or sets a model.
        // </summary>
        public IContactHistoryViewModel Model
        {
            // The model is simply the DataContext cast to IContactHistoryViewModel, so it reads as
            // null whenever the DataContext holds any other object; setting it replaces the
            // DataContext.
            get { return DataContext as IContactHistoryViewModel; }
            set { DataContext = value; }
        }

        #region SubRoom

        private string subRoom = null;
        private string contactMode = null;

        /// <summary>
        /// The value is kept locally and forwarded to the model only if a model is present at the
        /// time of setting; a model assigned later does not receive an earlier value.
        /// </summary>
        public string SubRoom
        {
            get
            {
                return subRoom;
            }
            set
            {

                subRoom = value;
                if (Model != null && Model != null)
                {
                    Model.SubRoom = value;
                }
            }
        }

        #endregion SubRoom


        #region error view

        private ILastAlertErrorView errorView = null;
        #endregion

        private bool interactionDeletedCachAsToBeRefreshed = false;

        #region ResizeListView

        private string KeepColumnSorted = null;
        private bool KeepSortDirectionAscending = true;
        private GridViewColumn lastColumnSorted = null;

        #endregion

        private bool IsLoaded;
        private bool ReAskLoading;
        private bool MoveSplitterGrid;

        private bool bEnableColumnSorting = true;
        private GridLength previousListLength = new GridLength(100, GridUnitType.Star);
        private GridLength previousDetailLength = new GridLength(100, GridUnitType.Star);
        private double previousMainLength = 100;

        ///		/// <summary>
        /// Constructor.
        /// </summary>
        public ContactHistoryView(IUnityContainer container
                                    , IViewManager viewManager
                                    , Torravan.Platform.Commons.Logging.ILogger log
                                , IContactHistoryViewModel viewModel
                                , IEventAggregator aggregator
                                , IInteractionManager interactionManager
                                , IAgent agent
                                ,IConfigManager configManager
                                , IContactAttributes contactAttributes
                                , ITraceHelperSize traceHelperSize
             )
        {
            // Assigned first so the DataContext is already set when InitializeComponent loads the
            // XAML, and before the SubRoom forwarding and the model event subscription below rely
            // on Model.
            this.Model = viewModel;
            this.container = container;
            this.viewManager = viewManager;
            this.aggregator = aggregator;
            this.interactionManager = interactionManager;
            this.agent = agent;
            this.configManager = configManager;
            this.contactAttributes = contactAttributes;
            this.traceHelperSize = traceHelperSize;

            // All logging of this view goes through a child logger named after it.
            this.log = log.CreateChildLogger("ContactHistoryView");
            this.log.Debug("ContactHistoryView()");

            memoSearch = null;

            _ConditionToSearchValueList = new ObservableCollection<IAdvancedSearchContact>();
            _ConditionGroupToSearchValueList = new ObservableCollection<IAdvancedSearchContactGroup>();

            bInxFilters = false;
            filterManualySelection = eFilterManualySelection.No;
            asyncDelegatePublisher = new AsyncDelegatePublisher();

            //
            //  need to set the sizes for the loading at the correct
            //
            double hList = 0.7;
            double hDetails = 0.3;
            // Defaults of 0.7 for the list and 0.3 for the details apply when no window options
            // exist.
            if (WindowsOptions.Default != null)
            {
                hList = WindowsOptions.Default.HistoryListPanelHeight;
                hDetails = WindowsOptions.Default.HistoryDetailsPanelHeight;
                // Stored values are replaced as a pair when either one is zero, NaN or infinite;
                // for example, 0 and 0.4 both fall back to 0.7 and 0.3. Negative values are not
                // caught by this check.
                if (hList == 0 || hDetails == 0 ||
                     double.IsNaN(hList) || double.IsNaN(hDetails) ||
                     double.IsInfinity(hList) || double.IsInfinity(hDetails))
                {
                    hList = 0.7;
                    hDetails = 0.3;
                }
            }

            // Both layouts carry the same proportions. The horizontal one puts them in the first
            // pair of ratios with 1 and 0 in the second, and the vertical one does the reverse.
            posHorizontal = new PositionOrientation(Orientation.Horizontal, hList, hDetails, 1, 0);
            posVertical = new PositionOrientation(Orientation.Vertical, 1, 0, hList, hDetails);
            InitializeComponent();

            // Runs after InitializeComponent so Width and Height hold the size declared in XAML,
            // and that size becomes the minimum. Both are then set to NaN (Auto) so the control
            // fills whatever space its container gives it. If the XAML declares no size, the
            // recorded minimum is NaN as well.
            this.MinSizeBase = new Size(this.Width, this.Height);   //// base to used tro evalulate size
            this.MinSize = new MSize() { Width = this.Width, Height = this.Height }; // width, height
            this.Width = Double.NaN;
            this.Height = Double.NaN;
            traceHelperSize.DebugFormat("[ContactHistory] MinSize Init {0}", this.MinSize);

            InitLabel();

            ModeTreeView = ModeListView.GridView;
            
            // These resources exist only once InitializeComponent has loaded the XAML. A missing
            // key yields null rather than an exception, while a resource of another type throws
            // InvalidCastException at the cast.
            listConditionToSearch = (CollectionViewSource)Resources["listConditionToSearch"];
            listConditionGroupToSearch = (CollectionViewSource)Resources["listConditionGroupToSearch"];
            listingDataView = (CollectionViewSource)Resources["listingDataView"];



            buttonPrint.IsEnabled = false;

            HasTabInteractionIdToType = new Hashtable();///InteractionIdToType


            // Only the concrete ContactHistoryViewModel offers EventNotifyPropChanged; any other
            // IContactHistoryViewModel is used without this notification.
            ContactHistoryViewModel m_chvm = Model as ContactHistoryViewModel;

            if (m_chvm != null)
            {
                m_chvm.EventNotifyPropChanged += new InfoEventHandler(contactHistoryViewModel_EventNotifyPropChanged);
            }

            // Paging starts with no next page and no known total count.
            AllowCommandActionToContact = true;
            HasNext = false;
            IsTotalCountAvailable = false;

            // Without contact options, OptionLastPageAvailable keeps its default of false, so the
            // last-page control is collapsed unless the option is explicitly true.
            if (ContactsOptions.Default != null)
            {
                OptionLastPageAvailable = ContactsOptions.Default.ContactDirectoryLastPageAvailable;
            }
            if (!OptionLastPageAvailable)
            {
                LastPageAvailable = Visibility.Collapsed;
            }

            // Called last, once HasNext, IsTotalCountAvailable and LastPageAvailable hold their
            // initial values.
            InitButtonMovePage();
        }


        /// <summary>
        /// Passes the size through the font-ratio converter with no target type, parameter or
        /// culture, then unboxes the result. A converter result that is not a boxed double
        /// therefore throws at the cast.
        /// </summary>
        private double ConvertSizes(double originalSize)
        {
            double relativeSize = originalSize;
            System.Object relativeSizeTmp = r.Convert(originalSize, null, null, null);
            relativeSize = (double)relativeSizeTmp;

            return relativeSize;
        }

        public void createGVColumn()
        {

            // FindResource throws if gvcc cannot be found anywhere in the resource lookup chain.
            GridViewColumnCollection gridViewColumnCollection = (GridViewColumnCollection)FindResource("gvcc");

            #region add the column to the left
            GridViewColumnCollection gridViewANIColumnCollection = null;

            // Positions handed to addInxColumn start at 1 and rise by one per field in attribute
            // order; for example, three fields get 1, 2 and 3.
            int inx = 1;
            {
                gridViewANIColumnCollection = gridViewColumnCollection;
            }

            // Only fields that the contact attributes report as valid for the model's history
            // context become columns. An empty array adds no columns, but the resize loop below
            // still runs.
            IContactAttributeField[] attributes = Model.GetInteractionContactAttributes()
                                                                 .GetValidHistoryTreeDisplayedColumns(Model.GetHistoryContext());

            foreach (IContactAttributeField field in attributes)
            {


                #region	template From
                FrameworkElementFactory sp = new FrameworkElementFactory(typeof(StackPanel));

                FrameworkElementFactory tb = new FrameworkElementFactory(typeof(Torravan.Desktop.WPFCommon.Controls.AutomatableTextBlock));
                // One Binding drives both Text and ToolTip. Its path is set by the switch after
                // SetBinding, which works because the factory applies bindings only when the
                // template builds each cell.
                Binding binding = new Binding();
                tb.SetBinding(TextBlock.TextProperty, binding);
                // Four field names map to direct item properties. Any other name binds through the
                // BaseInteractionAttributes indexer; for example, a field named Subject becomes
                // the path BaseInteractionAttributes[Subject].
                switch (field.FieldName)
                {
                    /*	
                            on Text vient mettre la valeur dans le litteral.
                            on Tooltip c'est pour le tooltip :-)
                    */
                    case "From":
                        binding.Path = new PropertyPath("Inx_from");
                        break;
                    case "Status":
                        binding.Path = new PropertyPath("Inx_status");
                        break;
                    case "Date":
                        binding.Path = new PropertyPath("Inx_date");
                        break;
                    case "OwnerId":
                        binding.Path = new PropertyPath("OwnerId");
                        break;
                    default:
                        binding.Path = new PropertyPath("BaseInteractionAttributes[" + field.FieldName + "]");
                        break;
                }
                tb.SetBinding(FrameworkElement.ToolTipProperty, binding);
                // In the visual-impairment accessibility profile, each cell's text is made
                // focusable so keyboard navigation can reach it.
                if (WindowsOptions.Default.AccessibilityVisualImpairmentProfile)
                {
                    tb.SetValue(Control.FocusableProperty, true);
                }
                sp.AppendChild(tb);
                DataTemplate cellTemplate = new DataTemplate();
                cellTemplate.VisualTree = sp;

                GridViewColumn gvc = new GridViewColumn();
                gvc.CellTemplate = cellTemplate;

                TextBlock tbh = new TextBlock();
                tbh.Text = field.DisplayName; 

                GridViewColumnHeader headerTemplate = new GridViewColumnHeader();
                headerTemplate.Content = tbh;
                headerTemplate.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                gvc.Header = headerTemplate;
                // A NaN width lets the column size itself to its content.
                gvc.Width = double.NaN;

                if (gridViewANIColumnCollection != null)
                {
                    addInxColumn(gridViewANIColumnCollection, gvc, inx++);
                }
                #endregion	template From
            }

            // Every column in gvcc is passed to ResizeGridViewColumn, including any that were
            // there before this method added its own.
            foreach (GridViewColumn col in gridViewColumnCollection)
            {
                ResizeGridViewColumn(col);
            }
            #endregion add the column to the left
        }


        /// <summary>
        /// Status column template
        /// </summary>
        /// <param name="isTreeView"></param>
        /// <returns></returns>
        private DataTemplate StatusCellTemplate(bool isTreeView)
        {
            // Builds a StackPanel holding one TextBlock whose text and tooltip both show
            // Inx_status. DateCellTemplate, FromCellTemplate and SubjectCellTemplate follow the
            // same shape with Inx_date, Inx_from and Subject.
            FrameworkElementFactory sp = new FrameworkElementFactory(typeof(StackPanel));

            FrameworkElementFactory tb_status = new FrameworkElementFactory(typeof(TextBlock));
            Binding bStatus = new Binding();
            tb_status.SetBinding(TextBlock.TextProperty, bStatus);
            bStatus.Path = new PropertyPath("Inx_status");
            tb_status.SetBinding(FrameworkElement.ToolTipProperty, bStatus);
            sp.AppendChild(tb_status);
            DataTemplate cellTemplateStatus = new DataTemplate();
            cellTemplateStatus.VisualTree = sp;

            return cellTemplateStatus;
        }

        /// <summary>
        /// Date column template
        /// </summary>
        /// <param name="isTreeView">whether interaction tree view or grid view</param>
        /// <returns></returns>
        private DataTemplate DateCellTemplate(bool isTreeView)
        {
            FrameworkElementFactory sp = new FrameworkElementFactory(typeof(StackPanel));

            FrameworkElementFactory tb = new FrameworkElementFactory(typeof(TextBlock));
            Binding bDate = new Binding();
            tb.SetBinding(TextBlock.TextProperty, bDate);

            bDate.Path = new PropertyPath("Inx_date");
            tb.SetBinding(FrameworkElement.ToolTipProperty, bDate);
            sp.AppendChild(tb);
            DataTemplate cellTemplate = new DataTemplate();
            cellTemplate.VisualTree = sp;

            return cellTemplate;
        }

        /// <summary>
        /// From column template
        /// </summary>
        /// <param name="isTreeView">whether interaction tree view or grid view</param>
        /// <returns></returns>
        private DataTemplate FromCellTemplate(bool isTreeView)
        {
            FrameworkElementFactory sp = new FrameworkElementFactory(typeof(StackPanel));
            FrameworkElementFactory tb = new FrameworkElementFactory(typeof(TextBlock));
            Binding bFrom = new Binding();
            tb.SetBinding(TextBlock.TextProperty, bFrom);

            bFrom.Path = new PropertyPath("Inx_from");
            tb.SetBinding(FrameworkElement.ToolTipProperty, bFrom);
            sp.AppendChild(tb);
            DataTemplate cellTemplate = new DataTemplate();
            cellTemplate.VisualTree = sp;

            return cellTemplate;
        }

        /// <summary>
        /// Subject column template
        /// </summary>
        /// <param name="isTreeView">whether interaction tree view or grid view</param>
        /// <returns></returns>
        private DataTemplate SubjectCellTemplate(bool isTreeView)
        {
            FrameworkElementFactory sp = new FrameworkElementFactory(typeof(StackPanel));

            FrameworkElementFactory tb = new FrameworkElementFactory(typeof(TextBlock));
            Binding binding = new Binding();
            tb.SetBinding(TextBlock.TextProperty, binding);
            binding.Path = new PropertyPath("Subject");
            tb.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, tb.Text);
            tb.SetBinding(FrameworkElement.ToolTipProperty, binding);
            sp.AppendChild(tb);
            DataTemplate cellTemplate = new DataTemplate();
            cellTemplate.VisualTree = sp;

            return cellTemplate;
        }

        #region Handle Expanded events

        private void expanderExpanded(object sender, RoutedEventArgs e)
        {
            // Moves both logical and keyboard focus to the tree item that was expanded or
            // collapsed, so keyboard navigation continues from it. Events whose source is not a
            // TreeListViewItem are only logged.
            TreeListViewItem tlvi = e.OriginalSource as TreeListViewItem;

            if (tlvi != null)
            {
                tlvi.Focus();
                Keyboard.Focus(tlvi);
            }
            else
            {
                log.Debug("tlvi is null. Could not get the container.");
                return;
            }
        }

        private void expanderCollapsed(object sender, RoutedEventArgs e)
        {
            // Collapsing gets the same focus handling as expanding.
            expanderExpanded(sender, e);
        }

        #endregion Handle Expanded events

        #region Column Management methods
        /// <summary>
        /// Enable/Disable Print, MarkDone button
        /// </summary>
        private void EnabledButtonOpenMarkDonePrint()
        {
            // First case: the visible view has nothing selected, so both buttons are disabled. If
            // both views are visible, a tree with a selection but a grid without one still lands
            // here, because either half of the condition is enough.
            if ((interactionsTreeView.Visibility == Visibility.Visible && interactionsTreeView.SelectedItem == null)
                || (GridViewContact.Visibility == Visibility.Visible && GridViewContact.SelectedItems.Count == 0))
            {
                buttonPrint.IsEnabled = false;
                SplitButtonMoreAction.IsEnabled = false;
                return;
            }

            // Second case: a tree item is selected, or exactly one grid row is. Several selected
            // grid rows fall through to the end, which disables both buttons.
            if ((interactionsTreeView.Visibility == Visibility.Visible && interactionsTreeView.SelectedItem != null)
                || (GridViewContact.Visibility == Visibility.Visible && GridViewContact.SelectedItems.Count == 1))
            {
                buttonPrint.IsEnabled = false;
                // When the period slider sits on the one-day position, the more-action
                // button stays disabled whatever is selected.
                if ((int)SliderPeriod.Value == (int)eTimePeriod.OneDay)  // today
                {
                    SplitButtonMoreAction.IsEnabled = false;
                    return;
                }
                // Otherwise the more-action button is enabled only if the selection allows either
                // a merge or a mark-done.
                SplitButtonMoreAction.IsEnabled = IsMarkdonePossibleInButtonMoreAction();
                return;
            }
            buttonPrint.IsEnabled = false;
            SplitButtonMoreAction.IsEnabled = false;
        }

        #endregion Column Management methods

        private double GetMinRealPanelHeight()
        {
            // Returns the least height the details panel needs, counting its margins and the
            // splitter; a non-positive Panel2.MinHeight is first raised to 200 as a side effect.
            // For example, MinHeight 200, margins of 4 and 4, and a 5-high splitter with no
            // margins give 213.
            if (Panel2.MinHeight <= 0)
            {
                Panel2.MinHeight = 200;
            }

            double panelAndMarginHeight = Panel2.MinHeight + Panel2.Margin.Top + Panel2.Margin.Bottom
                            + GridSplitter.ActualHeight + GridSplitter.Margin.Top + GridSplitter.Margin.Bottom;

            return panelAndMarginHeight;
        }

        private bool IsMarkdonePossibleInButtonMoreAction()
        {
            // Grid rows carry the interaction id in their first column, and that id finds the
            // IGraphicInteraction in HasTab. A row whose first column is a string returns from
            // this branch even when HasTab has no entry for it. A non-string first column falls
            // through to the tree check.
            if (GridViewContact.Visibility == Visibility.Visible && GridViewContact.SelectedItems.Count == 1)
            {
                DataRowView rowView = GridViewContact.SelectedItems[0] as DataRowView;
                DataRow row = rowView.Row;
                if (row != null)
                {
                    string interactionId = row[0] as string;
                    if (interactionId != null)
                    {
                        IGraphicInteraction graphicInteraction = HasTab[interactionId] as IGraphicInteraction;
                        if (graphicInteraction != null && graphicInteraction.WInteraction != null)
                        {
                            if (IsInteractionChangeContactPossible(graphicInteraction))
                            {
                                return true;
                            }
                            if (IsMarkDonePossible(graphicInteraction))
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                }
            }

            if (interactionsTreeView.Visibility == Visibility.Visible && interactionsTreeView.SelectedItem != null)
            {
                // For the tree, the selected item is itself the view model, and it must wrap a
                // base interaction before either check runs.
                IInteractionItemViewModel interactionVM = interactionsTreeView.SelectedItem as IInteractionItemViewModel;
                if (interactionVM != null && interactionVM.TheBaseInteraction != null)
                {
                    if (IsInteractionChangeContactPossible(interactionVM))
                    {
                        return true;
                    }
                    if (IsMarkDonePossible(interactionVM))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected bool IsInteractionChangeContactPossible(IGraphicInteraction graphicInteraction)
        {
            // A merge needs the canMergeInteractionToContact task, an interaction not in use by
            // the workspace, and a voice interaction; non-voice interactions give false. The first
            // data entry named Status then decides: any value other than 3 gives true, and no
            // Status entry at all gives false. Both comparisons are case-sensitive.
            if (graphicInteraction != null && ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMergeInteractionToContact"])
            {
                if (IsUsedByInteractionWorkspace(graphicInteraction.Id))
                {
                    return false;
                }
                if (IsVoiceInteraction(graphicInteraction.Id))
                {
                    foreach (IDataInteraction dataInteraction in graphicInteraction.WInteraction.ListDataInteraction)
                    {
                        if (string.Compare("Status", dataInteraction.Name, false) == 0)
                        {
                            return string.Compare("3", dataInteraction.Value, false) != 0;
                        }
                    }
                }
            }
            return false;
        }

        protected bool IsInteractionChangeContactPossible(IInteractionItemViewModel interactionVM)
        {
            // The tree-item variant applies the same task and in-use checks. Instead of reading a
            // Status entry, it requires the model's isMarkDonePossible to accept the base
            // interaction, and the interaction must also be a voice interaction.
            if (interactionVM != null && ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMergeInteractionToContact"])
            {
                if (IsUsedByInteractionWorkspace(interactionVM.Inx_Id))
                {
                    return false;
                }
                if (Model.isMarkDonePossible(interactionVM.TheBaseInteraction) && IsVoiceInteraction(interactionVM.Inx_Id))
                {
                    return true;
                }
            }
            return false;
        }

    }
}
