namespace Torravan.Desktop.Modules.Core.Utils.VDI
{
    /// <summary>
    /// Finds the agent's client machine behind a virtual desktop (see TerminalServerHelper).
    /// </summary>
    public interface ITerminalServerHelper
    {
        string DiscoverClientName(string vdiType);

        string DiscoverClientAddress(bool ipV6, string vdiType);

        string HostNameOrAddressToIP(string hostNameOrAddress, bool ipV6);

        string FormatServerUri(string address, string port);
    }

    /// <summary>
    /// The virtual desktop providers the "vdi-type" values name.
    /// </summary>
    public enum EVdiType
    {
        Auto,
        XenApp,
        XenDesktop,
        VMwareHorizon,
        RDP,
        Localhost
    }

    /// <summary>
    /// The session information classes asked of the terminal server API (native values).
    /// </summary>
    public enum WTSInfoClass
    {
        WTSClientName = 10,
        WTSClientAddress = 14
    }
}
