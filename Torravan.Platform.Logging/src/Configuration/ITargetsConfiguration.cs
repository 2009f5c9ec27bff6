/*
 * Groups per-target settings: any number of file targets, plus single console, system, network and
 * trace targets.
 */
using System.Collections.Generic;

namespace Torravan.Platform.Logging.Configuration
{
    public interface ITargetsConfiguration
    {
        ICollection<IFileConfiguration> Files { get; }

        ITargetConfiguration Console { get; }

        ITargetConfiguration System { get; }

        INetworkTargetConfiguration Network { get; }

        ITargetConfiguration Trace { get; }
    }
}
