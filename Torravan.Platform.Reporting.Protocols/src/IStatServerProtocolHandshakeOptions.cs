/*
 * Exposes a settable client name and numeric client id as handshake options.
 */
namespace Torravan.Platform.Reporting.Protocols
{
    public interface IStatServerProtocolHandshakeOptions
    {
        string ClientName { get; set; }
        int ClientId { get; set; }
    }
}
