#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace Torravan.Platform.Logging.Configuration
{
    /// <summary>
    /// A flags enum: values are bits and may be combined, e.g. On | KeepOnReconfiguration = 0x05.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames")]
    [Flags]
    public enum Buffering
    {
        /// <summary>
        /// Do not use buffering at all - write all messages in all targets.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Enables writing buffer.
        /// </summary>
        On = 0x01,

        /// <summary>
        /// Keep network protocol settings in the network target on configuration reload. If value is not set, protocol 
        /// settings are reset.      
        /// </summary>
        KeepOnProtocolChange = 0x02,

        /// <summary>
        /// Keep network target queue messages, while logging configuration is being reloaded.
        /// </summary>
        KeepOnReconfiguration = 0x04,

        /// <summary>
        /// Keep network target queue messages, while switching to verbose = all.
        /// </summary>
        KeepOnVerboseChange = 0x08,
    }
}
