namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// The state of an agent, or of the agents of a group.
    /// </summary>
    public enum AgentGroupStatus
    {
        LoggedOut,
        NotReady,
        Ready,
        AfterCall,
        InboundCall,
        InternalCall,
        OutboundCall
    }
}
