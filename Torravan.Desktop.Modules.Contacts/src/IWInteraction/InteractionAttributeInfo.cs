/*
 * A property bag for one interaction attribute (id, value, primary and default flags, description)
 * whose setters raise no change notification themselves; OnPropertyChanged raises PropertyChanged
 * only when called.
 */
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.IWInteraction
{
    public class InteractionAttributeInfo : IInteractionAttributeInfo, INotifyPropertyChanged
    {
        public string id { get; set; }

        public object Value { get; set; }

        public bool isPrimary { get; set; }

        public bool isDefault { get; set; }


        public string description { get; set; }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}
