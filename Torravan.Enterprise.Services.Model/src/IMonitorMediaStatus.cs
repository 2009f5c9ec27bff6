using System.Collections.Generic;
using Torravan.Enterprise.Model.Device;
using Torravan.Platform.Reporting.Protocols.StatServer;

namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// The state of one DN (or media) of an agent, with the actions the statistics server reports on it.
    /// </summary>
    public interface IMonitorMediaStatus
    {
        MediaStatus Status { get; }

        string MediaType { get; }

        DeviceType DNType { get; }

        IList<DnAction> MediaActions { get; }
    }
}
