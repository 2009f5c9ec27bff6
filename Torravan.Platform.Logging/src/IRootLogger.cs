namespace Torravan.Platform.Logging
{
    /// <summary>
    /// The logger at the top of a tree: it writes like any logger and also owns the configuration,
    /// policy and targets that its child loggers share.
    /// </summary>
    public interface IRootLogger : ILoggerEx, ILoggerSupport
    {
    }
}
