/*
 * Holds a device and its media state for an agent's multimedia view. The constructor only creates
 * a child logger, and device events are accepted but ignored.
 */
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    class DeviceMultimedia : IDeviceMultimedia
    {
        private readonly ILogger log;

        public DeviceMultimedia(ILogger log)
        {
            this.log = log.CreateChildLogger("DeviceMultimedia");
            log.Debug("DeviceMultimedia()");
        }

        public IDevice Device { get; set; }

        public IMediaState MediaState { get; set; }

        /// <summary>
        /// Device envelopes are received here but cause no change, so Device and MediaState change
        /// only through their setters.
        /// </summary>
        public void DeviceEvent(IEnvelope<IDevice> eventDevice)
        {
        }
    }
}
