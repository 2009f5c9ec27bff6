using System;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster
{
    /// <summary>
    /// Primary and Backup are reference labels; the doc on Role says they set timeout and retry
    /// delay.
    /// </summary>
    public enum Role
    {
        /// <summary>
        /// Cluster entry point or DR target
        /// </summary>
        Primary,
        /// <summary>
        /// Any node that is not the cluster entry point.
        /// </summary>
        Backup,
        /// <summary>
        /// For pooled clusters, where a node may be stopped, replaced or moved to a new host or
        /// port.
        /// </summary>
        Pool,
    }

    /// <summary>
    /// Settings for connecting to one node, including ADDP, IP version, TLS and local binding.
    /// </summary>
    public interface IConnectionParameters : IAddpInformation, IIPInformation
    {
        CfgApplication Application { get; }

        IServerInformation ServerInformation { get; }

        /// <summary>
        /// Consider Primary and Backup as reference only (not required by the protocol to be sure mandatory node is manager by the application)
        /// The role is used to define connection timeout and retryDelay
        /// Primary means cluster entry point,
        /// Backup stand for any other kind of node
        /// Pool is used to describe connection parmaters in a cluster pooling mode. In that mode one of the node will be stop, replaced, or having a new host/port to use. 
        /// </summary>
        Role Role { get; }

        bool UseTLS { get; }

        /// <summary>
        /// Nullable, so it has a value only when a local binding port is given.
        /// </summary>
        Int32? LocalBindingPort { get; }

        string LocalBindingHost { get; }

        /// <summary>
        /// Based on definition check that there's a known address and port without resolving...
        /// </summary>
        bool IsAvailable { get; }
    }
}
