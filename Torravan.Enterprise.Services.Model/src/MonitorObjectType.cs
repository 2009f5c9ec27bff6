namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// What a presence view watches.
    /// </summary>
    public enum MonitorObjectType
    {
        Agent,
        AgentGroup
    }
}
