/*
 * Creates each kind of target from the global configuration; file targets also take their own file
 * settings and a header provider, and network targets take a protocol.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Logging.Configuration;

namespace Torravan.Platform.Logging.Internal.Targets
{
    internal interface ITargetFactory
    {
        BaseTarget CreateConsoleTarget(ILogConfiguration configuration);

        BaseTarget CreateTraceTarget(ILogConfiguration configuration);

        /// <summary>
        /// Returns FileTarget rather than BaseTarget.
        /// </summary>
        FileTarget CreateFileTarget(IFileConfiguration fileConfiguration, ILogConfiguration globalConfig,
            IFileHeaderProvider headerProvider);

        BaseTarget CreateSystemLogTarget(ILogConfiguration configuration);

        SpooledNetworkTarget CreateNetworkTarget(ILogConfiguration configuration, IProtocol networkProtocol);
    }
}
