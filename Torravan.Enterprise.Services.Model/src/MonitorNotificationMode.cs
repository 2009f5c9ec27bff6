namespace Torravan.Enterprise.Services.Model
{
    /// <summary>
    /// How the statistics server reports a presence view: Normal notifies on every change.
    /// </summary>
    public enum MonitorNotificationMode
    {
        Normal
    }
}
