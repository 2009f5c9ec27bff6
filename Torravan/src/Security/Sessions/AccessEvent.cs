using System;

namespace Torravan.Security.Sessions
{
    /// <summary>
    /// A System Event on user Access granted
    /// </summary>
#pragma warning disable 0618
    [Serializable]
    [Obsolete]
    public class AccessEvent : SecurityEvent
        , ISessionInfo
        , ISubjectInfo
    {
        /// <summary>
        /// Subject is read through this session on every call, so a null session makes Subject
        /// throw NullReferenceException.
        /// </summary>
        private readonly UserSession m_session;

        /// <summary>
        /// Constructor
        /// </summary>
        public AccessEvent(UserSession session)
        {
            m_session = session;
        }

        #region ISubjectInfo Members

        /// <summary>
        /// ISubjectInfo.Subject related to Access generated event
        /// </summary>
        public Subject Subject
        {
            get
            {
                // No null check here, unlike SessionEvent; the session passed to the constructor
                // must not be null.
                return m_session.Subject;
            }
        }

        #endregion

        #region ISessionInfo Members

        /// <summary>
        /// ISessionInfo.Session related to Access generated event
        /// </summary>
        public UserSession Session
        {
            get
            {
                return m_session;
            }
        }

        #endregion
    }
#pragma warning restore 0618
}
