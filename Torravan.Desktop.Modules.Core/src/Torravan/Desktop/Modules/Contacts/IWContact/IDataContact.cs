/*
 * Describes a named contact data entry that holds observable attribute values, a read-only primary
 * value, and checks for emptiness or a null value.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Contacts.IWContact
{
    public interface IDataContact : INotifyPropertyChanged
    {
        string Name { get; set; }
        string PrimaryValue { get; }
        ObservableCollection<IContactAttributeInfo> attributeInfo { get; set; }
        bool isEmpty();
        bool isValueNull();
    }
}
