/*
 * Event raised about one user session that exposes the session and its subject through
 * ISessionInfo and ISubjectInfo, so session filters can evaluate it. Both values may be null when
 * the event was built without a session.
 */
using System;
using System.Text;
namespace Torravan.Security.Sessions
{
#pragma warning disable 0618
    [Serializable]
    [Obsolete]
    public class SessionEvent : SecurityEvent
        , ISessionInfo
        , ISubjectInfo
    {
        private readonly UserSession m_session;

        public SessionEvent(UserSession session)
        {
            m_session = session;
        }

        #region ISubjectInfo Members

        public Subject Subject
        {
            get
            {
                // A null session gives a null subject instead of throwing.
                if (m_session == null)
                {
                    return null;
                }
                return m_session.Subject;
            }
        }

        #endregion

        #region ISessionInfo Members

        public UserSession Session
        {
            get
            {
                return m_session;
            }
        }

        #endregion

        /// <summary>
        /// Override ToString
        /// </summary>
        public override string ToString()
        {
            // With no session, the text is only the "Session: " prefix.
            StringBuilder sb = new StringBuilder("Session: ");
            if (Session != null)
            {
                sb.Append(Session.ToString());
            }
            return sb.ToString();
        }
    }
#pragma warning restore 0618
}
