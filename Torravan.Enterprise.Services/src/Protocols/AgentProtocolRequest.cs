using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// The agent protocol of a telephony server channel: login, logout, ready, not ready.
    /// </summary>
    public static class AgentProtocolRequest
    {
        public static IEnterpriseProtocol CreateCommands(string name)
        {
            return new SwitchMedia(name, MediaType.Voice, null).Add(new TServerAgentProtocol().CreateCommands());
        }
    }
}
