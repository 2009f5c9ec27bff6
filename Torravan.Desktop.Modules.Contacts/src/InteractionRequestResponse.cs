/*
 * An observable result holder for a paged interaction search. It holds the loaded interactions
 * both as a flat ObservableCollection and as a sortable tree of item view models. It also carries
 * paging fields, caller and reference identifiers, a quick-search total, the history display mode,
 * and error and completion flags. Each backed property raises PropertyChanged on every assignment,
 * including repeats of the same value. The two collections and Context are auto-properties, so
 * replacing a collection raises no notification; the collections report their own item changes.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
namespace Torravan.Desktop.Modules.Contacts
{
    internal class InteractionRequestResponse : IInteractionRequestResponse , INotifyPropertyChanged
    {
        private bool _hasNext;
        private string _scrollId;
        private string _callerId;
        /// <summary>
        /// Nullable, so a response without a reference identifier stays distinguishable from one
        /// whose identifier is 0.
        /// </summary>
        private int? _referenceId;
        private int _pageMaxSize;
        private int _pageSize;
        private int _pageNumber;
        private bool _isError;
        private string errorMessage;
        private bool _isFinished;
        private int _quickSearchTotalCount;
        private ModeListView _historyDisplayMode;	


        /// <summary>
        /// No initializer, so this is null until whoever fills the response assigns a collection.
        /// </summary>
        public ObservableCollection<IIWInteraction> observableCollectionInteractionDirectory { get; set; }

        /// <summary>
        /// Also null until it is assigned.
        /// </summary>
        public SortableObservableCollection<IInteractionItemViewModel> InteractionTree { get; set; }


        public bool hasNext
        {
            get { return _hasNext; }
            set
            {
                _hasNext = value;
                OnPropertyChanged("hasNext");
            }
        }

        public string scrollId
        {
            get { return _scrollId; }
            set
            {
                _scrollId = value;
                OnPropertyChanged("scrollId");
            }
        }

        public string callerId
        {
            get { return _callerId; }
            set
            {
                _callerId = value;
                OnPropertyChanged("callerId");
            }
        }

        public int? referenceId
        {
            get { return _referenceId; }
            set
            {
                _referenceId = value;
                OnPropertyChanged("referenceId");
            }
        }

        /// <summary>
        /// pageMaxSize and pageSize are stored independently; nothing here keeps pageSize within
        /// pageMaxSize.
        /// </summary>
        public int pageMaxSize
        {
            get { return _pageMaxSize; }
            set
            {
                _pageMaxSize = value;
                OnPropertyChanged("pageMaxSize");
            }
        }

        public int pageSize
        {
            get { return _pageSize; }
            set
            {
                _pageSize = value;
                OnPropertyChanged("pageSize");
            }
        }

        /// <summary>
        /// No range check, so any int, including 0 or a negative number, is stored and notified.
        /// </summary>
        public int pageNumber
        {
            get { return _pageNumber; }
            set
            {
                _pageNumber = value;
                OnPropertyChanged("pageNumber");
            }
        }

        public object Context { get; set; }

        public bool isError
        {
            get { return _isError; }
            set
            {
                _isError = value;
                OnPropertyChanged("isError");
            }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        public bool isFinished
        {
            get { return _isFinished; }
            set
            {
                _isFinished = value;
                OnPropertyChanged("isFinished");
            }
        }

        /// <summary>
        /// Stored separately from both collections; nothing here ties this total to their counts.
        /// </summary>
        public int quickSearchTotalCount
        {
            get { return _quickSearchTotalCount; }
            set
            {
                _quickSearchTotalCount = value;
                OnPropertyChanged("quickSearchTotalCount");
            }
        }


        public ModeListView historyDisplayMode
        {
            get { return _historyDisplayMode; }
            set
            {
                _historyDisplayMode = value;
                OnPropertyChanged("historyDisplayMode");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            // The delegate is copied to a local so that an unsubscribe between the null check and
            // the call cannot make it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion 
    }
}
