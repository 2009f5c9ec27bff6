/*
 * Shows the case data of an interaction in a WPF user control with an expander, and defines
 * CaseData, which holds one field's stored value and its on-screen value. Create places child
 * views in the "UpdateCaseDataRegion" region and hands the named one the same view model. It then
 * picks the interaction from Context, which is either an interaction or a dictionary carrying a
 * case and toast entries, and loads the model; Destroy undoes these steps. While a case is
 * tracked, the view follows changes of its main interaction on the UI thread. CaseData keeps
 * DataValue and GraphicDataValue in step through an optional ICfgToCaseData converter, and leaves
 * a value the user is still typing untouched when new data arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Wpf.Commands;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Views.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Microsoft.Practices.Composite.Regions;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Tomers.WPF.Localization;
using System.Windows.Media;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView
{
    /// <summary>
    /// Keeps one key name in a public static field so every caller reads the same string.
    /// </summary>
    public static class CaseDataKeys
    {
        /// <summary>
        /// That's a static key
        /// </summary>
        public static string ConsultCallKey = "GCS_TransferringReason";
    }

    /// <summary>
    /// Interaction logic for CaseDataView.xaml
    /// </summary>
    public partial class CaseDataView : UserControl, ICaseDataView
    {
        /// <summary>
        /// Read only in me_Loaded, to resolve the interaction container that supplies the display
        /// mode.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// Fills "UpdateCaseDataRegion" in Create and empties the same region in Destroy, so both
        /// calls must name the same region.
        /// </summary>
        private readonly IViewManager viewManager;        
        /// <summary>
        /// Stays Unknow until the first Loaded event that arrives while the control is visible;
        /// after that the display mode is fixed and is not queried again.
        /// </summary>
        private DisplayMode displayMode = DisplayMode.Unknow;

        /// <summary>
        /// Bound to every menu item built in DropDownButton_Opened, with the chosen CaseData as its
        /// parameter.
        /// </summary>
        private DelegateCommand<object> AddAdditionalCaseData;

        /// <summary>
        /// Set only when Create gets a dictionary holding an ICase under "Case"; kept so the change
        /// handler can read the case's MainInteraction and Destroy can unsubscribe.
        /// </summary>
        private ICase @case = null;

        /// <summary>
        /// That's the class default constructor. It is used by ICaseDataView CAB element.
        /// </summary>
        /// <param name="caseDataPresentationModel">This CAB element initializes the control with an ICaseDataViewModel instance.</param>
        /// <param name="container">We need an IUnityContainer instance in order to retrieve IManagerInteractionContainer CAB service.</param>
        /// <param name="viewManager">We need an IViewManager instance in order to retrieve IManagerInteractionContainer CAB service.</param>
        public CaseDataView(ICaseDataViewModel caseDataPresentationModel, IUnityContainer container, IViewManager viewManager)
        {
            // Model writes DataContext, so the view model is already in place when
            // InitializeComponent builds the XAML bindings.
            this.container = container;
            Model = caseDataPresentationModel;
            this.viewManager = viewManager;

            // InitializeComponent creates the named elements, such as CaseDataExpanderButton, that
            // later methods use.
            InitializeComponent();
            // NaN is WPF's Auto size, so the control sizes to its content and container rather
            // than to a fixed width or height.
            this.Width = double.NaN;
            this.Height = double.NaN;

            // The command is created here, so menu items built later can bind to it.
            AddAdditionalCaseData = new DelegateCommand<object>(this.AddAdditionalCaseDataCommandHandler);
            
        }
        /// <summary>
        /// This is the data linked to this control
        /// </summary>
        public ICaseDataViewModel Model       
        {
            // Returns null whenever DataContext holds anything other than an ICaseDataViewModel;
            // Create, Destroy and me_Loaded all dereference Model without a check.
            get { return this.DataContext as ICaseDataViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Defines the Region Manager where this view should be inserted
        /// </summary>
        public IRegionManager RegionManager
        {
            get;
            set;
        }        
        
        /// <summary>
        /// The context of the view
        /// </summary>
        public object Context { get; set; }


        /// <summary>
        /// This method is responsible for view's lifetime management and initialization.
        /// </summary>
        public void Create()
        {
            // Only the child view named "UpdateCaseDataView" is given the model below; any other
            // view placed in the region is left as the view manager made it.
            InstantiatedViews instantiatedViews = viewManager.InstantiateViewsInRegion(this,
                "UpdateCaseDataRegion");


            InstantiatedView instantiatedView = instantiatedViews.GetViewByName("UpdateCaseDataView");
            if (instantiatedView != null)
            {
                // A view that does not implement IGenericDataView is skipped, and it gets no
                // model.
                var uc = instantiatedView.View as IGenericDataView;

                if (uc != null)
                {
                    // ReadOnly is set before the model is shared, so the child view sees the
                    // restriction from its first binding; when editing is allowed, ReadOnly is not
                    // changed here.
                    if (!WindowsOptions.Default.Task["InteractionWorkspace.CaseInformation.canEdit"])
                    {
                        Model.ReadOnly = true;
                    }
                    uc.Model = Model;
                }
            }

            // An IInteraction context is used directly; a dictionary context comes from a case or
            // a notification; any other context, null included, leaves Model.Interaction
            // unchanged.
            if (Context is IInteraction)
            {
                Model.Interaction = Context as IInteraction;
            }
            else if (Context is IDictionary<string, object>)
            {
                //if coming from the case (or the notification) the interaction connection id is given
                var dictionary = Context as IDictionary<string, object>;
                // The "as" cast yields null for a value that is not an ICase, and in that case no
                // case is tracked or subscribed to.
                @case = dictionary.TryGetValue("Case") as ICase;
                if (@case != null)
                {
                    Model.Interaction = @case.MainInteraction;

                    //listen to PropertyChanged
                    @case.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CaseDataView_PropertyChanged);
                }
                // Only the presence of the key matters; its value is never read.
                if (dictionary.ContainsKey("IsToastContext"))
                {
                    Model.IsToastContext = true;
                }
                // Checked after the case, so when both entries are present the toast interaction
                // replaces the case's main interaction.
                if (dictionary.ContainsKey("ToastInteraction"))
                {
                    Model.Interaction = dictionary["ToastInteraction"] as IInteraction;
                }
            }

            // Runs after the interaction is chosen, so Load sees the final Interaction and
            // ReadOnly values.
            Model.Load();

            //to update the ToolTips of the case expander header
            SetExpenderHeaderToolTip();
        }

        /// <summary>
        /// Ignores all properties but "MainInteraction". Off the UI thread it runs itself again
        /// through the dispatcher and returns, so only the second pass, on the UI thread, touches
        /// the model.
        /// </summary>
        void CaseDataView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if ("MainInteraction" == e.PropertyName)
            {
                // if Main Interaction changed, the case data view must change too
                //Do it in UI Thread
                    if (Application.Current == null)
                        return;
                    // Returns quietly once Application.Current is gone, as happens during
                    // shutdown.
                    if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
                    {
                        // Invoke is synchronous at Send priority, so the case's thread waits until
                        // the model has been updated.
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new System.ComponentModel.PropertyChangedEventHandler(CaseDataView_PropertyChanged), sender, new object[] { e });
                return;
                    }
                    Model.Interaction = @case.MainInteraction;
                }
        }

        /// <summary>
        /// This method is responsible for view's lifetime management and disposal.
        /// </summary>
        public void Destroy()
        {
            // Tear-down mirrors Create: remove the child views, unload the model, stop listening
            // to the case, then clear the interaction.
            this.viewManager.RemoveAllViewsInRegion(this, "UpdateCaseDataRegion");
            Model.Unload();

            // A new delegate over the same target and method compares equal, so the -= below
            // removes the handler added in Create. @case is not reset, and a second Destroy
            // removes nothing more.
            if (@case != null)
            {
                //stop listening to PropertyChanged
                @case.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(CaseDataView_PropertyChanged);
            }
            // Set last so the model is unloaded while it still knows its interaction.
            Model.Interaction = null;
        }

        private void me_Loaded(object sender, RoutedEventArgs e)
        {
            // A control that is not yet visible at its first Loaded event is queried on a later
            // one. Model.Interaction must be non-null here, since its CaseId is read.
            if (displayMode == DisplayMode.Unknow && IsVisible)
            {
                displayMode = container.Resolve<IManagerInteractionContainer>().GetDisplayMode(Model.Interaction.CaseId);
                Model.ViewDisplayMode = displayMode;
            }
        }


        /// <summary>
        /// Three cases: a disabled expander gets no tooltip, an expanded one gets the translated
        /// hide text and a collapsed one the translated show text. Called after Create and on each
        /// expand or collapse.
        /// </summary>
        protected void SetExpenderHeaderToolTip()
        {
            if (this.CaseDataExpanderButton.IsEnabled)
            {
                if (this.CaseDataExpanderButton.IsExpanded)
                {
                    this.CaseDataExpanderButton.ToolTip = LanguageDictionary.Current.Translate<string>("Windows.CaseView.CaseInformationPanelHideToolTip", "ToolTip");
                }
                else
                {
                    this.CaseDataExpanderButton.ToolTip = LanguageDictionary.Current.Translate<string>("Windows.CaseView.CaseInformationPanelShowToolTip", "ToolTip");
                }
            }
            else
            {
                this.CaseDataExpanderButton.ToolTip = null;
            }
        }

        private void CaseDataExpanderButton_Collapsed(object sender, RoutedEventArgs e)
        {
            SetExpenderHeaderToolTip();
        }
        private void CaseDataExpanderButton_Expanded(object sender, RoutedEventArgs e)
        {
            SetExpenderHeaderToolTip();
        }

        /// <summary>
        /// Expands the panel even when the parameter is not a CaseData, so the field being added is
        /// shown; only a real CaseData is passed to the model.
        /// </summary>
        private void AddAdditionalCaseDataCommandHandler(object parameter)
        {
            CaseData caseData = parameter as CaseData;
            if (!CaseDataExpanderButton.IsExpanded)
            {
                CaseDataExpanderButton.IsExpanded = true;
            }

            if (caseData != null)
            {
                Model.AddAdditionalCaseData(caseData);
            }
        }

        /// <summary>
        /// Depth-first walk of the visual tree that collects elements of type childItem into an
        /// untyped list. The root itself is not tested, and the descendants of a match are not
        /// searched. A null root gives null, not an empty list.
        /// </summary>
        internal static IList FindVisualChild1<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            if (obj == null)
                return null;

            IList children = new System.Collections.ArrayList();
            // The child count is read again on every pass of the loop.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    children.Add(child);
                }
                else
                {
                    FindVisualChild1<childItem>(child, children);
                }
            }
            return children;
        }

        /// <summary>
        /// Recursive helper that appends matches to the caller's list, so one list gathers results
        /// from the whole subtree; a null node adds nothing.
        /// </summary>
        internal static void FindVisualChild1<childItem>(DependencyObject obj, IList children)
            where childItem : DependencyObject
        {
            if (obj == null)
                return;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    children.Add(child);
                }
                else
                {
                    FindVisualChild1<childItem>(child, children);
                }
            }
        }

        /// <summary>
        /// Typed form of FindVisualChild1 with the same rules: the root is not tested, the search
        /// stops below a match, and a null root gives null.
        /// </summary>
        internal static IList<childItem> FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            if (obj == null)
                return null;

            IList<childItem> children = new List<childItem>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    children.Add((childItem)child);
                }
                else
                {
                    FindVisualChild<childItem>(child, children);
                }
            }
            return children;
        }

        /// <summary>
        /// Appends matches to the caller's typed list, walking depth-first in child index order.
        /// </summary>
        internal static void FindVisualChild<childItem>(DependencyObject obj, IList<childItem> children)
            where childItem : DependencyObject
        {
            if (obj == null)
                return;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    children.Add((childItem)child);
                }
                else
                {
                    FindVisualChild<childItem>(child, children);
                }
            }
        }

        /// <summary>
        /// The menu is rebuilt on every opening. A field is offered only when it is Collapsed, not
        /// read-only and not already used. For example, a Collapsed editable unused field is
        /// listed, a Collapsed read-only one is skipped, and a Visible or Hidden one is skipped.
        /// </summary>
        private void DropDownButton_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu menu = sender as ContextMenu;
            if (menu != null)
            {
                // Clearing first stops items from earlier openings from piling up.
                menu.Items.Clear();

                foreach (CaseData caseData in Model.ListOfCaseData)
                {
                    if (caseData.Visibility == Visibility.Collapsed && !caseData.ReadOnly && !caseData.IsAlreadyUsed)
                    {
                        Torravan.Desktop.WPFCommon.Controls.IWMenuItem menuItem = new Torravan.Desktop.WPFCommon.Controls.IWMenuItem();
                        menuItem.Header = caseData.DisplayName;
                        menuItem.Command = AddAdditionalCaseData;
                        menuItem.CommandParameter = caseData;
                        menu.Items.Add(menuItem);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Case Data Displayable in the UI (about one case data)
    /// </summary>
    /// <example>
    /// This is an example where some case data are defined.
    /// <code lang="XML">
    /// <![CDATA[        
    /// <case-data-definitions>
    ///    <!-- alertinfo : default string -->
    ///   <alertinfo>
    ///     <!-- key-gda : Key used in Data Attribute  (TKV list) -->
    ///     <key-gda>GDA_Alertinfo</key-gda>
    ///     <!-- display-name : Name to be displayed for the Case Data -->
    ///     <display-name>Alert Info</display-name>
    ///     <!-- access-mode : "r" (read-only), "rw" (read-write)
    ///                      "fr" (Field Read-only - do not read back field values through call data), 
    ///                      "frw" (Field read-write - do not read back field values through call data). -->
    ///     <access-mode>rw</access-mode>
    ///   </alertinfo>
    ///   <!-- assuredcustomer : example of how to define a drop down list -->
    ///   <assuredcustomer>
    ///     <key-gda>GDA_AssuredCustomer</key-gda>
    ///     <display-name>Assured Customer</display-name>
    ///     <access-mode>rw</access-mode>
    ///     <!-- display-type : Possible types are "string", "bool", "list", "lov" -->
    ///     <display-type>list</display-type>
    ///     <special-values>
    ///       <!-- The key gda list.value will be populated with the name of the entry selected, and the key gda list.key will be populated with the associated key. The value "Default" is optional. -->
    ///       <list.key_name1.rw>Value1</list.key_name1.rw>
    ///       <list.key_name2.rw>Value2</list.key_name2.rw>
    ///       <default>Value1</default>
    ///     </special-values>
    ///   </assuredcustomer>
    /// </case-data-definitions>
    /// ]]>
    /// </code>
    /// </example>
    public class CaseData : INotifyPropertyChanged , IComparable<CaseData>
    {
        /// <summary>
        /// Shared by all instances, starting at 0; the lock gives each construction a distinct
        /// number even across threads. C# arithmetic is unchecked by default, so after int.MaxValue
        /// the counter wraps to negative values.
        /// </summary>
        private static int idNum = 0;
        private static Object idNumLock = new Object();

        private static int GetUniqueId()
        {
            int id;
            lock (idNumLock)
            {
                id = idNum++;
            }
            return id;
        }

        /// <summary>
        /// Assigned once by the field initializer; the debug logs use it to tell instances with the
        /// same Key apart.
        /// </summary>
        private readonly int id = GetUniqueId();
        public int Id
        {
            get { return id; }
        }

        private string key = "";
        /// <summary>
        /// Like the other setters here, raises PropertyChanged only when the value really changes.
        /// </summary>
        public string Key { get { return key; } set { if (key != value) { key = value; OnPropertyChanged("Key"); } } }

        private string displayName = "";
        public string DisplayName
        {
            get { return displayName; }
            set
            {
                if (displayName != value)
                {
                    displayName = value;
                    OnPropertyChanged("DisplayName");

                    // display name for this viewmodel changed - update it requires for PropertiesNameRemoveCaseData field
                    OnPropertyChanged("PropertiesNameRemoveCaseData");
                }
            }
        }

        public string PropertiesNameRemoveCaseData
        {
            get
            {
                // Translated again on each read, with DisplayName filling {0} of the translated
                // template.
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.CaseDataView.RemoveCaseData", "Name", "Remove the field: {0}", typeof(string)), DisplayName);
            }
        }

        public string PropertySourceButtonRemove
        {
            get
            {
                // Returns the resource key itself, not translated text.
                return "Windows.CaseDataView.RemoveCaseData";
            }
        }

        public string PropertyToolTipButtonRemove
        {
            get
            {
                return (string)LanguageDictionary.Current.Translate("Windows.CaseDataView.RemoveCaseData", "ToolTip", "Remove this field", typeof(string));
            }
        }

        private bool isAdditional = false;
        public bool IsAdditional
        {
            get { return isAdditional; }
            set
            {
                if (isAdditional != value)
                {
                    isAdditional = value;
                    OnPropertyChanged("IsAdditional");
                }
            }
        }

        private bool isAlreadyUsed = false;
        public bool IsAlreadyUsed
        {
            get { return isAlreadyUsed; }
            set
            {
                if (isAlreadyUsed != value)
                {
                    isAlreadyUsed = value;
                    OnPropertyChanged("IsAlreadyUsed");
                }
            }
        }


        /// <summary>
        /// Holds the DataValue last pushed to or taken from the graphic side; the setter compares
        /// against it to tell whether the user is still typing.
        /// </summary>
        private object lastSynchronizedDataValue = null;
        private object dataValue = null;
        public object DataValue
        {
            get { return dataValue; }
            set
            {

                if (log != null && log.IsDebugEnabled)
                {
                    log.DebugFormat("CaseData::DataValue.set - Enter for Property {0} with new value = {1} - type={2} [{3}]", Key, value, (null != value) ? value.GetType().ToString() : "<null>", Id);
                }

                // Read through the helper on every assignment; the bool and string checks below
                // depend on it.
                string displayType=caseDataHelper.GetDisplayType(AdvancedConfig);
                //Do NOT do that in case of "bool" , "string" => It causes a null pointer exception when setting bool to NULL in UI

                if (value == null && this.dataValue == null)
                {
                    if (displayType == "bool" || displayType == "string")
                    {
                        return;
                    }
                }

                // Raised only while this setter runs; it is cleared again before the setter
                // returns.
                if (this.dataValue == null)
                {
                    firstInitFromData = true;
                }
                this.dataValue = value;

                //  Added check on whether we are entering some partial graphic data value
                //  => Does not set the graphicDataValue with this data in this case (but still set the dataValue - as this corresponds to lastSynchronizedDataValue)            
                bool entryInProgress = false;
                // Only string, int and float fields with a converter can be mid-edit. The current
                // graphic value and the last synchronized value are both converted and compared;
                // for example, last synced "12" with "123" typed gives unequal results, so the
                // typed text is kept. A null graphic value never counts as an edit.
                if (this.CfgToCaseData != null && (displayType == "string" || displayType == "int" || displayType == "float"))
                {
                    string dataValueFromGDA = this.CfgToCaseData.GraphicDataToData(AdvancedConfig, this.GraphicDataValue) as string;
                    string lastGDataValue = this.CfgToCaseData.GraphicDataToData(AdvancedConfig, lastSynchronizedDataValue) as string;

                    entryInProgress = ((null != this.GraphicDataValue) && !String.Equals(lastGDataValue, dataValueFromGDA));
                }

                if (entryInProgress == false)
                {
                    if (this.CfgToCaseData != null)
                    {
                        // DataValue is converted through its ToString form. The graphic side is
                        // replaced, and the sync point moved, only when either side is null or the
                        // string forms differ; for example, 5 against an existing "5" changes
                        // nothing.
                        object graphicData = this.CfgToCaseData.DataToGraphicData(AdvancedConfig, (this.DataValue == null) ? (null) : (this.DataValue.ToString()));

                        if (this.log != null && this.log.IsDebugEnabled)
                        {
                            this.log.DebugFormat("CaseData::DataValue.set - Test before GraphicDataValue synchro for Property {0}: GraphicDataValue={1} ({2}) ; obj={3} ({4}) [{5}]", Key, GraphicDataValue, ((GraphicDataValue != null) ? (GraphicDataValue.GetType().ToString()) : ("<null>")), graphicData, ((graphicData != null) ? (graphicData.GetType().ToString()) : ("<null>")), Id);
                        }

                        if ( (null == this.GraphicDataValue) || (null == graphicData) || ( graphicData.ToString() != this.GraphicDataValue.ToString() ) )
                        {
                            this.GraphicDataValue = graphicData;
                            this.lastSynchronizedDataValue = this.DataValue;
                        }
                    }
                    else if (value != GraphicDataValue)
                    {
                        GraphicDataValue = value;
                        this.lastSynchronizedDataValue = this.DataValue;
                    }
                }
                else if (log != null && log.IsDebugEnabled)
                {
                    log.DebugFormat("CaseData::DataValue.set - Graphic Data under edition - do no commit new DataValue in UI control - Property {0}: GraphicDataValue={1} ({2}); lastSynchronizedDataValue={3} ({4}) [{5}]", Key, GraphicDataValue, ((GraphicDataValue != null) ? (GraphicDataValue.GetType().ToString()) : ("<null>")), lastSynchronizedDataValue, ((lastSynchronizedDataValue != null) ? (lastSynchronizedDataValue.GetType().ToString()) : ("<null>")), Id);
                }

                if (firstInitFromData)
                {
                    firstInitFromData = false;
                }

                if (this.log != null && this.log.IsDebugEnabled)
                {
                    this.log.DebugFormat("CaseData::DataValue.set - Property of {0} changed to {1} - type={2} [{3}]", Key, this.dataValue, ((this.dataValue != null) ? (this.dataValue.GetType().ToString()) : ("<null>")), Id);
                }

                // Raised on every path except the early return for null over null.
                OnPropertyChanged("DataValue");
            }
        }

        /// <summary>
        /// Without a converter the default is the empty string; otherwise the converter derives it
        /// from AdvancedConfig.
        /// </summary>
        public object GetDefaultValue()
        {
            if (CfgToCaseData != null)
            {
                return CfgToCaseData.GetDefaultValue(AdvancedConfig);
            }
            return "";
        }

        /// <summary>
        /// Reads "display-type" directly from AdvancedConfig. Returns null when there is no config,
        /// no such key, or a value that is not a string.
        /// </summary>
        public string GetDisplayType()
        {
            object displayTypeObj = null;
            if (AdvancedConfig != null && AdvancedConfig.TryGetValue("display-type", out displayTypeObj))
            {
                return displayTypeObj as string;
            }
            return null;
        }

        private object _graphicDataValue = null;
        /// <summary>
        /// Stores any value as given and always raises the change event, even when the value is
        /// unchanged; no conversion happens here.
        /// </summary>
        public object GraphicDataValue
        {
            get { return _graphicDataValue; }
            set
            {
                if (log != null && log.IsDebugEnabled)
                {
                    log.DebugFormat("CaseData::GraphicDataValue.set - Enter for Property {0} with value = {1} - type={2}", Key, value, (null != value) ? value.GetType().ToString() : "<null>");
                }

                _graphicDataValue = value;
                if (this.log != null && this.log.IsDebugEnabled)
                {
                    this.log.DebugFormat("CaseData::GraphicDataValue.set - Property of {0} changed to {1} - type={2}", Key, this._graphicDataValue, ((this._graphicDataValue != null) ? (this._graphicDataValue.GetType().ToString()) : ("<null>")));
                }
                OnPropertyChanged("GraphicDataValue");
            }
        }

        public ICfgToCaseData CfgToCaseData { get; set; }

        /// <summary>
        /// With withoutCfgToCaseDataInternal set, no converter is used and values pass between the
        /// two sides unchanged. CaseDataHelper is always resolved, so the global container must be
        /// set up before any CaseData is built. A null log turns off all logging.
        /// </summary>
        public CaseData(bool withoutCfgToCaseDataInternal, Platform.Commons.Logging.ILogger log)
        {
            this.log = log;
            if (withoutCfgToCaseDataInternal)
            {
                this.CfgToCaseData = null;
            }
            else
            {
                // The converter comes from the global container, not from a constructor argument.
                this.CfgToCaseData = ContainerAccessPoint.Container.Resolve<ICfgToCaseData>();
            }

            caseDataHelper = ContainerAccessPoint.Container.Resolve<CaseDataHelper>();
        }

        /// <summary>
        /// Builds with a converter and no logging.
        /// </summary>
        public CaseData()
            : this(false,null)
        {
        }
        public CaseData(Platform.Commons.Logging.ILogger log)
            :this(false,log)
        {
           
        }

        public CaseData(bool withoutCfgToCaseDataInternal)
            :this(withoutCfgToCaseDataInternal,null)
        {
            
        }

        private bool isAttachedData = false;
        public bool IsAttachedData
        {
            get { return isAttachedData; }
            set { if (isAttachedData != value) { isAttachedData = value; OnPropertyChanged("IsAttachedData"); } }
        }

        private object tag;
        public object Tag
        {
            get { return tag; }
            set { if (tag != value) { tag = value; OnPropertyChanged("Tag"); } }
        }

        private int order;
        public int Order
        {
            get { return order; }
            set { if (order != value) { order = value; OnPropertyChanged("Order"); } }
        }

        /// <summary>
        /// Starts true, so a new field is read-only, and left out of the add menu, until this is
        /// cleared.
        /// </summary>
        private bool readOnly = true;
        public bool ReadOnly
        {
            get { return readOnly; }
            set { if (readOnly != value) { readOnly = value; OnPropertyChanged("ReadOnly"); } }
        }

        private Dictionary<string, object> advancedConfig;
        /// <summary>
        /// Raises no change event. It may be null, and it is passed as is to the converter and the
        /// helper.
        /// </summary>
        public Dictionary<string, object> AdvancedConfig { get { return advancedConfig; } set { advancedConfig = value; } }

        /// <summary>
        /// Collapsed marks a field as hidden and, if editable and unused, offers it in the add
        /// menu.
        /// </summary>
        private System.Windows.Visibility visibility;
        public System.Windows.Visibility Visibility
        { 
            get { return visibility; } 
            set 
            { 
                if (visibility != value) 
                { 
                    visibility = value; OnPropertyChanged("Visibility"); 
                } 
            } 
        }

        // Internal data
        private CaseDataHelper caseDataHelper = null;
        private Platform.Commons.Logging.ILogger log = null;
        private bool firstInitFromData;

        /// <summary>
        /// Builds a format hint from AdvancedConfig by display type. For example, an int with min
        /// "1" and max "10" gives the range text filled with 1 and 10, while min alone gives the
        /// "greater than" text. Bounds count only when stored as non-empty strings; other types, no
        /// config or no bounds give "".
        /// </summary>
        public string FormattingTooltip
        {
            get
            {
                if (AdvancedConfig != null)
                {
                    //Create a tootip based on AdvanceConfig
                    object min, max;
                    var display = GetDisplayType();
                    switch (display)
                    {
                        case "int":
                            min = null; max = null;
                            AdvancedConfig.TryGetValue("int.min-value", out min);
                            AdvancedConfig.TryGetValue("int.max-value", out max);
                            var dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                            if (!string.IsNullOrEmpty(min as string) && !string.IsNullOrEmpty(max as string))
                                return string.Format(dico.Translate("Windows.CaseView.FormatErrorIntMinMax", "String", "The value should be an integer in range [{0} - {1}]", typeof(string)) as string, min as string, max as string);
                            else if (!string.IsNullOrEmpty(min as string))
                                return string.Format(dico.Translate("Windows.CaseView.FormatErrorIntMin", "String", "The value should be an integer greater than {0}", typeof(string)) as string, min as string);
                            else if (!string.IsNullOrEmpty(max as string))
                                return string.Format(dico.Translate("Windows.CaseView.FormatErrorIntMax", "String", "The value should be an integer lower than {0}", typeof(string)) as string, max as string);
                            // Falls out of the switch to the empty result when neither bound is
                            // set.
                            break;
                        case "float":
                            object minF, maxF;
                            minF = null; maxF = null;
                            AdvancedConfig.TryGetValue("float.min-value", out minF);
                            AdvancedConfig.TryGetValue("float.max-value", out maxF);
                            var dicoF = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                            if (!string.IsNullOrEmpty(minF as string) && !string.IsNullOrEmpty(maxF as string))
                                return string.Format(dicoF.Translate("Windows.CaseView.FormatErrorFloatMinMax", "String", "The value should be a decimal in range [{0} - {1}]", typeof(string)) as string, minF as string, maxF as string);
                            else if (!string.IsNullOrEmpty(minF as string))
                                return string.Format(dicoF.Translate("Windows.CaseView.FormatErrorFloatMin", "String", "The value should be a decimal greater than {0}", typeof(string)) as string, minF as string);
                            else if (!string.IsNullOrEmpty(maxF as string))
                                return string.Format(dicoF.Translate("Windows.CaseView.FormatErrorFloatMax", "String", "The value should be a decimal lower than {0}", typeof(string)) as string, maxF as string);
                            break;
                        case "string":
                            object ex, texEx;
                            // A regular expression takes precedence over a length limit. Its
                            // custom instructions are returned as written, and without them a
                            // translated default text is used.
                            ex = "";
                            texEx = "";
                            if (AdvancedConfig.TryGetValue("string.expression", out ex) && !string.IsNullOrEmpty(ex as string))
                            {
                                if (AdvancedConfig.TryGetValue("string.expression-instructions", out texEx) && !string.IsNullOrEmpty(texEx as string))
                                {
                                    return texEx as string;
                                }
                                else
                                {
                                    var dicoEx = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                                    return dicoEx.Translate("Windows.CaseView.FormatErrorRegexDefault", "String", "The value does not match the format defined by your administrator", typeof(string)) as string;
                                }
                            }
                            // The helper gives a negative value when no limit is set. 1 uses the
                            // singular text; any other value, 0 included, fills the plural
                            // template, so 20 gives "more than 20 character(s)".
                            int length = -1;
                            if ((length = caseDataHelper.GetStringFormatMaxLength(AdvancedConfig)) >= 0)
                            {
                                var dicoSLength = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                                if (length == 1)
                                    return dicoSLength.Translate("Windows.CaseView.FormatErrorStringMaxLength_1", "String", "The value must not contain more than 1 character", typeof(string)) as string;
                                else
                                    return string.Format(dicoSLength.Translate("Windows.CaseView.FormatErrorStringMaxLength_Several", "String", "The value must not contain more than {0} character(s)", typeof(string)) as string, length);
                            }
                            break;
                    }
                    return "";
                }
                return "";
            }
        }

        /// <summary>
        /// A plain flag with no change event and no other use in this class.
        /// </summary>
        private bool isCommittedToBackEnd;
        public bool IsCommittedToBackEnd
        {
            get
            {
                return isCommittedToBackEnd;
            }
            set
            {
                isCommittedToBackEnd = value;
            }
        }

        /// <summary>
        /// Converts the graphic value to data form and compares it with Equals, which is
        /// type-sensitive: a string "7" does not equal a boxed int 7. A null result counts as
        /// unsynchronized, even when DataValue is also null.
        /// </summary>
        public bool AreGraphicAndDataSynchronized()
        {
            if (this.CfgToCaseData != null)
            {
                object gdataObj = this.CfgToCaseData.GraphicDataToData(AdvancedConfig, this.GraphicDataValue);
                return ((gdataObj != null) && (gdataObj.Equals(this.DataValue)));
            }
            else
            {
                return ((this.GraphicDataValue != null) && (this.GraphicDataValue.Equals(this.DataValue)));
            }
        }

        /// <summary>
        /// Gives the edited value in data form, or the raw graphic value when there is no
        /// converter.
        /// </summary>
        public object GetConvertedGraphicDataToData()
        {
            if (this.CfgToCaseData != null)
            {
                return this.CfgToCaseData.GraphicDataToData(AdvancedConfig, this.GraphicDataValue);
            }
            else
            {
                return this.GraphicDataValue;
            }
        }

        /// <summary>
        /// Commits the edited value. The assignment goes through the DataValue setter. That setter
        /// still compares with the old sync point, so it sees an edit in progress and keeps the
        /// typed text; the sync point moves only afterwards. A null conversion leaves DataValue
        /// unchanged.
        /// </summary>
        public void SynchronizeGraphicDataValueToDataValue()
        {
            if (this.CfgToCaseData != null)
            {
                object gdataObj = this.CfgToCaseData.GraphicDataToData(AdvancedConfig, this.GraphicDataValue);
                if (gdataObj != null)
                {
                    if (!gdataObj.Equals(this.DataValue))
                    {
                        this.DataValue = gdataObj;
                        this.lastSynchronizedDataValue = this.DataValue;
                    }
                }

            }
            else
            {
                if ((this.GraphicDataValue != null) && (!this.GraphicDataValue.Equals(this.DataValue)))
                {
                    this.DataValue = this.GraphicDataValue;
                    this.lastSynchronizedDataValue = this.DataValue;
                }
            }
        }

        /// <summary>
        /// Discards edits by rebuilding the graphic value from DataValue. The object itself is
        /// converted here, not its ToString form, and lastSynchronizedDataValue is not moved.
        /// </summary>
        public void ResetGraphicDataValueFromDataValue()
        {
            if (this.CfgToCaseData != null)
            {
                object gdataObj = this.CfgToCaseData.DataToGraphicData(this.advancedConfig, this.DataValue);
                if (gdataObj != null)
                {
                    if (!gdataObj.Equals(this.GraphicDataValue))
                    {
                        this.GraphicDataValue = gdataObj;
                    }
                }
            }
            else
            {
                // Without a converter a null DataValue is not copied, so the graphic value keeps
                // what it had.
                if ((this.DataValue != null) && (!this.DataValue.Equals(this.GraphicDataValue)))
                {
                    this.GraphicDataValue = this.DataValue;
                }
            }
        }

        /// <summary>
        /// Implements the event declared by the
        /// <see cref="INotifyPropertyChanged">INotifyPropertyChanged</see> interface.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged">PropertyChanged</see> event.
        /// </summary>
        /// <param name="propertyName">The name of the property that the event is for.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Raised only when there is at least one subscriber.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// Sorts by Order, then by DisplayName with culture-sensitive string comparison. For
        /// example, Order 0 comes before Order 1, and two fields with Order 1 sort "A" before "B".
        /// A null other, or a null DisplayName on this item when the orders match, throws.
        /// </summary>
        public int CompareTo(CaseData other)
        {
            return (this.Order != other.Order) ? this.Order.CompareTo(other.Order) : this.DisplayName.CompareTo(other.DisplayName);
        }
    }
}
