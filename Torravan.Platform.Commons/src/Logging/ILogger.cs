using System;

namespace Torravan.Platform.Commons.Logging
{
  /// <summary>
  /// The logging interface of the whole SDK. Info, Warn, Error and FatalError are the levels above
  /// Debug; each Is*Enabled lets callers skip building costly messages.
  /// </summary>
  public interface ILogger
  {
    void Debug(object message);
    void Debug(object message, Exception exception);
    void DebugFormat(string format, params object[] args);
    bool IsDebugEnabled { get; }

    void Info(object message);
    void Info(object message, Exception exception);
    void InfoFormat(string format, params object[] args);
    bool IsInfoEnabled { get; }

    void Warn(object message);
    void Warn(object message, Exception exception);
    void WarnFormat(string format, params object[] args);
    bool IsWarnEnabled { get; }

    void Error(object message);
    void Error(object message, Exception exception);
    void ErrorFormat(string format, params object[] args);
    bool IsErrorEnabled { get; }

    void FatalError(object message);
    void FatalError(object message, Exception exception);
    void FatalErrorFormat(string format, params object[] args);
    bool IsFatalErrorEnabled { get; }

    /// <summary>
    /// A logger for a part of this one's owner, named after that part.
    /// </summary>
    ILogger CreateChildLogger(string name);
  }

  /// <summary>
  /// Object that takes the logger it is to write to.
  /// </summary>
  public interface ILogEnabled
  {
    void EnableLogging(ILogger logger);
  }

  /// <summary>
  /// Tells whether a logger was given from outside (EnableLogging) rather than made by default.
  /// </summary>
  public interface ILoggerCheckSupport
  {
    bool IsLoggerInitialized { get; }
  }
}
