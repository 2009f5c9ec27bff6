namespace Torravan.Sip.Endpoint
{
    /// <summary>
    /// Registration and connection states reported for a SIP connection.
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>
        /// indicates that the connection is disabled.
        /// </summary>
        Disabled,

        /// <summary>
        /// indicates that the connection is performing network
        /// discovery to determine its NAT type and outbound IP
        /// address.  Only applicable when used with a NAT
        /// traversal scheme
        /// </summary>
        PerformingNetworkDiscovery,

        /// <summary>
        /// indicates that the connection is actively trying to
        /// connect to a relay outbound server.  Only applicable
        /// when used with a NAT traversal scheme
        /// </summary>
        ConnectingToRelayServer,

        /// <summary>
        /// indicates that the connection is disconnecting and that connection
        /// resources are being shutdown.
        /// </summary>
        ShuttingDown,

        /// <summary>
        /// indicates that the connection is actively engaged in trying to
        /// establish a registration with the passed registrar server.
        /// </summary>
        Registering,

        /// <summary>
        /// indicates that the connection is disconnecting and shutting
        /// down its SIP registration resources with the registrar
        /// </summary>
        Unregistering,

        /// <summary>
        ///		indicates that the connection's registration state is currently not active
        ///		because either:
        ///			a) The connect request has completed successfully with
        ///			   the registrar server.
        ///			b) The unregister request has completed successfully.
        ///			c) There is no configured registration to perform
        ///			   for the connected user with the registrar server.
        /// </summary>
        Ready,

        /// <summary>
        /// Subscribe, Unsubscribe and MWIupdate describe message-waiting subscription activity on
        /// the connection.
        /// </summary>
        Subscribe,

        Unsubscribe,

        MWIupdate,

        /// <summary>
        /// The connection or its registration did not succeed.
        /// </summary>
        Failed,

        /// <summary>
        /// indicates that the connection has successfully completed an
        /// unregistration request with the registrar server.
        /// </summary>
        Unregistered,

        /// <summary>
        /// indicates that the connection has successfully completed an
        /// standalone connection to registrar server.
        /// </summary>
        Standalone,

        /// <summary>
        /// indicates that the connection is registered with the registrar server and open for
        /// calls.
        /// </summary>
        Opened

    }
}
