/*
 * Contract for a cluster application that combines the Addp and IP settings with its connected
 * applications, name, site, environment name, database id and retry delay.
 */
using System.Collections.Generic;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster
{
    public interface IClusterApplication :IAddpInformation, IIPInformation
    {
        ICollection<CfgConnInfo> ConnectedApplications { get; }
        int DBID { get; }

        /// <summary>
        /// Returns a list, so several configured applications of one type can come back for a
        /// single call.
        /// </summary>
        IList<CfgApplication> GetApplication(CfgAppType cfgAppType);

        void Initialize(CfgApplication clusterApp, CfgConnInfo theCfgConnInfo);

        bool IsAvailableConnection(CfgAppType cfgAppType);

        string Name { get; }
        string Site { get; }
        string EnvironmentName { get; }

        IList<CfgApplication> ReadableConnectedApplications { get; }

        int RetryDelay { get; set; }
        string TraceInformation();
    }
}
