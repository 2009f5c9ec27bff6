using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// The instant messaging protocol of a telephony server channel: an IM session is a call, so it holds the call requests (messages included).
    /// </summary>
    public static class IMProtocolRequest
    {
        public static IEnterpriseProtocol CreateCommands(string name)
        {
            return new SwitchMedia(name, MediaType.Im, null).Add(TServerCallRequest.Create());
        }
    }
}
