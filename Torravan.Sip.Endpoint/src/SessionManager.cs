/*
 * Turns SIP session notifications into Session objects in its collection and raises events.
 * HandleSession looks a session up by string id and creates it if absent. It adds or removes the
 * session by status, updates it, then fires SessionStatusChanged. HandleSipInfoReceived looks up
 * by integer id and fires SipInfoReceived with the content.
 */
using System;
using System.Collections.Generic;

namespace Torravan.Sip.Endpoint
{
    public class SessionManager : ISessionManager
    {
        private SessionCollection sessions;

        public SessionManager()
        {
            sessions = new SessionCollection();
        }

        public SessionCollection Sessions
        {
            get { return sessions; }
        }

        public event EventHandler<SessionEventArgs> SessionStatusChanged;

        public event EventHandler<SessionEventArgs> SipInfoReceived;

        public void HandleSession(string id, SessionStatus status, int sessionIntId, int connectionId, bool hasVideo, string xtraHeaders, string remotePartyAddress, System.Collections.Generic.Dictionary<string, object> properties)
        {
            bool sessionCreated = false;
            Session session = sessions.Get(id);
            if (session == null)
            {
                session = new Session(id, status, sessionIntId, connectionId, hasVideo, xtraHeaders, remotePartyAddress);
                sessionCreated = true;
            }
            // A new session is stored only if its first status is not Disconnected. A Disconnected
            // update removes a stored one, yet both still get updated and reported.
            if (sessionCreated && status != SessionStatus.Disconnected)
            {
                sessions.Add(session);
            }
            else if (!sessionCreated && status == SessionStatus.Disconnected)
            {
                sessions.Remove(session);
            }
            // This runs before the event, so the event carries the updated Status. That Status
            // stays the prior call status for alarm events, so subscribers read VQAlarmChanged.
            session.UpdateProperties(properties, id, status, sessionIntId, connectionId, hasVideo, xtraHeaders, remotePartyAddress);

            FireSessionStatusChanged(session, properties);
        }

        public void HandleSipInfoReceived(int id, string contentType, string content)
        {
            // INFO for an unknown integer id is dropped silently.
            Session session = sessions.Get(id);
            if (session != null)
            {
                var properties = new Dictionary<string, object>();
                properties.Add("ContentType", contentType);
                properties.Add("Content", content);
                FireSipInfoReceived(session, properties);
            }
        }

        private void FireSessionStatusChanged(Session session, Dictionary<string, object> properties)
        {
            // Copying the delegate first keeps an unsubscribe between the check and the call from
            // invoking null.
            var handler = SessionStatusChanged;
            if (handler != null)
            {
                handler(this, new SessionEventArgs(session, session.Status, properties));
            }
        }

        private void FireSipInfoReceived(Session session, Dictionary<string, object> properties)
        {
            var handler = SipInfoReceived;
            if (handler != null)
            {
                handler(this, new SessionEventArgs(session, session.Status, properties));
            }
        }
    }
}
