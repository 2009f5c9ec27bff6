/*
 * Read-write handshake identity for a client: id, user and client names, and a control object
 * type.
 */
namespace Torravan.Platform.Management.Protocols
{
    public interface ISolutionControlServerProtocolHandshakeOptions
    {
        int ClientId { get; set; }
        string UserName { get; set; }
        string ClientName { get; set; }
        Torravan.Platform.Management.Protocols.SolutionControlServer.ControlObjectType ClientType { get; set; }
    }
}
