using System.Collections.Generic;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster
{
    /// <summary>
    /// Chosen by application type, as the ConnectionMode property states.
    /// </summary>
    public enum ConnectionMode
    {
        /// <summary>
        /// Used for StatServer, which has zero or two applications.
        /// </summary>
        PrimaryBackup,
        /// <summary>
        /// Used for every other application type.
        /// </summary>
        Pool
    }

    public interface IConnectionDefinition
    {
        string Name { get; }

        string Site { get; }

        string EnvironmentName { get; set; }

        /// <summary>
        /// The proper ConnectionMode for a given Application  is defined by its type:
        /// StatServer AppType use ConnectionMode.PrimaryBackup,
        /// all other AppType use ConnectionMode.Pool
        /// </summary>
        ConnectionMode ConnectionMode { get; }

        /// <summary>
        /// Get list of primary and backup configured application account for the type given at construction.
        /// StatServer: 0 or 2 application
        /// ThoseServer: 1 application typically 
        /// if there's no application for a given type, it returns null.
        /// </summary>
        IList<CfgApplication> Application { get; set; }

        /// <summary>
        /// One entry per node. The Role on each entry sets its connection timeout and retry delay.
        /// </summary>
        IList<IConnectionParameters> ConnectionParameters { get; }

        /// <summary>
        /// Determine if a connection could be opened to the server described by this definition in regards with definition input parameters  
        /// Connection could be failed due to client application configuration as disconnected from configuration servers.
        /// The purpose of this property remains in validating the configuration. Not for the client application to try opening a connection...
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Type has a setter, although Application is described as matching the type given at
        /// construction.
        /// </summary>
        CfgAppType Type { get; set; }

        CfgApplication ReferenceApplication { get; }

        string TraceInformation();

        /// <summary>
        /// Set from outside; this contract does not derive it.
        /// </summary>
        bool IsEDisasterContext { get; set; }

        int RetryDelay { get; set; }

        string GetConfiguration();
    }
}
