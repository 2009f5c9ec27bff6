/*
 * Same names as the middle VerboseLevel members, but numbered from Debug as 0, with NotDefined
 * last as 5.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace Torravan.Platform.Logging.Utilities
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public enum LmsBasedLogLevel
    {
        Debug = 0,
        Trace,
        Interaction,
        Standard,
        Alarm,
        NotDefined
    }
}
