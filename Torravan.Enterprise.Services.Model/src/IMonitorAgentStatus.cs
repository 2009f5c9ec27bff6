namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// The presence of one agent, known by its employee id.
    /// </summary>
    public interface IMonitorAgentStatus : IMonitorEventStatus
    {
        string AgentID { get; }

        AgentGroupStatus Status { get; }
    }
}
