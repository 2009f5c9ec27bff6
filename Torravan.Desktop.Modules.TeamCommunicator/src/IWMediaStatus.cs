namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// Represent the type of media status.
    /// </summary>
    public enum IWMediaStatus
    {
        /// <summary>
        /// Available
        /// </summary>
        Ready,
        /// <summary>
        /// Available with limitation
        /// </summary>
        ConditionallyReady,
        /// <summary>
        /// Not available
        /// </summary>
        NotReady,
        /// <summary>
        /// LoggedOff
        /// </summary>
        LoggedOff,

        /// <summary>
        /// Agent is busy.
        /// </summary>
        Busy
    }
}
