/*
 * View contract for the SIP endpoint video control, exposing its view model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.VideoControl
{
    public interface ISIPEndpointVideoView : IView
    {
        ISIPEndpointVideoViewModel Model { get; set; }
    }
}
