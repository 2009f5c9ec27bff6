/*
 * Header layouts for log messages; Short is the zero default.
 */
namespace Torravan.Platform.Logging.Configuration
{
    public enum MessageHeaderFormat
    {
        Short = 0x00,
        Full,
        Medium,
        ShortCSV,
        ShortTSV,
        ShortDSV
    }
}
