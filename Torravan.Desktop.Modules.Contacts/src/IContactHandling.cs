using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.SearchContact;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// From a IInteractionManager we load and create new Interaction, cache it in an hastable, and format it for the Xaml
    /// Communication with UCS are asynchrone so we will create a delegate
    /// </summary>
    public interface IContactHandling : IContactRequests

    {
        void ConnectToUCS();
        void DisconnectFromUCS();

        /// <summary>
        /// Still callable; the attribute only raises a compiler warning at call sites, and the
        /// message names the replacement.
        /// </summary>
        [Obsolete("Since 8.1.2, it is replaced by IndexContactProperty")]
        bool isUCSIndexContactEnabled();

        /// <summary>
        /// Still callable; the attribute only raises a compiler warning at call sites, and the
        /// message names the replacement.
        /// </summary>
        [Obsolete("Since 8.1.2, it is replaced by IndexInteractionProperty")]
        bool isUCSIndexInteractionEnabled();

        /// <summary>
        /// Setter counterpart of the read-only ListOfUCSInteractionFields; through this interface
        /// it is the only way to change that list.
        /// </summary>
        void SetListOfUCSInteractionFields(Torravan.Platform.Contacts.Protocols.ContactServer.FieldDataList theListOfUCSInteractionFields);

        /// <summary>
        /// Release a request processed by Contact.
        /// </summary>
        /// <param name="callerId"></param>
        /// <param name="requestId"></param>
        /// <returns></returns>
        bool CancelRequest(string callerId, int? requestId);

        /// <summary>
        /// Exactly as if user selects Contacts search view (All contacts default search)
        /// Methods when defined search criterias
        /// No cache -> call server - Results really from server
        /// if Limited cache numbers - > from cache
        /// if unlimited cache number - default contact search (will dump 100contacts... after wards)
        /// </summary>
        /// <param name="sortCriteria"></param>
        /// <param name="sortAscending"></param>
        /// <param name="advancedSearchCriteria"></param>
        /// <param name="attributesToReturn"></param>
        /// <param name="contactRequestResponse"></param>
        /// <returns></returns>
        bool GetContactListAdvanced(string sortCriteria, bool sortAscending, List<IContactsearchCriteria> advancedSearchCriteria, string[] attributesToReturn, IContactRequestResponse contactRequestResponse);


        /// <summary>
        /// Exactly as if user selects Contacts search view (All contacts default search)
        /// Methods when defined search criterias
        ///  No cache -> call server - Results really from server
        ///  if Limited cache numbers - > from cache
        ///  if unlimited cache number - default contact search (will dump 100contacts... after wards)
        /// </summary>
        /// <param name="sortCriteria"></param>
        /// <param name="sortAscending"></param>
        /// <param name="searchCriteria"></param>
        /// <param name="attributesToSearch"></param>
        /// <param name="attributesToReturn"></param>
        /// <param name="contactRequestResponse"></param>
        /// <returns></returns>
        bool GetContactList(string sortCriteria, bool sortAscending, string searchCriteria, string[] attributesToSearch, string[] attributesToReturn, IContactRequestResponse contactRequestResponse);

        /// <summary>
        /// MVC action contact list view - Release contact in cache - AsyncRequest call
        /// </summary>
        /// <param name="contactRequestResponse"></param>
        /// <returns></returns>
        bool GetContactListReleaseCache(IContactRequestResponse contactRequestResponse);

        /// <summary>
        /// Created to be called from ContactInfoView (update/create contact) to refresh contact information in the display contact similar to current search results - AsyncRequest call
        /// This is not part of the API for partners and should not be documented nor exposed through methods needed by the end customer.
        /// Virtual search with id specified for a minimum number of attributes ( mirror fields)
        /// One result - not the response to the proccessing delegate 
        /// </summary>
        /// <param name="contactHandlingResponse"></param>
        /// <returns></returns>
        bool SearchForOneContactToUpdate(IContactHandlingResponse contactHandlingResponse);

        /// <summary>
        /// Created as a special function for ContactInfoView to refresh contact information in the Contact Attributes Dialog- AsyncRequest call
        /// This is not part of the API for partners and should not be documented nor exposed through methods needed by the end customer.
        /// Virtual search with id specified for a specified list of attributes 
        /// One result - not the response to the proccessing delegate 
        /// </summary>
        /// <param name="attributesToReturn"></param>
        /// <param name="contactHandlingResponse"></param>
        /// <returns></returns>
        bool GetContactAttributes(string[] attributesToReturn, IContactHandlingResponse contactHandlingResponse);
        /// <summary>
        /// MVC action interaction list view - Get display contact from cache
        /// </summary>
        /// <returns></returns>
        IWContact.IIWContact GetDisplayContact(string contactId);

        /// <summary>
        /// MVC action contact list view - Quick search contacts with advanced query - AsyncRequest call
        /// </summary>
        /// <param name="advancedSearchCriteria"></param>
        /// <param name="contactRequestResponse"></param>
        /// <returns></returns>
        bool QuickSearchContactAdvanced(List<IContactsearchCriteria> advancedSearchCriteria, IContactRequestResponse contactRequestResponse);

        /// <summary>
        /// Perpare all requests before call
        /// </summary>
        /// <param name="PeriodTimeSearch"></param>
        /// <param name="historyContext"></param>
        /// <param name="searchFilter"></param>
        /// <param name="sortCriteria"></param>
        /// <param name="sortAscending"></param>
        /// <param name="searchCriteria"></param>
        /// <param name="attributesToSearch"></param>
        /// <param name="attributesToReturn"></param>
        /// <param name="interactionRequestResponse"></param>
        /// <returns></returns>
        bool GetInteractionList(eTimePeriod PeriodTimeSearch, IHistoryContext historyContext, IInteractionSearchFilter searchFilter, string sortCriteria, bool sortAscending, string searchCriteria, string[] attributesToSearch, string[] attributesToReturn, IInteractionRequestResponse interactionRequestResponse);

        /// <summary>
        /// Perpare all requests before call
        /// </summary>
        /// <param name="PeriodTimeSearch"></param>
        /// <param name="historyContext"></param>
        /// <param name="searchFilter"></param>
        /// <param name="sortCriteria"></param>
        /// <param name="sortAscending"></param>
        /// <param name="searchCriteria"></param>
        /// <param name="attributesToSearch"></param>
        /// <param name="attributesToReturn"></param>
        /// <param name="interactionRequestResponse"></param>
        /// <returns></returns>
        bool GetInteractionsForContact(eTimePeriod PeriodTimeSearch, IHistoryContext historyContext, IInteractionSearchFilter searchFilter, string sortCriteria, bool sortAscending, string searchCriteria, string[] attributesToSearch, string[] attributesToReturn, IInteractionRequestResponse interactionRequestResponse);

        /// <summary>
        /// Perpare all requests before call
        /// </summary>
        /// <param name="PeriodTimeSearch"></param>
        /// <param name="historyContext"></param>
        /// <param name="searchFilter"></param>
        /// <param name="sortCriteria"></param>
        /// <param name="sortAscending"></param>
        /// <param name="advancedSearchCriteria"></param>
        /// <param name="attributesToReturn"></param>
        /// <param name="interactionRequestResponse"></param>
        /// <returns></returns>
        bool GetInteractionListAdvanced(eTimePeriod PeriodTimeSearch, IHistoryContext historyContext, IInteractionSearchFilter searchFilter, string sortCriteria, bool sortAscending, List<IContactsearchCriteria> advancedSearchCriteria, string[] attributesToReturn, IInteractionRequestResponse interactionRequestResponse);

        /// <summary>
        /// Perpare all requests before call
        /// </summary>
        /// <param name="PeriodTimeSearch"></param>
        /// <param name="historyContext"></param>
        /// <param name="searchFilter"></param>
        /// <param name="sortCriteria"></param>
        /// <param name="sortAscending"></param>
        /// <param name="advancedSearchCriteria"></param>
        /// <param name="attributesToReturn"></param>
        /// <param name="interactionRequestResponse"></param>
        /// <returns></returns>
        bool GetInteractionsForContactAdvanced(eTimePeriod PeriodTimeSearch, IHistoryContext historyContext, IInteractionSearchFilter searchFilter, string sortCriteria, bool sortAscending, List<IContactsearchCriteria> advancedSearchCriteria, string[] attributesToReturn, IInteractionRequestResponse interactionRequestResponse);


        /// <summary>
        /// MVC action interaction list view - Release  - AsyncRequest call
        /// </summary>
        /// <param name="interactionRequestResponse"></param>
        /// <returns></returns>
        bool GetInteractionListRelease(IInteractionRequestResponse interactionRequestResponse);

        /// <summary>
        ///  MVC action interaction list view - Release interactions in cache - AsyncRequest call
        /// </summary>
        /// <returns></returns>
        bool GetInteractionListReleaseCache(IInteractionRequestResponse interactionRequestResponse);

        /// <summary>
        /// MVC action interaction list view - Release interactions in cache - AsyncRequest call
        /// </summary>
        bool GetInteractionsForContactReleaseCache(string callerId);

        /// <summary>
        /// MVC action quick search interaction from All interaction
        /// </summary>
        bool QuickSearchInteraction(eTimePeriod PeriodTimeSearch, IHistoryContext historyContext, IInteractionSearchFilter searchFilter, string searchCriteria, string[] attributesToSearch, IInteractionRequestResponse interactionRequestResponse);

        /// <summary>
        /// MVC action quick search interaction from All interaction with advanced query
        /// </summary>
        bool QuickSearchInteractionAdvanced(eTimePeriod PeriodTimeSearch, IHistoryContext historyContext, IInteractionSearchFilter searchFilter, List<IContactsearchCriteria> advancedSearchCriteria, IInteractionRequestResponse interactionRequestResponse);

        /// <summary>
        /// MVC action quick search interaction from All interaction - Release interactions in cache - AsyncRequest call
        /// </summary>
        bool QuickSearchInteractionReleaseCache(string callerId);

        /// <summary>
        /// MVC interaction view - Get display interaction from cache
        /// </summary>
        /// <param name="sInteractionId"></param>
        /// <returns></returns>
        bool GetInteractionContent(string sInteractionId, NullableDataSourceType datasource, bool bAttachments, bool bBinary, IInteractionContentHandlingResponse interactionContentHandlingResponse);

        bool DeleteInteractionFromCache(string callerId, string interactionId);

        /// <summary>
        /// MVC interaction view - Get display interaction from cache
        /// </summary>
        /// <param name="sInteractionId"></param>
        /// <returns></returns>
        bool GetInteractionContentSyn(string sInteractionId, NullableDataSourceType datasource, bool bAttachments, bool bBinary, IInteractionContentHandlingResponse interactionContentHandlingResponse);

        /// <summary>
        /// MVC contact info - Create contact without handling the response
        /// </summary>
        /// <param name="contactAttributes"></param>
        /// <param name="contactHandlingResponse"></param>
        /// <returns></returns>
        bool CreateContact(AttributesList contactAttributes, IContactHandlingResponse contactHandlingResponse);

        /// <summary>
        /// MVC contact info - Update contact without handling the response 
        /// </summary>
        /// <param name="contactId"></param>
        /// <param name="deleteAttributes"></param>
        /// <param name="insertAttributes"></param>
        /// <param name="updateAttributes"></param>
        /// <param name="contactHandlingResponse"></param> 
        /// <returns></returns>
        bool UpdateContact(string contactId, DeleteAttributesList deleteAttributes, AttributesList insertAttributes, AttributesList updateAttributes, IContactHandlingResponse contactHandlingResponse);

        bool DeleteContact(string contactId, IContactHandlingResponse contactHandlingResponse);

        /// <summary>
        /// Merge two contacts
        /// </summary>
        /// <param name="sourceContactId"></param>
        /// <param name="destinationContactId"></param>
        /// <param name="reason"></param>
        /// <param name="description"></param>
        /// <param name="contactHandlingResponse"></param>
        /// <returns></returns>    

        bool MergeContacts(string sourceContactId, string destinationContactId, string reason,
                                            string description, IContactHandlingResponse contactHandlingResponse);

        bool UnMergeContacts(string mergedContactId, IContactHandlingResponse contactHandlingResponse);

        int GetCountInteractionsSynchronous(string id);

        IInteractionHandlingResponse DeleteInteracion(string interactionId);

        IInteractionHandlingResponse CreateInteraction(BaseEntityAttributes baseEntityAttributes, InteractionAttributes interactionAttributes, InteractionContent interactionContent);

        IInteractionHandlingResponse UpdateInteraction(BaseEntityAttributes baseEntityAttributes, InteractionAttributes interactionAttributes, InteractionContent interactionContent);

        /// <summary>
        /// Unlike the methods returning IInteractionHandlingResponse, this gives the caller no
        /// result to inspect.
        /// </summary>
        void UpdateInteractionBySend(BaseEntityAttributes baseEntityAttributes, InteractionAttributes interactionAttributes, InteractionContent interactionContent);

        bool UpdateInteractionByAsyncRequest(BaseEntityAttributes baseEntityAttributes, InteractionAttributes interactionAttributes, InteractionContent interactionContent, UIElement control, string caseId);

        /// <summary>
        /// Unlike StopInteraction, this gives the caller no response object to inspect.
        /// </summary>
        void StopInteractionBySend(string interactionId);

        IInteractionHandlingResponse StopInteraction(string interactionId);

        /// <summary>
        /// Lookup a contact, if no one is find and the option is activate, the a new one is create
        /// </summary>
        /// <param name="mediaType">media type: email, ixn_general, ixn_voice, ixn_mm_chat</param>
        /// <param name="kvContactAttributes">Contact attributes</param>
        /// <param name="bCreateContact">if the system have to create a contact if the lookup does not find anyone</param>
        /// <returns></returns>
        IContactHandlingLookupOrCreateResponse LookupOrCreate(string mediaType, KeyValueCollection kvContactAttributes, bool bCreateContact);

        /// <summary>
        /// call this to get the display interaction list to show in the interaction view, it is searching in all interactions
        /// </summary>
        /// <param name="datasource"></param>
        /// <param name="entityType"></param>
        /// <param name="sortCriteriaCollection"></param>
        /// <param name="searchCriteriaCollection"></param>
        /// <param name="attributeListToReturn"></param>
        /// <returns></returns>
        IInteractionRequestResponse GetDisplayInteractionList(NullableDataSourceType datasource, EntityTypes entityType, SortCriteriaCollection sortCriteriaCollection, SearchCriteriaCollection searchCriteriaCollection, StringList attributeListToReturn);

        /// <summary>
        /// Return all interaction for current contact
        /// </summary>
        /// <param name="contactId"></param>
        /// <returns></returns>
        IInteractionRequestResponse GetDisplayInteractionListForContact(string contactId, NullableDataSourceType datasource, SortCriteriaCollection sortCriteriaCollection, SearchCriteriaCollection searchCriteriaCollection, StringList attributeListToReturn);

        bool AssignInteractionToContact(string sContactId, string sInteractionId, IInteractionHandlingResponse interactionHandlingResponse);

        Torravan.Platform.Commons.Protocols.IProtocol GetProtocol();
        IContactService GetContactService();

        /// <summary>
        /// Returns the standard IAsyncResult, so a caller can poll IsCompleted or wait on
        /// AsyncWaitHandle in addition to the response object it passes.
        /// </summary>
        IAsyncResult CallRequestInteractionListGet(NullableDataSourceType datasource, EntityTypes entityType,
                                                          SortCriteriaCollection sortCriteriaCollection,
                                                          SearchCriteriaCollection searchCriteriaCollection,
                                                          StringList attributeListToReturn, IInteractionRequestResponse interactionRequestResponse);

        /// <summary>
        /// Non-generic table: values come back as object and need a cast, and a missing key reads
        /// as null rather than throwing. Get-only here, so callers cannot swap the table, though
        /// they can still change its entries.
        /// </summary>
        Hashtable RequestResponseTable { get; }

        /// <summary>
        /// Same rules as RequestResponseTable: object values needing a cast, null for a missing
        /// key, entries still mutable.
        /// </summary>
        Hashtable ContactCacheTable { get; }

        /// <summary>
        /// Same rules as RequestResponseTable: object values needing a cast, null for a missing
        /// key, entries still mutable.
        /// </summary>
        Hashtable InteractionCacheTable { get; }

        /// <summary>
        /// ChildrenInteraction is passed by ref, so the implementation may replace the caller's
        /// collection, and the argument must be a variable or field, not a property.
        /// </summary>
        void AddParentsToTree(SortableObservableCollection<IInteractionItemViewModel> TreeInteraction, IIWInteraction iWInteraction, ObservableCollection<IIWInteraction> fullCache, ref SortableObservableCollection<IInteractionItemViewModel> ChildrenInteraction);

        void AddChildrenInteractionsToTree(SortableObservableCollection<IInteractionItemViewModel> TreeInteraction, SortableObservableCollection<IInteractionItemViewModel> childrenInteractions);

        IndexPropertyValue IndexInteractionProperty { get; set; }

        IndexPropertyValue IndexSRLProperty { get; set; }

        /// <summary>
        /// Read-only here; set it through SetListOfUCSInteractionFields.
        /// </summary>
        FieldDataList ListOfUCSInteractionFields { get; }

    }
}
