/*
 * Shows one contact as groups of editable attribute rows and lets the user save, reset or assign a
 * contact. LoadWContact turns the contact in WContact into GroupDefinitionValue groups of
 * PropertyString rows kept in _definitionValueList, which DataContextProperties binds to the list
 * control. Edits go into the rows, and UpdateStateButtonSaveAndReset compares them with their
 * initial values to enable Save and Reset. SaveObject validates the rows, copies them into a fresh
 * contact through LoadNewPropertiesValuesToWContact and hands it to the view model.
 * ActionEventHandler receives GenericViewEvent messages and routes them through
 * TestIfContactNoSaving, which asks about unsaved edits first; a load that arrives while a save is
 * running is stored and published again by ResendPotentialBlockedLoad. Create must run before rows
 * are built, and Destroy undoes its subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.Contacts.ContactDirectory;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Events;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Contacts.Requests;
using System;
using System.Net.Mail;


namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    /// <summary>
    /// Interaction logic for ContactInformationView.xaml
    /// </summary>
    public partial class ContactInformationView : UserControl, IContactInformationView
    {
        #region Fields

        /// <summary>
        /// Resolves helper objects on demand: attribute info views, contact objects, attribute
        /// fields, the keyboard manager and the contact history service.
        /// </summary>
        private IUnityContainer container;
        private readonly IViewManager viewManager;
        private readonly IEventAggregator aggregator;
        private readonly ILogger log;
        private ITraceHelperSize traceHelperSize;
        /// <summary>
        /// Working set of groups shown in the view, in the order each group was first needed.
        /// LoadWContact rebuilds it, ClearInformationView empties it, and the change check, the
        /// validation steps and the save all walk it. DataContextProperties holds this same
        /// collection, so changes reach the list control through collection notifications.
        /// </summary>
        private ObservableCollection<GroupDefinitionValue> _definitionValueList;
        private ObservableCollection<GroupDefinitionValue> _cloneDefinitionValueList;
        /// <summary>
        /// Collection view defined in the XAML resources. The constructor sorts it by
        /// DisplayDefinition; LoadWContact removes the sort when a configured list of displayed
        /// attributes exists, so that list's order is kept.
        /// </summary>
        private CollectionViewSource listingPropertiesOfObject;
        /// <summary>
        /// Field names from the view model's valid displayed attributes. When null or empty,
        /// LoadWContact shows every data item of the contact instead.
        /// </summary>
        private string[] DisplayedAttributes;
        /// <summary>
        /// Fields that each get a group of their own; every other attribute name falls into the
        /// "General" group. Filled in Create. IsGeneralGroup and GetDisplayNameGroup read it
        /// without a null check, so Create has to run before any row is built.
        /// </summary>
        private IContactAttributeField[] AdditionalGroupInformation;
        private string LabelGeneral;
        private string LabelMenuItemModeCardView;
        private string LabelMenuItemModeListView;
        /// <summary>
        /// Layout limits set by SetSizes through the converter. Grid_SizeChanged can raise the two
        /// group box minimums, and PrimaryChoice_Visible changes MinWrapPanelWidth;
        /// UpdateScrollWhenListSizeChanged reads them all.
        /// </summary>
        private double MinHeightGroupBoxElement;
        private double MinWidthGroupBoxElement;
        private double MinWidthSizeBox;
        private double MaxWidthSizeBox;
        private double MinWrapPanelWidth;
        /// <summary>
        /// True while an unsaved new contact is being edited. It makes GetReadOnly return false for
        /// every named row, lets the canCreateContact task enable Save and Reset, and makes
        /// SaveObject create a contact instead of updating one.
        /// </summary>
        private bool modeCreateNewContact;
        /// <summary>
        /// Set when ButtonDeleteFieldInformation_Click removes a row. A removed row can't be
        /// compared with its initial value, so this flag makes the change check treat the contact
        /// as modified. ClearInformationView resets it.
        /// </summary>
        private bool DeleteOnceFieldInformation;
        /// <summary>
        /// True while TestIfContactNoSaving is showing its save prompt. It stops a second prompt,
        /// makes the ClearInformationView action do nothing, and makes ObjectUpdated only end the
        /// backup period.
        /// </summary>
        private bool AlreadyAskSaving;
        /// <summary>
        /// Set by TestIfContactNoSaving when a CreateNewContact action was waiting on the prompt;
        /// read and reset by ShiftingReAskLoadingContact.
        /// </summary>
        private bool ShiftingNewContact;
        /// <summary>
        /// Contact to show after the save prompt: set for a waiting LoadInformationView, or to the
        /// current contact before a refresh, and cleared after a load or rollback.
        /// </summary>
        private IIWContact WContactToReloading;
        /// <summary>
        /// Set to true by every assignment through the UCSConnectionOn property wrapper.
        /// </summary>
        protected bool UCSInitialized;
        /// <summary>
        /// Contact shown when an assign search started; the RollbackToOriginalContact action shows
        /// it again.
        /// </summary>
        private IIWContact OriginalContact;
        /// <summary>
        /// Backing field for the set-only CurrentInteraction property, which also moves the
        /// PropertyChanged subscription between interactions.
        /// </summary>
        private IInteraction currentInteraction;
        /// <summary>
        /// Turns the base layout numbers into the doubles used by SetSizes and
        /// PrimaryChoice_Visible; its Convert result is cast straight to double.
        /// </summary>
        private RelativeSizeUsingFontSizeRatioOptionConverter relativeSizeConverter = new RelativeSizeUsingFontSizeRatioOptionConverter();
        /// <summary>
        /// Field names of the valid mandatory attributes, filled in Create. Rows and non-General
        /// groups get their Mandatory flag from it, and AllFieldslMandatoryAreNotEmpty uses it to
        /// find empty mandatory fields.
        /// </summary>
        private List<string> ListMandatoryAttributesInformation = new List<string>();

        /// <summary>
        /// Static routed commands shared by every instance; the Executed and CanExecute handlers
        /// below serve them.
        /// </summary>
        public static RoutedUICommand SaveInformationRoutedCommand = new RoutedUICommand() { Text = "ContactInformationView.SaveInformationRoutedCommand" };
        public static RoutedUICommand ResetInformationRoutedCommand = new RoutedUICommand() { Text = "ContactInformationView.ResetInformationRoutedCommand" };
        public static RoutedUICommand AssignContactRoutedCommand = new RoutedUICommand() { Text = "ContactInformationView.AssignContactRoutedCommand" };

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the injected services and sets the defaults. Subscriptions, attribute loading and
        /// the first contact load wait for Create.
        /// </summary>
        public ContactInformationView(
                            IUnityContainer container,
                            IViewManager viewManager,
                            ILogger log,
                            IContactInformationViewModel viewModel,
                            IEventAggregator aggregator,
            ITraceHelperSize traceHelperSize)
        {
            // The Model setter writes DataContext, so the view model is in place before
            // InitializeComponent and the XAML bindings resolve against it.
            Model = viewModel;

            this.container = container;
            this.viewManager = viewManager;
            this.aggregator = aggregator;

            // Child logger tagged with the view name; every later log call in this class goes
            // through it.
            this.log = log.CreateChildLogger("ContactInformationView");
            this.log.Debug("ContactInformationView()");

            this.traceHelperSize = traceHelperSize;
 
            // Change a label with a current culture choice.
            LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            // Translated header of the General group, with "General" as fallback text; InitLabel
            // translates it again when the culture changes.
            LabelGeneral = dict.Translate("Contacts.ContactInformationView.LabelGroupBoxGeneral", "Header", "General") as string;

            _definitionValueList = new ObservableCollection<GroupDefinitionValue>();
            _cloneDefinitionValueList = new ObservableCollection<GroupDefinitionValue>();

            #region InitializeComponent

            // Builds the XAML tree. The resource lookup below and the setters that touch named
            // controls, such as ContactViewReadOnly through UpdateCanUseAssignContact, need it
            // first.
            InitializeComponent();
            #endregion

            // Base minimum size, 415 by 258; UpdateMinSizeView copies it into MinSize during
            // Create.
            MinSizeBase = new Size(415.0d, 258.0d);

            // The IsObserver setter on the next line assigns ContactViewReadOnly too. After both
            // lines IsObserver is false and ContactViewReadOnly is false.
            ContactViewReadOnly = true;
            IsObserver = false;

            // The cast throws if the resource is missing or isn't a CollectionViewSource.
            listingPropertiesOfObject = (CollectionViewSource)this.Resources["listingPropertiesOfObject"];

            // Alphabetical order by row label; it holds only until LoadWContact clears it for a
            // configured attribute list.
            listingPropertiesOfObject.SortDescriptions.Add(new SortDescription("DisplayDefinition", ListSortDirection.Ascending));

            // Starting scroll state: no horizontal scroll, automatic vertical scroll. NaN leaves
            // width and height to layout. UpdateScrollWhenListSizeChanged changes these four
            // values later.
            VisibilityWidthScroll = ScrollBarVisibility.Disabled;
            WrapPanelWidth = double.NaN;
            VisibilityHeightScroll = ScrollBarVisibility.Auto;
            WrapPanelHeight = double.NaN;

            // Messages from viewModel to View.
            ContactInformationViewModel viewModelInformation = this.Model as ContactInformationViewModel;
            // Only the concrete view model class raises EventNotifyPropChanged, and MinSize is
            // created only inside this branch. Destroy removes the same handler.
            if (viewModelInformation != null)
            {
                // Results of asynchronous contact requests arrive through this handler, which
                // rebuilds the rows.
                viewModelInformation.EventNotifyPropChanged += new InfoEventHandler(contactInformationViewModel_EventNotifyPropChanged);

                MinSize = new MSize()
                {
                    Width = MinSizeBase.Width, Height = MinSizeBase.Height
                };
                // NaN lets the surrounding layout size the control.
                Width = double.NaN;
                Height = double.NaN;
            }
            // No save is running and no load is stored yet. TestIfContactNoSaving and
            // ResendPotentialBlockedLoad manage these fields.
            bSaveInProgress = false;
            loadActionBlocked = null;
            bLoadActionBlocked = false;

            // Enables the assign button. The ContactViewReadOnly setter above ran while this
            // dependency property still held its default false.
            buttonAssignContactEnabled = true;

        }

        #endregion
        #region Specific to SizeHelper

        /// <summary>
        /// Backing field for MinSize; it is non-null only when the view model is the concrete
        /// class, and Create and Destroy subscribe to its PropertyChanged.
        /// </summary>
        private MSize _MinSize;
        public MSize MinSize
        {
            get { return _MinSize; }
            set { _MinSize = value; OnPropertyChanged("MinSize"); }
        }

        #endregion

        #region ButtonSave Command

        /// <summary>
        /// Same work as buttonSave_Click: save with a refresh, then publish any load that waited on
        /// a running save.
        /// </summary>
        public void ExecutedSaveInformationCommand(object sender, ExecutedRoutedEventArgs e)
        {
            SaveObject(true);
            // Runs after SaveObject whatever its result, so a load stored while the save was
            // running is published again.
            ResendPotentialBlockedLoad();
        }

        /// <summary>
        /// The command is enabled when the user has the save task, or is creating a contact and has
        /// the create task, and the Save button is visible.
        /// </summary>
        public void CanExecuteSaveInformationCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseSaveContact"] ||
                           (modeCreateNewContact == true && ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canCreateContact"])) &&
                           this.buttonSave.Visibility == Visibility.Visible;
        }

        #endregion

        #region ButtonAssignContact Command

        /// <summary>
        /// Needs the assign task and a visible assign button; enabled state and context are checked
        /// elsewhere, in UpdateCanUseAssignContact.
        /// </summary>
        public void CanExecuteAssignContactCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseAssignContact"] &&
                           this.buttonAssignContact.Visibility == Visibility.Visible;
        }

        #endregion

        #region ButtonReset Command

        /// <summary>
        /// Reset discards edits without a prompt, then any stored load is published again.
        /// </summary>
        public void ExecutedResetInformationCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Reset();
            ResendPotentialBlockedLoad();
        }

        /// <summary>
        /// Starts an assign search. It remembers the shown contact for a later rollback, clears
        /// this view, opens the search in the container view and tells the history view that search
        /// mode is on.
        /// </summary>
        public void ExecutedAssignContactCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // RollbackToOriginalContact restores this contact when the search stops.
            OriginalContact = WContact;
            string contextId = GestDictionnary.GetContextId(this.Context);

            // LoadInformationView with a null contact, sent to this same view's context and sub
            // room. ActionEventHandler runs the save prompt and then clears the rows, because the
            // new WContact is null.
            this.aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() { SourceId = "ContactInformation", Target = "ContactInformation", Context = contextId, TargetId = this.subRoom, Action = new GenericAction[] { new GenericAction() { Action = "LoadInformationView", Parameters = new object[] { null } } } });

            bool bReadOnly = true;

            // The search view opens read-only; the container view handles ShowAssignContactSearch.
            this.aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() { SourceId = "ContactInformation", Target = "ContainerView", Context = contextId, TargetId = this.subRoom, Action = new GenericAction[] { new GenericAction() { Action = "ShowAssignContactSearch", Parameters = new object[] { bReadOnly } } } });
            // Disabling the button also changes EnabledButton: while it is false, EnabledButton
            // tells the container whether the assign action may go ahead.
            this.buttonAssignContactEnabled = false;
            // The flag goes to the history view just below and is turned off again by the
            // EnableAssignContactSearchButton action.
            Model.isSearchingAssignContact = true;

            // SourceId is null, so views that filter on the source id don't take this message as
            // their own.
            this.aggregator.GetEvent<GenericViewEvent>().Publish(
                new GenericEvent()
                {
                    SourceId = null,
                    Target = "ContactHistory",
                    Context = contextId,
                    TargetId = SubRoom,
                    Action = new GenericAction[]
                    { 
                        new GenericAction() 
                        { 
                            Action = "SetAssignSearchMode", 
                            Parameters = new object[] { Model.isSearchingAssignContact } 
                        }
                    }
                });
        }

        #endregion

        /// <summary>
        /// Same rule as CanExecuteSaveInformationCommand, but tied to the Reset button's
        /// visibility.
        /// </summary>
        public void CanExecuteResetInformationCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseSaveContact"] ||
                           (modeCreateNewContact == true && ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canCreateContact"])) &&
                           this.buttonReset.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// Returns true only when every row still matches what was loaded, and false at the first
        /// difference. For example, a phone row loaded as "555" and edited to "556" returns false.
        /// Rows with a choice list compare the selected FieldName with InitialObjectValue; other
        /// rows compare ObjectValue text. The primary check and, for description rows, the
        /// description are compared as well.
        /// </summary>
        private bool IsAllwaysInitialValue()
        {
            foreach (GroupDefinitionValue groupDefinitionValue in _definitionValueList)
            {
                foreach (DefinitionValue definitionValue in groupDefinitionValue.ListDefinitionValue)
                {
                    ObservableCollection<IContactAttributeInfo> attInfo = new ObservableCollection<IContactAttributeInfo>();

                    PropertyString propertyString = definitionValue as PropertyString;

                    if (propertyString != null && propertyString.ValueListString != null)
                    {
                        // With a null InitialObjectValue the right side is null, so any selection
                        // counts as a change.
                        if (propertyString.ValueListString.Selection.FieldName.ToString() != definitionValue.InitialObjectValue?.ToString()) return false;
                    }
                    else
                    {
                        // Compares text, so ObjectValue and InitialObjectValue must both be
                        // non-null on rows without a choice list.
                        if (definitionValue.ObjectValue.ToString() != definitionValue.InitialObjectValue.ToString()) return false;
                    }

                    // A moved primary mark counts as a change even when every value matches.
                    if (propertyString != null && propertyString.PrimaryChoice != null && propertyString.PrimaryChoice.CheckValue != propertyString.PrimaryChoice.InitialCheckValue) return false;

                    // A description is compared only when both sides are present. A null current
                    // or initial description is not counted as a change.
                    if (definitionValue.IsDescription)
                    {
                        if (propertyString != null && propertyString.DescriptionListString != null && propertyString.DescriptionListString.Selection != null && propertyString.DescriptionListString.Selection.FieldName != null && definitionValue.InitialDescription != null)
                        {
                            if (propertyString.DescriptionListString.Selection.FieldName.ToString() != definitionValue.InitialDescription.ToString()) return false;
                        }
                        else
                            // We check string's description
                            if (definitionValue.Description != null && definitionValue.InitialDescription != null)
                            {
                                if (definitionValue.Description.ToString() != definitionValue.InitialDescription.ToString()) return false;
                            }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A true argument means "keep Save and Reset disabled unless something changed". After a
        /// row deletion they stay enabled; otherwise the rows are compared. For example, after a
        /// text edit IsAllwaysInitialValue returns false, disabledSave becomes false and
        /// EnabledButton(true) runs.
        /// </summary>
        private void UpdateStateButtonSaveAndReset(bool disabledSave)
        {
            if (DeleteOnceFieldInformation == true)
            {
                disabledSave = false;
            }

            if (disabledSave == true)
            {
                disabledSave = IsAllwaysInitialValue();
            }

            // EnabledButton can still keep Save disabled when every row is empty.
            EnabledButton(!disabledSave);
        }

        #region SubRoom

        private string subRoom;
        /// <summary>
        /// Sub room id of this view. It goes out as TargetId on published events and, in
        /// ActionEventHandler, accepts events aimed at this view.
        /// </summary>
        public string SubRoom
        {
            get
            {
                return subRoom;
            }
            set
            {
                subRoom = value;
                if (Model != null)
                {
                    // Only passed on when the view model is present.
                    Model.SubRoom = value;
                }
            }
        }

        #endregion

        #region Event Notify

        /// <summary>
        /// Handles the view model's notifications. Off the UI thread it queues itself on the
        /// dispatcher at Send priority and returns. It acts only on a finished, error-free contact
        /// response: it marks rows, resets primary checks, swaps in the returned contact and
        /// rebuilds every row.
        /// </summary>
        private void contactInformationViewModel_EventNotifyPropChanged(object sender, EventArgs e)
        {
            // BeginInvoke is asynchronous, so the caller goes on before the rebuild happens.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new InfoEventHandler(contactInformationViewModel_EventNotifyPropChanged), sender, e);
                return;
            }

            // Other event argument types and other property names are ignored.
            InfoPropEventArgs infoPropEventArgs = e as InfoPropEventArgs;
            if (infoPropEventArgs != null)
            {
                IContactHandlingResponse contactHandlingResponse = infoPropEventArgs.PropertyValue as IContactHandlingResponse;
                // A response that is unfinished or has an error leaves the rows and the cursor
                // unchanged.
                if (contactHandlingResponse != null && infoPropEventArgs.PropertyName == "isFinished" && contactHandlingResponse.isFinished == true && contactHandlingResponse.isError == false)
                {
                    foreach (GroupDefinitionValue groupDefinitionValue in _definitionValueList)
                    {
                        foreach (DefinitionValue definitionValue in groupDefinitionValue.ListDefinitionValue)
                        {
                            // Rows without an id get a fresh GUID; the delete handler matches rows
                            // by name and IdUnic.
                            if (string.IsNullOrEmpty(definitionValue.IdUnic))
                            {
                                definitionValue.IdUnic = Guid.NewGuid().ToString();
                            }

                            PropertyString propertyString = definitionValue as PropertyString;
                            if (propertyString != null)
                            {
                                // Puts each primary mark back to its loaded state so the change
                                // check sees no primary change.
                                propertyString.PrimaryChoice.CheckValue = propertyString.PrimaryChoice.InitialCheckValue;
                            }
                        }
                    }
                    // Logs the contact that is about to be replaced.
                    TraceLogWContact(WContact, "Load Contact");
                    // The WContact setter also writes the contact to Model.iwContact and moves the
                    // PropertyChanged subscription.
                    WContact = contactHandlingResponse.contact;
                    // Rebuilds the rows from the new contact.
                    LoadWContact();
                    // Ends the backup period so TestIfContactNoSaving checks for edits again.
                    Model.isBackupPeriod = false;
                    // Clears the busy cursor set by ViewIIWContact or LoadWContact.
                    this.Cursor = Cursors.Arrow;
                }
            }
        }

        #endregion

        #region LocalizeDictionary

        /// <summary>
        /// Subscribed in Create and removed in Destroy; a change of culture or dictionary
        /// translates the labels again.
        /// </summary>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((e.PropertyName.ToString() == "Culture") || e.PropertyName.ToString() == "Dictionary")
            {
                InitLabel();
            }
        }

        #endregion

        #region Interface IContactInformation Members

        /// <summary>
        /// Subscribed and unsubscribed by the WContact setter; the body is empty.
        /// </summary>
        private void WContact_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Converts the base layout numbers 10, 10, 60, 200 and 234 into the fields used by
        /// UpdateScrollWhenListSizeChanged. Called from the Loaded handler.
        /// </summary>
        public void SetSizes()
        {
            // The converter is called with only a value; its result is cast to double below.
            object oMinHeightGroupBoxElement = relativeSizeConverter.Convert(10.0d, null, null, null);
            object oMinWidthGroupBoxElement = relativeSizeConverter.Convert(10.0d, null, null, null);
            object oMinWidthSizeBox = relativeSizeConverter.Convert(60.0d, null, null, null);
            object oMaxWidthSizeBox = relativeSizeConverter.Convert(200.0d, null, null, null);
            object oMinWrapPanelWidth = relativeSizeConverter.Convert(234.0d, null, null, null);

            // Grid_SizeChanged can raise these two minimums later; this call sets them back to the
            // converted base values.
            MinHeightGroupBoxElement = (double)oMinHeightGroupBoxElement;
            MinWidthGroupBoxElement = (double)oMinWidthGroupBoxElement;
            MinWidthSizeBox = (double)oMinWidthSizeBox;
            MaxWidthSizeBox = (double)oMaxWidthSizeBox;
            MinWrapPanelWidth = (double)oMinWrapPanelWidth;
        }

        /// <summary>
        /// Translates the menu labels and the General header for the current culture; Create calls
        /// it and so does every culture change.
        /// </summary>
        protected void InitLabel()
        {
            LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            LabelMenuItemModeCardView = dict.Translate("Contacts.ContactDirectoryView.MenuItemModeCardView", "Header", "Show Card View") as string;
            LabelMenuItemModeListView = dict.Translate("Contacts.ContactDirectoryView.MenuItemModeListView", "Header", "Show List View") as string;
            dict.Translate("Contacts.ContactInformationView.RadioButtonPrimary", "Content", "Primary");
            // Same key and fallback as in the constructor, so the label follows a culture change.
            LabelGeneral = dict.Translate("Contacts.ContactInformationView.LabelGroupBoxGeneral", "Header", "General") as string;
        }

        private string ContactMode { get; set; }

        /// <summary>
        /// Called by the ObjectToProperties, EditOnlyProperties and EditOnlyTabProperties setters.
        /// A null ObjectToProperties leaves the shown rows as they are.
        /// </summary>
        public void InitObject()
        {
            if (ObjectToProperties == null)
                return;
            // The rows are built from the result of Clone, not from the bound ObjectToProperties
            // object.
            WContact = ObjectToProperties.Clone();
            LoadWContact();
        }

        /// <summary>
        /// Name of the group that holds every attribute not listed in AdditionalGroupInformation.
        /// </summary>
        private string idGeneral = "General";

        /// <summary>
        /// Load the information from the WContact
        /// </summary>
        public void LoadWContact()
        {
            // A fresh load ends any pending prompt state.
            AlreadyAskSaving = false;

            // Busy cursor; LoadWContact does not restore it, the callers set Arrow afterwards.
            Cursor = Cursors.AppStarting;

            // Empties the rows, clears the delete flag and disables Save and Reset before the new
            // rows are added.
            this.ClearInformationView();
            StringBuilder sSomeaticLog = new StringBuilder("");

            // Read on every load, so a changed configuration applies to the next contact shown.
            DisplayedAttributes = Model.GetContactAttributes().GetValidDisplayedAttributesFieldNames();

            // Without a configured list, every data item of the contact becomes a row, in the
            // contact's own order, and the list view sorts them by label.
            if (DisplayedAttributes == null || (DisplayedAttributes != null && DisplayedAttributes.Length == 0))
            {
                // WContact must be non-null here; callers set it before calling.
                foreach (DataContact dataContact in WContact.ListDataContact)
                {
                    AddDataContactToDefinitionValueList(dataContact);

                    // Log information
                    if (!string.IsNullOrEmpty(sSomeaticLog.ToString()))
                    {
                        sSomeaticLog.Append(",");
                    }

                    // Adds a "Name=Primary" pair to the debug text; for example two items give
                    // "FirstName=x,LastName=y". A null primary value leaves just "Name=".
                    sSomeaticLog.Append(dataContact.Name.ToString());
                    sSomeaticLog.Append("=");

                    if (dataContact.PrimaryValue != null)
                    {
                        sSomeaticLog.Append(dataContact.PrimaryValue.ToString());
                    }
                }
            }
            else
            {
                // With a configured list the sort is removed, so rows appear in the configured
                // order.
                listingPropertiesOfObject.SortDescriptions.Clear();

                foreach (string contactAttribute in DisplayedAttributes)
                {
                    // Configured names the contact lacks still get a row, from the empty
                    // placeholder below.
                    DataContact dataContact = GetPropertyIWContactOf(WContact, contactAttribute);
                    if (dataContact == null)
                    {
                        // Placeholder with only a name; it yields one empty row the user can fill.
                        dataContact = new DataContact();
                        dataContact.Name = contactAttribute;
                    }
                    AddDataContactToDefinitionValueList(dataContact);

                    // Log information
                    if (!string.IsNullOrEmpty(sSomeaticLog.ToString()))
                    {
                        sSomeaticLog.Append(",");
                    }

                    sSomeaticLog.Append(dataContact.Name.ToString());
                    sSomeaticLog.Append("=");

                    if (dataContact.PrimaryValue != null)
                    {
                        sSomeaticLog.Append(dataContact.PrimaryValue.ToString());
                    }
                }
            }
            // Puts every primary mark back to its loaded state after the rows are built.
            StartDefenseAfterLoadWContact();

            // Set only on the first load. Later loads reuse the same collection, which already
            // notifies the bound list.
            if (DataContextProperties == null)
            {
                DataContextProperties = _definitionValueList;
            }

            // One debug line with context, interaction and the name/value summary built above.
            log.DebugFormat("LoadWContact [{0} {1}] {2}", Torravan.Desktop.Modules.Contacts.Common.TraceInfo.WhatContext(this.Context, SubRoom), Torravan.Desktop.Modules.Contacts.Common.TraceInfo.WhatInformation(Model.GetInteraction()), sSomeaticLog.ToString());
        }

        /// <summary>
        /// First data item whose Name equals the given name exactly; null when none matches.
        /// </summary>
        private DataContact GetPropertyIWContactOf(IIWContact iIWContact, string name)
        {
            foreach (DataContact dataContact in iIWContact.ListDataContact)
            {
                if (dataContact.Name == name)
                {
                    return dataContact;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the IsReadOnly value of the first ReadOnlyAttribute found on the property, or
        /// false when the property has none.
        /// </summary>
        private bool IsReadOnly(PropertyInfo pi)
        {
            object[] attributes = pi.GetCustomAttributes(true);
            for (int i = 0; i < attributes.Length; i++)
            {
                ReadOnlyAttribute readOnlyAttribute = attributes[i] as ReadOnlyAttribute;
                if (readOnlyAttribute != null)
                {
                    return readOnlyAttribute.IsReadOnly;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the field name itself when it is one of the additional group fields, so that
        /// field gets its own group; any other name returns "General". When the array is null or
        /// empty every name falls into "General".
        /// </summary>
        private string IsAdditionalGroupInformation(string nameDefinition)
        {
            if (AdditionalGroupInformation != null && AdditionalGroupInformation.Length != 0)
                foreach (IContactAttributeField field in AdditionalGroupInformation)
                {
                    if (field.FieldName == nameDefinition)
                    {
                        return field.FieldName;
                    }
                }
            return idGeneral;
        }

        /// <summary>
        /// True when the name is not an additional group field. The array must be non-null; an
        /// empty array makes every name general.
        /// </summary>
        private bool IsGeneralGroup(string nameDefinition)
        {
            if (AdditionalGroupInformation.Length != 0)
                foreach (IContactAttributeField field in AdditionalGroupInformation)
                {
                    if (field.FieldName == nameDefinition)
                    {
                        return false;
                    }
                }
            return true;
        }

        /// <summary>
        /// Turns one data item into rows: one row per non-null attribute info entry, each with its
        /// own primary/description view, attribute id and value. An item with no entries yields one
        /// row from PrimaryValue without that view. For example, a data item with three phone
        /// entries gives three rows, and their primary choice is visible because the count is above
        /// one.
        /// </summary>
        private void AddDataContactToDefinitionValueList(DataContact dataContact)
        {
            if (dataContact != null)
            {
                string name = dataContact.Name;
                string primaryValue = dataContact.PrimaryValue;

                string atributeId = null;
                IAttibuteInfoPrimaryView attibuteInfoPrimaryView = null;

                // The entry list is passed on unchanged, so IsValidatePrimaryChoice can count the
                // entries.
                if (dataContact.attributeInfo != null && dataContact.attributeInfo.Count > 0)
                {
                    foreach (IContactAttributeInfo attInfo in dataContact.attributeInfo)
                    {
                        if (attInfo != null)
                        {
                            attInfo.IsPrimary.ToString();

                            // A new view object for each entry, so the rows don't share primary or
                            // description state.
                            attibuteInfoPrimaryView = container.Resolve<IAttibuteInfoPrimaryView>();
                            attibuteInfoPrimaryView.IsPrimary = attInfo.IsPrimary;
                            attibuteInfoPrimaryView.Description = attInfo.Description;
                            atributeId = attInfo.Id;
                            // Reset for each entry, so an entry with a null Value gives an empty
                            // row instead of the previous entry's value.
                            primaryValue = null;

                            if (attInfo.Value != null)
                            {
                                primaryValue = attInfo.Value.ToString();
                            }

                            // Every row gets a fresh GUID as its id; the read-only flag starts
                            // from ContactViewReadOnly.
                            AddDataContactToDefinitionValueList(name, primaryValue, ContactViewReadOnly, Guid.NewGuid().ToString(), attibuteInfoPrimaryView,
                                                    atributeId, dataContact.attributeInfo);
                        }
                    }
                }

                // The fallback row when no entries exist; it uses the item's PrimaryValue, and the
                // primary/description view is null.
                if (dataContact.attributeInfo == null || (dataContact.attributeInfo != null && dataContact.attributeInfo.Count == 0))
                {
                    AddDataContactToDefinitionValueList(name, primaryValue, ContactViewReadOnly, Guid.NewGuid().ToString(), attibuteInfoPrimaryView,
                                                    atributeId, dataContact.attributeInfo);
                }
            }
        }

        /// <summary>
        /// Looks the name up among the configured displayed attributes. If it isn't there, it
        /// resolves a new field that uses the name as its display name and the default maximum
        /// length, so callers get a field object either way.
        /// </summary>
        private IContactAttributeField GetFromBusinessAttribute(string nameId)
        {
            IContactAttributeField[] contactAttributeFields = Model.GetContactAttributes().GetValidDisplayedAttributes();

            foreach (IContactAttributeField contactAttributeField in contactAttributeFields)
            {
                if (contactAttributeField.FieldName == nameId)
                {
                    return contactAttributeField;
                }
            }

            // A resolved field is created anew on each lookup miss.
            IContactAttributeField newField = container.Resolve<IContactAttributeField>();
            newField.FieldName = nameId;
            newField.DisplayName = nameId;
            newField.FieldMaxLength = ContactsOptions.Default.ContactAttributeFieldDefaultMaxLength;
            return newField;
        }

        /// <summary>
        /// Turns allowed business values into choice list fields, each with the default maximum
        /// length and no descriptions. If the current value isn't among them and AllowExistingValue
        /// is on, it adds a field for the current value so it stays selectable. For example,
        /// choices A and B with current value C give A, B, C; with the option off they give A and
        /// B, and FindContactAttributeField then picks A.
        /// </summary>
        private List<IContactAttributeField> BusinessToContactAttribut(
                        IBusinessAttributeValue[] TabBusinessAttributeValue, string IDByDefault)
        {
            // Because the value should be exist in control choice

            bool bIDByDefaultIsNotExist = true;
            // A null or empty current value never adds an extra entry.
            if (string.IsNullOrEmpty(IDByDefault) || !ContactsOptions.Default.AllowExistingValue)
            {
                bIDByDefaultIsNotExist = false;
            }

            List<IContactAttributeField> lContactAttributeField = new List<IContactAttributeField>();

            foreach (IBusinessAttributeValue businessAttribute in TabBusinessAttributeValue)
            {
                IContactAttributeField contactAttributeField = container.Resolve<IContactAttributeField>();
                contactAttributeField.FieldName = businessAttribute.Name;
                contactAttributeField.DisplayName = businessAttribute.DisplayName;
                contactAttributeField.FieldMaxLength = ContactsOptions.Default.ContactAttributeFieldDefaultMaxLength;
                contactAttributeField.Description = null;
                contactAttributeField.possibleDescriptions = null;
                contactAttributeField.possibleValues = null;

                // Found among the allowed values, so no extra entry is needed.
                if (contactAttributeField.FieldName == IDByDefault)
                {
                    bIDByDefaultIsNotExist = false;
                }
                lContactAttributeField.Add(contactAttributeField);
            }

            // Because the value should be exist in control choice, we create the value
            if (bIDByDefaultIsNotExist)
            {
                IContactAttributeField contactAttributeField = container.Resolve<IContactAttributeField>();
                contactAttributeField.FieldName = IDByDefault;
                contactAttributeField.DisplayName = IDByDefault;
                contactAttributeField.FieldMaxLength = ContactsOptions.Default.ContactAttributeFieldDefaultMaxLength;
                contactAttributeField.Description = null;
                contactAttributeField.possibleDescriptions = null;
                contactAttributeField.possibleValues = null;
                lContactAttributeField.Add(contactAttributeField);
            }
            // Allowed values keep their given order; the extra entry, if any, goes last.
            return lContactAttributeField;
        }

        /// <summary>
        /// Returns the field whose FieldName equals the given name, otherwise the first field in
        /// the list, and null for a null or empty list. With A, B, C and name "B" it returns B;
        /// with name "Z" it returns A.
        /// </summary>
        private IContactAttributeField FindContactAttributeField(List<IContactAttributeField> list, string FieldName)
        {
            if (list == null || list.Count == 0)
            {
                return null;
            }

            foreach (IContactAttributeField fieldValue in list)
            {
                if (FieldName == fieldValue.FieldName)
                {
                    return fieldValue;
                }
            }
            // We haven't an initial value, so we chosen the first value.
            return list[0];
        }

        /// <summary>
        /// Detarmined if the contact is readonly, or if the information value is readonly.
        /// For example some attribute like FirstName and LastName will be readonly even the information is not readonly.
        /// Also if the interaction is for only reading.
        /// </summary>
        private bool GetReadOnly(string name)
        {
            // Order of the checks: an empty name is never read-only; a read-only view makes every
            // row read-only; create mode makes every row editable; "$All$" in the editable list
            // makes every row editable; otherwise only names in the list are editable. For
            // example, with EditableAttributes = {"PhoneNumber"}, "PhoneNumber" returns false and
            // "LastName" returns true.
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            if (ContactViewReadOnly == true)
            {
                return true;
            }
            if (modeCreateNewContact == true)
            {
                // We can change all valus, when we are creating a new Contact
                return false;
            }

            string[] arrEditableAttributes = ContactsOptions.Default.EditableAttributes;

            if (arrEditableAttributes.Contains("$All$"))
            {
                return false;
            }

            if (arrEditableAttributes.Contains(name))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Add properties of DataContact
        /// </summary>
        private void AddDataContactToDefinitionValueList(string vName, object oValue, bool readOnly, string idUnic,
                    IAttibuteInfoPrimaryView attibuteInfoPrimaryView, string attributeId,
                    ObservableCollection<IContactAttributeInfo> attributeInfo)
        {
            // Read-only when the caller says so or when GetReadOnly says so for this name.
            bool bReadOnly = readOnly || GetReadOnly(vName);

            // Rows without a name are not added.
            if (!string.IsNullOrEmpty(vName))
            {
                IContactAttributeField contactAttributeField = GetFromBusinessAttribute(vName);
                string groupName = IsAdditionalGroupInformation(vName);

                // The runtime type name of the value picks the branch; a null value counts as
                // "String".
                string type = "String";

                if (oValue != null)
                {
                    Type tOjectValue = oValue.GetType();

                    // Example it could be "Int32", "Boolean", "String" ...
                    type = tOjectValue.Name.ToString();
                }

                // Only "String" builds a row. "Boolean" and any other type name add nothing.
                switch (type)
                {
                    case "String":
                        #region String

                        PropertyString propertyString = null;
                        // Finds or creates the group. A created group is added to
                        // _definitionValueList, so groups appear in the order their first row is
                        // met.
                        GroupDefinitionValue groupDefinitionValue = GetGroupDefinitionValueOf(groupName);
                        // First existing row with this name; it also creates the group when the
                        // group is missing.
                        DefinitionValue definitionValue = GetPropertyDefinitionValueOf(groupName, vName.ToString());

                        string sObjectValue = "";
                        if (oValue != null)
                        {
                            sObjectValue = oValue.ToString();
                        }

                        string sDescription = null;

                        // Only entry-based rows carry a description; the fallback row has none.
                        if (attibuteInfoPrimaryView != null)
                        {
                            sDescription = attibuteInfoPrimaryView.Description;
                        }

                        else
                        {
                            sDescription = null;
                        }

                        // An existing row with the same name and no id yet is filled again in
                        // place instead of a second row being added.
                        if (definitionValue != null && definitionValue.IdUnic == null)
                        {
                            propertyString = (definitionValue as PropertyString);
                            if (propertyString == null)
                            {
                                log.Error("AddDataContactToDefinitionValueList --> error propertyString is empty");
                                return;
                            }

                            // InitObjectValue sets the row's value as its loaded value too, which
                            // the change check compares against.
                            propertyString.InitObjectValue(sObjectValue);
                            // Mandatory when the name is in the list built in Create.
                            propertyString.Mandatory = ListMandatoryAttributesInformation.Contains(vName.ToString());

                            // A field with allowed values is shown as a choice list, preselecting
                            // the current value or the first choice.
                            if (contactAttributeField.possibleValues != null)
                            {
                                SelectorListString valueListString = new SelectorListString();
                                List<IContactAttributeField> lContactAttribute = BusinessToContactAttribut(contactAttributeField.possibleValues, sObjectValue);

                                valueListString.Init(FindContactAttributeField(lContactAttribute, sObjectValue), lContactAttribute);

                                propertyString.ValueListString = valueListString;
                            }

                            if (contactAttributeField.possibleDescriptions != null)
                            {
                                SelectorListString descriptionListString = new SelectorListString();
                                List<IContactAttributeField> lContactAttribute = BusinessToContactAttribut(contactAttributeField.possibleValues, definitionValue.Description);

                                descriptionListString.Init(FindContactAttributeField(lContactAttribute, definitionValue.Description), lContactAttribute);

                                propertyString.DescriptionListString = descriptionListString;
                            }

                            // Attribute id, read-only state and id are refreshed on the reused
                            // row.
                            propertyString.AttributeId = attributeId;

                            propertyString.ReadOnly = bReadOnly;

                            propertyString.IdUnic = idUnic;
                        }
                        else
                        {
                            // Callers in this class already pass a GUID; a non-null value replaces
                            // it with another fresh one.
                            if (oValue != null)
                            {
                                idUnic = Guid.NewGuid().ToString();
                            }

                            // New row: name, display name and length come from the field, plus
                            // value, read-only state, id, group, whether an info entry exists,
                            // attribute id and description.
                            propertyString = new PropertyString();
                            propertyString.Init(vName.ToString(), contactAttributeField.DisplayName.ToString(), contactAttributeField.FieldMaxLength, sObjectValue, bReadOnly, idUnic, groupName, attibuteInfoPrimaryView != null, attributeId, sDescription);

                            // Same mandatory rule as for a reused row.
                            propertyString.Mandatory = ListMandatoryAttributesInformation.Contains(vName.ToString());

                            if (contactAttributeField.possibleValues != null)
                            {
                                SelectorListString valueListString = new SelectorListString();
                                List<IContactAttributeField> lContactAttribute = BusinessToContactAttribut(contactAttributeField.possibleValues, sObjectValue);

                                valueListString.Init(FindContactAttributeField(lContactAttribute, sObjectValue), lContactAttribute);

                                propertyString.ValueListString = valueListString;
                            }

                            if (contactAttributeField.possibleDescriptions != null)
                            {
                                SelectorListString descriptionListString = new SelectorListString();
                                List<IContactAttributeField> lContactAttribute = BusinessToContactAttribut(contactAttributeField.possibleDescriptions, sDescription);

                                descriptionListString.Init(FindContactAttributeField(lContactAttribute, sDescription), lContactAttribute);

                                propertyString.DescriptionListString = descriptionListString;
                            }

                            // Rows in an additional group swap label and edit areas and let the
                            // user edit the definition (description); General rows do neither.
                            propertyString.SwitchLabelAndEditValue = !IsGeneralGroup(groupName);
                            propertyString.EditDefinition = !IsGeneralGroup(groupName);

                            // Inserted next to rows with the same name, not at the end.
                            AddToListDefinitionValue(groupDefinitionValue, propertyString);
                        }

                        // Decides, for new and reused rows alike, whether the primary choice is
                        // visible.
                        IsValidatePrimaryChoice(groupName, propertyString.PrimaryChoice, attributeInfo);

                        // With an info view the primary mark comes from it. The description comes
                        // from it too, or, when it has none, is empty text for additional groups
                        // and null for General rows.
                        if (attibuteInfoPrimaryView != null)
                        {
                            propertyString.PrimaryChoice.InitCheckValue(attibuteInfoPrimaryView.IsPrimary);
                            if (attibuteInfoPrimaryView.Description != null)
                            {
                                propertyString.InitDescription(attibuteInfoPrimaryView.Description);
                            }
                            else
                            {
                                // Empty text in an additional group, null in General.
                                if (!IsGeneralGroup(groupName))
                                {
                                    propertyString.InitDescription("");
                                }
                                else
                                {
                                    propertyString.InitDescription(null);
                                }
                            }
                        }
                        else
                        {
                            // Without an info view: empty text in additional groups, null in
                            // General.
                            if (!IsGeneralGroup(groupName))
                            {
                                propertyString.InitDescription("");
                            }
                            else
                            {
                                propertyString.InitDescription(null);
                            }
                        }
                        #endregion
                        break;

                    // No row is built for this type.
                    case "Boolean":
                        break;
                }
            }
        }

        /// <summary>
        /// The primary choice is visible when the data item has more than one entry, or when the
        /// row is outside General; otherwise it is collapsed. For example, a General FirstName with
        /// one entry is collapsed, while a row in a phone group with one entry is visible.
        /// </summary>
        private void IsValidatePrimaryChoice(string NameGroup, IPrimary primaryChoice, ObservableCollection<IContactAttributeInfo> attributeInfo)
        {

            // The visibility of PrimaryChoice will be visible if number of attribute is greater than 1.
            if (attributeInfo != null && attributeInfo.Count > 1)
            {
                // More than one entry: one of them can be chosen as primary.
                primaryChoice.Visible = Visibility.Visible;
            }
            else if (NameGroup != idGeneral)
            {
                // Rows in additional groups show the choice even when alone.
                primaryChoice.Visible = Visibility.Visible;
            }
            else
            {
                // Else is False.
                primaryChoice.Visible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Some action to do after that all information is loaded
        /// </summary>
        private void StartDefenseAfterLoadWContact()
        {
            // After the rows are built, each primary mark is set back to its loaded value, so the
            // change check right after a load finds no primary difference.
            foreach (GroupDefinitionValue groupDefinitionValue in _definitionValueList)
            {
                foreach (DefinitionValue definitionValue in groupDefinitionValue.ListDefinitionValue)
                {
                    PropertyString propertyString = definitionValue as PropertyString;
                    if (propertyString != null)
                    {
                        // PrimaryChoice must be non-null for every row here.
                        propertyString.PrimaryChoice.CheckValue = propertyString.PrimaryChoice.InitialCheckValue;
                    }
                }
            }
        }

        /// <summary>
        /// A name without a matching valid mandatory attribute is shown as it is.
        /// </summary>
        private string GetDisplayNameMandatoryForgotten(List<string> listMandatoryForgotten)
        {
            // Turns the missing field names into display names, keeping their order.
            LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            IContactAttributeField[] attribut = Model.GetContactAttributes().GetValidMandatoryAttributes();

            List<string> lDisplayName = new List<string>();

            for (int i = 0; i < listMandatoryForgotten.Count; i++)
            {
                // First valid mandatory attribute with this exact field name, or null.
                var attributField = (from attributFieldFindThis in attribut
                                    where attributFieldFindThis.FieldName == listMandatoryForgotten[i]
                                    select attributFieldFindThis).FirstOrDefault();

                // Names with no matching attribute are shown as they are.
                if (attributField == null)
                {
                    lDisplayName.Add(listMandatoryForgotten[i]);
                }
                else
                {
                    lDisplayName.Add(attributField.DisplayName);
                }
            }
            // Joined with the translated separator.
            return ListStringToString(lDisplayName);
        }

        /// <summary>
        /// Create a string, from a displayed list, where every string is separeted by comma.
        /// </summary>
        private string ListStringToString(List<string> listString)
        {
            // Joins the strings with the translated "Contacts.Contact.Separator" text, ", " by
            // default, with no separator after the last item. {"A","B","C"} gives "A, B, C"; one
            // item gives just that item; an empty list gives "".
            LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            StringBuilder builder = new StringBuilder("");

            // The dictionary is fetched once and used for every separator.
            for (int i = 0; i < listString.Count; i++)
            {
                builder.Append(listString[i]);
                // Translate is called once for each separator, between items only.
                builder.Append(i+1 < listString.Count ? dict.Translate("Contacts.Contact.Separator", "String", ", ") : "");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Save the information to the "higher hierarchical level" that is the Interaction Workspace toolbar.
        /// </summary>
        private bool SaveObject(bool refreshViewAfterSaving)
        {
            // Returns true only when the view model accepts the update or the creation. Every
            // validation stop publishes an alert and returns false. The e-mail step runs first
            // because it can fill FirstName and LastName, which the mandatory check then sees as
            // filled. With no contact shown nothing happens and false is returned.
            bool bSave = false;

            // With no contact loaded there is nothing to save.
            if (WContact != null)
            {
                // Try to fill up empty first and last name using email address personal part if needed/possible
                if (!this.UseEmailAddressPersonalPartToFillFirstAndLastNamesEmptyFields())
                {
                    return false;
                }

                // Names of empty mandatory fields or groups; any of them stops the save.
                List<string> emptyMandatoryFields = this.AllFieldslMandatoryAreNotEmpty();
                if (emptyMandatoryFields.Count > 0)
                {
                    string alertId = "";
                    // The alert id depends on two things: creating or updating, and one or several
                    // fields. For example, updating with two empty mandatory fields gives
                    // "Contacts.ContactInformationView.SaveContactFailThisFieldsAreMandatory".
                    if (!this.modeCreateNewContact && 1 == emptyMandatoryFields.Count)
                    {
                        alertId = "Contacts.ContactInformationView.SaveContactFailThisFieldIsMandatory";
                    }
                    else if (!this.modeCreateNewContact && 1 < emptyMandatoryFields.Count)
                    {
                        alertId = "Contacts.ContactInformationView.SaveContactFailThisFieldsAreMandatory";
                    }
                    else if (this.modeCreateNewContact && 1 == emptyMandatoryFields.Count)
                    {
                        alertId = "Contacts.ContactInformationView.CreateContactFailThisFieldIsMandatory";
                    }
                    else
                    {
                        alertId = "Contacts.ContactInformationView.CreateContactFailThisFieldsAreMandatory";
                    }

                    // Display names of the missing fields, joined into one string for the alert
                    // text.
                    string fieldDisplayName = GetDisplayNameMandatoryForgotten(emptyMandatoryFields);

                    // The alert goes to the view model's alert section, which Create sets per case
                    // through GetAlertSection.
                    aggregator.GetEvent<AlertEvent>().Publish(new AlertError(Model.AlertSection) { Id = alertId, Target = "Text", Parameters = new object[] { fieldDisplayName } });

                    // Still false here.
                    return bSave;
                }
                
                // Second check: rows in additional groups that have a description but no value;
                // their display names are reported.
                List<string> emptyFieldSpecifiedInDisplayedAttributes = this.AllPairFieldsValueAndDesignationCorrect();
                if (emptyFieldSpecifiedInDisplayedAttributes.Count > 0)
                {
                    string alertId = "";
                    if (!this.modeCreateNewContact && 1 == emptyFieldSpecifiedInDisplayedAttributes.Count)
                    {
                        alertId = "Contacts.ContactInformationView.SaveContactFailThisFieldValueIsEmpty";
                    }
                    else if (!this.modeCreateNewContact && 1 < emptyFieldSpecifiedInDisplayedAttributes.Count)
                    {
                        alertId = "Contacts.ContactInformationView.SaveContactFailThisFieldsValueAreEmpty";
                    }
                    else if (this.modeCreateNewContact && 1 == emptyFieldSpecifiedInDisplayedAttributes.Count)
                    {
                        alertId = "Contacts.ContactInformationView.CreateContactFailThisFieldValueIsEmpty";
                    }
                    else
                    {
                        alertId = "Contacts.ContactInformationView.CreateContactFailThisFieldsValueAreEmpty";
                    }

                    // These entries are already display names, so they are only joined.
                    string fieldDisplayName = ListStringToString(emptyFieldSpecifiedInDisplayedAttributes);

                    aggregator.GetEvent<AlertEvent>().Publish(new AlertError(Model.AlertSection) { Id = alertId, Target = "Text", Parameters = new object[] { fieldDisplayName } });

                    return bSave;
                }

                // Update path: a fresh contact object with the shown contact's id receives the
                // edited rows, and the view model gets both the old and the new object.
                if (modeCreateNewContact == false)
                {
                    // A new object from the container each save, so WContact itself is not changed
                    // by copying the rows.
                    IIWContact iIWContactTransfered = container.Resolve<IIWContact>();
                    iIWContactTransfered.Id = WContact.Id;

                    // Copies every row into the new object and logs it.
                    LoadNewPropertiesValuesToWContact(iIWContactTransfered);

                    // The merge id is carried over as well.
                    iIWContactTransfered.MergeId = WContact.MergeId;

                    // With refreshViewAfterSaving the view model may reload the view after saving.
                    bSave = Model.SaveContact(WContact, iIWContactTransfered, refreshViewAfterSaving);
                    if (bSave)
                        Cursor = Cursors.Arrow;
                }
                else
                {
                    // Create path: defaults to Yes, so without a warning the contact is created
                    // directly.
                    IWMessageBoxResult iResult = IWMessageBoxResult.Yes;
                    // A warning is shown only when some displayed attributes are not editable,
                    // because they become read-only once the contact exists.
                    if (IsMessageBoxNeeded())
                    {

                        LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

                        string saveContactWarning = CreateSaveContactWarning();
                        // Uses the root of the control's presentation source as owner window, so
                        // the control must be in a shown window here.
                        iResult = IWMessageBoxView.Show(
                            container, viewManager,
                            (Window)PresentationSource.FromVisual(this).RootVisual,
                            saveContactWarning,
                            Torravan.Desktop.Modules.Windows.IWMessageBox.IWMessageBoxButtons.YesNo,
                            Torravan.Desktop.Modules.Windows.IWMessageBox.MessageBoxIcon.None);
                    }

                    // No leaves the rows as they are and returns false.
                    if (iResult == IWMessageBoxResult.Yes)
                    {
                        IIWContact iIWContactTransfered = container.Resolve<IIWContact>();
                        LoadNewPropertiesValuesToWContact(iIWContactTransfered);

                        // A new contact object is filled from the rows and passed to the view
                        // model.
                        bSave = Model.CreateNewContact(iIWContactTransfered);
                    }
                    // After a successful creation the view leaves create mode, so the next save
                    // updates the contact.
                    if (bSave == true)
                    {
                        // The local flag and the view model's flag are both cleared.
                        modeCreateNewContact = false;
                        Model.IsModeCreateContact = false;
                        Model.ViewSelectionActived = true;
                        Cursor = Cursors.Arrow;
                    }
                }
            }
            return bSave;
        }

        /// <summary>
        /// "$All$" means every attribute stays editable, so no warning. Otherwise the warning is
        /// needed as soon as one displayed attribute is missing from the editable list; for
        /// example, displayed {FirstName, LastName} with editable {FirstName} returns true.
        /// </summary>
        private bool IsMessageBoxNeeded()
        {
            string[] arrEditableAttributes = ContactsOptions.Default.EditableAttributes;

            // Same wildcard that GetReadOnly honors.
            if (arrEditableAttributes.Contains("$All$"))
            {
                return false;
            }

            // Reads the displayed list from the options here, not the view model's valid list that
            // LoadWContact uses.
            foreach (string attribute in ContactsOptions.Default.DisplayedAttributes)
            {
                if (!arrEditableAttributes.Contains(attribute))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Warning text for the creation prompt: the translated sentence followed by a line break.
        /// </summary>
        private string CreateSaveContactWarning()
        {
            LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            // The fallback English text is used when the key has no translation.
            StringBuilder builder = new StringBuilder(dict.Translate("Contacts.ContactInformationMesssageBox.ButtonSave", "String", "After you save the information you will not be able to edit readonly attributes:") as string + Environment.NewLine);

            return builder.ToString();
        }

       private void SelectedContactToContactDirectory()
       {
            // Publishes SelectedThisContact with the shown contact's id to the directory view in
            // the same context and sub room; WContact must be non-null.
            string contextId = GestDictionnary.GetContextId(this.Context);

            // SourceId is this view's name; the directory view handles the action.
            this.aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() { 
                                                                                    SourceId = "ContactInformation", 
                                                                                    Target = "ContactDirectory", 
                                                                                    Context = contextId, 
                                                                                    TargetId = this.subRoom, 
                                                                                    Action = new GenericAction[] 
                                                                                    { 
                                                                                        new GenericAction() 
                                                                                        { 
                                                                                            Action = "SelectedThisContact", 
                                                                                            Parameters = new object[] 
                                                                                            { 
                                                                                                this.WContact.Id 
                                                                                            } 
                                                                                        } 
                                                                                    } });
        }

        /// <summary>
        /// Load the new values from IWContact collection (of GROUP and ATTRIBUT) 
        /// Into the oWContact collection (of Property and Value)
        /// </summary>
        private void LoadNewPropertiesValuesToWContact(IIWContact oWContact)
        {
            // Builds one attribute info per row. The value is the selected choice or the typed
            // value, the primary mark comes from the row, IsDefault is false, and the description
            // is included only for description rows. Each info goes to the target contact under
            // the row's name. IsUpdated is called once per group, and the result is logged.
            foreach (GroupDefinitionValue groupDefinitionValue in _definitionValueList)
            {
                foreach (IDefinitionValue definitionValue in groupDefinitionValue.ListDefinitionValue)
                {
                    ObservableCollection<IContactAttributeInfo> attInfo = new ObservableCollection<IContactAttributeInfo>();

                    // A new info object for every row, so rows never share one.
                    IContactAttributeInfo contactAttributeInfo = container.Resolve<IContactAttributeInfo>();
                    if (contactAttributeInfo != null)
                    {
                        // Keeps the row's attribute id, which may be null for a new row.
                        contactAttributeInfo.Id = definitionValue.AttributeId;

                        PropertyString propertyString = definitionValue as PropertyString;
                        // A choice list with a selection gives the selected FieldName; otherwise
                        // the typed ObjectValue is used.
                        if (propertyString != null && propertyString.ValueListString != null && propertyString.ValueListString.Selection != null)
                        {
                            contactAttributeInfo.Value = propertyString.ValueListString.Selection.FieldName;
                        }
                        else
                        {
                            contactAttributeInfo.Value = definitionValue.ObjectValue;
                        }
                        
                        // Rows without a primary choice are sent as not primary.
                        if (propertyString != null && propertyString.PrimaryChoice != null)
                        {
                            contactAttributeInfo.IsPrimary = propertyString.PrimaryChoice.CheckValue;
                        }
                        else
                        {
                            contactAttributeInfo.IsPrimary = false;
                        }

                        // Entries written by the save are never marked default.
                        contactAttributeInfo.IsDefault = false;

                        // Non-description rows always send a null description.
                        if (definitionValue.IsDescription)
                        {
                            if (propertyString != null && propertyString.DescriptionListString != null && propertyString.DescriptionListString.Selection != null)
                            {
                                contactAttributeInfo.Description = propertyString.DescriptionListString.Selection.FieldName;
                            }
                            else
                            {
                                contactAttributeInfo.Description = definitionValue.Description;
                            }
                        }
                        else
                        {
                            contactAttributeInfo.Description = null;
                        }

                        if (attInfo != null)
                        {
                            attInfo.Add(contactAttributeInfo);
                        }

                        if (oWContact != null)
                        {
                            // Each row adds its own single-entry collection under its name, so
                            // several rows with the same name call this several times.
                            oWContact.AddContactAttribute(definitionValue.NameDefinition, attInfo);
                        }
                    }
                }

                // Called after each group's rows, not once per contact.
                if (oWContact != null)
                {
                    oWContact.IsUpdated();
                }
            }
            // Logs the filled object with the "Save Contact" tag.
            TraceLogWContact(oWContact, "Save Contact");
        }

        /// <summary>
        /// Log WContact
        /// </summary>
        private void TraceLogWContact(IIWContact iIWContact, string stateTrace)
        {
            // A null contact logs one line with the state tag.
            if (iIWContact == null)
            {
                log.DebugFormat("ContactInformation : event " + stateTrace + "object type IIWContact = null");
            }
            else
            {
                // Multi-line text: a "Name: ..." line for each data item, then one line per entry
                // with description, id, isDefault, isPrimary and Value. Null strings are written
                // as "NULL".
                StringBuilder sb = new StringBuilder("IIWContact: \n");
                foreach (DataContact dataContact in iIWContact.ListDataContact)
                {
                    // A null name is written as "NULL" instead of throwing.
                    if (dataContact.Name == null)
                    {
                        sb.Append("Name: \"NULL\"\n");
                    }
                    else
                    {
                        sb.Append("Name: \"");
                        sb.Append(dataContact.Name.ToString());
                        sb.Append("\"\n");
                    }
                    // Each data item's attributeInfo is read here without a null check.
                    foreach (IContactAttributeInfo attInfo in dataContact.attributeInfo)
                    {
                        if (attInfo.Description == null)
                        {
                            sb.Append("description=\"NULL\"");
                        }
                        else
                        {
                            sb.Append("description=\"");
                            sb.Append(attInfo.Description);
                            sb.Append("\"");
                        }
                        if (attInfo.Id == null)
                        {
                            sb.Append("; id=\"NULL\"");
                        }
                        else
                        {
                            sb.Append("; id=\"");
                            sb.Append(attInfo.Id);
                            sb.Append("\"");
                        }

                        // Boolean flags are written through ToString, as "True" or "False".
                        sb.Append("; isDefault=\"");
                        sb.Append(attInfo.IsDefault.ToString());
                        sb.Append("\"");

                        sb.Append("; isPrimary=\"");
                        sb.Append(attInfo.IsPrimary.ToString());
                        sb.Append("\"");

                        if (attInfo.Value == null)
                        {
                            sb.Append("; Value=\"NULL\"\n");
                        }
                        else
                        {
                            sb.Append("; Value=\"");
                            if (attInfo.Value != null)
                            {
                                sb.Append(attInfo.Value.ToString());
                            }
                            else
                            {
                                sb.Append("<NULL>");
                            }
                            sb.Append("\"\n");
                        }
                    }
                }
                // One debug entry holding the whole text, tagged with the state.
                log.Debug("ContactDirectory : event " + stateTrace + "\n" + sb.ToString());
            }
        }

        private void ClearToggleChangedToPropertiesValues()
        {
            foreach (GroupDefinitionValue groupDefinitionValue in _definitionValueList)
            {
                foreach (DefinitionValue definitionValue in groupDefinitionValue.ListDefinitionValue)
                {
                    ObservableCollection<IContactAttributeInfo> attInfo = new ObservableCollection<IContactAttributeInfo>();

                    IContactAttributeInfo contactAttributeInfo = container.Resolve<IContactAttributeInfo>();

                    contactAttributeInfo.Id = definitionValue.AttributeId;
                    contactAttributeInfo.Value = definitionValue.ObjectValue;

                    PropertyString propertyString = definitionValue as PropertyString;
                    if (propertyString != null)
                    {
                        contactAttributeInfo.IsPrimary = propertyString.PrimaryChoice.CheckValue;
                    }
                    else
                    {
                        contactAttributeInfo.IsPrimary = false;
                    }

                    contactAttributeInfo.IsDefault = false;
                    contactAttributeInfo.Description = definitionValue.Description;

                    attInfo.Add(contactAttributeInfo);
                }
            }
            object old = ListObjectToProperties.DataContext;
        }

        /// <summary>
        /// Display name of the additional group field with this name; null for "General" or any
        /// unknown name. AdditionalGroupInformation must be non-null.
        /// </summary>
        private string GetDisplayNameGroup(string name)
        {
            foreach (IContactAttributeField field in AdditionalGroupInformation)
            {
                if (field.FieldName == name)
                {
                    return field.DisplayName;
                }
            }
            // GroupDefinitionValue.Init receives null as the display name of such groups.
            return null;
        }

        /// <summary>
        /// Returns the existing group with this name, or creates one and adds it to
        /// _definitionValueList. A new non-General group also gets its mandatory flag, an "Add"
        /// command with translated text and maximum length, and an editable flag.
        /// </summary>
        private GroupDefinitionValue GetGroupDefinitionValueOf(string name)
        {
            // Searches by exact group name, in list order.
            foreach (GroupDefinitionValue gDefinitionValue in _definitionValueList)
            {
                if (gDefinitionValue.NameGroup == name)
                {
                    return gDefinitionValue;
                }
            }

            // Groups are created on demand; callers rely on never getting null back.
            GroupDefinitionValue groupDefinitionValue = new GroupDefinitionValue();
            string displayName = GetDisplayNameGroup(name);
            // The last argument is passed as true for every group.
            groupDefinitionValue.Init(name, displayName, true);

            // Only additional groups get the mandatory flag, the "Add" command and the editable
            // flag.
            if (!IsGeneralGroup(name))
            {
                groupDefinitionValue.Mandatory = ListMandatoryAttributesInformation.Contains(name);

                CommandAction commandAction = new CommandAction();
                IContactAttributeField attri = GetFromBusinessAttribute(name);
                LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                // "Add {0}" pattern filled with the field's display name; a field shown as "Phone"
                // gives "Add Phone".
                string sTransfo = dict.Translate("Contacts.ContactInformationView.AddInformationFieldInGroup", "String", "Add {0}") as string;
                string sEntree = string.Format(sTransfo, attri.DisplayName);

                // The command carries the group name and the field's maximum length for the row it
                // adds.
                commandAction.Init(name, "Add", sEntree, attri.FieldMaxLength);
                groupDefinitionValue.CommandAddRemove.Add(commandAction);
                groupDefinitionValue.DefaultCommandAddRemove = commandAction;
                // Set once, when the group is created; RefreshIsObserverFromCurrentInteraction
                // later changes row ReadOnly flags but not this.
                groupDefinitionValue.IsEditable = !GetReadOnly(name);
            }

            // Added at the end, so group order follows the order of first use.
            _definitionValueList.Add(groupDefinitionValue);
            return groupDefinitionValue;
        }

        /// <summary>
        /// Goes through GetGroupDefinitionValueOf, so looking up a row in a missing group creates
        /// that group.
        /// </summary>
        private DefinitionValue GetPropertyDefinitionValueOf(string groupName, string name)
        {
            GroupDefinitionValue myGroupDefinitionValue = GetGroupDefinitionValueOf(groupName);
            foreach (DefinitionValue definitionValue in myGroupDefinitionValue.ListDefinitionValue)
            {
                if (definitionValue.NameDefinition == name)
                {
                    return definitionValue;
                }
            }
            return null;
        }

        /// <summary>
        /// To have same ordrer that with contact attribute, and with clone delete.
        /// </summary>
        private void AddToListDefinitionValue(GroupDefinitionValue groupDefinitionValue, IDefinitionValue definitionValue)
        {
            // Inserts the new row right after the last consecutive row with the same name,
            // otherwise appends it. For rows [Phone, Phone, Email] and a new Phone: indexes 0 and
            // 1 match, index 2 differs after a match, so it is inserted at 2, giving [Phone,
            // Phone, Phone, Email].
            bool bFound = false;
            int iCountlistDefinitionValue = groupDefinitionValue.ListDefinitionValue.Count;
            // The count is taken before the loop; the method returns right after inserting.
            for (int i = 0; i < iCountlistDefinitionValue; i++)
            {
                DefinitionValue uDefinitionValue = groupDefinitionValue.ListDefinitionValue[i] as DefinitionValue;
                if (uDefinitionValue.NameDefinition == definitionValue.NameDefinition)
                {
                    bFound = true;
                }
                else
                {
                    // Inserts only at the first different row after a match; matches at the very
                    // end fall through to the append.
                    if (bFound)
                    {
                        groupDefinitionValue.InsertListDefinitionValue(i, definitionValue);
                        return;
                    }
                }
            }
            // No row with this name, or only at the end: the new row goes last.
            groupDefinitionValue.AddListDefinitionValue(definitionValue);
        }

        /// <summary>
        /// Update the name of a property value, where :
        /// groupName : "Phones", "EMailAddress", ...
        /// name : "HomePhone", "OfficePhone", "PersonalADE",, ...
        /// </summary>
        private bool UpdatePropertyValueOf(string groupName, string name, DataContact dataContact)
        {
            // True when a row with this name has an ObjectValue for which the object != test
            // against PrimaryValue holds; on object that test compares references, not text.
            GroupDefinitionValue myGroupDefinitionValue = GetGroupDefinitionValueOf(groupName);
            foreach (DefinitionValue definitionValue in myGroupDefinitionValue.ListDefinitionValue)
            {
                if (definitionValue.NameDefinition == name && definitionValue.ObjectValue != (object)dataContact.PrimaryValue)
                {
                    return true;
                }
            }
            {
                return false;
            }
        }

        #region Functions to determinate the rights

        /// <summary>
        /// Determinate rights : "CanUseSaveContact" and "CanUseAssignContact".
        /// If one of them is true, then CanUseSaveOrAssignContact is true, and solve the problem about width between toolbar and panel.
        /// That will solve the width layout problem.
        /// </summary>
        private void InitRole()
        {
            //Load opton tasks.
            if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseSaveContact"] ||
                    (modeCreateNewContact == true && ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canCreateContact"]))
            {
                // Save is visible with the save task, or in create mode with the create task.
                // Create and the end of every ActionEventHandler call recompute it, so entering
                // create mode updates it.
                CanUseSaveContact = Visibility.Visible;
            }
            else
            {
                CanUseSaveContact = Visibility.Collapsed;
            }
        }

        #region assignContact is read-only

        private void UpdateCanUseAssignContact(bool isReadOnly, bool buttonAssignContactIsEnabled)
        {
            // In observer mode the real assign button is hidden; with the assign task the
            // placeholder button is shown instead.
            if (isReadOnly == true)
            {
                // No assign contact is read-only
                CanUseAssignContact = Visibility.Collapsed;

                // The placeholder stays visible until the enabled branch below collapses it.
                if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseAssignContact"])
                    buttonAssignContactFake.Visibility = Visibility.Visible;
            }
            else
            {
                // Outside observer mode, assign needs the task, a context other than
                // "ContactMain", and an enabled button.
                string contextId = GestDictionnary.GetContextId(this.Context);

                // In the "ContactMain" context assign is never shown.
                if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseAssignContact"] && contextId != "ContactMain")
                {
                    // Only this branch hides the placeholder button.
                    if (buttonAssignContactIsEnabled == true)
                    {
                        CanUseAssignContact = Visibility.Visible;
                        buttonAssignContactFake.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        CanUseAssignContact = Visibility.Collapsed;
                    }
                }
                else
                {
                    CanUseAssignContact = Visibility.Collapsed;
                }
            }
        }

        #endregion

        #region UCSConnection

        /// <summary>
        /// Defaults to false. The property wrapper sets UCSInitialized and raises PropertyChanged,
        /// which a direct SetValue or a binding update skips.
        /// </summary>
        private static DependencyProperty UCSConnectionOnProperty = DependencyProperty.Register("UCSConnectionOn", typeof(bool), typeof(ContactInformationView), new PropertyMetadata(false));

        public bool UCSConnectionOn
        {
            get { return (bool)GetValue(UCSConnectionOnProperty); }
            // ActionEventHandler's UCSConnection action and Create both set it through this
            // wrapper.
            set { SetValue(UCSConnectionOnProperty, value); UCSInitialized = true; OnPropertyChanged("UCSConnectionOn"); }
        }

        #endregion

        /// <summary>
        /// If a one of the two variables is true, that will add the column in grid "ColumnDefinition" belonging to the right.
        /// That's mean the Toolbar width will be equal to the panel width.
        /// </summary>
        public Visibility CanUseSaveOrAssignContact
        {
            // Visible when either Save or Assign is visible; it is computed on each read from the
            // two properties.
            get
            {
                if (this.CanUseSaveContact == Visibility.Visible || this.CanUseAssignContact == Visibility.Visible)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        #region CanUseSaveContact and Visibility ButtonSaveContact

        /// <summary>
        /// Like the other dependency properties here, the wrapper calls SetValue and then raises
        /// PropertyChanged, so the XAML can bind through either mechanism.
        /// </summary>
        private static DependencyProperty CanUseSaveContactProperty = DependencyProperty.Register("CanUseSaveContact", typeof(Visibility), typeof(ContactInformationView));

        public Visibility CanUseSaveContact
        {
            get { return (Visibility)GetValue(CanUseSaveContactProperty); }
            set { SetValue(CanUseSaveContactProperty, value); OnPropertyChanged("CanUseSaveContact"); }
        }

        #endregion

        #region CanUseAssignContact and Visibility ButtonAssignContact

        private static DependencyProperty CanUseAssignContactProperty = DependencyProperty.Register("CanUseAssignContact", typeof(Visibility), typeof(ContactInformationView));

        public Visibility CanUseAssignContact
        {
            get { return (Visibility)GetValue(CanUseAssignContactProperty); }
            set { SetValue(CanUseAssignContactProperty, value); OnPropertyChanged("CanUseAssignContact"); }
        }

        #endregion

        #region buttonAssignContactEnabled

        private static DependencyProperty buttonAssignContactEnabledProperty = DependencyProperty.Register("buttonAssignContactEnabled", typeof(bool), typeof(ContactInformationView));

        /// <summary>
        /// Disabled during an assign search and while the interaction is restoring; read by
        /// UpdateCanUseAssignContact and EnabledButton.
        /// </summary>
        public bool buttonAssignContactEnabled
        {
            get { return (bool)GetValue(buttonAssignContactEnabledProperty); }
            set { SetValue(buttonAssignContactEnabledProperty, value); OnPropertyChanged("buttonAssignContactEnabled"); }
        }

        #endregion

        #region ValidInformationDisplayedColumns

        private static DependencyProperty ValidInformationDisplayedColumnsProperty = DependencyProperty.Register("ValidInformationDisplayedColumns", typeof(IContactAttributeField[]), typeof(ContactInformationView));

        /// <summary>
        /// Directory columns from the view model, set once in Create.
        /// </summary>
        public IContactAttributeField[] ValidInformationDisplayedColumns
        {
            get { return (IContactAttributeField[])GetValue(ValidInformationDisplayedColumnsProperty); }
            set { SetValue(ValidInformationDisplayedColumnsProperty, value); OnPropertyChanged("ValidInformationDisplayedColumns"); }
        }

        #endregion

        #region DataContextProperties

        private static DependencyProperty DataContextPropertiesProperty = DependencyProperty.Register("DataContextProperties", typeof(object), typeof(ContactInformationView));

        /// <summary>
        /// The setter also gives the list control this value as its DataContext directly.
        /// </summary>
        public object DataContextProperties
        {
            get { return GetValue(DataContextPropertiesProperty); }
            // LoadWContact assigns _definitionValueList here once; ClearInformationView empties
            // that collection without resetting this property.
            set { SetValue(DataContextPropertiesProperty, value); ListObjectToProperties.DataContext = value; OnPropertyChanged("DataContextProperties"); }
        }

        #endregion

        #region IsObserver

        /// <summary>
        /// Observer state of the current interaction; RefreshIsObserverFromCurrentInteraction sets
        /// it.
        /// </summary>
        private bool _IsObserver = false;
        public bool IsObserver
        {
            get
            {
                return _IsObserver;
            }
            set
            {
                // Observer mode and read-only mode are set together: true makes the view
                // read-only, and false makes it editable even if it was read-only before.
                _IsObserver = value;
                ContactViewReadOnly = _IsObserver;
            }
        }

        #endregion

        #region ContactViewReadOnly

        private static DependencyProperty ContactViewReadOnlyProperty = DependencyProperty.Register("ContactViewReadOnly", typeof(bool), typeof(ContactInformationView));

        /// <summary>
        /// Every row is built read-only while this is true, and the assign button visibility is
        /// recomputed on each change.
        /// </summary>
        public bool ContactViewReadOnly
        {
            get { return (bool)GetValue(ContactViewReadOnlyProperty); }
            // UpdateCanUseAssignContact gets IsObserver, not the new value, and the current
            // enabled state.
            set { SetValue(ContactViewReadOnlyProperty, value); UpdateCanUseAssignContact(IsObserver, buttonAssignContactEnabled); OnPropertyChanged("ContactViewReadOnly"); }
        }

        #endregion

        /// <summary>
        /// It has the same effect with "InitObject", but with a buffered comportement
        /// That is mean he doesn't open a new thread.
        /// </summary>
        public void ViewIIWContact(IIWContact iIWContact)
        {
            // Asks the view model for the contact's attributes instead of building rows here. The
            // rows are rebuilt later in contactInformationViewModel_EventNotifyPropChanged when
            // the model reports a finished response, which also restores the cursor.
            AlreadyAskSaving = false;

            Cursor = Cursors.AppStarting;

            // The second argument is passed as null on every call from this class.
            Model.GetContactAttributes(iIWContact, null);
        }

        /// <summary>
        /// Note: There is a problem where setting source of WContact in XAML is not getting updated when SetValue( WContactProperty..) is called.
        /// So added OnPropertyChanged() as a workoround.
        /// </summary>
        #region WContact

        private static DependencyProperty WContactProperty = DependencyProperty.Register("WContact", typeof(IIWContact), typeof(ContactInformationView));

        /// <summary>
        /// Shown contact. The setter moves the PropertyChanged subscription, mirrors the value into
        /// Model.iwContact, and raises PropertyChanged only for a non-null value.
        /// </summary>
        public IIWContact WContact
        {
            get { return (IIWContact)GetValue(WContactProperty); }
            set
            {
                // The handler is removed from the old contact before the value changes.
                if (WContact != null)
                {
                    WContact.PropertyChanged -= new PropertyChangedEventHandler(WContact_PropertyChanged);
                }

                // Model.iwContact is set even when the new value is null.
                SetValue(WContactProperty, value);
                Model.iwContact = value;
                // Setting null raises no PropertyChanged, so bindings that follow only
                // PropertyChanged keep the old contact.
                if (value != null)
                {
                    value.PropertyChanged += new PropertyChangedEventHandler(WContact_PropertyChanged);
                    OnPropertyChanged("WContact");
                }
            }
        }

        #endregion

        #region PanelOrientation

        private static DependencyProperty PanelOrientationProperty = DependencyProperty.Register("PanelOrientation", typeof(Orientation), typeof(ContactInformationView));

        /// <summary>
        /// The panel and its wrap panel run in opposite directions. Setting the panel to Vertical
        /// (card view) makes the wrap panel Horizontal, and Horizontal (list view) makes it
        /// Vertical.
        /// </summary>
        public Orientation PanelOrientation
        {
            get { return (Orientation)GetValue(PanelOrientationProperty); }
            set
            {
                SetValue(PanelOrientationProperty, value);

                // For Layout -> Horizontal (ListView) or Vertical (CardView).
                // For Layout -> Horizontal, the orientation of WrapPanel is Vertical.
                // For Layout -> Vertical, the orientation of WrapPanel is Horizontal.
                if (value == Orientation.Vertical)
                {
                    // The WrapPanelOrientation setter then recomputes the scroll state.
                    WrapPanelOrientation = Orientation.Horizontal;
                }
                else
                {
                    WrapPanelOrientation = Orientation.Vertical;
                }
                OnPropertyChanged("PanelOrientation");
            }
        }

        #endregion

        #region WrapPanelOrientation

        private static DependencyProperty WrapPanelOrientationProperty = DependencyProperty.Register("WrapPanelOrientation", typeof(Orientation), typeof(ContactInformationView));

        /// <summary>
        /// Each change recomputes the edit box size and the scroll bars from the list's current
        /// size.
        /// </summary>
        public Orientation WrapPanelOrientation
        {
            get { return (Orientation)GetValue(WrapPanelOrientationProperty); }
            set
            {
                // UpdateScrollWhenListSizeChanged reads this new value.
                SetValue(WrapPanelOrientationProperty, value);

                // Change orientation by call function "UpdateScroolWhenListSizeChanged."
                // The parameter is the actual size of List.
                UpdateScrollWhenListSizeChanged(new Size(ListObjectToProperties.ActualWidth, ListObjectToProperties.ActualHeight));
                OnPropertyChanged("WrapPanelOrientation");
                
            }
        }

        #endregion

        #region VisibilityWidthScroll

        private static DependencyProperty VisibilityWidthScrollProperty = DependencyProperty.Register("VisibilityWidthScroll", typeof(ScrollBarVisibility), typeof(ContactInformationView));

        public ScrollBarVisibility VisibilityWidthScroll
        {
            get { return (ScrollBarVisibility)GetValue(VisibilityWidthScrollProperty); }
            set { SetValue(VisibilityWidthScrollProperty, value); OnPropertyChanged("VisibilityWidthScroll"); }
        }

        #endregion

        #region VisibilityHeightScroll

        private static DependencyProperty VisibilityHeightScrollProperty = DependencyProperty.Register("VisibilityHeightScroll", typeof(ScrollBarVisibility), typeof(ContactInformationView));

        public ScrollBarVisibility VisibilityHeightScroll
        {
            get { return (ScrollBarVisibility)GetValue(VisibilityHeightScrollProperty); }
            set { SetValue(VisibilityHeightScrollProperty, value); OnPropertyChanged("VisibilityHeightScroll"); }
        }

        #endregion

        #region SizeEditBox

        /// <summary>
        /// Default edit box width of 60, before any layout pass changes it.
        /// </summary>
        private static DependencyProperty SizeEditBoxProperty = DependencyProperty.Register("SizeEditBox", typeof(double), typeof(ContactInformationView), new UIPropertyMetadata(60.0d));

        public double SizeEditBox
        {
            get { return (double)GetValue(SizeEditBoxProperty); }
            set { SetValue(SizeEditBoxProperty, value); OnPropertyChanged("SizeEditBox"); }
        }

        #endregion

        #region WrapPanelWidth

        private static DependencyProperty WrapPanelWidthProperty = DependencyProperty.Register("WrapPanelWidth", typeof(double), typeof(ContactInformationView));

        /// <summary>
        /// NaN means automatic width; UpdateScrollWhenListSizeChanged sets a fixed width only when
        /// a horizontal scroll bar is needed.
        /// </summary>
        public double WrapPanelWidth
        {
            get { return (double)GetValue(WrapPanelWidthProperty); }
            set
            {
                SetValue(WrapPanelWidthProperty, value);
                OnPropertyChanged("WrapPanelWidth");
            }
        }

        #endregion

        #region WrapPanelHeight

        private static DependencyProperty WrapPanelHeightProperty = DependencyProperty.Register("WrapPanelHeight", typeof(double), typeof(ContactInformationView));

        public double WrapPanelHeight
        {
            get { return (double)GetValue(WrapPanelHeightProperty); }
            set { SetValue(WrapPanelHeightProperty, value); OnPropertyChanged("WrapPanelHeight"); }
        }

        #endregion

        #region ObjectToProperties

        private static DependencyProperty ObjectToPropertiesProperty = DependencyProperty.Register("ObjectToProperties", typeof(IIWContact), typeof(ContactInformationView));

        /// <summary>
        /// Setting it loads the contact at once through InitObject; Create sets it to WContact.
        /// </summary>
        public IIWContact ObjectToProperties
        {
            get { return (IIWContact)GetValue(ObjectToPropertiesProperty); }
            // InitObject runs before PropertyChanged is raised.
            set { SetValue(ObjectToPropertiesProperty, value); InitObject(); OnPropertyChanged("ObjectToProperties"); }
        }

        #endregion

        #region EditOnlyProperties

        private static DependencyProperty EditOnlyPropertiesProperty = DependencyProperty.Register("EditOnlyProperties", typeof(string), typeof(ContactInformationView));
        private List<string> EditOnlyThisProperties = new List<string>();

        /// <summary>
        /// Comma-separated names, split as written: "a,b" gives "a" and "b", and "a, b" gives "a"
        /// and " b". The contact is then loaded again.
        /// </summary>
        public string EditOnlyProperties
        {
            get { return (string)GetValue(EditOnlyPropertiesProperty); }
            set
            {
                SetValue(EditOnlyPropertiesProperty, value);
                // The previous list is dropped even when the new value is empty.
                EditOnlyThisProperties.Clear();
                if (!string.IsNullOrEmpty(EditOnlyProperties))
                {
                    int i = 0;
                    // The property is read back through its getter after SetValue.
                    string[] displayedProperties = EditOnlyProperties.Split(',');
                    while (i < displayedProperties.Length)
                        EditOnlyThisProperties.Add(displayedProperties[i++]);
                }
                // Reloads from ObjectToProperties, if one is set.
                InitObject();
                OnPropertyChanged("EditOnlyProperties");
            }
        }

        #endregion

        #region EditOnlyTabProperties

        private static DependencyProperty EditOnlyTabPropertiesProperty = DependencyProperty.Register("EditOnlyTabProperties", typeof(String[]), typeof(ContactInformationView));

        /// <summary>
        /// Array form of EditOnlyProperties; the names are copied one by one and the contact is
        /// loaded again.
        /// </summary>
        public string[] EditOnlyTabProperties
        {
            get { return (string[])GetValue(EditOnlyTabPropertiesProperty); }
            set
            {
                SetValue(EditOnlyTabPropertiesProperty, value);
                // The array is read back and must be non-null here.
                EditOnlyThisProperties.Clear();
                {
                    int i = 0;
                    while (i < EditOnlyTabProperties.Length)
                        EditOnlyThisProperties.Add(EditOnlyTabProperties[i++]);
                }
                InitObject();
                OnPropertyChanged("EditOnlyTabProperties");
            }
        }

        #endregion

        #region ModeLayoutView

        private static DependencyProperty ModeLayoutViewProperty = DependencyProperty.Register("ModeLayoutView", typeof(ModeListView), typeof(ContactInformationView));

        /// <summary>
        /// Card or list layout; ActionToGraphic and Create set it.
        /// </summary>
        public ModeListView ModeLayoutView
        {
            get { return (ModeListView)GetValue(ModeLayoutViewProperty); }
            set { SetValue(ModeLayoutViewProperty, value); OnPropertyChanged("ModeLayoutView"); }
        }

        #endregion

        #endregion

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name when anyone listens; each wrapper setter above
        /// calls it after SetValue.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        #region IView Members

        public IRegionManager RegionManager { get; set; }
        public object Context { get; set; }

        /// <summary>
        /// Sets the view up after construction. The order matters: AdditionalGroupInformation and
        /// the mandatory list are loaded before ObjectToProperties loads the first contact, and the
        /// event subscriptions start before the first EnableAssignContactButton message is
        /// published.
        /// </summary>
        public void Create()
        {
            // The view model is initialized before its context and attributes are read.
            Model.Initialize();
            IContactInformationViewModel viewModel = Model;
            viewModel.Context = Context;

            // The context id is derived from the Context object; this view's own messages carry it
            // as their Context.
            string contextId = GestDictionnary.GetContextId(Context);

            // ContactMode is read only when the context is a string-keyed dictionary holding that
            // key.
            var dictionaryContext = Context as IDictionary<string, object>;
            if (dictionaryContext != null)
            {
                if (dictionaryContext.ContainsKey("ContactMode"))
                {
                    ContactMode = dictionaryContext["ContactMode"] as string;
                }
            }

            // string.Compare returns 0 for equal strings, so assign starts visible in every
            // context except "ContactMain" and "GadgetContactMain".
            if (string.Compare(contextId, "ContactMain") != 0 && string.Compare(contextId, "GadgetContactMain") != 0)
            {
                CanUseAssignContact = Visibility.Visible;
            }
            else
            {
                CanUseAssignContact = Visibility.Collapsed;
            }

            // Removed again in Destroy.
            LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
            InitLabel();

            // Also sets the wrap panel orientation to Horizontal.
            PanelOrientation = Orientation.Vertical;

            ModeLayoutView = ModeListView.CardView;

            // Creates the error view in this view's error region; Destroy removes it.
            this.viewManager.InstantiateViewsInRegion(this, "ContactInformationErrorRegion");

            // When that error view exists, its model and this view model share one alert section.
            var lastErrorAlert = this.viewManager.GetViewInRegion(this, "ContactInformationErrorRegion", "ContactInformationErrorView") as ILastAlertErrorView;
            if (lastErrorAlert != null)
            {
                Model.LastAlertErrorViewModel = lastErrorAlert.Model;
                // The alert section carries the case id when the context holds a case.
                string sAlertSection = this.GetAlertSection();
                Model.AlertSection = sAlertSection;
                Model.LastAlertErrorViewModel.AlertSection = sAlertSection;
            }

            // Generic messages are delivered on the UI thread. The third argument true keeps a
            // strong reference to this view, so Destroy's Unsubscribe is what releases it.
            this.aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);
            // Activation events run on the publishing thread.
            this.aggregator.GetEvent<ActivatedViewEvent>().Subscribe(ActivatedEventHandler, ThreadOption.PublisherThread, true);
            // Registers this view with the interaction of this context; Destroy unregisters it.
            Model.RegisterInteraction(this.Context);

            // Must run before the GetContactAttributes calls below.
            viewModel.InitContactAttibutes();

            // Save visibility is computed after the attributes and rights are in place.
            InitRole();

            // MinSize must be non-null here; the constructor creates it only for the concrete view
            // model.
            this.MinSize.PropertyChanged += new PropertyChangedEventHandler(MinSize_PropertyChanged);
            UpdateMinSizeView();

            // Column definitions for the bound templates.
            ValidInformationDisplayedColumns = Model.GetContactAttributes().GetValidDirectoryDisplayedColumns();

            // Has to be set before any row is built; the group helpers read it without null
            // checks.
            AdditionalGroupInformation = Model.GetContactAttributes().GetValidAdditionalGroupInformation();

            // A null result leaves the mandatory list empty, so no field is mandatory.
            IContactAttributeField[] tabContactAttributeField = Model.GetContactAttributes().GetValidMandatoryAttributes();
            if (tabContactAttributeField != null)
            {
                foreach (IContactAttributeField attributFieldMandatory in tabContactAttributeField)
                {
                    ListMandatoryAttributesInformation.Add(attributFieldMandatory.FieldName);
                }
            }

            // Loads the contact already in WContact, if any; InitObject does nothing for null.
            ObjectToProperties = WContact;

            // To define the Key and KeyDown in binding (in XAML we have link between PreviewKeyDown and route command)
            IKeyboardManager keyboardManager = container.Resolve<IKeyboardManager>();
            // Links the XAML key handling to the routed commands; Destroy unregisters it.
            keyboardManager.RegisterCommandAndKeyBinding(this);

            // Connection state from the view model; ActivatedEventHandler and the Loaded handler
            // read it to warn the user.
            UCSConnectionOn = Model.IsConnectionUcsOK();
            // The container view enables its assign button only when a contact is already shown.
            bool isValid = WContact != null;
            this.aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() {
                SourceId = "ContactInformation", 
                Target = "ContainerView", 
                Context = contextId, 
                TargetId = SubRoom, 
                Action = new GenericAction[] { 
                   new GenericAction() { Action = "EnableAssignContactButton", 
                                         Parameters = new object[] { isValid } } } });
        }

        /// <summary>
        /// Undoes Create: handlers, keyboard bindings, the interaction registration, the view
        /// model, the event subscriptions, the error region and the culture handler. It also
        /// empties the row lists and detaches from the current interaction.
        /// </summary>
        public void Destroy()
        {
            // Destroy also reads MinSize without a null check.
            this.MinSize.PropertyChanged -= new PropertyChangedEventHandler(MinSize_PropertyChanged);
            ContactInformationViewModel viewModelInformation = Model as ContactInformationViewModel;
            if (viewModelInformation != null)
            {
                viewModelInformation.EventNotifyPropChanged -= new InfoEventHandler(contactInformationViewModel_EventNotifyPropChanged);
            }

            if (container != null)
            {
                IKeyboardManager keyboardManager = container.Resolve<IKeyboardManager>();
                keyboardManager.UnregisterCommandAndKeyBinding(this);
            }

            if (Model != null)
            {
                // Unregistered with the same Context used in Create, before Context is cleared
                // below.
                this.Model.UnregisterInteraction(this.Context);

                this.Model.ReleaseContactAttibutes();
                this.Model.Release();
            }
            if (this.aggregator != null)
            {
                // Ends the strong subscriptions made in Create.
                this.aggregator.GetEvent<ActivatedViewEvent>().Unsubscribe(this.ActivatedEventHandler);
                this.aggregator.GetEvent<GenericViewEvent>().Unsubscribe(this.ActionEventHandler);
            }
            if (this.viewManager != null)
            {
                this.viewManager.RemoveAllViewsInRegion(this, "ContactInformationErrorRegion");
            }
            if (LanguageContext.Instance != null)
            {
                LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
            }

            // Empties the rows, which also empties the bound list.
            if (_definitionValueList != null)
            {
                _definitionValueList.Clear();
            }

            if (_cloneDefinitionValueList != null)
            {
                _cloneDefinitionValueList.Clear();
            }

            if (DisplayedAttributes != null)
            {
                DisplayedAttributes = null;
            }

            // The CurrentInteraction setter removes the PropertyChanged handler from the old
            // interaction.
            this.CurrentInteraction = null;

            this.Context = null;
        }

        /// <summary>
        /// Reacts only to activation events aimed at this view. Activation marks the view as
        /// selected and warns when the connection is down, unless the context id starts with
        /// "ContactMain". Deactivation first offers to save pending edits if the view was selected,
        /// then marks it unselected.
        /// </summary>
        public void ActivatedEventHandler(object EventObject)
        {
            ActivatedEvent activatedEvent = EventObject as ActivatedEvent;
            // Events aimed at other views are ignored.
            if (activatedEvent != null && activatedEvent.Target == this)
            {
                // The view model changes its state here, which, per the comment, destroys a timer.
                if (activatedEvent.Active)
                {// The viewModel change the state, causes a timer is destroyed.
                    // The view is marked as selected before the connection check.
                    Model.ViewSelectionActived = true;
                    string contextId = GestDictionnary.GetContextId(this.Context);
                    //Update status connection.
                    if (contextId != null && !contextId.StartsWith("ContactMain"))
                    {
                        // With the connection down a "no active connection" alert is published to
                        // this view's section.
                        bool UCSState = UCSConnectionOn;
                        if (UCSState == false)
                        {
                            aggregator.GetEvent<AlertEvent>().Publish(new AlertError(GetAlertSection()) { Id = "Contacts.ContactDirectoryView.FailContactRequestDescription", Target = "Text", Parameters = new object[] { LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.NoActiveUCSConnection", "String") } });
                        }
                    }
                }
                else if (!activatedEvent.Active)
                {
                    // When we change of tab 
                    if (Model.ViewSelectionActived)
                    {
                        // Offers to save with a refresh; the result is not used here.
                        TestIfContactNoSaving(true, null);
                    }
                    // If the interaction is deleted, view is not used and deleted.
                    Model.ViewSelectionActived = false;
                }
            }
        }

        /// <summary>
        /// Entry point for generic messages. It leaves when there is no application and moves to
        /// the UI thread when needed. A first pass takes connection updates from "ContactHandling"
        /// in any context; a second pass filters by context and sub room and runs the matching
        /// action. InitRole runs at the end of every call that gets past the first checks.
        /// </summary>
        public void ActionEventHandler(object EventObject)
        {
            // During application shutdown there is no dispatcher to use.
            if (Application.Current == null)
            {
                return;
            }

            // Queues itself at Send priority and returns.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ActionEventHandlerDelegate(ActionEventHandler), EventObject);
                return;
            }

            // Messages of other types pass both loops and reach InitRole.
            GenericEvent genericEvent = EventObject as GenericEvent;

            string contextId = GestDictionnary.GetContextId(this.Context);
            // Connection updates are taken from this source whatever the context or target.
            if (genericEvent != null && genericEvent.SourceId == "ContactHandling")
            {
                foreach (var oNewAction in genericEvent.Action)
                {
                    GenericAction myGenericAction = oNewAction as GenericAction;

                    if (myGenericAction != null)
                    {
                        string sActionName = myGenericAction.Action as string;
                        var oParameters = myGenericAction.Parameters;

                        if (sActionName != null)
                        {
                            switch (sActionName)
                            {
                                // Needs exactly one Boolean parameter; anything else is ignored.
                                case "UCSConnection":
                                    if (oParameters != null && oParameters.Length == 1 && oParameters[0] is Boolean)
                                    {
                                        UCSConnectionOn = (bool)oParameters[0];
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            // Second pass over the same actions, filtered for this view.
            if (genericEvent != null)
            {
                foreach (object oNewAction in genericEvent.Action)
                {
                    GenericAction genericAction = oNewAction as GenericAction;

                    if (genericAction != null)
                    {
                        string actionName = genericAction.Action as string;
                        object[] parameters = genericAction.Parameters;

                        if (actionName != null)
                        {
                            // Accepted when the source id is this context id, or the context
                            // matches and there is no target, or the context matches and the
                            // target is this sub room. The actions "ObjectUpdated",
                            // "ObjectDeleted", "ContactIdChanged" and "InteractionUpdated" are
                            // accepted from any context and check their own conditions below. For
                            // example, Context "X" with no TargetId reaches every view in "X".
                            if (genericEvent.SourceId == contextId
                                || (genericEvent.Context == contextId && string.IsNullOrEmpty(genericEvent.TargetId))
                                || (genericEvent.Context == contextId && genericEvent.TargetId == this.subRoom)
                                || actionName == "ObjectUpdated" || actionName == "ObjectDeleted" || actionName == "ContactIdChanged"
                                || actionName == "InteractionUpdated")
                            {
                                switch (actionName)
                                {
                                    // Reset the interaction : call when we Close an interaction the database. Call to check if the viewmodel is destroy.
                                    case "ClearInformationView":
                                        // While a save prompt is open this action does nothing.
                                        // Otherwise unsaved edits are offered for saving, and the
                                        // view is cleared unless that save failed.
                                        this.log.DebugFormat("ActionEventHandler [{0} {1}] (\"ActionContactInformation.ClearInformationView\")", TraceInfo.WhatContext(this.Context, this.SubRoom), TraceInfo.WhatInformation(Model.GetInteraction()));
                                        //Do nothing if AlreadyAskSaving is true
                                        if (AlreadyAskSaving == true)
                                        {
                                            break;
                                        }
                                        // A failed save keeps the rows so the edits are not lost.
                                        ContactSavedStatus tempContactSavedStatus = TestIfContactNoSaving(false, null);
                                        // Saved, not saved, declined and unmodified all count as
                                        // done.
                                        bool saved = (tempContactSavedStatus != ContactSavedStatus.ContactSavingError);
                                        if (saved)
                                        {
                                            // Null arguments to the view model, together with
                                            // WContact = null below.
                                            Model.GetContactAttributes(null, null);
                                            this.modeCreateNewContact = false;
                                            this.Model.IsModeCreateContact = false;
                                            this.Model.ViewSelectionActived = true;
                                            this.ContactViewReadOnly = true;
                                            // Clearing WContact also clears Model.iwContact
                                            // through the setter.
                                            WContact = null;
                                            this.ClearInformationView();
                                        }
                                        break;

                                    // Load the Interaction
                                    case "LoadInformationView":
                                    case "ShiftingLoadInformationView":
                                        // parameters[0] is read here for logging, so these actions
                                        // need at least one parameter.
                                        this.log.DebugFormat("ActionEventHandler [{0} {1}] (\"ActionContactInformation.LoadInformationView\") {2} ", TraceInfo.WhatContext(this.Context, this.SubRoom), TraceInfo.WhatInformation(Model.GetInteraction()), TraceInfo.GetWContactInfo(parameters[0] as IIWContact, actionName.ToString()));

                                        // Copies the context, which must be a string-keyed
                                        // dictionary, and adds the contact to load and the action
                                        // name for TestIfContactNoSaving.
                                        Dictionary<string, object> subInformationLoadInformationView = new Dictionary<string, object>((IDictionary<string, object>)this.Context);
                                        subInformationLoadInformationView.Add("WContactToReloading", parameters[0] as IIWContact);
                                        subInformationLoadInformationView.Add("objectSimpleAction", actionName);
                                        // A save is running: the event is stored and
                                        // ResendPotentialBlockedLoad publishes it again when the
                                        // save ends.
                                        if (this.bSaveInProgress == true)
                                        {
                                            this.bLoadActionBlocked = true;
                                            this.loadActionBlocked = genericEvent;
                                        }
                                        else
                                        {
                                            // Offers to save pending edits and records the contact
                                            // to load in case a prompt is shown.
                                            ContactSavedStatus savingStatus = TestIfContactNoSaving(false, subInformationLoadInformationView);

                                            bool savedLoadInformationView = (savingStatus != ContactSavedStatus.ContactSavingError);
                                            // A failed save keeps the shown rows and stores the
                                            // load for later.
                                            if (savingStatus == ContactSavedStatus.ContactSavingError)
                                            {
                                                this.bLoadActionBlocked = true;
                                                this.loadActionBlocked = genericEvent;
                                            }
                                            else
                                            {
                                                // Only the plain load clears create mode here; the
                                                // reload block below clears it again for any
                                                // non-null contact.
                                                if (actionName == "LoadInformationView")
                                                {
                                                    if (savedLoadInformationView == true)
                                                    {
                                                        this.modeCreateNewContact = false;
                                                    }
                                                }
                                                // The view model leaves create mode on every load
                                                // that gets past the save check.
                                                Model.IsModeCreateContact = false;

                                                if (actionName == "LoadInformationView" || savedLoadInformationView)
                                                {
                                                    if (this.WContactToReloading == null && actionName == "ShiftingLoadInformationView")
                                                    {
                                                        this.ClearInformationView();
                                                    }

                                                    // Existing rows are removed before the new contact
                                                    // is shown.
                                                    if (_definitionValueList != null && _definitionValueList.Count != 0)
                                                    {
                                                        this.ClearInformationView();
                                                    }
                                                    // With the save task the view is editable unless
                                                    // parameters[1] asks for read-only; without the task
                                                    // it stays read-only.
                                                    if (parameters != null)
                                                    {
                                                        // The user don't can use save information, so the information is readOnly.
                                                        this.ContactViewReadOnly = !ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseSaveContact"];
                                                        // In the mode create the information is no readOnly
                                                        if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseSaveContact"])
                                                        {
                                                            // The optional second parameter is cast to bool.
                                                            if (parameters.Length > 1)
                                                            {
                                                                this.ContactViewReadOnly = (bool)parameters[1];
                                                            }
                                                            else
                                                            {
                                                                this.ContactViewReadOnly = false;
                                                            }
                                                        }

                                                        if (parameters.Length > 0)
                                                        {
                                                            // The WContact setter also updates Model.iwContact.
                                                            this.WContact = parameters[0] as IIWContact;
                                                            if (this.WContact != null)
                                                            {
                                                                // A summary contact is fetched in full through the
                                                                // view model, which rebuilds later; a full contact
                                                                // is built right away.
                                                                if (this.WContact.isSummary)
                                                                {
                                                                    this.ViewIIWContact(this.WContact);
                                                                }
                                                                else
                                                                {
                                                                    // Builds the rows from the contact now.
                                                                    this.LoadWContact();
                                                                }
                                                                this.modeCreateNewContact = false;
                                                                this.Model.IsModeCreateContact = false;
                                                                this.Model.ViewSelectionActived = true;
                                                                // The view model learns which contact the
                                                                // interaction shows.
                                                                this.Model.DisplayedContactOfInteraction = this.WContact;
                                                            }
                                                            else
                                                            {
                                                                this.ClearInformationView();
                                                            }
                                                        }
                                                        // The CurrentInteraction setter may refresh observer
                                                        // state, which can prompt to save and change the
                                                        // read-only state.
                                                        this.CurrentInteraction = Model.GetInteraction();
                                                        Cursor = Cursors.Arrow;
                                                    }
                                                }
                                                // Set whether or not the reload block ran.
                                                this.Model.ViewSelectionActived = true;
                                                // The waiting contact has been handled.
                                                WContactToReloading = null;
                                            }
                                        }
                                        break;

                                    // Map the interaction contact with a new contact (if Assign a contact)
                                    case "ContactIdChanged":
                                        // In contactDirectoly, when we change the name of contact, that will call an events which change the contact Id in the interaction.
                                        if (genericEvent.Context == contextId && parameters != null && parameters.Length == 3
                                            && parameters[0] is string && parameters[1] is string && parameters[2] is IIWContact)
                                        {
                                            // Needs the same context and exactly three parameters:
                                            // two strings and a contact. The third one replaces
                                            // the contact stored on the interaction and is passed
                                            // to the view model.
                                            log.DebugFormat("ActionEventHandler [{0} {1}] (\"ActionContactDirectory.ContactIdChanged\" ({2})", TraceInfo.WhatContext(Context, SubRoom), TraceInfo.WhatInformation(Model.GetInteraction()), TraceInfo.GetWContactInfo(WContact, actionName.ToString()));

                                            string currentContact = parameters[0] as string;
                                            string newContactId = parameters[1] as string;
                                            IIWContact newContactData = parameters[2] as IIWContact;

                                            IInteraction interaction = Model.GetInteraction();
                                            if (interaction != null && interaction.UserData != null)
                                            {
                                                // Stored under "Contact.Object" when the interaction
                                                // has user data.
                                                interaction.UserData["Contact.Object"] = newContactData;
                                            }
                                            // The return value is not used here.
                                            Model.RaiseContactToInteraction(newContactData);
                                        }
                                        break;

                                    // Update IW View
                                    case "InteractionUpdated":
                                        if (parameters != null
                                           && parameters.Length >= 1)
                                        {
                                            // The first parameter is used as a string-keyed
                                            // dictionary; three entries are read from it.
                                            object svcParameters = ((IDictionary<string, object>)parameters[0]).TryGetValue("ObjectInteractionToUpdate");
                                            string sInteractionIdToUpdate = ((IDictionary<string, object>)parameters[0]).TryGetValue("InteractionIdToUpdate") as string;
                                            object messageAsyn = ((IDictionary<string, object>)parameters[0]).TryGetValue("HistoricMessage");

                                            IIWContact newContact = null;
                                            string primaryValue = null;

                                            // The nested "HistoricMessage" dictionary gives the id
                                            // compared below and the new contact.
                                            if (messageAsyn != null)
                                            {
                                                object multimediaInteraction = ((IDictionary<string, object>)messageAsyn).TryGetValue("HistoricMessage");
                                                primaryValue = ((IDictionary<string, object>)messageAsyn).TryGetValue("FromContactId") as string;
                                                object telephonyInteraction = ((IDictionary<string, object>)messageAsyn).TryGetValue("ToContactId");
                                                newContact = ((IDictionary<string, object>)messageAsyn).TryGetValue("ToObjectContact") as IIWContact;
                                            }

                                            // Acts only when the shown contact's id text equals
                                            // "FromContactId", the view is not in contact mode,
                                            // and the interaction to update is one listed in the
                                            // contact history service.
                                            if (Model.iwContact != null
                                            && Model.iwContact.Id.ToString() == primaryValue
                                            // Contact Mode never update contact
                                            && GestDictionnary.IsContactMode(this.Context) == false
                                            && IsUsedByInteractionWorkspace(sInteractionIdToUpdate))
                                            {
                                                // When the view model does not take the new contact,
                                                // the shown contact is fetched again; otherwise the
                                                // model refreshes the view.
                                                if (Model.RaiseContactToInteraction(newContact) == false)
                                                {
                                                    this.ViewIIWContact(WContact);
                                                }
                                                else
                                                {
                                                    Model.RefreshContactInformationView();
                                                }

                                                // Ends the backup period so later edits are checked
                                                // again.
                                                Model.isBackupPeriod = false;
                                            }
                                        }
                                        break;

                                    // Conditions are the same to "GeneralAction.ObjectDeleted"
                                    case "ObjectDeleted":
                                        // The deleted id is compared with the shown contact. The
                                        // view is cleared when no interaction is attached, or when
                                        // the assign button is visible.
                                        if (parameters != null && parameters.Length >= 1)
                                        {
                                            // The "HistoricMessage" values read below are not used
                                            // in this branch.
                                            string sObjectDeletedId = ((IDictionary<string, object>)parameters[0]).TryGetValue("ContactIdToDelete") as string;
                                            object messageAsyn = ((IDictionary<string, object>)parameters[0]).TryGetValue("HistoricMessage");
                                            if (messageAsyn != null)
                                            {
                                                object multimediaInteraction = ((IDictionary<string, object>)messageAsyn).TryGetValue("HistoricMessage");
                                                string multimediaInteractionId = ((IDictionary<string, object>)messageAsyn).TryGetValue("FromContactId") as string;
                                                object telephonyInteraction = ((IDictionary<string, object>)messageAsyn).TryGetValue("ToContactId");
                                            }

                                            // Clears without a save prompt, because the contact no
                                            // longer exists.
                                            if (WContact != null && sObjectDeletedId == WContact.Id && Model.GetInteraction() == null)
                                            {
                                                log.DebugFormat("ActionEventHandler [{0} {1}] (\"GeneralAction.ObjectDeleted\")", TraceInfo.WhatContext(this.Context, this.SubRoom), TraceInfo.WhatInformation(Model.GetInteraction()));

                                                Model.GetContactAttributes(null, null);
                                                this.modeCreateNewContact = false;
                                                this.Model.IsModeCreateContact = false;
                                                this.Model.ViewSelectionActived = true;
                                                this.ContactViewReadOnly = true;
                                                this.ClearInformationView();
                                            }
                                            else
                                            {
                                                // Same clearing as above, taken when the assign
                                                // button is visible.
                                                if (WContact != null && sObjectDeletedId == WContact.Id && buttonAssignContact.IsVisible)
                                                {
                                                    log.DebugFormat("ActionEventHandler [{0} {1}] (\"GeneralAction.ObjectDeleted\")", TraceInfo.WhatContext(this.Context, this.SubRoom), TraceInfo.WhatInformation(Model.GetInteraction()));

                                                    Model.GetContactAttributes(null, null);
                                                    this.modeCreateNewContact = false;
                                                    this.Model.IsModeCreateContact = false;
                                                    this.Model.ViewSelectionActived = true;
                                                    this.ContactViewReadOnly = true;
                                                    this.ClearInformationView();
                                                }
                                            }
                                        }
                                        break;

                                    // Conditions are the same to  "GeneralAction.ObjectUpdated"  
                                    case "ObjectUpdated":
                                        //We load again the contact when an modify is realised on contact directory.
                                        if (parameters != null && parameters.Length >= 1)
                                        {
                                            // Two ways to reload. An assign-contact request with
                                            // an interaction attached takes the updated contact
                                            // whatever its id; otherwise the update must carry the
                                            // shown contact's id. While a save prompt is open only
                                            // the backup period ends.
                                            string sObjectUpdatedId = ((IDictionary<string, object>)parameters[0]).TryGetValue("ContactIdToUpdate") as string;
                                            IIWContact sObjectContactUpdated =
                                                ((IDictionary<string, object>)parameters[0]).TryGetValue("ObjectContactToUpdate") as IIWContact;
                                            object messageAsyn = ((IDictionary<string, object>)parameters[0]).TryGetValue("HistoricMessage");
                                            object history = ((IDictionary<string, object>)parameters[0]).TryGetValue("EndHistoricMessage");

                                            object multimediaInteraction = null;
                                            if (messageAsyn != null)
                                            {
                                                multimediaInteraction = ((IDictionary<string, object>)messageAsyn).TryGetValue("HistoricMessage");
                                                string multimediaInteractionId = ((IDictionary<string, object>)messageAsyn).TryGetValue("FromContactId") as string;
                                                object telephonyInteraction = ((IDictionary<string, object>)messageAsyn).TryGetValue("ToContactId");
                                            }

                                            // While a save prompt is open the update does not
                                            // replace the rows under that prompt.
                                            if (this.AlreadyAskSaving == true)
                                            {
                                                // Update the model
                                                this.Model.isBackupPeriod = false;
                                            }
                                            else
                                            {
                                                // Model.GetInteraction() != null Because when IW is open but empty, in OTB we assign a new contact, that has the same effect than create a new contact in OTB.
                                                if (multimediaInteraction != null && multimediaInteraction is Requests.RequestType &&
                                                    ((Requests.RequestType)multimediaInteraction) == Requests.RequestType.AssignContact && Model.GetInteraction() != null)
                                                {
                                                    // An assign-contact request shows the assigned
                                                    // contact in the interaction, whatever its id.
                                                    log.DebugFormat("ActionEventHandler [{0} {1}] (\"GeneralAction.ObjectUpdated\" ({2})", TraceInfo.WhatContext(this.Context, this.SubRoom), TraceInfo.WhatInformation(Model.GetInteraction()), TraceInfo.GetWContactInfo(this.WContact, actionName.ToString()));
                                                    // Load information for the interaction where OTB that assign a contact
                                                    if (this.Model.RaiseContactToInteraction(sObjectContactUpdated) == false)
                                                    {
                                                        this.ViewIIWContact(WContact);
                                                    }
                                                    else
                                                    {
                                                        Model.RefreshContactInformationView();
                                                    }

                                                    this.Model.isBackupPeriod = false;
                                                }
                                                else
                                                    if (sObjectUpdatedId != null && WContact != null && sObjectUpdatedId == WContact.Id)
                                                    {
                                                        log.DebugFormat("ActionEventHandler [{0} {1}] (\"GeneralAction.ObjectUpdated\" ({2})", TraceInfo.WhatContext(this.Context, this.SubRoom), TraceInfo.WhatInformation(Model.GetInteraction()), TraceInfo.GetWContactInfo(this.WContact, actionName.ToString()));
                                                        // Load information for the interaction where OTB that assign a contact
                                                        if (this.Model.RaiseContactToInteraction(sObjectContactUpdated) == false)
                                                        {
                                                            this.ViewIIWContact(WContact);
                                                        }
                                                        else
                                                        {
                                                            Model.RefreshContactInformationView();
                                                        }

                                                        this.Model.isBackupPeriod = false;
                                                    }
                                            }
                                            // Every ObjectUpdated with a parameter ends the backup
                                            // period.
                                            this.Model.isBackupPeriod = false;
                                        }
                                        break;

                                    // Enable or disable the assign contact button after an assign contact search
                                    case "EnableAssignContactSearchButton":
                                        // Needs exactly one parameter, which is cast to bool.
                                        if (parameters != null && parameters.Length == 1)
                                        {
                                            // An enabled button means the search is over, so
                                            // search mode becomes its opposite.
                                            bool isEnabledAssignContact = (bool)parameters[0];
                                            this.buttonAssignContactEnabled = isEnabledAssignContact;
                                            Model.isSearchingAssignContact = !isEnabledAssignContact;

                                            // The history view gets the new search mode, as in
                                            // ExecutedAssignContactCommand.
                                            this.aggregator.GetEvent<GenericViewEvent>().Publish(
                                                new GenericEvent()
                                                {
                                                    SourceId = null,
                                                    Target = "ContactHistory",
                                                    Context = contextId,
                                                    TargetId = SubRoom,
                                                    Action = new GenericAction[]
                                                    { 
                                                        new GenericAction() 
                                                        { 
                                                            Action = "SetAssignSearchMode", 
                                                            Parameters = new object[] { Model.isSearchingAssignContact } 
                                                        }
                                                    }
                                                });

                                            // The assign visibility is recomputed with the new
                                            // enabled state.
                                            UpdateCanUseAssignContact(IsObserver, isEnabledAssignContact);
                                        }
                                        break;

                                    // Search stopped by the user ('*HISTORY_SEARCH_STOP' command send to Interaction Server)
                                    case "RollbackToOriginalContact":
                                        // Stops an assign search. It offers to save edits, clears
                                        // the rows, restores OriginalContact through the view
                                        // model, reloads its history, hides the search, and
                                        // re-enables the assign button by a message this view
                                        // receives itself.
                                        Dictionary<string, object> subInformationRollbackToOriginalContact = new Dictionary<string, object>((IDictionary<string, object>)this.Context);
                                        subInformationRollbackToOriginalContact.Add("WContactToReloading", OriginalContact);
                                        subInformationRollbackToOriginalContact.Add("objectSimpleAction", actionName);
                                        // The original contact and action name are handed over in
                                        // case a prompt is shown.
                                        ContactSavedStatus savingStatusRollbackToOriginalContact = TestIfContactNoSaving(false, subInformationRollbackToOriginalContact);

                                        // Create mode is cleared only when the save check did not
                                        // fail.
                                        bool savedRollbackToOriginalContact = (savingStatusRollbackToOriginalContact != ContactSavedStatus.ContactSavingError);
                                        if (savedRollbackToOriginalContact == true)
                                        {
                                            this.modeCreateNewContact = false;
                                            this.Model.IsModeCreateContact = false;
                                            this.Model.ViewSelectionActived = true;
                                        }

                                        // The rows are cleared even after a failed save.
                                        if (_definitionValueList != null && _definitionValueList.Count != 0)
                                        {
                                            this.ClearInformationView();
                                        }
                                        // The user don't can use save information, so the information is readOnly.
                                        this.ContactViewReadOnly = !ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseSaveContact"];
                                        // In the mode create the information is no readOnly
                                        if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseSaveContact"])
                                        {
                                            // Net effect of these lines: the view is read-only
                                            // exactly when the save task is missing.
                                            this.ContactViewReadOnly = false;
                                        }

                                        // Goes back to the contact remembered when the search
                                        // began; a null contact leaves the view empty.
                                        WContact = OriginalContact;

                                        if (WContact != null)
                                        {
                                            // Fetched through the view model; the rows come back
                                            // in the finished-response handler.
                                            this.ViewIIWContact(WContact);
                                            this.modeCreateNewContact = false;
                                            this.Model.IsModeCreateContact = false;
                                            this.Model.ViewSelectionActived = true;
                                        }

                                        // The view model is told the restored contact, even when
                                        // it is null.
                                        this.Model.DisplayedContactOfInteraction = this.WContact;

                                        this.CurrentInteraction = Model.GetInteraction();
                                        Cursor = Cursors.Arrow;
                                        WContactToReloading = null;

                                        // The history view is reloaded with the original contact.
                                        this.aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() { SourceId = "ContactDirectory", Target = "ContactHistory", Context = contextId, TargetId = this.subRoom, Action = new GenericAction[] { new GenericAction() { Action = "LoadHistoryView", Parameters = new object[] { OriginalContact } } } });

                                        bool bIsEnableAssignContact = false;
                                        // The search view is closed by passing false.
                                        this.aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() { SourceId = "ContactInformation", Target = "ContainerView", Context = contextId, TargetId = this.subRoom, Action = new GenericAction[] { new GenericAction() { Action = "ShowAssignContactSearch", Parameters = new object[] { bIsEnableAssignContact } } } });

                                        bool isValidCreateNewContact = true;
                                        // Addressed to this context and sub room, so
                                        // ActionEventHandler receives it and re-enables the assign
                                        // button.
                                        this.aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                                        {
                                            SourceId = "ContactDirectory",
                                            Target = "ContactInformation",
                                            Context = contextId,
                                            TargetId = this.subRoom,
                                            Action = new GenericAction[]
                                                { 
                                                    new GenericAction() 
                                                    { 
                                                        Action = "EnableAssignContactSearchButton",
                                                        Parameters = new object[] 
                                                        { 
                                                            isValidCreateNewContact 
                                                        }
                                                    }
                                                } 
                                        });
                                        break;

                                    // Update Interaction...
                                    case "CreateNewContact":
                                    case "ShiftingCreateNewContact":
                                        // The save check's result is not used: the view goes into
                                        // create mode whatever the user chose.
                                        Model.IsModeCreateContact = true;
                                        Dictionary<string, object> subInformationShiftingnewContact = new Dictionary<string, object>((IDictionary<string, object>)this.Context);
                                        subInformationShiftingnewContact.Add("objectSimpleAction", actionName);
                                        // A CreateNewContact action waiting on a prompt sets
                                        // ShiftingNewContact.
                                        TestIfContactNoSaving(false, subInformationShiftingnewContact);

                                        // Shows one empty, editable contact.
                                        PutToModeCreationNewContact();

                                        break;
                                }
                            }
                        }
                    }
                }
            }
            // Runs after every message, so Save visibility follows create mode changes.
            InitRole();
            return;
        }

        #endregion

        #region Methods for buttons Save, A (Assign Contact) and Reset

        /// <summary>
        /// Enters create mode and shows an empty, editable contact from the container. The
        /// ObjectToProperties setter already runs InitObject, which clones and loads; the next two
        /// lines set WContact and load once more.
        /// </summary>
        private void PutToModeCreationNewContact()
        {
            modeCreateNewContact = true;
            this.ContactViewReadOnly = false;
            this.ClearInformationView();
            // A fresh contact object from the container.
            ObjectToProperties = container.Resolve<IIWContact>();
            WContact = ObjectToProperties.Clone();
            LoadWContact();
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// True when the interaction id is in the contact history service's CurrentInteractionUCS
        /// list.
        /// </summary>
        private bool IsUsedByInteractionWorkspace(string InteractionId)
        {
            IContactHistoric historic = container.Resolve<IContactHistoric>();
            return historic.CurrentInteractionUCS.Contains(InteractionId);
        }

        /// <summary>
        /// Publishes the stored load event again, once per stored event. The flag is cleared before
        /// publishing, because the event comes back through ActionEventHandler and may be stored
        /// again.
        /// </summary>
        private void ResendPotentialBlockedLoad()
        {
            if (this.bLoadActionBlocked == true)
            {
                // The stored event itself stays in loadActionBlocked and is replaced the next time
                // one is stored.
                this.bLoadActionBlocked = false;
                string contextId = GestDictionnary.GetContextId(Context);
                // Published on the same event, so ActionEventHandler handles it like a fresh one.
                this.aggregator.GetEvent<GenericViewEvent>().Publish(this.loadActionBlocked);
            }
        }

        /// <summary>
        /// True for the length of a TestIfContactNoSaving call; load actions that arrive meanwhile
        /// are stored.
        /// </summary>
        private bool bSaveInProgress;
        /// <summary>
        /// The load event stored for later; loads that arrive later replace it.
        /// </summary>
        private GenericEvent loadActionBlocked;
        private bool bLoadActionBlocked;
        /// <summary>
        /// Checks for unsaved edits and asks what to do with them. ContactNotModified comes back
        /// without the save task, during a backup period, while a prompt is open, when nothing
        /// changed, when the view has no window, or when the connection is down. Otherwise Yes
        /// saves and gives ContactSaved or ContactSavingError, and No gives ContactNotSaved. The
        /// in-progress flag is cleared before every return, and a stored load is then published.
        /// </summary>
        public ContactSavedStatus TestIfContactNoSaving(bool refreshViewAfterSaving, object subInformation)
        {
            // Default result for every path that shows no prompt.
            ContactSavedStatus contactSavedStatus = ContactSavedStatus.ContactNotModified;

            // From here until the return, load actions are stored instead of run.
            this.bSaveInProgress = true;
            // The user can use SaveButton.
            if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseSaveContact"])
            {
                // backup period avoid some case like "Save information before we change the InteractionWorkspace mode." - cf. Test C
                // Also after the save of contact information, we don't check if is modified.
                if (Model.isBackupPeriod == false && AlreadyAskSaving == false)
                {
                    //ViewIIWContact function raise other functions to set the propertyValues 
                    //so we don't need to check resetDependencyProperties again.
                    bool always = true;

                    // A deleted row means the contact changed, so the comparison is skipped.
                    if (DeleteOnceFieldInformation == true)
                    {
                        always = false;
                    }

                    // In this method "always" is true when every row matches its initial value.
                    if (always == true)
                    {
                        always = IsAllwaysInitialValue();
                    }

                    // if always is true, that's mean there is no modification, else there is modification
                    if (!always)
                    {
                        // Set before the dialog, so a re-entrant message sees the prompt as open.
                        AlreadyAskSaving = true;
                        // This local shares its name with the field; only the LoadInformationView
                        // case copies it into the field.
                        IIWContact WContactToReloading = null;
                        string objectSimpleAction = null;

                        if (subInformation != null)
                        {
                            // Values read from the dictionary passed in by the caller.
                            WContactToReloading = ((IDictionary<string, object>)subInformation).TryGetValue("WContactToReloading") as IIWContact;
                            objectSimpleAction = ((IDictionary<string, object>)subInformation).TryGetValue("objectSimpleAction") as string;

                            if (this.AlreadyAskSaving == true)
                            {
                                // A waiting plain load remembers its contact for the refresh after
                                // the prompt.
                                if (objectSimpleAction == "LoadInformationView")
                                {
                                    this.WContactToReloading = WContactToReloading;
                                }
                                else if (objectSimpleAction == "CreateNewContact")
                                {
                                    // A waiting CreateNewContact is recorded for
                                    // ShiftingReAskLoadingContact.
                                    ShiftingNewContact = true;
                                }
                            }
                        }

                        // Used for the prompt text.
                        LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                        // Saving is offered only while the connection is up; otherwise the user is
                        // told the edits will be lost.
                        if (this.UCSConnectionOn)
                        {
                            // No active connection can modify dialog context. 
                            // Need to find a way to find current Visual Root or ActiveWindow
                            if ((PresentationSource.FromVisual(this)) == null)
                            {
                                // Without a window the dialog can't be shown; the state is reset
                                // and the edits stay in the rows.
                                AlreadyAskSaving = false;
                                this.bSaveInProgress = false;
                                this.ResendPotentialBlockedLoad();
                                // Returns early; the refresh below does not run.
                                return ContactSavedStatus.ContactNotModified;
                            }

                            // Translated question with an English fallback.
                            string messageBoxContactModifiedConfirmSaveContact = dict.Translate("Contacts.ContactInformationView.MessageBoxContactModifiedConfirmSaveContact", "String", "The contact in tab information view had modified. Do you want to save changes?") as string;
                            IWMessageBoxResult result = IWMessageBoxView.Show(
                                container, viewManager,
                                (Window)PresentationSource.FromVisual(this).RootVisual,
                                messageBoxContactModifiedConfirmSaveContact,
                                Torravan.Desktop.Modules.Windows.IWMessageBox.IWMessageBoxButtons.YesNo,
                                Torravan.Desktop.Modules.Windows.IWMessageBox.MessageBoxIcon.None);

                            if (result == IWMessageBoxResult.Yes)
                            {
                                // The dialog result is cleared before the save, which can show
                                // dialogs of its own.
                                IWMessageBoxView.DestroyBoxResult();

                                // The refresh flag goes on to SaveObject; the reload code below is
                                // not reached on this path.
                                bool bSaved = SaveObject(refreshViewAfterSaving);

                                if (bSaved)
                                {
                                    contactSavedStatus = ContactSavedStatus.ContactSaved;
                                }
                                else
                                {
                                    contactSavedStatus = ContactSavedStatus.ContactSavingError;
                                }

                                // Prompt state and in-progress flag are reset before the stored
                                // load is published.
                                AlreadyAskSaving = false;
                                this.bSaveInProgress = false;

                                // A load stored during the save runs now.
                                this.ResendPotentialBlockedLoad();
                                return contactSavedStatus;
                            }
                            else
                            {
                                // Declining leaves the edits; the refresh below rebuilds the rows
                                // from WContact and so drops them.
                                AlreadyAskSaving = false;
                                contactSavedStatus = ContactSavedStatus.ContactNotSaved;
                            }

                            // Clears the result of the declined dialog.
                            IWMessageBoxView.DestroyBoxResult();
                        }
                        else
                        {
                            // With the connection down nothing can be saved. When there is an
                            // owner window, the agent is only told the edits are lost, and the
                            // status stays ContactNotModified.
                            string messageBoxContactModifiedWillBeLost = dict.Translate("Contacts.ContactInformationView.MessageBoxContactModifiedWillBeLost", "String", "The UCS connection is down. The contact has been modified and will be lost.") as string;
                            PresentationSource presentationSource = PresentationSource.FromVisual(this);
                            if (presentationSource != null)
                            {
                                IWMessageBoxView.Show(
                                    container, viewManager,
                                    (Window)presentationSource.RootVisual,
                                    messageBoxContactModifiedWillBeLost,
                                    Torravan.Desktop.Modules.Windows.IWMessageBox.IWMessageBoxButtons.Ok,
                                    Torravan.Desktop.Modules.Windows.IWMessageBox.MessageBoxIcon.Warning);

                                IWMessageBoxView.DestroyBoxResult();
                            }
                            // The prompt is over whether or not the warning was shown.
                            AlreadyAskSaving = false;
                        }

                        // Only RefreshIsObserverFromCurrentInteraction passes "IsObserverCase"; it
                        // selects a fetch through the view model instead of a rebuild from
                        // WContact.
                        string subComponent = null;
                        if (subInformation != null)
                        {
                            subComponent = ((IDictionary<string, object>)subInformation).TryGetValue("IsObserverCase") as string;
                        }

                        // Runs after a declined save or a lost connection, because a Yes answer
                        // has already returned.
                        if (refreshViewAfterSaving && contactSavedStatus != ContactSavedStatus.ContactSavingError)
                        {
                            if (string.IsNullOrEmpty(subComponent))
                            {
                                // Records the current contact as the reload target when none is
                                // waiting.
                                if (this.WContactToReloading == null)
                                {
                                    this.WContactToReloading = WContact;
                                }
                                
                                // Rebuilds from WContact, which drops the edits the user did not
                                // save.
                                LoadWContact();
                            }
                            else
                            {
                                // Observer case: the contact is fetched through the view model
                                // instead.
                                ViewIIWContact(WContact);
                            }
                            Cursor = Cursors.Arrow;
                        }
                    }
                }
            }
            // Shared exit of the paths that show no save prompt.
            this.bSaveInProgress = false;
            this.ResendPotentialBlockedLoad();
            return contactSavedStatus;
        }

        /// <summary>
        /// Publishes the action that was waiting on the prompt as its "Shifting" form. A waiting
        /// new contact gives ShiftingCreateNewContact; otherwise ShiftingLoadInformationView is
        /// sent with WContactToReloading, or ClearInformationView when that is null.
        /// </summary>
        private void ShiftingReAskLoadingContact()
        {
            string contextId = GestDictionnary.GetContextId(Context);
            // Messages go to this same context and sub room, so this view receives them.
            if (ShiftingNewContact == false)
            {
                if (this.WContactToReloading != null)
                {
                    this.aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() { SourceId = "ContactDirectory", Target = "ContactInformation", Context = contextId, TargetId = this.subRoom, Action = new GenericAction[] { new GenericAction() { Action = "ShiftingLoadInformationView", Parameters = new object[] { this.WContactToReloading } } } });
                }
                else
                {
                    this.aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() { SourceId = "ContactDirectory", Target = "ContactInformation", Context = contextId, TargetId = this.subRoom, Action = new GenericAction[] { new GenericAction() { Action = "ClearInformationView", Parameters = null } } });
                }
            }
            else
            {
                this.aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() { SourceId = "ContactDirectory", Target = "ContactInformation", Context = contextId, TargetId = this.subRoom, Action = new GenericAction[] { new GenericAction() { Action = "ShiftingCreateNewContact", Parameters = null } } });
            }
            // The create request is used once.
            ShiftingNewContact = false;
        }

        /// <summary>
        /// Reads the Save button's current enabled state.
        /// </summary>
        public bool IsPossibleToSave
        {
            get
            {
                return buttonSave.IsEnabled;
            }
        }

        /// <summary>
        /// Tells callers outside the class whether a save prompt is open.
        /// </summary>
        public bool IsAlreadyAskSaving
        {
            get
            {
                return AlreadyAskSaving;
            }
        }

        /// <summary>
        /// Enabled or disabled ButtonSave and ButtonReset
        /// </summary>
        private void EnabledButton(bool enabled)
        {
            // Save also needs at least one row with a value, while Reset follows the flag alone.
            // For example, with every row empty and enabled true, Save stays disabled and Reset is
            // enabled.
            buttonSave.IsEnabled = AllFieldsAreNotEmpty() ? enabled : false;
            buttonReset.IsEnabled = enabled;

            // During an assign search the container view is told whether the assign action may go
            // ahead.
            if (!buttonAssignContactEnabled)
            {
                // Assign may go ahead when no save is pending and the shown contact has an id.
                bool isValid = !buttonSave.IsEnabled && (WContact != null && WContact.Id != null);

                string contextId = GestDictionnary.GetContextId(this.Context);

                this.aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() { SourceId = "ContactInformation", Target = "ContainerView", Context = contextId, TargetId = this.subRoom, Action = new GenericAction[] { new GenericAction() { Action = "EnableAssignContactButton", Parameters = new object[] { isValid } } } });
            }
        }

        /// <summary>
        /// Make a list of displayed attributes which are empty, but their designation is valid.
        /// </summary>
        private List<string> AllPairFieldsValueAndDesignationCorrect()
        {
            // Collects display names of rows in additional groups that have a description (typed,
            // or chosen in the list) but an empty value. Names are listed once each. For example,
            // two phone rows labelled "Phone", both with a description and no number, give one
            // entry "Phone".
            List<string> toReturn = new List<string>();

            foreach (GroupDefinitionValue groupDefinitionValue in _definitionValueList)
            {
                foreach (IDefinitionValue definitionValue in groupDefinitionValue.ListDefinitionValue)
                {
                    ObservableCollection<IContactAttributeInfo> attInfo = new ObservableCollection<IContactAttributeInfo>();

                    PropertyString propertyString = definitionValue as PropertyString;
                    if (propertyString != null)
                    {
                        SelectorListString valueListString = propertyString.ValueListString as SelectorListString;
                        SelectorListString descriptionListString = propertyString.DescriptionListString as SelectorListString;

                        // General rows are not checked here.
                        if (groupDefinitionValue.NameGroup != idGeneral)
                        {
                            if ((descriptionListString != null || !(string.IsNullOrEmpty(definitionValue.Description.ToString()))) &&
                                (descriptionListString == null || !(string.IsNullOrEmpty(descriptionListString.Selection.FieldName))))
                            {
                                // An empty typed value, or an empty selection in a choice list,
                                // counts as no value.
                                if ((valueListString == null && string.IsNullOrEmpty(definitionValue.ObjectValue.ToString()))
                                    || (valueListString != null && string.IsNullOrEmpty(valueListString.Selection.FieldName)))
                                {
                                    // The same display name is reported once.
                                    if (!toReturn.Contains(propertyString.DisplayDefinition.ToString()))
                                    {
                                        toReturn.Add(propertyString.DisplayDefinition.ToString());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Check if all field is full.
        /// </summary>
        private bool AllFieldsAreNotEmpty()
        {
            // Returns true as soon as one row has a typed value or a non-empty selection; it
            // returns false when every row is empty or there are no rows.
            foreach (GroupDefinitionValue groupDefinitionValue in _definitionValueList)
            {
                foreach (IDefinitionValue definitionValue in groupDefinitionValue.ListDefinitionValue)
                {
                    ObservableCollection<IContactAttributeInfo> attInfo = new ObservableCollection<IContactAttributeInfo>();

                    PropertyString propertyString = definitionValue as PropertyString;
                    if (propertyString != null)
                    {
                        SelectorListString valueListString = propertyString.ValueListString as SelectorListString;

                        // Rows without a choice list must have a non-null ObjectValue.
                        if (valueListString == null && !string.IsNullOrEmpty(definitionValue.ObjectValue.ToString()))
                        {
                            return true;
                        }
                        else if (valueListString != null && valueListString.Selection.FieldName.ToString() != "")
                        {
                            return true;
                        }
                    }
                }
            }
            // No row has a value.
            return false;
        }

        private bool UseEmailAddressPersonalPartToFillFirstAndLastNamesEmptyFields()
        {
            // Looks for a display name in e-mail address rows, such as "Name <address>". If one is
            // found it asks once for confirmation, where No stops the save with false; then it
            // keeps only the bare address and uses the display name to fill an empty FirstName or
            // LastName in the General group. Otherwise it returns true.
            bool bAlreadyUserAskedConfirmation = false;

            string firstNameFromEmailAddress = null;
            string lastNameFromEmailAddress = null;
            // Only rows named "EmailAddress" in the group named "EmailAddress" are checked.
            foreach (GroupDefinitionValue groupDefinitionValue in _definitionValueList)
            {
                if (groupDefinitionValue.NameGroup == "EmailAddress")
                {
                    foreach (IDefinitionValue definitionValue in groupDefinitionValue.ListDefinitionValue)
                    {
                        PropertyString propertyString = definitionValue as PropertyString;
                        // Rows with a null value are skipped.
                        if ((propertyString != null) && (propertyString.ObjectValue != null)
                            && (propertyString.NameDefinition == "EmailAddress"))
                        {
                            string possibleEmailAddress = propertyString.ObjectValue.ToString();
                            if (!string.IsNullOrEmpty(possibleEmailAddress))
                            {
                                try
                                {
                                    // The MailAddress constructor throws for text it can't parse,
                                    // and the catch below leaves such rows as they are. A plain
                                    // address without a display name has an empty DisplayName and
                                    // is not changed.
                                    MailAddress mailAddress = new MailAddress(possibleEmailAddress);

                                    // Address doesn't contain personal part, it will be detected by the exception handler
                                    // just below.
                                    if (mailAddress != null && !string.IsNullOrEmpty(mailAddress.DisplayName))
                                    {
                                        // We force user confirmation to allow him stop operation
                                        if (!bAlreadyUserAskedConfirmation)
                                        {
                                            // The question is asked once per save, even when
                                            // several addresses carry a display name.
                                            bAlreadyUserAskedConfirmation = true;

                                            LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                                            string messageBoxContactModifiedConfirmDeleteEmailPersonalPart =
                                                dict.Translate(
                                                    "Contacts.ContactInformationView.MessageBoxContactModifiedConfirmDeleteEmailPersonalPart",
                                                    "String",
                                                    "You shouldn't enter personal part in Contact E-Mail address. "
                                                    + "E-Mail address personal part(s) will be removed (used as First/Last names if empty). "
                                                    + "Do you want to continue ?")
                                                as string;
                                            // Needs the control to be in a shown window.
                                            IWMessageBoxResult result = IWMessageBoxView.Show(
                                                container, viewManager,
                                                (Window)PresentationSource.FromVisual(this).RootVisual,
                                                messageBoxContactModifiedConfirmDeleteEmailPersonalPart,
                                                Torravan.Desktop.Modules.Windows.IWMessageBox.IWMessageBoxButtons.YesNo,
                                                Torravan.Desktop.Modules.Windows.IWMessageBox.MessageBoxIcon.None);

                                            // Stop saving process as user has refused that first & last names are automatically filled up
                                            if (result == IWMessageBoxResult.No)
                                            {
                                                log.Debug("[.SaveContact.] EmailAddress attribut (" + possibleEmailAddress + ")contains a Personal Part! "
                                                            + "User doesn't want to remove it automatically. Stop save contact process.");

                                                IWMessageBoxView.DestroyBoxResult();
                                                // No stops the whole save: SaveObject returns false
                                                // with no alert.
                                                return false;
                                            }

                                            IWMessageBoxView.DestroyBoxResult();
                                        }

                                        // Read first/last names from email personal part only if one of both is empty to avoid overwriting user input
                                        if (string.IsNullOrEmpty(firstNameFromEmailAddress)
                                                || string.IsNullOrEmpty(lastNameFromEmailAddress))
                                        {
                                            // We use DisplayName to extract personal part
                                            String displayFirstName = null;
                                            String displayLastName = null;
                                            // Splits at the last space: "Alpha Beta Gamma" gives
                                            // first name "Alpha Beta" and last name "Gamma";
                                            // "Gamma" gives no first name and last name "Gamma".
                                            int iLastSpacePosition = mailAddress.DisplayName.LastIndexOf(' ');
                                            int iSubstringLastNameStartIndex = iLastSpacePosition + 1;
                                            // A space at index 0 is not taken as a split: " Alpha"
                                            // starts the last name at index 1, so it is "Alpha"
                                            // with no first name.
                                            if (iLastSpacePosition > 0)
                                            {
                                                // A trailing space gives no first name, and the
                                                // whole text becomes the last name.
                                                if (iLastSpacePosition < mailAddress.DisplayName.Length - 1)
                                                {
                                                    displayFirstName = mailAddress.DisplayName.Substring(0, iLastSpacePosition);
                                                }
                                                else
                                                {
                                                    // e-mail personal part doesn't contain any last space, use all the string
                                                    // as last name
                                                    iSubstringLastNameStartIndex = 0;
                                                }
                                            }
                                            // Takes the text from the chosen start to the end as
                                            // the last name.
                                            displayLastName = mailAddress.DisplayName.Substring(iSubstringLastNameStartIndex);

                                            // If both are empty we can fill up them at once, if only one is empty
                                            // we must fill it up with the corresponding part of personal part.
                                            if ((string.IsNullOrEmpty(firstNameFromEmailAddress) && string.IsNullOrEmpty(lastNameFromEmailAddress)
                                                 || (!string.IsNullOrEmpty(displayFirstName) && !string.IsNullOrEmpty(displayLastName))))
                                            {
                                                firstNameFromEmailAddress = displayFirstName;
                                                lastNameFromEmailAddress = displayLastName;
                                            }
                                        }

                                        // The address is cleaned even when the names were taken
                                        // from an earlier address.
                                        log.Debug("[.SaveContact.] Personal part removed from EmailAddress attribut (" + possibleEmailAddress + ").");

                                        // Clear E-Mail Address attribut from personal part
                                        propertyString.ObjectValue = mailAddress.Address;
                                    }
                                }
                                catch (Exception)
                                {
                                    // No need to crash and stop operation for that, the address may not be parsable.
                                }
                            }
                        }
                    }
                }
            }

            // At least first/last name has been found in email personal part...
            bool bNeedToFillFirstName = true;
            // A found name is applied only when it is non-empty.
            if (string.IsNullOrEmpty(firstNameFromEmailAddress))
            {
                bNeedToFillFirstName = false;
            }

            bool bNeedToFillLastName = true;
            if (string.IsNullOrEmpty(lastNameFromEmailAddress))
            {
                bNeedToFillLastName = false;
            }

            // Without any found name nothing is filled.
            if (bNeedToFillFirstName || bNeedToFillLastName)
            {
                log.Debug("[.SaveContact.] firstName: " + firstNameFromEmailAddress + ", lastName: " + lastNameFromEmailAddress + " found in personal part of email address attribut.");

                // ... fill up both in general group definition if emptied
                foreach (GroupDefinitionValue groupDefinitionValue in _definitionValueList)
                {
                    // Names go only into rows of the "General" group.
                    if (groupDefinitionValue.NameGroup == "General")
                    {
                        foreach (IDefinitionValue definitionValue in groupDefinitionValue.ListDefinitionValue)
                        {
                            PropertyString propertyString = definitionValue as PropertyString;
                            if (propertyString != null)
                            {
                                // Each found name is used for the first matching row only, and
                                // only when that row is empty, so typed names are never
                                // overwritten.
                                if (bNeedToFillFirstName && (propertyString.NameDefinition == "FirstName"))
                                {
                                    bNeedToFillFirstName = false;
                                    if ((propertyString.ObjectValue == null) || string.IsNullOrEmpty(propertyString.ObjectValue.ToString()))
                                    {
                                        propertyString.ObjectValue = firstNameFromEmailAddress;
                                        log.Debug("[.SaveContact.] FirstName attribut is empty, set it to first name found in personal part of email address attribut.");
                                    }
                                }
                                else
                                    if (bNeedToFillLastName && (propertyString.NameDefinition == "LastName"))
                                    {
                                        bNeedToFillLastName = false;
                                        // A null or empty value counts as empty.
                                        if ((propertyString.ObjectValue == null) || string.IsNullOrEmpty(propertyString.ObjectValue.ToString()))
                                        {
                                            propertyString.ObjectValue = lastNameFromEmailAddress;
                                            log.Debug("[.SaveContact.] LastName attribut is empty, set it to last name found in personal part of email address attribut.");
                                        }
                                    }

                                // Stops once both names are handled; either way the method returns
                                // true.
                                if ((bNeedToFillFirstName == false) && (bNeedToFillLastName == false))
                                {
                                    // That's all
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            // No first/last name found in personal part... nothing more to do
            return true;
        }

        /// <summary>
        /// Lists empty mandatory fields. In "General" each empty mandatory row is listed by its
        /// field name, once. Another group is listed by its group name when all its rows are
        /// mandatory and empty. For example, a group whose two rows are mandatory and empty counts
        /// 2 of 2 and is listed, while one filled row stops it. A non-General group with no rows
        /// also matches, since 0 equals 0.
        /// </summary>
        private List<string> AllFieldslMandatoryAreNotEmpty()
        {
            List<string> toReturn = new List<string>();
            //any mandatory field with key is General and empty
            Hashtable hGroupNonEmpty = new Hashtable();

            foreach (GroupDefinitionValue groupDefinitionValue in _definitionValueList)
            {
                int nbIDefinitionValue = 0;
                foreach (IDefinitionValue definitionValue in groupDefinitionValue.ListDefinitionValue)
                {
                    ObservableCollection<IContactAttributeInfo> attInfo = new ObservableCollection<IContactAttributeInfo>();

                    PropertyString propertyString = definitionValue as PropertyString;
                    if (propertyString != null)
                    {
                        SelectorListString valueListString = propertyString.ValueListString as SelectorListString;
                        // General rows are judged one by one.
                        if (groupDefinitionValue.NameGroup == "General")
                        {
                            // A mandatory row is empty when its typed value or its selection is
                            // empty.
                            if (ListMandatoryAttributesInformation.Contains(propertyString.NameDefinition.ToString()) &&
                               ((valueListString == null && string.IsNullOrEmpty(definitionValue.ObjectValue.ToString())) ||
                               (valueListString != null && string.IsNullOrEmpty(valueListString.Selection.FieldName.ToString()))) &&
                               (!toReturn.Contains(propertyString.NameDefinition.ToString())))
                            {
                                toReturn.Add(propertyString.NameDefinition.ToString());
                            }
                        }
                        else
                        {
                            // Other groups only count their empty mandatory rows here; the group
                            // is judged after the loop.
                            if (ListMandatoryAttributesInformation.Contains(propertyString.NameDefinition.ToString()) && string.IsNullOrEmpty(definitionValue.ObjectValue.ToString()))
                            {
                                nbIDefinitionValue++;
                            }
                        }
                    }
                }
                // The group is listed only when the count equals its row count.
                if ((groupDefinitionValue.NameGroup != "General") && (nbIDefinitionValue == groupDefinitionValue.ListDefinitionValue.Count)
                   && (!toReturn.Contains(groupDefinitionValue.NameGroup.ToString())))
                {
                    toReturn.Add(groupDefinitionValue.NameGroup.ToString());
                }
            }
            return toReturn;
        }

        #endregion

        /// <summary>
        /// Clear the contact.
        /// </summary>
        public void ClearInformationView()
        {
            // Empties the rows, resets the delete flag and disables Save and Reset. WContact stays
            // as it is.
            log.DebugFormat("ClearInformationView [{0} {1}] ", TraceInfo.WhatContext(this.Context, this.SubRoom), TraceInfo.WhatInformation(Model.GetInteraction()));

            // The bound list empties at once, since DataContextProperties holds this collection.
            _definitionValueList.Clear();
            DeleteOnceFieldInformation = false;
            // During an assign search this also sends the EnableAssignContactButton message.
            EnabledButton(false);
        }

        #region IContactInformationView Members

        /// <summary>
        /// The view model is kept as the DataContext; the getter returns null when DataContext
        /// holds something else.
        /// </summary>
        public IContactInformationViewModel Model
        {
            // A null result makes most methods in this class throw, since they use Model without
            // checks.
            get { return DataContext as IContactInformationViewModel; }
            set { DataContext = value; }
        }

        #endregion

        #region Events controls information view

        /// <summary>
        /// Event for toggle button for horizontal and vertical information view.
        /// </summary>
        private void ToggleButtonHorizontalVertical_Click(object sender, RoutedEventArgs e)
        {
            // Flips the view model's orientation, not this view's PanelOrientation property.
            if (Model.PanelOrientation == Orientation.Horizontal)
            {
                Model.PanelOrientation = Orientation.Vertical;
            }
            else
            {
                Model.PanelOrientation = Orientation.Horizontal;
            }
        }

        /// <summary>
        /// Event when the UCS has been loaded first time
        /// </summary>
        private void MyContactInformationView_Loaded(object sender, RoutedEventArgs e)
        {
            // The sizes must be set before the first layout pass reads them.
            SetSizes();
            // In order to set right initial layout.
            PanelOrientation = Orientation.Vertical;
            // A debug option draws a red border to show this view's size.
            if (WindowsOptions.Default.GeneralSizeInformationIsEnable == true)
            {
                BorderThickness = new Thickness(2);
                BorderBrush = Brushes.Red;
            }

            // Update status connection
            bool UCSState = UCSConnectionOn;
            // Loaded can run each time the control enters the visual tree, so the warning can
            // appear more than once.
            if (UCSState == false)
            {
                string contextInfo = GestDictionnary.GetContextId(this.Context);
                aggregator.GetEvent<AlertEvent>().Publish(new AlertError(this.GetAlertSection()) { Id = "Contacts.ContactDirectoryView.FailContactRequestDescription", Target = "Text", Parameters = new object[] { LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.NoActiveUCSConnection", "String") } });
            }
        }

        /// <summary>
        /// Raise event when we edit a value with text box
        /// </summary>
        private void ValueTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Copies the typed text into the row, then recomputes Save and Reset.
            bool disabledSave = true;
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                PropertyString propertyString = textBox.DataContext as PropertyString;
                if (propertyString != null)
                {
                    // The row is updated on every keystroke, so the change check sees the current
                    // text.
                    propertyString.ObjectValue = textBox.Text.ToString();
                    this.UpdateStateButtonSaveAndReset(disabledSave);
                }
            }
        }

        /// <summary>
        /// Raise event when we edit a value with combo box
        /// </summary>
        private void ValueComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Save and Reset are recomputed before the tag is set.
            bool disabledSave = true;

            // Runs before the row's selection is read here.
            this.UpdateStateButtonSaveAndReset(disabledSave);

            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                IContactAttributeField selectedField = comboBox.SelectedValue as IContactAttributeField;
                PropertyString propertyString = comboBox.DataContext as PropertyString;
                if (propertyString != null)
                {
                    // No initial value leaves the tag as it is.
                    string initialFieldName = propertyString.InitialObjectValue as string;
                    if (initialFieldName != null)
                    {
                        // The tag is "Updated" when the chosen field differs from the loaded
                        // value, otherwise empty.
                        if (selectedField != null && selectedField.FieldName != initialFieldName)
                        {
                            comboBox.Tag = "Updated";
                        }
                        else
                        {
                            comboBox.Tag = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raise event when we edit a description with text box
        /// </summary>
        private void DescriptionTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same as ValueTextBox_TextChanged, but for the description.
            bool disabledSave = true;
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                PropertyString propertyString = textBox.DataContext as PropertyString;
                if (propertyString != null)
                {
                    propertyString.Description = textBox.Text.ToString();
                    this.UpdateStateButtonSaveAndReset(disabledSave);
                }
            }
        }

        /// <summary>
        /// Raise event when we edit a description with combo box
        /// </summary>
        private void DescriptionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same as ValueComboBox_SelectionChanged, but the initial description is the
            // reference.
            bool disabledSave = true;

            this.UpdateStateButtonSaveAndReset(disabledSave);

            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                IContactAttributeField selectedField = comboBox.SelectedValue as IContactAttributeField;
                PropertyString propertyString = comboBox.DataContext as PropertyString;
                if (propertyString != null)
                {
                    // A null initial description leaves the tag as it is.
                    string initialFieldName = propertyString.InitialDescription;
                    if (initialFieldName != null)
                    {
                        if (selectedField != null && selectedField.FieldName != initialFieldName)
                        {
                            comboBox.Tag = "Updated";
                        }
                        else
                        {
                            comboBox.Tag = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event handler when the value has been chosen like primary. (cf. RadioBoxPrimary)
        /// </summary>
        private void PrimaryChoice_Checked(object sender, RoutedEventArgs e)
        {
            //Call to initalized language of primary button.
            LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            // The checked button shows the translated "Primary" text.
            string sTranslatePrimary = dictionary.Translate("Contacts.ContactInformationView.RadioButtonPrimary", "Content", "Primary") as string;
            RadioButton RadioButtonPrimary = sender as RadioButton;
            if (RadioButtonPrimary != null)
            {
                // Only radio buttons get the text.
                RadioButtonPrimary.Content = sTranslatePrimary;
            }
            // A new primary mark may enable Save and Reset.
            UpdateStateButtonSaveAndReset(true);
        }

        /// <summary>
        /// Event handler when the value has been un chosen like primary. (cf. RadioBoxPrimary)
        /// </summary>
        private void PrimaryChoice_Unchecked(object sender, RoutedEventArgs e)
        {
            RadioButton RadioButtonPrimary = sender as RadioButton;
            if (RadioButtonPrimary != null)
            {
                // An unchecked button shows no text.
                RadioButtonPrimary.Content = "" ;
            }
            UpdateStateButtonSaveAndReset(true);
        }

        /// <summary>
        /// Event handler when the list of group information change his size. 
        /// That will avoid scroll problems.
        /// </summary>
        private void ListObjectToProperties_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Scroll and edit box size follow each size change of the list.
            UpdateScrollWhenListSizeChanged(new Size(e.NewSize.Width, e.NewSize.Height));
        }

        /// <summary>
        /// When any primary radio button is visible, the minimum wrap width grows from the base 234
        /// to 304, leaving room for the button; then the layout is recomputed.
        /// </summary>
        private void PrimaryChoice_Visible(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Searches the whole visual tree of this view.
            IList<OverlayRadioButton> listCheckBox = WPFCommon.Utils.FindVisualChildren<OverlayRadioButton>(this);
            bool BMemVisibility = false;
            foreach (OverlayRadioButton ctrl in listCheckBox)
            {
                if (ctrl.IsVisible)
                {
                    BMemVisibility = true;
                    break;
                }
            }

            // One visible button is enough for the wider minimum.
            if (BMemVisibility)
            {
                object oMinWrapPanelWidth = relativeSizeConverter.Convert(304.0d, null, null, null);
                MinWrapPanelWidth = (double)oMinWrapPanelWidth;
            }
            else
            {
                object oMinWrapPanelWidth = relativeSizeConverter.Convert(234.0d, null, null, null);
                MinWrapPanelWidth = (double)oMinWrapPanelWidth;
            }

            // Uses the list's current size.
            UpdateScrollWhenListSizeChanged(new Size(ListObjectToProperties.ActualWidth, ListObjectToProperties.ActualHeight));
        }

        /// <summary>
        /// Scroll's updating
        /// </summary>
        /// <param name="sizePanel"></param>
        private void UpdateScrollWhenListSizeChanged(Size sizePanel)
        {
            // Have a best value for some words such us "Session" where lenght is greater than sizeOptimal.
            if (WrapPanelOrientation == Orientation.Horizontal)
            {
                // Actual Minimum Width limit for Primary checked attributs
                if (sizePanel.Width <= MinWrapPanelWidth)
                {
                    // In wrap layout, the edit box width grows with the panel width between two
                    // limits. Using 60, 200 and 234 for the converted values as an example: width
                    // 200 gives 60, width 400 (over 234+140=374) gives 200, and width 300 gives
                    // 300-(234-60)=126.
                    SizeEditBox = MinWidthSizeBox;
                }
                else if (sizePanel.Width >= (MinWrapPanelWidth + (MaxWidthSizeBox - MinWidthSizeBox)))
                {
                    // From the upper threshold on, the width stays at its maximum.
                    SizeEditBox = MaxWidthSizeBox;
                }
                else
                {
                    // In between, the box gets the panel width minus the space the other parts
                    // take.
                    SizeEditBox = sizePanel.Width - (MinWrapPanelWidth - MinWidthSizeBox);
                }

                // The scroll settings change only when they differ from the current state, which
                // avoids extra property change events.
                if (sizePanel.Width <= MinWrapPanelWidth)
                {
                    if (VisibilityWidthScroll != ScrollBarVisibility.Auto)
                    {
                        // Parasite information: We destroy width scroll.
                        if (sizePanel.Width <= MinWrapPanelWidth)
                        {
                            // A narrow panel gets a horizontal scroll bar and a fixed width at the
                            // minimum.
                            VisibilityWidthScroll = ScrollBarVisibility.Auto;
                            WrapPanelWidth = MinWrapPanelWidth;
                        }
                        VisibilityHeightScroll = ScrollBarVisibility.Auto;
                        WrapPanelHeight = Double.NaN;
                    }
                }
                else
                {
                    // No scroll.
                    if (VisibilityWidthScroll != ScrollBarVisibility.Disabled)
                    {
                        // Parasite information: We destroy width scroll.
                        if (sizePanel.Width >= MinWrapPanelWidth + (MaxWidthSizeBox - MinWidthSizeBox))
                        {
                            // The horizontal scroll bar goes only once the panel is past the upper
                            // threshold.
                            VisibilityWidthScroll = ScrollBarVisibility.Disabled;
                        }
                        WrapPanelWidth = Double.NaN;
                        VisibilityHeightScroll = ScrollBarVisibility.Auto;
                        WrapPanelHeight = Double.NaN;
                    }
                }
            }
            else
            {
                // If the height configuration was perturbated, we return to normal comportement by destroying the scroll

                // Actual Minimum Height limit
                if (sizePanel.Height <= MinHeightGroupBoxElement)
                {
                    // In list layout the height threshold decides, with MinHeightGroupBoxElement
                    // as the limit.
                    if (VisibilityHeightScroll != ScrollBarVisibility.Auto)
                    {
                        VisibilityHeightScroll = ScrollBarVisibility.Auto;
                        WrapPanelHeight = MinHeightGroupBoxElement;

                        VisibilityWidthScroll = ScrollBarVisibility.Auto;
                        WrapPanelWidth = Double.NaN;
                    }
                }
                else
                {
                    // No scroll.
                    if (VisibilityHeightScroll != ScrollBarVisibility.Disabled)
                    {
                        // A tall enough panel drops the vertical scroll bar and sizes freely.
                        VisibilityHeightScroll = ScrollBarVisibility.Disabled;
                        WrapPanelHeight = Double.NaN;

                        VisibilityWidthScroll = ScrollBarVisibility.Auto;
                        WrapPanelWidth = Double.NaN;
                    }
                }
            }
        }

        /// <summary>
        /// Find the size of control groupe
        /// </summary>
        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // These minimums only grow: each new size plus 14 replaces them when larger. SetSizes
            // resets them.
            if (this.MinWidthGroupBoxElement < e.NewSize.Width + 14)
            {
                this.MinWidthGroupBoxElement = e.NewSize.Width + 14;
            }

            if (this.MinHeightGroupBoxElement < e.NewSize.Height + 14)
            {
                this.MinHeightGroupBoxElement = e.NewSize.Height + 14;
            }
        }

        #endregion

        #region Save, Reset and Assign

        /// <summary>
        /// Same work as the Save command.
        /// </summary>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            SaveObject(true);
            ResendPotentialBlockedLoad();
        }

        /// <summary>
        /// When the user clicked on delete button, that clear the information showed.
        /// Also, he destroys the row if this information is not compulsory.
        /// Example the email information must be shown one time, but the user have the permission 
        /// to write 20 email. To delete the information he can click on delete button.
        /// </summary>
        private void ButtonDeleteFieldInformation_Click(object sender, RoutedEventArgs e)
        {
            // Clears the clicked row's value. Unless the row is the kind kept once, it also
            // removes the row, sets the delete flag and moves keyboard focus to the previous row
            // of the same group.
            Button button = sender as Button;
            if (button == null)
            {
                return;
            }

            // Only rows with a PropertyString context are handled.
            PropertyString propertyString = button.DataContext as PropertyString;
            if (propertyString != null)
            {
                // Call to find the GroupDefinitionValue
                GroupDefinitionValue groupDefinitionValue = GetGroupDefinitionValueOf(propertyString.GroupName);
                // Row count taken before any removal, used to find the position.
                int iNumberPropertyAfterAction = groupDefinitionValue.ListDefinitionValue.Count;
                // The value is cleared even when the row stays.
                propertyString.ClearObjectValue();
                // A row kept once is only cleared.
                if (propertyString.OnlyOnceFieldExisting == false)
                {
                    // Destroyed.
                    int IPosition = -1;
                    // Finds the row by reference to get its position.
                    for (int i = 0; i < iNumberPropertyAfterAction; i++)
                    {
                        PropertyString myPropertyString = groupDefinitionValue.ListDefinitionValue[i] as PropertyString;
                        if (myPropertyString == propertyString)
                        {

                            IPosition = i;
                            break;
                        }
                    }
                    // Removal matches on both name and id, so rows with the same name are told
                    // apart.
                    if (IPosition != -1)
                    {
                        foreach (DefinitionValue dataValue in groupDefinitionValue.ListDefinitionValue)
                        {
                            if (dataValue.NameDefinition == propertyString.NameDefinition && dataValue.IdUnic == propertyString.IdUnic)
                            {
                                // The removal makes the contact count as modified until the next
                                // clear.
                                DeleteOnceFieldInformation = true;
                                groupDefinitionValue.RemoveListDefinitionValue(dataValue);
                                break;
                            }
                        }

                        // Put focus to control properly
                        int groupIndex = -1;
                        // The group's index in the outer list finds its generated container.
                        foreach (GroupDefinitionValue myGroup in _definitionValueList)
                        {
                            if (myGroup != null && myGroup.NameGroup == propertyString.GroupName)
                            {
                                groupIndex = _definitionValueList.IndexOf(myGroup);
                                break;
                            }
                        }
                        // No such group: no focus change.
                        if (groupIndex == -1)
                        {
                            return;
                        }

                        // An empty group gets no focus.
                        if (groupDefinitionValue.ListDefinitionValue.Count > 0)
                        {
                            // Focuses the row before the removed one; when the first row was
                            // removed, index 0 is the next row that moved up.
                            int iPreviousIndex = 0;
                        
                            if (IPosition > 0)
                            {
                                iPreviousIndex = IPosition - 1;
                            }

                            // Finds the group's container and the row list inside its template. It
                            // stops when a container has not been generated.
                            ContentPresenter contentPresenter
                                = (ContentPresenter)this.ListObjectToProperties.ItemContainerGenerator.ContainerFromIndex(groupIndex);
                            DataTemplateKey key = new DataTemplateKey(typeof(GroupDefinitionValue));
                            // Uses the implicit template registered for GroupDefinitionValue.
                            DataTemplate dataTemplate = FindResource(key) as DataTemplate;
                            ItemsControl itemsControlPropertyInformation
                                = dataTemplate.FindName("ListObjectToProperties", contentPresenter) as ItemsControl;
                            if (itemsControlPropertyInformation == null || itemsControlPropertyInformation.ItemContainerGenerator == null)
                            {
                                return;
                            }
                            ContentPresenter contentPropertyInformation
                                 = itemsControlPropertyInformation.ItemContainerGenerator.ContainerFromIndex(iPreviousIndex) as ContentPresenter;
                            if (contentPropertyInformation == null)
                            {
                                return;
                            }
                            DataTemplateKey keyProopertyLine = new DataTemplateKey(typeof(PropertyString));
                            if (keyProopertyLine == null)
                            {
                                return;
                            }
                            DataTemplate propertyDataTemplate = FindResource(keyProopertyLine) as DataTemplate;
                            if (propertyDataTemplate == null)
                            {
                                return;
                            }
                            // The row's controls are looked up by their names in the
                            // PropertyString template.
                            TextBox textBoxValue = propertyDataTemplate.FindName("ValueTextBox", contentPropertyInformation) as TextBox;
                            TextBlock textBlockValue = propertyDataTemplate.FindName("ValueLabel", contentPropertyInformation) as TextBlock;
                            ComboBox comboBoxValue = propertyDataTemplate.FindName("ValueComboBox", contentPropertyInformation) as ComboBox;

                            // A choice list gets focus first, then the label of a read-only value
                            // row, otherwise the text box.
                            if (comboBoxValue != null && propertyString.ValueListString != null)
                            {
                                Keyboard.Focus(comboBoxValue);
                            }
                            else if (textBlockValue != null && !propertyString.IsDescription && propertyString.ReadOnly)
                            {
                                Keyboard.Focus(textBlockValue);
                            }
                            else
                            {
                                if (textBoxValue != null)
                                {
                                    Keyboard.Focus(textBoxValue);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as the Reset command.
        /// </summary>
        private void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            Reset();
            ResendPotentialBlockedLoad();
        }

        /// <summary>
        /// Reset the displayed information. They will be find the original value, like that was previously.
        /// </summary>
        private void Reset()
        {
            // Discards edits without a prompt. Create mode starts again from an empty contact;
            // otherwise the shown contact is fetched again. With neither, nothing happens.
            if (modeCreateNewContact == true)
            {
                PutToModeCreationNewContact();
            }
            else if (WContact != null)
            {
                // Rows come back when the view model answers.
                ViewIIWContact(WContact);
            }
        }

        #endregion

        #region Advanced menu

        /// <summary>
        /// Event when the user has clicked for advanced menu.
        /// </summary>
        private void MenuItemMoreAction_Click(object sender, RoutedEventArgs e)
        {
            // Adds a row to a group. A menu item carries a condition whose data is the group name;
            // its conditionId becomes the description of a new default entry with an empty value.
            // A split button or button adds an empty row to its bound group. Focus is handed to
            // Control_Loaded for the new row.
            MenuItem menuItem = sender as MenuItem;
            SplitButton splitButton = sender as SplitButton;
            Button button = sender as Button;
            GroupDefinitionValue groupDefinitionValue = null;
            StructActionMenuCondition sActionMenuCondition = null;
            IContactAttributeInfo contactAttributeInfo = null;
            // Menu item senders are tried first, then split buttons and plain buttons.
            if (menuItem != null)
            {
                sActionMenuCondition = menuItem.DataContext as StructActionMenuCondition;

                if (sActionMenuCondition != null)
                {
                    // Finding the group by name can create it.
                    groupDefinitionValue = GetGroupDefinitionValueOf(sActionMenuCondition.data as string);
                    contactAttributeInfo = container.Resolve<IContactAttributeInfo>();
                    if (contactAttributeInfo != null)
                    {
                        // The condition id becomes the description of the new entry.
                        contactAttributeInfo.Description = sActionMenuCondition.conditionId;
                        contactAttributeInfo.Value = "";
                        contactAttributeInfo.IsDefault = true;
                    }
                }
            }
            else if (splitButton != null)
            {
                // The split button's own group gets an empty row.
                groupDefinitionValue = splitButton.DataContext as GroupDefinitionValue;
            }
            else if (button != null)
            {
                groupDefinitionValue = button.DataContext as GroupDefinitionValue;
            }
            else
            {
                return;
            }

            if (groupDefinitionValue == null)
            {
                return;
            }

            // The group name is also the data item name, so the row falls into the same group.
            string sGroupName = groupDefinitionValue.NameGroup;

            DataContact dataContact = new DataContact();

            if (dataContact != null)
            {
                // The new data item is named after the group.
                dataContact.Name = groupDefinitionValue.NameGroup;

                if (contactAttributeInfo != null)
                {
                    dataContact.attributeInfo = new ObservableCollection<IContactAttributeInfo>();
                    dataContact.attributeInfo.Add(contactAttributeInfo);
                }

                // Builds the row. It is inserted after the last row with the same name.
                AddDataContactToDefinitionValueList(dataContact);
            }

            if (groupDefinitionValue.ListDefinitionValue == null)
            {
                return;
            }

            // No rows: no focus target.
            int count = groupDefinitionValue.ListDefinitionValue.Count;
            if (count == 0)
            {
                return;
            }

            // In an additional group the group name is the field name, so every row has that name
            // and the new one is the last.
            count--;

            // Control_Loaded focuses the named control of this row when its template loads.
            PropertyString newPropertyString = groupDefinitionValue.ListDefinitionValue[count] as PropertyString;
            if (newPropertyString != null)
            {
                // A choice list gets the focus, otherwise an editable value or description text
                // box; read-only rows set no target.
                if (newPropertyString.ValueListString != null)
                {
                    this.PutFocusToControl = ControlContactInformation.ValueComboBox;
                }
                else if (newPropertyString.IsDescription || !newPropertyString.ReadOnly)
                {
                    this.PutFocusToControl = ControlContactInformation.ValueTextBox;
                }
            }
        }

        #region AdvancedAction

        /// <summary>
        /// Name of the control that should take focus next; Control_Loaded uses it once and then
        /// clears it.
        /// </summary>
        private string PutFocusToControl = null;

        /// <summary>
        /// This event is created to put the focus to valid information.
        /// </summary>
        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // The first combo box or text box with the stored name to load takes focus, and the
            // request ends.
            ComboBox comboBox = sender as ComboBox;
            TextBox textBox = sender as TextBox;
            if (comboBox != null && PutFocusToControl != null)
            {
                if (comboBox.Name == PutFocusToControl)
                {
                    Keyboard.Focus(comboBox);
                    PutFocusToControl = null;
                }
            }
            if (textBox != null && PutFocusToControl != null)
            {
                if (textBox.Name == PutFocusToControl)
                {
                    Keyboard.Focus(textBox);
                    PutFocusToControl = null;
                }
            }
        }

        /// <summary>
        /// Method to create advanced Menu for SplitButton.
        /// </summary>
        private void SplitButtonMoreAction_PreviewMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            // The menu is rebuilt on each press, before it opens.
            LoadListSplitButtonMoreActionMenu(sender);
        }

        /// <summary>
        /// Method to create advanced Menu for SplitButton, with keyboard "Key.Enter" or "Key.Space"
        /// </summary>
        private void splitButtonMoreAction_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            LoadListSplitButtonMoreActionMenu(sender);
        }

        /// <summary>
        /// Method for load the controls for SplitButton.
        /// </summary>
        private void LoadListSplitButtonMoreActionMenu(Object sender)
        {
            // The command parameter must be a string group name.
            SplitButton splitButton = sender as SplitButton;
            if (splitButton != null && splitButton.CommandParameter != null && splitButton.CommandParameter is string)
            {
                LoadSplitButtonMoreActionMenu(splitButton, splitButton.CommandParameter as string);
            }
        }

        /// <summary>
        /// Method for creation of advanced menu controles.
        /// </summary>
        private void LoadSplitButtonMoreActionMenu(SplitButton splitButton, string groupName)
        {
            // Old items are removed before the menu is filled again.
            splitButton.ContextMenu.Items.Clear();

            if (groupName != null)
            {
                // Looking up the group can create it.
                GroupDefinitionValue gPropertyInformation = GetGroupDefinitionValueOf(groupName);

                // The choices come from the first row's description list.
                if (gPropertyInformation.ListDefinitionValue.Count != 0 && gPropertyInformation.ListDefinitionValue[0] is PropertyString)
                {
                    PropertyString propertyString = (PropertyString)gPropertyInformation.ListDefinitionValue[0];

                    ObservableCollection<IContactAttributeField> lChoice = propertyString.DescriptionListString.ListChoice;

                    // Empty field names get no menu item.
                    foreach (IContactAttributeField listItem in lChoice)
                    {
                        if (!string.IsNullOrEmpty(listItem.FieldName))
                        {
                            // Each item carries the field name, display name and group name;
                            // MenuItemMoreAction_Click uses them.
                            splitButton.ContextMenu.Items.Add(CreateMenuItem(listItem.DisplayName, null,
                                new StructActionMenuCondition(ActionMenuContact.Condition, listItem.FieldName, listItem.DisplayName, groupName)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Definition of a menu item.
        /// </summary>
        private MenuItem CreateMenuItem(string Header, string UriImage, object sActionContact)
        {
            // Builds a menu item with an optional 16 by 16 icon. Clicks go to
            // MenuItemMoreAction_Click, and the payload is stored as the item's DataContext.
            IWMenuItem menuItem = new IWMenuItem();
            menuItem.Header = Header;
            // A null image path means no icon.
            if (UriImage != null)
            {
                BitmapImage imageMenuItem = new BitmapImage(new Uri(UriImage));
                Image control = new Image();
                control.Height = 16;
                control.Width = 16;
                control.Stretch = Stretch.UniformToFill;
                control.Source = imageMenuItem;
                menuItem.Icon = control;
            }
            // MenuItemMoreAction_Click reads this back as a StructActionMenuCondition.
            menuItem.DataContext = sActionContact;
            // Adds one handler per created item.
            menuItem.Click += new RoutedEventHandler(MenuItemMoreAction_Click);
            return menuItem;
        }

        #endregion

        #endregion

        #region Global value allowing us to control the information panel.

        /// <summary>
        /// Only very useful for the graphical user interface display.
        /// It allows to change the layout mode (list view or card view).
        /// </summary>
        private void ActionToGraphic(ActionGraphic actionGraphic)
        {
            // Switches between list and card layout; a null action or any other value does
            // nothing.
            if (actionGraphic == null)
            {
                return;
            }

            // Only string actions are handled.
            if (actionGraphic.action is string)
            {
                string graphicAction = actionGraphic.action as string;
                switch (graphicAction)
                {
                    case "ModeListView":
                        ModeLayoutView = ModeListView.ListView;
                        break;
                    case "ModeCardView":
                        ModeLayoutView = ModeListView.CardView;
                        break;
                }
            }
        }

        #endregion

        #region Properties for resizeability

        #region MinSizeBase

        private static DependencyProperty MinSizeBaseProperty = DependencyProperty.Register("MinSizeBase", typeof(System.Windows.Size), typeof(ContactInformationView));

        /// <summary>
        /// Base minimum size set in the constructor; UpdateMinSizeView copies it into MinSize.
        /// </summary>
        public Size MinSizeBase
        {
            get { return (Size)GetValue(MinSizeBaseProperty); }
            set { SetValue(MinSizeBaseProperty, value); OnPropertyChanged("MinSizeBase"); }
        }

        #endregion

        #region ActualMinSize

        private static DependencyProperty ActualMinSizeProperty = DependencyProperty.Register("ActualMinSize", typeof(System.Windows.Size), typeof(ContactInformationView));

        /// <summary>
        /// A separate size property, set through its setter.
        /// </summary>
        public Size ActualMinSize
        {
            get { return (Size)GetValue(ActualMinSizeProperty); }
            set { SetValue(ActualMinSizeProperty, value); OnPropertyChanged("ActualMinSize"); }
        }
        #endregion

        #endregion

        /// <summary>
        /// Copies the base size into MinSize, which must be non-null.
        /// </summary>
        private void UpdateMinSizeView()
        {
            MinSize.Width = MinSizeBase.Width;
            MinSize.Height = MinSizeBase.Height;
        }

        /// <summary>
        /// Set-only. Moves the PropertyChanged handler from the old interaction to the new one and
        /// then refreshes observer state for a non-null interaction. Setting the same value does
        /// nothing.
        /// </summary>
        private IInteraction CurrentInteraction
        {
            set
            {
                // The same value is skipped, so observer state is not refreshed twice.
                if (value != currentInteraction)
                {
                    if (currentInteraction != null)
                    {
                        currentInteraction.PropertyChanged -= new PropertyChangedEventHandler(currentInteraction_PropertyChanged);
                    }

                    // Subscribes before refreshing, so later observer changes arrive too.
                    if (value != null)
                    {
                        value.PropertyChanged += new PropertyChangedEventHandler(currentInteraction_PropertyChanged);
                    }

                    currentInteraction = value;

                    // Null only detaches; observer state stays as it is.
                    if (currentInteraction != null)
                    {
                        RefreshIsObserverFromCurrentInteraction();
                    }
                }
            }
        }

        /// <summary>
        /// Lets the refresh call itself again on the UI thread.
        /// </summary>
        private delegate void RefreshIsObserverFromCurrentInteractionDelegate();
        /// <summary>
        /// An IsObserver change refreshes observer state. An IsRestoring change disables the assign
        /// button while restoring and enables it afterwards.
        /// </summary>
        private void currentInteraction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsObserver")
            {
                RefreshIsObserverFromCurrentInteraction();
            }
            else if (e.PropertyName == "IsRestoring")
            {
                // Reads IsRestoring from the interaction that raised the event.
                IInteraction interaction = sender as IInteraction;
                if (interaction != null)
                {
                    if (interaction.IsRestoring)
                    {
                        // The change is queued at Normal priority, so it runs after the current
                        // work on the UI thread.
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            this.buttonAssignContactEnabled = false;
                        }));                 
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            this.buttonAssignContactEnabled = true;
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Offers to save pending edits, with a refresh through the view model. A failed save shows
        /// an alert that the changes are lost. Then, if the user has the save task, the view takes
        /// the interaction's observer flag and recomputes each row's read-only state.
        /// </summary>
        private void RefreshIsObserverFromCurrentInteraction()
        {
            if (Application.Current == null)
            {
                return;
            }

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                // Unlike the other handlers, this uses a blocking Invoke, so the caller waits for
                // the refresh.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new RefreshIsObserverFromCurrentInteractionDelegate(RefreshIsObserverFromCurrentInteraction));
                return;
            }

            // This key makes the refresh fetch through the view model.
            IDictionary<string, object> subInformation = new Dictionary<string, object>() { { "IsObserverCase", "IsObserverCase" } };
            // Runs before the read-only state changes, so edits can still be saved.
            ContactSavedStatus savingStatus = TestIfContactNoSaving(true, subInformation);

            // The alert goes to the view model's alert section with no parameters.
            if (savingStatus == ContactSavedStatus.ContactSavingError)
            {
                string messageId = "Contacts.ContactInformationView.SaveErrorModificationsLost";
                this.aggregator.GetEvent<AlertEvent>().Publish(new AlertError(Model.AlertSection) { Id = messageId, Target = "Text", Parameters = new object[] { } });
            }

            // Without the save task nothing changes here.
            if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseSaveContact"])
            {
                // The setter also sets ContactViewReadOnly to the same value.
                IsObserver = this.currentInteraction.IsObserver;

                foreach (GroupDefinitionValue groupDefinitionValue in _definitionValueList)
                {
                    foreach (DefinitionValue definitionValue in groupDefinitionValue.ListDefinitionValue)
                    {
                        // Each row is read-only when the view is, or when its name is not
                        // editable.
                        definitionValue.ReadOnly = this.ContactViewReadOnly
                                                   || GetReadOnly(definitionValue.NameDefinition);
                    }
                }
            }
        }

        /// <summary>
        /// Lets ActionEventHandler be queued on the dispatcher.
        /// </summary>
        private delegate void ActionEventHandlerDelegate(object EventObject);

        /// <summary>
        /// Base section name, with "_" and the case id added when the context dictionary holds a
        /// case under "Case". For case id "7" the result is the base name followed by "_7".
        /// </summary>
        private string GetAlertSection()
        {
            string alertSection = ContactAlertSection.ContactInformation;

            var dictionaryContext = this.Context as IDictionary<string, object>;

            if (dictionaryContext != null)
            {
                // Contexts that aren't dictionaries, or have no case, use the base section.
                var currentCase = dictionaryContext.TryGetValue("Case") as ICase;
                if (currentCase != null)
                {
                    // One section per case keeps alerts of different cases apart.
                    alertSection = string.Format("{0}_{1}", alertSection, currentCase.CaseId);
                }
            }

            return alertSection;
        }

        #region IContactInformationView Members


        /// <summary>
        /// Fixed order value of 10 for this view.
        /// </summary>
        public int SortIndex
        {
            get { return 10; }
        }

        #endregion

        /// <summary>
        /// Debug trace of the new and previous size and the size limits.
        /// </summary>
        private void MyContactInformationView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.traceHelperSize.DebugFormat("[ContactInformation] SizeChanged New Size:{0}, Previous Size:{1}", e.NewSize, e.PreviousSize);
            this.traceHelperSize.DebugFormat("[ContactInformation] SizeChanged MinHeight:{0}, Height:{1}, MaxHeight:{2}, ActualHeight:{3}", this.MinHeight, this.Height, this.MaxHeight, this.ActualHeight);
            this.traceHelperSize.DebugFormat("[ContactInformation] SizeChanged MinWidth:{0}, Width:{1}, MaxWidth:{2}, ActualWidth:{3}", this.MinWidth, this.Width, this.MaxWidth, this.ActualWidth);
        }

        /// <summary>
        /// Debug trace whenever MinSize reports a change.
        /// </summary>
        private void MinSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.traceHelperSize.DebugFormat("[ContactInformation] -> MinSize:{0}", this.MinSize);
        }

        /// <summary>
        /// Makes the view focusable, focuses it, then focuses its window when it has one.
        /// </summary>
        private void MyContactInformationView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!this.Focusable)
                this.Focusable = true;
        
            this.Focus();

            // A control outside any window has no window to focus.
            Window wind = Window.GetWindow(this);
            if (wind != null)
            {
                wind.Focus();
            }
        }
    }
}
