/*
 * Contract for the contact directory view model. It builds search criteria, runs quick, basic and
 * advanced searches page by page into a collection the caller passes in, and carries out contact
 * commands, deletion and merging. It and IContactDirectoryView refer to each other through their
 * settable View and Model properties. It also exposes UCS connection checks, attribute lookups, an
 * alert view model and panel layout, and Initialize and Release bracket its life.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.MainToolbarContainer;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public interface IContactDirectoryViewModel : ISubRoom, INotifyPropertyChanged
    {
        object Context { get; set; }
        string Header { get; }
        IContactDirectoryView View { get; set; }
        int PageMaxSize { get; set; }
        bool ContactCount { get; set; }
        /// <summary>
        /// Read-only TypeRequest whose named values are SimpleSearch (0) and AdvancedSearch (1),
        /// alongside the read-only AlreadySimpleSearch and AlreadyAdvancedSearch flags.
        /// </summary>
        TypeRequest LastRequestSearch { get;}
        bool AlreadySimpleSearch { get; }
        bool AlreadyAdvancedSearch { get; }
        string ValueToSearch { get; set; }
        /// <summary>
        /// Has no setter, so callers cannot replace the list, but being a List its entries can
        /// still be changed; EmptySearchCriteriaList is a separate read-only flag.
        /// </summary>
        List<IContactsearchCriteria> SearchCriteriaList { get; }
        bool EmptySearchCriteriaList { get; }
        IMainToolbarContainerView TargetContainer { get; set; }

        // Building search
        void BuildContactSearchCriteriaList(ObservableCollection<IAdvancedSearchContact> advancedSearchCriteria, bool matchAllConditions, bool isSQL);

        //Attribut Manager
        IContactAttributes GetContactAttributes();
        void InitContactAttibutes();

        //Stop Search
        bool StopSearch();
        
        //Contact Directory
        void QuickSearchAdvancedMode(int pageNumber, string sortAttribute, bool sortAscending, ObservableCollection<IIWContact> observableCollectionContactDirectory);
        /// <summary>
        /// These searches return void and write into the ObservableCollection&lt;IIWContact&gt; the
        /// caller supplies. pageNumber picks the page, sortAttribute and sortAscending set the
        /// order, and QuickSearch below takes no sort arguments.
        /// </summary>
        void SearchAdvancedMode(int pageNumber, string sortAttribute, bool sortAscending, ObservableCollection<IIWContact> observableCollectionContactDirectory);
        void QuickSearch(int pageNumber, ObservableCollection<IIWContact> observableCollectionContactDirectory);
        void SearchBasic(int pageNumber, string sortAttribute, bool sortAscending, ObservableCollection<IIWContact> observableCollectionContactDirectory);
        void SearchReleaseCache(ObservableCollection<IIWContact> observableCollectionContactDirectory);
        void QuickSearchRelease();
        bool EndSearch();

        //Management command.
        bool MakeCall(IGraphicContact contact, string phoneNumber, UIElement control);
        /// <summary>
        /// MakeCall, MakeSms and CreateNewOutboundEmail share one shape: the contact, a number or
        /// address string and a UIElement, returning a bool.
        /// </summary>
        bool MakeSms(IGraphicContact contact, string phoneNumber,UIElement control);
        bool CreateNewOutboundEmail(IGraphicContact contact, string emailAddress, UIElement control);

        //IsListModeAvailable
        void checkUCSConnection();
        bool IsListModeAvailable { get; set; }
        bool IsConnectionUcsOK();

        //Get Attributes Contact (Synchron, Async) and Primary Media (Async)
        void GetContactAttributes(IIWContact iwContact, object actionInfo);
        /// <summary>
        /// Both GetContactAttributes overloads with arguments return void and take an untyped
        /// actionInfo, whereas GetPrimaryMediaSynchron hands back its
        /// ObservableCollection&lt;IDataContact&gt; directly.
        /// </summary>
        void GetContactAttributesWithWatch(IIWContact iwContact, object actionInfo);
        ObservableCollection<IDataContact> GetPrimaryMediaSynchron(IIWContact contact);

        //Delete And Merge Contact
        bool DeleteContact(IIWContact iWContact);
        bool MergeContacts(IIWContact sourceWContact, IIWContact destinationWContact, string reason, string description);
        bool UndoMergeContacts(IIWContact iWContact);
        bool MergeThisInteraction(string sourceWInteractionId, string ContactIdBeforeMerge, IIWContact destinationWContact);

        //Panels orientation
        Orientation PanelOrientation { get; set; }

        //Add new contact
        Visibility ShowContactInformation { get; set; }
        IIWContact ShowIIWContactInformation { get; set; }
        void ShowNewContactInformation();

        //LastAlertErrorViewModel
        ILastAlertErrorViewModel LastAlertErrorViewModel { get; set; }
        string GetAlerSection();

        //Contact Author Index
        IndexPropertyValue IndexUCSContact { get; }

        //INITIALIZE and RELEASE
        void Initialize();
        /// <summary>
        /// Initialize and Release take no arguments here, unlike the history view model's
        /// Initialize(object context).
        /// </summary>
        void Release();

        bool AreAllowedActions { get; }
        string SelectedContactId { get; set; }
    }
}
