/*
 * Holds the outcome of an index properties request: an error flag and message, a finish flag, a
 * reference id and the index list. Every setter except Indexes raises PropertyChanged, even when
 * the value is unchanged. Indexes raises nothing, so it must be assigned before IsFinished for any
 * listener that reads it on completion, as the handler in ContactHandling does.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.Requests;

namespace Torravan.Desktop.Modules.Contacts
{
    class IndexPropertiesResponse : IIndexPropertiesResponse, INotifyPropertyChanged
    {
        #region IIndexPropertiesResponse Members

        private bool _isError;
        public bool IsError
        {
            get { return _isError; }
            set { _isError = value; OnPropertyChanged("IsError"); }
        }

        private string errorMessage;
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; OnPropertyChanged("ErrorMessage"); }
        }

        private bool _isFinished;
        public bool IsFinished
        {
            get { return _isFinished; }
            set { _isFinished = value; OnPropertyChanged("IsFinished"); }
        }

        private int? _referenceId;
        public int? ReferenceId
        {
            get { return _referenceId; }
            set { _referenceId = value; OnPropertyChanged("ReferenceId"); }
        }

        /// <summary>
        /// Typed as object; ContactHandling uses it only when it is an IndexList.
        /// </summary>
        public object Indexes
        {
            get;
            set;
        }


        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
