/*
 * Adapts the endpoint SDK's integer-level logging callback onto a child ILogger, mapping each
 * known LogLevels value to the matching logger method.
 */
using Torravan.Platform.Commons.Logging;
using Torravan.Sip.Endpoint.Provider;

namespace SIPEndpointSDKApplication
{
    public class GLogger : IGLogger
    {
        private ILogger _logger;

        public GLogger(ILogger logger)
        {
            _logger = logger.CreateChildLogger("GLogger");
            if (_logger.IsInfoEnabled)
                _logger.Info("GLogger()");
        }

        /// <summary>
        /// Levels outside the five LogLevels cases match no branch, and the message is dropped
        /// without being logged.
        /// </summary>
        public void LogMessage(int level, string message)
        {
            switch (level)
            {
                case (int)LogLevels.Fatal: _logger.FatalError(message); break;
                case (int)LogLevels.Error: _logger.Error(message); break;
                case (int)LogLevels.Warning: _logger.Warn(message); break;
                case (int)LogLevels.Info: _logger.Info(message); break;
                case (int)LogLevels.Debug: _logger.Debug(message); break;
            }
        }
    }
}
