namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    /// <summary>
    /// Keeps the host name and its IP side by side.
    /// </summary>
    public interface IServerHost
    {
        /// <summary>Hostname</summary>
        string Name { get; set; }
        /// <summary>Ip adress</summary>
        string Ip { get; set; }
        /// <summary>Determine if name is not resolved</summary>
        bool IsResolve { get; set; }
    }
}
