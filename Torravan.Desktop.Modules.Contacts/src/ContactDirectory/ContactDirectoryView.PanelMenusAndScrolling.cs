/*
 * Handles UI events for the contact directory view and pushes the results into its bound
 * properties and search state. Handlers cover combo box accessibility, removing advanced-search
 * condition rows and moving focus afterwards, placing or hiding the details panel, switching
 * between list and grid modes, and running or clearing the basic search. They also cover
 * recomputing the minimum view size and keeping a header ScrollViewer aligned with the list's
 * horizontal scroll. Several handlers change bound properties and then call OnPropertyChanged or
 * StartSearch, so listeners see the new state before any search runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Practices.Composite.Presentation.Commands;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
	/// <summary>
	/// Interaction logic for ContactDirectoryView.xaml
	/// </summary>
	public partial class ContactDirectoryView : UserControl, IContactDirectoryView
	{

        #region List ascending/descending

        /// <summary>
        /// Under the visual impairment profile, the first keyboard focus on a combo box opens its
        /// drop-down. The handler then unsubscribes itself, so the refocus done in
        /// ComboBox_OnDropDownClosed does not open the list again.
        /// </summary>
        private void ComboBox_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            if ( Torravan.Desktop.Modules.Windows.WindowsOptions.Default.AccessibilityVisualImpairmentProfile )
            {
                ComboBox combo = sender as ComboBox;
                if (combo != null)
                {
                    combo.IsDropDownOpen = true;
                    combo.GotKeyboardFocus -= new KeyboardFocusChangedEventHandler(ComboBox_GotKeyboardFocus);
                }
            }
        }
        /// <summary>
        /// Under the visual impairment profile, keyboard focus returns to the combo box once its
        /// drop-down closes, so keyboard navigation carries on from the control the user just used.
        /// </summary>
        private void ComboBox_OnDropDownClosed(object sender, System.EventArgs e)
        {
            if ( Torravan.Desktop.Modules.Windows.WindowsOptions.Default.AccessibilityVisualImpairmentProfile )
            {
                ComboBox combo = sender as ComboBox;
                if (combo != null)
                {
                    Keyboard.Focus(combo);
                }
            }
        }
        /// <summary>
        /// Removes the advanced-search condition row whose delete button was clicked. The last
        /// remaining row is only cleared, never removed, so the condition list never becomes empty.
        /// </summary>
        private void ButtonDeleteFieldAdvancedSearch_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button == null) return;
            IAdvancedSearchContact advancedSearchContactClassified = button.DataContext as IAdvancedSearchContact;
            if (advancedSearchContactClassified == null) return;

            // This flag is kept up to date by UpdateAdvancedSearchContact and is true only when
            // the row is the sole entry.
            if (advancedSearchContactClassified.OnlyOnceFieldExisting)
            {
                advancedSearchContactClassified.ClearValueField();
                return;
            }
            // The row is found by reference. If it is not in the collection, the index stays -1
            // and nothing is released or removed.
            int indexField_ = -1;
            ObservableCollection<IAdvancedSearchContact> conditionsObservableCollection_ = ListConditionToSearch as ObservableCollection<IAdvancedSearchContact>;
            if (conditionsObservableCollection_ == null) return;
            for (int j = 0; j < conditionsObservableCollection_.Count; j++)
            {
                IAdvancedSearchContact advancedSearchContactClassified_ = conditionsObservableCollection_[j];
                if (advancedSearchContactClassified == advancedSearchContactClassified_)
                {
                    indexField_ = j;
                    break;
                }

            }
            if (indexField_ != -1)
            {
                // Release runs before RemoveAt, so the row is still in the collection while it is
                // released.
                advancedSearchContactClassified.Release();
                conditionsObservableCollection_.RemoveAt(indexField_);
                OnPropertyChanged("ListConditionToSearch");
                // Once the row is gone, focus moves to the row before the removed one. For
                // example, removing index 3 focuses index 2, and removing index 0 focuses the new
                // index 0.
                if ((ListViewConditionToSearch != null) && (ListViewConditionToSearch.Items != null) && (ListViewConditionToSearch.Items.Count > 0))
                {
                    int focusElementIndex = 0;
                    if (indexField_ > 0)
                        focusElementIndex = indexField_ - 1;
                    ContentPresenter presenter_ = (ContentPresenter)ListViewConditionToSearch.ItemContainerGenerator.ContainerFromIndex(focusElementIndex);
                    // The SearchAdvancedToList text box is looked up through the data template
                    // registered for AdvancedSearchContact and applied to that row's presenter.
                    DataTemplateKey dataTemplateKey = new DataTemplateKey(typeof(AdvancedSearchContact));
                    DataTemplate dataTemplate_ = this.FindResource(dataTemplateKey) as DataTemplate;
                    TextBox textBox_ = dataTemplate_.FindName("SearchAdvancedToList", presenter_) as TextBox;
                    Keyboard.Focus(textBox_);
                }
                else
                {
                    // With no rows left, focus goes to the add-condition split button, but only
                    // when a focused element exists within its focus scope.
                    var focusedElt = FocusManager.GetFocusedElement(SplitButtonAddConditionAdvanced);
                    if (focusedElt != null)
                        Keyboard.Focus(SplitButtonAddConditionAdvanced);
                }
                // The flags are recomputed after removal. When two rows drop to one, the survivor
                // becomes a clear-only row.
                UpdateAdvancedSearchContact();
            }

        }
        /// <summary>
        /// Sets OnlyOnceFieldExisting to true on each row when the collection holds exactly one
        /// row, and to false when it holds more. Null entries are skipped, but they still count
        /// toward the total.
        /// </summary>
        private void UpdateAdvancedSearchContact()
        {
            ObservableCollection<IAdvancedSearchContact> allAdvancedSearchContact = ListConditionToSearch as ObservableCollection<IAdvancedSearchContact>;
            if (allAdvancedSearchContact == null)
                return;
            int countAllAdvancedSearchContact = allAdvancedSearchContact.Count;

            for (int i = 0; i < allAdvancedSearchContact.Count; i++)
            {
                IAdvancedSearchContact advancedSearchContact_ = allAdvancedSearchContact[i];
                if (advancedSearchContact_ != null)
                    if (countAllAdvancedSearchContact > 1)
                        advancedSearchContact_.OnlyOnceFieldExisting = false;
                    else
                        advancedSearchContact_.OnlyOnceFieldExisting = true;
            }
        }

        #endregion List ascending/descending

        #region Panel
        /// <summary>
        /// Makes the details panel visible if it is hidden, then sets its orientation.
        /// </summary>
        private void MenuItemShowDetailsPanelLeft_Click(object sender, RoutedEventArgs e)
        {
            if (!IsInformationViewVisible)
                IsInformationViewVisible = true;
            // Horizontal: At left
            // Vertical: At bottom
            PanelOrientation = System.Windows.Controls.Orientation.Horizontal;
        }

        private void MenuItemShowDetailsPanelBottom_Click(object sender, RoutedEventArgs e)
        {
            if (!IsInformationViewVisible)
                IsInformationViewVisible = true;
            // Horizontal: At left
            // Vertical: At bottom
            PanelOrientation = System.Windows.Controls.Orientation.Vertical;
        }

        /// <summary>
        /// Only visibility changes here. The orientation value is left as it was.
        /// </summary>
        private void MenuItemHideDetailsPanel_Click(object sender, RoutedEventArgs e)
        {
            IsInformationViewVisible = false;
        }
        #endregion Panel

        #region LisView, GridView

        /// <summary>
        /// Switching the display mode starts a search again only when the advanced-search panel is
        /// showing or the basic search box has text. Otherwise only the mode changes.
        /// </summary>
        private void MenuItemModeListView_Click(object sender, RoutedEventArgs e)
        {
            ModeListView = ModeListView.ListView;
            if ((DockPanelAdvancedSearchContactDirectory.Visibility == Visibility.Collapsed) &&
                (string.IsNullOrEmpty(ValueBasicSearch.Text))
                )
                // none advanced search activated and text base is empty
                return;
            // update view
            StartSearch();

        }

        /// <summary>
        /// Same rule as the list-mode handler: the search is re-run only when there is an active
        /// search to show in the grid layout.
        /// </summary>
        private void MenuItemModeGridView_Click(object sender, RoutedEventArgs e)
        {

            ModeListView = ModeListView.GridView;
            if ((DockPanelAdvancedSearchContactDirectory.Visibility == Visibility.Collapsed) &&
                (string.IsNullOrEmpty(ValueBasicSearch.Text))
                )
                // none advanced search activated and text base is empty
                return;
            // update view
            StartSearch();

        }
        #endregion LisView, GridView

        #region GotFocus LostFocus

        /// <summary>
        /// On losing focus, the page box is reset to IndexPage, which drops any typed text that was
        /// not applied as a page change.
        /// </summary>
        private void PageNumber_LostFocus(object sender, RoutedEventArgs e)
        {
            PageNumber.Text = IndexPage.ToString();
        }
        #endregion GotFocus LostFocus

        #region Event
        /// <summary>
        /// The search text is saved before the empty check, so an empty query is saved too, but no
        /// search starts for it.
        /// </summary>
        private void ValueBasicSearch_Search(object sender, RoutedEventArgs e)
        {
            SearchTextBox valueBasicSearch = sender as SearchTextBox;
            if (valueBasicSearch != null)
            {
                SaveTextSearch();

                if (string.IsNullOrEmpty(ValueBasicSearch.Text)) 
                    return;
                // remove previous alert error and warning no contact found log
                IAlertManager alertManager_ = container.Resolve<IAlertManager>();
                // Existing alerts in the view's alert section are cleared, and the selected
                // contact id is emptied before the new search begins.
                alertManager_.ResetSection(Model.LastAlertErrorViewModel.AlertSection);
                Model.SelectedContactId = "";
                // Start search contact
                StartSearch();
            }
            
        }
        /// <summary>
        /// Model.StopSearch decides the outcome here. Only when it returns false is the text
        /// cleared and AllowActionToCommand called with the fixed condition mask. In both cases the
        /// cursor goes back to the arrow.
        /// </summary>
        private void ValueBasicSearch_Clear(object sender, RoutedEventArgs e)
        {
            SearchTextBox valueBasicSearch = sender as SearchTextBox;
            if (valueBasicSearch != null)
            {
                // if search in process, cancel it and keep the text until the search is stopped
                if (!Model.StopSearch())
                {
                    ValueBasicSearch.Text = "";

                    UInt64 condition_ = 4194303;
                    AllowActionToCommand(true, condition_);
                }

                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        #region "MinSizeBase dependency property"
        /// <summary>
        /// Attention: call OnPropertyChanged("MinSizeBase"); 
        /// to make the threebinding working
        /// </summary>
        public Size MinSizeBase
        {
            // The setter writes the dependency property and also raises OnPropertyChanged, because
            // bindings that go through the plain notification path would not see a SetValue alone.
            get { return (Size)GetValue(MinSizeBaseProperty); }
            set
            {
                SetValue(MinSizeBaseProperty, value);
                OnPropertyChanged("MinSizeBase");
            }
        }

        /// <summary>
        /// Rebuilds MinSize from the MinSizeBase dependency value. Width is copied unchanged, while
        /// height goes through ConvertSizes. A MinSize notification is then raised so bindings pick
        /// up the new values.
        /// </summary>
        void UpdateMinSizeView()
        {
            Size oldMinSize = new Size(MinSize.Width, MinSize.Height);
            Size newMinSize = (Size)GetValue(MinSizeBaseProperty);// MinSizeBase;

            MinSize.Width = newMinSize.Width;
            MinSize.Height = ConvertSizes(newMinSize.Height);
            OnPropertyChanged("MinSize");
        }


        #endregion // "MinSizeBase dependency property"

        #endregion

        #region AddNew
        public event EventHandler AddNew;
        #endregion

        /// <summary>
        /// When the list's scrollbar value changes, the header ScrollViewer named HeaderSV in the
        /// same ScrollViewer template is moved to that same horizontal offset. This keeps the
        /// column headers lined up with the rows. The command runs only if CanExecute allows it for
        /// the header.
        /// </summary>
        private void ScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            if (scrollBar != null)
            {
                ScrollViewer scrollViewer = scrollBar.TemplatedParent as ScrollViewer;
                if (scrollViewer != null)
                {
                    ScrollViewer headerSV = scrollViewer.Template.FindName("HeaderSV", scrollViewer) as ScrollViewer;
                    if (headerSV != null)
                    {
                        // If the user scrolled the list, scroll the header accordingly
                        RoutedCommand command = System.Windows.Controls.Primitives.ScrollBar.ScrollToHorizontalOffsetCommand;
                        double toDistance = e.NewValue;
                        if (command.CanExecute(toDistance, headerSV))
                        {
                            command.Execute(toDistance, headerSV);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the header ScrollViewer's own horizontal scrollbar from its parent grid once it
        /// loads. After that the header has no visible scrollbar and is moved only by
        /// ScrollBar_ValueChanged.
        /// </summary>
        private void HeaderSV_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollViewer headerSV = sender as ScrollViewer;
            if (headerSV != null)
            {
                if (headerSV.Template != null)
                {
                    ScrollBar hsbar = headerSV.Template.FindName("PART_HorizontalScrollBar", headerSV) as ScrollBar;
                    if (hsbar != null)
                    {
                        Grid parent = hsbar.Parent as Grid;
                        if (parent != null)
                        {
                            parent.Children.Remove(hsbar);
                        }
                    }
                }
            }
        }

        #region action
        /// <summary>
        /// UCSConnectionOn is true only when the protocol is open and Model.IndexUCSContact is not
        /// Unknown. Either condition failing sets it to false.
        /// </summary>
        private void ManageUCSConnectionOn()
        {
            if (!isOpenedProtocol || (Model.IndexUCSContact == Torravan.Desktop.Modules.Contacts.Requests.IndexPropertyValue.Unknown))
            {
                UCSConnectionOn = false;
                return;
            }
            UCSConnectionOn = true;
        }
        #endregion // Action
        private void ValueBasicSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Handles the SelectionChanged event of the Value control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void Value_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every selection change in an advanced-search value control saves the advanced-search
            // attributes right away.
            SaveAdvancedSearchAttributes();
        }
    }
}
