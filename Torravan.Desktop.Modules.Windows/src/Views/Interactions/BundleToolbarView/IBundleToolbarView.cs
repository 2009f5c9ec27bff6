/*
 * Declares a bundle toolbar view with its model and a flag telling whether it sits inside an
 * interaction window.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleToolbarView
{
    public interface IBundleToolbarView : IView
    {
        IBundleToolbarViewModel Model { get; set; }
        bool IsInsideInteractionWindow { get; set; }
    }

}
