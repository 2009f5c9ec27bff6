/*
 * Shows a grid of KPIs whose data and visibility rules live in the IMyStatisticsPresenter held as
 * DataContext. The view keeps its own column bookkeeping: a map from column tag to GridViewColumn
 * and a map from header content to tag. These maps let columns be hidden and restored by header
 * text or tag, in step with the checkable items of the columns menu. Agent group columns are built
 * at runtime with cells bound to GroupResults entries. The kpis menu mirrors the presenter's KPI
 * list, and each toggle is forwarded to the presenter. The view also handles header-click sorting,
 * header scroll synchronisation and its own minimum size.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Microsoft.Practices.Unity;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBlock = System.Windows.Controls.TextBlock;
using MenuItem = System.Windows.Controls.MenuItem;


namespace Torravan.Desktop.Modules.Statistics.KPIs.Views
{
	/// <summary>
	/// Interaction logic for KPIView.xaml
	/// </summary>
	public partial class KPIView : IMyStatisticsView, Torravan.Desktop.Modules.Windows.Common.DimSize.IMin, System.ComponentModel.INotifyPropertyChanged, Torravan.Desktop.WPFCommon.Controls.ISortableItem
    {
		/// <summary>
		/// Tag to GridViewColumn map; a column removed from the grid stays here, which is what lets
		/// ShowColumnForColumnTag put it back.
		/// </summary>
		readonly Hashtable columnsHashtableByTag = new Hashtable();
		/// <summary>
		/// Header content to tag map, keyed by header text for columns defined in XAML and by the
		/// header TextBlock object for columns added at runtime.
		/// </summary>
		private readonly Hashtable columnsTagHashtable = new Hashtable();
        /// <summary>
        /// Only tags listed here respond to header-click sorting, each mapped to the item property
        /// it sorts by.
        /// </summary>
        readonly Hashtable sortPropertyHashtable = new Hashtable();
        private readonly IUnityContainer container;
		/// <summary>
		/// Header that holds the sort arrow, so the next sort on another column can reset it to the
		/// unsorted template.
		/// </summary>
		private GridViewColumnHeader currentColumnSelected;

	    public KPIView(IUnityContainer container)
		{
            this.container = container;
            InitializeComponent();
          
            // NaN width and height leave the view sized by its container instead of fixed values.
            Width = double.NaN;
            Height = double.NaN;
            FillColumnsHashtable();        
            // Passing true registers the handler for already-handled events as well, so resize
            // drags still reach Thumb_DragDelta after the header handles them.
            ListKPI.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta), true);
            sortPropertyHashtable.Add("KeyPerformanceIndicator", "Description");
		}

        /// <summary>
        /// Width is always 300. Height is two font heights per KPI plus two extra rows, capped at
        /// 300. For example, 5 KPIs with a FontSize of 12 give (5 + 2) * 12 * 2 = 168. With no
        /// model or KPI list, the height is 300.
        /// </summary>
        public void CalcMinSize()
        {
            var textBox = new TextBox();
            if (Model != null && Model.KPIs != null && ((Model.KPIs.Count + 2)*textBox.FontSize*2) < 300)
                MinSize =
                    new Torravan.Desktop.Modules.Windows.Common.DimSize.MSize()
                    {
                        Width = 300,
                        Height = (Model.KPIs.Count + 2) * textBox.FontSize * 2
                    };
            else
                MinSize =
                    new Torravan.Desktop.Modules.Windows.Common.DimSize.MSize()
                    {
                        Width = 300,
                        Height = 3 *(double) 100
                    };
        }

	    #region IMin Members

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
		}

		private Torravan.Desktop.Modules.Windows.Common.DimSize.MSize _MinSize;
		public Torravan.Desktop.Modules.Windows.Common.DimSize.MSize MinSize
		{
			get { return _MinSize; }

			set
			{
				_MinSize = value;
				OnPropertyChanged("MinSize");
			}
		}
		#endregion

	    /// <summary>
	    /// Each time a column splitter is dragged, the Icon column's width is set back to the
	    /// converter's value, so that column cannot be resized by dragging.
	    /// </summary>
	    private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			if (e == null)
				return;
			var thumb = e.OriginalSource as Thumb;
			if (thumb == null)
				return;
			var columnHeader = thumb.TemplatedParent as GridViewColumnHeader;
            if (columnHeader == null)
                return;

			var tag = columnHeader.Tag as string;
			if (String.Compare(tag, "Icon", StringComparison.Ordinal) == 0)
			{
				var conv = new WPFCommon.RelativeSizeUsingFontSizeRatioOptionConverter();
				var width = (double) conv.Convert(30.0,  null, null,null);
				columnHeader.Column.Width = width;
			}
		}

        public IMyStatisticsPresenter Model
        {
	        get { return DataContext as IMyStatisticsPresenter; }
	        set { DataContext = value; }
        }

		/// <summary>
		/// A resolved formatter turns the group name into display text. The column is keyed by the
		/// raw name, and its cells bind to the GroupResults entry with that name.
		/// </summary>
		public void AddAgentGroup(string agentGroupName)
		{
            var agentGroup = container.Resolve<IFormattedCfgAgentGroup>();
		    agentGroup.Name = agentGroupName;
            AddDinamycColumn(agentGroupName, agentGroup.FormattedString, "GroupResults[" + agentGroupName + "]");
		    // Release is called once the display string has been taken, so the formatter is not
		    // kept past this call.
		    agentGroup.Release();
		}

		/// <summary>
		/// Undoes AddDinamycColumn for one group. It removes the grid column, the header-to-tag
		/// entry (keyed by the header TextBlock), the menu item with its click handler, and finally
		/// the tag entry. An unknown name does nothing.
		/// </summary>
		public void DeleteAgentGroup(string agentGroupName)
		{
			if (columnsHashtableByTag.ContainsKey(agentGroupName))
			{
				var column = columnsHashtableByTag[agentGroupName] as GridViewColumn;
				if (column != null)
				{
					var columnHeader = column.Header as GridViewColumnHeader;
                    if ((columnHeader != null) && columnsTagHashtable.Contains(columnHeader.Content))
                    {
				       	columnsTagHashtable.Remove(columnHeader.Content);
                    }

					var view = ListKPI.View as GridView;
					if (view != null)
					{
						if ((view.Columns != null) && (view.Columns.Count > 0))
						{
							if (view.Columns.Contains(column))
							{
								view.Columns.Remove(column);
							}
						}
					}
				}
				foreach (MenuItem i in columns.Items)
				{
					if ((string) i.Tag == agentGroupName)
					{
						i.Click -= new RoutedEventHandler(Column_Click);
						// The break that follows ends the loop right after the removal, so
						// enumeration does not go on over the changed collection.
						columns.Items.Remove(i);
						break;
					}
				}
				columnsHashtableByTag.Remove(agentGroupName);
			}
		}

		/// <summary>
		/// Builds a right-aligned column whose cells are Labels bound to dataBinding. It adds a
		/// checked menu item with the same tag to the columns menu and records the column in both
		/// maps. An empty display name falls back to columnName for both header and menu text.
		/// Calling it again with the same columnName replaces the map entry for that tag.
		/// </summary>
		public void AddDinamycColumn(string columnName, string columnDisplayName, string dataBinding )
		{
		    columns.Visibility = Visibility.Visible;
			var view = ListKPI.View as GridView;
			if (view == null)
				return;

		    var column = new GridViewColumn();
		    var columnHeader = new GridViewColumnHeader();
		    var text=new TextBlock();
		    if (string.IsNullOrEmpty(columnDisplayName))
                text.Text = columnName;
            else
                text.Text = columnDisplayName;
            text.TextWrapping = TextWrapping.NoWrap;
            text.TextTrimming = TextTrimming.CharacterEllipsis;
		    columnHeader.Content = text;

		    // The tag links the header, the menu item and the map entries, so the hide, show and
		    // delete methods find the column by name rather than by its display text.
		    columnHeader.Tag = columnName;
		    column.Header = columnHeader;
		    columnHeader.HorizontalContentAlignment = HorizontalAlignment.Right;

		    //Create DataTemplate for displaying items/cells.
		    var dt = new DataTemplate();

		    var textblock = new FrameworkElementFactory(typeof (Label));

		    textblock.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
		    textblock.SetValue(PaddingProperty, new Thickness(0));
		    textblock.SetValue(MarginProperty, new Thickness(0));
            textblock.SetBinding(Label.ContentProperty, new Binding(dataBinding));

		    dt.VisualTree = textblock;
		    column.CellTemplate = dt;
			if (!view.Columns.Contains(column))
			{
                view.Columns.Add(column);
			}

			var c = new MenuItem();
			if (string.IsNullOrEmpty(columnDisplayName))
				c.Header = columnName;
			else
				c.Header = columnDisplayName;
			c.Tag = columnName;
			c.IsChecked = true;
			c.Click += new RoutedEventHandler(Column_Click);
			if(!columns.Items.Contains(c))
			{
				columns.Items.Add(c);
			}
			columnsHashtableByTag[columnHeader.Tag] = column;

			// This map is keyed by the TextBlock object, not its text, so these columns are found
			// by the string-based lookups only through the tag fallback in HideColumn and
			// ShowColumn.
			columnsTagHashtable[columnHeader.Content] = columnHeader.Tag;
		}

        /// <summary>
        /// Seeds both maps from the columns declared in XAML. It must run after
        /// InitializeComponent, because before that ListKPI has no view. Headers that are not
        /// GridViewColumnHeader objects are skipped.
        /// </summary>
        private void FillColumnsHashtable()
        {
            columnsHashtableByTag.Clear();
            columnsTagHashtable.Clear();

            var view = ListKPI.View as GridView;
            if (view == null)
                return;

            if ((view.Columns != null) && (view.Columns.Count > 0))
            {
                for (int i = 0; i < view.Columns.Count; i++)
                {
                    var column = view.Columns[i].Header as GridViewColumnHeader;
                    if (column != null)
                    {
                        columnsHashtableByTag[column.Tag] = view.Columns[i];
                        // Text headers are keyed by their Text and any other content by
                        // ToString(), so callers look up XAML columns by their visible header
                        // text.
                        var columnContent = "";
                        if (column.Content is TextBlock)
                        {
                            columnContent = ((TextBlock) column.Content).Text;
                        }
                        else
                        {
                            columnContent = column.Content.ToString();
                        }
                        columnsTagHashtable[columnContent] = column.Tag;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the text is not a known header; the callers then treat their argument
        /// as a tag.
        /// </summary>
        public string GetColumnTagForColumnHeader(string columnHeader)
        {
            if (columnsTagHashtable.Contains(columnHeader))
            {
                return columnsTagHashtable[columnHeader] as string;
            }
            return null;
        }

        /// <summary>
        /// Accepts either header text or a tag: text found in the header map is turned into its
        /// tag, and anything else is passed on unchanged as the tag.
        /// </summary>
        public void HideColumn(string columnHeader)
        {
            var tag = GetColumnTagForColumnHeader(columnHeader);
            if (string.IsNullOrEmpty(tag))
            {
                tag = columnHeader;
            }
            HideColumnForColumnTag(tag);
        }

		/// <summary>
		/// Removes the column from the grid but leaves it in the tag map, and unchecks the matching
		/// menu item. Unknown tags, or columns already hidden, are ignored.
		/// </summary>
		private void HideColumnForColumnTag(string columnTag)
		{
			if (columnsHashtableByTag.ContainsKey(columnTag))
			{
				var view = (GridView) ListKPI.View;
				if (view != null)
				{
					if ((view.Columns != null) && (view.Columns.Count > 0))
					{
						var column = (GridViewColumn) columnsHashtableByTag[columnTag];
						if ((column != null) && view.Columns.Contains(column))
						{
							view.Columns.Remove(column);
							foreach (MenuItem m in columns.Items)
							{
								if ((string) m.Tag == columnTag)
								{
									m.IsChecked = false;
									break;
								}
							}
						}
					}
				}
			}
		}

        public void ShowColumn(string columnHeader)
        {
            var tag = GetColumnTagForColumnHeader(columnHeader);
            if (string.IsNullOrEmpty(tag))
            {
                tag = columnHeader;
            }
            ShowColumnForColumnTag(tag);
        }

		/// <summary>
		/// Reinserts a hidden column and checks its menu item. Tags that are unknown or already
		/// shown are ignored.
		/// </summary>
		private void ShowColumnForColumnTag(string columnTag)
		{
			if(columnsHashtableByTag.ContainsKey(columnTag))
			{
				var view = (GridView) ListKPI.View;
				if (view == null || (view.Columns == null))
					return;

				var column = columnsHashtableByTag[columnTag] as GridViewColumn;
				if (column == null || view.Columns.Contains(column))
					return;

		    	// A column with no usable width is given 50, so the restored column does not come
		    	// back zero-width.
		    	if (column.Width.Equals(double.NaN) || (column.Width <= 0))
				{
					column.Width = 50;
				}
				
				// The position starts at 3 and goes up by one for each checked menu item before
				// the target. For example, menu items A (checked), B (unchecked) and then the
				// target give 3 + 1 = 4.
				var index = 3;
				foreach (MenuItem i in columns.Items)
				{
					if ((string) i.Tag == columnTag)
					{
						i.IsChecked = true;
						break;
					}
					if (i.IsChecked)
					{
						index++;
					}
				}
				view.Columns.Insert(index, column);
			}
		}

		/// <summary>
		/// The item's checked state at click time means the column is currently shown, so a checked
		/// item hides it and an unchecked one shows it. The hide and show methods update IsChecked
		/// themselves.
		/// </summary>
		private void Column_Click(object sender, RoutedEventArgs e)
		{
			var m = sender as MenuItem;
			if (m == null)
				return;
			var tag = (string) m.Tag;
			if (m.IsChecked)
			{
				HideColumnForColumnTag(tag);
			}
			else
			{
				ShowColumnForColumnTag(tag);
			}
		}

		/// <summary>
		/// Appends a checked item for each of the presenter's KPIs without clearing first, so
		/// calling it twice lists every KPI twice; UpdateKPIContextMenu clears before rebuilding.
		/// </summary>
		public void FillKPIContextMenu()
		{
			MenuItem kpiMenuItem;

            foreach (KPI kpi in Model.KPIs)
			{
				kpiMenuItem = new MenuItem();
				kpiMenuItem.Header = kpi.Description;
				kpiMenuItem.Tag = kpi;
                kpiMenuItem.IsChecked = true; 
				kpiMenuItem.Click += new RoutedEventHandler(KPI_Click);
                kpis.Items.Add(kpiMenuItem); 
			}
            ListKPI.SelectedItem = null;
		}

        public void UpdateKPIContextMenu()
	    {
	        kpis.Items.Clear();

            MenuItem kpiMenuItem;

            foreach (KPI kpi in Model.KPIs)
            {
                kpiMenuItem = new MenuItem();
                kpiMenuItem.Header = kpi.Description;
                kpiMenuItem.Tag = kpi;
                kpiMenuItem.IsChecked = true;
                kpiMenuItem.Click += new RoutedEventHandler(KPI_Click);
                kpis.Items.Add(kpiMenuItem);
            }
            ListKPI.SelectedItem = null;

	        // A collapsed "show warnings" button means the warnings-only filter is active, so it
	        // is applied again to the rebuilt list.
	        if (showWarningKPIs.Visibility == Visibility.Collapsed)
            {
                Model.ShowWarningOnly();
            }
	    }

		/// <summary>
		/// The KPI object is stored in the item's Tag. A checked item hides the KPI through the
		/// presenter and an unchecked one shows it, after which the check mark is flipped to match.
		/// </summary>
		private void KPI_Click(object sender, RoutedEventArgs e)
		{
			var m = sender as MenuItem;
			if (m == null)
				return;

			var kpi = (KPI) m.Tag;
			if (m.IsChecked)
			{
				Model.HideKPI(kpi);
			}
			else
			{
				Model.ShowKPI(kpi);
			}
			m.IsChecked = !m.IsChecked;
		}

		private void showWarning_Click(object sender, RoutedEventArgs e)
		{
			showWarningKPIs.Visibility = Visibility.Collapsed;
			showAllKPIs.Visibility = Visibility.Visible;
            ListKPI.SelectedItem = null;
            Model.ShowWarningOnly();
		}

		/// <summary>
		/// Showing all KPIs also re-checks every menu item, since the presenter then shows every
		/// KPI.
		/// </summary>
		private void showAllKPIs_Click(object sender, RoutedEventArgs e)
		{
            ListKPI.SelectedItem = null;
			showWarningKPIs.Visibility = Visibility.Visible;
			showAllKPIs.Visibility = Visibility.Collapsed;
			Model.ShowAllKPIs();
			foreach (MenuItem i in kpis.Items)
			{
				i.IsChecked = true;
			}
		}

		public void CheckKPIMenuItem(string kpiDescription, bool isChecked)
		{
			foreach (MenuItem i in kpis.Items)
			{
				if ((string) i.Header == kpiDescription)
				{
					i.IsChecked = isChecked;
					break;
				}
			}
		}

		/// <summary>
		/// Items are matched by description, so a second KPI with the same description gets no menu
		/// item of its own.
		/// </summary>
		public void AddKPIMenuItem(KPI kpi)
		{
			var find = false;
			foreach (MenuItem i in kpis.Items)
			{
				if ((string) i.Header == kpi.Description)
				{
					find = true;
					break;
				}
			}
			if(!find)
			{
				var mi = new MenuItem();
				mi.Header = kpi.Description;
				mi.Tag = kpi;
				mi.IsChecked = true;
				mi.Click += new RoutedEventHandler(KPI_Click);
				kpis.Items.Add(mi);
			}
		}

		public void RemoveKPIMenuItem(KPI kpi)
		{
			// Counts the items before the first one whose header equals the KPI's description,
			// then removes the item at that position.
			var find = 0;
			foreach (MenuItem i in kpis.Items)
			{
				if (kpi.Description == (string) i.Header)
				{
					break;
				}
				else
					find++;
			}
			kpis.Items.RemoveAt(find);
		}

        private void ListKPI_Loaded(object sender, RoutedEventArgs e)
        {
            ListKPI.SelectedItem = null;
        }

        /// <summary>
        /// Sorting by the same property again flips the direction, and any other sort starts
        /// ascending. The previous sort is cleared first, so only one sort description is ever
        /// active. Any exception, such as a missing template resource, is caught and ignored.
        /// </summary>
        private void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var column = (GridViewColumnHeader) e.OriginalSource;
                if (column.Tag == null) return;
                var  columnName=(string)column.Tag;
                var direction = ListSortDirection.Ascending;            
                if (sortPropertyHashtable.ContainsKey(columnName))
                {
                    //Reset icon for current column
                    if (currentColumnSelected != null)
                    {
                        currentColumnSelected.ContentTemplate = (DataTemplate) FindResource("ColumnHeaderNoSort");
                    }

                    //Set current column selected to column clicked
                    currentColumnSelected = column;

                    var propertyName = sortPropertyHashtable[columnName] as string;

                    // With no sort yet, the branch below always starts ascending. If the current
                    // sort is on another property, the direction stays ascending and the header
                    // template is left as reset.
                    if (ListKPI.Items.SortDescriptions.Count > 0)
                    {
                        SortDescription currentSortDescription = ListKPI.Items.SortDescriptions[0];
                        if (currentSortDescription.PropertyName == propertyName)
                        {
                            if (currentSortDescription.Direction == ListSortDirection.Ascending)
                            {
                                direction = ListSortDirection.Descending;
                                column.ContentTemplate = (DataTemplate) FindResource("ColumnHeaderDescending");
                            }
                            else
                            {
                                direction = ListSortDirection.Ascending;
                                column.ContentTemplate = (DataTemplate) FindResource("ColumnHeaderAscending");
                            }
                        }
                        ListKPI.Items.SortDescriptions.Clear();
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                        column.ContentTemplate = (DataTemplate) FindResource("ColumnHeaderAscending");
                    }
                    ListKPI.Items.SortDescriptions.Add(new SortDescription(propertyName, direction));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clearing the selection on every change means rows can never stay selected.
        /// </summary>
        private void ListKPI_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListKPI.SelectedIndex = -1;
        }

        /// <summary>
        /// Keeps the separate header ScrollViewer (HeaderSV) at the same horizontal offset as the
        /// body's scrollbar, so the headers stay over their cells.
        /// </summary>
        private void ScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var scrollBar = sender as ScrollBar;
            if(scrollBar == null)
                return;

            var tScrollViewer = scrollBar.TemplatedParent as ScrollViewer;
            if(tScrollViewer == null)
                return;

            var header = tScrollViewer.Template.FindName("HeaderSV", tScrollViewer) as ScrollViewer;
            if(header == null)
                return;

               var routedCommand = ScrollBar.ScrollToHorizontalOffsetCommand;
               if(routedCommand.CanExecute(e.NewValue, header))
               {
                    routedCommand.Execute(e.NewValue, header);
               }
        }

        /// <summary>
        /// The header's own horizontal scrollbar is taken out of its template grid, leaving the
        /// body's scrollbar as the only horizontal control.
        /// </summary>
        private void HeaderSV_Loaded(object sender, RoutedEventArgs e)
        {
            var sv = sender as ScrollViewer;
            if(sv == null)
                return;

            var hSrollBar = sv.Template.FindName("PART_HorizontalScrollBar", sender as ScrollViewer) as ScrollBar;
            if(hSrollBar == null)
                return;

            var parentGrid = hSrollBar.Parent as Grid;
            if(parentGrid == null)
                return;

            parentGrid.Children.Remove(hSrollBar);
        }

        #region ISortableItem Members

        /// <summary>
        /// Fixed sort position for this view among sortable items.
        /// </summary>
        public int SortIndex
        {
            get { return 40; }
        }

        #endregion
	}
}
