/*
 * Builds the contact-history detail pane for one interaction. CreateDetailDocument resets the
 * shared header, attachment list and FlowDocument, then fills them according to whether the entity
 * is a phone call, CoBrowse, callback or other work item. CreateDetailSms decodes SMS content into
 * coloured paragraphs and appends them to the same document. For non-voice phone-call entities
 * that are not stopped, it asks a command chain for the live Interaction Server state and turns it
 * into a localized sentence, using Configuration Server lookups for agent and workbin names.
 * Services are resolved from the Unity container where they are used, and displayed strings come
 * from the language dictionary with English fallbacks. Load and Unload must be paired so the
 * culture-change handler is added and removed once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;

using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Agents;

using System.ComponentModel.DataAnnotations;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Platform.Contacts.Protocols.ContactServer;

using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Contacts.Decoder.Sms;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;



namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    /// <summary>
    /// View model bound by the detail view. Setters of the backing-field properties raise
    /// PropertyChanged, while the auto-properties that hold the header graphics do not raise it.
    /// </summary>
    public class FormerContactDetailContentViewModel : IFormerContactDetailContentViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Used only by the phone branch, to fetch first and last name synchronously when no
        /// contact object is supplied.
        /// </summary>
        private IContactHandling contactHandling;
        /// <summary>
        /// Acts as a service locator for the command manager, configuration service, agent, SMS
        /// decoder and every header or attachment graphic, each resolved at the point of use.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;
        private readonly ILogger log;

        #region Constructor

        /// <summary>
        /// Collaborators come in through the constructor, but no document content is built here;
        /// content is built only when CreateDetailDocument or CreateDetailSms is called.
        /// </summary>
        public FormerContactDetailContentViewModel(IUnityContainer container,
            IEventAggregator eventAggregator, ILogger log,
             IContactHandling contactHandling)
        {
            // Child logger named for this view model; every later log call in the class goes
            // through it.
            this.log = log.CreateChildLogger("ContactDetailContentViewModel");
            this.log.Debug("ContactDetailContentViewModel()");
            this.container = container;
            this.eventAggregator = eventAggregator;

            this.contactHandling = contactHandling;

            // Starts with empty text and an empty document so bindings never read null before the
            // first CreateDetailDocument call.
            TextHtml = "";
            PlainText = "";
            DetailDocument = new FlowDocument();

            // The top header graphic is created once here and reused; CreateDetailDocument empties
            // it with ClearAll instead of replacing it.
            GenericTopHeaderDetailGraphic = container.Resolve<IGenericTopHeaderDetail>();

            // Also kept for the object's lifetime and cleared for each interaction, so a bound
            // list keeps the same collection instance.
            CollectionAttachmentGraphic = new ObservableCollection<IAttachmentGraphic>();

            // Read from module settings once, at construction; later setting changes reach this
            // property only if it is set again.
            TempFolderAttachment = ContactsOptions.Default.PathTempAttachment;
        }

        public void Load()
        {
            // Subscribes to the global language context. Each call adds another handler, so
            // calling Load twice without Unload raises Header twice on every language change.
            LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
        }

        public void Unload()
        { 
             // A freshly built delegate still removes the earlier one because delegate equality
             // compares target and method. Without this call, the global context keeps a reference
             // to this instance through the handler.
             LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
        }
        #endregion


        #region Language Binding Property

        /// <summary>
        /// Translated on every read for the current culture, falling back to "Detail" when the key
        /// is missing, so raising PropertyChanged for Header is enough to relabel it.
        /// </summary>
        public string Header
        {
            get
            {
                LanguageDictionary cultureDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                return cultureDictionary.Translate("Contacts.ContactHistoryView.HeaderContactDetail", "Text", "Detail", typeof(string)) as string;
            }
        }

        private string _TempFolderAttachment;
        public string TempFolderAttachment
        {
            get { return _TempFolderAttachment; }
            set
            {
                _TempFolderAttachment = value;
                OnPropertyChanged("TempFolderAttachment");
            }
        }


        /// <summary>
        /// The shared header that every branch writes its title, date, summary and optional detail
        /// graphic into.
        /// </summary>
        public IGenericTopHeaderDetail GenericTopHeaderDetailGraphic
        {
            get;
            set;
        }

        public IEmailHeaderGraphic HeaderEmailGraphic
        {
            get;
            set;
        }

        /// <summary>
        /// Set to null at the start of each CreateDetailDocument and rebuilt only in the work-item
        /// branch. The media-type and interaction-type tooltips read it and fall back to empty text
        /// when it is null.
        /// </summary>
        public IWorkItemHeaderGraphic WorkItemHeaderGraphic
        {
            get;
            set;
        }

        /// <summary>
        /// Rebuilt only in the phone branch and set to null for every other interaction. The date,
        /// contact, phone-number and duration tooltips read from it.
        /// </summary>
        public IVoiceHeaderGraphic HeaderVoiceGraphic
        {
            get;
            set;
        }

        private bool _ModeHtml;
        /// <summary>
        /// Every path through CreateDetailDocument sets this to false, including the early return
        /// for null content.
        /// </summary>
        public bool ModeHtml
        {
            get { return _ModeHtml; }
            set
            {
                _ModeHtml = value;
                OnPropertyChanged("ModeHtml");
            }
        }

        private ObservableCollection<IAttachmentGraphic> _CollectionAttachmentGraphic;
        public ObservableCollection<IAttachmentGraphic> CollectionAttachmentGraphic
        {
            get { return _CollectionAttachmentGraphic; }
            set
            {
                _CollectionAttachmentGraphic = value;
                OnPropertyChanged("CollectionAttachmentGraphic");
            }
        }

        /// <summary>
        /// Only Culture and Dictionary changes trigger relabelling; other language-context
        /// properties are ignored.
        /// </summary>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" ||
                e.PropertyName.ToString() == "Dictionary")
            {
                InitLabel();
            }
        }

        /// <summary>
        /// Raises only Header. The Label, ToolTip and PropertiesName getters are not raised here
        /// and refresh only when a binding reads them again.
        /// </summary>
        protected void InitLabel()
        {
            OnPropertyChanged("Header");
        }
        #endregion


        #region Public Methods

        /// <summary>
        /// Entry point for a selected interaction, and the steps run in a fixed order. First all
        /// shared state is reset, then the optional live-state lookup runs, then attachments are
        /// added, then one of four entity branches fills the title, date, summary and detail
        /// graphic. Null content leaves everything empty and returns early. The iwContact argument
        /// may be null, in which case the phone branch loads the names itself.
        /// </summary>
        public void CreateDetailDocument(IIWInteractionContent interactionContent, IIWContact iwContact)
        {
            TextHtml = "";
            PlainText = "";
            DetailDocument.Blocks.Clear();
            this.GenericTopHeaderDetailGraphic.ClearAll();
            this.CollectionAttachmentGraphic.Clear();

            // Branch-specific graphics are dropped here so a voice or work-item header from the
            // previous interaction cannot carry over into this one.
            this.WorkItemHeaderGraphic = null;
            this.HeaderVoiceGraphic = null;

            if (interactionContent == null)
            {
                ModeHtml = false;
                return;
            }

            // The dictionary for the current culture is taken once here and used for every
            // translated string built below.
            LanguageDictionary cultureDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);


            // These casts are tested further down in the order phone, CoBrowse, callback. The
            // first non-null one selects the branch, and if all three are null the work-item
            // branch runs.
            PhoneCallEntityAttributes pca = interactionContent.EntityAttributes as PhoneCallEntityAttributes;
            CoBrowseEntityAttributes coba = interactionContent.EntityAttributes as CoBrowseEntityAttributes;
            CallbackEntityAttributes cba = interactionContent.EntityAttributes as CallbackEntityAttributes;

            // A Stopped status suppresses the live-state query below, as the debug message
            // records.
            bool isStopped = false;
            if (interactionContent.InteractionAttributes != null)
            {
                if ((interactionContent.InteractionAttributes.Status != null) &&
                    ((Statuses)interactionContent.InteractionAttributes.Status == Statuses.Stopped))
                {
                    isStopped = true;
                    log.DebugFormat("createDetailDocument: Interaction [{0}] is stopped. Not getting the state from Interaction Server.", interactionContent.InteractionAttributes.Id);
                }
            }

            #region Get Info State From Ixn Server

            // The live-state lookup runs only for a phone-call entity whose media type is anything
            // other than "voice". Missing InteractionAttributes also skips it, as does any other
            // entity type.
            if ((interactionContent.EntityAttributes is PhoneCallEntityAttributes) == true &&
                (interactionContent.InteractionAttributes != null && interactionContent.InteractionAttributes.MediaTypeId != "voice"))
            {
                if (isStopped == false)
                {
                    // Defaults to empty text, although the outer condition already guarantees that
                    // the attributes exist.
                    var interactionId = "";
                    if (interactionContent.InteractionAttributes != null)
                    {
                        interactionId = interactionContent.InteractionAttributes.Id;
                    }

                    IDictionary<string, object> parameters = new Dictionary<string, object>();

                    // The command manager is resolved here, at the point of use, rather than
                    // stored on the instance.
                    var _commandManager = container.Resolve<ICommandManager>();
                    // The state query is delegated to a named command chain. If no chain is
                    // registered under this name, the header gets no state line.
                    var chain = _commandManager.GetChainOfCommandByName("InteractionOpenMediaGetInteractionStateById");

                    if (chain != null)
                    {
                        IDictionary<string, string> dict = null;

                        // Contract with the chain: the id goes in under "CommandParameter", and
                        // the answer comes back in the same dictionary under "result" as a
                        // string-to-string map.
                        parameters.Add("CommandParameter", interactionId);
                        chain.Execute(parameters);

                        if (parameters.ContainsKey("result"))
                        {
                            // A result of any other type becomes null through the as-cast, and the
                            // state text is then left unset.
                            dict = parameters["result"] as IDictionary<string, string>;
                        }

                        // Without a "state" key nothing is written. The branches map the states as
                        // follows: handling gives an agent line, queued gives a workbin or queue
                        // line, cached gives "In a queue", routing gives delivery in progress, and
                        // any other value gives unknown state.
                        if (dict != null && dict.ContainsKey("state"))
                        {
                            if (dict["state"].Equals("handling") == true)
                            {
                                if (dict.ContainsKey("agentId"))
                                {
                                    string agentId = dict["agentId"];

                                    // Configuration Server lookup by employee id. A null result
                                    // (not connected, not found, not an agent, or a caught
                                    // exception) falls back to the generic "Assigned to an agent"
                                    // wording.
                                    CfgPerson agentInfo = GetAgentInfo(agentId);
                                    if (agentInfo != null)
                                    {
                                        // The name is first and last name joined by one space; for
                                        // example, first "A" and last "B" fill {0} to give
                                        // "Assigned to A B - Actively handling".
                                        GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                            string.Format(cultureDictionary.Translate("Contacts.ContactDetailView.AssignedToAgentName",
                                                                                    "Text",
                                                                                    "Assigned to {0} - Actively handling", typeof(string)) as string, agentInfo.FirstName + " " + agentInfo.LastName);
                                    }
                                    else
                                    {
                                        // Same generic wording as the branch with no agentId
                                        // below, so a failed lookup and a missing id look
                                        // identical to the user.
                                        GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                            cultureDictionary.Translate("Contacts.ContactDetailView.AssignedToAgent",
                                                                        "Text",
                                                                        "Assigned to an agent - Actively handling", typeof(string)) as string;
                                    }
                                }
                                else
                                {
                                    GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                        cultureDictionary.Translate("Contacts.ContactDetailView.AssignedToAgent",
                                                                    "Text",
                                                                    "Assigned to an agent - Actively handling", typeof(string)) as string;
                                }
                            }
                            else if (dict["state"].Equals("queued") == true)
                            {
                                // Queued interactions split on the "type" entry: workbin entries
                                // get a workbin description, and any other type is shown as in a
                                // queue.
                                if (dict["type"].Equals("workbin") == true)
                                {
                                    if (dict.ContainsKey("queue"))
                                    {
                                        string queue = dict["queue"];

                                        // The queue name is looked up as an enabled
                                        // interaction-queue script in the agent's tenant. A null
                                        // result leads to the generic "In a workbin" wording.
                                        CfgScript workbinInfo = GetWorkbinInfo(queue);
                                        string displayWorkbin = "";

                                        if (workbinInfo != null)
                                        {
                                            displayWorkbin = workbinInfo.Name;
                                            // The display name starts as the script name and is
                                            // replaced by the Name entry of the script's Namespace
                                            // user-property section when that section exists and
                                            // has one.
                                            KeyValueCollection namespaceCollection = workbinInfo.UserProperties["Namespace"] as KeyValueCollection;

                                            if (namespaceCollection != null && namespaceCollection["Name"] != null)
                                            {
                                                displayWorkbin = namespaceCollection["Name"].ToString();
                                            }

                                            // Either kind of group id marks the workbin as shared,
                                            // and that check wins over any agentId or placeId also
                                            // present.
                                            bool shared = dict.ContainsKey("agentGroupId") || dict.ContainsKey("placeGroupId");


                                            if (shared == true)
                                            {
                                                GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                 string.Format(cultureDictionary.Translate("Contacts.ContactDetailView.InSharedWorkbin",
                                                                        "Text",
                                                                        "In shared workbin - {0}", typeof(string)) as string, displayWorkbin);
                                            }
                                            else if (dict.ContainsKey("agentId"))
                                            {
                                                // The agent lookup may fail; the name then stays
                                                // empty, and {0} is filled with empty text rather
                                                // than a fallback wording.
                                                string agentId = dict["agentId"];
                                                CfgPerson agentInfo = GetAgentInfo(agentId);
                                                string displayAgent = "";

                                                if (agentInfo != null)
                                                {
                                                    displayAgent = agentInfo.FirstName + " " + agentInfo.LastName;
                                                }

                                                GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                 string.Format(cultureDictionary.Translate("Contacts.ContactDetailView.AssignedToAgentWorkbinName",
                                                                        "Text",
                                                                        "Assigned to {0} - {1} workbin", typeof(string)) as string, displayAgent, displayWorkbin);
                                            }
                                            else if (dict.ContainsKey("placeId"))
                                            {
                                                // The place id is shown as received; no
                                                // configuration lookup is made for places.
                                                string placeId = dict["placeId"];

                                                GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                 string.Format(cultureDictionary.Translate("Contacts.ContactDetailView.AssignedToPlaceWorkbinName",
                                                                        "Text",
                                                                        "Assigned to {0} place - {1} workbin", typeof(string)) as string, placeId, displayWorkbin);
                                            }
                                            else
                                            {
                                                // Reached when the workbin has no group id, no
                                                // agentId and no placeId; the missing owner is
                                                // logged as a warning.
                                                GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                      string.Format(cultureDictionary.Translate("Contacts.ContactDetailView.AssignedToAgentWorkbin",
                                                                        "Text",
                                                                        "Assigned to an agent - {0} workbin", typeof(string)) as string, displayWorkbin);
                                                log.WarnFormat("CreateDetailDocument: no agentId in Interaction State.");
                                            }
                                        }
                                        else
                                        {
                                            // Script lookup failed, so no workbin name is
                                            // available and the text omits it.
                                            GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                    cultureDictionary.Translate("Contacts.ContactDetailView.InAWorkbin",
                                                                   "Text",
                                                                   "In a workbin", typeof(string)) as string;
                                        }
                                    }
                                    else
                                    {
                                        // A workbin entry without a "queue" key gets the same
                                        // wording as a failed script lookup.
                                        GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                cultureDictionary.Translate("Contacts.ContactDetailView.InAWorkbin",
                                                                   "Text",
                                                                   "In a workbin", typeof(string)) as string;
                                    }
                                }
                                else
                                {
                                    // Any queued entry whose type is not "workbin" is described as
                                    // being in a queue.
                                    GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                            cultureDictionary.Translate("Contacts.ContactDetailView.InAQueue",
                                                                        "Text",
                                                                        "In a queue", typeof(string)) as string;
                                }
                            }
                            else if (dict["state"].Equals("cached") == true)
                            {
                                // Cached state is shown with the same wording as a queued
                                // interaction that is not in a workbin.
                                GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                    cultureDictionary.Translate("Contacts.ContactDetailView.InAQueue",
                                                                "Text",
                                                                "In a queue", typeof(string)) as string;
                            }
                            else if (dict["state"].Equals("routing") == true)
                            {
                                GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                       cultureDictionary.Translate("Contacts.ContactDetailView.DeliveryInProgress",
                                       "Text",
                                       " delivery in progress", typeof(string)) as string;
                            }
                            else
                            {
                                GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                    cultureDictionary.Translate("Contacts.ContactDetailView.InUnknownState",
                                                                "Text",
                                                                " in unknown state", typeof(string)) as string;
                            }
                        }
                    }
                }
            }

            #endregion


            #region Attachment

            // One attachment graphic is resolved from the container for each attachment and given
            // the document id, name, size and the interaction's data-source type.
            if ((interactionContent.Attachments != null)
                && (interactionContent.Attachments.Count > 0))
            {
                int iAttachment = 0;

                foreach (Attachment attachment in interactionContent.Attachments)
                {
                    IAttachmentGraphic attachmentGraphic = container.Resolve<IAttachmentGraphic>();
                    attachmentGraphic.DocumentId = attachment.DocumentId;
                    attachmentGraphic.DataSourceType = interactionContent.DataSourceType;
                    attachmentGraphic.DocumentName = attachment.TheName;
                    // The size is shown as the raw number's string form, with no unit formatting.
                    attachmentGraphic.DocumentSize = attachment.TheSize.ToString();

                    // The pre-increment makes every item except the last show a separator. With
                    // three attachments the counter becomes 1, 2, then 3, and only 3 < 3 fails, so
                    // only the last separator is hidden.
                    if (++iAttachment < interactionContent.Attachments.Count)
                    {
                        attachmentGraphic.IsSeparator = Visibility.Visible;
                    }
                    else
                    {
                        attachmentGraphic.IsSeparator = Visibility.Hidden;
                    }

                    CollectionAttachmentGraphic.Add(attachmentGraphic);
                }
            }

            #endregion

            #region Create Phone

            // Phone branch: builds the voice header graphic, resolves a display name for the
            // caller, and writes a localized summary sentence with or without a duration.
            if (pca != null)
            {
                ModeHtml = false;

                string title = null;
                if (pca.Outcome != null)
                {
                    title = cultureDictionary.Translate("Contacts.ContactDetailView.TitlePhoneCall", "String", "Phone call", typeof(string)) as string;
                }
                else
                {
                    title = cultureDictionary.Translate("Contacts.ContactDetailView.TitlePhoneCall", "String", "Phone call", typeof(string)) as string;
                }

                GenericTopHeaderDetailGraphic.Title = title;

                // A new voice graphic is created for each call; it is attached to the top header
                // only at the end of this branch, through AddDetail.
                HeaderVoiceGraphic = container.Resolve<IVoiceHeaderGraphic>();

                string date = "";
                if ((interactionContent.InteractionAttributes != null)
                      && (interactionContent.InteractionAttributes.StartDate != null))
                {
                    // TimeZone.ToLocalTime treats a value whose Kind is not Local as UTC and
                    // converts it. The top header and the voice header receive the same resulting
                    // string.
                    TimeZone localZone = TimeZone.CurrentTimeZone;
                    DateTime resultLocal = localZone.ToLocalTime(interactionContent.InteractionAttributes.StartDate.Value);
                    date = resultLocal.ToString();
                }

                GenericTopHeaderDetailGraphic.Date = date;
                HeaderVoiceGraphic.Date = date;

                #region Retreive Display Phone

                // Defaults to true, so a contact supplied by the caller is read as it stands; only
                // the self-lookup path can set this to false.
                bool hasFullInfoPhoneNumber = true;

                // With no contact given, a new contact object is resolved, given the interaction's
                // ContactId, and filled synchronously with only LastName and FirstName. The call's
                // return value decides whether names are read below.
                if (iwContact == null)
                {
                    string[] attributes = { "LastName", "FirstName" };

                    // The response object carries the contact into the synchronous call, which
                    // fills the contact's attribute list.
                    IContactHandlingResponse contactHandlingResponse = container.Resolve<IContactHandlingResponse>();
                    iwContact = container.Resolve<IIWContact>();

                    if (interactionContent.InteractionAttributes != null)
                    {
                        iwContact.Id = interactionContent.InteractionAttributes.ContactId;
                    }

                    contactHandlingResponse.contact = iwContact;
                    hasFullInfoPhoneNumber = contactHandling.GetContactAttributesSynchronous(attributes, contactHandlingResponse);

                }

                string FullInfo = "";

                // When false, FullInfo stays empty and the voice graphic gets neither a phone
                // number nor a contact, so the summary is formatted with an empty {0}.
                if (hasFullInfoPhoneNumber == true)
                {
                    string firstName = "";
                    string lastName = "";

                    ObservableCollection<IDataContact> dataContacts = iwContact.ListDataContact;

                    // Names are taken from each attribute's primary value; if an attribute name
                    // repeats, the later one overwrites the earlier.
                    foreach (IDataContact data in dataContacts)
                    {
                        if (data.Name.CompareTo("FirstName") == 0)
                        {
                            firstName = data.PrimaryValue;
                        }
                        else if (data.Name.CompareTo("LastName") == 0)
                        {
                            lastName = data.PrimaryValue;
                        }
                    }

                    // Name assembly: first "A" and last "B" give "A B"; only a last name gives
                    // "B"; only a first name gives "A"; neither gives empty text.
                    string concatCustomerComplete = firstName;

                    if (!string.IsNullOrEmpty(lastName))
                    {
                        if (string.IsNullOrEmpty(concatCustomerComplete))
                        {
                            concatCustomerComplete = lastName;
                        }
                        else
                        {
                            concatCustomerComplete = concatCustomerComplete + " " + lastName;
                        }
                    }

                    // FullInfo example: name "A B" and number "555" give "A B (555)". With no name
                    // it is just the number, and the voice graphic's Contact is left unset.
                    if (!string.IsNullOrEmpty(concatCustomerComplete))
                    {
                        FullInfo = concatCustomerComplete + " (" + pca.PhoneNumber + ")";

                        HeaderVoiceGraphic.Contact = concatCustomerComplete;
                    }
                    else
                    {
                        FullInfo = pca.PhoneNumber;
                    }

                    HeaderVoiceGraphic.PhoneNumber = pca.PhoneNumber;
                }
                #endregion


                NullableStatuses stat = null;

                // The interaction type picks a resource-key suffix: "inbound" in any letter case
                // adds ".From", "outbound" adds ".To", and any other or empty type uses the bare
                // key.
                string typeInteraction = "";

                string fromTo = "";

                if (interactionContent.InteractionAttributes != null)
                {
                    typeInteraction = interactionContent.InteractionAttributes.TypeId;
                    // The status is read here only to choose between the two summary wordings
                    // below.
                    stat = interactionContent.InteractionAttributes.Status;
                }

                if (!string.IsNullOrEmpty(typeInteraction))
                {
                    if (typeInteraction.ToLowerInvariant() == "inbound")
                    {
                        fromTo = ".From";
                    }

                    if (typeInteraction.ToLowerInvariant() == "outbound")
                    {
                        fromTo = ".To";
                    }
                }

                string val;

                // The no-duration wording is used while the call is still in process or when no
                // duration was recorded; the voice graphic's Duration is then left unset.
                if ((stat != null &&
                     (Statuses)stat == Statuses.InProcess) || pca.Duration == null)
                {
                    string summary = "Contacts.ContactDetailView.SummaryPhoneCallNoDuration" + fromTo;
                    string format = cultureDictionary.Translate(summary, "String", "Phone call with {0}.", typeof(string)) as string;

                    val = string.Format(format, FullInfo);

                }
                else
                {
                    // Starts as zero seconds ("0s" with the fallback format). It is always
                    // replaced in this branch, because reaching it requires a non-null Duration.
                    string durationString = string.Format(cultureDictionary.Translate("Contacts.ContactView.FormatSecond", "String", "{0}s", typeof(string)) as string, 0);

                    if (pca.Duration != null)
                    {
                        int iDuration;
                        string sDurationInSec = pca.Duration.Value.ToString();

                        // The duration goes through its string form into an int. A failed parse
                        // leaves 0, and negative values are clamped to 0.
                        int.TryParse(sDurationInSec, out iDuration);

                        if (iDuration < 0)
                        {
                            iDuration = 0;
                        }

                        // Built from seconds alone: for example, 3725 normalises to 1 hour, 2
                        // minutes, 5 seconds and is formatted as "1h2m5s" by
                        // FormatTimeSpanToString.
                        TimeSpan duration = new TimeSpan(0, 0, 0, iDuration);
                        durationString = FormatTimeSpanToString(duration);
                    }

                    // Only this path fills the voice graphic's Duration, which the duration
                    // tooltip then reads.
                    HeaderVoiceGraphic.Duration = durationString;

                    // The key gets the same From/To suffix, for example
                    // "Contacts.ContactDetailView.SummaryPhoneCall.From" for an inbound call.
                    string summary = "Contacts.ContactDetailView.SummaryPhoneCall" + fromTo;
                    string format = cultureDictionary.Translate(summary, "String", "Phone call with {0} during {1}.", typeof(string)) as string;

                    val = string.Format(format, FullInfo, durationString);
                }

                // Only the phone branch appends a trailing newline to the summary text.
                GenericTopHeaderDetailGraphic.Summary = val + "\n";

                // The voice graphic becomes visible only once it is handed to the top header here.
                GenericTopHeaderDetailGraphic.AddDetail = HeaderVoiceGraphic;

            }
            #endregion

            #region Create CoBrowse
            else if (coba != null)
            {
                // CoBrowse gets only a title and a local start date; no summary or detail graphic
                // is set.
                ModeHtml = false;
                string title = cultureDictionary.Translate("Contacts.ContactDetailView.TitleCoBrowse", "String", "CoBrowse", typeof(string)) as string;
                GenericTopHeaderDetailGraphic.Title = title;

                string date = "";

                if ((interactionContent.InteractionAttributes != null)
                     && (interactionContent.InteractionAttributes.StartDate != null))
                {
                    TimeZone localZone = TimeZone.CurrentTimeZone;
                    DateTime resultLocal = localZone.ToLocalTime(interactionContent.InteractionAttributes.StartDate.Value);
                    date = resultLocal.ToString();
                }

                GenericTopHeaderDetailGraphic.Date = date;
            }
            #endregion

            #region Create Callback
            else if (cba != null)
            {
                ModeHtml = false;
                // Callback gets only a title and a date; no summary or detail graphic is set.
                string title = cultureDictionary.Translate("Contacts.ContactDetailView.TitleCallback", "String", "Callback", typeof(string)) as string;
                GenericTopHeaderDetailGraphic.Title = title;

                string date = "";
                if ((interactionContent.InteractionAttributes != null)
                     && (interactionContent.InteractionAttributes.StartDate != null))
                {
                    // Unlike the phone, CoBrowse and SMS paths, the callback date is formatted as
                    // stored, with no conversion to local time.
                    date = interactionContent.InteractionAttributes.StartDate.Value.ToString();
                }

                GenericTopHeaderDetailGraphic.Date = date;
            }
            #endregion

            #region Create WorkItem
            else
            {
                // The work-item branch catches every entity that is not a phone call, CoBrowse or
                // callback, including a null EntityAttributes. Without interaction attributes,
                // only ModeHtml is set.
                ModeHtml = false;

                if (interactionContent.InteractionAttributes != null)
                {
                    // A new graphic is created for each interaction; it also feeds the media-type
                    // and interaction-type tooltips of the header grid.
                    this.WorkItemHeaderGraphic = container.Resolve<IWorkItemHeaderGraphic>();

                    // Media type, type and subtype are each copied only when present; otherwise
                    // the graphic keeps its own default for that field.
                    if (interactionContent.InteractionAttributes.MediaTypeId != null)
                    {
                        this.WorkItemHeaderGraphic.MediaType = interactionContent.InteractionAttributes.MediaTypeId;
                    }

                    if (interactionContent.InteractionAttributes.TypeId != null)
                    {
                        this.WorkItemHeaderGraphic.InteractionType = interactionContent.InteractionAttributes.TypeId;
                    }

                    if (interactionContent.InteractionAttributes.SubtypeId != null)
                    {
                        this.WorkItemHeaderGraphic.InteractionSubType = interactionContent.InteractionAttributes.SubtypeId;
                    }

                    // Attaching the graphic to the top header is what makes it appear in the pane.
                    GenericTopHeaderDetailGraphic.AddDetail = this.WorkItemHeaderGraphic;
                }
            }
            #endregion
        }

        /// <summary>
        /// Appends a 2-unit-high, dark-gray bordered strip as its own block at the end of
        /// DetailDocument, spaced by the caller's margin.
        /// </summary>
        public void DrawSeparator(Thickness Margin)
        {
            Border border = new Border();
            border.Margin = Margin;
            border.Height = 2;
            border.BorderBrush = Brushes.DarkGray;
            border.BorderThickness = new Thickness(1);

            BlockUIContainer tableCase = new BlockUIContainer(border);
            DetailDocument.Blocks.Add(tableCase);
        }

        /// <summary>
        /// Scans the collection by index for the FirstName and LastName keys and takes each value's
        /// ToString; if a key repeats, the last one wins. The output text and the return value come
        /// from FisrtNameLastNameToFormated.
        /// </summary>
        public bool GetUserIdFormated(KeyValueCollection collection, out string stringFormated)
        {
            int count = collection.Count;
            string firstName = null;
            string lastName = null;
            for (int i = 0; i < count; i++)
            {
                if (collection.AllKeys[i] == "FirstName")
                {
                    firstName = collection.AllValues[i].ToString();
                }

                if (collection.AllKeys[i] == "LastName")
                {
                    lastName = collection.AllValues[i].ToString();
                }
            }

            return this.FisrtNameLastNameToFormated(firstName, lastName, out stringFormated);
        }
        /// <summary>
        /// Reads FirstName and LastName from item elements, using each element's key attribute and
        /// inner text, when the node has a userData child. With no userData the result is "Unknown"
        /// and the method returns false.
        /// </summary>
        public bool GetUserNickFormated(XmlNode node, out string stringFormated)
        {
            string firstName = null;
            string lastName = null;

            XmlNode userData = node.SelectSingleNode("userData");
            if (userData != null)
            {
                // The path begins with //, which in XPath searches from the document root, so it
                // matches item elements anywhere in the owning document, not only under userData.
                XmlNodeList nodes = userData.SelectNodes(@"//item");

                if (nodes != null)
                {
                    foreach (XmlNode itemData in nodes)
                    {
                        if (itemData.Attributes["key"].Value == "FirstName")
                        {
                            firstName = itemData.InnerText;
                        }

                        if (itemData.Attributes["key"].Value == "LastName")
                        {
                            lastName = itemData.InnerText;
                        }
                    }
                }
            }

            return this.FisrtNameLastNameToFormated(firstName, lastName, out stringFormated);
        }

        /// <summary>
        /// Both names give "first last", one name gives that name alone, and neither gives
        /// "Unknown". The method returns false only in that last case, so callers can tell a real
        /// name from the placeholder. Empty strings count as present names.
        /// </summary>
        public bool FisrtNameLastNameToFormated(string firstName, string lastName, out string stringFormated)
        {
            string resourceString = "{0} {1}";

            if (firstName != null && lastName != null)
            {
                stringFormated = string.Format(resourceString, firstName, lastName);
            }
            else if (firstName != null)
            {
                stringFormated = firstName;
            }
            else if (lastName != null)
            {
                stringFormated = lastName;
            }
            else
            {
                stringFormated = "Unknown";
            }

            if (firstName == null && lastName == null)
            {
                return false;
            }

            return true;
        }

        #region Render

        /// <summary>
        /// Delegate type used to post UpdateDetailDocument again through the dispatcher.
        /// </summary>
        private delegate void UpdateDetailDocumentDelegate(Paragraph par);
        private void UpdateDetailDocument(Paragraph par)
        {
            // A call from another thread is queued on the UI thread at Send priority, the highest
            // dispatcher priority, and the method runs again there. FlowDocument blocks may only
            // be touched by the thread that owns them.
            if (Application.Current.Dispatcher != null && Application.Current.Dispatcher.CheckAccess() == false)
            {
                // -> UI thread 
                Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Send, new UpdateDetailDocumentDelegate(UpdateDetailDocument), par);
            }
            else
            {
                // -> UI Thread
                Paragraph parH = new Paragraph();
                Run run = new Run("teste WorkerReportsProgress");
                parH.Inlines.Add(run);

                DetailDocument.Blocks.Add(parH);
            }
        }

        /// <summary>
        /// Builds a display name from the contact's FirstName, LastName and PhoneNumber primary
        /// values. With "A", "B" and "555", including the number gives "A B (555)" and excluding it
        /// gives "A B". With no names the result is "555" whatever the flag, and with nothing at
        /// all it is empty text.
        /// </summary>
        private string GetSmsUserNickname(IIWContact iwContact, bool includePhoneNumber)
        {
            string res = "";

            string firstName = "";
            string lastName = "";
            string phoneNumber = "";

            ObservableCollection<IDataContact> dataContacts = iwContact.ListDataContact;

            foreach (IDataContact data in dataContacts)
            {
                if (data.Name.CompareTo("FirstName") == 0)
                {
                    firstName = data.PrimaryValue;
                }
                else if (data.Name.CompareTo("LastName") == 0)
                {
                    lastName = data.PrimaryValue;
                }
                else if (data.Name.CompareTo("PhoneNumber") == 0)
                {
                    phoneNumber = data.PrimaryValue;
                }
            }

            string concatCustomer = firstName;

            if (!string.IsNullOrEmpty(lastName))
            {
                if (string.IsNullOrEmpty(concatCustomer))
                {
                    concatCustomer = lastName;
                }
                else
                {
                    concatCustomer = concatCustomer + " " + lastName;
                }
            }

            if (!string.IsNullOrEmpty(concatCustomer))
            {
                if (includePhoneNumber && !string.IsNullOrEmpty(phoneNumber))
                {
                    res = concatCustomer + " (" + phoneNumber + ")";
                }
                else
                {
                    res = concatCustomer;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(phoneNumber))
                {
                    res = phoneNumber;
                }
            }

            return res;
        }

        /// <summary>
        /// Turns decoded SMS messages into WPF paragraphs in input order, one paragraph per
        /// message, except ClientLeft messages, which produce none. Client messages and any message
        /// without a nickname get the contact's name, written back onto the message object's
        /// NickName.
        /// </summary>
        public void RenderMessages(IList<ISmsMessage> list, out IList<Paragraph> paragraphs, IIWContact iwContact)
        {
            // Format arguments are (nickname, date), but the date comes first in the output, for
            // example "[date] A B: ". System lines show only "[date] ".
            string headerClientFormat = "[{1}] {0}: ";
            string headerSySFormat = "[{0}] ";

            paragraphs = new List<Paragraph>();

            foreach (ISmsMessage message in list)
            {
                //Get user nickname from interactionserver message header
                if (message.PartyType == SmsMessagePartyType.Client || String.IsNullOrEmpty(message.NickName))
                {
                    // The phone number is excluded from the nickname here; CreateDetailSms adds it
                    // only in the summary.
                    message.NickName = GetSmsUserNickname(iwContact, false);

                    if (string.IsNullOrEmpty(message.NickName))
                    {
                        log.Debug("Could not get contact information.");
                    }
                }

                switch (message.Type)
                {
                    case SmsMessageType.Message:
                        {
                            // Prompt and text brushes depend on which party sent the message and
                            // use the SMS colour settings.
                            Brush brushPromptColor = ContactDetailGestColorOption.GetBrushPromptColor(message.PartyType, ContactDetailGestColorOption.Mediatype.sms);
                            Brush brushTextColor = ContactDetailGestColorOption.GetBrushTextColor(message.PartyType, ContactDetailGestColorOption.Mediatype.sms);

                            Paragraph par = new Paragraph();
                            par.LineHeight = 2;
                            String headerMessage = String.Format(headerClientFormat,
                                                                  message.NickName,
                                                                  message.Date);

                            // The bold prompt run and the plain content run sit in the same
                            // paragraph, so each message occupies one line block.
                            Run runPrompt = new Run(headerMessage);
                            runPrompt.Foreground = brushPromptColor;
                            runPrompt.FontWeight = FontWeights.Bold;
                            par.Inlines.Add(runPrompt);

                            Run run = new Run(message.Content);
                            run.Foreground = brushTextColor;
                            par.Inlines.Add(run);

                            paragraphs.Add(par);
                        }
                        break;

                    // Client-left notices are dropped entirely.
                    case SmsMessageType.ClientLeft:
                        break;

                    // Every other message type gets the same brush lookup and layout, but with a
                    // prompt that shows only the date.
                    default:
                        {
                            Brush brushPromptColor = ContactDetailGestColorOption.GetBrushPromptColor(message.PartyType, ContactDetailGestColorOption.Mediatype.sms);
                            Brush brushTextColor = ContactDetailGestColorOption.GetBrushTextColor(message.PartyType, ContactDetailGestColorOption.Mediatype.sms);


                            Paragraph par = new Paragraph();
                            par.LineHeight = 2;


                            String headerMessage = String.Format(headerSySFormat,
                                                                  message.Date);
                            Run runPrompt = new Run(headerMessage);
                            runPrompt.Foreground = brushPromptColor;
                            runPrompt.FontWeight = FontWeights.Bold;
                            par.Inlines.Add(runPrompt);

                            Run run = new Run(message.Content);
                            run.Foreground = brushTextColor;
                            par.Inlines.Add(run);

                            paragraphs.Add(par);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Appends decoded SMS paragraphs to DetailDocument without clearing it, then sets the SMS
        /// title, the local start date and a Page Mode or Session Mode summary on the shared
        /// header. For null content it returns early and changes nothing.
        /// </summary>
        public void CreateDetailSms(IIWInteractionContent interactionContent, IIWContact iwContact)
        {

            if (interactionContent == null)
            {
                return;
            }

            ISmsDecoder smsDecoder = container.Resolve<ISmsDecoder>();

            // Decoding is delegated to a decoder resolved from the container; the decoded list is
            // rendered in the order returned.
            IList<ISmsMessage> list = smsDecoder.Decode(interactionContent);

            IList<Paragraph> pars;

            this.RenderMessages(list, out pars, iwContact);

            foreach (Paragraph par in pars)
            {
                // Paragraphs go after any blocks already in the document; clearing is left to
                // CreateDetailDocument.
                DetailDocument.Blocks.Add(par);
            }

            LanguageDictionary cultureDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

            string title = cultureDictionary.Translate("Contacts.ContactDetailView.TitleSms", "String", "SMS", typeof(string)) as string;

            GenericTopHeaderDetailGraphic.Title = title;

            DateTime localTime = new DateTime();
            string date = "";
            string phoneNumber = "";

            if ((interactionContent.InteractionAttributes != null)
                  && (interactionContent.InteractionAttributes.StartDate != null))
            {
                TimeZone localZone = TimeZone.CurrentTimeZone;
                localTime = localZone.ToLocalTime(interactionContent.InteractionAttributes.StartDate.Value);
                date = localTime.ToString();

                // The contact name with phone number is computed only when a start date exists;
                // otherwise the summary's {0} is empty.
                phoneNumber = GetSmsUserNickname(iwContact, true);
            }

            GenericTopHeaderDetailGraphic.Date = date;

            NullableStatuses stat = null;

            if (interactionContent.InteractionAttributes != null)
            {
                stat = interactionContent.InteractionAttributes.Status;
            }

            string val;

            // Page Mode wording is chosen when the status is InProcess or the media type is
            // exactly "sms" or "mms" (compared case-sensitively). Every other case, including
            // missing attributes, uses the Session Mode wording.
            if ((stat != null && (Statuses)stat == Statuses.InProcess) ||
                (interactionContent.InteractionAttributes != null &&
                (interactionContent.InteractionAttributes.MediaTypeId == "sms" || interactionContent.InteractionAttributes.MediaTypeId=="mms")))
            {
                string summary = cultureDictionary.Translate("Contacts.ContactDetailView.SummarySmsPageCallNoDuration", "String", "SMS Page Mode exchange with {0}.", typeof(string)) as string;
                val = string.Format(summary, phoneNumber);
            }
            else
            {
                string summary = cultureDictionary.Translate("Contacts.ContactDetailView.SummarySmsSessionCallNoDuration", "String", "SMS Session Mode exchange with {0}.", typeof(string)) as string;
                val = string.Format(summary, phoneNumber);
            }

            GenericTopHeaderDetailGraphic.Summary = val;

        }
        #endregion

        #endregion

        /// <summary>
        /// Builds a chat header paragraph at the end of DetailDocument: an empty run, the
        /// translated title in bold, then the local start date in parentheses, all at font size 12
        /// in a fixed opaque colour.
        /// </summary>
        private void HeaderChat(IIWInteractionContent interactionContent)
        {
            LanguageDictionary cultureDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            SolidColorBrush strokeTitle = new SolidColorBrush(Color.FromArgb(255, 21, 66, 139));

            string title = cultureDictionary.Translate("Contacts.ContactDetailView.TitleChatCall", "String", "Chat Session", typeof(string)) as string;

            Paragraph parH = new Paragraph();
            parH.Inlines.Add(new Run());

            Bold bold = new Bold();
            bold.Inlines.Add(title);
            parH.Inlines.Add(bold);

            parH.FontSize = 12;
            parH.Foreground = strokeTitle;

            Span span = new Span();

            DateTime localTime = new DateTime();
            string date = "";
            string userId = "";

            if ((interactionContent.InteractionAttributes != null)
                  && (interactionContent.InteractionAttributes.StartDate != null))
            {
                TimeZone localZone = TimeZone.CurrentTimeZone;
                localTime = localZone.ToLocalTime(interactionContent.InteractionAttributes.StartDate.Value);
                date = localTime.ToString();

                if (!GetUserIdFormated(interactionContent.InteractionAttributes.AllAttributes, out userId))
                {
                    userId = "";
                }
            }

            // Without a start date the span still shows two spaces followed by empty parentheses.
            span.Inlines.Add("  (" + date + ")");
            parH.Inlines.Add(span);

            DetailDocument.Blocks.Add(parH);
        }

        #region LinkHandler

        /// <summary>
        /// Hyperlink handler: the URL is carried in the link's Tag, and a link without a Tag does
        /// nothing.
        /// </summary>
        private void link_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = sender as Hyperlink;

            if (link != null && link.Tag != null)
            {
                DisplayPushUrl(link.Tag.ToString());
            }
        }

        /// <summary>
        /// Hands the URL to the shell through Process.Start. Any failure is logged and then
        /// published as an AlertError in the contact-history section, with the URL as the message
        /// parameter.
        /// </summary>
        private void DisplayPushUrl(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (Exception exception)
            {
                log.Error("Impossible to check url:'" + url + "', Exception", exception);


                // The event aggregator is resolved again here rather than taken from the field set
                // in the constructor.
                IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                AlertEvent alertEvent = eventAggregator.GetEvent<AlertEvent>();


                AlertError error = new AlertError(ContactAlertSection.ContactHistory);
                error.Id = "Windows.ChatView.ErrorMessageCheckUrl";
                error.Target = "Text";
                error.Parameters = new object[] { url };

                alertEvent.Publish(error);
            }
        }

        #endregion

        #region Private methods

        private string FormatTitle(IWInteractionContent interactionContent, string strTitle)
        {
            return "";
        }

        /// <summary>
        /// Picks the largest non-zero unit and shows every smaller one after it: 90061 s gives
        /// "1day(s) 1h1m1s", 3725 s gives "1h2m5s", 65 s gives "1m5s", and 5 s gives "5s". Each
        /// pattern is translated for the current culture and falls back to the English format
        /// shown.
        /// </summary>
        private string FormatTimeSpanToString(TimeSpan timeValue)
        {
            LanguageDictionary cultureDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

            if (timeValue.Days != 0)
            {
                return string.Format(cultureDictionary.Translate("Contacts.ContactView.FormatDaysHoursMinutesSecond",
                                                                       "String",
                                                                       "{0}day(s) {1}h{2}m{3}s", typeof(string)) as string,
                                                                                timeValue.Days,
                                                                                timeValue.Hours,
                                                                                timeValue.Minutes,
                                                                                timeValue.Seconds);
            }
            else if (timeValue.Hours != 0)
            {
                return string.Format(cultureDictionary.Translate("Contacts.ContactView.FormatHoursMinutesSecond",
                                                                       "String",
                                                                       "{0}h{1}m{2}s", typeof(string)) as string,
                                                                            timeValue.Hours,
                                                                            timeValue.Minutes,
                                                                            timeValue.Seconds);
            }
            else if (timeValue.Minutes != 0)
            {
                return string.Format(cultureDictionary.Translate("Contacts.ContactView.FormatMinutesSecond",
                                                                       "String",
                                                                       "{0}m{1}s", typeof(string)) as string,
                                                                            timeValue.Minutes,
                                                                            timeValue.Seconds);
            }
            else
            {
                return string.Format(cultureDictionary.Translate("Contacts.ContactView.FormatSecond",
                                                                       "String",
                                                                       "{0}s", typeof(string)) as string,
                                                                                timeValue.Seconds);
            }
        }

        #endregion

        #region Data Binding

        private string _TextHtml;
        /// <summary>
        /// The setter is private, so only this class changes the value; it is cleared at the start
        /// of every CreateDetailDocument.
        /// </summary>
        public string TextHtml
        {
            get { return _TextHtml; }
            private set
            {
                _TextHtml = value;
                OnPropertyChanged("TextHtml");
            }
        }

        private string plainText;
        public string PlainText
        {
            get { return plainText; }
            private set
            {
                plainText = value;
                OnPropertyChanged("PlainText");
            }
        }

        /// <summary>
        /// The same FlowDocument instance serves for the object's lifetime; its blocks are cleared
        /// and refilled rather than the document replaced, so this setter never needs to notify.
        /// </summary>
        public FlowDocument DetailDocument
        {
            get;
            private set;
        }

        #region Header Grid

        /// <summary>
        /// Header-grid labels are translated on each read with LanguageDictionary.Current, not with
        /// the dictionary looked up from LanguageContext.Instance.Culture as elsewhere, and none of
        /// them is raised on a culture change.
        /// </summary>
        public string LabelState
        {
            get { return LanguageDictionary.Current.Translate("Contacts.ContactDetailView.StatusLabel", "Text", "State: ", typeof(string)) as string; }
        }

        public string LabelMediaType
        {
            get { return LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryMediaType", "Text", "Media Type:", typeof(string)) as string; }
        }

        /// <summary>
        /// The Text, ToolTip and Name variants share one resource key per field and differ only in
        /// the target attribute. The ToolTip and Name forms insert the current work-item value, or
        /// empty text when no work-item graphic exists.
        /// </summary>
        public string ToolTipMediaType
        {
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryMediaType", "ToolTip", "From: {0}", typeof(string)) as string, this.WorkItemHeaderGraphic != null ? this.WorkItemHeaderGraphic.MediaType : string.Empty); }
        }

        public string PropertiesNameMediaType
        {
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryMediaType", "Name", "From: {0}", typeof(string)) as string, this.WorkItemHeaderGraphic != null ? this.WorkItemHeaderGraphic.MediaType : string.Empty); }
        }

        public string LabelInteractionType
        {
            get { return LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryInteractionType", "Text", "Interaction Type:", typeof(string)) as string; }
        }

        public string ToolTipInteractionType
        {
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryInteractionType", "ToolTip", "From: {0}", typeof(string)) as string, this.WorkItemHeaderGraphic != null ? this.WorkItemHeaderGraphic.InteractionType : string.Empty); }
        }

        public string PropertiesNameInteractionType
        {
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryInteractionType", "Name", "From: {0}", typeof(string)) as string, this.WorkItemHeaderGraphic != null ? this.WorkItemHeaderGraphic.InteractionType : string.Empty); }
        }

        public string LabelInteractionSubType
        {
            get { return LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryInteractionSubType", "Text", "Interaction Sub-Type:", typeof(string)) as string; }
        }

        public string ToolTipInteractionSubType
        {
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryInteractionSubType", "ToolTip", "From: {0}", typeof(string)) as string, this.WorkItemHeaderGraphic != null ? this.WorkItemHeaderGraphic.InteractionSubType : string.Empty); }
        }

        public string PropertiesNameInteractionSubType
        {
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryInteractionSubType", "Name", "From: {0}", typeof(string)) as string, this.WorkItemHeaderGraphic != null ? this.WorkItemHeaderGraphic.InteractionSubType : string.Empty); }
        }

        public string LabelDate
        {
            get { return LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryDate", "Text", "Date:", typeof(string)) as string; }
        }

        public string ToolTipDate
        {
            // Date, contact, phone-number and duration values come from the voice header, so they
            // are empty for every non-phone interaction.
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryDate", "ToolTip", "Date: {0}", typeof(string)) as string, HeaderVoiceGraphic != null ? HeaderVoiceGraphic.Date : string.Empty); }
        }

        public string PropertiesNameDate
        {
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryDate", "Name", "Date: {0}", typeof(string)) as string, HeaderVoiceGraphic != null ? HeaderVoiceGraphic.Date : string.Empty); }
        }

        public string LabelContact
        {
            get { return LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryContact", "Text", "Contact:", typeof(string)) as string; }
        }

        public string ToolTipContact
        {
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryContact", "ToolTip", "Contact: {0}", typeof(string)) as string, HeaderVoiceGraphic != null ? HeaderVoiceGraphic.Contact : string.Empty); }
        }

        public string PropertiesNameContact
        {
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryContact", "Name", "Contact: {0}", typeof(string)) as string, HeaderVoiceGraphic != null ? HeaderVoiceGraphic.Contact : string.Empty); }
        }

        public string LabelPhoneNumber
        {
            get { return LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryPhoneNumber", "Text", "Phone Number:", typeof(string)) as string; }
        }

        public string ToolTipPhoneNumber
        {
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryPhoneNumber", "ToolTip", "Phone Number: {0}", typeof(string)) as string, HeaderVoiceGraphic != null ? HeaderVoiceGraphic.PhoneNumber : string.Empty); }
        }

        public string PropertiesNamePhoneNumber
        {
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryPhoneNumber", "Name", "Phone Number: {0}", typeof(string)) as string, HeaderVoiceGraphic != null ? HeaderVoiceGraphic.PhoneNumber : string.Empty); }
        }

        public string LabelDuration
        {
            get { return LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryDuration", "Text", "Duration:", typeof(string)) as string; }
        }

        public string ToolTipDuration
        {
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryDuration", "ToolTip", "Duration: {0}", typeof(string)) as string, HeaderVoiceGraphic != null ? HeaderVoiceGraphic.Duration : string.Empty); }
        }

        public string PropertiesNameDuration
        {
            get { return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryDuration", "Name", "Duration: {0}", typeof(string)) as string, HeaderVoiceGraphic != null ? HeaderVoiceGraphic.Duration : string.Empty); }
        }


        #endregion

        #endregion

        #region INotifyPropertyChanged


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property only when a subscriber exists; the name
        /// must match the public property exactly for bindings to react.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Looks up an enabled person in the current agent's tenant whose EmployeeId equals the
        /// given id and returns that person only when flagged as an agent. Returns null when
        /// Configuration Server is disconnected, nothing matches, the person is not an agent, or
        /// the query throws; an exception is logged, not rethrown.
        /// </summary>
        private CfgPerson GetAgentInfo(string agentId)
        {
            log.InfoFormat("GetAgentInfo Begin {0}", agentId);

            IConfigurationService configService = container.Resolve<IConfigurationService>();
            IAgent agent = container.Resolve<IAgent>();

            // The tenant is read from the logged-in agent before the connection check, so it is
            // read even when the server is disconnected.
            int tenantDbid = agent.Tenant.DBID;

            if (configService.IsConnected == true)
            {
                try
                {
                    Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgPersonQuery personQuery = new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgPersonQuery();
                    personQuery.TenantDbid = tenantDbid;
                    personQuery.State = Torravan.Platform.Configuration.Protocols.Types.CfgObjectState.CFGEnabled;
                    personQuery.EmployeeId = agentId;

                    if (log.IsDebugEnabled)
                        log.Debug("Retrieve Begin CfgPerson");

                    // Retrieves a single object; a null result means no person matched the tenant,
                    // state and employee-id filter.
                    CfgPerson person = configService.RetrieveObject<CfgPerson>(personQuery);

                    if (log.IsDebugEnabled)
                        log.Debug("Retrieve End CfgPerson");

                    log.Info("Index Config Server Persons Begin ");

                    if (person != null)
                    {
                        // A matching person who is not flagged as an agent is treated the same as
                        // no match.
                        if (person.IsAgent == CfgFlag.CFGTrue)
                        {
                            return person;
                        }
                    }

                    log.Info("Index Config Server Persons End ");
                }
                catch (Exception ex)
                {
                    log.Error("GetAgentInfo: Exception", ex);
                }


            }
            else
            {
                log.Warn("GetAgentInfo, the configuration server is not connected");
            }

            log.InfoFormat("GetAgentInfo End {0}", agentId);
            return null;
        }

        /// <summary>
        /// Looks up an enabled interaction-queue script by name in the agent's tenant. Returns the
        /// match, or null when disconnected, when nothing is found, or on an exception, which is
        /// logged and not rethrown.
        /// </summary>
        private CfgScript GetWorkbinInfo(string queueName)
        {
            log.InfoFormat("GetWorkbinInfo Begin {0}", queueName);

            IConfigurationService configService = container.Resolve<IConfigurationService>();
            IAgent agent = container.Resolve<IAgent>();

            int tenantDbid = agent.Tenant.DBID;

            if (configService.IsConnected == true)
            {
                try
                {
                    CfgScriptQuery queueQuery = new CfgScriptQuery();
                    queueQuery.ScriptType = CfgScriptType.CFGInteractionQueue;
                    queueQuery.TenantDbid = tenantDbid;
                    queueQuery.State = CfgObjectState.CFGEnabled;
                    // The name filter is the queue name taken from the state dictionary, so the
                    // workbin display depends on that value naming a script exactly.
                    queueQuery.Name = queueName;

                    if (log.IsDebugEnabled)
                        log.Debug("RetrieveObject Begin CfgScript(Interaction Queue)");

                    // Any script returned is passed back as it stands; the caller reads its Name
                    // and its Namespace user properties.
                    CfgScript queue = configService.RetrieveObject<CfgScript>(queueQuery);

                    if (log.IsDebugEnabled)
                        log.Debug("Retrieve End CfgPerson");

                    log.Info("Index Config Server Persons Begin ");

                    if (queue != null)
                    {
                        return queue;
                    }

                    log.Info("Index Config Server Persons End ");
                }
                catch (Exception ex)
                {
                    log.Error("GetWorkbinInfo: Exception", ex);
                }


            }
            else
            {
                log.Warn("GetWorkbinInfo, the configuration server is not connected");
            }

            log.InfoFormat("GetWorkbinInfo End {0}", queueName);
            return null;
        }
        #endregion
    }
}
