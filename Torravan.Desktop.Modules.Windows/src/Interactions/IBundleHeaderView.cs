/*
 * A bundle header view, an IView that holds an IBundleViewModel as its settable model.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface IBundleHeaderView : IView 
    {
        IBundleViewModel Model { get; set; }
    }
}
