using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core.Utils.Controller;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System.Collections.Specialized;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using System.Threading;


namespace Torravan.Desktop.Modules.Contacts.Customer.Contacted
{
    /// <summary>
    /// View model for the recent-contact notice of one party. It looks up the party's contact id,
    /// asks the contact history chain for that contact's recent interactions, and exposes a capped
    /// Summary list, the total count and the overflow count as bindable properties.
    /// </summary>
    public class ContactNotificationViewModel : IContactNotificationViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Attribute names as they appear in each result dictionary. The same strings are sent in
        /// ListAttributes and used as lookup keys in SetInformation, so the two must stay
        /// identical.
        /// </summary>
        private const string StartDate = "StartDate";
        private const string Text = "Text";
        private const string Subject = "Subject";
        private const string MediaTypeId = "MediaTypeId";
        private const string Unknown = "Unknown";
        private const string TypeId = "TypeId";
        /// <summary>
        /// The value is the attribute name used both in the request and in the lookup, whatever the
        /// constant itself is called.
        /// </summary>
        private const string SubTypeId = "SubtypeId";
        #region Excluded Attribute Attribute
        /// <summary>
        /// Subtypes whose interactions are left out of both the Summary list and the total count.
        /// </summary>
        protected const string OutboundAcknowledgement = "OutboundAcknowledgement";
        protected const string OutboundRedirect = "OutboundRedirect";
        protected const string OutboundAutoResponse = "OutboundAutoResponse";
        protected const string OutboundNotification = "OutboundNotification";
        protected const string InboundCollaborationReply = "InboundCollaborationReply";
        #endregion

        /// <summary>
        /// The logger
        /// </summary>
        private ILogger log;
        /// <summary>
        /// The container
        /// </summary>
        private IUnityContainer container;
        /// <summary>
        /// The media controller
        /// </summary>
        private IMediaController mediaController;
        /// <summary>
        /// The request chain of command controller
        /// </summary>
        private IRequestChainOfCommandController requestChainOfCommandController;
        /// <summary>
        /// Current id Chain Of Command
        /// </summary>
        private string idChainOfCommand;
        /// <summary>
        /// The bundle party
        /// </summary>
        private IBundleParty bundleParty;
        /// <summary>
        /// The contact identifier
        /// </summary>
        private string contactId;
        /// <summary>
        /// The contact notification chain of command
        /// </summary>
        private IChainOfCommand contactNotificationCommand { get; set; }
        /// <summary>
        /// The list attributes to inherit from the contact object
        /// </summary>
        private static StringList listAttributes;
        /// <summary>
        /// The list excluded the subtype id
        /// </summary>
        private static IList<string> listExcludedSubTypeId;
        /// <summary>
        /// Is the handler bundle party
        /// </summary>
        private bool handlerBundleParty;
        /// <summary>
        /// The customer part interaction or not
        /// </summary>
        private bool isCustomerParty;
        /// <summary>
        /// Number of UCS interactions
        /// </summary>
        private int interactionUCSCount;
        /// <summary>
        /// The time frame
        /// </summary>
        private int timeFrame;
        /// <summary>
        /// The maximum summary elements
        /// </summary>
        private int maxElements;
        /// <summary>
        /// The number the more elements
        /// </summary>
        private int moreElements;
        /// <summary>
        /// The summary of you notifications
        /// </summary>
        public ObservableCollection<ISummaryContactNotification> summary;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Initializes the <see cref="ContactNotificationViewModel"/> class.
        /// </summary>
        static ContactNotificationViewModel()
        {
            // This is the attribute set requested for every interaction. SetInformation can only
            // fill what is listed here.
            StringList attributes = new StringList();
            attributes.Add(ContactNotificationViewModel.StartDate);
            attributes.Add(ContactNotificationViewModel.MediaTypeId);
            attributes.Add(ContactNotificationViewModel.SubTypeId);
            attributes.Add(ContactNotificationViewModel.TypeId);
            attributes.Add(ContactNotificationViewModel.Subject);
            listAttributes = attributes;
            // Stored in lower case because SetInformation lowers each incoming subtype before the
            // lookup. The match is therefore case-insensitive: "OutboundRedirect" and
            // "outboundredirect" are both excluded.
            listExcludedSubTypeId = new List<string>()
            {
                OutboundAcknowledgement.ToLowerInvariant(),
                OutboundRedirect.ToLowerInvariant(),
                OutboundAutoResponse.ToLowerInvariant(),
                OutboundNotification.ToLowerInvariant(),
                InboundCollaborationReply.ToLowerInvariant()
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactNotificationViewModel"/> class.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="container">The container.</param>
        /// <param name="mediaController">The media controller.</param>
        /// <param name="requestChainOfCommandController">The request chain of command controller.</param>
        public ContactNotificationViewModel(ILogger log, IUnityContainer container, IMediaController mediaController, IRequestChainOfCommandController requestChainOfCommandController)
        {
            this.container = container;
            this.mediaController = mediaController;
            this.requestChainOfCommandController = requestChainOfCommandController;
            this.log = log.CreateChildLogger("ContactNotificationViewModel");
            // The chain is resolved once per instance. Its Name becomes the last part of every
            // request id built in SendGetRequest.
            this.contactNotificationCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("ContactNotification");
            this.summary = new ObservableCollection<ISummaryContactNotification>();
        }

        /// <summary>
        /// Initializes the specified party.
        /// </summary>
        /// <param name="party">The party.</param>
        public void Initialize(IBundleParty party)
        {
            //Get options
            TimeFrame = ContactsOptions.Default.ContactNotificationTimeFrame;
            //Security
            if (!ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistory"])
            {
                // With MaxElements at 0 no row ever enters Summary, but every kept result still
                // adds to MoreElements. For example, 4 kept results give Summary 0, MoreElements 4
                // and InteractionUCSCount 4.
                MaxElements = 0;
            }
            else
            {
                MaxElements = ContactsOptions.Default.ContactNotificationMaxElements;
            }
            this.bundleParty = party;
            if (this.bundleParty != null)
            {
                // Only a party whose type is still Unknown listens for PartyType changes. The
                // handler detaches itself once the type becomes Customer or Remote.
                if (bundleParty.PartyType == InteractionPartyType.Unknown)
                {
                    // This flag is remembered so Release only detaches the PropertyChanged handler
                    // when it was attached here.
                    this.handlerBundleParty = true;
                    this.bundleParty.PropertyChanged += new PropertyChangedEventHandler(bundleParty_PropertyChanged);
                }
                if (this.bundleParty.UserData != null)
                {
                    // A later Add or Replace of ContactId in UserData recomputes the customer
                    // state and can send a new request.
                    ((INotifyCollectionChanged)this.bundleParty.UserData).CollectionChanged += new NotifyCollectionChangedEventHandler(UserData_CollectionChanged);
                }
            }
            // This can start the background request straight away when the party is already a
            // customer with a known ContactId.
            this.ComputeIsCustomer();
        }

        /// <summary>
        /// Releases this instance.
        /// </summary>
        public void Release()
        {
            if (this.bundleParty != null)
            {
                if (this.bundleParty.UserData != null)
                {
                    // Removing a newly created delegate works because delegate equality compares
                    // target and method, not instance.
                    ((INotifyCollectionChanged)this.bundleParty.UserData).CollectionChanged -= new NotifyCollectionChangedEventHandler(UserData_CollectionChanged);
                }
                if (this.handlerBundleParty)
                {
                    this.bundleParty.PropertyChanged -= new PropertyChangedEventHandler(bundleParty_PropertyChanged);
                }
            }
            // Only the last request id held here is released.
            requestChainOfCommandController.RemoveReference(idChainOfCommand);
            this.bundleParty = null;
            this.Summary.Clear();
        }

        #region Public properties

        /// <summary>
        /// Gets a value indicating whether this instance is customer part.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is customer part; otherwise, <c>false</c>.
        /// </value>
        public bool IsCustomerParty
        {
            get
            {
                return this.isCustomerParty;
            }
            /// <summary>
            /// Allow View Model to change
            /// </summary>
            private set
            {
                // Raising only on a real change avoids needless binding refreshes.
                if (this.isCustomerParty != value)
                {
                    this.isCustomerParty = value;
                    this.OnPropertyChanged("IsCustomerParty");
                }
            }
        }

        /// <summary>
        /// Gets the interaction UCS count.
        /// </summary>
        /// <value>
        /// The interaction UCS count.
        /// </value>
        public int InteractionUCSCount
        {
            get
            {
                return this.interactionUCSCount;
            }
            /// <summary>
            /// Allow View Model to change
            /// </summary>
            private set
            {
                // Every text below derives from the count, so all of them are re-announced
                // together with it.
                if (this.interactionUCSCount != value)
                {
                    this.interactionUCSCount = value;
                    this.OnPropertyChanged("InteractionUCSCount");
                    //Other Informations
                    this.OnPropertyChanged("TextInteractionUCSCountOneDay");
                    this.OnPropertyChanged("TextInteractionUCSCountOneDays");
                    this.OnPropertyChanged("TextInteractionUCSCountFewDay");
                    this.OnPropertyChanged("TextInteractionUCSCountFewDays");
                    this.OnPropertyChanged("NameInteractionUCSCount");
                    //LinkButton
                    this.OnPropertyChanged("ContentInteractionUCSCount");
                }
            }
        }
        /// <summary>
        /// Gets the text interaction UCS count in one days.
        /// </summary>
        /// <value>
        /// The content interaction UCS count.
        /// </value>
        public string TextInteractionUCSCountOneDay
        {
            get
            {
                return String.Format((string)LanguageDictionary.Current.Translate("Contact.ContactNotificationView.OneDay", ContactNotificationViewModel.Text, "", typeof(string)), InteractionUCSCount);

            }
        }
        /// <summary>
        /// Gets the text interaction UCS count in one days.
        /// </summary>
        /// <value>
        /// The content interaction UCS count.
        /// </value>
        public string TextInteractionUCSCountOneDays
        {
            get
            {
                // {0} is the count and {1} is TimeFrame. The fallback text uses only {0}, and
                // String.Format ignores the extra argument.
                return String.Format((string)LanguageDictionary.Current.Translate("Contact.ContactNotificationView.OneDays", ContactNotificationViewModel.Text, "Interactions {0} last day", typeof(string)), InteractionUCSCount, TimeFrame);

            }
        }
        /// <summary>
        /// Gets the text interaction UCS count in few days.
        /// </summary>
        /// <value>
        /// The content interaction UCS count.
        /// </value>
        public string TextInteractionUCSCountFewDay
        {
            get
            {
                return String.Format((string)LanguageDictionary.Current.Translate("Contact.ContactNotificationView.FewDay", ContactNotificationViewModel.Text, "", typeof(string)), InteractionUCSCount);

            }
        }
        /// <summary>
        /// Gets the text interaction UCS count in few days.
        /// </summary>
        /// <value>
        /// The content interaction UCS count.
        /// </value>
        public string TextInteractionUCSCountFewDays
        {
            get
            {
                return String.Format((string)LanguageDictionary.Current.Translate("Contact.ContactNotificationView.FewDays", ContactNotificationViewModel.Text, "Interactions {0} last days", typeof(string)), InteractionUCSCount, TimeFrame);

            }
        }
        /// <summary>
        /// Gets the name interaction UCS count.
        /// </summary>
        /// <value>
        /// The  interaction UCS count.
        /// </value>
        public string NameInteractionUCSCount
        {
            get
            {
                // This uses the same key as ContentInteractionUCSCount but reads the "Name"
                // property instead of "Content".
                return String.Format((string)LanguageDictionary.Current.Translate("Contact.ContactNotificationView.CountValue", "Name", " {0} Recent Interactions", typeof(string)), InteractionUCSCount);
            }
        }
        /// <summary>
        /// Gets the content interaction UCS count.
        /// </summary>
        /// <value>
        /// The interaction UCS count.
        /// </value>
        public string ContentInteractionUCSCount
        {
            get
            {
                return String.Format((string)LanguageDictionary.Current.Translate("Contact.ContactNotificationView.CountValue", "Content", "Interaction: {0}", typeof(string)), InteractionUCSCount);
            }
        }

        /// <summary>
        /// Gets the time frame.
        /// </summary>
        /// <value>
        /// The time frame.
        /// </value>
        public int TimeFrame
        {
            get
            {
                return this.timeFrame;
            }
            /// <summary>
            /// Allow View Model to change
            /// </summary>
            private set
            {
                // Only the two "Days" texts take TimeFrame as an argument, so only they are
                // re-announced.
                if (this.timeFrame != value)
                {
                    this.timeFrame = value;
                    this.OnPropertyChanged("TimeFrame");
                    //Other Informations
                    this.OnPropertyChanged("TextInteractionUCSCountOneDays");
                    this.OnPropertyChanged("TextInteractionUCSCountFewDays");
                }
            }
        }

        /// <summary>
        /// Gets the maximum elements.
        /// </summary>
        /// <value>
        /// The maximum elements.
        /// </value>
        public int MaxElements
        {
            get
            {
                return this.maxElements;
            }
            /// <summary>
            /// Allow View Model to change
            /// </summary>
            private set
            {
                if (this.maxElements != value)
                {
                    // No text derives from MaxElements, so only the property itself is announced.
                    this.maxElements = value;
                    //Other Informations
                    this.OnPropertyChanged("MaxElements");
                }
            }
        }
        /// <summary>
        /// Gets the number more elements.
        /// </summary>
        /// <value>
        /// The number more elements.
        /// </value>
        public int MoreElements
        {
            get
            {
                return this.moreElements;
            }
            /// <summary>
            /// Allow View Model to change
            /// </summary>
            private set
            {
                if (this.moreElements != value)
                {
                    this.moreElements = value;
                    //Other Informations
                    this.OnPropertyChanged("MoreElements");
                    // TextMoreElements is formatted from MoreElements and must refresh with it.
                    this.OnPropertyChanged("TextMoreElements");
                }
            }
        }
        /// <summary>
        /// Gets the more elements text.
        /// </summary>
        /// <value>
        /// The more elements text.
        /// </value>
        public string TextMoreElements
        {
            get
            {
                return String.Format((string)LanguageDictionary.Current.Translate("Contact.ContactNotificationView.MoreElements", ContactNotificationViewModel.Text, " {0} more", typeof(string)), MoreElements);
            }
        }
        /// <summary>
        /// Gets the summary.
        /// </summary>
        /// <value>
        /// The summary.
        /// </value>
        public System.Collections.ObjectModel.ObservableCollection<ISummaryContactNotification> Summary
        {
            get
            {
                return this.summary;
            }
            /// <summary>
            /// Allow View Model to change
            /// </summary>
            private set
            {
                if (this.summary != value)
                {
                    this.summary = value;
                    this.OnPropertyChanged("Summary");
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// Handles the PropertyChanged event of the bundleParty control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        void bundleParty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PartyType")
            {
                // Other type changes leave the handler attached, so it keeps waiting for Customer
                // or Remote.
                if (this.bundleParty.PartyType == InteractionPartyType.Customer || this.bundleParty.PartyType == InteractionPartyType.Remote)
                {
                    //remember to unattach this One property changed
                    this.bundleParty.PropertyChanged -= new PropertyChangedEventHandler(bundleParty_PropertyChanged);
                    // This runs after detaching, so the recompute happens once per party through
                    // this path.
                    ComputeIsCustomer();
                }
            }
        }

        /// <summary>
        /// Handles the CollectionChanged event of the UserData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        void UserData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Replace carry NewItems. Removing or resetting the ContactId leaves the
            // current list as it is.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
            {
                // Every new item must be a KeyValuePair<string, object>. Any other item type
                // throws InvalidCastException inside the foreach.
                foreach (KeyValuePair<string, object> item in e.NewItems)
                {
                    // The recompute runs only when the id differs from the one already held.
                    // ComputeIsCustomer then reads the id from UserData itself.
                    if (item.Key == "ContactId" && contactId != (item.Value as string))
                    {
                        ComputeIsCustomer();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the information.
        /// </summary>
        private void ClearInformation()
        {
            // Summary is bound to the view, so it is changed on the dispatcher thread. Off that
            // thread the method queues itself at Send priority and returns. A clear queued before
            // a SetInformation at the same priority runs first.
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null && (System.Windows.Application.Current.Dispatcher.CheckAccess() == false))
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new ClearInformationDelegate(this.ClearInformation));
            }
            else
            {
                Summary.Clear();
                // Resetting through the property also refreshes all the count texts.
                InteractionUCSCount = 0;
                MoreElements = 0;
            }
        }
        /// <summary>
        /// Sets the notification informations.
        /// </summary>
        /// <param name="results">The results.</param>
        private void SetInformation(IList<IDictionary<string, object>> results)
        {
            //If called from outside the UI Thread, dispatch it
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null && (System.Windows.Application.Current.Dispatcher.CheckAccess() == false))
            {
                // The results list is handed to the UI thread as the delegate argument. Nothing is
                // parsed on the calling thread.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new SetInformationDelegate(this.SetInformation), results);
            }
            else
            {
                // A null list leaves the cleared state that SendGetRequest set up beforehand.
                if (results != null)
                {
                    string subTypeId = null;
                    //We exclude interactions outbound
                    bool excludeInteraction = false;
                    string mediaType;
                    SummaryContactNotification summaryContactNotification;
                    DateTime date;
                    //Parsing results
                    foreach (IDictionary<string, object> result in results)
                    {
                        // This is reset per result, so one excluded row does not carry over to the
                        // next.
                        excludeInteraction = false;
                        if (result.ContainsKey(ContactNotificationViewModel.SubTypeId))
                        {
                            subTypeId = result[ContactNotificationViewModel.SubTypeId] as string;
                            // A null, empty or non-string subtype never excludes a result.
                            if ((!string.IsNullOrEmpty(subTypeId)) && listExcludedSubTypeId.Contains(subTypeId.ToLowerInvariant()))
                            {
                                excludeInteraction = true;
                            }
                        }
                        if (!excludeInteraction)
                        {
                            // A missing key, an empty value or a non-string value (null through
                            // "as") all display as "Unknown".
                            mediaType = ContactNotificationViewModel.Unknown;
                            if (result.ContainsKey(ContactNotificationViewModel.MediaTypeId))
                            {
                                mediaType = result[ContactNotificationViewModel.MediaTypeId] as string;
                                if (string.IsNullOrEmpty(mediaType))
                                {
                                    mediaType = ContactNotificationViewModel.Unknown;
                                }
                            }
                            // TypeId stays "unknown" unless the result carries a TypeId. A
                            // non-string TypeId becomes null.
                            summaryContactNotification = new SummaryContactNotification()
                            {
                                MediaType = mediaType,
                                DisplayName = this.GetDisplayName(mediaType),
                                TypeId = "unknown"
                            };
                            if (result.ContainsKey(ContactNotificationViewModel.StartDate))
                            {
                                // TryParse overwrites date in every case. When parsing fails, or
                                // the value is not a string, StartDate stays null.
                                date = DateTime.Now;
                                if (DateTime.TryParse(result[ContactNotificationViewModel.StartDate] as string, out date))
                                {
                                    // Convert to local time the start date when the notification is received
                                    summaryContactNotification.StartDate = date.ToLocalTime().ToString();
                                }
                            }
                            if (result.ContainsKey(ContactNotificationViewModel.Subject))
                            {
                                summaryContactNotification.Subject = result[ContactNotificationViewModel.Subject] as string;
                            }

                            if (result.ContainsKey(ContactNotificationViewModel.TypeId))
                            {
                                summaryContactNotification.TypeId = result[ContactNotificationViewModel.TypeId] as string;
                            }

                            // The first MaxElements kept results, in the order the service
                            // returned them, become rows and the rest are only counted. For
                            // example, MaxElements 3 and 5 kept results give 3 rows and
                            // MoreElements 2.
                            if (Summary.Count < MaxElements)
                            {
                                Summary.Add(summaryContactNotification);
                            }
                            else
                            {
                                MoreElements++;
                            }
                        }
                    }
                    // This is the kept total: rows plus overflow. Excluded subtypes are not
                    // counted, so 5 kept rows plus 2 excluded give 5.
                    InteractionUCSCount = Summary.Count + MoreElements;
                }
            }
        }

        /// <summary>
        /// Sends the get request.
        /// </summary>
        private void SendGetRequest()
        {
            //Clear content
            ClearInformation();
            //ASYNC CALL
            new Thread(() =>
            {
                // The whole body runs on a background thread. Every exception is logged here
                // rather than rethrown, since an unhandled exception on a thread ends the process.
                try
                {
                    //Get known interactions
                    List<string> listIdInteraction = new List<string>();
                    IInteraction[] tempInteractions = null;
                    IInteraction currentIInteraction = null;
                    // A snapshot is taken under the collection's SyncRoot so the loop below does
                    // not iterate a list that other threads are changing.
                    lock (((System.Collections.ICollection)this.bundleParty.Interactions).SyncRoot)
                    {
                        tempInteractions = new IInteraction[this.bundleParty.Interactions.Count];
                        this.bundleParty.Interactions.CopyTo(tempInteractions, 0);
                    }
                    if (tempInteractions != null)
                    {
                        foreach (var item in tempInteractions)
                        {
                            // The first interaction in the snapshot becomes the current
                            // interaction. It is used both in the request and in the request id.
                            if (currentIInteraction == null)
                            {
                                currentIInteraction = item;
                            }
                            // These ids go out as ExcludedInteractions. Voice interactions supply
                            // theirs through user data under "Contact.InteractionUCSId", while the
                            // others use EntrepriseInteractionCurrent.Id.
                            if (item.Type != "InteractionVoice")
                            {
                                if (item.EntrepriseInteractionCurrent != null)
                                {
                                    listIdInteraction.Add(item.EntrepriseInteractionCurrent.Id);
                                }
                            }
                            else
                            {
                                // A failure while reading one voice item's user data only drops
                                // that item's id. The loop carries on with the rest.
                                try
                                {
                                    if (item.UserData != null && item.UserData.ContainsKey("Contact.InteractionUCSId"))
                                    {
                                        listIdInteraction.Add(item.UserData["Contact.InteractionUCSId"] as string);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    log.Debug(String.Concat("Excluded UCS interaction of ", item, ", Exception,"), ex);
                                }
                            }
                        }
                    }
                    // Send the request
                    Dictionary<string, object> parameters = new Dictionary<string, object>()
                    {
                        {"CommandParameter",contactId},
                        {"ListAttributes", listAttributes},
                        {"ExcludedInteractions",listIdInteraction},
                        {"TimeFrame",TimeFrame},
                        {"CurrentInteraction", currentIInteraction}
                    };
                    //idChainOfCommand management
                    if (this.idChainOfCommand == null)
                    {
                        // The id is the interaction id, then "-" plus the enterprise id when there
                        // is one, then the contact id and the chain name. For example, "I1", "E1",
                        // "C1" and "ContactNotification" give "I1-E1-C1-ContactNotification".
                        // Without a current interaction the clock text takes the first part
                        // instead.
                        this.idChainOfCommand = DateTime.Now.ToString();
                        if (currentIInteraction != null)
                        {
                            this.idChainOfCommand = currentIInteraction.InteractionId + (currentIInteraction.EntrepriseInteractionCurrent != null ? "-" + currentIInteraction.EntrepriseInteractionCurrent.Id : "");
                        }
                        this.idChainOfCommand = String.Format("{0}-{1}-{2}", this.idChainOfCommand, contactId, this.contactNotificationCommand.Name);
                    }
                    else
                    {
                        // The id is built the same way as above and replaced only when it differs
                        // from the stored one.
                        string temp = DateTime.Now.ToString();
                        if (currentIInteraction != null)
                        {
                            temp = currentIInteraction.InteractionId + (currentIInteraction.EntrepriseInteractionCurrent != null ? "-" + currentIInteraction.EntrepriseInteractionCurrent.Id : "");
                        }
                        temp = String.Format("{0}-{1}-{2}", temp, contactId, this.contactNotificationCommand.Name);
                        if (temp != this.idChainOfCommand)
                        {
                            this.idChainOfCommand = temp;
                        }
                    }
                    // Only the "InteractionsUCS" entry of the reply is read.
                    IDictionary<string, object> result = this.requestChainOfCommandController.ExecuteChainOfCommand(this.idChainOfCommand, this.contactNotificationCommand, parameters, new List<string>() { "InteractionsUCS" });
                    if (result != null)
                    {
                        if (result.ContainsKey("InteractionsUCS"))
                        {
                            // A value of any other type gives null, and nothing is shown beyond
                            // the cleared state.
                            IList<IDictionary<string, object>> list = result["InteractionsUCS"] as IList<IDictionary<string, object>>;
                            //No interaction
                            if (list != null)
                            {
                                SetInformation(list);
                            }
                        }
                        else
                        {
                            if (log.IsInfoEnabled)
                                log.InfoFormat("No interaction UCS Notification for the Contact:{0}", contactId);
                        }
                    }
                    else
                    {
                        if (log.IsInfoEnabled)
                        {
                            log.InfoFormat("No interaction UCS Notification for the Contact:{0}, the result is empty", contactId);
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("SendGetRequest Exception", ex);
                }
            })
            { IsBackground = true }
            .Start();
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <param name="mediaType">Type of the media.</param>
        /// <returns></returns>
        private string GetDisplayName(string mediaType)
        {
            //Try to use inside method
            string displayName = LanguageDictionary.Current.TranslateFormat(string.Format("Contact.InteractionInQueueView.MediaType.{0}", mediaType), "String");
            // An empty translation falls back to the media controller's display name for the same
            // media type.
            if (string.IsNullOrEmpty(displayName))
            {
                return this.mediaController.GetMediaDisplayName(mediaType);
            }
            else
            {
                return displayName;
            }
        }

        /// <summary>
        /// Computes if is customer party.
        /// </summary>
        /// <returns></returns>
        private void ComputeIsCustomer()
        {
            if (this.bundleParty != null)
            {
                // Only Customer and Remote parties are treated as customers with a contact
                // history.
                if (this.bundleParty.PartyType == InteractionPartyType.Customer || this.bundleParty.PartyType == InteractionPartyType.Remote)
                {
                    this.IsCustomerParty = true;
                    if (this.bundleParty.UserData != null)
                    {
                        if (this.bundleParty.UserData.ContainsKey("ContactId"))
                        {
                            // A missing ContactId key keeps whatever contactId was held before.
                            contactId = this.bundleParty.UserData["ContactId"] as string;
                        }
                        // While no id is known, this waits on UserData and sends the request the
                        // first time a different ContactId arrives.
                        if (string.IsNullOrEmpty(contactId))
                        {
                            NotifyCollectionChangedEventHandler ncceh = (sender, e) =>
                            {
                                if (e.NewItems != null)
                                {
                                    foreach (KeyValuePair<string, object> item in e.NewItems)
                                    {
                                        log.DebugFormat("ComputeIsCustomer Interaction'{0}', UserData Collection Change", this.bundleParty.Name);
                                        if (item.Key == "ContactId")
                                        {
                                            string tempid = item.Value as string;
                                            // A repeat of the same id does not send a second
                                            // request.
                                            if (tempid != contactId)
                                            {
                                                contactId = tempid;
                                                //Go !
                                                this.SendGetRequest();
                                            }
                                        }
                                    }
                                }
                            };
                            ((INotifyCollectionChanged)this.bundleParty.UserData).CollectionChanged += ncceh;
                        }
                        else
                        {
                            // With the id already known, the request goes out now.
                            log.Debug("[.pending.] ComputeIsCustomer... ELSE string.IsNullOrEmpty(contactId)");
                            //Go !
                            this.SendGetRequest();
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// These delegates let ClearInformation and SetInformation queue themselves on the
        /// dispatcher.
        /// </summary>
        private delegate void ClearInformationDelegate();
        private delegate void SetInformationDelegate(IList<IDictionary<string, object>> results);
    }

    /// <summary>
    /// One row of the summary list. StartDate is already converted to local time and formatted as
    /// text.
    /// </summary>
    internal class SummaryContactNotification : ISummaryContactNotification
    {
        /// <summary>
        /// Gets or sets the type of the media.
        /// </summary>
        /// <value>The type of the media.</value>
        public string MediaType { get; set; }
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayName { get; set; }
        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date.</value>
        public string StartDate { get; set; }
        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The subject.</value>
        public string Subject { get; set; }
        /// <summary>
        /// Gets or sets the TypeId
        /// </summary>
        /// <value>The TypeId.</value>
        public string TypeId { get; set; }
    }
}
