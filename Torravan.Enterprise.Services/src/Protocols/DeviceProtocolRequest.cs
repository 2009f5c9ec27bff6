using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// The device protocol of a telephony server channel: registration, DND, forward, make, release and the call control requests.
    /// </summary>
    public static class DeviceProtocolRequest
    {
        public static IEnterpriseProtocol CreateCommands(string name)
        {
            return CreateCommands(name, MediaType.Voice);
        }

        /// <summary>The same requests on a channel of the given media.</summary>
        public static IEnterpriseProtocol CreateCommands(string name, MediaType mediaType)
        {
            return new SwitchMedia(name, mediaType, null).Add(new TServerDeviceProtocol().CreateCommands());
        }
    }
}
