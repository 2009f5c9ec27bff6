using System.Collections.Generic;

namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// The presence of one agent, known by its employee id.
    /// </summary>
    public interface IMonitorAgentStatus : IMonitorEventStatus
    {
        string AgentID { get; }

        AgentGroupStatus Status { get; }

        /// <summary>Current number of interactions, by media type.</summary>
        IDictionary<string, int> MediaCapacities { get; }

        IDictionary<string, int> MediaMaxCapacities { get; }

        /// <summary>Capacities of each DN, by DN.</summary>
        IDictionary<string, IMonitorMediaCapacity> MediaDnCapacities { get; }

        /// <summary>State of each DN, by DN (a media DN is known by its media type).</summary>
        IDictionary<string, IMonitorMediaStatus> MediaStatuses { get; }
    }
}
