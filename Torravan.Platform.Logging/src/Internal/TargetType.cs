/*
 * Internal identifiers for the five kinds of log target.
 */
namespace Torravan.Platform.Logging.Internal
{
    internal enum TargetType
    {
        Console = 0x00,
        SysEventLog,
        FileLogger,
        MessageServer,
        Trace
    }
}
