/*
 * Declares an interaction record: an id, a contact index, a summary flag and a data source type,
 * plus an observable list of named data entries. The two AddDataInteraction overloads mirror
 * IDataInteraction's two Init forms and return the entry, ClearDataInteraction acts on that list,
 * and Clone yields another IIWInteraction.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols.ContactServer;


namespace Torravan.Desktop.Modules.Contacts.IWInteraction
{
    public interface IIWInteraction : INotifyPropertyChanged
    {
        string Id { get; set; }
        int contactIndex { get; set; }
        bool isSummary { get; set; }
        DataSourceType dataSourceType { get; set; }

        IDataInteraction AddDataInteraction(string name, string value);
        IDataInteraction AddDataInteraction(string name, KeyValueCollection keyValueCollection);

        ObservableCollection<IDataInteraction> ListDataInteraction { get; }

        void ClearDataInteraction();

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Clone.</returns>
        IIWInteraction Clone();
    }
}
