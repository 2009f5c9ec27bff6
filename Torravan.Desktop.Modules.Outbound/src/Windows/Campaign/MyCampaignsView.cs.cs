/*
 * A WPF user control that lists outbound campaigns, lets the user sort and choose its grid
 * columns, and requests a preview record for the selected campaign. After construction, Create
 * must run to load the nested error view, build the columns from stored options, load the view
 * model and register keyboard bindings; Destroy later saves the column layout and undoes that
 * setup. Column visibility is kept in two places, the GridView and the view model's
 * Is...ColumnShown flags, and InitializeColumns and the menu handlers keep the two in step. Header
 * clicks keep the last header and direction in fields so that a second click reverses the sort.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace Torravan.Desktop.Modules.Outbound.Windows.Campaign
{
    using Utils = Torravan.Desktop.WPFCommon.Utils;

    /// <summary>
    /// Interaction logic for MyCampaignsView.xaml
    /// </summary>
    public partial class MyCampaignsView : UserControl, IMyCampaignsView, ISortableItem
    {
        /// <summary>
        /// Stores the dependencies and sets Model, and so the DataContext, before
        /// InitializeComponent, so XAML bindings see the view model from the start.
        /// </summary>
        public MyCampaignsView(
            IUnityContainer container,
            IMyCampaignsViewModel viewModel,
            IViewManager viewManager,
            ILogger log)
        {
            this.container = container;
            this.Model = viewModel;
            this.viewManager = viewManager;
            this.log = log.CreateChildLogger("MyCampaignsView");

            if (this.log.IsDebugEnabled)
            {
                this.log.Debug("MyCampaignsView()");
            }

            InitializeComponent();

            // NaN width and height make the control size itself automatically inside its host.
            this.Width = double.NaN;
            this.Height = double.NaN;
        }

        #region properties

        /// <summary>
        /// Backed by DataContext, so after Destroy sets it to null, or if the DataContext holds
        /// another type, the getter returns null.
        /// </summary>
        public IMyCampaignsViewModel Model
        {
            get { return this.DataContext as IMyCampaignsViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Shared by every instance; ExecutedGetRecordCommand and CanExecuteGetRecordCommand below
        /// handle it.
        /// </summary>
        public static RoutedUICommand GetRecordRoutedCommand = new RoutedUICommand() { Text = "MyCampaignsView.GetRecordRoutedCommand" };

        #endregion


        #region IView implementation

        /// <summary>
        /// GetRecord copies this as an IDictionary&lt;string, object&gt;, so it must hold such a
        /// dictionary before a record is requested; any other value leaves the copy constructor
        /// with null.
        /// </summary>
        public object Context
        {
            get;
            set;
        }


        /// <summary>
        /// The error view model and AlertSection are set before Model.Load, and CalcMinSize runs
        /// after Load so that it reads whatever CampaignItems holds at that point.
        /// </summary>
        public void Create()
        {
            log.Debug("MyCampaignsView... Create()");

            // Load the Last/Alert Error nested view
            viewManager.InstantiateViewsInRegion(this, "CampaignsErrorRegion");
            ILastAlertErrorView lastAlertErrorView = viewManager.GetViewInRegion(this,
                    "CampaignsErrorRegion", "campaignsErrorView") as ILastAlertErrorView;
            // If the region holds no view with that name or type, the model keeps its current
            // LastAlertErrorViewModel.
            if (lastAlertErrorView != null)
            {
                Model.LastAlertErrorViewModel = lastAlertErrorView.Model;
                Model.LastAlertErrorViewModel.AlertSection = "Campaigns";
            }

            // Set up the columns on the list view
            InitializeColumns();

            // Initialize the mode
            Model.Load();
            CalcMinSize();
            // Paired with UnregisterCommandAndKeyBinding in Destroy.
            container.Resolve<IKeyboardManager>().RegisterCommandAndKeyBinding(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised by the MinSize setter.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Columns are saved first, while the grid still holds them; the model is unloaded before
        /// Model is set to null, which also clears the DataContext.
        /// </summary>
        public void Destroy()
        {

            log.Debug("MyCampaignsView... Destroy()");
            SaveColumnsSetting();
            container.Resolve<IKeyboardManager>().UnregisterCommandAndKeyBinding(this);
            Model.Unload();
            Model = null;
            viewManager.RemoveAllViewsInRegion(this, "CampaignsErrorRegion");
        }

        #endregion

        #region events

        /// <summary>
        /// The toolbar button itself is passed as the control for the asynchronous command.
        /// </summary>
        private void getRecordToolBarButton_Click(object sender, RoutedEventArgs e)
        {
            GetRecord(getRecordToolBarButton);
        }

        /// <summary>
        /// The sender is cast to UIElement, so a sender of any other type gives GetRecord a null
        /// control.
        /// </summary>
        public void ExecutedGetRecordCommand(object sender, ExecutedRoutedEventArgs e)
        {
            GetRecord(sender as UIElement);
        }

        public void CanExecuteGetRecordCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // The null check matters because Destroy sets Model to null while command routing can
            // still query this handler.
            e.CanExecute = Model != null && Model.GetRecordEnabled;
        }

        /// <summary>
        /// Marking the event handled stops the context menu from opening while getting a record is
        /// disabled.
        /// </summary>
        private void campaignsListViewItem_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {

            if (Model.GetRecordEnabled)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }

        }

        /// <summary>
        /// Only events whose original source is a ListView are used; a SelectedValue that is not a
        /// CampaignViewModelItem is passed on as null.
        /// </summary>
        private void campaignsListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView lv = e.OriginalSource as ListView;
            if (lv != null)
            {
                Model.SelectCampaignItem(lv.SelectedValue as CampaignViewModelItem);
            }
        }

        /// <summary>
        /// The header's Tag holds the property name to sort by, and padding headers are ignored.
        /// Example: clicking Name sorts ascending, clicking Name again sorts descending, then
        /// clicking Date sorts Date ascending and resets Name's header to the no-sort template.
        /// </summary>
        private void campaignsListViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {

            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

            if (headerClicked != null
                && headerClicked.Tag != null
                && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {

                ListSortDirection direction;

                if (headerClicked != lastHeaderClicked)
                {
                    direction = ListSortDirection.Ascending;
                }
                else
                {
                    if (lastDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }
                }

                string sortBy = headerClicked.Tag as string;
                Sort(sortBy, direction);

                // The header template shows the direction just applied.
                if (direction == ListSortDirection.Ascending)
                {
                    headerClicked.ContentTemplate = (DataTemplate)FindResource("ColumnHeaderAscending");
                }
                else
                {
                    headerClicked.ContentTemplate = (DataTemplate)FindResource("ColumnHeaderDescending");
                }

                // Only a different previous header is reset, so a header clicked twice keeps its
                // new direction template.
                if (lastHeaderClicked != null && lastHeaderClicked != headerClicked)
                {
                    lastHeaderClicked.ContentTemplate = (DataTemplate)FindResource("ColumnHeaderNoSort");
                }

                lastHeaderClicked = headerClicked;
                lastDirection = direction;
            }
        }


        /// <summary>
        /// The model flag is read as the new state after the menu item is used; true appends the
        /// column at the end with automatic width, anything else removes it.
        /// </summary>
        private void CampaignNameColumnVisibilityMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (Model.IsCampaignNameColumnShown == true)
            {
                AddColumn("Name", double.NaN);
            }
            else
            {
                RemoveColumn("Name");
            }
        }

        private void CampaignDeliveryModeColumnVisibilityMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (Model.IsCampaignDeliveryModeColumnShown == true)
            {
                AddColumn("DeliveryMode", double.NaN);
            }
            else
            {
                RemoveColumn("DeliveryMode");
            }
        }

        private void CampaignDialingModeColumnVisibilityMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (Model.IsCampaignDialingModeColumnShown == true)
            {
                AddColumn("DialingMode", double.NaN);
            }
            else
            {
                RemoveColumn("DialingMode");
            }
        }

        private void CampaignDateColumnVisibilityMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (Model.IsCampaignDateColumnShown == true)
            {
                AddColumn("Date", double.NaN);
            }
            else
            {
                RemoveColumn("Date");
            }
        }

        private void CampaignDescriptionColumnVisibilityMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (Model.IsCampaignDescriptionColumnShown == true)
            {
                AddColumn("Description", double.NaN);
            }
            else
            {
                RemoveColumn("Description");
            }
        }

        #endregion

        #region method

        /// <summary>
        /// The view's minimum size, published with change notification.
        /// </summary>
        private MSize _MinSize = new MSize();
        public MSize MinSize
        {
            get
            {
                return _MinSize;
            }
            set
            {
                _MinSize = value;
                OnPropertyChanged("MinSize");
            }
        }
        /// <summary>
        /// Height grows with the item count and is capped at 300; width is always 300. Example with
        /// font size 12: the fixed parts are 68 + 17 + 23 + 42 = 150, so 5 items give 5 × 17 + 150
        /// = 235, while 10 items give 320 and are capped to 300. With no model or no items list,
        /// the height stays at 300.
        /// </summary>
        public void CalcMinSize()
        {
            // The TextBox is created only to read the default font size.
            TextBox t = new TextBox();
            double fs = t.FontSize;
            double minHeight = 300;
            double columnHeaderHeight = fs + 11;
            double listHeaderHeight = fs + 30;
            double marge = fs + 5;
            double minHeightForDateTextBoxAndPanel = (fs + 5) * 4;
            if (Model != null && Model.CampaignItems != null)
            {
                minHeight = Model.CampaignItems.Count * (fs + 5) +
                            minHeightForDateTextBoxAndPanel +
                            marge + columnHeaderHeight + listHeaderHeight;
            }
            if (minHeight < 300)
            {
                MinSize = new MSize { Width = 300, Height = minHeight };
            }
            else
            {
                MinSize = new MSize { Width = 300, Height = 300 };
            }
        }
        /// <summary>
        /// Try to sort based on sortBy field and the sort direction
        /// </summary>
        /// <param name="sortBy"></param>
        /// <param name="direction"></param>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            // The default view is null when ItemsSource is null.
            ICollectionView dataView = CollectionViewSource.GetDefaultView(campaignsListView.ItemsSource);

            if (dataView == null)
            {
                return;//Nothing to sort
            }

            // Clearing first means only one column is ever sorted at a time.
            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }

        /// <summary>
        /// Initialize the list view columns to match user's saved option values
        /// </summary>
        private void InitializeColumns()
        {
            log.Debug("MyCampaignsView::InitializeColumns... start");

            // Verify that there is a view
            GridView gridView = campaignsListView.View as GridView;
            // Stored options are applied only when the XAML declares more than one column;
            // otherwise the declared columns stay as they are.
            if ((gridView == null) || (gridView.Columns.Count <= 1))
            {
                return;
            }

            // Clear columns
            gridView.Columns.Clear();

            // Read stored parameters(columns displayed and columns widths)
            List<string> displayedColumns = OutboundOptions.Default.GetDisplayedColumns();
            List<string> displayedColumnsWidths = OutboundOptions.Default.GetDisplayedColumnsWidths();
            // Widths are matched to names by index. Example: names [Name, Date] and widths ["120"]
            // give Name 120 and Date automatic width, because index 1 has no width entry.
            int nbColumns = displayedColumns.Count;
            int nbColumnsWidth = displayedColumnsWidths.Count;

            // Fill columns with widths
            for (int i = 0; i < nbColumns; ++i)
            {
                double width = 0;
                // A missing or unparsable width becomes NaN, which AddColumn turns into automatic
                // width.
                if (!((i < nbColumnsWidth) && double.TryParse(displayedColumnsWidths[i], out width)))
                {
                    width = double.NaN;
                }

                // Instantiate the column
                AddColumn(displayedColumns[i], width);

                // Take into account columns to hide in view menu
                switch (displayedColumns[i])
                {
                    case "Name":
                        Model.IsCampaignNameColumnShown = true;
                        break;
                    case "DeliveryMode":
                        Model.IsCampaignDeliveryModeColumnShown = true;
                        break;
                    case "DialingMode":
                        Model.IsCampaignDialingModeColumnShown = true;
                        break;
                    case "Date":
                        Model.IsCampaignDateColumnShown = true;
                        break;
                    case "Description":
                        Model.IsCampaignDescriptionColumnShown = true;
                        break;
                    default:
                        break;
                }
            }

            log.Debug("MyCampaignsView::InitializeColumns... end");
        }

        /// <summary>
        /// Stores the order, names and widths of the current columns; only columns whose header
        /// carries a Tag are saved.
        /// </summary>
        private void SaveColumnsSetting()
        {
            // Verify that there is a view
            GridView gridView = campaignsListView.View as GridView;
            if (gridView == null)
            {
                return;
            }

            // Walk through the columns to collect their names and widths
            List<string> displayedColumns = new List<string>();
            List<string> displayedColumnsWidths = new List<string>();
            foreach (GridViewColumn gvc in gridView.Columns)
            {
                GridViewColumnHeader gvch = gvc.Header as GridViewColumnHeader;
                if ((gvch != null) && (gvch.Tag != null))
                {
                    string itemTag = gvch.Tag.ToString();

                    // "ToolTipState" columns are stored as "State" columns
                    if (itemTag == "ToolTipState")
                    {
                        itemTag = "State";
                    }
                    displayedColumns.Add(itemTag);
                    // The width is written with the current culture, and InitializeColumns parses
                    // it the same way; an automatic width is stored as "NaN", which parses back to
                    // NaN and so to automatic width.
                    string itemWidth = gvc.Width.ToString();
                    displayedColumnsWidths.Add(itemWidth);
                }
            }

            // Save columns display off/on, order and width
            OutboundOptions.Default.SetDisplayedColumns(displayedColumns);
            OutboundOptions.Default.SetDisplayedColumnsWidths(displayedColumnsWidths);
        }

        /// <summary>
        /// Refuses to remove the last remaining column, so the grid is never left empty.
        /// </summary>
        private void RemoveColumn(string columnName)
        {
            // Verify that there is a view
            GridView gridView = campaignsListView.View as GridView;
            if ((gridView == null) || (gridView.Columns.Count <= 1))
            {
                return;
            }

            // Search and remove column which corresponds to the given item name
            foreach (GridViewColumn gvc in gridView.Columns)
            {
                GridViewColumnHeader gvcHeader = gvc.Header as GridViewColumnHeader;
                if ((gvcHeader != null) && (gvcHeader.Tag != null))
                {
                    string itemTag = gvcHeader.Tag.ToString();
                    if (!String.IsNullOrEmpty(itemTag) && itemTag == columnName)
                    {
                        gridView.Columns.Remove(gvc);
                        // Leaving the loop right after Remove is required, because changing the
                        // collection during foreach would break the enumeration.
                        break;
                    };
                }
            }
        }

        /// <summary>
        /// The resource keys are built from the column name, so "Name" needs
        /// "GridViewColumnHeaderCampaignName" and "GridViewColumnHeaderCellTemplateCampaignName";
        /// FindResource throws when a key is missing.
        /// </summary>
        private void AddColumn(string columnName, double columnWidth)
        {
            // Verify that there is a grid view in which adding column
            GridView gridView = campaignsListView.View as GridView;
            if (gridView == null)
            {
                return;
            }

            // Add a Grid View Column
            GridViewColumn gridViewColumn = new GridViewColumn();
            // Only widths strictly between 0 and 2000 are kept; zero, negatives, NaN (every
            // comparison with it is false) and values of 2000 or more become automatic width.
            gridViewColumn.Width = ((columnWidth > 0) && (columnWidth < 2000)) ? columnWidth : double.NaN;
            log.Debug("MyCampaignsView::AddColumn(name = " + columnName + ", width = " + columnWidth + ")... gridViewColumn.Width = " + gridViewColumn.Width);

            // Header
            GridViewColumnHeader gridViewColumnHeader = (GridViewColumnHeader)FindResource("GridViewColumnHeaderCampaign" + columnName);
            gridViewColumn.Header = gridViewColumnHeader;

            // Cell Template
            gridViewColumn.CellTemplate = (DataTemplate)FindResource("GridViewColumnHeaderCellTemplateCampaign" + columnName);

            // Append column
            gridView.Columns.Add(gridViewColumn);
        }

        /// <summary>
        /// Does nothing when no campaign is selected.
        /// </summary>
        private void GetRecord(UIElement control)
        {
            var cpgItem = this.Model.GetSelectedESdkCampaign();
            if (cpgItem == null)
            {
                return;
            }

            // The Context entries are copied so that adding CommandParameter leaves Context itself
            // unchanged; Add throws if Context already holds a "CommandParameter" key.
            var parameters = new System.Collections.Generic.Dictionary<string, object>(this.Context as System.Collections.Generic.IDictionary<string, object>);
            parameters.Add("CommandParameter", cpgItem);

            Utils.ExecuteAsynchronousCommand(this.Model.GetPreviewRecordCommand, parameters, control);
        }

        /// <summary>
        /// Keeps the header ScrollViewer, found by the name HeaderSV in the parent's template, at
        /// the same horizontal offset as the list body whenever a templated scroll bar moves.
        /// </summary>
        private void ScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ScrollBar sb = sender as ScrollBar;
            if (sb != null)
            {
                ScrollViewer scrollParent = sb.TemplatedParent as ScrollViewer;
                if (scrollParent != null)
                {
                    //Set the scroll position of the headerScrollViewer
                    ScrollViewer headerSv = scrollParent.Template.FindName("HeaderSV", scrollParent) as ScrollViewer;
                    if (headerSv != null)
                    {
                        RoutedCommand command = ScrollBar.ScrollToHorizontalOffsetCommand;
                        // The command runs only when the header scroll viewer says it can execute.
                        if (command.CanExecute(e.NewValue, headerSv))
                        {
                            command.Execute(e.NewValue, headerSv);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the header's own horizontal scroll bar from the visual tree so that only the
        /// body shows one; the header still scrolls through ScrollBar_ValueChanged.
        /// </summary>
        private void HeaderSV_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollViewer sv = sender as ScrollViewer;
            if (sv == null)
            {
                return;
            }
            //Hide the ScrollBar of header
            ScrollBar hScrollBar = sv.Template.FindName("PART_HorizontalScrollBar", sv) as ScrollBar;
            if (hScrollBar == null)
            {
                return;
            }
            //Remove ScrollBar of header from visual tree
            Grid g = hScrollBar.Parent as Grid;
            if (g != null)
            {
                g.Children.Remove(hScrollBar);
            }

        }

        #endregion

        #region fields

        private readonly IViewManager viewManager;
        private readonly ILogger log;
        private IUnityContainer container;
        /// <summary>
        /// State for header sorting: lastHeaderClicked starts null and lastDirection starts at the
        /// enum default, Ascending.
        /// </summary>
        private GridViewColumnHeader lastHeaderClicked;
        private ListSortDirection lastDirection;

        #endregion

        /// <summary>
        /// A fixed value of 20 for ISortableItem.
        /// </summary>
        public int SortIndex
        {
            get { return 20; }
        }
    }

    /// <summary>
    /// Converts the selected campaign item to its name
    /// </summary>
    [ValueConversion(typeof(CampaignViewModelItem), typeof(string))]
    public class SelectedCampaignToStringConverter : IValueConverter
    {
        /// <summary>
        /// Returns the campaign's name, or an empty string for null or any other value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            CampaignViewModelItem item = value as CampaignViewModelItem;
            if (item != null)
            {
                return item.Name;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Binding.DoNothing leaves the source unchanged, so the conversion only works one way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
