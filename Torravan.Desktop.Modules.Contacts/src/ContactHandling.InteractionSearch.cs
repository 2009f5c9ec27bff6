/*
 * Sends interaction history list and index search requests to the contact server (UCS), and serves
 * paged search results from a cache kept for each caller. Each request method first checks the
 * response object and the UCS connection. It sizes the request to fetch the current page plus
 * further pages, starts an asynchronous request whose callback is a Handler method, and stores a
 * ContactAsyncResponse in requestResponseTable under the request's ReferenceId. The quick-search
 * methods first look in interactionCacheTable, keyed by callerId, and answer from it when the
 * requested page starts inside the cached rows. The release-cache methods empty and remove a
 * caller's entry, so the next search goes back to the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using Torravan.Desktop.Infrastructure.Collections;

using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK;
using Torravan.Desktop.Modules.Core.SDK.Contact;

using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.Search;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Desktop.Modules.Contacts.Requests;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts
{
    internal partial class ContactHandling : IContactHandling, IContactRequests, INotifyPropertyChanged
	{
        #region CallRequestInteractionListGet

        /// <summary>
        /// Starts an asynchronous interaction list query and returns its IAsyncResult. It returns
        /// null when no response object is given. It also returns null when UCS is unreachable, and
        /// then writes the status text to the response, which is marked as an error and finished.
        /// The reply goes to Handler.HandleInteractionListGet.
        /// </summary>
        public IAsyncResult CallRequestInteractionListGet(
            NullableDataSourceType datasource,
            EntityTypes entityType,
            SortCriteriaCollection sortCriteriaCollection,
            SearchCriteriaCollection searchCriteriaCollection,
            StringList attributeListToReturn,
            IInteractionRequestResponse interactionRequestResponse)
        {
            log.Info("CallRequestInteractionListGet");
            if (interactionRequestResponse == null)
            {
                log.Info("CallRequestInteractionListGet : Empty interactionRequestResponse, no call request interaction list get !");
                return null;
            }
            // A non-null but empty search or return list only records a translated message on the
            // response. The request is still built and sent. A null list is simply left off the
            // request further down.
            if (searchCriteriaCollection != null && searchCriteriaCollection.Count == 0)
            {
                log.Error("empty list of attributes to search");
                interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToSearch", "String");
            }

            if (attributeListToReturn != null && attributeListToReturn.Count == 0)
            {
                log.Error("empty list of attributes to return");
                interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToReturn", "String");
            }


            // CheckConnectionToUCS fills ucsProtocolStatus with a status text. That text becomes
            // the caller's error message when the check fails.
            string ucsProtocolStatus = "";
            if (!CheckConnectionToUCS(ucsProtocol, out ucsProtocolStatus))
            {
                log.Error("CallRequestInteractionListGet not connected to UCS");
                interactionRequestResponse.ErrorMessage = ucsProtocolStatus;
                interactionRequestResponse.isError = true;
                interactionRequestResponse.isFinished = true;
                return null;
            }

            // The request is scoped to the tenant DBID taken from the current agent's person
            // configuration.
            var m = new RequestInteractionListGet
                {
                    TenantId = (NullableInt)agent.ConfPerson.GetTenantDBID().Value,
                };
            // The size asks for every row up to the end of the current page, plus NbPageInCache -
            // 1 further pages for later cache hits. With pageMaxSize 10, pageNumber 3 and
            // NbPageInCache 3, grid mode asks for 10*3 + 10*2 = 50 rows. Tree mode multiplies both
            // terms by TreeViewAverageInxPerThreadInCache, so with that option at 4 it asks for
            // 200.
            if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
                m.PageMaxSize =
                    (NullableInt)(interactionRequestResponse.pageMaxSize *
                                  ContactsOptions.Default.TreeViewAverageInxPerThreadInCache *
                                  interactionRequestResponse.pageNumber +
                                  interactionRequestResponse.pageMaxSize *
                                  ContactsOptions.Default.TreeViewAverageInxPerThreadInCache *
                                  (ContactsOptions.Default.NbPageInCache - 1));
            else m.PageMaxSize =
                    (NullableInt) (interactionRequestResponse.pageMaxSize*interactionRequestResponse.pageNumber +
                                  interactionRequestResponse.pageMaxSize*(ContactsOptions.Default.NbPageInCache - 1));
            m.EntityTypeId = entityType;
            m.DataSource = datasource;
            // Search criteria, sort criteria and the attribute list are attached only when not
            // null; otherwise those request fields stay unset.
            if (searchCriteriaCollection != null)
            {
                m.SearchCriteria = searchCriteriaCollection;
            }
            if (sortCriteriaCollection != null)
            {
                m.SortCriteria = sortCriteriaCollection;
            }
            StringList attributeList = null;
            if (attributeListToReturn != null)
            {
                m.AttributeList = attributeListToReturn;
            }

            // The pending-request record bundles the caller's response object, the start time and,
            // when known, the data source.
            ContactAsyncResponse contactAsyncResponse = new ContactAsyncResponse();
            contactAsyncResponse.requestStartTime = DateTime.Now;
            contactAsyncResponse.asyncResponse = interactionRequestResponse;
            // A null datasource leaves dataSourceType at whatever ContactAsyncResponse starts
            // with. Otherwise the nullable value is cast to DataSourceType.
            if (!datasource.IsNull)
            {
                contactAsyncResponse.dataSourceType = (DataSourceType)datasource;
            }
            IAsyncResult ar = ucsProtocol.BeginRequest(m, Handler.HandleInteractionListGet, attributeList);
            // The table entry pairs this request's ReferenceId with the response object and start
            // time. It is added right after BeginRequest returns.
            requestResponseTable.Add(m.ReferenceId, contactAsyncResponse);
            log.InfoFormat("CallRequestInteractionListGet request {0}={1} handle={2}", "ReferenceID", m.ReferenceId, ar.AsyncWaitHandle);
            return ar;
        }

        #endregion

        #region GetInteractionListRelease

        /// <summary>
        /// Asks the server to release the result scroll named by
        /// interactionRequestResponse.scrollId. Returns true once the request is sent. Returns
        /// false for a null response object, or for an unreachable UCS, which also marks the
        /// response as an error and finished. The local cache is not touched;
        /// GetInteractionListReleaseCache does that.
        /// </summary>
        public bool GetInteractionListRelease(IInteractionRequestResponse interactionRequestResponse)
        {
            log.Info("GetInteractionListRelease");
            if (interactionRequestResponse == null)
            {
                log.Info("GetInteractionListRelease : Empty interactionRequestResponse, no get interaction list release !");
                return false;
            }
            string ucsProtocolStatus = "";
            if (!CheckConnectionToUCS(ucsProtocol, out ucsProtocolStatus))
            {
                log.Error("GetInteractionListRelease not connected to UCS");
                interactionRequestResponse.ErrorMessage = ucsProtocolStatus;
                interactionRequestResponse.isError = true;
                interactionRequestResponse.isFinished = true;
                return false;
            }
            var m = new RequestInteractionListRelease();
            m.ScrollId = interactionRequestResponse.scrollId;
            ContactAsyncResponse contactAsyncResponse = new ContactAsyncResponse();
            contactAsyncResponse.requestStartTime = DateTime.Now;
            contactAsyncResponse.asyncResponse = interactionRequestResponse;
            // No state object is passed; the reply goes to Handler.HandleInteractionListRelease.
            IAsyncResult ar = ucsProtocol.BeginRequest(m, Handler.HandleInteractionListRelease, null);
            requestResponseTable.Add(m.ReferenceId, contactAsyncResponse);
            log.InfoFormat("GetInteractionListRelease request {0}={1} handle={2}", "ReferenceID", m.ReferenceId, ar.AsyncWaitHandle);
            return true;
        }

        /// <summary>
        /// Releases results locally, without any server request. It drops the caller's cache entry,
        /// clears the collections held by the response object and marks the response finished.
        /// Returns false only when the response object is null.
        /// </summary>
        public bool GetInteractionListReleaseCache(IInteractionRequestResponse interactionRequestResponse)
        {
            log.Info("GetInteractionListReleaseCache");
            if (interactionRequestResponse == null)
            {
                log.Info("GetInteractionListReleaseCache : Empty interactionRequestResponse, no get interaction list release cache !");
                return false;
            }
            // The cache is looked up by the response's callerId. With no entry for that caller,
            // only the response's own collections are cleared below.
            if (interactionCacheTable.Contains(interactionRequestResponse.callerId))
            {
                InteractionRequestCache interactionRequestCache = (InteractionRequestCache)interactionCacheTable[interactionRequestResponse.callerId];
                if (interactionRequestCache != null)
                {
                    if (interactionRequestCache.obsCollGridInteractionCache != null)
                    {
                        interactionRequestCache.obsCollGridInteractionCache.Clear();
                    }
                    // Each tree item's Children collection is cleared before the top-level list.
                    // This empties the nested interactions as well, not only the item's place in
                    // the cache.
                    if (interactionRequestCache.TreeInteractionCache != null)
                    {
                        foreach (IInteractionItemViewModel contactViewModel in interactionRequestCache.TreeInteractionCache)
                        {
                            if (contactViewModel.Children != null)
                            {
                                contactViewModel.Children.Clear();
                            }
                        }
                        interactionRequestCache.TreeInteractionCache.Clear();
                    }
                }
                // The entry is removed even when its stored value was null.
                interactionCacheTable.Remove(interactionRequestResponse.callerId);
            }

            // These are the collections the response exposes to its consumer. Clearing them raises
            // collection change notifications, so listeners see an empty result.
            if (interactionRequestResponse.observableCollectionInteractionDirectory != null)
            {
                interactionRequestResponse.observableCollectionInteractionDirectory.Clear();
            }

            if (interactionRequestResponse.InteractionTree != null)
            {
                interactionRequestResponse.InteractionTree.Clear();
            }
            interactionRequestResponse.isFinished = true;
            log.Info("GetInteractionListReleaseCache done");
            return true;
        }

        /// <summary>
        /// Performs the same cache teardown keyed directly by callerId, without touching any
        /// response object. A null callerId, a null table or a missing entry means nothing to
        /// release. The method returns true in every case.
        /// </summary>
        public bool GetInteractionsForContactReleaseCache(string callerId)
        {
            log.Info("GetInteractionsForContactRelease");
            if (callerId == null)
                return true;

            InteractionRequestCache interactionRequestCache = null;
            if (interactionCacheTable != null && interactionCacheTable.Contains(callerId))
            {
                interactionRequestCache = (InteractionRequestCache)interactionCacheTable[callerId];
                if (interactionRequestCache.obsCollGridInteractionCache != null)
                {
                    interactionRequestCache.obsCollGridInteractionCache.Clear();
                }
                if (interactionRequestCache.TreeInteractionCache != null)
                {
                    foreach (IInteractionItemViewModel contactViewModel in interactionRequestCache.TreeInteractionCache)
                    {
                        if (contactViewModel.Children != null)
                        {
                            contactViewModel.Children.Clear();
                        }
                    }
                    interactionRequestCache.TreeInteractionCache.Clear();
                }
                interactionCacheTable.Remove(callerId);
            }
            return true;
        }

        /// <summary>
        /// Runs a free-text index search over interactions, one page at a time. Returns true when
        /// the page is served from cache or a search request is sent. Returns false for a null
        /// response object, an empty searchCriteria, an unreachable UCS or an unavailable
        /// interaction index. On a cache hit the response is finished at once; otherwise results
        /// arrive through Handler.HandleQuickSearchInteraction.
        /// </summary>
        public  bool QuickSearchInteraction(eTimePeriod PeriodTimeSearch,
            IHistoryContext historyContext,
            IInteractionSearchFilter searchFilter,
            string searchCriteria,
            string[] attributesToSearch,
            IInteractionRequestResponse interactionRequestResponse)
        {
            log.Info("QuickSearchInteraction");
            if (interactionRequestResponse == null)
            {
                log.Info("QuickSearchInteraction : Empty interactionRequestResponse, no quick search interaction!");
                return false;
            }
            // An empty attribute list only sets a translated message; the search still goes ahead.
            if (attributesToSearch.Count() == 0)
            {
                log.Error("empty list of attributes to search");
                interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToSearch", "String");
            }
            if (string.IsNullOrEmpty(searchCriteria))
            {
                log.Info("QuickSearchInteraction : Empty searchCriteria, no search !");
                return false;
            }

            // pageNumber is 1-based, and both bounds are inclusive positions in the cached list.
            // With pageNumber 3 and pageMaxSize 10, startIndex is 20 and stopIndex is 29.
            int startIndex = (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize;
            int stopIndex = startIndex + interactionRequestResponse.pageMaxSize - 1;

            // Each callerId has one InteractionRequestCache holding both a grid list and a tree
            // list. It is created and registered the first time that caller searches.
            InteractionRequestCache interactionRequestCache = null;
            if (interactionCacheTable.Contains(interactionRequestResponse.callerId))
            {
                interactionRequestCache = (InteractionRequestCache)interactionCacheTable[interactionRequestResponse.callerId];
            }
            if (interactionRequestCache == null)
            {
                interactionRequestCache = new InteractionRequestCache();
                interactionCacheTable.Add(interactionRequestResponse.callerId, interactionRequestCache);
            }
            // requestStartTime is refreshed on every call, whether the page comes from cache or
            // not.
            interactionRequestCache.requestStartTime = DateTime.Now;
            bool cacheFilled = false;
            if (interactionRequestResponse.historyDisplayMode == ModeListView.GridView)
            {
                if (interactionRequestCache.obsCollGridInteractionCache == null)
                {
                    interactionRequestCache.obsCollGridInteractionCache = new ObservableCollection<Torravan.Desktop.Modules.Contacts.IWInteraction.IIWInteraction>();
                }

                // The page counts as cached when its first index exists. A cache of 25 rows with
                // startIndex 20 serves rows 20 to 24. A cache of exactly 20 rows misses and goes
                // to the server.
                if (interactionRequestCache.obsCollGridInteractionCache.Count > startIndex)
                {
                    cacheFilled = true;
                    // Grid mode reuses the response's existing collection, emptying and refilling
                    // it, while tree mode below gives the response a new collection.
                    interactionRequestResponse.observableCollectionInteractionDirectory.Clear();
                    int j = startIndex;
                    for (; j <= stopIndex && j < interactionRequestCache.obsCollGridInteractionCache.Count; j++) // fill page values
                    {
                        interactionRequestResponse.observableCollectionInteractionDirectory.Add(interactionRequestCache.obsCollGridInteractionCache[j]);
                    }

                    // The loop leaves j one past the last copied row, so pageSize is the real
                    // count. With 25 cached rows and startIndex 20, j stops at 25 and pageSize is
                    // 5.
                    interactionRequestResponse.pageSize = j - startIndex;
                    // When a totalCount is known, more pages exist if it exceeds stopIndex + 1,
                    // which is 30 in the example. Otherwise the test is whether the cache holds
                    // rows past this page. In both cases a true cache.hasNext makes the result
                    // true.
                    if (interactionRequestCache.totalCount > 0)
                    {
                        interactionRequestResponse.hasNext = interactionRequestCache.hasNext || interactionRequestCache.totalCount > (stopIndex + 1);
                    }
                    else
                    {
                        interactionRequestResponse.hasNext = interactionRequestCache.hasNext || (interactionRequestCache.obsCollGridInteractionCache.Count > (stopIndex + 1));
                    }

                    interactionRequestResponse.isFinished = true;
                    return true;
                }
            }

            if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
            {
                if (interactionRequestCache.TreeInteractionCache == null)
                {
                    interactionRequestCache.TreeInteractionCache = new SortableObservableCollection<IInteractionItemViewModel>();
                }

                // The tree branch applies the same hit test, copy and hasNext rules to the cached
                // thread items.
                if (interactionRequestCache.TreeInteractionCache.Count > startIndex)
                {
                    cacheFilled = true;
                    // A fresh collection is assigned, so the page does not share an instance with
                    // a tree collection set by an earlier call.
                    interactionRequestResponse.InteractionTree = new SortableObservableCollection<IInteractionItemViewModel>();
                    int j = startIndex;
                    for (; j <= stopIndex && j < interactionRequestCache.TreeInteractionCache.Count; j++) // fill page values
                    {
                        interactionRequestResponse.InteractionTree.Add(interactionRequestCache.TreeInteractionCache[j]);
                    }

                    interactionRequestResponse.pageSize = j - startIndex;
                    if (interactionRequestCache.totalCount > 0)
                    {
                        interactionRequestResponse.hasNext = interactionRequestCache.hasNext || interactionRequestCache.totalCount > (stopIndex + 1);
                    }
                    else
                    {
                        interactionRequestResponse.hasNext = interactionRequestCache.hasNext || (interactionRequestCache.TreeInteractionCache.Count > (stopIndex + 1));
                    }

                    interactionRequestResponse.isFinished = true;
                    return true;
                }
            }

            // Reached on a cache miss, or when the display mode is neither grid nor tree.
            if (!cacheFilled)
            {
                string ucsProtocolStatus = "";
                if (!CheckConnectionToUCS(ucsProtocol, out ucsProtocolStatus))
                {
                    log.Error("QuickSearchInteraction not connected to UCS");
                    interactionRequestResponse.ErrorMessage = ucsProtocolStatus;
                    interactionRequestResponse.isError = true;
                    interactionRequestResponse.isFinished = true;
                    return false;
                }

                // The search needs IndexInteractionProperty to be True. Any other state fails the
                // call, and the response is marked as an error and finished.
                if (IndexInteractionProperty != IndexPropertyValue.True)
                {
                    log.ErrorFormat("QuickSearch Index Interaction is not available state:{0}",IndexInteractionProperty.ToString());
                    interactionRequestResponse.ErrorMessage = ucsProtocolStatus;
                    interactionRequestResponse.isError = true;
                    interactionRequestResponse.isFinished = true;
                    return false;
                }

                // Both caches are emptied before the new search is sent. Rows from an earlier
                // search then cannot satisfy a later cache hit test.
                if (interactionRequestCache.obsCollGridInteractionCache != null)
                {
                    interactionRequestCache.obsCollGridInteractionCache.Clear();
                }
                if (interactionRequestCache.TreeInteractionCache != null)
                {
                    foreach (IInteractionItemViewModel contactViewModel in interactionRequestCache.TreeInteractionCache)
                    {
                        if (contactViewModel.Children != null)
                        {
                            contactViewModel.Children.Clear();
                        }
                    }
                    interactionRequestCache.TreeInteractionCache.Clear();
                }


                // MaxResults uses the same formula as the list request: page 3 of 10 rows with
                // NbPageInCache 3 asks for 50 grid rows.
                var oMessage = new RequestSearch();
                if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
                    oMessage.MaxResults =
                        (NullableInt)(interactionRequestResponse.pageMaxSize *
                                      ContactsOptions.Default.TreeViewAverageInxPerThreadInCache *
                                      interactionRequestResponse.pageNumber +
                                      interactionRequestResponse.pageMaxSize *
                                      ContactsOptions.Default.TreeViewAverageInxPerThreadInCache *
                                      (ContactsOptions.Default.NbPageInCache - 1));
                else oMessage.MaxResults =
                    (NullableInt)(interactionRequestResponse.pageMaxSize*interactionRequestResponse.pageNumber +
                                  interactionRequestResponse.pageMaxSize*(ContactsOptions.Default.NbPageInCache - 1));
                // The search targets the server-side index named "interaction".
                oMessage.IndexName = "interaction";
                bool bmatchCriteria;
                // The query builder is given the UCS version and reports through bmatchCriteria.
                oMessage.Query = searchHelper.GetQuickSearchQuery(PeriodTimeSearch,
                    historyContext,
                    searchFilter,
                    searchCriteria,
                    attributesToSearch,
                    out bmatchCriteria, 
                    contactService.GetVersion());
                // When bmatchCriteria comes back true, a "criteria not applicable" message is set,
                // but the request is still sent.
                if (bmatchCriteria)
                {
                    log.Info("Search criteria is not applicable for searched interaction attributes");
                    interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.SearchCriteriaNotApplicable", "String");
                }

                ContactAsyncResponse contactAsyncResponse = new ContactAsyncResponse();
                // The Archive period selects the Archive data source; every other period uses
                // Main.
                contactAsyncResponse.dataSourceType = DataSourceType.Main;
                if (PeriodTimeSearch.Equals(eTimePeriod.Archive))
                {
                    contactAsyncResponse.dataSourceType = DataSourceType.Archive;
                }
                contactAsyncResponse.requestStartTime = DateTime.Now;
                contactAsyncResponse.UCSVersion = contactService.GetVersion();
                contactAsyncResponse.asyncResponse = interactionRequestResponse;
                IAsyncResult ar = ucsProtocol.BeginRequest(oMessage, Handler.HandleQuickSearchInteraction, null);
                // The request's ReferenceId is copied onto the response object, so the caller can
                // match later replies to this search.
                interactionRequestResponse.referenceId = oMessage.ReferenceId;
                requestResponseTable.Add(oMessage.ReferenceId, contactAsyncResponse);
                log.InfoFormat("QuickSearchInteraction request {0}={1} handle={2}", "ReferenceID", oMessage.ReferenceId, ar.AsyncWaitHandle);
                return true;

            }
            return false;
        }

        /// <summary>
        /// Works like QuickSearchInteraction (cache first, then a RequestSearch to the interaction
        /// index), but the query is built from a list of criteria objects. A null list returns
        /// false. An empty list is not rejected here.
        /// </summary>
        public bool QuickSearchInteractionAdvanced(eTimePeriod PeriodTimeSearch, 
            IHistoryContext historyContext,
            IInteractionSearchFilter searchFilter,
            List<IContactsearchCriteria> advancedSearchCriteria,
            IInteractionRequestResponse interactionRequestResponse)
        {
            log.Info("QuickSearchInteractionAdvanced");
            if (interactionRequestResponse == null)
            {
                log.Info("QuickSearchInteractionAdvanced : Empty interactionRequestResponse, no quick search interaction advanced !");
                return false;
            }
            
            if (advancedSearchCriteria == null)
            {
                log.Info("QuickSearchInteractionAdvanced : Empty searchCriteria, no search !");
                return false;
            }

            // This uses the same 1-based, inclusive page window: page 2 of 10 rows covers indexes
            // 10 to 19.
            int startIndex = (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize;
            int stopIndex = startIndex + interactionRequestResponse.pageMaxSize - 1;

            InteractionRequestCache interactionRequestCache = null;
            if (interactionCacheTable.Contains(interactionRequestResponse.callerId))
            {
                interactionRequestCache = (InteractionRequestCache)interactionCacheTable[interactionRequestResponse.callerId];
            }
            if (interactionRequestCache == null)
            {
                interactionRequestCache = new InteractionRequestCache();
                interactionCacheTable.Add(interactionRequestResponse.callerId, interactionRequestCache);
            }
            interactionRequestCache.requestStartTime = DateTime.Now;
            bool cacheFilled = false;
            if (interactionRequestResponse.historyDisplayMode == ModeListView.GridView)
            {
                if (interactionRequestCache.obsCollGridInteractionCache == null)
                {
                    interactionRequestCache.obsCollGridInteractionCache = new ObservableCollection<Torravan.Desktop.Modules.Contacts.IWInteraction.IIWInteraction>();
                }

                if (interactionRequestCache.obsCollGridInteractionCache.Count > startIndex)
                {
                    cacheFilled = true;
                    interactionRequestResponse.observableCollectionInteractionDirectory.Clear();
                    int j = startIndex;
                    for (; j <= stopIndex && j < interactionRequestCache.obsCollGridInteractionCache.Count; j++) // fill page values
                    {
                        interactionRequestResponse.observableCollectionInteractionDirectory.Add(interactionRequestCache.obsCollGridInteractionCache[j]);
                    }

                    interactionRequestResponse.pageSize = j - startIndex;
                    // Unlike the plain quick search, the total used here is quickSearchTotalCount
                    // stored on the response, not the cache's totalCount. With stopIndex 19 and a
                    // total of 35, hasNext is true.
                    interactionRequestResponse.hasNext = interactionRequestCache.hasNext || (interactionRequestCache.hasNext || (interactionRequestResponse.quickSearchTotalCount > (stopIndex + 1)));

                    interactionRequestResponse.isFinished = true;
                    return true;
                }
            }

            if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
            {
                if (interactionRequestCache.TreeInteractionCache == null)
                {
                    interactionRequestCache.TreeInteractionCache = new SortableObservableCollection<IInteractionItemViewModel>();
                }

                if (interactionRequestCache.TreeInteractionCache.Count > startIndex)
                {
                    cacheFilled = true;
                    interactionRequestResponse.InteractionTree = new SortableObservableCollection<IInteractionItemViewModel>();
                    int j = startIndex;
                    for (; j <= stopIndex && j < interactionRequestCache.TreeInteractionCache.Count; j++) // fill page values
                    {
                        interactionRequestResponse.InteractionTree.Add(interactionRequestCache.TreeInteractionCache[j]);
                    }

                    interactionRequestResponse.pageSize = j - startIndex;
                    // The tree page uses the same hasNext rule, based on the response's
                    // quickSearchTotalCount.
                    interactionRequestResponse.hasNext = interactionRequestCache.hasNext || (interactionRequestCache.hasNext || (interactionRequestResponse.quickSearchTotalCount > (stopIndex + 1)));

                    interactionRequestResponse.isFinished = true;
                    return true;
                }
            }

            if (!cacheFilled)
            {
                string ucsProtocolStatus = "";
                if (!CheckConnectionToUCS(ucsProtocol, out ucsProtocolStatus))
                {
                    log.Error("QuickSearchInteractionAdvanced not connected to UCS");
                    interactionRequestResponse.ErrorMessage = ucsProtocolStatus;
                    interactionRequestResponse.isError = true;
                    interactionRequestResponse.isFinished = true;
                    return false;
                }

                if (IndexInteractionProperty != IndexPropertyValue.True)
                {
                    log.ErrorFormat("QuickSearch Index Interaction is not available state:{0}",IndexInteractionProperty.ToString());
                    interactionRequestResponse.ErrorMessage = ucsProtocolStatus;
                    interactionRequestResponse.isError = true;
                    interactionRequestResponse.isFinished = true;
                    return false;
                }

                // Both caches are emptied before sending, for the same reason as in the plain
                // quick search.
                if (interactionRequestCache.obsCollGridInteractionCache != null)
                {
                    interactionRequestCache.obsCollGridInteractionCache.Clear();
                }
                if (interactionRequestCache.TreeInteractionCache != null)
                {
                    foreach (IInteractionItemViewModel contactViewModel in interactionRequestCache.TreeInteractionCache)
                    {
                        if (contactViewModel.Children != null)
                        {
                            contactViewModel.Children.Clear();
                        }
                    }
                    interactionRequestCache.TreeInteractionCache.Clear();
                }


                var oMessage = new RequestSearch();
                if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
                    oMessage.MaxResults =
                        (NullableInt)(interactionRequestResponse.pageMaxSize *
                                      ContactsOptions.Default.TreeViewAverageInxPerThreadInCache *
                                      interactionRequestResponse.pageNumber +
                                      interactionRequestResponse.pageMaxSize *
                                      ContactsOptions.Default.TreeViewAverageInxPerThreadInCache *
                                      (ContactsOptions.Default.NbPageInCache - 1));
                else oMessage.MaxResults =
                    (NullableInt)(interactionRequestResponse.pageMaxSize*interactionRequestResponse.pageNumber +
                                  interactionRequestResponse.pageMaxSize*(ContactsOptions.Default.NbPageInCache - 1));
                oMessage.IndexName = "interaction";

                // A failure while building the query is logged, and the method goes on to register
                // and send the request.
                try
                {
                    oMessage.Query = searchHelper.GetQuickSearchAdvancedQuery(PeriodTimeSearch,
                        historyContext,
                        searchFilter,
                        advancedSearchCriteria, contactService.GetVersion());
                }
                catch (Exception exc)
                {
                    log.Error("Query Creation Exception:", exc);
                }
                ContactAsyncResponse contactAsyncResponse = new ContactAsyncResponse();
                contactAsyncResponse.dataSourceType = DataSourceType.Main;
                // The Archive period selects the Archive data source, as in the plain quick
                // search.
                if (PeriodTimeSearch.Equals(eTimePeriod.Archive))
                {
                    contactAsyncResponse.dataSourceType = DataSourceType.Archive;
                }
                contactAsyncResponse.UCSVersion = contactService.GetVersion();
                contactAsyncResponse.requestStartTime = DateTime.Now;
                contactAsyncResponse.asyncResponse = interactionRequestResponse;
                IAsyncResult ar = ucsProtocol.BeginRequest(oMessage, Handler.HandleQuickSearchInteraction, null);
                interactionRequestResponse.referenceId = oMessage.ReferenceId;
                requestResponseTable.Add(oMessage.ReferenceId, contactAsyncResponse);
                log.InfoFormat("QuickSearchInteractionAdvanced request {0}={1} handle={2}", "ReferenceID", oMessage.ReferenceId, ar.AsyncWaitHandle);
                return true;

            }
            return false;
        }



        #endregion



        /// <summary>
        /// Releases a quick-search cache by callerId with the same teardown: each tree item's
        /// children, then the tree list and grid list, then the table entry. It returns true
        /// whether or not an entry existed.
        /// </summary>
        public bool QuickSearchInteractionReleaseCache(string callerId)
        {
            log.Info("QuickSearchInteractionRelease");
            InteractionRequestCache interactionRequestCache = null;
            if (interactionCacheTable != null && interactionCacheTable.Contains(callerId))
            {
                interactionRequestCache = (InteractionRequestCache)interactionCacheTable[callerId];
                if (interactionRequestCache.obsCollGridInteractionCache != null)
                {
                    interactionRequestCache.obsCollGridInteractionCache.Clear();
                }
                if (interactionRequestCache.TreeInteractionCache != null)
                {
                    foreach (IInteractionItemViewModel contactViewModel in interactionRequestCache.TreeInteractionCache)
                    {
                        if (contactViewModel.Children != null)
                        {
                            contactViewModel.Children.Clear();
                        }
                    }
                    interactionRequestCache.TreeInteractionCache.Clear();
                }
                interactionCacheTable.Remove(callerId);
            }
            return true;
        }

    }


}
