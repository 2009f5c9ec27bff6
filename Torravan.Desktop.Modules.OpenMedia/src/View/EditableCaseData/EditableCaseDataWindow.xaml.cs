/*
 * Code-behind for a window that shows case data values and lets them be edited. Each value row has
 * a read-only part and an "EditValue" editor inside a Grid named GridRoot, and the handlers switch
 * that grid's Tag as a flag. Typed text is filtered by display type (string length, long, float)
 * before it is accepted. When an editor loses focus, a checkbox changes or a date picker closes,
 * the new value is compared with the case data's graphic value and checked through
 * ICaseDataHelper, and is then either written to the binding source or reset from it. Create hooks
 * inactivity and IAgentMultimedia place events, which close or cancel the window, and Destroy
 * removes those hooks and clears the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.InactivityTimeout;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.OpenMedia.View.EditableCaseData
{
    public partial class EditableCaseDataWindow : IEditableCaseDataWindow
    {
        #region Private Fields
        #region Injected dependencies
        /// <summary>
        /// eventAggregator and agentMultimedia are null-checked before use in Create and Destroy,
        /// so either may be absent. container, caseDataHelper and log are used without checks and
        /// must be supplied.
        /// </summary>
        private readonly ILogger log;
        private readonly IUnityContainer container;
        private readonly IViewManager viewManager;
        private readonly IEventAggregator eventAggregator;
        private readonly IAgentMultimedia agentMultimedia;
        private readonly ICaseDataHelper caseDataHelper;
        #endregion
        private bool isChangedDefaultItemsSource;
        #endregion

        /// <summary>
        /// Model is assigned before InitializeComponent, so DataContext is already set when the
        /// markup's bindings are created. Width and Height of NaN are WPF's auto value, so the
        /// window sizes to its content rather than to a fixed size.
        /// </summary>
        public EditableCaseDataWindow(IUnityContainer container,
            IEventAggregator eventAggregator,
            IEditableCaseDataWindowModel viewModel,
            IViewManager viewManager,
            ILogger log,
            IAgentMultimedia agentMultimedia,
            ICaseDataHelper caseDataHelper)
        {
            Model = viewModel;
            this.container = container;
            this.viewManager = viewManager;
            this.Model = viewModel;
            this.eventAggregator = eventAggregator;
            this.agentMultimedia = agentMultimedia;
            this.caseDataHelper = caseDataHelper;
            _maskResizeCursor = true;
            InitializeComponent();
            this.log = log.CreateChildLogger("EditableCaseDataWindow");
            InitializeComponent();
            Width = double.NaN;
            Height = double.NaN;
        }

        #region IView members & their privates

        #region Injected dependencies

        public IRegionManager RegionManager { get; set; }

        public object Context { get; set; }

        #endregion
        #region Implementation of IView

        public void ChangeDefaultItemsSource(Binding binding)
        {
            isChangedDefaultItemsSource = true;
        }

        /// <summary>
        /// Create and Destroy form a pair: every subscription made here is removed in Destroy. A
        /// second Create without an intervening Destroy would attach each handler twice.
        /// </summary>
        public void Create()
        {
            // The theme manager is resolved from the container on every call rather than kept, so
            // the container must still resolve IThemeManager when Destroy runs.
            container.Resolve<IThemeManager>().Register(this);
            if (eventAggregator != null)
            {
                // ThreadOption.PublisherThread runs the handler on whatever thread publishes the
                // event, which is why the handler goes through CloseWindow's dispatcher check. The
                // final true keeps a strong reference to this window in the aggregator until
                // Destroy unsubscribes.
                eventAggregator.GetEvent<InactivityDetectedEvent>().Subscribe(this.InactivityDetectedHandler, ThreadOption.PublisherThread, true);
            }
            if (agentMultimedia != null)
            {
                // Place logoff and place out-of-service are handled the same way: both go to the
                // one handler that cancels the edit.
                agentMultimedia.PlaceLoggedOff += new EventHandler<EventArgs<Enterprise.Model.Device.IDevice>>(agentMultimedia_PlaceLoggedOff);
                agentMultimedia.PlaceOutOfService += new EventHandler<EventArgs<Enterprise.Model.Device.IDevice>>(agentMultimedia_PlaceLoggedOff);
            }
        }

        /// <summary>
        /// The device in the event arguments is not examined, so any such event runs the model's
        /// CancelCommand, with the window as its parameter.
        /// </summary>
        private void agentMultimedia_PlaceLoggedOff(object sender, EventArgs<Enterprise.Model.Device.IDevice> e)
        {
            Model.CancelCommand.Execute(this);
        }

        public void Destroy()
        {
            container.Resolve<IThemeManager>().Unregister(this);
            if (eventAggregator != null)
            {
                eventAggregator.GetEvent<InactivityDetectedEvent>().Unsubscribe(this.InactivityDetectedHandler);
            }
            if (agentMultimedia != null)
            {
                // A newly created delegate still removes the earlier one, because C# delegates
                // compare equal when they wrap the same method on the same target.
                agentMultimedia.PlaceLoggedOff -= new EventHandler<EventArgs<Enterprise.Model.Device.IDevice>>(agentMultimedia_PlaceLoggedOff);
                agentMultimedia.PlaceOutOfService -= new EventHandler<EventArgs<Enterprise.Model.Device.IDevice>>(agentMultimedia_PlaceLoggedOff);
            }   
            // Setting Model to null clears DataContext, so Model returns null from here on.
            Model = null;
        }

        #region Implementation of IViewModelProvider

        /// <summary>
        /// The view model is held only in DataContext. The getter uses an as-cast, so it returns
        /// null whenever DataContext holds nothing or holds another type.
        /// </summary>
        public IEditableCaseDataWindowModel Model
        {
            get { return DataContext as IEditableCaseDataWindowModel; }
            set { DataContext = value; }
        }

        #endregion

        #endregion

        #endregion

        private delegate void CloseWindowDelegate();

        /// <summary>
        /// When called from a thread other than the application dispatcher's, it queues itself on
        /// that dispatcher at Send priority and returns; the queued call then has access and closes
        /// the window. Any exception on either path is caught and dropped, so it never reaches the
        /// event publisher.
        /// </summary>
        private void CloseWindow()
        {
            try
            {
                // If Application.Current or its Dispatcher is null, no marshalling is tried and
                // Close runs on the calling thread.
                if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new CloseWindowDelegate(CloseWindow));
                else
                    Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The event payload is ignored; any inactivity notification closes the window.
        /// </summary>
        private void InactivityDetectedHandler(object o)
        {
            CloseWindow();
        }

        /// <summary>
        /// The close button runs the model's CancelCommand, the same path as a place logoff, rather
        /// than calling Close directly.
        /// </summary>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Model.CancelCommand.Execute(this);
        }

        /// <summary>
        /// WPF's DragMove works only while the left mouse button is held down.
        /// </summary>
        private void TitleBar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragMove();
        }

        #region EditableCustomData
        /// <summary>
        /// Event on the button.Click occured when the user changes the value, 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditValueCheckBox_Changed(object sender, RoutedEventArgs e)
        {
            // Only CheckBox senders are handled. The as-cast yields null for any other sender, and
            // the method then does nothing.
            FrameworkElement addedByTemplateFramework = sender as CheckBox;
            if (addedByTemplateFramework != null)
            {
                // got the parent of addedByTemplateFramework. Tag use to pass param
                CheckBox thisCB = addedByTemplateFramework as CheckBox;

                #region obtaining the Parent
                Grid ParentOfaddedByTemplateFramework = Utils.FindParentByName<Grid>(addedByTemplateFramework, "GridRoot");
                #endregion

                // got CaseData related to addedByTemplateFramework
                CaseData caseData = UtilsAdvancedCfgCaseData.GetCaseData(addedByTemplateFramework);

                BindingExpression be = null;

                // If either the GridRoot lookup or the case data lookup returns null, the
                // checkbox's binding is neither updated nor reset.
                if (ParentOfaddedByTemplateFramework != null && caseData != null)
                {
                    object getValue = null;
                    if (thisCB != null)
                    {
                        // IsChecked is a bool?, so a third-state checkbox gives null. Traced
                        // through: null against a non-null graphic value counts as different,
                        // IsPossibleToSave rejects null, and UpdateTarget resets the box from its
                        // source.
                        getValue = thisCB.IsChecked;
                        be = BindingOperations.GetBindingExpression(thisCB, ToggleButton.IsCheckedProperty);
                    }
                    // The value is written to the source only when it differs and passes
                    // validation. A differing value that fails validation is reset by
                    // UpdateTarget, and an unchanged value causes neither.
                    if (IsGraphicValueDifferenteToValueEnter(caseData, getValue))
                    {
                        if (IsPossibleToSave(caseData, getValue))
                        {
                            if (be != null)
                                be.UpdateSource();
                        }
                        else
                        {
                            if (be != null)
                                be.UpdateTarget();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event on the PreviewMouseDown occured when the user changes the focus, 
        /// Make visible the EditValue
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReadOnlyValue_GotFocus(object sender, RoutedEventArgs e)
        {
            FrameworkElement addedByTemplateFramework = sender as FrameworkElement;
            ContentPresenter CP2 = Utils.FindParent<ContentPresenter>(addedByTemplateFramework);
            // The editor is looked up under the second ContentPresenter above the sender. This
            // handler therefore depends on the template placing the read-only part two
            // ContentPresenters below the level that also holds EditValue.
            ContentPresenter CP1 = Utils.FindParent<ContentPresenter>(CP2);

            // find EditValue change Visibility
            var changingEditValue = Utils.FindVisualChildByName<UIElement>(CP1, "EditValue");

            #region obtaining the Parent
            Grid ParentOfaddedByTemplateFramework = Utils.FindParentByName<Grid>(addedByTemplateFramework, "GridRoot");
            #endregion

            if (ParentOfaddedByTemplateFramework != null)
            {
                // Sets the GridRoot Tag to the string "true", the same flag that
                // ReadOnlyValue_MouseDown sets, and then gives keyboard focus to the editor.
                ParentOfaddedByTemplateFramework.Tag = "true";

                // set focus to the EditValue
                changingEditValue.Focus();
            }
        }

        /// <summary>
        /// Event on the LostFocus occured when the user changes the focus to another control, 
        /// Hide the EditValue
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditValue_LostFocus(object sender, RoutedEventArgs e)
        {
            // Resets the GridRoot Tag to "false" on any focus loss. Checking and committing the
            // value is left to EditValue_LostKeyboardFocus.
            FrameworkElement addedByTemplateFramework = sender as FrameworkElement;

            #region obtaining the Parent
            Grid ParentOfaddedByTemplateFramework = Utils.FindParentByName<Grid>(addedByTemplateFramework, "GridRoot");
            #endregion

            if (ParentOfaddedByTemplateFramework != null)
            {
                ParentOfaddedByTemplateFramework.Tag = "false";
            }
        }

        /// <summary>
        /// Event on the LostKeyboardFocus occured when the user changes the focus to another control , 
        /// Hide the EditValue
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditValue_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // When keyboard focus moves to a context menu opened on this same editor, the edit is
            // still in progress, so nothing is checked or committed.
            ContextMenu cm = e.NewFocus as ContextMenu;
            if (cm != null && sender == cm.PlacementTarget)
                return;

            FrameworkElement addedByTemplateFramework = sender as FrameworkElement;

            #region obtaining the Parent
            Grid ParentOfaddedByTemplateFramework = Utils.FindParentByName<Grid>(addedByTemplateFramework, "GridRoot");
            #endregion

            // got CaseData related to addedByTemplateFramework
            CaseData caseData = UtilsAdvancedCfgCaseData.GetCaseData(addedByTemplateFramework);

            if (ParentOfaddedByTemplateFramework != null && caseData != null)
            {
                #region obtaining the NewValue
                // Each supported editor type supplies its current value and the binding expression
                // of the property that carries it. If more than one cast succeeded, the later
                // block's value and binding would win.
                object newValue = null;

                ComboBox cb = addedByTemplateFramework as ComboBox;
                TextBox tb = addedByTemplateFramework as TextBox;
                DateTimePicker dtp = addedByTemplateFramework as DateTimePicker;
                CheckBox thisCB = addedByTemplateFramework as CheckBox;
                BindingExpression be = null;

                if (cb != null)
                {
                    newValue = cb.SelectedValue;
                    be = BindingOperations.GetBindingExpression(cb, ComboBox.SelectedItemProperty);
                }
                if (tb != null)
                {
                    newValue = tb.Text;
                    be = BindingOperations.GetBindingExpression(tb, TextBox.TextProperty);
                }
                if (dtp != null)
                {
                    dtp.Tag = null;
                    newValue = dtp.DateTimeSelected;
                    be = BindingOperations.GetBindingExpression(dtp, DateTimePicker.DateTimeSelectedProperty);
                }
                if (thisCB != null)
                {
                    newValue = thisCB.IsChecked;
                    be = BindingOperations.GetBindingExpression(thisCB, ToggleButton.IsCheckedProperty);
                }
                #endregion

                #region HIDE THE EDIT VALUE AND VALIDATE THE VALUES
                // Unlike the checkbox and date picker paths, this one skips
                // IsGraphicValueDifferenteToValueEnter: any value that passes IsPossibleToSave is
                // committed, whether it changed or not.
                if (IsPossibleToSave(caseData, newValue))
                {
                    log.Debug("EditValue_LostKeyboardFocus - IsPossibleToSave(caseData, newValue) == true)");
                    ParentOfaddedByTemplateFramework.Tag = false;

                    if (be != null)
                    {
                        be.UpdateSource();
                        // Once the binding has written the editor value to its source, the case
                        // data's DataValue is synchronized from its graphic value. This happens
                        // only when a binding expression was found.
                        caseData.SynchronizeGraphicDataValueToDataValue();
                    }

                    if (cb != null)
                    {
                        // For a ComboBox, DataValue is also set from the string form of
                        // GraphicDataValue, even when no binding expression was found.
                        caseData.DataValue = (caseData.GraphicDataValue).ToString();
                    }
                }
                #endregion
                else
                {
                    // A rejected value is only logged. The binding is neither updated nor reset
                    // and the GridRoot Tag keeps its value, so the rejected text stays in the
                    // editor.
                    log.Debug("EditValue_LostKeyboardFocus - IsPossibleToSave(caseData, newValue) == false)");
                }
            }
        }

        /// <summary>
        /// When an editing TextBox loads, its stored DataValue is checked against the rules for its
        /// display type, and the GridRoot Tag is set to "true" if the check fails. A valid value
        /// leaves the Tag as it was rather than setting it to "false".
        /// </summary>
        private void EditValue_Loaded(object sender, RoutedEventArgs e)
        {
            CaseData _currentCaseData = UtilsAdvancedCfgCaseData.GetCaseData(sender);
            if (_currentCaseData != null)
            {
                TextBox _dateTextBox = sender as TextBox;
                if (_dateTextBox != null)
                {
                    Grid _gridRoot = Utils.FindParentByName<Grid>(_dateTextBox, "GridRoot");
                    if (_gridRoot != null)
                    {
                        // Only the "int", "float" and "string" display types are checked. Any
                        // other result of GetDisplayType, including null, matches no case and
                        // nothing happens.
                        switch (_currentCaseData.GetDisplayType())
                        {
                            case "int":
                                {
                                    if (!caseDataHelper.IsValidIntFormat(_currentCaseData.DataValue, _currentCaseData.AdvancedConfig))
                                    {
                                        // Represents the Error template of the style
                                        _gridRoot.Tag = "true";
                                    }
                                    break;
                                }
                            case "float":
                                {
                                    if (!caseDataHelper.IsValidFloatFormat(_currentCaseData.DataValue, _currentCaseData.AdvancedConfig))
                                    {
                                        // Represents the Error template of the style
                                        _gridRoot.Tag = "true";
                                    }
                                    break;
                                }

                            case "string":
                                {
                                    // A string fails if it breaks either the maximum-length rule
                                    // or the regex rule in AdvancedConfig.
                                    if (!caseDataHelper.IsValidStringFormatMaxLength(_currentCaseData.DataValue, _currentCaseData.AdvancedConfig) ||
                                        !caseDataHelper.IsValidStringFormatRegex(_currentCaseData.DataValue, _currentCaseData.AdvancedConfig))
                                    {
                                        // Represents the Error template of the style
                                        _gridRoot.Tag = "true";
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the Difference between new value and graphic value of the case data
        /// </summary>
        /// <param name="caseData">That object is linked to the attribute Text of case data where the value entered will be displayed.</param>
        /// <param name="newValue">Te new value to set for the case data, the data type depend of the the data type case data.</param>
        /// <returns>Returns true if the new value is diferent to graphic Data Value, if not returns false</returns>
        public bool IsGraphicValueDifferenteToValueEnter(CaseData caseData, object newValue)
        {
            // A null caseData is reported as different. Otherwise nulls are settled first. Then
            // the display type from AdvancedConfig, or the runtime type of the graphic value when
            // no display type is configured, decides how the two values are compared.
            if (caseData != null)
            {
                try
                {
                    // Both null means no change; exactly one null means a change.
                    if (caseData.GraphicDataValue == null && newValue == null)
                        return false;

                    if (caseData.GraphicDataValue == null || newValue == null)
                        return true;

                    // For additional case data that carries an "isDefault" key, the first
                    // comparison removes that key and reports a change. A later call with the same
                    // values therefore goes on to the normal comparison.
                    if (caseData.IsAdditional && caseData.AdvancedConfig != null && caseData.AdvancedConfig.ContainsKey("isDefault"))
                    {
                        caseData.AdvancedConfig.Remove("isDefault");
                        return true;
                    }

                    object graphicValue = caseData.GraphicDataValue;
                    string dataType = null;

                    if (caseData.AdvancedConfig != null && caseData.AdvancedConfig.ContainsKey("display-type"))
                    {
                        dataType = caseData.AdvancedConfig["display-type"] as string;
                    }

                    // Strings, ints and floats are compared through ToString. Example: display
                    // type "int" with graphic value 5L and new value "5" gives "5" == "5", so no
                    // change is reported, while "05" counts as a change.
                    if (dataType == "string" ||
                        string.IsNullOrEmpty(dataType) && graphicValue is CustString || // string
                        dataType == "int" ||
                            string.IsNullOrEmpty(dataType) && graphicValue is long || // int
                        dataType == "float" ||
                            string.IsNullOrEmpty(dataType) && graphicValue is float) // float
                    {
                        if (graphicValue.ToString() == newValue.ToString())
                        {
                            return false;
                        }
                    }
                    // Booleans are compared the same way: a checkbox's true and a stored true both
                    // give "True".
                    if (dataType == "bool" || (string.IsNullOrEmpty(dataType) && graphicValue is bool))
                    {
                        if (graphicValue.ToString() == newValue.ToString())
                        {
                            return false;
                        }
                    }
                    // Dates are compared by their default ToString form, which follows the current
                    // culture's date and time pattern.
                    if (dataType == "date" || (string.IsNullOrEmpty(dataType) && graphicValue is DateTime))
                    {
                        if (graphicValue.ToString() == newValue.ToString())
                        {
                            return false;
                        }
                    }
                    if (dataType == "enum" ||
                        string.IsNullOrEmpty(dataType) && graphicValue is SelectFromList)
                    {
                        // For enums the new value must be a KeyValuePair<string, string> whose Key
                        // equals the graphic value's string form. Any other type of new value
                        // counts as a change.
                        if (newValue is KeyValuePair<string, string>)
                        {
                            if (((KeyValuePair<string, string>)newValue).Key != null)
                            {
                                if (graphicValue.ToString() == ((KeyValuePair<string, string>)newValue).Key.ToString())
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception during the comparison is logged and reported as no change, so
                    // callers neither update nor reset the binding.
                    log.Error("IsGraphicValueDifferenteToValueEnter ,Exception", ex);
                    // terminate 'difference' comparison if exception detected
                    return false;
                }
            }
            // Reached when caseData is null or no comparison found the values equal, including
            // display types not listed above, such as "list".
            return true;
        }

        /// <summary>
        /// Returns if case data value can be save.
        /// </summary>
        /// <param name="caseData">That object is linked to the attribute Text of case data where the value entered will be displayed.</param>
        /// <param name="newValue">Te new value to set for the case data, the data type depend of the the data type case data.</param>
        /// <returns>If case data value can be save return true, if not return false.</returns>
        protected bool IsPossibleToSave(CaseData caseData, object newValue)
        {
            // The if has no braces, so it covers the whole try: a null caseData goes straight to
            // the final return false.
            if (caseData != null)
                try
                {
                    // A null value can never be saved; it is logged with the case data's key and
                    // display name.
                    if (newValue == null)
                    {
                        log.ErrorFormat("IsPossibleToSave,the new value of case data {0}('{1}') is null", caseData.Key, caseData.DisplayName);
                        return false;
                    }
                    object graphicValue = caseData.GraphicDataValue;

                    string dataType = null;

                    if (caseData.AdvancedConfig != null && caseData.AdvancedConfig.ContainsKey("display-type"))
                    {
                        dataType = caseData.AdvancedConfig["display-type"] as string;
                    }

                    #region data type 'bool'
                    // Each branch needs both the configured display type and a matching runtime
                    // type of newValue. The "int" and "float" branches expect the typed text as a
                    // string, not a number.
                    if (dataType == "bool" && newValue is bool)
                    {
                        return true;
                    }
                    #endregion

                    #region data type 'string'
                    else if (dataType == "string" && newValue is string)
                    {
                        // Example: display type "string" is accepted only when both the max-length
                        // check and the regex check in AdvancedConfig accept the text.
                        return
                            caseDataHelper.IsValidStringFormatMaxLength(newValue, caseData.AdvancedConfig) &&
                            caseDataHelper.IsValidStringFormatRegex(newValue, caseData.AdvancedConfig);
                    }
                    #endregion

                    #region data type 'int'
                    else if (dataType == "int" && newValue is string)
                    {
                        return caseDataHelper.IsValidIntFormat(newValue, caseData.AdvancedConfig);
                    }
                    #endregion

                    #region data type 'float'
                    else if (dataType == "float" && newValue is string)
                    {
                        return caseDataHelper.IsValidFloatFormat(newValue, caseData.AdvancedConfig);

                    }
                    #endregion

                    #region data type 'enum'
                    else if (dataType == "enum" && newValue.GetType().Name.ToString() == "enum")
                    {
                        // This branch needs the runtime type's simple name to be exactly "enum".
                        // Other enum values fall through to the final return true.
                        return true;
                    }
                    #endregion

                    #region data type 'list'
                    else if (dataType == "list" && newValue is SelectFromList)
                    {
                        return true;
                    }
                    #endregion

                    #region data type 'date'
                    else if (dataType == "date" && newValue is DateTime)
                    {
                        return true;
                    }
                    #endregion

                    // Every combination not matched above is accepted. Examples: display type
                    // "int" with a non-string value, "enum" with a KeyValuePair, or no
                    // display-type key at all.
                    return true;
                }
                catch (Exception ex)
                {
                    // An exception from a validator is logged, and the value is then treated as
                    // not saveable by the final return false.
                    log.Error("IsPossibleToSave ,Exception", ex);
                    // terminate 'possible' saving if exception detected
                }
            return false;
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name only when at least one handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Does the same lookup as ReadOnlyValue_GotFocus and sets the GridRoot Tag to "true", but
        /// does not move focus to the editor.
        /// </summary>
        private void ReadOnlyValue_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement addedByTemplateFramework = sender as FrameworkElement;
            ContentPresenter CP2 = Utils.FindParent<ContentPresenter>(addedByTemplateFramework);
            ContentPresenter CP1 = Utils.FindParent<ContentPresenter>(CP2);

            // find EditValue change Visibility
            var changingEditValue = Utils.FindVisualChildByName<UIElement>(CP1, "EditValue");

            #region obtaining the Parent
            Grid ParentOfaddedByTemplateFramework = Utils.FindParentByName<Grid>(addedByTemplateFramework, "GridRoot");
            #endregion

            if (ParentOfaddedByTemplateFramework != null)
            {
                ParentOfaddedByTemplateFramework.Tag = "true";
            }
        }

        /// <summary>
        /// Blocks a keystroke that would make the text too long. The text to check is built by
        /// deleting the current selection and inserting the typed text at its start. Example:
        /// "abcd" with "bc" selected (start 1, length 2) and "x" typed gives "axd".
        /// </summary>
        private void EditStringValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox _currentBox = sender as TextBox;
            if (_currentBox != null)
            {
                if (_currentBox.Text != null)
                {
                    string tmpStr = _currentBox.Text;
                    tmpStr = tmpStr.Remove(_currentBox.SelectionStart, _currentBox.SelectionLength);
                    tmpStr = tmpStr.Insert(_currentBox.SelectionStart, e.Text);

                    CaseData _currentCaseData = UtilsAdvancedCfgCaseData.GetCaseData(_currentBox);
                    if (_currentCaseData != null)
                    {
                        // Without case data no length rule applies, and the input is allowed.
                        if (!caseDataHelper.IsValidStringFormatMaxLength(tmpStr, _currentCaseData.AdvancedConfig))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
            }
            e.Handled = false;
        }

        /// <summary>
        /// Allows only keystrokes whose resulting text still parses as a long, built the same way
        /// as for strings. Example: "12" with the caret at 2 and "a" typed gives "12a", which fails
        /// TryParse and is blocked. A lone "-" is let through so a negative number can be started.
        /// </summary>
        private void EditIntValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox _currentBox = sender as TextBox;
            if (_currentBox != null)
            {
                string tmpStr = _currentBox.Text;
                long temp = 0;
                if (tmpStr != null)
                {
                    tmpStr = tmpStr.Remove(_currentBox.SelectionStart, _currentBox.SelectionLength);
                    tmpStr = tmpStr.Insert(_currentBox.SelectionStart, e.Text);
                    if (tmpStr == "-")
                    {
                        e.Handled = false;
                        return;
                    }
                    // TryParse also fails for values outside the long range, so digits that would
                    // overflow are blocked.
                    if (!long.TryParse(tmpStr, out temp))
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            e.Handled = false;
        }

        /// <summary>
        /// The same filter for floats. float.TryParse follows the current culture's decimal
        /// separator and accepts exponent forms such as "1e5".
        /// </summary>
        private void EditFloatValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox _currentBox = sender as TextBox;
            if (_currentBox != null)
            {
                string tmpStr = _currentBox.Text;
                float temp = 0;
                if (tmpStr != null)
                {
                    tmpStr = tmpStr.Remove(_currentBox.SelectionStart, _currentBox.SelectionLength);
                    tmpStr = tmpStr.Insert(_currentBox.SelectionStart, e.Text);
                    if (tmpStr == "-")
                    {
                        e.Handled = false;
                        return;
                    }
                    // Apart from a lone "-", any intermediate text that float.TryParse rejects
                    // cannot be typed.
                    if (!float.TryParse(tmpStr, out temp))
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            e.Handled = false;
        }

        #region Shortcut Keys Hierarchy in Case Data Screen
        /// <summary>
        /// Walks outward through nested focus scopes up to the application's main window. At each
        /// step the newly focused element is recorded as that scope's focused element, so focus
        /// restored through an outer scope returns to it.
        /// </summary>
        private void OnFrameGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus is DependencyObject)
            {
                // limit caps the walk at ten steps. It is also counted down when a parent is not a
                // UIElement and the scope cannot move, so the loop still ends.
                int limit = 10;
                DependencyObject dependencyNF = e.NewFocus as DependencyObject;
                DependencyObject _scope = FocusManager.GetFocusScope(dependencyNF);
                while (_scope != Application.Current.MainWindow && limit-- > 0)
                {
                    var visual = VisualTreeHelper.GetParent(_scope) as UIElement;
                    if (visual != null)
                    {
                        _scope = FocusManager.GetFocusScope(visual);
                        FocusManager.SetFocusedElement(_scope, e.NewFocus);
                    }
                }
            }
        }
        #endregion

        #region Enter key navigation
        /// <summary>
        /// Enter is marked handled and turned into a move to the next control in tab order, so the
        /// control itself never acts on it.
        /// </summary>
        private void Control_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                FrameworkElement addedByTemplateFramework = sender as FrameworkElement;
                if (addedByTemplateFramework != null)
                    addedByTemplateFramework.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
        /// <summary>
        /// Event on the DateTimePicker PreviewKeyDown occured when the user try with the Enter, 
        /// the focus pass to the next widget.
        /// Open and close the combobox of the DateTimePicker, use alt + down or alt + up as well.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DateTimePicker_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DateTimePicker dtp = sender as DateTimePicker;
            // The toggle button is found by its template part name. If the sender is not a
            // DateTimePicker or its template has no such part, keys pass through untouched.
            ToggleButton toggleButton = FindChild<ToggleButton>(dtp, "PART_toggleButton");

            if (dtp != null && toggleButton != null)
            {
                // Enter flips the drop-down. When that leaves it closed, focus moves on to the
                // next control, so one Enter opens the list and the next one closes it and moves
                // on.
                if (e.Key == Key.Return)
                {
                    //See whether the dtp is open
                    dtp.IsDropDownOpen = !dtp.IsDropDownOpen;
                    //Send focus to the combobox inside dtp when dtp is opened manually
                    toggleButton.Focus();
                    Keyboard.Focus(toggleButton);

                    //Leave if the dtp is closed, do nothing
                    if (!dtp.IsDropDownOpen)
                    {
                        FrameworkElement addedByTemplateFramework = sender as FrameworkElement;
                        if (addedByTemplateFramework != null)
                            addedByTemplateFramework.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    e.Handled = true;
                }
                //Close the dtp when open if user presses esc button
                if (e.Key == Key.Escape)
                {
                    // Escape closes the drop-down, keeps focus on the toggle button and is marked
                    // handled.
                    dtp.IsDropDownOpen = false;
                    toggleButton.Focus();
                    Keyboard.Focus(toggleButton);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Find and return child element of a particular type within the parent.
        /// Also take child name into consideration if more than one child of the same type is 
        /// expected within the parent.
        /// </summary>
        /// <typeparam name="T">Child type</typeparam>
        /// <param name="parent">Root parent</param>
        /// <param name="childName">Name of the Child if expected inside parent</param>
        /// <returns>Child Element of required type judged by the name within a Parent if any</returns>
        public static T FindChild<T>(DependencyObject parent, string childName)
          where T : DependencyObject
        {
            // Confirm parent is valid.
            if (parent == null)
                return null;

            // A depth-first search: children are tried in order and the first match ends it, so a
            // match under an earlier child wins over one under a later child.
            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                // If the child is not of the request child type child
                T childType = child as T;
                if (childType == null)
                {
                    // Children that are not of type T are searched recursively.
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null)
                        break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    // When a name is given, a child of type T with a different Name is not
                    // returned, but its own subtree is still searched.
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        foundChild = (T)child;
                        break;
                    }
                    else
                    {
                        foundChild = FindChild<T>(child, childName);
                        if (foundChild != null)
                            break;
                    }
                }
                else
                {
                    // Without a name, the first child of type T found is returned.
                    foundChild = (T)child;
                    break;
                }
            }

            // Returns null when nothing matches, including when parent has no visual children yet,
            // for example before its template is applied.
            return foundChild;
        }

        /// <summary>
        /// Event on the DateTimePicker IsDropDownOpened occured when the user click into the Textbox part of DateTimePicker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditValue_IsDropDownOpened(object sender, DependencyPropertyChangedEventArgs e)
        {
            DateTimePicker dtp = sender as DateTimePicker;
            //To ignore the first DependencyPropertyChangedEventArgs when the IsOpen property is True.
            if (dtp != null && dtp.IsDropDownOpen)
                return;

            #region obtaining the Parent
            Grid ParentOfaddedByTemplateFramework = Utils.FindParentByName<Grid>(dtp, "GridRoot");
            #endregion

            // got CaseData related to addedByTemplateFramework
            CaseData caseData = UtilsAdvancedCfgCaseData.GetCaseData(dtp);

            if (ParentOfaddedByTemplateFramework != null)
            {
                // Once the drop-down has closed, the Tag is reset to "false". The selected date
                // then goes through the same steps as the checkbox path: committed if it changed
                // and is valid, reset by UpdateTarget if it changed and is invalid, left alone if
                // unchanged.
                ParentOfaddedByTemplateFramework.Tag = "false";

                if (caseData != null)
                {
                    #region obtaining the NewValue
                    object newValue = null;
                    BindingExpression be = null;

                    if (dtp != null)
                    {
                        newValue = dtp.DateTimeSelected;

                        be = BindingOperations.GetBindingExpression(dtp, DateTimePicker.DateTimeSelectedProperty);
                    }
                    #endregion
                    if (IsGraphicValueDifferenteToValueEnter(caseData, newValue))
                    {
                        if (IsPossibleToSave(caseData, newValue))
                        {
                            if (be != null)
                                be.UpdateSource();
                        }
                        else
                        {
                            if (be != null)
                                be.UpdateTarget();
                        }
                    }
                }
            }
        }
        #endregion

        #region ComboBox Enter key handling
        /// <summary>
        /// Works with EditValue_PreviewKeyDown: focus moves on only if this ComboBox saw the Return
        /// key go down. A key-up without a matching key-down on this box does nothing.
        /// </summary>
        private void EditValue_KeyUp(object sender, KeyEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb != null && e.Key == Key.Return)
            {
                string tagStr = cb.Tag as string;
                if ("PreviewKeyDown" == tagStr)
                {
                    // The marker is cleared, so the next Return needs a fresh key-down.
                    cb.Tag = null;
                    FrameworkElement fe = sender as FrameworkElement;
                    if (fe != null)
                        fe.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }
        private void EditValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb != null && e.Key == Key.Return)
            {
                // Marks the box's Tag for the matching key-up. The key is not marked handled, so
                // the ComboBox still processes Return itself.
                cb.Tag = "PreviewKeyDown";
            }
        }
        #endregion

        /// <summary>
        /// Every text change of a field that is not read-only is passed at once to the model's
        /// SetEditableCurrentValue. No validation is applied here, so the model can receive text
        /// that IsPossibleToSave would later reject.
        /// </summary>
        private void EditValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            //update value from editable case data to editing case data (that will send to interaction)
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                CaseData caseData = UtilsAdvancedCfgCaseData.GetCaseData(textBox);
                if (caseData != null)
                {
                    string newValue = textBox.Text;
                    if (!caseData.ReadOnly)
                    {
                        this.Model.SetEditableCurrentValue(caseData, newValue);
                    }
                }
            }
        }

        /// <summary>
        /// Commits the checkbox state straight to the binding source and then synchronizes
        /// DataValue, without the difference and validation checks of EditValueCheckBox_Changed.
        /// Nothing happens when IsChecked has no binding.
        /// </summary>
        private void EditValue_CheckBoxUpdated(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            CaseData caseData = UtilsAdvancedCfgCaseData.GetCaseData(sender);
            if (checkbox != null && caseData != null)
            {
                // Set source
                BindingExpression bindingExpression = BindingOperations.GetBindingExpression(checkbox, CheckBox.IsCheckedProperty);
                if (bindingExpression != null)
                {
                    bindingExpression.UpdateSource();
                    caseData.SynchronizeGraphicDataValueToDataValue();
                }
            }
        }
    }
}
