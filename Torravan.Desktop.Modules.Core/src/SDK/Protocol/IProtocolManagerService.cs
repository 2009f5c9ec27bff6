using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    using System;
    using Torravan.Platform.ApplicationBlocks.Commons.Broker;
    using Torravan.Platform.ApplicationBlocks.WarmStandby;

    /// <summary>
    /// Registers protocols and exposes the event broker and warm standby services. Disposing it
    /// ends that shared state.
    /// </summary>
    public interface IProtocolManagerService : IDisposable
    {
        /// <summary>
        /// Register a protocol with WarmStandby configuration
        /// Register the application with the specified host and port. This method is intended to be used to connect to a specific host instead of using the main configserver connection
        /// </summary>
        /// <param name="protocolConfiguration">ProtocolConfiguration used for register</param>
        /// <param name="server">Server information configuration</param>
        void ConfigureWarmStandBy(ProtocolConfiguration protocolConfiguration, CfgApplication server);

        /// <summary>
        /// Register a protocol
        /// Register the application with the specified host and port. This method is intended to be used to connect to a specific host instead of using the main configserver connection
        /// </summary>
        /// <param name="protocolConfiguration">ProtocolConfiguration used for register</param>
        /// <param name="server">Server information configuration</param>
        IProtocol Register(ProtocolConfiguration protocolConfiguration, CfgApplication server);

        /// <summary>
        /// Register a protocol
        /// Register the application with the specified host and port. This method is intended to be used to connect to a specific host instead of using the main configserver connection
        /// </summary>
        /// <param name="protocolConfiguration">ProtocolConfiguration used for register</param>
        IProtocol Register(ProtocolConfiguration protocolConfiguration);

        /// <summary>
        /// Unregisters the specified service
        /// </summary>
        void Unregister(string name);

        /// <summary>
        /// Gets the specified service by its name. If it doesn't exist. It creates a new instance of the service
        /// and register it on the Broker
        /// </summary>
        /// <param name="name">Name of the ServiceProtocol</param>
        IProtocol GetProtocol(string name);

        /// <summary>Returns true if service require use TLS.</summary>
        /// <param name="name">Name of the ServiceProtocol</param>
        bool UseTLS(string name);

        /// <summary>Returns kvConfiguration of the service.</summary>
        /// <param name="name">Name of the ServiceProtocol</param>
        Platform.Commons.Connection.Configuration.KeyValueConfiguration GetTLSConfiguration(string name);

        EventBrokerService EventBrokerService { get; }

        /// <summary>
        /// Closes the broker that EventBrokerService exposes.
        /// </summary>
        void CloseEventBroker();

        string BackupConfiguration(CfgApplication application);

        /// <summary>
        /// Builds the backup configuration string for the given port mode.
        /// </summary>
        string BackupConfiguration(CfgApplication application, PortMode portMode);

        /// <summary>
        /// Get WarmStandbyService that is used to log WarmStandy transitions.
        /// </summary>
        /// <returns>WarmStandbyService that should been used to catch WarmStandbyEvents</returns>
        WarmStandbyService GetWarmStandbyService(string name);

        string GetPort(CfgApplication cfgApplication, PortMode portMode);

        /// <summary>
        /// Returns a string, whereas IConnectionHelper.ConvertTraceMode returns an ADDP trace mode.
        /// </summary>
        string ConvertTraceMode(Torravan.Platform.Configuration.Protocols.Types.CfgTraceMode? traceMode);
    }
}
