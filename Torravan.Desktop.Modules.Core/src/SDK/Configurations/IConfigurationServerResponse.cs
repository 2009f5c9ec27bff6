using System;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    /// <summary>
    /// Result of a configuration server request. When IsError is true, the error type, the code and
    /// the exception may each be null, so check each before use; FormattedMessage can be set later
    /// for display.
    /// </summary>
    public interface IConfigurationServerResponse
    {
        /// <summary>
        /// Determines whether this instance is error.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is error; otherwise, <c>false</c>.
        /// </returns>
        bool IsError { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; }

        /// <summary>
        /// Gets the CFG error type.
        /// </summary>
        /// <value>The CFG error type.</value>
        CfgErrorType? CfgErrorType { get; }

        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <value>The error code.</value>
        int? ErrorCode { get; }

        /// <summary>
        /// Gets the exception.
        /// </summary>
        /// <value>The exception.</value>
        Exception Exception { get; }

        /// <summary>
        /// Gets or sets the formatted message.
        /// </summary>
        /// <value>The formatted message.</value>
        string FormattedMessage { get; set; }
    }
}
