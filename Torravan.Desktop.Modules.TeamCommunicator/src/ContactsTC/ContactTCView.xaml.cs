/*
 * A WPF contact-search control that combines local searchers, a UCS contact directory and an
 * optional filter combo box. The constructor reads result limits and permissions from
 * TeamCommunicatorOptions, builds a placeholder "not found" list and picks up the two collection
 * views from XAML resources. It also subscribes to language and configuration changes and resolves
 * the registered extensions. Create binds the last-alert error view model once per lifecycle, and
 * Destroy undoes the subscriptions and clears per-instance state, so the two are expected to be
 * called in pairs. The UCS methods send quick searches and cache releases, and refresh a contact's
 * phone numbers and e-mail addresses on a worker thread, either blocking with a timeout or handing
 * the result to the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;

using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using Torravan.Desktop.Modules.TeamCommunicator.Common;
using Torravan.Desktop.Modules.TeamCommunicator.Extension;
using Torravan.Desktop.Modules.TeamCommunicator.TCPopupInteraction;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
    /// <summary>
    /// ContactTC.xaml
    /// </summary>
    public partial class ContactTCView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Default limits are 10 found results, 10 recent records and 50 favorites; the constructor
        /// replaces all three when TeamCommunicatorOptions.Default is available.
        /// </summary>
        private int MAXELEMENTFOUNDRETURN = 10;
        private int MAXELEMENTHISTORIC = 10;
        private int MAXELEMENTFAVORITES = 50;

        private const string PhoneNumber = "phonenumber";
        private const string EmailAddress = "emailaddress";
        #region VARIABLE membre publique
        /// <summary>
        /// These static services are shared by every instance and must be assigned before the
        /// control is constructed or used. The constructor reads agent and configManager, and
        /// Create and Destroy call log without a null check.
        /// </summary>
        public static ILogger log = null;

        public static IEventAggregator eventAggregator = null;

        public static IRoutingBasedManager routingBaseManager = null;
        public static IAgent agent = null;
        public static IContactAttributes contactAttributes = null;
        public static IConfigManager configManager = null;

        /// <summary>
        /// Placeholder entry created in the constructor before InitVar, which wraps it in
        /// _PersonListNotFound, so it must exist by then.
        /// </summary>
        ObjectTC personNoFound = null;

        /// <summary>
        /// Destroy destroys each entry of this list and then clears it, but only when the control
        /// is hosted inside a Popup.
        /// </summary>
        WPFPersonList _PersonListNotFound = null;
        
        /// <summary>
        /// Both views come from the XAML resources after InitializeComponent; only the found view
        /// has ShowFilter attached.
        /// </summary>
        private CollectionViewSource listingDataViewNotFound;
        private CollectionViewSource listingDataViewFound;



        /// <summary>
        /// contactBaseUCS is the only one of these that the methods shown here use, and SearchUCS
        /// and the update methods check it for null and an open connection first.
        /// </summary>
        private LuceneTC.IMySearcher contactBaseConfig = null;
        private LuceneTC.IFavoriteSearcher contactBaseFavorites = null;
        private LuceneTC.IUserDirectoriesSearcher contactBaseRecents = null;
        private IContactRequests contactBaseUCS = null;

        /// <summary>
        /// One response object is reused for every SearchUCS call, which resets its paging, finish
        /// and error fields each time; it must be non-null whenever the UCS connection is open.
        /// </summary>
        private IContactRequestResponse contactUCSRequestResponse = null;
        /// <summary>
        /// UCS quick-search results are delivered into this collection through the response object.
        /// </summary>
        private ObservableCollection<IIWContact> observableCollectionContactDirectory;

        /// <summary>
        /// InitVar resets these view references to null; Create fills tcPopupInteractionView by
        /// walking up the visual tree.
        /// </summary>
        TeamCommunicatorViewModel teamCommunicatorViewModel = null;

        private TextBox textBox = null;

        TeamCommunicatorView teamCommunicatorView = null;
        TCPopupInteractionView tcPopupInteractionView = null;

        // add a timer
        private DispatcherTimer timerLaunchSearch = null;

        /// <summary>
        /// Makes Create set up the error control only once; Destroy clears it so the next Create
        /// sets it up again.
        /// </summary>
        bool bErrorRegionInitialized;

        /// <summary>
        /// InitVar sets both counters to zero.
        /// </summary>
        int ItemVisible;

        int ItemCount;

        /// <summary>
        /// InitVar gives these menu labels English defaults before the constructor calls InitLabel.
        /// </summary>
        string LabelMenuItemCall;
        string LabelMenuItemAddNewCallback;
        string LabelMenuItemStartChatCall;
        string LabelMenuItemSendInstantMessage;
        string LabelMenuItemStartVideoCall;
        string LabelMenuItemNewEmail;
        string LabelMenuItemRemoveFromFavorites;
        string LabelMenuItemAddToFavorites;
        string LabelMenuItemModifyFavorites;
        string LabelMenuItemSingleStepTransfer;
        string LabelMenuItemTwoStepTransfer;
        string LabelMenuItemConference;
        string LabelMenuItemSingleStepConference;

        /// <summary>
        /// Destroy unsubscribes presenceService_StatServerSwitchedOver from this service.
        /// </summary>
        IPresenceService presenceService = null;
        #endregion

        #region VARIABLE membre
        SearchTextBox searchTextBox = null;

        /// <summary>
        /// True when the agent holds at least one of the canViewAll, canViewFavorites or
        /// canViewRecentCalls tasks; stays false when no options are loaded.
        /// </summary>
        bool isSearchFilterAvailable;

        readonly object createExternalReferenceIdLock = new object();

        /// <summary>
        /// InitCombo does nothing while this is null, and InitComboWithFilter falls back to
        /// ContainerAccessPoint.Container. SearchReleaseCache and both UpdateContactFromUCS methods
        /// resolve from it without a null check.
        /// </summary>
        IUnityContainer container;

        /// <summary>
        /// token of subscription
        /// </summary>
        private SubscriptionToken subscriptionTokenActionEventHandler;
        
        // list of team communicator control extension
        private IList<ITeamComControlExtension> teamComControlExtensionList;

        // valeurs pour le filtres
        Dictionary<string, ObjectTC> filterIndex = null;

        /// <summary>
        /// Resolved once in the constructor from the global container.
        /// </summary>
        private ITeamComExternalSourceExtensionManager teamComExtensionManager;

        // combo box pour la configuration
        bool InitializeCombo;

        // global view state
        bool areInternalObjectsAvailableMessage;

        /// <summary>
        /// Filled in Create; the "as" cast leaves it null when the resource is missing or is not a
        /// Style.
        /// </summary>
        private Style listViewContainerStyle;

        int lastReference;
        string currentExternalReferenceId;

        // var current mode
        private ModeTeamCommunicator lastShowMode;

        private IList<IInteraction> InteractionsPartiesChanged;

        /// <summary>
        /// In Destroy's non-Popup branch, the StatServerSwitchedOver handler is removed only when
        /// this flag is true, and the flag is then reset.
        /// </summary>
        private bool registerStatServerSwitchedOver;

        private stateActiveConsultation OnceActiveConsultationAllow;

        private bool bModelInteraction;
        
        #endregion

        #region CONSTRUCTEUR DESTRUCTEUR

        /// <summary>
        /// constructor
        /// </summary>
        public ContactTCView()
        {
            // Configured limits replace the field defaults only when options are loaded.
            if (TeamCommunicatorOptions.Default != null)
            {
                MAXELEMENTFOUNDRETURN = TeamCommunicatorOptions.Default.MaxElementFoundReturn;
                MAXELEMENTHISTORIC = TeamCommunicatorOptions.Default.RecentMaxRecords;
                MAXELEMENTFAVORITES = TeamCommunicatorOptions.Default.MaxFavoritesFoundReturn;
            }

            // personne NotFound, les initiales
            personNoFound = new ObjectTC("ObjectTeamCommunicatorsearch", agent);

            // The collection is created before InitializeComponent so that XAML bindings find a
            // non-null collection.
            ExternalMatchingFoundElements = new ObservableCollection<ExternalSourceMatchingElementsItem>();

            // InitVar must run after personNoFound is created and before InitializeComponent,
            // because the not-found list wraps that placeholder.
            InitVar();
            
            InitializeComponent();

            TCContextMenuOpening = false;

            // A fresh GUID per instance; UCS calls pass it to GestDictionnary.GetCallerId to get
            // the caller id for their requests.
            Context = Guid.NewGuid().ToString();

            // Destroy removes this handler again; without that, the static LanguageContext would
            // keep the control alive.
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
            InitLabel();

            this.NBContactInternalFoundMatching = 0;
            this.NBContactExternalFoundMatching = 0;
            this.DataContextFound = _PersonListFound;
            this.DataContextNotFound = _PersonListNotFound;

            // Both resources must be declared in the control's XAML. Attaching ShowFilter makes
            // the found view run every item through it.
            listingDataViewFound = (CollectionViewSource)this.Resources["listingDataViewFound"];
            listingDataViewNotFound = (CollectionViewSource)this.Resources["listingDataViewNotFound"];
            listingDataViewFound.Filter += new FilterEventHandler(ShowFilter);

            // The subscription is conditional, and Destroy makes the same null check before
            // unsubscribing.
            if (configManager != null)
            {
                configManager.DictionaryChanged += ConfigManager_DictionaryChanged;
            }

            // ResolveAll is copied into a List, so later registrations do not change this
            // instance's extension set.
            teamComControlExtensionList = new List<ITeamComControlExtension>(ContainerAccessPoint.Container.ResolveAll<ITeamComControlExtension>());

            teamComExtensionManager = ContainerAccessPoint.Container.Resolve<ITeamComExternalSourceExtensionManager>();

            filterIndex = new Dictionary<string, ObjectTC>();

            string[] groups = null;

            if (TeamCommunicatorOptions.Default != null)
            {
                groups = TeamCommunicatorOptions.Default.TeamCommunicatorFavoriteCollapsedGroups;
            }

            // An empty list stands for no collapsed favorite groups when the option is missing.
            if (groups == null)
            {
                CollapsedGroups = new List<string>();
            }
            else
            {
                CollapsedGroups = new List<string>(groups);
            }

            if (TeamCommunicatorOptions.Default != null)
            {
                // Any one of the three view permissions is enough to make the search filter
                // available.
                isSearchFilterAvailable = (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewAll"] ||
                                            TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"] ||
                                            TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewRecentCalls"]);
            }
        }

        /// <summary>
        /// distructor
        /// </summary>
        ~ContactTCView()
        {
        }
        
        #endregion

        #region ITEAMCOMMUNICATORCONTROL

        /// <summary>
        /// create
        /// </summary>
        public void Create()
        {
            // Without a prior Destroy, repeated calls skip the error-region setup and only re-read
            // the list style.
            log.Debug("Create ,Begin");
            #region ErrorControlRegion
            if (!bErrorRegionInitialized)
            {
                // The flag is set before the try, so a failure is logged once and not retried
                // until Destroy resets it.
                bErrorRegionInitialized = true;
                try
                {
                    // get the error view

                    if (ContainerAccessPoint.Container != null)
                    {
                        // The model is bound to ErrorControl even when GetModel returns null; only
                        // the view-model link and Load depend on it.
                        ILastAlertErrorViewModel model = ContainerAccessPoint.Container.Resolve<ILastAlertErrorViewModel>();
                        if (model != null)
                        {
                            Popup popup = FindParent<Popup>(this);
                            tcPopupInteractionView = FindParent<TCPopupInteractionView>(this);
                            ITeamCommunicatorViewModel viewModel = GetModel();
                            if (viewModel != null)
                            {
                                viewModel.LastAlertErrorViewModel = model;
                                // Tags the alert model with this section; Load here is paired with
                                // Unload in Destroy.
                                viewModel.LastAlertErrorViewModel.AlertSection = TeamCommunicatorAlertSection.ContactTCView;
                                model.Load();
                            }

                            ErrorControl.DataContext = model;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are swallowed and logged, so Create still goes on to read the
                    // list style.
                    log.Error("Error in Create() ---> create \"ContactTCViewErrorView\" view in \"ContactTCViewErrorRegion\" region", ex);
                }
            }
            #endregion ErrorControlRegion

            // find the style of main list view
            listViewContainerStyle = Resources["ListBoxItemAutomationPropertiesNameWithoutGroupStyle"] as Style;

            log.Debug("Create ,End");
        }

        /// <summary>
        /// destroy
        /// </summary>
        public void Destroy()
        {
            // Releases handlers and state in roughly the reverse order of construction and Create.
            log.Debug("Destroy ,Begin");
            // event unregister   
            FilterComboBox.DropDownClosed -= FilterComboBox_DropDownClosed;
            FilterComboBox.KeyUp -= FilterComboBox_KeyUp;

            // ContextI is cleared before it is dropped so that its entries are released as well.
            if (ContextI != null)
            {
                ContextI.Clear();
                ContextI = null;
            }

            DataContextFound = null;

            // The timer is stopped before it is released so that no Tick can run a search on a
            // torn-down control.
            if (timerLaunchSearch != null)
            {
                timerLaunchSearch.Stop();
                timerLaunchSearch = null;
            }

            if (listingDataViewFound != null)
            {
                listingDataViewFound.Filter -= this.ShowFilter;
            }

            // When no IViewManager can be resolved, the alert Unload, the not-found list cleanup
            // and the presence unsubscription below are all skipped.
            IViewManager viewManager = null;
            if (ContainerAccessPoint.Container != null)
            {
                viewManager = ContainerAccessPoint.Container.Resolve<IViewManager>();
            }
            if (viewManager != null)
            {
                ITeamCommunicatorViewModel model = GetModel();
                if (model != null)
                {
                    if (model.LastAlertErrorViewModel != null)
                    {
                        model.LastAlertErrorViewModel.Unload();
                    }
                }

                // Inside a Popup the control owns the not-found entries and the popup's region
                // manager, so both are released here. Otherwise only the presence handler is
                // removed, and only if it was registered.
                Popup popup = FindParent<Popup>(this);
                if (popup != null)
                {
                    // clear the ObjectTC
                    if (_PersonListNotFound != null)
                    {
                        foreach (ObjectTC obj in _PersonListNotFound)
                        {
                            obj.Destroy();
                        }
                        _PersonListNotFound.Clear();
                    }

                    if (personNoFound != null)
                    {
                        personNoFound = null;
                    }

                    if (presenceService != null)
                    {
                        // unregister to know when Stat Server was switched over
                        presenceService.StatServerSwitchedOver -= presenceService_StatServerSwitchedOver;
                    }

                    viewManager.UnsetRegionManagerForControl(popup);
                }
                else
                {
                    if (registerStatServerSwitchedOver)
                    {
                        if (presenceService != null)
                        {
                            // unregister to know when Stat Server was switched over
                            presenceService.StatServerSwitchedOver -= presenceService_StatServerSwitchedOver;
                        }
                        registerStatServerSwitchedOver = false;
                    }
                }
            }

            // Matches the subscription made in the constructor.
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;

            // The constructor subscribes only when configManager is not null.
            if (configManager != null)
            {
                configManager.DictionaryChanged -= ConfigManager_DictionaryChanged;
            }

            // Allows the next Create to set up the error control again.
            bErrorRegionInitialized = false;
            log.Debug("Destroy ,End");
        }

        /// <summary>
        /// Context
        /// </summary>
        public object Context { get; set; }
        #endregion

        /// <summary>
        /// A change to the "presence.evaluate-presence" key empties the static hashPerson cache
        /// shared by all TeamCommunicatorViewModel users, so presence is worked out again under the
        /// new setting. Other keys are ignored.
        /// </summary>
        private void ConfigManager_DictionaryChanged(object sender, DynamicCollectionEventArgs e)
        {
            if (e.Key.Equals("presence.evaluate-presence"))
            {
                TeamCommunicatorViewModel.hashPerson.Clear();
            }

        }

        /// <summary>
        /// init all var
        /// </summary>
        private void InitVar()
        {
            // Builds the not-found list around the placeholder created just before this call.
            _PersonListNotFound = new WPFPersonList(personNoFound);
            
            textBox = null;
            teamCommunicatorView = null;
            tcPopupInteractionView = null;

            ItemVisible = 0;
            ItemCount = 0;

            bErrorRegionInitialized = false;

            LabelMenuItemCall = "Call";
            LabelMenuItemAddNewCallback = "Add New Callback";
            LabelMenuItemSendInstantMessage = "Send an Instant Message";
            LabelMenuItemStartChatCall = "Start a Chat Call";
            LabelMenuItemStartVideoCall = "Start a Video Call";
            LabelMenuItemNewEmail = "Create a new E-mail";
            LabelMenuItemRemoveFromFavorites = "Remove from Favorites";
            LabelMenuItemAddToFavorites = "Add to Favorites";
            LabelMenuItemModifyFavorites = "Modify favorite";

            LabelMenuItemSingleStepTransfer = "Single Step Transfer";
            LabelMenuItemTwoStepTransfer = "Two Step Transfer";
            LabelMenuItemConference = "Conference";
            LabelMenuItemSingleStepConference = "Single Step Conference";
        }

        /// <summary>
        /// Initialisation du combo box en foction des parametres de l'agent
        /// </summary>
        private void InitCombo()
        {
            // Builds the filter choices from the configured filter names. Each name is mapped to a
            // localization key under "TeamCommunicator.TeamCommunicatorView." and the keys are
            // sorted. ShowAll is put first only when two or more real filters remain. For example,
            // {"ShowAll","Agent","Queue"} becomes ShowAll, Agent, Queue, while {"Agent"} stays a
            // single entry and the combo is hidden.
            InitializeCombo = false;

            var tabString = new List<IRefString>();
            if (TeamCommunicatorOptions.Default != null)
            {
                // ListFilterShowing is enumerated without a null check.
                string[] filters = TeamCommunicatorOptions.Default.ListFilterShowing;

                // The dictionary for the current culture is loaded here, but the returned value is
                // not kept.
                LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                foreach (string filter in filters)
                {
                    if (filter != "ShowAll")
                    {
                        tabString.Add(new RefString { ID = filter.ToString(), Value = "TeamCommunicator.TeamCommunicatorView." + filter.ToString() });
                    }
                }
            }

            // Sort
            tabString.Sort((x, y) => string.Compare(x.Value, y.Value));

            if (tabString.Count > 1)
            {
                tabString.Insert(0, new RefString { ID = "ShowAll", Value = "TeamCommunicator.TeamCommunicatorView.ShowAll" });
            }

            // Init
            if (container != null)
            {
                ListFilter = container.Resolve<IComboListRefDico>();
                this.InitializeCombo = true;
                // Keeps the current SelectorFilter when it is still among the choices, so a
                // rebuild does not reset the user's selection.
                for (int i = 0; i < tabString.Count; i++)
                {
                    if (SelectorFilter == tabString[i].ID)
                    {
                        ListFilter.Init(tabString[i], tabString);
                        if (ListFilter.ListChoice != null && ListFilter.ListChoice.Count <= 1)
                        {
                            FilterComboBox.Visibility = Visibility.Hidden;
                        }
                        this.RefreshVisibilityNBContactFoundMatching();
                        return;
                    }
                }
                // With no filters configured the combo is hidden and ListFilter is never
                // initialised.
                if (tabString.Count == 0)
                {
                    FilterComboBox.Visibility = Visibility.Hidden;
                    return;
                }
                // Otherwise the first entry becomes the selection: ShowAll when it was inserted,
                // else the only filter.
                this.SelectorFilter = tabString[0].ID;
                ListFilter.Init(tabString[0], tabString);
                if (ListFilter.ListChoice != null && ListFilter.ListChoice.Count <= 1)
                {
                    FilterComboBox.Visibility = Visibility.Hidden;
                }
                this.RefreshVisibilityNBContactFoundMatching();
            }
        }

        /// <summary>
        /// Initialisation du combo box avec des filters
        /// </summary>
        public void InitComboWithFilter(List<string> filters)
        {
            // Null or empty input returns at once, leaving InitializeCombo and the current combo
            // state as they were.
            if (filters == null || filters.Count == 0)
            {
                return;
            }

            InitializeCombo = false;

            // Same list-building rules as InitCombo, but uses the given names in place of the
            // configured ones.
            var tabString = new List<IRefString>();

            foreach (string filter in filters)
            {
                if (filter != "ShowAll")
                {
                    tabString.Add(new RefString { ID = filter.ToString(), Value = "TeamCommunicator.TeamCommunicatorView." + filter });
                }
            }

            tabString.Sort((x, y) => string.Compare(x.Value, y.Value));

            if (tabString.Count > 1)
            {
                tabString.Insert(0, new RefString { ID = "ShowAll", Value = "TeamCommunicator.TeamCommunicatorView.ShowAll" });
            }


            // Falls back to the global container so this method can run before container has been
            // assigned.
            if (container == null)
            {
                container = ContainerAccessPoint.Container;
            }

            ListFilter = container.Resolve<IComboListRefDico>();
            if (ListFilter != null)
            {
                this.InitializeCombo = true;
                for (int i = 0; i < tabString.Count; i++)
                {
                    // In this matching case the method returns without calling
                    // RefreshVisibilityNBContactFoundMatching; that call happens only after a
                    // default selection is made.
                    if (SelectorFilter == tabString[i].ID)
                    {
                        ListFilter.Init(tabString[i], tabString);
                        if (ListFilter.ListChoice != null && ListFilter.ListChoice.Count <= 1)
                        {
                            FilterComboBox.Visibility = Visibility.Hidden;
                        }
                        return;
                    }
                }
                if (tabString.Count == 0)
                {
                    FilterComboBox.Visibility = Visibility.Hidden;
                    return;
                }
                this.SelectorFilter = tabString[0].ID;
                ListFilter.Init(tabString[0], tabString);
                if (ListFilter.ListChoice != null && ListFilter.ListChoice.Count <= 1)
                {
                    FilterComboBox.Visibility = Visibility.Hidden;
                }
                this.RefreshVisibilityNBContactFoundMatching();
            }
        }

        #region CONTACT BASE
        /// <summary>
        /// return the contactBase config
        /// </summary>
        public LuceneTC.IMySearcher getContactBaseConfig()
        {
            // Returns the searcher field as it is, which may be null.
            return this.contactBaseConfig;
        }

        /// <summary>
        /// Launch a quick search of contacts in UCS
        /// </summary>
        public void SearchUCS(string valueToSearch, int pageSize)
        {
            // contact Base UCS
            if (contactBaseUCS != null && contactBaseUCS.isUCSConnectionOpened())
            {
                // Runs only when contactBaseUCS exists and its connection is open; otherwise the
                // call does nothing and the collection is left unchanged.
                if (log != null)
                {
                    log.Info("SearchUCS");
                }

                // Release Cache on UCS Side
                bool res = contactBaseUCS.QuickSearchContactReleaseCache(GestDictionnary.GetCallerId(Context));
                // A failed cache release is only logged; the new search still goes ahead.
                if (!res && log != null)
                {
                    log.Error("Error Call GetContactListRelease");
                }

                // Configure request 
                contactBaseUCS.SetRequestProperties(true, false);

                // The shared response is reset so that results start at page 1, are capped at
                // pageSize per page, and carry no leftover error from an earlier search.
                contactUCSRequestResponse.observableCollectionContactDirectory = this.observableCollectionContactDirectory;
                contactUCSRequestResponse.callerId = GestDictionnary.GetCallerId(Context);
                contactUCSRequestResponse.pageNumber = 1;
                contactUCSRequestResponse.pageMaxSize = pageSize;
                contactUCSRequestResponse.isFinished = false;
                // retour UCS
                contactUCSRequestResponse.isError = false;
                contactUCSRequestResponse.ErrorMessage = "";

                // Only the attributes marked valid for directory search are requested from UCS.
                string[] attributesToSet = contactAttributes.GetValidDirectorySearchAttributesFieldNames();

                // search in UCS
                contactBaseUCS.QuickSearchContact(valueToSearch, attributesToSet, contactUCSRequestResponse, false);
            }
        }

        /// <summary>
        /// Releases the UCS-side list cache for this control's caller id, using a fresh response
        /// object. contactBaseUCS is not checked for null or an open connection here.
        /// </summary>
        public void SearchReleaseCache(ObservableCollection<IIWContact> oObservableCollectionContactDirectory)
        {
            if(log != null) log.Info("SearchRelease");

            IContactRequestResponse contactResponse = container.Resolve<IContactRequestResponse>();
            contactResponse.callerId = GestDictionnary.GetCallerId(Context);
            contactResponse.observableCollectionContactDirectory = oObservableCollectionContactDirectory;
            contactResponse.scrollId = null;
            contactResponse.isFinished = false;

            // A false result is only logged; callers get no failure signal.
            bool res =  contactBaseUCS.GetContactListReleaseCache(contactResponse);
            if(!res && log != null ) log.Error("Error Call GetContactListRelease");
        }

        /// <summary>
        /// Blocks the caller until a worker thread has fetched the contact's attributes from UCS,
        /// or until ContactUITimeout runs out, whichever comes first. On success the contact's
        /// phone numbers and e-mail addresses are replaced and the contact is marked as updated. On
        /// a timeout the contact stays unmarked, so a later call tries again.
        /// </summary>
        public void UpdateContactFromUCSWithLock(Contact contact)
        {
            if (contact.IsUpdatedFromUCS)
            {
                return;
            }

            if (contactBaseUCS != null && contactBaseUCS.isUCSConnectionOpened())
            {
                using (ManualResetEventSlim timeout = new ManualResetEventSlim(false))
                {
                    var contactResponse = container.Resolve<IContactHandlingResponse>();
                    var iwContact = container.Resolve<IIWContact>();

                    bool resContact = false;
                    // The worker fills iwContact through contactResponse and writes resContact
                    // before it signals; the waiting thread reads both only when Wait returns
                    // true.
                    Thread t = new Thread(new ThreadStart(() =>
                     {
                         try
                         {
                             if (log != null) log.Debug("UpdateContactFromUCSWithLock");
                             string contactId = contact.Id.ToString();

                             // A "ucs" prefix is stripped before the request, so "ucs123" is sent
                             // as "123".
                             if (contact.Id.StartsWith("ucs"))
                             {
                                 contactId = contactId.Remove(0, 3);
                             }
                             iwContact.Id = contactId;
                             contactResponse.contact = iwContact;

                             if (log != null) log.Debug("UpdateContactFromUCSWithLock Request ");
                             resContact = contactBaseUCS.GetContactAttributesSynchronous(AttributesToReturn, contactResponse);

                             if (log != null) log.Debug("UpdateContactFromUCSWithLock Result");

                             // Skips signalling when the waiting side has already set the event
                             // after its own timeout.
                             if (!timeout.IsSet)
                             {
                                 timeout.Set();
                             }
                         }
                         catch (Exception ex)
                         {
                             log.ErrorFormat("UpdateContactFromUCSWithLock Exception", ex);
                         }
                     }));

                    t.Start();

                    if (log != null)
                    {
                        log.DebugFormat("UpdateContactFromUCSWithLock Wait for contact {0}", contact.Id);
                    }
                    // The wait returns false when the worker has not signalled within
                    // ContactUITimeout.
                    if (!timeout.Wait(Core.CoreOptions.Default.ContactUITimeout))
                    {
                        // The event is set here as well, so a worker that finishes late sees IsSet
                        // and does not signal; its result is not applied.
                        timeout.Set();
                        if (log != null && log.IsWarnEnabled)
                        {
                            log.WarnFormat("UpdateContactFromUCSWithLock Timeout for contact {0}", contact.Id);
                        }
                    }
                    else
                    {
                        if (resContact)
                        {
                            try
                            {
                                // Checked again because another caller may have updated the
                                // contact while this thread was waiting.
                                if (!contact.IsUpdatedFromUCS)
                                {
                                    // Clearing and refilling happen under a lock on the contact,
                                    // so other code that locks the contact never sees the lists
                                    // half rebuilt.
                                    lock (contact)
                                    {
                                        contact.ClearPhoneNumbers();
                                        contact.ClearEmailAddresses();
                                        ObservableCollection<IDataContact> listDataContactTemp = iwContact.ListDataContact;
                                        foreach (IDataContact dataContact in listDataContactTemp)
                                        {
                                            // Only entries named exactly "PhoneNumber" or
                                            // "EmailAddress" are copied, and entries with a null
                                            // value are skipped.
                                            if (dataContact.Name.CompareTo("PhoneNumber") == 0)
                                            {
                                                foreach (IContactAttributeInfo value in dataContact.attributeInfo)
                                                {
                                                    if (value.Value != null)
                                                        contact.SetPhoneNumber(value.Value.ToString(), value.IsPrimary);
                                                }
                                            }

                                            if (dataContact.Name.CompareTo("EmailAddress") == 0)
                                            {
                                                foreach (IContactAttributeInfo value in dataContact.attributeInfo)
                                                {
                                                    if (value.Value != null)
                                                        contact.SetEmailAddress(value.Value.ToString(), value.IsPrimary);
                                                }
                                            }
                                        }

                                        // Marking the contact makes every later call to either
                                        // update method return at once.
                                        contact.IsUpdatedFromUCS = true;

                                        contact.RefreshMediaList();

                                        if (log != null) log.Debug("UpdateContactFromUCSWithoutLock Refresh");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                log.ErrorFormat("UpdateContactFromUCSWithLock Fill Result Exception ", ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns at once; a new worker thread fetches the attributes and hands any result to the
        /// UI thread. Nothing is applied unless the fetch succeeds and finishes within
        /// ContactUITimeout.
        /// </summary>
        public void UpdateContactFromUCSWithoutLock(Contact contact)
        {
            if (contact.IsUpdatedFromUCS)
            {
                return;
            }

            if (contactBaseUCS != null && contactBaseUCS.isUCSConnectionOpened())
            {
                ThreadStart threadStart = new ThreadStart(() =>
                     {
                         try
                         {
                             if (log != null) log.Debug("UpdateContactFromUCSWithoutLock");

                             string contactId = contact.Id.ToString();

                             if (contact.Id.StartsWith("ucs"))
                             {
                                 contactId = contactId.Remove(0, 3);
                             }

                             // Here the response objects are resolved on the worker thread, unlike
                             // the blocking variant, which resolves them on the calling thread.
                             var contactResponse = container.Resolve<IContactHandlingResponse>();

                             var iwContact = container.Resolve<IIWContact>();
                             iwContact.Id = contactId;
                             contactResponse.contact = iwContact;

                             // Measures the synchronous request so that a late answer can be
                             // thrown away instead of applied.
                             Stopwatch stopWatch = new Stopwatch();
                             stopWatch.Start();

                             if (log != null) log.Debug("UpdateContactFromUCSWithoutLock Question");

                             bool resContact = contactBaseUCS.GetContactAttributesSynchronous(AttributesToReturn, contactResponse);

                             if (log != null) log.Debug("UpdateContactFromUCSWithoutLock Result");

                             stopWatch.Stop();

                             // Example: with ContactUITimeout 3000 and a request taking 3200 ms,
                             // the condition is false and only a debug line is logged. A request
                             // taking 2800 ms is applied when it succeeded.
                             if (Core.CoreOptions.Default.ContactUITimeout >= stopWatch.ElapsedMilliseconds)
                             {
                                 if (resContact)
                                 {
                                     // Dispatcher.Invoke runs the update on the UI thread and
                                     // blocks this worker until it has finished, because the
                                     // contact's lists may be bound to the UI.
                                     System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                     {
                                         // Checked again on the UI thread because another update
                                         // may have completed between the request and this
                                         // dispatch.
                                         if (contact.IsUpdatedFromUCS)
                                         {
                                             return;
                                         }

                                         lock (contact)
                                         {
                                             contact.ClearPhoneNumbers();
                                             contact.ClearEmailAddresses();
                                             ObservableCollection<IDataContact> listDataContactTemp = iwContact.ListDataContact;
                                             foreach (IDataContact dataContact in listDataContactTemp)
                                             {
                                                 if (dataContact.Name.CompareTo("PhoneNumber") == 0)
                                                 {
                                                     foreach (IContactAttributeInfo value in dataContact.attributeInfo)
                                                     {
                                                         if (value.Value != null)
                                                             contact.SetPhoneNumber(value.Value.ToString(), value.IsPrimary);
                                                     }
                                                 }

                                                 if (dataContact.Name.CompareTo("EmailAddress") == 0)
                                                 {
                                                     foreach (IContactAttributeInfo value in dataContact.attributeInfo)
                                                     {
                                                         if (value.Value != null)
                                                             contact.SetEmailAddress(value.Value.ToString(), value.IsPrimary);
                                                     }
                                                 }
                                             }

                                             // Set last, inside the lock, so a concurrent check
                                             // sees true only after both lists are complete.
                                             contact.IsUpdatedFromUCS = true;

                                             contact.RefreshMediaList();

                                             if (log != null) log.Debug("UpdateContactFromUCSWithoutLock Refresh");
                                         }
                                     }));
                                 }
                             }
                             else
                             {
                                 if (log != null)
                                     log.DebugFormat("UpdateContactFromUCSWithoutLock Timeout for contact {0}", contact.Id);
                             }
                         }
                         catch (Exception ex)
                         {
                             log.Error("UpdateContactFromUCSWithoutLock Exception", ex);
                         }
                     });

                // Each call starts its own thread, so a list of contacts produces as many
                // concurrent UCS requests.
                System.Threading.Thread thread = new System.Threading.Thread(threadStart);
                thread.Start();
            }
        }
        #endregion
    }
}
