using Torravan.Platform.Routing.Protocols.RoutingServer;

namespace Torravan.Platform.Routing.Protocols
{
    /// <summary>
    /// Encapsulate parameters for Client options
    /// </summary>
    public interface IRoutingServerProtocolHandshakeOptions
    {
        /// <summary>
        /// Gets or sets the name of the client.
        /// </summary>
        /// <value>The name of the client.</value>
        string ClientName { get; set; }

        /// <summary>
        /// Gets or sets the type of the client.
        /// </summary>
        /// <value>The type of the client.</value>
        ClientType ClientType { get; set; }

        /// <summary>
        /// Gets the client number.
        /// </summary>
        /// <value>The client number.</value>
        /// <returns>A valid value if the handshake is complete.</returns>
        int? ClientNumber { get; }
    }
}
