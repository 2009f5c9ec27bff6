namespace Torravan.Sip.Endpoint.Provider
{
    /// <summary>
    /// The levels IGLogger.LogMessage receives from the stack (LogPrint).
    /// </summary>
    public enum LogLevels
    {
        Fatal,
        Error,
        Warning,
        Info,
        Debug
    }

    /// <summary>
    /// The z-order a video is drawn with in its window: the full picture or the thumbnail over it.
    /// </summary>
    public enum VideoPosition
    {
        VideoPositionFull,
        VideoPositionSub
    }
}
