/*
 * Bindable result page of an interaction search, holding both a flat interaction collection and a
 * sortable item tree, plus paging data and the shared status trio.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Contacts.IWInteraction;

namespace Torravan.Desktop.Modules.Contacts
{
    public interface IInteractionRequestResponse : INotifyPropertyChanged
    {
        ObservableCollection<IIWInteraction> observableCollectionInteractionDirectory { get; set; }
        SortableObservableCollection<IInteractionItemViewModel> InteractionTree { get; set; }

        bool hasNext { get; set; }
        string scrollId { get; set; }
        string callerId { get; set; }
        /// <summary>
        /// referenceId is a nullable int, unlike the plain int fields pageNumber, pageSize and
        /// pageMaxSize; hasNext and scrollId sit beside them.
        /// </summary>
        int? referenceId { get; set; }
        int pageMaxSize { get; set; }
        int pageSize { get; set; }
        int pageNumber { get; set; }
        object Context { get; set; }
        bool isError { get; set; }
        string ErrorMessage { get; set; }
        bool isFinished { get; set; }
        int quickSearchTotalCount { get; set; }
        /// <summary>
        /// A ModeListView, whose values run from ListView (0) to TreeView (3).
        /// </summary>
        ModeListView historyDisplayMode { get; set; }
    }
}
