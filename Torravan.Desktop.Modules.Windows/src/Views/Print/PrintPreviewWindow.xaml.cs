/*
 * Drives a print preview window. It collects a printer, page range, copy count, orientation,
 * margins and a page-number switch, then prints straight to the chosen queue or through the system
 * print dialog. The constructor restores the saved options, binds the text boxes to validated
 * properties and loads local and connected printers. Picking a printer builds a fresh PrintTicket
 * and calls PreviewDocument, which hands the settings to a PrintEngine. The engine's
 * DocumentGenerated event shows the XPS result and calls UpdateUI to turn the controls back on.
 * Margins are shown in millimetres or inches and multiplied by marginScaleUnit before they reach
 * the engine or the saved options.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using Torravan.Platform.Commons.Logging;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Print
{
    /// <summary>
    /// Interaction logic for PrintPreviewWindow.xaml
    /// </summary>
    public partial class PrintPreviewWindow : CustomWindow, IPrintPreviewWindow, INotifyPropertyChanged, IView
    {
        #region fields

        /// <summary>
        /// Resolves IThemeManager in Create and Destroy, and IViewManager in OnClosed.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;

        private readonly RelativeSizeUsingFontSizeRatioOptionConverter r = new RelativeSizeUsingFontSizeRatioOptionConverter();
        /// <summary>
        /// Debounce timer behind PreviewDocumentDelayed. PreviewDocumentDelayed restarts it, and
        /// PreviewDocument stops it, so a burst of calls less than a second apart gives one
        /// regeneration.
        /// </summary>
        private DispatcherTimer previewDocumentDelayedTimer;

        /// <summary>
        /// Holds the document being previewed and produces the paginated XPS output. Its
        /// DocumentGenerated event ends each preview cycle, and OnClosed disposes it.
        /// </summary>
        private PrintEngine print;
        private PrintQueueCollection printers = new PrintQueueCollection();
        /// <summary>
        /// Both are set by comboBoxDestination_SelectionChanged. A null ticket means preview and
        /// print stay disabled in UpdateUI.
        /// </summary>
        private PrintQueue printQueue;
        private PrintTicket printTicket;

        private string printerLocation;
        private string printerComment;

        /// <summary>
        /// Starts at the enum's zero value. It changes only in radioButtonPages_Checked, and
        /// UpdateUI copies it back onto the radio buttons.
        /// </summary>
        private PageRangeSelection pageRangeSelection;

        private string pagesRange = "";
        private int numberOfCopy = 1;

        private PageOrientation pageOrientation = PageOrientation.Portrait;

        private static ThicknessConverter thicknessConverter = new ThicknessConverter();
        /// <summary>
        /// After the constructor these four hold display units: millimetres when isMetric, inches
        /// otherwise. The 0.5 defaults stay only when the saved option has neither one nor four
        /// comma-separated parts.
        /// </summary>
        private double marginLeft = 0.5;
        private double marginTop = 0.5;
        private double marginRight = 0.5;
        private double marginBottom = 0.5;

        /// <summary>
        /// Read once from the current region. It fixes both the unit label and marginScaleUnit for
        /// the window's lifetime.
        /// </summary>
        private bool isMetric = RegionInfo.CurrentRegion.IsMetric;
        /// <summary>
        /// Number of validation errors now shown on the bound text boxes, kept by OnErrorEvent from
        /// Added and Removed notifications.
        /// </summary>
        private int errorCount;
        /// <summary>
        /// Factor from display units back to the stored inch values: 1/25.4 for metric, 1 for
        /// imperial.
        /// </summary>
        private double marginScaleUnit = 1;

        private bool showPageNumber = true;

        #endregion //fields

        #region Constructors

        #region PrintPreviewWindow()

        /// <summary>
        /// Setup order matters. The engine and timer exist before InitializeComponent, named
        /// controls are touched only after it, and the printer list is loaded last.
        /// </summary>
        public PrintPreviewWindow(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("PrintPreviewWindow");

            this.log.Debug("PrintPreviewWindow()");

            // Subscribing here, before any preview runs, means every generated document reaches
            // print_DocumentGenerated.
            print = new PrintEngine(this.log);
            print.DocumentGenerated += print_DocumentGenerated;
            // This DispatcherTimer overload starts the timer at once, so a tick can call
            // PreviewDocument about one second after construction unless PreviewDocument has
            // already run and stopped it.
            previewDocumentDelayedTimer
                = new DispatcherTimer(new TimeSpan(0, 0, 0, 0, 1000),
                                    DispatcherPriority.Normal,
                                    maximizedTimer_Tick,
                                    Dispatcher);
            // Saved margins are read as inches. Dividing by 1/25.4 turns them into millimetres for
            // display in metric regions.
            marginScaleUnit = isMetric ? 1/25.4d : 1;

            InitializeComponent();

            MinHeight = 600;
            MinWidth = 800;

            // Restores the saved maximized state, or otherwise the saved normal size; MinHeight
            // and MinWidth set just above still apply.
            if (WindowsOptions.Default.PrintingPrintPreviewWindowState == "Maximized")
            {
                WindowState = WindowState.Maximized;
            }
            else
            {
                WindowState = WindowState.Normal;
                this.Height = WindowsOptions.Default.PrintingPrintPreviewHeight;
                this.Width = WindowsOptions.Default.PrintingPrintPreviewWidth;
            }

            // Accepts four comma-separated values (left, top, right, bottom) or one value used for
            // every side, parsed with invariant culture to match how OnClosed writes them. A part
            // that fails to parse leaves that margin at 0.
            string[] _margins = WindowsOptions.Default.PrintingMargins.Split(new[] { ',' });
            if (_margins.Length == 4)
            {
                double.TryParse(_margins[0],NumberStyles.Float,CultureInfo.InvariantCulture, out marginLeft);
                double.TryParse(_margins[1],NumberStyles.Float,CultureInfo.InvariantCulture, out marginTop);
                double.TryParse(_margins[2],NumberStyles.Float,CultureInfo.InvariantCulture, out marginRight);
                double.TryParse(_margins[3],NumberStyles.Float,CultureInfo.InvariantCulture, out marginBottom);
            }
            if (_margins.Length == 1)
            {
                double.TryParse(_margins[0],NumberStyles.Float,CultureInfo.InvariantCulture, out marginLeft);
                marginTop = marginBottom = marginRight = marginLeft;
            }

            // Converts to display units and rounds to two decimals. In a metric region a saved 0.5
            // becomes 0.5 / (1/25.4) = 12.7 mm; imperial keeps 0.5.
            marginLeft = Math.Round(marginLeft / marginScaleUnit,2);
            marginTop = Math.Round(marginTop / marginScaleUnit,2);
            marginRight = Math.Round(marginRight / marginScaleUnit, 2);
            marginBottom = Math.Round(marginBottom / marginScaleUnit,2);

            // The link-all-margins toggle starts on only when all four rounded margins are equal.
            // While it is on, MarginTop drives the other three.
            buttonAllMarginsTogether.IsChecked = marginLeft == marginTop && marginRight == marginTop && marginBottom == marginTop;

            // A missing or unknown saved orientation makes Enum.Parse throw; the catch keeps the
            // Portrait default.
            try
            {
                pageOrientation = (PageOrientation)Enum.Parse(typeof(PageOrientation),WindowsOptions.Default.PrintingOrientation);
            }
            catch { }

            showPageNumber = WindowsOptions.Default.PrintingShowPageNumber;
            checkBoxPages.IsChecked = showPageNumber;

            // Setting Labels
            accessTextMargins.Text = isMetric
                                            ? LanguageDictionary.Current.
                                                  Translate<string>("Windows.PrintPreview.LabelMarginsMetric", "Text") ??
                                              "Margins (in mm)"
                                            : LanguageDictionary.Current.
                                                  Translate<string>("Windows.PrintPreview.LabelMarginsImperial",
                                                                    "Text") ?? "Margins (in inch)";

            // Each localized text falls back to an English literal when the dictionary returns
            // null.
            hyperlinkPrintUsingSystemDialog.Inlines.Add(new Run(
                LanguageDictionary.Current.Translate<string>("Windows.PrintPreview.HyperlinkPrintUsingSystemDialog", "Text") ??
                "Print using system dialog..."));

            // Pushes every keystroke into PagesRange. NotifyOnValidationError raises
            // Validation.Error, which OnErrorEvent uses to track the error count.
            Binding bindingPagesRange = new Binding("PagesRange")
            {
                Source = this,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                NotifyOnValidationError = true
            };
            // The rule gets the window itself, so it can read the window's state while validating.
            bindingPagesRange.ValidationRules.Add(new PagesRangeValidationRule(this));
            textBoxPagesRange.SetBinding(TextBox.TextProperty, bindingPagesRange);
            textBoxPagesRange.AddHandler(Validation.ErrorEvent, new RoutedEventHandler(OnErrorEvent));

            // The five bindings below follow the same pattern: update on each change, report
            // validation errors, and send those errors to OnErrorEvent.
            Binding bindingNumberOfCopy = new Binding("NumberOfCopy")
            {
                Source = this,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                NotifyOnValidationError = true
            };
            bindingNumberOfCopy.ValidationRules.Add(new NumberOfCopyValidationRule(this));
            textBoxCopies.SetBinding(TextBox.TextProperty, bindingNumberOfCopy);
            textBoxCopies.AddHandler(Validation.ErrorEvent, new RoutedEventHandler(OnErrorEvent));

            Binding bindingMarginTop = new Binding("MarginTop")
            {
                Source = this,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                NotifyOnValidationError = true
            };
            bindingMarginTop.ValidationRules.Add(new MarginsValidationRule(this));
            textBoxMarginTop.SetBinding(TextBox.TextProperty, bindingMarginTop);
            textBoxMarginTop.AddHandler(Validation.ErrorEvent, new RoutedEventHandler(OnErrorEvent));

            Binding bindingMarginBottom = new Binding("MarginBottom")
            {
                Source = this,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                NotifyOnValidationError = true
            };
            bindingMarginBottom.ValidationRules.Add(new MarginsValidationRule(this));
            textBoxMarginBottom.SetBinding(TextBox.TextProperty, bindingMarginBottom);
            textBoxMarginBottom.AddHandler(Validation.ErrorEvent, new RoutedEventHandler(OnErrorEvent));

            Binding bindingMarginLeft = new Binding("MarginLeft")
            {
                Source = this,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                NotifyOnValidationError = true
            };
            bindingMarginLeft.ValidationRules.Add(new MarginsValidationRule(this));
            textBoxMarginLeft.SetBinding(TextBox.TextProperty, bindingMarginLeft);
            textBoxMarginLeft.AddHandler(Validation.ErrorEvent, new RoutedEventHandler(OnErrorEvent));

            Binding bindingMarginRight = new Binding("MarginRight")
            {
                Source = this,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                NotifyOnValidationError = true
            };
            bindingMarginRight.ValidationRules.Add(new MarginsValidationRule(this));
            textBoxMarginRight.SetBinding(TextBox.TextProperty, bindingMarginRight);
            textBoxMarginRight.AddHandler(Validation.ErrorEvent, new RoutedEventHandler(OnErrorEvent));

            // The server is disposed right after enumeration. Assigning through the Printers
            // setter raises PropertyChanged, so listeners see the new list.
            using (var server = new PrintServer())
            {
                Printers = server.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections });
            }
        }

        #endregion //PrintPreviewWindow()

        #endregion //Constructors

        #region Private tools

        /// <summary>
        /// Raises errorCount by one for each Added error and lowers it by one for each Removed
        /// error. It only disables the print button when errors exist; it never turns it back on.
        /// That is left to UpdateUI and EnableUI.
        /// </summary>
        private void OnErrorEvent(object sender, RoutedEventArgs e)
        {
            ValidationErrorEventArgs args = e as ValidationErrorEventArgs;
            if (args == null)
            {
                // Only ValidationErrorEventArgs carry the action this handler counts. Any other
                // argument type, or an unknown action, throws.
                throw new Exception("Unexpected event args");
            }

            Console.WriteLine(string.Format("OnErrorEvent() Action: {0}",args.Action));
            switch (args.Action)
            {
                case ValidationErrorEventAction.Added:
                    errorCount++;
                    break;
                case ValidationErrorEventAction.Removed:
                    errorCount--;
                    break;
                default:
                    throw new Exception("Unknown action");
            }

            Console.WriteLine(string.Format("OnErrorEvent() errorCount: {0}", errorCount));
            if (errorCount > 0)
            {
                buttonPrint.IsEnabled = false;
            }
        }

        /// <summary>
        /// Selects the system default queue in the destination combo by comparing queue names.
        /// Setting SelectedItem raises the combo's SelectionChanged event, which is how
        /// comboBoxDestination_SelectionChanged builds the first ticket and preview.
        /// </summary>
        private void me_Loaded(object sender, RoutedEventArgs e)
        {
            PrintQueue printQueue = new LocalPrintServer().DefaultPrintQueue;

            foreach (PrintQueue printer in Printers)
            {
                if (printer.Name == printQueue.Name)
                {
                    comboBoxDestination.SelectedItem = printer;
                }
            }

            // Starts the viewer showing one page across.
            documentPageViewer.FitToMaxPagesAcross(1);
        }

        #endregion //Private tools

        #region IView Members

        /// <summary>
        /// Expected to hold an IDictionary&lt;string, object&gt;. OnClosed reads the shell name to
        /// remove from it.
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// Registers the window with the theme manager; Destroy undoes this with the same container
        /// lookup.
        /// </summary>
        public void Create()
        {
            container.Resolve<IThemeManager>().Register(this);
        }

        public void Destroy()
        {
            container.Resolve<IThemeManager>().Unregister(this);
        }

        #endregion

        #region IPrintPreviewWindow Members

        #region Properties

        /// <summary>
        /// Passes straight through to the engine. Set it before the first preview so
        /// GenerateDocument has content.
        /// </summary>
        public FlowDocument DocumentToPrint
        {
            get
            {
                return print.DocumentToPrint;
            }
            set
            {
                print.DocumentToPrint = value;
            }
        }

        /// <summary>
        /// Private setter, so only the constructor replaces the list. The reference comparison
        /// skips notification when the same collection is assigned again.
        /// </summary>
        public PrintQueueCollection Printers
        {
            get { return printers; }
            private set
            {
                if (printers != value)
                {
                    printers = value;
                    OnPropertyChanged("Printers");
                }
            }
        }

        public string PagesRange
        {
            get
            {
                return pagesRange;
            }
            set
            {
                if (pagesRange != value)
                {
                    pagesRange = value;
                    OnPropertyChanged("PagesRange");
                }
            }
        }

        /// <summary>
        /// UpdateUI runs before the notification so the sheet total follows the new count. If the
        /// printer allows at most one copy, UpdateUI sets this back to 1. For example, typing 5
        /// stores 5, UpdateUI assigns 1, and the nested UpdateUI assigns 1 again, which the
        /// equality check turns into a no-op, so the recursion ends.
        /// </summary>
        public int NumberOfCopy
        {
            get
            {
                return numberOfCopy;
            }
            set
            {
                if (numberOfCopy != value)
                {
                    numberOfCopy = value;
                    UpdateUI();
                    OnPropertyChanged("NumberOfCopy");
                }
            }
        }

        /// <summary>
        /// Top is the only margin that spreads its value. While the link toggle is checked, a new
        /// top value is copied into bottom, left and right through their setters, so each raises
        /// its own notification.
        /// </summary>
        public double MarginTop
        {
            get { return marginTop; }
            set
            {
                if (marginTop != value)
                {
                    marginTop = value;
                    if (buttonAllMarginsTogether.IsChecked == true)
                    {
                        MarginBottom = MarginLeft = MarginRight = MarginTop;
                    }

                    OnPropertyChanged("MarginTop");
                }
            }
        }

        public double MarginBottom
        {
            get { return marginBottom; }
            set
            {
                if (marginBottom != value)
                {
                    marginBottom = value;
                    OnPropertyChanged("MarginBottom");
                }
            }
        }
        public double MarginLeft
        {
            get { return marginLeft; }
            set
            {
                if (marginLeft != value)
                {
                    marginLeft = value;
                    OnPropertyChanged("MarginLeft");
                }
            }
        }
        public double MarginRight
        {
            get { return marginRight; }
            set
            {
                if (marginRight != value)
                {
                    marginRight = value;
                    OnPropertyChanged("MarginRight");
                }
            }
        }

        public bool ShowPageNumber
        {
            get { return showPageNumber; }
            set
            {
                if (showPageNumber != value)
                {
                    showPageNumber = value;
                    OnPropertyChanged("ShowPageNumber");
                }
            }
        }

        public string PrinterLocation
        {
            get { return printerLocation; }
            set
            {
                if (printerLocation != value)
                {
                    printerLocation = value;
                    OnPropertyChanged("PrinterLocation");
                }
            }
        }

        public string PrinterComment
        {
            get { return printerComment; }
            set
            {
                if (printerComment != value)
                {
                    printerComment = value;
                    OnPropertyChanged("PrinterComment");
                }
            }
        }

        /// <summary>
        /// Read-only views of the unit settings chosen at construction.
        /// </summary>
        public bool IsMetric
        {
            get
            {
                return isMetric;
            }
        }

        public double MarginScaleUnit
        {
            get { return marginScaleUnit; }
        }

        #region Localized strings as property

        /// <summary>
        /// The localized-text properties below all pass the English text as the fallback third
        /// argument. The last lookups use "as string", so a non-string translation gives null
        /// rather than an exception.
        /// </summary>
        public string TextBlockPagesRange
        {
            get
            {
                return
                    (string)
                    LanguageDictionary.Current.Translate("Windows.PrintPreview.TextBlockPagesRange", "Text", "e.g. 2-6, 9, 12-14");
            }
        }

        public string TextBoxPagesRange
        {
            get
            {
                return
                    (string)
                    LanguageDictionary.Current.Translate("Windows.PrintPreview.TextBoxPagesRange", "ToolTip",
                                                         "Specify a page ranges, e.g. 2-6, 9, 12-14");
            }
        }

        public string TagToolbar
        {
            get
            {
                return LanguageDictionary.Current.Translate("Windows.PrintPreview.Toolbar.Name", "Tag", "Print Preview") as string;
            }
        }

        public string ToolTipZoomInButton
        {
            get
            {
                return LanguageDictionary.Current.Translate("Windows.PrintPreview.ZoomInButton", "ToolTip", "Increase the size of the content (Ctrl +)") as string;
            }
        }

        public string AutomationNameZoomInButton
        {
            get
            {
                return LanguageDictionary.Current.Translate("Windows.PrintPreview.ZoomInButton", "Name", "Increase the size of the content (Ctrl +)") as string;
            }
        }

        public string ToolTipZoomOutButton
        {
            get
            {
                return LanguageDictionary.Current.Translate("Windows.PrintPreview.ZoomOutButton", "ToolTip", "Decrease the size of the content (Ctrl -)") as string;
            }
        }

        public string AutomationNameZoomOutButton
        {
            get
            {
                return LanguageDictionary.Current.Translate("Windows.PrintPreview.ZoomOutButton", "Name", "Decrease the size of the content (Ctrl -)") as string;
            }
        }

        public string ToolTipActualSizeButton
        {
            get
            {
                return LanguageDictionary.Current.Translate("Windows.PrintPreview.ActualSizeButton", "ToolTip", "100% (Ctrl+1)") as string;
            }
        }

        public string AutomationNameActualSizeButton
        {
            get
            {
                return LanguageDictionary.Current.Translate("Windows.PrintPreview.ActualSizeButton", "Name", "100% (Ctrl+1)") as string;
            }
        }

        public string ToolTipPageWidthButton
        {
            get
            {
                return LanguageDictionary.Current.Translate("Windows.PrintPreview.PageWidthButton", "ToolTip", "Page Width (Ctrl+2)") as string;
            }
        }

        public string AutomationNamePageWidthButton
        {
            get
            {
                return LanguageDictionary.Current.Translate("Windows.PrintPreview.PageWidthButton", "Name", "Page Width (Ctrl+2)") as string;
            }
        }

        public string ToolTipWholePageButton
        {
            get
            {
                return LanguageDictionary.Current.Translate("Windows.PrintPreview.WholePageButton", "ToolTip", "Whole Page (Ctrl+3)") as string;
            }
        }

        public string AutomationNameWholePageButton
        {
            get
            {
                return LanguageDictionary.Current.Translate("Windows.PrintPreview.WholePageButton", "Name", "Whole Page (Ctrl+3)") as string;
            }
        }

        public string ToolTipTwoPagesButton
        {
            get
            {
                return LanguageDictionary.Current.Translate("Windows.PrintPreview.TwoPagesButton", "ToolTip", "Two Pages (Ctrl+4)") as string;
            }
        }

        public string AutomationNameTwoPagesButton
        {
            get
            {
                return LanguageDictionary.Current.Translate("Windows.PrintPreview.TwoPagesButton", "Name", "Two Pages (Ctrl+4)") as string;
            }
        }

        #endregion //Localized strings as property

        #endregion

        #endregion

        #region Events

        /// <summary>
        /// A double click on the title bar runs the maximize command. Any other left press starts a
        /// window drag.
        /// </summary>
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                CustomWindowCommands.MaximizeWindow.Execute(buttonMaximizeWindow);
                return;
            }

            WindowHelper.DragMove(this);
        }

        #endregion //Events

        #region Private

        /// <summary>
        /// Stopping before starting resets the one-second countdown. Each call therefore pushes the
        /// next preview back instead of adding another one.
        /// </summary>
        internal void PreviewDocumentDelayed()
        {
            log.Debug("PreviewDocumentDelayed");
            previewDocumentDelayedTimer.Stop();
            previewDocumentDelayedTimer.Start();
        }

        private void maximizedTimer_Tick(object sender, EventArgs e)
        {
            PreviewDocument();
        }

        /// <summary>
        /// Stops any pending delayed tick, disables the inputs, copies the current settings into
        /// the engine and starts generation. The wait cursor and disabled inputs stay until
        /// print_DocumentGenerated calls UpdateUI and restores the arrow; the catch restores the
        /// cursor only when generation throws.
        /// </summary>
        private void PreviewDocument()
        {
            log.Debug("PreviewDocument");
            Cursor = Cursors.Wait;
            try
            {
                previewDocumentDelayedTimer.Stop();
                EnableUI(false);
                print.PageRangeSelection = pageRangeSelection;
                // An empty range string becomes null rather than an empty list.
                print.PagesRange = PagesRangeStringToPagesRangeList(PagesRange);
                // Converts display units back to the stored unit: a 12.7 mm margin in a metric
                // region becomes 12.7 × (1/25.4) = 0.5.
                print.Margins = new System.Windows.Thickness(MarginLeft*marginScaleUnit, MarginTop*marginScaleUnit,
                                               MarginRight*marginScaleUnit, MarginBottom*marginScaleUnit);
                print.ShowPageNumber = ShowPageNumber;
                print.GenerateDocument(printQueue, printTicket);
            }
            catch
            {
                Cursor = Cursors.Arrow;
                throw;
            }
        }

        /// <summary>
        /// Ends a preview cycle. Zero pages clears and disables the viewer. A non-null document is
        /// loaded into the viewer, and failures there are only logged. If pages exist but the
        /// document is null, the viewer keeps its old content. UpdateUI and the arrow cursor run in
        /// every case.
        /// </summary>
        void print_DocumentGenerated(object sender, Desktop.Infrastructure.EventArgs<XpsDocument> e)
        {
            log.Debug("print_DocumentGenerated()");
            if (print.PageCount == 0)
            {
                documentPageViewer.Document = null;
                documentPageViewer.IsEnabled = false;
            }
            else if (e.Value != null)
            {
                try
                {
                    documentPageViewer.Document = e.Value.GetFixedDocumentSequence();
                    documentPageViewer.IsEnabled = true;
                }
                catch (Exception exception)
                {
                    log.Error("Exception in GetFixedDocumentSequence()", exception);
                }

                log.Debug("documentPageViewer.Document = xpsDocument.GetFixedDocumentSequence()");
            }

            UpdateUI();

            Cursor = Cursors.Arrow;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies nothing before invoking; the handler list is checked and then raised directly.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Parses text such as "2-6, 9, 12-14" into the ranges 2–6, 9 and 12–14. Each comma part is
        /// split on '-'. A single number becomes a one-page range, and two numbers become a from–to
        /// range, with any third number ignored. int.TryParse allows the surrounding spaces. Parts
        /// that fail, such as "5-" or "abc", are skipped, so text with no valid parts gives an
        /// empty list. Null or empty text gives null.
        /// </summary>
        private IList<PageRange> PagesRangeStringToPagesRangeList(string p)
        {
            if (string.IsNullOrEmpty(p))
            {
                return null;
            }

            List<PageRange> pageRangeCollection = new List<PageRange>();
            string[] pageRanges = p.Split(new[] {','});
            foreach (string pageRange in pageRanges)
            {
                string[] tempPageRange = pageRange.Split(new[] {'-'});
                int i;
                int j;
                int k;
                if (tempPageRange.Length == 1)
                {
                    if (int.TryParse(tempPageRange[0], out i))
                    {
                        pageRangeCollection.Add(new PageRange(i));
                    }
                }
                else if (tempPageRange.Length > 1 && int.TryParse(tempPageRange[0], out j) &&
                         int.TryParse(tempPageRange[1], out k))
                {
                    pageRangeCollection.Add(new PageRange(j, k));
                }
            }

            return pageRangeCollection;
        }

        /// <summary>
        /// Runs when the destination changes. It rebuilds the ticket for the new queue, regenerates
        /// the preview, refreshes the controls and shows the queue's location and comment. A
        /// selected item that is not a PrintQueue only clears the location and comment fields.
        /// </summary>
        private void comboBoxDestination_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                printQueue = e.AddedItems[0] as PrintQueue;
                if (printQueue != null)
                {
                    try
                    {
                        // Carries the orientation of the previous ticket across a printer change.
                        // The first selection uses the orientation loaded from the saved options.
                        if (printTicket != null && printTicket.PageOrientation != null)
                        {
                            pageOrientation = printTicket.PageOrientation.Value;
                        }
                        // Only orientation and the queue's default media size are copied into the
                        // new ticket. If building the ticket throws, it is set to null, the viewer
                        // is emptied and no preview runs.
                        printTicket = new PrintTicket();
                        printTicket.PageOrientation = pageOrientation;

                        if (printQueue.DefaultPrintTicket != null)
                        {
                            printTicket.PageMediaSize = printQueue.DefaultPrintTicket.PageMediaSize;
                        }

                    }
                    catch
                    {
                        printTicket = null;
                    }
                    if (printTicket == null)
                    {
                        documentPageViewer.Document = null;
                    }
                    else
                    {
                        PreviewDocument();
                    }

                    UpdateUI();

                    PrinterLocation = printQueue.Location;
                    PrinterComment = printQueue.Comment;
                }
                else
                {
                    PrinterLocation = "";
                    PrinterComment = "";
                }
            }
        }

        /// <summary>
        /// Checked also fires when UpdateUI sets IsChecked in code. Comparing with the stored
        /// selection first means only a real change triggers regeneration, which prevents a preview
        /// loop.
        /// </summary>
        private void radioButtonPages_Checked(object sender, RoutedEventArgs e)
        {
            bool update = false;
            if (sender == radioButtonPagesAll && pageRangeSelection != PageRangeSelection.AllPages)
            {
                pageRangeSelection = PageRangeSelection.AllPages;
                update = true;
            }
            else if (sender == radioButtonPagesRange && pageRangeSelection != PageRangeSelection.UserPages)
            {
                pageRangeSelection = PageRangeSelection.UserPages;
                update = true;
            }

            if (update)
            {
                PreviewDocument();
            }
        }

        /// <summary>
        /// Changes orientation on the current ticket and regenerates only when the value actually
        /// differs. It reads printTicket directly, so it relies on a printer already being
        /// selected.
        /// </summary>
        private void radioButtonLayout_Checked(object sender, RoutedEventArgs e)
        {
            bool update = false;

            if (sender == radioButtonLayoutPortrait && printTicket.PageOrientation != PageOrientation.Portrait)
            {
                printTicket.PageOrientation = PageOrientation.Portrait;
                update = true;
            }
            else if (sender == radioButtonLayoutLansdcape && printTicket.PageOrientation != PageOrientation.Landscape)
            {
                printTicket.PageOrientation = PageOrientation.Landscape;
                update = true;
            }

            if (update)
            {
                PreviewDocument();
            }
        }

        /// <summary>
        /// Brings the controls in line with the current ticket, queue and engine state. EnableUI
        /// runs first, and the copies box and margin boxes are then adjusted after it, so their
        /// specific rules win over the blanket enable.
        /// </summary>
        private void UpdateUI()
        {
            bool printEnabled = printTicket != null;
            EnableUI(printEnabled);

            if (printTicket != null)
            {
                string textTotalSheetOfPaper = "";
                if (printQueue != null)
                {
                    PrintCapabilities printerCapabilities = printQueue.GetPrintCapabilities();

                    // Copies are allowed only when the printer reports a maximum above one;
                    // otherwise the count is forced to 1 and the box is locked.
                    int? maxCopyCount = printerCapabilities.MaxCopyCount;
                    if (maxCopyCount != null && maxCopyCount.Value > 1)
                    {
                        textBoxCopies.IsEnabled = true;
                    }
                    else
                    {
                        NumberOfCopy = 1;
                        textBoxCopies.IsEnabled = false;
                    }
                }

                // Syncs the radio buttons to the ticket and the stored range selection. The
                // IsChecked checks avoid assigning a value the button already has.
                if (printTicket.PageOrientation != null && printTicket.PageOrientation == PageOrientation.Portrait && radioButtonLayoutPortrait.IsChecked != true)
                {
                    radioButtonLayoutPortrait.IsChecked = true;
                }
                else if (printTicket.PageOrientation != null && printTicket.PageOrientation == PageOrientation.Landscape && radioButtonLayoutLansdcape.IsChecked != true)
                {
                    radioButtonLayoutLansdcape.IsChecked = true;
                }

                if (pageRangeSelection == PageRangeSelection.AllPages)
                {
                    radioButtonPagesAll.IsChecked = true;
                }
                else if (pageRangeSelection == PageRangeSelection.UserPages)
                {
                    radioButtonPagesRange.IsChecked = true;
                }

                if (print.IsPageCountValid)
                {
                    // A non-positive copy count counts as 1. For example, 3 copies × 4 pages gives
                    // "Total: 12 pages", while a total of exactly 1 uses the singular text.
                    int numberOfCopy = NumberOfCopy > 0 ? NumberOfCopy : 1;
                    int totalSheetOfPaper = numberOfCopy*print.PageCount;
                    if (totalSheetOfPaper > 0)
                    {
                        textTotalSheetOfPaper = totalSheetOfPaper != 1
                                                    ? string.Format(
                                                        (LanguageDictionary.Current.
                                                             Translate<string>(
                                                                 "Windows.PrintPreview.TextBoxTotalSheetOfPaper",
                                                                 "Text2") ??
                                                         "Total: {0} pages"), totalSheetOfPaper)
                                                    : LanguageDictionary.Current.Translate<string>(
                                                        "Windows.PrintPreview.TextBoxTotalSheetOfPaper", "Text1") ??
                                                      "Total: 1 page";
                        buttonPrint.IsEnabled = true;
                    }
                    else
                    {
                        buttonPrint.IsEnabled = false;
                    }
                }
                else
                {
                    buttonPrint.IsEnabled = false;
                }

                textBoxTotalSheetOfPaper.Text = textTotalSheetOfPaper;
                // While margins are linked, only the top box stays editable, because MarginTop
                // drives the other three.
                textBoxMarginLeft.IsEnabled = textBoxMarginRight.IsEnabled = textBoxMarginBottom.IsEnabled
                                                                 = buttonAllMarginsTogether.IsChecked != true;
            }
            else
            {
                textBoxTotalSheetOfPaper.Text = "";
            }
        }

        /// <summary>
        /// Sets IsEnabled on each input except the one that holds focus, so the control being used
        /// is not disabled under it. The print button also needs a generated document.
        /// </summary>
        private void EnableUI(bool enabled)
        {
            IInputElement focusedElement = FocusManager.GetFocusedElement(this);

            if (focusedElement != documentPageViewer)
            {
                documentPageViewer.IsEnabled = enabled;
            }

            if (focusedElement != radioButtonLayoutPortrait)
            {
                radioButtonLayoutPortrait.IsEnabled = enabled;
            }

            if (focusedElement != radioButtonLayoutLansdcape)
            {
                radioButtonLayoutLansdcape.IsEnabled = enabled;
            }

            if (focusedElement != radioButtonPagesAll)
            {
                radioButtonPagesAll.IsEnabled = enabled;
            }

            if (focusedElement != radioButtonPagesRange)
            {
                radioButtonPagesRange.IsEnabled = enabled;
            }

            if (focusedElement != buttonPrint)
            {
                buttonPrint.IsEnabled = enabled && print.Document != null;
            }
            if (focusedElement != checkBoxPages)
            {
                checkBoxPages.IsEnabled = enabled;
            }
            if (focusedElement != textBoxMarginLeft)
            {
                textBoxMarginLeft.IsEnabled = enabled;
            }
            if (focusedElement != textBoxMarginTop)
            {
                textBoxMarginTop.IsEnabled = enabled;
            }
            if (focusedElement != textBoxMarginRight)
            {
                textBoxMarginRight.IsEnabled = enabled;
            }
            if (focusedElement != textBoxMarginBottom)
            {
                textBoxMarginBottom.IsEnabled = enabled;
            }
            if (focusedElement != textBoxCopies)
            {
                textBoxCopies.IsEnabled = enabled;
            }
        }

        /// <summary>
        /// Writes the generated fixed document sequence to the selected queue with the current
        /// ticket and copy count, then closes. Only PrintQueueException is caught and shown.
        /// </summary>
        private void buttonPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                printTicket.CopyCount = NumberOfCopy > 0 ? NumberOfCopy : 1;
                System.Printing.PrintQueue.CreateXpsDocumentWriter(printQueue).Write(print.Document.
                                                                      GetFixedDocumentSequence(),
                                                                  printTicket);
                Close();
            }
            catch (PrintQueueException exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Hides this window and opens the system dialog, preset with the copy count and the
        /// current orientation. On OK, a separate engine rebuilds the document with this window's
        /// margins and page-number choice for the dialog's queue and ticket, and its
        /// DocumentGenerated handler writes the result. The window closes whether the dialog was
        /// confirmed or cancelled.
        /// </summary>
        private void hyperlinkPrintUsingSystemDialog_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Visibility = Visibility.Collapsed;
            PrintDialog printDialog = new PrintDialog();
            printDialog.UserPageRangeEnabled = false;
            printDialog.PageRangeSelection = PageRangeSelection.AllPages;
            printDialog.PrintTicket.CopyCount = NumberOfCopy;
            if (printTicket != null && printTicket.PageOrientation != null)
            {
                printDialog.PrintTicket.PageOrientation = printTicket.PageOrientation.Value;
            }
            if (printDialog.ShowDialog() == true)
            {
                PrintEngine instantPrint = new PrintEngine(log);
                instantPrint.DocumentToPrint = print.DocumentToPrint;
                instantPrint.PageRangeSelection = printDialog.PageRangeSelection;
                instantPrint.PagesRange = new List<PageRange> {printDialog.PageRange};
                instantPrint.Margins = new System.Windows.Thickness(MarginLeft * marginScaleUnit, MarginTop * marginScaleUnit,
                                               MarginRight * marginScaleUnit, MarginBottom * marginScaleUnit);
                instantPrint.ShowPageNumber = ShowPageNumber;
                instantPrint.DocumentGenerated +=
                    (s, eventArgs) =>
                        {
                            try
                            {
                                System.Printing.PrintQueue.CreateXpsDocumentWriter(printDialog.PrintQueue).
                                    Write(instantPrint.Document.GetFixedDocumentSequence(), printDialog.PrintTicket);
                            }
                            catch (Exception exception)
                            {
                                MessageBox.Show(exception.Message);
                            }
                        };

                try
                {
                    instantPrint.GenerateDocument(printDialog.PrintQueue, printDialog.PrintTicket);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message);
                }
            }

            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion //Private

        #region Overrides

        /// <summary>
        /// Saves the margins back in the stored unit with invariant culture, matching the
        /// constructor's parsing, along with the orientation and page-number setting. It then stops
        /// the timer, disposes the engine and removes this shell using the name kept in Context.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            WindowsOptions.Default.PrintingMargins = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}",
                                                                   marginLeft * marginScaleUnit, marginTop * marginScaleUnit,
                                                                   marginRight * marginScaleUnit,
                                                                   marginBottom * marginScaleUnit);
            if (printTicket != null && printTicket.PageOrientation != null)
            {
                WindowsOptions.Default.PrintingOrientation = printTicket.PageOrientation.ToString();
            }
            WindowsOptions.Default.PrintingShowPageNumber = showPageNumber;
            previewDocumentDelayedTimer.Stop();
            print.Dispose();
            base.OnClosed(e);

            string printPreviewWindowViewName = (Context as IDictionary<string, object>).TryGetValue("PrintPreviewWindowViewName") as string;
            container.Resolve<IViewManager>().RemoveShell(printPreviewWindowViewName);
        }

        #endregion

        /// <summary>
        /// Any key in the range box selects the custom-range radio button. Its Checked handler
        /// regenerates the preview if the selection was previously all pages.
        /// </summary>
        private void textBoxPagesRange_KeyUp(object sender, KeyEventArgs e)
        {
            radioButtonPagesRange.IsChecked = true;
        }

        /// <summary>
        /// Regenerates only when the check state really differs from the stored flag; an
        /// indeterminate state counts as off.
        /// </summary>
        private void checkBoxPages_Click(object sender, RoutedEventArgs e)
        {
            if ((checkBoxPages.IsChecked ?? false) != showPageNumber)
            {
                showPageNumber = checkBoxPages.IsChecked ?? false;
                PreviewDocument();
            }
        }

        /// <summary>
        /// Turning the link on copies the top margin to every side and refreshes the preview.
        /// Turning it off only calls UpdateUI, which re-enables the bottom, left and right boxes.
        /// </summary>
        private void buttonAllMarginsTogether_Click(object sender, RoutedEventArgs e)
        {
            if (buttonAllMarginsTogether.IsChecked == true)
            {
                MarginBottom = MarginLeft = MarginRight = MarginTop;
                PreviewDocument();
            }
            else
            {
                UpdateUI();
            }
        }

        /// <summary>
        /// Saves the actual size and window state that the constructor reads on the next opening.
        /// </summary>
        private void me_Closed(object sender, EventArgs e)
        {
            WindowsOptions.Default.PrintingPrintPreviewHeight = ActualHeight;
            WindowsOptions.Default.PrintingPrintPreviewWidth = ActualWidth;
            WindowsOptions.Default.PrintingPrintPreviewWindowState = this.WindowState.ToString();
        }
    }
}
