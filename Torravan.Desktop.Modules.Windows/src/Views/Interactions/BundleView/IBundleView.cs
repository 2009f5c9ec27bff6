/*
 * Declares a bundle view that exposes its model and a read-only header view.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView
{
    public interface IBundleView : IView
    {
        IBundleViewModel Model { get; set; }
        IBundleHeaderView Header { get; }
    }
}
