/*
 * A settable description of one protocol connection: its name, Uri, protocol assembly and type
 * names, key-value and dictionary settings, and warm standby and fault tolerance options.
 */
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using System;
using System.Collections.Generic;
using Torravan.Platform.Commons.Connection.Configuration;

namespace Torravan.Enterprise.Model.Channel
{
    public interface IProtocolConfiguration
    {
        string Name { get; set; }

        Uri Uri { get; set; }

        string ProtocolAssemblyName { get; set; }

        string ProtocolType { get; set; }

        KeyValueConfiguration KeyValueConfiguration { get; set; }

        IDictionary<string, object> ProtocolInformation { get; set; }

        /// <summary>
        /// This is nullable, as are WarmStandbySwitchovers, WarmStandbyTimeout and FaultTolerance,
        /// so each can stay unset.
        /// </summary>
        short? WarmStandbyAttempts { get; set; }

        short? WarmStandbySwitchovers { get; set; }

        int? WarmStandbyTimeout { get; set; }

        Uri WarmStandbyUri { get; set; }

        FaultToleranceMode? FaultTolerance { get; set; }
    }
}
