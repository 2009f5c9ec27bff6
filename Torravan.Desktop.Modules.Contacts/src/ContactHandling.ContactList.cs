/*
 * Backs the contact directory's entry points with paging, a per-caller cache and asynchronous or
 * blocking requests to the contact server over ucsProtocol. Both list methods first try to serve
 * the requested page from a ContactRequestCache kept in contactCacheTable under the response's
 * callerId. On a miss they check the connection and build a RequestContactListGet sized to cover
 * the pages up to the current one plus extra cache pages. They then send it with BeginRequest and
 * file a ContactAsyncResponse in requestResponseTable under the request's ReferenceId. The
 * single-contact search and attribute methods follow the same send-and-register pattern, while the
 * synchronous attribute method blocks on Request and copies the reply into the contact itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols;

using Microsoft.Practices.Unity;

using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.Search;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Tomers.WPF.Localization;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Protocols.Internal.Custom;



namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// This class is the entry points into the Contact Handling. These entry points are asynchronous queries. To handle
    /// the response use the passed parameter of blocking type IContactHandlingResponse and IContactRequestResponse
    /// </summary>
    internal partial class ContactHandling : IContactHandling, IContactRequests, INotifyPropertyChanged
    {
        #region PublicEntrypoint
        /// <summary>
        /// Launch the request for GetContactList if there is a secured connection to the UCS.
        ///
        /// </summary>
        /// <param name="sortCriteria">optional : 1 attribute key to sorts</param>
        /// <param name="sortAscending">optional : false if the sort direction is descending</param>
        /// <param name="searchCriteria">search string</param>
        /// <param name="attributesToSearch">Attributes to use for search</param>
        /// <param name="attributesToReturn">Attributes that we are interested in for response</param>
        /// <param name="contactRequestResponse">Blocking collection to return response</param>
        public bool GetContactList(
            string sortCriteria,
            bool sortAscending,
            string searchCriteria,
            string[] attributesToSearch,
            string[] attributesToReturn,
            IContactRequestResponse contactRequestResponse)
        {
            log.Info("GetContactList");
            // A null response object gives no place to report an error, so the method just returns
            // false and nothing is logged as an error or cached.
            if (contactRequestResponse == null)
            {
                log.Info("GetContactList : Empty contactRequestResponse, no search !");
                return false;
            }

            // The input checks set a translated ErrorMessage but leave isError and isFinished
            // untouched, so the caller learns of the failure only through the false return value.
            if (attributesToSearch.Count() == 0)
            {
                log.Error("empty list of attributes to search");
                contactRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToSearch", "String");
                return false;
            }

            if (attributesToReturn.Count() == 0)
            {
                log.Error("empty list of attributes to return");
                contactRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToReturn", "String");
                return false;
            }

            // The original string is kept only so the debug log can show the before and after text
            // when CurateSearchCriteria, which rewrites its argument by ref using the excluded
            // characters from the options, has changed it.
            var tmpSearch = searchCriteria;
            ContactSearch.CurateSearchCriteria(ref searchCriteria, ContactsOptions.Default.ContactDirectorySearchExcludedChar);
            if (log.IsDebugEnabled && searchCriteria != tmpSearch)
            {
                log.DebugFormat("Search criteria '{0}' has been curated into '{1}'", tmpSearch, searchCriteria);
            }


            // pageNumber is 1-based and endRow is inclusive: for pageNumber 3 and pageMaxSize 20,
            // startRow is 40 and endRow is 59.
            int startRow = (contactRequestResponse.pageNumber - 1) * contactRequestResponse.pageMaxSize;
            int endRow = startRow + contactRequestResponse.pageMaxSize - 1;

            // The cache table returns untyped values, hence the cast; a caller with no entry, or
            // with an entry that is null, ends up with a fresh ContactRequestCache.
            ContactRequestCache contactRequestCache = null;
            if (contactCacheTable.Contains(contactRequestResponse.callerId))
            {
                contactRequestCache = (ContactRequestCache)contactCacheTable[contactRequestResponse.callerId];
            }
            if (contactRequestCache == null)
            {
                contactRequestCache = new ContactRequestCache();
                // A key stored with a null value is removed first so that the following Add finds
                // no existing key for this callerId.
                if (contactCacheTable.Contains(contactRequestResponse.callerId))
                {
                    contactCacheTable.Remove(contactRequestResponse.callerId);
                }
                contactCacheTable.Add(contactRequestResponse.callerId, contactRequestCache);
            }
            // The cache's start time is refreshed on every call, including calls that are answered
            // from the cache without contacting the server.
            contactRequestCache.requestStartTime = DateTime.Now;
            if (contactRequestCache.obsCollContactCache == null)
            {
                contactRequestCache.obsCollContactCache = new ObservableCollection<IIWContact>();
            }

            // This is a cache hit as soon as the cache holds at least the first row of the page.
            // Example: with 50 cached rows and page 3 of size 20, rows 40 to 49 are copied and
            // pageSize = min(50, 60) - 40 = 10. hasNext is then false unless the cache itself is
            // flagged hasNext, since 50 is not greater than 60.
            if (contactRequestCache.obsCollContactCache.Count > startRow)
            {
                // The caller's collection is cleared before filling so it holds only this page,
                // and the loop stops at whichever comes first, endRow or the end of the cache.
                contactRequestResponse.observableCollectionContactDirectory.Clear();

                for (int i = startRow; (i <= endRow) && (i < contactRequestCache.obsCollContactCache.Count); ++i)
                {
                    contactRequestResponse.observableCollectionContactDirectory.Add(contactRequestCache.obsCollContactCache[i]);
                }
                contactRequestResponse.pageSize = (int)(Math.Min(contactRequestCache.obsCollContactCache.Count, (endRow + 1)) - startRow);
                contactRequestResponse.hasNext = contactRequestCache.hasNext || contactRequestCache.obsCollContactCache.Count > endRow + 1;
                // A cache hit completes synchronously: isFinished is set here and no request is
                // sent to the server.
                contactRequestResponse.isFinished = true;
                return true;
            }


            string faultstring;
            // The connection is checked only on a cache miss; on failure the fault string becomes
            // the ErrorMessage and the response is marked finished with isError so a waiting
            // caller is released.
            if (!CheckConnectionToUCS(ucsProtocol, out faultstring))
            {
                // No more connection to UCS, No response
                log.Error("GetContactList not connected to UCS");
                contactRequestResponse.ErrorMessage = faultstring;
                contactRequestResponse.isError = true;
                contactRequestResponse.isFinished = true;
                return false;
            }

            RequestContactListGet request = new RequestContactListGet();
            request.TenantId = configurationService.WorkingTenant;
            // The server is asked for every row from the first one through the current page, plus
            // NbPageInCache - 1 further pages. Example: pageMaxSize 20, pageNumber 3 and
            // NbPageInCache 2 gives 60 + 20 = 80 rows, enough to cover pages 1 to 4.
            request.PageMaxSize = contactRequestResponse.pageMaxSize * contactRequestResponse.pageNumber +
                contactRequestResponse.pageMaxSize * (ContactsOptions.Default.NbPageInCache - 1);
            // The same ContactCount flag is sent in the request and copied into the response's
            // isTotalCountAvailable.
            request.ContactCount = ContactCount;
            contactRequestResponse.isTotalCountAvailable = ContactCount;

            request.Restricted = Restricted;

            // Build the query string
            if (searchCriteria != null && attributesToSearch != null)
            {
                // Prepare a list of search criteria
                List<IContactsearchCriteria> basicTextSearchCriterion = new List<IContactsearchCriteria>();
                // Each attribute gets its own Like criterion combined with Or, so a contact
                // matches if any one of the listed attributes matches. A trailing '*' is added
                // unless already present: "smi" becomes "smi*", while "smi*" stays unchanged.
                foreach (string att in attributesToSearch)
                {
                    ContactsearchCriteria sc = new ContactsearchCriteria();
                    sc.field = att;
                    StringBuilder tmp = new StringBuilder(searchCriteria);
                    if (!searchCriteria.EndsWith("*"))
                    {
                        tmp.Append("*");
                    }
                    sc.value = tmp.ToString();
                    sc.criterion = SearchCriteriaOperators.Like;
                    sc.combine = SearchCriteriaCombine.Or;

                    basicTextSearchCriterion.Add(sc);
                }

                // The basic search passes its generated criteria to the search helper with false,
                // while GetContactListAdvanced passes the caller's criteria with true.
                request.SearchCriteria = this.searchHelper.GetSearchCriteria(basicTextSearchCriterion, false);
            }

            //build the sort criteria
            if (sortCriteria != null)
            {
                // Only one sort key is supported; it is placed at SortIndex 0 and its direction
                // comes from sortAscending.
                SortCriteriaCollection listCriteria = new SortCriteriaCollection();
                SortCriteria sort = new SortCriteria();
                sort.AttrName = sortCriteria;
                if (sortAscending)
                {
                    sort.SortOperator = Torravan.Platform.Contacts.Protocols.ContactServer.SortMode.Ascending;
                }
                else
                {
                    sort.SortOperator = Torravan.Platform.Contacts.Protocols.ContactServer.SortMode.Descending;
                }
                sort.SortIndex = 0;

                listCriteria.Add(sort);

                request.SortCriteria = listCriteria;
            }

            // set the attribute list
            StringList attributesList = null;
            if (attributesToReturn != null)
            {
                // The caller's attribute names are copied into the protocol's StringList before
                // MergeId is appended, so MergeId is requested even when the caller did not list
                // it.
                StringList requestedAttributes = new StringList();
                foreach (string attribute in attributesToReturn)
                {
                    requestedAttributes.Add(attribute);
                }
                // add Mergeid as an attribute to keep this one to merge
                requestedAttributes.Add("MergeId");

                request.AttributeList = requestedAttributes;
            }

            // The ContactAsyncResponse pairs the caller's response object with the time the
            // request was sent.
            ContactAsyncResponse cr = new ContactAsyncResponse();
            cr.requestStartTime = DateTime.Now;
            cr.asyncResponse = contactRequestResponse;


            // request the list of contact
            IAsyncResult result = this.ucsProtocol.BeginRequest(request, new AsyncCallback(Handler.HandleContactListGet), attributesList);
            // ReferenceId is read from the request after BeginRequest and used both to tag the
            // caller's response and as the key under which the pairing is stored in
            // requestResponseTable.
            contactRequestResponse.referenceId = request.ReferenceId;
            requestResponseTable.Add(contactRequestResponse.referenceId, cr);
            log.InfoFormat("GetContactList request ReferenceID={0} handle={1}", contactRequestResponse.referenceId, result.AsyncWaitHandle);
            return true;
        }


        /// <summary>
        /// Launch the request for GetContactList if there is a secured connection to the UCS.
        /// 
        /// </summary>
        /// <param name="sortCriteria">optional : 1 attribute key to sort</param>
        /// <param name="sortAscending">optional : false if the sort direction is descending</param>
        /// <param name="advancedSearchCriteria">Advanced search criteria</param>
        /// <param name="attributesToReturn">Attributes that we are interested in for response</param>
        /// <param name="contactRequestResponse">Blocking collection to return response</param>
        public bool GetContactListAdvanced(
            string sortCriteria,
            bool sortAscending,
            List<IContactsearchCriteria> advancedSearchCriteria,
            string[] attributesToReturn,
            IContactRequestResponse contactRequestResponse)
        {
            log.Info("GetContactListAdvanced");
            if (contactRequestResponse == null)
            {
                log.Info("GetContactListAdvanced: Empty contactRequestResponse, no search !");
                return false;
            }

            // Same validation as the basic search, except that the advanced criteria list itself
            // must be non-empty; no search text is curated here because none is passed.
            if (advancedSearchCriteria.Count() == 0)
            {
                log.Error("empty list of attributes to search");
                contactRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToSearch", "String");
                return false;
            }

            if (attributesToReturn.Count() == 0)
            {
                log.Error("empty list of attributes to return");
                contactRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToReturn", "String");
                return false;
            }



            // Paging and cache lookup work exactly as in GetContactList: startRow and endRow are
            // derived from the 1-based page number, and a cache that already reaches startRow is
            // served directly.
            int startRow = (contactRequestResponse.pageNumber - 1) * contactRequestResponse.pageMaxSize;
            int endRow = startRow + contactRequestResponse.pageMaxSize - 1;

            ContactRequestCache contactRequestCache = null;
            if (contactCacheTable.Contains(contactRequestResponse.callerId))
            {
                contactRequestCache = (ContactRequestCache)contactCacheTable[contactRequestResponse.callerId];
            }
            // When no cache is found for the caller, a new one is created and added under the
            // caller's id.
            if (contactRequestCache == null)
            {
                contactRequestCache = new ContactRequestCache();
                contactCacheTable.Add(contactRequestResponse.callerId, contactRequestCache);
            }
            contactRequestCache.requestStartTime = DateTime.Now;
            if (contactRequestCache.obsCollContactCache == null)
            {
                contactRequestCache.obsCollContactCache = new ObservableCollection<IIWContact>();
            }

            // On a hit the page is copied from the cache, pageSize and hasNext are computed as in
            // the basic search, and the call returns without contacting the server.
            if (contactRequestCache.obsCollContactCache.Count > startRow)
            {
                contactRequestResponse.observableCollectionContactDirectory.Clear();

                for (int i = startRow; (i <= endRow) && (i < contactRequestCache.obsCollContactCache.Count); ++i)
                {
                    contactRequestResponse.observableCollectionContactDirectory.Add(contactRequestCache.obsCollContactCache[i]);
                }
                contactRequestResponse.pageSize = (int)(Math.Min(contactRequestCache.obsCollContactCache.Count, (endRow + 1)) - startRow);
                contactRequestResponse.hasNext = contactRequestCache.hasNext || contactRequestCache.obsCollContactCache.Count > endRow + 1;
                contactRequestResponse.isFinished = true;
                return true;
            }


            string faultstring;
            if (!CheckConnectionToUCS(ucsProtocol, out faultstring))
            {
                // No more connection to UCS, No response
                log.Error("GetContactList not connected to UCS");
                contactRequestResponse.ErrorMessage = faultstring;
                contactRequestResponse.isError = true;
                contactRequestResponse.isFinished = true;
                return false;
            }

            RequestContactListGet request = new RequestContactListGet();
            request.TenantId = configurationService.WorkingTenant;
            // The row count requested covers the pages from the first through the current one,
            // plus NbPageInCache - 1 further pages, as in the basic search.
            request.PageMaxSize = contactRequestResponse.pageMaxSize * contactRequestResponse.pageNumber +
                contactRequestResponse.pageMaxSize * (ContactsOptions.Default.NbPageInCache - 1);
            request.ContactCount = ContactCount;
            contactRequestResponse.isTotalCountAvailable = ContactCount;
            request.Restricted = Restricted;


            // Build the query string
            if (advancedSearchCriteria != null)
            {
                // Adding advance search criteria on query string

                request.SearchCriteria = this.searchHelper.GetSearchCriteria(advancedSearchCriteria, true);
            }


            //build the sort criteria if received
            if (sortCriteria != null)
            {
                // A single sort key in the requested direction, as in the basic search.
                SortCriteriaCollection listCriteria = new SortCriteriaCollection();
                SortCriteria sort = new SortCriteria();
                sort.AttrName = sortCriteria;
                sort.SortIndex = 0;
                if (sortAscending)
                {
                    sort.SortOperator = Torravan.Platform.Contacts.Protocols.ContactServer.SortMode.Ascending;
                }
                else
                {
                    sort.SortOperator = Torravan.Platform.Contacts.Protocols.ContactServer.SortMode.Descending;
                }
                sort.SortIndex = 0;

                listCriteria.Add(sort);

                request.SortCriteria = listCriteria;
            }

            // set the attribute list
            StringList attributesList = null;
            if (attributesToReturn != null)
            {
                // MergeId is appended after the caller's attributes here too.
                StringList requestedAttributes = new StringList();
                foreach (string attribute in attributesToReturn)
                {
                    requestedAttributes.Add(attribute);
                }
                // add Mergeid as an attribute to keep this one to merge
                requestedAttributes.Add("MergeId");

                request.AttributeList = requestedAttributes;
            }

            ContactAsyncResponse cr = new ContactAsyncResponse();
            cr.requestStartTime = DateTime.Now;
            cr.asyncResponse = contactRequestResponse;


            // request the list of contact
            IAsyncResult result = this.ucsProtocol.BeginRequest(request, new AsyncCallback(Handler.HandleContactListGet), attributesList);
            // The request is registered in requestResponseTable under its ReferenceId after
            // sending, as in the basic search.
            contactRequestResponse.referenceId = request.ReferenceId;
            requestResponseTable.Add(contactRequestResponse.referenceId, cr);
            log.InfoFormat("GetContactList request ReferenceID={0} handle={1}", contactRequestResponse.referenceId, result.AsyncWaitHandle);
            return true;
        }


        /// <summary>
        /// Release cache for one cache  
        /// </summary>
        /// <param name="contactRequestResponse">Blocking collection to return response</param>
        public bool GetContactListReleaseCache(IContactRequestResponse contactRequestResponse)
        {
            log.Info("GetContactListReleaseCache");
            if (contactRequestResponse == null)
            {
                log.Info("GetContactListReleaseCache : Empty contactRequestResponse, no search !");
                return false;
            }


            // Releasing empties the cached collection before dropping the table entry. The next
            // list request for this callerId therefore starts with an empty cache and goes back to
            // the server.
            if (contactCacheTable.Contains(contactRequestResponse.callerId))
            {
                ContactRequestCache contactRequestCache = (ContactRequestCache)contactCacheTable[contactRequestResponse.callerId];
                if (contactRequestCache != null && contactRequestCache.obsCollContactCache != null)
                {
                    contactRequestCache.obsCollContactCache.Clear();
                }

                contactCacheTable.Remove(contactRequestResponse.callerId);
            }
            // The caller's displayed page is also cleared, and the response is marked finished
            // even when no cache existed for this caller.
            if (contactRequestResponse.observableCollectionContactDirectory != null)
            {
                contactRequestResponse.observableCollectionContactDirectory.Clear();
            }

            contactRequestResponse.isFinished = true;
            log.Info("GetContactListReleaseCache done");
            return true;
        }

        /// <summary>
        /// Retrieve a summary of the contact object
        /// </summary>
        /// <param name="contactId">Contact Id</param>
        public IIWContact GetDisplayContact(string contactId)
        {
            // No server request is made: a new contact is resolved from the container with only
            // its Id set and isSummary set to true; its attributes are filled only by a later
            // attribute request.
            IIWContact contact = container.Resolve<IIWContact>();
            contact.Id = contactId;
            contact.isSummary = true;
            return contact;
        }


        /// <summary>
        /// Search for one contact and update the values
        /// </summary>
        /// <param name="contactHandlingResponse">Blocking collection to return response</param>
        public bool SearchForOneContactToUpdate(IContactHandlingResponse contactHandlingResponse)
        {
            log.Info("SearchForOneContactToUpdate");
            // The search needs a contact with a non-empty Id, because that Id is the only input to
            // the query built below.
            if (contactHandlingResponse == null || contactHandlingResponse.contact == null || string.IsNullOrEmpty(contactHandlingResponse.contact.Id))
            {
                log.Info("SearchForOneContactToUpdate : Empty contactHandlingResponse, no search !");
                return false;
            }
            string faultstring;
            if (!CheckConnectionToUCS(ucsProtocol, out faultstring))
            {
                // No more connection to UCS, No response
                log.Error("SearchForOneContactToUpdate not connected to UCS");
                contactHandlingResponse.ErrorMessage = faultstring;
                contactHandlingResponse.isError = true;
                contactHandlingResponse.isFinished = true;
                return false;
            }


            RequestSearch request = new RequestSearch();
            // The search is limited to one result on the "contact" index, with the query text
            // built by the search helper from the contact id.
            request.MaxResults = 1;
            request.IndexName = "contact";
            request.Query = searchHelper.GetSearchForOneContactQuery(contactHandlingResponse.contact.Id);

            ContactAsyncResponse response = new ContactAsyncResponse();
            response.requestStartTime = DateTime.Now;
            response.asyncResponse = contactHandlingResponse;

            // No async state is passed here; the caller's response is found again only through
            // requestResponseTable under the request's ReferenceId.
            IAsyncResult result = this.ucsProtocol.BeginRequest(request, new AsyncCallback(Handler.HandleSearchForOneContactToUpdate), null);
            requestResponseTable.Add(request.ReferenceId, response);
            log.InfoFormat("SearchForOneContactToUpdate request ReferenceID={0} handle={1}", request.ReferenceId, result.AsyncWaitHandle);
            return true;
        }

        /// <summary>
        /// Peform a query to get the contact attributes
        /// </summary>
        /// <param name="attributesToReturn">List of attributes that we are interested in for the response</param>
        /// <param name="contactHandlingResponse">Blocking queue to return the response</param>
        public bool GetContactAttributes(string[] attributesToReturn, IContactHandlingResponse contactHandlingResponse)
        {
            log.Info("GetContactAttributes");
            if (contactHandlingResponse == null)
            {
                log.Info("GetContactAttributes : Empty contactHandlingResponse, no search !");
                return false;
            }

            // Unlike the list methods, an empty attribute list here also sets isError and
            // isFinished, so a waiting caller is released.
            if (attributesToReturn.Count() == 0)
            {
                log.Error("empty list of attributes to return");
                contactHandlingResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToReturn", "String");
                contactHandlingResponse.isError = true;
                contactHandlingResponse.isFinished = true;
                return false;
            }
            string faultstring;
            if (!CheckConnectionToUCS(ucsProtocol, out faultstring))
            {
                // No more connection to UCS, No response
                log.Error("GetContactAttributes not connected to UCS");
                contactHandlingResponse.ErrorMessage = faultstring;
                contactHandlingResponse.isError = true;
                contactHandlingResponse.isFinished = true;
                return false;
            }

            RequestGetAttributes request = new RequestGetAttributes();
            // The target contact is the one already held by the response, identified only by its
            // Id.
            request.ContactId = contactHandlingResponse.contact.Id;


            // set the attribute list
            StringList attributesList = null;
            // Only the caller's attributes are requested here; MergeId is not added, unlike in the
            // list requests.
            if (attributesToReturn != null)
            {
                StringList requestedAttributes = new StringList();
                foreach (string attribute in attributesToReturn)
                {
                    requestedAttributes.Add(attribute);
                }
                request.AttributeList = requestedAttributes;
            }
            ContactAsyncResponse response = new ContactAsyncResponse();
            response.requestStartTime = DateTime.Now;
            response.asyncResponse = contactHandlingResponse;

            // The reply is handled by HandleContactAttributes, with the pairing stored under the
            // ReferenceId as in the other asynchronous requests.
            IAsyncResult result = this.ucsProtocol.BeginRequest(request, new AsyncCallback(Handler.HandleContactAttributes), attributesList);
            requestResponseTable.Add(request.ReferenceId, response);
            log.InfoFormat("GetContactAttributes request ReferenceID={0} handle={1}", request.ReferenceId, result.AsyncWaitHandle);
            return true;
        }


        

        /// <summary>
        /// Peform a query to get the contact attributes
        /// </summary>
        /// <param name="attributesToReturn">List of attributes that we are interested in for the response</param>
        /// <param name="contactHandlingResponse">Blocking queue to return the response</param>
        public bool GetContactAttributesSynchronous(string[] attributesToReturn,
                                                    IContactHandlingResponse contactHandlingResponse)
        {
            log.Info("GetContactAttributesSynchronous");
            if (contactHandlingResponse == null)
            {
                log.Info("GetContactAttributesSynchronous : Empty contactHandlingResponse, no search !");
                return false;
            }

            // The checks match GetContactAttributes; each failure marks the response finished with
            // isError before returning false.
            if (attributesToReturn.Count() == 0)
            {
                log.Error("empty list of attributes to return");
                contactHandlingResponse.ErrorMessage =
                    LanguageDictionary.Current.Translate<string>(
                        "Contacts.ContactHandling.EmptyAttributesToReturn", "String");
                contactHandlingResponse.isError = true;
                contactHandlingResponse.isFinished = true;
                return false;
            }
            string faultstring;
            if (!CheckConnectionToUCS(ucsProtocol, out faultstring))
            {
                // No more connection to UCS, No response
                log.Error("GetContactAttributesSynchronous not connected to UCS");
                contactHandlingResponse.ErrorMessage = faultstring;
                contactHandlingResponse.isError = true;
                contactHandlingResponse.isFinished = true;
                return false;
            }

            RequestGetAttributes request = new RequestGetAttributes();
            request.ContactId = contactHandlingResponse.contact.Id;

            // set the attribute list
            if (attributesToReturn != null)
            {
                StringList attributesList = new StringList();
                foreach (string attribute in attributesToReturn)
                {
                    attributesList.Add(attribute);
                }
                request.AttributeList = attributesList;
            }
            // The start time is captured only when debug logging for contact requests is on;
            // otherwise LogContactResquest receives null.
            DateTime? requestStart = null;
            if (logContactResquest.IsDebugEnabled)
            {
                requestStart = DateTime.Now;
            }

            // Request blocks until the server answers. A null result, or a reply that is not an
            // IMessage, is reported as "Timeout" with an empty FaultString, and that text is not
            // translated.
            IMessage aMessage = this.ucsProtocol.Request(request) as IMessage;
            LogContactResquest("RequestGetAttributes(syn)", requestStart, aMessage);
            if (aMessage == null)
            {
                
                contactHandlingResponse.isError = true;
                contactHandlingResponse.ErrorMessage = "Timeout";
                contactHandlingResponse.FaultString = "";
                if (log.IsErrorEnabled)
                {
                    log.Error("GetContactAttributesSynchronous return null");
                }
                contactHandlingResponse.isFinished = true;
                return false;
            }

            // Sanitize the possible responses
            AbstractMessage evt=null;
            try
            {
                // The reply is then classified by its type: an EventError becomes an error result,
                // and an EventGetAttributes is copied into the contact.
                evt = aMessage as AbstractMessage;
                


                // Test if one event error was raise
                EventError eventError = evt as EventError;
                // For a server error the display text comes from errorMessageToDisplay while the
                // raw FaultString is kept separately on the response.
                if (eventError != null)
                {
                    contactHandlingResponse.isError = true;
                    contactHandlingResponse.ErrorMessage = errorMessageToDisplay(eventError);
                    contactHandlingResponse.FaultString = eventError.FaultString;
                    log.ErrorFormat("GetContactAttributesSynchronous error:{0}", eventError.FaultString);
                    contactHandlingResponse.isFinished = true;
                    eventError = null;
                    evt = null;
                    return false;
                }

                EventGetAttributes eventGetAttributes = evt as EventGetAttributes;
                if (eventGetAttributes != null)
                {
                    int? referenceId = eventGetAttributes.ReferenceId;
                    log.InfoFormat("HandleContactAttributes event ReferenceID={0}", referenceId);

                    // Existing contact data is cleared first, so attributes absent from this reply
                    // do not survive from an earlier load.
                    contactHandlingResponse.contact.ClearDataContact();
                    if (eventGetAttributes.Attributes != null)
                    {
                        // One IContactAttributes instance is resolved per reply and used to look
                        // up display names for every value's description.
                        IContactAttributes contactAttributes = container.Resolve<IContactAttributes>();
                        foreach (AttributesHeader header in eventGetAttributes.Attributes)
                        {
                            log.Debug("attribute Name : " + header.AttrName);

                            // contactInfos is indexed by AttrIndex, and index 0 holds the primary
                            // value. Example: if indices arrive as 2 then 0, the list is first
                            // padded with empty resolved entries up to three items and [2] is set;
                            // the primary then replaces slot [0]. If 0 arrives first, it is
                            // inserted into the empty list.
                            List<IContactAttributeInfo> contactInfos = new List<IContactAttributeInfo>();
                            {
                                foreach (AttributesInfo attributesinfo in header.AttributesInfoList)
                                {
                                    log.Debug("AddDataContact attributesInfo : " + attributesinfo);

                                    IContactAttributeInfo contactInfo = container.Resolve<IContactAttributeInfo>();
                                    contactInfo.Value = attributesinfo.AttrValue;
                                    contactInfo.Id = attributesinfo.AttrId;
                                    contactInfo.Description = attributesinfo.Description;
                                    contactInfo.DisplayNameOfDescription =
                                        contactAttributes.GetDisplayNameOfDescription(header.AttrName,
                                                                                      attributesinfo.Description);
                                    // AttrIndex must have a value: a missing one throws here, and
                                    // the catch below turns that into a false return.
                                    contactInfo.IsPrimary = attributesinfo.AttrIndex.Value == 0;

                                    if (contactInfo.IsPrimary)
                                    {
                                        if (contactInfos.Count() == 0)
                                        {
                                            contactInfos.Insert(0, contactInfo);
                                        }
                                        else
                                        {
                                            contactInfos[attributesinfo.AttrIndex.Value] = contactInfo;
                                        }
                                    }
                                    else
                                    {
                                        // Placeholder entries are resolved from the container so
                                        // that every slot below the incoming index holds an object
                                        // before the indexed assignment.
                                        while (contactInfos.Count() <= attributesinfo.AttrIndex.Value)
                                        {
                                            contactInfos.Add(container.Resolve<IContactAttributeInfo>());
                                        }
                                        contactInfos[attributesinfo.AttrIndex.Value] = contactInfo;
                                    }
                                }
                                // Sort uses the element type's default comparison, so the final
                                // order of values, including any padding entries, comes from that
                                // comparison rather than from where each value was placed by
                                // AttrIndex.
                                contactInfos.Sort();

                                ObservableCollection<IContactAttributeInfo> obs = new ObservableCollection<IContactAttributeInfo>(contactInfos);
                                // Each attribute name gets its own observable collection of values
                                // on the contact.
                                contactHandlingResponse.contact.AddContactAttribute(header.AttrName, obs);
                            }
                        }

                        // IsUpdated is called once, after all attribute headers are added, and
                        // only when the reply carried attributes.
                        contactHandlingResponse.contact.IsUpdated();
                    }
                    // The contact is marked as fully loaded even when the reply had no attributes,
                    // since the old data was already cleared above.
                    contactHandlingResponse.contact.isSummary = false;
                    contactHandlingResponse.isFinished = true;
                    log.Debug("attributes : " + eventGetAttributes);
                }
            }
            catch (Exception e)
            {
                // Any exception while copying is logged and yields false; this path sets neither
                // isError nor isFinished on the response.
                log.ErrorFormat("HandleContactAttributes error while handling request result {0}", e);
                return false;
            }

            // True is also returned when the reply is neither an EventError nor an
            // EventGetAttributes, in which case the response and contact are left unchanged.
            return true;
        }
        #endregion PublicEntrypoint
    }
}
