/*
 * Declares the model of a bundle view that raises PropertyChanged and offers Load, Unload and
 * CloseBundle.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView
{
    public interface IBundleViewModel: INotifyPropertyChanged
    {
        IInteractionsBundle Bundle { get; set; }

        void Load();

        void Unload();

        void CloseBundle();
    }
}
