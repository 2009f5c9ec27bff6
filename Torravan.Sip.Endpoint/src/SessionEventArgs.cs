/*
 * Pairs a live Session with the status and properties passed at construction. When SessionManager
 * raises it, Properties is the same dictionary the session now stores.
 */
using System;
using System.Collections.Generic;

namespace Torravan.Sip.Endpoint
{
    public class SessionEventArgs : EventArgs
    {
        public SessionEventArgs(Session session, SessionStatus status, System.Collections.Generic.Dictionary<string, object> properties)
        {
            this.Session = session;
            this.Status = status;
            this.Properties = properties;
        }

        public Session Session { get; private set; }

        public SessionStatus Status { get; private set; }

        public Dictionary<string, object> Properties { get; private set; }
    }
}
