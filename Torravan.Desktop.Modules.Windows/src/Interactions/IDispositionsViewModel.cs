/*
 * Dispositions view model bound to one settable IInteraction, with a read-only header and Load and
 * Unload calls.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Interactions {
    public interface IDispositionsViewModel : INotifyPropertyChanged {
        string Header { get; }
        IInteraction Interaction { get; set; }

        void Load();
        void Unload();
    }
}
