namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// The presence of one agent group, known by its name.
    /// </summary>
    public interface IMonitorAgentGroupStatus : IMonitorEventStatus
    {
        string GroupID { get; }

        AgentGroupStatus Status { get; }
    }
}
