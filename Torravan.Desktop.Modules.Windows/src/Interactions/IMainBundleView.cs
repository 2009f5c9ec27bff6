/*
 * Main bundle view holding a settable IMainBundleViewModel.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface IMainBundleView : IView
    {
        IMainBundleViewModel Model { get; set; }
    }
}
