/*
 * Read-only logging configuration covering application identity, time usage, a global verbose
 * level, a message file and per-target settings; a separate, unrelated interface supplies optional
 * log level reassignment.
 */
using System.Collections.Generic;
using Torravan.Platform.Management.Protocols.MessageServer;

namespace Torravan.Platform.Logging.Configuration
{
    public interface ILogConfiguration
    {
        string ApplicationName { get; }

        string ApplicationHost { get; }

        int ApplicationType { get; }

        int ApplicationId { get; }

        TimeUsage TimeUsage { get; }

        VerboseLevel Verbose { get; }

        string MessageFile { get; }

        ITargetsConfiguration Targets { get; }
    }

    public interface ILogConfigurationExt
    {
        /// <summary>
        /// Nullable, so the setting can be left unspecified as well as true or false.
        /// </summary>
        bool? LevelsReassignmentDisabled { get; }

        Dictionary<int, LogLevel> LevelsReassignment { get; }
    }
}
