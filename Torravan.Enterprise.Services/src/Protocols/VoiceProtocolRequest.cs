using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// The voice protocol of a telephony server channel: the call control requests (hold, retrieve, answer, transfer, conference, ...).
    /// </summary>
    public static class VoiceProtocolRequest
    {
        public static IEnterpriseProtocol CreateCommands(string name)
        {
            return new SwitchMedia(name, MediaType.Voice, null).Add(TServerCallRequest.Create());
        }
    }
}
