/*
 * Same shape as ISelectorListStr but over IContactAttributeField instead of string, with an extra
 * read-only PropertiesNameSelectionDescription string.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.Attributes;

namespace Torravan.Desktop.Modules.Contacts
{
    public interface ISelectorListString : INotifyPropertyChanged
    {
        void Init(IContactAttributeField selection);
        /// <summary>
        /// The three Init overloads take a selection, an index with an array, or a selection with a
        /// List, mirroring ISelectorListStr.
        /// </summary>
        void Init(int idElemnt, IContactAttributeField[] listChoice);
        void Init(IContactAttributeField selection, List<IContactAttributeField> listChoice);
        IContactAttributeField Selection { get; set; }
        void SetListChoice(List<IContactAttributeField> listChoice);
        ObservableCollection<IContactAttributeField> ListChoice { get; set; }
        string PropertiesNameSelectionDescription { get; }
    }
}
