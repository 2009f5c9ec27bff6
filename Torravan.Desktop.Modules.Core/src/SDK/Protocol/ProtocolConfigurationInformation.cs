using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;

namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    /// <summary>
    /// Assist developers to create a <see cref="IProtocolConfiguration"/>
    /// </summary>
    internal class ProtocolConfigurationInformation : IProtocolConfiguration
    {
        #region Public properties

        /// <summary>
        /// Gets or sets the connection configuration.
        /// </summary>
        /// <value>
        /// The connection configuration.
        /// </value>
        public KeyValueConfiguration KeyValueConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the protocol connection name (InteractionClient.Open, MediaClient.Open, StatClient.Open, UniversalRoutingClient.Open, VideoClient.Open, VoiceClient.Open)
        /// </summary>
        /// <value>
        /// The protocol name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the full name of the assembly where ProtocolType locate (example, Torravan.Chat.Protocols.Chat.Request, Version=9.0.008.00, Culture=neutral, PublicKeyToken=5ec2fa8180e25032
        /// </summary>
        /// <value>
        /// The full name of the protocol assembly.
        /// </value>
        public string ProtocolAssemblyName { get; set; }

        /// <summary>
        /// Gets or sets the type name of the protocol resource (i.e MediaType.getE-mail)
        /// </summary>
        /// <value>
        /// The type of the protocol.
        /// </value>
        public string ProtocolType { get; set; }

        /// <summary>
        /// Gets or sets the URI (hostname:port)
        /// </summary>
        /// <value>
        /// The URI.
        /// </value>
        public Uri Uri { get; set; }

        /// <summary>
        /// Gets or sets the warm standby attempts.
        /// </summary>
        /// <value>
        /// The warm standby attempts.
        /// </value>
        public short? WarmStandbyAttempts { get; set; }

        /// <summary>
        /// Gets or sets the warm standby switchovers (Number of switchovers allowed for Virtual servers only).
        /// </summary>
        /// <value>
        /// The warm standby switchovers.
        /// </value>
        public short? WarmStandbySwitchovers { get; set; }

        /// <summary>
        /// Gets or sets the warm standby timeout.
        /// </summary>
        /// <value>
        /// The warm standby timeout.
        /// </value>
        public int? WarmStandbyTimeout { get; set; }

        /// <summary>
        /// Gets or sets the warm standby uri.
        /// </summary>
        /// <value>
        /// The warm standby uri.
        /// </value>
        public Uri WarmStandbyUri { get; set; }

        /// <summary>
        /// Gets or sets the protocol information.
        /// </summary>
        /// <value>
        /// The protocol information.
        /// </value>
        public IDictionary<string, object> ProtocolInformation { get;  set; }

        /// <summary>
        /// Gets or sets the type of the fault tolerance.
        /// </summary>
        /// <value>
        /// The type of the fault tolerance.
        /// </value>
        public FaultToleranceMode? FaultTolerance { get; set; }

        #endregion
    }
}
