/*
 * Bindable string selector holding a current Selection and an observable list of choices.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts
{
    public interface ISelectorListStr : INotifyPropertyChanged
    {
        void Init(string selection);
        /// <summary>
        /// Init takes a selection alone, an index with an array, or a selection with a List;
        /// SetListChoice also takes a List, although ListChoice is an ObservableCollection.
        /// </summary>
        void Init(int idElemnt, string[] listChoice);
        void Init(string selection, List<string> listChoice);
        string Selection { get; set; }
        void SetListChoice(List<string> listChoice);
        ObservableCollection<string> ListChoice { get; set; }
    }
}
