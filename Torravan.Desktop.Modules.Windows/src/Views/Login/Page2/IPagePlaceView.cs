/*
 * Place page view exposing its IPagePlaceViewModel as a settable Model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Login.Page2
{
    public interface IPagePlaceView : IView
    {
        IPagePlaceViewModel Model { get; set; }
    }
}
