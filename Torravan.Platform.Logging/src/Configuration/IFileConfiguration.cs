/*
 * Extends the common target settings with a file path, time format, segmentation, expiration and
 * an encoding given as a string.
 */
namespace Torravan.Platform.Logging.Configuration
{
    public interface IFileConfiguration : ITargetConfiguration
    {
        string File { get; set; }

        TimeFormat TimeFormat { get; set; }

        SegmentationConfiguration Segmentation { get; set; }

        ExpirationConfiguration Expiration { get; set; }

        string Encoding { get; set; }
    }
}
