using System.Collections.Generic;

namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// The capacities of one DN of an agent, by media type.
    /// </summary>
    public interface IMonitorMediaCapacity
    {
        IDictionary<string, IMediaCapacityInfo> MediaCapacities { get; }
    }
}
