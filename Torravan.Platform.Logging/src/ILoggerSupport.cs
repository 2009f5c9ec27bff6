/*
 * Logger lifecycle and wiring: closing, enabled state, replaceable policy, header provider and
 * network protocol; Configuration has no setter, and ApplyConfiguration takes a new one.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Logging.Configuration;

namespace Torravan.Platform.Logging
{
    public interface ILoggerSupport
    {
        void Close();

        bool IsEnabled { get; }

        ILoggerPolicy LoggerPolicy { get; set; }

        IFileHeaderProvider FileHeaderProvider { get; set; }

        ILogConfiguration Configuration { get; }

        void ApplyConfiguration(ILogConfiguration configuration);

        IProtocol NetworkProtocol { get; set; }
    }
}
