namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Defines the possible states of an agent or a media.
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Unknown state.
        /// </summary>
        Unknown,

        /// <summary>
        /// Logged out.
        /// </summary>
        Logout,

        /// <summary>
        /// Ready.
        /// </summary>
        Ready,

        /// <summary>
        /// Partially ready.
        /// </summary>
        PartialReady,

        /// <summary>
        /// Not ready.
        /// </summary>
        NotReady,

        /// <summary>
        /// Not ready with an action code.
        /// </summary>
        NotReadyActionCode,

        /// <summary>
        /// Not ready after call work.
        /// </summary>
        NotReadyAfterCallWork,

        /// <summary>
        /// Do not disturb on.
        /// </summary>
        DndOn,

        /// <summary>
        /// Out of service.
        /// </summary>
        OutOfService,

        /// <summary>
        /// Logged out with do not disturb on.
        /// </summary>
        LogoutDndOn,
        ACnwState,
        Busy,
        ConnectionLost,
        DRPending,
        DRRecovery,
        Reserved,
        NotMonitored,
    }
}
