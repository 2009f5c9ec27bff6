/*
 * Declares a view of bundle parties, exposing its IBundlePartyViewModel.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundlePartyView
{
    public interface IBundlePartyView : IView
    {
        IBundlePartyViewModel Model { get; set; }
    }
}
