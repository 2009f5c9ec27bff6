/*
 * Holds the dialer's phone number text with change notification and raises Dial with that number
 * trimmed of leading and trailing white space.
 */
using System;
using System.ComponentModel;
using System.Windows;

using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.Windows;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure;

using Torravan.Desktop.Modules.Windows.Views.Error;

namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
    public class DialerPresentationModel: INotifyPropertyChanged
    {
        #region PhoneNumber

        /// <summary>
        /// PropertyChanged is raised only when the new text differs from the current one.
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                return phoneNumber;
            }
            set
            {
                if (phoneNumber != value)
                {
                    phoneNumber = value;
                    OnPropertyChanged("PhoneNumber");
                }
            }
        }
        /// <summary>
        /// Starting as empty text lets OnDial call Trim before any number has been entered.
        /// </summary>
        private string phoneNumber = "";

        #endregion

        public DialerPresentationModel()
        {
            
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        #region Dial

        public event EventHandler<Torravan.Desktop.Infrastructure.EventArgs<string>> Dial;

        private ILastAlertErrorViewModel errorViewModel;
        /// <summary>
        /// The setter also sets IsClosedAlert on the new model through IErrorViewModel, so any
        /// assigned object must implement that interface.
        /// </summary>
        public ILastAlertErrorViewModel LastAlertErrorViewModel
        {
            get
            {
                return errorViewModel;
            }
            set
            {
                errorViewModel = value;
                ((IErrorViewModel)errorViewModel).IsClosedAlert = true;
            }
        }

        /// <summary>
        /// Only the trimmed copy goes out with the event, and PhoneNumber keeps its original text.
        /// For example, " 5551234 " is sent as "5551234". With no subscribers, nothing happens.
        /// </summary>
        public void OnDial()
        {
            //Remove extra blanks in front of and at the end of the PhoneNumber string
            var fixedPhoneNumber = this.PhoneNumber.Trim();


            if (Dial != null)
            {
                Dial(this, new Torravan.Desktop.Infrastructure.EventArgs<string>(fixedPhoneNumber));
            }
        }

        #endregion
    }
}
