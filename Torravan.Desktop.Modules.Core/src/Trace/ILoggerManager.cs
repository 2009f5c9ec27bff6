using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Core.Trace
{
    /// <summary>
    /// Builds the desktop's log files and loggers from the "log." options (see LoggerManager).
    /// </summary>
    public interface ILoggerManager
    {
        ILogger GetLogger(string name);

        void UpdateLog();

        string LogFilePath { get; }

        string KeyValueFormat(string format, string key, object value);
    }

    /// <summary>
    /// The verbosity names of the "log.&lt;level&gt;" options, from the most to the least verbose.
    /// </summary>
    public enum LoggerLevel
    {
        All,
        Debug,
        Trace,
        Interaction,
        Standard,
        Alarm,
        None
    }
}
