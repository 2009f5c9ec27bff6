namespace Torravan.Desktop.Modules.Core.Model.Alerts
{
    /// <summary>
    /// Names the parts of a channel error message; PublishChannelError takes an array of these as
    /// orderKey to set the order in which the parts are placed into the format.
    /// </summary>
    public enum IErrorCodeManagerHelper
    {
        /// <summary>
        /// No part; used as the empty or default choice.
        /// </summary>
        None,

        /// <summary>
        /// The error code part.
        /// </summary>
        ErrorCode,

        /// <summary>
        /// The severity level part.
        /// </summary>
        Level,

        /// <summary>
        /// The channel name part.
        /// </summary>
        Name,

        /// <summary>
        /// The error description part, resolved from a key with a default text as fallback.
        /// </summary>
        ErrorDescription,
        Unknown,
        Unreachable,
        UnableConnectLocalCPServer,
        AllTServersFailure,
        UnableConnectLocalTServer,
        ServerSide,
        SdkSide,
        AgentSide
    }

    /// <summary>
    /// Publishes errors into alert sections. A key is tried first and the default message or
    /// description is the fallback text, so both must be given.
    /// </summary>
    public interface IErrorCodeManager
    {
        /// <summary>
        /// Publishes the error.
        /// </summary>
        /// <param name="errorKey">The error key.</param>
        /// <param name="errorCode">The error code.</param>
        /// <param name="defaultMessage">The default message.</param>
        /// <param name="section">The section.</param>
        void PublishError(string errorKey, string errorCode, string defaultMessage, string section);

        /// <summary>
        /// Publishes the channel error.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="formatKey">The format key.</param>
        /// <param name="orderKey">The order key.</param>
        /// <param name="errorCode">The error code.</param>
        /// <param name="errorDescriptionKey">The error description key.</param>
        /// <param name="defaultDescription">The default description.</param>
        /// <param name="section">The section.</param>
        void PublishChannelError(string name, string formatKey, IErrorCodeManagerHelper[] orderKey, string errorCode, string errorDescriptionKey, string defaultDescription, string section);
    }
}
