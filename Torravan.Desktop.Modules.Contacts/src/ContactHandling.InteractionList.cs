/*
 * Serves two kinds of work against the UCS connection: a synchronous request that links an
 * interaction to a contact, and a paged interaction-history search that answers from a per-caller
 * cache when it can. AssignInteractionToContact sends its request, waits for the reply and reports
 * the outcome through the caller's IInteractionHandlingResponse. GetInteractionList first turns
 * the page number and page size into item bounds and serves that slice from the caller's grid or
 * tree cache. Only when the page lies past the cached items does it clear the cache and build a
 * filtered, sorted request for several pages at once. It sends that request asynchronously and
 * records the caller's response object in requestResponseTable under the request's ReferenceId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.Search;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts
{

    internal partial class ContactHandling : IContactHandling, IContactRequests, INotifyPropertyChanged
    {
        #region IWorkspace operations
        /// <summary>
        ///   Assign an interaction to a Contact into IW
        /// </summary>
        /// <param name="sContactId"></param>
        /// <param name="sInteractionId"></param>
        /// <param name="interactionHandlingResponse"></param>
        /// <returns>
        ///    true   : request sent
        ///    false  : no
        /// </returns>
        public bool AssignInteractionToContact(string sContactId, string sInteractionId, IInteractionHandlingResponse interactionHandlingResponse)
        {
            // Returns true only when the server replied without an EventError; every early exit
            // returns false, and except for the null-response case it first sets isError,
            // ErrorMessage and isFinished.
            log.Info("AssignInteractionToContact");
            // Without a response object there is nowhere to report errors or completion, so
            // nothing is sent.
            if (interactionHandlingResponse == null)
            {
                log.Info("AssignInteractionToContact : Empty interactionHandlingResponse, no assign interaction to contact !");
                return false;
            }

            string message = "";
            // CheckConnectionToUCS fills message with the text that is passed back as ErrorMessage
            // when the connection is down.
            if (!CheckConnectionToUCS(ucsProtocol, out message))
            {
                log.Error("AssignInteractionToContact not connected to UCS");
                interactionHandlingResponse.ErrorMessage = message;
                interactionHandlingResponse.isError = true;
                interactionHandlingResponse.isFinished = true; 
                return false;
            }

            RequestAssignInteractionToContact requestAssignInteractionToContact = new RequestAssignInteractionToContact();
            if (requestAssignInteractionToContact != null)
            {
                requestAssignInteractionToContact.ContactId = sContactId;
                requestAssignInteractionToContact.InteractionId = sInteractionId;
                // The tenant is always taken from the logged-in agent's configuration, not from
                // the caller.
                requestAssignInteractionToContact.TenantId = agent.ConfPerson.GetTenantDBID().Value;

                // The send time is captured only when request logging is at debug level; otherwise
                // null is passed to LogContactResquest.
                DateTime? timeRequestDidSent = null;
                if (logContactResquest.IsDebugEnabled)
                    timeRequestDidSent = DateTime.Now;

                // ucsProtocol.Request is the blocking call, so this method does not return until
                // the server replies or the call fails.
                IMessage message1 = ucsProtocol.Request(requestAssignInteractionToContact);
                Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessage messageProtocol = null;
                try
                {
                    LogContactResquest("RequestAssignInteractionToContact(syn)", timeRequestDidSent, message1);
                    messageProtocol = message1 as Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessage;
                    // An EventError reply marks the response as finished with a display message
                    // built by errorMessageToDisplay, and the method returns false.
                    EventError resultError = messageProtocol as EventError;
                    if (resultError != null)
                    {
                        interactionHandlingResponse.isError = true;
                        interactionHandlingResponse.ErrorMessage = errorMessageToDisplay(resultError);
                        log.ErrorFormat("AssignInteractionToContact error:{0}", resultError.FaultString);

                        interactionHandlingResponse.isFinished = true;
                        resultError = null;
                        messageProtocol = null;
                        return false;
                    }
                    // A reply that is neither EventError nor EventAssignInteractionToContact still
                    // reaches the return true below, but isFinished is not set in that case.
                    EventAssignInteractionToContact resultEventAssignInteractionToContact = message1 as EventAssignInteractionToContact;
                    if (resultEventAssignInteractionToContact != null)
                    {
                        int? referenceID = resultEventAssignInteractionToContact.ReferenceId;
                        log.InfoFormat("AssignInteractionToContact event ReferenceID={0}", referenceID);

                        if (interactionHandlingResponse != null)
                        {
                            interactionHandlingResponse.isFinished = true; 
                        }
                        else
                        {
                            log.Error("No contact assigned");
                            interactionHandlingResponse.isError = true;
                            interactionHandlingResponse.ErrorMessage = "No contact assigned";
                            interactionHandlingResponse.isFinished = true;
                        }
                        log.Debug("resultEventAssignInteractionToContact : " + resultEventAssignInteractionToContact.ToString());
                    }
                    // A return of true means the server accepted the request without an error
                    // reply.
                    return true;
                }
                catch (Exception exc)
                {
                    // An exception raised while the reply is handled returns false without setting
                    // isError or isFinished on the response.
                    log.ErrorFormat("AssignInteractionToContact error while handling request result {0}", exc);
                    return false;
                }
            }
            return false;
        }
        #endregion

        #region Directory
        /// <summary>
        /// Start Request Interaction List. Mutlithreads.
        /// </summary>
        /// <param name="PeriodTimeSearch">Date Current/Archive</param>
        /// <param name="historyContext">History context</param>
        /// <param name="searchFilter"></param>
        /// <param name="sortCriteria">Sort Criteria</param>
        /// <param name="sortAscending">Sort ascending</param>
        /// <param name="searchCriteria">Search Criteria</param>
        /// <param name="attributesToSearch">Attribute to search</param>
        /// <param name="attributesToReturn">Attributes to return</param> 
        /// <param name="interactionRequestResponse"></param>  
        /// <returns></returns>
        public bool GetInteractionList(eTimePeriod PeriodTimeSearch,
                                        IHistoryContext historyContext,
                                        IInteractionSearchFilter searchFilter,
                                        string sortCriteria,
                                        bool sortAscending,
                                        string searchCriteria,
                                        string[] attributesToSearch,
                                        string[] attributesToReturn,
                                        IInteractionRequestResponse interactionRequestResponse)
        {
            // Returns true when a page was served from the cache or an asynchronous request was
            // sent, and false only when the response object is missing or UCS is not connected; in
            // the asynchronous case the result arrives later through
            // Handler.HandleInteractionListGet.
            log.Info("GetInteractionList");
            if (interactionRequestResponse == null)
            {
                log.Info("GetInteractionList : Empty interactionRequestResponse, no get interaction from list !");
                return false;
            }

            // These checks record an error on the response but do not return, so the method goes
            // on to the cache lookup and the request.
            if (attributesToSearch == null)
            {
                log.Error("empty list of attributes to search");
                interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToSearch", "String");
                interactionRequestResponse.isError = true;
            }

            // No return attributes at all is treated the same as a null list.
            if (attributesToReturn == null || attributesToReturn.Count() == 0)
            {
                log.Error("empty list of attributes to return");
                interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToReturn", "String");
                interactionRequestResponse.isError = true;
            }

            // Page numbers start at 1 and both bounds are inclusive item indexes; pageNumber 3
            // with pageMaxSize 20 gives items 40 to 59.
            int iBoundInfIndex = (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize;
            int iBoundSupIndex = iBoundInfIndex + interactionRequestResponse.pageMaxSize - 1;

            InteractionRequestCache interactionCache = null;
            // Each callerId keeps its own cache, so several history views can page at the same
            // time without sharing items.
            if (interactionCacheTable.Contains(interactionRequestResponse.callerId))            
                interactionCache = (InteractionRequestCache)interactionCacheTable[interactionRequestResponse.callerId];

            // The cache entry is created the first time a caller asks and is reused by every later
            // call with the same callerId.
            if (interactionCache == null)
            {
                interactionCache = new InteractionRequestCache();
                interactionCacheTable.Add(interactionRequestResponse.callerId, interactionCache);
            }

            // The start time is reset on every call, including calls answered from the cache.
            interactionCache.requestStartTime = DateTime.Now;
            bool bInteractionInCache = false;

            // Check in cache // 
            if(interactionRequestResponse.historyDisplayMode == ModeListView.GridView)
            {
                // The cache is a hit whenever at least one item exists at or after the first index
                // of the page; a page with only some of its items cached is served short.
                if (interactionCache.obsCollGridInteractionCache == null)
                    interactionCache.obsCollGridInteractionCache = new ObservableCollection<IIWInteraction>();

                if (interactionCache.obsCollGridInteractionCache.Count > iBoundInfIndex)
                {
                    bInteractionInCache = true;                        
                    // The caller's existing collection is cleared and refilled, so anything bound
                    // to it sees the new page.
                    interactionRequestResponse.observableCollectionInteractionDirectory.Clear();

                    // The loop stops at the page end or at the cache end, whichever comes first;
                    // with 50 cached items and bounds 40 to 59 it copies items 40 to 49.
                    int iPageSize = iBoundInfIndex;
                    for (; iPageSize <= iBoundSupIndex && iPageSize < interactionCache.obsCollGridInteractionCache.Count; iPageSize++)
                        interactionRequestResponse.observableCollectionInteractionDirectory.Add(interactionCache.obsCollGridInteractionCache[iPageSize]);

                    // pageSize is the number of items actually copied, 10 in that example, not
                    // pageMaxSize.
                    interactionRequestResponse.pageSize = iPageSize - iBoundInfIndex;  

                    // A known server total decides whether more pages exist; with totalCount 120
                    // and an upper bound of 59, 120 > 60 gives hasNext true.
                    if(interactionCache.totalCount > 0)
                    {
                        interactionRequestResponse.hasNext = interactionCache.hasNext || (interactionCache.totalCount > iBoundSupIndex + 1);
                    }                        
                    else
                    {
                        // With no total from the server, only items already cached beyond this
                        // page, or the cached hasNext flag, can report a next page.
                        interactionRequestResponse.hasNext = interactionCache.hasNext || (interactionCache.obsCollGridInteractionCache.Count > iBoundSupIndex + 1);
                    }                        
                        
                    interactionRequestResponse.isFinished = true;
                    return true;
                }
            }          

            if(interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
            {
                if (interactionCache.TreeInteractionCache == null)
                    interactionCache.TreeInteractionCache = new SortableObservableCollection<IInteractionItemViewModel>();
                       
                // Tree mode applies the same bounds to top-level entries of the tree cache, so a
                // page holds up to pageMaxSize entries together with their children.
                if (interactionCache.TreeInteractionCache.Count > iBoundInfIndex)
                {
                    bInteractionInCache = true;                    
                    // Unlike grid mode, a new collection is assigned instead of refilling the
                    // existing one.
                    interactionRequestResponse.InteractionTree = new SortableObservableCollection<IInteractionItemViewModel>();

                    int iPageSize = iBoundInfIndex;
                    for (; iPageSize <= iBoundSupIndex && iPageSize < interactionCache.TreeInteractionCache.Count; iPageSize++)
                    {
                        if (interactionCache.TreeInteractionCache.Count <= iPageSize)
                            break;

                        IInteractionItemViewModel interactionItemsViewModels = interactionCache.TreeInteractionCache[iPageSize];
                        interactionRequestResponse.InteractionTree.Add(interactionItemsViewModels);
                    }

                    interactionRequestResponse.pageSize = iPageSize - iBoundInfIndex;

                    // hasNext follows the same rule as in grid mode, counting top-level tree
                    // entries.
                    if (interactionCache.totalCount > 0)
                    {
                        interactionRequestResponse.hasNext = interactionCache.hasNext || (interactionCache.totalCount > (iBoundSupIndex + 1));
                    }
                    else
                    {
                        interactionRequestResponse.hasNext = interactionCache.hasNext || (interactionCache.TreeInteractionCache.Count > iBoundSupIndex + 1);
                    }

                    interactionRequestResponse.isFinished = true;
                    return true;
                }                   
            }
                
            // No interaction in cache => request UCS
            if (!bInteractionInCache)
            {
                // Reached on a cache miss in either mode, and also when historyDisplayMode is
                // neither GridView nor TreeView.
                string message = "";
                if (!CheckConnectionToUCS(ucsProtocol, out message))
                {
                    log.Error("GetInteractionList not connected to UCS");
                    interactionRequestResponse.ErrorMessage = message;
                    interactionRequestResponse.isError = true;
                    interactionRequestResponse.isFinished = true;
                    return false;
                }

                // A cache miss discards all cached items for this caller, so the cache never mixes
                // results from two searches.
                if (interactionCache.obsCollGridInteractionCache != null)
                    interactionCache.obsCollGridInteractionCache.Clear();

                if(interactionCache.TreeInteractionCache != null)
                {
                    // Children of each top-level entry are cleared before the top-level list is
                    // emptied.
                    foreach(var parent in interactionCache.TreeInteractionCache)
                    {
                        if(parent.Children != null)
                            parent.Children.Clear(); 
                    }

                    interactionCache.TreeInteractionCache.Clear();
                }

                var requestInteractionListGet = new RequestInteractionListGet();
                requestInteractionListGet.TenantId = agent.ConfPerson.GetTenantDBID().Value;

                // Tree mode asks for more rows per page, scaled by
                // TreeViewAverageInxPerThreadInCache, because rows are grouped into fewer
                // top-level entries.
                if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
                    requestInteractionListGet.PageMaxSize = interactionRequestResponse.pageMaxSize * ContactsOptions.Default.TreeViewAverageInxPerThreadInCache * interactionRequestResponse.pageNumber + interactionRequestResponse.pageMaxSize * ContactsOptions.Default.TreeViewAverageInxPerThreadInCache * (ContactsOptions.Default.NbPageInCache - 1);
                else
                    requestInteractionListGet.PageMaxSize = interactionRequestResponse.pageMaxSize * interactionRequestResponse.pageNumber + interactionRequestResponse.pageMaxSize * (ContactsOptions.Default.NbPageInCache - 1);

                // Any period other than Archive reads from the main data source.
                if (PeriodTimeSearch == eTimePeriod.Archive)
                    requestInteractionListGet.DataSource = DataSourceType.Archive;
                else
                    requestInteractionListGet.DataSource = DataSourceType.Main;

                // Search criteria //            
                List<IContactsearchCriteria> ListContactsearchCriteria = new List<IContactsearchCriteria>();

                // Each attribute to search gets criteria built from the single searchCriteria
                // text, shaped by the type of the matching InteractionAttributes property.
                if (searchCriteria != null && attributesToSearch != null)
                {
                    // for each criteria type
                    foreach (string att in attributesToSearch)
                    {
                        // An empty search text adds no criteria, and the request then carries only
                        // what searchHelper adds.
                        if (!string.IsNullOrEmpty(searchCriteria))
                        {
                            var dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                            var interactionAttributes = new InteractionAttributes();

                            // The property is found by its exact name through reflection, and its
                            // type name chooses one of the branches below.
                            var propertyInfo = interactionAttributes.GetType().GetProperty(att);
                            string attributeTypeName = null;

                            // When the property cannot be found, only StructuredText and Text are
                            // still searched, as strings; any other unknown attribute is skipped.
                            if (propertyInfo == null || propertyInfo.PropertyType == null || propertyInfo.PropertyType.Name == null)
                            {
                                log.DebugFormat("Error:InteractionProperty {0} has broken structure", att);

                                if (string.Compare(att, "StructuredText") == 0 ||
                                   string.Compare(att, "Text") == 0)
                                    attributeTypeName = "string";
                                else
                                    continue;
                            }
                            else
                                attributeTypeName = propertyInfo.PropertyType.Name;

                            // special cases
                            if (string.Compare(attributeTypeName, "NullableDateTime") == 0)
                            {
                                // The leading '*' is removed from searchCriteria itself, so
                                // attributes handled later in the loop also see the text without
                                // it.
                                if (searchCriteria.StartsWith("*"))
                                    searchCriteria = searchCriteria.Substring(1);
                                var criteriaFilterDateGreaterOrEqual = new ContactsearchCriteria();
                                var criteriaFilterDateLesser = new ContactsearchCriteria();
                                criteriaFilterDateGreaterOrEqual.field = att;
                                criteriaFilterDateLesser.field = att;

                                // If the text does not parse as a date, TryParse fails and no date
                                // criteria are added for this attribute.
                                var date = DateTime.Now;
                                if(DateTime.TryParse(searchCriteria, out date))
                                {
                                    
                                    // The date is sent with fixed ISO-style formatting under the
                                    // invariant culture, so the user's culture does not change the
                                    // text sent.
                                    criteriaFilterDateGreaterOrEqual.value = date.ToString("yyyy-MM-dd'T'HH:mm:ss'.000Z'", System.Globalization.CultureInfo.InvariantCulture);
                                    criteriaFilterDateGreaterOrEqual.criterion = SearchCriteriaOperators.GreaterOrEqual;
                                    criteriaFilterDateGreaterOrEqual.combine = SearchCriteriaCombine.And;
                                    ListContactsearchCriteria.Add(criteriaFilterDateGreaterOrEqual);

                                    // Together the two criteria cover one whole day starting at
                                    // the parsed time: greater than or equal to it and less than
                                    // the same time one day later.
                                    date = date.AddDays(1);
                                    criteriaFilterDateLesser.value = date.ToString("yyyy-MM-dd'T'HH:mm:ss'.000Z'", System.Globalization.CultureInfo.InvariantCulture);
                                    criteriaFilterDateLesser.criterion = SearchCriteriaOperators.Lesser;
                                    criteriaFilterDateLesser.combine = SearchCriteriaCombine.And;
                                    ListContactsearchCriteria.Add(criteriaFilterDateLesser);
                                }
                            }

                            // String attributes are compared case-insensitively by type name and
                            // become prefix searches.
                            if (string.Compare(attributeTypeName, "string", true) == 0)
                            {
                                var criteriaFilterString = new ContactsearchCriteria();
                                criteriaFilterString.field = att;
                                
                                // A '*' is appended unless one is already there, so "smi" is sent
                                // as "smi*".
                                var value = new StringBuilder(searchCriteria);
                                if (!searchCriteria.EndsWith("*"))
                                    value.Append("*");

                                criteriaFilterString.value = value.ToString();
                                criteriaFilterString.criterion = SearchCriteriaOperators.Like;
                                // String criteria are joined with Or, so a match on any searched
                                // text attribute is enough.
                                criteriaFilterString.combine = SearchCriteriaCombine.Or;
                                ListContactsearchCriteria.Add(criteriaFilterString);                              
                            }

                            if (string.Compare(attributeTypeName, "NullableEntityTypes") == 0)
                            {
                                if (searchCriteria.StartsWith("*"))
                                    searchCriteria = searchCriteria.Substring(1);
                                var criteriaFilterObjectTypeID = new ContactsearchCriteria();
                                criteriaFilterObjectTypeID.field = att;
                                
                                // The criterion is added only when the text equals an EntityTypes
                                // member name, ignoring case; the user's text is sent as typed,
                                // not the member's exact spelling.
                                Array valueSearchable = Enum.GetValues(typeof(EntityTypes));                                
                                foreach (object ET in valueSearchable)
                                {
                                    if (string.Compare(searchCriteria, ET.ToString(), true) == 0)
                                    {
                                        criteriaFilterObjectTypeID.value = searchCriteria;
                                        criteriaFilterObjectTypeID.criterion = SearchCriteriaOperators.Equal;
                                        criteriaFilterObjectTypeID.combine = SearchCriteriaCombine.Or;
                                        ListContactsearchCriteria.Add(criteriaFilterObjectTypeID);
                                    }
                                }
                            }
                            if (string.Compare(attributeTypeName, "NullableBool") == 0)
                            {
                                if (searchCriteria.StartsWith("*"))
                                    searchCriteria = searchCriteria.Substring(1);
                                // A boolean attribute is sent with the user's text unchanged and
                                // an Equal test.
                                var criteriaFilterIsOutbound = new ContactsearchCriteria();
                                criteriaFilterIsOutbound.field = att;
             
                                criteriaFilterIsOutbound.value = searchCriteria;
                                criteriaFilterIsOutbound.criterion = SearchCriteriaOperators.Equal;
                                criteriaFilterIsOutbound.combine = SearchCriteriaCombine.Or;
                                ListContactsearchCriteria.Add(criteriaFilterIsOutbound);
                            }
                            if (string.Compare(attributeTypeName, "NullableStatuses") == 0)
                            {
                                if (searchCriteria.StartsWith("*"))
                                    searchCriteria = searchCriteria.Substring(1);
                                var criteriaFilterStatus = new ContactsearchCriteria();
                                criteriaFilterStatus.field = att;
                                
                                // special cases //
                                bool bSpecialCase = false;
                                // The localized Done and In Progress labels are read from the
                                // current culture's dictionary, with English defaults.
                                string doneValue = dictionary.Translate("Contacts.ContactDirectoryView.ComparatorComboBoxDone", "Content", "Done", typeof(string)) as string;
                                string inProgressValue = dictionary.Translate("Contacts.ContactDirectoryView.ComparatorComboBoxInProgress", "Content", "In Progress", typeof(string)) as string;
  
                                // The Done label becomes an Equal test and the In Progress label a
                                // Lesser test, both against the same value.
                                if (string.Compare(searchCriteria, doneValue, true) == 0 || string.Compare(searchCriteria, inProgressValue, true) == 0)
                                {
                                    bSpecialCase = true;
                                    if (string.Compare(searchCriteria, doneValue, true) == 0)
                                    {
                                        criteriaFilterStatus.value = "3";
                                        criteriaFilterStatus.criterion = SearchCriteriaOperators.Equal;
                                    }
                                    else
                                    {
                                        criteriaFilterStatus.value = "3";
                                        criteriaFilterStatus.criterion = SearchCriteriaOperators.Lesser;
                                    }

                                    criteriaFilterStatus.combine = SearchCriteriaCombine.Or;
                                    ListContactsearchCriteria.Add(criteriaFilterStatus);
                                }

                                if (!bSpecialCase)
                                {
                                    // Otherwise the text is matched case-insensitively against the
                                    // Statuses member names.
                                    Array valueSearchable = Enum.GetValues(typeof(Statuses));
                                    int iCount = 0;
                                    foreach (object ST in valueSearchable)
                                    {
                                        if (string.Compare(searchCriteria, ST.ToString(), true) == 0)
                                        {
                                            // The value sent is the member's position in the enum,
                                            // counted from 0, not its declared numeric value; a
                                            // match on the third member sends "2".
                                            criteriaFilterStatus.value = iCount.ToString();
                                            criteriaFilterStatus.criterion = SearchCriteriaOperators.Equal;
                                            criteriaFilterStatus.combine = SearchCriteriaCombine.Or;
                                            ListContactsearchCriteria.Add(criteriaFilterStatus);
                                        }
                                        iCount++;
                                    }
                                }
                            }
                        }
                    }
                }

                // The user-built criteria are combined with the period, history context and filter
                // by searchHelper into the request's criteria.
                requestInteractionListGet.SearchCriteria = searchHelper.GetSearchCriteria(PeriodTimeSearch, historyContext, searchFilter, ListContactsearchCriteria);

                // Sort criteria //                       
                if (sortCriteria != null)
                {
                    // Only one sort key is ever sent, at index 0, and a null sortCriteria leaves
                    // the request unsorted.
                    var sc = new Torravan.Platform.Contacts.Protocols.ContactServer.SortCriteriaCollection();
                    var sortCriteria1 = new Torravan.Platform.Contacts.Protocols.ContactServer.SortCriteria();
                    sortCriteria1.AttrName = sortCriteria;
                    if (sortAscending)
                        sortCriteria1.SortOperator = SortMode.Ascending;
                    else
                        sortCriteria1.SortOperator = SortMode.Descending;

                    sortCriteria1.SortIndex = 0;
                    sc.Add(sortCriteria1);
                    requestInteractionListGet.SortCriteria = sc;
                }

                // Attributes list //
                StringList attributes = null;
                if (attributesToReturn != null)
                {
                    // Return attributes are copied into the protocol's StringList in the caller's
                    // order.
                    var attributeList = new StringList();
                    foreach (string attr in attributesToReturn)
                        attributeList.Add(attr);

                    // always need for live Polling
                    if (!attributeList.Contains("Status"))
                        attributeList.Add("Status");

                    // Status is appended when missing, so every returned item carries it whatever
                    // the caller asked for.
                    requestInteractionListGet.AttributeList = attributeList;          
                }

                // save for asynchronous method //
                ContactAsyncResponse asyncResponse = new ContactAsyncResponse();
                // The caller's response object and the data source are kept with the request start
                // time for the asynchronous handler.
                asyncResponse.requestStartTime = DateTime.Now;
                asyncResponse.asyncResponse = interactionRequestResponse;
                                
                // DataSource is set above in both branches, so this copy is skipped only if the
                // protocol reports it as null.
                if (!requestInteractionListGet.DataSource.IsNull)
                    asyncResponse.dataSourceType = (DataSourceType)requestInteractionListGet.DataSource;

                // Request UCS //
                var handle = ucsProtocol.BeginRequest(requestInteractionListGet, Handler.HandleInteractionListGet, attributes);
                // ReferenceId is read from the request only after BeginRequest and is returned to
                // the caller through interactionRequestResponse.referenceId.
                int? referenceID = requestInteractionListGet.ReferenceId;
                interactionRequestResponse.referenceId = referenceID;
                // requestResponseTable links this reference id to the caller's response for use
                // once the reply arrives.
                requestResponseTable.Add(referenceID, asyncResponse);

                // true here means only that the request was sent; results and isFinished are set
                // later, not by this method.
                log.InfoFormat("GetInteractionList request ReferenceID={0} handle={1}", referenceID, handle.AsyncWaitHandle);
                return true;
            }
        
            return false;
        }
        #endregion
    }
}
