namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// The presence of a contact.
    /// </summary>
    public enum AgentStatus
    {
        Offline,
        Online,
        Away
    }
}
