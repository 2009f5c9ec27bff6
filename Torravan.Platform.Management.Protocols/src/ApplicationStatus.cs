using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Management.Protocols
{
    /// <summary>
    /// 
    /// Application status
    /// 
    /// </summary>
    public enum ApplicationStatus
    {
        /// <summary>
        /// 
        /// Unknown status
        /// 		
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 
        /// Application stopped
        /// 		
        /// </summary>
        Stopped = 1,
        /// <summary>
        /// 
        /// Stop operation in progress
        /// 		
        /// </summary>
        StopTransition = 2,
        /// <summary>
        /// 
        /// Stop signal sent, waiting for reply
        /// 		
        /// </summary>
        StopPending = 3,
        /// <summary>
        /// 
        /// Start operation in progress
        /// 		
        /// </summary>
        StartTransition = 4,
        /// <summary>
        /// 
        /// Start signal sent, waiting for reply
        /// 		
        /// </summary>
        StartPending = 5,
        /// <summary>
        /// 
        /// Application is running
        /// 		
        /// </summary>
        Running = 6,
        /// <summary>
        /// 
        /// Application is initializing
        /// 		
        /// </summary>
        Initializing = 7,
        /// <summary>
        /// 
        /// Service Unavailable
        /// 		
        /// </summary>
        ServiceUnavailable = 8,
        /// <summary>
        /// 
        /// Suspending
        /// 		
        /// </summary>
        Suspending = 9,
        /// <summary>
        /// 
        /// Suspended
        /// 		
        /// </summary>
        Suspended = 10,
    }
}
