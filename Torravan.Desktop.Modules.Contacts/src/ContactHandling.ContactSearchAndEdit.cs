/*
 * Sends contact searches, lookups, counts and create, update and delete requests over ucsProtocol,
 * and turns the replies into return codes or into fields on the caller's response object. The
 * synchronous operations block on ucsProtocol.Request, log timing through LogContactResquest, and
 * then check whether the reply is an EventError or the expected event type. Quick searches first
 * try to serve the requested page from a per-caller cache kept in contactCacheTable. On a miss
 * they empty that cache, send an asynchronous RequestSearch sized to cover the preload pages, and
 * register the caller's response in requestResponseTable under the request's ReferenceId, where
 * Handler.HandleQuickSearchContact picks it up. Every request sent to the server is preceded by
 * CheckConnectionToUCS, and a successful create, update or delete is passed on to
 * updateContactCache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.Search;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Tomers.WPF.Localization;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Desktop.Modules.Contacts
{
    internal partial class ContactHandling : IContactHandling, IContactRequests, INotifyPropertyChanged
    {
        /// <summary>
        /// Blocks until the server answers, then returns the interaction count for the given Id or
        /// a negative code. -1 means an empty id, -2 means not connected, -3 means the server
        /// replied with an EventError, and -4 covers everything else: a reply of another type, a
        /// null reply, a missing TotalCount or an exception while reading the reply.
        /// </summary>
        public int GetCountInteractionsSynchronous(string id)
        {
            log.Info("GetCountInteractionsSynchronous");

            if (string.IsNullOrEmpty(id))
            {
                log.Error("id is empty or null");
                return -1;
            }

            // First, check connection to UCS if necessary
            var errorMessage = "";
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("GetCountInteractionsSynchronous not connected to UCS");
                return -2;
            }

            // Second, build request
            var requestCountInteractions = new RequestCountInteractions()
            {
                SearchCriteria = new SearchCriteriaCollection
                {
                    new SimpleSearchCriteria
                    {
                        // One criterion matches the attribute "Id" exactly against the given id.
                        // The tenant is the configuration service's working tenant.
                        AttrName = "Id",
                        AttrValue = id,
                        Operator = Operators.Equal,
                    },
                },
                TenantId = (NullableInt)this.configurationService.WorkingTenant,
            };


            // The start time is captured only when request debug logging is enabled. Otherwise
            // null is passed to LogContactResquest together with the result.
            DateTime? resultTime = null;
            if (this.logContactResquest.IsDebugEnabled)
            {
                resultTime = DateTime.Now;
            }

            // This is the blocking call. Its result is tested below against the error type and the
            // count event type, in that order.
            var resultevent = ucsProtocol.Request(requestCountInteractions);

            this.LogContactResquest("RequestCountInteractions(syn)", resultTime, resultevent);

            // 3: handle response to request, synchronous mode
            AbstractMessage eventAnswered = null;
            try
            {
                // The as casts give null instead of throwing, so a null or unexpected reply skips
                // both branches and falls through to -4.
                eventAnswered = resultevent as AbstractMessage;

                var eventError = eventAnswered as EventError;
                if (eventError != null)
                {
                    log.ErrorFormat("GetCountInteractionsSynchronous ErrorMessage:{0}", this.errorMessageToDisplay(eventError));
                    log.ErrorFormat("GetCountInteractionsSynchronous FaultString:{0}", eventError.FaultString);
                    return -3;
                }

                var eventCountInteractions = resultevent as EventCountInteractions;
                if (eventCountInteractions != null)
                {
                    log.InfoFormat("RequestCountInteractions event ReferenceID={0}", eventCountInteractions.ReferenceId);
                    log.Debug("EventCountInteractions : " + eventCountInteractions.ToString());

                    // TotalCount is nullable. An absent count is reported as -4, not as zero
                    // interactions.
                    if (eventCountInteractions.TotalCount != null)
                    {
                        return eventCountInteractions.TotalCount.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("GetCountInteractionsSynchronous error while handling request result {0}", ex);
            }

            return -4;
        }

        #region ICommonContact Members

        /// <summary>
        /// Convenience overload that always asks the server for the extra cached pages (preload
        /// true).
        /// </summary>
        public bool QuickSearchContact(string searchCriteria, string[] attributesToSearch, IContactRequestResponse contactRequestResponse)
        {
            return this.QuickSearchContact(searchCriteria, attributesToSearch, contactRequestResponse, true);
        }
        /// <summary>
        /// Returns true when the page was served from the cache or when the asynchronous search was
        /// sent. In the second case the results arrive later through
        /// Handler.HandleQuickSearchContact. Returns false for a null response object, empty
        /// criteria, no connection, or a contact index that is not available.
        /// </summary>
        public bool QuickSearchContact(string searchCriteria, string[] attributesToSearch, IContactRequestResponse contactRequestResponse, bool preload)
        {
            log.Info("QuickSearch");

            if (contactRequestResponse == null)
            {
                log.Info("QuickSearch : Empty contactRequestResponse, no search !");
                return false;
            }

            if (string.IsNullOrEmpty(searchCriteria))
            {
                log.Info("QuickSearch : Empty searchCriteria, no search !");
                return false;
            }

            // An empty or missing attribute list only sets a localized ErrorMessage on the
            // response; execution continues with the same arguments.
            if ((attributesToSearch == null) || ((attributesToSearch != null) && (attributesToSearch.Count() == 0)))
            {
                log.Error("empty list of attributes to search");
                contactRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToSearch", "String");
            }

            // Curate search criteria if needed
            var oldSearchCriteria = searchCriteria;
            // CurateSearchCriteria rewrites searchCriteria in place, using the configured excluded
            // characters. The original is kept only so the change can be logged at debug level.
            ContactSearch.CurateSearchCriteria(ref searchCriteria, ContactsOptions.Default.ContactDirectorySearchExcludedChar);
            if (log.IsDebugEnabled
                && oldSearchCriteria != searchCriteria)
            {
                log.DebugFormat("Search criteria '{0}' has been curated into '{1}'", oldSearchCriteria, searchCriteria);
            }


            // For pagenumber 1 => 0 to 14
            // For pagenumber 2 => 15 to 29
            int intFirstCachePosition = (contactRequestResponse.pageNumber - 1) * contactRequestResponse.pageMaxSize;
            // The last position is inclusive. With pageMaxSize 15 and pageNumber 3, the first
            // position is (3-1)*15 = 30 and the last is 30+15-1 = 44.
            int intLastCachePosition = intFirstCachePosition + contactRequestResponse.pageMaxSize - 1;

            ContactRequestCache contactRequestCache = null;
            // Caches are keyed by callerId, so each caller pages through its own results. On first
            // use a new empty cache is created and registered under that key.
            if (contactCacheTable.Contains(contactRequestResponse.callerId))
            {
                contactRequestCache = ((ContactRequestCache)contactCacheTable[contactRequestResponse.callerId]);
            }

            if (contactRequestCache == null)
            {
                contactRequestCache = new ContactRequestCache();
                contactCacheTable.Add(contactRequestResponse.callerId, contactRequestCache);
            }

            // The start time is refreshed on every call, including calls that are answered from
            // the cache.
            contactRequestCache.requestStartTime = DateTime.Now;

            if (contactRequestCache.obsCollContactCache == null)
            {
                contactRequestCache.obsCollContactCache = new ObservableCollection<IIWContact>();
            }

            // It counts as a cache hit when the cache holds any item at or beyond the first
            // position of the page. The loop stops at the inclusive last position or at the end of
            // the cache, so the final page can be short. For example, with 40 cached items, page 3
            // and size 15, nb runs 30 to 39, ends at 40, and pageSize becomes 40-30 = 10.
            if (contactRequestCache.obsCollContactCache.Count > intFirstCachePosition)
            {
                //Get contacts from cache
                contactRequestResponse.observableCollectionContactDirectory.Clear();
                
                var contacts = new List<IIWContact>();
                int nb;
                for (nb = intFirstCachePosition; nb <= intLastCachePosition && nb < contactRequestCache.obsCollContactCache.Count; nb++)
                {
                    contacts.Add(contactRequestCache.obsCollContactCache[nb]);
                }

                if (contacts.Count > 0)
                {
                    contactRequestResponse.observableCollectionContactDirectory.AddRange(contacts);
                }
                contactRequestResponse.pageSize = nb - intFirstCachePosition;
                // hasNext compares the total stored in the cache with the number of records up to
                // the end of this page. With total 50 and last position 44, 50 > 45 gives true.
                // With total 45 it gives false.
                contactRequestResponse.hasNext = (contactRequestCache.totalCount > (intLastCachePosition + 1));
                contactRequestResponse.totalCount = contactRequestCache.totalCount;
                contactRequestResponse.isTotalCountAvailable = contactRequestCache.isTotalCountAvailable;

                // A cache hit finishes synchronously. isFinished is set here because no
                // asynchronous handler will run for this call.
                contactRequestResponse.isFinished = true;
                return true;
            }

            // First, check connection to UCS if necessary
            var errorMessage = "";
            // The connection is checked only after a cache miss, so cached pages can still be
            // browsed while disconnected.
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("QuickSearch not connected to UCS");
                contactRequestResponse.ErrorMessage = errorMessage;
                contactRequestResponse.isError = true;
                contactRequestResponse.isFinished = true;
                return false;
            }

            //check if index property is not available
            if (IndexContactProperty != IndexPropertyValue.True)
            {
                log.ErrorFormat("QuickSearch Index Conatct is not available state:{0}", IndexContactProperty.ToString());
                contactRequestResponse.ErrorMessage = errorMessage;
                contactRequestResponse.isError = true;
                contactRequestResponse.isFinished = true;
                return false;
            }

            // Second, build request
            contactRequestCache.obsCollContactCache.Clear();

            
            var requestSearch = new RequestSearch();
            int pagesToPreload;
            // With preload, the request also fetches NbPageInCache-1 pages beyond the requested
            // one, so that later pages can be cache hits.
            if (preload)
            {
                pagesToPreload = ContactsOptions.Default.NbPageInCache - 1;
            }
            else
            {
                pagesToPreload = 0;
            }

            // MaxResults covers every page up to the requested one plus the preload pages. With
            // size 15, page 2 and NbPageInCache 3 it is 15*2 + 15*2 = 60. Without preload it is
            // 30.
            requestSearch.MaxResults = (contactRequestResponse.pageMaxSize * contactRequestResponse.pageNumber) + (contactRequestResponse.pageMaxSize * pagesToPreload);
            requestSearch.IndexName = "contact";
            requestSearch.Query = this.searchHelper.GetQuickSearchQueryOptimized(searchCriteria, attributesToSearch);
            
            // 2. Request asynchronously.
            var contactAsyncResponse = new ContactAsyncResponse();
            contactAsyncResponse.requestStartTime = DateTime.Now;
            contactAsyncResponse.asyncResponse = contactRequestResponse;
            // The request is sent asynchronously, with HandleQuickSearchContact as its completion
            // callback. The request's ReferenceId is copied to the caller's response so the caller
            // can match later results to this search.
            var result = ucsProtocol.BeginRequest(requestSearch, Handler.HandleQuickSearchContact, null);
            var referenceId = requestSearch.ReferenceId;
            contactRequestResponse.referenceId = referenceId;

            // The pending wrapper is stored under the reference id. That is the link the
            // completion handler needs to find the caller's response object and its start time.
            requestResponseTable.Add(referenceId, contactAsyncResponse);
            log.InfoFormat("GetContactList request ReferenceID={0} handle={1}", referenceId, result.AsyncWaitHandle);
            return true;
        }

        /// <summary>
        /// Works like QuickSearchContact, but builds the query from a list of criteria and always
        /// requests the preload pages. Its page window uses an exclusive end and is clamped to the
        /// cached total.
        /// </summary>
        public bool QuickSearchContactAdvanced(List<Torravan.Desktop.Modules.Contacts.IContactsearchCriteria> advancedSearchCriteria, IContactRequestResponse contactRequestResponse)
        {
            log.Info("QuickSearchContactAdvanced");

            if (contactRequestResponse == null)
            {
                log.Info("QuickSearchContactAdvanced : Empty contactRequestResponse, no search !");
                return false;
            }

            if (advancedSearchCriteria == null)
            {
                log.Info("QuickSearchContactAdvanced : Empty searchCriteria, no search !");
                return false;
            }

            // An empty criteria list only sets a localized ErrorMessage; execution continues with
            // the list as given.
            if (advancedSearchCriteria.Count() == 0)
            {
                log.Error("empty list of attributes to search");
                contactRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToSearch", "String");
            }

            // For pagenumber 1 => 0 to 14
            // For pagenumber 2 => 15 to 29
            int intFirstCachePosition = (contactRequestResponse.pageNumber - 1) * contactRequestResponse.pageMaxSize;
            // Here the end is exclusive. With size 15 and page 2 the window is positions 15 up to,
            // but not including, 30.
            int intLastCachePosition = intFirstCachePosition + contactRequestResponse.pageMaxSize;

            ContactRequestCache contactRequestCache = null;
            if (contactCacheTable.Contains(contactRequestResponse.callerId))
            {
                contactRequestCache = ((ContactRequestCache)contactCacheTable[contactRequestResponse.callerId]);
            }

            if (contactRequestCache == null)
            {
                contactRequestCache = new ContactRequestCache();
                contactCacheTable.Add(contactRequestResponse.callerId, contactRequestCache);
            }

            contactRequestCache.requestStartTime = DateTime.Now;

            // The clamp applies only when the cache already existed. For example, with totalCount
            // 20, page 2 and size 15, the end 30 becomes 20, so only positions 15 to 19 are
            // served.
            if (contactRequestCache.obsCollContactCache == null)
            {
                contactRequestCache.obsCollContactCache = new ObservableCollection<IIWContact>();
            }
            else
            {
                // cut off the end of the intLastCachePosition if there are less records than where the search results are
                if (intLastCachePosition > contactRequestCache.totalCount)
                {
                    intLastCachePosition = contactRequestCache.totalCount;
                }

            }
            if (contactRequestCache.obsCollContactCache.Count > intFirstCachePosition)
            {
                //Get contacts from cache
                contactRequestResponse.observableCollectionContactDirectory.Clear();
                int nb = intFirstCachePosition;

                // The loop is bounded both by the clamped end and by the number of contacts
                // actually cached.
                for (nb = intFirstCachePosition; nb < intLastCachePosition && nb < contactRequestCache.obsCollContactCache.Count; nb++)
                {
                    contactRequestResponse.observableCollectionContactDirectory.Add(contactRequestCache.obsCollContactCache[nb]);
                }

                contactRequestResponse.pageSize = nb - intFirstCachePosition;
                // Because the end is exclusive, hasNext is simply totalCount > end. With total 20
                // and a clamped end of 20 it is false.
                contactRequestResponse.hasNext = (contactRequestCache.totalCount > intLastCachePosition);
                contactRequestResponse.totalCount = contactRequestCache.totalCount;
                contactRequestResponse.isTotalCountAvailable = contactRequestCache.isTotalCountAvailable;
                contactRequestResponse.isFinished = true;
                return true;
            }

            // First, check connection to UCS if necessary
            var errorMessage = "";
            // As in QuickSearchContact, the connection is checked only after a cache miss.
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("QuickSearch not connected to UCS");
                contactRequestResponse.ErrorMessage = errorMessage;
                contactRequestResponse.isError = true;
                contactRequestResponse.isFinished = true;
                return false;
            }

            //check if index property is not available
            if (IndexContactProperty != IndexPropertyValue.True)
            {
                log.ErrorFormat("QuickSearch Index Conatct is not available state:{0}", IndexContactProperty.ToString());
                contactRequestResponse.ErrorMessage = errorMessage;
                contactRequestResponse.isError = true;
                contactRequestResponse.isFinished = true;
                return false;
            }

            // Second, build request
            contactRequestCache.obsCollContactCache.Clear();
            var requestSearch = new RequestSearch();
            // The preload pages are always included. With size 15, page 1 and NbPageInCache 3,
            // MaxResults is 15 + 15*2 = 45.
            requestSearch.MaxResults = (contactRequestResponse.pageMaxSize * contactRequestResponse.pageNumber) + (contactRequestResponse.pageMaxSize * (ContactsOptions.Default.NbPageInCache-1));
            requestSearch.IndexName = "contact";
            requestSearch.Query = this.searchHelper.GetQuickSearchAdvancedQuery(advancedSearchCriteria);
            
            // 2. Request asynchronously.
            var contactAsyncResponse = new ContactAsyncResponse();
            contactAsyncResponse.requestStartTime = DateTime.Now;
            contactAsyncResponse.asyncResponse = contactRequestResponse;
            // Uses the same completion handler as QuickSearchContact, so both search styles fill
            // the caller's response through one path.
            var result = ucsProtocol.BeginRequest(requestSearch, Handler.HandleQuickSearchContact, null);
            var referenceId = requestSearch.ReferenceId;
            contactRequestResponse.referenceId = referenceId;

            // Registers the pending response under the reference id, just like the plain quick
            // search.
            requestResponseTable.Add(referenceId, contactAsyncResponse);
            log.InfoFormat("GetContactList request ReferenceID={0} handle={1}", referenceId, result.AsyncWaitHandle);
            return true;
        }

        /// <summary>
        /// Empties the caller's cached contacts and removes its entry, so the caller's next search
        /// starts with a fresh cache. Returns true whether or not anything was cached for that
        /// caller.
        /// </summary>
        public bool QuickSearchContactReleaseCache(string callerId)
        {
            log.Info("QuickSearchRelease");

            ContactRequestCache contactRequestCache = null;
            if (contactCacheTable != null && contactCacheTable.Contains(callerId))
            {
                contactRequestCache = ((ContactRequestCache)contactCacheTable[callerId]);
                if (contactRequestCache != null && contactRequestCache.obsCollContactCache != null)
                {
                    // The collection is cleared before the entry is removed, so any holder of this
                    // ObservableCollection sees it emptied rather than left with stale contacts.
                    contactRequestCache.obsCollContactCache.Clear();
                }
                contactCacheTable.Remove(callerId);
            }

            return true;
        }

        /// <summary>
        /// Asks the server to identify contacts matching the given attributes, and optionally to
        /// create one if none match. Returns null when the response object cannot be resolved, when
        /// not connected, or when handling the reply throws. Otherwise it returns the response,
        /// including on timeout and on server error, with IsError set in those cases.
        /// </summary>
        public IContactHandlingLookupOrCreateResponse LookupOrCreate(string mediaType,
                                                         KeyValueCollection kvContactAttributes,
                                                         bool bCreateContact)
        {
            // Retrieve object
            var contactHandlingResponse = container.Resolve<IContactHandlingLookupOrCreateResponse>();
            if (contactHandlingResponse == null)
            {
                log.Info("LookupOrCreate : Empty contactHandlingResponse, no search !");
                return null;
            }

            log.Info("LookupOrCreate");

            // First, check connection to UCS if necessary
            var errorMessage = "";
            // When the connection fails, the error fields are set on the response, but null is
            // returned, so callers do not see that response object.
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("LookupOrCreate not connected to UCS");
                contactHandlingResponse.ErrorMessage = errorMessage;
                contactHandlingResponse.IsError = true;
                contactHandlingResponse.IsFinished = true;
                return null;
            }

            // Second, build request
            var requestIdentifyContact = new RequestIdentifyContact
            {
                CreateContact = bCreateContact,
                TenantId = (NullableInt)this.configurationService.WorkingTenant,
                OtherFields = kvContactAttributes,
            };


            // MediaType is set on the request only when the caller supplies one.
            if (!string.IsNullOrEmpty(mediaType))
                requestIdentifyContact.MediaType = mediaType;

            DateTime? resultTime = null;
            if (this.logContactResquest.IsDebugEnabled)
            {
                resultTime = DateTime.Now;
            }

            var resultevent = ucsProtocol.Request(requestIdentifyContact);

            // 4: handle response to request, synchronous mode
            AbstractMessage eventAnswered = null;

            try
            {
                this.LogContactResquest("RequestIdentifyContact(syn)", resultTime, resultevent);

                // A null result from the blocking request is reported as a timeout, with
                // ErrorMessage set to "Timeout".
                if(resultevent == null)
                {
                    log.Error("LookupOrCreate Timeout");

                    contactHandlingResponse.IsError = true;
                    contactHandlingResponse.ErrorMessage = "Timeout";
                    contactHandlingResponse.IsFinished = true;

                    return contactHandlingResponse;
                }

                eventAnswered = resultevent as AbstractMessage;

                var eventError = eventAnswered as EventError;
                // After an EventError the code does not return at once. The cast to
                // EventIdentifyContact below then gives null, so the response is returned with its
                // error fields filled in.
                if (eventError != null)
                {
                    log.ErrorFormat("LookupOrCreate error:{0}", eventError.FaultString);

                    if (contactHandlingResponse != null)
                    {
                        contactHandlingResponse.IsError = true;
                        contactHandlingResponse.ErrorMessage = errorMessageToDisplay(eventError);
                        contactHandlingResponse.IsFinished = true;
                    }
                    eventError = null;
                    eventAnswered = null;
                }

                var eventIdentifyContact = resultevent as EventIdentifyContact;
                if (eventIdentifyContact != null)
                {
                    log.InfoFormat("LookupOrCreate event ReferenceID={0} NumberOfContactsFound:'{1}' ContactCreated:'{2}'", eventIdentifyContact.ReferenceId, eventIdentifyContact.NumberOfContactsFound, eventIdentifyContact.ContactCreated);
                    if (contactHandlingResponse != null)
                    {
                        // Each id in ContactIdList becomes a summary contact with only its Id set.
                        // The contact is added before its Id is set, which is fine because the
                        // list holds the same object.
                        if (eventIdentifyContact.ContactIdList != null)
                        {
                            foreach (string id in eventIdentifyContact.ContactIdList)
                            {
                                var contact = container.Resolve<IIWContact>();
                                contactHandlingResponse.Contact.Add(contact);
                                contact.Id = id;
                                contact.isSummary = true;
                            }
                        }

                        // The single ContactId is used only when the id list produced no contacts,
                        // so the same contact is not added twice. For example, an empty list and
                        // ContactId "x" give one contact, "x".
                        if (contactHandlingResponse.Contact.Count == 0)
                        {
                            if (!string.IsNullOrEmpty(eventIdentifyContact.ContactId))
                            {
                                var contact = container.Resolve<IIWContact>();
                                contactHandlingResponse.Contact.Add(contact);
                                contact.Id = eventIdentifyContact.ContactId;
                                contact.isSummary = true;
                            }
                        }

                        // IsFinished is set only on this branch. A reply that is neither an error
                        // nor an EventIdentifyContact returns a response that is not finished.
                        contactHandlingResponse.IsFinished = true;
                    }
                    else
                    {
                        log.Error("No contactId returned");
                    }
                    log.Debug("attributes : " + eventIdentifyContact.ToString());
                }
                return contactHandlingResponse;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("LookupOrCreate error while handling request result {0}", ex);
                return null;
            }
        }

        #region Create Contact

        /// <summary>
        /// Inserts a new contact built from the given attributes. It returns true after an
        /// EventInsert and false on a null response object, no connection, a server error or an
        /// exception.
        /// </summary>
        public bool CreateContact(AttributesList contactAttributes, IContactHandlingResponse contactHandlingResponse)
        {
            log.Info("CreateContact");
            if (contactHandlingResponse == null)
            {
                log.Info("CreateContact : Empty contactHandlingResponse, no create contact !");
                return false;
            }

            var errorMessage = "";
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("CreateContact not connected to UCS");
                if (contactHandlingResponse != null)
                {
                    contactHandlingResponse.ErrorMessage = errorMessage;
                    contactHandlingResponse.isError = true;
                    contactHandlingResponse.isFinished = true;
                }
                return false;
            }

            // The tenant is the working tenant, the same as for the other requests in this class.
            var requestInsert = new RequestInsert
            {
                Attributes = contactAttributes,
                TenantId = (NullableInt)this.configurationService.WorkingTenant,
            };
          
            DateTime? resultTime = null;
            if (this.logContactResquest.IsDebugEnabled)
            {
                resultTime = DateTime.Now;
            }

            var resultevent = ucsProtocol.Request(requestInsert);

            AbstractMessage eventAnswered = null;
            try
            {
                this.LogContactResquest("RequestInsert(syn)", resultTime, resultevent);
                eventAnswered = resultevent as AbstractMessage;

                var eventError = eventAnswered as EventError;
                // On an EventError the caller's response is registered under the error's
                // ReferenceId before HandleError runs. This lets the shared error path find the
                // waiting response and complete it.
                if (eventError != null)
                {
                    var contactAsyncResponse = new ContactAsyncResponse();
                    contactAsyncResponse.requestStartTime = DateTime.Now;
                    contactAsyncResponse.asyncResponse = contactHandlingResponse;

                    // Keep request in waiting table.
                    requestResponseTable.Add(eventError.ReferenceId, contactAsyncResponse);

                    HandleError(eventError);
                    eventError = null;
                    eventAnswered = null;
                    return false;
                }

                var eventInsert = resultevent as EventInsert;
                if (eventInsert != null)
                {
                    log.InfoFormat("CreateContact event ReferenceID={0}", eventInsert.ReferenceId);

                    if (contactHandlingResponse != null)
                    {
                        // The caller's original contact object is kept, and the response gets a
                        // new summary contact that carries only the id from the server.
                        var iwContact = contactHandlingResponse.contact;

                        contactHandlingResponse.contact = container.Resolve<IIWContact>();
                        contactHandlingResponse.contact.Id = eventInsert.ContactId;
                        contactHandlingResponse.contact.isSummary = true;
                        contactHandlingResponse.isFinished = true;

                        // The original contact receives the new id and then goes to
                        // updateContactCache as a creation. If the response had no contact, this
                        // line throws, the exception is logged below and false is returned.
                        iwContact.Id = contactHandlingResponse.contact.Id;
                        updateContactCache(iwContact, CacheUpdateAction.Create);
                    }
                    else
                    {
                        log.Error("No ContactId returned");
                    }

                    log.Debug("resultEventInsert : " + eventInsert.ToString());
                }
                // This line is also reached when the reply is neither an error nor an EventInsert,
                // for example a null reply. In that case the response is left unfinished.
                return true;

            }
            catch (Exception ex)
            {
                log.ErrorFormat("CreateContact error while handling request result {0}", ex);
                return false;
            }
        }
        #endregion
        #region Update Contact

        /// <summary>
        /// Applies deletions, insertions and updates of a contact's attributes in one request. It
        /// returns false on a null response object, no connection, a server error or an exception,
        /// and true otherwise.
        /// </summary>
        public bool UpdateContact(string contactId, DeleteAttributesList deleteAttributes, AttributesList insertAttributes, AttributesList updateAttributes, IContactHandlingResponse contactHandlingResponse)
        {
            log.Info("UpdateContact");
            if (contactHandlingResponse == null)
            {
                log.Info("UpdateContact : Empty contactHandlingResponse, no update Contact !");
                return false;
            }

            // First, check connection to UCS if necessary
            var errorMessage = "";
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("UpdateContact not connected to UCS");
                if (contactHandlingResponse != null)
                {
                    contactHandlingResponse.ErrorMessage = errorMessage;
                    contactHandlingResponse.isError = true;
                    contactHandlingResponse.isFinished = true;
                }
                return false;
            }

            // Second, build request
            var requestUpdateAttributes = new RequestUpdateAttributes
            {
                TenantId = (NullableInt)this.configurationService.WorkingTenant,
                ContactId = contactId,
                DeleteAttributes = deleteAttributes,
                InsertAttributes = insertAttributes,
                UpdateAttributes = updateAttributes,
            };

            DateTime? resultTime = null;
            if (this.logContactResquest.IsDebugEnabled)
            {
                resultTime = DateTime.Now;
            }

            // The result is logged, then checked for an error before it is checked for
            // EventUpdateAttributes.
            var resultevent = ucsProtocol.Request(requestUpdateAttributes);
            // 4: handle response to request, synchronous mode
            AbstractMessage eventAnswered = null;
            try
            {
                this.LogContactResquest("RequestUpdateAttributes(syn)", resultTime, resultevent);

                eventAnswered = resultevent as AbstractMessage;

                var eventError = eventAnswered as EventError;
                // On error the response also receives the server's raw FaultString, in addition to
                // the translated display message.
                if (eventError != null)
                {
                    log.ErrorFormat("UpdateContact error:{0}", eventError.FaultString);
                    if (contactHandlingResponse != null)
                    {
                        contactHandlingResponse.isError = true;
                        contactHandlingResponse.ErrorMessage = errorMessageToDisplay(eventError);
                        contactHandlingResponse.isFinished = true;
                        contactHandlingResponse.FaultString = eventError.FaultString;
                    }
                    eventError = null;
                    eventAnswered = null;
                    return false;
                }

                var eventUpdateAttributes = resultevent as EventUpdateAttributes;
                if (eventUpdateAttributes != null)
                {
                    log.InfoFormat("UpdateContact event ReferenceID={0}", eventUpdateAttributes.ReferenceId);

                    if (contactHandlingResponse != null)
                    {
                        // The cache is updated with the contact object the caller placed on the
                        // response, not with data returned by the server.
                        IIWContact iwContact = contactHandlingResponse.contact;

                        contactHandlingResponse.isFinished = true;

                        updateContactCache(iwContact, CacheUpdateAction.Update);
                    }
                    else
                    {
                        log.Error("No ContactId returned");
                    }

                    log.Debug("resultEventUpdateAttributes : " + eventUpdateAttributes.ToString());
                }
                // As with CreateContact, a reply that is neither an error nor
                // EventUpdateAttributes still returns true and leaves the response unfinished.
                return true;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("UpdateContact error while handling request result {0}", ex);
                return false;
            }
        }
        #endregion
        #region Delete Contact

        /// <summary>
        /// Deletes the contact with the given id. On success the response carries a fresh summary
        /// contact, and the deletion is passed to updateContactCache.
        /// </summary>
        public bool DeleteContact(string contactId, IContactHandlingResponse contactHandlingResponse)
        {
            log.Info("DeleteContact");
            if (contactHandlingResponse == null)
            {
                log.Info("DeleteContact : Empty contactHandlingResponse, no delete contact !");
                return false;
            }
            // First, check connection to UCS if necessary
            var errorMessage = "";
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("DeleteContact not connected to UCS");
                contactHandlingResponse.ErrorMessage = errorMessage;
                contactHandlingResponse.isError = true;
                contactHandlingResponse.isFinished = true;
                return false;
            }

            // ContactId is the only field set on the delete request.
            var requestDelete = new RequestDelete();

            DateTime? resultTime = null;
            if (this.logContactResquest.IsDebugEnabled)
            {
                resultTime = DateTime.Now;
            }
            // Second, build request
            requestDelete.ContactId = contactId;

            // This is a blocking call. Its reply is checked for an error first, then for
            // EventDelete.
            var resultevent = ucsProtocol.Request(requestDelete);

            // 4: handle response to request, synchronous mode
            AbstractMessage eventAnswered = null;
            try
            {
                this.LogContactResquest("RequestDelete(syn)", resultTime, resultevent);

                eventAnswered = resultevent as AbstractMessage;

                var eventError = eventAnswered as EventError;
                // The error branch fills the response directly. Unlike CreateContact, it does not
                // register the response in requestResponseTable.
                if (eventError != null)
                {
                    contactHandlingResponse.isError = true;
                    contactHandlingResponse.ErrorMessage = errorMessageToDisplay(eventError);
                    log.ErrorFormat("DeleteContact error:{0}", eventError.FaultString);
                    contactHandlingResponse.isFinished = true;
                    eventError = null;
                    eventAnswered = null;
                    return false;
                }

                var eventDelete = resultevent as EventDelete;
                if (eventDelete != null)
                {
                    log.InfoFormat("DeleteContact event ReferenceID={0}", eventDelete.ReferenceId);

                    if (contactHandlingResponse != null)
                    {
                        // The response gets a new summary contact with no Id. A separate contact
                        // that carries only the deleted id drives removal from the cache.
                        contactHandlingResponse.contact = container.Resolve<IIWContact>();
                        contactHandlingResponse.contact.isSummary = true;
                        contactHandlingResponse.isFinished = true;

                        var iwContact = container.Resolve<IIWContact>();
                        iwContact.Id = contactId;
                        updateContactCache(iwContact, CacheUpdateAction.Delete);
                    }
                    else
                    {
                        log.Error("No ContactId returned");
                        contactHandlingResponse.isError = true;
                        contactHandlingResponse.ErrorMessage = "No ContactId returned";
                        contactHandlingResponse.isFinished = true;
                    }
                    log.Debug("resultEventDelete : " + eventDelete.ToString());
                }
                // A reply that is neither an error nor EventDelete, such as a null reply, still
                // returns true and leaves the response unfinished.
                return true;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("DeleteContact error while handling request result {0}", ex);
                return false;
            }
        }

        #endregion

        #endregion
    }
}
