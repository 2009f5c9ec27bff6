/*
 * An observable result holder for an interaction-content request: the content, a caller-supplied
 * context, an error flag with its message, and a completion flag. isError and ErrorMessage raise
 * PropertyChanged on every assignment. isFinished raises it only when the value actually changes.
 * interactionContent and Context are plain auto-properties and raise no notification.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.IWInteraction;

namespace Torravan.Desktop.Modules.Contacts
{
    internal class InteractionContentHandlingResponse : IInteractionContentHandlingResponse, INotifyPropertyChanged
    {
        private bool _isError;
        private string errorMessage;
        private bool _isFinished;

        public IIWInteractionContent interactionContent { get; set; }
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
                // The equality guard means that setting isFinished to true twice notifies
                // listeners only once.
                if (_isFinished != value)
                {
                    _isFinished = value;
                    OnPropertyChanged("isFinished");
                }
            }
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            // The delegate is copied to a local so that an unsubscribe between the check and the
            // call cannot null it.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion 
    }
}
