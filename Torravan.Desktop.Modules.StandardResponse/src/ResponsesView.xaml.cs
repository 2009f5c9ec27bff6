/*
 * Hosts a list of standard responses that can be shown either as a flat sortable list view or as a
 * tree list view, with quick and advanced search, an optional relevancy column and a resizable
 * detail panel. Create resolves the size manager, fills the error and attachment regions, loads
 * the view model, applies the initial Name sort and subscribes to GenericViewEvent, and Destroy
 * undoes those steps in turn. Column positions and widths go through
 * StandardResponseOptions.Default, whose GetSRLGridColumnSize is read as a position when its last
 * argument is false and as a width when it is true. Detail panel heights are kept in
 * WindowsOptions.Default as fractions of the control height and used again as star weights. The
 * view model is the DataContext, so every handler reads shared state through Model, and
 * ActionEventHandler updates that same model from events published by other views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Contacts.General;

using Torravan.Desktop.WPFCommon.Controls;
using TreeListView = Torravan.Desktop.WPFCommon.Controls.TreeListView;
using TreeListViewItem = Torravan.Desktop.WPFCommon.Controls.TreeListViewItem;
using ListViewItem = System.Windows.Controls.ListViewItem;
using MagicImage = Torravan.Desktop.WPFCommon.Controls.MagicImage;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.StandardResponse.Windows.DimSize;

using V = System.Windows.Controls;

using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Common.Editor;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Composite.Wpf.Events;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.StandardResponse
{
   /// <summary>
   /// Interaction logic for ResponsesView.xaml
   /// </summary>
   public partial class ResponsesView : UserControl, IResponsesView, INotifyPropertyChanged
   {
      /// <summary>
      /// Resolves the size manager and the event aggregator in Create and Destroy.
      /// </summary>
      private readonly IObjectContainer container;
      /// <summary>
      /// Instantiates, looks up and removes the views in the error and attachment regions.
      /// </summary>
      private readonly IViewManager viewManager;
      private readonly IViewEventManager viewEventManager;

      /// <summary>
      /// Child logger named after this view. It is created in the constructor, so every handler can
      /// log without a null check.
      /// </summary>
      private readonly ILogger log;

      /// <summary>
      /// Token returned by the GenericViewEvent subscription. Destroy passes it back to
      /// Unsubscribe, so it must stay set between Create and Destroy.
      /// </summary>
      private SubscriptionToken subscriptionTokenActionEventHandler = null;

      /// <summary>
      /// Header that carries the current sort arrow. A second click on this same header flips the
      /// direction instead of starting again at ascending, and the arrow is cleared from it when
      /// another header takes over.
      /// </summary>
      private System.Windows.Controls.GridViewColumnHeader _responsesListViewlastHeaderClicked = null;
      /// <summary>
      /// Direction of the last sort. It is read only when the same header is clicked again, to pick
      /// the opposite direction.
      /// </summary>
      private ListSortDirection _responsesListViewlastDirection = ListSortDirection.Ascending;

      /// <summary>
      /// Relevancy column for the flat list. It is built in code rather than in XAML, so it can be
      /// inserted into and removed from the GridView columns as the selected view changes.
      /// </summary>
      private GridViewColumn relevancyGVListViewColumn;
      /// <summary>
      /// Stored position of the list relevancy column. -1 means none is known, and then
      /// addRelevancyColumn falls back to position 1.
      /// </summary>
      private int relevancyGVListViewColumnIndex = -1;

      /// <summary>
      /// Relevancy column for the tree mode. It is added to the "gvcc" resource collection rather
      /// than to the list's GridView.
      /// </summary>
      private GridViewColumn relevancyGVTreeViewColumn;
      /// <summary>
      /// Stored position of the tree relevancy column. It follows the same -1 rule as the list
      /// index.
      /// </summary>
      private int relevancyGVTreeViewColumnIndex = -1;
      
      /// <summary>
      /// Fixed culture used to parse relevancy strings from SuggestedResponsesLoaded. A value such
      /// as "0.75" then parses the same way whatever the user's regional settings are.
      /// </summary>
      private CultureInfo classificationCulture;
      /// <summary>
      /// Number style for the same parsing. It allows surrounding spaces, a sign, a decimal point,
      /// thousands separators and a currency symbol, so " 1,234.5 " parses to 1234.5.
      /// </summary>
      private NumberStyles classificationStyle;

      /// <summary>
      /// True while the grid splitter holds mouse capture. LostMouseCapture uses it to lock the
      /// detail row height only after a drag that began with GotMouseCapture.
      /// </summary>
      private bool MoveSplitterGrid;

      /// <summary>
      /// Initializes a new instance of the <see cref="ResponsesView"/> class.
      /// </summary>
      /// <param name="viewModel">The view model.</param>
      public ResponsesView(IResponsesViewModel viewModel, IObjectContainer container, IViewManager viewManager, IViewEventManager viewEventManager, ILogger log)
      {
         // The setter stores the model as DataContext. It runs before InitializeComponent, so XAML
         // bindings find the model from the start.
         this.Model = viewModel;
         // Gives the view model a back reference to this view.
         this.Model.View = this;
         this.container = container;
         this.viewManager = viewManager;
         this.viewEventManager = viewEventManager;

         this.log = log.CreateChildLogger("ResponsesView");
         this.log.Debug("ResponsesView()");

         // en-US is fixed here so that relevancy parsing in ActionEventHandler does not depend on
         // the current thread culture.
         this.classificationCulture = CultureInfo.CreateSpecificCulture("en-US");
         classificationStyle = NumberStyles.AllowLeadingWhite
                               | NumberStyles.AllowTrailingWhite
                               | NumberStyles.AllowLeadingSign
                               | NumberStyles.AllowTrailingSign
                               | NumberStyles.AllowDecimalPoint
                               | NumberStyles.AllowThousands
                               | NumberStyles.AllowCurrencySymbol;

         // Builds the XAML tree. The named elements used below, such as responsesListView and the
         // grid rows, exist only after this call.
         InitializeComponent();
         
         // Takes the Width and Height as they stand right after InitializeComponent and keeps them
         // as the minimum size. This has to happen before the next two lines clear them.
         this.MinSize = new MSize
                        {
                           Width = this.Width,
                           Height = this.Height
                        };

         // Setting both sizes to NaN lets the control stretch to its host instead of keeping a
         // fixed size.
         this.Width = double.NaN;
         this.Height = double.NaN;

         // Only empty columns are made here. Their headers, cell templates and widths are set by
         // createGVColumn during Create, because those need the model's TreeViewMode and the
         // translations.
         this.relevancyGVListViewColumn = new GridViewColumn();
         this.relevancyGVTreeViewColumn = new GridViewColumn();
      }

      #region IResponsesView Members

      /// <summary>
      /// Gets or sets the view model.
      /// </summary>
      /// <value>The model.</value>
      public IResponsesViewModel Model
      {
         // Returns null when DataContext holds anything that is not an IResponsesViewModel, and
         // also after Destroy has set the model to null. The handlers check for that.
         get { return this.DataContext as IResponsesViewModel; }
         set { this.DataContext = value; }
      }

      /// <summary>
      /// Minimum size offered to the host for binding. Only assigning the whole MSize raises
      /// PropertyChanged; the Loaded handler changes its Width and Height in place, which does not
      /// go through this setter.
      /// </summary>
      public MSize MinSize
      {
         get { return _MinSize; }
         set
         {
            _MinSize = value;
            this.OnPropertyChanged("MinSize");
         }
      }
      MSize _MinSize;

      public IStandardResponseSizeManager StandardResponseSizeManager
      {
         // The getter casts the stored value to the concrete StandardResponseSizeManager class,
         // although the setter accepts any IStandardResponseSizeManager.
         get { return (StandardResponseSizeManager) GetValue(StandardResponseSizeManagerProperty); }
         set
         {
            // Stores the value in a dependency property so XAML can bind to it, and also raises
            // PropertyChanged for bindings that use INotifyPropertyChanged.
            SetValue(StandardResponseSizeManagerProperty, value);
            OnPropertyChanged("StandardResponseSizeManager");
         }
      }
      /// <summary>
      /// Registers the dependency property with no default value or metadata, so it stays null
      /// until Create assigns it.
      /// </summary>
      private static DependencyProperty StandardResponseSizeManagerProperty = DependencyProperty.Register("StandardResponseSizeManager", typeof(IStandardResponseSizeManager), typeof(ResponsesView));

      #endregion

      #region Implementation of IView

      /// <summary>
      /// Gets or sets the context.
      /// </summary>
      /// <value>The context.</value>
      public object Context { get; set; }

      /// <summary>
      /// Called when [create].
      /// </summary>
      public void Create()
      {
         // Watching the list view's column collection lets Columns_CollectionChanged save the new
         // order when the user drags a header to another place.
         GridView gridView = this.responsesListView.View as GridView;
         gridView.Columns.CollectionChanged += new NotifyCollectionChangedEventHandler(Columns_CollectionChanged);

         // The size manager is resolved and started with these arguments before the delta border
         // values are set on it. Loaded later copies its MinSize, so it has to be assigned here
         // first.
         this.StandardResponseSizeManager = container.Resolve<IStandardResponseSizeManager>();
         this.StandardResponseSizeManager.Init(350, 400);

         this.StandardResponseSizeManager.DeltaMainBorder.Width = 20;
         this.StandardResponseSizeManager.DeltaMainBorder.Height = 59;

         // retrieve case parameter
         Model.Case = (this.Context as IDictionary<string, object>).TryGetValue("Case") as ICase;

         // init ResponsesErrorRegion
         viewManager.InstantiateViewsInRegion(this, "ResponsesErrorRegion");
         // Passes the error view's model to the view model and sets its alert section to
         // "Responses", so that alerts raised for this view are shown in this region.
         ILastAlertErrorView aResponsesErrorView = viewManager.GetViewInRegion(this, "ResponsesErrorRegion", "ResponsesErrorView") as ILastAlertErrorView;
         if (aResponsesErrorView != null)
         {
            Model.LastAlertErrorViewModel = aResponsesErrorView.Model;
            Model.LastAlertErrorViewModel.AlertSection = "Responses";
         }

         // init ResponseAttachmentsContentControlRegion
         viewManager.InstantiateViewsInRegion(this, "ResponseAttachmentsContentControlRegion");
         // The attachment view shows the selected response's attachments read-only. Files can be
         // dragged out as copies, but nothing can be dropped in, and dragged files are staged in
         // the model's temp folder.
         IAttachmentView view = viewManager.GetViewInRegion(this, "ResponseAttachmentsContentControlRegion", "ResponseAttachmentsContentControlView") as IAttachmentView;
         if (view != null)
         {
            view.Model.ListAttachmentGraphic = Model.DetailAttachments;
            view.AttributDragDrop.AllowDrag = DragDropEffects.Copy;
            view.AttributDragDrop.AllowDrop = DragDropEffects.None;
            view.AttributDragDrop.ReadOnly = true;
            view.AttributDragDrop.TempFolder = Model.DetailAttachmentsTempFolder;
         }

         // Load runs before the ResponsesItems collection is read and subscribed to.
         // ResponsesItems_CollectionChanged therefore resizes columns for changes made after
         // loading.
         this.Model.Load();
         this.Model.ResponsesItems.CollectionChanged += ResponsesItems_CollectionChanged;

         // Starting sort is Name ascending. The lines below put the up arrow on the first column
         // and record that column as last clicked, so a first click on it switches to descending.
         this.Sort("Name", ListSortDirection.Ascending);
         // Code added to showing arrow in the listview header
         DataTemplate headerTemplate = this.responsesListView.FindResource("HeaderTemplateArrowUp") as DataTemplate;
         gridView = this.responsesListView.View as GridView;
         // The header is taken as a GridViewColumnHeader. When the column's header is plain
         // content, this is null and the first click on that column starts again at ascending.
         var firstHeader = gridView.Columns[0].Header as System.Windows.Controls.GridViewColumnHeader;
         gridView.Columns[0].HeaderTemplate = headerTemplate;
         this._responsesListViewlastHeaderClicked = firstHeader;
         this._responsesListViewlastDirection = ListSortDirection.Ascending;
         
         // Fills the detail editor for whatever the model selected during Load.
         UpdateResponseDetailContent();

         //Visibility for Details panel
         if (StandardResponseOptions.Default.VisibilityDetailsPanel == "Visible")
         {
            // Reads the saved visibility setting. Any value other than "Visible" hides the detail
            // panel.
            this.ShowDetail();
         }
         else
         {
            this.HideDetail();
         }


         // The "gvcc" resource holds the tree mode's columns, and the list mode uses the
         // GridView's own columns. Only the collection for the current mode is resized and
         // reordered here.
         GridViewColumnCollection activeGVCC = (GridViewColumnCollection)this.FindResource("gvcc");
         if (!this.Model.TreeViewMode)
         {
            activeGVCC = gridView.Columns;
         }
         foreach (GridViewColumn column in activeGVCC)
         {
            ResizeGridViewColumn(column);
         }

         // Subscribe to publish events from other views
         subscriptionTokenActionEventHandler = container.
               Resolve<IEventAggregator>().
               GetEvent<GenericViewEvent>().
               Subscribe(
               ActionEventHandler,
               ThreadOption.UIThread,
               true);

         // The handler raises a "no UCS connection" alert each time the view becomes visible.
         // Destroy detaches it again.
         this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(SRL_IsVisibleChanged);

         // to create relevancy column
         this.createGVColumn();

         // Applies the saved column order only after createGVColumn has filled in the relevancy
         // headers and their stored positions.
         ReorderCollectionGVCC(activeGVCC, Model.TreeViewMode);
      }

      /// <summary>
      /// When a tree column is dragged to a new place, each column in the collection is resized and
      /// its current position, header text and width are saved with the tree flag set to true.
      /// </summary>
      private void gvccTreeView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
          if (e.Action.Equals(NotifyCollectionChangedAction.Move))
          {
              var gvcc = sender as GridViewColumnCollection;
              // A null sender or an empty collection gives nothing to save.
              if (gvcc == null || gvcc.Count == 0)
              {
                  return;
              }

              foreach (GridViewColumn column in gvcc)
              {
                  ResizeGridViewColumn(column);
                  // The index passed here is the column's position after the move, and it is read
                  // back later by ReorderCollectionGVCC.
                  UpdateColumnSize(gvcc.IndexOf(column), ((GridViewColumnHeader)column.Header).Content.ToString(),
                                System.Convert.ToInt32(column.ActualWidth), true);
              }
          }
      }

      /// <summary>
      /// Puts the columns in their stored order. Each column is inserted into a temporary list at
      /// its stored position, or appended when that position is negative or past the end. For
      /// example, columns A, B, C stored at 2, 0, 1 give [A], then [B, A], then [B, C, A]. The
      /// collection is rebuilt only when some column's stored position differs from its current
      /// one.
      /// </summary>
      private void ReorderCollectionGVCC(GridViewColumnCollection cols, bool isTree)
      {
          // An empty collection has nothing to reorder and would otherwise be cleared and rebuilt
          // for nothing.
          if (cols.Count == 0)
          {
              return;
          }

          bool requireReOrdering = false;
          System.Collections.Generic.List<GridViewColumn> temp = new System.Collections.Generic.List<GridViewColumn>();
          int colSize;

          foreach (GridViewColumn gvc in cols)
          {
              // With false as the last argument, the stored value is read as a position, and it is
              // looked up by the header's displayed text.
              colSize = StandardResponseOptions.Default.GetSRLGridColumnSize(((GridViewColumnHeader)gvc.Header).Content.ToString(), isTree, false);
              if (colSize != cols.IndexOf(gvc))
              {
                  requireReOrdering = true;
              }
              
              // Stored positions past the current temp size are appended instead. This keeps
              // Insert within range while the list is still being filled.
              if (colSize < 0 || colSize > temp.Count)
              {
                  temp.Add(gvc); // to the end
              }
              else
              {
                  temp.Insert(colSize, gvc); // insert at the right place
              }

          }

          // Skips the rebuild when every column already sits at its stored position, so no
          // collection notifications are raised.
          if (!requireReOrdering)
          {
              return;
          }

          // Clear and Add raise Reset and Add notifications, not Move. The Move-only handlers
          // therefore do not save sizes again during this rebuild.
          cols.Clear();
          for (int i = 0; i < temp.Count; i++)
          {
              cols.Add(temp[i]);
          }
      }

      /// <summary>
      /// Called when [destroy].
      /// </summary>
      public void Destroy()
      {
         // Undoes Create in roughly reverse order. The event subscriptions are removed before the
         // model is unloaded and set to null, so later handlers do not reach a cleared model.
         GridView gridView = this.responsesListView.View as GridView;
         // Removing a newly built delegate works because delegates compare equal by target and
         // method.
         gridView.Columns.CollectionChanged -= new NotifyCollectionChangedEventHandler(Columns_CollectionChanged);

         // Must run while Model is still set, because Model is cleared at the end of this method.
         this.Model.ResponsesItems.CollectionChanged -= ResponsesItems_CollectionChanged;

         // Un-subscribe from publishing events from other views
         container.Resolve<IEventAggregator>().
               GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);

         this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(SRL_IsVisibleChanged);

         Model.Unload();

         // Releases the detail editor. UpdateResponseDetailContent must not be called after this.
         detailRichTextBox.Dispose();

         // clean ResponsesErrorView
         viewManager.RemoveAllViewsInRegion(this, "ResponsesErrorRegion");

         // clean ResponseAttachmentsContentControlView
         viewManager.RemoveAllViewsInRegion(this, "ResponseAttachmentsContentControlRegion");

         // Clearing the case first lets the model drop its reference. Setting Model to null then
         // empties DataContext, and the Model getter returns null from then on.
         this.Model.Case = null;
         this.Model = null;
      }

      /// <summary>
      /// Shows the selected response in the detail editor, as HTML when the model flags HTML
      /// content and as plain text otherwise.
      /// </summary>
      public void UpdateResponseDetailContent()
      {
         if (this.Model.SelectedResponseContainsHtml)
         {
             detailRichTextBox.Format = EditorType.HTML;

            try
            {
               // If the editor fails to load the HTML, the catch block logs the error and shows
               // the same content again as plain text, so the panel is never left empty because of
               // a bad markup error.
               detailRichTextBox.SetHTML(this.Model.SelectedResponseTextContent);
            }
            catch (Exception e)
            {
               log.ErrorFormat("Error when displayin HTML content of SRL : {0}", e.Message);
               detailRichTextBox.Format = EditorType.Text;
               detailRichTextBox.SetText(this.Model.SelectedResponseTextContent);
            }
         }
         else
         {
             detailRichTextBox.Format = EditorType.Text;
             detailRichTextBox.SetText(this.Model.SelectedResponseTextContent);
         }

      }

      /// <summary>
      /// Saves the list and detail row heights as fractions of the whole control height. For
      /// example, rows of 300 and 150 in a 600-high control are saved as 0.5 and 0.25. Nothing is
      /// saved while the detail row has no height, and any exception is ignored.
      /// </summary>
      public void SaveDetailsHeight()
      {
         try
         {
            // A zero actual height means the detail panel is collapsed. Saving then would
            // overwrite the stored size with zero.
            if (rowDefResponseDetail.ActualHeight != 0)
            {
              WindowsOptions.Default.SRLListPanelHeight = CalculateHeight(Row5.ActualHeight, this.ActualHeight);
              WindowsOptions.Default.SRLDetailsPanelHeight = CalculateHeight(rowDefResponseDetail.ActualHeight, this.ActualHeight);
            }
         }
         catch (Exception)
         {
         }
      }

      #endregion

      #region Splitter Grid methods

      /// <summary>
      /// At the start of a splitter drag, the rows are switched to proportional sizing so both can
      /// change, unless the detail row's Height value is zero.
      /// </summary>
      void SplitterGrid_GotMouseCapture(object sender, RoutedEventArgs e)
      {
         MoveSplitterGrid = true;
         if (rowDefResponseDetail.Height.Value != 0)
            UnlockHeightPanel1();
      }

      /// <summary>
      /// After a drag, the detail row is fixed at its new pixel height and the proportions are
      /// saved.
      /// </summary>
      void SplitterGrid_LostMouseCapture(object sender, RoutedEventArgs e)
      {
         if (MoveSplitterGrid)
         {
            MoveSplitterGrid = false;
            LockHeightPanel1(rowDefResponseDetail.ActualHeight);
         }

         if (rowDefResponseDetail.Height.Value != 0)
            SaveDetailsHeight();
      }

      /// <summary>
      /// Setting MinHeight and MaxHeight to the same value pins the detail row at that height when
      /// the grid is resized, until UnlockHeightPanel1 releases it.
      /// </summary>
      private void LockHeightPanel1(double oldColHeight1)
      {
         rowDefResponseDetail.MinHeight = oldColHeight1;
         rowDefResponseDetail.MaxHeight = oldColHeight1;
      }

      /// <summary>
      /// Turns the current pixel heights of both rows into star weights, so the ratio between them
      /// is kept while the splitter moves. For example, 300 and 150 become 300* and 150*, a 2:1
      /// split. The detail row may then grow freely but never drop below 150.
      /// </summary>
      private void UnlockHeightPanel1()
      {
         double row5Height = Row5.ActualHeight;
         double responseDetailHeight = rowDefResponseDetail.ActualHeight;

         Row5.Height = new GridLength(row5Height, GridUnitType.Star);
         rowDefResponseDetail.MinHeight = 150;
         rowDefResponseDetail.MaxHeight = double.PositiveInfinity;
         rowDefResponseDetail.Height = new GridLength(responseDetailHeight, GridUnitType.Star);
      }

      /// <summary>
      /// Applies the stored fractions as star weights, but only while the detail panel is shown. A
      /// zero stored value, as before anything has been saved, falls back to 0.6 for the list and
      /// 0.3 for the detail. Star weights are relative, so the two values need not add up to 1.
      /// Exceptions are ignored.
      /// </summary>
      public void RestoreDetailsHeight()
      {
         try
         {
            if (Model.DetailShown)
            {
               double listHeight = WindowsOptions.Default.SRLListPanelHeight;
               double detailHeight = WindowsOptions.Default.SRLDetailsPanelHeight;
               // Use default value when no height is stored
               if (listHeight == 0)
                  listHeight = 0.6;
               if (detailHeight == 0)
                  detailHeight = 0.3;

               Row5.Height = new GridLength(listHeight, GridUnitType.Star);
               rowDefResponseDetail.Height = new GridLength(detailHeight, GridUnitType.Star);
            }
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Dividing both heights by 100 cancels out, so the result is rowHeight / thisHeight rounded
      /// to two decimals with midpoints away from zero. For example, 250 / 600 = 0.4166… gives
      /// 0.42. Since these are doubles, a zero thisHeight gives Infinity or NaN rather than an
      /// exception.
      /// </summary>
      public double CalculateHeight(double rowHeight, double thisHeight)
      {
         double newvalue = 0.5;
         newvalue = (rowHeight / 100) / (thisHeight / 100);
         newvalue = Math.Round(newvalue, 2, MidpointRounding.AwayFromZero);
         return newvalue;
      }
      #endregion

      #region User Interface Event Handler

      /// <summary>
      /// Relies on Create having set StandardResponseSizeManager already, since its MinSize is
      /// copied here before the stored panel heights are restored.
      /// </summary>
      private void myResponsesView_Loaded(object sender, RoutedEventArgs e)
      {
         Model.CheckUCSConnection();

         this.MinSize.Width = this.StandardResponseSizeManager.MinSize.Width;
         this.MinSize.Height = this.StandardResponseSizeManager.MinSize.Height;

         RestoreDetailsHeight();
      }

      /// <summary>
      /// Saves the panel proportions whenever the view leaves the visual tree.
      /// </summary>
      private void myResponsesView_Unloaded(object sender, RoutedEventArgs e)
      {
         this.SaveDetailsHeight();
      }

      /// <summary>
      /// Changing the search type makes the box search the current text again.
      /// </summary>
      private void searchTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         this.EnableSearchWithSameText();
      }

      private void searchedStringTextBox_Clear(object sender, RoutedEventArgs e)
      {
         // Clearing sets the model's search string to empty, not null.
         this.Model.SearchedString = "";
      }

      /// <summary>
      /// A new search text is given to the model through SearchedString. When the text is
      /// unchanged, or the sender is not a SearchTextBox, the list is reloaded with
      /// LoadSRLItems(null), so pressing search again still refreshes the results. The wait cursor
      /// is shown while this runs.
      /// </summary>
      private void searchedStringTextBox_Search(object sender, RoutedEventArgs e)
      {
         this.Cursor = Cursors.Wait;
         SearchTextBox searchTextBox = sender as SearchTextBox;

         // if the search string is not the same as the previous one
         if (searchTextBox != null && string.Compare(this.Model.SearchedString, searchTextBox.Text) != 0)
         {
            this.Model.SearchedString = searchTextBox.Text;
         }
         else
         {
            this.Model.LoadSRLItems(null);
         }

         this.Cursor = Cursors.Arrow;
      }

      private void advancedSearchToggleButton_Click(object sender, RoutedEventArgs e)
      {
         // Sets the model's advanced search flag, shows or hides the advanced options, and swaps
         // the tooltip between its hide and show texts.
         if (this.advancedSearchToggleButton.IsChecked.Value)
         {
            this.Model.AdvanceSearch = true;
            this.advanceSearchGrid.Visibility = Visibility.Visible;
            this.advancedSearchToggleButton.ToolTip = LanguageDictionary.Current.Translate<string>("StandardResponse.ResponsesView.TooltipToggleHideButtonAdvancedSearch", "ToolTip");
         }
         else
         {
            this.Model.AdvanceSearch = false;
            this.advanceSearchGrid.Visibility = Visibility.Collapsed;
            this.advancedSearchToggleButton.ToolTip = LanguageDictionary.Current.Translate<string>("StandardResponse.ResponsesView.TooltipToggleShowButtonAdvancedSearch", "ToolTip");
         }

         // When the advanced options are exactly Name plus Body, they match the quick search. In
         // that case the search is not triggered again.
         if (!this.AdvanceSearchOptionsSameAsQuickSearch())
         {
            this.EnableSearchWithSameText();
         }
      }

      private void advanceSearchOption_Changed(object sender, RoutedEventArgs e)
      {
         this.EnableSearchWithSameText();
      }

      private void selectedViewComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         // The selection can change before the model or the list view are available. Without both
         // of these guards, the code below would fail.
         if (this.Model == null)
         {
            return;
         }

         if (this.responsesListView == null)
         {
            return;
         }

         GridView gridView = this.responsesListView.View as GridView;
         GridViewColumnCollection activeGVCC = (GridViewColumnCollection)this.FindResource("gvcc");

         // The target collection, relevancy column and stored index all depend on the mode: the
         // GridView columns for the list, and the "gvcc" resource for the tree.
         GridViewColumnCollection activeGVColumns = null;
         GridViewColumn relevancyGVColum = null;
         int relevancyColumnIndex = -1;
         if (!this.Model.TreeViewMode)
         {
            activeGVColumns = gridView.Columns;
            relevancyGVColum = this.relevancyGVListViewColumn;
            relevancyColumnIndex = this.relevancyGVListViewColumnIndex;
         }
         else
         {
            activeGVColumns = activeGVCC;
            relevancyGVColum = this.relevancyGVTreeViewColumn;
            relevancyColumnIndex = this.relevancyGVTreeViewColumnIndex;
         }

         // The third view choice is treated as the relevancy view. With fewer than three choices,
         // or any other selection, the relevancy column is removed from the active columns.
         if ((this.Model.ViewChoices.Length < 3) || (!this.Model.SelectedView.Equals(this.Model.ViewChoices[2])))
         {
            if ((activeGVColumns != null) && (activeGVColumns.Count > 0))
            {
               this.removeRelevancyColumn(activeGVColumns, relevancyGVColum, relevancyColumnIndex);
            }
         }
         else
         {
            if (activeGVColumns != null)
            {
               this.addRelevancyColumn(activeGVColumns, relevancyGVColum, relevancyColumnIndex);
            }
         }

         // Columns are resized after the relevancy column is added or removed, so that auto-width
         // columns measure again.
         foreach (GridViewColumn column in activeGVColumns)
         {
            ResizeGridViewColumn(column);
         }

         if (!this.Model.TreeViewMode)
         {
            // In list mode, the relevancy view sorts by Relevancy descending with a down arrow on
            // the relevancy header. Any other view goes back to Name ascending with an up arrow on
            // the first column. The tree mode only reorders its columns.
            if ((this.Model.ViewChoices.Length >= 3) && (this.Model.SelectedView.Equals(this.Model.ViewChoices[2])))
            {
               this.Sort("Relevancy", ListSortDirection.Descending);

               DataTemplate headerTemplate = this.responsesListView.FindResource("HeaderTemplateArrowDown") as DataTemplate;
               this.relevancyGVListViewColumn.HeaderTemplate = headerTemplate;
               // The old arrow is cleared unless the old header is the relevancy header itself, or
               // its column is no longer attached.
               if (this._responsesListViewlastHeaderClicked != null &&
                   this._responsesListViewlastHeaderClicked != this.relevancyGVListViewColumn.Header as GridViewColumnHeader &&
                   this._responsesListViewlastHeaderClicked.Column != null)
               {
                  this._responsesListViewlastHeaderClicked.Column.HeaderTemplate = null;
               }
               this._responsesListViewlastHeaderClicked = this.relevancyGVListViewColumn.Header as GridViewColumnHeader;
               this._responsesListViewlastDirection = ListSortDirection.Descending;
            }
            else
            {
               this.Sort("Name", ListSortDirection.Ascending);

               if (this._responsesListViewlastHeaderClicked != null &&
                   this._responsesListViewlastHeaderClicked != this.relevancyGVListViewColumn.Header as GridViewColumnHeader &&
                   this._responsesListViewlastHeaderClicked.Column != null)
               {
                  this._responsesListViewlastHeaderClicked.Column.HeaderTemplate = null;
               }
               DataTemplate headerTemplate = this.responsesListView.FindResource("HeaderTemplateArrowUp") as DataTemplate;
               GridView currentGridView = this.responsesListView.View as GridView;
               // The first column is taken as the Name column, matching the initial sort set up in
               // Create.
               var firstHeader = currentGridView.Columns[0].Header as System.Windows.Controls.GridViewColumnHeader;
               currentGridView.Columns[0].HeaderTemplate = headerTemplate;
               this._responsesListViewlastHeaderClicked = firstHeader;
               this._responsesListViewlastDirection = ListSortDirection.Ascending;
            }
         }
         else
         {
            if ((activeGVColumns != null) && (activeGVColumns.Count > 0))
            {
               this.ReorderCollectionGVCC(activeGVColumns, this.Model.TreeViewMode);
            }
         }
      }

      private void addToFavoritesButton_Click(object sender, RoutedEventArgs e)
      {
         // Favorites are handled entirely in the view model; the view only passes the click on.
         this.Model.AddToFavorites();
      }

      private void removeFromFavoritesButton_Click(object sender, RoutedEventArgs e)
      {
         this.Model.RemoveFromFavorites();
      }

      private void insertResponseItem_DoubleClick(object sender, RoutedEventArgs e)
      {
         // A double-click inserts only when the model allows insertion. The context menu path
         // below calls the insert directly, without this check.
         if (this.Model.InsertResponseEnabled)
         {
            this.insertResponseButton_Click(sender, e);
         }
      }

      private void insertResponseContextMenu_Click(object sender, RoutedEventArgs e)
      {
         this.insertResponseButton_Click(sender, e);
      }

      //When right click is pressed on an already selected item, it isn't seen as selected.
      //So this mouseDown event handler is added to fix it
      private void OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
      {
         // Selecting the tree item under the pointer before the context menu opens makes the menu
         // act on that item. Marking the event handled stops further handling of this press.
         TreeViewItem treeViewItem = VisualUpwardSearch(e.OriginalSource as DependencyObject);
         if (treeViewItem != null)
         {
            treeViewItem.IsSelected = true;
            e.Handled = true;
         }
      }

      /// <summary>
      /// Walks up the visual parents until it meets a TreeViewItem or runs out of parents. It
      /// returns null when the source is not inside an item.
      /// </summary>
      static TreeViewItem VisualUpwardSearch(DependencyObject source)
      {
         while (source != null && !(source is TreeViewItem))
         {
            source = VisualTreeHelper.GetParent(source);
         }
         return source as TreeViewItem;
      }


      /// <summary>
      /// Sends the selected response to the interaction chosen by the model. Nothing is sent when
      /// there is no target interaction or no parameters. The text, structured text, attachments,
      /// subject, name and id are published in that fixed order in a GenericEvent for
      /// "ContainerView", and the receiver reads them by position. Usage is recorded only after
      /// publishing.
      /// </summary>
      private void insertResponseButton_Click(object sender, RoutedEventArgs e)
      {
         string interactionId = this.Model.GetInteractionIdWhereToInsertResponse();
         if (string.IsNullOrEmpty(interactionId))
         {
            this.log.Debug("ResponsesView::insertResponseButton_Click... no interaction where to insert standard response! ");
            return;
         }

         // The dictionary is built for this target interaction id. A null result means there is no
         // selected response to insert.
         Dictionary<string, object> srParameters = this.Model.GetStandardResponseParametersToInsert(interactionId);

         if (srParameters == null)
         {
            this.log.Debug("ResponsesView::insertResponseButton_Click... ERROR : Model.GetSelectedStandardResponse() returns NULL ");
            return;
         }


         this.log.Debug("ResponsesView::insertResponseButton_Click... Publish GenericEvent InsertStandardResponse with TargetId = " + interactionId);
         container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(new GenericEvent
         {
            SourceId = null,
            Target = "ContainerView",
            TargetId = interactionId,
            Action = new GenericAction[]
                    {
                       new GenericAction{
                          Action = "InsertStandardResponse",
                          Parameters = new object[]
                          {
                             srParameters.TryGetValue("text") as string,
                             srParameters.TryGetValue("structuredText") as string,
                             srParameters.TryGetValue("attachments") as Dictionary<string, object>[],
                              srParameters.TryGetValue("subject") as string,
                              srParameters.TryGetValue("StandardResponceName") as string,
                              srParameters.TryGetValue("StandardResponceId") as string


                          }
                       }
                    }
         });

         this.Model.AddStdResponseUsage();
      }

      #endregion

      #region User Interface Event Handling for the Horizontal ToolBar

      /// <summary>
      /// Flips between list and tree modes. Before leaving the list, the selected item's parent is
      /// expanded and the item is marked selected, so the tree shows it. On return to the list, the
      /// tree's selection is carried over and scrolled into view.
      /// </summary>
      private void viewModeToolBarButton_Click(object sender, RoutedEventArgs e)
      {
         if (!this.Model.TreeViewMode && this.responsesListView.SelectedItem != null)
         {
            ISRLItemViewModel itemViewModel = this.responsesListView.SelectedItem as ISRLItemViewModel;
            if (itemViewModel != null)
            {
               itemViewModel.ExpandParent();
               itemViewModel.IsSelected = true;
            }
         }
         this.Model.TreeViewMode = !this.Model.TreeViewMode;
         if (!this.Model.TreeViewMode)
         {
            // Back in list mode under the relevancy view, every header arrow is cleared and the
            // list is sorted by Relevancy descending, with the down arrow on the relevancy header.
            if ((this.Model.ViewChoices.Length >= 3) && (this.Model.SelectedView.Equals(this.Model.ViewChoices[2])))
            {  /* RELEVANCY */
               GridView currentGridView = this.responsesListView.View as GridView;
               if (this._responsesListViewlastHeaderClicked != null &&
                   this._responsesListViewlastHeaderClicked != this.relevancyGVListViewColumn.Header as GridViewColumnHeader &&
                   this._responsesListViewlastHeaderClicked.Column != null)
               {
                  this._responsesListViewlastHeaderClicked.Column.HeaderTemplate = null;
               }
               foreach (GridViewColumn gvc in currentGridView.Columns)
               {
                  gvc.HeaderTemplate = null;
               }

               this.Sort("Relevancy", ListSortDirection.Descending);
               DataTemplate headerTemplate = this.responsesListView.FindResource("HeaderTemplateArrowDown") as DataTemplate;

               this.relevancyGVListViewColumn.HeaderTemplate = headerTemplate;
               this._responsesListViewlastHeaderClicked = this.relevancyGVListViewColumn.Header as GridViewColumnHeader;
               this._responsesListViewlastDirection = ListSortDirection.Descending;
            }
            if (this.responsesTreeView.SelectedItem != null)
            {
               this.responsesListView.SelectedItem = this.responsesTreeView.SelectedItem;
            }
            if (this.responsesListView.SelectedItem != null)
            {
               this.responsesListView.ScrollIntoView(this.responsesListView.SelectedItem);
            }
         }

         // From here on, the columns for the new mode are picked just as in
         // selectedViewComboBox_SelectionChanged.
         GridView gridView = this.responsesListView.View as GridView;
         GridViewColumnCollection activeGVCC = (GridViewColumnCollection)this.FindResource("gvcc");
         GridViewColumnCollection activeGVColumns = null;
         GridViewColumn relevancyGVColum = null;
         int relevancyColumnIndex = -1;
         if (!this.Model.TreeViewMode)
         {
            activeGVColumns = gridView.Columns;
            relevancyGVColum = this.relevancyGVListViewColumn;
            relevancyColumnIndex = this.relevancyGVListViewColumnIndex;
         }
         else
         {
            activeGVColumns = activeGVCC;
            relevancyGVColum = this.relevancyGVTreeViewColumn;
            relevancyColumnIndex = this.relevancyGVTreeViewColumnIndex;
         }

         // This branch compares SelectedView with the literal "Suggested Responses" rather than
         // with ViewChoices[2]. The relevancy column is added only when that text matches.
         if (!this.Model.SelectedView.Equals("Suggested Responses"))
         {
            if ((activeGVColumns != null) && (activeGVColumns.Count > 0))
            {
               this.removeRelevancyColumn(activeGVColumns, relevancyGVColum, relevancyColumnIndex);
            }
         }
         else
         {
            if (activeGVColumns != null)
            {
               this.addRelevancyColumn(activeGVColumns, relevancyGVColum, relevancyColumnIndex);
            }
         }
         // The stored order is applied after the relevancy column has been added or removed, and
         // the columns are then resized.
         if ((activeGVColumns != null) && (activeGVColumns.Count > 0))
         {
            this.ReorderCollectionGVCC(activeGVColumns, this.Model.TreeViewMode);
         }

         foreach (GridViewColumn column in activeGVColumns)
         {
            ResizeGridViewColumn(column);
         }
      }

      #endregion

      #region User Interface Event Handling for DetailPanel

      private void ResponsesView_SizeChanged(object sender, SizeChangedEventArgs e)
      {
         // Attached to the relevancy list header in createGVColumn. It saves the header's text and
         // the column's rounded width, with -1 passed as the index.
         string columnName = (sender as GridViewColumnHeader).Content.ToString();
         double columnActualWidth = (sender as GridViewColumnHeader).Column.ActualWidth;
         int columnWidth = System.Convert.ToInt32(columnActualWidth);
         UpdateColumnSize(-1, columnName, columnWidth);
      }
      

      #region DetailPanel's methods & users action

      /// <summary>
      /// Runs the value through RelativeSizeUsingFontSizeRatioOptionConverter with no target type,
      /// parameter or culture, and returns the converted result as a double.
      /// </summary>
      double ConvertSizes(double originalSize)
      {
         var newSize = originalSize;
         var converter = new RelativeSizeUsingFontSizeRatioOptionConverter();
         var result = converter.Convert(originalSize, null, null, null);
         newSize = (double)result;
         return newSize;
      }

      GridLength previousSplitterLength;
      /// <summary>
      /// These field initializers run before the constructor body. The first ShowDetail therefore
      /// uses the stored fractions as star weights, while previousSplitterLength keeps the default
      /// GridLength until HideDetail stores a real value.
      /// </summary>
      GridLength previousDetailLength = new GridLength(WindowsOptions.Default.SRLDetailsPanelHeight, GridUnitType.Star);
      GridLength previousListLength = new GridLength(WindowsOptions.Default.SRLListPanelHeight, GridUnitType.Star);

      /// <summary>
      /// Collapses the detail panel by sizing the splitter row and the detail row to their content
      /// and removing the detail minimum height. The splitter height is kept so ShowDetail can
      /// restore it.
      /// </summary>
      protected void HideDetail()
      {
         this.Model.DetailShown = false;
         previousSplitterLength = this.rowDefGridSplitter.Height;
         this.rowDefGridSplitter.Height = GridLength.Auto;
         this.rowDefResponseDetail.Height = GridLength.Auto;
         this.rowDefResponseDetail.MinHeight = 0;
      }

      protected void ShowDetail()
      {
         // The model detail and the editor content are refreshed before the rows become visible,
         // so the panel never shows the previous response.
         this.Model.UpdateDetail();
         UpdateResponseDetailContent();
         this.Model.DetailShown = true;
         rowDefGridSplitter.Height = previousSplitterLength;
         this.Row5.Height = previousListLength;
         rowDefResponseDetail.Height = previousDetailLength;
         // The 150 minimum is scaled by the font size ratio option, unlike the fixed 150 in
         // UnlockHeightPanel1.
         rowDefResponseDetail.MinHeight = ConvertSizes(150);
      }

      private void detailVisibilityToolBarButton_Click(object sender, RoutedEventArgs e)
      {
         if (this.Model.DetailShown)
         {
            // When hiding, the current star lengths are kept for the next ShowDetail, and the
            // proportions are saved without the nonzero check used in SaveDetailsHeight.
            previousDetailLength = rowDefResponseDetail.Height;
            previousListLength = Row5.Height;

            WindowsOptions.Default.SRLListPanelHeight =
               CalculateHeight(this.Row5.ActualHeight, this.ActualHeight);
            WindowsOptions.Default.SRLDetailsPanelHeight =
               CalculateHeight(this.rowDefResponseDetail.ActualHeight, this.ActualHeight);
            this.HideDetail();
         }
         else
         {
            this.ShowDetail();
         }
      }

      /// <summary>
      ///  user select a response in the tree view, the detail must be updated in this case  
      /// </summary> 
      private void responsesTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
      {
         // The event is handled only when it comes straight from a TreeView. Selecting a
         // "Response" item acts like a double-click and may open the detail panel; other item
         // types only refresh a panel that is already open.
         TreeView currentTreeView = e.OriginalSource as TreeView;
         if (currentTreeView != null)
         {
            Model.SelectedItem = currentTreeView.SelectedValue as ISRLItemViewModel;
            if (Model.SelectedItem != null && Model.SelectedItem.Type == "Response")
               ItemViewMouseDoubleClickUpdateDetail();
            else
               SelectedItemChangedUpdateDetail();

            this.UpdateResponseDetailContent();
         }
      }
      /// <summary>
      /// user double click in the treeview list, he wants to see the quotes  
      /// </summary> 
      private void responsesTreeView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
      {
         // Only double-clicks that land inside a TreeListViewItem count. The parents are walked to
         // check this, so clicks on headers or empty space are ignored. A counted double-click
         // refreshes the detail and then tries the insert.
         TreeView currentTreeView = sender as TreeView;
         if (currentTreeView != null)
         {
            DependencyObject dep = (DependencyObject)e.OriginalSource;
            while ((dep != null) && !(dep is TreeListViewItem))
            {
               dep = System.Windows.Media.VisualTreeHelper.GetParent(dep);
            }
            if (dep != null)
            {
               Model.SelectedItem = currentTreeView.SelectedValue as ISRLItemViewModel;
               ItemViewMouseDoubleClickUpdateDetail();

               UpdateResponseDetailContent();

               this.insertResponseItem_DoubleClick(sender, e);
            }
         }
      }
      /// <summary>
      /// user select a response in the list view, the detail must be updated in this case  
      /// </summary> 
      private void responsesListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         // Only selection changes that come from a ListView are handled here. The detail is
         // refreshed only when the panel is already open.
         ListView currentListView = e.OriginalSource as ListView;
         if (currentListView != null)
         {
            Model.SelectedItem = currentListView.SelectedValue as ISRLItemViewModel;

            SelectedItemChangedUpdateDetail();

            UpdateResponseDetailContent();
         }

      }

      /// <summary>
      /// user double click in the list view, he wants to see the quotes  
      /// </summary> 
      private void responsesListView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
      {
         ListView currentListView = sender as ListView;
         if (currentListView != null)
         {
            // Same check as in the tree handler, but for ListViewItem: a double-click outside any
            // item neither updates the detail nor inserts.
            DependencyObject dep = (DependencyObject)e.OriginalSource;
            while ((dep != null) && !(dep is ListViewItem))
            {
               dep = VisualTreeHelper.GetParent(dep);
            }
            if (dep != null)
            {
               Model.SelectedItem = currentListView.SelectedValue as ISRLItemViewModel;
               ItemViewMouseDoubleClickUpdateDetail();

               UpdateResponseDetailContent();

               this.insertResponseItem_DoubleClick(sender, e);
            }
         }
      }
      private void expanderExpanded(object sender, RoutedEventArgs e)
      {
         // Moves keyboard focus to the item that was expanded or collapsed, so arrow keys keep
         // working from that item.
         TreeListViewItem tlvi = e.OriginalSource as TreeListViewItem;
         if (tlvi != null)
         {
            tlvi.Focus();
            Keyboard.Focus(tlvi);
         }
         else
         {
            log.Debug("tlvi is null. Could not get the container.");
         }
      }

      private void expanderCollapsed(object sender, RoutedEventArgs e)
      {
         // Collapsing needs the same focus handling as expanding.
         this.expanderExpanded(sender, e);
      }

      private void LoadInteractionSizeManager()
      {
      }



      /// <summary>
      /// When the view is visible, we verify if we have established the UCS connection
      /// If no we inform the user that the contact request will not be done.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void SRL_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
      {
         // Raises the alert only when IsVisible changes while Visibility is Visible. It is skipped
         // when there is no context id, when the context id starts with "ContactMain", or when the
         // model already reports an open UCS connection.
         if ((e.Property.Name == System.Windows.Controls.UserControl.IsVisibleProperty.Name) && (this.Visibility == System.Windows.Visibility.Visible))
         {
            string contextId = GestDictionnary.GetContextId(Context);
            // if we are recover a contact (default contact) we do not need to do a call UCS because already done at the beginning.
            if ((contextId != null) && (contextId.StartsWith("ContactMain") == false) && (!Model.UcsConnectionOn))
            {
               string target = "Responses";
               AlertEvent alertEvent;
               alertEvent = container.Resolve<IEventAggregator>().GetEvent<AlertEvent>();
               // The alert targets the "Responses" section set up in Create, and carries the
               // translated "no active UCS connection" text as its only parameter.
               AlertError alert = new AlertError(target);
               alert.Id = "Contacts.ContactDirectoryView.FailContactRequestDescription";
               alert.Target = "Text";
               alert.Parameters = new object[] { LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.NoActiveUCSConnection", "String") };
               alertEvent.Publish(alert);
            }
         }
      }
      

      /// <summary>
      /// when the search type is changed we enable search with same text (if there is one)
      /// </summary>
      protected void EnableSearchWithSameText()
      {
         if (this.searchedStringTextBox != null)
         {
            // Writing a space and then the saved text forces two text changes, so the search box
            // reacts even though the text is the same. If the text already is a single space, both
            // writes leave it unchanged.
            string searchText = this.searchedStringTextBox.Text;
            this.searchedStringTextBox.Text = " ";
            this.searchedStringTextBox.Text = searchText;
         }
      }

      /// <summary>
      /// check if Advanced Search Options are same as quick search
      /// </summary>
      /// <returns>true is Advanced Search Options are same as quick search (search by Name and by Body) </returns>
      protected bool AdvanceSearchOptionsSameAsQuickSearch()
      {
         // A null (indeterminate) check state counts as unchecked, so only both boxes clearly
         // checked returns true.
         if (this.responsesNameCheckBox.IsChecked.HasValue && this.responsesNameCheckBox.IsChecked.Value)
         {
            if (this.responsesBodyCheckBox.IsChecked.HasValue && this.responsesBodyCheckBox.IsChecked.Value)
            {
               return true;
            }
         }

         return false;
      }


      /// <summary>
      /// when the selected item is changed we update the detail if displayed
      /// </summary>
      private void SelectedItemChangedUpdateDetail()
      {
         // Refreshes only an open panel, and only when UCS is connected.
         if (Model.DetailShown && Model.UcsConnectionOn)
         {
            Model.UpdateDetail();
         }
      }

      /// <summary>
      /// when an item is double clicked we display the detail panel and update it
      /// </summary>
      private void ItemViewMouseDoubleClickUpdateDetail()
      {
         // A null selection hides the panel. Otherwise an open panel is refreshed, and a closed
         // one is opened; both happen only while UCS is connected.
         if (Model.SelectedItem == null)
            HideDetail();
         else
            if (Model.DetailShown)
            { /* if already showed */
               if (Model.UcsConnectionOn)
               {
                  Model.UpdateDetail();
               }
            }
            else
            {  /* if not showed */
               if (Model.UcsConnectionOn)
               {
                  ShowDetail();
               }
            }
      }

      #endregion
      #endregion

      #region Event Listeners

      /// <summary>
      /// Calls made on other threads are re-run on the UI thread synchronously at Send priority,
      /// and then this call returns. The event is then handled in three passes: actions aimed at
      /// "ContainerView", UCS connection state sent by "StandardResponseHandling", and UCS
      /// connection state for this case or for all interactions.
      /// </summary>
      public void ActionEventHandler(object eventObject)
      {
         if (Application.Current.Dispatcher != null &&
             !Application.Current.Dispatcher.CheckAccess())
         {
            Application.Current.Dispatcher.Invoke(
             System.Windows.Threading.DispatcherPriority.Send,
             new Action<object>(ActionEventHandler),
             eventObject);
            return;
         }

         GenericEvent genericEvent = eventObject as GenericEvent;

         if (genericEvent != null && this.Model != null)
         {
            if (genericEvent.Target == "ContainerView") /* container view user actions */
            {
                // Each action in the event is handled in turn, so one event can both report focus
                // and deliver suggestions.
                foreach (GenericAction genericAction in genericEvent.Action)
                {
                    string action = genericAction.Action as string;
                    switch (action)
                    {
                        case "InteractionGotFocus":
                            log.Debug("ResponsesView::ActionEventHandler... ActionGenericContainerView.InteractionGotFocus with SourceId = " + genericEvent.SourceId);
                            // The last focused interaction id is kept on the model, where it helps
                            // pick the interaction that receives an inserted response.
                            this.Model.LastFocusedInteractionId = genericEvent.SourceId;
                            break;
                        case "SuggestedResponsesLoaded":
                            // Suggestions for other cases, or any arriving before a case is set,
                            // are ignored.
                            if ((this.Model.Case == null) || (genericEvent.TargetId != this.Model.Case.CaseId))
                            {
                                break;
                            }

                            log.Debug("ResponsesView::ActionEventHandler... ActionGenericContainerView.SuggestedResponsesLoaded with SourceId = " + genericEvent.SourceId);
                            int categoryCount = 0;
                            // Entries whose relevancy is below this configured minimum are not
                            // added.
                            float threshold = StandardResponseOptions.Default.MinimumRelevancy;
                            object[] convertedParameters = genericAction.Parameters as object[];
                            if (convertedParameters.Length <= 0)
                            {
                                this.log.Info("Empty parameter list: No suggested categories.");
                                break;
                            }

                            IDictionary<string, string> suggestedCategories = convertedParameters[0] as IDictionary<string, string>;
                            if (suggestedCategories == null)
                            {
                                this.log.Info("No suggested categories.");
                                break;
                            }

                            // Each relevancy string is parsed with the fixed en-US style. A null
                            // value or a failed parse leaves the relevancy at 0, so the entry is
                            // added only if the threshold is 0 or lower. For example, with a
                            // threshold of 0.5, {"A":"0.8","B":"0.3","C":"x"} adds only A with
                            // 0.8, and logs a warning for C.
                            foreach (KeyValuePair<string, string> categoryEntry in suggestedCategories)
                            {
                              float currentRelevancy = 0.0f;
                              if ((categoryEntry.Value != null) &&
                                  (!float.TryParse(categoryEntry.Value, this.classificationStyle,
                                                   this.classificationCulture, out currentRelevancy)))
                              {
                                 log.Warn("Current relevancy could not be parsed: " + categoryEntry.Value);
                              }

                               // Keys already present are skipped, so a repeated event does not
                               // add a category twice. The cast to ICollection of pairs lets the
                               // float pair be added directly.
                               if (currentRelevancy >= threshold)
                              {
                                  // Do not double list of suggested categories...
                                  if (this.Model.SuggestedCategories != null && !this.Model.SuggestedCategories.ContainsKey(categoryEntry.Key))
                                  {
                                      ((ICollection<KeyValuePair<string, float>>)this.Model.SuggestedCategories).Add(new KeyValuePair<string, float>(categoryEntry.Key, currentRelevancy));
                                  }
                              }
                            }

                            // This loop only logs every received entry with a running index,
                            // including the ones that were filtered out.
                            foreach (KeyValuePair<string, string> categoryEntry in suggestedCategories)
                            {
                                this.log.Debug("Category[" + categoryCount + "]: <" + categoryEntry.Key + ", " + categoryEntry.Value + ">");
                                categoryCount++;
                            }
                            log.Debug("Action SuggestedResponsesLoaded ");
                            // The flag is raised whenever the model holds any suggested
                            // categories, including ones added by earlier events.
                            if (this.Model.SuggestedCategories != null && this.Model.SuggestedCategories.Count > 0)
                            {
                                this.Model.IsSuggestedResponseEventReceived = true;
                            }
                            break;

                        default:
                            break;
                    }
               }
            }
         }

         if (genericEvent != null)
         {
            // UCS connection state from "StandardResponseHandling" is taken only when the action
            // carries exactly one bool parameter.
            if (genericEvent.SourceId == "StandardResponseHandling")
            {
               foreach (GenericAction for_action in genericEvent.Action)
               {
                  GenericAction ga = for_action as GenericAction;
                  if (ga != null)
                  {
                     string action = ga.Action as string;
                     object[] parameters = ga.Parameters as object[];
                     if (action != null)
                        switch (action)
                        {
                           case "UCSConnection":
                              if (parameters != null &&
                                   parameters.Length == 1 &&
                                   parameters[0] is bool &&
                                   Model != null)
                              {
                                 Model.UcsConnectionOn = (bool)parameters[0];
                              }
                              break;
                        }
                  }
               }
            }
         }

         // Stays null when there is no model or no case. An event with a null SourceId or a null
         // Context then still matches the check below.
         string interationId = null;
         if (this.Model != null && this.Model.Case != null)
         {
            interationId = Model.Case.CaseId;
         }

         if (genericEvent != null)
         {
            //if the interationId is not specified (meaning this is for all Interaction) or interactionId is this interaction
            if (genericEvent.SourceId == interationId || genericEvent.Context == interationId || genericEvent.Context == null)
            {
               foreach (GenericAction for_action in genericEvent.Action)
               {
                  GenericAction ga = for_action as GenericAction;
                  if (ga != null)
                  {
                     string action = ga.Action as string;
                     object[] parameters = ga.Parameters as object[];
                     if (action != null)
                        switch (action)
                        {
                           case "UCSConnection":

                              if (parameters == null)
                              {
                                 // A UCSConnection action without parameters ends the whole
                                 // handler at once, so any later actions in the same event are not
                                 // looked at.
                                 return;
                              }
                              // One event can pass both this block and the
                              // StandardResponseHandling block. It then sets the same flag twice,
                              // to the same value.
                              if (parameters.Length == 1 && parameters[0] is bool && Model != null)
                              {
                                 Model.UcsConnectionOn = (bool)parameters[0];
                              }
                              break;
                        }
                  }
               }
            }
         }
      }

      #region INotifyPropertyChanged Members

      public event PropertyChangedEventHandler PropertyChanged;

      protected void OnPropertyChanged(string name)
      {
         // Copying the delegate first means a handler removed on another thread between the check
         // and the call cannot cause a null call.
         PropertyChangedEventHandler handler = PropertyChanged;
         if (handler != null)
         {
            handler(this, new PropertyChangedEventArgs(name));
         }
      }

      #endregion

      #region ResponsesListView and ResponsesTreeView related events

      /// <summary>
      /// Replaces every sort on the list's default collection view with one sort by the given
      /// property and direction, then refreshes. Any other control bound to the same collection
      /// through its default view sees the same order. A null ItemsSource gives no view, and
      /// nothing happens.
      /// </summary>
      private void Sort(string sortBy, ListSortDirection direction)
      {
         ICollectionView dataView = CollectionViewSource.GetDefaultView(this.responsesListView.ItemsSource);

         if (dataView != null)
         {
            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
         }
      }

      private void responsesListViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
      {
         var headerClicked = e.OriginalSource as System.Windows.Controls.GridViewColumnHeader;
         // The padding header fills the space to the right of the last column and is not a real
         // column, so clicks on it are ignored.
         if (headerClicked != null &&
             headerClicked.Role != GridViewColumnHeaderRole.Padding)
         {
            ListSortDirection direction;
            // A new header always starts at ascending. The same header again flips the last
            // direction.
            if (headerClicked != this._responsesListViewlastHeaderClicked)
            {
               direction = ListSortDirection.Ascending;
            }
            else
            {
               if (this._responsesListViewlastDirection == ListSortDirection.Ascending)
               {
                  direction = ListSortDirection.Descending;
               }
               else
               {
                  direction = ListSortDirection.Ascending;
               }
            }

            // When Column.Header is a GridViewColumnHeader, its ToString gives the type name, a
            // colon and a space, and then the content. Cutting after ": " leaves only the
            // displayed text, e.g. "System.Windows.Controls.GridViewColumnHeader: Name" becomes
            // "Name".
            string headerStr = headerClicked.Column.Header.ToString();
            //strip out the substring before :  standard response column heading = "Standard Response: XXXX"
            headerStr = headerStr.Substring(headerStr.IndexOf(':') + 2); 
            string headerName = "";
            // The displayed text is compared with each translated column title to find the
            // property to sort on: ParentCategoryName, Name or Relevancy.
            string translatedHeader = LanguageDictionary.Current.Translate<string>("StandardResponse.ResponsesView.ColumnHeaderListViewParentCategory", "Content");
            if (String.Compare(translatedHeader, headerStr) == 0)
            {
               headerName = "ParentCategoryName";
            }
            translatedHeader = LanguageDictionary.Current.Translate<string>("StandardResponse.ResponsesView.ColumnHeaderListViewResponse", "Content");
            if (String.Compare(translatedHeader, headerStr) == 0)
            {
               headerName = "Name";
            }
            translatedHeader = LanguageDictionary.Current.Translate<string>("StandardResponse.ResponsesView.ColumnHeaderListViewRelevancy", "Content");
            if (String.Compare(translatedHeader, headerStr) == 0)
            {
               headerName = "Relevancy";
            }
            this.Sort(headerName, direction);

            // The clicked column gets an up or down arrow template to match the direction it was
            // just sorted in.
            if (direction == ListSortDirection.Ascending)
            {
               DataTemplate headerTemplate = this.responsesListView.FindResource("HeaderTemplateArrowUp") as DataTemplate;
               headerClicked.Column.HeaderTemplate = headerTemplate;
            }
            else
            {
               DataTemplate headerTemplate = this.responsesListView.FindResource("HeaderTemplateArrowDown") as DataTemplate;
               headerClicked.Column.HeaderTemplate = headerTemplate;
            }


            // Remove arrow from previously sorted header
            if (this._responsesListViewlastHeaderClicked != null &&
                this._responsesListViewlastHeaderClicked != headerClicked &&
                this._responsesListViewlastHeaderClicked.Column != null)
            {
               this._responsesListViewlastHeaderClicked.Column.HeaderTemplate = null;
            }

            this._responsesListViewlastHeaderClicked = headerClicked;
            this._responsesListViewlastDirection = direction;
         }
      }

      /// <summary>
      /// Builds the header and cell template for both relevancy columns. Only the stored position
      /// for the current mode is read. Only the list column gets the SizeChanged handler and a
      /// stored width; the tree column is set to automatic width.
      /// </summary>
      public void createGVColumn()
      {
         GridViewColumnHeader relevancyHeader = new GridViewColumnHeader();
         relevancyHeader.HorizontalContentAlignment = HorizontalAlignment.Left;
         relevancyHeader.Content = LanguageDictionary.Current.TranslateFormat("StandardResponse.ResponsesView.ColumnHeaderListViewRelevancy", "Content");
         // The stored position is looked up by the translated header text, the same key that
         // ReorderCollectionGVCC and UpdateColumnSize use.
         if (this.Model.TreeViewMode)
         {
            this.relevancyGVTreeViewColumnIndex = StandardResponseOptions.Default.GetSRLGridColumnSize(relevancyHeader.Content.ToString(), this.Model.TreeViewMode, false);
         }
         else
         {
            this.relevancyGVListViewColumnIndex = StandardResponseOptions.Default.GetSRLGridColumnSize(relevancyHeader.Content.ToString(), this.Model.TreeViewMode, false);
         }
         this.relevancyGVListViewColumn.CellTemplate = RelevancyCellTemplate(false);
         relevancyHeader.SizeChanged += new SizeChangedEventHandler(ResponsesView_SizeChanged);
         this.relevancyGVListViewColumn.Header = relevancyHeader;
         ResizeGridViewColumn(this.relevancyGVListViewColumn);
         
         GridViewColumnHeader relevancyTreeHeader = new GridViewColumnHeader();
         relevancyTreeHeader.HorizontalContentAlignment = HorizontalAlignment.Left;
         relevancyTreeHeader.Content = LanguageDictionary.Current.TranslateFormat("StandardResponse.ResponsesView.ColumnHeaderListViewRelevancy", "Content");
         this.relevancyGVTreeViewColumn.CellTemplate = RelevancyCellTemplate(true);
         this.relevancyGVTreeViewColumn.Header = relevancyTreeHeader;
         this.relevancyGVTreeViewColumn.Width = Double.NaN;
        
      }

      /// <summary>
      /// Does nothing if the column is already present. Otherwise it is inserted at its stored
      /// position, or at position 1 when no position is known. An empty collection with no stored
      /// position gets nothing inserted. A column that has not yet been measured gets a width of
      /// 100.
      /// </summary>
      public void addRelevancyColumn(GridViewColumnCollection gvcc, GridViewColumn column, int columnIndex)
      {
         if (!gvcc.Contains(column))
         {
            if (columnIndex != -1)
            {
               gvcc.Insert(columnIndex, column);
            }
            else if (gvcc.Count > 0)
            {
               gvcc.Insert(1, column);
            }
            if (this.log.IsDebugEnabled)
            {
               log.Debug("relevancy column add width:" + column.ActualWidth.ToString());
            }
            if (column.ActualWidth == 0)
            {
               column.Width = 100;//default width 
            }

         }
      }

      /// <summary>
      /// Always detaches the width-saving handler, even from the tree header, which never had it;
      /// removing a handler that was not attached has no effect. The column is removed only if it
      /// is present.
      /// </summary>
      public void removeRelevancyColumn(GridViewColumnCollection gvcc, GridViewColumn column, int columnIndex)
      {
         if (this.log.IsDebugEnabled)
         {
            log.Debug("relevancy column remove width:" + column.ActualWidth.ToString());
         }
         ((GridViewColumnHeader)column.Header).SizeChanged -= new SizeChangedEventHandler(ResponsesView_SizeChanged);
         if (gvcc.Contains(column))
         {
            columnIndex = gvcc.IndexOf(column);
            gvcc.Remove(column);
         }
      }


      /// <summary>
      /// Builds a cell with a StackPanel holding one TextBlock. The text and tooltip come from a
      /// MultiBinding of the item's Relevancy and the item itself, formatted by
      /// RelevancyDisplayConverter. In the tree, the TextBlock's visibility also follows the item's
      /// Type through MyVisibilityConverter, since category rows and response rows share the
      /// column.
      /// </summary>
      private DataTemplate RelevancyCellTemplate(bool isTreeView)
      {
         
         DataTemplate template = new DataTemplate();
         FrameworkElementFactory panelTemplate = new FrameworkElementFactory(typeof(V.StackPanel));
         FrameworkElementFactory textBlockTemplate = new FrameworkElementFactory(typeof(V.TextBlock));
         MultiBinding textBlockBinding = new MultiBinding();
         textBlockTemplate.SetBinding(TextBlock.TextProperty, textBlockBinding);

         Binding relevancyBinding = new Binding();
         relevancyBinding.Path = new PropertyPath("Relevancy");
         textBlockBinding.Bindings.Add(relevancyBinding);

         Binding bodyBinding = new Binding();
         // A Binding with no path binds to the row's whole data item, so the converter receives
         // the item as its second value.
         textBlockBinding.Bindings.Add(bodyBinding);

         RelevancyDisplayConverter valueConverter = new RelevancyDisplayConverter();
         textBlockBinding.Converter = valueConverter;

         if (isTreeView)
         {
            MyVisibilityConverter visibilityConverter = new MyVisibilityConverter();
            Binding typeBinding = new Binding();
            typeBinding.Path = new PropertyPath("Type");
            typeBinding.Converter = visibilityConverter;
            textBlockTemplate.SetBinding(TextBlock.VisibilityProperty, typeBinding);
         }
         textBlockTemplate.SetBinding(TextBlock.ToolTipProperty, textBlockBinding);
         panelTemplate.AppendChild(textBlockTemplate);
         template.VisualTree = panelTemplate;

         return template;
      }

      private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         // Only Move actions, raised when the user drags a header, are handled here. The rebuild
         // in ReorderCollectionGVCC raises Reset and Add instead, so it does not come back here.
         if (e.Action.Equals(NotifyCollectionChangedAction.Move))
         {
            GridViewColumnCollection gvcc = sender as GridViewColumnCollection;
            if (gvcc != null)
            {
               // Keeps the list relevancy column's remembered position in step with a drag. The
               // result is -1 when that column is not shown.
               relevancyGVListViewColumnIndex = gvcc.IndexOf(this.relevancyGVListViewColumn);

               foreach (GridViewColumn column in gvcc)
               {
                  // Every column's new position and rounded width are saved, passing the model's
                  // current TreeViewMode as the tree flag.
                  UpdateColumnSize(gvcc.IndexOf(column), ((GridViewColumnHeader)column.Header).Content.ToString(),
                                   System.Convert.ToInt32(column.ActualWidth), this.Model.TreeViewMode);
               }
            }
         }
      }


      private void ResponsesItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         // Columns are resized when the items change, so that auto-width columns fit the new
         // content.
         GridView gridView = this.responsesListView.View as GridView;

         foreach (GridViewColumn column in gridView.Columns)
         {
            ResizeGridViewColumn(column);
         }
      }

      /// <summary>
      /// A stored width above 0 is applied as a fixed width. Otherwise the column is left to size
      /// itself. A GridViewColumn with NaN width measures itself only once, so when it is already
      /// NaN it is set to its measured width first; the change back to NaN then makes it measure
      /// again for the current rows.
      /// </summary>
      private void ResizeGridViewColumn(GridViewColumn column)
      {
         double resizeTargetWidth = double.NaN;
         string colHeader = ((GridViewColumnHeader)column.Header).Content.ToString();
         resizeTargetWidth = System.Convert.ToDouble(
           StandardResponseOptions.Default.GetSRLGridColumnSize(colHeader, this.Model.TreeViewMode, true));
         if (resizeTargetWidth > 0)
         {
            column.Width = resizeTargetWidth;
         }
         else
         {
            if (Double.IsNaN(column.Width))
            {
               column.Width = column.ActualWidth;
            }
            column.Width = Double.NaN;
         }
      }

      private void ScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
      {
         // The header's own horizontal scroll bar is removed in HeaderSV_Loaded, so the header has
         // to be moved whenever the body's horizontal bar moves. The header ScrollViewer is found
         // by its template name "HeaderSV", and its offset is set through the built-in scroll
         // command.
         ScrollBar scrollBar = sender as ScrollBar;
         if (scrollBar != null)
         {
            ScrollViewer scrollViewer = scrollBar.TemplatedParent as ScrollViewer;
            if (scrollViewer != null)
            {
               // Find the header scroller
               ScrollViewer headerScroller = scrollViewer.Template.FindName("HeaderSV", scrollViewer) as ScrollViewer;
               if (headerScroller != null)
               {
                  // Apply header offset using the built in command
                  RoutedCommand setHorizontalOffset = ScrollBar.ScrollToHorizontalOffsetCommand;
                  if (setHorizontalOffset.CanExecute(e.NewValue, headerScroller))
                  {
                     setHorizontalOffset.Execute(e.NewValue, headerScroller);
                  }
               }
            }
         }
      }


      private void HeaderSV_Loaded(object sender, RoutedEventArgs e)
      {
         // Takes the horizontal scroll bar out of the header ScrollViewer's template grid, so only
         // the body shows a horizontal bar. ScrollBar_ValueChanged keeps the two lined up.
         ScrollViewer headerScroller = sender as ScrollViewer;
         if (headerScroller != null)
         {
            // Find and then remove the horizontal scroll bar from the GridViewHeaderRowPresenter grid
            ScrollBar headerScrollBar = headerScroller.Template.FindName("PART_HorizontalScrollBar", headerScroller) as ScrollBar;
            if (headerScrollBar != null)
            {
               Grid panelGrid = headerScrollBar.Parent as Grid;
               if (panelGrid != null)
               {
                  panelGrid.Children.Remove(headerScrollBar);
               }
            }
         }
      }

      /// <summary>
      /// Uses the current mode as the tree flag.
      /// </summary>
      private void UpdateColumnSize(int index, string name, int size)
      {
         UpdateColumnSize(index, name,size,this.Model.TreeViewMode);
      }

      private void UpdateColumnSize(int index, string name, int size,bool isTree)
      {
         // Saves the column's position and width under its header text in the options store,
         // separately for tree and list.
         StandardResponseOptions.Default.SetSRLGridColumnSize(index, name, size, isTree);
      }

      #endregion 
   
      #endregion

   }
}
