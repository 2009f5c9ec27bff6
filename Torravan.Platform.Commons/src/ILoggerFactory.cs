namespace Torravan.Platform.Commons
{
  /// <summary>
  /// Makes the logger for a log-enabled object; set through PsdkLoggerFactory.
  /// </summary>
  public interface ILoggerFactory
  {
    Logging.ILogger CreateLogger(object obj);
  }
}
