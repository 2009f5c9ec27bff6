using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Collections;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Infrastructure.Events;
using Tomers.WPF.Localization;
using System.Windows;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using System.Threading;
using Torravan.Desktop.Modules.Contacts.Events;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;
namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
	/// <summary>
	/// Context is passed to GetCallerId and GetContextId, and when it is an IDictionary&lt;string,
	/// object&gt; its View, CaseView and Case entries are also read directly by the members below;
	/// SubRoom addresses most published view events.
	/// </summary>
	public class ContactDirectoryViewModel : IContactDirectoryViewModel, ISubRoom, INotifyPropertyChanged
    {
        #region Events and Delegates
        /// <summary>
        /// Single channel to the view for the 'isFinished', 'ErrorMessage' and
        /// 'allowActionToCommand' notifications with their values; every raise is guarded by a null
        /// check, so with no subscriber the notifications are dropped.
        /// </summary>
        public event InfoEventHandler EventNotifyPropChanged;
        #endregion

        #region Private Members
        private IUnityContainer container;
        private IContactHandling contactHandling;
        private readonly IEventAggregator aggregator;
        private readonly IViewManager viewManager;
        private ILogger log;
        /// <summary>
        /// Paging handle of the last quick search, copied from the response when the request is
        /// sent and again on each isFinished change; SearchReleaseCache passes it back so the
        /// service can release that result.
        /// </summary>
        private String scrollId;
        private IContactAttributes contactAttributes;
        private bool bAdvancedMode;

		/// <summary>
		/// Reference id of the search in flight: null before any search, the response's referenceId
		/// after a send, and 0 once the response reports finished. StopSearch cancels only while it
		/// is above 0, so a finished or never started search is not cancelled.
		/// </summary>
		private int? lastRequestReferenceId = null;
        #endregion

        #region Internal Members
        #endregion

        #region Public Properties
        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the injected services and resolves IContactAttributes; no handlers are
        /// attached here, that happens in Initialize. PageMaxSize starts at 10 and is copied into
        /// every paged request.
        /// </summary>
        public ContactDirectoryViewModel(IUnityContainer container, IViewManager oViewManager, IContactHandling contactHandling, IEventAggregator aggregator, ILogger log, IRoutingBasedManager routingBasedManager, IAgent agent)
        {
            this.container = container;
            this.viewManager = oViewManager;
            this.contactHandling = contactHandling;
            this.aggregator = aggregator;
            this.log = log;
            this.routingBasedManager = routingBasedManager;
            this.agent = agent;

            contactAttributes = container.Resolve<IContactAttributes>();
            PageMaxSize = 10;
        }

        public IContactAttributes GetContactAttributes()
        {
            return contactAttributes;
        }

        /// <summary>
        /// Subscribes to the contact service before the first ResfreshIndexContact so later index
        /// changes also reach the view, and to the language context so the header follows culture
        /// changes. ResfreshIndexContact can set View.ModeListView, so View must already be
        /// assigned when the index is True and list mode is the default.
        /// </summary>
        public void Initialize()
        {
            if (contactHandling != null)
            {
                contactHandling.PropertyChanged += contactHandling_PropertyChanged;
            }
            ResfreshIndexContact();
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
        }
        /// <summary>
        /// Removes both subscriptions added by Initialize; LanguageContext.Instance is one shared
        /// object whose event would otherwise keep this view model reachable and keep calling
        /// InitLabel after the view is gone.
        /// </summary>
        public void Release()
        {
            if (contactHandling != null)
            {
                contactHandling.PropertyChanged -= contactHandling_PropertyChanged;
            }
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        /// <summary>
        /// Service notifications may arrive on a worker thread. When a dispatcher exists and this
        /// is not its thread, the same handler is re-run synchronously on the UI thread at Send
        /// priority and the worker call returns, so ResfreshIndexContact, which sets bound
        /// properties and the view mode, runs only on the UI thread. Any property name triggers the
        /// refresh.
        /// </summary>
        void contactHandling_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new PropertyChangedEventHandler(contactHandling_PropertyChanged), sender, e);
                return;
            }
            ResfreshIndexContact();
        }

        /// <summary>
        /// Only Culture and Dictionary changes matter: both change what Header translates to, so
        /// InitLabel raises a Header change and the binding reads the new text.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
            {
                InitLabel();
            }
        }
        #endregion

        /// <summary>
        /// False both when there is no contact service and when its connection is closed, so
        /// callers need no separate null check.
        /// </summary>
        public bool IsConnectionUcsOK()
        {
            if(contactHandling != null)
            {
                if (contactHandling.isUCSConnectionOpened())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Manages the textual elements
        /// </summary>
        protected void InitLabel()
        {
            // Only Header is re-announced; the tooltip and name properties below raise no change
            // here and are read again only when their bindings refresh.
            OnPropertyChanged("Header");
        }

        #region ISubRoom Members
        /// <summary>
        ///  SubRoom dictionnary to tag
        /// </summary>
        public object Context { get; set; }
        #endregion

        /// <summary>
        /// Indicates if the main actions are permitted
        /// </summary>
        public bool AreAllowedActions
        {
            // With no context, actions are allowed. A dictionary context blocks them when it holds
            // a CaseView key, whatever its value, or when View is MergeInteraction or
            // MergeContact; any other View value, a non-string View, or a context that is not a
            // dictionary allows them. Example: a View of SearchContact gives true, a View of
            // MergeContact gives false.
            get
            {
                if (Context == null)
                    return true;

                IDictionary<string, object> dic = Context as IDictionary<string, object>;
                if (dic != null)
                {
                    if (dic.ContainsKey("CaseView"))
                        return false;


                    if (dic.ContainsKey("View"))
                    {
                        string view = dic["View"] as string;
                        if (view == "MergeInteraction")
                            return false;
                        if (view == "MergeContact")
                            return false;
                    }
                }
                return true;

            }
        }

        /// <summary>
        /// Set to true by the search methods below and not reset in this class; they record that at
        /// least one simple or advanced search has run in this instance.
        /// </summary>
        bool _AlreadySimpleSearch = false;
        bool _AlreadyAdvancedSearch = false;
        public bool AlreadySimpleSearch
        {
            get { return _AlreadySimpleSearch; }
            protected set { _AlreadySimpleSearch = value; }
        }
        public bool AlreadyAdvancedSearch
        {
            get { return _AlreadyAdvancedSearch; }
            protected set { _AlreadyAdvancedSearch = value; }
        }

        /// <summary>
        /// Used as TargetId on most published GenericViewEvent messages, so listeners can tell
        /// which sub room a directory event belongs to.
        /// </summary>
        private string subRoom = null;
        public string SubRoom
        {
            get { return subRoom; }
            set { subRoom = value; }
        }

        /// <summary>
        /// Container view whose PanelOrientation is read and written through the PanelOrientation
        /// property below.
        /// </summary>
        private MainToolbarContainer.IMainToolbarContainerView targetContainer = null;
        public MainToolbarContainer.IMainToolbarContainerView TargetContainer
        {
            get
            {
                return targetContainer;
            }
            set
            {
                targetContainer = value;
            }
        }
        #region IHeaderInfo Members
        /// <summary>
        /// Header's title
        /// </summary>
        public string Header
        {
            get
            {
                // Looks up the dictionary for the current culture on every read and passes the
                // English text as the default value, which is why raising a Header change is
                // enough to relabel the view.
                LanguageDictionary dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                return dico.Translate("Contacts.ContactDirectoryView.HeaderContactDirectory", "Text", "Contact Directory") as string;
            }
        }
        #endregion

        protected string GetContainerType()
        {
            // Returns the View entry of a dictionary Context as a string; null when Context is not
            // a dictionary or the entry is not a string. GetAlerSection switches on this value.
            string TypeContainer = null;
            IDictionary<string, object> dico = Context as IDictionary<string, object>;
            if (dico != null)
                TypeContainer = dico.TryGetValue("View") as string;
            return TypeContainer;
        }

        /// <summary>
        /// Get the alerts section for the managed message
        /// </summary>
        public string GetAlerSection()
        {
            // Picks the alert section from the container type, using the directory section for an
            // unknown or missing View; SearchContact uses a literal name rather than a
            // ContactAlertSection member. When Context also carries a Case, the case id is
            // appended so alerts stay within that case: View MergeContact with a case whose CaseId
            // is 42 yields the MergeContact section followed by _42.
            string section = ContactAlertSection.ContactDirectory;
            switch (GetContainerType())
            {
                case "MergeContact":
                    section = ContactAlertSection.MergeContact; break;
                case "SearchContact":
                    section = "SearchContact"; break;
                case "MergeInteraction":
                    section = ContactAlertSection.MergeInteraction; break;
                default:
                    section = ContactAlertSection.ContactDirectory; break;
            }

            IDictionary<string, object> dico = Context as IDictionary<string, object>;
            if (dico != null)
            {
                ICase _case = dico.TryGetValue("Case") as ICase;
                if (_case != null)
                {
                    section = string.Format("{0}_{1}", section, _case.CaseId);
                }
            }

            return section;
        }
        /// <summary>
        /// String Value To Search
        /// </summary>
        private string valueToSearch;
        /// <summary>
        /// Rows per page sent with every paged search; 10 unless a caller changes it.
        /// </summary>
        public int PageMaxSize { get; set; }

        public bool ContactCount { get; set; }

        /// <summary>
        /// Last Request Search
        /// </summary>
        public TypeRequest LastRequestSearch { get; private set; }
        /// <summary>
        /// Value To Search -> Simple Search
        /// </summary>
        public string ValueToSearch
        {
            get
            {
                return valueToSearch;
            }
            set
            {
                // Assigning any value, even the same one, switches back to simple search:
                // LastRequestSearch becomes SimpleSearch and advanced mode is cleared, while
                // BuildContactSearchCriteriaList does the opposite.
                bAdvancedMode = false;
                valueToSearch = value;
                LastRequestSearch = TypeRequest.SimpleSearch;
            }
        }

        /// <summary>
        /// Built by BuildContactSearchCriteriaList and sent as is by both advanced search methods;
        /// it stays null until that method has run once.
        /// </summary>
        public List<IContactsearchCriteria> SearchCriteriaList { get; private set; }
        /// <summary>
        /// True after BuildContactSearchCriteriaList when every row had an empty value and the list
        /// therefore holds no criteria.
        /// </summary>
        public bool EmptySearchCriteriaList { get; private set; }

        string text = "";
        public string Text
        {
            get { return text; }
            set
            {
                // Notifies only on a real change, so rebinding the same string raises nothing.
                if (text != value)
                {
                    text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        public Dictionary<string, object> hashTask = new Dictionary<string, object>();

        public IContactDirectoryView View
        {
            get; set;
        }
        string selectedContactId = null;
        public string SelectedContactId
        {
            get
            {
                return selectedContactId;
            }
            set
            {
                // Same change guard as Text; setting the selection starts no request, it only
                // raises SelectedContactId.
                if (selectedContactId != value)
                {
                    selectedContactId = value;
                    OnPropertyChanged("SelectedContactId");
                }
            }
        }
        public string ToolTipSplitFirstHeaderButtonContact
        {
            get
            {
                // Each tooltip and name property below translates on every read from the current
                // dictionary, using its English text as the default value; the ToolTip and Name
                // targets of one key give two separate strings for the same control.
                string tooltip = (string)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.SplitButtonContactTooltipActionOnThisContactMenu", "ToolTip", "Action on this contact");
                return tooltip;
            }
        }
        public string AutomationNameSplitFirstHeaderButtonContact
        {
            get
            {
                // Same key as the tooltip above but the Name target, read for the automation name.
                string name = (string)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.SplitButtonContactTooltipActionOnThisContactMenu", "Name", "Actions for this contact (default)");
                return name;
            }
        }
        public string ToolTipSplitButtonSmsContact
        {
            get
            {
                string tooltip = (string)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.SplitButtonContactTooltipActionSmsMenu", "ToolTip", "=Select a phone number to create a new SMS to this contact");
                return tooltip;
            }
        }
        public string ToolTipSplitButtonEmailContact
        {
            get
            {
                string tooltip = (string)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.SplitButtonContactTooltipActionEmailMenu", "ToolTip", "Select an e-mail address to create a new e-mail to this contact");
                return tooltip;
            }
        }
        public string ToolTipSplitButtonPhoneContact
        {
            get
            {
                string tooltip = (string)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.SplitButtonContactTooltipActionPhoneMenu", "ToolTip", "Select a phone number to call this contact");
                return tooltip;
            }
        }

        public string ToolTipButtonDelete
        {
            get
            {
                string tooltip = (string)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.TooltipButtonPutThisValueAtBlank", "ToolTip", "Erase this value");
                return tooltip;
            }
        }

        public string TooltipButtonSwitchToModeList
        {
            get
            {
                string tooltip = (string)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.TooltipButtonSwitchToModeList", "ToolTip", "Switch to list mode");
                return tooltip;
            }
        }
        public string TooltipButtonSwitchToModeGrid
        {
            get
            {
                string tooltip = (string)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.TooltipButtonSwitchToModeGrid", "ToolTip", "Switch to grid mode");
                return tooltip;
            }
        }
        public string TooltipButtonSuppressFieldInformation
        {
            get
            {
                string tooltip = (string)LanguageDictionary.Current.Translate("Contacts.ContactAdvancedSearch.TooltipButtonSuppressFieldInformation", "ToolTip", "Suppress this field information");
                return tooltip;
            }
        }
        public string TooltipConditionField
        {
            get
            {
                string tooltip = (string)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.TooltipConditionField", "ToolTip", "Choose the conditionnal field");
                return tooltip;
            }
        }
        public string PropertiesNameConditionField
        {
            get
            {
                // Shares the TooltipConditionField key with the property above and reads its Name
                // target instead of ToolTip.
                string tooltip = (string)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.TooltipConditionField", "Name", "Choose the conditionnal field");
                return tooltip;
            }
        }

        public string TooltipConditionComparator
        {
            get
            {
                string tooltip = (string)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.TooltipConditionComparator", "ToolTip", "Choice comparator to this condition");
                return tooltip;
            }
        }
        public string PropertiesNameConditionComparator
        {
            get
            {
                // Shares the TooltipConditionComparator key and reads its Name target.
                string tooltip = (string)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.TooltipConditionComparator", "Name", "Choose the comparator field");
                return tooltip;
            }
        }
        public string TooltipEditSearchAdvanced
        {
            get
            {
                string tooltip = (string)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.TooltipEditSearchAdvanced", "ToolTip", "Enter the word to search");
                return tooltip;
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {

            // Raises the event on the caller's thread without dispatching;
            // contactHandling_PropertyChanged switches to the UI thread before any setter that
            // reaches here runs.
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        public void InitContactAttibutes()
        {
            // Asks the attribute set to load its definitions; the search and reload methods read
            // their field name lists from this same object.
            contactAttributes.LoadContactAttributes();
        }

        public bool StopSearch()
        {
            bool bRes = false;
            // Cancels the search identified by lastRequestReferenceId for this caller and returns
            // the service's answer; without a call it returns false when no search is recorded
            // (null) or the last one finished (0).
            if (lastRequestReferenceId != null && lastRequestReferenceId > 0)
            {
                bRes = contactHandling.CancelRequest(Contacts.General.GestDictionnary.GetCallerId(Context), lastRequestReferenceId);
            }
            return bRes;
        }
        bool isListModeAvailable;
        public bool IsListModeAvailable
        {
            get
            {
                return isListModeAvailable;
            }
            set
            {
                if (value != isListModeAvailable)
                {
                    isListModeAvailable = value;
                    OnPropertyChanged("IsListModeAvailable");
                }
            }
        }
        IndexPropertyValue indexUCSContact;
        public IndexPropertyValue IndexUCSContact
        {
            get
            {
                return indexUCSContact;
            }
            private set
            {
                // Only ResfreshIndexContact assigns this; the guard keeps repeated refreshes with
                // the same value from notifying.
                if (value != indexUCSContact)
                {
                    indexUCSContact = value;
                    OnPropertyChanged("IndexUCSContact");
                }
            }
        }
        /// <summary>
        /// False (no contact index) hides list mode. True allows it and, when the default directory mode
        /// is 0, switches the view to list view. Any other value leaves IsListModeAvailable as it
        /// was.
        /// </summary>
        private void ResfreshIndexContact()
        {
            if (contactHandling != null)
            {
                IndexUCSContact = contactHandling.IndexContactProperty;
                switch (IndexUCSContact)
                {
                    case IndexPropertyValue.False:
                        IsListModeAvailable = false;
                        break;
                    case IndexPropertyValue.True:
                        IsListModeAvailable = true;
                        // Only the True case can switch the view, and only when the configured
                        // default mode casts to 0. Switching dereferences View, so View must be
                        // set before Initialize or any service change reaches this line.
                        if ((int)ContactsOptions.Default.DirectoryDefaultMode == 0)
                        {
                            View.ModeListView = ModeListView.ListView;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

		/// <summary>
		/// Sends a quick search for ValueToSearch over the valid directory search attributes;
		/// results go into the given collection for the requested page.
		/// </summary>
		public void QuickSearch( int pageNumber, 
			ObservableCollection<Contacts.IWContact.IIWContact> observableCollectionContactDirectory)
        {
            string valueToSearch = ValueToSearch;

            log.Info("QuickSearch");
            AlreadySimpleSearch = true;

            // An empty or null value is sent as * so the request still has a search term.
            if (string.IsNullOrEmpty(ValueToSearch))
                valueToSearch = "*";

          
			/// Create a Request Response

			contactHandling.SetRequestProperties(ContactsOptions.Default.ContactDirectoryTotalCountAvailable, false);
            // A fresh response object per request carries caller id, target collection, paging and
            // this view model as Context; changes on it reach
            // contactRequestResponse_PropertyChanged.
            IContactRequestResponse contactRequestResponse = container.Resolve<IContactRequestResponse>();
            contactRequestResponse.callerId = General.GestDictionnary.GetCallerId(Context);
            contactRequestResponse.observableCollectionContactDirectory = observableCollectionContactDirectory;
            contactRequestResponse.Context = this;
            contactRequestResponse.pageMaxSize = PageMaxSize;
            contactRequestResponse.pageNumber = pageNumber;
            contactRequestResponse.isFinished = false;
                    
            // Disables the view's commands through EventNotifyPropChanged before the request goes
            // out.
            AllowActionToCommandContactDirectory(false);
            // Attached before the service call so ErrorMessage, referenceId and isFinished changes
            // made during the call are not missed.
            contactRequestResponse.PropertyChanged += contactRequestResponse_PropertyChanged;
            /// Invoke Contact Handling for call Contact Library
			string[] displayAttributes = contactAttributes.GetValidDirectorySearchAttributesFieldNames();

            contactHandling.QuickSearchContact(valueToSearch, displayAttributes, contactRequestResponse);
            // If the service already finished during the call, the finished response is forwarded
            // to the view at once; otherwise the reference id and scroll id are kept for
            // StopSearch and SearchReleaseCache.
            if (contactRequestResponse.isFinished)
            {
                InfoPropEventArgs iPropEventArgsTemp = new InfoPropEventArgs("isFinished", contactRequestResponse);
                if (EventNotifyPropChanged != null)
                {
                    EventNotifyPropChanged(this, iPropEventArgsTemp);
                    return;
                }
            }
            else
            {
                lastRequestReferenceId = contactRequestResponse.referenceId;
			    scrollId = contactRequestResponse.scrollId;
            }
        }
        /// <summary>
        /// Shared by the three search methods. ErrorMessage is forwarded and then published as an
        /// alert in GetAlerSection; isFinished updates scrollId and clears the reference id;
        /// referenceId records an id assigned after the send returned. Other property names are
        /// ignored.
        /// </summary>
        private void contactRequestResponse_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {


          
            IContactRequestResponse _sender = sender as IContactRequestResponse;
            if (_sender == null) return;
           
            InfoPropEventArgs iPropEventArgs;
            switch (e.PropertyName)
            {
                case "ErrorMessage":
                    {
                        #region ErrorMessage
                        iPropEventArgs = new InfoPropEventArgs(e.PropertyName, _sender.ErrorMessage);
                        if (EventNotifyPropChanged != null)
                        {
                            EventNotifyPropChanged(this, iPropEventArgs);
                        }

                        // An empty message gets the generic FailContactRequest text; a non-empty
                        // one is passed as the parameter of the FailContactRequestDescription
                        // text.
                        if (string.IsNullOrEmpty((string)iPropEventArgs.PropertyValue))
                        {
                            /// Alert Management
                            AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();

                            AlertError alertError = new AlertError(GetAlerSection());
                            alertError.Id = "Contacts.ContactDirectoryView.FailContactRequest";
                            alertError.Target = "Text";
                            alertError.Parameters = new object[] { (string)iPropEventArgs.PropertyValue };
                            alertEvent.Publish(alertError);

                         

                          
                        }
                        else
                        {
                            /// Alert Management
                            AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();

                            AlertError alertError = new AlertError(GetAlerSection());
                            alertError.Id = "Contacts.ContactDirectoryView.FailContactRequestDescription";
                            alertError.Target = "Text";
                            alertError.Parameters = new object[] { (string)iPropEventArgs.PropertyValue };
                            alertEvent.Publish(alertError);
                        }
                        #endregion
                        break;
                    }
                case "isFinished":
                    {
                        #region isFinished
					
                        // scrollId is taken on every isFinished change, finished or not, so the
                        // latest page handle is kept for SearchReleaseCache.
                        scrollId = _sender.scrollId;

                        if (_sender.isFinished)
                        {

                            // 0 rather than null marks a finished search; StopSearch treats both
                            // as nothing to cancel.
                            lastRequestReferenceId = 0;
                        }

                        iPropEventArgs = new InfoPropEventArgs("isFinished", _sender);
                        if (EventNotifyPropChanged != null)
                        {
                            EventNotifyPropChanged(this, iPropEventArgs);
                        }
                        #endregion
                        break;
                    }
                case "referenceId":
                    {
                        // Covers responses whose reference id is assigned after the send call has
                        // returned.
                        lastRequestReferenceId = _sender.referenceId;
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles responses of single-contact requests: attribute reloads, merge, unmerge, delete
        /// and the search after unmerge. Errors are forwarded and alerted with the
        /// ContactInformationView texts. On a true isFinished, the DataSource dictionary, when
        /// present, decides which view event follows: its HistoricMessage entry and
        /// EndHistoricMessage flag, combined with ucsRequestType and ucsRequestTypeSource, select
        /// up to two of the four branches below.
        /// </summary>
        private void contactHandlingResponse_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IContactHandlingResponse _sender = sender as IContactHandlingResponse;
            if (_sender == null) return;
          
            InfoPropEventArgs iPropEventArgs;
            switch (e.PropertyName)
            {
                case "ErrorMessage":
                    {
                        #region ErrorMessage
                        iPropEventArgs = new InfoPropEventArgs(e.PropertyName, _sender.ErrorMessage);
                        if (EventNotifyPropChanged != null)
                        {
                            EventNotifyPropChanged(this, iPropEventArgs);
                        }
                        if (string.IsNullOrEmpty((string)iPropEventArgs.PropertyValue))
                        {
                            /// Alert Management
                            AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();

                            AlertError alertError = new AlertError(GetAlerSection());
                            alertError.Id = "Contacts.ContactInformationView.FailContactRequest";
                            alertError.Target = "Text";
                            alertError.Parameters = new object[] { (string)iPropEventArgs.PropertyValue };
                            alertEvent.Publish(alertError);



                        }
                        else
                        {
                            /// Alert Management
                            AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();

                            AlertError alertError = new AlertError(GetAlerSection());
                            alertError.Id = "Contacts.ContactInformationView.FailContactRequestDescription";
                            alertError.Target = "Text";
                            alertError.Parameters = new object[] { (string)iPropEventArgs.PropertyValue };
                            alertEvent.Publish(alertError);
                        }
                        #endregion
                        break;
                    }
                case "isFinished":
                    {
                        #region isFinished
                        iPropEventArgs = new InfoPropEventArgs(e.PropertyName, _sender.isFinished);

                        // A change of isFinished to false is ignored; only the switch to true does
                        // work.
                        if (iPropEventArgs != null && (bool)iPropEventArgs.PropertyValue == true)
                        {



                            // When a watched request finishes, stop the stopwatch so the delay
                            // check below measures the real answer time. The fallback timer is
                            // stopped only for an answer in time, so it does not publish the cloned
                            // contact once that answer is handled; a late answer leaves it running.
                            if (_sender.Context != null)
                            {
                                TimeoutManagement SwTime = _sender.Context as TimeoutManagement;
                                if (SwTime != null)
                                {
                                    SwTime.Stopwatch.Stop();                            
                                    if (SwTime.Stopwatch.ElapsedMilliseconds <= CoreOptions.Default.ContactUITimeout)
                                    {
                                        SwTime.Timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
                                        SwTime.Timer.Dispose();
                                    }
                                }
                            }

                            // ContextId and SubRoom address every event published below to this
                            // directory instance's context.
                            String ContextId = Contacts.General.GestDictionnary.GetContextId(Context);

                            bool endHistoric = false;
                            object objTemp = null;
                            // DataSource is the actionSource dictionary given to
                            // GetContactAttributes; for merge and delete requests it is a contact
                            // id string, so both values stay unset. EndHistoricMessage counts only
                            // when it is a real bool.
                            if (_sender.DataSource is IDictionary<string, object>)
                            {
                                objTemp = (_sender.DataSource as IDictionary<string, object>).TryGetValue("HistoricMessage");
                                object EndHistoricTemp = (_sender.DataSource as IDictionary<string, object>).TryGetValue("EndHistoricMessage");
                                if (EndHistoricTemp != null)
                                {
                                    if (EndHistoricTemp is bool)
                                    {
                                        endHistoric = (bool)EndHistoricTemp;
                                    }
                                }
                            }
                            // Branch for a finished attribute reload started by merge, unmerge or
                            // the search after unmerge: the contact is added under
                            // ObjectContactToUpdate unless already present, and the whole
                            // dictionary is published as ObjectUpdated. The refresh dictionary
                            // built in MergeContacts has ActionMessage GetContactAttributes and a
                            // HistoricMessage whose own HistoricMessage is MergeContact, so it
                            // lands here.
                            if (_sender.isFinished == true && objTemp != null && _sender.ucsRequestType == RequestType.GetContactAttributes)
                            {
                                if (_sender.ucsRequestTypeSource == RequestType.MergeContact || _sender.ucsRequestTypeSource == RequestType.UnmergeContact || _sender.ucsRequestTypeSource == RequestType.SearchForOneContactToUpdate)
                                {
                                    IDictionary<string, object> DictionnaryHistoric = _sender.DataSource as IDictionary<string, object>;
                                    if (!DictionnaryHistoric.ContainsKey("ObjectContactToUpdate"))
                                    {
                                        DictionnaryHistoric.Add("ObjectContactToUpdate", _sender.contact);
                                    }
                                    aggregator.GetEvent<GenericViewEvent>().Publish(
                                            new GenericEvent()
                                            {
                                                SourceId = "ContactDirectory",
                                                Target = "ContactDirectory",
                                                Context = ContextId,
                                                TargetId = SubRoom,
                                                Action = new GenericAction[] { 
                                                new GenericAction() { Action = "ObjectUpdated", Parameters = new object[] { DictionnaryHistoric } } 
                                            }
                                            });
                                }
                            }
                            if (_sender.isFinished == true && objTemp != null && _sender.ucsRequestType == RequestType.GetContactAttributes && objTemp != null)
                            {
                                // The nested HistoricMessage is read as a string code; when it is
                                // a RequestType, as in merge and unmerge, the cast gives null and
                                // this branch does nothing. Only the two Grid context menu codes
                                // map to an action; any other code leaves sError null.
                                string strCodeMessage = (objTemp as IDictionary<string, object>).TryGetValue("HistoricMessage") as string;
                                if (strCodeMessage != null)
                                {
                                    string sError = null;
                                    switch (strCodeMessage)
                                    {
                                        case "LoadContextMenuMoreActionGrid":
                                            sError = "LoadContextMenuMoreAction";
                                            break;
                                        case "LoadContextMenuActionForThisContactGrid":
                                            sError = "LoadContextMenuActionForThisContact";
                                            break;
                                        default:
                                            break;
                                    }
                                    if (sError != null)
                                    {
                                        if (_sender.Context != null)
                                        {
                                            TimeoutManagement SwTime = _sender.Context as TimeoutManagement;
                                            if (SwTime != null)
                                            {
                                                // Answers that arrive later than ContactUITimeout ms
                                                // are dropped; the fallback timer, left running,
                                                // publishes the cloned contact instead. The
                                                // stopwatch was stopped above, so
                                                // ElapsedMilliseconds is the time from sending the
                                                // request to getting the answer. For example, with a
                                                // timeout of 2000, an answer after 2300 ms is logged
                                                // and ignored; the fallback timer for that request
                                                // was set to 2500 ms.
                                                if (SwTime.Stopwatch.ElapsedMilliseconds>CoreOptions.Default.ContactUITimeout)
                                                {
                                                    if (log.IsDebugEnabled)
                                                    {
                                                        if (_sender.contact != null)
                                                        {
                                                            log.DebugFormat("Request GetContactAttributes is ignored over delay:'{1,8:F3} ms' for {0}",_sender.contact.Id,SwTime.Stopwatch.ElapsedMilliseconds);
                                                        }
                                                        else
                                                        {
                                                            log.DebugFormat("Request GetContactAttributes is ignored over delay:'{1,8:F3} ms' for ?", SwTime.Stopwatch.ElapsedMilliseconds);
                                                        }
                                                    }
                                                    return;
                                                }
                                            }
                                        }
                                        // An answer in time, or one with no TimeoutManagement,
                                        // publishes the mapped context menu action with the
                                        // reloaded contact; the break then leaves the switch, so
                                        // the create and end-of-history branches are skipped.
                                        aggregator.GetEvent<GenericViewEvent>().Publish(
                                        new GenericEvent()
                                        {
                                            SourceId = "ContactDirectory",
                                            Target = "ContactDirectory",
                                            Context = ContextId,
                                            TargetId = SubRoom,
                                            Action = new GenericAction[] { new GenericAction() { Action = sError, 
                                                Parameters = new object[] { _sender.contact
                                                } } }
                                        });
                                        break;
                                    }

                                }

                            }
                            // Branch for a finished CreateContact request, as sent by
                            // UndoMergeContacts for the restored contact: publishes ObjectCreated
                            // with the new id and object, plus SetFocusOnContact when the source
                            // dictionary holds it as a string, such as "false" from
                            // UndoMergeContacts. The break skips the last branch.
                            if (_sender.isFinished == true && objTemp != null && _sender.ucsRequestType == RequestType.CreateContact && objTemp != null)
                            {
                                IDictionary<string, object> ContactCreatedDictionnary = new Dictionary<string, object>() { 
                                    { "ContactIdToCreate", _sender.contact.Id },
                                    { "ObjectContactToCreate", _sender.contact }
                                };
                                string strSetFocusOnContact = (_sender.DataSource as IDictionary<string, object>).TryGetValue("SetFocusOnContact") as string;
                                if (strSetFocusOnContact != null)
                                {
                                    ContactCreatedDictionnary.Add("SetFocusOnContact", strSetFocusOnContact);
                                }

                                aggregator.GetEvent<GenericViewEvent>().Publish(
                                   new GenericEvent()
                                   {
                                       SourceId = "ContactDirectory",
                                       Target = "ContactDirectory",
                                       Context = ContextId,
                                       TargetId = SubRoom,
                                       Action = new GenericAction[] { 
                                            new GenericAction() { Action = "ObjectCreated", 
                                                Parameters = new object[] {  
                                                    ContactCreatedDictionnary
                                                } 
                                            } 
                                        }
                                   });
                                break;
                            }
                            if (_sender != null)
                            {
                                // Last branch: with EndHistoricMessage true and a merge, unmerge
                                // or interaction list request, the finished contact is loaded into
                                // the information and history views through
                                // ShowIIWContactInformation. MergeContacts and the second reload
                                // in UndoMergeContacts both set the flag, so after the first
                                // branch publishes ObjectUpdated the panels show the contact.
                                if (endHistoric)
                                {
                                    if (_sender.ucsRequestTypeSource == RequestType.MergeContact ||
                                    _sender.ucsRequestTypeSource == RequestType.UnmergeContact ||
                                    _sender.ucsRequestType == RequestType.GetInteractionList)
                                    {
                                        ShowIIWContactInformation = _sender.contact;
                                    }
                                }
                            }

                        }
                        #endregion
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Counterpart for interaction requests: errors are alerted in the ContactHistory section
        /// with the ContactHistoryView texts, and a finished response whose source is
        /// GetInteractionList and whose DataSource carries HistoricMessage gets the interaction
        /// added under ObjectInteractionToUpdate and is published as InteractionUpdated.
        /// </summary>
        private void interactionHandlingResponse_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IInteractionHandlingResponse _sender = sender as IInteractionHandlingResponse;
            if (_sender == null) return;
          
            InfoPropEventArgs iPropEventArgs;
            switch (e.PropertyName)
            {
                case "ErrorMessage":
                    {
                        #region ErrorMessage
                        iPropEventArgs = new InfoPropEventArgs(e.PropertyName, _sender.ErrorMessage);
                        if (EventNotifyPropChanged != null)
                        {
                            EventNotifyPropChanged(this, iPropEventArgs);
                        }
                        if (string.IsNullOrEmpty((string)iPropEventArgs.PropertyValue))
                        {
                            /// Alert Management
                            AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();

                            AlertError alertError = new AlertError(ContactAlertSection.ContactHistory);
                            alertError.Id = "Contacts.ContactHistoryView.FailContactRequest";
                            alertError.Target = "Text";
                            alertError.Parameters = new object[] { (string)iPropEventArgs.PropertyValue };
                            alertEvent.Publish(alertError);
                        }
                        else
                        {
                            /// Alert Management
                            AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();

                            AlertError alertError = new AlertError(ContactAlertSection.ContactHistory);
                            alertError.Id = "Contacts.ContactHistoryView.FailContactRequestDescription";
                            alertError.Target = "Text";
                            alertError.Parameters = new object[] { (string)iPropEventArgs.PropertyValue };
                            alertEvent.Publish(alertError);
                        }
                        #endregion
                        break;
                    }
                case "isFinished":
                    {
                        #region isFinished
                        iPropEventArgs = new InfoPropEventArgs(e.PropertyName, _sender.isFinished);
                        if (iPropEventArgs != null && (bool)iPropEventArgs.PropertyValue == true)
                        {
                            if (_sender != null)
                            {

                                String ContextId = General.GestDictionnary.GetContextId(Context);

                                bool endHistoric = false;
                                object objTemp = null;
                                if (_sender.DataSource is IDictionary<string, object>)
                                {
                                    objTemp = (_sender.DataSource as IDictionary<string, object>).TryGetValue("HistoricMessage");
                                    object EndHistoricTemp = (_sender.DataSource as IDictionary<string, object>).TryGetValue("EndHistoricMessage");
                                    if (EndHistoricTemp != null)
                                    {
                                        if (EndHistoricTemp is bool)
                                        {
                                            endHistoric = (bool)EndHistoricTemp;
                                        }
                                    }
                                }

                                if (_sender.isFinished == true && objTemp != null && _sender.ucsRequestTypeSource == RequestType.GetInteractionList)
                                {
                                    IDictionary<string, object> DictionnaryHistoric = _sender.DataSource as IDictionary<string, object>;
                                    // Dictionary.Add throws when ObjectInteractionToUpdate is
                                    // already present, so one DataSource dictionary can go through
                                    // this branch only once.
                                    DictionnaryHistoric.Add("ObjectInteractionToUpdate", _sender.interaction);
                                    aggregator.GetEvent<GenericViewEvent>().Publish(
                                            new GenericEvent()
                                            {
                                                SourceId = "ContactDirectory",
                                                Target = "ContactDirectory",
                                                Context = ContextId,
                                                TargetId = SubRoom,
                                                Action = new GenericAction[] { 
                                                new GenericAction() { Action = "InteractionUpdated", Parameters = new object[] { DictionnaryHistoric } } 
                                            }
                                            });



                                }
                            }
                        }
                        #endregion
                        break;
                    }
                default:
                    break;
            }
        }

		protected void AllowActionToCommandContactDirectory(bool Enabled)
		{
			// Raises allowActionToCommand with the flag so the view can enable or disable its
			// commands; the search methods call it with false just before sending.
			InfoPropEventArgs iPropEventArgs = new InfoPropEventArgs("allowActionToCommand", Enabled);
			if (EventNotifyPropChanged != null)
			{
				EventNotifyPropChanged(this, iPropEventArgs);
			}
		}

        /// <summary>
        /// Builds the column list sent with paged searches: SmsNumber is replaced by PhoneNumber
        /// and repeats are dropped, keeping first-seen order. Example: FirstName, SmsNumber,
        /// PhoneNumber, LastName gives FirstName, PhoneNumber, LastName. An empty input gives an
        /// empty array.
        /// </summary>
        protected string[] ExtractSmsNumber(string[] DirectoryDisplayedColumns)
        {
            List<string> lSmsNumber = new List<string>();
            for (int i = 0; i < DirectoryDisplayedColumns.Length; ++i)
            {
                string sColumns = DirectoryDisplayedColumns[i];

                if (sColumns == "SmsNumber") sColumns = "PhoneNumber";
                if (!lSmsNumber.Contains(sColumns)) lSmsNumber.Add(sColumns);
            }

            string[] SmsNumber = new string[lSmsNumber.Count];
            int iCount = 0;
            foreach (string s in lSmsNumber)
            {
                SmsNumber[iCount++] = s;
            }
            return SmsNumber;
        }

        /// <summary>
        /// Paged, sortable form of the simple search: same * rule for an empty value, but it goes
        /// through GetContactList with the sort settings and the SMS-adjusted displayed columns in
        /// addition to the search attributes. It does not check for a synchronous finish; it keeps
        /// the reference id when the send succeeds.
        /// </summary>
        public void SearchBasic(int pageNumber, string sortAttribute, bool sortAscending, ObservableCollection<Contacts.IWContact.IIWContact> observableCollectionContactDirectory)
        {
            log.Info("SearchBasic");
            AlreadySimpleSearch = true;
            string valueToSearch = ValueToSearch;
            if (string.IsNullOrEmpty(valueToSearch))
                valueToSearch = "*";
            contactHandling.SetRequestProperties(ContactsOptions.Default.ContactDirectoryTotalCountAvailable, false);
            IContactRequestResponse contactRequestResponse = container.Resolve<IContactRequestResponse>();
            contactRequestResponse.PropertyChanged += contactRequestResponse_PropertyChanged;
            contactRequestResponse.callerId = General.GestDictionnary.GetCallerId(Context);
            contactRequestResponse.observableCollectionContactDirectory = observableCollectionContactDirectory;
            contactRequestResponse.pageMaxSize = PageMaxSize;
            contactRequestResponse.pageNumber = pageNumber;
            contactRequestResponse.isFinished = false;
            AllowActionToCommandContactDirectory(false);
            contactRequestResponse.Context = this;

            
            String[] SmsNumber = ExtractSmsNumber(contactAttributes.GetValidDirectoryDisplayedColumnsFieldNames());
            String[] displayAttributes = contactAttributes.GetValidDirectorySearchAttributesFieldNames();


            bool bRes = contactHandling.GetContactList(
                sortAttribute,
                sortAscending,
                valueToSearch,
							   displayAttributes, SmsNumber,
                contactRequestResponse);
            if (bRes)
            {
                lastRequestReferenceId = contactRequestResponse.referenceId;
            }
            else
            {
               
                // A failed send leaves no reference id; the response is marked finished instead.
                contactRequestResponse.isFinished = true;
            }
        }
        public bool EndSearch()
        {
            return true;
        }

        /// <summary>
        /// Turns the advanced search rows into criteria, keeping only rows with a non-empty value;
        /// every kept criterion gets the same combine mode, Or unless matchAllConditions is true.
        /// Example: three rows with one empty value give two criteria and EmptySearchCriteriaList
        /// false; three empty rows give an empty list and true. Each call replaces the earlier
        /// list.
        /// </summary>
        public void BuildContactSearchCriteriaList(ObservableCollection<IAdvancedSearchContact> advancedSearchCriteria, bool matchAllConditions, bool isSQL)
        { 
            bAdvancedMode = true;
            EmptySearchCriteriaList = true;
            SearchCriteriaList = new List<IContactsearchCriteria>();


            foreach (IAdvancedSearchContact advancedSearchContactTemp in advancedSearchCriteria)
            {
                if (!string.IsNullOrEmpty(advancedSearchContactTemp.ValueField))
                {
                    if (EmptySearchCriteriaList) EmptySearchCriteriaList = false;

                    IContactsearchCriteria oContactsearchCriteria = container.Resolve<IContactsearchCriteria>();
                    SearchCriteriaCombine searchCriteria;
                    if (matchAllConditions == false) 
                    {
                        searchCriteria = SearchCriteriaCombine.Or;
                    }
                    else
                    {
                        searchCriteria = SearchCriteriaCombine.And;
                    }
                    oContactsearchCriteria.Init(advancedSearchContactTemp.NameField.Selection.FieldName, advancedSearchContactTemp.ValueField, advancedSearchContactTemp.Comparator.Selection.FieldName, searchCriteria, isSQL);

                    oContactsearchCriteria.field = advancedSearchContactTemp.NameField.Selection.FieldName;
                    SearchCriteriaList.Add(oContactsearchCriteria);
                }
            }
            // Set after the list is built, so LastRequestSearch and SearchCriteriaList describe
            // the same advanced search.
            LastRequestSearch = TypeRequest.AdvancedSearch;

        }

        /// <summary>
        /// Sends SearchCriteriaList as a quick advanced search, so BuildContactSearchCriteriaList
        /// must have run first. A synchronous finish is forwarded to the view before the result
        /// flag is checked; on failure only an error is logged and no reference id is kept.
        /// </summary>
        public void QuickSearchAdvancedMode( int pageNumber, String sortAttribute, bool sortAscending, ObservableCollection<IIWContact> observableCollectionContactDirectory)
        {
            log.Info("QuickSearchAdvancedMode");
            AlreadyAdvancedSearch = true;

            contactHandling.SetRequestProperties(ContactsOptions.Default.ContactDirectoryTotalCountAvailable, false);
            IContactRequestResponse contactRequestResponse = container.Resolve<IContactRequestResponse>();
            
            contactRequestResponse.PropertyChanged += contactRequestResponse_PropertyChanged;
            contactRequestResponse.callerId = General.GestDictionnary.GetCallerId(Context);
            contactRequestResponse.observableCollectionContactDirectory = observableCollectionContactDirectory;
            contactRequestResponse.pageNumber = pageNumber;
            contactRequestResponse.pageMaxSize = PageMaxSize;
            contactRequestResponse.isFinished = false;
            AllowActionToCommandContactDirectory(false);

            bool bRes = contactHandling.QuickSearchContactAdvanced(SearchCriteriaList, contactRequestResponse);
            if (contactRequestResponse.isFinished)
            {
                InfoPropEventArgs iPropEventArgsTemp = new InfoPropEventArgs("isFinished", contactRequestResponse);
                if (EventNotifyPropChanged != null)
                {
                    EventNotifyPropChanged(this, iPropEventArgsTemp);
                }
            }

            if (!bRes) 
            {
                log.Error("Error Call QuickSearchAdvanced");
                return;
            }
            lastRequestReferenceId = contactRequestResponse.referenceId;
        }



        /// <summary>
        /// Paged, sortable advanced search over SearchCriteriaList with the SMS-adjusted displayed
        /// columns; success keeps the reference id, failure logs and marks the response finished.
        /// </summary>
        public void SearchAdvancedMode(int pageNumber, string sortAttribute, bool sortAscending,
			ObservableCollection<IIWContact> observableCollectionContactDirectory)
        {
            log.Info("SearchAdvancedMode");
            AlreadyAdvancedSearch = true;

            contactHandling.SetRequestProperties(ContactsOptions.Default.ContactDirectoryTotalCountAvailable, false);
            IContactRequestResponse contactRequestResponse = container.Resolve<IContactRequestResponse>();
            contactRequestResponse.PropertyChanged += contactRequestResponse_PropertyChanged;
            contactRequestResponse.callerId = General.GestDictionnary.GetCallerId(Context);
            contactRequestResponse.observableCollectionContactDirectory = observableCollectionContactDirectory;
            contactRequestResponse.pageMaxSize = PageMaxSize;
            contactRequestResponse.pageNumber = pageNumber;
            contactRequestResponse.isFinished = false;
            AllowActionToCommandContactDirectory(false);

            String[] SmsNumber = ExtractSmsNumber(contactAttributes.GetValidDirectoryDisplayedColumnsFieldNames());
            
            bool bRes = contactHandling.GetContactListAdvanced(
                sortAttribute, sortAscending,
                SearchCriteriaList, 
                			 SmsNumber,
                contactRequestResponse);

            if (bRes)
            {
                lastRequestReferenceId = contactRequestResponse.referenceId;
            }
            else
            {
                log.Error("Error in Call GetContactListAdvanced");
                contactRequestResponse.isFinished = true;
            }
        }
        /// <summary>
        /// Asks the service to release the paged result identified by the scrollId last stored by
        /// QuickSearch or the search handler. No PropertyChanged handler is attached to this
        /// response, so its completion and errors do not reach the view; a failed send is only
        /// logged.
        /// </summary>
        public void SearchReleaseCache(ObservableCollection<IIWContact> observableCollectionContactDirectory)
        {
            log.Info("SearchRelease");

            IContactRequestResponse contactRequestResponse = container.Resolve<IContactRequestResponse>();


            contactRequestResponse.callerId = General.GestDictionnary.GetCallerId(Context);
            contactRequestResponse.observableCollectionContactDirectory = observableCollectionContactDirectory;
			
		
            contactRequestResponse.scrollId = scrollId;
            contactRequestResponse.isFinished = false;
            AllowActionToCommandContactDirectory(false);
            
            bool bRes = contactHandling.GetContactListReleaseCache(contactRequestResponse);
           
            if (!bRes) 
            {
                log.Error("Error Call GetContactListRelease");
            }
        }

        public  void QuickSearchRelease()
        {
            string sCallerId = General.GestDictionnary.GetCallerId(Context);
            // Releases the quick search result held for this caller id; no response object or
            // scroll id is involved.
            contactHandling.QuickSearchContactReleaseCache(sCallerId);
        }

        #region MainToolbarContainerView interactions
        public Orientation PanelOrientation
        {
            // Reads through to TargetContainer and falls back to Vertical when there is no
            // container or view manager.
            get
            {
                if (viewManager != null)
                {
                    if (TargetContainer != null)
                    {
                        return TargetContainer.PanelOrientation;
                    }
                }
                return Orientation.Vertical;
            }
            set
            {
                // Without a view manager the setter does nothing; with one it notifies even when
                // no container received the value.
                if ((viewManager!=null))
                {
                    if (TargetContainer != null)
                    {
                        TargetContainer.PanelOrientation = value;
                    }

                    OnPropertyChanged("PanelOrientation");
                }
            }
        }
        private Visibility showContactInformation = Visibility.Collapsed;
        public Visibility ShowContactInformation
        {
            get
            {
                return showContactInformation;
            }
            set
            {
                
                // Every assignment, even of the current value, publishes ShowHidePanelRight to the
                // container view with the new visibility before notifying the binding.
                showContactInformation = value;
                string ContextId = General.GestDictionnary.GetContextId(Context);

                aggregator.GetEvent<GenericViewEvent>().Publish(
                       new GenericEvent()
                       {
                           SourceId = "ContactDirectory",
                           Target = "ContainerView",
                           Context = ContextId,
                           TargetId = SubRoom,
                           Action = new GenericAction[] { new GenericAction() { Action = "ShowHidePanelRight", Parameters = new object[] { value } } }
                       });
                OnPropertyChanged("ShowContactInformation");
            }
        }
        #endregion

        /// <summary>
        /// Blocking lookup of name, phone and e-mail data for one contact. A leading ucs is cut
        /// from the id before the request, so ucs1234 is sent as 1234. Returns null when there is
        /// no service, the connection is closed or the request fails.
        /// </summary>
        public ObservableCollection<IDataContact> GetPrimaryMediaSynchron(IIWContact contact)
        {
            ObservableCollection<IDataContact> iwContact = null;
            if (contactHandling != null)
            {
                if (contactHandling.isUCSConnectionOpened())
                {
                    log.Info("GetContactAttributesSynchronous");

                    string ContactId = contact.Id.ToString();
                    if (contact.Id.StartsWith("ucs"))
                    {
                        ContactId =ContactId.Remove(0, 3);
                    }


                    IContactHandlingResponse contactHanlingResponse = container.Resolve<IContactHandlingResponse>();
                    string[] displayedAttributes = new string[] { "FirstName", "LastName", "PhoneNumber", "EmailAddress" };
                    // A fresh contact from the container carries the stripped id and receives the
                    // result, so the caller's contact is only read.
                    IIWContact contactTemp = container.Resolve<IIWContact>();
                    contactTemp.Id = ContactId;
                    contactHanlingResponse.contact = contactTemp;
                    bool bRes = contactHandling.GetContactAttributesSynchronous(
                        displayedAttributes,
                        contactHanlingResponse);
                    if (bRes)
                    {
                        iwContact = contactTemp.ListDataContact;
                    }
                }
            }
            return iwContact;
        }//fn GetPrimaryMediaSynchron


        public IIWContact ShowIIWContactInformation
        {
            // The getter only asks the view manager for the toolbar container view in the
            // worksheet region and always returns null.
            get
            {
                if(viewManager!=null)
                viewManager.GetViewInRegion(this, "ToolbarWorksheetRegion", "MainToolbarContainerView");
                return null;
            }
            set
            {
                // A contact is loaded into the information and history views; null clears both.
                // Nothing is published without a view manager.
                if (viewManager != null)
                {
                   

                  
                        String ContextId = General.GestDictionnary.GetContextId(Context);

                        if (value != null)
                        {


                            aggregator.GetEvent<GenericViewEvent>().Publish(
                                      new GenericEvent()
                                      {
                                          SourceId = "ContactDirectory",
                                          Target = "ContactInformation",
                                          Context = ContextId,
                                          TargetId = subRoom,
                                          Action = new GenericAction[] { 
                                            new GenericAction() { Action = "LoadInformationView", Parameters = new object[] { value } } 
                                        }
                                      });
                           
                            aggregator.GetEvent<GenericViewEvent>().Publish(
                                new GenericEvent()
                                {
                                    SourceId = "ContactDirectory",
                                    Target = "ContactHistory",
                                    Context = ContextId,
									TargetId = subRoom,
                                    Action = new GenericAction[] { 
                                            new GenericAction() { Action = "LoadHistoryView", Parameters = new object[] { value } } 
                                        }
                                });
                        }
                        else
                        {
                            aggregator.GetEvent<GenericViewEvent>().Publish(
                                           new GenericEvent()
                                           {
                                               SourceId = "ContactDirectory",
                                               Target = "ContactInformation",
                                               Context = ContextId,
                                               TargetId = subRoom,
                                               Action = new GenericAction[] { 
                                            new GenericAction() { Action = "ClearInformationView" } 
                                        }
                                           });
                            aggregator.GetEvent<GenericViewEvent>().Publish(
                                new GenericEvent()
                                {
                                    SourceId = "ContactDirectory",
                                    Target = "ContactHistory",
                                    Context = ContextId,
									TargetId = subRoom,
                                    Action = new GenericAction[] { 
                                            new GenericAction() { Action = "ClearHistoryView" } 
                                        }
                                });
                        }

                      
                   
                  
                }
            }
        }
		public void ShowNewContactInformation()
		{
			// Opens an empty contact form in the information view and sends LoadHistoryView
			// without a contact parameter.
			if (viewManager != null)
			{



				String ContextId = General.GestDictionnary.GetContextId(Context);


				aggregator.GetEvent<GenericViewEvent>().Publish(
						  new GenericEvent()
						  {
							  SourceId = "ContactDirectory",
							  Target = "ContactInformation",
							  Context = ContextId,
							  TargetId = subRoom,
							  Action = new GenericAction[] { 
                                            new GenericAction() { Action = "CreateNewContact" } 
                                        }
						  });


				aggregator.GetEvent<GenericViewEvent>().Publish(
					new GenericEvent()
					{
						SourceId = "ContactDirectory",
						Target = "ContactHistory",
						Context = ContextId,
						TargetId = subRoom,
						Action = new GenericAction[] { 
                                            new GenericAction() { Action = "LoadHistoryView" } 
                                        }
					});


			}
		}

        #region Error View Management
        private ILastAlertErrorViewModel errorViewModel;
        public ILastAlertErrorViewModel LastAlertErrorViewModel
        {
            get
            {
                return errorViewModel;
            }
            // The assigned alert view model is marked closed, so the value must not be null.
            // GetContactAttributes and SearchForOneContactToUpdateAfterUnmerge use its
            // AlertSection, when set, for their failure alerts.
            set
            {


                errorViewModel = value;
                errorViewModel.IsClosedAlert = true;
            }
        }
        #endregion

        #region GraphicContact interactions
        /// <summary>
        /// Injected through the constructor and used only by the call, SMS and e-mail actions.
        /// </summary>
        IRoutingBasedManager routingBasedManager = null;
        IAgent agent = null;
        /// <summary>
        /// Records the number as the contact's default phone media first, even if the call is then
        /// refused. Without a first voice media on the agent an alert is published and false
        /// returned.
        /// </summary>
        public bool MakeCall(IGraphicContact contact, string phoneNumber, UIElement control)
        {
            if (contact == null)
                return false;

            contact.SetNewDefaultMedia(phoneNumber, eMedia.PhoneCall);


            if (agent.FirstMediaVoice == null)
            {
				AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();
				AlertError alertError = new AlertError(ContactAlertSection.ContactDirectory);

                alertError.Id = "RoutingBased.ActionFailed.AgentStatPlace.MakeCall";
                alertError.Target = "Text";
                alertError.Parameters = new object[] { phoneNumber };
                alertEvent.Publish(alertError);
                log.ErrorFormat("Error no available media to MakeCall to {0}", phoneNumber);
                return false;
            }


            IRoutingBasedTargetObject routingBasedTargetObject = container.Resolve<IRoutingBasedTargetObject>();

            // Parameters for the routing manager: the media to use, the contact id as target and
            // recent index, the agent's employee id as owner, and the number as destination and
            // value.
            IDictionary<string, object> routingBasedParameters = new Dictionary<string, object>();
            routingBasedParameters.Add("CommandParameter", agent.FirstMediaVoice);
            routingBasedParameters.Add("TargetId", contact.Id);
            routingBasedParameters.Add("OwnerId", agent.ConfPerson.EmployeeID);
            routingBasedParameters.Add("Destination", phoneNumber);
            routingBasedParameters.Add("TargetValue", phoneNumber);
            string sRecentIndexTemp = contact.Id;
            routingBasedParameters.Add("RecentIndex", sRecentIndexTemp);

            bool bRes = routingBasedManager.RequestToDo("MakeCall",
                RoutingBasedTarget.NodeContactSelectedPhoneNumber,
                routingBasedParameters);
            /// Control if a command should be executed
            if (bRes && routingBasedParameters.ContainsKey("RoutingBaseCommand"))
            {
                // RequestToDo can leave a command chain and its parameters in the same dictionary;
                // when it does, the chain runs asynchronously against the given control and the
                // method reports true.
                IChainOfCommand chainOfCommandInvoked = routingBasedParameters["RoutingBaseCommand"] as IChainOfCommand;
                if (chainOfCommandInvoked != null)
                {
                    Dictionary<string, object> paramCommandInvoked =
                    routingBasedParameters["RoutingBaseCommandParameters"] as Dictionary<string, object>;
                    WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommandInvoked, paramCommandInvoked, control);
                    return true;
                }
            }
            return bRes;
        }

        /// <summary>
        /// Same flow as MakeCall, but the media is the sms media of the first bundle the agent
        /// reports as available for sms; when no bundle or no sms media is found an alert is
        /// published and false returned. The routing action is CreateNewOutboundPageSms.
        /// </summary>
        public bool MakeSms(IGraphicContact contact, string phoneNumber, UIElement control)
        {
            if (contact == null)
                return false;


            contact.SetNewDefaultMedia(phoneNumber, eMedia.PhoneCall);

            IMedia media = null;
            IList<IMedia> listBundle = (IList<IMedia>)agent.GetAvailableMedia("sms");
            if (listBundle != null &&
              listBundle.Count > 0)
            {
                IMediaBundle mediaBundle = listBundle[0] as IMediaBundle;
                if (mediaBundle != null)
                {
                    media = mediaBundle.GetMedia("sms");
                }
            }
            if (media == null)
            {
                AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();
                AlertError alertError = new AlertError(ContactAlertSection.ContactDirectory);
                alertError.Id = "RoutingBased.ActionFailed.AgentStatPlace.MakeCall";
                alertError.Target = "Text";
                alertError.Parameters = new object[] { phoneNumber };
                alertEvent.Publish(alertError);

                log.ErrorFormat("Error no available media to New SMS to {0}", phoneNumber);
                return false;
            }


            IRoutingBasedTargetObject routingBasedTargetObject = container.Resolve<IRoutingBasedTargetObject>();

            IDictionary<string, object> routingBasedParameters = new Dictionary<string, object>();
            routingBasedParameters.Add("CommandParameter", media);
            routingBasedParameters.Add("TargetId", contact.Id);
            routingBasedParameters.Add("OwnerId", agent.ConfPerson.EmployeeID);
            routingBasedParameters.Add("Destination", phoneNumber);
            routingBasedParameters.Add("TargetValue", phoneNumber);
            string sRecentIndexTemp = contact.Id;
            routingBasedParameters.Add("RecentIndex", sRecentIndexTemp);

            bool bRes = routingBasedManager.RequestToDo("CreateNewOutboundPageSms", RoutingBasedTarget.NodeContactSelectedPhoneNumber, routingBasedParameters);
            /// Control if a command should be executed
            if (bRes && routingBasedParameters.ContainsKey("RoutingBaseCommand"))
            {
                IChainOfCommand chainOfCommandInvoked = routingBasedParameters["RoutingBaseCommand"] as IChainOfCommand;
                if (chainOfCommandInvoked != null)
                {
                    Dictionary<string, object> paramCommandInvoked =
                    routingBasedParameters["RoutingBaseCommandParameters"] as Dictionary<string, object>;
                    WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommandInvoked, paramCommandInvoked, control);

                    return true;
                }
            }
            return bRes;
        }

        /// <summary>
        /// Three checks run in order, each with its own alert and a false result: the agent has
        /// e-mail capacity, the agent has a first e-mail media, and the address passes
        /// MediaInfo.IsStringValidEmailAddress. The last one publishes a warning in GetAlerSection
        /// rather than an error in the directory section.
        /// </summary>
        public bool CreateNewOutboundEmail(IGraphicContact contact, string emailAddress, UIElement control)
        {
            if (contact == null)
                return false;

            contact.SetNewDefaultMedia(emailAddress, eMedia.Email);

            if (!agent.HasMediaCapacity("email"))
            {
                AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();
                AlertError alertError = new AlertError(ContactAlertSection.ContactDirectory);
                alertError.Id = "RoutingBased.ActionFailed.AgentStatPlace.CreateNewOutboundEmail";
                alertError.Target = "Text";
                alertError.Parameters = new object[] { emailAddress };
                alertEvent.Publish(alertError);

                log.ErrorFormat("Error no available media to CreateNewOutboundEmail to {0}", emailAddress);
                return false;
            }
            if (agent.FirstMediaEmail == null)
            {
                AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();
                AlertError alertError = new AlertError(ContactAlertSection.ContactDirectory);
                alertError.Id = "RoutingBased.ActionFailed.AgentStatPlace.CreateNewOutboundEmail";
                alertError.Target = "Text";
                alertError.Parameters = new object[] { emailAddress };
                alertEvent.Publish(alertError);

                log.ErrorFormat("Error no available media to CreateNewOutboundEmail to {0}", emailAddress);
                return false;
            }
            if (!MediaInfo.IsStringValidEmailAddress(emailAddress))
            {
                AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();
                AlertWarning alertError = new AlertWarning(GetAlerSection());
                alertError.Id = "Warning.NewEmailActionAborted.WrongEmailAddressFormat";
                alertError.Target = "Text";
                alertError.Parameters = new object[] { emailAddress };
                alertEvent.Publish(alertError);

                log.ErrorFormat("Error wrong formatted address to CreateNewOutboundEmail to '{0}'", emailAddress);
                return false;
            }

            IRoutingBasedTargetObject routingBasedTargetObject = container.Resolve<IRoutingBasedTargetObject>();

            IDictionary<string, object> routingBasedParameters = new Dictionary<string, object>();
            routingBasedParameters.Add("CommandParameter", agent.FirstMediaEmail);
            routingBasedParameters.Add("TargetId", contact.Id);
            // For e-mail the owner is the agent's e-mail address rather than the employee id, and
            // no TargetValue is sent.
            routingBasedParameters.Add("OwnerId", agent.ConfPerson.EmailAddress);
            routingBasedParameters.Add("Destination", emailAddress);
            string sRecentIndexTemp = contact.Id;
            routingBasedParameters.Add("RecentIndex", sRecentIndexTemp);

            bool bRes = routingBasedManager.RequestToDo("CreateNewOutboundEmail", RoutingBasedTarget.NodeContactSelectedPhoneNumber, routingBasedParameters);
            /// Control if a command should be executed
            if (bRes && routingBasedParameters.ContainsKey("RoutingBaseCommand"))
            {
                IChainOfCommand chainOfCommandInvoked = routingBasedParameters["RoutingBaseCommand"] as IChainOfCommand;
                if (chainOfCommandInvoked != null)
                {
                    Dictionary<string, object> paramCommandInvoked =
                        routingBasedParameters["RoutingBaseCommandParameters"] as Dictionary<string, object>;
                    WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommandInvoked, paramCommandInvoked, control);
                    return true;
                }
            }
            return bRes;
        }

        public void checkUCSConnection()
        {
            // Publishes UCSConnectionOn to the directory with the connection state on every call;
            // the alert with the translated no-connection text is added only when the connection
            // is closed. Source and context are null, so only the target and sub room address the
            // event.
            bool bIsUCSOpen = true;
            if (!contactHandling.isUCSConnectionOpened())
            {
                bIsUCSOpen = false;
                AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();
                AlertError alertError = new AlertError(GetAlerSection());
                alertError.Id = "Contacts.ContactDirectoryView.FailContactRequestDescription";
                alertError.Target = "Text";
                alertError.Parameters = new object[] { (string)LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.NoActiveUCSConnection", "String") };
                alertEvent.Publish(alertError);
            }
            aggregator.GetEvent<GenericViewEvent>().Publish(
                                            new GenericEvent()
                                            {
                                                SourceId = null,
                                                Target = "ContactDirectory",
                                                Context = null,
                                                TargetId = subRoom,
                                                Action = new GenericAction[] { 
                                                        new GenericAction() { Action = "UCSConnectionOn" ,Parameters = new object[] { bIsUCSOpen }  } 
                                                    }
                                            }
                                            );
        }


        public void EraseContact(string ContactId, object ActionSource)
        {
            // Publishes ObjectDeleted with ActionSource as the single parameter; ContactId only
            // gates the call and is not sent itself. TargetId is null.
            if (ContactId != null)
            {
                String ContextId = General.GestDictionnary.GetContextId(Context);
                aggregator.GetEvent<GenericViewEvent>().Publish(
                    new GenericEvent()
                    {
                        SourceId = "ContactDirectory",
                        Target = "ContactDirectory",
                        Context = ContextId,
                        TargetId = null,
                        Action = new GenericAction[] { new GenericAction() { Action = "ObjectDeleted", Parameters = new object[] { ActionSource } } }
                    }
                );
            }
        }

        public void SelectContact(string ContactId)
        {
            // Asks the directory to select the contact with this id; no TargetId is set on this
            // event.
            if (ContactId != null)
            {               
                String ContextId = General.GestDictionnary.GetContextId(Context);
                    
                    aggregator.GetEvent<GenericViewEvent>().Publish(
                        new GenericEvent()
                        {
                            SourceId = "ContactDirectory",
                            Target = "ContactDirectory",
                            Context = ContextId,
                            Action = new GenericAction[] { new GenericAction() { Action = "SelectedThisContact", Parameters = new object[] { ContactId } } }
                        }
                    );
            }
        }


        public void ContactIdChanged(string oldContactId, string newContactId, IIWContact newContact)
        {
            
        }

        public void ContactChangedForInteraction(string sourceInteractionIdId, string newContactId, IIWContact newContact)
        {
           
        }
        /// <summary>
        /// Merges source into destination and then updates the views in a fixed order:
        /// ObjectDeleted for the source id, the source object's Id and MergeId overwritten with the
        /// merged contact's, an attribute reload flagged as merge history, and selection of the
        /// merged id. Example: merging A into B, where the response contact keeps id B, deletes A
        /// from the list, turns the A object into B, reloads it and selects B. A failed send
        /// returns false before any view change.
        /// </summary>
        public bool MergeContacts(IIWContact sourceWContact, IIWContact destinationWContact, string reason, string description)
        {
            string sourceId = sourceWContact.Id;
            IContactHandlingResponse contactHandlingResponse = container.Resolve<IContactHandlingResponse>();
            contactHandlingResponse.contact = destinationWContact;
            contactHandlingResponse.PropertyChanged += contactHandlingResponse_PropertyChanged;
            contactHandlingResponse.ucsRequestTypeSource = RequestType.MergeContact;
            // DataSource here is the source id string, so the response handler finds no historic
            // dictionary for this request itself.
            contactHandlingResponse.DataSource = sourceWContact.Id;
            bool bRes = contactHandling.MergeContacts(
                    sourceWContact.Id,
                    destinationWContact.Id,
                    reason,
                    description,
                    contactHandlingResponse);
            if (!bRes)
            {
                log.Info("MergeContacts failed");
                return false;
            }


            string destinationId = destinationWContact.Id;
            // The merged id is read from the response contact after the call; that contact starts
            // out as the destination contact.
            string mergedId = contactHandlingResponse.contact.Id;
            destinationId = destinationWContact.Id;

            IDictionary<string, object> historicTemp = new Dictionary<string, object>() { 
                { "HistoricMessage", RequestType.MergeContact },
                { "FromContactId", sourceId },
                { "ToContactId", mergedId }
            
            };

            // Delete message for the removed source, carrying the merge history from the source id
            // to the merged id.
            IDictionary<string, object> actionMessage = new Dictionary<string, object>() { 
                { "ActionMessage", RequestType.DeleteContact },
                { "ContactIdToDelete", sourceId },				 
                { "HistoricMessage", historicTemp }
            
            };
            EraseContact(sourceId, actionMessage);


            sourceWContact.Id = mergedId;
            sourceWContact.MergeId = contactHandlingResponse.contact.MergeId;

            ContactIdChanged(sourceId, mergedId, sourceWContact);


            /// Creation of Information panel and refresh of historic
            IDictionary<string, object> ActionMessageTemp = new Dictionary<string, object>() { 
                { "ActionMessage", RequestType.GetContactAttributes },
                { "ContactIdToUpdate", sourceWContact.Id },
                { "HistoricMessage", historicTemp },
                { "EndHistoricMessage", true }
            
            };
			// The reload's ActionMessage sets the request type to GetContactAttributes and the
			// nested MergeContact history sets its source, so on finish the handler publishes
			// ObjectUpdated and, because EndHistoricMessage is true, shows the contact in the
			// panels.
			GetContactAttributes(sourceWContact, ActionMessageTemp);
			SelectContact(mergedId);
            return bRes;
        }

        /// <summary>
        /// Splits a merged contact. After a successful send the contact's MergeId is emptied, a new
        /// contact object is built for the id in the response, both are searched again when the
        /// service has a contact index, and two attribute reloads follow: the first announces the
        /// restored contact as created without taking focus, the second refreshes the remaining one
        /// and ends the history.
        /// </summary>
        public bool UndoMergeContacts(IIWContact iWContact)
        {
            log.Debug("[.Unmerge.] UndoMergeContacts... iWContact.ID : " + iWContact.Id + ", " + iWContact.ToString() + ", MergeId : " + iWContact.MergeId + ")");
            IContactHandlingResponse contactHandlingResponse = container.Resolve<IContactHandlingResponse>();
            contactHandlingResponse.contact = iWContact;
            contactHandlingResponse.PropertyChanged += contactHandlingResponse_PropertyChanged;
            contactHandlingResponse.ucsRequestTypeSource = RequestType.UnmergeContact;


            bool bRes = contactHandling.UnMergeContacts(iWContact.Id, contactHandlingResponse);
            if (!bRes)
            {
                log.Info("UndoMergeContacts failed");
                return false;
            }


            log.Debug("[.Unmerge.] UndoMergeContacts... iWContact(Id: " + iWContact.Id + ").MergeId = " + iWContact.MergeId + " >> set to empty");
            iWContact.MergeId = "";


            IIWContact iWContactOriginal = container.Resolve<IIWContact>();
            iWContactOriginal.Id = contactHandlingResponse.contact.Id;


            // The follow-up searches run only with a contact index; without it the merge ids of
            // the two contacts are not refreshed here.
            if (contactHandling.IndexContactProperty == IndexPropertyValue.True)
            {
                log.Debug("[.Unmerge.] UndoMergeContacts... "
                    + "Call SearchForOneContactToUpdateAfterUnmerge to know if Contact(Id: "
                    + iWContactOriginal.Id + ") comes from an other Merge action ?");

                SearchForOneContactToUpdateAfterUnmerge(iWContactOriginal);


                log.Debug("[.Unmerge.] UndoMergeContacts... "
                    + "Call SearchForOneContactToUpdateAfterUnmerge to know if Contact(Id: "
                    + iWContact.Id + ") comes from an other Merge action ?");

                SearchForOneContactToUpdateAfterUnmerge(iWContact);

            }
            else
            {
                log.Info("[.Unmerge.] No refresh of MergeID in un-merged contacts as there is no availalbe Contact Index in UCS. Further undo merge requires to make a new search");
            }


            IDictionary<string, object> historicTemp = new Dictionary<string, object>() { 
                            { "HistoricMessage", RequestType.UnmergeContact },
                            { "FromContactId", iWContact.Id }
            };

            IDictionary<string, object> ContactCreatedDictionnaryTemp = new Dictionary<string, object>() { 
                            { "ActionMessage", RequestType.CreateContact },				             
                            { "ContactIdToCreate", contactHandlingResponse.contact.Id },
                            { "ObjectContactToCreate", iWContactOriginal },
                            { "HistoricMessage", historicTemp },
                            { "SetFocusOnContact", "false" }              
            
            };

            log.Debug("[.Unmerge.] UndoMergeContacts... Call GetContactAttributes to update attributes of ContactId: " + iWContactOriginal.Id);
            GetContactAttributes(iWContactOriginal, ContactCreatedDictionnaryTemp);


			historicTemp = new Dictionary<string, object>() { 
							{ "HistoricMessage", RequestType.UnmergeContact },
							{ "FromContactId", iWContact.Id }
			};
			IDictionary<string, object> ActionMessageTemp = new Dictionary<string, object>() { 
							{ "ActionMessage", RequestType.GetContactAttributes },
							{ "ContactIdToUpdate", iWContact.Id },
							{ "HistoricMessage", historicTemp },
							{ "EndHistoricMessage", true }

			};
			log.Debug("[.Unmerge.] UndoMergeContacts... Call GetContactAttributes to update attributes of ContactId: " + iWContact.Id);

			GetContactAttributes(iWContact, ActionMessageTemp);

            return bRes;
        }

        /// <summary>
        /// Reassigns an interaction to another contact through the
        /// ContactAssignInteractionToContact command chain, using a copy of the Context dictionary
        /// plus destination, prior contact, interaction id and alert section. Context must be a
        /// dictionary, since the copy constructor rejects null. The chain reports failure by adding
        /// AssignInteractionToContactError to the copy; a missing chain is not treated as failure.
        /// </summary>
        public bool MergeThisInteraction(String sourceWInteractionId, String ContactIdBeforeMerge, IIWContact destinationWContact)
        {

            IDictionary<string, object> routingBasedparameters =
                    new Dictionary<string, object>(Context as IDictionary<string, object>);
            routingBasedparameters.Add("DestinationContactId", destinationWContact.Id);
            routingBasedparameters.Add("ContactIdBeforeMerge", ContactIdBeforeMerge);
            routingBasedparameters.Add("UCSInteractionId", sourceWInteractionId);
            routingBasedparameters.Add("AlertSectionName", GetAlerSection());



            IChainOfCommand assignInteractionToContact = container.Resolve<ICommandManager>().GetChainOfCommandByName("ContactAssignInteractionToContact");
            if (assignInteractionToContact != null)
            {
                assignInteractionToContact.Execute(routingBasedparameters);
            }
            if (routingBasedparameters.ContainsKey("AssignInteractionToContactError"))
            {
                log.Error("MergeThisInteraction stopped");
                return false;
            }


            // Within a case, the interaction whose Contact.InteractionUCSId user data equals the
            // reassigned interaction id gets a ContactIdChanged event addressed with the case id;
            // the loop stops at the first match.
            ICase _case = (Context as IDictionary<string, object>).TryGetValue("Case") as ICase;
            string interactionUCSId = "";
            if (_case != null)
            {
                if (((IDictionary<string, object>)_case.MainInteraction.UserData).ContainsKey("Contact.InteractionUCSId"))
                    interactionUCSId = ((IDictionary<string, object>)_case.MainInteraction.UserData)["Contact.InteractionUCSId"] as string;
                foreach (IInteraction interaction in _case.Interactions)
                {
                    if (((IDictionary<string, object>)interaction.UserData).ContainsKey("Contact.InteractionUCSId"))
                    {
                        interactionUCSId = ((IDictionary<string, object>)interaction.UserData)["Contact.InteractionUCSId"] as string;
                        if (string.Compare(interactionUCSId, sourceWInteractionId) == 0)
                        {

                            aggregator.GetEvent<GenericViewEvent>().Publish(
                                      new GenericEvent()
                                      {
                                          SourceId = _case.CaseId,
                                          Target = "ContactInformation",
                                          Context = _case.CaseId,
                                          TargetId = subRoom,
                                          Action = new GenericAction[] { 
                                            new GenericAction() { Action = "ContactIdChanged", Parameters = new object[] { sourceWInteractionId ,destinationWContact.Id , destinationWContact } } 
                                        }
                                      }
                                 );
                            break;

                        }
                    }

                }
            }
            // The destination contact is shown in the panels whether or not a case interaction
            // matched.
            ShowIIWContactInformation = destinationWContact;
            return true;
        }

        /// <summary>
        /// Sends the delete and, if the send succeeds, publishes ObjectDeleted through
        /// AggregatorContactUpdated with the deleted id and a DeleteContact history, without
        /// waiting for the response to finish.
        /// </summary>
        public bool DeleteContact(IIWContact iWContact)
        {
            IContactHandlingResponse contactHandlingResponse = container.Resolve<IContactHandlingResponse>();
            contactHandlingResponse.contact = iWContact;
            contactHandlingResponse.PropertyChanged += contactHandlingResponse_PropertyChanged;
            contactHandlingResponse.ucsRequestType = RequestType.DeleteContact;
            contactHandlingResponse.ucsRequestTypeSource = RequestType.DeleteContact;
            contactHandlingResponse.DataSource = iWContact.Id;
            bool bRes = contactHandling.DeleteContact(
                    iWContact.Id,
                    contactHandlingResponse);
            if (!bRes)
            {
                log.Info("DeleteContact failed");
                return false;

            }
            IDictionary<string, object> historicTemp = new Dictionary<string, object>() { 
                { "HistoricMessage", RequestType.DeleteContact },
                { "ContactIdToCreate", iWContact.Id }
            };

            IDictionary<string, object> dic = new Dictionary<string, object>() { 
                { "ContactIdToDelete", iWContact.Id },
                { "HistoricMessage", historicTemp }
            };

            AggregatorContactUpdated(iWContact, "ObjectDeleted", dic);
            return bRes;
        }

        /// <summary>
        /// Variant with a watch: the TimeoutManagement makes the reload clone the contact and arm a
        /// fallback timer that publishes LoadContextMenuMoreAction with the clone if no answer
        /// comes in time.
        /// </summary>
        public void GetContactAttributesWithWatch(IIWContact iwContact, object actionSource)
        {
            GetContactAttributes(iwContact, actionSource, new TimeoutManagement());
        }

        /// <summary>
        /// Plain reload without stopwatch or fallback timer.
        /// </summary>
        public void GetContactAttributes(IIWContact iwContact, object actionSource)
        {
            GetContactAttributes(iwContact, actionSource, null);
        }

        /// <summary>
        /// Reloads the displayed attributes of one contact. actionSource, when given, must be a
        /// dictionary: its ActionMessage becomes the request type, the HistoricMessage inside its
        /// HistoricMessage becomes the source type, and the whole dictionary becomes DataSource for
        /// contactHandlingResponse_PropertyChanged. A null contact does nothing.
        /// </summary>
        protected void GetContactAttributes(IIWContact iwContact, object actionSource, TimeoutManagement timeoutManagement)
        {
            if (iwContact != null)
            {
                string[] displayAttributes = contactAttributes.GetValidDisplayedAttributesFieldNames();



                IContactHandlingResponse contactHandlingResponse = container.Resolve<IContactHandlingResponse>();


                IIWContact iwContactClone=null;

                // The clone is taken before ClearDataContact runs on the original, so the fallback
                // publishes the contact as it was before the request.
                if (timeoutManagement != null)
                {
                    iwContactClone = iwContact.Clone();
                }

                iwContact.ClearDataContact();
                contactHandlingResponse.contact = iwContact;
                if (actionSource != null)
                {
                    object objTemp = (actionSource as IDictionary<string, object>).TryGetValue("HistoricMessage");
                    object ActionMessage = (actionSource as IDictionary<string, object>).TryGetValue("ActionMessage");
                    if (ActionMessage != null && ActionMessage is RequestType)
                    {
                        contactHandlingResponse.ucsRequestType = (RequestType)ActionMessage;
                    }
                    if (objTemp != null)
                    {
                        object DictionaryHMessage = (objTemp as IDictionary<string, object>).TryGetValue("HistoricMessage");
                        if (DictionaryHMessage is RequestType)
                        {
                            contactHandlingResponse.ucsRequestTypeSource = (RequestType)DictionaryHMessage;
                        }
                    }
                    contactHandlingResponse.DataSource = actionSource;
                }
                else
                {
                    // Without an actionSource the source type is Undefined and DataSource stays
                    // unset, so the handler runs none of its historic branches.
                    contactHandlingResponse.ucsRequestTypeSource = RequestType.Undefined;
                }




                contactHandlingResponse.PropertyChanged += contactHandlingResponse_PropertyChanged;
                contactHandlingResponse.isFinished = false;

                if (timeoutManagement != null)
                {
                    // The TimeoutManagement travels as the response Context, which is how the
                    // handler finds the stopwatch and timer of this request.
                    contactHandlingResponse.Context = timeoutManagement;
                    timeoutManagement.Stopwatch.Start();
                    // A Timer built with only a callback does not start until Change is called;
                    // the callback runs on a thread-pool thread and hands the publish to the UI
                    // dispatcher with BeginInvoke.
                    timeoutManagement.Timer = new Timer(
                        delegate(object state)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(()=>
                            {
                               // need a clone to be thread safe
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("Refresh from TimeoutManagenement {0}",iwContactClone.Id);
                                }

                                String ContextId = General.GestDictionnary.GetContextId(Context);
								aggregator.GetEvent<GenericViewEvent>().Publish(
									  new GenericEvent()
									  {
										  SourceId = "ContactDirectory",
										  Target = "ContactDirectory",
										  Context = ContextId,
										  TargetId = SubRoom,
										  Action = new GenericAction[] { 
												new GenericAction() { Action = "LoadContextMenuMoreAction",
													Parameters = new object[] { iwContactClone } } 
										}
									  });
								

                            }));
                        }
                        );
                    // Due time is ContactUITimeout plus 500 ms and period 0, so the timer fires
                    // once: with a timeout of 2000 it fires after 2500 ms, and an answer at 1900
                    // ms stops and disposes it 600 ms before that.
                    timeoutManagement.Timer.Change(Torravan.Desktop.Modules.Core.CoreOptions.Default.ContactUITimeout + 500, 0);
                }

                bool bRes = contactHandling.GetContactAttributes(        
                        displayAttributes,
                        contactHandlingResponse);

                if (!bRes)
                {
					string message = (string)contactHandlingResponse.ErrorMessage;
					log.Error(message);
					string section = ContactAlertSection.ContactDirectory;
					// Failure alerts go to the section of the last alert error view model when one
					// with a section is set, otherwise to the directory section; an empty message
					// gets the generic text.
					if ((LastAlertErrorViewModel != null) &&
						(!string.IsNullOrEmpty(LastAlertErrorViewModel.AlertSection)))
					{
						section = LastAlertErrorViewModel.AlertSection;
					}

					if (string.IsNullOrEmpty(message))
					{
						AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();
						AlertError alertError = new AlertError(section);

						alertError.Id = "Contacts.ContactDirectoryView.FailContactRequest";
						alertError.Target = "Text";

						alertError.Parameters = new object[] { message };
						alertEvent.Publish(alertError);
					}
					else
					{
						AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();
						AlertError alertError = new AlertError(section);

						alertError.Id = "Contacts.ContactDirectoryView.FailContactRequestDescription";
						alertError.Target = "Text";

						alertError.Parameters = new object[] { message };
						alertEvent.Publish(alertError);
					}
                }
            }
        }//fn GetContactAttributes


		/// <summary>
		/// Asks the service to look up one contact again after an unmerge, with source type
		/// SearchForOneContactToUpdate and no DataSource; a failed send is alerted like a failed
		/// attribute reload.
		/// </summary>
		public void SearchForOneContactToUpdateAfterUnmerge(IIWContact iwContact)
		{
			if (iwContact != null)
			{
				

				IContactHandlingResponse contactHandlingResponse = container.Resolve<IContactHandlingResponse>();
			    contactHandlingResponse.contact = iwContact;
				contactHandlingResponse.ucsRequestTypeSource = RequestType.SearchForOneContactToUpdate;
				contactHandlingResponse.isFinished = false;
				
				contactHandlingResponse.PropertyChanged += contactHandlingResponse_PropertyChanged;

				bool bRes = contactHandling.SearchForOneContactToUpdate(contactHandlingResponse);

				if (!bRes)
				{
					string message = (string)contactHandlingResponse.ErrorMessage;
					log.Error(message);

					string section = ContactAlertSection.ContactDirectory;
					if ((LastAlertErrorViewModel != null) &&
						(!string.IsNullOrEmpty(LastAlertErrorViewModel.AlertSection)))
					{
						section = LastAlertErrorViewModel.AlertSection;
					}

					if (string.IsNullOrEmpty(message))
					{
						AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();
						AlertError alertError = new AlertError(section);

						alertError.Id = "Contacts.ContactDirectoryView.FailContactRequest";
						alertError.Target = "Text";

						alertError.Parameters = new object[] { message };
						alertEvent.Publish(alertError);
					}
					else
					{
						AlertEvent alertEvent = aggregator.GetEvent<AlertEvent>();
						AlertError alertError = new AlertError(section);

						alertError.Id = "Contacts.ContactDirectoryView.FailContactRequestDescription";
						alertError.Target = "Text";

						alertError.Parameters = new object[] { message };
						alertEvent.Publish(alertError);
					}
				}
			}
		}//fn SearchForOneContactToUpdateAfterUnmerge



		
		/// <summary>
		/// Publishes one action with one parameter, with source and target left null, so the event
		/// is addressed only by context and sub room; DeleteContact uses it for ObjectDeleted.
		/// </summary>
		private void AggregatorContactUpdated(IIWContact contactUpdated, string TypeAction, object dictionaryAction)
        {
            String ContextId = General.GestDictionnary.GetContextId(Context);
            aggregator.GetEvent<GenericViewEvent>().Publish(
                new GenericEvent()
                {
                    SourceId = null,
                    Target = null,
                    Context = ContextId,
                    TargetId = subRoom,
                    Action = new GenericAction[] { 
                        new GenericAction() { Action = TypeAction, Parameters = new object[] { dictionaryAction } } 
                    }

                });
        }


     
      

        

        #endregion
    }
}
