#pragma warning disable 1591

using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Tomers.WPF.Localization;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
	/// <summary>
	/// Interaction logic
	/// </summary>
	public partial class ContactDirectoryView : UserControl, IContactDirectoryView, INotifyPropertyChanged
	{
		#region FIELDS

		private bool isAlreadyHere;
		private string memoStartBasicSearch;
		private List<StringPersoTab> memoLastListAttributeDirectory;
		private IDictionary<string, object> context;

		#endregion

		#region WIDTH

		/// <summary>
		/// Gets or sets the advanced search max height.
		/// </summary>
		/// <value>The advanced search max height.</value>
		public double AdvancedSearchMaxHeight
		{
			get
			{
				return (double)GetValue(AdvancedSearchMaxHeightProperty);
			}
			set
			{
				SetValue(AdvancedSearchMaxHeightProperty, value);
				OnPropertyChanged("AdvancedSearchMaxHeight");
			}
		}

		/// <summary>
		/// Gets or sets the width of the wrap panel.
		/// </summary>
		/// <value>The width of the wrap panel.</value>
		public double WrapPanelWidth
		{
			get
			{
				return (double)GetValue(WrapPanelWidthProperty);
			}
			set
			{
				SetValue(WrapPanelWidthProperty, value);
				OnPropertyChanged("WrapPanelWidth");
			}
		}

		/// <summary>
		/// Gets or sets the visibility width scroll.
		/// </summary>
		/// <value>The visibility width scroll.</value>
		public ScrollBarVisibility VisibilityWidthScroll
		{
			get
			{
				return (ScrollBarVisibility)GetValue(VisibilityWidthScrollProperty);
			}
			set
			{
				SetValue(VisibilityWidthScrollProperty, value);
				OnPropertyChanged("VisibilityWidthScroll");
			}
		}

		/// <summary>
		/// Gets or sets the separator window visibility.
		/// </summary>
		/// <value>The separator visibility.</value>
		public Visibility Space
		{
			get
			{
				return (Visibility)GetValue(SpaceProperty);
			}
			set
			{
				SetValue(SpaceProperty, value);
				OnPropertyChanged("Space");
			}
		}
#endregion

		#region ACTIONS VISIBLE

		/// <summary>
		/// Action merge contact visibility
		/// </summary>
		/// <value>The canMergeContact visibility.</value>
		public Visibility CanMergeContact
		{
			get
			{
				return (Visibility)GetValue(CanMergeContactProperty);
			}
			set
			{
				SetValue(CanMergeContactProperty, value);
				OnPropertyChanged("CanDeleteContact");
			}
		}

		/// <summary>
		/// Action delete contact visibility
		/// </summary>
		/// <value>The canDeleteContact visibility.</value>
		public Visibility CanDeleteContact
		{
			get
			{
				return (Visibility)GetValue(CanDeleteContactProperty);
			}
			set
			{
				SetValue(CanDeleteContactProperty, value);
				OnPropertyChanged("CanDeleteContact");
			}
		}

		/// <summary>
		/// Action create contact visibility
		/// </summary>
		/// <value>The canCreateContact visibility.</value>
		public Visibility CanCreateContact
		{
			get
			{
				return (Visibility)GetValue(CanCreateContactProperty);
			}
			set
			{
				SetValue(CanCreateContactProperty, value);
				OnPropertyChanged("CanCreateContact");
			}
		}

		/// <summary>
		/// Gets or sets the action separator visibility.
		/// </summary>
		/// <value>The action separator visibility.</value>
		public Visibility ActionSeparatorVisibility
		{
			get
			{
				return (Visibility)GetValue(ActionSeparatorVisibilityProperty);
			}
			set
			{
				SetValue(ActionSeparatorVisibilityProperty, value);
				OnPropertyChanged("ActionSeparatorVisibility");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to have or not the 
		/// splitbutton root action.
		/// </summary>
		/// <value>The show splitButton of action ContactInformation visibility.</value>
		public Visibility CanShowSplitButtonMoreAction
		{
			get
			{
				return (Visibility)GetValue(CanShowSplitButtonMoreActionProperty);
			}
			set
			{
				SetValue(CanShowSplitButtonMoreActionProperty, value);
				OnPropertyChanged("CanShowSplitButtonMoreAction");
			}
		}

		/// <summary>
		/// Action makeCall visibility
		/// </summary>
		/// <value>The canShowSplitButtonMakeCallVoiceMenu visibility.</value>
		public Visibility CanMakeCallVoice
		{
			get
			{
				return (Visibility)GetValue(CanMakeCallVoiceProperty);
			}
			set
			{
				SetValue(CanMakeCallVoiceProperty, value);
				OnPropertyChanged("CanMakeCallVoice");
			}
		}
				
		/// <summary>
		/// Action makeCallSMS visibility
		/// </summary>
		/// <value>The canShowSplitButtonMakeCallSmsMenu visibility.</value>
		public Visibility CanMakeCallSms
		{
			get
			{
				return (Visibility)GetValue(CanMakeCallSmsProperty);
			}
			set
			{
				SetValue(CanMakeCallSmsProperty, value);
				OnPropertyChanged("CanMakeCallSms");
			}
		}

		/// <summary>
		/// Action MakeNewEmail visibility
		/// </summary>
		/// <value>The CanMakeNewEmail visibility.</value>
		public Visibility CanMakeNewEmail
		{
			get
			{
				return (Visibility)GetValue(CanMakeNewEmailProperty);
			}
			set
			{
				SetValue(CanMakeNewEmailProperty, value);
				OnPropertyChanged("CanMakeNewEmail");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to have or not the 
		/// Show/hide action HideShowPanel2ActionMenu.
		/// </summary>
		/// <value>The show splitButton of action ContactInformation visibility.</value>
		public Visibility CanShowSplitButtonShowHidePanel2
		{
			get
			{
				return (Visibility)GetValue(CanShowSplitButtonShowHidePanel2Property);
			}
			set
			{
				SetValue(CanShowSplitButtonShowHidePanel2Property, value);
				OnPropertyChanged("CanShowSplitButtonShowHidePanel2");
			}
		}

		#endregion

		#region SEARCH ATTRIBUTES

		/// <summary>
		/// Gets or sets a value indicating whether [mode advanced search actived].
		/// </summary>
		/// <value>
		/// </value>
		public bool ModeAdvancedSearchActived
		{
			get
			{
			    return (bool)GetValue(ModeAdvancedSearchActivedProperty);
			}
			set
			{
				SetValue(ModeAdvancedSearchActivedProperty, value);
				OnPropertyChanged("ModeAdvancedSearchActived");
			}
		}

		/// <summary>
		/// Gets or sets the valid directory displayed columns.
		/// </summary>
		/// <value>
		/// The valid directory displayed columns.
		/// </value>
		public IContactAttributeField[] ValidDirectoryDisplayedColumns
		{
			get
			{
				return (IContactAttributeField[])GetValue(ValidDirectoryDisplayedColumnsProperty);
			}
			set
			{
				SetValue(ValidDirectoryDisplayedColumnsProperty, value);
				OnPropertyChanged("ValidDirectoryDisplayedColumns");
			}
		}

		/// <summary>
		/// Gets or sets the mode contact directory view.
		/// </summary>
		/// <value>
		/// The mode contact directory view.
		/// </value>
		public ModeContactDirectory ModeContactDirectoryView
		{
			get { return (ModeContactDirectory)GetValue(ModeContactDirectoryViewProperty); }
			set
			{
				SetValue(ModeContactDirectoryViewProperty, value);
				OnPropertyChanged("ModeContactDirectoryView");
			}
		}

		/// <summary>
		/// Gets or sets the datacontext of the listview with all contacts.
		/// </summary>
		/// <value>
		/// The datacontext of the listview with all contacts.
		/// </value>
		public Object ListViewDataContext
		{
			get { return GetValue(ListViewDataContextProperty); }
			set
			{
				SetValue(ListViewDataContextProperty, value);
				// The list view gets the same value as its own DataContext. No change notification
				// is raised.
				ListViewContact.DataContext = value;
			}
		}

	    /// <summary>
	    /// Gets or sets a value indicating whether [create new contact actived].
	    /// </summary>
	    /// <value>
	    /// <c>true</c> if [create new contact actived]; otherwise, <c>false</c>.
	    /// </value>
	    public bool CreateNewContactActived
		{
			get
			{
			    return (bool)GetValue(CreateNewContactActivedProperty);
			}
			set
			{
                SetValue(CreateNewContactActivedProperty, value);
                // Only true changes the button. Setting false leaves its IsEnabled as it is.
                if (value)
                {
                    buttonNewContact.IsEnabled = false;
                }
			}
		}

	    /// <summary>
	    /// Gets or sets the type contact directory.
	    /// </summary>
	    /// <value>
	    /// The type contact directory.
	    /// </value>
	    public TypeContactView TypeContactDirectory
		{
			get
			{
			    return (TypeContactView)GetValue(TypeContactDirectoryProperty);
			}
			set
			{
				SetValue(TypeContactDirectoryProperty, value);
				OnPropertyChanged("TypeContactDirectory");
			}
		}

	    /// <summary>
	    /// Gets or sets the mode of the listview : detail/small.
	    /// </summary>
	    /// <value>
	    /// The mode of the listview : detail/small.
	    /// </value>
	    public ModeListView ModeListView
		{
			get
			{
			    return (ModeListView)GetValue(ModeListViewProperty);
			}
			set
			{
				// The requested mode is overridden in this order. If GridView is not enabled,
				// ListView is used. Otherwise, if ListView is not enabled, GridView is used. Last,
				// if list mode is unavailable, GridView wins over both earlier rules.
				var newModeListViewValue = value;
				if (!enabledListViewModes.Contains(ModeListView.GridView))
				{
					newModeListViewValue = ModeListView.ListView;
				}
				else if (!enabledListViewModes.Contains(ModeListView.ListView))
				{
					newModeListViewValue = ModeListView.GridView;
				}
                // Disable toggle of listview and gridview mode
			    if (!Model.IsListModeAvailable)
                {
                    newModeListViewValue = ModeListView.GridView;
                }
                // The toggle button is updated from the resolved mode, not from the requested
                // value.
                UpdateButtonListVewGridViewVisibility(newModeListViewValue);
				SetValue(ModeListViewProperty, newModeListViewValue);

				// Named parts can still be null before the XAML is loaded; in that case only the
				// stored value changes.
				if (ListViewContact != null && GridViewContact != null)
				{
					if (newModeListViewValue == ModeListView.ListView)
					{
						GridViewContact.Visibility = Visibility.Collapsed;
						ListViewContact.Visibility = Visibility.Visible;

						// The hidden view's row is set to 0 pixels and the shown one to 1 star, so
						// the visible view takes all the space.
						RowGridView.Height = new GridLength(0d, GridUnitType.Pixel);
						RowListView.Height = new GridLength(1d, GridUnitType.Star);
						SelectedFirstElementIfOnceElementExisting();
					}
					else
					{
						ListViewContact.Visibility = Visibility.Collapsed;
						GridViewContact.Visibility = Visibility.Visible;

						RowGridView.Height = new GridLength(1d, GridUnitType.Star);
						RowListView.Height = new GridLength(0d, GridUnitType.Pixel);
						SelectedFirstElementIfOnceElementExisting();
					}
				}
				OnPropertyChanged("ModeListView");
			}
		}

		private void UpdateButtonListVewGridViewVisibility(ModeListView modeListViewValue)
		{
			if (!Model.IsListModeAvailable)
			{
				ButtonListVewGridView.Visibility = Visibility.Collapsed;
				return;
			}

			// The toggle is shown only when list mode is available and both modes are enabled.
			if (enabledListViewModes.Contains(ModeListView.ListView) && enabledListViewModes.Contains(ModeListView.GridView))
			{
				ButtonListVewGridView.Visibility = Visibility.Visible;
				return;
			}
			ButtonListVewGridView.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Gets or sets the observable collection contact.
		/// </summary>
		/// <value>
		/// The observable collection contact.
		/// </value>
		public ObservableCollection<IIWContact> ObservableCollectionContactDirectory
		{
			get { return observableCollectionContactDirectory; }
			set
			{
				observableCollectionContactDirectory = value;
				OnPropertyChanged("ObservableCollectionContactDirectory");
			}
		}

		/// <summary>
		/// Gets or sets the first created contact.
		/// This object is only instantiated if it's necessary.
		/// </summary>
		/// <value>
		/// The first created contact.
		/// </value>
		public ObservableCollection<IIWContact> ObservableCollectionContactPrimaryDetail
		{
			get { return observableCollectionContactPrimaryDetail; }
			set
			{
				observableCollectionContactPrimaryDetail = value;
				OnPropertyChanged("ObservableCollectionContactPrimaryDetail");
			}
		}

		/// <summary>
		/// Gets or sets the condition to search.
		/// </summary>
		/// <value>
		/// The condition to search.
		/// </value>
		public Object ListConditionToSearch
		{
			get { return GetValue(ListConditionToSearchProperty); }
			set
			{
				SetValue(ListConditionToSearchProperty, value);
				// The condition list view is bound directly to the new value.
				ListViewConditionToSearch.DataContext = value;
				OnPropertyChanged("ListConditionToSearch");
			}
		}

		/// <summary>
		/// Gets or sets my data context.
		/// </summary>
		/// <value>my data context.</value>
		public Object MyDataContext
		{
			get
			{
				return GetValue(DataContextProperty);
			}
			set
			{
				SetValue(DataContextProperty, value);
				// A value that is not an ObservableCollection<IIWContact> sets the backing field
				// to null. No change notification is raised.
				observableCollectionContactDirectory = value as ObservableCollection<IIWContact>;
			}
		}

		/// <summary>
		/// Gets or sets the quick search number.
		/// </summary>
		/// <value>
		/// The quick search number.
		/// </value>
		public SelectorListStr ComboBoxMaxRows
		{
			get
			{
			    return (SelectorListStr)GetValue(ComboBoxMaxRowsProperty);
			}
			set
			{
				SetValue(ComboBoxMaxRowsProperty, value);
				OnPropertyChanged("ComboBoxMaxRows");
			}
		}

		/// <summary>
		/// Gets or sets the total number of contact found.
		/// </summary>
		/// <value>
		/// The total of contact found.
		/// </value>
		public int TotalContactFound
		{
			get
			{
				return (int)GetValue(TotalContactFoundProperty);
			}
			set
			{
				SetValue(TotalContactFoundProperty, value);
				OnPropertyChanged("TotalContactFound");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [UCS connection on].
		/// </summary>
		/// <value>
		/// <c>true</c> if [UCS connection on]; otherwise, <c>false</c>.
		/// </value>
		public bool UCSConnectionOn
		{
			get
			{
			    return (bool)GetValue(UCSConnectionOnProperty);
			}
			set
			{
				SetValue(UCSConnectionOnProperty, value);
				// UCSInitialized is set whatever the value is, so even a false connection counts
				// as initialized.
				UCSInitialized = true;
				OnPropertyChanged("UCSConnectionOn");
			}
		}

		/// <summary>
		/// Gets or sets the quick search number.
		/// </summary>
		/// <value>
		/// The quick search number.
		/// </value>
		public int MaxRows
		{
			get
			{
			    return (int)GetValue(MaxRowsProperty);
			}
			set
			{
				SetValue(MaxRowsProperty, value);
				OnPropertyChanged("MaxRows");
			}
		}

		/// <summary>
		/// Gets or sets the index page.
		/// </summary>
		/// <value>
		/// The index page.
		/// </value>
		public int IndexPage
		{
			get
			{
			    return (int)GetValue(IndexPageProperty);
			}
			set
			{
				SetValue(IndexPageProperty, value);
				// The page text box is updated before UpdatePage runs.
				PageNumber.Text = value.ToString();
				UpdatePage();
				OnPropertyChanged("IndexPage");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether is able to gets the total count.
		/// </summary>
		/// <value>
		/// <c>true</c> if is able to gets the total count; otherwise, <c>false</c>.
		/// </value>
		public bool IsTotalCountAvailable
		{
			get
			{
			    return (bool)GetValue(IsTotalCountAvailableProperty);
			}
			set
			{
				SetValue(IsTotalCountAvailableProperty, value);
				OnPropertyChanged("IsTotalCountAvailable");
			}
		}

		/// <summary>
		/// Gets or sets the last page available.
		/// </summary>
		/// <value>
		/// The last page available.
		/// </value>
		public Visibility LastPageAvailable
		{
			get
			{
			    return (Visibility)GetValue(LastPageAvailableProperty);
			}
			set
			{
				SetValue(LastPageAvailableProperty, value);
				OnPropertyChanged("LastPageAvailable");
			}
		}

		/// <summary>
		/// Gets or sets whether view has next page.
		/// </summary>
		/// <value>
		/// whether view has next page.
		/// </value>
		public bool HasNext
		{
			get
			{
			    return (bool)GetValue(HasNextProperty);
			}
			set
			{
				SetValue(HasNextProperty, value);
				OnPropertyChanged("HasNext");
			}
		}

		/// <summary>
		/// Gets or sets the nb page.
		/// </summary>
		/// <value>
		/// The nb page.
		/// </value>
		public int NbPage
		{
			get
			{
			    return (int)GetValue(NbPageProperty);
			}
			set
			{
				SetValue(NbPageProperty, value);
				OnPropertyChanged("NbPage");
				// NbPageDetail is derived from NbPage, so its binding is refreshed here too.
				OnPropertyChanged("NbPageDetail");
			}
		}

		/// <summary>
		/// Gets the translated page count detail.
		/// </summary>
		/// <value>
		/// The page count detail.
		/// </value>
		public string NbPageDetail
		{
			get
			{
				LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
				string nbPageDetail;

				// The "+" form is used only when the total is unknown and another page exists. For
				// example, NbPage 3 gives "of 3+"; otherwise it gives "of 3".
				if (IsTotalCountAvailable == false && HasNext == true)
				{
					nbPageDetail = string.Format((dictionary.Translate("Contacts.ContactDirectoryView.NbPageOfSignPlus", "String", "of {0}+", typeof(string))
						as string), NbPage.ToString());
				}
				else
				{
					nbPageDetail = string.Format((dictionary.Translate("Contacts.ContactDirectoryView.NbPageOf", "String", "of {0}", typeof(string))
						as string), NbPage.ToString());
				}

				// Reading this property also sets the automation name of PageDetail, such as "Page
				// 2 of 3+". That name uses the current PageNumber text.
				if (PageNumber != null)
				{
					var translate = dictionary.Translate("Contacts.ContactDirectoryView.LabelPage", "String", "Page", typeof(string))as string;
					PageDetail.SetValue(AutomationProperties.NameProperty, translate + " " + PageNumber.Text + " " + nbPageDetail);
				}

				return nbPageDetail;
			}
		}

		/// <summary>
		/// Gets or sets the column sorted.
		/// </summary>
		/// <value>
		/// The column sorted.
		/// </value>
		public string ColumnSorted
		{
			get
			{
			    return (string)GetValue(ColumnSortedProperty);
			}
			set
			{
				SetValue(ColumnSortedProperty, value);
				OnPropertyChanged("ColumnSorted");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [order descending].
		/// </summary>
		/// <value>
		/// <c>true</c> if [order descending]; otherwise, <c>false</c>.
		/// </value>
		public bool SortDirectionAscending
		{
			get
			{
			    return (bool)GetValue(SortDirectionAscendingProperty);
			}
			set
			{
				SetValue(SortDirectionAscendingProperty, value);
				OnPropertyChanged("SortDirectionAscending");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [match all condition].
		/// </summary>
		/// <value>
		/// <c>true</c> if [match all condition]; otherwise, <c>false</c>.
		/// </value>
		public bool MatchAllCondition
		{
			get
			{
			    return (bool)GetValue(MatchAllConditionProperty);
			}
			set
			{
				SetValue(MatchAllConditionProperty, value);
				OnPropertyChanged("MatchAllCondition");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [match any condition].
		/// </summary>
		/// <value>
		/// <c>true</c> if [match any condition]; otherwise, <c>false</c>.
		/// </value>
		public bool MatchAnyCondition
		{
			get
			{
			    return (bool)GetValue(MatchAnyConditionProperty);
			}
			set
			{
				SetValue(MatchAnyConditionProperty, value);
				OnPropertyChanged("MatchAnyCondition");
			}
		}

		/// <summary>
		/// Gets or sets the panel orientation.
		/// </summary>
		/// <value>
		/// The panel orientation.
		/// </value>
		public Orientation PanelOrientation
		{
			get
			{
				return (Orientation)GetValue(PanelOrientationProperty);
			}
			set
			{
				SetValue(PanelOrientationProperty, value);

				// ContactDirectoryView Linked ContactInformationViewModel
				Model.PanelOrientation = value;
				OnPropertyChanged("PanelOrientation");
			}
		}

		/// <summary>
		/// Gets or sets the summary found.
		/// </summary>
		/// <value>
		/// The summary found.
		/// </value>
		public string SummaryFound
		{
			get
			{
				return (string)GetValue(SummaryFoundProperty);
			}
			set
			{
				SetValue(SummaryFoundProperty, value);
				OnPropertyChanged("SummaryFound");
				// DetailsSummaryFound is derived from SummaryFound, so both are raised together.
				OnPropertyChanged("DetailsSummaryFound");
			}
		}

		/// <summary>
		/// Gets the detailed summary of the contacts found.
		/// </summary>
		/// <value>
		/// The detailed summary of the contacts found.
		/// </value>
		public string DetailsSummaryFound
		{
			get
			{
				return "Showing contacts " + (string)GetValue(SummaryFoundProperty);
			}

			// Assignments are ignored; the value always comes from SummaryFound.
			set
			{
				
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is information view visible.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is information view visible; otherwise, <c>false</c>.
		/// </value>
		public bool IsInformationViewVisible
		{
			get
			{
			    return (bool)GetValue(IsInformationViewVisibleProperty);
			}
			set
			{
				SetValue(IsInformationViewVisibleProperty, value);
				// The value is stored before ShowItemSelected runs, because that method reads
				// IsInformationViewVisible.
				if (value)
				{
					Model.ShowContactInformation = Visibility.Visible;
					ShowItemSelected();
				}
				else
				{
					Model.ShowContactInformation = Visibility.Collapsed;
				}

				OnPropertyChanged("IsInformationViewVisible");
			}
		}

		/// <summary>
		/// Gets or sets the model.
		/// </summary>
		/// <value>
		/// The model.
		/// </value>
		public IContactDirectoryViewModel Model
		{
			// Model is null whenever DataContext holds anything other than an
			// IContactDirectoryViewModel, for example a collection set through MyDataContext.
			get { return DataContext as IContactDirectoryViewModel; }
			set { DataContext = value; }
		}

	    /// <summary>
		/// Shows the item selected.
		/// </summary>
		public void ShowItemSelected()
		{
			// Details are pushed only when exactly one item is selected and it carries a contact.
			// Otherwise the previously shown contact stays in place.
			if (IsInformationViewVisible || IsContactOwnerAssignInteraction())
			{
				if (ModeListView == ModeListView.ListView)
				{
					if (ListViewContact.SelectedItems.Count == 1)
					{
						var currentContact = ListViewContact.SelectedItem as IGraphicContact;
						if (currentContact != null)
						{
							if (currentContact.WContact != null)
							{
								Model.ShowIIWContactInformation = currentContact.WContact;
							}
						}
					}
				}
				else
				{
					if (GridViewContact.SelectedItems.Count == 1)
					{
						DataRowView item = GridViewContact.SelectedItem as DataRowView;
						if (item != null)
						{
							// In grid mode, the first cell of the row must be a string key into
							// HasTab. Rows whose first cell holds any other type are ignored.
							Object[] ia = item.Row.ItemArray;
							Object contactKey = ia.GetValue(0);
							if (contactKey is string)
							{
								var itc = HasTab[(string)contactKey] as IGraphicContact;
								if (itc != null)
								{
									if (itc.WContact != null)
									{
										IIWContact con = itc.WContact;
										if (con != null)
										{
											Model.ShowIIWContactInformation = con;
										}
									}
								}
							}
						}
					}
				}
			}
		}
#endregion

		#region CONTACT DIRECTIVE VIEW

		/// <summary>
		/// Handles the RequestNavigate event of the AdvancedSearch control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void HandleRequestNavigateAdvancedSearch(object sender, RoutedEventArgs e)
		{
			DockPanelAdvancedSearchContactDirectory.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Handles the RequestNavigate event of the BasicSearch control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void HandleRequestNavigateBasicSearch(object sender, RoutedEventArgs e)
		{
			DockPanelAdvancedSearchContactDirectory.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Set the focus in SearchBox.
		/// </summary>
		public void SetFocusInSearchBox()
		{
			// Return if the view is not the active view.
			if (!this.IsVisible)
				return;

			// Clear text to close proposal
			ValueBasicSearch.Text = "";
			ClearListOrGridViewAndCounter();
			// Set focus on the utterance textbox
			((Control)ValueBasicSearch).Focus();
		}

		/// <summary>
		/// Cas par defaut.
		/// </summary>
		private void DefaultSort()
		{
			// These defaults are set before the guard below, so they hold even when there are no
			// columns to mark.
			ColumnSorted = "LastName";
			SortDirectionAscending = true;
			int index = 0;

			// If no columns are defined, then just return 
			if (GridViewContact == null || GridViewContact.View == null)
				return;

			foreach (GridViewColumn column in ((GridView)GridViewContact.View).Columns)
			{
				var header = column.Header as ButtonBase;

				// Just skip this column if it is not GridViewColumnHeader
				if (header == null)
				{
					// Columns whose header is not a ButtonBase still count toward index, so the
					// last-column check compares against the full column count.
					index++;
					continue;
				}

				// If no earlier column matched, the last column becomes the sorted one. This
				// happens only if its header is a ButtonBase. For example, headers A, B, C with no
				// "LastName" end up sorted on C.
				if ((++index) == ((GridView)GridViewContact.View).Columns.Count)
				{
					ColumnSorted = header.Content.ToString();
				}

				if (string.Compare(ColumnSorted, header.Content.ToString()) == 0)
				{
					// Remove arrow from previously sorted header
					if (lastColumnSorted != null)
					{
						lastColumnSorted.HeaderTemplate = null;
					}

					if (GridViewContact.Items == null)
					{
						break;
					}

					SortDescriptionCollection sorts = GridViewContact.Items.SortDescriptions;
					RenderSort(sorts, column,  SortDirectionAscending ? ListSortDirection.Ascending : ListSortDirection.Descending);

					// Only the first matching column is sorted and marked.
					break;
				}
			}
		}

		/// <summary>
		/// Handles the ColumnHeaderClick event of the GridViewContact control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void OnColumnHeaderClick(object sender, RoutedEventArgs e)
		{
			var headerClicked = e.OriginalSource as GridViewColumnHeader;

			// Clicks on the DefaultMedia column are ignored. So are header parts with no Column,
			// such as the filler header to the right of the last column.
			if (headerClicked != null && headerClicked.Column != null && headerClicked.Content.ToString() != DefaultMedia)
			{
				GridViewColumn currentColumn = headerClicked.Column;

				// Remove arrow from previously sorted header
				if (lastColumnSorted != null)
				{
					lastColumnSorted.HeaderTemplate = null;
				}

				SortDescriptionCollection sorts = GridViewContact.Items.SortDescriptions;
				if (headerClicked.Column == null || headerClicked.Column.Header == null)
				{
					return;
				}
				// ColumnSorted takes the clicked header's text before the sort is rendered and the
				// search is repeated.
				ColumnSorted = headerClicked.Content.ToString();
				RenderSort(sorts, currentColumn, GetSortDirection(sorts, currentColumn));
				//Run the last search again if there was one
				if (TestIsSearchAvailable())
				{
					StartSearch();
				}
			}
		}

		/// <summary>
		/// Check the last advance or basic search.
		/// </summary>
		/// <returns></returns>
		private bool TestIsSearchAvailable()
		{
			// Both conditions must hold. A search of that kind must have been done, and it must be
			// the most recent request type.
			if (Model.AlreadySimpleSearch && Model.LastRequestSearch == TypeRequest.SimpleSearch)
			{
				return true;
			}
			if (Model.AlreadyAdvancedSearch && Model.LastRequestSearch == TypeRequest.AdvancedSearch)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the sort order.
		/// </summary>
		/// <param name="sorts">The sorts.</param>
		/// <param name="column">The column.</param>
		/// <returns></returns>
		private ListSortDirection GetSortDirection(SortDescriptionCollection sorts, GridViewColumn column)
		{
			// Clicking the same column again switches Ascending to Descending, and Descending back
			// to Ascending. A different column always starts Ascending.
			if (column == lastColumnSorted)
			{
				// sorts[0] exists here because lastColumnSorted is set only after RenderSort adds
				// a sort description.
				if (sorts[0].Direction == ListSortDirection.Ascending)
				{
					SortDirectionAscending = false;
					return ListSortDirection.Descending;
				}
			}
			// SortDirectionAscending is updated as a side effect, so it always matches the
			// returned direction.
			SortDirectionAscending = true;
			return ListSortDirection.Ascending;
		}

		/// <summary>
		/// Renders the sort.
		/// </summary>
		/// <param name="sorts">The sorts.</param>
		/// <param name="column">The column.</param>
		/// <param name="direction">The direction.</param>
		private void RenderSort(SortDescriptionCollection sorts, GridViewColumn column, ListSortDirection direction)
		{
			if (column != null && sorts != null)
			{
				// The resource key is "HeaderTemplate" plus the enum name, such as
				// "HeaderTemplateAscending". FindResource throws if that key is missing.
				column.HeaderTemplate = (DataTemplate)GridViewContact.FindResource("HeaderTemplate" + direction);
				var binding = column.DisplayMemberBinding as Binding;

				if (binding != null)
				{
					// Clearing first leaves exactly one sort description.
					sorts.Clear();
					sorts.Add(new SortDescription(binding.Path.Path, direction));
					lastColumnSorted = column;
				}
				else
				{
					// Without a Binding, the header text is used as the sort property name. If
					// there is no header text either, sorts stays empty and lastColumnSorted keeps
					// its old column, while the arrow template is still applied.
					sorts.Clear();
					var columnHeader = column.Header as GridViewColumnHeader;
					if (columnHeader != null && columnHeader.Content != null)
					{
						sorts.Add(new SortDescription(columnHeader.Content.ToString(), direction));
						lastColumnSorted = column;
					}
				}
			}
		}

		/// <summary>
		/// Find the GridViewColumnHeader on the tree.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="parent">The parent.</param>
		/// <returns></returns>
		public T GetChild<T>(DependencyObject parent) where T : DependencyObject
		{
			// The search is depth-first and returns the first match found, which may be deeply
			// nested. It returns null when there is no match.
			int count = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < count; i++)
			{
				var child = VisualTreeHelper.GetChild(parent, i);
				if (child is T)
				{
					return (T)child;
				}

				var result = GetChild<T>(child);
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}
		#endregion

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Occurs when [property changed].
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Utility method to call PropertyChanged event handler.
		/// </summary>
		/// <param name="name">The name of the property that changed.</param>
		protected void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// Refreshes the header.
		/// </summary>
		/// <returns></returns>
		private string RefreshHeader()
		{
			return LanguageDictionary.Current.Translate<string>("Contacts.ContactDorectoryView.ColumnGeneric", "Header");
		}
		#endregion

		#region COMMANDS

		/// <summary>
		/// Clears the information view.
		/// </summary>
		/// <param name="withoutSaving">if set to <c>true</c> [without saving].</param>
		private void ClearInformationView(bool withoutSaving)
		{
			var methodName = Torravan.Desktop.Modules.Contacts.General.GestDictionnary.GetContextId(Context);
            var wayGetHashCode = "ClearInformationView";
		    // When withoutSaving is true, no save prompt runs and ContactInformation receives a
		    // different action name. Otherwise AskSaveModifiedContact is started first.
		    if (withoutSaving)
			{
                wayGetHashCode = "ClearInformationViewBecauseDeleteContact";
			}
			else
			{
                var dictionary = Context as IDictionary<string, object>;
			    // The copy keeps the shared Context unchanged when CaseId is added. The
			    // initializer uses Add, so it throws if Context already holds a CaseId key. It
			    // also throws if Context is not an IDictionary<string, object>.
			    var parameters = new Dictionary<string, object>(dictionary) {{"CaseId", methodName}};
                Desktop.WPFCommon.Utils.ExecuteAsynchronousCommand(commandManager.GetChainOfCommandByName("AskSaveModifiedContact"), parameters);
			}

			// The three events go out in this order: ContactInformation is cleared, then
			// ContactHistory is asked to load, then ContactHistory is asked to clear.
			aggregator.GetEvent<GenericViewEvent>().Publish(
			new GenericEvent
			{
				SourceId = "ContactDirectory",
				Target = "ContactInformation",
				Context = methodName,
				TargetId = subRoom,
				Action = new[] { new GenericAction { Action = wayGetHashCode } }
                });
            aggregator.GetEvent<GenericViewEvent>().Publish(
			new GenericEvent
			{
				SourceId = "ContactDirectory",
				Target = "ContactHistory",
				Context = methodName,
				TargetId = subRoom,
				Action = new[] { new GenericAction { Action = "LoadHistoryView" } }
			});
			aggregator.GetEvent<GenericViewEvent>().Publish(
			new GenericEvent
			{
				SourceId = "ContactDirectory",
				Target = "ContactHistory",
				Context = methodName,
				TargetId = SubRoom,
				Action = new[] { new GenericAction { Action = "ClearHistoryView" } }
            });
		}

		/// <summary>
		/// Handles the Click event of the ButtonRewind control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void ButtonRewind_Click(object sender, RoutedEventArgs e)
		{
			if (IsContinueAction())
			{
				ClearInformationView(false);
				// Rewind always restarts from page 1 and clears the details first.
				IndexPage = 1;
                var result = IndexPage;
			    if (Model.LastRequestSearch == TypeRequest.AdvancedSearch)
				{
                    CallGoAdvancedQuickSearch(result);
				}
				else
				{
                    CallSearchBasicPrev(result);
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the ButtonPrev control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void ButtonPrev_Click(object sender, RoutedEventArgs e)
		{
			if (IsContinueAction())
			{
				// The page never goes below 1, but the search still runs again on page 1.
				if (IndexPage > 1)
				{
					IndexPage--;
				}
                var result = IndexPage;
                if (Model.LastRequestSearch == TypeRequest.AdvancedSearch)
				{
                    CallGoAdvancedQuickSearch(result);
				}
				else
				{
                    CallSearchBasicPrev(result);
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the ButtonNext control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void ButtonNext_Click(object sender, RoutedEventArgs e)
		{
			if (IsContinueAction())
			{
				// No upper bound is checked here.
				IndexPage++;
                var result = IndexPage;
			    if (Model.LastRequestSearch == TypeRequest.AdvancedSearch)
				{
                    CallGoAdvancedQuickSearch(result);
				}
				else
				{
                    CallSearchBasicNext(result);
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the ButtonEnd control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void ButtonEnd_Click(object sender, RoutedEventArgs e)
		{
			if (IsContinueAction())
			{
				ClearInformationView(false);
                // End jumps straight to NbPage without changing IndexPage. With zero pages,
                // nothing is searched, although the details have already been cleared.
                var result = NbPage;
			    if (result > 0)
				{
					if (Model.LastRequestSearch == TypeRequest.AdvancedSearch)
					{
                        CallGoAdvancedQuickSearch(result);
					}
					else
					{
                        CallSearchBasicNext(result);
					}
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the Button control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void SearchButton_Click(object sender, RoutedEventArgs e)
		{
			if (IsContinueAction())
			{
				Button button = sender as Button;
				// Holds the clicked button, or null if the sender is not a Button.
				memoControlStartSearch = button;
				// The advanced search is saved and the alert section reset before the search, so
				// the new search starts with no earlier alert.
				SaveAdvancedSearch();

                container.Resolve<Torravan.Desktop.Modules.Core.Model.Alerts.IAlertManager>().ResetSection(((IErrorViewModel)Model.LastAlertErrorViewModel).AlertSection);
                // The selected contact id is cleared before the new search starts.
                Model.SelectedContactId = "";

				StartSearch();
			}
		}

		/// <summary>
		/// Saves the advanced search attributes.
		/// </summary>
		private void SaveAdvancedSearchAttributes()
		{
			var attributeConcat = "";

			// ListConditionToSearch must be an ObservableCollection<IAdvancedSearchContact>; any
			// other value makes the cast throw. Field names are joined with a trailing ";", for
			// example "FirstName;LastName;".
			foreach (IAdvancedSearchContact tmp in (ObservableCollection<IAdvancedSearchContact>)ListConditionToSearch)
			{
				attributeConcat +=  tmp.NameField.Selection.FieldName + ";";
			}

			// An empty condition list persists nothing, so the stored default stays as it was.
			if (string.IsNullOrEmpty(attributeConcat) == false)
			{
				var defaultModeSimpleCDV = Torravan.Desktop.Modules.Contacts.ContactsOptions.Default;
				defaultModeSimpleCDV.SetPersistentHistoryAdvancedDefault("contact-directory", attributeConcat);
			}
		}
		#endregion

		#region FUNCTION

		/// <summary>
		/// Calls the go search.
		/// </summary>
		private void CallGoQuickSearch()
		{
			// The quick search always starts at page 1, after the details are cleared and the
			// previous quick search is released.
			Cursor = Cursors.AppStarting;
			ClearInformationView(false);
			Model.QuickSearchRelease();
			Model.QuickSearch(1, ObservableCollectionContactDirectory);
		}
		#endregion

        /// <summary>
        /// Handles the SizeChanged events of the list and window controls.
        /// </summary>
        private void List_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e != null)
            {
                // The maximum height is recomputed on every size change of the list.
                AdvancedSearchMaxHeight = calculatedAdvancedSearchMaxHeight();
            }
        }

        /// <summary>
        /// Handles the SizeChanged events of the list and window controls.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e != null)
            {
                AdvancedSearchMaxHeight = calculatedAdvancedSearchMaxHeight();
            }
        }
	}
}
