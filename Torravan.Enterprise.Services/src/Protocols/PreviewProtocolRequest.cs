using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// The preview protocol of a telephony server channel. No preview request of its own is written yet.
    /// </summary>
    public static class PreviewProtocolRequest
    {
        public static IEnterpriseProtocol CreateCommands(string name)
        {
            return new SwitchMedia(name, MediaType.Voice, null);
        }
    }
}
