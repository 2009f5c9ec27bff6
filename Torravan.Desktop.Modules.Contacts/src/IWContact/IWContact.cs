using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Contacts.IWContact
{
    /// <summary>
    /// Contact entry holding its attributes as IDataContact rows, each created through the
    /// container; the contact counterpart of IWInteraction.
    /// </summary>
    public class IWContact : IIWContact
    {
        private readonly IUnityContainer container;
        private readonly ObservableCollection<IDataContact> listDataContact = new ObservableCollection<IDataContact>();

        public IWContact(IUnityContainer container)
        {
            this.container = container;
        }

        public string Id { get; set; }

        public string MergeId { get; set; }

        public ObservableCollection<IDataContact> ListDataContact
        {
            get { return listDataContact; }
        }

        public int documentIndex { get; set; }

        public bool isSummary { get; set; }

        /// <summary>
        /// Appends one row named after the attribute; callers clear the rows before reloading.
        /// </summary>
        public void AddContactAttribute(string name, ObservableCollection<IContactAttributeInfo> attributeInfo)
        {
            IDataContact dataContact = container.Resolve<IDataContact>();
            dataContact.Name = name;
            dataContact.attributeInfo = attributeInfo;
            listDataContact.Add(dataContact);
        }

        public void ClearDataContact()
        {
            listDataContact.Clear();
        }

        /// <summary>
        /// Copies every read-write property, then the rows (sharing their attribute lists).
        /// </summary>
        public IIWContact Clone()
        {
            IIWContact destination = container.Resolve<IIWContact>();
            foreach (PropertyInfo pi in GetType().GetProperties())
            {
                if (pi.CanRead && pi.CanWrite)
                    pi.SetValue(destination, pi.GetValue(this, null), null);
            }
            foreach (IDataContact item in listDataContact)
            {
                destination.AddContactAttribute(item.Name, item.attributeInfo);
            }
            return destination;
        }

        /// <summary>
        /// Tells the bindings that the rows were reloaded.
        /// </summary>
        public void IsUpdated()
        {
            OnPropertyChanged("ListDataContact");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
