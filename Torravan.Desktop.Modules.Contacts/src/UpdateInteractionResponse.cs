/*
 * Holds the outcome of an interaction update request: an error flag and message, a finish flag, a
 * reference id, a WPF UIElement and a case id. Each setter stores the value and raises
 * PropertyChanged under the property's own name, even when the value does not change. A listener
 * that reacts to IsFinished sees only the values assigned before it, so the other fields should be
 * set first.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.Requests;
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    class UpdateInteractionResponse : IUpdateInteractionResponse, INotifyPropertyChanged
    {
        #region IUpdateInteractionResponse Members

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
        /// Holds a WPF element; as a UIElement it belongs to the UI thread that created it.
        /// </summary>
        private UIElement _control;
        public UIElement Control
        {
            get { return _control; }
            set { _control = value; OnPropertyChanged("Control"); }

        }

        private String _caseId;
        public String CaseId
        {
            get { return _caseId; }
            set { _caseId = value; OnPropertyChanged("CaseId"); }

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
