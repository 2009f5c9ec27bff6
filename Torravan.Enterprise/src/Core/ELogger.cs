using Torravan.Platform.Commons.Logging;

namespace Torravan.Enterprise.Core.Commons
{
  /// <summary>
  /// The loggers of the enterprise layer (esdk) and of the protocols it drives (psdk), set by the
  /// service provider; null until then.
  /// </summary>
  public static class ELogger
  {
    public static ILogger esdkLog;
    public static ILogger psdkLog;
  }
}
