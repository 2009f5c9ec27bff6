/*
 * Shows a presenter's call-center statistics in a list, with a context menu of checkable entries
 * that hide or show single statistics, a warning-only filter, sortable column headers, a
 * fixed-width icon column and header scrolling that follows the list. The presenter is reached
 * through DataContext as Model, and its ObjectStatistics drive both the menu and the minimum size.
 * Menu clicks and filter buttons only call the presenter and update menu check marks and button
 * visibility. The sort state lives in currentColumnSelected and the list's first SortDescription.
 * FilterWarningStatistic carries the filter choice across menu rebuilds.
 */
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Torravan.Desktop.Modules.Statistics.CallCenterStatistics.Views
{

    /// <summary>
    /// Interaction logic for StatisticView.xaml
    /// </summary>
	public partial class StatisticView : UserControl, IMyCallCenterStatisticsView, IMin, INotifyPropertyChanged, ISortableItem
    {
        /// <summary>
        /// Set by the warning/all buttons and read by UpdateStatisticContextMenu, which uses it to
        /// re-apply the warning-only filter after rebuilding the menu.
        /// </summary>
        public bool FilterWarningStatistic { get; set; }
        /// <summary>
        /// Header whose template shows the current sort arrow; it is switched back to the no-sort
        /// template when a sortable header is clicked.
        /// </summary>
        GridViewColumnHeader currentColumnSelected;
        /// <summary>
        /// Maps a header Tag to the item property that is sorted on, so only tags listed here are
        /// sortable; for example a header tagged "StatisticDescription" sorts by "Description".
        /// </summary>
        private Hashtable sortPropertyHashtable = new Hashtable();

        public StatisticView()
        {
            InitializeComponent();
            // NaN lets the control size itself from its content and container.
            this.Width = double.NaN;
            this.Height = double.NaN;
            // Passing true also delivers DragDelta events that the header gripper thumbs have
            // already marked handled, which Thumb_DragDelta needs.
            ListStatistics.AddHandler(System.Windows.Controls.Primitives.Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta), true);
            sortPropertyHashtable.Add("ObjectId", "ObjectId");
            sortPropertyHashtable.Add("StatisticDescription", "Description");
        }

        public void CalcMinSize()
        {
            TextBox box = new TextBox();
            // Height estimate is (statistics + 2) rows of twice the default TextBox font size;
            // with 5 statistics and font size 12 that is 7 × 12 × 2 = 168, below 300, so it is
            // used, while 11 statistics give 312 and fall back to 300. Width is 300 in both
            // branches.
            if (this.Model != null && this.Model.ObjectStatistics != null && (this.Model.ObjectStatistics.Count + 2) * box.FontSize * 2.0 < 300.0)
            {
                this.MinSize = new MSize
                {
                    Width = 300.0,
                    Height = (this.Model.ObjectStatistics.Count + 2) * box.FontSize * 2.0
                };
            }
            else
            {
                this.MinSize = new MSize
                {
                    Width = 300.0,
                    Height = 300.0
                };
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised only by the MinSize setter in this class.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        private MSize _MinSize;

        public MSize MinSize
        {
            get
            {
                return _MinSize;
            }
            set
            {
                _MinSize = value;
                this.OnPropertyChanged("MinSize");
            }
        }

        /// <summary>
        /// Dragging the gripper of the header tagged "Icon" sets that column back to the
        /// converter's result for 30.0 on each drag step, so it cannot be resized; other columns
        /// resize normally.
        /// </summary>
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            Thumb thumb = e.OriginalSource as Thumb;
            if (thumb == null)
            {
                return;
            }
            GridViewColumnHeader templatedParent = thumb.TemplatedParent as GridViewColumnHeader;
            if (templatedParent == null)
            {
                return;
            }
            string tag = templatedParent.Tag as string;
            if (string.Compare(tag, "Icon", System.StringComparison.Ordinal) == 0)
            {
                RelativeSizeUsingFontSizeRatioOptionConverter converter = new RelativeSizeUsingFontSizeRatioOptionConverter();
                object a = converter.Convert(30.0, null, null, null);
                templatedParent.Column.Width = (double)a;
            }
        }

        #region IMyCallCenterPresenter Members

        /// <summary>
        /// Returns null when DataContext is unset or is not a presenter; the menu methods below
        /// call Model without checking for that.
        /// </summary>
        public IMyCallCenterStatisticsPresenter Model
        {
            get { return this.DataContext as IMyCallCenterStatisticsPresenter; }
            set
            {
                this.DataContext = value;
            }
        }

        #endregion

        #region IMyCallCenterStatisticsPresenter
        /// <summary>
        /// Appends one checked entry per statistic without clearing existing entries;
        /// UpdateStatisticContextMenu is the variant that clears first.
        /// </summary>
        public void FillStatisticContextMenu()
        {
            foreach (var item in Model.ObjectStatistics)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = item.Description;
                menuItem.Tag = item;
                menuItem.IsChecked = true;
                menuItem.Click += new RoutedEventHandler(Statistic_Click);
                stats.Items.Add(menuItem);
            }
            // Clears any selection left in the list.
            ListStatistics.SelectedItem = null;
        }

        public void UpdateStatisticContextMenu()
        {
            stats.Items.Clear();

            foreach (var item in Model.ObjectStatistics)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = item.Description;
                menuItem.Tag = item;
                menuItem.IsChecked = true;
                menuItem.Click += new RoutedEventHandler(Statistic_Click);
                stats.Items.Add(menuItem);
            }
            ListStatistics.SelectedItem = null;
            // Rebuilt entries are all checked, so the warning-only filter is applied again to
            // match the stored choice.
            if (FilterWarningStatistic)
                Model.ShowWarningOnly();
        }

        /// <summary>
        /// The entry's state before the click decides the action: a checked entry hides its
        /// statistic, an unchecked one shows it, and the check mark is then flipped to match.
        /// </summary>
        void Statistic_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem == null)
            {
                return;
            }

            // Tag holds the statistic set when the entry was created.
            CallCenterStatistic item = (CallCenterStatistic)menuItem.Tag;
            if (menuItem.IsChecked)
            {
                Model.HideStatistic(item);
            }
            else
            {
                Model.ShowStatistic(item);
            }
            menuItem.IsChecked = !menuItem.IsChecked;
        }

        /// <summary>
        /// Swaps which filter button is visible and records the choice so later menu rebuilds keep
        /// it.
        /// </summary>
        void showWarning_Click(object sender, RoutedEventArgs e)
        {
            showWarningStatistics.Visibility = System.Windows.Visibility.Collapsed;
            showAllStatistics.Visibility = System.Windows.Visibility.Visible;
            ListStatistics.SelectedItem = null;
            FilterWarningStatistic = true;
            Model.ShowWarningOnly();
        }

        void showAllStatistics_Click(object sender, RoutedEventArgs e)
        {
            ListStatistics.SelectedItem = null;
            FilterWarningStatistic = false;
            showWarningStatistics.Visibility = System.Windows.Visibility.Visible;
            showAllStatistics.Visibility = System.Windows.Visibility.Collapsed;
            Model.ShowAllStatistics();
            // Showing all statistics also marks every menu entry checked to stay consistent with
            // the presenter.
            foreach(MenuItem m in stats.Items)
            {
                m.IsChecked = true;
            }
        }

        /// <summary>
        /// Matches by header text and changes only the first entry found; nothing changes if none
        /// matches.
        /// </summary>
        public void CheckStatisticMenuItem(string statDescription, bool isChecked)
        {
            foreach (MenuItem menuItem in stats.Items)
            {
                if ((string)menuItem.Header == statDescription)
                {
                    menuItem.IsChecked = isChecked;
                    break;
                }
            }
        }
        #endregion
        /// <summary>
        /// Description text acts as the key: a statistic whose description is already in the menu
        /// is not added again.
        /// </summary>
        public void AddStatisticMenuItem(CallCenterStatistic objStat)
        {
            bool found = false;
            foreach (MenuItem menuItem in stats.Items)
            {
                if ((string)menuItem.Header == objStat.Description)
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = objStat.Description;
                menuItem.Tag = objStat;
                menuItem.IsChecked = true;
                menuItem.Click += new RoutedEventHandler(Statistic_Click);
                stats.Items.Add(menuItem);
            }
        }
        
        /// <summary>
        /// Removes the first entry whose header equals the description; if none matches, index ends
        /// equal to the item count and RemoveAt throws ArgumentOutOfRangeException.
        /// </summary>
        public void RemoveStatisticMenuItem(CallCenterStatistic objStat)
        {

            int index = 0;
            foreach (MenuItem menuItem in stats.Items)
            {
                if (objStat.Description == (string)menuItem.Header)
                {
                    break;
                }
                index++;
            }
            stats.Items.RemoveAt(index);
        }

        private void ListStatistic_Loaded(object sender, RoutedEventArgs e)
        {
            ListStatistics.SelectedItem = null;
        }
        /// <summary>
        /// Clicking the column that is currently sorted ascending sorts it descending; any other
        /// click sorts ascending. For example, three clicks on the description header give
        /// ascending, descending, ascending. Only one sort key is kept because the old one is
        /// cleared first. Any exception, including a null header when the source is not a
        /// GridViewColumnHeader, is caught and ignored.
        /// </summary>
        private void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GridViewColumnHeader gridViewColumnHeader = e.OriginalSource as GridViewColumnHeader;

                if (gridViewColumnHeader.Tag == null)
                {
                    return;
                }

                string sortBy = (string)gridViewColumnHeader.Tag;

                ListSortDirection direction = ListSortDirection.Ascending;

                if (sortPropertyHashtable.ContainsKey(sortBy))
                {
                    if (currentColumnSelected != null)
                    {
                        // Runs even when the same header is clicked again; its arrow template is
                        // set anew below.
                        currentColumnSelected.ContentTemplate = (DataTemplate)this.FindResource("ColumnHeaderNoSort");
                    }
                    currentColumnSelected = gridViewColumnHeader;
                    string keyValue = (string)sortPropertyHashtable[sortBy];
                    if (ListStatistics.Items.SortDescriptions.Count > 0)
                    {
                        // Only the first sort description is compared, since this handler never
                        // keeps more than one.
                        SortDescription sortOldDescription = ListStatistics.Items.SortDescriptions[0];
                        if (sortOldDescription.PropertyName == keyValue && sortOldDescription.Direction == ListSortDirection.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                            gridViewColumnHeader.ContentTemplate = (DataTemplate)this.FindResource("ColumnHeaderDescending");
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                            gridViewColumnHeader.ContentTemplate = (DataTemplate)this.FindResource("ColumnHeaderAscending");
                        }
                        ListStatistics.Items.SortDescriptions.Clear();
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                        gridViewColumnHeader.ContentTemplate = (DataTemplate)this.FindResource("ColumnHeaderAscending");
                    }
                    ListStatistics.Items.SortDescriptions.Add(new SortDescription(keyValue, direction));
                }
            }
            catch (System.Exception)
            {

            }
        }
        public void Refresh()
        {
            // Re-applies sorting on the default view of the bound collection.
            System.ComponentModel.ICollectionView view = System.Windows.Data.CollectionViewSource.GetDefaultView(ListStatistics.ItemsSource);
            view.Refresh();
        }
        private void ListStatistic_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Clearing the selection on every change keeps rows from staying selected.
            ListStatistics.SelectedIndex = -1;
        }
        /// <summary>
        /// Empty: this view keeps no layout to save.
        /// </summary>
        public void SaveGraphicalInformation()
        {
        }

        /// <summary>
        /// Copies the list's horizontal scroll value to the ScrollViewer named HeaderSV in the same
        /// template, so the column headers scroll with the rows.
        /// </summary>
        private void ScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ScrollBar bar = sender as ScrollBar;
            if (bar != null)
            {
                ScrollViewer viewer = bar.TemplatedParent as ScrollViewer;
                if (viewer != null)
                {
                    ScrollViewer viewer2 = viewer.Template.FindName("HeaderSV", viewer) as ScrollViewer;
                    if (viewer2 != null)
                    {
                        RoutedCommand command = ScrollBar.ScrollToHorizontalOffsetCommand;
                        if (command.CanExecute(e.NewValue, viewer2))
                        {
                            command.Execute(e.NewValue, viewer2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the header viewer's own horizontal scroll bar from its Grid; the header is moved
        /// only through ScrollBar_ValueChanged.
        /// </summary>
        private void HeaderSV_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollViewer viewer = sender as ScrollViewer;
            if (viewer != null)
            {
                ScrollBar bar = viewer.Template.FindName("PART_HorizontalScrollBar", sender as ScrollViewer) as ScrollBar;
                if (bar != null)
                {
                    Grid barParent = bar.Parent as Grid;
                    if (barParent != null)
                    {
                        barParent.Children.Remove(bar);
                    }
                }
            }
        }

        /// <summary>
        /// Fixed value, the same for every instance.
        /// </summary>
        public int SortIndex
        {
            get { return 50; }
        }
    }
}
