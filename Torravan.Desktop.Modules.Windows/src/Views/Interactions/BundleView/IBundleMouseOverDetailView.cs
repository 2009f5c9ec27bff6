/*
 * Declares the view shown on mouse-over of a bundle, exposing its model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView
{
    public interface IBundleMouseOverDetailView : IView
    {
        IBundleMouseOverDetailViewModel Model { get; set; }
    }
}
