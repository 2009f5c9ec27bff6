using System.Collections.Generic;
using Torravan.Desktop.Modules.Contacts.IWContact;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Observable result of a lookup-or-create request. Listeners learn of progress through
    /// IsError, ErrorMessage and IsFinished notifications.
    /// </summary>
    class ContactHandlingLookupOrCreateResponse : IContactHandlingLookupOrCreateResponse, INotifyPropertyChanged
    {
        IList<IIWContact> contactList = null;
        #region IContactHandlingLookupOrCreateResponse Members

        /// <summary>
        /// The list is created here and has no setter, so Contact is never null. Callers fill this
        /// same list, and adding items raises no notification.
        /// </summary>
        public ContactHandlingLookupOrCreateResponse()
        {
            contactList = new List<IIWContact>();
        }

        public IList<IIWContact> Contact
        {
            get
            {
                return contactList;
            }
        }

        public object Context
        {
            get;
            set;
        }

        private bool _isError;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is error.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is error; otherwise, <c>false</c>.
        /// </value>
        public bool IsError
        {
            get { return _isError; }
            // Every assignment notifies, even with the same value. A listener acting on IsFinished
            // sees only what was set before it.
            set { _isError = value; OnPropertyChanged("IsError"); }
        }

        private string errorMessage;
        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; OnPropertyChanged("ErrorMessage"); }
        }

        private bool _isFinished;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is finished.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is finished; otherwise, <c>false</c>.
        /// </value>
        public bool IsFinished
        {
            get { return _isFinished; }
            set { _isFinished = value; OnPropertyChanged("IsFinished"); }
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
