using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Cache;
using System.Diagnostics.CodeAnalysis;


namespace Torravan.Desktop.Modules.Core.SDK.Configurations
{
    /// <summary>
    /// Cache settings: objects are shared rather than copied, and are tracked, added on create and
    /// removed on delete.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class MyConfCachePolicy : IConfCachePolicy
    {
        /// <summary>
        /// For better performance, do not return copy.
        /// Is returned object accidentelly changed it could cause the unexpected behavior
        /// </summary>
        public bool ReturnCopies { get { return false; } }

        /// <summary>
        /// Remove from the cache any object on which Delete is called
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool RemoveOnDelete(ICfgObject obj)
        {
            // A deleted object is always dropped from the cache, so later lookups go back to the
            // server.
            return true;
        }

        /// <summary>
        /// Cache objects after create
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool CacheOnCreate(ICfgObject obj)
        {
            // Newly created objects enter the cache at once, whatever their type.
            return true;
        }

        /// <summary>
        ///  Listen for object updates
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool TrackUpdates(ICfgObject obj)
        {
            // Every cached object is tracked for update notifications, which keeps the shared
            // instances current.
            return true;
        }
    }
}
