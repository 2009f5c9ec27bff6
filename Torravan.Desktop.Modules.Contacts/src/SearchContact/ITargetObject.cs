/*
 * Declares one target of the search window: a name, a language id, a read-only value, an editable
 * flag, and a list of contact entries with add and remove methods that return a bool.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.SearchContact
{
    public interface ITargetObject : INotifyPropertyChanged
    {
        string     TargetName       { get; set; }
        string     TargetIDLanguage { get; set; }
        string     TargetValue      { get; }

        bool       TargetEditable   { get; set; }

        ObservableCollection<IContactObjectSearch> ListContact { get; set; }

        bool       AddContactObjectSearch(IContactObjectSearch contactObjectSearch);
        bool       RemoveContactObjectSearch(IContactObjectSearch contactObjectSearch);
 
    }
}
