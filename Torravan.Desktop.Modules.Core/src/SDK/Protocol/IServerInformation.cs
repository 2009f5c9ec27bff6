namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    /// <summary>
    /// Class that contains information about server address + port.
    /// This is used as parameter in config service and protocol for the client port but also for central config information.
    /// </summary>
    public interface IServerInformation
    {
        /// <summary>
        /// Host and Port are the configured address; ConnectedHost and ConnectedPort are the ones
        /// actually in use.
        /// </summary>
        IServerHost Host { get; set; }
        string Port { get; set; }
        IServerHost ConnectedHost { get; set; }
        string ConnectedPort { get; set; }
    }
}
