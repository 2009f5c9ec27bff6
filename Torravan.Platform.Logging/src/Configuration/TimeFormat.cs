/*
 * Timestamp formats; Time is zero, so an unset value means Time.
 */
using System.Diagnostics.CodeAnalysis;

namespace Torravan.Platform.Logging.Configuration
{
    public enum TimeFormat
    {
        Time = 0,
        Locale,

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
        ISO8601
    }
}
