using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Protocols
{
    /// <summary>
    /// The enterprise protocol of a statistics server channel. The desktop sends its statistic
    /// requests on the channel's protocol itself, so the set holds no request of its own.
    /// </summary>
    public static class ReportingProtocolRequest
    {
        /// <summary>
        /// The protocol named <paramref name="name"/>, under the channel's switch rule.
        /// </summary>
        public static IEnterpriseProtocol CreateCommands(string name, object rule)
        {
            return new SwitchMedia(name, MediaType.Custom, rule);
        }
    }
}
