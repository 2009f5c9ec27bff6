namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    /// <summary>
    /// This enum defines how events are dispacthed to listeners
    /// </summary>
    public enum BackgroundMode
    {
        /// <summary>
        /// Each event is delivered by the enterprise libraries in thread
        /// </summary>
        Thread,

        /// <summary>
        /// Each event is dispatched in the UI thread.
        /// </summary>
        UIDispatcher,
        On,
        Normal,
        Auto
    }
}
