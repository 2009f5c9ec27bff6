using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// The enterprise protocol of a contact server channel; the contact requests are sent on the
    /// channel's protocol itself.
    /// </summary>
    public static class ContactProtocolRequest
    {
        public static IEnterpriseProtocol CreateCommands(string name)
        {
            return new SwitchMedia(name, MediaType.Custom, null);
        }
    }
}
