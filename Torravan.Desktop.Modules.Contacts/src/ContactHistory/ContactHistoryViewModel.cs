/*
 * Runs a history panel. It turns the panel's filters and advanced-search rows into filter strings
 * and criteria lists, sends list, quick and advanced searches through IContactHandling, and
 * follows each of them through the PropertyChanged events of a response object resolved for that
 * call. Those events report progress to listeners through EventNotifyPropChanged and record the
 * reference id that StopSearch cancels. Interaction content, contact names for the tree view and
 * the contact tied to the current case or interaction are loaded the same way and passed to other
 * views as GenericViewEvent actions. Initialize must run first, and
 * initInteractionContactAttibutes before any search or column method; RegisterInteraction adds the
 * case and user-data subscriptions, which UnregisterInteraction removes, while Release undoes what
 * Initialize set up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.Events;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.MainToolbarContainer;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.Search;
using Torravan.Desktop.Modules.Core.Configuration;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Windows.Views.Broadcast;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Logging;
using System.Collections.ObjectModel;
using System.Text;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Wpf.Events;
using Torravan.Platform.Contacts.Protocols;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure;
using Orientation = System.Windows.Controls.Orientation;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    /// <summary>
    /// Bindings read the properties below, and the view learns about request progress, errors and
    /// command locking through EventNotifyPropChanged rather than through PropertyChanged.
    /// </summary>
    public class ContactHistoryViewModel : IContactHistoryViewModel, ISubRoom, INotifyPropertyChanged
    {
        /// <summary>
        /// Used as a factory as well as a locator: every search, content load and name lookup
        /// resolves a new response object from it, so concurrent requests never share response
        /// state.
        /// </summary>
        private IUnityContainer container;
        private IContactHandling contactHandling;
        private readonly IEventAggregator aggregator;
        private readonly IViewManager viewManager;
        private ILogger log;
        /// <summary>
        /// Written by QuickSearch after a successful call and again on every isFinished
        /// notification from any search response, so it holds whatever the most recent response
        /// reported.
        /// </summary>
        private string scrollId;
        private ILastAlertErrorViewModel errorViewModel;
        private IRoutingBasedManager routingBaseManager;
        private IAgent agent;
        /// <summary>
        /// Carries "isFinished" and "ErrorMessage" with the response or message as value, and
        /// "allowActionToCommand" with a bool, so listeners tell notifications apart by property
        /// name.
        /// </summary>
        public event InfoEventHandler EventNotifyPropChanged;

        /// <summary>
        /// TargetId of the events published for interaction content and for the right panel, so
        /// only views of this sub-room react to them.
        /// </summary>
        private string subRoom;
        private string headerIDLanguage;
        private string header;
        /// <summary>
        /// Drives two things: which data source content loads read from (Archive or Main), and,
        /// through SetAnAbilityToSearchInArchive, whether archive search is offered.
        /// </summary>
        private eTimePeriod periodTimeSearch;
        /// <summary>
        /// Only assigned through DisplayedContactOfInteraction, so the PropertyChanged subscription
        /// always follows the object held here.
        /// </summary>
        private IIWContact displayedContactOfInteraction;

        /// <summary>
        /// Resolved by the container and passed in through the constructor; the shown code stores
        /// it without calling it.
        /// </summary>
        IInteractionManager interactionManager;
        IInteraction interaction;
        /// <summary>
        /// Set by RegisterInteraction when the context holds a case;
        /// ContactHistoryViewModel_PropertyChanged reads its MainInteraction when that property
        /// changes.
        /// </summary>
        ICase iCase;
        /// <summary>
        /// Used as SourceId of LoadHistoryView events. It is only written when a case is
        /// registered, so registering a plain interaction later keeps the earlier case id.
        /// </summary>
        string caseId;
        /// <summary>
        /// Filled by PublishContactEvent from a consultation's attached data and returned by
        /// GetContactID.
        /// </summary>
        private string contactId;

        /// <summary>
        /// Cleared at the start of every content load and replaced in the content completion
        /// handler, so it describes the contact of the most recently loaded content.
        /// </summary>
        private IIWContact iwContact;
        /// <summary>
        /// Mode passed to GetValidHistoryQuickSearchAttributesFieldNames to pick the quick-search
        /// keys.
        /// </summary>
        public string ContactMode = "InteractionSearch";
        /// <summary>
        /// Null before any search, 0 once the last request finished, otherwise the id StopSearch
        /// cancels.
        /// </summary>
        int? lastRequestReferenceId;
        /// <summary>
        /// Holds the configured history columns, quick-search keys and media conditions; the grid,
        /// filter and search methods read it.
        /// </summary>
        IInteractionContactAttributes interactionContactAttributes;
        IManagerInteractionContactAttributes managerInteractionContactAttributes;
        /// <summary>
        /// Resolved once in the constructor. Every request and attribute query receives this same
        /// object, and SetHistoryContext and the assigned-contact branch of SearchBasic change it
        /// in place.
        /// </summary>
        IHistoryContext historyContext;
        /// <summary>
        /// A new instance is resolved for every load, so a reference taken from
        /// GetInteractionContentCurrent before a load keeps pointing at the previous content.
        /// </summary>
        IIWInteractionContent iInteractionContent;
        private bool canAccessArchive;

        /// <summary>
        /// Returns null from the start of GetInteractionContent until its completion handler has
        /// fetched the contact, and stays null when that fetch fails.
        /// </summary>
        public IIWContact GetIWContactCurrent()
        {
            return iwContact;
        }

        public void ClearIWContactCurrent()
        {
            iwContact = null;
        }


        /// <summary>
        /// Returns the content object of the latest load even while that load is still running, so
        /// its fields may still be empty.
        /// </summary>
        public IIWInteractionContent GetInteractionContentCurrent()
        {
            return iInteractionContent;
        }



        public IInteractionContactAttributes GetInteractionContactAttributes()
        {
            return interactionContactAttributes;
        }
        private string selectedInteractionId;
        /// <summary>
        /// Starts in tree mode; SearchBasic and SearchAdvancedMode receive the display mode as a
        /// parameter, so this value only feeds bindings.
        /// </summary>
        private bool treeViewMode = true;
        /// <summary>
        /// Starts true until Initialize copies the index state from contactHandling.
        /// </summary>
        private bool isSearchable = true;
        private bool isAdvancedSearchEnabled = true;
        private bool canSearchArchive = true;
        /// <summary>
        /// The collection the view binds to. It is replaced as a whole by a copy of the
        /// construction tree once every node has a sender name.
        /// </summary>
        private SortableObservableCollection<IInteractionItemViewModel> interactionItems;
        private Visibility showInteractionInformation = Visibility.Collapsed;
        /// <summary>
        /// Working tree that contactHandlingResponse_PropertyChanged fills in place with sender
        /// names before it is copied into InteractionItems.
        /// </summary>
        private SortableObservableCollection<IInteractionItemViewModel> interactionItemsConstruction;
        private bool isLoadTreeDone;
        /// <summary>
        /// Starts as an empty string; registering a plain interaction sets it to null, and case
        /// user data sets the contact server's interaction id.
        /// </summary>
        private string mainInteractionUCSInteractionId = "";

        /// <summary>
        /// log must be assigned before CanAccessArchive, because its setter writes to the log.
        /// interactionContactAttributes stays null until initInteractionContactAttibutes runs.
        /// </summary>
        public ContactHistoryViewModel(IUnityContainer container, IViewManager viewManager, IContactHandling contactHandling, IEventAggregator aggregator, ILogger log, IRoutingBasedManager routingBaseManager, IAgent agent, IInteractionManager interactionManager)
        {
            // Only the dependencies are stored here; nothing is subscribed until Initialize runs.
            this.container = container;
            this.contactHandling = contactHandling;
            this.aggregator = aggregator;
            // A child logger named after this class tags every message written below.
            this.log = log.CreateChildLogger("ContactHistoryViewModel");
            this.routingBaseManager = routingBaseManager;
            this.agent = agent;
            this.interactionManager = interactionManager;
            this.viewManager = viewManager;

            interactionContactAttributes = null;
            // Both are resolved once, so all searches and attribute lookups of this instance share
            // one manager and one history context.
            managerInteractionContactAttributes = container.Resolve<IManagerInteractionContactAttributes>();
            historyContext = container.Resolve<IHistoryContext>();
            // Page size sent with every request.
            PageMaxSize = 10;
            // Starts empty, so the filter loops in the search methods produce an empty
            // ConditionFilter until filters are added.
            InteractionFilter = new Hashtable();
            // Searches run against the history context value unless this is set, in which case
            // SearchBasic replaces that value with the displayed contact's Id.
            isSearchingAssignContact = false;
            // Going through the setter also sets PeriodTimeSearchMinValue and raises both
            // notifications; with the option off the setter forces false anyway.
            CanAccessArchive = ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canAccessArchive"];
            // Commands start enabled; the setter raises PropertyChanged even though nothing is
            // bound yet.
            NoActionInProgress = true;
        }

        /// <summary>
        /// Subscribed in Initialize and removed in Release. Every other property name is ignored.
        /// </summary>
        private void contactHandling_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IndexInteractionProperty":
                    // The IsSearchable setter resets and then recomputes CanSearchArchive, so a
                    // change of index state also updates archive access.
                    IsSearchable = (contactHandling.IndexInteractionProperty == IndexPropertyValue.True);
                    break;
            }
        }

        /// <summary>
        /// Raises PropertyChanged only on a real change, so bindings that write the same value back
        /// cause no loop.
        /// </summary>
        public bool TreeViewMode
        {
            get { return treeViewMode; }
            set
            {
                if (treeViewMode != value)
                {
                    treeViewMode = value;
                    OnPropertyChanged("TreeViewMode");
                }
            }
        }

        /// <summary>
        /// Holds the id the view has selected; the shown code only stores and announces it.
        /// </summary>
        public string SelectedInteractionId
        {
            get { return selectedInteractionId; }
            set
            {
                if (selectedInteractionId != value)
                {
                    selectedInteractionId = value;
                    OnPropertyChanged("SelectedInteractionId");
                }
            }
        }

        /// <summary>
        /// Example: index becomes unavailable while the period is All: CanSearchArchive is set
        /// false, isSearchable becomes false, and SetAnAbilityToSearchInArchive then copies false
        /// into CanSearchArchive.
        /// </summary>
        public bool IsSearchable
        {
            get { return isSearchable; }
            set
            {
                // Only a change of value resets CanSearchArchive, and SetAnAbilityToSearchInArchive
                // then recomputes it.
                if (isSearchable != value)
                {
                    CanSearchArchive = false; // to prevent from requesting archives
                    isSearchable = value;
                    SetAnAbilityToSearchInArchive();
                    OnPropertyChanged("IsSearchable");
                }
            }
        }

        /// <summary>
        /// The setter stores the raw flag, so once isSearchable is true again the getter reports
        /// the value that was last assigned.
        /// </summary>
        public bool IsAdvancedSearchEnabled
        {
            // Reads false whenever interaction search is not possible, whatever was assigned.
            get { return isSearchable && isAdvancedSearchEnabled; }
            set
            {
                if (isAdvancedSearchEnabled != value)
                {
                    isAdvancedSearchEnabled = value;
                    // Recomputed here even though archive access does not read this flag, which
                    // keeps CanSearchArchive current after any search-related change.
                    SetAnAbilityToSearchInArchive();
                    OnPropertyChanged("IsAdvancedSearchEnabled");
                }
            }
        }

        /// <summary>
        /// Archive search is turned off only when the archive-search option is off and the period
        /// is Archive. Otherwise it follows isSearchable.
        /// </summary>
        private void SetAnAbilityToSearchInArchive()
        {            
            // Examples: option off and period Archive gives false; option off and period All with
            // isSearchable true gives true; option on gives isSearchable whatever the period.
            if (!ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canSearchArchive"] &&
                PeriodTimeSearch == eTimePeriod.Archive)
            {
                CanSearchArchive = false;               
            }
            else CanSearchArchive = isSearchable;
        }

        /// <summary>
        /// Only IsSearchable and SetAnAbilityToSearchInArchive change this value, and
        /// PropertyChanged fires only when it really changes.
        /// </summary>
        public bool CanSearchArchive
        {
            get
            {
                return canSearchArchive;
            }
            // Kept private so the archive state can only be derived from the option, the period
            // and the index state, never set directly by a binding.
            private set
            {
                if (canSearchArchive != value)
                {
                    canSearchArchive = value;
                    OnPropertyChanged("CanSearchArchive");
                }
            }
        }

        /// <summary>
        /// Compared by reference, so replacing it with a new copy always notifies, while edits
        /// inside the current collection do not go through this setter.
        /// </summary>
        public SortableObservableCollection<IInteractionItemViewModel> InteractionItems
        {
            get { return interactionItems; }
            set
            {
                if (interactionItems != value)
                {
                    interactionItems = value;
                    OnPropertyChanged("InteractionItems");
                }
            }
        }

        /// <summary>
        /// The caller places the tree here before calling getContactsNames, because the name
        /// responses search this collection for matching nodes.
        /// </summary>
        public SortableObservableCollection<IInteractionItemViewModel> InteractionItemsConstruction
        {
            get { return interactionItemsConstruction; }
            set
            {
                if (interactionItemsConstruction != value)
                {
                    interactionItemsConstruction = value;
                    OnPropertyChanged("InteractionItemsConstruction");
                }
            }
        }

        /// <summary>
        /// Every assignment in this class sets true, and the change check means PropertyChanged
        /// fires only for the first of them until something outside sets it back to false.
        /// </summary>
        public bool IsLoadTreeDone
        {
            get { return isLoadTreeDone; }
            set
            {
                if (isLoadTreeDone != value)
                {
                    isLoadTreeDone = value;
                    OnPropertyChanged("IsLoadTreeDone");
                }
            }
        }

        /// <summary>
        /// Expected to be an IDictionary&lt;string, object&gt;. GestDictionnary derives the caller
        /// and context ids from it, PublishContactEvent writes "ContactObject" into it, and Release
        /// sets it to null.
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// Plain storage with no notification; it is read when events are published, so it must be
        /// set before the view starts loading content or toggling the panel.
        /// </summary>
        public string SubRoom
        {
            get { return subRoom; }
            set { subRoom = value; }
        }

        /// <summary>
        /// Returns the last contact id read from a consultation's attached data by
        /// PublishContactEvent, or null if none has been read.
        /// </summary>
        public string GetContactID()
        {
            return contactId;
        }

        /// <summary>
        /// When true, SearchBasic searches the displayed contact's history, and
        /// RefreshContactHistoryView publishes only for that contact instead of reloading from the
        /// interaction.
        /// </summary>
        public bool isSearchingAssignContact { get; set; }
        /// <summary>
        /// Passed to every AlertError built here, so alerts land in the section the view chose.
        /// </summary>
        public string AlertSection { get; set; }

        public bool FilterVoiceActivated { get; set; }

        public bool FilterEmailActivated { get; set; }

        public bool FilterChatActivated { get; set; }

        public bool FilterSmsActivated { get; set; }

        public bool FilterOpenMediaActivated { get; set; }

        /// <summary>
        /// Values are expected to be IFilterInteraction; the search loops skip any other value
        /// through the "as" cast.
        /// </summary>
        public Hashtable InteractionFilter { get; set; }

        /// <summary>
        /// Maps an attribute name to a Hashtable of condition lists, read by GetConditionBasic for
        /// every attribute other than MediaTypeId.
        /// </summary>
        public Hashtable ConditionByCustomAttribute { get; set; }

        /// <summary>
        /// Returns the interaction set by RegisterInteraction or by a case's main-interaction
        /// change, or null before registration.
        /// </summary>
        public IInteraction GetIInteraction()
        {
            return interaction;
        }

        /// <summary>
        /// Raises Header as well because Header is computed from this key. InitLabel writes the
        /// field directly, so its changes are announced only when a caller raises Header.
        /// </summary>
        public string HeaderIDLanguage
        {
            get { return headerIDLanguage; }
            private set
            {
                headerIDLanguage = value;
                OnPropertyChanged("HeaderIDLanguage");
                OnPropertyChanged("Header");
            }
        }

        /// <summary>
        /// Translated on every read with the current culture's dictionary, so a culture change only
        /// shows once Header is raised again.
        /// </summary>
        public string Header
        {
            get
            {
                // "History" is given as the default text for a key that has no translation.
                var searchDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                return searchDictionary.Translate(headerIDLanguage, "Text", "History", typeof (string)) as string;
            }
        }

        /// <summary>
        /// Read by InitLabel to choose the header key; Initialize fills it from the context entry.
        /// </summary>
        public bool IsContactOwnerIdScope { get; set; }

        /// <summary>
        /// Passes the internal attribute name to the configured attribute set, so
        /// initInteractionContactAttibutes must have run first.
        /// </summary>
        public string GetInxAttrDisplayName(string inxAttr)
        {
            var interactionContactAttributes = GetInteractionContactAttributes();
            return interactionContactAttributes.GetHistoryDisplayedColumn(inxAttr);
        }

        /// <summary>
        /// Returns the attribute names used as columns in tree mode; the search methods use them in
        /// place of the grid columns.
        /// </summary>
        public string[] GetInxAttrForTree()
        {
            var interactionContactAttributes = GetInteractionContactAttributes();
            return interactionContactAttributes.GetHistoryAttributesForTree(historyContext);
        }

        /// <summary>
        /// Like GetDisplayFieldContactsInGrid, but returns field objects with only MediaTypeId
        /// forced to the front, displayed as Short. Example: 4 configured fields including
        /// MediaTypeId give 1+4-1=4 entries. size is never below 1.
        /// GetInteractionContactAttributes() is not null-checked, so
        /// initInteractionContactAttibutes must have run first.
        /// </summary>
        public IContactAttributeField[] GetDisplayAttributFieldContactsInGrid()
        {
            // Example without MediaTypeId: three configured fields give size 1+3=4, and the result
            // is the forced MediaTypeId entry followed by those three in their configured order.
            var attributes = GetInteractionContactAttributes().GetValidHistoryDisplayedColumns(historyContext);
            int size = 1;
            bool hasMediaType = false;

            if (attributes != null)
            {
                size += attributes.Length;

                foreach (IContactAttributeField field in attributes)
                {
                    if (string.Compare(field.FieldName, "MediaTypeId") == 0)
                    {
                        --size;
                        hasMediaType = true;
                    }
                }
            }

            var displayedColumns = new IContactAttributeField[size];
            if (size > 0)
            {
                int displayedColumnsIndex = 0;
                // A new field object is resolved on every call, so changing the returned
                // MediaTypeId entry does not change later results.
                var field = container.Resolve<IContactAttributeField>();
                field.FieldName = "MediaTypeId";
                field.DisplayType = AttributeDisplayType.Short;
                displayedColumns[displayedColumnsIndex++] = field;
                if (attributes != null)
                {
                    foreach (IContactAttributeField attribute in attributes)
                    {
                        // Once hasMediaType is known, the configured MediaTypeId entry is dropped
                        // so only the forced Short version remains at the front.
                        if (!hasMediaType || (string.Compare(attribute.FieldName, "MediaTypeId") != 0))
                        {
                            displayedColumns[displayedColumnsIndex++] = attribute;
                        }
                    }
                }
            }
            return displayedColumns;
        }

        /// <summary>
        /// Returns the column names for list requests. MediaTypeId, TypeId and SubtypeId always
        /// come first, followed by the configured columns without those three. Example: configured
        /// {"Subject","TypeId","StartDate"} gives size 3+3-1=5 and returns
        /// {"MediaTypeId","TypeId","SubtypeId","Subject","StartDate"}. With no attributes loaded,
        /// only the three fixed names are returned.
        /// </summary>
        public string[] GetDisplayFieldContactsInGrid()
        {
            int size = 3; // MediaTypeId TypeId SubtypeId
            bool hasMediaType = false;
            bool hasInteractionType = false;
            bool hasSubtype = false;
            string[] attributes = null;

            if (interactionContactAttributes != null)
            {
                attributes = interactionContactAttributes.GetValidHistoryDisplayedColumnsFieldNames(historyContext);

                if (attributes != null)
                {
                    // size starts at 3 plus every configured name and is decremented once for each
                    // occurrence of a fixed name. The fill loop skips every such occurrence, so
                    // the array is filled exactly.
                    size += attributes.Length;
                    foreach (string field in attributes)
                    {
                        if (string.Compare(field, "MediaTypeId") == 0)
                        {
                            --size;
                            hasMediaType = true;
                        }


                        if (string.Compare(field, "TypeId") == 0)
                        {
                            --size;
                            hasInteractionType = true;
                        }

                        if (string.Compare(field, "SubtypeId") == 0)
                        {
                            --size;
                            hasSubtype = true;
                        }
                    }
                }
            }
            // Example with duplicates: {"TypeId","TypeId"} gives 3+2-2=3, and both copies are
            // skipped by the fill loop, so only the fixed three names come back.
            var displayedColumns = new string[size];
            if (size > 0)
            {
                int displayedColumnsIndex = 0;
                // The three fixed names are written in this order whatever position they had in
                // the configuration.
                displayedColumns[displayedColumnsIndex++] = "MediaTypeId";
                displayedColumns[displayedColumnsIndex++] = "TypeId";
                displayedColumns[displayedColumnsIndex++] = "SubtypeId";
                if (attributes != null)
                {
                    foreach (string field in attributes)
                    {
                        if (!hasMediaType || (string.Compare(field, "MediaTypeId") != 0))
                        {
                            if (!hasInteractionType || (string.Compare(field, "TypeId") != 0))
                            {
                                if (!hasSubtype || (string.Compare(field, "SubtypeId") != 0))
                                {
                                    displayedColumns[displayedColumnsIndex++] = field;
                                }
                            }
                        }
                    }
                }
            }
            return displayedColumns;
        }


        /// <summary>
        /// Copied into every request response; the constructor sets 10.
        /// </summary>
        public int PageMaxSize { get; set; }

        public bool ContactCount { get; set; }

        /// <summary>
        /// Stored only; no method in this class reads it.
        /// </summary>
        public IMyContactHistoryView View { get; set; }

        /// <summary>
        /// When the task option is off the stored value is always false, whatever is assigned.
        /// Archive becomes the minimum period only when access is granted; otherwise the minimum is
        /// All.
        /// </summary>
        public bool CanAccessArchive
        {
            get { return canAccessArchive; }
            set
            {
                // The option is read on every assignment, so the result follows the current option
                // state and not the state at construction.
                if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canAccessArchive"])
                {

                    canAccessArchive = value;
                    if (canAccessArchive)
                    {
                        PeriodTimeSearchMinValue = eTimePeriod.Archive;
                    }
                    else
                    {
                        PeriodTimeSearchMinValue = eTimePeriod.All;
                    }
                    // Logged only when the option allows archive access; the forced-false branch
                    // below writes nothing to the log.
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("CanAccessArchive set to {0}", canAccessArchive.ToString());
                    }

                    OnPropertyChanged("CanAccessArchive");
                    OnPropertyChanged("PeriodTimeSearchMinValue");
                }
                else
                {
                    // Both notifications are raised here too, so bindings refresh even though the
                    // stored value may already have been false.
                    canAccessArchive = false;
                    PeriodTimeSearchMinValue = eTimePeriod.All;
                    OnPropertyChanged("CanAccessArchive");
                    OnPropertyChanged("PeriodTimeSearchMinValue");
                }


            }
        }

        /// <summary>
        /// An auto-property that raises nothing by itself; CanAccessArchive raises
        /// PeriodTimeSearchMinValue each time it sets it.
        /// </summary>
        public eTimePeriod PeriodTimeSearchMinValue { get; set; }

        /// <summary>
        /// Bindings are notified before archive access is recomputed, so a handler that reads
        /// CanSearchArchive during that notification still sees the old value.
        /// </summary>
        public eTimePeriod PeriodTimeSearch
        {
            get { return periodTimeSearch; }
            set
            {
                if (value != periodTimeSearch)
                {
                    periodTimeSearch = value;
                    OnPropertyChanged("PeriodTimeSearch");
                    // A change of period can switch archive search on or off when the
                    // archive-search option is off.
                    SetAnAbilityToSearchInArchive();
                }
            }
        }

        /// <summary>
        /// Moves the PropertyChanged subscription to the new contact. Only
        /// "ContactAttributeInfoChanged" is forwarded, as DisplayedContactOfInteractionChanged. The
        /// property itself raises no PropertyChanged.
        /// </summary>
        public IIWContact DisplayedContactOfInteraction
        {
            get { return displayedContactOfInteraction; }
            set
            {
                if (value != displayedContactOfInteraction)
                {
                    if (displayedContactOfInteraction != null)
                    {
                        // The old contact is unsubscribed first, so its later attribute changes no
                        // longer reach DisplayedContactOfInteractionChanged.
                        displayedContactOfInteraction.PropertyChanged -=
                            displayedContactOfInteraction_PropertyChanged;
                    }
                    displayedContactOfInteraction = value;
                    if (displayedContactOfInteraction != null)
                    {
                        displayedContactOfInteraction.PropertyChanged +=
                            displayedContactOfInteraction_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Other property names of the contact are ignored.
        /// </summary>
        private void displayedContactOfInteraction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ContactAttributeInfoChanged")
            {
                OnDisplayedContactOfInteractionChanged();
            }
        }

        /// <summary>
        /// The event carries no data; listeners read DisplayedContactOfInteraction again to get the
        /// changed attributes.
        /// </summary>
        private void OnDisplayedContactOfInteractionChanged()
        {
            if (DisplayedContactOfInteractionChanged != null)
            {
                DisplayedContactOfInteractionChanged(this, new EventArgs());
            }
        }

        public event EventHandler DisplayedContactOfInteractionChanged;

        /// <summary>
        /// Each label below asks the current language dictionary on every read, so a binding that
        /// reads it again picks up a culture change.
        /// </summary>
        public string TextWaterMarkHistoryListGridWait
        {
            get { return LanguageDictionary.Current.Translate<string>("Contacts.ContactHistoryView.WaterMarkHistoryListGridWait", "Text", "Please wait..."); }
        }

        public string TextWaterMarkHistoryListGridNoItems
        {
            get { return LanguageDictionary.Current.Translate<string>("Contacts.ContactHistoryView.WaterMarkHistoryListGridNoItems", "Text", "No item"); }
        }

        public string TooltipConditionField
        {
            get { return LanguageDictionary.Current.Translate<string>("Contacts.ContactHistoryView.TooltipConditionField", "ToolTip", "Choice the conditionnal field"); }
        }

        public string TooltipConditionGroupField
        {
            get { return LanguageDictionary.Current.Translate<string>("Contacts.ContactHistoryView.TooltipConditionGroupField", "ToolTip", "Choice group of conditionnal fields"); }
        }

        public string NameConditionField
        {
            get { return LanguageDictionary.Current.Translate<string>("Contacts.ContactHistoryView.TooltipConditionField", "Name", "Search field"); }
        }

        public string TooltipConditionComparator
        {
            get { return LanguageDictionary.Current.Translate<string>("Contacts.ContactHistoryView.TooltipConditionComparator", "ToolTip", "Choice the conditionnal field"); }
        }

        public string NameConditionComparator
        {
            get { return LanguageDictionary.Current.Translate<string>("Contacts.ContactHistoryView.TooltipConditionComparator", "Name", "Search field"); }
        }

        public string TooltipEditSearchAdvanced
        {
            get { return LanguageDictionary.Current.Translate<string>("Contacts.ContactHistoryView.TooltipEditSearchAdvanced", "ToolTip", "Enter the word to search"); }
        }

        public string NameEditSearchAdvanced
        {
            get { return LanguageDictionary.Current.Translate<string>("Contacts.ContactHistoryView.TooltipEditSearchAdvanced", "Name", "The word to search: "); }
        }

        public string TooltipButtonOpenCalendarSearchAdvanced
        {
            get { return LanguageDictionary.Current.Translate<string>("Contacts.ContactHistoryView.TooltipButtonOpenCalendarSearchAdvanced", "ToolTip", "Enter the word to search"); }
        }

        public string NameButtonOpenCalendarSearchAdvanced
        {
            get { return LanguageDictionary.Current.Translate<string>("Contacts.ContactHistoryView.TooltipButtonOpenCalendarSearchAdvanced", "Name", "Enter the word to search"); }
        }

        public string TooltipButtonSuppressFieldInformation
        {
            get { return LanguageDictionary.Current.Translate<string>("Contacts.ContactAdvancedSearch.TooltipButtonSuppressFieldInformation", "ToolTip", "Suppress this field information"); }
        }

        public string TooltipButtonPutThisValueAtBlank
        {
            get { return LanguageDictionary.Current.Translate<string>("Contacts.ContactInformationView.TooltipButtonPutThisValueAtBlank", "ToolTip", "Erase this value"); }
        }

        /// <summary>
        /// The slider texts use TranslateFormat with no default text, unlike the labels above.
        /// </summary>
        public string SliderPeriodTextTimeChoiceArchText
        {
            get { return LanguageDictionary.Current.TranslateFormat("Contacts.ContactHistoryView.SliderPeriodTextTimeChoiceArch", "Text"); }
        }

        public string SliderPeriodTextTimeChoiceAllText
        {
            get { return LanguageDictionary.Current.TranslateFormat("Contacts.ContactHistoryView.SliderPeriodTextTimeChoiceAll", "Text"); }
        }

        public string SliderPeriodTextTimeChoice1MText
        {
            get { return LanguageDictionary.Current.TranslateFormat("Contacts.ContactHistoryView.SliderPeriodTextTimeChoice1M", "Text"); }
        }

        public string SliderPeriodTextTimeChoice1WText
        {
            get { return LanguageDictionary.Current.TranslateFormat("Contacts.ContactHistoryView.SliderPeriodTextTimeChoice1W", "Text"); }
        }

        public string SliderPeriodTextTimeChoice1DText
        {
            get { return LanguageDictionary.Current.TranslateFormat("Contacts.ContactHistoryView.SliderPeriodTextTimeChoice1D", "Text"); }
        }

        /// <summary>
        /// True when any one of the three detail, notepad or case-data options is on; the options
        /// are read on every access.
        /// </summary>
        public bool CanUseAnyContactHistoryDetails
        {
            get
            {
                return ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistoryDetail"] || ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistoryNotePad"] || ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistoryCaseData"];
            }
        }

        private bool _NoActionInProgress;

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value does not change.
        /// </summary>
        public bool NoActionInProgress
        {
            get { return _NoActionInProgress; }
            set
            {
                _NoActionInProgress = value;
                OnPropertyChanged("NoActionInProgress");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the event to a local is not done, so a handler removed on another thread between
        /// the check and the call could leave it null.
        /// </summary>
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Either a culture or a dictionary change makes the header key be chosen again and the
        /// header translated again.
        /// </summary>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
            {
                // Header is translated on every get, so raising it is enough to pick up the new
                // culture.
                OnPropertyChanged("Header");
                InitLabel();
            }
        }

        /// <summary>
        /// Context is expected to be an IDictionary&lt;string, object&gt;. A missing
        /// "IsContactOwnerIdScope" keeps false, and a non-bool value makes the cast throw. The
        /// scope is read before InitLabel because it chooses the header key.
        /// </summary>
        public void Initialize(object context)
        {
            // LanguageContext.Instance is a singleton, so this subscription keeps the view model
            // reachable until Release removes it.
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
            Context = context;

            bool? isContactOwnerIdScope = false;
            isContactOwnerIdScope = (bool?)(Context as IDictionary<string, object>).TryGetValue("IsContactOwnerIdScope");
            if (isContactOwnerIdScope.HasValue)
            {
                IsContactOwnerIdScope = isContactOwnerIdScope.Value;
            }

            // The header key is picked once the scope is known; the field is written directly, so
            // Header is not raised here.
            InitLabel();

            // Without contactHandling the searchable state keeps its default of true and no index
            // changes are followed.
            if (contactHandling != null)
            {
                // The current index state is applied before subscribing; later changes arrive
                // through contactHandling_PropertyChanged.
                IsSearchable = (contactHandling.IndexInteractionProperty == IndexPropertyValue.True);
                contactHandling.PropertyChanged += contactHandling_PropertyChanged;

            }


        }

        /// <summary>
        /// Undoes the Initialize subscriptions. Interaction subscriptions are removed by
        /// UnregisterInteraction, not here.
        /// </summary>
        public void Release()
        {
            // Setting the attributes to null means initInteractionContactAttibutes has to run
            // again before any search after a later Initialize.
            if (interactionContactAttributes != null)
            {
                interactionContactAttributes = null;
            }

            if (contactHandling != null)
            {
                contactHandling.PropertyChanged -= contactHandling_PropertyChanged;
            }

            // Removes the singleton subscription added in Initialize, which otherwise keeps this
            // instance alive.
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
            Context = null;
        }

        /// <summary>
        /// Determine whether the interaction server is connected
        /// </summary>
        /// <returns>True if UCS is opened</returns>
        public bool IsConnectionUcsOK()
        {
            // Without a contactHandling instance the connection is reported as closed.
            if (contactHandling != null)
            {
                return contactHandling.isUCSConnectionOpened();
            }
            return false;
        }


        /// <summary>
        /// check searchable status 
        /// </summary> 
        public bool IsSearchEnabled()
        {
            // Unlike IsSearchable, this reads the current index state from contactHandling on
            // every call and does not change any property.
            if (contactHandling == null)
                return false;

            bool searchable = (contactHandling.IndexInteractionProperty == IndexPropertyValue.True);
            if (!searchable)
            {
                log.InfoFormat("Interaction search impossible ");

                // The alert is published only when search is impossible; the empty parameter fills
                // the alert text's single slot.
                var noInteractionIndexError = aggregator.GetEvent<AlertEvent>();
                var alert = new AlertError(AlertSection);
                alert.Id = "Contacts.ContactHandling.UCSErrorNoInteractionIndex";
                alert.Target = "Text";
                alert.Parameters = new object[] {""};
                noInteractionIndexError.Publish(alert);

            }
            return searchable;
        }





        /// <summary>
        /// Init Label
        /// </summary>
        protected void InitLabel()
        {
            // The dictionary fetched here is not used to translate anything; Header does its own
            // lookup on every read.
            var requestDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            if (IsContactOwnerIdScope)
            {
                headerIDLanguage = "Contacts.ContactHistoryView.HeaderContactMyHistory";
            }
            else
            {
                headerIDLanguage = "Contacts.ContactHistoryView.HeaderContactHistory";
            }
        }

        /// <summary>
        /// Must run before any search or column method, since they use these attributes without a
        /// null check.
        /// </summary>
        public void initInteractionContactAttibutes()
        {
            // Replaces the attribute set for the current history context, so after
            // SetHistoryContext it has to run again to pick up that context's columns.
            interactionContactAttributes = managerInteractionContactAttributes.GetInteractionContactAttributes(historyContext);
        }

        /// <summary>
        /// Cancels the last pending request
        /// </summary>
        /// <returns></returns>
        public bool StopSearch()
        {
            // Cancels only when a positive reference id is recorded. It is null before any search
            // and 0 after the last one finished.
            bool bRes = false;

            // Example: after a search whose response reported reference 17, StopSearch sends the
            // cancel for 17 and returns true; once that response finishes the id is 0 and
            // StopSearch returns false.
            if (lastRequestReferenceId != null && lastRequestReferenceId > 0)
            {
                // The true result only says that a cancel was handed to contactHandling; its own
                // outcome is not checked.
                contactHandling.CancelRequest(GestDictionnary.GetCallerId(Context), lastRequestReferenceId);
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// isLoadListAvailable  IIW5 implementation
        /// </summary>
        /// <returns></returns>
        [Obsolete]
        public bool isListModeAvailable()
        {
            // Always returns false.
            return false;
        }





        /// <summary>
        /// Changes the shared context in place. The same object is passed to every request and
        /// attribute query.
        /// </summary>
        public void SetHistoryContext(string contextType, string contextValue)
        {
            // Changes the object every search and attribute query shares, so it affects the next
            // search without any further call.
            historyContext.type = contextType;
            historyContext.value = contextValue;
        }


        /// <summary>
        /// Returns the shared instance itself, so changes the caller makes to it affect later
        /// searches.
        /// </summary>
        public IHistoryContext GetHistoryContext()
        {
            return historyContext;
        }




        /// <summary>
        /// Loads the content asynchronously. On completion the handler fetches the contact and
        /// publishes LoadInteractionInformation. iwContact is cleared first, so GetIWContactCurrent
        /// returns null until the new contact arrives.
        /// </summary>
        public void GetInteractionContent(String sInteractionId)
        {
            // The history period chooses the store below, so the content comes from the same store
            // the list was searched in.
            log.Info("GetInteractionContent");

            // The new content object is also what GetInteractionContentCurrent returns from now
            // on, even before the request completes.
            iInteractionContent = container.Resolve<IIWInteractionContent>();
            if (log.IsDebugEnabled)
                log.Debug("[.defaultContactDisplayName.] GetInteractionContent... iwContact = null!!");
            iwContact = null;

            IInteractionContentHandlingResponse interactionContentHandlingResponse = container.Resolve<IInteractionContentHandlingResponse>();
            interactionContentHandlingResponse.interactionContent = iInteractionContent;
            interactionContentHandlingResponse.isError = false;
            interactionContentHandlingResponse.isFinished = false;
            // The handler is attached before the request is sent, so a completion raised during
            // the call is not missed.
            interactionContentHandlingResponse.PropertyChanged += interactionContentHandlingResponse_PropertyChanged;


            NullableDataSourceType DataSource = null;
            // The Archive period reads from the archive store and every other period from the main
            // store. This matches the store the history list was searched in.
            if (PeriodTimeSearch == eTimePeriod.Archive)
            {
                DataSource = new NullableDataSourceType(DataSourceType.Archive);
            }
            else
            {
                DataSource = new NullableDataSourceType(DataSourceType.Main);
            }
            bool bRes = contactHandling.GetInteractionContent(sInteractionId,
                                                              DataSource,
                                                              true,
                                                              false,
                                                              interactionContentHandlingResponse);

            // A failed call is only logged; iwContact stays null and nothing is published.
            if (bRes == false)
            {
                log.Error("Error Call GetInteractionContent");
            }
        }

        /// <summary>
        /// Synchronous variant with no completion handler. No contact lookup or
        /// LoadInteractionInformation publish follows, so iwContact stays null.
        /// </summary>
        public bool GetInteractionContentSyn(String sInteractionId)
        {
            // Mirrors GetInteractionContent but subscribes no handler, so the caller reads the
            // content object once this returns.
            log.Info("GetInteractionContentSyn");

            iInteractionContent = container.Resolve<IIWInteractionContent>();
            if (log.IsDebugEnabled)
                log.Debug("[.defaultContactDisplayName.] GetInteractionContentSyn... iwContact = null!!");
            iwContact = null;

            IInteractionContentHandlingResponse interactionContentHandlingResponse = container.Resolve<IInteractionContentHandlingResponse>();
            interactionContentHandlingResponse.interactionContent = iInteractionContent;
            interactionContentHandlingResponse.isError = false;
            interactionContentHandlingResponse.isFinished = false;

            NullableDataSourceType DataSource = null;
            if (PeriodTimeSearch == eTimePeriod.Archive)
            {
                DataSource = new NullableDataSourceType(DataSourceType.Archive);
            }
            else
            {
                DataSource = new NullableDataSourceType(DataSourceType.Main);
            }
            // Returns the call's result to the caller, which has to decide what to do when it is
            // false.
            bool bRes = contactHandling.GetInteractionContentSyn(sInteractionId,
                                                              DataSource,
                                                              true,
                                                              false,
                                                              interactionContentHandlingResponse);

            if (bRes == false)
            {
                log.Error("Error Call GetInteractionContentSyn");
            }
            return bRes;
        }

        /// <summary>
        /// True only when the option is on and some Status entry differs from "3". The comparison
        /// is case-sensitive. With no Status entry the result is false.
        /// </summary>
        public bool isMarkDonePossible(IIWInteraction iInteraction)
        {
            // Examples: Status entries "3" and "1" give true; a single Status "3" gives false;
            // entries with other names are ignored.
            bool bres = false;

            if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMarkDoneVoiceInteraction"])
            {
                IDataInteraction dataIinteraction;
                foreach (IDataInteraction item in iInteraction.ListDataInteraction)
                {
                    dataIinteraction = item as IDataInteraction;
                    if (string.Compare("Status", dataIinteraction.Name, false) == 0)
                    {
                        if (!((string.Compare("3", dataIinteraction.Value, false) == 0)))
                        {
                            bres = true;
                        }
                    }
                }
            }
            else
            {
                bres = false;
            }
            return bres;
        }

        /// <summary>
        /// Only logs when the response finishes; other property names are ignored.
        /// </summary>
        private void documentHandlingResponse_PropertyChanged(
                    Object sender,
                    PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "isFinished":

                    log.Debug("ContactHistoryViewModel Internal Document Viewer is not implemented yet");
 
                    break;
            }
        }

        /// <summary>
        /// On isFinished, listeners are notified first. Then LastName, FirstName and EmailAddress
        /// are fetched synchronously for the content's ContactId and attached to the content.
        /// Finally the content is published to the ContactHistory view of this SubRoom.
        /// </summary>
        private void interactionContentHandlingResponse_PropertyChanged(
                    Object sender,
                    PropertyChangedEventArgs e)
        {
            // The sender is cast here and used throughout the branch, including when the content
            // is published.
            IInteractionContentHandlingResponse _interactionContentHandlingResponse = sender as IInteractionContentHandlingResponse;

            switch (e.PropertyName)
            {
                case "isFinished":                    
                    // Listeners are told before the contact is fetched, so they see the content
                    // before its IWContact has been attached.
                    InfoPropEventArgs infoPropEventArgs = new InfoPropEventArgs(e.PropertyName, _interactionContentHandlingResponse);
                    if (EventNotifyPropChanged != null)
                        EventNotifyPropChanged(this, infoPropEventArgs);

                    // The context id is taken once and reused as Context of the published event.
                    string context = GestDictionnary.GetContextId(Context);

                    log.Debug("interactionContentHandlingResponse_PropertyChanged... now call GetContactAttributesSynchronous... ");
                    bool bRes = true;
                    IContactHandlingResponse contactHandlingResponse = container.Resolve<IContactHandlingResponse>();

                    // A fresh contact object replaces iwContact on every completion; when the
                    // content has no attributes its Id is left as resolved.
                    iwContact = container.Resolve<IIWContact>();

                    if (_interactionContentHandlingResponse != null
                        && _interactionContentHandlingResponse.interactionContent != null
                        && _interactionContentHandlingResponse.interactionContent.InteractionAttributes != null)
                    {
                        iwContact.Id = _interactionContentHandlingResponse.interactionContent.InteractionAttributes.ContactId;
                    }

                    
                    // The same contact object carries the Id in and receives the attributes back.
                    contactHandlingResponse.contact = iwContact; // In fact this is the input data      

                    // Only the three name and address fields are asked for, which is what
                    // GetInteractionEmailContactInformation reads back.
                    string[] contactAttributeField = new string[3];
                    contactAttributeField[0] = "LastName";
                    contactAttributeField[1] = "FirstName";
                    contactAttributeField[2] = "EmailAddress";
                    
                    // The returned flag decides whether the filled contact is kept or iwContact is
                    // reset to null.
                    bRes = contactHandling.GetContactAttributesSynchronous(contactAttributeField, contactHandlingResponse);

                    if (!bRes)
                    {
                        log.Debug("[.defaultContactDisplayName.] interactionContentHandlingResponse_PropertyChanged... iwContact = null because GetContactAttributesSynchronous returns false");
                        // On failure the content's IWContact is also set to null below.
                        iwContact = null;
                    }
                    else
                    {
                        log.Debug("[.defaultContactDisplayName.] interactionContentHandlingResponse_PropertyChanged... iwContact updated after GetContactAttributesSynchronous");
                    }


                    if (_interactionContentHandlingResponse != null && _interactionContentHandlingResponse.interactionContent != null)
                    {
                         // The content then carries either the filled contact or null, and the
                         // view receives it that way inside the published content.
                         _interactionContentHandlingResponse.interactionContent.IWContact = iwContact;
                    }
                   
                    // Published with SubRoom as TargetId and no SourceId, so only the history view
                    // of this sub-room loads the content.
                    aggregator.GetEvent<GenericViewEvent>().Publish(
                        new GenericEvent
                        {
                            SourceId = null,
                            Target = "ContactHistory",
                            Context = context,
                            TargetId = SubRoom,
                            Action = new[]
                                         {
                                             new GenericAction
                                                 {
                                                     Action = "LoadInteractionInformation",
                                                     Parameters = new object[] {
                                                                        _interactionContentHandlingResponse.interactionContent}
                                                 }
                                         }
                        }
                    );
                    break;
            }
        } 

        /// <summary>
        /// Runs an index-based quick search. Filters use the index syntax joined by " AND ", and
        /// results go into the caller's collections through the response.
        /// </summary>
        public void QuickSearch(ModeListView ModeTreeView, int pageNumber, String valueToSearch, ObservableCollection<IIWInteraction> observableCollectionContactHistory, SortableObservableCollection<IInteractionItemViewModel> InteractionTreeContactHistory)
        {

            // Sends one index search. The caller passes its own list and tree, which the response
            // fills; this method only stores the reference and scroll ids.
            log.Info("QuickSearchHistory");
            // Drops this caller's cached quick-search results before a new search starts.
            contactHandling.QuickSearchInteractionReleaseCache(GestDictionnary.GetCallerId(Context));

            IInteractionRequestResponse interactionRequestResponse = container.Resolve<IInteractionRequestResponse>();

            // The caller id comes from Context, so the cache release above and this request are
            // keyed to the same caller.
            interactionRequestResponse.callerId = GestDictionnary.GetCallerId(Context);
            interactionRequestResponse.observableCollectionInteractionDirectory = observableCollectionContactHistory;
            interactionRequestResponse.InteractionTree = InteractionTreeContactHistory;

            // The response gets this view model as context, so it can read this instance while
            // filling results.
            interactionRequestResponse.Context = this;

            // Page size and page number together select the slice of results; the page number
            // comes from the caller for paging.
            interactionRequestResponse.pageMaxSize = PageMaxSize;
            interactionRequestResponse.pageNumber = pageNumber;
            interactionRequestResponse.isFinished = false;
            // Every call in this class passes false, locking history commands while the request is
            // prepared and sent.
            AllowActionToCommandContactHistory(false);

            // The handler is attached before the request is sent, so referenceId and isFinished
            // changes raised during the call are seen.
            interactionRequestResponse.PropertyChanged += interactionRequestResponse_PropertyChanged;

            //ListOfValidSearchKeysAvaible
            string[] validSearchKeysAvaible = ((InteractionContactAttributes)interactionContactAttributes).GetValidHistoryQuickSearchAttributesFieldNames(ContactMode);

            //Filter
            IInteractionSearchFilter interactionSearchFilter = container.Resolve<IInteractionSearchFilter>();
            // Example, index syntax: a Define filter on MediaTypeId with "email,chat", and a
            // second filter that gives nothing, build the single condition
            // ((AllAttributes:"MediaTypeId=email") OR (AllAttributes:"MediaTypeId=chat")).
            StringBuilder filterCondition = new StringBuilder();
            // Filters are visited in Hashtable order, which is unspecified, so the order of AND-ed
            // conditions can vary.
            foreach (DictionaryEntry validFilter in InteractionFilter)
            {
                // Entries that are not IFilterInteraction are skipped without adding anything.
                IFilterInteraction theFilter = validFilter.Value as IFilterInteraction;
                if (theFilter != null)
                {
                    // AND (( DATA=x ) OR ( DATA=y ) OR (DATA BETWEEN z)) AND (DATA=t) 
                    if ((theFilter.FilterActivated == typeFilter.Define) && ((theFilter.FilterCondition == null)) && (theFilter.FilterExpression != null))
                    {
                        // A Define filter with an expression but no condition list adds that
                        // expression as written, without going through GetConditionBasic.
                        filterCondition.Append(theFilter.FilterExpression);
                        continue;
                    }
                    // false selects the index syntax, matching the " AND " joiner used here.
                    string sCondition = GetConditionBasic(theFilter, false);
                    // " AND " is added only between two non-empty pieces, so Inactive filters
                    // leave no gap.
                    if (!string.IsNullOrEmpty(filterCondition.ToString()) && !string.IsNullOrEmpty(sCondition))
                        filterCondition.Append(" AND ");
                    filterCondition.Append(sCondition);
                }
            }
            // An empty string means no filter restriction at all.
            interactionSearchFilter.ConditionFilter = filterCondition.ToString();
            // The response receives the tree or list mode so it knows which of the two caller
            // collections to fill.
            interactionRequestResponse.historyDisplayMode = ModeTreeView;

            // The quick-search keys limit which attributes valueToSearch is matched against.
            bool bRes = contactHandling.QuickSearchInteraction(
                                            PeriodTimeSearch,
                                            historyContext,
                                            interactionSearchFilter,
                                            valueToSearch,
                                            validSearchKeysAvaible,
                                            interactionRequestResponse);

            // When the response is already finished as the call returns, listeners are told here
            // in addition to whatever the handler raised.
            if (interactionRequestResponse.isFinished)
            {
                InfoPropEventArgs infoPropEventArgs = new InfoPropEventArgs("isFinished", interactionRequestResponse);
                if (EventNotifyPropChanged != null)
                    EventNotifyPropChanged(this, infoPropEventArgs);
            }

            if (bRes == false)
            {
                log.Error("Error Call QuickSearchInteraction");
                return;
            }

            // Stored only on success, so StopSearch can cancel this request. scrollId is kept for
            // the next page.
            lastRequestReferenceId = interactionRequestResponse.referenceId;
            // The reference id stored here is what StopSearch cancels; a later isFinished
            // notification resets it to 0.
            scrollId = interactionRequestResponse.scrollId;
        }


        /// <summary>
        /// Removes one interaction from this caller's cached results, keyed by the same caller id
        /// the searches use.
        /// </summary>
        public void DeleteInteractionFromContactHandlingCache(String interactionId)
        {
            if (log.IsDebugEnabled) log.Debug("DeleteInteractionFromContactHandlingCache... ");
            contactHandling.DeleteInteractionFromCache(GestDictionnary.GetCallerId(Context), interactionId);

        }

        /// <summary>
        /// Handles responses for every search started here. ErrorMessage raises an alert.
        /// isFinished records scrollId and clears the reference id. referenceId records the id for
        /// cancellation.
        /// </summary>
        private void interactionRequestResponse_PropertyChanged(
                    Object sender,
                    PropertyChangedEventArgs e)
        {
            // Shared by QuickSearch, SearchBasic, QuickSearchAdvancedMode and SearchAdvancedMode;
            // state written here belongs to whichever request reported last.
            IInteractionRequestResponse _interactionRequestResponse = sender as IInteractionRequestResponse;

            if (_interactionRequestResponse == null || aggregator == null)
            {
                return;
            }

            switch (e.PropertyName)
            {
                case "ErrorMessage":

                    // Listeners are told first, with the message as value, and the alert follows.
                    InfoPropEventArgs args = new InfoPropEventArgs(e.PropertyName, _interactionRequestResponse.ErrorMessage);
                    if (EventNotifyPropChanged != null)
                    {
                        EventNotifyPropChanged(this, args);
                    }

                    // An empty message publishes the FailContactRequest alert, and a non-empty one
                    // publishes FailContactRequestDescription with the message as its parameter.
                    if (string.IsNullOrEmpty((string)args.PropertyValue))
                    {
                        var failContactRequest = aggregator.GetEvent<AlertEvent>();
                        var alert = new AlertError(AlertSection);
                        alert.Id = "Contacts.ContactHistoryView.FailContactRequest";
                        alert.Target = "Text";
                        alert.Parameters = new string[] { args.PropertyValue as string };
                        failContactRequest.Publish(alert);
                    }
                    else
                    {
                        var failContactRequestDescription = aggregator.GetEvent<AlertEvent>();
                        var alert = new AlertError(AlertSection);
                        alert.Id = "Contacts.ContactHistoryView.FailContactRequestDescription";
                        alert.Target = "Text";
                        alert.Parameters = new string[] { args.PropertyValue as string }; 
                        failContactRequestDescription.Publish(alert);
                    }
                    
                    break;

                case "isFinished":

                    // The scroll id is copied on every isFinished notification, whether the flag
                    // turned true or false.
                    scrollId = _interactionRequestResponse.scrollId;
                    if (_interactionRequestResponse.isFinished)
                    {
                        // Zero makes StopSearch a no-op once the request has completed.
                        lastRequestReferenceId = 0;
                    }

                    // Listeners receive the whole response, so they can read the counts and
                    // results themselves.
                    args = new InfoPropEventArgs(e.PropertyName, _interactionRequestResponse);
                    if (EventNotifyPropChanged != null)
                        EventNotifyPropChanged(this, args);
                    break;

                case "referenceId":
                    // Can arrive while the request call is still running; the calling method then
                    // stores the same response's id again once the call returns.
                    lastRequestReferenceId = _interactionRequestResponse.referenceId;
                    break;
            }
        }

        /// <summary>
        /// Sent through EventNotifyPropChanged as "allowActionToCommand", so the view can lock
        /// history commands while a request runs.
        /// </summary>
        protected void AllowActionToCommandContactHistory(bool Enabled)
        {
            // The bool travels as the property value of the notification.
            InfoPropEventArgs infoPropEventArgs = new InfoPropEventArgs("allowActionToCommand", Enabled);

            if (EventNotifyPropChanged != null)
                EventNotifyPropChanged(this, infoPropEventArgs);

        }

        /// <summary>
        /// Basic list search using SQL-style filters joined by '&amp;'. OwnerScope calls
        /// GetInteractionList and ContactScope calls GetInteractionsForContact. Any other scope
        /// leaves bRes false and only logs an error.
        /// </summary>
        public void SearchBasic(ModeListView ModeTreeView, int pageNumber, String valueToSearch, String sortAttribute, bool sortAscending, ObservableCollection<IIWInteraction> observableCollectionContactHistory, SortableObservableCollection<IInteractionItemViewModel> InteractionTreeContactHistory)
        {
            // The history context type picks the server call below; a context type the code does
            // not handle sends nothing.
            log.Info("SearchBasicInteraction");

            // GlobalScope returns before anything is sent or disabled.
            if (historyContext.type == HistoryContextType.GlobalScope)
            {
                if (log.IsDebugEnabled)
                   log.Debug("SearchBasicInteraction is skipped by the scope GlobalScope");                
                return;
            }

            IInteractionRequestResponse interactionRequestResponse = container.Resolve<IInteractionRequestResponse>();
            // Attached before the request is prepared, so reference id and completion reported
            // during the call are handled.
            interactionRequestResponse.PropertyChanged += interactionRequestResponse_PropertyChanged;

            // Keyed like the cache releases, so this request's results can be released by caller
            // id later.
            interactionRequestResponse.callerId = GestDictionnary.GetCallerId(Context);

            interactionRequestResponse.observableCollectionInteractionDirectory = observableCollectionContactHistory;
            interactionRequestResponse.InteractionTree = InteractionTreeContactHistory;
            interactionRequestResponse.pageMaxSize = PageMaxSize;
            interactionRequestResponse.pageNumber = pageNumber;
            interactionRequestResponse.isFinished = false;
            AllowActionToCommandContactHistory(false);

            interactionRequestResponse.Context = this;

            // The grid columns are read whether or not tree mode then replaces them.
            string[] displayedColumns = GetDisplayFieldContactsInGrid();

            //ListOfValidSearchKeysAvaible
            string[] validSearchKeysAvaible = ((InteractionContactAttributes)interactionContactAttributes).GetValidHistoryQuickSearchAttributesFieldNames(ContactMode);

            //Filter
            IInteractionSearchFilter interactionSearchFilter = container.Resolve<IInteractionSearchFilter>();
            // Example, SQL syntax: filters giving (MediaTypeId=email) and (TypeId=Inbound) become
            // (MediaTypeId=email)&(TypeId=Inbound).
            StringBuilder filterCondition = new StringBuilder();
            foreach (DictionaryEntry validFilter in InteractionFilter)
            {
                IFilterInteraction theFilter = validFilter.Value as IFilterInteraction;
                if (theFilter != null)
                {
                    if ((theFilter.FilterActivated == typeFilter.Define) && ((theFilter.FilterCondition == null)) && (theFilter.FilterExpression != null))
                    {
                        filterCondition.Append(theFilter.FilterExpression);
                        continue;
                    }
                    // true selects the SQL-style syntax, matching the '&' joiner used here.
                    string sCondition = GetConditionBasic(theFilter, true);
                    if (!string.IsNullOrEmpty(filterCondition.ToString()) && !string.IsNullOrEmpty(sCondition))
                        filterCondition.Append('&');
                    filterCondition.Append(sCondition);
                }
            }
            interactionSearchFilter.ConditionFilter = filterCondition.ToString();

            bool bRes = false;

            // Set before the call, so the response knows which caller collection to fill.
            interactionRequestResponse.historyDisplayMode = ModeTreeView;
            // In tree mode the tree attributes replace the grid columns.
            if (ModeTreeView == ModeListView.TreeView)
            {
                displayedColumns = GetInxAttrForTree();
            }
            // The owner-scope list call also passes sort settings and the quick-search keys
            // alongside the columns.
            if (historyContext.type == HistoryContextType.OwnerScope)
            {
                bRes = contactHandling.GetInteractionList(
                   PeriodTimeSearch,
                   historyContext,
                   interactionSearchFilter,
                   sortAttribute,
                   sortAscending,
                   valueToSearch,
                   validSearchKeysAvaible,   // Display fields....No ValidMediaType...no ValidInteractionType...no ValidInteractionSubType
                   displayedColumns,
                   interactionRequestResponse);
            }

            // This runs after the OwnerScope request has been issued, so only ContactScope
            // requests ask for ParentId.
            displayedColumns = AddParentIdParameter(displayedColumns);
            // Contact-scope requests go through GetInteractionsForContact, with the ParentId
            // column added above.
            if (historyContext.type == HistoryContextType.ContactScope)
            {
                if (isSearchingAssignContact)
                {
                    // This variable references the same object as historyContext, so the
                    // assignment below also changes the shared context for every later search.
                    IHistoryContext myTabHistoryContext = historyContext;
                    // DisplayedContactOfInteraction must be set when searching an assigned
                    // contact, because its Id becomes the context value.
                    myTabHistoryContext.value = DisplayedContactOfInteraction.Id;
                    bRes = contactHandling.GetInteractionsForContact(
                      PeriodTimeSearch,
                      myTabHistoryContext,
                      interactionSearchFilter,
                      sortAttribute,
                      sortAscending,
                      valueToSearch,
                      validSearchKeysAvaible,   // Display fields....No ValidMediaType...no ValidInteractionType...no ValidInteractionSubType
                      displayedColumns,
                      interactionRequestResponse);
                }
                else
                {
                    bRes = contactHandling.GetInteractionsForContact(
                      PeriodTimeSearch,
                      historyContext,
                      interactionSearchFilter,
                      sortAttribute,
                      sortAscending,
                      valueToSearch,
                      validSearchKeysAvaible,   // Display fields....No ValidMediaType...no ValidInteractionType...no ValidInteractionSubType
                      displayedColumns,
                      interactionRequestResponse);
                }
            }

            // The logged name is the same for both scopes; on failure the reference id is left as
            // it was.
            if (bRes == false)
            {
                log.Error("Error Call GetInteractionList");
                return;
            }
            // Stored so StopSearch can cancel this request until its response reports it finished.
            lastRequestReferenceId = interactionRequestResponse.referenceId;
        }

        /// <summary>
        /// Appends "ParentId" unless it is already present. If present, the input array is returned
        /// unchanged; null passes through. Example: {"A","B"} becomes {"A","B","ParentId"}.
        /// </summary>
        private string[] AddParentIdParameter(string[] directoryDisplayedColumns)
        {
            if (directoryDisplayedColumns == null)
            {
                return directoryDisplayedColumns;
            }

            // Sized for one extra entry before the scan; the array is thrown away when ParentId is
            // found.
            string[] attributes = new string[directoryDisplayedColumns.Length + 1];

            var directoryDisplayedColumnsIndex = 0;

            // Example with ParentId already present: {"A","ParentId"} returns on the second entry
            // and the caller gets that same array.
            foreach (string field in directoryDisplayedColumns)
            {
                if (field == "ParentId")
                {
                    return directoryDisplayedColumns;
                }
                attributes[directoryDisplayedColumnsIndex++] = field;
            }
            // After the loop the index equals the input length, which is the last free slot.
            attributes[directoryDisplayedColumnsIndex] = "ParentId";

            return attributes;

        }

        /// <summary>
        /// Turns one filter into a condition string. Inactive gives null. Define uses
        /// FilterCondition as a positive list. Other negates every entry of the attribute's
        /// condition table, so it means "none of the listed values". Example, SQL syntax, table
        /// {"email", "chat,sms"}:
        /// (MediaTypeId!=email)&amp;(MediaTypeId!=chat)&amp;(MediaTypeId!=sms). Term order follows
        /// Hashtable enumeration, which is unspecified.
        /// </summary>
        private string GetConditionBasic(IFilterInteraction theFilter, bool bSQLSearch)
        {
            typeFilter filterActivated = theFilter.FilterActivated;
            String filterCondition = theFilter.FilterCondition;
            Hashtable conditionByfield;

            // The condition table is looked up before the Inactive check. For any attribute other
            // than MediaTypeId, ConditionByCustomAttribute must already be assigned, because the
            // constructor never sets it.
            if (string.Compare(theFilter.InxAttribute, "MediaTypeId") == 0)
            {
                // Media conditions come from the loaded attribute set, so
                // initInteractionContactAttibutes must have run.
                conditionByfield = interactionContactAttributes.GetConditionByMediaType();
            }
            else
            {
                // A missing attribute key yields null here; that only matters in the Other branch,
                // which enumerates the table.
                conditionByfield = ConditionByCustomAttribute[theFilter.InxAttribute] as Hashtable;
            }

            // All means no restriction: returning null makes the caller add neither a condition
            // nor a separator.
            if (filterActivated == typeFilter.All)   // AND
            {
                return null;
            }

            if (filterActivated == typeFilter.Define)
            {
                // Example, SQL syntax: MediaTypeId with "email,chat" gives
                // ((MediaTypeId=email)|(MediaTypeId=chat)).
                return (TranslatorConditional(theFilter.InxAttribute, filterCondition, false, bSQLSearch));
            }

            if (filterActivated == typeFilter.Other)
            {
                // Collects one negated condition for each entry in the table, all joined with
                // AND-style separators.
                StringBuilder theCondition = new StringBuilder();
                string sCondition;
                string keyValue;
                foreach (DictionaryEntry checkedFilter in conditionByfield)
                {
                    // Each table value may itself be a comma list, and TranslatorConditional
                    // expands it into several negated terms.
                    keyValue = checkedFilter.Value as string;
                    sCondition = TranslatorConditional(theFilter.InxAttribute, keyValue, true, bSQLSearch);
                    // Entries that translate to nothing are skipped, so no separator is left
                    // dangling.
                    if (string.IsNullOrEmpty(sCondition)) continue;

                    // The joiner follows the syntax: '&' for SQL-style filters and " AND " for
                    // index filters, matching the callers' own joiners.
                    if (bSQLSearch && (theCondition.Length != 0))
                        theCondition.Append('&');
                    if (!bSQLSearch && (theCondition.Length != 0))
                        theCondition.Append(" AND ");
                    theCondition.Append(sCondition);
                }
                return theCondition.ToString();
            }
            // Any other typeFilter value yields null. StringBuilder.Append(null) adds nothing, so
            // callers can append the result directly.
            return null;
        }

        /// <summary>
        /// Builds one condition from a comma-separated value list. With bSQLSearch the terms look
        /// like "(attr=v)" joined by "|", or "(attr!=v)" joined by "&amp;" when inverted. Without
        /// it the terms use the index query text. Example, index syntax, not inverted, attribute
        /// not in ListOfUCSInteractionFields, filterValue "email,chat":
        /// ((AllAttributes:"MediaTypeId=email") OR (AllAttributes:"MediaTypeId=chat")).
        /// </summary>
        private string TranslatorConditional(string inxAttr, string filterValue, bool inversCompare, bool bSQLSearch)
        {
            StringBuilder theConditionOr = new StringBuilder();
            // Tracks whether the positive list got a second term, which decides the outer
            // parentheses at the end.
            bool bOR = false;

            // A null or empty value, or any value containing "$", produces an empty string. Every
            // caller must read "" as "no condition for this attribute".
            if ((!String.IsNullOrEmpty(filterValue)) && (!filterValue.StartsWith("$")) && (!filterValue.Contains("$")))
            {
                // Items are split on commas and not trimmed, so "a, b" yields a second value of "
                // b" with its leading space kept.
                string[] keyValues = filterValue.Split(',');

                // Each comma-separated value becomes one term, built from the attribute name, an
                // operator and the value.
                for (int i = 0; i < keyValues.Length; i++)
                {
                    // In SQL syntax the attribute name is used as given; in index syntax an
                    // inverted term starts with NOT.
                    string sCondition = inxAttr;
                    if (!bSQLSearch)
                    {
                        if (inversCompare)
                            sCondition = "NOT " + inxAttr;
                    }

                    // isUserData only matters for the index syntax. Fields listed in
                    // ListOfUCSInteractionFields are queried as Field:value. Every other attribute
                    // goes through AllAttributes with a quoted "attr=value".
                    bool isUserData = false;
                    if (!bSQLSearch)
                    {
                        // Without a list of contact server fields, every index-syntax attribute is
                        // treated as a non-field attribute.
                        if (contactHandling.ListOfUCSInteractionFields != null)
                        {
                            foreach (FieldData fieldData in contactHandling.ListOfUCSInteractionFields)
                            {
                                if (string.Compare(fieldData.FieldName, inxAttr) == 0)
                                {
                                    isUserData = true;
                                    break;
                                }
                            }
                        }

                        if (!isUserData)
                        {
                            // The opening quote here is closed after the value further down,
                            // giving AllAttributes:"attr=value".
                            sCondition = "AllAttributes:\"" + inxAttr;
                            if (!bSQLSearch)
                            {
                                if (inversCompare)
                                    sCondition = "NOT AllAttributes:\"" + inxAttr;
                            }
                        }
                    }

                    // Separators go only between terms. Positive lists are OR-ed, so any value
                    // matches. Inverted lists are AND-ed, so every listed value is excluded.
                    if (theConditionOr.Length != 0)
                    {
                        if (!inversCompare)
                        {
                            if (bSQLSearch)
                                theConditionOr.Append("|");
                            else
                                theConditionOr.Append(" OR ");
                            // bOR is set only once a second positive term is appended. A single
                            // term therefore comes back without the outer parentheses.
                            bOR = true;
                        }
                        else
                        {
                            if (bSQLSearch)
                                theConditionOr.Append("&");
                            else
                                theConditionOr.Append(" AND ");
                        }
                    }


                    // Each term gets its own parentheses, except inverted index-syntax terms.
                    // Those are written as NOT AllAttributes:"attr:value" and joined by " AND ".
                    if (bSQLSearch || !inversCompare)
                        theConditionOr.Append("(");
                    // Example, index syntax, inverted, attribute listed as a field, values "a,b":
                    // the result is NOT attr:a AND NOT attr:b, with no parentheses.
                    theConditionOr.Append(sCondition);
                    if (!inversCompare)
                    {
                        if (isUserData)
                            theConditionOr.Append(":");
                        else
                            theConditionOr.Append("=");
                    }
                    else
                    {
                        // Inverted SQL terms use "!=". Inverted index terms keep ":" because the
                        // NOT prefix already negates them.
                        if (bSQLSearch)
                            theConditionOr.Append("!=");
                        else
                            theConditionOr.Append(":");
                    }
                    // Values are appended exactly as split, with no quoting or escaping of their
                    // contents.
                    theConditionOr.Append(keyValues[i]);

                    // Only non-field index terms get the closing quote; SQL terms and field terms
                    // have none.
                    if ((!bSQLSearch) && (!isUserData))
                        theConditionOr.Append("\"");

                    if (bSQLSearch || !inversCompare)
                        theConditionOr.Append(")");
                }
            }

            // Example: one positive SQL value gives (MediaTypeId=email) with no outer parentheses,
            // two give ((MediaTypeId=email)|(MediaTypeId=chat)).
            if (bOR)
            {
                return ("(" + theConditionOr.ToString() + ")");
            }
            else
            {
                return theConditionOr.ToString();
            }

        }


        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool EndSearch()
        {
            return true;

        }


        /// <summary>
        /// Builds the criteria for the full advanced search. Rows with an empty ValueField are
        /// skipped entirely, even for date rows that carry their value in DateValue. Each other row
        /// gives zero, one or two criteria, combined with Or unless matchAllConditions is set.
        /// </summary>
        private List<IContactsearchCriteria> buildContactSearchCriteriaList(ObservableCollection<IAdvancedSearchContact> advancedSearchCriteria, bool matchAllConditions)
        {
            // Example: with matchAllConditions false, a text row Subject contains x and a Status
            // row "done" give two criteria combined with Or.
            List<IContactsearchCriteria> searchCriteriaList = new List<IContactsearchCriteria>();
            // fill groupField in advancedSearchField
            foreach (IAdvancedSearchContact search in advancedSearchCriteria)
            {
                // A row without a text value adds nothing, so unfilled rows in the dialog are
                // ignored.
                if (!string.IsNullOrEmpty(search.ValueField))
                {
                    // Any field whose name contains "Date" takes the date branch, whatever its
                    // declared search type.
                    if (search.NameField.Selection.FieldName.Contains("Date"))
                    {
                        // "on" becomes two criteria: onorafter day D and before day D+1. Both
                        // always use And regardless of matchAllConditions, so the pair covers
                        // exactly one calendar day.
                        if (String.Compare("on", search.Comparator.Selection.FieldName, true) == 0)
                        {

                            // Both criteria are resolved as the concrete ContactsearchCriteria
                            // type.
                            IContactsearchCriteria InfoSearchCriteria2 = container.Resolve<ContactsearchCriteria>();
                            IContactsearchCriteria InfoSearchCriteria3 = container.Resolve<ContactsearchCriteria>();
                            SearchCriteriaCombine combineSearchCriteria = SearchCriteriaCombine.And;
                            DateTime strDateValue2 = DateTime.MinValue;

                            // With no date picked, "on" adds no criterion at all.
                            if (search.DateValue != null)
                            {
                                // The local date is converted to UTC and written as ISO-8601 with
                                // a fixed ".000Z". InvariantCulture keeps the digits and
                                // separators independent of the desktop culture.
                                strDateValue2 = Convert.ToDateTime(search.DateValue);
                                // Example: local midnight in a zone two hours ahead of UTC is
                                // written with the time 22:00:00 on the previous day.
                                InfoSearchCriteria2.Init(
                                   search.NameField.Selection.FieldName,
                                   strDateValue2.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'.000Z'", CultureInfo.InvariantCulture),
                                   "onorafter",
                                   combineSearchCriteria,
                                   true);
                                InfoSearchCriteria2.field = search.NameField.Selection.FieldName;
                                searchCriteriaList.Add(InfoSearchCriteria2);

                                // One day is added to the local value before conversion, so both
                                // bounds sit on local midnight.
                                strDateValue2 = strDateValue2.AddDays(1);
                                InfoSearchCriteria3.Init(
                                   search.NameField.Selection.FieldName,
                                   strDateValue2.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'.000Z'", CultureInfo.InvariantCulture),
                                   "before",
                                   combineSearchCriteria,
                                   true);
                                InfoSearchCriteria3.field = search.NameField.Selection.FieldName;
                                searchCriteriaList.Add(InfoSearchCriteria3);
                            }


                        }
                        else
                        {

                            IContactsearchCriteria InfoSearchCriteria = container.Resolve<ContactsearchCriteria>();
                            SearchCriteriaCombine combineSearchCriteria;
                            // Outside the "on" pair, every criterion uses Or unless all conditions
                            // must match.
                            if (!matchAllConditions)
                            {
                                combineSearchCriteria = SearchCriteriaCombine.Or;
                            }
                            else
                            {
                                combineSearchCriteria = SearchCriteriaCombine.And;
                            }
                            DateTime strDateValue = DateTime.MinValue;
                            // A date row whose DateValue is null adds nothing, even though its
                            // ValueField was not empty.
                            if (search.DateValue != null)
                            {
                                strDateValue = Convert.ToDateTime(search.DateValue);

                                // "before" is moved to the following day, so the selected day
                                // itself is included in the results.
                                if (String.Compare("before", search.Comparator.Selection.FieldName, true) == 0)
                                {
                                    // Example: "before" day D is sent as midnight of D+1, so
                                    // interactions on day D itself match.
                                    strDateValue = strDateValue.AddDays(1);
                                }

                                InfoSearchCriteria.Init(
                                   search.NameField.Selection.FieldName,
                                   strDateValue.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'.000Z'", CultureInfo.InvariantCulture),
                                   search.Comparator.Selection.FieldName,
                                   combineSearchCriteria,
                                   true);
                                InfoSearchCriteria.field = search.NameField.Selection.FieldName;
                                searchCriteriaList.Add(InfoSearchCriteria);
                            }

                        }
                    }
                    else if (search.NameField.Selection.FieldName.Equals("Status"))
                    {

                        // Status rows are handled before the dropdown check, whatever search type
                        // the Status field declares.
                        IContactsearchCriteria InfoSearchCriteria = container.Resolve<ContactsearchCriteria>();
                        SearchCriteriaCombine combineSearchCriteria;
                        if (!matchAllConditions)
                        {
                            combineSearchCriteria = SearchCriteriaCombine.Or;
                        }
                        else
                        {
                            combineSearchCriteria = SearchCriteriaCombine.And;
                        }

                        // The comparator name picks the status value; "all" leaves the list
                        // without a Status criterion.
                        switch (search.Comparator.Selection.FieldName)
                        {
                            // "all" adds no Status criterion; the continue skips the Add below.
                            case "all":
                                continue;
                            case "inprogress":
                                // Both "inprogress" and "done" send "3", and the comparator name
                                // passed with it tells them apart.
                                InfoSearchCriteria.Init(search.NameField.Selection.FieldName, "3", search.Comparator.Selection.FieldName, combineSearchCriteria);
                                break;
                            case "done":
                                InfoSearchCriteria.Init(search.NameField.Selection.FieldName, "3", search.Comparator.Selection.FieldName, combineSearchCriteria);
                                break;
                        }
                        InfoSearchCriteria.field = search.NameField.Selection.FieldName;
                        searchCriteriaList.Add(InfoSearchCriteria);
                    }
                    else if ((search.NameField.Selection.SearchType == AttributeSearchType.Dropdown) || (search.NameField.Selection.SearchType == AttributeSearchType.MultipleDropdown))
                    {
                        // A dropdown row without a binary value adds nothing.
                        if (search.BinarySearchValue != null)
                        {
                            IContactsearchCriteria InfoSearchCriteria = container.Resolve<ContactsearchCriteria>();
                            SearchCriteriaCombine combineSearchCriteria;
                            if (!matchAllConditions)
                            {
                                combineSearchCriteria = SearchCriteriaCombine.Or;
                            }
                            else
                            {
                                combineSearchCriteria = SearchCriteriaCombine.And;
                            }
                            // A value that is not a string array is ignored, so the row adds
                            // nothing.
                            var searchValues = search.BinarySearchValue as string[];
                            if (searchValues != null)
                            {
                                // Only the first selected value of a multiple dropdown is sent,
                                // and it is dropped if it is blank.
                                var searchValue = searchValues[0];
                                if (!string.IsNullOrWhiteSpace(searchValue))
                                {

                                    InfoSearchCriteria.Init(
                                       search.NameField.Selection.FieldName,
                                       searchValue,
                                       "is",
                                       combineSearchCriteria,
                                       true);
                                    InfoSearchCriteria.field = search.NameField.Selection.FieldName;
                                    searchCriteriaList.Add(InfoSearchCriteria);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Text rows send ValueField as typed, with the comparator chosen in the
                        // row.
                        IContactsearchCriteria InfoSearchCriteria = container.Resolve<ContactsearchCriteria>();
                        SearchCriteriaCombine combineSearchCriteria;
                        if (!matchAllConditions)
                        {
                            combineSearchCriteria = SearchCriteriaCombine.Or;
                        }
                        else
                        {
                            combineSearchCriteria = SearchCriteriaCombine.And;
                        }
                        // Unlike the date and dropdown criteria, this Init call passes no trailing
                        // flag.
                        InfoSearchCriteria.Init(search.NameField.Selection.FieldName, search.ValueField, search.Comparator.Selection.FieldName, combineSearchCriteria);
                        InfoSearchCriteria.field = search.NameField.Selection.FieldName;
                        searchCriteriaList.Add(InfoSearchCriteria);
                    }
                }
            }

            return searchCriteriaList;
        }


        /// <summary>
        /// Returns the search type of the row's group selection. A missing row, group or selection
        /// counts as text.
        /// </summary>
        private AttributeSearchType getGroupSearchType(IAdvancedSearchContact search)
        {
            // A null row counts as a text search instead of throwing.
            if (search == null)
            {
                return AttributeSearchType.text;
            }
            if (search.GroupField == null || search.GroupField.Selection == null)
            {
                return AttributeSearchType.text;
            }
            return search.GroupField.Selection.SearchType;
        }


        /// <summary>
        /// Builds the criteria for the quick advanced search. Dates become "[from TO to]" ranges
        /// with the "is" or "between" comparator instead of separate comparators. Unlike the full
        /// builder, rows are not filtered on ValueField up front.
        /// </summary>
        private List<IContactsearchCriteria> buildContactQuickSearchCriteriaList(ObservableCollection<IAdvancedSearchContact> advancedSearchCriteria, bool matchAllConditions)
        {
            // Example: a Status row "inprogress" and a text row " *smith* " give [0 TO 2] for
            // Status and "smith" for the text field.
            List<IContactsearchCriteria> searchCriteriaList = new List<IContactsearchCriteria>();


            // fill groupField in advancedSearchField
            foreach (IAdvancedSearchContact search in advancedSearchCriteria)
            {
                // Any field name containing "Date" takes this branch, whatever its declared search
                // type.
                if (search.NameField.Selection.FieldName.Contains("Date"))
                {
                    // The date pattern depends on the contact server version. Versions older than
                    // UCS_VERSION_8_0_2 get "yyyy.MM.dd.HH.mm.ss". A null version or a newer one
                    // gets ISO-8601 with the colons escaped by backslashes. The version is queried
                    // once for each date row.
                    var ucsVersionSelected = contactHandling.GetContactService().GetVersion();
                    // These patterns are formatted without a culture argument, so the current
                    // culture applies, unlike the full builder's invariant formatting.
                    string UCSDatePattern = "yyyy-MM-dd'T'HH'\\\\:'mm'\\\\:'ss'.000Z'";
                    // A null version keeps the escaped ISO pattern, the same as a newer server.
                    if (ucsVersionSelected != null && ucsVersionSelected < Search.UCSVersion.UCS_VERSION_8_0_2)
                    {
                        UCSDatePattern = "yyyy.MM.dd.HH.mm.ss";
                         
                    }
                    
                    // "on" becomes one range from day D to D+1, for example "[D TO D+1]" in the
                    // chosen pattern.
                    if (String.Compare("on", search.Comparator.Selection.FieldName, true) == 0)
                    {

                        // "on" becomes a single "is" criterion holding the range.
                        IContactsearchCriteria temporarySearchCriteria = container.Resolve<ContactsearchCriteria>();
                        SearchCriteriaCombine combineSearchCriteria;
                        if (!matchAllConditions)
                        {
                            combineSearchCriteria = SearchCriteriaCombine.Or;
                        }
                        else
                        {
                            combineSearchCriteria = SearchCriteriaCombine.And;
                        }
                        DateTime strDateValue = DateTime.MinValue;

                        // Without a DateValue, "on" adds nothing.
                        if (search.DateValue != null)
                        {
                            strDateValue = Convert.ToDateTime(search.DateValue);
                            
                            // The end is the next local midnight, so the range covers the whole
                            // selected day.
                            DateTime strDateValue2 = strDateValue.AddDays(1);
                            temporarySearchCriteria.Init(
                               search.NameField.Selection.FieldName,
                               "[" + 
                               strDateValue.ToUniversalTime().ToString(UCSDatePattern) + 
                               " TO " +  
                               strDateValue2.ToUniversalTime().ToString(UCSDatePattern) +
                               "]",
                               "is", combineSearchCriteria);
                            
                            temporarySearchCriteria.field = search.NameField.Selection.FieldName;
                            searchCriteriaList.Add(temporarySearchCriteria);

                        }
                    }
                    else if (String.Compare("between", search.Comparator.Selection.FieldName, true) == 0)
                    {
                        // A range is sent only when both ends are set. The upper end is pushed one
                        // day forward so the To day is included.
                        DateTime? startTime = search.RangeValue.From;
                        DateTime? endTime = search.RangeValue.To;
                        // A range with only one end set adds nothing.
                        if (startTime != null && endTime != null)
                        {
                            DateTime startDateValue = DateTime.MinValue;
                            DateTime endDateValue = DateTime.MinValue;

                            startDateValue = Convert.ToDateTime(search.RangeValue.From);
                            endDateValue = Convert.ToDateTime(search.RangeValue.To);
                            // Moving the upper bound to the following midnight makes the To day
                            // part of the range.
                            endDateValue = endDateValue.AddDays(1);

                            IContactsearchCriteria temporarySearchCriteria = container.Resolve<ContactsearchCriteria>();
                            SearchCriteriaCombine combineSearchCriteria;
                            if (!matchAllConditions)
                            {
                                combineSearchCriteria = SearchCriteriaCombine.Or;
                            }
                            else
                            {
                                combineSearchCriteria = SearchCriteriaCombine.And;
                            }
                            // The range is sent with the "between" comparator, unlike the other
                            // date cases, which use "is".
                            temporarySearchCriteria.Init(
                               search.NameField.Selection.FieldName,
                               "[" +
                               startDateValue.ToUniversalTime().ToString(UCSDatePattern) +
                               " TO " +
                               endDateValue.ToUniversalTime().ToString(UCSDatePattern) +
                               "]",
                               "between", combineSearchCriteria);

                            temporarySearchCriteria.field = search.NameField.Selection.FieldName;
                            searchCriteriaList.Add(temporarySearchCriteria);
                        }
                    }
                    else
                    {
                        IContactsearchCriteria temporarySearchCriteria = container.Resolve<ContactsearchCriteria>();
                        SearchCriteriaCombine combineSearchCriteria;
                        if (!matchAllConditions)
                        {
                            combineSearchCriteria = SearchCriteriaCombine.Or;
                        }
                        else
                        {
                            combineSearchCriteria = SearchCriteriaCombine.And;
                        }
                        // Comparators other than on and between land here, and both sub-branches
                        // send an "is" range.
                        DateTime strDateValue = DateTime.MinValue;

                        if (search.DateValue != null)
                        {
                            strDateValue = Convert.ToDateTime(search.DateValue);

                            // "onorafter" becomes a range from day D up to the current time, taken
                            // in UTC when the criteria are built.
                            if(String.Compare("onorafter", search.Comparator.Selection.FieldName, true) == 0)
                            {
                                DateTime HourDef = DateTime.Now;
                                // Now is converted to UTC once, so the upper bound is the moment
                                // these criteria are built.
                                DateTime strDateValue2 = HourDef.ToUniversalTime();
                                temporarySearchCriteria.Init(
                                   search.NameField.Selection.FieldName,
                                   "[" + 
                                   strDateValue.ToUniversalTime().ToString(UCSDatePattern) + 
                                   " TO " +  
                                   strDateValue2.ToString(UCSDatePattern) +
                                   "]",
                                   "is", combineSearchCriteria);
                                temporarySearchCriteria.field = search.NameField.Selection.FieldName;
                                searchCriteriaList.Add(temporarySearchCriteria);
                            }
                            else
                            {
                                DateTime strDateValue2 = DateTime.MinValue;
                                // Year 0000 is outside the range DateTime supports, so TryParse
                                // returns false and leaves DateTime.MinValue as the lower bound.
                                DateTime.TryParse("01/01/0000",out strDateValue2);
                                // The upper bound is day D+1, so day D itself is included, for
                                // example with "before".
                                DateTime strDateValueFin = strDateValue.AddDays(1);
                                temporarySearchCriteria.Init(
                                   search.NameField.Selection.FieldName,
                                   "[" + 
                                   strDateValue2.ToUniversalTime().ToString(UCSDatePattern) +
                                   " TO " + 
                                   strDateValueFin.ToUniversalTime().ToString(UCSDatePattern) +
                                   "]",
                                   "is", combineSearchCriteria);
                                temporarySearchCriteria.field = search.NameField.Selection.FieldName;
                                searchCriteriaList.Add(temporarySearchCriteria);
                            }

                        }
                    }
                }
                else if (search.NameField.Selection.FieldName.Equals("Status"))
                {
                    // Unlike the full builder, every Status row adds a criterion here, whatever
                    // the comparator.
                    IContactsearchCriteria temporarySearchCriteria = container.Resolve<ContactsearchCriteria>();
                    SearchCriteriaCombine combineSearchCriteria;
                    if (!matchAllConditions)
                    {
                        combineSearchCriteria = SearchCriteriaCombine.Or;
                    }
                    else
                    {
                        combineSearchCriteria = SearchCriteriaCombine.And;
                    }

                    // Status goes out as ranges: "all" is [0 TO 3], "inprogress" is [0 TO 2] and
                    // "done" is exactly "3". Unlike the full builder, "all" still adds a criterion
                    // here.
                    switch (search.Comparator.Selection.FieldName)
                    {
                        // Values run from 0 to 3, with "done" as the single value 3.
                        case "all":
                            temporarySearchCriteria.Init(search.NameField.Selection.FieldName, "[0 TO 3]", search.Comparator.Selection.FieldName, combineSearchCriteria);
                            break;
                        case "inprogress":
                            temporarySearchCriteria.Init(search.NameField.Selection.FieldName, "[0 TO 2]", search.Comparator.Selection.FieldName, combineSearchCriteria);
                            break;
                        case "done":
                            temporarySearchCriteria.Init(search.NameField.Selection.FieldName, "3", search.Comparator.Selection.FieldName, combineSearchCriteria);
                            break;
                    }
                    temporarySearchCriteria.field = search.NameField.Selection.FieldName;
                    searchCriteriaList.Add(temporarySearchCriteria);
                }
                else if ((search.NameField.Selection.SearchType == AttributeSearchType.Dropdown) || (search.NameField.Selection.SearchType == AttributeSearchType.MultipleDropdown))
                {
                    // Dropdown rows need a binary value; a missing one adds nothing.
                    if (search.BinarySearchValue != null)
                    {
                        IContactsearchCriteria temporarySearchCriteria = container.Resolve<ContactsearchCriteria>();
                        SearchCriteriaCombine combineSearchCriteria;
                        if (!matchAllConditions)
                        {
                            combineSearchCriteria = SearchCriteriaCombine.Or;
                        }
                        else
                        {
                            combineSearchCriteria = SearchCriteriaCombine.And;
                        }
                        var searchValues = search.BinarySearchValue as string[];
                        if (searchValues != null)
                        {
                            // Only the first entry is read; an empty array throws here.
                            var searchValue = searchValues[0];
                            if (!string.IsNullOrWhiteSpace(searchValue))
                            {
                                temporarySearchCriteria.Init(
                                   search.NameField.Selection.FieldName,
                                   searchValue,
                                   "is",
                                   combineSearchCriteria);
                                temporarySearchCriteria.field = search.NameField.Selection.FieldName;
                                searchCriteriaList.Add(temporarySearchCriteria);
                            }
                        }
                    }
                }
                else
                {
                    // Spaces, tabs and asterisks are stripped from both ends, and the result is
                    // written back into the caller's row, so the edited value shows in the UI.
                    // Example: " *smith* " becomes "smith". A value of only "**" ends up empty and
                    // the row is dropped.
                    if (!string.IsNullOrWhiteSpace(search.ValueField))
                        search.ValueField = search.ValueField.Trim(new char[] {' ', '\t', '*'});
                    // Checked again after trimming, so a value that was only spaces or asterisks
                    // adds no criterion.
                    if (!string.IsNullOrWhiteSpace(search.ValueField))
                    {
                        IContactsearchCriteria temporarySearchCriteria = container.Resolve<ContactsearchCriteria>();
                        SearchCriteriaCombine combineSearchCriteria;
                        if (!matchAllConditions)
                        {
                            combineSearchCriteria = SearchCriteriaCombine.Or;
                        }
                        else
                        {
                            combineSearchCriteria = SearchCriteriaCombine.And;
                        }
                        // The trimmed value is sent with the row's comparator; no trailing flag is
                        // passed here.
                        temporarySearchCriteria.Init(
                           search.NameField.Selection.FieldName,
                           search.ValueField,
                           search.Comparator.Selection.FieldName,
                           combineSearchCriteria);
                        temporarySearchCriteria.field = search.NameField.Selection.FieldName;
                        searchCriteriaList.Add(temporarySearchCriteria);
                    }
                }
            }

            return searchCriteriaList;
        }

        /// <summary>
        /// Index-based advanced search. Filters use the index syntax and criteria come from
        /// buildContactQuickSearchCriteriaList. The caller's list is not cleared here, only the
        /// quick-search cache.
        /// </summary>
        public void QuickSearchAdvancedMode(ModeListView ModeTreeView, 
            int pageNumber, 
            ObservableCollection<IAdvancedSearchContact> advancedSearchCriteria, 
            bool matchAllConditions, 
            String sortAttribute, 
            bool sortAscending, 
            ObservableCollection<IIWInteraction> observableCollectionContactHistory, 
            SortableObservableCollection<IInteractionItemViewModel> InteractionTreeContactHistory)
        {
            // Uses the index syntax, like QuickSearch, but sends criteria instead of a single
            // search text.
            log.Info("QuickSearchInteractionAdvancedMode");

            // Clear the Cache memory for that interactionId
            contactHandling.QuickSearchInteractionReleaseCache(GestDictionnary.GetCallerId(Context));

            IInteractionRequestResponse interactionRequestResponse = container.Resolve<IInteractionRequestResponse>();
            // The handler is attached before anything else, so every notification of this request
            // is handled.
            interactionRequestResponse.PropertyChanged += interactionRequestResponse_PropertyChanged;

            interactionRequestResponse.callerId = GestDictionnary.GetCallerId(Context);

            interactionRequestResponse.observableCollectionInteractionDirectory = observableCollectionContactHistory;
            interactionRequestResponse.InteractionTree = InteractionTreeContactHistory;

            interactionRequestResponse.pageNumber = pageNumber;
            interactionRequestResponse.pageMaxSize = PageMaxSize;
            interactionRequestResponse.isFinished = false;
            AllowActionToCommandContactHistory(false);


            ////////////////////
            // retrieve the listOfKeysNameFieldSearched
            ////////////////////
            string[] listOfKeysNameFieldSearched = interactionContactAttributes.GetValidHistorySearchAttributesFieldNames();

            // Quick criteria use range strings such as [from TO to] that the index search accepts.
            List<IContactsearchCriteria> listSearchCriteria = buildContactQuickSearchCriteriaList(advancedSearchCriteria, matchAllConditions);

            // The filter is built the same way as in QuickSearch, with " AND " joins.
            IInteractionSearchFilter interactionSearchFilter = container.Resolve<IInteractionSearchFilter>();
            StringBuilder filterCondition = new StringBuilder();
            foreach (DictionaryEntry validFilter in InteractionFilter)
            {
                IFilterInteraction theFilter = validFilter.Value as IFilterInteraction;
                if (theFilter != null)
                {
                    if ((theFilter.FilterActivated == typeFilter.Define) && ((theFilter.FilterCondition == null)) && (theFilter.FilterExpression != null))
                    {
                        filterCondition.Append(theFilter.FilterExpression);
                        continue;
                    }

                    // false selects the index syntax for filter conditions.
                    string sCondition = GetConditionBasic(theFilter, false);

                    if (!string.IsNullOrEmpty(filterCondition.ToString()) && !string.IsNullOrEmpty(sCondition))
                        filterCondition.Append(" AND ");

                    filterCondition.Append(sCondition);
                }
            }
            interactionSearchFilter.ConditionFilter = filterCondition.ToString();

            interactionRequestResponse.historyDisplayMode = ModeTreeView;


                
            // Sort arguments are not passed to this call.
            bool bRes = contactHandling.QuickSearchInteractionAdvanced(
                                PeriodTimeSearch,
                                historyContext,
                                interactionSearchFilter,
                                listSearchCriteria,
                                interactionRequestResponse);
            
            // A response that finished during the call is reported here, so listeners see
            // completion even if no notification was raised.
            if (interactionRequestResponse.isFinished)
            {
                InfoPropEventArgs infoPropEventArgs = new InfoPropEventArgs("isFinished", interactionRequestResponse);
                if (EventNotifyPropChanged != null)
                    EventNotifyPropChanged(this, infoPropEventArgs);
            }

            if (bRes == false)
            {
                log.Error("Error Call QuickSearchInteractionAdvanced");
                return;
            }
            lastRequestReferenceId = interactionRequestResponse.referenceId;
        }



        /// <summary>
        /// Full advanced search. It clears the caller's list and releases the cache first, then
        /// sends SQL-style filters with the criteria from buildContactSearchCriteriaList.
        /// </summary>
        public void SearchAdvancedMode(ModeListView ModeTreeView, int pageNumber, ObservableCollection<IAdvancedSearchContact> advancedSearchCriteria, bool matchAllConditions, String sortAttribute, bool sortAscending, ObservableCollection<IIWInteraction> observableCollectionContactHistory, SortableObservableCollection<IInteractionItemViewModel> InteractionTreeContactHistory)
        {

            // Uses the SQL-style syntax and the full criteria builder, and chooses the call by
            // history context like SearchBasic.
            log.Info("SearchAdvancedMode");

            // The caller's list is cleared and the cache released before the new request is
            // prepared.
            SearchRelease(observableCollectionContactHistory);

            IInteractionRequestResponse interactionRequestResponse = container.Resolve<IInteractionRequestResponse>();
            interactionRequestResponse.PropertyChanged += interactionRequestResponse_PropertyChanged;

            interactionRequestResponse.callerId = GestDictionnary.GetCallerId(Context);

            interactionRequestResponse.observableCollectionInteractionDirectory = observableCollectionContactHistory;
            interactionRequestResponse.InteractionTree = InteractionTreeContactHistory;

            interactionRequestResponse.pageMaxSize = PageMaxSize;
            interactionRequestResponse.pageNumber = pageNumber;
            interactionRequestResponse.isFinished = false;
            AllowActionToCommandContactHistory(false);



            // Needs initInteractionContactAttibutes to have run for the configured columns;
            // otherwise only the three fixed names are used.
            string[] displayedColumns = GetDisplayFieldContactsInGrid();

            ////////////////////
            // retrieve the listOfKeysNameFieldSearched
            ////////////////////
            string[] listOfKeysNameFieldSearched = interactionContactAttributes.GetValidHistorySearchAttributesFieldNames();

            // The full builder sends day bounds with separate comparators and leaves out rows with
            // empty values.
            List<IContactsearchCriteria> listSearchCriteria = buildContactSearchCriteriaList(advancedSearchCriteria, matchAllConditions);

            IInteractionSearchFilter interactionSearchFilter = container.Resolve<IInteractionSearchFilter>();
            StringBuilder filterCondition = new StringBuilder();
            foreach (DictionaryEntry validFilter in InteractionFilter)
            {
                IFilterInteraction theFilter = validFilter.Value as IFilterInteraction;
                if (theFilter != null)
                {
                    if ((theFilter.FilterActivated == typeFilter.Define) && ((theFilter.FilterCondition == null)) && (theFilter.FilterExpression != null))
                    {
                        filterCondition.Append(theFilter.FilterExpression);
                        continue;
                    }
                    // true selects SQL-style filter syntax with '&' joins.
                    string sCondition = GetConditionBasic(theFilter, true);
                    if (!string.IsNullOrEmpty(filterCondition.ToString()) && !string.IsNullOrEmpty(sCondition))
                        filterCondition.Append('&');
                    filterCondition.Append(sCondition);
                }
            }
            interactionSearchFilter.ConditionFilter = filterCondition.ToString();

            bool bRes = false;
            interactionRequestResponse.historyDisplayMode = ModeTreeView;
            // In tree mode the tree attributes replace the grid columns, and no ParentId column is
            // added here.
            if (ModeTreeView == ModeListView.TreeView)
            {
                displayedColumns = GetInxAttrForTree();
            }
            // Only OwnerScope and ContactScope send a request; any other type leaves bRes false
            // and only logs.
            if (historyContext.type == HistoryContextType.OwnerScope)
            {
                bRes = contactHandling.GetInteractionListAdvanced(
                 PeriodTimeSearch,
                 historyContext,
                 interactionSearchFilter,
                 sortAttribute,
                 sortAscending,
                 listSearchCriteria,
                 displayedColumns,
                 interactionRequestResponse);
            }

            if (historyContext.type == HistoryContextType.ContactScope)
            {
                bRes = contactHandling.GetInteractionsForContactAdvanced(
                PeriodTimeSearch,
                historyContext,
                interactionSearchFilter,
                sortAttribute,
                sortAscending,
                listSearchCriteria,
                displayedColumns,
                interactionRequestResponse);
            }

            // On failure the reference id is left unchanged, so StopSearch may still target an
            // earlier request.
            if (bRes == false)
            {
                log.Error("Error Call GetInteractionListAdvanced");
                return;
            }

            lastRequestReferenceId = interactionRequestResponse.referenceId;
        }


        /// <summary>
        /// Clears the caller's list before releasing the cache, so the view empties even if the
        /// release fails.
        /// </summary>
        public void SearchRelease(ObservableCollection<IIWInteraction> observableCollectionContactHistory)
        {
            log.Info("SearchInteractionRelease");
            // Cleared first, so the caller's view empties even if the release below fails.
            observableCollectionContactHistory.Clear();

            // Released under the caller id, the same key the searches use.
            bool bRes = contactHandling.GetInteractionsForContactReleaseCache(GestDictionnary.GetCallerId(Context));

            if (bRes == false)
            {
                log.Error("Error Call GetInteractionsForContactRelease");
            }

        }

        #region ViewPanel

        public Orientation PanelOrientation
        {
            // Reads the orientation from the toolbar container view in this view model's region.
            get
            {
                // The view manager is resolved on every access instead of using the injected one.
                var viewManager = container.Resolve<IViewManager>();
                if (viewManager != null)
                {
                    var toolbarContainerView = viewManager.GetViewInRegion(this, "ToolbarWorksheetRegion", "MainToolbarContainerView") as MainToolbarContainerView;
                    return toolbarContainerView.PanelOrientation;
                }
                // Vertical is returned only when the container has no view manager.
                return Orientation.Vertical;
            }
            set
            {
                var viewManager = container.Resolve<IViewManager>();
                if (viewManager != null)
                {
                    var toolbarContainerView = viewManager.GetViewInRegion(this, "ToolbarWorksheetRegion", "MainToolbarContainerView") as MainToolbarContainerView;
                    toolbarContainerView.PanelOrientation = value;
                    // Raised only when a view manager was found; otherwise the assignment is
                    // dropped with no notification.
                    OnPropertyChanged("PanelOrientation");
                }
            }
        }

        public Visibility IsViewPanel2Visible
        {
            get { return showInteractionInformation; }
            // The ShowHidePanelRight event is published on every assignment, even when the value
            // is unchanged.
            set
            {
                // The field is written before publishing, so handlers that read the property back
                // see the new value.
                showInteractionInformation = value;

                string context = GestDictionnary.GetContextId(Context);

                // Both SourceId and Target are "ContactHistory", and TargetId is SubRoom, so the
                // panel toggle stays within this sub-room.
                aggregator.GetEvent<GenericViewEvent>().Publish(
                    new GenericEvent
                        {
                            SourceId = "ContactHistory",
                            Target = "ContactHistory",
                            Context = context,
                            TargetId = SubRoom,
                            Action = new[]
                                    {
                                        new GenericAction
                                        {
                                            Action = "ShowHidePanelRight",
                                            Parameters = new object[] { value }
                                        }
                                    }

                        }
                );
                OnPropertyChanged("IsViewPanel2Visible");
            }
        }

        /// <summary>
        /// Reading gives null and assignments are discarded.
        /// </summary>
        public IIWInteraction ShowIIWInteractionInformation
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gates PublishContactEvent, which does nothing while it is false.
        /// </summary>
        private bool wiewSelectionActived;
        public bool ViewSelectionActived
        {
            get { return wiewSelectionActived; }
            // Setting true reloads the history each time, before PropertyChanged is raised.
            set
            {
                // The field is set before the refresh, because PublishContactEvent checks it and
                // would otherwise skip.
                wiewSelectionActived = value;
                if (value)
                {
                    RefreshContactHistoryView();
                }
                OnPropertyChanged("ViewSelectionActived");
            }
        }
        #endregion

        public ILastAlertErrorViewModel LastAlertErrorViewModel
        {
            get { return errorViewModel; }
            // The assigned view model is used at once, so null is not accepted.
            set
            {
                errorViewModel = value;
                // Every assignment marks the alert closed.
                errorViewModel.IsClosedAlert = true;
            }
        }

        /// <summary>
        /// Reads the case and the interaction from the Context set in Initialize. The argument is
        /// only checked for null. A case takes precedence over a plain interaction.
        /// </summary>
        public void RegisterInteraction(object context)
        {
            if ((context != null) && (Context is IDictionary<string, object>))
            {
                // Reads "Case" from the dictionary; a non-case value yields null through the "as"
                // cast.
                iCase = (Context as IDictionary<string, object>).TryGetValue("Case") as ICase;

                IInteraction mainInteraction = (Context as IDictionary<string, object>).TryGetValue("Interaction") as IInteraction;

                if (iCase != null)
                {
                    // The case id is stored even when the case has no main interaction yet.
                    caseId = iCase.CaseId;
                    interaction = iCase.MainInteraction;
                    if (interaction != null)    // In fact it's a case
                    {
                        // The UCS interaction id is taken only when present. Otherwise the
                        // previous value is kept.
                        if (iCase.MainInteraction.UserData.ContainsKey("Contact.InteractionUCSId"))
                        {
                            // The value is cast with "as", so a non-string entry sets the property
                            // to null.
                            MainInteractionUCSInteractionId = iCase.MainInteraction.UserData["Contact.InteractionUCSId"] as string;
                        }

                        ((INotifyPropertyChanged)iCase).PropertyChanged += ContactHistoryViewModel_PropertyChanged;
                        ((INotifyCollectionChanged)((IDictionary<string, object>)iCase.MainInteraction.UserData)).CollectionChanged += ContactInformationViewModel_CollectionChanged;

                        // Case subscriptions need the case to implement INotifyPropertyChanged and
                        // its UserData to implement INotifyCollectionChanged; otherwise the casts
                        // throw.
                        PublishContactEvent(interaction, true);
                    }
                }
                else if (mainInteraction != null)
                {
                    // A plain interaction clears the UCS id and gets no change subscriptions.
                    MainInteractionUCSInteractionId = null;
                    // A plain interaction replaces any case interaction kept from an earlier
                    // registration.
                    interaction = mainInteraction;
                    // Forced, so the contact is published even if the same one is already
                    // displayed.
                    PublishContactEvent(mainInteraction, true);
                }
            }
        }

        /// <summary>
        /// Removes what RegisterInteraction added. Removing a handler that was never added is a
        /// no-op, so this also works after a plain-interaction registration.
        /// </summary>
        public void UnregisterInteraction(object context)
        {
            if (context != null)
            {
                // Fields are not cleared, so later refreshes keep using the last interaction.
                if (iCase != null)
                {
                    ((INotifyPropertyChanged)iCase).PropertyChanged -= ContactHistoryViewModel_PropertyChanged;
                }
                // Removes the user-data subscription from the current interaction, which after a
                // main-interaction change is the new one.
                if (interaction != null)
                {
                    ((INotifyCollectionChanged)((IDictionary<string, object>)interaction.UserData)).CollectionChanged -= ContactInformationViewModel_CollectionChanged;
                }
            }
        }

        /// <summary>
        /// When the case's main interaction changes, the user-data subscription moves to the new
        /// one. DisplayedContactOfInteraction is cleared so the contact is resolved again from the
        /// new interaction.
        /// </summary>
        private void ContactHistoryViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ("MainInteraction" == e.PropertyName)
            {
                // Removes the old interaction's user-data subscription before the field is
                // replaced.
                if (interaction != null)
                {
                    ((INotifyCollectionChanged)((IDictionary<string, object>)interaction.UserData)).CollectionChanged -= ContactInformationViewModel_CollectionChanged;
                }

                // If the new main interaction is null, interaction becomes null and no new
                // subscription is made.
                interaction = iCase.MainInteraction;

                if (iCase.MainInteraction != null) // In fact it's a case
                {
                    if (iCase.MainInteraction.UserData.ContainsKey("Contact.InteractionUCSId"))
                    {
                        MainInteractionUCSInteractionId = iCase.MainInteraction.UserData["Contact.InteractionUCSId"] as string;
                    }

                    ((INotifyCollectionChanged)((IDictionary<string, object>)iCase.MainInteraction.UserData)).CollectionChanged += ContactInformationViewModel_CollectionChanged;
                    // The setter also drops the subscription on the old contact, so it stops
                    // raising DisplayedContactOfInteractionChanged.
                    DisplayedContactOfInteraction = null;

                    // Forced, so history reloads for the new main interaction's contact.
                    PublishContactEvent(interaction, true);
                }
            }
        }


        /// <summary>
        /// Two independent paths, and both may publish. The first reloads from the interaction
        /// unless an assigned contact is being searched. The second loads history for the displayed
        /// contact alone, which may be null in the contact-scope case.
        /// </summary>
        public void RefreshContactHistoryView()
        {
            // Skipped while searching an assigned contact, so the reload below keeps the assigned
            // contact's history.
            if ((interaction != null) && (!isSearchingAssignContact))
            {
                PublishContactEvent(interaction, true);
            }
            // Example: no interaction and ContactScope publishes LoadHistoryView with the
            // displayed contact as its only parameter.
            if ((interaction == null && historyContext.type == HistoryContextType.ContactScope) ||
                (isSearchingAssignContact && DisplayedContactOfInteraction != null))
            {
                var contact = DisplayedContactOfInteraction;
                string context = GestDictionnary.GetContextId(Context);
                // No TargetId is set, and SourceId is the last case id.
                aggregator.GetEvent<GenericViewEvent>().Publish(
                    new GenericEvent
                    {
                        SourceId = caseId,
                        Target = "ContactHistory",
                        Context = context,
                        Action = new[]
                                    {
                                        new GenericAction
                                        {
                                            Action = "LoadHistoryView",
                                            Parameters = new object[] { contact }
                                        }
                                    }

                    }
                );
                }
        }

        public string MainInteractionUCSInteractionId
        {
            get { return mainInteractionUCSInteractionId; }
            set
            {
                // Raises PropertyChanged on every assignment, even when the value does not change.
                mainInteractionUCSInteractionId = value;
                OnPropertyChanged("MainInteractionUCSInteractionId");
            }
        }

        /// <summary>
        /// Reacts only to added or replaced "Contact.Object" and "Contact.InteractionUCSId"
        /// entries; removals are ignored. NewItems must hold KeyValuePair&lt;string, object&gt;
        /// items or the foreach cast throws.
        /// </summary>
        private void ContactInformationViewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (NotifyCollectionChangedAction.Add.Equals(e.Action) || NotifyCollectionChangedAction.Replace.Equals(e.Action))
            {
                bool contactChanged = false;
                bool uCSchanged = false;
                // Both keys may arrive in one change; each is handled once and the loop ends early
                // when both are seen.
                foreach (KeyValuePair<string, object> item in e.NewItems)
                {
                    if ("Contact.Object".Equals(item.Key))
                    {                                    
                        // Not forced, so an already displayed contact is not reloaded.
                        PublishContactEvent(interaction, false);
                        contactChanged = true;
                    }
                    // The UCS id is updated whether or not the view is selected.
                    if ("Contact.InteractionUCSId".Equals(item.Key))
                    {
                        MainInteractionUCSInteractionId = item.Value as string;
                        uCSchanged = true;
                    }
                    if (contactChanged && uCSchanged)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Publishes LoadHistoryView for the interaction's contact, but only while the view is
        /// selected. The contact already displayed wins. Otherwise consultations are resolved
        /// through their attached ContactId, and other interactions through UserData
        /// "Contact.Object".
        /// </summary>
        private void PublishContactEvent(IInteraction vInteraction, bool forceRefresh)
        {
            if (ViewSelectionActived)
            {
                // Stays null when a refresh is forced, which turns off the no-change check below.
                string previousContactId = null;

                // With forceRefresh false and a contact already displayed, contact below is that
                // same object. The ids then match and nothing is published unless the Id is null.
                if (!forceRefresh && DisplayedContactOfInteraction != null)
                {
                    previousContactId = DisplayedContactOfInteraction.Id;
                }

                var contact = DisplayedContactOfInteraction;

                // The interaction is consulted only when no contact is displayed.
                if (contact == null)
                {
                    // Attached data is read only for consultations; other interactions use
                    // UserData instead.
                    KeyValueCollection scope = vInteraction.GetAllAttachedData();

                    // For consultations, SharedInformation takes precedence. The top-level
                    // ContactId is read only when SharedInformation is absent, even if
                    // SharedInformation has no ContactId.
                    if (vInteraction.IsMarkedConsultation )                 
                    {
                        if (scope != null)
                        {
                            if (scope.ContainsKey("SharedInformation"))
                            {
                                // The cast throws if SharedInformation is not a
                                // KeyValueCollection.
                                KeyValueCollection keyValueCollection2 = (KeyValueCollection)scope.GetAsKeyValueCollection("SharedInformation");
                                if (keyValueCollection2 != null)
                                {
                                    if (keyValueCollection2.ContainsKey("ContactId"))
                                    {
                                        // The contactId field keeps the last id read here. It is
                                        // what GetContactID returns.
                                        contactId = (((KeyValueCollection)scope["SharedInformation"])["ContactId"] as string);
                                    }
                                }
                            }
                            else if (scope.ContainsKey("ContactId"))
                            {
                                contactId = scope.GetAsString("ContactId");
                            }

                            // A non-empty id is resolved through contactHandling into a display
                            // contact.
                            if (!String.IsNullOrEmpty(contactId))
                            {
                                contact = contactHandling.GetDisplayContact(contactId);
                            }
                        }
                    }
                    else if (vInteraction.UserData.ContainsKey("Contact.Object"))
                    {
                        // A UserData value that is not an IIWContact gives null, and nothing is
                        // published.
                        contact = vInteraction.UserData["Contact.Object"] as IIWContact;
                    }
                }
                //SMS Webmedia
                if ((vInteraction.Type == "InteractionIM") && (!vInteraction.HasBeenPresentedIn) )
                {
                    return;
                }
                // Without a contact there is nothing to load, so no event goes out.
                if (contact == null)
                    return;

                // Example: forceRefresh false and displayed contact id "c1" resolves to the same
                // contact, so the ids match and nothing is published.
                if ((previousContactId != null) && (previousContactId == contact.Id))
                {
                    log.Debug("PublishContactEvent... DO NOT REFRESH... previousContactId == contact.Id = " + contact.Id);
                    return;
                }

                // The context id is read from Context before Context is written below.
                string context = GestDictionnary.GetContextId(Context);
                // The resolved contact is also stored under "ContactObject" in the shared context
                // dictionary, for other views in the same context.
                if(Context is IDictionary<string, object>)
                    ((IDictionary<string, object>)Context)["ContactObject"] = contact;

                // Both contact and interaction are sent, so the history view can tie the list to
                // the interaction.
                aggregator.GetEvent<GenericViewEvent>().Publish(
                    new GenericEvent
                    {
                        SourceId = caseId,
                        Target = "ContactHistory",
                        Context = context,
                        Action = new[]
                                    {
                                        new GenericAction
                                        {
                                            Action = "LoadHistoryView",
                                            Parameters = new object[] {contact, vInteraction}
                                        }
                                    }

                    }
                );
            }
        }

        /// <summary>
        /// Sends one asynchronous attribute request for each non-empty key. The keys are contact
        /// ids and the values are not used. InteractionItemsConstruction must already hold the
        /// tree, because the responses update it.
        /// </summary>
        public void getContactsNames(Hashtable DisplayedContacts)
        {
            string[] contactAttributeField = new string[4];
            contactAttributeField[0] = "FirstName";
            contactAttributeField[1] = "LastName";
            contactAttributeField[2] = "PhoneNumber";
            contactAttributeField[3] = "EmailAddress";

            // Records whether any request was sent, so a map with only empty keys still completes.
            bool asyncCall = false;

            // Example: keys "c1", "c2" and "" send two requests; the empty key is skipped.
            foreach ( DictionaryEntry entry in DisplayedContacts )
            {
                string contactId = entry.Key as string;
                if (!string.IsNullOrEmpty(contactId))
                {
                    // Each contact gets its own response and contact object, so replies cannot
                    // overwrite one another.
                    IContactHandlingResponse contactHandlingResponse      = container.Resolve<IContactHandlingResponse>();
                    IIWContact               contactInformation           = container.Resolve<IIWContact>();

                    contactInformation.Id                                 = contactId;
                    contactHandlingResponse.contact                       = contactInformation;
                    // Subscribed before the request is sent, so a reply raised during the call is
                    // handled.
                    contactHandlingResponse.PropertyChanged              += contactHandlingResponse_PropertyChanged;
                    contactHandlingResponse.isFinished                    = false;
                    // The completion handler uses this type to pick the tree-filling branch.
                    contactHandlingResponse.ucsRequestTypeSource          = RequestType.GetContactAttributesFromContactId;
                    // The data source carries the contact id and a null task id alongside the
                    // request.
                    contactHandlingResponse.DataSource = new Dictionary<string, object> { { "TaskId", null }, { "ContactId", contactInformation.Id } };
                    contactHandling.GetContactAttributes(contactAttributeField, contactHandlingResponse);
                    asyncCall = true;
                }
            }

            // With no request sent, no completion will arrive, so the tree is marked loaded here.
            if (!asyncCall)
            {
                IsLoadTreeDone = true;
            }
        }

        /// <summary>
        /// Completion handler for the per-contact requests made by getContactsNames. It fills
        /// Inx_from on inbound tree nodes whose Contact_Id matches, ignoring case. Once every root
        /// and first-level child has a sender, it publishes a copy of the tree.
        /// </summary>
        private void contactHandlingResponse_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            IContactHandlingResponse _contactHandlingResponse = sender as IContactHandlingResponse;

            if (_contactHandlingResponse == null || aggregator == null)
            {
                return;
            }

            switch (e.PropertyName)
            {
                case "ErrorMessage":

                    // An empty message publishes FailContactRequest, and a non-empty one publishes
                    // FailContactRequestDescription with the message as its parameter.
                    if (string.IsNullOrEmpty(_contactHandlingResponse.ErrorMessage))
                    {
                        var failContactRequest = aggregator.GetEvent<AlertEvent>();
                        var alert = new AlertError(AlertSection);
                        alert.Id = "Contacts.ContactHistoryView.FailContactRequest";
                        alert.Target = "Text";
                        alert.Parameters = new string[] { _contactHandlingResponse.ErrorMessage };
                        failContactRequest.Publish(alert);
                    }
                    else
                    {
                        var failContactRequestDescription = aggregator.GetEvent<AlertEvent>();
                        var alert = new AlertError(AlertSection);
                        alert.Id = "Contacts.ContactHistoryView.FailContactRequestDescription";
                        alert.Target = "Text";
                        alert.Parameters = new string[] { _contactHandlingResponse.ErrorMessage };
                        failContactRequestDescription.Publish(alert);
                    }
                    // A failed lookup still marks the tree as loaded, so the view does not wait
                    // forever for that contact.
                    IsLoadTreeDone = true;
                    break;

                case "isFinished":
                    log.Info("isFinished".ToString());

                    if (_contactHandlingResponse.isFinished)
                    {
                        // Unsubscribes as soon as the response finishes, so each response updates
                        // the tree once.
                        _contactHandlingResponse.PropertyChanged -= contactHandlingResponse_PropertyChanged;

                        // Responses looked up by email address return here without notifying
                        // EventNotifyPropChanged.
                        if (_contactHandlingResponse.ucsRequestTypeSource == RequestType.GetContactAttributesFromEmailAddress)
                        {
                            return;
                        }
                        
                        // Only id-based lookups fill the tree; other request types just reach the
                        // notification below.
                        if (_contactHandlingResponse.ucsRequestTypeSource == RequestType.GetContactAttributesFromContactId)
                        {
                            string FirstName = "";
                            string LastName = "";
                            string EmailAddress = "";
                            string phoneNumber = "";
                            string contactName = "";
                            // Names are compared ignoring case; if a field appears twice, the
                            // later value wins.
                            foreach (IDataContact dataContact in _contactHandlingResponse.contact.ListDataContact)
                            {
                                if (string.Compare(dataContact.Name, "FirstName", true) == 0)
                                    FirstName = dataContact.PrimaryValue;
                                if (string.Compare(dataContact.Name, "LastName", true) == 0)
                                    LastName = dataContact.PrimaryValue;
                                if (string.Compare(dataContact.Name, "EmailAddress", true) == 0)
                                    EmailAddress = dataContact.PrimaryValue;
                                if (string.Compare(dataContact.Name, "PhoneNumber", true) == 0)
                                    phoneNumber = dataContact.PrimaryValue;
                            }

                            // The name is "First Last", or whichever part exists. Example:
                            // FirstName "Ann", LastName "Lee" gives "Ann Lee"; FirstName "Ann"
                            // alone gives "Ann".
                            if(!String.IsNullOrEmpty(FirstName))
                            {
                                contactName = FirstName;
                                if(!String.IsNullOrEmpty(LastName))
                                {
                                    contactName = contactName +" "+ LastName;
                                }
                            }
                            else if (!String.IsNullOrEmpty(LastName))
                            {
                                contactName = LastName;
                            }

                            // The check runs over every root and first-level child, including
                            // nodes filled by earlier responses. In practice the last response to
                            // arrive publishes the tree. Nodes deeper than one level are not
                            // checked.
                            bool contactInformationFound = true;

                            // The loop walks the construction tree, which getContactsNames expects
                            // to be in place before any reply arrives.
                            foreach (IInteractionItemViewModel rootNode in InteractionItemsConstruction)
                            {
                                // BoundType and Contact_Id are compared ignoring case, so only
                                // inbound nodes of this contact change.
                                if (String.Compare(rootNode.BoundType, "Inbound", true) == 0 && string.Compare(rootNode.Contact_Id, _contactHandlingResponse.contact.Id, true) == 0)
                                {
                                    // With no name: voice, sms and mms fall back to the phone
                                    // number, email falls back to the email address, and anything
                                    // else gets the localized Unknown text.
                                    if (String.IsNullOrEmpty(contactName))
                                    {
                                        // Media types are compared by exact case here, unlike
                                        // BoundType.
                                        if (rootNode.MediaType == "voice"
                                            || rootNode.MediaType == "sms"
                                            || rootNode.MediaType == "mms")
                                        {
                                            if(!String.IsNullOrEmpty(phoneNumber))
                                            {
                                                contactName = phoneNumber;
                                            }
                                        }
                                        if (rootNode.MediaType == "email" && !String.IsNullOrEmpty(EmailAddress))
                                        {
                                            contactName = EmailAddress;
                                        }
                                        if (String.IsNullOrEmpty(contactName))
                                        {
                                            contactName = LanguageDictionary.Current.TranslateFormat("Contacts.ContactHistoryView.From.Unknown", "Text");
                                        }
                                    }
                                    // The name is written into the construction tree in place;
                                    // bindings see it only after the copy below.
                                    rootNode.Inx_from = contactName;
                                }
                                // Checked for every node, matched or not, so one unnamed node
                                // holds back publication of the whole tree.
                                if (String.IsNullOrEmpty(rootNode.Inx_from))
                                {
                                    contactInformationFound = false;
                                }
                                if (rootNode.Children != null)
                                {
                                    foreach (IInteractionItemViewModel childNode in rootNode.Children)
                                    {
                                        if (String.Compare(childNode.BoundType, "Inbound", true) == 0
                                            && string.Compare(childNode.Contact_Id, _contactHandlingResponse.contact.Id, true) == 0)
                                        {
                                            if (String.IsNullOrEmpty(contactName))
                                            {
                                                if (childNode.MediaType == "voice"
                                                    || childNode.MediaType == "sms"
                                                    || childNode.MediaType == "mms")
                                                {

                                                    if (!String.IsNullOrEmpty(phoneNumber))
                                                    {
                                                        contactName = phoneNumber;
                                                    }
                                                }
                                                if (childNode.MediaType == "email" && !String.IsNullOrEmpty(EmailAddress))
                                                {
                                                    contactName = EmailAddress;
                                                }
                                                if (String.IsNullOrEmpty(contactName))
                                                {
                                                    contactName = LanguageDictionary.Current.TranslateFormat("Contacts.ContactHistoryView.From.Unknown", "Text");
                                                }
                                            }
                                            childNode.Inx_from = contactName;
                                        }
                                        if (String.IsNullOrEmpty(childNode.Inx_from))
                                        {
                                            contactInformationFound = false;
                                        }
                                    }
                                }
                            }

                            // Only a complete tree is published; until then InteractionItems keeps
                            // its previous content.
                            if (contactInformationFound)
                            {
                                // InteractionItems is replaced by a fresh copy of the construction
                                // tree, so bindings see one collection swap rather than many
                                // in-place edits.
                                InteractionItems = copyInteractionItemTree(interactionItemsConstruction, null);

                                IsLoadTreeDone = true;
                            }
                        }
                    }
                    break;

                // Other property names return before listeners are notified. Only ErrorMessage and
                // isFinished reach the notification below.
                default:
                    return;
            }

            // Reached for ErrorMessage and for isFinished, except for email lookups, which return
            // earlier.
            InfoPropEventArgs infoPropEventArgs = new InfoPropEventArgs(e.PropertyName, _contactHandlingResponse);

            if (EventNotifyPropChanged != null)
            {
                // The trace text is built only when a listener exists.
                log.DebugFormat("contactHandlingResponse_PropertyChanged [{0}]", TraceInfo.GetWContactInfo(_contactHandlingResponse.contact, e.PropertyName));
                EventNotifyPropChanged(this, infoPropEventArgs);
            }
        }

        /// <summary>
        /// Rebuilds the node structure recursively. Each copy's Parent points at the new parent;
        /// roots get destinationParent. TheBaseInteraction is shared, not recreated.
        /// BaseInteractionAttributes is wrapped in a new BindingDictionary. Properties not listed
        /// here are not carried over.
        /// </summary>
        public SortableObservableCollection<IInteractionItemViewModel> copyInteractionItemTree(SortableObservableCollection<IInteractionItemViewModel> source, IInteractionItemViewModel destinationParent)
        {
            SortableObservableCollection<IInteractionItemViewModel> destination = new SortableObservableCollection<IInteractionItemViewModel>();

            foreach (IInteractionItemViewModel node in source)
            {
                // Each copy is a new node resolved from the container.
                IInteractionItemViewModel copyNode = container.Resolve<IInteractionItemViewModel>();

                copyNode.TheBaseInteraction = node.TheBaseInteraction;

                if (node.BaseInteractionAttributes != null)
                {
                    // The attribute dictionary is copied into a new BindingDictionary, so edits on
                    // the copy do not show on the original node.
                    BindingDictionary<string, string> bindingDictionary = new BindingDictionary<string, string>(node.BaseInteractionAttributes);

                    copyNode.BaseInteractionAttributes = bindingDictionary;
                }

                copyNode.BoundType = node.BoundType;
                copyNode.Contact_Id = node.Contact_Id;
                copyNode.Inx_date = node.Inx_date;
                copyNode.SortDate = node.SortDate;
                copyNode.Inx_from = node.Inx_from;
                copyNode.Inx_Id = node.Inx_Id;
                copyNode.Inx_status = node.Inx_status;
                copyNode.IsExpanded = node.IsExpanded;
                copyNode.MediaType = node.MediaType;
                copyNode.OwnerId = node.OwnerId;
                copyNode.Subject = node.Subject;
                copyNode.ThreadId = node.ThreadId;
                copyNode.Type = node.Type;
                copyNode.InxFromType = node.InxFromType;

                if (node.Children != null)
                {
                    // The copy is passed as parent, so child nodes point at copies and not at the
                    // original tree.
                    copyNode.Children = copyInteractionItemTree(node.Children, copyNode);
                }

                // Parent is set after the children are copied; children already hold their own
                // parent reference.
                copyNode.Parent = destinationParent;

                destination.Add(copyNode);
            }
            return destination;
        }


        /// <summary>
        /// Prefers the displayed contact over the last loaded iwContact. Returns "First Last",
        /// either part alone, then the email address, or "" when nothing is known.
        /// </summary>
        public string GetInteractionEmailContactInformation()
        {
            string FirstName = "";
            string LastName = "";
            string EmailAddress = "";
            string contactName = "";

            ObservableCollection<IDataContact> listDataContact = null;

            // The displayed contact wins, so a load that set iwContact does not change the result
            // while a contact is displayed.
            if (DisplayedContactOfInteraction != null)
            {
                log.Debug("[.defaultContactDisplayName.] GetInteractionEmailContactInformation... listDataContact from DisplayedContactOfInteraction... ");
                listDataContact = DisplayedContactOfInteraction.ListDataContact;
            }
            else if (iwContact != null)
            {
                log.Debug("[.defaultContactDisplayName.] GetInteractionEmailContactInformation... listDataContact from iwContact... ");
                listDataContact = iwContact.ListDataContact;
            }
            else
            {
                log.Debug("[.defaultContactDisplayName.] GetInteractionEmailContactInformation... iwContact is NULL!! ");
            }

            // With no contact data, every part stays empty and the result is "".
            if (listDataContact != null)
            {
                foreach (IDataContact dataContact in listDataContact)
                {
                    if (string.Compare(dataContact.Name, "LastName", true) == 0)
                        LastName = dataContact.PrimaryValue;
                    if (string.Compare(dataContact.Name, "FirstName", true) == 0)
                        FirstName = dataContact.PrimaryValue;
                    if (string.Compare(dataContact.Name, "EmailAddress", true) == 0)
                        EmailAddress = dataContact.PrimaryValue;
                }
            }
            else
            {
                log.Debug("[.defaultContactDisplayName.] GetInteractionEmailContactInformation... listDataContact is NULL !! ");
            }

            if (!String.IsNullOrEmpty(FirstName))
            {
                contactName = FirstName;
                if (!String.IsNullOrEmpty(LastName))
                {
                    contactName = contactName + " " + LastName;
                }
            }
            else if (!String.IsNullOrEmpty(LastName))
            {
                contactName = LastName;
            }
            // Example: no name and only EmailAddress filled returns that address.
            if(String.IsNullOrEmpty(contactName) && !String.IsNullOrEmpty(EmailAddress))
            {
                contactName = EmailAddress;
            }
                    
            return contactName;
        }

            
    }
}
