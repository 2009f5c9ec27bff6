using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Channel;

namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    /// <summary>
    /// Assist developers to create a <see cref="IProtocolConfiguration2"/>.
    /// </summary>
    internal class ProtocolConfigurationInformation2: IProtocolConfiguration2
    {
        #region Implementation of IProtocolConfiguration

        /// <summary>
        /// Gets or sets the protocol connection name (InteractionClient.Open, 
        /// MediaClient.Open, StatClient.Open, UniversalRoutingClient.Open, VideoClient.Open, VoiceClient.Open).
        /// </summary>
        /// <value>
        /// The protocol name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the full name of the assembly where ProtocolType locate.
        /// </summary>
        /// <value>
        /// The full name of the protocol assembly.
        /// </value>
        /// <remarks>
        /// Example, "Torravan.Chat.Protocols.Chat.Request,Version=9.0.008.00,Culture=neutral,PublicKeyToken=5ec2fa8180e25032".
        /// </remarks>
        public string ProtocolAssemblyName { get; set; }

        /// <summary>
        /// Gets or sets the type name of the protocol resource (i.e. MediaType.getE-mail)
        /// </summary>
        /// <value>
        /// The type of the protocol.
        /// </value>
        /// <remarks>
        /// Example, "Torravan.Chat.Protocols.Chat.Request.ChatRequestStartChat,Torravan.Chat.Protocols".
        /// </remarks>
        public string ProtocolType { get; set; }

        /// <summary>
        /// Gets or sets the protocol information.
        /// </summary>
        /// <value>
        /// The protocol information.
        /// </value>
        public IDictionary<string, object> ProtocolInformation { get; set; }

        /// <summary>
        /// Gets or sets the endpoints.
        /// </summary>
        /// <value>
        /// The endpoint configurations.
        /// </value>
        public IList<IEndPointConfiguration> EndPoints { get; set; }

        /// <summary>
        /// Gets or sets the range of seconds used to reconnect at random. If set to 0 (default value), no random seconds is used.
        /// </summary>
        /// <value>The reconnection random delay range.</value>
        public int ReconnectionRandomDelayRange { get; set; }

        /// <summary>
        /// Gets or sets the amount of time (in seconds) to wait between attempts to reconnect to a server. It is useful to fix this value if you are using the 
        /// <see cref="FaultToleranceMode.Local"/> mode where connection attempts happen too quickly. The default value is set to 0 (retry immediately).
        /// </summary>
        /// <value>The delay in seconds.</value>
        /// <remarks>
        /// This is an optional parameter, and not setting this property results in a value of 0, which means that the delay is not be
        /// used to lead the connection attempts.
        /// </remarks>
        public int RetryDelay { get; set; }
        #endregion
    }
}
