using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Management.Protocols
{
    /// <summary>
    /// 
    /// Host status
    /// 
    /// </summary>
    public enum HostStatus
    {
        /// <summary>
        /// 
        /// Undefined	
        /// 		
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 
        /// Host was disconnected
        /// 		
        /// </summary>
        Disconnected = 1,
        /// <summary>
        /// 
        /// Host is running
        /// 		
        /// </summary>
        Running = 2,
        /// <summary>
        /// 
        /// Host is unavailable
        /// 		
        /// </summary>
        Unavailable = 3,
        /// <summary>
        /// 
        /// Host is unreachable
        /// 		
        /// </summary>
        Unreachable = 4,
    }
}
