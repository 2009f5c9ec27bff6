/*
 * This partial view class handles column sorting, splitter and detail-panel sizing, paging,
 * page-size changes, refresh, and the list of actions offered for a workbin interaction. Sorting
 * goes one of two ways. When an interactions filter is current, or a workbin uses database sort,
 * the view rebuilds the query with a database field name and direction. Otherwise it sorts the
 * bound collection view in place. Filter snapshots are fetched in chunks of twice the page size;
 * the pages already shown are kept in cacheWorkbinInteractionsInFilter, and
 * indexNextInteractionFilterToGet is -1 once nothing is left to fetch. _CurSortCol and
 * oldColHeight2 carry the current sort header and the saved detail-row height across handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Interop;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Windows.Controls.Views.Workbins.CommandAssembler;

#pragma warning disable 1591

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
	/// <summary>
	///     Logique d'interaction pour WorkbinsView.xaml
	/// </summary>
	public partial class WorkbinsView : UserControl, IWorkbinsView, IView, IMin, INotifyPropertyChanged
	{
		/// <summary>
		/// Flips the sort direction of the clicked column. The header's Tag is the key into
		/// sortInformation, so headers with no Tag, or with a key that has no entry, are ignored.
		/// The database path runs when a filter is current, or when a workbin uses database sort;
		/// every other case sorts locally.
		/// </summary>
		private void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
		{
			lock (click_lock)
			{
				try
				{
					var header = (GridViewColumnHeader) e.OriginalSource;
					if (header.Tag == null) { return; }
					var lFld = (string) header.Tag;
					if (!sortInformation.ContainsKey(lFld)) { return; }
					if (Model.CurrentInteractionsFilter != null
					    || (Model.CurrentWorkbinObject != null
					        && IsDBSortUsed))
					{
						//for interactions a filter we use the database sort.
						string lFldInBD = null;
						// Maps the column key to a database field: "MessageType" becomes
						// "MediaType", system fields keep their name, and custom attributes use
						// their translated value. Any other key leaves lFldInBD null, and the
						// click then changes nothing.
						if (lFld == "MessageType")
							lFldInBD = "MediaType";
						else if (SystemFieldsName.Contains(lFld))
							lFldInBD = lFld;
						else if (WorkbinsOptions.Default.customAttributes.HasTranslatedValue(lFld))
							lFldInBD = WorkbinsOptions.Default.customAttributes.GetTranslatedValue(lFld);

						if (!string.IsNullOrEmpty(lFldInBD))
						{
							// The header that showed the previous arrow goes back to the no-sort
							// template before the clicked header becomes current.
							if (_CurSortCol != null)
								_CurSortCol.ContentTemplate = FindResource("ColumnHeaderNoSort") as DataTemplate;
							_CurSortCol = header;
							var sort = (SortColumnInformation) sortInformation[lFld];
							// A stored Ascending direction turns into Descending and adds " DESC"
							// to the field, so "MediaType" becomes "MediaType DESC". Any other
							// stored direction turns into Ascending and the field name is sent
							// alone.
							if (sort.Direction == ListSortDirection.Ascending)
							{
								lFldInBD += " DESC";
								sort.Direction = ListSortDirection.Descending;
								header.ContentTemplate = FindResource("ColumnHeaderDescending") as DataTemplate;
							}
							else
							{
								header.ContentTemplate = FindResource("ColumnHeaderAscending") as DataTemplate;
								sort.Direction = ListSortDirection.Ascending;
							}

							var listSorting = new SortDescription(sort.SortedProperty, sort.Direction);
							// When a filter is current but RefreshInteractionsFilter returns
							// false, control falls through to the workbin branch if a workbin
							// object is also set.
							if (Model.CurrentInteractionsFilter != null && RefreshInteractionsFilter(Model.CurrentInteractionsFilter, lFldInBD))
							{
								Model.CurrentInteractionsFilter.CurrentSort = listSorting;
								InitInteractionsFilterList();
							}
							else if(Model.CurrentWorkbinObject != null)
							{
								// The sort is stored in the bin context under the current workbin
								// parameter, and the basic search is rerun with the database field
								// and direction.
								Model.CurrentWorkbinObject.binContext[Model.CurrentWorkbinParameter].CurrentSort = listSorting;
								RefreshCurrentBasicSearch(lFldInBD);
								GridViewInteractionsActionResults.UpdateLayout();
							}
						}
					}
					else //else we use the local list component.
					{
						if (_CurSortCol != null)
							_CurSortCol.ContentTemplate = FindResource("ColumnHeaderNoSort") as DataTemplate;
						_CurSortCol = header;
						var sort = (SortColumnInformation) sortInformation[lFld];
						if (sort.Direction == ListSortDirection.Ascending)
						{
							sort.Direction = ListSortDirection.Descending;
							header.ContentTemplate = FindResource("ColumnHeaderDescending") as DataTemplate;
						}
						else
						{
							header.ContentTemplate = FindResource("ColumnHeaderAscending") as DataTemplate;
							sort.Direction = ListSortDirection.Ascending;
						}

						// The list is only sorted when the sender is a ListView. For any other
						// sender, the header template and stored direction still change but the
						// items keep their order.
						var viewSource = sender as ListView;
						if (viewSource != null)
						{
							// The default view of the ItemsSource is sorted, so the single new
							// SortDescription replaces any earlier sort rather than adding a
							// secondary key.
							var dataView = CollectionViewSource.GetDefaultView(viewSource.ItemsSource);
							dataView.SortDescriptions.Clear();
							var listSorting = new SortDescription(sort.SortedProperty, sort.Direction);
							Model.CurrentWorkbinObject.binContext[Model.CurrentWorkbinParameter].CurrentSort = listSorting;
							dataView.SortDescriptions.Add(listSorting);
							dataView.Refresh();
						}
					}
				}
				catch (Exception ex)
				{
					log.Error("GridViewColumnHeader_Click Exception", ex);
				}
			}
		}

		/// <summary>
		/// Strips a "CustomizedProperties[" or "RawContent[" prefix and its brackets, so
		/// "RawContent[Subject]" gives "Subject". Any other path is returned unchanged. This lets a
		/// sort property path be compared with header Tag values.
		/// </summary>
		private string GetColumnHead(string fld)
		{
			string lFld = null;
			if (fld.StartsWith("CustomizedProperties["))
				lFld = fld.Substring("CustomizedProperties[".Length).Trim(']', '[');
			if (fld.StartsWith("RawContent["))
				lFld = fld.Substring("RawContent[".Length).Trim(']', '[');

			if (lFld == null)
				lFld = fld;

			return lFld;
		}

		/// <summary>
		/// Reapplies a stored SortDescription to the headers: finds the column whose Tag matches
		/// the property, moves the arrow to it, and copies the direction into sortInformation. The
		/// property "UNKNOWN" and views that are not a GridView are skipped. Only the first
		/// matching column is handled, and exceptions are logged.
		/// </summary>
		private void SetSorting(ListView listView, SortDescription sd)
		{
			if (sd.PropertyName == "UNKNOWN") { return; }

			var lGridView = listView.View as GridView;
			if (lGridView == null) { return; }
			var lGridViewColumnCollection = lGridView.Columns;
			try
			{
				foreach (var c in lGridViewColumnCollection)
				{
					var lColumnHeader = c.Header as GridViewColumnHeader;
					var lFld = GetColumnHead(sd.PropertyName);
					if (lColumnHeader != null && !string.IsNullOrEmpty(lFld) &&
					    lColumnHeader.Tag.ToString() == lFld)
					{
						if (_CurSortCol != null)
						{
							_CurSortCol.ContentTemplate = (DataTemplate) FindResource("ColumnHeaderNoSort");
						}
						_CurSortCol = lColumnHeader;
						var sort = (SortColumnInformation) sortInformation[lFld];

						sort.Direction = sd.Direction;
						if (sd.Direction == ListSortDirection.Ascending)
							lColumnHeader.ContentTemplate = (DataTemplate) FindResource("ColumnHeaderAscending");
						else if (sd.Direction == ListSortDirection.Descending)
							lColumnHeader.ContentTemplate = (DataTemplate) FindResource("ColumnHeaderDescending");
						else
							lColumnHeader.ContentTemplate = (DataTemplate) FindResource("ColumnHeaderNoSort");

						// The collection view is only re-sorted for a workbin using local sort;
						// with database sort the items already come back in order, so only the
						// header arrow is updated.
						if (Model.CurrentWorkbinObject != null && !IsDBSortUsed)
						{
							var dataView = CollectionViewSource.GetDefaultView(listView.ItemsSource);
							dataView.SortDescriptions.Clear();
							dataView.SortDescriptions.Add(sd);
							log.DebugFormat("SetSorting:Fielf-'{0}' [{2}]totalCount'{1}' sortability '{3}'",
								lColumnHeader.Tag, Model.ListInteraction.Count, sd.Direction.ToString(),
								dataView.CanSort ? "Sortable" : "NotSortable");
							dataView.Refresh();
						}
						return;
					}
				}
			}
			catch (Exception ex)
			{
				log.Error("SetSorting '" + sd.PropertyName + "'   Exception:", ex);
			}
		}

		/// <summary>
		/// Wraps the dependency property and also raises PropertyChanged, so bindings that rely on
		/// INotifyPropertyChanged see the change too.
		/// </summary>
		public double SearchMaxHeight
		{
			get => (double) GetValue(SearchMaxHeightProperty);
			set
			{
				SetValue(SearchMaxHeightProperty, value);
				OnPropertyChanged("SearchMaxHeight");
			}
		}

		public MSize MinSize
		{
			get => _MinSize;
			set
			{
				_MinSize = value;
				OnPropertyChanged("MinSize");
			}
		}

		public bool ForceRefreshGUI
		{
			get => _ForceRefreshGUI;
			set
			{
				_ForceRefreshGUI = value;
				OnPropertyChanged("ForceRefreshGUI");
			}
		}

		#region Manage ResizeMode and save last size position

		/// <summary>
		/// A splitter drag begins by lifting the row limits, so RowDefinition2 can be resized
		/// freely.
		/// </summary>
		private void SplitterGrid_GotMouseCapture(object sender, RoutedEventArgs e)
		{
			MoveSplitterGrid = true;
			UnlockHeightPanel1();
		}

		/// <summary>
		/// When the drag ends, the row's new actual height becomes oldColHeight2 and the row is
		/// locked at that height.
		/// </summary>
		private void SplitterGrid_LostMouseCapture(object sender, RoutedEventArgs e)
		{
			if (MoveSplitterGrid)
			{
				MoveSplitterGrid = false;
				oldColHeight2 = RowDefinition2.ActualHeight;
				LockHeightPanel1(oldColHeight2);
			}
		}


		/// <summary>
		/// Caps RowDefinition2 at the given height. When the detail panel is hidden (Tag "Hide"),
		/// the minimum is set as well, which pins the row to exactly that height;
		/// HiddenRegionDetailView passes 1.
		/// </summary>
		private void LockHeightPanel1(double oldColHeight2)
		{
			if (ButtonMaskRow2.Tag.ToString() == "Hide")
			{
				RowDefinition2.MinHeight = oldColHeight2;
			}
			RowDefinition2.MaxHeight = oldColHeight2;
		}

		/// <summary>
		/// Lifts the row limits and turns the current actual heights into star weights, so the
		/// proportions stay the same after the limits change. For example, 300 and 150 become 300*
		/// and 150*, a 2:1 split.
		/// </summary>
		private void UnlockHeightPanel1()
		{
			// saving the sizes...
			var colHeight1 = RowDefinition1.ActualHeight;
			var colHeight2 = RowDefinition2.ActualHeight;

			//unlocking the resize...
			RowDefinition2.MinHeight = MinPanel2;
			RowDefinition2.MaxHeight = double.PositiveInfinity;

			// replacing sizes as they computed in order to keep sizes despite resizing...
			RowDefinition1.Height = new GridLength(colHeight1, GridUnitType.Star);
			RowDefinition2.Height = new GridLength(colHeight2, GridUnitType.Star);
		}

		/// <summary>
		/// Collapsed sets the detail row to 0 pixels; any other value restores the saved
		/// oldColHeight2 as a star weight.
		/// </summary>
		private void ActionVisibleToPanel2(Visibility ActionPanel2)
		{
			//Hiding the second panel...
			if (ActionPanel2 == Visibility.Collapsed)
			{
				RowDefinition2.Height = new GridLength(0, GridUnitType.Pixel);
			}
			else
			{
				RowDefinition2.Height = new GridLength(oldColHeight2, GridUnitType.Star);
			}
		}

		#endregion

		#region Manage Pagination

		/// <summary>
		/// Steps back one page, and only when the current page is above 1.
		/// </summary>
		private void ButtonPrev_Click(object sender, RoutedEventArgs e)
		{
			if (Model.IndexPage > 1)
			{
				Model.IndexPage--;
				UpdatePage();
			}
		}

		/// <summary>
		/// Steps forward only while below NbMaxPages. On a snapshot, NbMaxPages can be lowered to
		/// the current page once the end of the data is found.
		/// </summary>
		private void ButtonNext_Click(object sender, RoutedEventArgs e)
		{
			if (Model.IndexPage < Model.NbMaxPages)
			{
				Model.IndexPage++;
				UpdatePage();
			}
		}

		/// <summary>
		/// Jumps straight to NbMaxPages; for a snapshot this is the ceiling count computed in
		/// InitInteractionsFilterList.
		/// </summary>
		private void ButtonEnd_Click(object sender, RoutedEventArgs e)
		{
			Model.IndexPage = Model.NbMaxPages;
			UpdatePage();
		}

		private void ButtonRewind_Click(object sender, RoutedEventArgs e)
		{
			Model.IndexPage = 1;
			UpdatePage();
		}

		/// <summary>
		/// Fetches the next chunk of the current snapshot, starting at
		/// indexNextInteractionFilterToGet. It keeps fetching until Model.ListInteraction holds a
		/// full page or the snapshot is used up, then writes the range label with startIndex as the
		/// offset.
		/// </summary>
		private void GetInteractionsInFilterFromIxnServer(int startIndex)
		{
			LanguageDictionary langDict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
			string resultPattern = langDict.Translate("Workbins.WorkbinsContentView.LabelObjectsRange", "Text", "{0} - {1} of {2}", typeof(string)) as string;

			// By default the chunk is everything left after the fetch position.
			int chunckSizeLocal = Model.CurrentInteractionsFilter.NbInteractions - indexNextInteractionFilterToGet;
			int startIndexCurrentCall = indexNextInteractionFilterToGet;

			// Example: PageMaxSize 20, NbInteractions 100, fetch position 0 gives 40 < 100, so 40
			// items are requested and the next index advances by 40; with only 30 left, all 30 are
			// requested and the index becomes -1.
			if ((Model.PageMaxSize * 2) < (Model.CurrentInteractionsFilter.NbInteractions - startIndexCurrentCall))
			{
				chunckSizeLocal = Model.PageMaxSize * 2;
				indexNextInteractionFilterToGet += Model.PageMaxSize * 2;
			}
			else
			{
				indexNextInteractionFilterToGet = -1;
			}

			LoadInteractionsFilterContent(Model.CurrentInteractionsFilter.InteractionsSnapshot.SnapshotId.Value,
																	startIndexCurrentCall,
																	chunckSizeLocal);

			//don't display only open media interactions:
			if (Model.ListInteraction != null)
			{
				// While the list is still short of a page and more remains, further chunks of
				// twice the page size are fetched. For example, with page 20 and 100 interactions,
				// after the first 40 the next call fetches 40 from 40 (index becomes 80). The one
				// after fetches the remaining 20 from 80 and sets the index to -1.
				if (Model.ListInteraction.Count < Model.PageMaxSize)
				{
					//Let's retrieve more interactions to have at least Model.PageMaxSize open media interactions
					while (Model.ListInteraction.Count < Model.PageMaxSize && indexNextInteractionFilterToGet >= 0)
					{
						startIndexCurrentCall = indexNextInteractionFilterToGet;
						if (indexNextInteractionFilterToGet + (Model.PageMaxSize * 2) < Model.CurrentInteractionsFilter.NbInteractions)
						{
							chunckSizeLocal = Model.PageMaxSize * 2;
							indexNextInteractionFilterToGet += Model.PageMaxSize * 2;
						}
						else
						{
							indexNextInteractionFilterToGet = -1;
							chunckSizeLocal = Model.CurrentInteractionsFilter.NbInteractions - startIndexCurrentCall;
						}

						LoadInteractionsFilterContent(Model.CurrentInteractionsFilter.InteractionsSnapshot.SnapshotId.Value,
																						startIndexCurrentCall,
																						chunckSizeLocal);
					}

				}

				// The end is reached when the list is shorter than a page, or when nothing is left
				// to fetch and nothing is buffered. NbMaxPages then becomes the current page and
				// the total is exact. Otherwise the total gets a "+": with start 20 and page 20
				// the label reads "21 - 40 of 40+".
				if (Model.ListInteraction.Count < Model.PageMaxSize ||
					(indexNextInteractionFilterToGet == -1 && notDisplayedOpenMediaInteractions.Count == 0))
				{
					Model.NbMaxPages = Model.IndexPage;
					Model.SummaryFound = string.Format(resultPattern, startIndex + 1, startIndex + Model.ListInteraction.Count, string.Format("{0}", startIndex + Model.ListInteraction.Count));
				}
				else
				{
					Model.SummaryFound = string.Format(resultPattern, startIndex + 1, startIndex + Model.PageMaxSize, string.Format("{0}+", startIndex + Model.PageMaxSize));
				}
			}
			else
			{
				// With no list to count, the label assumes a full page and more to come.
				Model.SummaryFound = string.Format(resultPattern, startIndex + 1, startIndex + Model.PageMaxSize, string.Format("{0}+", startIndex + Model.PageMaxSize));
			}
		}

		/// <summary>
		/// Rebuilds Model.ListInteraction for Model.IndexPage. For a snapshot, the page comes from
		/// cached pages, from interactions buffered but not yet shown, or from new fetches. For a
		/// workbin, GetContent returns the page directly.
		/// </summary>
		private void UpdatePage()
		{
			log.Debug("UpdatePage()");
			try
			{
				LanguageDictionary langDict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
				string resultPattern = langDict.Translate("Workbins.WorkbinsContentView.LabelObjectsRange", "Text", "{0} - {1} of {2}", typeof(string)) as string;

				if (Model.CurrentInteractionsFilter != null
						&& Model.CurrentInteractionsFilter.InteractionsSnapshot != null)
				{
					if (Model.CurrentInteractionsFilter.InteractionsSnapshot.SnapshotId.HasValue)
					{
						Model.ListInteraction.Clear();
						// Zero-based offset of the page: page 3 with size 20 gives 40.
						int startIndex = (Model.IndexPage - 1) * Model.PageMaxSize;

						// A page inside the cache is copied from it, up to PageMaxSize items. For
						// example, with 50 cached, page 3 of size 20 takes indices 40 to 49, and
						// the label reads "41 - 50 of 50".
						if (cacheWorkbinInteractionsInFilter.Count > startIndex)
						{
							//Let's put the cacheWorkbinInteractionsInFilter in the list to display
							for (int index = startIndex;
								 index < (startIndex + Model.PageMaxSize) && index < cacheWorkbinInteractionsInFilter.Count;
								 index++)
							{
								Model.ListInteraction.Add(cacheWorkbinInteractionsInFilter[index]);
							}

							if (Model.ListInteraction.Count < Model.PageMaxSize || Model.IndexPage == Model.NbMaxPages)
							{
								Model.SummaryFound = string.Format(resultPattern, startIndex + 1, startIndex + Model.ListInteraction.Count, string.Format("{0}", startIndex + Model.ListInteraction.Count));
							}
							else
							{
								Model.SummaryFound = string.Format(resultPattern, startIndex + 1, startIndex + Model.PageMaxSize, string.Format("{0}+", startIndex + Model.PageMaxSize));
							}
						}
						else if (notDisplayedOpenMediaInteractions.Count >= Model.PageMaxSize)
						{
							//Let's put open media interactions to new inteactions in list to display
							//and populate the bd cache
							for (int index = 0; index < Model.PageMaxSize; index++)
							{
								cacheWorkbinInteractionsInFilter.Add(notDisplayedOpenMediaInteractions[index]);
								Model.ListInteraction.Add(notDisplayedOpenMediaInteractions[index]);
							}

							//Let's remove interactions added in first and second index = (startIndex + Model.PageMaxSize)
							for (int index = 0; index < Model.PageMaxSize; index++)
							{
								// RemoveAt(0) is repeated PageMaxSize times, dropping exactly the
								// items just moved.
								notDisplayedOpenMediaInteractions.RemoveAt(0);
							}

							if (indexNextInteractionFilterToGet == -1 && notDisplayedOpenMediaInteractions.Count == 0)
							{
								Model.NbMaxPages = Model.IndexPage;
								Model.SummaryFound = string.Format(resultPattern, startIndex + 1, startIndex + Model.ListInteraction.Count, string.Format("{0}", startIndex + Model.ListInteraction.Count));
							}
							else
							{
								Model.SummaryFound = string.Format(resultPattern, startIndex + 1, startIndex + Model.PageMaxSize, string.Format("{0}+", startIndex + Model.PageMaxSize));
							}
						}
						else
						{
							//Let's add those lasts one to display and to cache
							foreach (var wbInter in notDisplayedOpenMediaInteractions)
							{
								Model.ListInteraction.Add(wbInter);
								cacheWorkbinInteractionsInFilter.Add(wbInter);
							}
							notDisplayedOpenMediaInteractions.Clear();
							//and let's get more interactions:
							if (indexNextInteractionFilterToGet >= 0)
							{
								GetInteractionsInFilterFromIxnServer(startIndex);
							}
							else
							{
								Model.SummaryFound = string.Format(resultPattern, startIndex + 1, startIndex + Model.ListInteraction.Count, string.Format("{0}", startIndex + Model.ListInteraction.Count));
							}
						}
					}
				}
				else if (Model.CurrentWorkbinObject != null)
				{
					if (Model.ListInteraction != null)
						Model.ListInteraction.Clear();
					// A new ObservableCollection replaces the list rather than refilling it, so
					// anything bound to the previous instance must pick up the change through
					// Model.
					Model.ListInteraction = new ObservableCollection<IItemWorkbins>((Model.CurrentWorkbinObject.GetContent(Model.PageMaxSize, Model.IndexPage, Model.CurrentWorkbinParameter)));
					int startIndex = (Model.IndexPage - 1) * Model.PageMaxSize;
					// A short page or the last page shows an exact total; any other page shows a
					// "+" total.
					if (Model.ListInteraction.Count < Model.PageMaxSize || Model.IndexPage == Model.NbMaxPages)
					{
						Model.SummaryFound = string.Format(resultPattern, startIndex + 1, startIndex + Model.ListInteraction.Count, string.Format("{0}", startIndex + Model.ListInteraction.Count));
					}
					else
					{
						Model.SummaryFound = string.Format(resultPattern, startIndex + 1, startIndex + Model.PageMaxSize, string.Format("{0}+", startIndex + Model.PageMaxSize));
					}

					log.DebugFormat("[WorkbinObject Pagination] Created Page#{0} with {1} interactions", Model.IndexPage, Model.ListInteraction.Count);
				}
			}
			catch (Exception ex)
			{
				log.Error("Error in InitList()", ex);
			}
		}

		#endregion

		/// <summary>
		/// Ignored until the control is loaded, which keeps the initial selection from triggering a
		/// reload. The selected value is parsed as an int page size. A snapshot restarts its list
		/// at page 1, and a workbin reruns its current basic search.
		/// </summary>
		private void ComboNbRows_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (IsLoaded)
				if (ComboNbRows.SelectedValue != null)
				{
					Model.PageMaxSize = int.Parse(ComboNbRows.SelectedValue.ToString());

					if (isSnapshot)
					{
						InitInteractionsFilterList();
					}
					else
					{
						if (IsWorkbin())
						{
							RefreshCurrentBasicSearch();
						}
					}
				}
		}

		/// <summary>
		/// Resets the snapshot caches, the paging state and the fetch index to 0, sets the snapshot
		/// information line, then computes the page count and loads page 1.
		/// </summary>
		private void InitInteractionsFilterList()
		{
			HideErrorMessage();
			try
			{
				LanguageDictionary langDict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
				string resultPattern = langDict.Translate("Workbins.WorkbinsContentView.LabelObjectsRange", "Text", "{0} - {1} of {2}", typeof(string)) as string;
				string resultNbInteractionsInSnapshot = langDict.Translate("Workbins.WorkbinsContentView.LabelNbInteractionsInSnapshot", "Text", "{0} interactions in snapshot, taken at {1}", typeof(string)) as string;

				cacheWorkbinInteractionsInFilter.Clear();
				notDisplayedOpenMediaInteractions.Clear();

				Model.IndexPage = 1;
				Model.NbMaxPages = 1;
				indexNextInteractionFilterToGet = 0;

				Model.ListInteraction.Clear();
				// With no usable snapshot, the range label shows zeros. The snapshot line reports
				// 0 interactions only when a filter exists with NbInteractions 0, and is empty
				// otherwise.
				if (Model.CurrentInteractionsFilter == null
					|| Model.CurrentInteractionsFilter.InteractionsSnapshot == null
					|| !Model.CurrentInteractionsFilter.InteractionsSnapshot.SnapshotId.HasValue)
				{
					Model.SummaryFound = string.Format(resultPattern, "0", "0", "0");
					if (Model.CurrentInteractionsFilter != null && Model.CurrentInteractionsFilter.NbInteractions == 0)
						Model.SnapshotInformation = string.Format(resultNbInteractionsInSnapshot, 0, dateLastSnapshotRequest.ToString("HH:mm:ss"));
					else
						Model.SnapshotInformation = "";

					return;
				}
				Model.SnapshotInformation = string.Format(resultNbInteractionsInSnapshot, Model.CurrentInteractionsFilter.NbInteractions, dateLastSnapshotRequest.ToString("HH:mm:ss"));
				if (Model.CurrentInteractionsFilter.NbInteractions == 0)
				{
					Model.SummaryFound = string.Format(resultPattern, "0", "0", "0");
					return;
				}
				// Ceiling division: 45 interactions with a page size of 20 give quotient 2 and
				// remainder 5, so 3 pages.
				int quotient = Model.CurrentInteractionsFilter.NbInteractions / Model.PageMaxSize;
				int reste = Model.CurrentInteractionsFilter.NbInteractions % Model.PageMaxSize;
				Model.NbMaxPages = reste > 0 ? quotient + 1 : quotient;


				GetInteractionsInFilterFromIxnServer(0);
			}
			catch (Exception ex)
			{
				log.Error("Error in InitList()", ex);
			}
		}

		/// <summary>
		/// ButtonMaskRow2's Tag holds the panel state, "Visible" or "Hide", and each click toggles
		/// it.
		/// </summary>
		private void ButtonMaskRow2_Click(object sender, RoutedEventArgs e)
		{
			if (ButtonMaskRow2.Tag.ToString() == "Visible")
			{
				HiddenRegionDetailView();
			}
			else
			{
				ShowingRegionDetailView();
			}
		}

		/// <summary>
		/// Stores the search box text as LastBasicSearch, or null when it is blank or whitespace,
		/// then reruns the search. For a snapshot, the list is rebuilt only when
		/// RefreshInteractionsFilter returns true.
		/// </summary>
		private void ButtonRefresh_Click(object sender, RoutedEventArgs e)
		{
			HideActionResults();
			if (IsWorkbin())
			{
				Model.CurrentWorkbinObject.binContext[Model.CurrentWorkbinParameter].LastBasicSearch = string.IsNullOrWhiteSpace(ValueBasicSearch.Text) ? null : ValueBasicSearch.Text;
				RefreshCurrentBasicSearch();
			}
			else if (isSnapshot)
			{
				Model.CurrentInteractionsFilter.LastBasicSearch = string.IsNullOrWhiteSpace(ValueBasicSearch.Text) ? null : ValueBasicSearch.Text;
				if (RefreshInteractionsFilter(Model.CurrentInteractionsFilter))
				{
					InitInteractionsFilterList();
				}
			}
		}

		/// <summary>
		/// Hides the detail row: saves its height, lifts the limits, collapses it to 0, then pins
		/// it at 1. The view's minimum height drops to MinPanel1 and the splitter is hidden.
		/// </summary>
		private void HiddenRegionDetailView()
		{
			var window = Utils.FindParent<Window>(this);

			double height = 0;
			if (window != null) height = window.ActualHeight;

			// The Tag is set before LockHeightPanel1 runs, so that call sets the minimum height as
			// well as the maximum.
			ButtonMaskRow2.Tag = "Hide";
			//Saving the current height of row12
			oldColHeight2 = RowDefinition2.ActualHeight;
			UnlockHeightPanel1();

			ActionVisibleToPanel2(Visibility.Collapsed);
			LockHeightPanel1(1);

			MinHeight = MinSize.Height = MinPanel1;

			SplitterGrid.Visibility = Visibility.Hidden;

			// The window height is set twice, ending one unit below the height read at the start;
			// this only runs when a parent window with a non-zero height was found.
			if ((window != null) && (height != 0))
			{
				window.Height = height + 1;
				window.Height = height - 1;
			}
		}

		/// <summary>
		/// Shows the detail row again. The Tag is set to "Visible" first, so LockHeightPanel1 only
		/// caps the maximum height. The view's minimum height becomes MinPanel1 + MinPanel2, the
		/// saved height is restored, and the detail content is reset with null.
		/// </summary>
		private void ShowingRegionDetailView()
		{
			//Making workboxInteractionDetailView Visible
			ButtonMaskRow2.Tag = "Visible";

			SplitterGrid.Visibility = Visibility.Visible;

			MinHeight = MinSize.Height = MinPanel1 + MinPanel2;
			UnlockHeightPanel1();

			ActionVisibleToPanel2(Visibility.Visible);
			LockHeightPanel1(oldColHeight2);
			ShowDetailSelectedInteraction(null);
		}

		private void RootGrid_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			changeMinHeight();
		}

		/// <summary>
		/// Collects the actions the resolved IInteractionControlExtension instances offer for a
		/// workbin interaction. Returns null for a null interaction, or when ResolveAll returns
		/// null. Extensions with a non-empty SupportedMedia are asked first. The others are asked
		/// only if none of those lists the exact media type; a "*" match is called but does not
		/// count.
		/// </summary>
		private List<RequestedAction> GetRequestedInteractionActionFromWorkbin(WorkbinInteraction wbInteraction)
		{
			List<RequestedAction> requestedActions = null;
			if (wbInteraction == null) { return null; }

			var extensions = container.ResolveAll<IInteractionControlExtension>();
			if (extensions != null)
			{
				IList<IInteractionControlExtension> mediaInteractionExtensions = new List<IInteractionControlExtension>();
				IList<IInteractionControlExtension> othersInteractionExtensions = new List<IInteractionControlExtension>();

				foreach (var ext in extensions)
				{
					if ((ext.SupportedMedia != null) && (ext.SupportedMedia.Count > 0))
					{
						mediaInteractionExtensions.Add(ext);
					}
					else
					{
						othersInteractionExtensions.Add(ext);
					}
				}

				requestedActions = new List<RequestedAction>();

				// Starts from a copy of Context. Keys added later with Add must not already exist
				// in it, or Dictionary.Add throws; "parentWindow" uses the indexer and overwrites
				// instead.
				var parameters = new Dictionary<string, object>(Context as IDictionary<string, object>)
				{
					{"mediaType", wbInteraction.MediaType},
					{"mediaDirectionType", wbInteraction.Type},
					{"parentId", wbInteraction.ParentId}
				};

				// For outbound email, flags are added when RawContent marks the interaction as
				// created by a resend or inline forward of itself (the stored value equals its own
				// Id). The forward check only runs when the resend key is present.
				if (wbInteraction.MediaType == "email" && wbInteraction.Type == "Outbound")
				{
					if (wbInteraction.RawContent != null && wbInteraction.RawContent.ContainsKey("IW_EmailCreatedFromResendAction"))
					{
						var sResendEmail = wbInteraction.RawContent.GetAsString("IW_EmailCreatedFromResendAction");
						if (!string.IsNullOrEmpty(sResendEmail) && wbInteraction.Id != null && sResendEmail == wbInteraction.Id)
						{
							parameters.Add("isCreatedFromResendAction", "true");
						}

						var sForwardEmail = wbInteraction.RawContent.GetAsString("IW_EmailCreatedFromInLineForwardAction");
						if (!string.IsNullOrEmpty(sForwardEmail) && wbInteraction.Id != null && sForwardEmail == wbInteraction.Id)
						{
							parameters.Add("isCreatedFromInLineForwardAction", "true");
						}
					}
				}

				if (iwContact != null)
				{
					string emailAddressForDefaultContactDisplayName = GetInteractionEmailContactInformation();
					parameters.Add("DefaultContactDisplayName", emailAddressForDefaultContactDisplayName);
					log.Debug("[.defaultContactDisplayName.] GetRequestedInteractionActionFromWorkbin... add DefaultContactDisplayName from iwContact = " + emailAddressForDefaultContactDisplayName);
				}
				else
				{
					log.Debug("[.defaultContactDisplayName.] GetRequestedInteractionActionFromWorkbin... iwContact is null can't add DefaultContactDisplayName");
				}

				// EditableUserData describes the whole selection when more than one interaction is
				// selected, and the single interaction otherwise.
				if (selectedWbInteractionsList != null && selectedWbInteractionsList.Count > 1)
				{
					parameters.Add("EditableUserData", GetEditableUserDataInformation(selectedWbInteractionsList));
				}
				else if (wbInteraction != null)
				{
					parameters.Add("EditableUserData", GetEditableUserDataInformation(wbInteraction));
				}

				parameters.Add("WorkbinsView", this);

				if (Model.CurrentWorkbinObject != null)
					parameters.Add("workbinId", Model.CurrentWorkbinObject.cfg.getScriptName());
				if (Model.CurrentWorkbinParameter != null)
					parameters.Add("workbinParam", Model.CurrentWorkbinParameter);

				var source = PresentationSource.FromVisual(this);
				if (source != null)
				{
					parameters["parentWindow"] = source.RootVisual;
				}

				// In multiple mode each selected item gets indexed keys such as interactionId0,
				// mediaType0 and parentId0. A single interaction is passed as "interaction" and
				// "interactionId".
				var multipleInteractionMode = false;
				if (selectedWbInteractionsList != null && selectedWbInteractionsList.Count > 1)
				{
					multipleInteractionMode = true;
					parameters.Add("nbInteractions", selectedWbInteractionsList.Count);

					for (int i = 0; i < selectedWbInteractionsList.Count; i++)
					{
						parameters.Add("interactionId" + i, selectedWbInteractionsList[i].Id);
						parameters.Add("mediaType" + i, selectedWbInteractionsList[i].MediaType);
						parameters.Add("parentId" + i, selectedWbInteractionsList[i].ParentId);
					}
				}
				else
				{
					parameters.Add("interaction", wbInteraction);
					parameters.Add("interactionId", wbInteraction.Id);
				}


				bool mediaInteractionExtensionsHaveBeenFound = false;
				var toolbarExtensions = mediaInteractionExtensions;
				foreach (var toolbarExtension in toolbarExtensions)
				{
					if (toolbarExtension.SupportedMedia.Contains(wbInteraction.MediaType) || toolbarExtension.SupportedMedia.Contains("*") /*ALL MEDIA*/)
					{
						var notHandledActions = toolbarExtension.RequestActions(wbInteraction.MediaType,
																			ActionTarget.Workbin,
																			parameters);
						if (notHandledActions != null)
							requestedActions.AddRange(notHandledActions);

						if (toolbarExtension.SupportedMedia.Contains(wbInteraction.MediaType)) mediaInteractionExtensionsHaveBeenFound = true;
					}
				}

				if (!mediaInteractionExtensionsHaveBeenFound)
				{
					toolbarExtensions = othersInteractionExtensions;
					foreach (var toolbarExtension in toolbarExtensions)
					{
						var notHandledActions = toolbarExtension.RequestActions(wbInteraction.MediaType,
						                                                          ActionTarget.Workbin,
						                                                          parameters);
						if (notHandledActions != null)
							requestedActions.AddRange(notHandledActions);
					}
				}

				// Iterates over a copy so that removing from requestedActions does not break the
				// enumeration. It drops actions that are not possible, and, in multiple mode,
				// actions not allowed on several interactions.
				foreach (var requestedInteractionAction in new List<RequestedAction>(requestedActions))
				{
					if (!requestedInteractionAction.IsPossible || (multipleInteractionMode && !requestedInteractionAction.IsPossibleOnMultipleInteractions))
					{
						requestedActions.Remove(requestedInteractionAction);
					}
				}
			}

			return requestedActions;
		}
	}
}
