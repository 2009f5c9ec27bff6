using System;

using Torravan.Processing.Events;

namespace Torravan.Security
{
    /// <summary>
    /// Base Security Subsystem System Event implementation
    /// Not used
    /// </summary>
#pragma warning disable 0618
    [Serializable]
    [Obsolete]
    public class SecurityEvent : SystemEvent
    {
        /// <summary>
        /// Public implementation of default SecurityEvent constructor
        /// </summary>
        public SecurityEvent()
            : base()
        {
        }
    }
#pragma warning restore 0618
}
