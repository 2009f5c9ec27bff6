using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Management.Protocols
{
    /// <summary>
    /// 
    /// Modes of application execution
    /// 
    /// </summary>
    public enum ApplicationExecutionMode
    {
        /// <summary>
        /// 
        /// Primary mode
        /// 		
        /// </summary>
        Primary = 0,
        /// <summary>
        /// 
        /// Backup mode
        /// 		
        /// </summary>
        Backup = 1,
        /// <summary>
        /// 
        /// Exiting mode
        /// 		
        /// </summary>
        Exiting = 2,
    }
}
