/*
 * Event data carrying one session manager reference, set once by the constructor and exposed
 * read-only to handlers.
 */
namespace SIPEndpointSDKApplication
{
    using System;

    public class SessionManagerEventArgs : EventArgs
    {
        private Torravan.Sip.Endpoint.ISessionManager sessionManager;

        public SessionManagerEventArgs(Torravan.Sip.Endpoint.ISessionManager manager)
        {
            this.sessionManager = manager;
        }

        /// <summary>
        /// Returns the constructor argument unchanged, null included.
        /// </summary>
        public Torravan.Sip.Endpoint.ISessionManager SessionManager
        {
            get
            {
                return this.sessionManager;
            }
        }
    }
}
