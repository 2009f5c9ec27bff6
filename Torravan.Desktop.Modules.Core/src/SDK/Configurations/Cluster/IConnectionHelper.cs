/*
 * Contract that turns configured applications into connection definitions, either one for a single
 * application or a list for a whole cluster, and answers site, environment name, retry delay, port
 * and backup questions about them.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster
{
    public interface IConnectionHelper
    {
        IConnectionDefinition GetConnection(CfgApplication application);

        IList<IConnectionDefinition> GetConnection(IClusterApplication cluster);

        IConnectionDefinition GetConnectionWithoutConnectionToWDE(CfgApplication application, PortInformation portInformation);

        string Site(CfgApplication application);

        string EnvironmentName(CfgApplication application);

        int RetryDelay(CfgApplication application);

        /// <summary>
        /// Port lookups go both ways: GetPortMode and GetPortInformation read a given port string
        /// of a server, while GetPort returns the port string for a given PortMode.
        /// </summary>
        PortMode GetPortMode(CfgApplication configServ, string port);

        PortInformation GetPortInformation(CfgApplication configServ, string port);

        string GetPort(CfgApplication backupServer, PortMode portMode);

        ConfigurationBackup BackupConfiguration(CfgApplication application, PortMode portMode);

        /// <summary>
        /// The parameter is nullable, so a missing configuration trace mode is a valid input to map
        /// onto the Addp trace mode.
        /// </summary>
        Platform.Commons.Connection.Configuration.AddpTraceMode ConvertTraceMode(Platform.Configuration.Protocols.Types.CfgTraceMode? traceMode);
    }
}
