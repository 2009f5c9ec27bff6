/*
 * A WPF user control that lists an agent's media status items in a grid-view list, with a Forward
 * column that is added or removed at runtime. Create must run after construction: it subscribes to
 * the agent's capacity event and its place's media collection, binds the list, may drop the
 * Information column, and builds the Forward column. Destroy removes both subscriptions. Both
 * handlers move onto the UI dispatcher and then re-run DisplayForwardColumn, which also recomputes
 * MinSize. Context menus are filled by the view model when they open and emptied when they close.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Microsoft.Practices.Composite.Regions;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Tomers.WPF.Localization;
using System.Diagnostics;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus
{
	/// <summary>
	/// Interaction logic for PlaceStatusView.xaml
	/// </summary>
	public partial class PlaceStatusView : UserControl, IMyPlaceStatusView, IView, IMin, System.ComponentModel.INotifyPropertyChanged, ISortableItem
	{
		#region Private fields

		private IMediaInformationManager mediaInformationManager;
		/// <summary>
		/// Holds the Forward column created in code; null means it is not currently in the grid,
		/// and a non-null value stops it being inserted twice.
		/// </summary>
		GridViewColumn fowardColumn=null;

		#endregion

		#region Construction

		/// <summary>
		/// Model is set before InitializeComponent so XAML bindings find their data context; NaN
		/// width and height let the control size to its content.
		/// </summary>
		public PlaceStatusView(IPlaceStatusViewModel placeStatusViewModel, IMediaInformationManager mediaInformationManager)
		{
			this.mediaInformationManager = mediaInformationManager;
			Model = placeStatusViewModel;
			InitializeComponent();

			this.Width = Double.NaN;
			this.Height = Double.NaN;
		}

		/// <summary>
		/// Assigns the parameter to this menu item and, recursively, to every nested MenuItem;
		/// items that are not MenuItems, such as separators, are skipped along with anything under
		/// them.
		/// </summary>
		private void SetCommandParameter(MenuItem menu, object parameter)
		{
			menu.CommandParameter = parameter;

			if (!menu.HasItems)
			{
				return;
			}

			ItemCollection menuItems = menu.Items;
			foreach (object item in menuItems)
			{
				MenuItem subMenu = item as MenuItem;
				if (subMenu != null)
				{
					this.SetCommandParameter(subMenu, parameter);
				}
			}
		}

		#endregion

		#region Public properties

		public IPlaceStatusViewModel Model
		{
			// Yields null when DataContext holds anything other than an IPlaceStatusViewModel.
			get { return DataContext as IPlaceStatusViewModel; }
			set { DataContext = value; }
		}

		#endregion

		#region IMyPlaceStatusView Members

		public IRegionManager RegionManager { get; set; }

		/// <summary>
		/// Parameters passed outside
		/// </summary>
		public object Context { get; set; }

		/// <summary>
		/// Needs Model, Agent and Agent.Place to be non-null; the Information column is removed
		/// only here and never re-added.
		/// </summary>
		public void Create()
		{
			Model.Agent.MediaCapacityChangedEvent += Agent_MediaCapacityChangedEvent;
			Model.Agent.Place.ListOfMedia.CollectionChanged +=ListOfMedia_CollectionChanged;
			ListViewPlace.ItemsSource = Model.MediaStatusItemList;
			if(!mediaInformationManager.IsUsed)
			   HideInformationColumn();
			DisplayForwardColumn();
		}

		/// <summary>
		/// Off the UI thread, this posts itself back to the dispatcher with the same arguments and
		/// returns, so DisplayForwardColumn only runs on the dispatcher thread; with no Application
		/// the event is dropped.
		/// </summary>
		void Agent_MediaCapacityChangedEvent(object sender, EventArgs e)
		{
			if (Application.Current == null) return;
			if (Application.Current.Dispatcher != null
				&& !Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(
					System.Windows.Threading.DispatcherPriority.Normal,
					new EventHandler<EventArgs>(Agent_MediaCapacityChangedEvent), sender, new object[] { e });
				return;
			}
			DisplayForwardColumn();
		}

		/// <summary>
		/// Same dispatcher hand-off as the capacity handler, so column and size updates stay on the
		/// UI thread.
		/// </summary>
		void ListOfMedia_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (Application.Current == null) return;
			if (Application.Current.Dispatcher != null
				&& !Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(
					System.Windows.Threading.DispatcherPriority.Normal,
					new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ListOfMedia_CollectionChanged), sender, new object[] { e });
				return;
			}
			DisplayForwardColumn();
		}


		public void Destroy()
		{
			// Returns early when there is no agent, but Model itself must not be null.
			if (Model.Agent == null) return;
			Model.Agent.MediaCapacityChangedEvent -= Agent_MediaCapacityChangedEvent;
			Model.Agent.Place.ListOfMedia.CollectionChanged -= ListOfMedia_CollectionChanged;
		}
		#endregion




		#region Resolution Behavior implementation by Mode

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
		}

		#region MinSize

		private MSize _MinSize;
		/// <summary>
		/// Raises PropertyChanged on every set, even when the value is unchanged.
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

		#endregion

		/// <summary>
		/// Remove Information Column (all the gui , and not depend on the user prefered)  
		/// </summary>
		private void HideInformationColumn()
		{
			// Information is a column named in XAML; removing it a second time does nothing,
			// because Remove returns false.
			GridView gv = ListViewPlace.View as GridView;
			gv.Columns.Remove(Information);
		}

		/// <summary>
		/// Forward Column Add/Remove 
		/// </summary>
		private void DisplayForwardColumn()
		{
			GridView gv = ListViewPlace.View as GridView;
			if (Model.Agent.IsItCapableForward)
			{
				// Returning here also skips the MinSize recalculation at the end of the method.
				if (fowardColumn != null) return;
				try
				{
					//add Colummn and Context Menu for forward//	
					var col = new GridViewColumn();
					var header = new GridViewColumnHeader();
					header.HorizontalContentAlignment = HorizontalAlignment.Left;
					header.SetResourceReference(ContentTemplateProperty, "ColumnHeaderNoSort");
					// The header text is bound through LanguageContext's dictionary, so it is
					// translated again when the language changes.
					var b1 = new Binding("Dictionary");
					b1.Source = LanguageContext.Instance;
					var lc = new LanguageConverter("Windows.PlaceStatusView.ColumnForward", "Content", String.Empty);
					b1.Converter = lc;
					header.SetBinding(ContentProperty, b1);
					col.Header = header;
					var dt = new DataTemplate();
					var label = new FrameworkElementFactory(typeof(AutomatableTextBlock));
					label.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
					label.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);
					// Each cell shows the row item's Forward property, and the same binding
					// supplies the automation name.
					label.SetBinding(TextBlock.TextProperty, new Binding("Forward"));
					label.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
					label.SetValue(TextBlock.BackgroundProperty, Brushes.Transparent);
					label.SetValue(MinWidthProperty, 80.0);
					// Cells can take focus only while the accessibility visual impairment option
					// is on.
					var b2 = new Binding("AccessibilityVisualImpairmentProfile");
					b2.Source = WindowsOptions.Default;
					label.SetBinding(FocusableProperty, b2);

					label.SetBinding(AutomationProperties.NameProperty, new Binding("Forward"));

					var cm = new ContextMenu();
					cm.Opened += ContextMenuForward_Opened;
					label.SetValue(ContextMenuProperty, cm);
					// Hides the row's context menu when the item is not capable of forwarding, or
					// when that binding fails.
					var b3 = new Binding("IsCapableForward");
					b3.Converter = new BoolToVisibilityConverter();
					b3.FallbackValue = Visibility.Collapsed;
					cm.SetBinding(VisibilityProperty, b3);
					dt.VisualTree = label;
					col.CellTemplate = dt;
					// Places the column right after Status; if Status is absent, IndexOf returns
					// -1 and the column goes first.
					var i = gv.Columns.IndexOf(Status);
					fowardColumn = col;
					gv.Columns.Insert(i + 1, fowardColumn);
				}
				catch (Exception e)
				{
					// Construction errors are traced and swallowed, so Create and the event
					// handlers keep running.
					Trace.WriteLine("Issue Forward Coulumn\n" + e);
				}
			}
			else if (fowardColumn != null)
			{
				gv.Columns.Remove(fowardColumn);
				fowardColumn = null;
			}

			//Adapt Size of Window in function of the number of mediatype//
			var text = new TextBox();
			// The minimum height is (items + 2) × font size × 2, capped at 300. For example, with
			// font size 12 and 5 items, 7 × 12 × 2 = 168, giving 300×168. With 11 items, 13 × 24 =
			// 312, which is over the cap, giving 300×300.
			if (((Model.MediaStatusItemList.Count + 2) * text.FontSize * 2) < 300)
			{
				MinSize = new MSize()
				{
					Width = 300,
					Height = (Model.MediaStatusItemList.Count + 2) * text.FontSize *2
				};
			}
			else
			{
				MinSize = new MSize() {Width = 300,Height=300};
			}
		}

		/// <summary>
		/// Passes the list's selected value, not the data context of the row that was
		/// right-clicked.
		/// </summary>
		private void ContextMenuForward_Opened(object sender, RoutedEventArgs e)
		{
			if (Model != null)
				Model.SetForwardContextMenu(sender as ContextMenu, ListViewPlace.SelectedValue);
		}

		/// <summary>
		/// Unlike the Forward menu, this passes the menu's own DataContext, which is the row item.
		/// </summary>
		private void ContextMenuStatusMedia_Opened(object sender, RoutedEventArgs e)
		{
			var contextMenu = sender as ContextMenu;
			if (contextMenu != null)
			{
				if (Model != null)
					Model.SetContextMenu(sender as ContextMenu, contextMenu.DataContext);
			}
		}

		/// <summary>
		/// A fixed position of 10 among sortable items.
		/// </summary>
		public int SortIndex
		{
			get
			{
				return 10;
			}
		}

		/// <summary>
		/// Keeps the separate header ScrollViewer "HeaderSV" from the template in step with the
		/// body's horizontal scrollbar, by sending it the new offset.
		/// </summary>
		private void ScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			var sb = sender as ScrollBar;
			if (sb != null)
			{
				var sv = sb.TemplatedParent as ScrollViewer;
				if (sv != null)
				{
					var headerSV = sv.Template.FindName("HeaderSV", sv) as ScrollViewer;
					if (headerSV != null)
					{
						var sbcomm = ScrollBar.ScrollToHorizontalOffsetCommand;
						if (sbcomm.CanExecute(e.NewValue, headerSV))
							sbcomm.Execute(e.NewValue, headerSV);
					}
				}
			}
		}
		/// <summary>
		/// Removes the header viewer's own horizontal scrollbar from its grid, so only the body's
		/// scrollbar is visible and drives scrolling.
		/// </summary>
		private void HeaderSV_Loaded(object sender, RoutedEventArgs e)
		{
			var sv = sender as ScrollViewer;
			if ((sv != null) && (sv.Template != null))
			{
				var sb = sv.Template.FindName("PART_HorizontalScrollBar", sv) as ScrollBar;
				if (sb != null)
				{
					var grid = sb.Parent as Grid;
					if (grid != null)
						grid.Children.Remove(sb);
				}
			}
		}

		/// <summary>
		/// Detaches Command and CommandParameter from items that implement IWMenuItem, then clears
		/// the menu so it is rebuilt the next time it opens.
		/// </summary>
		private void ContextMenuMedia_Closed(object sender, RoutedEventArgs e)
		{
			var contextMenu = sender as ContextMenu;
			if ((contextMenu != null) && (contextMenu.Items != null))
			{
				foreach (object o in contextMenu.Items)
				{
					var mi = o as IWMenuItem;
					if (mi != null)
					{
						((MenuItem)mi).Command = null;
						((MenuItem)mi).CommandParameter = null;
					}
				}

				contextMenu.Items.Clear();
			}
		}

		#endregion

		#region LanguageDictionary

		/// <summary>
		/// The localized "pending" text, which falls back to "(pending)" when no translation
		/// exists.
		/// </summary>
		public string TextValuePending { get { return LanguageDictionary.Current.Translate("Windows.ToolbarView.ChannelState.Pending", "Text", "(pending)", typeof(string)) as string; } }

		#endregion
	}
}
