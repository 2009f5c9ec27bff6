using System.Linq;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The media devices of a place on an interaction server channel: a media added to the place
    /// is logged in with it; added or removed while the place is logged in, the server is told.
    /// </summary>
    public static class DeviceServiceMultimedia
    {
        private const string kSource = "deviceService";

        private static bool LoggedOn(IClientChannel channel, IDevice place)
        {
            return place.Attributes[channel.Name].GetElementAsString("LoggedOn") == "true";
        }

        public static IEnvelope<IDevice> AddDeviceMultimedia(this IDeviceService service, IClientChannel channel, IDevice device, IDevice place, bool addMedia,
            KeyValueCollection reasons = null, KeyValueCollection extensions = null)
        {
            place.Group[device.Name] = device;
            device.Attributes["Multimedia"].SetElement("Channel", channel);
            if (!addMedia || !LoggedOn(channel, place)) return null;
            var answer = MultimediaRequest.Ask(channel, RequestAddMedia.Create(0, extensions, device.Name, OpenMediaService.Reason(reasons)), System.Threading.Timeout.Infinite, null, kSource);
            // The agents on the place are logged in on the media added (not ready).
            return Tell(place, device, MultimediaRequest.Envelope<IDevice>(device, answer, kSource), AgentStateType.LoginSucceeded);
        }

        public static IEnvelope<IDevice> RemoveDeviceMultimedia(this IDeviceService service, IClientChannel channel, IDevice device, IDevice place,
            KeyValueCollection reasons = null, KeyValueCollection extensions = null)
        {
            place.Group.Remove(device.Name);
            if (!LoggedOn(channel, place)) return null;
            var answer = MultimediaRequest.Ask(channel, RequestRemoveMedia.Create(0, extensions, device.Name, OpenMediaService.Reason(reasons)), System.Threading.Timeout.Infinite, null, kSource);
            // The agents on the place are logged off the media removed.
            return Tell(place, device, MultimediaRequest.Envelope<IDevice>(device, answer, kSource), AgentStateType.LogoutEnded);
        }

        /// <summary>An accepted answer gives the place's agents the state on the media, and tells their subscribers.</summary>
        private static IEnvelope<IDevice> Tell(IDevice place, IDevice device, IEnvelope<IDevice> envelope, AgentStateType state)
        {
            if (envelope == null || envelope.Header.State != 0) return envelope;
            foreach (var agent in place.Identity.Values.OfType<IAgent>())
            {
                agent.Attributes["Media:" + device.Name].SetElement("State", state.ToString());
                IdentityServiceMultimedia.Publish(agent, envelope, device);
            }
            return envelope;
        }
    }
}
