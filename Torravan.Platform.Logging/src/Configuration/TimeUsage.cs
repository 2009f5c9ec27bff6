/*
 * Chooses local or UTC timestamps; Local is the zero default.
 */
namespace Torravan.Platform.Logging.Configuration
{
    public enum TimeUsage
    {
        Local = 0x0,
        Utc
    }
}
