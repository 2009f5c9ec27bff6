using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons;

namespace Torravan.Platform.Reporting.Protocols.StatServer {
	/// <summary>
	/// ActionType enum 
	/// </summary>
	public enum ActionType
	{
        /// <summary>
        /// An Durable action - call(s) log records.
        /// </summary>
        Durable = 0,

        /// <summary>
        /// An Instant action - one time event, no call state required.
        /// </summary>
        Instant = 1,

        /// <summary>
        /// A Retrospective action - call(s) reports + server side metrics.
        /// </summary>
        Retrospective = 2
	}
}
