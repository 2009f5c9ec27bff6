using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// The enterprise protocol of an interaction server channel: the place requests the channel
    /// service sends when a place is bound to it. The open media services send their interaction
    /// requests on the channel themselves.
    /// </summary>
    public static class OpenMediaProtocolRequest
    {
        public static IEnterpriseProtocol CreateCommands(string name)
        {
            return new SwitchMedia(name, MediaType.Custom, null).Add(new InteractionServerAgentProtocol().CreateCommands());
        }
    }
}
