/*
 * Keeps the client-side connection to the contact server (UCS) and tracks its asynchronous
 * requests and per-caller result caches. ConnectToUCS registers a channel and attaches the Opened,
 * Error and Closed handlers, which move bConnectionOK between its three states and publish view
 * and alert events. It also starts two background polling threads. Pending requests sit in
 * requestResponseTable keyed by request id. They leave it when CheckTimeouts fails them after
 * TimeoutDelay seconds, when HandleError fails them on a server error, or when CancelRequest drops
 * them. Contact and interaction caches are keyed by caller id and dropped by CheckCacheTimeouts
 * after CacheTimeoutDelay seconds or by CancelRequest; DisconnectFromUCS stops both threads and
 * unregisters the channel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.Search;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Model;
using Torravan.Enterprise.Model.Channel;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;
using Torravan.Enterprise.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts
{
	/// <summary>
	/// This class is in charge of managing the contact handling
	/// </summary>
	internal partial class ContactHandling :  IContactHandling,Requests.IContactRequests, INotifyPropertyChanged
	{
		#region Properties
	    /// <summary>
	    /// Used to resolve the contact service in the constructor, and the channel manager and
	    /// event aggregator at connect, disconnect and alert time.
	    /// </summary>
	    private readonly IUnityContainer container;
		private readonly ILogger log;
        /// <summary>
        /// Child logger named Request; it is handed only to the AsyncSearchCalback built in the
        /// constructor.
        /// </summary>
        private readonly ILogger logContactResquest;
        private readonly IConfigurationService configurationService;
		private readonly IAgent agent;
		private readonly IEventAggregator aggregator;

	    /// <summary>
	    /// Pending asynchronous requests keyed by request id. CheckTimeouts reads each value as a
	    /// ContactAsyncResponse holding the response object and its start time. An entry leaves the
	    /// table on timeout, on an error event for its id, or on CancelRequest.
	    /// </summary>
	    private Hashtable requestResponseTable;
        public Hashtable RequestResponseTable
        {
            get
            {
                return requestResponseTable;
            }
        }

	    /// <summary>
	    /// Per-caller contact result caches keyed by caller id string, each a ContactRequestCache
	    /// whose collection is emptied before the entry is removed, on expiry or on cancel.
	    /// </summary>
	    private Hashtable contactCacheTable;
        public Hashtable ContactCacheTable
        {
            get { return contactCacheTable; }
        }

	    /// <summary>
	    /// Per-caller interaction caches keyed by caller id string, each an InteractionRequestCache
	    /// holding a grid collection and a tree collection.
	    /// </summary>
	    private Hashtable interactionCacheTable;
        public Hashtable InteractionCacheTable
        {
            get { return interactionCacheTable; }
        }

	    /// <summary>
	    /// Set only by ConnectToUCS from the registered channel. Until then it is null, which
	    /// CheckConnectionToUCS and isUCSConnectionOpened both report as no usable connection.
	    /// </summary>
	    private IProtocol ucsProtocol;
        private string ucsAppName;
        /// <summary>
        /// Both flags are written only by SetRequestProperties.
        /// </summary>
        private bool ContactCount;
        private bool Restricted;

	    private ContactSearch searchHelper;

        /// <summary>
        /// Loop conditions of the two polling threads. Clearing a flag lets its loop end at the
        /// next check of the while condition, at most about one sleep later.
        /// </summary>
        private bool bCheckTimeouts;
        private bool bCheckCacheTimeouts;

        private Thread ThreadCheckTimeouts;
        private Thread ThreadCheckCacheTimeouts;

	    /// <summary>
	    /// Connection state: it starts as NoneInitialized, becomes Connection_OK on open and
	    /// Connection_NOK on close. The handlers compare against it so repeated events of one kind
	    /// act once, and so the back-in-service alert appears only when reopening after a close.
	    /// </summary>
	    private TypeConnection bConnectionOK;

        private IContactService contactService;
        private AsyncSearchCalback Handler;
        private IClientChannel channel;
        private FieldDataList listOfUCSInteractionFields;

        private IndexPropertyValue indexContactProperty;
        private IndexPropertyValue indexInteractionProperty;
        private IndexPropertyValue indexSRLProperty;
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Resolves IContactService at once, so it must already be registered in the container. No
        /// connection is attempted here; ConnectToUCS does that as a separate step.
        /// </summary>
        public ContactHandling(
				IUnityContainer container,
                ILogger log,
				IConfigurationService configurationService,
				IAgent agent,
				IEventAggregator aggregator
			)
		{
			this.container = container;
            this.log = log.CreateChildLogger("ContactHandling");
            this.logContactResquest = log.CreateChildLogger("Request");
            this.log.Debug("ContactHandling()");

            this.configurationService = configurationService;
			this.agent = agent;
			this.aggregator = aggregator;

            contactService = container.Resolve<IContactService>();
            
            //by default attach to IW component
            ucsAppName = contactService.UCSName;

            // The synchronized wrappers let the polling threads and callers add and remove entries
            // concurrently. Enumerating keys still needs a lock on SyncRoot, which both polling
            // loops take while copying the keys.
            requestResponseTable = Hashtable.Synchronized(new Hashtable());
            contactCacheTable = Hashtable.Synchronized(new Hashtable());
            interactionCacheTable = Hashtable.Synchronized(new Hashtable());

            // listOfUCSInteractionFields is still null at this point.
            // SetListOfUCSInteractionFields later forwards the real list to the helper.
            searchHelper = new ContactSearch(container, agent, listOfUCSInteractionFields);

            Handler = new AsyncSearchCalback(this.container, this, log, logContactResquest);

            // NoneInitialized means no Opened or Closed event has been handled yet.
            // ucsConnection_Opened tests this to suppress the back-in-service alert on the very
            // first open.
            bConnectionOK = TypeConnection.NoneInitialized;
        }
        #endregion Constructor

        #region IContactHandling methods
        /// <summary>
        /// Returns null until ConnectToUCS has registered a channel and read its protocol.
        /// </summary>
        public IProtocol GetProtocol()
        {
            return ucsProtocol;
        }

        public IContactService GetContactService()
        {
            return contactService;
        }

        #region Connection to UCS
        /// <summary>
        /// The body runs once per loss of connection. After the first Closed event sets
        /// Connection_NOK, further Closed events are ignored until an Opened event changes the
        /// state again. Index properties are zeroed and the indexing flags cleared both here and on
        /// the contact service, so indexing reads as unavailable while disconnected. Any exception
        /// is logged and not passed back to the channel.
        /// </summary>
        private void ucsConnection_Closed(object sender, EventArgs e)
        {
            try
            {
                if (bConnectionOK != TypeConnection.Connection_NOK)
                {
                    //Reset properties
                    IndexContactProperty = 0;
                    IndexInteractionProperty = 0;
                    IndexSRLProperty = 0;
                    if (contactService != null)
                    {
                        contactService.IndexContactProperty = 0;
                        contactService.IndexInteractionProperty = 0;
                        contactService.IndexSRLProperty = 0;
                        contactService.SetIndexEnabled(false);
                        contactService.IsIndexContactEnabled = false;
                        contactService.IsIndexInteractionEnabled = false;
                    }
                    bConnectionOK = TypeConnection.Connection_NOK;
                    log.InfoFormat("UCS connection closed " + sender + e);
                    //Notify the user
                    aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
                                                                    {
                                                                        SourceId = "ContactHandling",
                                                                        Action = new[]
                                                                                 {
                                                                                     new GenericAction
                                                                                     {
                                                                                         // A parameter of false tells subscribers that the
                                                                                         // UCS connection is down; ucsConnection_Opened
                                                                                         // publishes the same action with true.
                                                                                         Action = "UCSConnection",
                                                                                         Parameters = new object[]
                                                                                                      {
                                                                                                          false
                                                                                                      }
                                                                                     }
                                                                                 }
                                                                    });
                    // Published only on the transition into Connection_NOK, so a burst of Closed
                    // events yields a single out-of-service alert.
                    this.container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                        {
                            Id="Contacts.UCS.OutOfService",
                            Target="Text"
                        }
                    );
                }
            }
            catch (Exception ex)
            {
                log.Error("ucsConnection_Closed Exception", ex);
            }
        }

	    /// <summary>
	    /// Alerts only while the state is Connection_OK. Errors before the first open or after a
	    /// close produce no alert, and this handler never changes bConnectionOK.
	    /// </summary>
	    private void ucsConnection_Error(object sender, EventArgs e)
        {
            if (bConnectionOK == TypeConnection.Connection_OK)
            {
                log.InfoFormat("UCS connection error " + sender + e);
                this.container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                    {
                        Id="Contacts.UCS.ConnectionError",
                        Target="Text"
                    }
                );
            }
        }

	    /// <summary>
	    /// Acts only when the state is not already Connection_OK, so a duplicate Opened event does
	    /// nothing at all.
	    /// </summary>
	    private void ucsConnection_Opened(object sender, EventArgs e)
        {
            if (bConnectionOK != TypeConnection.Connection_OK)
            {
                log.InfoFormat("UCS connection opened " + sender);

                //Notify the user
                if (bConnectionOK != TypeConnection.NoneInitialized)
                {
                    // Reached only when the state is Connection_NOK, that is, when reopening after
                    // a close. On the first open the state is still NoneInitialized and no alert
                    // is shown.
                    this.container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                        {
                            Id="Contacts.UCS.BackInService",
                            Target="Text"
                        }
                    );
                }

                // The state is set before the notification thread and the index and version
                // requests start. An Error event raised meanwhile therefore already sees
                // Connection_OK and alerts.
                bConnectionOK = TypeConnection.Connection_OK;

                // The view event is published on its own thread. This handler goes straight on to
                // the index and version requests without waiting for the subscribers.
                var worker = new Thread(() =>
                                        {
                                            //Notify the user
                                            aggregator.GetEvent<GenericViewEvent>().
                                                Publish(new GenericEvent
                                                        {
                                                            SourceId = "ContactHandling",
                                                            Action = new[]
                                                                     {
                                                                         new GenericAction
                                                                             {
                                                                                 Action = "UCSConnection",
                                                                                 Parameters = new object[]
                                                                                              {
                                                                                                  true
                                                                                              }
                                                                             }
                                                                     }
                                                        });
                                        });

                worker.Start();
                // Index properties and version are requested again on every open, including a
                // reopen after ucsConnection_Closed zeroed the index properties.
                GetIndexProperties();
                GetVersion();
            }
        }

	    /// <summary>
        /// This function is in charge of registering the UCS channel and opening it if it is not opened yet.
        /// It also starts the background threads that check request and cache timeouts.
        /// </summary>
        public void ConnectToUCS()
        {
            // When the contact service reports no connection, nothing happens: ucsProtocol keeps
            // its old value and no polling thread starts.
            if (contactService.IsConnected)
            {
                try
                {
                    var chMgr = this.container.Resolve<IChannelManager>();
                    // The client name IW@ContactService is passed again by DisconnectFromUCS when
                    // it unregisters.
                    channel = chMgr.Register(contactService.UCSApp, "IW@ContactService");

                    // Checked first so that a channel already carrying the contacts protocol keeps
                    // it, and Add is never called with a key that is already present.
                    if (!channel.EnterpriseProtocols.ContainsKey("contacts"))
                    {
                        channel.EnterpriseProtocols.Add(
                            "contacts",
                            ContactProtocolRequest.CreateCommands("contactsControl"));

                        log.Debug("Add Enterprise Protocol contacts");
                    }

                    ucsProtocol = channel.Protocol;

                    // The timeout is compared in seconds. With a TimeoutDelay of 30 and a current
                    // timeout of 10 s, 10 differs from 30 and the protocol timeout becomes 30 s.
                    // An equal value is left as is. The same TimeoutDelay also drives
                    // CheckTimeouts.
                    TimeSpan currentTimeout = ucsProtocol.Timeout;
                    if (currentTimeout.TotalSeconds != ContactsOptions.Default.TimeoutDelay)
                    {
                        log.InfoFormat("Set Timeout of UCS Protocol to {0}s", ContactsOptions.Default.TimeoutDelay);
                        ucsProtocol.Timeout = TimeSpan.FromSeconds(ContactsOptions.Default.TimeoutDelay);
                    }

                    //Handle setting the sink of UCS messages
                    channel.Opened += ucsConnection_Opened;
                    // All three handlers are attached before the open below, so the Opened event
                    // raised by that open reaches ucsConnection_Opened.
                    channel.Error += ucsConnection_Error;
                    channel.Closed += ucsConnection_Closed;

                    // When the channel is already open no Opened event will follow, so the state is
                    // set and the index properties and version are requested directly here.
                    if (!ChannelState.Opened.Equals(channel.State))
                    {
                        //Open connection only if the connection's state is not set to opened
                        channel.OpenStraightWay();
                    }
                    else
                    {
                        bConnectionOK = TypeConnection.Connection_OK;
                        GetIndexProperties();
                        GetVersion();
                    }

                    // Each loop flag is set true just before its thread starts, so the first test
                    // of the while condition passes. Both are background threads at lowest
                    // priority and do not keep the process alive.
                    bCheckTimeouts = true;
                    ThreadCheckTimeouts = new Thread(CheckTimeouts) {Priority = ThreadPriority.Lowest, IsBackground = true};
                    ThreadCheckTimeouts.Start();

                    bCheckCacheTimeouts = true;
                    ThreadCheckCacheTimeouts = new Thread(CheckCacheTimeouts) {Priority = ThreadPriority.Lowest, IsBackground = true};
                    ThreadCheckCacheTimeouts.Start();

                }
                catch (Torravan.Platform.Commons.Protocols.ProtocolException exc)
                {
                    // Only ProtocolException is caught here, and any other exception leaves the
                    // method. In both cases the polling threads start only if every step above
                    // them succeeded.
                    log.Error("ConnectToUCS Error : " + exc);
                }
            }
        }

        /// <summary>
        /// This function is in charge of stopping the background threads and releasing the UCS channel.
        /// If the channel is opened, the handlers of UCS messages are removed so that no packets
        /// can be received anymore.
        /// </summary>
        public void DisconnectFromUCS()
        {
            // Each flag is cleared before its thread is aborted. The null-conditional calls cover
            // a disconnect without an earlier successful ConnectToUCS.
            bCheckTimeouts = false;
            ThreadCheckTimeouts?.Abort();
            bCheckCacheTimeouts = false;
            ThreadCheckCacheTimeouts?.Abort();

            if (channel != null && channel.State == ChannelState.Opened)
            {
                //Remove Handling of UCS messages
                channel.Opened -= ucsConnection_Opened;
                channel.Error -= ucsConnection_Error;
                channel.Closed -= ucsConnection_Closed;
            }

            // Runs whenever a channel was registered and its protocol read, whatever the channel
            // state. It uses the same client name as the registration.
            if (channel != null && ucsProtocol != null)
            {
                //Unregister the protocol
                var chMgr = this.container.Resolve<IChannelManager>();
                chMgr.Unregister(channel.Name, "IW@ContactService");
            }
        }

        /// <summary>
        /// False before ConnectToUCS has set ucsProtocol, and whenever the protocol state is
        /// anything other than Opened.
        /// </summary>
        public bool isUCSConnectionOpened()
        {
            return (ucsProtocol != null) && (ucsProtocol.State == ChannelState.Opened);
        }

        /// <summary>
        /// False when no contact service is set; otherwise it mirrors the service flag, which
        /// ucsConnection_Closed clears through SetIndexEnabled(false).
        /// </summary>
        public bool isUCSIndexEnabled()
        {
            return (contactService != null) && contactService.IsIndexEnabled;
        }

        [Obsolete("Since 8.1.2, it is replaced by IndexContactProperty")]
        public bool isUCSIndexContactEnabled()
        {
            return (contactService != null) && contactService.IsIndexContactEnabled;
        }

        [Obsolete("Since 8.1.2, it is replaced by IndexInteractionProperty")]
        public bool isUCSIndexInteractionEnabled()
        {
            return (contactService != null) && contactService.IsIndexInteractionEnabled;
        }

        /// <summary>
        /// Keeps the list here for the ListOfUCSInteractionFields getter and passes it to the
        /// search helper, which was built with a null list.
        /// </summary>
        public void SetListOfUCSInteractionFields(FieldDataList theListOfUCSInteractionFields)
        {
            listOfUCSInteractionFields = theListOfUCSInteractionFields;
            searchHelper.SetListOfUCSInteractionFields(listOfUCSInteractionFields);
        }

        public FieldDataList ListOfUCSInteractionFields
        {
            get { return listOfUCSInteractionFields; }
        }

        #endregion Connection to UCS

        /// <summary>
        /// Async Cancel -> does not wait for message receipt to remove reqId from list of request sent and/or expected
        /// </summary>
        /// <param name="callerId"></param>
        /// <param name="requestId"></param>
        /// <returns></returns>
        public bool CancelRequest(string callerId, int? requestId)
        {
            // Returns true when the request id or the caller id is found in any of the three
            // tables, and false when there was nothing to cancel.
            var retval = false;

            log.InfoFormat("ContactHandling:CancelRequest {0}", requestId);

            // The nullable requestId is boxed as the key, so it matches only entries stored under
            // an equal boxed int. A null requestId skips this lookup and only the caches are checked.
            if (requestId != null && requestResponseTable.ContainsKey(requestId))
            {
                retval = true;
                log.Info("ContactHandling:CancelRequest request found");

                // Each as-cast yields null when the stored value does not implement that
                // interface, and that flag is then skipped. A value implementing both interfaces
                // gets both flags set before its entry is removed.
                var requestResponse = requestResponseTable.GetValue(requestId, null) as IContactRequestResponse;
                if (requestResponse != null) requestResponse.isFinished = true;

                var intrequestResponse = requestResponseTable.GetValue(requestId, null) as IInteractionRequestResponse;
                if (intrequestResponse != null) intrequestResponse.isFinished = true;

                requestResponseTable.Remove(requestId);
            }

            //Search in cache
            if (contactCacheTable.ContainsKey(callerId))
            {
                retval = true;
                log.Info("ContactHandling:contact cache deleted");

                var requestCache = (ContactRequestCache) contactCacheTable[callerId];
                if (requestCache?.obsCollContactCache != null) requestCache.obsCollContactCache.Clear();

                contactCacheTable.Remove(callerId);
            }

            // The interaction entry is removed from the table directly. Clearing its grid and tree
            // collections happens only on the CheckCacheTimeouts path.
            if (interactionCacheTable.ContainsKey(callerId))
            {
                retval = true;
                log.Info("ContactHandling:interaction cache deleted");

                interactionCacheTable.Remove(callerId);
            }


            return retval;
        }

        /// <summary>
        /// Maps a server fault string to a translated message by substring match. The checks run in
        /// order and a later match overwrites an earlier one. A fault containing both "too many
        /// results" and "Not RFC compliant address" therefore yields the RFC message. With no
        /// match, the initial value is returned unchanged.
        /// </summary>
        private string errorMessageToDisplay(EventError retError)
        {
            string friendlyError = "";

            if (retError.FaultString.Contains("too many results"))
                friendlyError = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.LuceneTooManyContacts", "String");
            if (retError.FaultString.Contains("can not set zero Primary value"))
                friendlyError = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.UCSErrorNullPrimaryValue", "String");
            if (retError.FaultString.Contains("Not RFC compliant address"))
                friendlyError = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.UCSErrorNotRFCCompliant", "String");
            if (retError.FaultString.Contains("Incorrect IndexName specified: 'contact'"))
                friendlyError = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.UCSErrorNotIndexContact", "String");
            return friendlyError;
        }

        /// <summary>
        /// Polls once a second while bCheckTimeouts is true. A request fails only when its age
        /// since requestStartTime is strictly greater than TimeoutDelay seconds. With TimeoutDelay
        /// 30, a request 30.5 s old fails, but one checked at exactly 30 s stays until the next
        /// pass. Detection can lag by up to the sleep plus the pass time.
        /// </summary>
        private void CheckTimeouts()
        {
            while (bCheckTimeouts)
            {
                // When no request is pending, the lock and key copy are skipped and the thread
                // just sleeps.
                if (requestResponseTable.Keys.Count > 0)
                {
                    try
                    {
                        int[] reqIdList = null;
                        lock (requestResponseTable.SyncRoot)
                        {
                            //Copy reqId to an array to avoid InvalidOperationException: Collection was modified after the enumerator was instantiated.
                            reqIdList = new int[requestResponseTable.Keys.Count];
                            // Keys are copied into an int array, so every request id stored in the
                            // table must be an int for the copy to succeed.
                            requestResponseTable.Keys.CopyTo(reqIdList, 0);
                        }

                        if (reqIdList != null)
                        {
                            foreach (var reqId in reqIdList)
                            {
                                // HandleError or CancelRequest may have removed the entry since
                                // the copy. The indexer then returns null and that id is skipped.
                                var contactAsync = (ContactAsyncResponse) requestResponseTable[reqId];
                                if (contactAsync != null)
                                {
                                    // .Value needs requestStartTime to be set. If it is not, the
                                    // exception ends the whole pass in the catch below, and the
                                    // remaining ids wait for the next second.
                                    var dateStart = contactAsync.requestStartTime.Value;
                                    var dateEnd = DateTime.Now;
                                    TimeSpan diff = dateEnd.Subtract(dateStart);

                                    //Beginning of treatment
                                    if (
                                        diff.TotalSeconds > ContactsOptions.Default.TimeoutDelay)
                                    {
                                        // One asyncResponse is tested against six response
                                        // interfaces. Each interface it implements gets the
                                        // translated timeout message and is marked as errored and
                                        // finished.
                                        var requestResponse =  contactAsync.asyncResponse as IContactRequestResponse;
                                        var intrequestResponse =  contactAsync.asyncResponse as IInteractionRequestResponse;
                                        var objectResponse = contactAsync.asyncResponse as IContactHandlingResponse;
                                        var intResponse = contactAsync.asyncResponse as IInteractionHandlingResponse;
                                        var indexResponse =contactAsync.asyncResponse as IIndexPropertiesResponse;
                                        var updateIntResponse = contactAsync.asyncResponse as IUpdateInteractionResponse;

                                        if (requestResponse != null)
                                        {
                                            log.InfoFormat("timeout UCS request ReferenceID={0}", reqId);
                                            requestResponse.isError = true;
                                            requestResponse.ErrorMessage =
                                                LanguageDictionary.Current.Translate<string>(
                                                    "Contacts.ContactHandling.UCSTimeout", "String");
                                            requestResponse.isFinished = true;
                                        }

                                        if (intrequestResponse != null)
                                        {
                                            log.InfoFormat("timeout UCS request ReferenceID={0}", reqId);
                                            intrequestResponse.isError = true;
                                            intrequestResponse.ErrorMessage =
                                                LanguageDictionary.Current.Translate<string>(
                                                    "Contacts.ContactHandling.UCSTimeout", "String");
                                            intrequestResponse.isFinished = true;
                                        }

                                        if (objectResponse != null)
                                        {
                                            log.InfoFormat("timeout UCS request ReferenceID={0}", reqId);
                                            objectResponse.isError = true;
                                            objectResponse.ErrorMessage =
                                                LanguageDictionary.Current.Translate<string>(
                                                    "Contacts.ContactHandling.UCSTimeout", "String");
                                            objectResponse.isFinished = true;
                                        }

                                        if (intResponse != null)
                                        {
                                            log.InfoFormat("timeout UCS request ReferenceID={0}", reqId);
                                            intResponse.isError = true;
                                            intResponse.ErrorMessage =
                                                LanguageDictionary.Current.Translate<string>(
                                                    "Contacts.ContactHandling.UCSTimeout", "String");
                                            intResponse.isFinished = true;
                                        }

                                        bool bResendGetIndexProperties = false;
                                        if (indexResponse != null)
                                        {
                                            log.InfoFormat("timeout GetInfexProperies request ReferenceID={0}", reqId);
                                            indexResponse.IsError = true;
                                            indexResponse.ErrorMessage =
                                                LanguageDictionary.Current.Translate<string>(
                                                    "Contacts.ContactHandling.UCSTimeout", "String");
                                            indexResponse.IsFinished = true;
                                            // With WaitForIndexPropertiesForever set, a timed-out
                                            // index-properties request is sent again instead of
                                            // staying failed.
                                            if (ContactsOptions.Default.WaitForIndexPropertiesForever)
                                            {
                                                bResendGetIndexProperties = true;
                                            }
                                        }

                                        if (updateIntResponse != null)
                                        {
                                            log.InfoFormat("timeout UpdateInteraction request ReferenceID={0}", reqId);
                                            updateIntResponse.IsError = true;
                                            updateIntResponse.ErrorMessage =
                                                LanguageDictionary.Current.Translate<string>(
                                                    "Contacts.ContactHandling.UCSTimeout", "String");
                                            updateIntResponse.IsFinished = true;
                                        }

                                        //Removing from requestResponseTable
                                        requestResponseTable.Remove(reqId);
                                        
                                        // The resend starts only after the old entry has been
                                        // removed. It runs on its own lowest-priority thread, so
                                        // this polling pass does not wait for the new request.
                                        if (bResendGetIndexProperties)
                                        {
                                            bResendGetIndexProperties = false;
                                            var msgThread = new ThreadStart(() =>
                                            {
                                                if (log.IsInfoEnabled)
                                                    log.InfoFormat("Resend GetIndexProperties request ReferenceID={0}", reqId);
                                                GetIndexProperties();
                                            });
                                            new Thread(msgThread) {Priority = ThreadPriority.Lowest}.Start();
                                        }

                                        //End of treatment                                            
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception ends only the current pass. The loop keeps running and
                        // tries again after the sleep.
                        if (log.IsWarnEnabled)
                            log.Warn("CheckTimeouts Exception", ex);
                    }
                }

                // This one-second pause sets how finely timeouts are detected.
                Thread.Sleep(1000);
            }
        }

		/// <summary>
		/// The CheckCacheTimeouts () method is used to delete cache for which the caller didn't have new data before the CacheTimeoutDelay delay.
		/// Each entry in the contactCacheTable and interactionCacheTable holds cached data for a caller. If the last activity of this cache extends beyond CacheTimeoutDelay seconds, it is then deleted.
		/// </summary>
		private void CheckCacheTimeouts()
        {
            // The two tables are handled in separate try blocks, so a failure in the contact pass
            // still lets the interaction pass run in the same iteration.
            while (bCheckCacheTimeouts)
            {
                if (contactCacheTable.Keys.Count > 0)
                {
                    try
                    {
                        string[] callerIdList = null;
                        lock (contactCacheTable.SyncRoot)
                        {
                            //Copy callerId to an array to avoid InvalidOperationException: Collection was modified after the enumerator was instantiated.
                            callerIdList = new string[contactCacheTable.Keys.Count];
                            // Caller ids are copied into a string array, so every key in both
                            // cache tables must be a string.
                            contactCacheTable.Keys.CopyTo(callerIdList, 0);
                        }

                        if (callerIdList != null)
                        {
                            foreach (var callerId in callerIdList)
                            {
                                if (callerId != null)
                                {
                                    // The entry may have been removed by CancelRequest since the
                                    // copy; a null lookup result is skipped.
                                    var requestCache = (ContactRequestCache) contactCacheTable[callerId];
                                    if (requestCache != null)
                                    {
                                        // Age is measured from requestStartTime. With
                                        // CacheTimeoutDelay 300, a cache started 301 s ago is
                                        // dropped, and one started exactly 300 s ago stays until a
                                        // later pass.
                                        var dateStart = requestCache.requestStartTime;
                                        var dateEnd = DateTime.Now;
                                        var diff = dateEnd.Subtract(dateStart);

                                        //Beginning of treatment
                                        if (diff.TotalSeconds > ContactsOptions.Default.CacheTimeoutDelay)
                                        {
                                            // The collection is emptied before the entry is
                                            // dropped, so anything still holding a reference to it
                                            // sees it empty.
                                            if (requestCache.obsCollContactCache != null)
                                                requestCache.obsCollContactCache.Clear();
                                            contactCacheTable.Remove(callerId);
                                        }
                                    }
                                }
                                else
                                {
                                    if (log.IsDebugEnabled)
                                        log.Debug("checkCacheTimeouts::Null reqId found in contactCacheTable");
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (log.IsWarnEnabled)
                            log.WarnFormat("CheckCacheTimeouts contactCacheTable", ex);
                    }
                }

                if (interactionCacheTable.Keys.Count > 0)
                {
                    try
                    {
                        string[] callerIdList = null;
                        lock (interactionCacheTable.SyncRoot)
                        {
                            //Copy callerId to an array to avoid InvalidOperationException: Collection was modified after the enumerator was instantiated.
                            callerIdList = new string[interactionCacheTable.Keys.Count];
                            interactionCacheTable.Keys.CopyTo(callerIdList, 0);
                        }

                        if (callerIdList != null)
                        {
                            foreach (var callerId in callerIdList)
                            {
                                if (callerId != null)
                                {
                                    var requestCache = (InteractionRequestCache) interactionCacheTable[callerId];
                                    if (requestCache != null)
                                    {
                                        var dateStart = requestCache.requestStartTime;
                                        var dateEnd = DateTime.Now;
                                        var diff = dateEnd.Subtract(dateStart);

                                        //Beginning of treatment
                                        if (diff.TotalSeconds > ContactsOptions.Default.CacheTimeoutDelay)
                                        {
                                            if (requestCache.obsCollGridInteractionCache != null)
                                                requestCache.obsCollGridInteractionCache.Clear();
                                            // Each tree item's children are cleared before the
                                            // tree itself, so nested items reached through other
                                            // references are emptied too.
                                            if (requestCache.TreeInteractionCache != null)
                                            {
                                                foreach (IInteractionItemViewModel imi in requestCache.TreeInteractionCache)
                                                {
                                                    if (imi.Children != null)
                                                        imi.Children.Clear();
                                                }
                                                requestCache.TreeInteractionCache.Clear();
                                            }
                                            interactionCacheTable.Remove(callerId);
                                        }
                                    }
                                }
                                else
                                {
                                    if (log.IsDebugEnabled)
                                        log.Debug("checkCacheTimeouts::Null reqId found in interactionCacheTable");
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (log.IsWarnEnabled)
                            log.WarnFormat("CheckCacheTimeouts interactionCacheTable", ex);
                    }
                }
                // Both tables share this one-second interval, which sets how finely cache expiry
                // is detected.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// This function is used by the UCS Contact Search window, telling the core of what to do after receiving UCS contact responses.
        /// </summary>
        /// <param name="theContactCount">locally computes the contact count after initial resultss</param>
        /// <param name="RestrictedToPrimaryAttributes">tell the UCS contact results via ContactResponse those which are primary attributes only</param>
        public void SetRequestProperties(bool theContactCount, bool RestrictedToPrimaryAttributes)
        {
            ContactCount = theContactCount;
            Restricted = RestrictedToPrimaryAttributes;
        }
        
        /// <summary>
        /// Fails with a translated message when there is no protocol or when its state is not
        /// Opened. On success the out message is the empty string, so it is always assigned.
        /// </summary>
        private bool CheckConnectionToUCS(IProtocol theUcsProtocol, out string ErrorMessage)
        {
            if (theUcsProtocol == null)
            {
                log.Error("no connection to UCS");
                ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.NoActiveUCSConnection", "String");
                return false;
            }

            if (theUcsProtocol.State != ChannelState.Opened)
            {
                log.Error("UCS not running");
                ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.UCSNotRunning", "String");
                return false;
            }

            ErrorMessage = "";
            return true;
        }

        /// <summary>
        /// Looks up the pending request by the event's ReferenceId. When the id is absent, the
        /// error is only logged. A matching response gets the message from errorMessageToDisplay,
        /// is marked as errored and finished, and its entry is removed.
        /// </summary>
        private void HandleError(EventError eventError)
        {
            log.InfoFormat("HandleError returned {0}", eventError);

            var theRequestID = eventError.ReferenceId;
            log.InfoFormat("HandleError ReferenceID={0}", theRequestID);

            log.ErrorFormat("contacthandling error:{0}", eventError.FaultString);

            ContactAsyncResponse contactAsync = null;
            IContactRequestResponse requestResponse = null;
            IInteractionRequestResponse intrequestResponse = null;
            IContactHandlingResponse objectResponse = null;
            IInteractionHandlingResponse intResponse = null;

            if (requestResponseTable.Contains(theRequestID))
            {
                contactAsync = (ContactAsyncResponse) requestResponseTable[theRequestID];
                if (contactAsync != null)
                {
                    // These casts use the concrete response classes, so a value of another class
                    // implementing the same interfaces leaves all four variables null and the
                    // entry stays in the table.
                    requestResponse = contactAsync.asyncResponse as ContactRequestResponse;
                    intrequestResponse = contactAsync.asyncResponse as InteractionRequestResponse;
                    objectResponse = contactAsync.asyncResponse as ContactHandlingResponse;
                    intResponse = contactAsync.asyncResponse as InteractionHandlingResponse;
                }
            }
            // Remove may run once for each matching type; removing a key that is already gone does
            // nothing on a Hashtable.
            if (requestResponse != null)
            {
                requestResponse.isError = true;
                requestResponse.ErrorMessage = errorMessageToDisplay(eventError);
                requestResponse.isFinished = true;
                requestResponseTable.Remove(theRequestID);
            }

            if (intrequestResponse != null)
            {
                intrequestResponse.isError = true;
                intrequestResponse.ErrorMessage = errorMessageToDisplay(eventError);
                intrequestResponse.isFinished = true;
                requestResponseTable.Remove(theRequestID);
            }

            if (objectResponse != null)
            {
                objectResponse.isError = true;
                objectResponse.ErrorMessage = errorMessageToDisplay(eventError);
                objectResponse.isFinished = true;
                requestResponseTable.Remove(theRequestID);
            }

            if (intResponse != null)
            {
                intResponse.isError = true;
                intResponse.ErrorMessage = errorMessageToDisplay(eventError);
                intResponse.isFinished = true;
                requestResponseTable.Remove(theRequestID);
            }
        }
        #endregion IContactHandling methods
    }//ContactHandling class
}//Namespace
