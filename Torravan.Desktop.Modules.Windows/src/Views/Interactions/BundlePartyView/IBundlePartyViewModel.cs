/*
 * Declares the model that shows the parties of an interactions bundle, with Load and Unload for
 * its active period.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundlePartyView
{
    public interface IBundlePartyViewModel
    {
        IInteractionsBundle Bundle { get; set; }

        void Load();
        void Unload();
    }
}
