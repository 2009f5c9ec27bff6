/*
 * Handles the lower part of the contact history view: showing or hiding the detail row, a
 * size-information popup, column sorting of the grid, paging buttons, the basic, quick and
 * advanced searches, and delayed timers for the period slider and the selected interaction. User
 * actions such as a header click, a paging button, the Enter key or the search button first set
 * the shared state (ColumnSorted, SortDirectionAscending, lastColumnSorted, IndexPage,
 * memoControlStartSearch). They then call ClearInformationView and a Model search method that
 * fills ObservableCollectionContactDirectory and Model.InteractionItemsConstruction. The sort
 * fields must be set before the search call, because their values are passed to the Model at that
 * moment.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using System.Windows.Threading;
using System.ComponentModel;
using System.Threading;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using System.Windows.Media;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.WPFCommon.Controls;
using System.Data;
using Torravan.Platform.Commons.Logging;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Core.Model.Alerts;
namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    /// <summary>
    /// Interaction logic for ContactHistoryView.xaml
    /// </summary>
    public partial class ContactHistoryView : UserControl, IMyContactHistoryView, Torravan.Desktop.Infrastructure.IView, ISubRoom, IMin, INotifyPropertyChanged, ISortableItem
    {
        /// <summary>
        /// Switches the two grid rows between "detail panel shown" and "detail panel hidden" by
        /// rewriting their star heights and minimum sizes. On hiding, the current split is captured
        /// in posVertical so the next show restores it. For example, rows at 2* and 1* are stored
        /// as 2 and 1, the hidden layout becomes 1* and 0*, and showing again puts back 2* and 1*.
        /// </summary>
        private void ContactInformation(Orientation orientationPanel, Visibility visibilityViewInformation)
        {
            // The split is only captured once posOrientationMemo exists, meaning a show has been
            // applied at least once through this method.
            if (this.posOrientationMemo != null)
            {
                // Panel2VisibleMemo holds the last state this method applied, so the split is
                // captured only on a visible-to-hidden transition and not on repeated hide calls.
                if (this.Panel2VisibleMemo && visibilityViewInformation != Visibility.Visible)
                {
                    // A row already collapsed to zero height would report 0, so the last real
                    // height is kept in oldHeightRow2 instead of being overwritten.
                    if (this.RowDefinition2.ActualHeight != 0)
                    {
                        this.oldHeightRow2 = this.RowDefinition2.ActualHeight;
                    }
                    // Only the two current star values are taken from the rows, and the other
                    // arguments are passed as they stand.
                    posVertical = new PositionOrientation(Orientation.Vertical, 0,
                                                          0,
                                                          RowDefinition1.Height.Value,
                                                          RowDefinition2.Height.Value);
                }
            }
            PositionOrientation posOrientationNew;
            if (visibilityViewInformation == Visibility.Visible)
            {
                this.Panel2VisibleMemo = true;
                // The remembered layout is rebuilt from posVertical, so a split captured during
                // the last hide becomes the layout applied below.
                posOrientationMemo = new PositionOrientation(posVertical);
                posOrientationNew = posOrientationMemo;

                // The bottom panel minimum is reset to its initial value before
                // GetMinRealPanelHeight computes the row's real minimum from it.
                MinBottomPanel = InitBottomPanel;
                this.RowDefinition2.MinHeight = GetMinRealPanelHeight();


                // MinSize is left alone when IsContactMainAndVertical is true. Otherwise it is the
                // sum of both row minimums while panel 2 is visible, for example 100 + 150 = 250,
                // and only row 1's minimum when it is not.
                if (!IsContactMainAndVertical())
                {
                    if (VisibilityPanel2 == Visibility.Visible)
                        MinSize.Height = RowDefinition1.MinHeight + RowDefinition2.MinHeight;
                    else
                        MinSize.Height = RowDefinition1.MinHeight;

                }

            }
            else
            {
                Panel2VisibleMemo = false;
                // A 1* and 0* split gives all the height to row 1.
                posOrientationNew = new PositionOrientation(Orientation.Vertical, 1, 0, 1, 0);
                // The row's limits are lifted so the zero-star row can actually shrink to nothing.
                // A leftover minimum would keep it partly visible.
                RowDefinition2.MinHeight = 0;
                RowDefinition2.MaxHeight = double.PositiveInfinity;

                // Row 2's minimum is now 0, so both branches below give the same height as row 1's
                // minimum alone.
                if (!IsContactMainAndVertical())
                {
                    if (VisibilityPanel2 == Visibility.Visible)
                        MinSize.Height = RowDefinition1.MinHeight + RowDefinition2.MinHeight;
                    else
                        MinSize.Height = RowDefinition1.MinHeight;

                }
            }
            // Both branches end here, applying the chosen star values as proportional heights.
            this.RowDefinition1.Height = new GridLength(posOrientationNew.Row1, GridUnitType.Star);
            this.RowDefinition2.Height = new GridLength(posOrientationNew.Row2, GridUnitType.Star);
        }
        #region SizeManagement
        /// <summary>
        /// Opens the size-information popup when the left mouse button is released with Ctrl, Alt
        /// or Shift held, but only if the general size-information option is on. It does not fill
        /// the labels; RefreshSizeInformation does that through the refresh button.
        /// </summary>
        private void MyContactHistoryView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Each modifier is tested as a separate flag against the combined Keyboard.Modifiers
            // value, so any one of the three is enough.
            if (((Keyboard.Modifiers & ModifierKeys.Control) > 0)
                || ((Keyboard.Modifiers & ModifierKeys.Alt) > 0)
                || ((Keyboard.Modifiers & ModifierKeys.Shift) > 0))
            {
                if (WindowsOptions.Default.GeneralSizeInformationIsEnable)
                {
                    //Show information popup
                    if (!this.SizeInformationPopup.IsOpen)
                    {
                        this.SizeInformationPopup.IsOpen = true;
                    }
                }
            }
        }
        /// <summary>
        /// Fills the popup's labels with the current values on demand.
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            RefreshSizeInformation();
        }
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            if (this.SizeInformationPopup.IsOpen)
                this.SizeInformationPopup.IsOpen = false;
        }
        /// <summary>
        /// Copies the host window's sizes and both rows' actual heights into the popup labels.
        /// Nothing is written when the option is off.
        /// </summary>
        private void RefreshSizeInformation()
        {
            if (WindowsOptions.Default.GeneralSizeInformationIsEnable)
            {
                Window window = Window.GetWindow(this);
                // Window.GetWindow returns null when the control is not hosted in a window. In
                // that case only the row heights are updated.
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
            }
        }

        #endregion									

        /// <summary>
        /// Pushes the currently selected interaction into Model.ShowIIWInteractionInformation, only
        /// while the detail panel is visible. Tree mode uses the selected node directly. Grid mode
        /// looks the row up through HasTab. A null or wrong-typed value at any step leaves the
        /// model's current value unchanged.
        /// </summary>
        public void ShowItemSelected()
        {
            if (IsViewPanel2Visible)
            {
                if (ModeTreeView == ModeListView.TreeView)
                {
                    if (interactionsTreeView.SelectedItem != null)
                    {
                        // Nodes that are not IGraphicInteraction give null here and are ignored.
                        IGraphicInteraction graphicInteraction = interactionsTreeView.SelectedItem as IGraphicInteraction;
                        if (graphicInteraction != null)
                        {
                            if (graphicInteraction.WInteraction != null)
                            {
                                Model.ShowIIWInteractionInformation = graphicInteraction.WInteraction;
                            }
                        }
                    }
                }
                else
                {
                    // GridView
                    if (GridViewContact.SelectedItems.Count != 1)
                    {
                        // With zero or several rows selected there is no single interaction to
                        // show, so the detail stays as it was.
                        return;
                    }
                    DataRowView dataRowView = ((System.Windows.Controls.ListView)GridViewContact).SelectedItem as DataRowView;
                    if (dataRowView != null)
                    {
                        // The first cell of the row serves as the key into HasTab. A value that is
                        // not a string skips the lookup.
                        object oid = dataRowView.Row.ItemArray.GetValue(0);
                        if (oid is string)
                        {
                            // An entry that is not an IGraphicInteraction becomes null through the
                            // "as" cast and is ignored.
                            IGraphicInteraction graphicPreview = HasTab[(string)oid] as IGraphicInteraction;
                            if (graphicPreview != null)
                            {
                                IIWInteraction interaction = graphicPreview.WInteraction;
                                if (interaction != null)
                                {
                                    Model.ShowIIWInteractionInformation = interaction;
                                }
                            }
                        }                        
                    }
                }
            }
        }		
		
        /// <summary>
        /// Showing the advanced search panel changes the height the view needs, so the minimum size
        /// is recomputed right after.
        /// </summary>
        private void HandleRequestNavigateAdvancedSearch(object sender, RoutedEventArgs e)
        {
            DockPanelAdvancedSearchContactDirectory.Visibility = Visibility.Visible;
            
            UpdateMinSizeView();
        }

        /// <summary>
        /// Hiding the panel shrinks the needed height, so the minimum size is recalculated here as
        /// well.
        /// </summary>
        private void HandleRequestNavigateBasicSearch(object sender, RoutedEventArgs e)
        {
            DockPanelAdvancedSearchContactDirectory.Visibility = Visibility.Collapsed;

            UpdateMinSizeView();
        }
        /// <summary>
        /// Resets the sort to StartDate descending and marks the matching column header. The first
        /// column whose button header text equals ColumnSorted is used. If none matches before the
        /// final column, the final column's header text replaces ColumnSorted. For example, with
        /// five columns and no "StartDate" header, the fifth column (if its header is a button with
        /// content) becomes the sort column, descending.
        /// </summary>
        private void DefaultSort()
        {
            ColumnSorted = "StartDate";
            SortDirectionAscending = false;
            // Counts every column, including those without a button header, so it can be compared
            // with the total column count to detect the final column.
            int indexLayout = 0;
            
            if (GridViewContact == null || GridViewContact.View == null)
                return;
            System.Windows.Controls.GridView gridView = (System.Windows.Controls.GridView)GridViewContact.View;
            if (gridView == null || gridView.Columns == null)
                return;
            foreach (GridViewColumn gridViewColumn in gridView.Columns)
            {
                System.Windows.Controls.Primitives.ButtonBase buttonBase = gridViewColumn.Header as System.Windows.Controls.Primitives.ButtonBase;
                // Columns whose header is not a button with content cannot be matched by name and
                // are only counted.
                if (buttonBase == null || buttonBase.Content == null)
                {
                    indexLayout++;
                    continue;
                }
                indexLayout++;
                // Reached only on the last column: its header text overrides ColumnSorted so that
                // some column always ends up marked.
                if (indexLayout == ((System.Windows.Controls.GridView)GridViewContact.View).Columns.Count)
                {
                    ColumnSorted = buttonBase.Content.ToString();
                }
                if (string.Compare(ColumnSorted, buttonBase.Content.ToString()) == 0)
                {
                    // Removes the arrow template from the previously sorted column before another
                    // one is marked.
                    if (lastColumnSorted != null)
                    {
                        lastColumnSorted.HeaderTemplate = null;
                    }
                    if (GridViewContact != null && GridViewContact.Items != null)
                    {
                        SortDescriptionCollection sortDescriptionCollection = GridViewContact.Items.SortDescriptions;
                        // RenderSort sets the arrow template and lastColumnSorted. The sort
                        // descriptions are then cleared, so the list is not reordered locally; the
                        // order comes from ColumnSorted and SortDirectionAscending passed to the
                        // Model searches.
                        RenderSort(sortDescriptionCollection, gridViewColumn, (SortDirectionAscending) ? ListSortDirection.Ascending : ListSortDirection.Descending);
                        GridViewContact.Items.SortDescriptions.Clear();
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Handles a click on a grid column header. It ignores clicks when sorting is disabled,
        /// when the header text is not in listHeaderSortable, or when the column is the
        /// DefaultMedia column. Otherwise it marks the column, flips or sets the direction, and
        /// reruns the search through StartSearch so the result arrives in the new order.
        /// </summary>
        private void OnColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            
            // The click is routed from the header element, so OriginalSource is the header. Other
            // sources, such as padding, give null and are ignored.
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;

            if (header == null)
                return;

            if (!bEnableColumnSorting)
                return;
            
            if (header.Content == null || !listHeaderSortable.Contains(header.Content.ToString()))
                return;
            
            if (header != null && header.Column != null)
            {
                if (header.Column.Header.ToString() == DefaultMedia)
                {
                    return;
                }
                GridViewColumn column = header.Column;
                if (lastColumnSorted != null)
                {
                    // Only one column carries the arrow at a time, so the previous one is reset
                    // first.
                    lastColumnSorted.HeaderTemplate = null;
                }

                SortDescriptionCollection sorts = GridViewContact.Items.SortDescriptions;
                if (header.Column == null || header.Column.Header == null)
                    return;
                // The header text becomes the sort key sent to the Model searches.
                ColumnSorted = header.Content.ToString();
                // GetSortDirection must run before RenderSort, because RenderSort replaces the
                // sort descriptions and lastColumnSorted that GetSortDirection reads.
                RenderSort(sorts, column, GetSortDirection(sorts, column));

                StartSearch();
            }
        }
        /// <summary>
        /// Chooses the next direction and stores it in SortDirectionAscending. A different column
        /// always starts ascending. The same column as last time flips to descending when it was
        /// ascending, and otherwise goes back to ascending. For example, clicking Name gives
        /// ascending, clicking Name again gives descending, and a third click gives ascending
        /// again.
        /// </summary>
        private ListSortDirection GetSortDirection(SortDescriptionCollection sorts, System.Windows.Controls.GridViewColumn column)
        {
            if (column == lastColumnSorted)
            {
                // Because && binds tighter than ||, this reads as "the first sort description is
                // ascending, or the flag says ascending". After DefaultSort the descriptions are
                // empty and the flag is false, so the same column starts ascending.
                if (sorts.Count > 0 && sorts[0].Direction == ListSortDirection.Ascending || SortDirectionAscending == true)
                {
                    SortDirectionAscending = false;
                    return ListSortDirection.Descending;
                }
            }
            SortDirectionAscending = true;
            return ListSortDirection.Ascending;
        }
        /// <summary>
        /// Marks a column as sorted and replaces the view's sort descriptions with a single one.
        /// The header template key is "HeaderTemplate" followed by the enum name, so
        /// "HeaderTemplateAscending" or "HeaderTemplateDescending" must exist as resources, since
        /// FindResource throws when a key is missing.
        /// </summary>
        private void RenderSort(SortDescriptionCollection sorts, System.Windows.Controls.GridViewColumn column, ListSortDirection direction)
        {
            if (column != null && GridViewContact != null)
            {
                column.HeaderTemplate = GridViewContact.FindResource("HeaderTemplate" + direction) as DataTemplate;
                var columnBinding = column.DisplayMemberBinding as Binding;

                // Columns bound through DisplayMemberBinding sort by the binding path, which names
                // a property of the item.
                if (columnBinding != null)
                {
                    sorts.Clear();
                    sorts.Add(new SortDescription(columnBinding.Path.Path, direction));
                    lastColumnSorted = column;
                    return;
                }

                var template = column.CellTemplate;
                var visualTree = template.VisualTree;
                // Template columns have no binding path, so the header text is used as the sort
                // property. If the header is not a GridViewColumnHeader with content, the
                // descriptions stay empty and lastColumnSorted is unchanged.
                sorts.Clear();
                System.Windows.Controls.GridViewColumnHeader gridViewColumnHeader = column.Header as System.Windows.Controls.GridViewColumnHeader;
                if (gridViewColumnHeader != null && gridViewColumnHeader.Content != null)
                {
                    sorts.Add(new SortDescription(gridViewColumnHeader.Content.ToString(), direction));
                    lastColumnSorted = column;
                }


            }
        }
        /// <summary>
        /// Removes the sort arrow from every column by applying the transparent header template,
        /// drops any local sort descriptions and forgets the last sorted column. ColumnSorted and
        /// SortDirectionAscending are left as they are.
        /// </summary>
        private void ClearSort()
        {
            if (GridViewContact != null && GridViewContact.View != null)
            {
                System.Windows.Controls.GridView gridView = GridViewContact.View as System.Windows.Controls.GridView;
                if (gridView != null && gridView.Columns != null)
                {
                    foreach (GridViewColumn gridViewColumn in gridView.Columns)
                    {
                        gridViewColumn.HeaderTemplate = GridViewContact.FindResource("HeaderTemplateTransparent") as DataTemplate;
                    }
                    if (GridViewContact != null && GridViewContact.Items != null && GridViewContact.Items.SortDescriptions != null)
                    {
                        GridViewContact.Items.SortDescriptions.Clear();
                    }
                    // With no last column, the next header click always starts ascending in
                    // GetSortDirection.
                    lastColumnSorted = null;
                }
            }

        }
        
        /// <summary>
        /// Depth-first search of the visual tree under parent that returns the first descendant of
        /// type T in pre-order, or null when none exists. The parent itself is never tested, and
        /// the recursion goes as deep as the tree.
        /// </summary>
        public T GetChild<T>(DependencyObject parent) where T : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                {
                    return (T)child;
                }
                // The whole subtree of the current child is searched before its next sibling is
                // examined.
                T childOfChild = GetChild<T>(child);
                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }
            return null;
        }

        #region IMyMediaHisotoreyView Membres
        /// <summary>
        /// Raises PropertyChanged for the given name when there are subscribers.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged!=null)            
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
       
        #endregion



        /// <summary>
        /// Empties everything shown for the previous result: the directory collection, the detail
        /// area, both Model interaction lists, and the list or grid with its counter. Each search
        /// path calls it first so a new page is not mixed with the old one.
        /// </summary>
        private void ClearInformationView()
        {
            this.ObservableCollectionContactDirectory.Clear();
            ClearInfoDetail();
            if (Model.InteractionItems != null)
            {
                Model.InteractionItems.Clear();
            }
            if (Model.InteractionItemsConstruction != null)
            {
                Model.InteractionItemsConstruction.Clear();
            }
            ClearListOrGridViewAndCounter();
        }
        /// <summary>
        /// User Click on Rewind button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonRewind_Click(object sender, RoutedEventArgs e)
        {
            // Goes back to the first page in whichever search mode is active.
            ClearInformationView();
            IndexPage = 1;
            int indexPg = IndexPage;
            // The visibility of the advanced panel decides which search runs: advanced conditions
            // when it is visible, otherwise the basic text.
            if(DockPanelAdvancedSearchContactDirectory.Visibility==Visibility.Visible)
            {
                CallGoAdvancedQuickSearch(this.ListConditionToSearch,indexPg);
            }
            else
            {
                CallSearchBasicPrev(this.ValueBasicSearch.Text,indexPg);
            }
        }
        /// <summary>
        /// User Click on Prev button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPrev_Click(object sender, RoutedEventArgs e)
        {
            // The page never goes below 1. On page 1, Prev reloads the same page.
            if (IndexPage > 1)
                IndexPage--;
            int indexPg = IndexPage;
            if(DockPanelAdvancedSearchContactDirectory.Visibility==Visibility.Visible)
            {
                CallGoAdvancedQuickSearch(this.ListConditionToSearch,indexPg);
            }
            else
            {
                CallSearchBasicPrev(this.ValueBasicSearch.Text,indexPg);
            }
            
        }
        /// <summary>
        /// User Click on Next button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonNext_Click(object sender, RoutedEventArgs e)
        {
            // No upper bound is checked here.
            IndexPage++;
            int indexPg = IndexPage;
            if(DockPanelAdvancedSearchContactDirectory.Visibility==Visibility.Visible)
            {
                CallGoAdvancedQuickSearch(this.ListConditionToSearch,indexPg);
            }
            else
            {
                CallSearchBasicNext(this.ValueBasicSearch.Text,indexPg);
            }
        }
        /// <summary>
        /// User Click on End button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonEnd_Click(object sender, RoutedEventArgs e)
        {
            // When NbPage is 0 the current IndexPage is kept.
            ClearInformationView();
            // End moves to the last page.
            if (NbPage > 0)
                IndexPage = NbPage;
            int indexPg = IndexPage;
            if(DockPanelAdvancedSearchContactDirectory.Visibility==Visibility.Visible)
            {
                CallGoAdvancedQuickSearch(this.ListConditionToSearch,indexPg);
            }
            else
            {
                CallSearchBasicNext(this.ValueBasicSearch.Text, indexPg);
            }
        }
        /// <summary>
        /// Remembers which button started the search so that Button_IsEnabledChanged can give it
        /// the focus back once it is enabled again.
        /// </summary>
        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            memoControlStartSearch = button;
            // remove search error
            container.Resolve<IAlertManager>().ResetSection(Model.LastAlertErrorViewModel.AlertSection);
            StartSearch();
        }

        /// <summary>
        /// Stores the field names of the current advanced conditions for the current history
        /// context type. The names are kept in collection order, each followed by ";", for example
        /// "A;B;". Nothing is saved when there are no conditions.
        /// </summary>
        private void SaveRecentAdvancedSearchFields()
        {
            // Recover MediaType from Model.HistoryContext
            string typeTable = Model.GetHistoryContext().type;
            // Recover SearchFields to save in Visibility order
            string fields = "";
            foreach (IAdvancedSearchContact item in (ObservableCollection<IAdvancedSearchContact>)ListConditionToSearch)// Value order - nothing to do
            {
                fields = fields + item.NameField.Selection.FieldName + ";";
            }
            // Save fields in ContactOptions
            if (!string.IsNullOrEmpty(fields))
            {
                // The string is saved under the history context's type, so each type keeps its own
                // list.
                ContactsOptions.Default.SetPersistentHistoryAdvancedDefault(typeTable, fields);
            }
        }
        /// <summary>
        /// A wrapper for the dependency property that also raises PropertyChanged on every set,
        /// even when the value is unchanged, so bindings through INotifyPropertyChanged are
        /// notified too.
        /// </summary>
        public bool IsSearchInProgress
        {
            get { return (bool)GetValue(IsSearchInProgressProperty); }
            set
            {
                SetValue(IsSearchInProgressProperty, value);
                OnPropertyChanged("IsSearchInProgress");
            }
        }
        /// <summary>
        /// Starts a quick search on page 1 with the given text. It is skipped entirely when the
        /// Model reports that searching is disabled. QuickSearch takes no sort arguments.
        /// </summary>
        private void CallGoQuickSearch(string valueBasicSearch)
        {
            if (!Model.IsSearchEnabled())
                return;

            // AppStarting serves as the busy cursor while the search runs.
            this.Cursor = System.Windows.Input.Cursors.AppStarting;
            ClearInformationView();
            IsSearchInProgress = true;
            Model.QuickSearch(ModeTreeView, 
                              1, 
                              valueBasicSearch, 
                              this.ObservableCollectionContactDirectory, 
                              Model.InteractionItemsConstruction);
        }
        /// <summary>
        /// In grid mode, selects the only row when the result holds exactly one item.
        /// </summary>
        private void SelectedFirstElementIfOnceElementExisting()
        {           
           if(ModeTreeView==ModeListView.GridView)
           {
               if (GridViewContact.Items != null || GridViewContact.SelectedItem != null)
               {
                   if (GridViewContact.Items.Count == 1)
                   {
                       GridViewContact.SelectedItem = GridViewContact.Items[0];
                   }
               }
           }
        }
        /// <summary>
        /// Starts a basic search on page 1. In the GlobalScope history context the search is
        /// skipped, and only SearchRelease is called on the directory collection.
        /// </summary>
        private void CallGoBasicSearch(string valueBasicSearch)
        {
            if (Model.GetHistoryContext().type == HistoryContextType.GlobalScope)
            {
                if (log.IsDebugEnabled)
                    log.Debug("SearchBasicInteraction is skipped by the scope GlobalScope");
                Model.SearchRelease(this.ObservableCollectionContactDirectory);
                return;
            }
            


            IsSearchInProgress = true;
            this.Cursor = System.Windows.Input.Cursors.AppStarting;
            ClearInformationView();
            // With no sort column chosen yet, DefaultSort sets StartDate descending (or the last
            // column) before its values are passed to SearchBasic.
            if (String.IsNullOrEmpty(ColumnSorted))
            {
                DefaultSort();
            }
            Model.SearchRelease(this.ObservableCollectionContactDirectory);
            Model.SearchBasic( ModeTreeView, 
                               1, 
                               valueBasicSearch, 
                               ColumnSorted, 
                               SortDirectionAscending,
                               this.ObservableCollectionContactDirectory, 
                               Model.InteractionItemsConstruction );
        }
        /// <summary>
        /// Loads a page of the basic search. Empty text, or a slider at period 1, uses SearchBasic
        /// with the sort column and direction. Any other case uses QuickSearch without sort. For
        /// example, text "abc" with the slider at 2 gives QuickSearch for the page. The slider
        /// value is truncated by the int cast, so 1.7 counts as 1.
        /// </summary>
        private void CallSearchBasicPrev(string valueBasicSearch, int page)
        {
            IsSearchInProgress = true;
            ClearInformationView();
            // Both view modes use the same selection rule, and ModeTreeView is passed on to the
            // Model.
            if(ModeTreeView==ModeListView.GridView)
            {
                if(string.IsNullOrEmpty(valueBasicSearch) || (int)this.SliderPeriod.Value==1)
                {
                    Model.SearchBasic(ModeTreeView,
                                                                     page,
                                                                     valueBasicSearch,
                                                                     ColumnSorted,
                                                                     SortDirectionAscending, 
                                                                     this.ObservableCollectionContactDirectory, 
                                                                     Model.InteractionItemsConstruction);
                }
                else
                {
                    Model.QuickSearch(ModeTreeView,
                                                                     page,
                                                                     valueBasicSearch, 
                                                                     this.ObservableCollectionContactDirectory, 
                                                                     Model.InteractionItemsConstruction);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(valueBasicSearch) || (int)this.SliderPeriod.Value == 1)
                {
                    Model.SearchBasic(ModeTreeView,
                                                                 page,
                                                                 valueBasicSearch,
                                                                 ColumnSorted,
                                                                 SortDirectionAscending,
                                                                 this.ObservableCollectionContactDirectory,
                                                                 Model.InteractionItemsConstruction);
                }
                else
                {
                    Model.QuickSearch(ModeTreeView,
                                                                     page,
                                                                     valueBasicSearch,
                                                                     this.ObservableCollectionContactDirectory,
                                                                     Model.InteractionItemsConstruction);
                }
            }
        }
        /// <summary>
        /// Same choice between SearchBasic and QuickSearch as CallSearchBasicPrev, used by Next and
        /// End.
        /// </summary>
        private void CallSearchBasicNext(string valueBasicSearch, int page)
        {
            IsSearchInProgress = true;
            ClearInformationView();
            if(ModeTreeView==ModeListView.GridView)
            {
                if (string.IsNullOrEmpty(valueBasicSearch) || (int)this.SliderPeriod.Value == 1)
                {
                    Model.SearchBasic(ModeTreeView, 
                                                                     page, 
                                                                     valueBasicSearch, 
                                                                     ColumnSorted, 
                                                                     SortDirectionAscending, 
                                                                     this.ObservableCollectionContactDirectory, 
                                                                     Model.InteractionItemsConstruction);
                }
                else
                {
                    Model.QuickSearch(ModeTreeView, 
                                                                     page, 
                                                                     valueBasicSearch,
                                                                     this.ObservableCollectionContactDirectory, 
                                                                     Model.InteractionItemsConstruction);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(valueBasicSearch) || (int)this.SliderPeriod.Value == 1)
                {
                    Model.SearchBasic(ModeTreeView,
                                                                 page,
                                                                 valueBasicSearch,
                                                                 ColumnSorted,
                                                                 SortDirectionAscending,
                                                                 this.ObservableCollectionContactDirectory,
                                                                 Model.InteractionItemsConstruction);
                }
                else
                {
                    Model.QuickSearch(ModeTreeView,
                                                                     page,
                                                                     valueBasicSearch,
                                                                     this.ObservableCollectionContactDirectory,
                                                                     Model.InteractionItemsConstruction);
                }
            }
        }
        /// <summary>
        /// On KeyUp event for SearchAdvancedToList
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchAdvancedToList_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                TextBox textBox = sender as TextBox;
                memoControlStartSearch = textBox;
                if (textBox != null)
                {
                    // Without this explicit update, a binding that updates on focus loss would
                    // still hold the old value when the search starts.
                    textBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateSource();
                }
                StartSearch();
                e.Handled = true;

                if(textBox!=null)
                {
                    textBox.CaretIndex = textBox.Text.Length;
                }

            }
            else
            {
                // Other keys are left unhandled so normal processing continues.
                e.Handled = false;
            }
        }

        private void ValueBasicSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the basic search box starts the search. Other keys are left for normal
            // processing.
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                StartSearch();
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }
        /// <summary>
        /// When the text box that started an advanced search becomes enabled again, gives it the
        /// keyboard focus back. The memo is then cleared so this happens only once per search.
        /// </summary>
        private void TextBlock_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            
            if (this.buttonShowAdvancedSearch.IsChecked == true && memoControlStartSearch != null && memoControlStartSearch is System.Windows.Controls.TextBox) 
            {
                TextBox textBox = sender as TextBox;
                if (textBox != null && ((System.Windows.Controls.TextBox)memoControlStartSearch) == textBox && textBox.IsEnabled)
                {
                    textBox.Focus();
                    Keyboard.Focus(textBox);
                    memoControlStartSearch = null;                    
                }
            }
        }
        /// <summary>
        /// Does the same as TextBlock_IsEnabledChanged for the button that started the search.
        /// </summary>
        private void Button_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            
            if (this.buttonShowAdvancedSearch.IsChecked == true && memoControlStartSearch != null && memoControlStartSearch is System.Windows.Controls.Button) 
            {
                Button button = sender as Button;
                if (button != null && ((System.Windows.Controls.Button)memoControlStartSearch) == button && button.IsEnabled)
                {
                    button.Focus();
                    Keyboard.Focus(button);
                    memoControlStartSearch = null;                    
                }
            }
        }
        /// <summary>
        /// Starts an advanced search on page 1, but only when at least one condition has a
        /// non-empty text value. Unlike CallGoAdvancedQuickSearch, dates and ranges are not counted
        /// here.
        /// </summary>
        private void CallGoAdvancedSearch(object valueBasicSearch)
        {
            ObservableCollection<IAdvancedSearchContact> valueStateFilterCollection = valueBasicSearch as ObservableCollection<IAdvancedSearchContact>;
            bool valueIsEmpty=true;
            foreach (var item in valueStateFilterCollection)
            {
                if (!String.IsNullOrEmpty(item.ValueField))
                {
                    valueIsEmpty = false;
                    break;
                }
            }
            if(valueIsEmpty)
            {
                return;
            }
            ClearInformationView();
            // As in the basic search, a missing sort column is defaulted before its value is
            // passed to the Model.
            if (String.IsNullOrEmpty(ColumnSorted))
            {
                DefaultSort();
            }
            if (valueStateFilterCollection != null)
            {
                IsSearchInProgress = true;
                this.Cursor = System.Windows.Input.Cursors.AppStarting;
                this.ObservableCollectionContactDirectory.Clear();
                Model.SearchAdvancedMode(ModeTreeView,
                                         1,
                                         valueStateFilterCollection, 
                                         ButtonMatchAllCondition.IsChecked.Value, 
                                         ColumnSorted, 
                                         SortDirectionAscending, 
                                         this.ObservableCollectionContactDirectory, 
                                         Model.InteractionItemsConstruction
                                         );
            }
        }
        /// <summary>
        /// Runs the advanced search for page indexPg. A condition counts as filled when it has
        /// text, a date, or a range with both From and To set. For example, a range with only From
        /// set and no other value leaves the filters empty.
        /// </summary>
        private void CallGoAdvancedQuickSearch(object valueBasicSearch,int indexPg)
        {
            if (!Model.IsSearchEnabled()) 
                return;
            ObservableCollection<IAdvancedSearchContact> valueStateFilterCollection = valueBasicSearch as ObservableCollection<IAdvancedSearchContact>;
            bool valueIsEmpty=true;
            foreach (var item in valueStateFilterCollection)
            {
                if(string.IsNullOrEmpty(item.ValueField))
                {
                    if(!item.DateValue.HasValue)
                    {
                        if(item.RangeValue!=null)
                        {
                            if (item.RangeValue.From != null)
                            {
                                if (item.RangeValue.To != null)
                                {
                                    valueIsEmpty = false;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        valueIsEmpty = false;
                        break;
                    }
                }
                else
                {
                    valueIsEmpty = false;
                    break;
                }
            }
            if(valueIsEmpty)
            {
                // With all filters empty, the search is skipped when LasSeenIndexPage is 0 or
                // equals the requested page. Paging to a different page still runs with the empty
                // filters.
                if(LasSeenIndexPage==0 || indexPg == LasSeenIndexPage)
                {
                    return;
                }
            }
            ClearInformationView();
            if (valueStateFilterCollection != null)
            {
                IsSearchInProgress = true;
                this.Cursor = System.Windows.Input.Cursors.AppStarting;
                this.ObservableCollectionContactDirectory.Clear();
                // The slider's period picks the Model method: period 1 uses SearchAdvancedMode,
                // and any other period uses QuickSearchAdvancedMode. Both receive the page, the
                // match-all flag and the sort.
                if ((int)this.SliderPeriod.Value != 1)
                {
                    Model.QuickSearchAdvancedMode(ModeTreeView,
                                         indexPg,
                                         valueStateFilterCollection,
                                         ButtonMatchAllCondition.IsChecked.Value,
                                         ColumnSorted,
                                         SortDirectionAscending,
                                         this.ObservableCollectionContactDirectory,
                                         Model.InteractionItemsConstruction
                                         );
                }
                else
                {
                    Model.SearchAdvancedMode(ModeTreeView,
                        indexPg,
                        valueStateFilterCollection,
                        ButtonMatchAllCondition.IsChecked.Value,
                        ColumnSorted,
                        SortDirectionAscending,
                        this.ObservableCollectionContactDirectory,
                        Model.InteractionItemsConstruction
                        );
                }
            }
        }

        /// <summary>
        /// Flips the advanced search panel between horizontal and vertical. Any value other than
        /// Horizontal becomes Horizontal.
        /// </summary>
        private void ButtonSwitchHorizontalVerticalAdvancedSearch_Click(object sender, RoutedEventArgs e)
        {
            if (Model.PanelOrientation == Orientation.Horizontal)
            {
                Model.PanelOrientation = Orientation.Vertical;
            }
            else
            {
                Model.PanelOrientation = Orientation.Horizontal;
            }
            
            
        }
        /// <summary>
        /// Delays slider changes. Each call restarts a one-shot 500 ms timer and stores the latest
        /// value, so a burst of changes at 0, 200 and 400 ms triggers a single UpdatePeriod about
        /// 900 ms after the first. Nothing happens while UCSConnectionOn is false.
        /// </summary>
        private void TimerSetSlider(object value)
        {
            if (!this.UCSConnectionOn)
                return;
            // Launch a tempo (valueChanged is log job) before call TimerSetSlider...
            if (this.setSliderTimer == null)
            {
                TimerCallback tcb = StartTempoTimerSetSlider;
                // The timer is created once and reused. Change below restarts it on every call.
                setSliderTimer = new System.Threading.Timer(tcb);
            }
            // A period of 0 makes the timer fire once after 500 ms instead of repeating.
            setSliderTimer.Change(500, 0);
            valueSlider = (eTimePeriod)value;
        }
        /// <summary>
        /// The timer callback runs on a thread-pool thread. It re-posts itself to the UI dispatcher
        /// at Send priority, and on that second pass CheckAccess is true, so UpdatePeriod runs on
        /// the UI thread.
        /// </summary>
        private void StartTempoTimerSetSlider(object state)
        {
            if (System.Windows.Application.Current.Dispatcher != null)
            {
                if (!System.Windows.Application.Current.Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new StartTempoTimerSetSliderDelegate(StartTempoTimerSetSlider), state);
                    return;
                }
            }
            UpdatePeriod();
        }

        /// <summary>
        /// Stores the slider's period in PeriodTimeSearch and, only in basic mode, enables or
        /// disables the basic search box according to Model.CanSearchArchive. For example, "abc"
        /// typed while archive search is unavailable is stashed, the box is emptied, dimmed and
        /// disabled; when it becomes available, "abc" is restored and the stash cleared.
        /// </summary>
        private void SetArchiveSearchPossibility()
        {
            PeriodTimeSearch = (eTimePeriod)(int)this.SliderPeriod.Value;

            // In advanced mode the basic box is hidden, so nothing is changed there.
            if (DockPanelAdvancedSearchContactDirectory != null
                && DockPanelAdvancedSearchContactDirectory.Visibility != Visibility.Visible)
            {
                // Basic Search => Can we do full text search?
                if (Model != null && ValueBasicSearch != null)
                {
                    if (Model.CanSearchArchive)
                    {
                        // Set Value
                        if (!string.IsNullOrEmpty(savedBasicSearchText))
                        {
                            // The stash is only written back when it holds text, so an empty stash
                            // does not overwrite what is in the box.
                            ValueBasicSearch.Text = savedBasicSearchText;
                            savedBasicSearchText = "";
                        }
                        // Enable Search text box
                        ValueBasicSearch.Opacity = 1;
                        ValueBasicSearch.IsEnabled = true;
                        Model.IsAdvancedSearchEnabled = true;
                    }
                    else
                    {
                        // Save Value
                        savedBasicSearchText = ValueBasicSearch.Text;
                        ValueBasicSearch.Text = "";
                        // Disable Text Box cause we can not search in recording
                        ValueBasicSearch.Opacity = 0.3;
                        ValueBasicSearch.IsEnabled = false;
                        Model.IsAdvancedSearchEnabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// Records the newly selected interaction. With the detail panel visible, a one-shot 500 ms
        /// timer delays ShowDetailSelectedInteraction, so fast selection changes produce one update
        /// and its callback runs on a thread-pool thread. Without the panel, the printing content
        /// is checked for the interaction's id and the Model's period instead.
        /// </summary>
        private void TimerShowSelectedInteraction(IIWInteraction interaction)
        {

            if (IsViewPanel2Visible)
            {
                if (this.showInteractionDetailTimer == null)
                {
                    TimerCallback tcb = ShowDetailSelectedInteraction;
                    showInteractionDetailTimer = new System.Threading.Timer(tcb);
                }
                // Each new selection restarts the 500 ms wait, so only the last selection in a
                // burst fires the timer.
                showInteractionDetailTimer.Change(500, 0);
            }
            else
            {
                IUCSContentHelper ucsHelper = container.Resolve<IUCSContentHelper>();
                
                if (interaction != null)
                {
                    ucsHelper.CheckAndUpdateIfNeededPrintingUIContent(interaction.Id, Model.PeriodTimeSearch);
                }
                
            }

            // Runs in both branches: the current contact is cleared and the action buttons are
            // refreshed against the new selection.
            Model.ClearIWContactCurrent();
            selectedInteraction = interaction;
            RefreshInteractionActionButtons();
        }
    }
}
