/*
 * Declares the model of the bundle mouse-over detail, holding the bundle it describes.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView
{
    public interface IBundleMouseOverDetailViewModel
    {
        IInteractionsBundle Bundle { get; set; }
    }
}
