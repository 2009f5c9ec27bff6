/*
 * Verbosity settings ordered from All (0) through None (6).
 */
namespace Torravan.Platform.Logging.Configuration
{
    public enum VerboseLevel
    {
        All = 0x00,
        Debug,
        Trace,
        Interaction,
        Standard,
        Alarm,
        None
    }
}
