/*
 * A log output that accepts entries one at a time and can be stopped.
 */
using System.Diagnostics.CodeAnalysis;

namespace Torravan.Platform.Logging.Internal.Targets
{
    internal interface ITarget
    {
        void Write(LogEntry entry);

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
        void Stop();
    }
}
