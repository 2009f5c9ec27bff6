/*
 * Read-write client identity for a handshake; ClientId alone is nullable and may be left unset.
 */
namespace Torravan.Platform.Management.Protocols
{
    public interface IMessageServerProtocolHandshakeOptions
    {
        int? ClientId { get; set; }
        string ClientName { get; set; }
        int ClientType { get; set; }
        string ClientHost { get; set; }
    }
}
