using System;
using System.Collections;
using System.Text;

namespace Torravan.Security.Sessions
{
#pragma warning disable 0618
    [Serializable]
    [Obsolete]
    public class UserSession
    {
        private readonly Subject m_subject;
        private readonly object m_cookie;
        private readonly DateTime m_signInTime;
        /// <summary>
        /// Attributes are exposed as a live Hashtable; callers edit it in place and it takes no
        /// locks.
        /// </summary>
        private readonly Hashtable m_attributes = new Hashtable();
        private bool m_isOpen;
        private readonly string m_id;
        private readonly int m_sessionsCount;
        private bool m_isSignOut;

        #region Constructors and Destructor
        public UserSession(Subject subject, int sessionsCount, object cookie)
        {
            // Each session gets a new GUID, so the Id is unique per instance and never derived
            // from the subject.
            m_id = Guid.NewGuid().ToString();
            m_subject = subject;
            m_sessionsCount = sessionsCount;
            m_cookie = cookie;
            // Local time, not UTC, so comparisons across time zone or daylight saving changes can
            // shift.
            m_signInTime = DateTime.Now;
            m_isOpen = true;
            // A new session starts open with the sign-out flag set; SetSignIn must be called to
            // clear it.
            m_isSignOut = true;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// User Access Subject
        /// </summary>
        public Subject Subject
        {
            get
            {
                return m_subject;
            }
        }

        /// <summary>
        /// User Access Session Identifier
        /// </summary>
        public string Id
        {
            get
            {
                return m_id;
            }
        }

        /// <summary>
        /// User Access Sessions count
        /// </summary>
        public int SessionsCount
        {
            get
            {
                return m_sessionsCount;
            }
        }

        /// <summary>
        /// User signed in time
        /// </summary>
        public DateTime SignInTime
        {
            get
            {
                return m_signInTime;
            }
        }

        /// <summary>
        /// User access Cookie
        /// </summary>
        public object Cookie
        {
            get
            {
                return m_cookie;
            }
        }

        /// <summary>
        /// Consumer of check user session open status query
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return m_isOpen;
            }
        }

        /// <summary>
        /// Consumer for signed out session state query
        /// </summary>
        public bool IsSignOut
        {
            get
            {
                return m_isSignOut;
            }
        }

        /// <summary>
        /// collections of User Access Session Attributes
        /// </summary>
        public IDictionary Attributes
        {
            get { return m_attributes; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Consumer for open session state setter
        /// </summary>
        public void SetClosed()
        {
            // Once closed there is no setter to reopen the session.
            m_isOpen = false;
        }

        /// <summary>
        /// Consumer for signed out session state setter
        /// </summary>
        public void SetSignOut()
        {
            m_isSignOut = true;
        }

        /// <summary>
        /// Consumer for signed in session state setter
        /// </summary>
        public void SetSignIn()
        {
            m_isSignOut = false;
        }

        /// <summary>
        /// Override ToString
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("ID: ");
            sb.Append(Id);
            sb.Append(" OPEN: ");
            sb.Append(IsOpen);
            sb.Append(" SIGN OUT: ");
            sb.Append(IsSignOut);
            if (m_subject != null)
            {
                sb.Append("\nSubject: ");
                // The subject text is added on a new line and holds the subject ID plus each
                // principal's type and name.
                sb.Append(this.Subject.ToString());
            }

            return sb.ToString();

        }

        #endregion
    }
#pragma warning restore 0618
}
