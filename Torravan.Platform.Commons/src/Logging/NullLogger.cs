/*
 * Implements ILogger as a logger that discards everything. Every write method has an empty body
 * and every Is...Enabled property returns false, so callers that check a flag first skip building
 * the message. AbstractLogEnabled and the default factory in PsdkLoggerFactory use instances of it
 * when no real logger is available.
 */
using System;

namespace Torravan.Platform.Commons.Logging
{
  public class NullLogger : ILogger
  {
    public void Debug(object message)
    {
    }

    public void Debug(object message, Exception exception)
    {
    }

    public void DebugFormat(string format, params object[] args)
    {
    }

    public bool IsDebugEnabled
    {
      get { return false; }
    }

    public void Info(object message)
    {
    }

    public void Info(object message, Exception exception)
    {
    }

    public void InfoFormat(string format, params object[] args)
    {
    }

    public bool IsInfoEnabled
    {
      get { return false; }
    }

    public void Warn(object message)
    {
    }

    public void Warn(object message, Exception exception)
    {
    }

    public void WarnFormat(string format, params object[] args)
    {
    }

    public bool IsWarnEnabled
    {
      get { return false; }
    }

    public void Error(object message)
    {
    }

    public void Error(object message, Exception exception)
    {
    }

    public void ErrorFormat(string format, params object[] args)
    {
    }

    public bool IsErrorEnabled
    {
      get { return false; }
    }

    public void FatalError(object message)
    {
    }

    public void FatalError(object message, Exception exception)
    {
    }

    public void FatalErrorFormat(string format, params object[] args)
    {
    }

    public bool IsFatalErrorEnabled
    {
      get { return false; }
    }

    /// <summary>
    /// Returns this same instance rather than a new logger, so child loggers made from it also
    /// discard output.
    /// </summary>
    public ILogger CreateChildLogger(string name)
    {
      return this;
    }
  }
}
