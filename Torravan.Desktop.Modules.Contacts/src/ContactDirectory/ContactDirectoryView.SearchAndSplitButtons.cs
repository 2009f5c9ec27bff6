/*
 * Runs the contact directory's search box, advanced search panel, result selection and
 * split-button menus, for a view that shows contacts either as a grid of DataRowView rows or as a
 * list of IGraphicContact items. Enter keys and clicks copy the search text or advanced criteria
 * onto the Model, and StartSearch then checks the enabled view modes, the UCSConnectionOn flag and
 * pending contact creation before it picks a basic, advanced or quick search from
 * Model.LastRequestSearch and ModeListView. Every search writes its results into
 * ObservableCollectionContactDirectory. Grid rows keep the contact id in column 0, and HasTab maps
 * that id to the graphic contact, so grid handlers reach contact data through that lookup.
 * Model.SelectedContactId is the shared selection state: grid selection and searches write it, and
 * SelectedFirstElementIfOnceElementExisting reads it to restore the selection after results
 * arrive.
 */
#region NMaS ContactDirectoryView.CS

#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.WPFCommon.Controls;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;

using Tomers.WPF.Localization;

#endregion Using Directives

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    #region ContactDirectoryView
   public partial class ContactDirectoryView : UserControl, IContactDirectoryView, IView, ISubRoom, IMin, INotifyPropertyChanged
   {
        #region Method selection in control DataGridSource

        /// <summary>
        /// Restores a selection after the result list changes. If exactly one result is shown and
        /// no contact id is remembered, that result is selected. Otherwise the item whose id equals
        /// Model.SelectedContactId is selected again.
        /// </summary>
        private void SelectedFirstElementIfOnceElementExisting()
        {
            // Grid mode holds DataRowView rows and list mode holds IGraphicContact items, so each
            // mode reads the id in its own way.
            if (ModeListView == ModeListView.GridView)
            {
                #region GridViewContact

                if ((GridViewContact.Items != null) || (GridViewContact.SelectedItem == null))
                {
                    // An auto-selected single result is not written back to SelectedContactId
                    // here. The selection-changed handler does that for the grid.
                    if (GridViewContact.Items.Count == 1 && string.IsNullOrEmpty(this.Model.SelectedContactId))
                    {
                        GridViewContact.SelectedItem = GridViewContact.Items[0];
                        return;
                    }
                    else if (!string.IsNullOrEmpty(this.Model.SelectedContactId))
                    {
                        // The index is tracked by hand so the matching entry can be picked from
                        // Items by position.
                        int iElement = 0;
                        // The loop has no break. If several rows carry the same id, the last one
                        // stays selected.
                        foreach (object item in GridViewContact.Items)
                        {
                            DataRowView dr = item as DataRowView;
                            if (dr != null)
                            {
                                // Column 0 of the row holds the contact id, as in the grid's other
                                // handlers that look up HasTab.
                                object valueId = dr.Row.ItemArray.GetValue(0);
                                if (valueId is string && !string.IsNullOrEmpty(this.Model.SelectedContactId) && this.Model.SelectedContactId.Equals((string)valueId))
                                {
                                    GridViewContact.SelectedItem = GridViewContact.Items[iElement];
                                }
                            }
                            iElement++;
                        }
                    }
                }
                #endregion

            }else
            {
                #region ListViewContact

                if ((ListViewContact.Items != null) || (ListViewContact.SelectedItem == null))
                {
                    // Same rule as the grid branch. A lone result is picked only when no previous
                    // selection id is remembered.
                    if (ListViewContact.Items.Count == 1 && string.IsNullOrEmpty(this.Model.SelectedContactId))
                    {
                        ListViewContact.SelectedItem = ListViewContact.Items[0];
                        return;
                    }else if(!string.IsNullOrEmpty(this.Model.SelectedContactId))
                    {
                        int iElement = 0;
                        foreach (object item in ListViewContact.Items)
                        {
                            IGraphicContact gContact = item as IGraphicContact;
                            // Items without a wrapped contact or an id are skipped, so only fully
                            // loaded contacts can be reselected.
                            if (gContact != null && gContact.WContact!=null && gContact.Id!=null && !string.IsNullOrEmpty(this.Model.SelectedContactId) && this.Model.SelectedContactId.Equals(gContact.Id))
                            {
                                ListViewContact.SelectedItem = ListViewContact.Items[iElement];
                            }
                            iElement++;
                         }
                    }
                }
                #endregion
            }
        }

        #endregion

        #region Bloc Communicate with Local Model like submit to search or to create

        /// <summary>
        /// Starts a fresh basic grid search at page 1. The cached results are released first so
        /// that stale pages don't mix with the new ones.
        /// </summary>
        private void CallGoBasicSearch()
        {
            // Shows the busy cursor while the search runs. This method does not reset it.
            this.Cursor = System.Windows.Input.Cursors.AppStarting;
            ClearInformationView(false);
            this.Model.SearchReleaseCache(observableCollectionContactDirectory);
            // Sorting comes from the view's current column and direction, so a new search keeps
            // the user's sort order.
            this.Model.SearchBasic(1, ColumnSorted, SortDirectionAscending, ObservableCollectionContactDirectory);
        }

        /// <summary>
        /// Grid mode pages through the sorted basic search. List mode pages through the quick
        /// search, which takes no sort arguments. CallSearchBasicNext does exactly the same, and
        /// only the page number the caller passes differs.
        /// </summary>
        private void CallSearchBasicPrev(int page)
        {
            ClearInformationView(false);
            if (ModeListView == ModeListView.GridView)
            {
                this.Model.SearchBasic(page, ColumnSorted, SortDirectionAscending, ObservableCollectionContactDirectory);
            }
            else
            {
                this.Model.QuickSearch(page, ObservableCollectionContactDirectory);
            }
        }

        private void CallSearchBasicNext(int page)
        {
            ClearInformationView(false);
            if (ModeListView == ModeListView.GridView)
            {
                this.Model.SearchBasic(page, ColumnSorted, SortDirectionAscending, ObservableCollectionContactDirectory);
            }
            else
            {
                this.Model.QuickSearch(page, ObservableCollectionContactDirectory);
            }
        }

        private void SearchAdvancedToList_KeyUp(object sender, KeyEventArgs e)
        {
            // Both Return and Enter are checked so that the main and numeric-keypad keys both
            // start a search.
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                // When the search button is disabled the key is still marked handled, so Enter
                // does nothing else in the panel.
                if (SearchButton.IsEnabled)
                {
                    //Search by ENTER
                    TextBox tb = sender as TextBox;
                    // Remembers which control started the search. The IsEnabledChanged handlers
                    // use it to give focus back to that control once it is enabled again.
                    this.memoControlStartSearch = tb;
                    if (tb != null)
                    {
                        // Pushes the typed text into its binding right away, so SaveAdvancedSearch
                        // reads the current value and not the one from before the key press.
                        tb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                    }

                    this.SaveAdvancedSearch();
                    // Clears the remembered selection so that the new results don't reselect the
                    // old contact. It also lets a single result be auto-selected.
                    this.Model.SelectedContactId = "";
                    StartSearch();
                }
                e.Handled = true;
            }
            else
                e.Handled = false;
        }

        /// <summary>
        /// Basic search on Enter. The text is copied to Model.ValueToSearch before StartSearch so
        /// that the search uses it. Unlike the advanced path, SelectedContactId is not cleared
        /// here.
        /// </summary>
        private void ValueBasicSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                //Search by ENTER
                this.SaveTextSearch();
                StartSearch();
                e.Handled = true;
            }
            else
                e.Handled = false;
        }

        /// <summary>
        /// Wired to the advanced-search text boxes despite its name. When the control that started
        /// a search becomes enabled again, focus goes back to it.
        /// </summary>
        private void TextBlock_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Focus is only restored while the advanced-search toggle is checked.
            if (this.buttonShowAdvancedSearch.IsChecked == true)
            {
                if (this.memoControlStartSearch != null && this.memoControlStartSearch is TextBox)
                {
                    TextBox tb = sender as TextBox;
                    if (tb != null && (TextBox)this.memoControlStartSearch == tb)
                    {
                        if (tb.IsEnabled == true)
                        {
                            tb.Focus();
                            Keyboard.Focus(tb);
                            // The memo is cleared after one use, so later enable changes don't
                            // pull focus back again.
                            this.memoControlStartSearch = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Button counterpart of the text-box handler. It gives focus back to the button that
        /// started the search once that button is enabled again, and then forgets it.
        /// </summary>
        private void Button_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.buttonShowAdvancedSearch.IsChecked == true)
            {
                if (this.memoControlStartSearch != null && this.memoControlStartSearch is Button)
                {
                    Button bt = sender as Button;
                    if (bt != null && (Button)this.memoControlStartSearch == bt)
                    {
                        if (bt.IsEnabled == true)
                        {
                            bt.Focus();
                            Keyboard.Focus(bt);
                            this.memoControlStartSearch = null;
                        }
                    }
                }
            }
        }

        private void SaveAdvancedSearch()
        {
            // If ListConditionToSearch is not an ObservableCollection of criteria, the cast yields
            // null and that null is passed on.
            ObservableCollection<IAdvancedSearchContact> tmpListConditionToSearch = this.ListConditionToSearch as ObservableCollection<IAdvancedSearchContact>;
            // The match-all toggle picks between all-conditions and any-condition matching. The
            // last argument tells the Model whether the criteria are for grid mode.
            this.Model.BuildContactSearchCriteriaList(tmpListConditionToSearch, ButtonMatchAllCondition.IsChecked.Value, this.ModeListView == ModeListView.GridView);
        }
        /// <summary>
        /// Runs the advanced grid search from page 1. The information view is cleared before the
        /// empty-criteria check, so an empty search still clears the details.
        /// </summary>
        private void CallGoAdvancedSearch()
        {
            ClearInformationView(false);
            if (Model.EmptySearchCriteriaList)
            {
                return;
            }
            this.Cursor = System.Windows.Input.Cursors.AppStarting;
            // The result collection is emptied before the cache is released, so old rows don't
            // stay visible while the new search runs.
            this.ObservableCollectionContactDirectory.Clear();
            this.Model.SearchReleaseCache(observableCollectionContactDirectory);
            this.Model.SearchAdvancedMode(1, ColumnSorted, SortDirectionAscending, ObservableCollectionContactDirectory);
        }

        /// <summary>
        /// Advanced search for a given page. List mode uses the quick variant and grid mode the
        /// full one, and both keep the current sort.
        /// </summary>
        private void CallGoAdvancedQuickSearch(int indexPg)
        {
            // Unlike CallGoAdvancedSearch, this returns before clearing the information view when
            // no criteria are set, so the details pane stays as it was.
            if (Model.EmptySearchCriteriaList)
            {
                return;
            }
            ClearInformationView(false);
            this.Cursor = System.Windows.Input.Cursors.AppStarting;
            this.ObservableCollectionContactDirectory.Clear();

            if (this.ModeListView == ModeListView.ListView)
            {
                this.Model.QuickSearchAdvancedMode(indexPg, ColumnSorted, SortDirectionAscending, ObservableCollectionContactDirectory);
            }
            else
            {
                this.Model.SearchAdvancedMode(indexPg, ColumnSorted, SortDirectionAscending, ObservableCollectionContactDirectory);
            }
        }

        #endregion

        # region Bloc for Advanced Search Panel

        /// <summary>
        /// Flips the Model's advanced-panel orientation between vertical and horizontal.
        /// Orientation has only these two values, so each click alternates them.
        /// </summary>
        private void ButtonSwitchHorizontalVerticalAdvancedSearch_Click(object sender, RoutedEventArgs e)
        {
            switch (Model.PanelOrientation)
            {
                case System.Windows.Controls.Orientation.Vertical:

                    Model.PanelOrientation = System.Windows.Controls.Orientation.Horizontal;
                    break;
                case System.Windows.Controls.Orientation.Horizontal:
                    Model.PanelOrientation = System.Windows.Controls.Orientation.Vertical;
                    break;
            }
        }

        private void LoadNumber(object Info)
        {

        }

        #endregion

        #region When UCS is started or stopped control IsEnabled
        /// <summary>
        /// Sets the delete, new and more-actions buttons from the connection flag and the
        /// selection. Disconnected disables all three. No selection allows only new. Exactly one
        /// selection allows all three, with more actions depending on media. Several selected
        /// enables delete and new but not more actions. For example, a visible grid with 3 rows
        /// selected gives delete on, new on, more actions off.
        /// </summary>
        private void EnabledButtonCreateAndDelete()
        {
            if (!this.UCSConnectionOn)
            {
                this.buttonDeleteContact.IsEnabled = false;
                this.buttonNewContact.IsEnabled = false;
                this.SplitButtonMoreAction.IsEnabled = false;
                return;
            }
            // Only the visible view's selection counts, so a hidden view with leftover selections
            // does not change the result.
            if ((this.ListViewContact.Visibility == System.Windows.Visibility.Visible && ListViewContact.SelectedItems.Count == 0) ||
              (this.GridViewContact.Visibility == System.Windows.Visibility.Visible && GridViewContact.SelectedItems.Count == 0))
            {
                this.buttonDeleteContact.IsEnabled = false;
                this.buttonNewContact.IsEnabled = true;
                this.SplitButtonMoreAction.IsEnabled = false;
            }
            else
                if ((this.ListViewContact.Visibility == System.Windows.Visibility.Visible && ListViewContact.SelectedItems.Count == 1) ||
                  (this.GridViewContact.Visibility == System.Windows.Visibility.Visible && GridViewContact.SelectedItems.Count == 1))
                {
                    this.buttonDeleteContact.IsEnabled = true;
                    this.buttonNewContact.IsEnabled = true;
                    // The non-short-circuit | means IsMediaInButtonMoreAction is evaluated even
                    // when the split button is already set visible.
                    this.SplitButtonMoreAction.IsEnabled =  CanShowSplitButtonMoreAction == Visibility.Visible | IsMediaInButtonMoreAction();
                }
                else
                {
                    this.buttonDeleteContact.IsEnabled = true;
                    this.buttonNewContact.IsEnabled = true;
                    this.SplitButtonMoreAction.IsEnabled = false;
                }
        }

        /// <summary>
        /// Returns true when the single selected contact offers at least one reachable medium. A
        /// phone number counts if the voice-call or SMS-create option is on, and an email address
        /// counts if new email is allowed.
        /// </summary>
        private bool IsMediaInButtonMoreAction()
        {
            if (this.ListViewContact.Visibility == System.Windows.Visibility.Visible && ListViewContact.SelectedItems.Count == 1)
            {
                // In list mode the selected item is the graphic contact itself.
                Modules.Contacts.GraphicContact.IGraphicContact graphic = ListViewContact.SelectedItems[0] as Modules.Contacts.GraphicContact.IGraphicContact;
                if (graphic != null && !string.IsNullOrEmpty(graphic.PhoneNumber) && WindowsOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"])
                {
                    return true;
                }
                if (graphic != null && !string.IsNullOrEmpty(graphic.PhoneNumber) && WindowsOptions.Default.Task["InteractionWorkspace.SMS.canCreate"])
                {
                    return true;
                }
                if (graphic != null && !string.IsNullOrEmpty(graphic.EmailAddress) && this.CanMakeNewEmail == Visibility.Visible)
                {
                    return true;
                }
                return false;
            }
            else
                if (this.GridViewContact.Visibility == System.Windows.Visibility.Visible && GridViewContact.SelectedItems.Count == 1)
                {
                    // In grid mode the row only carries the id in column 0, and the contact is
                    // fetched from HasTab by that id.
                    DataRowView dataRowView = GridViewContact.SelectedItems[0] as DataRowView;
                    var itemData = dataRowView.Row;
                    if (itemData != null)
                    {
                        var itemObject = itemData[0];
                        if (itemObject is String)
                        {
                            Modules.Contacts.GraphicContact.IGraphicContact graphicContact = HasTab[(string)itemObject] as Modules.Contacts.GraphicContact.IGraphicContact;
                            if (graphicContact != null && !string.IsNullOrEmpty(graphicContact.PhoneNumber) && WindowsOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"])
                            {
                                return true;
                            }
                            if (graphicContact != null && !string.IsNullOrEmpty(graphicContact.PhoneNumber) && WindowsOptions.Default.Task["InteractionWorkspace.SMS.canCreate"])
                            {
                                return true;
                            }
                            if (graphicContact != null && !string.IsNullOrEmpty(graphicContact.EmailAddress) && this.CanMakeNewEmail == Visibility.Visible)
                            {
                                return true;
                            }
                            return false;
                        }
                    }
                }
            // Also reached when neither view is visible with exactly one selected item, or when
            // the grid row's first column is not a string.
            return false;
        }
        #endregion

        #region ListViewContact

        /// <summary>
        /// Opens the details pane on double-click unless the contact-owner assignment case applies.
        /// It then shows the selected contact and refreshes the buttons and the merge state.
        /// </summary>
        private void ListViewContact_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListViewItem listViewItem = sender as ListViewItem;
            // The sender must be a ListViewItem, so this handler is attached to the list items and
            // not to the list itself.
            if (this.IsInformationViewVisible == false && listViewItem != null && this.IsContactOwnerAssignInteraction() == false)
            {
                this.IsInformationViewVisible = true;
            }

            try
            {
                if (this.ListViewContact.Visibility == System.Windows.Visibility.Visible && ListViewContact.SelectedItems.Count == 1)
                {
                    Modules.Contacts.GraphicContact.IGraphicContact graphic = ListViewContact.SelectedItems[0] as Modules.Contacts.GraphicContact.IGraphicContact;
                    if (graphic != null && graphic.WContact != null)
                    {
                        // The contact is shown through TimerShowSelectedContact and not directly.
                        TimerShowSelectedContact(graphic.WContact);
                    }
                }
                EnabledButtonCreateAndDelete();
                AllowMerge();
            }
            catch (Exception ex)
            {
                // Any failure while showing the contact or refreshing the buttons is logged with
                // its message only and then swallowed.
                log.Error("Exception occurs in the ListViewContact_MouseDoubleClick. Exception is " + ex.Message);
            }
        }

        /// <summary>
        /// Grid double-click only opens the details pane. Showing the contact is left to the
        /// selection-changed handler.
        /// </summary>
        private void GridViewContact_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListViewItem listViewItem = sender as ListViewItem;
            if (this.IsInformationViewVisible == false && listViewItem != null && this.IsContactOwnerAssignInteraction() == false)
            {
                this.IsInformationViewVisible = true;
            }
        }
        /// <summary>
        /// Several selected rows show no contact (null). One row shows that contact and records its
        /// id as Model.SelectedContactId. An empty selection leaves the shown contact as it was.
        /// </summary>
        private void GridViewContact_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (GridViewContact.SelectedItems.Count > 1)
            {
                TimerShowSelectedContact(null);
            }
            else if (GridViewContact.SelectedItems.Count == 1)
            {
                DataRowView dataRowView = GridViewContact.SelectedItem as DataRowView;
                if (dataRowView != null)
                {
                    var itemObject = dataRowView.Row.ItemArray.GetValue(0);
                    if (itemObject is String)
                    {
                        // Column 0 holds the id, and HasTab maps it to the graphic contact that
                        // owns the full contact data.
                        Modules.Contacts.GraphicContact.IGraphicContact graphicContact = HasTab[(string)itemObject] as Modules.Contacts.GraphicContact.IGraphicContact;
                        if (graphicContact != null && graphicContact.WContact != null)
                        {
                            Modules.Contacts.IWContact.IIWContact iw = graphicContact.WContact;
                            if (iw != null)
                            {
                                TimerShowSelectedContact(graphicContact.WContact);
                                this.Model.SelectedContactId = graphicContact.Id;
                            }
                        }
                    }
                }
            }
            // The buttons and merge state are refreshed for every selection change, including one
            // that empties the selection.
            EnabledButtonCreateAndDelete();
            AllowMerge();
        }
        #endregion

        #region Control ButtonBasicSearch
        private void ValueBasicSearch_KeyDown(object sender, KeyEventArgs e)
        {

        }
        #endregion

        #region Control ButtonSearch
        private void SearchAdvancedToList_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Copies the box text onto the Model, because the search methods read the search value
        /// from there and not from the control.
        /// </summary>
        private void SaveTextSearch()
        {
            this.Model.ValueToSearch = this.ValueBasicSearch.Text;
        }
        /// <summary>
        /// Central entry point for every search. The guards run in order: configured view modes,
        /// UCS connection, then pending contact creation. It then refreshes the buttons and chooses
        /// the search kind.
        /// </summary>
        private void StartSearch()
        {
            // With no enabled view mode there is nowhere to show results, so an error alert is
            // raised.
            if(enabledListViewModes.Count==0)
            {
                ShowErrorMessage("Contacts.ContactDirectoryView.EnabledModesIsIncorrectErrorMessage", null);
                return;
            }
            else if (!Model.IsListModeAvailable && !enabledListViewModes.Contains(ModeListView.GridView))
            {
                ShowErrorMessage("Contacts.ContactDirectoryView.EnabledModesIsIncorrectErrorMessage", null);
                return;
            }
            // With no connection the search is dropped silently, without an alert.
            if (this.UCSConnectionOn == false)
            {
                return;
            }
            // While a new contact is being created, the search only goes ahead if IsContinueAction
            // agrees.
            if (CreateNewContactActived && !IsContinueAction())
            {
                string s = this.ValueBasicSearch.Text;
                // The text is set twice, with a trailing space and then back. It ends up unchanged
                // but passes through two change notifications.
                this.ValueBasicSearch.Text += " ";
                this.ValueBasicSearch.Text = s;
                return;
            }
            EnabledButtonCreateAndDelete();
            

            // After the buttons are refreshed, a search still stops here when command actions on
            // contacts are not allowed.
            if (!AllowCommandActionToContact)
                return;

            // Dispatch table. Advanced in grid runs a full advanced search. Simple in grid runs a
            // basic search. Advanced in list releases the quick search and runs advanced quick
            // search at page 1. Anything else runs the plain quick search.
            if (Model.LastRequestSearch == TypeRequest.AdvancedSearch && ModeListView == ModeListView.GridView)
            {
                CallGoAdvancedSearch();
            }
            else
                if (Model.LastRequestSearch == TypeRequest.SimpleSearch && ModeListView == ModeListView.GridView)
                {
                    CallGoBasicSearch();
                }
                else
                    if (Model.LastRequestSearch == TypeRequest.AdvancedSearch && this.ModeListView == ModeListView.ListView)
                    {
                        this.Model.QuickSearchRelease();
                        CallGoAdvancedQuickSearch(1);
                    }
                    else
                    {
                        CallGoQuickSearch();
                    }
        }
        
        /// <summary>
        /// The message id is passed as the alert's Id, with the "Text" target and the parameters.
        /// The alert is published through the event aggregator, and this method does not display it
        /// itself.
        /// </summary>
        private void ShowErrorMessage(string messageId, object[] messageParameters)
        {
            var alertEvent = aggregator.GetEvent<AlertEvent>();
            var alert = new AlertError(Model.GetAlerSection())
            {
                Id = messageId,
                Target = "Text",
                Parameters = messageParameters
            };
            alertEvent.Publish(alert);
        }
        #endregion

        #region Control ButtonClearText
        /// <summary>
        /// Clears only the search inputs in use. When the advanced panel is visible, every
        /// condition value is emptied and the basic text box is left alone. Otherwise only the
        /// basic text is cleared.
        /// </summary>
        private void buttonClear_Click(object sender, RoutedEventArgs e)
        {
            if (this.DockPanelAdvancedSearchContactDirectory.Visibility == Visibility.Visible)
            {
                // The conditions are read from the list's DataContext, which must be a collection
                // of IAdvancedSearchContact for the loop to run.
                ObservableCollection<IAdvancedSearchContact> listConcition = this.ListViewConditionToSearch.DataContext as ObservableCollection<IAdvancedSearchContact>;
                foreach (IAdvancedSearchContact item in listConcition)
                {
                    item.ValueField = "";
                }
            }
            else
            {
                this.ValueBasicSearch.Text = "";
            }
        }
        #endregion

        #region Control ButtonToExpandCollapseAcvancedSearch
        /// <summary>
        /// Toggles the advanced mode flag, then switches the panel based on its current visibility.
        /// The basic box is dimmed and disabled while the advanced panel is open.
        /// </summary>
        private void buttonShowAdvancedSearch_Click(object sender, RoutedEventArgs e)
        {
            this.ModeAdvancedSearchActived = !this.ModeAdvancedSearchActived;
            if (this.DockPanelAdvancedSearchContactDirectory.Visibility == Visibility.Visible)
            {
                ValueBasicSearch.Opacity = 1;
                DockPanelAdvancedSearchContactDirectory.Visibility = Visibility.Collapsed;
                ValueBasicSearch.IsEnabled = true;
                // The tooltip and automation name always describe the next action, so after
                // collapsing they read as show and after expanding they read as hide.
                buttonShowAdvancedSearch.ToolTip = LanguageDictionary.Current.Translate<string>("Contacts.ContactDirectoryView.ButtonShowAdvancedSearch", "ToolTip");
                buttonShowAdvancedSearch.SetValue(AutomationProperties.NameProperty, LanguageDictionary.Current.Translate<string>("Contacts.ContactDirectoryView.ButtonShowAdvancedSearch", "Name"));
                // Only the collapse path recalculates the advanced panel's maximum height and the
                // view's minimum size.
                AdvancedSearchMaxHeight = this.calculatedAdvancedSearchMaxHeight();
                UpdateMinSizeView();
            }
            else
            {
                ValueBasicSearch.Opacity = 0.3;
                DockPanelAdvancedSearchContactDirectory.Visibility = Visibility.Visible;
                ValueBasicSearch.IsEnabled = false;
                buttonShowAdvancedSearch.ToolTip = LanguageDictionary.Current.Translate<string>("Contacts.ContactDirectoryView.ButtonHideAdvancedSearch", "ToolTip");
                buttonShowAdvancedSearch.SetValue(AutomationProperties.NameProperty, LanguageDictionary.Current.Translate<string>("Contacts.ContactDirectoryView.ButtonHideAdvancedSearch", "Name"));
            }
        }
        #endregion

        #region Control SplitButtonListVewGridView
        /// <summary>
        /// Switches to the mode that is not current: grid goes to list and list goes to grid. The
        /// change is made through ActionToGraphic and not by setting ModeListView directly.
        /// </summary>
        private void SplitButtonListVewGridView_Click(object sender, RoutedEventArgs e)
        {
            ActionGraphic action = null;
            if (this.ModeListView == ModeListView.GridView)
            {
                action = new ActionGraphic("ModeListView", null);
            }
            else
            {
                action = new ActionGraphic("ModeGridView", null);
            }
            ActionToGraphic(action);
        }

        /// <summary>
        /// The preview event fires before the split button acts, so the menu is rebuilt from the
        /// current mode just before it can open.
        /// </summary>
        private void SplitButtonListVewGridView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.PreCreateSplitButtonContextMenuOption(sender, TypeContactSplitButton.ModeViewOption);
        }

        private void SplitButtonListVewGridView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.PreCreateSplitButtonContextMenuOption(sender, TypeContactSplitButton.ModeViewOption);
        }
        #endregion

        #region Control SplitButtonPanelDetails
        /// <summary>
        /// Marking the right-button press handled stops it from routing further up the tree.
        /// </summary>
        private void SplitButtonPanelHideOrShowLeftOrShowBottom_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }


        /// <summary>
        /// The main part of the layout button shows or hides the details pane. If the pane is
        /// visible it is hidden. If it is hidden, a horizontal PanelOrientation shows it on the
        /// right and a vertical one shows it at the bottom.
        /// </summary>
        private void SplitButtonPanelHideOrShowLeftOrShowBottom_Click(object sender, RoutedEventArgs e)
        {
            string detailsPanelAction ="";
            switch (this.PanelOrientation)
            {
                case Orientation.Horizontal:
                    if (this.IsInformationViewVisible)
                    {
                        detailsPanelAction = "HideDetailsPanel";
                    }
                    else
                    {
                        detailsPanelAction = "ShowDetailsPanelRight";
                    }
                    break;

                case Orientation.Vertical:
                    if (this.IsInformationViewVisible)
                    {
                        detailsPanelAction = "HideDetailsPanel";
                    }
                    else
                    {
                        detailsPanelAction = "ShowDetailsPanelBottom";
                    }
                    break;
                // Kept as a fallback. Orientation has no other value.
                default:
                      detailsPanelAction = "HideDetailsPanel";
                    break;
            }
            ActionGraphic action = new ActionGraphic(detailsPanelAction, null);
            ActionToGraphic(action);
        }

        /// <summary>
        /// Rebuilds the layout menu before the button can open it, so the entries match the current
        /// orientation and visibility.
        /// </summary>
        private void SplitButtonPanelHideOrShowLeftOrShowBottom_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.PreCreateSplitButtonContextMenuOption(sender, TypeContactSplitButton.ModeLayoutOption);
        }

        private void SplitButtonPanelHideOrShowLeftOrShowBottom_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.PreCreateSplitButtonContextMenuOption(sender, TypeContactSplitButton.ModeLayoutOption);
        }
        #endregion

        #region Private methods SplitButton control

            /// <summary>
            /// Generates a list of items for the SplitButton's ContextMenu
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="typeContactSplitButton"></param>
        private void PreCreateSplitButtonContextMenuOption(object sender, TypeContactSplitButton typeContactSplitButton)
        {
            SplitButton splitButton = sender as SplitButton;
            if (splitButton == null) { return; }
            // The split button and its menu are placed below the button every time the menu is
            // rebuilt.
            splitButton.Placement = PlacementMode.Bottom;
            if (splitButton.ContextMenu != null && splitButton.ContextMenu.Items != null)
            {
                splitButton.ContextMenu.PlacementTarget = splitButton;
                splitButton.ContextMenu.Placement = PlacementMode.Bottom;
                // The items are cleared each time, because the entries depend on state that
                // changes between presses.
                splitButton.ContextMenu.Items.Clear();

                // The view menu offers only the mode that is not current. The grid entry also
                // needs the Model's IsListModeAvailable, so list mode with that flag off gives an
                // empty menu.
                if (typeContactSplitButton == TypeContactSplitButton.ModeViewOption)
                {
                    if (this.ModeListView == ModeListView.GridView)
                    {
                        splitButton.ContextMenu.Items.Add(this.CreateMenuItem2(LabelMenuItemModeListView, "Contact.Images.Common.ListView", new ActionGraphic("ModeListView", null)));
                    }
                    if (this.ModeListView == ModeListView.ListView && Model.IsListModeAvailable)
                    {
                        splitButton.ContextMenu.Items.Add(this.CreateMenuItem2(LabelMenuItemModeGridView, "Contact.Images.Common.GridView", new ActionGraphic("ModeGridView", null)));
                    }
                }
                else  if (typeContactSplitButton == TypeContactSplitButton.ModeLayoutOption)
                {
                    // Each location entry is offered when the pane is elsewhere or hidden. For
                    // example, horizontal and visible yields the bottom entry, a separator and
                    // hide. Hidden yields both locations and no hide entry.
                    if (this.PanelOrientation == Orientation.Vertical || this.IsInformationViewVisible == false)
                    {
                        splitButton.ContextMenu.Items.Add(this.CreateMenuItem2(LabelMenuItemShowDetailsPaneRight, "Contact.Images.Common.Vertical", new ActionGraphic("ShowDetailsPanelRight", null)));
                    }
                    if (this.PanelOrientation == Orientation.Horizontal || this.IsInformationViewVisible == false)
                    {
                        splitButton.ContextMenu.Items.Add(this.CreateMenuItem2(LabelMenuItemShowDetailsPanelBottom, "Contact.Images.Common.Horizontal", new ActionGraphic("ShowDetailsPanelBottom", null)));
                    }

                    if (this.IsInformationViewVisible == true)
                    {
                        // The separator is added only when a location entry sits above it, so it
                        // never starts the menu.
                        if (!splitButton.ContextMenu.Items.IsEmpty)
                        {
                            splitButton.ContextMenu.Items.Add(new System.Windows.Controls.Separator());
                        }
                        splitButton.ContextMenu.Items.Add(this.CreateMenuItem2(LabelMenuItemHideDetailsPanel, "Contact.Images.Common.OnceView", new ActionGraphic("HideDetailsPanel", null)));
                  }
                }
            }
        }
        #endregion

        #region Control SplitButtonAccept

        /// <summary>
        /// Asks for the primary media first, then passes the control and its contact to the
        /// three-argument overload. A sender that is not a Control is ignored after the media
        /// request.
        /// </summary>
        private void LoadSplitButtonMenu(object media, object sender)
        {
            this.AskPrimaryMedia(sender);
            Control ctrl = sender as Control;
            if (ctrl != null)
            {
                IGraphicContact graphicContact = ctrl.DataContext as IGraphicContact;
                LoadSplitButtonMenu(ctrl, media, graphicContact);
            }
        }

        /// <summary>
        /// Prepares a grid row's action menu. It resolves the row's contact through the id in
        /// column 0, requests that contact's attributes with a watch, and resets the context menu
        /// that contextMenuSelected will fill.
        /// </summary>
        private void LoadGridSplitButtonMenu(object media, object sender)
        {
            Control ctrl = sender as Control;
            if (ctrl != null)
            {
                DataRowView dataRowView = ctrl.DataContext as DataRowView;
                if (dataRowView != null && dataRowView.Row != null && dataRowView.Row.ItemArray != null)
                {
                    var itemObject = dataRowView.Row.ItemArray.GetValue(0);
                    if (itemObject is String)
                    {
                        Modules.Contacts.GraphicContact.IGraphicContact graphicContact = HasTab[(string)itemObject] as Modules.Contacts.GraphicContact.IGraphicContact;
                        if (graphicContact != null && graphicContact.WContact != null)
                        {
                            // The nested dictionary tags the request so that its reply can be tied
                            // to this grid menu and to the contact id.
                            Dictionary<string, object> addInfo = new Dictionary<string, object> { { "HistoricMessage", "LoadContextMenuActionForThisContactGrid" }, { "FromContactId", graphicContact.WContact.Id } };
                            Dictionary<string, object> ActionMessage = new Dictionary<string, object> {
                                { "ActionMessage", Requests.RequestType.GetContactAttributesWithWatch },
                                { "ContactIdToUpdate", graphicContact.WContact.Id },
                                { "HistoricMessage", addInfo } };
                            // A wait cursor is shown and the grid is disabled before the request
                            // is sent. This method does not undo either.
                            this.Cursor = System.Windows.Input.Cursors.Wait;
                            this.GridViewContact.IsEnabled = false;
                            this.Model.GetContactAttributesWithWatch(graphicContact.WContact, ActionMessage);
                            if (ctrl.ContextMenu == null)
                            {
                                ctrl.ContextMenu = new ContextMenu();
                            }
                            ctrl.ContextMenu.Items.Clear();
                            // The Closed handler is attached on every call, after the menu is
                            // created if missing and its old items are cleared.
                            ctrl.ContextMenu.Closed += new System.Windows.RoutedEventHandler(ContextMenu_Closed);
                            // The new selection record holds the menu and the contact.
                            // MoreActionMenu false marks it as a row menu and not the more-actions
                            // menu. No items are added here.
                            this.contextMenuSelected = new ContextMenuSelected();

                            contextMenuSelected.contextMenu = ctrl.ContextMenu;
                            ctrl.ContextMenu.Placement = PlacementMode.Bottom;
                            ctrl.ContextMenu.PlacementTarget = ctrl;
                            contextMenuSelected.graphicContact = graphicContact;
                            this.contextMenuSelected.MoreActionMenu = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the contact attribute matching the given value to the first position
        /// of its media list and returns that value
        /// </summary>
        /// <param name="contact"></param>
        /// <param name="mediaType"></param>
        /// <param name="value"></param>

        public string SetPrimaryValue(Modules.Contacts.IWContact.IIWContact contact, eMedia mediaType, string value)
        {
            // A null contact returns null at once.
            if (contact != null)
            {
                Modules.Contacts.IWContact.IContactAttributeInfo attribute;

                // Lists are scanned in order, and the method returns after the first list it
                // reorders, so later lists are left untouched.
                foreach (Modules.Contacts.IWContact.IDataContact dataContact in contact.ListDataContact)
                {
                    attribute = null;
                    // PhoneNumber and SmsNumber lists both serve phone calls and SMS, and
                    // EmailAddress serves email. Every other data name is skipped.
                    switch (dataContact.Name)
                    {
                        case "PhoneNumber":
                            if(mediaType != eMedia.PhoneCall && mediaType!= eMedia.Sms)
                            {
                                continue;
                            }
                              break;
                        case "SmsNumber":
                            if (mediaType != eMedia.PhoneCall && mediaType != eMedia.Sms)
                            {
                                continue;
                            }
                            break;
                        case "EmailAddress":
                            if (mediaType != eMedia.Email)
                            {
                                continue;
                            }
                            break;
                        default:
                            continue;
                    }
                    // A list with one entry or none is already in order, so it is skipped even if
                    // its entry matches.
                    if (dataContact.attributeInfo.Count <= 1)
                    {
                        continue;
                    }
                    for (int index = 0; index < dataContact.attributeInfo.Count; index++)
                    {
                        Modules.Contacts.IWContact.IContactAttributeInfo attributeToken = dataContact.attributeInfo[index];
                        // Values are compared as strings. The value argument must not be null once
                        // a list with two or more entries is reached, because its ToString is
                        // called.
                        if (attributeToken != null && attributeToken.Value!=null && attributeToken.Value.ToString() == value.ToString())
                        {
                            attribute = attributeToken;
                            // Only the first match is taken out, so later duplicates keep their
                            // places.
                            dataContact.attributeInfo.RemoveAt(index);
                            break;
                        }
                    }
                    if (attribute == null)
                    {
                        continue;
                    }
                    // For example, the entries [X, Y, Z] with value Y become [Y, X, Z], and "Y" is
                    // returned.
                    dataContact.attributeInfo.Insert(0, attribute);
                    return attribute.Value.ToString();
                }
            }
            // Null also means that no eligible list of two or more entries held the value.
            return null;
        }
        #endregion
    }
    #endregion
}

#endregion NMaS 
