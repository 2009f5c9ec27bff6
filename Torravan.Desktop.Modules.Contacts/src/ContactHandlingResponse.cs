using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Requests;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Observable result of a contact request. contact and Context raise no notification. The other
    /// setters notify on every assignment, even with an unchanged value.
    /// </summary>
    class ContactHandlingResponse : IContactHandlingResponse, INotifyPropertyChanged
    {
        #region IContactHandlingResponse Members

        /// <summary>
        /// Gets or sets the contact.
        /// </summary>
        /// <value>The contact.</value>
        public IIWContact contact { get; set; }

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context { get; set; }

        private bool _isError;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IContactHandlingResponse"/> is error.
        /// </summary>
        /// <value><c>true</c> if error; otherwise, <c>false</c>.</value>
        public bool isError
        {
            get { return _isError; }
            // The notification uses the lower-case name "isError". Listeners must compare against
            // that exact string, not "IsError".
            set { _isError = value; OnPropertyChanged("isError"); }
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

        private string _faultString;
        /// <summary>
        /// Gets or sets the fault string.
        /// </summary>
        /// <value>The fault string.</value>
        public string FaultString
        {
            get { return _faultString; }
            set { _faultString = value; OnPropertyChanged("FaultString"); }
        }

        private bool _isFinished;
        /// <summary>
        /// Gets or sets a value indicating whether this response is finished.
        /// </summary>
        /// <value><c>true</c> if finished; otherwise, <c>false</c>.</value>
        public bool isFinished
        {
            get { return _isFinished; }
            // The notification name is "isFinished" in lower case. A listener that checks for
            // "IsFinished" will never match it.
            set { _isFinished = value; OnPropertyChanged("isFinished"); }
        }

        private RequestType _ucsRequestType;
        /// <summary>
        /// Gets or sets the type of the ucs request.
        /// </summary>
        /// <value>The type of the ucs request.</value>
        public RequestType ucsRequestType
        {
            get { return _ucsRequestType; }
            // Notified as "ucsRequestType". Both request-type properties keep their lower-case
            // names in notifications.
            set { _ucsRequestType = value; OnPropertyChanged("ucsRequestType"); }
        }

        private RequestType _ucsRequestTypeSource;
        /// <summary>
        /// Gets or sets the type of the request source.
        /// </summary>
        /// <value>The type of the ucs request source.</value>
        public RequestType ucsRequestTypeSource
        {
            get { return _ucsRequestTypeSource; }
            set { _ucsRequestTypeSource = value; OnPropertyChanged("ucsRequestTypeSource"); }
        }

        private object _dataSource;
        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        /// <value>The data source.</value>
        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; OnPropertyChanged("DataSource"); }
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
