using System;
using System.Diagnostics;
using System.Threading;

namespace Torravan.Platform.Commons.Logging
{
  public abstract class AbstractLogEnabled : ILogEnabled, ILoggerCheckSupport
  {
    private readonly int _objectId = Interlocked.Increment(ref _globalObjectId);
    private static int _globalObjectId;

    private bool _externalLogger;
    private volatile ILogger m_logger;

    #region Public operations

    [Obsolete("Use 'UniqueObjectId' property.")]
    protected int ObjectId
    {
      get { return _objectId; }
    }

    protected int UniqueObjectId
    {
      get { return _objectId; }
    }

    public bool IsLoggerInitialized
    {
      get { return _externalLogger; }
    }

    protected internal ILogger Logger
    {
      get
      {
        if (m_logger == null)
        {
          lock (this)
          {
            if (m_logger == null)
            {
              m_logger = GetLogger() ?? EmptyLogger;
            }
          }
        }

        return m_logger;
      }
    }

    private ILogger GetLogger()
    {
      return PsdkLoggerFactory.GetLogger(this);
    }

    #endregion Public operations

    #region Protected operations

    protected virtual void OnEnableLogging(ILogger logger)
    {
      m_logger = logger ?? EmptyLogger;
      _externalLogger = !ReferenceEquals(m_logger, EmptyLogger);
    }

    #endregion Protected operations

    public void EnableLogging(ILogger logger)
    {
      OnEnableLogging(logger);
    }

    protected void AssignChildLogger(object obj, string name)
    {
      var logEnabled = obj as ILogEnabled;
      if (logEnabled != null && IsLoggerInitialized)
      {
        var logger = Logger;
        if (logger != null)
        {
          var loggerCheckSupport = obj as ILoggerCheckSupport;
          var createNewLogger = loggerCheckSupport == null || !loggerCheckSupport.IsLoggerInitialized;
          if (createNewLogger)
          {
            logEnabled.EnableLogging(logger.CreateChildLogger(name ?? obj.GetType().Name));
            var logEnabledBase = obj as AbstractLogEnabled;
            if (logEnabledBase != null)
            {
              logEnabledBase._externalLogger = false;
            }
          }
        }
      }
    }

    private static readonly ILogger EmptyLogger = new NullLogger();
  }

  public static class AbstractLogEnabledEx
  {
#if DEBUG
    [Conditional("DEBUG")]
#endif
    public static void DebugLog(this AbstractLogEnabled obj, string message)
    {
      var log = obj.Logger;
      if (log == null || !log.IsDebugEnabled) return;
      log.Debug(message);
    }

#if DEBUG
    [Conditional("DEBUG")]
#endif
    public static void DebugLog(this AbstractLogEnabled obj, string message, Exception exception)
    {
      var log = obj.Logger;
      if (log == null || !log.IsDebugEnabled) return;
      log.Debug(message, exception);
    }

#if DEBUG
    [Conditional("DEBUG")]
#endif
    public static void DebugLog(this AbstractLogEnabled obj, string format, params object[] parameters)
    {
      var log = obj.Logger;
      if (log == null || !log.IsDebugEnabled) return;
      log.DebugFormat(format, parameters);
    }

#if WARNLOG
    [Conditional("WARNLOG")]
#endif
    public static void WarnLog(this AbstractLogEnabled obj, string format, params object[] parameters)
    {
      var log = obj.Logger;
      if (log == null || !log.IsWarnEnabled) return;
      log.WarnFormat(format, parameters);
    }
  }
}
