using Torravan.Platform.Logging.Configuration;


namespace Torravan.Platform.Logging
{
    /// <summary>
    /// Static-only entry point; the private constructor prevents instances.
    /// </summary>
    public sealed class LoggerFactory
    {
        private LoggerFactory()
        {
        }

        /// <summary>
        /// Creates new root logger.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static IRootLogger CreateRootLogger(string name)
        {
            // The name is checked by AbstractLogger, so null or empty throws ArgumentException
            // here.
            return new Logger(name);
        }

        /// <summary>
        /// Creates new root logger and configures it
        /// </summary>
        /// <param name="name"></param>
        /// <param name="configuration"></param>
        /// <returns></returns>
        public static IRootLogger CreateRootLogger(string name, ILogConfiguration configuration)
        {
            IRootLogger ret = new Logger(name);
            ((ILoggerSupport) ret).ApplyConfiguration(configuration);
            return ret;
        }
    }
}
