namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// A presence status delivered by the <see cref="IMonitorService"/>.
    /// </summary>
    public interface IMonitorEventStatus
    {
    }
}
