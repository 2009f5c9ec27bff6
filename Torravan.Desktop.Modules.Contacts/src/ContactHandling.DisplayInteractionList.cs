/*
 * Fetches interaction history from the contact server through ucsProtocol and loads the results
 * into IIWInteraction rows or tree items on an IInteractionRequestResponse.
 * GetInteractionsForContactAdvanced first tries to serve the requested page from a per-caller
 * cache in interactionCacheTable. On a miss it sends an asynchronous
 * RequestGetInteractionsForContact whose reply goes to Handler.HandleInteractionsForContact, and
 * it keeps a ContactAsyncResponse in requestResponseTable under the request's reference id.
 * GetDisplayInteractionList and GetDisplayInteractionListForContact instead send a blocking
 * request and fill a newly resolved response object before returning it. All three call
 * CheckConnectionToUCS before sending and take the tenant id from agent.ConfPerson.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using System.Windows;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Contacts.Events;
using Torravan.Desktop.Modules.Contacts.Search;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Enterprise.Protocols;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts
{
    using Torravan.Desktop.Modules.Core.Model.Agents;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Microsoft.Practices.Unity.Utility;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    internal partial class ContactHandling : IContactHandling, IContactRequests, INotifyPropertyChanged
    {
        /// <summary>
        /// The GetInteractionsForContactAdvanced
        /// </summary>
        /// <param name="PeriodTimeSearch">The PeriodTimeSearch<see cref="ContactHistory.eTimePeriod"/></param>
        /// <param name="historyContext">The historyContext<see cref="IHistoryContext"/></param>
        /// <param name="searchFilter">The searchFilter<see cref="IInteractionSearchFilter"/></param>
        /// <param name="sortCriteria">The sortCriteria<see cref="string"/></param>
        /// <param name="sortAscending">The sortAscending<see cref="bool"/></param>
        /// <param name="attributesToReturn">The attributesToReturn<see cref="string[]"/></param>
        /// <param name="interactionRequestResponse">The interactionRequestResponse<see cref="IInteractionRequestResponse"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool GetInteractionsForContactAdvanced(Torravan.Desktop.Modules.Contacts.ContactHistory.eTimePeriod PeriodTimeSearch, IHistoryContext historyContext, IInteractionSearchFilter searchFilter, string sortCriteria, bool sortAscending, List<IContactsearchCriteria> advancedSearchCriteria, string[] attributesToReturn, IInteractionRequestResponse interactionRequestResponse)
        {
            // Returns true when a page was served from cache or a request was sent, and false when
            // nothing could be done. Results of a sent request are not part of the return value.
            log.Info("GetInteractionsForContactAdvanced");

            #region verify given parameters
            // Without a response object there is nowhere to report errors or results, so the
            // method stops before it creates or touches any cache entry.
            if (interactionRequestResponse == null)
            {
                log.Info("GetInteractionsForContactAdvanced : Empty interactionRequestResponse, no get interaction for contact advanced !");
                // This is the only early exit that leaves the caller with no error fields set,
                // since there is no object to set them on.
                return false;
            }

            // Only a null list is flagged here. An empty, non-null list passes and reaches
            // GetSearchCriteria unchanged.
            if ( advancedSearchCriteria == null)
            {
                log.Error("empty list of attributes to search");
                // The message is looked up by key in the current language dictionary. A later
                // failed check overwrites it, so only the last problem found is reported.
                interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToSearch", "String");
                interactionRequestResponse.isError = true;
            }
            // A null list or one with no attributes counts as empty here. As above, this marks the
            // response but execution continues.
            if ((attributesToReturn == null) || (attributesToReturn.Count() == 0))
            {
                log.Error("empty list of attributes to return");
                interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToReturn", "String");
                interactionRequestResponse.isError = true;
            }
            #endregion verify given parameters

            // pageNumber is 1-based, and the page covers an inclusive row range. For pageNumber 2
            // and pageMaxSize 10, startRowIndex is 10 and endRowIndex is 19.
            int startRowIndex = (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize;
            int endRowIndex = startRowIndex + interactionRequestResponse.pageMaxSize-1;

            InteractionRequestCache irCache = null;
            // The cache is keyed by callerId, so each caller pages through its own rows.
            if (interactionCacheTable.Contains(interactionRequestResponse.callerId))
            {
                irCache = (InteractionRequestCache)interactionCacheTable[interactionRequestResponse.callerId];
            }
            // The first call for a caller creates an empty cache entry and registers it, so the
            // cache checks below always have an entry to read.
            if (irCache == null)
            {
                irCache = new InteractionRequestCache();
                interactionCacheTable.Add(interactionRequestResponse.callerId, irCache);
            }
            // The time is stamped on every call, whether or not the page is then served from
            // cache.
            irCache.requestStartTime = DateTime.Now;
            bool isAvalaibleCache = false;
            // A grid-mode page is served from cache only when the response asks for GridView. A
            // missing grid collection is created empty, which turns this call into a cache miss.
            if (interactionRequestResponse.historyDisplayMode == ModeListView.GridView)
            {
                // If we are in grid mode
                if (irCache.obsCollGridInteractionCache == null)
                {
                    irCache.obsCollGridInteractionCache = new ObservableCollection<IIWInteraction>();
                }
                // The cache must hold at least one row at or past startRowIndex. With 10 cached
                // rows and startRowIndex 10 the test fails and the server is queried instead.
                if (irCache.obsCollGridInteractionCache.Count > startRowIndex)
                {
                    isAvalaibleCache = true;
                    // The caller's existing collection is cleared and refilled in place rather
                    // than replaced, so anything observing that ObservableCollection receives the
                    // change notifications.
                    interactionRequestResponse.observableCollectionInteractionDirectory.Clear();
                    int rowIndex = startRowIndex;
                    // Copying stops at the end of the page or at the end of the cache, whichever
                    // comes first.
                    for (; rowIndex <= endRowIndex && rowIndex < irCache.obsCollGridInteractionCache.Count; rowIndex++)
                    {
                        interactionRequestResponse.observableCollectionInteractionDirectory.Add(irCache.obsCollGridInteractionCache[rowIndex]);
                    }
                    // pageSize is the number of rows actually copied. With 15 cached rows and
                    // startRowIndex 10, the loop ends at 15, giving 5.
                    interactionRequestResponse.pageSize = rowIndex-startRowIndex;
                    // hasNext compares the cached count with all rows up to the end of this page.
                    // With pageMaxSize 10 and pageNumber 2, 25 cached rows give true and 15 give
                    // false. It is computed from the cache alone.
                    interactionRequestResponse.hasNext = (irCache.obsCollGridInteractionCache.Count > (interactionRequestResponse.pageMaxSize * interactionRequestResponse.pageNumber));
                    interactionRequestResponse.isFinished = true;
                    return true;
                }
            }
            // Tree mode follows the same test and paging as grid mode but reads
            // TreeInteractionCache.
            if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
            {
                // If we are in tree mode
                if (irCache.TreeInteractionCache == null)
                {
                    irCache.TreeInteractionCache = new Torravan.Desktop.Infrastructure.Collections.SortableObservableCollection<Torravan.Desktop.Modules.Contacts.ContactHistory.IInteractionItemViewModel>();
                }
                if (irCache.TreeInteractionCache.Count > startRowIndex)
                {
                    isAvalaibleCache = true;
                    // Unlike the grid branch, the response gets a new InteractionTree collection
                    // rather than a cleared existing one.
                    interactionRequestResponse.InteractionTree = new Torravan.Desktop.Infrastructure.Collections.SortableObservableCollection<ContactHistory.IInteractionItemViewModel>();

                    int rowIndex = startRowIndex;
                    for (; rowIndex <= endRowIndex && rowIndex < irCache.TreeInteractionCache.Count; rowIndex++)
                    {
                        interactionRequestResponse.InteractionTree.Add(irCache.TreeInteractionCache[rowIndex]);
                    }
                    // pageSize and hasNext are derived as in grid mode, from the number of tree
                    // items copied and the size of the tree cache.
                    interactionRequestResponse.pageSize = rowIndex - startRowIndex;
                    interactionRequestResponse.hasNext = (irCache.TreeInteractionCache.Count > (interactionRequestResponse.pageMaxSize * interactionRequestResponse.pageNumber));
                    interactionRequestResponse.isFinished = true;
                    return true;
                }
            }
            // Both cache-hit branches return early. This path therefore runs on a cache miss, or
            // when historyDisplayMode is neither GridView nor TreeView.
            if (isAvalaibleCache == false)
            {
                string errorMessage = "";
                // When the connection check fails, isFinished is set together with the error,
                // because no request is sent and so no reply will follow.
                if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
                {
                    log.Error("GetInteractionsForContactAdvanced not connected to UCS");
                    interactionRequestResponse.ErrorMessage = errorMessage;
                    interactionRequestResponse.isError = true;
                    interactionRequestResponse.isFinished = true;
                    return false;
                }

                RequestGetInteractionsForContact request = new RequestGetInteractionsForContact();
                // The tenant comes from the logged-in agent's person record. historyContext.value
                // supplies the contact whose interactions are requested.
                request.TenantId = agent.ConfPerson.GetTenantDBID().Value;
                request.ContactId = historyContext.value;
                // Only the Archive period selects the archive store; every other period value
                // queries the main store.
                if (PeriodTimeSearch == eTimePeriod.Archive)
                {
                    request.DataSource = DataSourceType.Archive;
                }
                else
                {
                    request.DataSource = DataSourceType.Main;
                }

                // searchHelper merges the time period, the filter and the advanced criteria into
                // the request's search criteria. Null is passed as its second argument.
                request.SearchCriteria = searchHelper.GetSearchCriteria(PeriodTimeSearch, null, searchFilter, advancedSearchCriteria);

                // SortCriteria ( not mandatory)
                if (sortCriteria != null)
                {
                    // One sort key at index 0 is built from the attribute name, ascending or
                    // descending as requested. When sortCriteria is null, the request carries no
                    // sort order.
                    SortCriteriaCollection crits = new SortCriteriaCollection();
                    SortCriteria crit = new SortCriteria();
                    crit.AttrName = sortCriteria;
                    crit.SortIndex = 0;
                    if (sortAscending == true)
                    {
                        crit.SortOperator = SortMode.Ascending;
                    }
                    else
                    {
                        crit.SortOperator = SortMode.Descending;
                    }
                    crit.SortIndex = 0;
                    crits.Add(crit);

                    request.SortCriteria = crits;
                }

                // AttributeList
                StringList attrList = null;
                if (attributesToReturn != null)
                {
                    // The caller's array is copied into a new StringList, so adding Status below
                    // does not change attributesToReturn.
                    attrList = new StringList();
                    foreach (var attr in attributesToReturn)
                    {
                        attrList.Add(attr);
                    }

                    // Status is appended when the caller did not ask for it, so it is always
                    // requested. For ["Subject"] the list sent is ["Subject", "Status"]; a list
                    // that already holds "Status" is sent unchanged.
                    if (!attrList.Contains("Status"))
                    {
                        attrList.Add("Status");
                    }
                    request.AttributeList = attrList;
                }
                // Store the request response
                ContactAsyncResponse resp = new ContactAsyncResponse();
                // resp ties the eventual reply to interactionRequestResponse and records when the
                // request was sent.
                resp.requestStartTime = System.DateTime.Now;
                resp.asyncResponse = interactionRequestResponse;
                if (!request.DataSource.IsNull)
                {
                    // The data source chosen above is kept on the pending entry alongside the
                    // response object.
                    resp.dataSourceType = (DataSourceType)request.DataSource;
                }
                // Execute the request
                IAsyncResult asyncHandle = ucsProtocol.BeginRequest(request, new AsyncCallback(Handler.HandleInteractionsForContact), null);

                // ReferenceId is read after BeginRequest, copied onto the response, and used as
                // the key for resp in requestResponseTable. The callback gets null as its state
                // object, so this table entry is what connects the reply to this call.
                int? referenceId = request.ReferenceId;
                interactionRequestResponse.referenceId = referenceId;
                requestResponseTable.Add(referenceId, resp);
                log.InfoFormat("GetInteractionsForContactAdvanced request ReferenceID={0} handle={1}", referenceId, asyncHandle.AsyncWaitHandle);
                // On this path true means only that the request was sent. This method does not set
                // isFinished here and does not fill the cache.
                return true;
            }
            else
            {
                // No request done
                return false;
            }
        }
         
        /// <summary>
        /// The GetDisplayInteractionList
        /// </summary>
        /// <param name="entityType">The entityType<see cref="EntityTypes"/></param>
        /// <param name="sortCriteriaCollection">The sortCriteriaCollection<see cref="SortCriteriaCollection"/></param>
        /// <param name="searchCriteriaCollection">The searchCriteriaCollection<see cref="SearchCriteriaCollection"/></param>
        /// <param name="attributeListToReturn">The attributeListToReturn<see cref="StringList"/></param>
        /// <returns>The <see cref="IInteractionRequestResponse"/></returns>
        public IInteractionRequestResponse GetDisplayInteractionList(NullableDataSourceType datasource,
                                                                      EntityTypes entityType,
                                                                      SortCriteriaCollection sortCriteriaCollection,
                                                                      SearchCriteriaCollection searchCriteriaCollection,
                                                                      StringList attributeListToReturn)
        {
            // A response object is resolved from the Unity container on each call and given a new
            // empty interaction collection before anything is filled in.
            IInteractionRequestResponse interactionRequestResponse = container.Resolve<IInteractionRequestResponse>();
            if (interactionRequestResponse == null)
            {
                log.Info("GetDisplayInteractionList : Empty interactionRequestResponse, no get display interaction list !");
                return null;
            }
            interactionRequestResponse.observableCollectionInteractionDirectory = new ObservableCollection<IIWInteraction>();
            log.Info("GetDisplayInteractionList");

            #region verify given parameters

            // Null collections are allowed and leave the matching request field unset. Only empty,
            // non-null ones are flagged, and only ErrorMessage is set, not isError, so the request
            // is still sent. When both are empty, the second message replaces the first.
            if ((searchCriteriaCollection != null) && (searchCriteriaCollection.Count == 0))
            {
                log.Error("empty list of attributes to search");
                interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToSearch", "String");
            }
            if ((attributeListToReturn != null) && (attributeListToReturn.Count == 0))
            {
                log.Error("empty list of attributes to return");
                interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToReturn", "String");
            }
            #endregion verify given parameters

            string errorMessage = "";
            // If the connection check fails, nothing is sent and null is returned.
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("GetDisplayInteractionList not connected to UCS");
                interactionRequestResponse.ErrorMessage = errorMessage;
                interactionRequestResponse.isError = true;
                interactionRequestResponse.isFinished = true;

                return null;
            }

            RequestInteractionListGet request = new RequestInteractionListGet();
            if (request == null)
            {
                return null;
            }
            request.TenantId = agent.ConfPerson.GetTenantDBID().Value;
            // The server is asked for at most pageMaxSize rows, read from the response object as
            // resolved.
            request.PageMaxSize = interactionRequestResponse.pageMaxSize;

            // The entity type and data source are passed through as given, so the data source may
            // stay unset.
            request.EntityTypeId = entityType;
            request.DataSource = datasource;

            // Each collection replaces the request field only when supplied.
            if (searchCriteriaCollection != null)
            {
                request.SearchCriteria = searchCriteriaCollection;
            }
            if (sortCriteriaCollection != null)
            {
                request.SortCriteria = sortCriteriaCollection;
            }
            if (attributeListToReturn != null)
            {
                request.AttributeList = attributeListToReturn;
            }
            // The send time is taken only when debug logging of contact requests is on; otherwise
            // null is passed to LogContactResquest.
            DateTime? reqSentTime = default(DateTime?);
            if (logContactResquest.IsDebugEnabled)
            {
                reqSentTime = DateTime.Now;
            }
            //send to UCS
            IMessage answer = ucsProtocol.Request(request);
            // ucsMessage is used only to test the answer for an error event.
            AbstractMessage ucsMessage = null;

            // The request is sent synchronously before this try. An exception from sending reaches
            // the caller. Any exception while reading the answer, such as a failed StringInteger
            // cast, is logged and turns into a null return.
            try
            {
                LogContactResquest("RequestInteractionListGet(syn)", reqSentTime, answer);

                ucsMessage = answer as AbstractMessage;

                // An error answer marks the response finished and failed. The cast to
                // EventInteractionListGet below then yields null, so the response is returned with
                // its error set and no rows.
                EventError eventError = ucsMessage as EventError;
                if (eventError != null)
                {
                    interactionRequestResponse.isFinished = true;
                    interactionRequestResponse.isError = true;
                    interactionRequestResponse.ErrorMessage = errorMessageToDisplay(eventError);
                    log.ErrorFormat("GetDisplayInteractionList error:{0}", eventError.FaultString);
                    eventError = null;
                    ucsMessage = null;
                }

                // Any answer that is neither an error nor this event leaves the response
                // unfinished, without an error, and it is returned as is.
                EventInteractionListGet eventInteractionListGet = answer as EventInteractionListGet;
                if (eventInteractionListGet != null)
                {
                    int? referenceId = eventInteractionListGet.ReferenceId;
                    log.InfoFormat("GetDisplayInteractionList event ReferenceID={0}", referenceId);
                    if (interactionRequestResponse != null)
                    {
                        // HasNext and PageSize are optional in the event and copied only when
                        // present; otherwise the earlier values stay. ScrollId is copied even when
                        // null.
                        if (eventInteractionListGet.HasNext != null)
                        {
                            interactionRequestResponse.hasNext = (bool)eventInteractionListGet.HasNext;
                        }
                        interactionRequestResponse.scrollId = eventInteractionListGet.ScrollId;
                        if (eventInteractionListGet.PageSize != null)
                        {
                            interactionRequestResponse.pageSize = (int)eventInteractionListGet.PageSize;
                        }
                        // The collection is cleared before filling, so an event without
                        // InteractionData gives an empty, finished list.
                        interactionRequestResponse.observableCollectionInteractionDirectory.Clear();
                        if (eventInteractionListGet.InteractionData != null)
                        {
                            foreach (InteractionData interactionData in eventInteractionListGet.InteractionData)
                            {
                                // Each row gets a new IIWInteraction from the container, marked as
                                // a summary. It carries the server id and, when sent, the contact
                                // index.
                                IIWInteraction interaction = container.Resolve<IIWInteraction>();
                                interaction.Id = interactionData.Id;
                                if (interactionData.ContactIndex != null)
                                {
                                    interaction.contactIndex = (int)interactionData.ContactIndex;
                                }
                                interaction.isSummary = true;
                                if (interactionData.Attributes != null)
                                {
                                    foreach (Platform.Contacts.Protocols.ContactServer.Attribute attribute in interactionData.Attributes)
                                    {
                                        // A key-value attribute is stored as a collection. Any
                                        // other value is treated as a StringInteger: its text is
                                        // preferred, and the integer is used as text when the text
                                        // is null or empty. StringValue "" with IntegerValue 42
                                        // stores "42"; with neither set, the value stored is null.
                                        if (attribute.AttributeValue.KeyValueCollection != null)
                                        {
                                            interaction.AddDataInteraction(attribute.AttributeName, attribute.AttributeValue.KeyValueCollection);
                                        }
                                        else
                                        {
                                            string value = ((StringInteger)attribute.AttributeValue).StringValue;
                                            if (String.IsNullOrEmpty(((StringInteger)attribute.AttributeValue).StringValue))
                                            {
                                                if (((StringInteger)attribute.AttributeValue).IntegerValue != null)
                                                {
                                                    value = ((StringInteger)attribute.AttributeValue).IntegerValue.ToString();
                                                }
                                                else
                                                {
                                                    value = null;
                                                }
                                            }
                                            interaction.AddDataInteraction(attribute.AttributeName, value);
                                        }
                                    }
                                }
                                // Rows are added in the order the server returned them.
                                interactionRequestResponse.observableCollectionInteractionDirectory.Add(interaction);
                            }
                        }
                        // isFinished is set only after every row has been added.
                        interactionRequestResponse.isFinished = true;
                    }
                    else
                    {
                        log.Error("No observableCollectionInteractionDirectory found");
                    }
                    //trace detail of the event
                    log.Debug("interactions : " + eventInteractionListGet.ToString());
                }
                // The response is returned both on success and after an error answer. Null comes
                // back only after a failed connection check or an exception while reading the
                // answer.
                return interactionRequestResponse;
            }
            catch (Exception e)
            {
                log.ErrorFormat("GetDisplayInteractionList error while handling request result {0}", e);
                return null;
            }
        }

        /// <summary>
        /// The GetDisplayInteractionListForContact
        /// </summary>
        /// <param name="contactId">The contactId<see cref="string"/></param>
        /// <param name="sortCriteriaCollection">The sortCriteriaCollection<see cref="SortCriteriaCollection"/></param>
        /// <param name="searchCriteriaCollection">The searchCriteriaCollection<see cref="SearchCriteriaCollection"/></param>
        /// <param name="attributeListToReturn">The attributeListToReturn<see cref="StringList"/></param>
        /// <returns>The <see cref="IInteractionRequestResponse"/></returns>
        public IInteractionRequestResponse GetDisplayInteractionListForContact(string contactId,
                                                                     NullableDataSourceType datasource,
                                                                     SortCriteriaCollection sortCriteriaCollection,
                                                                     SearchCriteriaCollection searchCriteriaCollection,
                                                                     StringList attributeListToReturn)
        {
            #region verify given parameters
            // A null or empty contact id ends the call before a response object is resolved, so
            // the caller gets null with no error details.
            if (String.IsNullOrEmpty(contactId))
            {
                log.Info("GetDisplayInteractionListForContact : Empty ContactId !");
                return null;
            }
            #endregion

            // As in GetDisplayInteractionList, a response is resolved and given an empty
            // collection before the parameters are checked.
            IInteractionRequestResponse interactionRequestResponse = container.Resolve<IInteractionRequestResponse>();
            if (interactionRequestResponse == null)
            {
                log.Info("GetDisplayInteractionListForContact : Empty interactionRequestResponse, no get display interaction list !");
                return null;
            }
            interactionRequestResponse.observableCollectionInteractionDirectory = new ObservableCollection<IIWInteraction>();
            log.Info("GetDisplayInteractionListForContact");

            #region verify given parameters

            // Same rule as GetDisplayInteractionList: empty, non-null collections set only
            // ErrorMessage, and the request is still sent.
            if ((searchCriteriaCollection != null) && (searchCriteriaCollection.Count == 0))
            {
                log.Error("empty list of attributes to search");
                interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToSearch", "String");
            }
            if ((attributeListToReturn != null) && (attributeListToReturn.Count == 0))
            {
                log.Error("empty list of attributes to return");
                interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToReturn", "String");
            }
            #endregion verify given parameters

            string errorMessage = "";
            // If the connection check fails, null is returned without sending.
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("GetDisplayInteractionListForContact not connected to UCS");
                interactionRequestResponse.ErrorMessage = errorMessage;
                interactionRequestResponse.isError = true;
                interactionRequestResponse.isFinished = true;

                return null;
            }

            // Unlike GetInteractionsForContactAdvanced, the search, sort and attribute lists are
            // passed through as given. No Status attribute is added, and the data source is
            // whatever the caller supplied. No page size is set on this request.
            RequestGetInteractionsForContact request = new RequestGetInteractionsForContact();
            if (request == null)
            {
                return null;
            }
            request.ContactId = contactId;

            request.TenantId = agent.ConfPerson.GetTenantDBID().Value;
            request.DataSource = datasource;

            if (searchCriteriaCollection != null)
            {
                request.SearchCriteria = searchCriteriaCollection;
            }
            if (sortCriteriaCollection != null)
            {
                request.SortCriteria = sortCriteriaCollection;
            }
            if (attributeListToReturn != null)
            {
                request.AttributeList = attributeListToReturn;
            }
            // The send time is again taken only when debug logging of contact requests is on.
            DateTime? reqSentTime = default(DateTime?);
            if (logContactResquest.IsDebugEnabled)
            {
                reqSentTime = DateTime.Now;
            }
            //send to UCS
            IMessage answer = ucsProtocol.Request(request);
            AbstractMessage ucsMessage = null;

            // Only reading the answer is guarded. A failure here is logged and gives null, as in
            // GetDisplayInteractionList.
            try
            {
                LogContactResquest("RequestGetInteractionsForContact(syn)", reqSentTime, answer);

                ucsMessage = answer as AbstractMessage;

                // An error answer fails the cast to EventGetInteractionsForContact below, so the
                // response comes back with isError set and an empty list.
                EventError eventError = ucsMessage as EventError;
                if (eventError != null)
                {
                    interactionRequestResponse.isFinished = true;
                    interactionRequestResponse.isError = true;
                    interactionRequestResponse.ErrorMessage = errorMessageToDisplay(eventError);
                    log.ErrorFormat("GetDisplayInteractionListForContact error:{0}", eventError.FaultString);
                    eventError = null;
                    ucsMessage = null;
                }

                // This event carries no paging data, so hasNext, pageSize and scrollId keep
                // whatever the resolved response held.
                EventGetInteractionsForContact eventInteractionListForContactGet = answer as EventGetInteractionsForContact;
                if (eventInteractionListForContactGet != null)
                {
                    int? referenceId = eventInteractionListForContactGet.ReferenceId;
                    log.InfoFormat("GetDisplayInteractionListForContact event ReferenceID={0}", referenceId);
                    if (interactionRequestResponse != null)
                    {
                        interactionRequestResponse.observableCollectionInteractionDirectory.Clear();
                        if (eventInteractionListForContactGet.ContactInteractions != null)
                        {
                            foreach (ContactInteraction interactionData in eventInteractionListForContactGet.ContactInteractions)
                            {
                                IIWInteraction interaction = container.Resolve<IIWInteraction>();
                                interaction.Id = interactionData.InteractionId;
                                // The index is read through IsNull and Value here, where the list
                                // event used a nullable cast. Either way it ends up in
                                // contactIndex.
                                if (!interactionData.InteractionIndex.IsNull)
                                {
                                    interaction.contactIndex = interactionData.InteractionIndex.Value;
                                }
                                interaction.isSummary = true;
                                if (interactionData.InteractionAttributes != null)
                                {
                                    foreach (Platform.Contacts.Protocols.ContactServer.Attribute attribute in interactionData.InteractionAttributes)
                                    {
                                        // Attribute values are converted by the same rules as in
                                        // GetDisplayInteractionList: collections as they are,
                                        // otherwise text first, then the integer as text, else
                                        // null.
                                        if (attribute.AttributeValue.KeyValueCollection != null)
                                        {
                                            interaction.AddDataInteraction(attribute.AttributeName, attribute.AttributeValue.KeyValueCollection);
                                        }
                                        else
                                        {
                                            string value = ((StringInteger)attribute.AttributeValue).StringValue;
                                            if (String.IsNullOrEmpty(((StringInteger)attribute.AttributeValue).StringValue))
                                            {
                                                if (((StringInteger)attribute.AttributeValue).IntegerValue != null)
                                                {
                                                    value = ((StringInteger)attribute.AttributeValue).IntegerValue.ToString();
                                                }
                                                else
                                                {
                                                    value = null;
                                                }
                                            }
                                            interaction.AddDataInteraction(attribute.AttributeName, value);
                                        }
                                    }
                                }
                                interactionRequestResponse.observableCollectionInteractionDirectory.Add(interaction);
                            }
                        }
                        // The response is marked finished once all rows are added, even when the
                        // event held no interactions.
                        interactionRequestResponse.isFinished = true;
                    }
                    else
                    {
                        log.Error("No observableCollectionInteractionDirectory found");
                    }
                    //trace detail of the event
                    log.Debug("interactions : " + eventInteractionListForContactGet.ToString());
                }
                // As in GetDisplayInteractionList, an error answer and any other answer type are
                // both returned here. Only the error answer sets isError and isFinished.
                return interactionRequestResponse;
            }
            catch (Exception e)
            {
                log.ErrorFormat("GetDisplayInteractionListForContact error while handling request result {0}", e);
                return null;
            }

        }        

    }
}
