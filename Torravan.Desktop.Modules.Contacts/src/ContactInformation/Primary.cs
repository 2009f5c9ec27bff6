/*
 * Tracks whether one contact field is marked primary and whether that marker is shown.
 * InitCheckValue sets the current and initial check state together, so a later change to
 * CheckValue can be detected against InitialCheckValue. The Visible and CheckValue setters raise
 * PropertyChanged even when the value is the same. The event's delegate field is updated with the
 * same compare-and-swap loop that DefinitionValue uses.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    public class Primary : IPrimary, INotifyPropertyChanged
    {
        #region IPrimary Members

        private Visibility visible;
        public Visibility Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
                OnPropertyChanged("Visible");
            }
        }

        /// <summary>
        /// Only InitCheckValue writes this here. Assigning CheckValue leaves it unchanged.
        /// </summary>
        public bool InitialCheckValue { get; set; }

        private bool checkValue;
        public bool CheckValue
        {
            get
            {
                return checkValue;
            }
            set
            {
                checkValue = value;
                OnPropertyChanged("CheckValue");
            }
        }

        /// <summary>
        /// Raises Visible first, then CheckValue, each as its own notification.
        /// </summary>
        public void Init(Visibility visible, bool checkValue)
        {
            this.Visible = visible;
            this.InitCheckValue(checkValue);
        }

        public void InitCheckValue(bool checkValue)
        {
            this.CheckValue = checkValue;
            this.InitialCheckValue = checkValue;
        }

        #endregion

        #region INotifyPropertyChanged Members

        private PropertyChangedEventHandler primary = null;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Repeats until CompareExchange confirms that the field still held the delegate
                // the combined one was built from.
                PropertyChangedEventHandler handler = primary;
                PropertyChangedEventHandler newHandler;
                do
                {
                    newHandler = handler;

                    PropertyChangedEventHandler comparand = handler;
                    PropertyChangedEventHandler newValue = (PropertyChangedEventHandler)Delegate.Combine(newHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(
                        ref primary, newValue, comparand);

                } while (handler != newHandler);

            }
            remove
            {
                PropertyChangedEventHandler handler = primary;
                PropertyChangedEventHandler newHandler;
                do
                {
                    newHandler = handler;

                    PropertyChangedEventHandler comparand = handler;
                    PropertyChangedEventHandler newValue = (PropertyChangedEventHandler)Delegate.Remove(newHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(
                        ref primary, newValue, comparand);

                } while (handler != newHandler);

            }
        }


        protected void OnPropertyChanged(string name)
        {
            // A local copy keeps a concurrent unsubscribe from nulling the handler between the
            // check and the call.
            PropertyChangedEventHandler handler = primary;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }


        #endregion
    }
}
