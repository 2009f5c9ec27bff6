/*
 * Holds the state of a paged contact directory request: the returned contacts, paging and scroll
 * values, total count, and error and completion status. Every property except the contact
 * collection and Context raises PropertyChanged with its own name when set, so bound views and
 * listeners see updates as the response fills in.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Requests;

using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Commons.Logging;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts
{
    internal class ContactRequestResponse : IContactRequestResponse, INotifyPropertyChanged
    {

        /// <summary>
        /// Setting this property does not raise PropertyChanged; only changes inside the collection
        /// itself are observable.
        /// </summary>
        public ObservableCollection<IIWContact> observableCollectionContactDirectory { get; set; }


        private bool _hasNext;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the new value equals
        /// the old one; the other notifying properties follow the same pattern.
        /// </summary>
        public bool hasNext { get { return _hasNext; } set { _hasNext = value; OnPropertyChanged("hasNext"); } }

        private string _scrollId;
        public string scrollId { get { return _scrollId; } set { _scrollId = value; OnPropertyChanged("scrollId"); } }

        private string _callerId;
        public string callerId { get { return _callerId; } set { _callerId = value; OnPropertyChanged("callerId"); } }

        private int? _referenceId;
        /// <summary>
        /// Nullable, so an unset reference id stays distinguishable from zero.
        /// </summary>
        public int? referenceId { get { return _referenceId; } set { _referenceId = value; OnPropertyChanged("referenceId"); } }

        private int _pageMaxSize;
        public int pageMaxSize { get { return _pageMaxSize; } set { _pageMaxSize = value; OnPropertyChanged("pageMaxSize"); } }

        private int _pageSize;
        public int pageSize { get { return _pageSize; } set { _pageSize = value; OnPropertyChanged("pageSize"); } }

        private int _pageNumber;
        public int pageNumber { get { return _pageNumber; } set { _pageNumber = value; OnPropertyChanged("pageNumber"); } }

        private bool _isTotalCountAvailable;
        public bool isTotalCountAvailable { get { return _isTotalCountAvailable; } set { _isTotalCountAvailable = value; OnPropertyChanged("isTotalCountAvailable"); } }

        private int _totalCount;
        public int totalCount { get { return _totalCount; } set { _totalCount = value; OnPropertyChanged("totalCount"); } }

        /// <summary>
        /// Free-form caller state; like the collection, it is set without notification.
        /// </summary>
        public object Context { get; set; }

        private bool _isError;
        public bool isError
        {
            get { return _isError; }
            set { _isError = value; OnPropertyChanged("isError"); }
        }

        private string errorMessage;
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value; OnPropertyChanged("ErrorMessage");
            }
        }

        private bool _isFinished;
        public bool isFinished
        {
            get { return _isFinished; }
            set
            {
                _isFinished = value; OnPropertyChanged("isFinished");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The names passed here match the property names exactly, including their lowercase first
        /// letters, and listeners must compare against those names.
        /// </summary>
        void OnPropertyChanged(string name)
        {
            // The null check skips the raise when nobody is subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

    }
}
