/*
 * Declares the toolbar model for an interactions bundle, inheriting its button styling members
 * from IButtonStyle.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleToolbarView
{

    public interface IBundleToolbarViewModel : IButtonStyle
    {
        IInteractionsBundle Bundle { get; set; }
    }

}
