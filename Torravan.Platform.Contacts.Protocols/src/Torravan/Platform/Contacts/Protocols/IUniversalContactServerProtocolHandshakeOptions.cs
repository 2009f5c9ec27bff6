namespace Torravan.Platform.Contacts.Protocols
{
    /// <summary>
    /// Adds parameters of the Contact Server handshake
    /// </summary>
    public interface IUniversalContactServerProtocolHandshakeOptions
    {
        #region Properties

        /// <summary>
        /// The name of a client application 
        /// that initiates the connection between the Contact Server and the UCS protocol
        /// </summary>
        string ClientName { get; set; }

        /// <summary>
        /// The type ID of the client application 
        /// that initiates the connection between the Contact Server and the UCS protocol
        /// </summary>
        string ClientApplicationType { get; set; }

        #endregion
    }
}
