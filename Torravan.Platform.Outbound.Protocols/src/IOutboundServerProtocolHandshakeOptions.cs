namespace Torravan.Platform.Outbound.Protocols
{
	/// <summary>
	/// Defines a set of parameters that can be used for a handshake with the Outbound Contact Server.
	/// </summary>
   public interface IOutboundServerProtocolHandshakeOptions
   {
      /// <summary>
      /// Gets or sets the name of the client.
      /// </summary>
      /// <remarks>
      /// Contact Server uses this name to distinguish clients.
      /// Usually, the client uses the name of the application it runs in, however, the name can be any string matching to the Configuration Server.
      /// </remarks>
      /// <value>
      /// The name of the client.
      /// </value>
      string ClientName { get; set; }

      /// <summary>
      /// Gets or sets the password of the client.
      /// </summary>
      /// <remarks>
      /// Used to check if client is allowed to connect to the Contact Server.
      /// This parameter is deprecated and has no effect.
      /// </remarks>
      /// <value>
      /// The password of the client.
      /// </value>
      string ClientPassword { get; set; }

      /// <summary>
      /// Gets or sets the name of the user.
      /// </summary>
      /// <remarks>
      /// The distribution user name.
      /// </remarks>
      /// <value>
      /// The name of the user.
      /// </value>
      string UserName { get; set; }

      /// <summary>
      /// Gets or sets the user password.
      /// </summary>
      /// <remarks>
      /// The distribution user password. This parameter is deprecated and has no effect.
      /// </remarks>
      /// <value>
      /// The user password.
      /// </value>
      string UserPassword { get; set; }
   }

}
