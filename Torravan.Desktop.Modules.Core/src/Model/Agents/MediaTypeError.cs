namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Defines the origin of a media error.
    /// </summary>
    public enum MediaTypeError
    {
        /// <summary>
        /// Unknown origin.
        /// </summary>
        Unknown,

        /// <summary>
        /// Error coming from a server.
        /// </summary>
        Server,

        /// <summary>
        /// Error coming from the enterprise SDK.
        /// </summary>
        ESDK,
    }
}
