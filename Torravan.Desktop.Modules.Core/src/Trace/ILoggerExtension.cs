/*
 * Adds a key/value debug-logging extension to ILogger that formats through the shared, settable
 * LoggerManager when one is assigned, and falls back to plain DebugFormat otherwise.
 */
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Core.Trace
{
    public static class ILoggerExtension
    {
        public static ILoggerManager LoggerManager { get; set; }

        public static void LogKeyValueDebug(this ILogger log, string format, string key, object value)
        {
            if (LoggerManager == null)
            {
                log.DebugFormat(format, key, value);
            }
            else
            {
                log.Debug(LoggerManager.KeyValueFormat(format, key, value));
            }
        }
    }
}
