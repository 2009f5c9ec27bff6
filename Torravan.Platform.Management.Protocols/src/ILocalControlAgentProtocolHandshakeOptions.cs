/*
 * Declares read-write handshake values for a client: identity, execution mode, launch settings,
 * key-value parameters and optional timings.
 */
using System;

namespace Torravan.Platform.Management.Protocols
{
    public interface ILocalControlAgentProtocolHandshakeOptions
    {
        int ProcessId { get; set; }
        string ClientName { get; set; }
        int ControlStatus { get; set; }
        ApplicationExecutionMode ExecutionMode { get; set; }
        int ClientId { get; set; }
        int ApplicationType { get; set; }
        /// <summary>
        /// This and the three timing values can be null when not given, while the plain int fields
        /// default to zero.
        /// </summary>
        System.Nullable<bool> AutoRestart { get; set; }
        string Workdir { get; set; }
        string CmdLine { get; set; }
        string CmdParams { get; set; }
        string Version { get; set; }
        Torravan.Platform.Commons.Collections.KeyValueCollection AppParams { get; set; }
        System.Nullable<int> CheckTimeInterval { get; set; }
        System.Nullable<int> StartupTimeout { get; set; }
        System.Nullable<int> ShutdownTimeout { get; set; }
    }
}
