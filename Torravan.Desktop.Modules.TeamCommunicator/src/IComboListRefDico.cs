/*
 * Contracts for a selectable list of ID/value pairs. IRefString is one pair, and IComboListRefDico
 * holds the choices and the current selection, sets them through several Init overloads and
 * notifies changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public interface IRefString : INotifyPropertyChanged
    {
        string ID { get; set; }
        string Value { get; set; }
    }

    public interface IComboListRefDico : INotifyPropertyChanged
    {
        void Init(IRefString selection);

        void Init(int idElemnt, IRefString[] listChoice);

        void Init(IRefString selection, List<IRefString> listChoice);

        IRefString Selection { get; set; }

        void SetListChoice(List<IRefString> listChoice);
        ObservableCollection<IRefString> ListChoice { get; set; }
    }
}
