/*
 * Provides the shared base for named loggers: each logging call, level check and entry write is
 * forwarded to the root logger exposed by the abstract InternalLogger, tagged with this logger's
 * name. The familiar Debug, Info, Warn, Error and FatalError methods are mapped onto the
 * platform's LogLevel values, so Info logs at Trace, Warn at Interaction, Error at Standard and
 * FatalError at Alarm. Child loggers share the same internal root logger and only extend the name.
 * Derived classes supply InternalLogger, and it must be non-null before any member that forwards
 * to it is used.
 */
using System;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Management.Protocols.MessageServer;

namespace Torravan.Platform.Logging
{
    internal abstract class AbstractLogger : AbstractLogEnabled, ILoggerEx
    {
        private readonly string _name;

        /// <summary>
        /// Root logger that receives all forwarded calls, also returned by RootLogger. It is read
        /// on every call, so the derived class decides whether it stays fixed.
        /// </summary>
        protected abstract IInternalRootLogger InternalLogger { get; }

        /// <summary>
        /// Rejects a null or empty name, since the name becomes the source name of every message
        /// and the prefix of each child logger's name.
        /// </summary>
        public AbstractLogger(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("parameter can be neither null nor empty", name);
            }
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Joins the names with a dot, so a logger named "App" given "Db" yields "App.Db". The
        /// child is handed this logger's InternalLogger rather than a new root logger.
        /// </summary>
        public virtual ILoggerEx CreateChildLogger(string name)
        {
            return new LoggerWraper(Name + "." + name, this.InternalLogger);
        }

        public IRootLogger RootLogger
        {
            get
            {
                return InternalLogger;
            }
        }


        #region ILogger Members

        /// <summary>
        /// Explicit ILogger implementation, so callers typed as ILogger still reach the virtual
        /// ILoggerEx overload and any override of it.
        /// </summary>
        ILogger ILogger.CreateChildLogger(string name)
        {
            return CreateChildLogger(name);
        }

        #region Debug

        public void Debug(object message)
        {
            this.LogMessage(message, LogLevel.Debug);
        }

        public void Debug(object message, Exception exception)
        {
            this.LogMessage(message, exception, LogLevel.Debug);
        }

        public void DebugFormat(string format, params object[] args)
        {
            this.LogMessage(format, args, LogLevel.Debug);
        }

        #endregion

        #region Info

        /// <summary>
        /// Info is logged at LogLevel.Trace. IsInfoEnabled checks the same level, so keep the two
        /// in step if this mapping changes.
        /// </summary>
        public void Info(object message)
        {
            this.LogMessage(message, LogLevel.Trace);
        }

        public void Info(object message, Exception exception)
        {
            this.LogMessage(message, exception, LogLevel.Trace);
        }

        public void InfoFormat(string format, params object[] args)
        {
            this.LogMessage(format, args, LogLevel.Trace);
        }

        #endregion

        #region Warn

        public void Warn(object message)
        {
            this.LogMessage(message, LogLevel.Interaction);
        }

        public void Warn(object message, Exception exception)
        {
            this.LogMessage(message, exception, LogLevel.Interaction);
        }

        public void WarnFormat(string format, params object[] args)
        {
            this.LogMessage(format, args, LogLevel.Interaction);
        }

        #endregion

        #region Error

        public void Error(object message)
        {
            this.LogMessage(message, LogLevel.Standard);
        }

        public void Error(object message, Exception exception)
        {
            this.LogMessage(message, exception, LogLevel.Standard);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            this.LogMessage(format, args, LogLevel.Standard);
        }

        #endregion

        #region FatalError

        public void FatalError(object message)
        {
            this.LogMessage(message, LogLevel.Alarm);
        }

        public void FatalError(object message, Exception exception)
        {
            this.LogMessage(message, exception, LogLevel.Alarm);
        }

        public void FatalErrorFormat(string format, params object[] args)
        {
            this.LogMessage(format, args, LogLevel.Alarm);
        }
        #endregion

        /// <summary>
        /// Each Is*Enabled property checks, through CanLogMessage, the level its logging methods
        /// use, so overriding CanLogMessage changes all five.
        /// </summary>
        public bool IsDebugEnabled
        {
            get
            {
                return CanLogMessage(LogLevel.Debug);
            }
        }


        public bool IsErrorEnabled
        {
            get { return CanLogMessage(LogLevel.Standard); }
        }

        public bool IsFatalErrorEnabled
        {
            get { return CanLogMessage(LogLevel.Alarm); }
        }

        public bool IsInfoEnabled
        {
            get { return CanLogMessage(LogLevel.Trace); }
        }

        public bool IsWarnEnabled
        {
            get { return CanLogMessage(LogLevel.Interaction); }
        }

        public void Write(int messageId, params object[] args)
        {
            InternalLogger.DoWrite(_name, messageId, args);
        }

        /// <summary>
        /// Overwrites any SourceName already set on the entry with this logger's name, which
        /// modifies the caller's entry object before it is passed on.
        /// </summary>
        public void Write(LogEntry entry)
        {
            entry.SourceName = _name;
            InternalLogger.DoWrite(entry);
        }

        #endregion

        #region ILoggerEx Members

        /// <summary>
        /// Reaches the internal logger through a cast to ILoggerEx. If that logger does not
        /// implement the interface, an InvalidCastException is thrown.
        /// </summary>
        public virtual bool CanLogMessage(LogLevel level)
        {
            return ((ILoggerEx)InternalLogger).CanLogMessage(level);
        }

        #endregion

        private void LogMessage(object message, LogLevel level)
        {
            InternalLogger.LogMessage(_name, message, level);
        }

        private void LogMessage(object message, Exception exception, LogLevel level)
        {
            InternalLogger.LogMessage(_name, message, exception, level);
        }

        /// <summary>
        /// Only the *Format methods reach this overload. They pass the format string and the
        /// arguments on separately.
        /// </summary>
        private void LogMessage(string formatString, object[] args, LogLevel level)
        {
            InternalLogger.LogMessage(_name, formatString, args, level);
        }
    }
}
