/*
 * An observable result holder for an interaction request. It carries the interaction, a caller
 * context, error and completion flags, two RequestType values and a data source of any type. Every
 * backed setter raises PropertyChanged with its property's name, even when the value is unchanged;
 * this differs from InteractionContentHandlingResponse, whose isFinished skips equal values.
 * interaction and Context are auto-properties and raise no notification.
 */
using System.ComponentModel;

using Torravan.Desktop.Modules.Contacts.IWInteraction;

using Torravan.Desktop.Modules.Contacts.Requests;
namespace Torravan.Desktop.Modules.Contacts
{
    internal class InteractionHandlingResponse : IInteractionHandlingResponse , INotifyPropertyChanged
    {
        private bool _isError;
        private string errorMessage;
        private bool _isFinished;
        private RequestType _ucsRequestType;
        private RequestType _ucsRequestTypeSource;
        private object _dataSource;


        public IIWInteraction interaction { get; set; }
        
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

        /// <summary>
        /// There is no equality check here, so assigning the same isFinished value again notifies
        /// again, and listeners can see true more than once.
        /// </summary>
        public bool isFinished
        {
            get { return _isFinished; }
            set
            {
                _isFinished = value;
                OnPropertyChanged("isFinished");
            }
        }

        public RequestType ucsRequestType
        {
            get { return _ucsRequestType; }
            set
            {
                _ucsRequestType = value;
                OnPropertyChanged("ucsRequestType");
            }
        }

        /// <summary>
        /// This value is kept apart from ucsRequestType. The two may hold different request types,
        /// and each is notified under its own name.
        /// </summary>
        public RequestType ucsRequestTypeSource
        {
            get { return _ucsRequestTypeSource; }
            set
            {
                _ucsRequestTypeSource = value;
                OnPropertyChanged("ucsRequestTypeSource");
            }
        }

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                OnPropertyChanged("DataSource");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Property names are passed as literals, so renaming a property also requires changing its
        /// string, or bindings stop updating.
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion 
    }
}
