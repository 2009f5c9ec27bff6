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
            return new SwitchMedia(name, MediaType.Voice, null).Add(new TServerDeviceProtocol().CreateCommands());
        }
    }
}
