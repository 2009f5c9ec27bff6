/*
 * Code-behind for a WPF user control that shows a list of case data entries, each with a read-only
 * display and an edit control, and writes edited values back through the view model. Rows switch
 * state through the Tag of an ancestor Grid named "GridRoot": focus or a click on the read-only
 * part, and the loading of additional entries, set it to "true", while saves and valid edits reset
 * it. When an edit control loses keyboard focus or a date picker closes, the value is checked with
 * IsGraphicValueDifferenteToValueEnter and IsPossibleToSave, pushed through its binding and saved
 * with Model.SaveUpdateCaseData. Text boxes whose text is recognised as a URL are underlined, open
 * on Ctrl+click, and can get a tooltip hosting a WebBrowser preview; those browsers are tracked in
 * webBrowsers so that CleanTextBox, DisposeWebBrowser and Destroy can dispose them. Preview-input
 * and key handlers filter typed text and steer focus between controls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Composite.Regions;
using Torravan.Platform.Commons.Logging;
using System.Windows.Documents;
using Torravan.Desktop.WPFCommon.Controls;
using ILogger = Torravan.Platform.Commons.Logging.ILogger;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    /// <summary>
    /// Interaction logic for GenericDataView.xaml
    /// </summary>
    public partial class GenericDataView : UserControl, IGenericDataView
    {
        /// <summary>
        /// Child logger named "GenericDataView", derived from the logger passed to the constructor.
        /// </summary>
        private Torravan.Platform.Commons.Logging.ILogger log;

        /// <summary>
        /// Theme source; the link styling reads CurrentTheme.IsHighContrast to choose white text
        /// instead of blue or the system text brush.
        /// </summary>
        private Torravan.Desktop.Infrastructure.Theming.IThemeManager theManager;

        /// <summary>
        /// Validates values against an entry's AdvancedConfig (max length, regex, int and float
        /// formats) when saving, while typing and when edit controls load.
        /// </summary>
        readonly Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.ICaseDataHelper  caseDataHelper;

        /// <summary>
        /// Set only by ChangeDefaultItemsSource, so Destroy clears the ItemsSource binding only
        /// when this view replaced it.
        /// </summary>
        bool isChangedDefaultItemsSource = false;
        private bool _UCKeyboardFocused;

        /// <summary>
        /// Preview browsers keyed by the TextBox whose tooltip hosts them; EditValue_TextChanged
        /// writes the entry again on each URL edit, and DisposeWebBrowser or Destroy remove it.
        /// </summary>
        internal System.Collections.Generic.Dictionary<object, System.Windows.Controls.WebBrowser> webBrowsers;

        /// <summary>
        /// Model is assigned before InitializeComponent, so DataContext already holds the view
        /// model when the XAML bindings are built. NaN width and height leave the control sized by
        /// its container. The logger must be non-null because CreateChildLogger is called on it.
        /// </summary>
        public GenericDataView(IGenericDataViewModel viewModel, Torravan.Platform.Commons.Logging.ILogger log, Torravan.Desktop.Infrastructure.Theming.IThemeManager theManager, Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.ICaseDataHelper caseDataHelper)
        {
            Model = viewModel;
            this.theManager = theManager;
            this.caseDataHelper = caseDataHelper;

            this.log = log.CreateChildLogger("GenericDataView");

            InitializeComponent();

            Width = double.NaN;
            Height = double.NaN;
            webBrowsers = new Dictionary<object, WebBrowser>();
        }

        #region IViewSupportingRegions Members

        public IRegionManager RegionManager { get; set; }

        #endregion

        #region IView Members

        public object Context { get; set; }

        /// <summary>
        /// Replaces the ItemsSource binding of the entry list and records that it did so; Destroy
        /// relies on that flag to clear the binding again.
        /// </summary>
        public void ChangeDefaultItemsSource(Binding binding)
        {
            isChangedDefaultItemsSource = true;
            ItemsControlCaseData.SetBinding(ItemsControl.ItemsSourceProperty, binding);
        }

        public void Create()
        {
        }

        /// <summary>
        /// Tears the view down: clears a replaced ItemsSource binding, disposes every tracked
        /// preview browser, empties the map and drops the DataContext by setting Model to null.
        /// After this call Model returns null.
        /// </summary>
        public void Destroy()
        {
            if (isChangedDefaultItemsSource)
            {
               BindingOperations.ClearBinding(ItemsControlCaseData, ItemsControl.ItemsSourceProperty);
            }

            foreach (var wb in webBrowsers.Values)
            {
                wb.Dispose();
            }

            webBrowsers.Clear();

            Model = null;
        }

        #endregion

        #region IPassingViewModel Members

        /// <summary>
        /// Backed by DataContext; the getter returns null when DataContext holds anything that is
        /// not an IGenericDataViewModel.
        /// </summary>
        public IGenericDataViewModel Model
        {
            get { return DataContext as IGenericDataViewModel; }
            set { DataContext = value; }
        }

       
        #endregion UserControlActive Members
        /// <summary>
        /// PropertyChanged is raised on every set, even when the value is unchanged; the two
        /// keyboard focus handlers below set it as focus enters or leaves the control.
        /// </summary>
        public bool UCKeyboardFocused
        {
            get { return _UCKeyboardFocused; }
            set
            {
                _UCKeyboardFocused = value;
                OnPropertyChanged("UCKeyboardFocused");
            }
        }

        /// <summary>
        /// The browser is removed from the map before it is disposed, so a later lookup never
        /// returns a disposed instance; keys not in the map are ignored.
        /// </summary>
        internal void DisposeWebBrowser(object element)
        {
            if (webBrowsers.ContainsKey(element))
            {
                var browser = webBrowsers[element];
                webBrowsers.Remove(element);

                if (browser != null)
                {
                    browser.Dispose();
                }
            }
        }

        #region LostKeyboardFocus handler
        void UserControl_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            UCKeyboardFocused = false;
        }
        #endregion

        #region GotKeyboardFocus handler
        void UserControl_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            UCKeyboardFocused = true;
        }
        #endregion 

        #region ReadOnlyValue Control handlers

        /// <summary>
        /// Runs when the read-only display of an entry gets focus. The matching edit control is
        /// found by going up two ContentPresenter levels from the sender and then searching down
        /// for an element named "EditValue"; the row's GridRoot Tag becomes "true" and focus is
        /// handed to that edit control. Nothing happens when no GridRoot ancestor exists.
        /// </summary>
        private void ReadOnlyValue_GotFocus(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;

            ContentPresenter template1 = Utils.FindParent<ContentPresenter>(fe);

            ContentPresenter template2 = Utils.FindParent<ContentPresenter>(template1);

            var editValue = Utils.FindVisualChildByName<UIElement>(template2, "EditValue");

            Grid grid = Utils.FindParentByName<Grid>(fe, "GridRoot");
            if (grid != null)
            {
                grid.Tag = "true";

                // The case data is fetched only for the debug trace, so the lookup is skipped when
                // debug logging is off.
                if (log.IsDebugEnabled)
                {
                    CaseData caseData = fe.GetCaseData();

                    if (caseData != null)
                    {
                        log.DebugFormat("ReadOnlyValue_GotFocus - type: {0}", caseData.GetType().ToString());
                    }
                }

                editValue.Focus();
            }
        }

        #endregion ReadOnlyValue Control handlers

        #region EditValue Controls handlers

        private void EditValue_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Commits an edit when keyboard focus leaves an edit control, provided the row and its
        /// case data can be found.
        /// </summary>
        private void EditValue_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            //IF this is a context menu event, ignore.
            ContextMenu contextMenu = e.NewFocus as ContextMenu;
            // Opening the control's own context menu moves focus into the menu; returning here
            // keeps the entry from being saved in the middle of an edit.
            if (contextMenu != null
                && sender == contextMenu.PlacementTarget)
            {
                return;
            }

            FrameworkElement fe = sender as FrameworkElement;

            Grid grid = Utils.FindParentByName<Grid>(fe, "GridRoot");
            CaseData caseData = fe.GetCaseData();

            if (grid != null && caseData != null)
            {
                // For a given sender at most one of the four casts succeeds; its current value and
                // the binding of its value property are taken, and any other control type leaves
                // newValue null, which IsPossibleToSave rejects.
                object newValue = null;
                ComboBox comboBox = sender as ComboBox;
                TextBox textBox = sender as TextBox;
                DateTimePicker dateTimePicker = sender as DateTimePicker;
                CheckBox checkBox = sender as CheckBox;
                BindingExpression bindingExpression = null;

                if (comboBox != null)
                {
                    newValue = comboBox.SelectedValue;
                    // For a combo box the value checked is SelectedValue, while the binding pushed
                    // to the source is the one on SelectedItem.
                    bindingExpression = BindingOperations.GetBindingExpression(comboBox, Selector.SelectedItemProperty);
                }

                if (textBox != null)
                {
                    newValue = textBox.Text;
                    bindingExpression = BindingOperations.GetBindingExpression(textBox, TextBox.TextProperty);
                }

                if (dateTimePicker != null)
                {
                    newValue = dateTimePicker.DateTimeSelected;
                    bindingExpression = BindingOperations.GetBindingExpression(dateTimePicker, DateTimePicker.DateTimeSelectedProperty);
                }

                if (checkBox != null)
                {
                    newValue = checkBox.IsChecked;
                    bindingExpression = BindingOperations.GetBindingExpression(checkBox, ToggleButton.IsCheckedProperty);
                }

                if (IsPossibleToSave(caseData, newValue))
                {
                    log.Debug("EditValue_LostKeyboardFocus - IsPossibleToSave(caseData, newValue) == true)");
                    // After a save the row Tag holds the boolean false; the Loaded handlers later
                    // read it through ToString as "False".
                    grid.Tag = false;

                    if (bindingExpression != null)
                    {
                        // UpdateSource first writes the control value into the bound property, and
                        // only then is SynchronizeGraphicDataValueToDataValue called, so the entry
                        // is aligned before the save below.
                        bindingExpression.UpdateSource();
                        caseData.SynchronizeGraphicDataValueToDataValue();
                    }

                    // Combo boxes additionally get DataValue set to the string form of
                    // GraphicDataValue before the save.
                    if (comboBox != null)
                    {
                        caseData.DataValue = caseData.GraphicDataValue.ToString();
                    }

                    Model.SaveUpdateCaseData(caseData);
                }
                else
                {
                    log.Debug("EditValue_LostKeyboardFocus - IsPossibleToSave(caseData, newValue) == false)");
                }
            }
        }

        /// <summary>
        /// Returns false when the entered value matches the stored GraphicDataValue, and true when
        /// it differs. Both values null counts as equal; exactly one null counts as different. The
        /// comparison kind comes from the AdvancedConfig "display-type" or, when absent, from the
        /// runtime type of the old value: string, int, float, bool and date compare ToString forms,
        /// so an old long 42 and a new string "42" are equal. Null caseData yields true and any
        /// exception yields false.
        /// </summary>
        public bool IsGraphicValueDifferenteToValueEnter(CaseData caseData, object newValue)
        {
            if (caseData != null)
            {
                try
                {
                    if (caseData.GraphicDataValue == null && newValue == null)
                    {
                        return false;
                    }

                    if (caseData.GraphicDataValue == null || newValue == null)
                    {
                        return true;
                    }

                    // An additional entry carrying "isDefault" reports a change exactly once: the
                    // key is removed here, so later calls fall through to the normal comparison.
                    if (caseData.IsAdditional
                        && caseData.AdvancedConfig != null
                        && caseData.AdvancedConfig.ContainsKey("isDefault"))
                    {
                        caseData.AdvancedConfig.Remove("isDefault");
                        return true;
                    }

                    object oldgraphicDataValue = caseData.GraphicDataValue;

                    string viewtype = null;
                    if (caseData.AdvancedConfig != null && caseData.AdvancedConfig.ContainsKey("display-type"))
                    {
                        viewtype = caseData.AdvancedConfig["display-type"] as string;
                    }

                    // A configured display-type takes precedence; the runtime-type tests apply
                    // only when it is null or empty.
                    if (viewtype == "string" || (string.IsNullOrEmpty(viewtype) && oldgraphicDataValue is CustString)
                        || viewtype == "int" || (string.IsNullOrEmpty(viewtype) && oldgraphicDataValue is long)
                        || viewtype == "float" || (string.IsNullOrEmpty(viewtype) && oldgraphicDataValue is float))
                    {
                        if (oldgraphicDataValue.ToString() == newValue.ToString())
                        {
                            return false;
                        }
                    }

                    if (viewtype == "bool" || (string.IsNullOrEmpty(viewtype) && oldgraphicDataValue is bool))
                    {
                        if (oldgraphicDataValue.ToString() == newValue.ToString())
                        {
                            return false;
                        }
                    }

                    if (viewtype == "date" || (string.IsNullOrEmpty(viewtype) && oldgraphicDataValue is DateTime))
                    {
                        if (oldgraphicDataValue.ToString() == newValue.ToString())
                        {
                            return false;
                        }
                    }

                    // For enum entries the new value must be a KeyValuePair<string,string>, and
                    // only its Key is compared with the old value; any other shape is reported as
                    // changed.
                    if (viewtype == "enum" || (string.IsNullOrEmpty(viewtype) && oldgraphicDataValue is SelectFromList))
                    {
                        if (newValue is KeyValuePair<string, string>)
                        {
                            if (((KeyValuePair<string, string>)newValue).Key != null)
                            {
                                if (oldgraphicDataValue.ToString() == ((KeyValuePair<string, string>)newValue).Key.ToString())
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Comparison errors count as unchanged, so EditValue_IsDropDownOpened then
                    // skips the save.
                    log.Error("IsGraphicValueDifferenteToValueEnter ,Exception", exc);

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validates a value before it is saved. Null case data, a null new value or an exception
        /// gives false. The display-type in AdvancedConfig selects the check: strings must pass
        /// both the max-length and regex checks of the helper, int and float text must pass the
        /// matching format check, and every other combination is accepted, including a type
        /// mismatch such as "int" with a non-string value.
        /// </summary>
        protected bool IsPossibleToSave(CaseData caseData, object newValue)
        {
            if (caseData != null)
            {
                try
                {
                    if (newValue == null)
                    {
                        log.ErrorFormat("IsPossibleToSave,the new value of case data {0}('{1}') is null", caseData.Key, caseData.DisplayName);
                        return false;
                    }

                    string viewtype = null;
                    if (caseData.AdvancedConfig != null && caseData.AdvancedConfig.ContainsKey("display-type"))
                    {
                        viewtype = caseData.AdvancedConfig["display-type"] as string;
                    }

                    if (viewtype == "bool" && newValue is bool)
                    {
                        return true;
                    }

                    if (viewtype == "string" && newValue is string)
                    {
                        return caseDataHelper.IsValidStringFormatMaxLength(newValue, caseData.AdvancedConfig)
                            && caseDataHelper.IsValidStringFormatRegex(newValue, caseData.AdvancedConfig);
                    }

                    if (viewtype == "int" && newValue is string)
                    {
                        return caseDataHelper.IsValidIntFormat(newValue, caseData.AdvancedConfig);
                    }
                    if (viewtype == "float" && newValue is string)
                    {
                        return caseDataHelper.IsValidFloatFormat(newValue, caseData.AdvancedConfig);
                    }
                    if (viewtype == "enum" && newValue.GetType().Name.ToString() == "enum")
                    {
                        return true;
                    }

                    if (viewtype == "list" && newValue is SelectFromList)
                    {
                        return true;
                    }

                    if (viewtype == "date" && newValue is DateTime)
                    {
                        return true;
                    }
                    
                    return true;
                }
                catch (Exception exc)
                {
                    log.Error("IsPossibleToSave ,Exception", exc);
                }
            }

            return false;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given property name; nothing happens without
        /// subscribers.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Mouse-down counterpart of ReadOnlyValue_GotFocus: it marks the row's GridRoot Tag "true"
        /// but does not move focus.
        /// </summary>
        private void ReadOnlyValue_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;

            ContentPresenter template1 = Utils.FindParent<ContentPresenter>(fe);

            ContentPresenter template2 = Utils.FindParent<ContentPresenter>(template1);

            var editValue = Utils.FindVisualChildByName<UIElement>(template2, "EditValue");

            Grid grid = Utils.FindParentByName<Grid>(fe, "GridRoot");
            if (grid != null)
            {
                grid.Tag = "true";
            }
        }

        /// <summary>
        /// On load the frame focus handler is attached and keyboard focus goes to the entry list;
        /// UCCaseDataView_Unloaded detaches the same handler, so the two must stay paired.
        /// </summary>
        private void UCCaseDataView_Loaded(object sender, RoutedEventArgs e)
        {
            this.GotKeyboardFocus += OnFrameGotKeyboardFocus;
            Keyboard.Focus(this.ItemsControlCaseData);
        }

        /// <summary>
        /// Sets the Silent property on the ActiveX browser behind a WPF WebBrowser, reached by
        /// reflection through the non-public field "_axIWebBrowser2", so script errors in previewed
        /// pages do not raise dialog boxes. This is best effort: a missing field, a COM object not
        /// yet created or any exception leaves the browser as it is.
        /// </summary>
        private void HideScriptErrors(WebBrowser wb)
        {
            try
            {
                FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
                if (fiComWebBrowser == null)
                    return;
                object objComWebBrowser = fiComWebBrowser.GetValue(wb);
                if (objComWebBrowser == null)
                    return;
                objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { true });
            }
            catch { }
        }

        /// <summary>
        /// Reacts to every text change in an edit text box. For writable entries it passes the text
        /// to Model.SetEditableCurrentValue and resets the row Tag to "false" when the box is not
        /// focused, the text passes IsValidAnyFormat and the Tag is "true". It then decides whether
        /// the whole text is a URL and either styles it as a link with an optional browser preview
        /// tooltip, or restores normal styling and removes any preview.
        /// </summary>
        private void EditValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBlock = sender as TextBox;
            if (textBlock != null)
            {
                var caseData = textBlock.GetCaseData();

                if (caseData != null)
                {
                    string textInControl = textBlock.Text;
                    if (!caseData.ReadOnly)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("EditValue_TextChanged - set Edited value of {0} to {1} [{2}]", caseData.Key, textInControl, Model.Id);
                        }

                        Model.SetEditableCurrentValue(caseData, textInControl);

                        Grid grid = Utils.FindParentByName<Grid>(textBlock, "GridRoot");
                        if (grid != null && !textBlock.IsKeyboardFocused
                    	    && caseDataHelper.IsValidAnyFormat(textInControl, caseData.AdvancedConfig)
                            && grid.Tag == "true")
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("EditValue_TextChanged - new value ({0}) is valid and equal to DataValue: reset the 'Tag' property to false and set the edit source to 0 [ViewModel id={1}]", textInControl, Model.Id);
                            }

                            grid.Tag = "false";
                        }
                    }

                    // Preview options come from AdvancedConfig: "url-preview.enable" turns the
                    // browser tooltip on, "url-preview.size" gives its size text, and
                    // "expression.url" gives a regex used when AnchorHelp finds no link.
                    string pattern = null;
                    bool systemextensions = false;
                    string systemextensionssize = "";
                    if (caseData.AdvancedConfig != null)
                    {
                        if (caseData.AdvancedConfig.ContainsKey("url-preview.enable"))
                        {
                            systemextensions = true;
                            if (caseData.AdvancedConfig.ContainsKey("url-preview.size"))
                            {                               
                                systemextensionssize = caseData.AdvancedConfig["url-preview.size"] as string;
                            }
                        }

                        if (caseData.AdvancedConfig.ContainsKey("expression.url"))
                        {
                            pattern = caseData.AdvancedConfig["expression.url"] as string;
                        }
                    }

                    bool isurl = false;
                    string url = null;
                    string urlnav = null;
                    // AnchorHelp wins when it recognises a link. The regex fallback counts only a
                    // match equal to the entire text, so a URL embedded in a sentence is not
                    // treated as a link.
                    Anchor recogUrl = AnchorHelp.GetAnchor(textBlock.Text);
                    if (recogUrl != null)
                    {
                        url = recogUrl.HRef;
                        urlnav = recogUrl.HRef;
                        isurl = true;
                    }
                    else if (!string.IsNullOrEmpty(pattern))
                    {
                        // The Regex is constructed from the configured pattern on every text
                        // change.
                        System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(pattern); 
                        
                        string textBlockWithHyperlink = textBlock.Text;
                        var mc = re.Matches(textBlockWithHyperlink);
                        foreach (System.Text.RegularExpressions.Match match in mc)
                        {
                            if (match.Value == textBlockWithHyperlink)
                            {
                                isurl = true;
                                url = match.Value;
                                urlnav = match.Value;
                                break;
                            }
                        }
                    }

                    if (isurl)
                    {
                        // Tag keeps the link as typed; EditValue_PreviewMouseLeftButtonUp opens it
                        // on Ctrl+click.
                        textBlock.Tag = url;
                        textBlock.TextDecorations = System.Windows.TextDecorations.Underline;
                        if (theManager.CurrentTheme.IsHighContrast)
                        {
                            textBlock.Foreground = Brushes.White;
                        }
                        else
                        {
                            textBlock.Foreground = Brushes.Blue;
                        }

                        if (!urlnav.StartsWith(Uri.UriSchemeHttp, StringComparison.InvariantCultureIgnoreCase))
                        {
                            urlnav = string.Format("{0}://{1}", Uri.UriSchemeHttp, urlnav);
                        }

                        SupportedWebBrowserToolTip tooltip = null;
                        try
                        {
                            if (systemextensions)
                            {
                                double width = 0.0;
                                double height = 0.0;
                                // GetSize parses the configured size text into width and height;
                                // when parsing fails, the "700;500" default is parsed instead.
                                if (!WebBrowserSize.GetSize(systemextensionssize, out width, out height))
                                {
                                    WebBrowserSize.GetSize("700;500", out width, out height);
                                }

                                // Building the Uri can throw for malformed text; the catch below
                                // then leaves tooltip null, so the box keeps its current ToolTip.
                                Uri myuri = new Uri(urlnav);

                                var existingTip = textBlock.ToolTip as SupportedWebBrowserToolTip;
                                // A browser already hosted in this box's preview tooltip is
                                // reused, so repeated edits do not create a new browser per
                                // keystroke; webBrowsers is then pointed at the browser in use.
                                WebBrowser webBrowser = (existingTip != null ? existingTip.Content as WebBrowser : null) ?? new WebBrowser();

                                HideScriptErrors(webBrowser);

                                webBrowsers[textBlock] = webBrowser;
                                webBrowser.Width = width;
                                webBrowser.Height = height;

                                tooltip = textBlock.ToolTip as SupportedWebBrowserToolTip;
                                // Each text box gets a new tooltip only once. It is shown for
                                // Int32.MaxValue milliseconds and navigates lazily in
                                // myToolTip_Loaded; later edits only change its ParentUri.
                                if (tooltip == null)
                                {
                                    ToolTipService.SetShowDuration(textBlock, System.Int32.MaxValue);
                                    tooltip = new SupportedWebBrowserToolTip
                                    {
                                        ParentUri = myuri,
                                        Content = webBrowser,
                                    };
                                    tooltip.Loaded += myToolTip_Loaded;
                                }
                                else
                                {
                                    tooltip.ParentUri = myuri;                                    
                                }
                            }
                        }
                        catch
                        {                                                                                    
                            tooltip = null;   
                        }

                        // When preview is disabled, tooltip stays null and the box keeps whatever
                        // ToolTip it already had.
                        if (tooltip != null)
                        {
                            textBlock.ToolTip = tooltip;
                        }
                  
                       
                    }
                    else
                    {
                        // The text is not a URL, so link styling and Tag are cleared, and
                        // CleanTextBox disposes any preview browser left over from earlier text.
                        textBlock.TextDecorations = null;
                        if (theManager.CurrentTheme.IsHighContrast)
                        {
                            textBlock.Foreground = Brushes.White;
                        }
                        else
                        {
                            textBlock.Foreground = SystemColors.ControlTextBrush;
                        }
                        textBlock.Tag = null;

                        CleanTextBox(textBlock);
                    }
                }
            }
        }


        /// <summary>
        /// Check boxes save as soon as they are toggled: the IsChecked binding is pushed to its
        /// source, the values are synchronised and the entry is saved without waiting for focus
        /// loss.
        /// </summary>
        private void EditValue_CheckBoxUpdated(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            CaseData caseData = UtilsAdvancedCfgCaseData.GetCaseData(sender);
            if (checkBox != null && caseData != null)
            {
                var bindingExpression = BindingOperations.GetBindingExpression(checkBox, ToggleButton.IsCheckedProperty);
                if (bindingExpression != null)
                {
                    bindingExpression.UpdateSource();
                    caseData.SynchronizeGraphicDataValueToDataValue();
                }

                Model.SaveUpdateCaseData(caseData);
            }
        }

        /// <summary>
        /// Detaches the tooltip Loaded handler and empties the tooltip before its browser is
        /// disposed through DisposeWebBrowser, then removes the ToolTip from the box. Boxes without
        /// a preview tooltip are left alone.
        /// </summary>
        private void CleanTextBox( TextBox textBox)
        {
            if (textBox != null)
            {
                var toolTip = textBox.ToolTip as SupportedWebBrowserToolTip;
                if (toolTip != null)
                {
                    toolTip.Loaded -= myToolTip_Loaded;
                    toolTip.Content = null;
                    toolTip.ParentUri = null;

                    DisposeWebBrowser(textBox);

                    textBox.ToolTip = null;
                }
            }
        }

        /// <summary>
        /// Navigation happens when the tooltip loads rather than when it is built, and only if the
        /// browser's Source differs from ParentUri, so showing the same preview again does not
        /// reload the page.
        /// </summary>
        private void myToolTip_Loaded(object sender, RoutedEventArgs e)
        {
            var toolTip = sender as SupportedWebBrowserToolTip;
            if (toolTip != null)
            {
                var webBrowser = toolTip.Content as WebBrowser;
                if (toolTip.ParentUri != null && webBrowser != null)
                {
                    if (webBrowser.Source != toolTip.ParentUri)
                    {
                        webBrowser.Navigate(toolTip.ParentUri);
                    }
                }
            }
        }

        /// <summary>
        /// Selects all text when a text box gets keyboard focus, so typing replaces the old value.
        /// </summary>
        private void EditValue_GotKeyboardFocus( object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            if (txtBox != null)
            {
                txtBox.Select(0, txtBox.Text.Length);
            }
        }

        /// <summary>
        /// Blocks input that would make the text exceed the entry's max length. The candidate text
        /// is the current text with the selection removed and the input inserted at SelectionStart;
        /// for example "abc" with "b" selected and "x" typed gives "axc".
        /// </summary>
        private void EditStringValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            if (txtBox != null && txtBox.Text != null)
            {
                string currTxt = txtBox.Text;
                currTxt = currTxt.Remove(txtBox.SelectionStart, txtBox.SelectionLength);
                currTxt = currTxt.Insert(txtBox.SelectionStart, e.Text);

                var caseData = UtilsAdvancedCfgCaseData.GetCaseData(txtBox);
                if (caseData != null && !caseDataHelper.IsValidStringFormatMaxLength(currTxt, caseData.AdvancedConfig))
                {
                    e.Handled = true;
                    return;
                }
            }

            e.Handled = false;
        }

        /// <summary>
        /// Blocks input that would leave text that does not parse as a long. The candidate is built
        /// as in EditStringValue_PreviewTextInput: "12" with the caret at 1 and "a" typed gives
        /// "1a2", which fails TryParse and is rejected. A lone "-" is let through so that a
        /// negative number can be started.
        /// </summary>
        private void EditIntValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            if (txtBox != null)
            {
                string currTxt = txtBox.Text;
                long value = 0;
                if (currTxt != null)
                {
                    currTxt = currTxt.Remove(txtBox.SelectionStart, txtBox.SelectionLength);
                    currTxt = currTxt.Insert(txtBox.SelectionStart, e.Text);

                    if (currTxt == "-")
                    {
                        e.Handled = false;
                        return;
                    }

                    if (!long.TryParse(currTxt, out value))
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }

            e.Handled = false;
        }

        /// <summary>
        /// Same rule using float.TryParse, which follows the current culture; a lone "-" is
        /// accepted as the start of a negative value.
        /// </summary>
        private void EditFloatValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            if (txtBox != null)
            {
                string currTxt = txtBox.Text;
                float value = 0;
                if (currTxt != null)
                {
                    currTxt = currTxt.Remove(txtBox.SelectionStart, txtBox.SelectionLength);
                    currTxt = currTxt.Insert(txtBox.SelectionStart, e.Text);

                    if (currTxt == "-")
                    {
                        e.Handled = false;
                        return;
                    }

                    if (!float.TryParse(currTxt, out value))
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }

            e.Handled = false;
        }

        /// <summary>
        /// While a read-only text block's context menu is open, the menu is placed below the block
        /// and the block is highlighted; ContextMenu_Closed makes its background transparent again.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            var contextMenu = sender as ContextMenu;
            if (contextMenu == null)
            {
                return;
            }

            Popup popup = contextMenu.Parent as Popup;
            if (popup != null)
            {
                var textBlock = popup.PlacementTarget as TextBlock;
                if (textBlock != null)
                {
                    textBlock.ContextMenu.Placement = PlacementMode.Bottom;
                    textBlock.Background = Brushes.LightSteelBlue;
                }
            }
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            var contextMenu = sender as ContextMenu;
            if (contextMenu == null)
            {
                return;
            }

            Popup popup = contextMenu.Parent as Popup;
            if (popup != null)
            {
                var textBlock = popup.PlacementTarget as TextBlock;
                if (textBlock != null)
                {
                    textBlock.Background = Brushes.Transparent;
                }
            }
        }

        /// <summary>
        /// Copies the Tag URL of the first Hyperlink inline found in the menu's target text block;
        /// when there is none, it copies the DataValue of the CaseData held in the menu item's Tag.
        /// Clipboard or other failures are logged at info level and otherwise ignored.
        /// </summary>
        private void MenuItemCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;

                if (menuItem == null)
                {
                    return;
                }

                ContextMenu contextMenu = menuItem.Parent as ContextMenu;
                if (contextMenu != null)
                {
                    TextBlock textBlock = contextMenu.PlacementTarget as TextBlock;
                    if (textBlock != null
                    	&& textBlock.Inlines != null)
                    {
                        foreach (var inl in textBlock.Inlines)
                        {
                            Hyperlink hl = inl as Hyperlink;
                            if (hl != null)
                            {
                                var url = hl.Tag as string;
                                if (!string.IsNullOrEmpty(url))
                                {
                                    Clipboard.SetText(url);
                                    return;
                                }
                            }
                        }
                    }
                }

                CaseData caseData = menuItem.Tag as CaseData;
                if (caseData != null)
                {
                    Clipboard.SetText(caseData.DataValue.ToString());
                }
            }
            catch (Exception exc)
            {
                log.Info("GenericDataView Copy:" + exc.ToString());
            }
        }

        

        private void UCCaseDataView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.GotKeyboardFocus -= OnFrameGotKeyboardFocus;
        }
        /// <summary>
        /// Walks outward through nested focus scopes from the newly focused element, recording it
        /// as the focused element of each enclosing scope until the main window scope is reached.
        /// The walk is capped at ten steps; this cap also ends it when a scope has no UIElement
        /// parent, because the scope then stays the same while deepness counts down.
        /// </summary>
        private void OnFrameGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus is DependencyObject)
            {
                int deepness = 10;
                DependencyObject d = e.NewFocus as DependencyObject;
                DependencyObject scope = FocusManager.GetFocusScope(d);
                while (scope != Application.Current.MainWindow && deepness-- > 0)
                {
                    UIElement parent = VisualTreeHelper.GetParent(scope) as UIElement;
                    if (parent != null)
                    {
                        scope = FocusManager.GetFocusScope(parent);
                        FocusManager.SetFocusedElement(scope, e.NewFocus);
                    }
                }
            }
        }
        private void EditValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Enter is swallowed and turned into a move to the next focusable element, as Tab would
        /// do.
        /// </summary>
        private void Control_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                FrameworkElement fe = sender as FrameworkElement;
                if (fe != null)
                {
                    fe.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }

        /// <summary>
        /// Enter toggles the date picker drop-down and focuses its "PART_toggleButton"; when this
        /// closes the drop-down, focus is moved forward twice from the picker. Escape closes the
        /// drop-down and moves forward once. Both keys are marked handled and other keys pass
        /// through. Nothing happens when the sender is not a DateTimePicker or has no such toggle
        /// button.
        /// </summary>
        private void DateTimePicker_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var picker = sender as DateTimePicker;
            var toggleButton = GenericDataView.FindChild<ToggleButton>(picker, "PART_toggleButton");

            if (picker == null || toggleButton == null)
            {
                return;
            }

            if (e.Key == Key.Return)
            {      
                picker.IsDropDownOpen = !picker.IsDropDownOpen;

                toggleButton.Focus();

                Keyboard.Focus(toggleButton);

                if (!picker.IsDropDownOpen)
                {
                    FrameworkElement fe = sender as FrameworkElement;
             
                    if (fe != null)
                    {
                        fe.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        fe.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                }

                e.Handled = true;
            }

            if (e.Key == Key.Escape)
            {
                picker.IsDropDownOpen = false;
                toggleButton.Focus();
                Keyboard.Focus(toggleButton);

                FrameworkElement fe = sender as FrameworkElement;
       
                if (fe != null)
                {
                    fe.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }


                e.Handled = true;
            }
        }

        /// <summary>
        /// Ctrl+left-click on a text box whose Tag holds a URL set by EditValue_TextChanged opens
        /// that URL through Process.Start on a background thread, keeping the UI thread free;
        /// failures are logged as warnings.
        /// </summary>
        private void EditValue_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextBox textBlock = sender as TextBox;          

            if (textBlock != null && ((int)Keyboard.Modifiers & (int)ModifierKeys.Control) > 0)
            {
                var url = textBlock.Tag as string;
                if (!string.IsNullOrEmpty(url))
                {
                    new System.Threading.Thread(() =>
                    {
                        try
                        {
                            System.Diagnostics.Process.Start(url);
                        }
                        catch (Exception exc)
                        {
                            log.Warn("Cannot browse url '" + url + "', Exception", exc);
                        }
                    })
                        {
                            IsBackground = true
                        }.Start();
                }
            }
        }

        /// <summary>
        /// Copies a non-empty string DataValue into the text block when it differs from the shown
        /// text, then hands the resulting text to MatchURLService.
        /// </summary>
        private void ReadOnlyValue_Loaded(object sender, RoutedEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;
            if (textBlock != null)
            {
                var caseData = textBlock.GetCaseData();
                if (caseData != null)
                {
                    string dataValue = caseData.DataValue as string;
                    if (!String.IsNullOrEmpty(dataValue) && dataValue != textBlock.Text)
                    {
                        textBlock.Text = dataValue;
                    }
                }

                MatchURLService.MatchURL(textBlock, textBlock.Text);
            }
        }

        /// <summary>
        /// Disposes the preview browser of an edit text box when the box leaves the tree.
        /// </summary>
        private void EditValue_Unloaded(object sender, RoutedEventArgs e)
        {
            CleanTextBox(sender as TextBox);
        }

        /// <summary>
        /// Hides an additional entry, clears its IsAdditional flag and asks the view model to
        /// remove it; the CaseData must be in the button's Tag.
        /// </summary>
        private void ReadOnlyButtonRemove_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                CaseData caseData = button.Tag as CaseData;
                if (caseData != null)
                {
                    caseData.Visibility = Visibility.Collapsed;
                    caseData.IsAdditional = false;

                    Model.RemoveAdditionalCaseData(caseData);
                }
            }
        }

        /// <summary>
        /// For an additional entry, the first load marks the row as editing and focuses the box.
        /// The early return happens when the row Tag is set to anything whose string form is not
        /// "False": a boolean false, set after a save, gives "False" and continues, while the
        /// string "false" does not match case-sensitively and returns. For other entries the stored
        /// value is checked with IsValidAnyFormat, with a CustString turned into text first, and an
        /// invalid value forces the Tag to "true".
        /// </summary>
        private void EditValue_Loaded(object sender, RoutedEventArgs e)
        {
            var caseData = UtilsAdvancedCfgCaseData.GetCaseData(sender);
            if (caseData != null)
            {
                TextBox textBox = sender as TextBox;
                if (textBox != null)
                {
                    Grid grid = Utils.FindParentByName<Grid>(textBox, "GridRoot");
                    if (caseData.IsAdditional)
                    {
                        if (grid != null)
                        {
                            if (grid.Tag != null && grid.Tag.ToString() != "False")
                            {
                                return;
                            }

                            grid.Tag = "true";
                        }

                        textBox.Focusable = true;
                        textBox.Focus();
                        Keyboard.Focus(textBox);
                    }
                    else
                    {
                        if (grid != null)
                        {
                            object dataValue = caseData.GraphicDataValue;

                            if (dataValue is CustString)
                            {
                                dataValue = dataValue.ToString();
                            }
                            if (!caseDataHelper.IsValidAnyFormat(dataValue, caseData.AdvancedConfig))
                            {
                                if(log.IsDebugEnabled)
                                {
                                    log.DebugFormat("EditValue_Loaded - wrong format in CaseData {0}; value={1} - force tag=true", caseData.Key, dataValue);
                                }

                                grid.Tag = "true";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Date-picker form of the additional-entry handling in EditValue_Loaded; the picker also
        /// gets the Tag "LostKeyboardFocus" before the row check.
        /// </summary>
        private void EditValueDateTimePicker_Loaded(object sender, RoutedEventArgs e)
        {
            var caseData = UtilsAdvancedCfgCaseData.GetCaseData(sender);
            if (caseData != null)
            {
                if (caseData.IsAdditional)
                {
                    DateTimePicker dateTimePicker = sender as DateTimePicker;
                    if (dateTimePicker != null)
                    {
                        dateTimePicker.Tag = "LostKeyboardFocus";
                        Grid grid = Utils.FindParentByName<Grid>(dateTimePicker, "GridRoot");
                        if (grid != null)
                        {
                            if (grid.Tag != null && grid.Tag.ToString() != "False")
                            {
                                return;
                            }

                            grid.Tag = "true";
                        }

                        dateTimePicker.Focusable = true;
                        dateTimePicker.Focus();
                        Keyboard.Focus(dateTimePicker);
                    }
                }
            }
        }

        /// <summary>
        /// Check-box form of the additional-entry handling in EditValue_Loaded: marks the row as
        /// editing and focuses the box unless the row Tag is already set.
        /// </summary>
        private void EditValueCheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            var caseData = UtilsAdvancedCfgCaseData.GetCaseData(sender);
            if (caseData != null)
            {
                if (caseData.IsAdditional)
                {
                    CheckBox checkBox = sender as CheckBox;
                    if (checkBox != null)
                    {
                        Grid grid = Utils.FindParentByName<Grid>(checkBox, "GridRoot");
                        if (grid != null)
                        {
                            if (grid.Tag != null && grid.Tag.ToString() != "False")
                            {
                                return;
                            }

                            grid.Tag = "true";
                        }

                        checkBox.Focusable = true;                       
                        checkBox.Focus();
                        Keyboard.Focus(checkBox);
                    }
                }
            }
        }

        /// <summary>
        /// Combo-box form of the additional-entry handling in EditValue_Loaded, with the same Tag
        /// rule and focus steps.
        /// </summary>
        private void EditValueComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var caseData = UtilsAdvancedCfgCaseData.GetCaseData(sender);
            if (caseData != null)
            {
                if (caseData.IsAdditional)
                {
                    ComboBox comboBox = sender as ComboBox;
                    if (comboBox != null)
                    {
                        Grid grid = Utils.FindParentByName<Grid>(comboBox, "GridRoot");
                        if (grid != null)
                        {
                            if (grid.Tag != null && grid.Tag.ToString() != "False")
                            {
                                return;
                            }

                            grid.Tag = "true";
                        }

                        comboBox.Focusable = true;
                        comboBox.Focus();
                        Keyboard.Focus(comboBox);
                    }
                }
            }
        }

        /// <summary>
        /// Handles changes of the picker's drop-down state and acts only once it closes. Closing
        /// resets the row Tag to "false"; when IsGraphicValueDifferenteToValueEnter reports the
        /// date as unchanged, nothing else happens.
        /// </summary>
        private void EditValue_IsDropDownOpened(object sender, DependencyPropertyChangedEventArgs e)
        {
            DateTimePicker control = sender as DateTimePicker;

            if (control != null && control.IsDropDownOpen)
            {
                return;
            }

            Grid grid = Utils.FindParentByName<Grid>(control, "GridRoot");
            CaseData caseData = control.GetCaseData();

            if (grid != null)
            {
                grid.Tag = "false";
                
                if (caseData != null)
                {
                    object newValue = null;
                    BindingExpression bindingExpression = null;

                    if (control != null)
                    {
                        newValue = control.DateTimeSelected;
                        bindingExpression = BindingOperations.GetBindingExpression(control, DateTimePicker.DateTimeSelectedProperty);
                    }
                    
                    if (!IsGraphicValueDifferenteToValueEnter(caseData, newValue))
                    {
                        return;
                    }

                    // A changed date that passes IsPossibleToSave is pushed to its source and
                    // saved; a rejected one is reloaded into the control from the bound source
                    // with UpdateTarget, undoing the choice.
                    if (IsPossibleToSave(caseData, newValue))
                    {
                        if (bindingExpression != null)
                        {
                            bindingExpression.UpdateSource();
                            caseData.SynchronizeGraphicDataValueToDataValue();
                        }

                        Model.SaveUpdateCaseData(caseData);
                    }
                    else
                    {
                        if (bindingExpression != null)
                        {
                            bindingExpression.UpdateTarget();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enter on a combo box moves focus on only when EditValue_PreviewKeyDown saw the matching
        /// key-down and left "PreviewKeyDown" in the Tag. The Tag is cleared, so one key press
        /// moves focus once, and a key-up arriving without that key-down is ignored.
        /// </summary>
        private void EditValue_KeyUp(object sender, KeyEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            if ((comboBox != null) && (e.Key == Key.Return))
            {
                string tag = comboBox.Tag as string;

                if ("PreviewKeyDown" == tag)
                {
                    comboBox.Tag = null;

                    FrameworkElement fe = sender as FrameworkElement;
                    if (fe != null)
                    {
                        fe.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                }
            }
        }

        /// <summary>
        /// Marks an Enter key-down for EditValue_KeyUp by storing "PreviewKeyDown" in the combo box
        /// Tag.
        /// </summary>
        private void EditValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            if ((comboBox != null) && (e.Key == Key.Return))
            {
                comboBox.Tag = "PreviewKeyDown";
            }
        }
        #endregion EditValue Controls handlers

        /// <summary>
        /// Depth-first search of the visual tree below parent for a T. With a name, only a
        /// FrameworkElement of type T with that Name matches, and the search continues below both
        /// non-T children and non-matching T children; with a null or empty name, the first T
        /// reached is returned. Returns null for a null parent or when nothing matches;
        /// DateTimePicker_PreviewKeyDown finds "PART_toggleButton" this way.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            T foundChild = null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T typedChild = child as T;
                if (typedChild == null)
                {
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null)
                    {
                        break;
                    }
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    FrameworkElement frameworkElement = child as FrameworkElement;
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        foundChild = (T)child;
                        break;
                    }

                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null)
                    {
                        break;
                    }
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }
    }
}
