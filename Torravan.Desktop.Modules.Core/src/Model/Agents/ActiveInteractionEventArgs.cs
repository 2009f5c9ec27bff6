/*
 * Event data reporting active interaction counts, with an overall total plus the count for one
 * media key and sub-key.
 */
using System;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    public class ActiveInteractionEventArgs : EventArgs
    {
        /// <summary>
        /// The mediaCount argument becomes MediaTotalActive, and all values are fixed at
        /// construction because the setters are private.
        /// </summary>
        public ActiveInteractionEventArgs( int totalActive, object mediaKey, string subMediaKey, int mediaCount )
        {
            TotalActive = totalActive;
            MediaKey = mediaKey;
            MediaTotalActive = mediaCount;
            SubMediaKey = subMediaKey;
        }
       
        public int TotalActive { get; private set; }
        public object MediaKey { get; private set; }
        public int MediaTotalActive { get; private set; }
        public string SubMediaKey { get; private set; }
    }

}
