using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// The enterprise protocol of an interaction server channel. The open media services send
    /// their requests on the channel themselves, so the set holds no request of its own.
    /// </summary>
    public static class OpenMediaProtocolRequest
    {
        public static IEnterpriseProtocol CreateCommands(string name)
        {
            return new SwitchMedia(name, MediaType.Custom, null);
        }
    }
}
