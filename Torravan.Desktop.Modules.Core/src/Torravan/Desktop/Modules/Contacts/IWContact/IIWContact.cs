/*
 * Describes a contact with an id, a merge id and an observable list of named data entries.
 * AddContactAttribute takes a name with a collection of attribute values, and change notification
 * comes through INotifyPropertyChanged.
 */
using System.Collections.ObjectModel;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.IWContact
{
    public interface IIWContact : INotifyPropertyChanged
    {
        string Id { get; set; }
        string MergeId { get; set; }
        ObservableCollection<IDataContact> ListDataContact { get; }
        int documentIndex { get; set; }
        bool isSummary { get; set; }

        void AddContactAttribute(string name, ObservableCollection<IContactAttributeInfo> attributeInfo);
        void ClearDataContact();
        IIWContact Clone();
        void IsUpdated();
    }
}
