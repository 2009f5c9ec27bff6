using System;
using System.IO;
using System.Reflection;
using LogFactory = Torravan.Configuration.PsdkCustomization.LogFactory;
using ILogger = Torravan.Platform.Commons.Logging.ILogger;
using StringComparison = System.StringComparison;
#if (NETFX_CORE)
#endif

namespace Torravan.Platform.Commons
{
  public static class PsdkLoggerFactory
  {
    class DefaultLoggerFactoryImpl : ILoggerFactory
    {
      private readonly ILogger _logger = new Logging.NullLogger();

      public Logging.ILogger CreateLogger(object obj)
      {
        return _logger;
      }
    }

    private static readonly ILoggerFactory DefLoggerFactory;
    private static ILoggerFactory _cachedLoggerFactory;
    private static ILogger _internalLogger;
    private static readonly string AssemblyPath;

    static PsdkLoggerFactory()
    {
      AssemblyPath = SearchPsdkDlls();
      _loadedFactoryDllName = null;
      _loadedFactoryClassName = null;
      DefLoggerFactory = new DefaultLoggerFactoryImpl();
      _cachedLoggerFactory = DefLoggerFactory;
      _internalLogger = DefLoggerFactory.CreateLogger(typeof(PsdkLoggerFactory));
      _loadedFactoryDllName = _cachedLoggerFactory.GetType().Assembly.Location;
      _loadedFactoryClassName = _cachedLoggerFactory.GetType().FullName;
      LoadFactory(LogFactory.AssemblyLocation.Value, LogFactory.FactoryName.Value);
    }

    private static string SearchPsdkDlls()
    {
      return Path.GetDirectoryName(typeof(PsdkLoggerFactory).Assembly.Location);
    }

    public static ILoggerFactory Factory
    {
      set
      {
        lock (typeof(PsdkLoggerFactory))
        {
          _cachedLoggerFactory = value ?? DefLoggerFactory;

          try
          {
            _internalLogger = _cachedLoggerFactory.CreateLogger(typeof(PsdkLoggerFactory));

            if (_internalLogger != null && _internalLogger.IsDebugEnabled)
            {
              _internalLogger.DebugFormat("Created logger factory: {0}", _cachedLoggerFactory.GetType().FullName);
            }
          }
          catch (Exception)
          {
            _cachedLoggerFactory = DefLoggerFactory;
            _internalLogger = DefLoggerFactory.CreateLogger(typeof(PsdkLoggerFactory));
          }

          _loadedFactoryDllName = _cachedLoggerFactory.GetType().Assembly.Location;
          _loadedFactoryClassName = _cachedLoggerFactory.GetType().FullName;
          LogFactory.AssemblyLocation.Value = value == null ? null : _loadedFactoryDllName;
          LogFactory.FactoryName.Value = value == null ? null : _loadedFactoryClassName;
        }
      }
    }

    public static void Reset()
    {
      _cachedLoggerFactory = DefLoggerFactory;
      _internalLogger = DefLoggerFactory.CreateLogger(typeof(PsdkLoggerFactory));
      _loadedFactoryDllName = _cachedLoggerFactory.GetType().Assembly.Location;
      _loadedFactoryClassName = _cachedLoggerFactory.GetType().FullName;
      LogFactory.AssemblyLocation.Value = null;
      LogFactory.FactoryName.Value = null;
    }

    public static void SetFactory(string assemblyPath, string factoryClassName)
    {
      LogFactory.AssemblyLocation.Value = assemblyPath;
      LogFactory.FactoryName.Value = factoryClassName;
      LoadFactory(LogFactory.AssemblyLocation.Value, LogFactory.FactoryName.Value);
    }

    private static string _loadedFactoryDllName;
    private static string _loadedFactoryClassName;

    private static void LoadFactory(string dllName, string factoryClassName)
    {
      if (string.IsNullOrEmpty(dllName)) return;
      if (string.IsNullOrEmpty(factoryClassName)) return;

      if (dllName.Equals(_loadedFactoryDllName, StringComparison.InvariantCultureIgnoreCase) &&
              factoryClassName.Equals(_loadedFactoryClassName, StringComparison.InvariantCultureIgnoreCase)) return;

      lock (typeof(PsdkLoggerFactory))
      {
        try
        {
          var assembly = Configuration.AssemblyLoader.LoadAssembly(dllName);

          if (assembly == null) return;

          var factoryType = assembly.GetType(factoryClassName, false, true);

          if (factoryType == null) return;
          if (factoryType == _cachedLoggerFactory.GetType()) return;

          var loggerFactory = Activator.CreateInstance(factoryType) as ILoggerFactory;

          if (loggerFactory == null) return;

          _cachedLoggerFactory = loggerFactory;
          _internalLogger = loggerFactory.CreateLogger(typeof(PsdkLoggerFactory));

          if (_internalLogger != null && _internalLogger.IsDebugEnabled)
          {
            _internalLogger.DebugFormat("Created logger factory: {0}", factoryType.FullName);
          }

          _loadedFactoryDllName = _cachedLoggerFactory.GetType().Assembly.Location;
          _loadedFactoryClassName = _cachedLoggerFactory.GetType().FullName;
        }
        catch (Exception)
        {
          _cachedLoggerFactory = DefLoggerFactory;
          _internalLogger = DefLoggerFactory.CreateLogger(typeof(PsdkLoggerFactory));
          _loadedFactoryDllName = _cachedLoggerFactory.GetType().Assembly.Location;
          _loadedFactoryClassName = _cachedLoggerFactory.GetType().FullName;
        }
      }
    }

    internal static ILogger GetLogger(Logging.AbstractLogEnabled obj)
    {
      LoadFactory(LogFactory.AssemblyLocation.Value, LogFactory.FactoryName.Value);

      if (_internalLogger != null && _internalLogger.IsDebugEnabled)
      {
        _internalLogger.DebugFormat("Creating logger for object: {0}", obj.GetType().FullName);
      }

      return _cachedLoggerFactory.CreateLogger(obj);
    }
  }
}
