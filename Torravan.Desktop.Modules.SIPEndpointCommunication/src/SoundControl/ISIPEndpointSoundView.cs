/*
 * View contract for the SIP endpoint sound control, exposing its view model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.SoundControl
{
    public interface ISIPEndpointSoundView : IView
    {
        ISIPEndpointSoundViewModel Model { get; set; }
    }
}
