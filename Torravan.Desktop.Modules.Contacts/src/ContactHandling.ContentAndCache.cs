/*
 * Fetches the stored content of one interaction from the contact server (UCS) and keeps the
 * in-memory contact and interaction caches in step with changes. GetInteractionContent sends the
 * request and returns at once: it parks the caller's response object in requestResponseTable under
 * the request's ReferenceId for a callback to complete. GetInteractionContentSyn blocks on the
 * same request and fills the response object itself. The cache methods walk every entry of
 * contactCacheTable or interactionCacheTable, each holding a flat observable list and, for
 * interactions, a two-level tree grouped by ThreadId. AddParentsToTree is called per interaction
 * to place roots and collect pending children, then AddChildrenInteractionsToTree attaches those
 * children; AddInteractionToTree adds one new interaction to an existing tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Broadcast;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.Search;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;

namespace Torravan.Desktop.Modules.Contacts
{

    /// <summary>
    /// Implementation of asynchronous contact request handling
    /// </summary>
    partial class ContactHandling : IContactHandling, IContactRequests, INotifyPropertyChanged
    {
        #region Implementation of IContactRequests

        #region GetInteractionContent
        /// <summary>
        /// Creates the get interaction content request.
        /// </summary>
        /// <param name="sInteractionId">The interaction id.</param>
        /// <param name="datasource">The datasource.</param>
        /// <param name="bAttachments">if set to <c>true</c> [includes attachments].</param>
        /// <param name="bBinary">if set to <c>true</c> [includes binary content].</param>
        /// <param name="interactionContentHandlingResponse">The interaction content handling response.</param>
        /// <returns></returns>
        public bool GetInteractionContent(string sInteractionId,
                                          NullableDataSourceType datasource,
                                          bool bAttachments,
                                          bool bBinary,
                                          IInteractionContentHandlingResponse interactionContentHandlingResponse)
        {
            // The answer is not produced here: the method only validates, sends, and records what
            // the callback needs, so a true result means the request was sent, not that content
            // arrived.
            log.Info("GetInteractionContent");

            // With no response object there is nothing to report into, so no request is sent and
            // the caller only gets false.
            if (interactionContentHandlingResponse == null)
            {
                log.Info("GetInteractionContent : Empty interactionContentHandlingResponse, no get interaction content !");
                return false;
            }

            String errorMessage = "";
            // When the connection check fails, the response object is completed at once (error
            // text, isError and isFinished set), so a caller polling isFinished stops waiting
            // without any callback.
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("GetInteractionContent not connected to UCS");
                interactionContentHandlingResponse.ErrorMessage = errorMessage;
                interactionContentHandlingResponse.isError = true;
                interactionContentHandlingResponse.isFinished = true;
                return false;
            }

            RequestGetInteractionContent requestGetInteractionContent = new RequestGetInteractionContent();
            // The NullableBool casts turn the two plain flags into the request's nullable fields;
            // a null datasource is passed through unchanged.
            requestGetInteractionContent.DataSource = datasource;
            requestGetInteractionContent.IncludeAttachments = (NullableBool)bAttachments;
            requestGetInteractionContent.IncludeBinaryContent = (NullableBool)bBinary;
            requestGetInteractionContent.InteractionId = sInteractionId;

            StringList alNeededInteractionAttributes = null;

            ContactAsyncResponse contactAsyncResponse = new ContactAsyncResponse();
            contactAsyncResponse.requestStartTime = DateTime.Now;
            contactAsyncResponse.asyncResponse = interactionContentHandlingResponse;
            // The data source type is kept with the pending entry only when the caller gave one;
            // otherwise the field keeps its default.
            if (! datasource.IsNull)
            {
                contactAsyncResponse.dataSourceType = (DataSourceType)datasource;
            }
            
            // BeginRequest returns without waiting; the reply is delivered to
            // Handler.HandleInteractionContent, with alNeededInteractionAttributes (always null
            // here) passed as the async state.
            IAsyncResult req = ucsProtocol.BeginRequest(requestGetInteractionContent,
                                                     new AsyncCallback(Handler.HandleInteractionContent),
                                                     alNeededInteractionAttributes);
            // ReferenceId is read after BeginRequest and used as the key, so the pending response
            // is filed under the id the request carries once it has been submitted.
            int? referenceId = requestGetInteractionContent.ReferenceId;
            // The entry pairs the caller's response object with the request start time so the
            // reply can be matched back to this call.
            requestResponseTable.Add(referenceId, contactAsyncResponse);

            log.InfoFormat("GetInteractionContent request ReferenceID={0} handle={1}", referenceId, req.AsyncWaitHandle);
            
            return true;
        }

        /// <summary>
        /// Get Interaction Content Synchronous
        /// </summary>
        /// <param name="sInteractionId">The interaction id.</param>
        /// <param name="datasource">The datasource.</param>
        /// <param name="bAttachments">if set to <c>true</c> [includes attachments].</param>
        /// <param name="bBinary">if set to <c>true</c> [includes binary content].</param>
        /// <param name="interactionContentHandlingResponse">The interaction content handling response.</param>
        /// <returns></returns>
        public bool GetInteractionContentSyn(string sInteractionId,
                                             NullableDataSourceType datasource,
                                             bool bAttachments,
                                             bool bBinary,
                                             IInteractionContentHandlingResponse interactionContentHandlingResponse)
        {
            // Same request as GetInteractionContent, but sent with the blocking Request call, and
            // the reply is copied into the response object before returning.
            log.Info("GetInteractionContentSyn");

            if (interactionContentHandlingResponse == null)
            {
                log.Info("GetInteractionContentSyn : Empty interactionContentHandlingResponse, no get interaction content !");
                return false;
            }

            String errorMessage = "";
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("GetInteractionContentSyn not connected to UCS");
                interactionContentHandlingResponse.ErrorMessage = errorMessage;
                interactionContentHandlingResponse.isError = true;
                interactionContentHandlingResponse.isFinished = true;
                return false;
            }

            RequestGetInteractionContent requestGetInteractionContent = new RequestGetInteractionContent();
            requestGetInteractionContent.DataSource = datasource;
            requestGetInteractionContent.IncludeAttachments = (NullableBool)bAttachments;
            requestGetInteractionContent.IncludeBinaryContent = (NullableBool)bBinary;
            requestGetInteractionContent.InteractionId = sInteractionId;

            DateTime? before = null;
            // before stays null unless debug logging is on for the request logger, so the
            // timestamp is only taken when LogContactResquest can use it.
            if (logContactResquest.IsDebugEnabled)
            {
                before = DateTime.Now;

            }
            // Blocks the calling thread until the server answers or the protocol gives up.
            IMessage eventMessage = ucsProtocol.Request(requestGetInteractionContent);
            LogContactResquest("GetInteractionContentSyn", before, eventMessage);

            AbstractMessage message = null;

            try
            {
                // The as cast yields null for any reply that is not an AbstractMessage; both
                // checks below then fail and the method falls through to return true.
                message = eventMessage as Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessage;

                //error
                EventError eventError = message as EventError;
                // A server-side error completes the response with isError and a display message
                // built by errorMessageToDisplay, and returns false.
                if (eventError != null)
                {
                    interactionContentHandlingResponse.isError = true;
                    interactionContentHandlingResponse.ErrorMessage = errorMessageToDisplay(eventError);
                    log.ErrorFormat("GetInteractionContentSyn error:{0}", eventError.FaultString);

                    interactionContentHandlingResponse.isFinished = true;
                    eventError = null; message = null;
                    return false;
                }

                //OK
                EventGetInteractionContent eventGetInteractionContent = message as EventGetInteractionContent;

                // Only an EventGetInteractionContent reply fills interactionContent and sets
                // isFinished; any other message type leaves the response object untouched.
                if (eventGetInteractionContent != null)
                {
                    int? referenceId = eventGetInteractionContent.ReferenceId;
                    log.InfoFormat("GetInteractionContentSyn event ReferenceID={0}", referenceId);

                    interactionContentHandlingResponse.interactionContent.Attachments = eventGetInteractionContent.Attachments;
                    // The reply carries no data source type, so it is taken from the request
                    // argument when one was given.
                    if (!datasource.IsNull)
                    {
                        interactionContentHandlingResponse.interactionContent.DataSourceType = (DataSourceType)datasource;
                    }
                    interactionContentHandlingResponse.interactionContent.EntityAttributes = eventGetInteractionContent.EntityAttributes;
                    interactionContentHandlingResponse.interactionContent.InteractionAttributes = eventGetInteractionContent.InteractionAttributes;
                    interactionContentHandlingResponse.interactionContent.InteractionContent = eventGetInteractionContent.InteractionContent;
                    interactionContentHandlingResponse.isFinished = true;

                    log.Debug("GetInteractionContentSyn attributes : " + eventGetInteractionContent.ToString());
                }
            }
            catch (Exception exc)
            {
                log.Error("GetInteractionContentSyn Exception", exc);
            }
            // True is returned for a content reply, for an unexpected reply type and after a
            // logged exception alike; only the error reply and the two early checks return false.
            return true;

        }
        #endregion GetInteractionContent

        #region Cache

        /// <summary>
        /// Applies one contact change to every cached contact query. Create appends the contact to
        /// every cache whose list exists, whatever that query's criteria were. Update and Delete
        /// act on the first item with the same Id. Any exception is logged and swallowed, so a
        /// failure part way leaves earlier caches changed and later ones not.
        /// </summary>
        private void updateContactCache(IWContact.IIWContact contact, CacheUpdateAction cacheUpdateAction)
        {
            try
            {
                foreach (DictionaryEntry entry in contactCacheTable)
                {
                    var contactCache = entry.Value as ContactRequestCache;

                    if (contactCache != null && contactCache.obsCollContactCache != null)
                    {
                        if (cacheUpdateAction == CacheUpdateAction.Create)
                        {
                            contactCache.obsCollContactCache.Add(contact);
                        }
                        else
                        {
                            int index = 0;
                            // index tracks the position of item by hand because the list is walked
                            // with foreach.
                            foreach (IWContact.IIWContact item in contactCache.obsCollContactCache)
                            {
                                if (item.Id == contact.Id)
                                {
                                    switch (cacheUpdateAction)
                                    {
                                        case CacheUpdateAction.Update:
                                            contactCache.obsCollContactCache[index] = contact;
                                            break;
                                        case CacheUpdateAction.Delete:
                                            contactCache.obsCollContactCache.RemoveAt(index);
                                            break;
                                    }

                                    // Leaving the loop right after the replace or remove keeps the
                                    // foreach from moving on over a list that has just been
                                    // modified; it also means only the first item with that Id is
                                    // changed.
                                    break;
                                }

                                index++;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                log.Error("UpdateContactCache " + exc.ToString());
            }
        }

        /// <summary>
        /// Applies one interaction change to every cached interaction query, first to the flat grid
        /// list and then to the thread tree. Create appends to the grid and adds a tree node
        /// through AddInteractionToTree; Update and Delete look the item up by Id. As in
        /// updateContactCache, exceptions are logged and later caches are skipped.
        /// </summary>
        private void updateInteractionCache(IWInteraction.IIWInteraction interaction, CacheUpdateAction cacheUpdateAction)
        {
            try
            {
                foreach (DictionaryEntry entry in interactionCacheTable)
                {
                    var interactionCache = entry.Value as InteractionRequestCache;

                    if (interactionCache != null)
                    {
                        // Update grid interaction cache
                        if (interactionCache.obsCollGridInteractionCache != null)
                        {
                            if (cacheUpdateAction == CacheUpdateAction.Create)
                            {
                                interactionCache.obsCollGridInteractionCache.Add(interaction);
                            }
                            else
                            {
                                int index = 0;
                                int? indexToRemove = null;
                                // Unlike the contact version, a delete only records the position
                                // here and removes after the loop ends, so the list is never
                                // changed while being enumerated.
                                foreach (IWInteraction.IIWInteraction item in interactionCache.obsCollGridInteractionCache)
                                {
                                    if (item.Id == interaction.Id)
                                    {
                                        switch (cacheUpdateAction)
                                        {
                                            case CacheUpdateAction.Update:
                                                interactionCache.obsCollGridInteractionCache[index] = interaction;
                                                break;
                                            case CacheUpdateAction.Delete:
                                                indexToRemove = index;
                                                break;
                                        }

                                        break;
                                    }
                                    index++;
                                }

                                if (indexToRemove.HasValue)
                                {
                                    interactionCache.obsCollGridInteractionCache.RemoveAt(indexToRemove.Value);
                                }
                            }
                        }

                        // Update tree cache
                        if (interactionCache.TreeInteractionCache != null)
                        {
                            // A new interaction is placed in the tree by ThreadId through
                            // AddInteractionToTree, either under an existing root of the same
                            // thread or as a new root at the top.
                            if (cacheUpdateAction == CacheUpdateAction.Create)
                            {
                                AddInteractionToTree(interactionCache.TreeInteractionCache, interaction);
                            }
                            else
                            {
                                int index = 0;
                                int? indexTab = null, indexTabChild = null;
                                // The tree has two levels: each root node may hold Children, and
                                // both levels are searched for a node whose Inx_Id equals the
                                // interaction Id.
                                foreach (IInteractionItemViewModel item in interactionCache.TreeInteractionCache)
                                {
                                    // A match at root level breaks out of the whole search, so for
                                    // a root the children of that root are never examined.
                                    if (item.Inx_Id == interaction.Id)
                                    {
                                        switch (cacheUpdateAction)
                                        {
                                            case CacheUpdateAction.Update:
                                                // Attributes are rebuilt from the interaction's list
                                                // rather than merged into the old ones, so names no
                                                // longer present disappear from the node.
                                                IDictionary<string, string> newAttrs = new BindingDictionary<string, string>();
                                                // When an attribute name repeats, the first
                                                // non-empty value wins, as when the tree is loaded.
                                                foreach (IDataInteraction element in interaction.ListDataInteraction)
                                                {
                                                    AddInteractionAttribute(newAttrs, element);
                                                }
                                                interactionCache.TreeInteractionCache[index].BaseInteractionAttributes = newAttrs;
                                                break;
                                            case CacheUpdateAction.Delete:
                                                indexTab = index;
                                                break;
                                        }

                                        break;
                                    }

                                    // A match among a root's children breaks only the inner loop;
                                    // the outer loop keeps going and index keeps counting.
                                    if (item.Children != null)
                                    {
                                        int subIndex = 0;
                                        foreach (IInteractionItemViewModel subElem in item.Children)
                                        {
                                            if (subElem.Inx_Id == interaction.Id)
                                            {
                                                switch (cacheUpdateAction)
                                                {
                                                    case CacheUpdateAction.Update:
                                                        IDictionary<string, string> newAttrs = new Dictionary<string, string>();
                                                        foreach (IDataInteraction element in interaction.ListDataInteraction)
                                                        {
                                                            AddInteractionAttribute(newAttrs, element);
                                                        }
                                                        // An update to a child only replaces its attribute
                                                        // dictionary; its position and Parent link are left
                                                        // as they were.
                                                        interactionCache.TreeInteractionCache[index].Children[subIndex].BaseInteractionAttributes = newAttrs;
                                                        break;
                                                    case CacheUpdateAction.Delete:
                                                        // Both indexes are recorded so the child can be
                                                        // removed from the right root after the search.
                                                        indexTabChild = subIndex;
                                                        indexTab = index;
                                                        break;
                                                }

                                                break;
                                            }
                                            subIndex++;
                                        }
                                    }
                                    index++;
                                }

                                // Delete rules: a matched child is removed from its root; a
                                // matched root with children takes over the first child's
                                // attributes and that child is removed; a root without children is
                                // removed. Example: root P with children [C1, C2], deleting P
                                // leaves P's node showing C1's attributes with children [C2]. Only
                                // BaseInteractionAttributes is copied, so the node keeps P's
                                // Inx_Id and other properties.
                                if (indexTab.HasValue) // The interaction was found
                                {
                                    if (indexTabChild.HasValue) // the child is to remove
                                    {
                                        interactionCache.TreeInteractionCache[indexTab.Value].Children.RemoveAt(indexTabChild.Value);
                                    }
                                    else
                                    {
                                        if (interactionCache.TreeInteractionCache[indexTab.Value].Children != null && interactionCache.TreeInteractionCache[indexTab.Value].Children.Count > 0)
                                        {
                                            interactionCache.TreeInteractionCache[indexTab.Value].BaseInteractionAttributes = interactionCache.TreeInteractionCache[indexTab.Value].Children[0].BaseInteractionAttributes;
                                            interactionCache.TreeInteractionCache[indexTab.Value].Children.RemoveAt(0);
                                        }
                                        else
                                        {
                                            interactionCache.TreeInteractionCache.RemoveAt(indexTab.Value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are logged with the full exception text and not rethrown, so callers of
                // the cache update never see them.
                log.Error("UpdateInteractionCache " + exc.ToString());
            }
        }
        #endregion

        #region delete interaction from cache
        /// <summary>
        /// Deletes the interaction in the cache
        /// </summary>
        /// <param name="callerId">the caller Id to search interaction into</param>
        /// <param name="interactionId">the interaction id</param>
        /// <returns>Boolean, true if delete success, false if not</returns>
        public bool DeleteInteractionFromCache(string callerId, string interactionId)
        {
            // Removes one interaction from the grid list and the tree of a single caller's cache,
            // using the same tree rules as a delete in updateInteractionCache.
            log.Info("DeleteInteractionFromCache callerId: " + callerId + ", interactionId: " + interactionId);

            InteractionRequestCache interactionCache = null;

            // Only the cache stored under callerId is touched; if the table is null or has no such
            // key, nothing is changed.
            if (interactionCacheTable != null && interactionCacheTable.Contains(callerId))
            {
                // The direct cast throws if the entry under callerId is not an
                // InteractionRequestCache; there is no catch in this method.
                interactionCache       = (InteractionRequestCache)interactionCacheTable[callerId];

                if (interactionCache.obsCollGridInteractionCache != null)
                {
                    foreach (IWInteraction.IIWInteraction item in interactionCache.obsCollGridInteractionCache)
                    {
                        if (item.Id == interactionId)
                        {
                            // Remove is safe inside the foreach only because the loop breaks right
                            // after it; only the first item with that Id is removed.
                            interactionCache.obsCollGridInteractionCache.Remove(item);
                            break;
                        }
                    }
                }

                if (interactionCache.TreeInteractionCache != null)
                {
                    int index = 0;
                    int? indexTab = null, indexTabChild = null;
                    // Same two-level search as in updateInteractionCache: a root match stops
                    // everything, a child match stops only the inner loop.
                    foreach (IInteractionItemViewModel item in interactionCache.TreeInteractionCache)
                    {
                        if (item.Inx_Id == interactionId)
                        {
                            indexTab = index;
                            break;
                        }

                        if (item.Children != null)
                        {
                            int subIndex = 0;
                            foreach (IInteractionItemViewModel subElem in item.Children)
                            {
                                if (subElem.Inx_Id == interactionId)
                                {
                                    indexTabChild = subIndex;
                                    indexTab = index;
                                    break;
                                }
                                subIndex++;
                            }
                        }
                        index++;
                    }

                    // The root-removal path promotes the first child in place of the deleted root,
                    // exactly as in updateInteractionCache.
                    if (indexTab.HasValue) // The interaction was found
                    {
                        if (indexTabChild.HasValue) // the child is to remove
                        {
                            interactionCache.TreeInteractionCache[indexTab.Value].Children.RemoveAt(indexTabChild.Value);
                        }
                        else
                        {
                            if (interactionCache.TreeInteractionCache[indexTab.Value].Children != null && interactionCache.TreeInteractionCache[indexTab.Value].Children.Count > 0)
                            {
                                interactionCache.TreeInteractionCache[indexTab.Value].BaseInteractionAttributes = interactionCache.TreeInteractionCache[indexTab.Value].Children[0].BaseInteractionAttributes;
                                interactionCache.TreeInteractionCache[indexTab.Value].Children.RemoveAt(0);
                            }
                            else
                            {
                                interactionCache.TreeInteractionCache.RemoveAt(indexTab.Value);
                            }
                        }
                    }
                }
            }

            // Always returns true, whether or not the caller's cache or the interaction was found.
            return true;
        }
        #endregion

        /// <summary>
        /// Adds one attribute to a tree item's attributes. When its name repeats, the first
        /// non-empty value wins, as in AddParentsToTree.
        /// </summary>
        private static void AddInteractionAttribute(IDictionary<string, string> attributes, IDataInteraction element)
        {
            // Example: elements (Subject, ""), (Subject, "Hi"), (Subject, "Other") give Subject =
            // "Hi": the empty first value is replaced, and the later non-empty one is ignored. A
            // name seen once keeps its value even if it is empty or null.
            if (!attributes.ContainsKey(element.Name))
            {
                attributes.Add(element.Name, element.Value);
            }
            else if (String.IsNullOrEmpty(attributes[element.Name]))
            {
                attributes.Remove(element.Name);
                attributes.Add(element.Name, element.Value);
            }
        }

        /// <summary>
        /// Loads interactions in tree
        /// </summary>
        /// <param name="TreeInteraction">the collection to the interactions parent</param>
        /// <param name="iWInteraction">the interaction to load</param>
        /// <param name="fullCache">the collection of all interactions</param>
        public void AddParentsToTree(SortableObservableCollection<IInteractionItemViewModel> TreeInteraction,
                                     IWInteraction.IIWInteraction iWInteraction,
                                     ObservableCollection<IWInteraction.IIWInteraction> fullCache,
                                     ref SortableObservableCollection<IInteractionItemViewModel> ChildrenInteraction)
        {
            // The view model is resolved from the Unity container, so each interaction gets a
            // fresh node built the way the container is configured.
            IInteractionItemViewModel interactionItemViewModel = container.Resolve<IInteractionItemViewModel>();
            IDictionary<string, string> interactionAttributes = new BindingDictionary<string, string>();

            foreach (IDataInteraction element in iWInteraction.ListDataInteraction)
            {
                AddInteractionAttribute(interactionAttributes, element);
            }

            interactionItemViewModel.TheBaseInteraction = iWInteraction;
            interactionItemViewModel.BaseInteractionAttributes = interactionAttributes;
            interactionItemViewModel.Inx_Id = iWInteraction.Id;

            // The loop does not stop at the first hit, so if ThreadId or ParentId appear more than
            // once the last value wins, unlike the attribute dictionary above.
            foreach (IDataInteraction element in iWInteraction.ListDataInteraction)
            {
                if (string.Compare("ThreadId", element.Name) == 0)
                {
                    interactionItemViewModel.ThreadId = element.Value;
                }

                if (string.Compare("ParentId", element.Name) == 0)
                {
                    interactionItemViewModel.ParentId = element.Value;
                }
            }

            // An interaction becomes a root when it has no ParentId or when its parent is not in
            // fullCache; otherwise it waits in ChildrenInteraction for
            // AddChildrenInteractionsToTree.
            if ( string.IsNullOrEmpty(interactionItemViewModel.ParentId) ||
                 ( !string.IsNullOrEmpty(interactionItemViewModel.ParentId) && ParentExists(interactionItemViewModel.ParentId, fullCache) == false ) )
            {
                interactionItemViewModel.Type = "ParentInteraction";
                interactionItemViewModel.IsExpanded = true;
                interactionItemViewModel.Parent = null;

                // TreeInteraction is not passed by ref, so a collection created here is seen only
                // by this call and the node added to it does not reach the caller.
                if (TreeInteraction == null)
                {
                    TreeInteraction = new SortableObservableCollection<IInteractionItemViewModel>();
                }

                TreeInteraction.Add(interactionItemViewModel);
            }
            else
            {
                interactionItemViewModel.Type = "ChildInteraction";
                // ChildrenInteraction must already exist: it is passed by ref but only added to,
                // never created here.
                ChildrenInteraction.Add(interactionItemViewModel);
            }
        }
        //check if the parent exist
        private bool ParentExists(string parentId, ObservableCollection<IWInteraction.IIWInteraction> fullCache)
        {
            // Ids are compared with string.Compare, which is case-sensitive, unlike the
            // case-insensitive comparisons in AddChildrenInteractionsToTree.
            bool parentExist = false;

            foreach (IWInteraction.IIWInteraction element in fullCache)
            {
                if (string.Compare(element.Id, parentId) == 0)
                {
                    parentExist = true;
                    break;
                }
            }

            return parentExist;
        }

        //load the child
        public void AddChildrenInteractionsToTree(SortableObservableCollection<IInteractionItemViewModel> TreeInteraction, SortableObservableCollection<IInteractionItemViewModel> childrenInteractions)
        {
            // Collects the children that could not be placed this pass because their parent is
            // itself still waiting to be placed.
            SortableObservableCollection<IInteractionItemViewModel> _childrenInteractions = new SortableObservableCollection<IInteractionItemViewModel>();

            foreach (IInteractionItemViewModel _child in childrenInteractions)
            {
                IInteractionItemViewModel _parent = null;

                if (TreeInteraction != null)
                {
                    int index = 0;
                    foreach (IInteractionItemViewModel element in TreeInteraction)
                    {
                        // Only roots of the same thread (ThreadId compared without case) are
                        // candidates for the parent.
                        if (string.Compare(element.ThreadId, _child.ThreadId, true) == 0)
                        {
                            // When the parent is the root itself, index remains at its last value,
                            // normally 0, so the child is inserted at the top of the root's
                            // Children.
                            if (string.Compare(element.Inx_Id, _child.ParentId, true) == 0)
                            {
                                _parent = element;
                                break;
                            }
                            else
                            {
                                // When the parent is already a child of this root, the new node
                                // goes under the same root, right after its parent. Example:
                                // parent at Children position 2 gives insert index 3, so the tree
                                // stays two levels deep.
                                foreach (IInteractionItemViewModel element1 in element.Children)
                                {
                                    if (string.Compare(element1.Inx_Id, _child.ParentId, true) == 0)
                                    {
                                        _parent = element;
                                        index = element.Children.IndexOf(element1) + 1;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // A child is attached only when its root has a Children collection and does
                    // not already hold a node with the same Inx_Id, so running the method twice
                    // over the same input adds no duplicates.
                    if (_parent != null)
                    {
                        if (_parent.Children != null)
                        {
                            bool exists = false;
                            foreach (IInteractionItemViewModel element in _parent.Children)
                            {
                                if (element.Inx_Id.Equals(_child.Inx_Id))
                                {
                                    exists = true;
                                    break;
                                }
                            }

                            if (!exists)
                            {
                                _child.Parent = _parent;
                                _parent.Children.Insert(index, _child);
                            }
                        }
                    }
                    else  //if the parent has not been found in the current tree, look for it among the pending children
                    {
                        // Example: children C2 (parent C1) and C3 (parent C2) are pending and C1
                        // is under a root. If C3 comes first, C2 is not yet in the tree, so C3 is
                        // deferred. C2 is then placed, and the recursive call places C3 after it.
                        bool foundParent = false;
                        foreach (IInteractionItemViewModel element in childrenInteractions)
                        {
                            foundParent = (string.Compare(element.Inx_Id, _child.ParentId) == 0 ? true : false);
                            if (foundParent)
                            {
                                _childrenInteractions.Add(_child);
                                break;
                            }
                        }

                        // A child whose parent is neither in the tree nor pending is only logged
                        // at debug level and left out of the tree.
                        if (!foundParent)
                        {
                            log.DebugFormat("Parent {0} of interaction {1} was not returned by UCS, so we can't display this interation in the tree", _child.ParentId, _child.Inx_Id);
                        }
                    }
                }
            }

            // Recurses only with the deferred children, so each pass works on the ones still
            // waiting.
            if (_childrenInteractions.Count() > 0)
            {
                AddChildrenInteractionsToTree(TreeInteraction, _childrenInteractions);
            }
        }
        /// <summary>
        /// Add elemn to the tree
        /// </summary>
        /// <param name="TreeInteraction">the Main Tree</param>
        /// <param name="iWInteraction">the interaction to load</param>
        public void AddInteractionToTree(SortableObservableCollection<IInteractionItemViewModel> TreeInteraction, IWInteraction.IIWInteraction iWInteraction)
        {
            // Places one new interaction into an existing tree: it joins the first root of the
            // same thread as a child, or becomes a new root at the top. Unlike AddParentsToTree,
            // ParentId is read but not used for placement, so within a thread every new
            // interaction hangs directly under the root.
            IInteractionItemViewModel interactionItemViewModel = container.Resolve<IInteractionItemViewModel>();
            interactionItemViewModel.Type = "ChildInteraction";
            // Attributes are read with the same first-non-empty rule used when the tree is loaded,
            // so a created node shows the same values a reload would.
            IDictionary<string, string> interactionAttributes = new Dictionary<string, string>();

            // When an attribute name repeats, the first non-empty value wins, as in AddParentsToTree.
            foreach (IDataInteraction element in iWInteraction.ListDataInteraction)
            {
                AddInteractionAttribute(interactionAttributes, element);
            }

            interactionItemViewModel.TheBaseInteraction = iWInteraction;
            interactionItemViewModel.BaseInteractionAttributes = interactionAttributes;
            interactionItemViewModel.Inx_Id = iWInteraction.Id;

            foreach (IDataInteraction element in iWInteraction.ListDataInteraction)
            {
                if (string.Compare("ThreadId", element.Name) == 0)
                {
                    interactionItemViewModel.ThreadId = element.Value;
                }

                if (string.Compare("ParentId", element.Name) == 0)
                {
                    interactionItemViewModel.ParentId = element.Value;
                }
            }

            IInteractionItemViewModel parent = null;
            if (TreeInteraction != null)
            {
                foreach (IInteractionItemViewModel element in TreeInteraction)
                {
                    // ThreadId is compared with ==, which is case-sensitive; two interactions both
                    // without a ThreadId also match, since null == null is true.
                    if (element.ThreadId == interactionItemViewModel.ThreadId)
                    {
                        parent = element;
                        break;
                    }
                }
            }


            // Type was set to ChildInteraction above and is overwritten here when no root of the
            // thread exists.
            if (parent == null)
            {
                interactionItemViewModel.Type = "ParentInteraction";
                interactionItemViewModel.IsExpanded = true;

                interactionItemViewModel.Parent = null;

                if (TreeInteraction == null)
                {
                    TreeInteraction = new SortableObservableCollection<IInteractionItemViewModel>();
                }
                // A new root is inserted at position 0 so the newest thread appears first. As in
                // AddParentsToTree, a collection created here for a null TreeInteraction is not
                // returned to the caller.
                TreeInteraction.Insert(0, interactionItemViewModel);
            }
            else
            {
                interactionItemViewModel.Parent = parent;
                // The node is not added when its Id equals the root's or one of the root's
                // children, so re-creating a known interaction leaves the tree unchanged.
                bool exists = ((parent.Inx_Id == interactionItemViewModel.Inx_Id) ? true : false);
                if (exists == false)
                {
                    foreach (IInteractionItemViewModel element in parent.Children)
                    {
                        exists = (interactionItemViewModel.Inx_Id == element.Inx_Id) ? true : false;
                        if (exists)
                        {
                            break;
                        }
                    }
                }

                if (exists == false)
                {
                    parent.Children.Add(interactionItemViewModel);
                }
            }
        }
        #endregion
    }
}
