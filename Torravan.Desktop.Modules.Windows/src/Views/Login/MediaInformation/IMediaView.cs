/*
 * Media information view exposing its IMediaViewModel as a settable Model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Login.MediaInformation
{
    public interface IMediaView : IView
    {
        IMediaViewModel Model { get; set; }
    }
}
