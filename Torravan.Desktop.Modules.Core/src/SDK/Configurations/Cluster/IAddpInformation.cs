/*
 * Describes Addp settings: local and remote timeouts kept as strings, a trace mode, and whether
 * Addp is used.
 */
using Torravan.Platform.Commons.Connection.Configuration;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster
{
    public interface IAddpInformation
    {
        string AddpTimeoutLocal { get; set; }

        string AddpTimeoutRemote { get; set; }

        AddpTraceMode AddpTraceMode { get; set; }

        bool UseAddp { get; set; }
    }
}
