/*
 * Extends the common logger with a name, child loggers, message-id and entry writes, a root logger
 * link and a level check; an internal root interface adds lower-level logging entry points.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Security.Permissions;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Management.Protocols.MessageServer;

namespace Torravan.Platform.Logging
{
    public interface ILoggerEx : ILogger
    {
        string Name { get; }

        ILoggerEx CreateChildLogger(string name);

        void Write(int messageId, params object[] args);

        void Write(LogEntry entry);

        IRootLogger RootLogger { get; }

        bool CanLogMessage(LogLevel level);
    }

    /// <summary>
    /// Combines the root, extended logger and support roles; unlike the public write methods, its
    /// logging and write calls take a source name.
    /// </summary>
    internal interface IInternalRootLogger : IRootLogger, ILoggerEx, ILoggerSupport
    {
        void LogMessage(string srcName, object message, LogLevel level);

        void LogMessage(string srcName, object message, System.Exception exception, LogLevel level);

        void LogMessage(string srcName, string formatString, object[] args, LogLevel level);

        void DoWrite(string srcName, int messageId, params object[] args);

        void DoWrite(LogEntry entry);
    }
}
