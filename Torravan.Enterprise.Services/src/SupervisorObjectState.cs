using Torravan.Enterprise.Model.Device;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Supervisor object notification
    /// </summary>
    public class SupervisorObjectState
    {
        /// <summary>
        /// Gets the monitor originator (monitor object for monitor, agent for coaching, monitor object for barge-in).
        /// </summary>
        public IDevice Originator { get; set; }

        /// <summary>
        /// Gets the monitor target (monitor object for whisper, agent for whisper coaching, monitor object for barge-in).
        /// </summary>
        public IDevice Target { get; set; }

        /// <summary>
        /// Gets the monitor state
        /// </summary>
        public SupervisorStateType State { get; set; }

        /// <summary>
        /// Gets the monitor mode
        /// </summary>
        public SupervisorModeType Mode { get; set; }
    }
}
