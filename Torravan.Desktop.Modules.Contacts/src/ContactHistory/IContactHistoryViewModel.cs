/*
 * Contract for the contact history view model. It filters, searches and pages interactions for a
 * contact or context, fetches interaction content, and keeps both a flat list and a tree of
 * interaction items for display. Searches come in quick, basic and advanced forms and write into
 * collections the caller supplies, for a given ModeListView. It also holds the view, the alert
 * view model, archive permissions, panel layout and the displayed contact, whose changes are
 * announced by an event. Initialize(context) and Release bracket its life.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public interface IContactHistoryViewModel : ISubRoom
    {
        object Context { get; set; }

        //Filter
        bool FilterVoiceActivated { get; set; }
        bool FilterEmailActivated { get; set; }
        bool FilterChatActivated { get; set; }
        bool FilterSmsActivated { get; set; }
        bool FilterOpenMediaActivated { get; set; }
        /// <summary>
        /// Beside the five media bools, InteractionFilter and ConditionByCustomAttribute are
        /// untyped Hashtables, so their keys and values are objects that readers must cast.
        /// </summary>
        Hashtable InteractionFilter { get; set; }
        Hashtable ConditionByCustomAttribute { get; set; }

        string HeaderIDLanguage { get; }
        string Header { get; }

        //View
        IMyContactHistoryView View { get; set; }

        //Permission
        bool CanAccessArchive { get; set; }

        //Period-Time-Search
        eTimePeriod PeriodTimeSearchMinValue { get; set; }
        /// <summary>
        /// PeriodTimeSearchMinValue and PeriodTimeSearch are both settable eTimePeriod values, and
        /// this contract enforces no ordering between them.
        /// </summary>
        eTimePeriod PeriodTimeSearch { get; set; }

        //Common Request
        int PageMaxSize { get; set; }

        //ContactCount
        bool ContactCount { get; set; }

        //To prevent sending requestUCS when assigning a contact
        bool isSearchingAssignContact { get; set; }

        // Management Search, 
        bool IsSearchable { get; }
        /// <summary>
        /// IsSearchable is read-only while IsAdvancedSearchEnabled can be set; IsSearchEnabled()
        /// further down is a separate method.
        /// </summary>
        bool IsAdvancedSearchEnabled { set; get;}

        //OverViewContact :  information details.
        void ClearIWContactCurrent();
        IIWContact GetIWContactCurrent();

        IIWInteractionContent GetInteractionContentCurrent();
        void GetInteractionContent(string sInteractionId);
        /// <summary>
        /// GetInteractionContent returns nothing while GetInteractionContentSyn returns a bool;
        /// GetInteractionContentCurrent reads back an IIWInteractionContent.
        /// </summary>
        bool GetInteractionContentSyn(string sInteractionId);

        //Others 
        bool isMarkDonePossible(IIWInteraction iInteraction);
        void SetHistoryContext(string contextType, string contextValue);
        /// <summary>
        /// The IHistoryContext returned here is the argument type that
        /// IManagerInteractionContactAttributes turns into IInteractionContactAttributes, the type
        /// GetInteractionContactAttributes() returns.
        /// </summary>
        IHistoryContext GetHistoryContext();

        // For ContactDetail if its scope is Context Object
        bool IsSearchEnabled();

        bool IsContactOwnerIdScope { get; set; }

        //Pass untimate searching
        bool CanSearchArchive { get; }

        //Attribut Manager
        IInteractionContactAttributes GetInteractionContactAttributes();
        void initInteractionContactAttibutes();

        //Stop Search
        bool StopSearch();

        //Get ContactID
        string GetContactID();

        IContactAttributeField[] GetDisplayAttributFieldContactsInGrid();
        string[] GetDisplayFieldContactsInGrid();

        //Contact history
        void QuickSearchAdvancedMode(ModeListView ModeTreeView, int pageNumber, ObservableCollection<IAdvancedSearchContact> advancedSearchCriteria, bool matchAllConditions, string sortAttribute, bool sortAscending, ObservableCollection<IWInteraction.IIWInteraction> observableCollectionContactDirectory, SortableObservableCollection<IInteractionItemViewModel> InteractionTreeContactHistory);
        /// <summary>
        /// Each search takes a ModeListView plus two targets: a flat ObservableCollection and a
        /// SortableObservableCollection tree. Advanced forms add the criteria and
        /// matchAllConditions, basic and quick forms take a valueToSearch, and QuickSearch has no
        /// sort arguments.
        /// </summary>
        void SearchAdvancedMode(ModeListView ModeTreeView, int pageNumber, ObservableCollection<IAdvancedSearchContact> advancedSearchCriteria, bool matchAllConditions, string sortAttribute, bool sortAscending, ObservableCollection<IWInteraction.IIWInteraction> observableCollectionContactDirectory, SortableObservableCollection<IInteractionItemViewModel> InteractionTreeContactHistory);
        void QuickSearch(ModeListView ModeTreeView, int pageNumber, string valueToSearch, ObservableCollection<IWInteraction.IIWInteraction> observableCollectionContactDirectory, SortableObservableCollection<IInteractionItemViewModel> InteractionTreeContactHistory);
        void SearchBasic(ModeListView ModeTreeView, int pageNumber, string valueToSearch, string sortAttribute, bool sortAscending, ObservableCollection<IWInteraction.IIWInteraction> observableCollectionContactDirectory, SortableObservableCollection<IInteractionItemViewModel> InteractionTreeContactHistory);
        /// <summary>
        /// SearchRelease receives only the flat collection, not the tree.
        /// </summary>
        void SearchRelease(ObservableCollection<IWInteraction.IIWInteraction> observableCollectionContactDirectory);
        bool EndSearch();
        [Obsolete]
        bool isListModeAvailable();
        bool IsConnectionUcsOK();

        //DeleteInteraction
        void DeleteInteractionFromContactHandlingCache(string interactionId);

        //Refresh
        void RefreshContactHistoryView();

        //Panels orientation
        bool ViewSelectionActived { get; set; }
        Orientation PanelOrientation { get; set; }

        //Register and Unregister ContactHistory
        void RegisterInteraction(object context);
        /// <summary>
        /// RegisterInteraction and UnregisterInteraction take an untyped context, as Initialize
        /// does.
        /// </summary>
        void UnregisterInteraction(object context);

        //Displayed right Panel
        Visibility IsViewPanel2Visible { get; set; }
        IIWInteraction ShowIIWInteractionInformation { get; set; }

        //Alert Error
        ILastAlertErrorViewModel LastAlertErrorViewModel { get; set; }

        //Initialize and release.
        void Initialize(object context);
        void Release();
       
        string GetInxAttrDisplayName(string inxAttr);
        IIWContact DisplayedContactOfInteraction { get; set; }
        /// <summary>
        /// EventHandler types its arguments as EventArgs, so a handler reads the new contact from
        /// DisplayedContactOfInteraction.
        /// </summary>
        event EventHandler DisplayedContactOfInteractionChanged;
        SortableObservableCollection<IInteractionItemViewModel> InteractionItems { get; set; }
        /// <summary>
        /// InteractionItemsConstruction is a second settable tree beside InteractionItems;
        /// copyInteractionItemTree takes a source tree and a destination parent and returns a
        /// SortableObservableCollection.
        /// </summary>
        SortableObservableCollection<IInteractionItemViewModel> InteractionItemsConstruction { get; set; }
        SortableObservableCollection<IInteractionItemViewModel> copyInteractionItemTree(SortableObservableCollection<IInteractionItemViewModel> source, IInteractionItemViewModel destinationParent);
        bool TreeViewMode { get; set; }
        bool IsLoadTreeDone { get; set; }
        void getContactsNames(Hashtable DisplayedContacts);

        //Manage contacts
        string AlertSection { get; set; }
        string SelectedInteractionId { get; set; }
        bool NoActionInProgress { get; set; }
        string GetInteractionEmailContactInformation();

        /// <summary>
        /// Could be null
        /// </summary>
        string MainInteractionUCSInteractionId { get; }
    }
}
