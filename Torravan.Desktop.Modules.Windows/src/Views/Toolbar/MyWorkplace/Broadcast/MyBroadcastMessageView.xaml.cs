/*
 * Shows the user's broadcast messages in a grid and sends user actions to the view model by
 * message id: double-click, Enter, configured keys and the context menu. The grid columns, the
 * tooltip lines and the accessibility text each come from a configured list of column or property
 * names. The caller sets Context before calling Create. Create initializes the model, computes
 * accessibility names for messages already present, subscribes to collection changes, builds the
 * columns and sets up the read timer; Destroy removes that subscription and the theme
 * registration. Hovering over an unread row starts a timer that marks the message read if the
 * tooltip stays open long enough. Header clicks sort the list's default collection view using a
 * per-column state table keyed by header tag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Broadcast;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Broadcast
{
    /// <summary>
    /// Codebehind for MyBroadcastMessageView.xaml
    /// </summary>
    public partial class MyBroadcastMessageView : UserControl, IMyBroadcastMessageView, IView, IMin, INotifyPropertyChanged
    {
        /// <summary>
        /// Timer for check if item currently visible for user
        /// </summary>
        private DispatcherTimer tooltipReadingMessageTimer;

        /// <summary>
        /// Item for read
        /// </summary>
        private IBroadcastMessageItem tooltipReadingMessage;

        /// <summary>
        /// Tooltip timeout in seconds
        /// </summary>
        private int toolTipReadingMessageTimeout;

        /// <summary>
        /// Structure for control current sort state
        /// </summary>
        private class SortColumnInformation
        {
            /// <summary>
            /// Name of the item property handed to SortDescription when this column is sorted, for
            /// example "MessageTypeDisplayName" or "CustomData[key]".
            /// </summary>
            private string _sortedProperty;

            public string SortedProperty
            {
                get { return this._sortedProperty; }
                set { this._sortedProperty = value; }
            }

            /// <summary>
            /// Direction last applied to this column; each column keeps its own value, so switching
            /// columns and back continues where that column left off.
            /// </summary>
            private ListSortDirection _direction;

            public ListSortDirection Direction
            {
                get { return this._direction; }
                set { this._direction = value; }
            }
        }

        /// <summary>
        /// Sort information
        /// </summary>
        private Hashtable sortInformation;

        /// <summary>
        /// Column header currently showing the sort direction
        /// </summary>
        private GridViewColumnHeader _CurSortCol;

        #region constatnts
        /// <summary>
        /// Registered without metadata, so it reads 0 until Create assigns it. Create stores
        /// milliseconds here, not the seconds kept in toolTipReadingMessageTimeout.
        /// </summary>
        public static readonly DependencyProperty ListViewItemTooltipTimeoutProperty =
            DependencyProperty.Register("ListViewItemTooltipTimeout", typeof (int), typeof (MyBroadcastMessageView));

        #endregion constatnts

        #region private field

        /// <summary>
        /// Used only to resolve the theme manager in Create and Destroy.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// Child logger for this view; receives the errors caught while building columns or
        /// sorting, and debug output of each computed accessibility name.
        /// </summary>
        private ILogger log;

        #endregion private field

        #region public field

        #endregion public field

        #region public properties
        #endregion public properties

        #region constructors

        /// <summary>
        /// Creates a new instance of MyBroadcastMessageView.
        /// </summary>
        /// <param name="myBroadcastMessageViewModel"></param>
        /// <param name="container"></param>
        /// <param name="log"></param>
        public MyBroadcastMessageView(IMyBroadcastMessageViewModel myBroadcastMessageViewModel, IUnityContainer container, ILogger log)
        {
            // CreateChildLogger is called on the injected logger, so a null log fails here before
            // any other setup runs.
            this.log = log.CreateChildLogger("MyBroadcastMessageView");

            // Model is stored as the DataContext. Assigning it before InitializeComponent means
            // XAML bindings find the view model as soon as the markup loads.
            Model = myBroadcastMessageViewModel;
            this.container = container;

            InitializeComponent();
            // NaN is WPF's "Auto", so the control sizes to its content or container. MinSize gives
            // the host a lower bound of 620 by 200.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
            MinSize = new MSize {Width = 620, Height = 200};

            // Filled by ShowColumns through AddSortInformation, and read by the header click
            // handler to decide whether a column sorts and in which direction.
            sortInformation = new Hashtable();

            // Passing true for handledEventsToo lets this handler see column-resize drags even
            // after the header's own thumb has marked them handled.
            ListViewMessages.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta), true);
        }

        /// <summary>
        /// Runs on every drag step of any column splitter and only acts on the icon column. It puts
        /// that column back to the width ShowColumns gave it, so the user cannot resize it.
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thumb = e.OriginalSource as Thumb;
            if (thumb == null) return;

            GridViewColumnHeader header = thumb.TemplatedParent as GridViewColumnHeader;
            if (header == null) return;

            // The header Tag holds the configured column name that ShowColumns assigned; other
            // headers fall through without any change.
            string str = header.Tag as string;
            if (String.Compare(str, "MessageTypeIcon", StringComparison.Ordinal) == 0)
            {
                RelativeSizeUsingFontSizeRatioOptionConverter converter = new RelativeSizeUsingFontSizeRatioOptionConverter();
                // The converter receives the base width 30 and returns a double; the same call in
                // ShowColumns gives the starting width, so both places stay in step.
                object newWidth = converter.Convert(30d, null, null, null);
                header.Column.Width = (double)newWidth;
            }
        }

        #endregion constructors

        #region public methods

        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Create new view
        /// </summary>
        public void Create()
        {
            // For dynamic update language
            container.Resolve<IThemeManager>().Register(this);

            // Context is expected to be a string-to-object dictionary. Any other type, a missing
            // key, or a value that is not a bool leaves the status bar at its XAML visibility.
            IDictionary<string, object> options = Context as IDictionary<string, object>;
            bool? needStatuBar = false;
            if (options != null && options.ContainsKey("IsShowStatuBar"))
            {
                needStatuBar = (options["IsShowStatuBar"] as bool?);
            }
            if (needStatuBar.HasValue && needStatuBar.Value)
            {
                this.StatusBar.Visibility = Visibility.Visible;
            }
            // Initialize comes first because the steps below read Model.Messages and, through
            // ShowColumns, Model.CustomDataHeader.
            Model.Initialize();
            // Computes accessibility names for messages that already exist. Messages added later
            // are handled by the CollectionChanged subscription on the next line.
            InitializeAutomationPropertyNames();

            Model.Messages.CollectionChanged += Messages_CollectionChanged;
            ListViewMessages.ItemsSource = Model.Messages;

            // Timeout in seconds; zero turns off marking messages read on hover. In that case the
            // timer is never created, and both tooltip handlers return before touching it.
            toolTipReadingMessageTimeout = WindowsOptions.Default.BroadCastTooltipTimeout;
            if (toolTipReadingMessageTimeout != 0)
            {
                // Holds the timer interval plus three seconds, in milliseconds; for a timeout of 5
                // the property becomes (5 + 3) * 1000 = 8000 and the timer interval 5 seconds.
                ListViewItemTooltipTimeout = (toolTipReadingMessageTimeout + 3)*1000;
                tooltipReadingMessageTimer = new DispatcherTimer();
                tooltipReadingMessageTimer.Tick += tooltipReadingMessageTimer_Tick;
                tooltipReadingMessageTimer.Interval = new TimeSpan(0, 0, toolTipReadingMessageTimeout);
            }
            else
            {
                // With hover reading turned off, a fixed 5000 milliseconds is used instead.
                ListViewItemTooltipTimeout = 5000;
            }

            // Must follow Model.Initialize because columns for custom data are only added when the
            // model's CustomDataHeader already contains their keys.
            ShowColumns();

            MyMessages.ListViewMessages.UnselectAll();
        }

        /// <summary>
        /// Destroy the view
        /// </summary>
        public void Destroy()
        {
            // Mirrors Create: the handler added there is removed before the model is released, and
            // the theme registration is undone last.
            Model.Messages.CollectionChanged -= Messages_CollectionChanged;
            Model.Release();
            container.Resolve<IThemeManager>().Unregister(this);
        }

        #endregion public methods

        #region IView Members

        private MSize _MinSize;

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is the same, so listeners
        /// re-read the minimum size.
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

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the delegate to a local is not done; the null check and the call read the event
        /// field separately.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Backed by DataContext rather than a field; if DataContext is later replaced with another
        /// type, this returns null.
        /// </summary>
        public IMyBroadcastMessageViewModel Model
        {
            get { return DataContext as IMyBroadcastMessageViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Set by the caller before Create; Create reads the "IsShowStatuBar" entry from it.
        /// </summary>
        public object Context { get; set; }

        #endregion IView Members

        public int ListViewItemTooltipTimeout
        {
            get { return (int)GetValue(ListViewItemTooltipTimeoutProperty); }
            set { SetValue(ListViewItemTooltipTimeoutProperty, value); }
        }

        /// <summary>
        /// Fires for a row container; the row's Content is the message item, which is opened
        /// through the model by id. Marking the event handled stops it from bubbling to parent
        /// handlers.
        /// </summary>
        private void ListViewMessage_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListViewItem lv = sender as ListViewItem;
            if (lv != null)
            {
                IBroadcastMessageItem item = lv.Content as IBroadcastMessageItem;
                if (item != null)
                {
                    this.Model.ShowMessage(item.Id);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Ctrl+A requires Control alone, so Ctrl+Shift+A falls through to the other checks. The
        /// configured gestures are matched on their Key only, and their modifiers are ignored. The
        /// checks run in order delete, mark read, mark unread, so if two options share a key,
        /// delete wins.
        /// </summary>
        private void ListViewMessages_KeyDown_forCtrlA(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.A && (Keyboard.Modifiers == ModifierKeys.Control))
            {
                var myview = sender as MyBroadcastMessageView;
                var lv = myview.ListViewMessages;
                lv.SelectAll();
            }
            else
                if (e.Key == WindowsOptions.Default.BroadcastDelete.Key)
                {
                    // The menu handlers are reused with a null event argument; they only read the
                    // current selection.
                    MenuItemDelete_Click(this, null);
                }
                else
                    if (e.Key == WindowsOptions.Default.BroadcastMarkRead.Key)
                    {
                        MenuItemMarkAsRead_Click(this, null);
                    }
                    else
                        if (e.Key == WindowsOptions.Default.BroadcastMarkUnRead.Key)
                        {
                            MenuItemMarkAsUnRead_Click(this, null);
                        }
        }

        private void ListViewMessages_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter opens SelectedItem, which in a multi-selection is the first item selected, not
            // every selected row.
            if (Key.Return.Equals(e.Key))
            {
                ListView lv = sender as ListView;
                if (lv != null)
                {
                    IBroadcastMessageItem item = lv.SelectedItem as IBroadcastMessageItem;
                    if (item != null)
                    {
                        e.Handled = true;
                        Model.ShowMessage(item.Id);
                    }
                }
            }
        }

        /// <summary>
        /// The tooltip text is rebuilt on each opening, so it always shows the item's current
        /// values. When hover reading is on and the item is unread, the timer is restarted: with a
        /// 5-second timeout, the message is marked read only after 5 seconds of continuous hovering
        /// since the latest opening.
        /// </summary>
        private void GridViewRowPresenter_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            GridViewRowPresenter row = sender as GridViewRowPresenter;
            if (row != null)
            {
                IBroadcastMessageItem item = row.Content as IBroadcastMessageItem;
                if (item != null)
                {
                    ComputeTooltip(item);
                    if (toolTipReadingMessageTimeout == 0)
                    {
                        return;
                    }
                    if (!item.IsReaded)
                    {
                        tooltipReadingMessage = item;
                        // Stopping before starting resets the countdown when the pointer moves to
                        // another unread row while the previous timer is still running.
                        if (tooltipReadingMessageTimer.IsEnabled)
                        {
                            tooltipReadingMessageTimer.Stop();
                        }
                        tooltipReadingMessageTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Closing before the interval ends clears the pending item and stops the timer, so a brief
        /// hover does not mark anything read.
        /// </summary>
        private void GridViewRowPresenter_ToolTipClosing(object sender, ToolTipEventArgs e)
        {
            if (toolTipReadingMessageTimeout == 0)
            {
                return;
            }
            if (tooltipReadingMessage != null)
            {
                tooltipReadingMessage = null;
                if (tooltipReadingMessageTimer.IsEnabled)
                {
                    tooltipReadingMessageTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Acts as a one-shot timer: it marks the pending message read by id and then stops, so it
        /// does not tick again until the next tooltip opens.
        /// </summary>
        private void tooltipReadingMessageTimer_Tick(object sender, EventArgs e)
        {
            if (tooltipReadingMessage != null)
            {
                this.Model.ReadedMessage(tooltipReadingMessage.Id);
            }
            if (tooltipReadingMessageTimer.IsEnabled)
            {
                tooltipReadingMessageTimer.Stop();
            }
        }

        /// <summary>
        /// Columns are added in the configured order, with defaultColumns as the fallback list.
        /// Each name is handled inside its own try block, so a failure such as a missing header
        /// resource is logged and the remaining columns are still built. Names that match neither a
        /// built-in case nor a key in CustomDataHeader are skipped without any message.
        /// </summary>
        private void ShowColumns()
        {
            GridView gridView = this.ListViewMessages.View as GridView;
            if (gridView == null)
            {
                return;
            }
            string[] willBeDisplayedColumns = WindowsOptions.Default.BroadcastMessageMessageMyMessageDisplayedColumns(defaultColumns);
            foreach (string s in willBeDisplayedColumns)
            {
                try
                {
                    GridViewColumn column;
                    GridViewColumnHeader header;
                    // Every sortable case stores the header Tag together with the property used
                    // for sorting; the header click handler looks up the column by that Tag.
                    switch (s)
                    {
                        case "Id":
                            column = new GridViewColumn();
                            header = (GridViewColumnHeader) this.FindResource("ColumnHeaderId");
                            column.Header = header;
                            header.Tag = s;
                            column.CellTemplate = CreateTemplateTextBlock("Id");
                            gridView.Columns.Add(column);
                            // Width is set after the column is added; the same order is used by
                            // every case.
                            column.Width = 80;
                            AddSortInformation(header.Tag as string, "Id");
                            break;
                        case "Sender":
                            column = new GridViewColumn();
                            header = (GridViewColumnHeader) this.FindResource("ColumnHeaderSender");
                            column.Header = header;
                            header.Tag = s;
                            column.CellTemplate = CreateTemplateTextBlock("Sender");
                            gridView.Columns.Add(column);
                            column.Width = 120;
                            AddSortInformation(header.Tag as string, "Sender");
                            break;
                        case "Priority":
                            column = new GridViewColumn();
                            header = (GridViewColumnHeader) this.FindResource("ColumnHeaderPriority");
                            column.Header = header;
                            header.Tag = s;
                            // Priority uses a template from resources instead of a text cell, but
                            // it is still sorted by the Priority property.
                            column.CellTemplate = (DataTemplate)this.FindResource("PriorityColumn");
                            gridView.Columns.Add(column);
                            column.Width = 120;
                            AddSortInformation(header.Tag as string, "Priority");
                            break;
                        case "Subject":
                            column = new GridViewColumn();
                            header = (GridViewColumnHeader) this.FindResource("ColumnHeaderSubject");
                            column.Header = header;
                            header.Tag = s;
                            column.CellTemplate = CreateTemplateTextBlock("Subject");
                            gridView.Columns.Add(column);
                            column.Width = 300;
                            AddSortInformation(header.Tag as string, "Subject");
                            break;
                        case "Topic":
                            column = new GridViewColumn();
                            header = (GridViewColumnHeader) this.FindResource("ColumnHeaderTopic");
                            column.Header = header;
                            header.Tag = s;
                            column.CellTemplate = CreateTemplateTextBlock("Topic");
                            gridView.Columns.Add(column);
                            column.Width = 80;
                            AddSortInformation(header.Tag as string, "Topic");
                            break;
                        case "MessageType":
                            column = new GridViewColumn();
                            header = (GridViewColumnHeader) this.FindResource("ColumnHeaderMessageType");
                            column.Header = header;
                            header.Tag = s;
                            // The cell shows and sorts by the display name, while the tooltip and
                            // the accessibility text use the raw MessageType.
                            column.CellTemplate = CreateTemplateTextBlock("MessageTypeDisplayName");
                            gridView.Columns.Add(column);
                            column.Width = 120;
                            AddSortInformation(header.Tag as string, "MessageTypeDisplayName");
                            break;
                        // The icon column gets a bare header with no padding and no sort entry, so
                        // clicking it does nothing in the sort handler. Its width comes from the
                        // same converter call that Thumb_DragDelta uses to hold it fixed.
                        case "MessageTypeIcon":
                            column = new GridViewColumn();
                            RelativeSizeUsingFontSizeRatioOptionConverter conv =
                                new RelativeSizeUsingFontSizeRatioOptionConverter();
                            object width = conv.Convert(30d, null, null, null);
                            column.Width = (double) width;
                            header = new GridViewColumnHeader();
                            header.Tag = s;
                            header.Padding = new Thickness(0);
                            column.Header = header;
                            column.CellTemplate = (DataTemplate) this.FindResource("IconColumn");
                            gridView.Columns.Add(column);
                            break;
                        case "Date":
                            column = new GridViewColumn();
                            header = (GridViewColumnHeader) this.FindResource("ColumnHeaderDate");
                            column.Header = header;
                            header.Tag = s;
                            column.CellTemplate = CreateTemplateTextBlock("Date");
                            gridView.Columns.Add(column);
                            column.Width = 140;
                            AddSortInformation(header.Tag as string, "Date");
                            break;
                        default:
                            // A custom column is created only when the model has a header label
                            // for the key. The cell binds through the indexer path, for example
                            // "CustomData[Region]" for the key Region.
                            if (Model.CustomDataHeader != null && Model.CustomDataHeader.ContainsKey(s))
                            {
                                column = new GridViewColumn();
                                header = new GridViewColumnHeader();
                                header.Tag = s;
                                header.HorizontalContentAlignment = HorizontalAlignment.Left;
                                header.Content = Model.CustomDataHeader[s];
                                column.Header = header;
                                // Starts with the unsorted header template, the same template that
                                // the sort handler puts back on a header when another column
                                // becomes the sort column.
                                header.ContentTemplate = (DataTemplate) this.FindResource("ColumnHeaderNoSort");
                                column.CellTemplate = CreateTemplateTextBlock("CustomData[" + s + "]");
                                gridView.Columns.Add(column);
                                column.Width = 120;
                                // If the same name appears twice in the configuration, the column
                                // is added again and then Hashtable.Add throws on the duplicate
                                // tag; the catch below logs it.
                                AddSortInformation(header.Tag as string, "CustomData[" + s + "]");
                            }
                            break;
                    }
                }catch(Exception exception){
                    this.log.Error("ShowColumns Exception", exception);
                }
            }

        }

        /// <summary>
        /// Fallback column order for both the grid and the accessibility text when the option has
        /// no configured list.
        /// </summary>
        private static readonly string[] defaultColumns = new string[]
                                                     {
                                                         "MessageTypeIcon", "MessageType",
                                                         "Sender", "Subject", "Priority", "Date", "Topic"
                                                     };

        /// <summary>
        /// Default list of columns for information. Used for tooltip and automation
        /// </summary>
        private string[] automationPropertyNameColumns = defaultColumns;

        /// <summary>
        /// Reads the same column option as ShowColumns, so the accessibility text follows the
        /// visible column order.
        /// </summary>
        private void InitializeAutomationPropertyNames()
        {
            this.automationPropertyNameColumns = WindowsOptions.Default.BroadcastMessageMessageMyMessageDisplayedColumns(defaultColumns);
            foreach (IBroadcastMessageItem item in this.Model.Messages)
            {
                ComputeAutomationPropertyName(item);
            }
        }

        /// <summary>
        /// Each entry starts as Ascending, so the first click on any column sorts it descending.
        /// </summary>
        private void AddSortInformation(string tag, string property)
        {
            SortColumnInformation info = new SortColumnInformation();
            info.Direction = ListSortDirection.Ascending;
            info.SortedProperty = property;
            sortInformation.Add(tag, info);
        }

        /// <summary>
        /// Builds the template in code: a single-line TextBlock that trims with an ellipsis and
        /// binds Text to the given path relative to the row's message item.
        /// </summary>
        private static DataTemplate CreateTemplateTextBlock(string path)
        {
            DataTemplate template = new DataTemplate();
            FrameworkElementFactory textBlockFactory = new FrameworkElementFactory(typeof (TextBlock));
            textBlockFactory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            textBlockFactory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);
            textBlockFactory.SetBinding(TextBlock.TextProperty, new Binding(path));
            template.VisualTree = textBlockFactory;
            return template;
        }

        /// <summary>
        /// Line order comes from the message-content option, with BroadcastMessageWindow's
        /// defaultProperties as the fallback. Each entry adds a localized label and the value on
        /// one line. Empty values are skipped through continue, which moves the foreach to the next
        /// name. Priority and Date are always written.
        /// </summary>
        private void ComputeTooltip(IBroadcastMessageItem item)
        {
            string[] tooltipMessageMessageBody = WindowsOptions.Default.BroadcastMessageMessageContent(BroadcastMessageWindow.defaultProperties);
            StringBuilder builder = new StringBuilder();
            foreach (string t in tooltipMessageMessageBody)
            {
                switch (t)
                {
                    case "Id":
                        if (String.IsNullOrEmpty(item.Id))
                            continue;
                        builder.Append(LanguageDictionary.Current.TranslateFormat("Windows.BroadcastMessageItemTooltip.Id", "Text"));
                        builder.Append(item.Id);
                        builder.AppendLine();
                        break;
                    case "Sender":
                        if (String.IsNullOrEmpty(item.Sender))
                            continue;
                        builder.Append(LanguageDictionary.Current.TranslateFormat("Windows.BroadcastMessageItemTooltip.Sender", "Text"));
                        builder.Append(item.Sender);
                        builder.AppendLine();
                        break;
                    case "Priority":
                        builder.Append(LanguageDictionary.Current.TranslateFormat("Windows.BroadcastMessageItemTooltip.Priority", "Text"));
                        builder.Append(item.PriorityLabel);
                        builder.AppendLine();
                        break;
                    case "Date":
                        builder.Append(LanguageDictionary.Current.TranslateFormat("Windows.BroadcastMessageItemTooltip.Date", "Text"));
                        builder.Append(item.Date);
                        builder.AppendLine();
                        break;
                    case "Subject":
                        if (String.IsNullOrEmpty(item.Subject))
                            continue;
                        builder.Append(LanguageDictionary.Current.TranslateFormat("Windows.BroadcastMessageItemTooltip.Subject", "Text"));
                        builder.Append(item.Subject);
                        builder.AppendLine();
                        break;
                    case "Body":
                        if (String.IsNullOrEmpty(item.Body))
                            continue;
                        // For the body, the label is on its own line and the body text follows
                        // below it, unlike the other entries, which share one line.
                        builder.Append(LanguageDictionary.Current.TranslateFormat("Windows.BroadcastMessageItemTooltip.Message", "Text"));
                        builder.AppendLine();
                        builder.Append(item.Body);
                        builder.AppendLine();
                        break;
                    case "Topic":
                        if (String.IsNullOrEmpty(item.Topic))
                            continue;
                        builder.Append(LanguageDictionary.Current.TranslateFormat("Windows.BroadcastMessageItemTooltip.Topic", "Text"));
                        builder.Append(item.Topic);
                        builder.AppendLine();
                        break;
                    case "MessageType":
                        if (String.IsNullOrEmpty(item.MessageType))
                            continue;
                        builder.Append(LanguageDictionary.Current.TranslateFormat("Windows.BroadcastMessageItemTooltip.MessageType", "Text"));
                        builder.Append(item.MessageType);
                        builder.AppendLine();
                        break;
                    default:
                        // A custom entry needs a header label in the model and a value on the
                        // item. Its label is the header text plus a colon and is not localized.
                        if (Model.CustomDataHeader != null && Model.CustomDataHeader.ContainsKey(t)
                            && item.CustomData.ContainsKey(t))
                        {
                            string customProp = item.CustomData[t];
                            if(!string.IsNullOrEmpty(customProp)){
                                builder.Append(Model.CustomDataHeader[t] + ":");
                                builder.Append(customProp);
                                builder.AppendLine();
                            }
                        }
                        break;
                }
            }
            item.Tooltip = builder.ToString();
        }

        /// <summary>
        /// Joins the values of the visible columns in column order, each followed by one space, and
        /// skips the icon column and empty values. With the default order, MessageType "Public",
        /// Sender "ops", Subject "Restart", PriorityLabel "High", an empty Date and Topic "IT" give
        /// "Public ops Restart High IT " with a trailing space.
        /// </summary>
        private void ComputeAutomationPropertyName(IBroadcastMessageItem item){
            StringBuilder builder = new StringBuilder();
            foreach (string t in this.automationPropertyNameColumns)
            {
                switch (t)
                {
                    case "MessageTypeIcon":
                        continue;
                    case "Id":
                        if (String.IsNullOrEmpty(item.Id))
                            continue;
                        builder.Append(item.Id);
                        builder.Append(" ");
                        break;
                    case "Sender":
                        if (String.IsNullOrEmpty(item.Sender))
                            continue;
                        builder.Append(item.Sender);
                        builder.Append(" ");
                        break;
                    case "Priority":
                        builder.Append(item.PriorityLabel);
                        builder.Append(" ");
                        break;
                    case "Subject":
                        if (String.IsNullOrEmpty(item.Subject))
                            continue;
                        builder.Append(item.Subject);
                        builder.Append(" ");
                        break;
                    // FewWords and Body have no grid column of their own, so they only contribute
                    // when those names appear in the configured column list.
                    case "FewWords":
                        if (String.IsNullOrEmpty(item.FewWords))
                            continue;
                        builder.Append(item.FewWords);
                        builder.Append(" ");
                        break;
                    case "Body":
                        if (String.IsNullOrEmpty(item.Body))
                            continue;
                        builder.Append(item.Body);
                        builder.Append(" ");
                        break;
                    case "Topic":
                        if (String.IsNullOrEmpty(item.Topic))
                            continue;
                        builder.Append(item.Topic);
                        builder.Append(" ");
                        break;
                    case "Date":
                        if (String.IsNullOrEmpty(item.Date))
                            continue;
                        builder.Append(item.Date);
                        builder.Append(" ");
                        break;
                    case "MessageType":
                        if (String.IsNullOrEmpty(item.MessageType))
                            continue;
                        builder.Append(item.MessageType);
                        builder.Append(" ");
                        break;
                    default:
                        if (Model.CustomDataHeader != null && Model.CustomDataHeader.ContainsKey(t)
                            && item.CustomData.ContainsKey(t))
                        {
                            string data = item.CustomData[t];
                            if (!String.IsNullOrEmpty(data))
                            {
                                builder.Append(data);
                                builder.Append(" ");
                            }
                        }
                        break;
                }
            }
            this.log.Debug("## ComputeAutomationPropertyName... " + builder.ToString());
            item.AutomationPropertyName = builder.ToString();
        }

        /// <summary>
        /// Only headers whose Tag is in the sort table respond. The previous sort header is reset
        /// to the unsorted template, the stored direction is flipped and the matching arrow
        /// template is shown. The sort then replaces any earlier one, so only one column sorts at a
        /// time. For example, the first click on Date changes its stored Ascending to Descending
        /// and sorts the view by Date descending.
        /// </summary>
        private void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A direct cast; if the click comes from another element type the exception is
                // caught below and logged, and the sort is left unchanged.
                GridViewColumnHeader columnHeader = (GridViewColumnHeader) e.OriginalSource;
                if (columnHeader.Tag == null)
                    return;
                string columnTag = (string) columnHeader.Tag;
                if (!sortInformation.ContainsKey(columnTag))
                    return;
                if (_CurSortCol != null)
                {
                    _CurSortCol.ContentTemplate = (DataTemplate) this.FindResource("ColumnHeaderNoSort");
                }
                _CurSortCol = columnHeader;
                SortColumnInformation infos = (SortColumnInformation) this.sortInformation[columnTag];
                if (infos.Direction == ListSortDirection.Ascending)
                {
                    // Change to descending
                    infos.Direction = ListSortDirection.Descending;
                    columnHeader.ContentTemplate = (DataTemplate) this.FindResource("ColumnHeaderDescending");
                }
                else
                {
                    // Change to ascending
                    columnHeader.ContentTemplate = (DataTemplate) this.FindResource("ColumnHeaderAscending");
                    infos.Direction = ListSortDirection.Ascending;
                }
                // The default view of the items source is the view the ListView shows, so changing
                // its SortDescriptions reorders the visible rows.
                ICollectionView dataView = CollectionViewSource.GetDefaultView(ListViewMessages.ItemsSource);
                dataView.SortDescriptions.Clear();
                SortDescription sd = new SortDescription(infos.SortedProperty, infos.Direction);
                dataView.SortDescriptions.Add(sd);
                dataView.Refresh();
            }
            catch(Exception exception){
                this.log.Error("GridViewColumnHeader_Click Exception", exception);
            }
        }

        /// <summary>
        /// Only Add actions are handled: each new item gets the default broadcast image if it has
        /// none, and its accessibility name is computed. Replace and Reset actions leave items
        /// without a recomputed name.
        /// </summary>
        private void Messages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (NotifyCollectionChangedAction.Add.Equals(e.Action))
            {
                foreach (IBroadcastMessageItem item in e.NewItems)
                {
                    if (item.ImageSource == null)
                    {
                        item.ImageSource = (System.Windows.Media.ImageSource)this.FindResource("DefaultImageBroadcast");
                    }
                    ComputeAutomationPropertyName(item);
                }
            }
        }

        /// <summary>
        /// Remove horizontal scroll bar from ScrollViewer
        ///  </summary>
        private void HeaderSV_Loaded(object sender, RoutedEventArgs e)
        {
            // Looks for the template's named horizontal scrollbar and removes it from its parent
            // grid. Nothing changes if the template lacks that part or its parent is not a Grid.
            ScrollViewer sv = sender as ScrollViewer;
            if (sv != null && sv.Template != null)
            {
                ScrollBar scrollBar = sv.Template.FindName("PART_HorizontalScrollBar", sv) as ScrollBar;
                if (scrollBar != null)
                {
                    Grid grid = scrollBar.Parent as Grid;
                    if (grid != null)
                    {
                        grid.Children.Remove(scrollBar);
                    }
                }
            }
        }

        /// <summary>
        /// Calls the model only for selected items that are still unread, then clears the
        /// selection. Because the selection is cleared, SelectionChanged runs and hides the menu
        /// entries that no longer apply.
        /// </summary>
        private void MenuItemMarkAsRead_Click(object sender, RoutedEventArgs e)
        {
            IList selected = MyMessages.ListViewMessages.SelectedItems;
            foreach (IBroadcastMessageItem item in selected)
            {
                if (!item.IsReaded)
                {
                    Model.ReadedMessage(item.Id);
                }
            }
            MyMessages.ListViewMessages.UnselectAll();
        }

        /// <summary>
        /// Does the same for read items through UnReadedMessage, which also triggers the menu
        /// refresh.
        /// </summary>
        private void MenuItemMarkAsUnRead_Click(object sender, RoutedEventArgs e)
        {
            IList selected = MyMessages.ListViewMessages.SelectedItems;
            foreach (IBroadcastMessageItem item in selected)
            {
                if (item.IsReaded)
                {
                    Model.UnReadedMessage(item.Id);
                }
            }
            MyMessages.ListViewMessages.UnselectAll();
        }

        /// <summary>
        /// Filter list of broadcast messages using some configurable criteria
        /// </summary>
        /// <param name="list">initial list of messages</param>
        /// <returns>list of messages that can be deleted</returns>
        private List<string> GetListForDeletion(IList list)
        {
            // The configured types are lower-cased so they compare without regard to case. If
            // "all" appears together with other names, the list is reduced to just "all"; for
            // example {"Public", "ALL"} becomes {"all"}, which allows every type.
            List<string> typesStr = new List<string>(CoreOptions.Default.BroadcastEnableToRemove);
            // The priority option is parsed by name without regard to case; a name that is not a
            // BroadcastMessagePriority member makes Enum.Parse throw.
            BroadcastMessagePriority minPriority =
                (BroadcastMessagePriority)
                Enum.Parse(typeof (BroadcastMessagePriority), CoreOptions.Default.BroadcastEnablePriorityToRemove, true);

            for (int i = 0; i < typesStr.Count; i++)
            {
                typesStr[i] = typesStr[i].ToLower();
            }

            if (typesStr.Contains("all") && typesStr.Count > 1)
            {
                typesStr = new List<string>(new string[] { "all" });
            }

            bool systemAllowed = typesStr.Contains("system") || typesStr.Contains("all");
            bool publicAllowed = typesStr.Contains("public") || typesStr.Contains("all");

            List<string> delIDs = new List<string>();

            foreach (IBroadcastMessageItem item in list)
            {
                // Only the exact text "System" takes the system branch. Every other type passes
                // when public removal is allowed or when its lower-cased name is in the list.
                if (item.MessageType == "System")
                {
                    if (!systemAllowed)
                        continue;
                }
                else if (!publicAllowed && !typesStr.Contains(item.MessageType.ToLower()))
                    continue;
                // Enum values are compared by their underlying numbers, so an item qualifies when
                // its priority is at or below the configured value.
                if (item.Priority <= minPriority)
                {
                    delIDs.Add(item.Id);
                }
            }
            return delIDs;
        }

        /// <summary>
        /// Runs the full filter just to check whether the result is empty; SelectionChanged uses it
        /// to show or hide the Delete entry.
        /// </summary>
        private bool canSomeItemsToDelete(IList list)
        {
            List<string> delIDs = GetListForDeletion(list);
            return delIDs.Count > 0;
        }

        /// <summary>
        /// Only ids that pass the deletion filter are acted on, so other selected messages stay.
        /// Each message is marked read before it is removed, and the loop runs over a separate id
        /// list instead of the live selection.
        /// </summary>
        private void MenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            IList selected = MyMessages.ListViewMessages.SelectedItems;
            IList delIDs = GetListForDeletion(selected);
            foreach (string id in delIDs)
            {
                Model.ReadedMessage(id);
                Model.RemoveMessage(id);
            }
        }

        private void ListViewMessages_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Works out from the current selection which actions apply: Delete when the filter accepts
        /// at least one item, Mark Read when any item is unread, and Mark Unread when any item is
        /// read. A mixed selection shows both mark entries.
        /// </summary>
        private void ListViewMessages_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView listview = sender as ListView;
            bool hasUnread = false;
            bool hasRead = false;
            bool hasforDeletion = false;
            if (listview != null)
            {
                IList selItems = listview.SelectedItems;
                hasforDeletion = canSomeItemsToDelete(selItems);
                
                foreach (IBroadcastMessageItem item in selItems)
                {
                    if (item.IsReaded)
                    {
                        hasRead = true;
                    }
                    else
                    {
                        hasUnread = true;
                    }
                }
            }

            // The shared context menu from resources is updated in place. Each visible entry gets
            // a localized text followed by its configured shortcut, built by
            // getToolTipFromGesture.
            ContextMenu cm = this.FindResource("MyElementMenu") as ContextMenu;
            foreach (MenuItem mi in cm.Items)
            {
                if (mi.Name == "Delete")
                {
                    if (hasforDeletion)
                    {
                        mi.ToolTip = getToolTipFromGesture( 
                            LanguageDictionary.Current.Translate<string>("Windows.BroadcastMessages.ContextMenu.Delete", "Text"), WindowsOptions.Default.BroadcastDelete);
                        mi.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        mi.Visibility = Visibility.Collapsed;
                    }
                }
                if (mi.Name == "MarkRead")
                {
                    if (hasUnread)
                    {
                        mi.ToolTip = getToolTipFromGesture(
                            LanguageDictionary.Current.Translate<string>("Windows.BroadcastMessages.ContextMenu.MarkRead", "Text"), 
                            WindowsOptions.Default.BroadcastMarkRead);
                        mi.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        mi.Visibility = Visibility.Collapsed;
                    }
                }
                if (mi.Name == "MarkUnRead")
                {
                    if (hasRead)
                    {
                        mi.ToolTip = getToolTipFromGesture(
                            LanguageDictionary.Current.Translate<string>("Windows.BroadcastMessages.ContextMenu.MarkUnRead", "Text"), 
                            WindowsOptions.Default.BroadcastMarkUnRead);
                        mi.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        mi.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Lists the modifiers in a fixed order, Ctrl, Alt, Shift and then Windows, joined with
        /// "+", then adds the key, and wraps the result in angle brackets after the text. For
        /// example, "Delete" with Control|Shift and the Delete key gives
        /// "Delete&lt;Ctrl+Shift+Delete&gt;". A null text becomes empty, leaving only the bracketed
        /// shortcut.
        /// </summary>
        private string getToolTipFromGesture(string text, KeyGesture g)
        {
            ModifierKeys modifiers = g.Modifiers;
            string explicitToolTip = text ?? "";
            Key key = g.Key;
            string str = "";
            if (modifiers != ModifierKeys.None)
            {
                if ((modifiers & ModifierKeys.Control) != ModifierKeys.None)
                {
                    if (string.IsNullOrEmpty(str))
                        str = "Ctrl";
                    else
                        str += "+Ctrl";
                }
                if ((modifiers & ModifierKeys.Alt) != ModifierKeys.None)
                {
                    if (string.IsNullOrEmpty(str))
                        str = "Alt";
                    else
                        str += "+Alt";
                }
                if ((modifiers & ModifierKeys.Shift) != ModifierKeys.None)
                {
                    if (string.IsNullOrEmpty(str))
                        str = "Shift";
                    else
                        str += "+Shift";
                }
                if ((modifiers & ModifierKeys.Windows) != ModifierKeys.None)
                {
                    if (string.IsNullOrEmpty(str))
                        str = "Windows";
                    else
                        str += "+Windows";
                }
            }
            // With no modifiers, the shortcut is just the key name, for example "<Delete>".
            if (string.IsNullOrEmpty(str))
                str = key.ToString();
            else
                str = str + "+" + key.ToString();

            return string.Format("{0}<{1}>", explicitToolTip, str);
        }
    }
}
