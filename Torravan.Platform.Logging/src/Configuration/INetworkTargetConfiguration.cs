/*
 * Network target settings: buffering flags, in-memory capacity, a spool file path and an expiry
 * interval.
 */
using System;

namespace Torravan.Platform.Logging.Configuration
{
    public interface INetworkTargetConfiguration : ITargetConfiguration
    {
        Buffering Buffering { get; set; }

        int InMemoryBufferCapacity { get; set; }

        string SpoolFile { get; set; }

        TimeSpan Expire { get; set; }
    }
}
