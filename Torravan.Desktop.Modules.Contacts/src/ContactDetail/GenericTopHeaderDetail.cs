/*
 * Holds the header fields of a detail view (title, date, summary, an extra detail object and an
 * interaction state string) and raises property change notifications so bound UI can refresh.
 * IsEmpty is computed from the other fields rather than stored. The setters that feed it therefore
 * also announce IsEmpty. ClearAll resets every field through these setters, so listeners hear each
 * change.
 */
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    public class GenericTopHeaderDetail : IGenericTopHeaderDetail, INotifyPropertyChanged
    {
        private string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
                // Title is one of the inputs to IsEmpty, so bindings on IsEmpty must be told to
                // re-read it too.
                OnPropertyChanged("IsEmpty");
            }
        }

        private string _Date;
        public string Date
        {
            get { return _Date; }
            set
            {
                _Date = value;
                OnPropertyChanged("Date");
                OnPropertyChanged("IsEmpty");
            }
        }

        private string _Summary;
        public string Summary
        {
            get { return _Summary; }
            set
            {
                _Summary = value;
                OnPropertyChanged("Summary");
                OnPropertyChanged("IsEmpty");
            }
        }

        private string _IxnServerInteractionState;
        public string IxnServerInteractionState
        {
            get { return _IxnServerInteractionState; }
            set
            {
                _IxnServerInteractionState = value;
                OnPropertyChanged("IxnServerInteractionState");
                OnPropertyChanged("IxnServerInteractionState");
            }
        }

        /// <summary>
        /// Backing store for AddDetail; any non-null value here makes IsEmpty false.
        /// </summary>
        private object _AddDetail { get; set; }
        public object AddDetail
        {
            get { return _AddDetail; }
            set
            {
                _AddDetail = value;
                OnPropertyChanged("AddDetail");
                OnPropertyChanged("IsEmpty");
            }
        }

        public bool IsEmpty
        {
            get
            {
                // True only when all three strings are null or "" and AddDetail is null; for
                // example Title "" with Date "x" gives false, and the interaction state string is
                // not part of the check.
                if (string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Date) && string.IsNullOrEmpty(Summary) && AddDetail == null)
                {
                    return true;
                }
                return false;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The null check makes raising a change with no subscribers do nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Goes through the setters rather than the fields so every change is announced; afterwards
        /// IsEmpty is true because "" counts as empty.
        /// </summary>
        public void ClearAll()
        {
            Title = "";
            Date = "";
            Summary = "";
            IxnServerInteractionState = "";
            AddDetail = null;
        }
    }
}
