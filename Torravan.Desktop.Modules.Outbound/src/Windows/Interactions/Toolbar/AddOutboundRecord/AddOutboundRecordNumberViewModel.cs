/*
 * Holds the input for adding a phone number to an outbound record: the typed number, a list of
 * phone types sorted by display text, and the chosen type. Each setter raises PropertyChanged only
 * when the value actually changes. The constructor fills the list once from every PhoneType value.
 * Destroy empties the list and then drops it.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.Outbound.Model;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Enterprise.Services;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.AddOutboundRecord
{
    public class AddOutboundRecordNumberViewModel : IAddOutboundRecordNumberViewModel, INotifyPropertyChanged
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;

        private string newPhoneNumber;
        private SortedList<string, PhoneType> stringPhoneTypesSortedList;
        private PhoneType selectedPhoneTypeValue;

        public AddOutboundRecordNumberViewModel(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("AddOutboundRecordNumberViewModel");
            // No handler can be attached during construction, so the PropertyChanged this
            // assignment raises reaches no one.
            StringPhoneTypesSortedList = new SortedList<string, PhoneType>();

            foreach (int val in System.Enum.GetValues(typeof(PhoneType)))
            {
                // Keys are the converted display strings, so the list is ordered alphabetically
                // rather than by enum value, and SortedList.Add throws ArgumentException if two
                // values convert to the same string.
                StringPhoneTypesSortedList.Add(OutboundFieldsConversion.IntToPhoneTypeString(val), (PhoneType)val);
            }
        }

        #region IAddOutboundRecordNumberViewModel Members

        public object Context { get; set; }

        public string NewPhoneNumber
        {
            get { return newPhoneNumber; }
            set
            {
                if (value != newPhoneNumber)
                {
                    newPhoneNumber = value;
                    OnPropertyChanged("NewPhoneNumber");
                }
            }
        }

        public SortedList<string, PhoneType> StringPhoneTypesSortedList
        {
            get { return stringPhoneTypesSortedList; }
            set
            {
                // SortedList is a reference type, so this compares instances, not contents;
                // assigning a different list with equal entries still raises PropertyChanged.
                if (value != stringPhoneTypesSortedList)
                {
                    stringPhoneTypesSortedList = value;
                    OnPropertyChanged("StringPhoneTypesSortedList");
                }
            }
        }

        public PhoneType SelectedPhoneTypeValue
        {
            get { return selectedPhoneTypeValue; }
            set
            {
                if (value != selectedPhoneTypeValue)
                {
                    selectedPhoneTypeValue = value;
                    OnPropertyChanged("SelectedPhoneTypeValue");
                }
            }
        }

        #endregion

        #region IDestroyable Members

        /// <summary>
        /// Clearing before nulling also empties the list for any binding or caller still holding
        /// the same instance, and the null assignment raises PropertyChanged so bound views let go
        /// of it.
        /// </summary>
        public void Destroy()
        {
            if (StringPhoneTypesSortedList != null)
            {
                StringPhoneTypesSortedList.Clear();
                StringPhoneTypesSortedList = null;
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
