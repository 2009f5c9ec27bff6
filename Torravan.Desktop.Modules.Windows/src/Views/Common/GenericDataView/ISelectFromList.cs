/*
 * Declares a selectable map of ids to display names that raises PropertyChanged. A selection is
 * set by id or as a whole pair, and its display name has only a getter.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    public interface ISelectFromList : INotifyPropertyChanged
    {
        Dictionary<string, string> List { get; set; }
        string SelectedId { get; set; }
        string SelectedDisplayName { get; }
        KeyValuePair<string, string> Selected { get; set; }

        string ToString();
    }
}
