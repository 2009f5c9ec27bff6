/*
 * Describes one page of contact directory search results. It carries the contacts found and the
 * paging state: hasNext, scrollId, page number, page size and maximum page size. It also holds a
 * total count with a flag for whether that count is available, plus error and finished flags.
 * referenceId is nullable, so an absent id is null rather than zero.
 */
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Contacts.IWContact;

namespace Torravan.Desktop.Modules.Contacts.Requests
{
    public interface IContactRequestResponse : INotifyPropertyChanged
    {
        ObservableCollection<IIWContact> observableCollectionContactDirectory { get; set; }

        bool hasNext { get; set; }
        string scrollId { get; set; }
        string callerId { get; set; }
        int? referenceId { get; set; }
        int pageMaxSize { get; set; }
        int pageSize { get; set; }
        int pageNumber { get; set; }
        bool isTotalCountAvailable { get; set; }
        int totalCount { get; set; }
        object Context { get; set; }
        bool isError { get; set; }
        string ErrorMessage { get; set; }
        bool isFinished { get; set; }
    }
}
