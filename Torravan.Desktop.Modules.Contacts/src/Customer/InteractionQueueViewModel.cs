/*
 * Counts the UCS interactions queued for the contact linked to a bundle party and groups them by
 * media type for display. Initialize subscribes to the party's PartyType changes (only while the
 * type is Unknown) and to its UserData changes. ComputeIsCustomer then decides whether the party
 * is a customer and, once a ContactId is known, calls SendGetRequest. That method clears the shown
 * data, then on a background thread snapshots the party's interactions and runs the
 * "InteractionUCSInQueue" chain of command. SetInformation takes the returned rows, moves to the
 * UI dispatcher and fills interactionByMedia, dictionarySummary and Summary. Release removes the
 * subscriptions and the chain-of-command reference and clears all three collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading;
using System.Windows;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Utils.Controller;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Contacts.Customer {
    public class InteractionQueueViewModel : IInteractionQueueViewModel, INotifyPropertyChanged {
        private const string StartDate = "StartDate";
        private const string Text = "Text";
        private const string Subject = "Subject";
        private const string MediaTypeId = "MediaTypeId";
        /// <summary>
        /// Used as the media-type key for rows whose MediaTypeId is missing, empty or not a string.
        /// </summary>
        private const string Unknown = "Unknown";

        private readonly ILogger log;
        private readonly IUnityContainer container;
        private readonly IMediaController mediaController;
        private readonly IRequestChainOfCommandController requestChainOfCommandController;
        /// <summary>
        /// Key passed both to ExecuteChainOfCommand and to RemoveReference; SendGetRequest rebuilds
        /// it on every request. It stays null until the first request runs.
        /// </summary>
        private string idChainOfCommand;
        private BundleParty bundleParty;


        private string contactId;
        /// <summary>
        /// Raw result rows grouped by media type. dictionarySummary holds one summary per key, and
        /// those same summary objects are the items of Summary.
        /// </summary>
        private IDictionary<string, IList<IDictionary<string, object>>> interactionByMedia;
        private IDictionary<string, SummaryByMediaType> dictionarySummary;
        /// <summary>
        /// Shared by all instances. It is built once in the static constructor, holds only the
        /// MediaTypeId attribute name and is sent with each request as "ListAttributes".
        /// </summary>
        private static StringList listAttributes;
        /// <summary>
        /// Set only when Initialize subscribed to PropertyChanged, so that Release unsubscribes
        /// only in that case.
        /// </summary>
        private bool handlerBundleParty;
        private bool isCustomerParty;
        private int interactionUCSCount;

        /// <summary>
        /// Keeps the anonymous handler that ComputeIsCustomer adds, so it is attached at most once
        /// and Release can detach it.
        /// </summary>
        private NotifyCollectionChangedEventHandler contactIdHandler;

        private IChainOfCommand getInteractionInQueueCommand { get; set; }

        public ObservableCollection<ISummaryByMediaType> summary;

        public InteractionQueueViewModel(ILogger log, IUnityContainer container, IMediaController mediaController, IRequestChainOfCommandController requestChainOfCommandController) {
            this.container = container;
            this.mediaController = mediaController;
            this.requestChainOfCommandController = requestChainOfCommandController;
            this.log = log.CreateChildLogger("InteractionQueueViewModel");
            // Resolved once by name. Its Name property later becomes part of idChainOfCommand.
            this.getInteractionInQueueCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionUCSInQueue");

            this.interactionByMedia = new Dictionary<string, IList<IDictionary<string, object>>>();
            this.summary = new ObservableCollection<ISummaryByMediaType>();
            this.dictionarySummary = new Dictionary<string, SummaryByMediaType>();
        }

        /// <summary>
        /// A null party is accepted: nothing is subscribed and ComputeIsCustomer returns without
        /// acting. UserData must implement INotifyCollectionChanged, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public void Initialize(BundleParty party) {
            this.bundleParty = party;
            if (this.bundleParty != null) {
                // The PartyType handler is needed only while the type is Unknown, so that a later
                // change to Customer or VirtualCustomer can still start the query.
                if (this.bundleParty.PartyType == InteractionPartyType.Unknown) {
                    this.handlerBundleParty = true;
                    this.bundleParty.PropertyChanged += bundleParty_PropertyChanged;
                }
                if (this.bundleParty.UserData != null) {
                    ((INotifyCollectionChanged)this.bundleParty.UserData).CollectionChanged += UserData_CollectionChanged;
                }
            }
            // Evaluated at once, so a party that is already a customer with a ContactId queries
            // immediately.
            this.ComputeIsCustomer();
        }

        public void Release() {
            if (this.bundleParty != null) {
                if (this.bundleParty.UserData != null) {
                    ((INotifyCollectionChanged)this.bundleParty.UserData).CollectionChanged -= UserData_CollectionChanged;
                    if (this.contactIdHandler != null) {
                        ((INotifyCollectionChanged)this.bundleParty.UserData).CollectionChanged -= this.contactIdHandler;
                    }
                }
                this.contactIdHandler = null;
                if (this.handlerBundleParty) {
                    this.bundleParty.PropertyChanged -= bundleParty_PropertyChanged;
                }
            }
            // Called with the id of the last request, which is still null if no request was ever
            // sent.
            this.requestChainOfCommandController.RemoveReference(this.idChainOfCommand);
            this.bundleParty = null;
            this.interactionByMedia.Clear();
            Summary.Clear();
            this.dictionarySummary.Clear();
        }

        #region "Properties"

        public bool IsCustomerParty {
            get { return this.isCustomerParty; }
            private set {
                if (this.isCustomerParty != value) {
                    this.isCustomerParty = value;
                    this.OnPropertyChanged("IsCustomerParty");
                }
            }
        }

        /// <summary>
        /// The four text properties all format this count, so each one is notified together with
        /// it.
        /// </summary>
        public int InteractionUCSCount {
            get { return this.interactionUCSCount; }
            private set {
                if (this.interactionUCSCount != value) {
                    this.interactionUCSCount = value;
                    this.OnPropertyChanged("InteractionUCSCount");
                    this.OnPropertyChanged("TextInteractionUCSCount");
                    this.OnPropertyChanged("TextInteractionUCSCountValue");
                    this.OnPropertyChanged("NameInteractionUCSCount");
                    this.OnPropertyChanged("ContentInteractionUCSCount");
                }
            }
        }

        /// <summary>
        /// Looks up the "Text" property of the translation key and falls back to "Interaction:
        /// {0}". With no translation and a count of 3, this yields "Interaction: 3".
        /// </summary>
        public string TextInteractionUCSCount {
            get {
                return string.Format(LanguageDictionary.Current.Translate<string>("Contact.InteractionInQueueView.Count", InteractionQueueViewModel.Text, "Interaction: {0}"),
                    this.InteractionUCSCount);
            }
        }

        /// <summary>
        /// With the default format and a count of 3, this yields "(3)".
        /// </summary>
        public string TextInteractionUCSCountValue {
            get {
                return string.Format(LanguageDictionary.Current.Translate<string>("Contact.InteractionInQueueView.CountValue", InteractionQueueViewModel.Text, "({0})"), this.InteractionUCSCount);
            }
        }

        /// <summary>
        /// Uses the same key as TextInteractionUCSCount, but reads its "Name" property.
        /// </summary>
        public string NameInteractionUCSCount {
            get {
                return string.Format(LanguageDictionary.Current.Translate<string>("Contact.InteractionInQueueView.Count", "Name", "Interaction: {0}"), this.InteractionUCSCount);
            }
        }

        /// <summary>
        /// Uses the key of TextInteractionUCSCountValue but reads its "Content" property, with the
        /// default "Interaction: {0}".
        /// </summary>
        public string ContentInteractionUCSCount {
            get {
                return string.Format(LanguageDictionary.Current.Translate<string>("Contact.InteractionInQueueView.CountValue", "Content", "Interaction: {0}"), this.InteractionUCSCount);
            }
        }

        public ObservableCollection<ISummaryByMediaType> Summary {
            get {
                return summary;
            }
            private set {
                if (this.summary != value) {
                    this.summary = value;
                    this.OnPropertyChanged("Summary");
                }
            }
        }

        #endregion

        #region "Events"

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region "Methods"

        private void OnPropertyChanged(string propertyName) {
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Reacts only when PartyType becomes Customer or VirtualCustomer. It unsubscribes itself
        /// before recomputing, so it acts at most once, and any other new type leaves it listening.
        /// </summary>
        private void bundleParty_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "PartyType") {
                if (this.bundleParty.PartyType == InteractionPartyType.Customer || this.bundleParty.PartyType == InteractionPartyType.VirtualCustomer) {
                    this.bundleParty.PropertyChanged -= this.bundleParty_PropertyChanged;
                    this.ComputeIsCustomer();
                }
            }
        }

        #endregion

        /// <summary>
        /// Lets ClearInformation re-post itself to the UI dispatcher.
        /// </summary>
        private delegate void ClearInformationDelegate();

        /// <summary>
        /// When called off the UI thread, it queues itself at Send priority and returns, so the
        /// clear then happens later rather than during the call. dictionarySummary is left
        /// untouched, and SetInformation overwrites an entry whenever interactionByMedia lacks that
        /// key.
        /// </summary>
        private void ClearInformation() {
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess()) {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new ClearInformationDelegate(this.ClearInformation));
                return;
            }

            interactionByMedia.Clear();
            Summary.Clear();
            this.InteractionUCSCount = 0;
        }

        private delegate void SetInformationDelegate(IList<IDictionary<string, object>> results);

        /// <summary>
        /// Uses the same dispatcher hand-off as ClearInformation. For example, rows with
        /// MediaTypeId "email", "email" and none give two groups: "email" with 2 rows and "Unknown"
        /// with 1. That makes two summaries with counts 2 and 1, and sets InteractionUCSCount to 3.
        /// </summary>
        private void SetInformation(IList<IDictionary<string, object>> results) {
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess()) {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new SetInformationDelegate(this.SetInformation), results);
                return;
            }
            string mediaType;

            foreach (IDictionary<string, object> item in results) {
                mediaType = InteractionQueueViewModel.Unknown;
                if (item.ContainsKey(InteractionQueueViewModel.MediaTypeId)) {
                    // The as-cast turns a non-string value into null, which then falls back to
                    // Unknown.
                    mediaType = item[InteractionQueueViewModel.MediaTypeId] as string;
                    if (string.IsNullOrEmpty(mediaType)) {
                        mediaType = InteractionQueueViewModel.Unknown;
                    }
                }
                // The first row of a media type creates its list and summary. Summary therefore
                // lists media types in the order they first appear.
                if (!interactionByMedia.ContainsKey(mediaType)) {
                    this.interactionByMedia[mediaType] = new List<IDictionary<string, object>>();
                    this.dictionarySummary[mediaType] = new SummaryByMediaType {
                        MediaType = mediaType,
                        DisplayName = GetDisplayName(mediaType)
                    };
                    Summary.Add(this.dictionarySummary[mediaType]);
                }
                this.interactionByMedia[mediaType].Add(item);
                this.dictionarySummary[mediaType].Count = this.dictionarySummary[mediaType].Count + 1;
            }
            // Set from the total number of rows, which equals the sum of the per-type counts.
            this.InteractionUCSCount = results.Count;
        }

        private void SendGetRequest() {
            // Runs on the caller's thread, so the clear is immediate from the UI thread but queued
            // from a background thread.
            this.ClearInformation();
            // The chain-of-command call runs off the caller's thread. IsBackground keeps this
            // thread from holding the process open.
            new Thread(_ => {
                try {
                    List<string> excludedInteractions = new List<string>();
                    IInteraction[] interactions = null;
                    IInteraction currentInteraction = null;
                    // Copies the interactions under their SyncRoot lock, so the loop below works
                    // on a snapshot and does not hold the lock.
                    lock (((System.Collections.ICollection)this.bundleParty.Interactions).SyncRoot) {
                        interactions = new IInteraction[this.bundleParty.Interactions.Count];
                        this.bundleParty.Interactions.CopyTo(interactions, 0);
                    }
                    if (interactions != null) {
                        foreach (IInteraction interaction in interactions) {
                            // The current interaction is the first one in the snapshot, or null
                            // when the party has none.
                            if (currentInteraction == null) {
                                currentInteraction = interaction;
                            }
                            // Every non-voice interaction that has a current enterprise
                            // interaction contributes that id to ExcludedInteractions.
                            if (interaction.Type != "InteractionVoice" && interaction.EntrepriseInteractionCurrent != null) {
                                excludedInteractions.Add(interaction.EntrepriseInteractionCurrent.Id);
                            }
                        }
                    }


                    IDictionary<string, object> args = new Dictionary<string, object>() {
                        { "CommandParameter", this.contactId },
                        { "ListAttributes", listAttributes },
                        { "ExcludedInteractions", excludedInteractions},
                        { "CurrentInteraction", currentInteraction}
                    };
                    // The id has the form "<InteractionId>[-<enterprise id>]-<contactId>-<command
                    // name>". For example, interaction "I1" with enterprise "E7" and contact "C9"
                    // gives "I1-E7-C9-" followed by the command name. When there is no
                    // interaction, the current time text replaces the first part. Both branches
                    // leave the freshly built id in idChainOfCommand.
                    if (this.idChainOfCommand == null) {
                        this.idChainOfCommand = DateTime.Now.ToString();
                        if (currentInteraction != null) {
                            this.idChainOfCommand = currentInteraction.InteractionId + (currentInteraction.EntrepriseInteractionCurrent != null ? "-" + currentInteraction.EntrepriseInteractionCurrent.Id : "");
                        }
                        this.idChainOfCommand = string.Format("{0}-{1}-{2}", this.idChainOfCommand, this.contactId, this.getInteractionInQueueCommand.Name);
                    } else {
                        string guid = DateTime.Now.ToString();
                        if (currentInteraction != null) {
                            guid = currentInteraction.InteractionId + (currentInteraction.EntrepriseInteractionCurrent != null ? "-" + currentInteraction.EntrepriseInteractionCurrent.Id : "");
                        }
                        guid = string.Format("{0}-{1}-{2}", guid, this.contactId, this.getInteractionInQueueCommand.Name);
                        if (guid != this.idChainOfCommand) {
                            this.idChainOfCommand = guid;
                        }
                    }
                    // Asks only for the "InteractionsUCS" result. A null result, a missing key or
                    // a value that is not a list of dictionaries leaves the data cleared above;
                    // the first two cases are logged at info level.
                    IDictionary<string, object> results = requestChainOfCommandController.ExecuteChainOfCommand(this.idChainOfCommand, getInteractionInQueueCommand, args, new List<string>() { "InteractionsUCS" });
                    if (results != null) {
                        if (results.ContainsKey("InteractionsUCS")) {
                            var items = results["InteractionsUCS"] as IList<IDictionary<string, object>>;
                            if (items != null) {
                                SetInformation(items);
                            }
                        } else {
                            if (log.IsInfoEnabled) {
                                log.InfoFormat("No interaction UCS In Process for the Contact:{0}", this.contactId);
                            }
                        }
                    } else {
                        if (log.IsInfoEnabled) {
                            log.InfoFormat("No interaction UCS In Process for the Contact:{0}, the result is empty", this.contactId);
                        }
                    }
                }
                catch
                (Exception e) {
                    // Every exception thrown on the background thread ends here and is only
                    // logged.
                    log.Error("SendGetRequest Exception", e);
                }
            }) {IsBackground = true}.Start();
        }

        /// <summary>
        /// Runs once per process, before the first instance is created.
        /// </summary>
        static InteractionQueueViewModel() {
            StringList stringList = new StringList();
            stringList.Add(InteractionQueueViewModel.MediaTypeId);
            listAttributes = stringList;
        }

        /// <summary>
        /// Tries the translation key "Contact.InteractionInQueueView.MediaType.&lt;mediaType&gt;"
        /// first. When that yields null or empty, it uses the media controller's display name.
        /// </summary>
        private string GetDisplayName(string mediaType) {
            string translatedstring = LanguageDictionary.Current.TranslateFormat(string.Format("Contact.InteractionInQueueView.MediaType.{0}", mediaType), "String");
            if (string.IsNullOrEmpty(translatedstring)) {
                return this.mediaController.GetMediaDisplayName(mediaType);
            } else {
                return translatedstring;
            }
        }

        /// <summary>
        /// Only Customer and VirtualCustomer parties query. If ContactId is absent or empty, a
        /// handler waits for later UserData additions. It re-queries whenever an added ContactId
        /// value differs from contactId.
        /// </summary>
        private void ComputeIsCustomer() {
            // IsCustomerParty is only ever set to true here; nothing in this class sets it back to
            // false.
            if (this.bundleParty != null) {
                if (this.bundleParty.PartyType == InteractionPartyType.Customer || this.bundleParty.PartyType == InteractionPartyType.VirtualCustomer) {
                    this.IsCustomerParty = true;
                    if (this.bundleParty.UserData != null) {
                        // Without the key, contactId keeps whatever value it held before.
                        if (this.bundleParty.UserData.ContainsKey("ContactId")) {
                            this.contactId = this.bundleParty.UserData["ContactId"] as string;
                        }
                        if (string.IsNullOrEmpty(this.contactId)) {
                            // The null check keeps the handler from being attached twice over
                            // repeated calls.
                            if (this.contactIdHandler == null) {
                            ((INotifyCollectionChanged)this.bundleParty.UserData).CollectionChanged += this.contactIdHandler =
                                delegate(object sender, NotifyCollectionChangedEventArgs e) {
                                    // Events without new items, such as removals, are ignored.
                                    // Every added item is cast to KeyValuePair<string, object>.
                                    if (e.NewItems != null) {
                                        foreach (object newItem in e.NewItems) {
                                            KeyValuePair<string, object> item = (KeyValuePair<string, object>)newItem;
                                            log.DebugFormat("ComputeIsCustomer Interaction'{0}', UserData Collection Change", this.bundleParty.Name);
                                            string value = item.Value as string;
                                            // A non-string value becomes null, and a null that
                                            // differs from the current id still triggers a query.
                                            if (item.Key == "ContactId" && value != this.contactId) {
                                                this.contactId = value;
                                                this.SendGetRequest();
                                            }
                                        }
                                    }
                                };
                            }
                        } else {
                            // A non-empty id starts the query at once.
                            this.SendGetRequest();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles only Add and Replace; each new item must be a KeyValuePair&lt;string,
        /// object&gt;.
        /// </summary>
        private void UserData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace) {
                foreach (object newItem in e.NewItems) {
                    KeyValuePair<string, object> item = (KeyValuePair<string, object>) newItem;
                    if (item.Key == "ContactId") {
                        // Compares references, so an equal string held in a different instance
                        // still triggers ComputeIsCustomer, which re-reads UserData and may send
                        // another request.
                        if (item.Value != (object)this.contactId) {
                            this.ComputeIsCustomer();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plain data holder. SetInformation fills MediaType and DisplayName once and increments Count
    /// for each row of that media type.
    /// </summary>
    class SummaryByMediaType : ISummaryByMediaType {
        #region "Properties"

        public string MediaType { get; set; }
        public int Count { get; set; }
        public string DisplayName { get; set; }

        #endregion
    }
}
