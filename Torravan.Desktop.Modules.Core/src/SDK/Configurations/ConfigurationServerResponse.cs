/*
 * Plain holder for a response's error state: an error flag, a description, an optional
 * CfgErrorType and numeric error code, an exception and a formatted message. The properties are
 * settable and not checked against each other.
 */
using System.Diagnostics.CodeAnalysis;
using Torravan.Platform.Configuration.Protocols.Types;
using System;

namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    [ExcludeFromCodeCoverage]
    internal class ConfigurationServerResponse : IConfigurationServerResponse
    {
        public bool IsError { get; set; }

        public string Description { get; set; }

        public  CfgErrorType? CfgErrorType { get; set; }

        public  int? ErrorCode { get; set; }

        public  Exception Exception { get; set; }

        public  string FormattedMessage { get; set; }
    }
}
