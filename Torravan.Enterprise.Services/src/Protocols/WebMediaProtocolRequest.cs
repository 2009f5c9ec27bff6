using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// The enterprise protocol of a chat server channel; the chat service sends its requests on
    /// the channel itself.
    /// </summary>
    public static class WebMediaProtocolRequest
    {
        public static IEnterpriseProtocol CreateCommands(string name)
        {
            return new SwitchMedia(name, MediaType.Chat, null);
        }
    }
}
