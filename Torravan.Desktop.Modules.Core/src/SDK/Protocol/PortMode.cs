namespace Torravan.Desktop.Modules.Core.SDK.Protocol
{
    /// <summary>
    /// Lists permitted port modes .
    /// </summary>
    public enum PortMode
    {
        /// <summary>
        /// The numbers are set explicitly. Keep them if the values are stored or compared as
        /// integers.
        /// </summary>
        Unsecured = 0,
        Secured = 1,
        AutoDetect = 2
    }
}
