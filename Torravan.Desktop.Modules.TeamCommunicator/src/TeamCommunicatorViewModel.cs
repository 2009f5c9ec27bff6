/*
 * Backs the team communicator view by reading and writing per-target display options, warming
 * three Lucene searchers on background threads, and fetching single contacts from the contact
 * server. IsModelInteraction chooses between the interaction-toolbar and main-toolbar entries of
 * TeamCommunicatorOptions.Default, and LoadMemo and SaveMemo copy those entries into and out of
 * the Initial* properties. The constructor stores the injected services and initializes the
 * searchers. It then starts the favorites and recents loader threads at once, but starts the
 * config loader only when LoadLuceneAtStartup is set; otherwise that loader waits for
 * startConfigSearchIndex. Changes on the contact request response are relayed through
 * EventNotifyPropChanged, and Unload aborts loaders still running and releases the last resolved
 * consultation list.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.Events;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation;
using Torravan.Desktop.Modules.TeamCommunicator.CrossData;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;
using Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Threading;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;

using System.Xml.Serialization;

#endregion

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// The target is fixed by IsModelInteraction, which every option accessor below reads on each
    /// call, so changing it later redirects all following reads and writes to the other set of
    /// option entries.
    /// </summary>
    public class TeamCommunicatorViewModel : ITeamCommunicatorViewModel,INotifyPropertyChanged
    { 
        #region Member

        /// <summary>
        /// Used to resolve the contact services in the constructor, a fresh
        /// IContactHandlingResponse and IIWContact on each getUCSRecord call, IActiveConsultations
        /// and ICommandManager.
        /// </summary>
        private readonly IUnityContainer container;
        private ILastAlertErrorViewModel errorViewModel;
        /// <summary>
        /// Holds the most recent result of GetActiveConsultation so that Unload can release it.
        /// </summary>
        private IActiveConsultations activeConsultations;
        private ITeamComContactObjectManager teamComContactObjectManager;
        public event InfoEventHandler EventNotifyPropChanged;
        /// <summary>
        /// Returns the static hashPerson table, so every instance of this class hands out the same
        /// table.
        /// </summary>
        public Hashtable GetHashTablePerson()
        {
            return hashPerson;
        }

        private readonly IConfigurationService configurationService;

        private readonly ILogger log;
        private readonly IAgent agent;
        private readonly IInteractionManager interactionManager;
        private readonly IContactAttributes contactAttributes;
        private readonly IEventAggregator eventAggregator;
        private readonly ILuceneConfigServer luceneConfig;
        /// <summary>
        /// Stays null when the agent lacks the canViewFavorites task, unless later assigned through
        /// LuceneFavorites; LoadFavoritesSearchIndex does nothing while it is null.
        /// </summary>
        private ILuceneFavorites luceneFavorites;
        private ILuceneIxnFavorites luceneIxnFavorites;
        /// <summary>
        /// Null when the canViewRecentCalls task is not granted; being readonly, it cannot be set
        /// after construction.
        /// </summary>
        private readonly ILuceneRecents luceneRecents;
        /// <summary>
        /// Null if resolving IContactRequests in the constructor threw; getUCSRecord then returns
        /// null without contacting the server.
        /// </summary>
        private readonly IContactRequests luceneUCS;
        private readonly IContactRequestResponse contactUCSRequestResponse;
        /// <summary>
        /// The favorites and recents threads are started in the constructor; the config thread is
        /// created there but started only through startConfigSearchIndex.
        /// </summary>
        Thread ThreadLoadConfigSearchIndex;
        Thread ThreadLoadFavoritesSearchIndex;
        Thread ThreadLoadRecentSearchIndex;

        /// <summary>
        /// The four attribute names requested by getUCSRecord; they are also the only names it maps
        /// onto Contact fields.
        /// </summary>
        protected static readonly string[] AttributesToReturn = new string[] { "FirstName", "LastName", "PhoneNumber", "EmailAddress" };

        /// <summary>
        /// Number of one-second polls getUCSRecord makes for an open contact server connection.
        /// </summary>
        private const int UCSConnectionMaxWaitSeconds = 30;
        #endregion Member

        public Object Context
        {
            get;
            set;
        }

        public IPresenceService PAMService
        {
            get;
            private set;
        }

        /// <summary>
        /// On the interaction target this field alone holds the filter between LoadMemo and
        /// SaveMemo; on the main target it only mirrors the option.
        /// </summary>
        string _InitialSelectorFilter;
        public string InitialSelectorFilter
        {
            // On the main target the getter rereads the option on every read, so the value follows
            // the option even when something else changes it.
            get
            {
                if (IsModelInteraction)
                {
                    //Hàm dành cho target InteractionToolbar
                    return _InitialSelectorFilter;
                }
                else
                {
                    //Hàm dành cho target MainToolbar
                    return _InitialSelectorFilter = TeamCommunicatorOptions.Default.TeamCommunicatorMainSelectorFilter;
                }
            }
            set
            {
                // On the main target the option is written at once; on the interaction target only
                // the field changes, and the value reaches
                // TeamCommunicatorInteractionSelectorFilter only when SaveMemo runs.
                if (IsModelInteraction == false)
                {
                    //Hàm dành cho target MainToolbar
                    TeamCommunicatorOptions.Default.TeamCommunicatorMainSelectorFilter = _InitialSelectorFilter = value;
                }
                else
                {
                    //Hàm dành cho target InteractionToolbar
                    _InitialSelectorFilter = value;
                }
            }
        }
        ModeTeamCommunicator _InitialShowMode;
        public ModeTeamCommunicator InitialShowMode
        {
            // Unlike the filter and group properties, both targets reread their option here,
            // overwriting the backing field on every read.
            get
            {
                if (IsModelInteraction)
                {
                    //Hàm dành cho target InteractionToolbar
                    return _InitialShowMode = TeamCommunicatorOptions.Default.TeamCommunicatorInteractionShowMode;
                }
                else
                {
                    //Hàm dành cho target MainToolbar
                    return _InitialShowMode = TeamCommunicatorOptions.Default.TeamCommunicatorMainShowMode;
                }
            }
            set
            {
                // Both targets write their option immediately, so a new show mode is stored even
                // without SaveMemo.
                if (IsModelInteraction == false)
                {
                    //Hàm dành cho target MainToolbar
                    TeamCommunicatorOptions.Default.TeamCommunicatorMainShowMode = _InitialShowMode = value;
                }
                else
                {
                    //Hàm dành cho target InteractionToolbar
                    TeamCommunicatorOptions.Default.TeamCommunicatorInteractionShowMode = _InitialShowMode = value;
                }
            }
        }

        bool _InitialShowByGroup;
        public bool InitialShowByGroup
        {
            // Same split as InitialSelectorFilter: the interaction target returns the field, the
            // main target rereads TeamCommunicatorMainShowByGroup.
            get
            {
                if (IsModelInteraction)
                {
                    //Hàm dành cho target InteractionToolbar
                    return _InitialShowByGroup;
                }
                else
                {
                    //Hàm dành cho target MainToolbar
                    return _InitialShowByGroup = TeamCommunicatorOptions.Default.TeamCommunicatorMainShowByGroup;
                }
            }
            set
            {
                // On the interaction target the value is kept only in the field until SaveMemo
                // writes it to the interaction option.
                if (IsModelInteraction == false)
                {
                    //Hàm dành cho target MainToolbar
                    TeamCommunicatorOptions.Default.TeamCommunicatorMainShowByGroup = _InitialShowByGroup = value;
                }
                else
                {
                    //Hàm dành cho target InteractionToolbar
                    _InitialShowByGroup = value;
                }
            }
        }
        /// <summary>
        /// Reads the stored per-target option directly; LoadMemo uses it to seed
        /// InitialSelectorFilter.
        /// </summary>
        public string GetSelectorFilter()
        {
            if (IsModelInteraction)
            {
                //Hàm dành cho target InteractionToolbar
                return TeamCommunicatorOptions.Default.TeamCommunicatorInteractionSelectorFilter;
            }
            else
            {
                //Hàm dành cho target MainToolbar
                return TeamCommunicatorOptions.Default.TeamCommunicatorMainSelectorFilter;
            }
        }
        public void SetSelectorFilter(string value)
        {
            if (IsModelInteraction == false)
            {
                //Hàm dành cho target MainToolbar
                TeamCommunicatorOptions.Default.TeamCommunicatorMainSelectorFilter = value;
            }
            else
            {
                //Hàm dành cho target InteractionToolbar
                TeamCommunicatorOptions.Default.TeamCommunicatorInteractionSelectorFilter = value;
            }
        }
        public ModeTeamCommunicator GetShowMode()
        {
            if (IsModelInteraction)
            {
                //Hàm dành cho target InteractionToolbar
                return TeamCommunicatorOptions.Default.TeamCommunicatorInteractionShowMode;
            }
            else
            {
                //Hàm dành cho target MainToolbar
                return TeamCommunicatorOptions.Default.TeamCommunicatorMainShowMode;
            }
        }
        public void SetShowMode(ModeTeamCommunicator value)
        {
            if (IsModelInteraction == false)
            {
                //Hàm dành cho target MainToolbar
                TeamCommunicatorOptions.Default.TeamCommunicatorMainShowMode = value;
            }
            else
            {
                //Hàm dành cho target InteractionToolbar
                TeamCommunicatorOptions.Default.TeamCommunicatorInteractionShowMode = value;
            }
        }
        public bool GetShowByGroup()
        {
            // The interaction entry is TeamCommunicatorInteractioShowByGroup as spelled;
            // SetShowByGroup writes that same entry, so the two must change together.
            if (IsModelInteraction)
            {
                //Hàm dành cho target InteractionToolbar
                return TeamCommunicatorOptions.Default.TeamCommunicatorInteractioShowByGroup;
            }
            else
            {
                //Hàm dành cho target MainToolbar
                return TeamCommunicatorOptions.Default.TeamCommunicatorMainShowByGroup;
            }
        }
        public void SetShowByGroup(bool value)
        {
            if (IsModelInteraction == false)
            {
                //Hàm dành cho target MainToolbar
                TeamCommunicatorOptions.Default.TeamCommunicatorMainShowByGroup = value;
            }
            else
            {
                //Hàm dành cho target InteractionToolbar
                TeamCommunicatorOptions.Default.TeamCommunicatorInteractioShowByGroup = value;
            }
        }

        /// <summary>
        /// Defaults to false, so until a caller sets it to true, every accessor uses the
        /// main-toolbar entries.
        /// </summary>
        public bool IsModelInteraction
        {
            get;
            set;
        }

        #region Memo

        /// <summary>
        /// Copies the Initial* values into the per-target options. On the interaction target with
        /// InitialShowByGroup set to true, SetShowByGroup(true) writes
        /// TeamCommunicatorInteractioShowByGroup. On the main target each Initial* getter returns
        /// the option itself, so these writes store values already there.
        /// </summary>
        public void SaveMemo(bool isActiveConsultationActive)
        {
            {
                SetSelectorFilter(InitialSelectorFilter);
                SetShowMode(InitialShowMode);
                // InitialShowMode rereads the option, so the logged value is the one just stored.
                log.Info("SetShowMode( InitialShowMode) ==> InitialShowMode=" + InitialShowMode.ToString());
                SetShowByGroup(InitialShowByGroup);
            }
        }
        /// <summary>
        /// The reverse of SaveMemo: on the interaction target it fills the filter and group fields
        /// from the interaction options, while the show mode setter writes the option back
        /// unchanged.
        /// </summary>
        public void LoadMemo()
        {
            InitialSelectorFilter = GetSelectorFilter();
            InitialShowMode = GetShowMode();
            log.Info("InitialShowMode = GetShowMode() ==> InitialShowMode=" + InitialShowMode.ToString());
            InitialShowByGroup = GetShowByGroup();
        }
        /// <summary>
        /// A thread can be started only once, so Start is called only while the thread is
        /// Unstarted; a second call, or a call after loading has finished, does nothing instead of
        /// throwing ThreadStateException. When LoadLuceneAtStartup is false, this method is the
        /// only way the config loader starts.
        /// </summary>
        public void startConfigSearchIndex()
        {
            if (ThreadLoadConfigSearchIndex.ThreadState == System.Threading.ThreadState.Unstarted)
            {
                ThreadLoadConfigSearchIndex.Start();
            }
        }
        #endregion

        #region ThreadLuceneInit
        /// <summary>
        /// Runs on ThreadLoadConfigSearchIndex and hands the searcher this instance's configuration
        /// service and logger.
        /// </summary>
        private void LoadConfigSearchIndex()
        {
            // The Begin and End lines carry the managed thread id, so a loader's start and finish
            // can be paired in the log.
            log.InfoFormat("LoadConfigSearchIndex Begin " + Thread.CurrentThread.ManagedThreadId);
            luceneConfig.LoadLuceneSearcher(this.configurationService, log);
            log.InfoFormat("LoadConfigSearchIndex End " + Thread.CurrentThread.ManagedThreadId);
        }

        /// <summary>
        /// Runs on ThreadLoadFavoritesSearchIndex; when favorites are not granted the field is null
        /// and the thread ends at once.
        /// </summary>
        private void LoadFavoritesSearchIndex()
        {
            if (luceneFavorites != null)
            {
                log.InfoFormat("LoadFavoritesSearchIndex Begin " + Thread.CurrentThread.ManagedThreadId);
                luceneFavorites.LoadLuceneSearcher(this);
                log.InfoFormat("LoadFavoritesSearchIndex End " + Thread.CurrentThread.ManagedThreadId);
            }
        }

        private void LoadRecentSearchIndex()
        {
            if (luceneRecents != null)
            {
                log.InfoFormat("LoadRecentSearchIndex Begin " + Thread.CurrentThread.ManagedThreadId);
                // A value below 1 is only logged; loading still proceeds, and the value is passed
                // on unchanged.
                if (TeamCommunicatorOptions.Default.RecentMaxRecords < 1)
                {
                    log.Error("Option teamcommunicator.recent-max-records has an invalid value");
                }
                luceneRecents.LoadLuceneSearcher(this, TeamCommunicatorOptions.Default.RecentMaxRecords);
                log.InfoFormat("LoadRecentSearchIndex End " + Thread.CurrentThread.ManagedThreadId);
            }
        }

        #endregion

        /// <summary>
        /// Backs the Other property and starts empty.
        /// </summary>
        string other = "";

        /// <summary>
        ///  This method instantiates a new instance of the presenter.
        /// </summary>
    public TeamCommunicatorViewModel(
             IInteractionManager interactionManager,
             IUnityContainer container,
             ILogger log,
             IAgent agent,
             IConfigurationService configurationService,
             IEventAggregator eventAggregator,
             IConfigManager configManager,
             ILuceneConfigServer luceneConfig,
             ILuceneFavorites luceneFavorites,
             ILuceneRecents luceneRecents,
             IPresenceService presenceService,
             ITeamComContactObjectManager teamComContactObjectManager
             )
        {
 
            // Every message this instance logs goes under this child logger name.
            this.log = log.CreateChildLogger("TransfertConferencePresenter");

            this.log.Debug("TransfertConferencePresenter()");

            this.agent = agent;
            this.interactionManager = interactionManager;
            this.eventAggregator = eventAggregator;
            this.configurationService = configurationService;
            this.teamComContactObjectManager = teamComContactObjectManager;
            this.luceneConfig = luceneConfig;
            // The favorites searcher is kept only when this task flag is true. Otherwise the field
            // stays null, and Initialize, the loader thread and the LuceneFavorites getter all see
            // null.
            if (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"] == true)
            {
                this.luceneFavorites = luceneFavorites;
            }
            if (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewRecentCalls"] == true)
            {
                this.luceneRecents = luceneRecents;
            }
            // Initialize runs on the constructing thread for each kept searcher before any loader
            // thread is created, so loaders always start from initialized searchers.
            this.luceneConfig.Initialize();
            if (this.luceneFavorites != null)
            {
                this.luceneFavorites.Initialize();
            }
            if (this.luceneRecents != null)
            {
                this.luceneRecents.Initialize();
            }

            PAMService = presenceService;
            this.container = container;

            // Any exception here is swallowed so construction still completes. Fields assigned
            // before the failing call keep their values, later ones stay null, and the
            // PropertyChanged subscription exists only if the response object was resolved.
            try
            {
                this.luceneUCS = container.Resolve<IContactRequests>();
                this.contactUCSRequestResponse = container.Resolve<IContactRequestResponse>();
                // From here on, property changes on the shared response are relayed through
                // contactUCSRequestResponse_PropertyChanged.
                contactUCSRequestResponse.PropertyChanged += new PropertyChangedEventHandler(contactUCSRequestResponse_PropertyChanged);

                this.contactAttributes = container.Resolve<IContactAttributes>();
                this.contactAttributes.LoadContactAttributes();
            }
            catch
            {
            }

            // These threads are foreground threads by default, so the process waits for them to
            // end unless they finish or Unload aborts them. They run concurrently with each other
            // and with the rest of the constructor.
            this.ThreadLoadFavoritesSearchIndex = new System.Threading.Thread(new System.Threading.ThreadStart(this.LoadFavoritesSearchIndex));
            ThreadLoadFavoritesSearchIndex.Priority = System.Threading.ThreadPriority.Normal;
            ThreadLoadFavoritesSearchIndex.Start();


            this.ThreadLoadRecentSearchIndex = new System.Threading.Thread(new System.Threading.ThreadStart(this.LoadRecentSearchIndex));
            ThreadLoadRecentSearchIndex.Priority = System.Threading.ThreadPriority.Normal;
            ThreadLoadRecentSearchIndex.Start();
            // The config loader is created but not started here; it starts only under
            // LoadLuceneAtStartup or through startConfigSearchIndex.
            this.ThreadLoadConfigSearchIndex = new System.Threading.Thread(new System.Threading.ThreadStart(this.LoadConfigSearchIndex));
            ThreadLoadConfigSearchIndex.Priority = System.Threading.ThreadPriority.Normal;
            if (TeamCommunicatorOptions.Default.LoadLuceneAtStartup == true)
            {
                this.startConfigSearchIndex();
            }
        }

        #region UCS Record
        /// <summary>
        /// Forwards eight named properties of the response as InfoPropEventArgs carrying the value
        /// read at that moment; for example "totalCount" becomes InfoPropEventArgs("totalCount",
        /// crResponse.totalCount). Other property names, and senders that are not
        /// IContactRequestResponse, are ignored. Listeners run synchronously on whichever thread
        /// raised the source event.
        /// </summary>
        private void contactUCSRequestResponse_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IContactRequestResponse crResponse = sender as IContactRequestResponse;
            if (crResponse == null)
            {
                return;
            }
            switch (e.PropertyName)
            {
                case "pageNumber":
                    InfoPropEventArgs ePageNumber = new InfoPropEventArgs(e.PropertyName, crResponse.pageNumber);
                    // With no subscriber, the event is dropped and the args object is simply
                    // discarded.
                    if (EventNotifyPropChanged != null)
                    {
                        EventNotifyPropChanged(this, ePageNumber);
                    }
                    break;

                case "pageSize":
                    InfoPropEventArgs ePageSize = new InfoPropEventArgs(e.PropertyName, crResponse.pageSize);
                    if (EventNotifyPropChanged != null)
                    {
                        EventNotifyPropChanged(this, ePageSize);
                    }
                    break;
                case "totalCount":
                    InfoPropEventArgs eTotalCount = new InfoPropEventArgs(e.PropertyName, crResponse.totalCount);
                    if (EventNotifyPropChanged != null)
                    {
                        EventNotifyPropChanged(this, eTotalCount);
                    }
                    break;

                case "hasNext":
                    InfoPropEventArgs eHasNext = new InfoPropEventArgs(e.PropertyName, crResponse.hasNext);
                    if (EventNotifyPropChanged != null)
                    {
                        EventNotifyPropChanged(this, eHasNext);
                    }
                    break;

                case "scrollId":
                    InfoPropEventArgs eScrollId = new InfoPropEventArgs(e.PropertyName, crResponse.scrollId);
                    if (EventNotifyPropChanged != null)
                    {
                        EventNotifyPropChanged(this, eScrollId);
                    }
                    break;
                case "isError":
                    InfoPropEventArgs eIsError = new InfoPropEventArgs(e.PropertyName, crResponse.isError);
                    if (EventNotifyPropChanged != null)
                    {
                        EventNotifyPropChanged(this, eIsError);
                    }
                    break;
                case "ErrorMessage":
                    InfoPropEventArgs eErrorMessage = new InfoPropEventArgs(e.PropertyName, crResponse.ErrorMessage);
                    if (EventNotifyPropChanged != null)
                    {
                        EventNotifyPropChanged(this, eErrorMessage);
                    }
                    break;
                case "isFinished":
                    InfoPropEventArgs eisFinished = new InfoPropEventArgs(e.PropertyName, crResponse.isFinished);
                    if (EventNotifyPropChanged != null)
                    {
                        EventNotifyPropChanged(this, eisFinished);
                    }
                    break;

            }
        }
 
        #endregion

        /// <summary>
        /// Fetches one contact synchronously and builds a Contact from its attributes. It returns
        /// null in three cases: when luceneUCS was not resolved, when the connection never opens,
        /// or when the synchronous request reports failure.
        /// </summary>
        public Contact getUCSRecord(string contactId)
        {
            log.Info("getUCSRecord");

            if (this.luceneUCS != null)
            {
                // Blocks the calling thread, polling once a second, until the contact server
                // connection reports open. After UCSConnectionMaxWaitSeconds polls without an open
                // connection the call returns null.
                int waitCount = 0;
                // If the connection never opens, the checks see waitCount 0 through 29 and sleep
                // after each, so there are 30 sleeps. The 31st check sees 30 and returns null,
                // blocking the calling thread for about 30 seconds in total.
                while (!this.luceneUCS.isUCSConnectionOpened())
                {
                    if (waitCount++ >= UCSConnectionMaxWaitSeconds)
                    {
                        log.Warn("getUCSRecord UCS connection not opened");
                        return null;
                    }
                    log.Warn("getUCSRecord waits for UCS connection");
                    Thread.Sleep(1000);
                }
                // The contact carrying the requested id is attached to the handling response,
                // which the synchronous request fills in.
                IContactHandlingResponse contactHandlingResponse = container.Resolve<IContactHandlingResponse>();
                IIWContact contact = container.Resolve<IIWContact>();
                contact.Id = contactId;

                contactHandlingResponse.contact = contact;
                // The four names pass through teamComContactObjectManager, and the list it returns
                // is what is actually requested.
                string[] attributes = teamComContactObjectManager.GetRequestContactAttributes(AttributesToReturn);
                bool bretval = luceneUCS.GetContactAttributesSynchronous(attributes, contactHandlingResponse);
                if (bretval == true)
                {
                    // The Contact id is the contact id prefixed with "ucs"; for example, contactId
                    // "42" becomes "ucs42".
                    Contact returnContact = new Contact(container, "ucs" + contact.Id, this.agent);

                    // The synchronous request fills ListDataContact on the contact object resolved
                    // above.
                    ObservableCollection<IDataContact> listDataContact = contact.ListDataContact;
                    foreach (IDataContact dataContact in listDataContact)
                    {
                        // Names are matched exactly with culture-sensitive CompareTo; FirstName
                        // and LastName take PrimaryValue as is.
                        if (dataContact.Name.CompareTo("FirstName") == 0)
                        {
                            returnContact.FirstName = dataContact.PrimaryValue;
                        }
                        if (dataContact.Name.CompareTo("LastName") == 0)
                        {
                            returnContact.LastName = dataContact.PrimaryValue;
                        }
                        if (dataContact.Name.CompareTo("PhoneNumber") == 0)
                        {
                            // Each non-null attribute value is added and flagged primary when its
                            // string equals the primary value. With primary "555-1000" and values
                            // "555-1000" and "555-2000", the first is added as primary and the
                            // second is not.
                            string primaryValue = dataContact.PrimaryValue.ToString();
                            foreach (IContactAttributeInfo cai in dataContact.attributeInfo)
                            {
                                if (cai.Value != null)
                                {
                                    bool bStatus = (string.Compare(primaryValue, cai.Value.ToString()) == 0) ? true : false;
                                    returnContact.SetPhoneNumber(cai.Value.ToString(), bStatus);
                                }
                            }
                        }
                        if (dataContact.Name.CompareTo("EmailAddress") == 0)
                        {
                            string primaryValue = dataContact.PrimaryValue.ToString();
                            foreach (IContactAttributeInfo cai in dataContact.attributeInfo)
                            {
                                if (cai.Value != null)
                                {
                                    bool bStatus = (string.Compare(primaryValue, cai.Value.ToString()) == 0) ? true : false;
                                    returnContact.SetEmailAddress(cai.Value.ToString(), bStatus);
                                }
                            }
                        }
                        // Every data item, including the four mapped above, is offered to the
                        // manager, and each non-null result is appended.
                        ITeamCommunicatorDataContact teamComDataContact = teamComContactObjectManager.GetContactTeamComDataContact(dataContact);
                        if (teamComDataContact != null)
                        {
                            returnContact.TeamComDataContacts.Add(teamComDataContact);
                        }
                    }
                    // Runs only after all numbers and addresses have been set, so the media list
                    // reflects the complete contact.
                    returnContact.RefreshMediaList();
                    return returnContact;
                }
                else
                {
                    // The handling response's FaultString is logged as the reason no contact is
                    // returned.
                    log.InfoFormat("getUCSRecord no information for the contact:'{0}' cause:'{1}'", contactId, contactHandlingResponse.FaultString);
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves on every call and overwrites the field, so Unload releases only the last
        /// instance returned here.
        /// </summary>
        public IActiveConsultations GetActiveConsultation()
        {
            activeConsultations = this.container.Resolve<IActiveConsultations>();
            return activeConsultations;
        }




        public IAgent Agent
        {
            get
            {
                return this.agent;
            }
        }

        public string Other
        {
            get { return other; }
            set { other = value; }
        }
        public IConfigurationService ConfigurationService
        {
            get
            {
                return this.configurationService;
            }
        }
        /// <summary>
        /// The as cast yields null when the searcher does not implement IMySearcher.
        /// </summary>
        public IMySearcher LuceneConfig
        {
            get
            {
                return this.luceneConfig as IMySearcher;
            }
        }

        /// <summary>
        /// Returns null when favorites are not granted or the searcher does not implement
        /// IFavoriteSearcher.
        /// </summary>
        public IFavoriteSearcher LuceneFavorites
        {
            get
            {
                return this.luceneFavorites as IFavoriteSearcher;
            }
            // The direct cast throws InvalidCastException for a value that is not
            // ILuceneFavorites, while null is accepted. Assigning here does not start loading.
            set
            {
                this.luceneFavorites = (ILuceneFavorites)value;
            }
        }

        public IFavoriteSearcher LuceneIxnFavorites
        {
            get
            {
                return this.luceneIxnFavorites;
            }
            set
            {
                this.luceneIxnFavorites = (ILuceneIxnFavorites)value;
            }
        }


        /// <summary>
        /// Null when recent calls are not granted or the searcher does not implement
        /// IUserDirectoriesSearcher.
        /// </summary>
        public IUserDirectoriesSearcher LuceneRecents
        {
            get
            {
                return this.luceneRecents as IUserDirectoriesSearcher;
            }
        }

        public IContactRequests LuceneUCS
        {
            get
            {
                return this.luceneUCS;
            }
        }

        public IContactRequestResponse ContactUCSRequestResponse
        {
            get
            {
                return this.contactUCSRequestResponse;
            }
        }

        public IContactAttributes ContactAttributes
        {
            get
            {
                return this.contactAttributes;
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name when at least one handler is attached.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    
        #endregion INotifyPropertyChanged

        #region MISSING PROPERTIES
        /// <summary>
        /// Static and public, so this one table is shared by every instance and reachable by any
        /// code in the process.
        /// </summary>
        public static Hashtable hashPerson = new Hashtable();
        #endregion

        #region IMyViewModel Members

        public ICommand CloseInteractionCommand { get; private set; }
        public string InteractionId { get; set; }
        public string InteractionType { get; set; }
        public IInteraction Interaction { get; set; }
        public IInteractionsBundle InteractionsBundle { get; set; }
        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// All setup happens in the constructor, so this has nothing to do.
        /// </summary>
        public void Load()
        {
        }

        /// <summary>
        /// Aborts each loader thread that is still alive; a loader that finished, or a config
        /// loader that was never started, reports IsAlive false and is skipped. The consultation
        /// list is then released and cleared, so a second Unload does not release it again.
        /// </summary>
        public void Unload()
        {
            if (this.ThreadLoadConfigSearchIndex != null && this.ThreadLoadConfigSearchIndex.IsAlive)
            {
                this.ThreadLoadConfigSearchIndex.Abort();
            }

            if (this.ThreadLoadFavoritesSearchIndex != null && this.ThreadLoadFavoritesSearchIndex.IsAlive)
            {
                this.ThreadLoadFavoritesSearchIndex.Abort();

            }

            if (this.ThreadLoadRecentSearchIndex != null && this.ThreadLoadRecentSearchIndex.IsAlive)
            {
                this.ThreadLoadRecentSearchIndex.Abort();
            }
            if (activeConsultations != null)
            {
                activeConsultations.Release();
                activeConsultations = null;
            }
        }

        /// <summary>
        /// Every assignment also sets IsClosedAlert to true on the assigned model.
        /// </summary>
        public ILastAlertErrorViewModel LastAlertErrorViewModel
        {
            get
            {
                return errorViewModel;
            }
            set
            {
                this.errorViewModel = value;
                this.errorViewModel.IsClosedAlert = true;
            }
        }


        /// <summary>
        /// Does nothing when eventAggregator is null. The main-toolbar and gadget branches are
        /// independent, so both may run for one call.
        /// </summary>
        public void OpenContactDirectoryView(string strToSearch)
        {
            if (this.eventAggregator != null)
            {
                IToolbarWindow tb     = ContainerAccessPoint.Container.Resolve<IToolbarWindow>();
                IGadgetWindow  gadget = ContainerAccessPoint.Container.Resolve<IGadgetWindow>();
                IApplicationCore appViews = tb.Model.ApplicationCore;
                
                // The panel is activated and its right side shown before the load event is
                // published, so the directory view opens in a visible container.
                if (appViews.ShowMain)
                {
                    // MainToolbar Activate
                    //
                    this.eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                    {
                        Target = "ContainerView",
                        Context = "ToolbarWorksheet",
                        Action = new GenericAction[] 
                        {
                            new GenericAction() { Action = "ActivedThisPanel", Parameters = new Object[]{ "MainToolbarContainerView" } },
                            new GenericAction() { Action = "ShowHidePanelRight", Parameters = new Object[]{ Visibility.Visible, "MainToolbarContainerView" } },
                        }
                    });

                    //
                    // Open ContactMain in the CustomerAssistant Container
                    //
                    this.eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                    {
                        SourceId= null,
                        Target = "ContactDirectory",
                        Context = "ContactMain",
                        Action = new GenericAction[] { new GenericAction() { Action = "LoadDirectoryView", Parameters = new Object[] { strToSearch, ModeSearch.searchDirectory } } }
                    });
                }

                // Runs when the gadget view is shown or a gadget workspace window is already open.
                if ( appViews.ShowGadget || IsContainerGadgetContactOpen() )
                {   
                    IDictionary<string, object> parameters = null;
                    // The chain is looked up by name; when none is registered, the focus step is
                    // skipped and only the load event is published.
                    IChainOfCommand toExecute = container.Resolve<ICommandManager>().GetChainOfCommandByName("ContactOpenToDialog");
                    if (toExecute != null)
                    {
                        parameters = new Dictionary<string, object>() {{"PutFocusTo", "FocusToQuickSearch" }};
                        toExecute.Execute(parameters);
                    }

                    //
                    // Open ContactMain in the CustomerAssistant Container
                    //
                    this.eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                    {
                        SourceId = null,
                        Target = "ContactDirectory",
                        Context = "GadgetContactMain",
                        Action = new GenericAction[]{ new GenericAction() { Action = "LoadDirectoryView", Parameters = new Object[] { strToSearch, ModeSearch.searchDirectory } } }   
                    });
                }
            }
        }

        /// <summary>
        /// Returns true at the first entry whose value is an IGadgetMyWorkspaceWindow, and false
        /// for an empty array. foreach unboxes each element to KeyValuePair&lt;String, IView&gt;.
        /// </summary>
        private bool IsContainerGadgetContactOpen()
        {
            IViewManager viewManager = ContainerAccessPoint.Container.Resolve<IViewManager>();
            Object[] views = viewManager.GetAllShellViews("IGadgetMyWorkspaceWindow");
            foreach (KeyValuePair<String, IView> kvp in views)
            {
                if (kvp.Value as IGadgetMyWorkspaceWindow != null)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion IMyViewModel Members


    }
}
