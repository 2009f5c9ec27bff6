using System;
using Torravan.Platform.WebMedia.Protocols;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
    /// <summary>
    /// Type of requested session action.
    /// </summary>
    public enum Action
    {
        /// <summary>
        /// Declaration order fixes the numeric values.
        /// </summary>
        KeepAlive,
        CloseIfNoAgents,
        ForceClose,
    }
}
