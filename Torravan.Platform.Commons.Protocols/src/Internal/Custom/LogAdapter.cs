using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Protocols.Internal.Custom
{
    /// <summary>
    /// Part of the library a trace line comes from.
    /// </summary>
    internal enum LogSubsystem
    {
        Protocol
    }

    /// <summary>
    /// Trace output of code that has no logger of its own: lines go to the debug level of a
    /// logger from the configured logger factory.
    /// </summary>
    internal sealed class LogAdapter : AbstractLogEnabled
    {
        public static readonly LogAdapter Instance = new LogAdapter();

        public void Trace(LogSubsystem subsystem, string message)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("[{0}] {1}", subsystem, message);
            }
        }
    }
}
