/*
 * Derives the entry id, category and level from message text, and flags overwriting of network
 * protocol properties.
 */
using Torravan.Platform.Management.Protocols.MessageServer;

namespace Torravan.Platform.Logging
{
    public interface ILoggerPolicy
    {
        int GetEntryId(LogLevel level, string message);

        LogCategory GetCategory(string message);

        LogLevel GetLevel(string message);

        bool OverwriteNetworkProtocolProperties { get; }
    }
}
