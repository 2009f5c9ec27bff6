namespace Torravan.Desktop.Modules.Contacts
{
    using System.ComponentModel;
    using Torravan.Platform.Commons.Collections;

    /// <summary>
    /// Contains all response against request
    /// </summary>
    class DocumentRequestResponse : IDocumentRequestResponse, INotifyPropertyChanged
    {
        #region IDocumentRequestResponse Members

        /// <summary>
        /// Holds the MimeType
        /// </summary>
        private string _MimeType;
        
        /// <summary>
        /// Gets the MimeType
        /// </summary>
        public string MimeType
        {
            // Each notifying setter raises PropertyChanged with the exact property name, including
            // the lowercase isError and isFinished, so bindings must use those names.
            get
            {
                return _MimeType;
            }
            set
            {
                _MimeType = value;
                // The notification is raised on every set, even when the value is unchanged.
                OnPropertyChanged("MimeType");
            }
        }

        /// <summary>
        /// Holds the name of the file
        /// </summary>
        private string _TheName;
        
        /// <summary>
        /// Contains the name of the file
        /// </summary>
        public string TheName
        {
            get
            {
                return _TheName;
            }
            set
            {
                _TheName = value;
                OnPropertyChanged("TheName");
            }
        }

        /// <summary>
        /// Holds the size of the file
        /// </summary>
        private NullableInt _TheSize;
        
        /// <summary>
        /// Contains the size of the file
        /// </summary>
        public NullableInt TheSize
        {
            get
            {
                return _TheSize;
            }
            set
            {
                _TheSize = value;
                OnPropertyChanged("TheSize");
            }
        }

        /// <summary>
        /// Contains the ID of the Response
        /// </summary>
        private int _ID;

        /// <summary>
        /// Gets the ID of the Response
        /// </summary>
        public int Id
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Contains the content of the response
        /// </summary> 
        public byte[] Content { get; set; }

        /// <summary>
        /// Indicate if it is an error
        /// </summary>
        private bool _isError = false;
        /// <summary>
        /// Indicate if the result of the request is an error.
        /// </summary>
        /// <value><c>true</c> if this instance is error; otherwise, <c>false</c>.</value>
        public bool isError
        {
            get { return _isError; }
            set
            {
                this._isError = value;
                OnPropertyChanged("isError");
            }
        }

        /// <summary>
        /// Holds the DocumentID
        /// </summary>
        public string DocumentID { get; set; }

        /// <summary>
        /// Holds the errorMessage
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// As with the other setters, ErrorMessage notifies on every assignment.
        /// </summary>
        public string ErrorMessage { get { return errorMessage; }set { errorMessage = value; OnPropertyChanged("ErrorMessage"); } }

        /// <summary>
        /// Holds isFinished
        /// </summary>
        private bool _isFinished = false;

        /// <summary>
        /// Gets a value indicating whether this instance is finished.
        /// </summary>
        public bool isFinished
        {
            get { return _isFinished; }
            set
            {
                this._isFinished = value;
                OnPropertyChanged("isFinished");
            }
        }

        /// <summary>
        /// Holds the Local Path
        /// </summary>
        public string localPath { get; set;}

        #endregion

        #region INotifyPropertyChanged Members

            /// <summary>
            /// Provides an event for view update
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raised when a property is do changed on a layer that implements
            /// <see cref="T:System.ComponentModel.INotifyPropertyChanged"/>.
            /// </summary>
            /// <param name="name"></param>
            void OnPropertyChanged(string name)
            {
                // With no subscribers nothing is raised. Content, DocumentID and localPath never
                // call this method, so bindings to them are not told about later changes.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
                }
            }
        #endregion
    }
}
