/*
 * Selects sessions whose subject holds a principal, under a given authentication type, with a
 * given identity name. Evaluate takes any object and reads its session through ISessionInfo. It
 * then looks the principal up in the session's subject by the authentication type and compares
 * identity names, ignoring case, under the invariant culture.
 */
using System;
using System.Globalization;
using System.Security.Principal;
using Torravan.Processing;

namespace Torravan.Security.Sessions
{
    /// <summary>
    /// Summary description for IdentityFilter.
    /// </summary>
#pragma warning disable 0618
    [Serializable]
    [Obsolete]
    public class IdentityNameFilter : ICriteria
    {
        private readonly string m_name;
        private readonly string m_authenticationType;
        #region Constructors and Destructor
        /// <summary>
        /// Filter construction with custom authentication type and name
        /// </summary>
        public IdentityNameFilter(string authenticationType, string name)
        {
            m_authenticationType = authenticationType;
            m_name = name;
        }

        /// <summary>
        /// Uses the fixed authentication type "System Authentication", so only principals added to
        /// a subject under that exact key are checked.
        /// </summary>
        public IdentityNameFilter(string name)
            : this("System Authentication",name)
        { 
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Override toString
        /// </summary>
        public override string ToString()
        {
            return m_authenticationType + " " + m_name;
        }

        /// <summary>
        /// Filter consumer
        /// </summary>
        public bool Evaluate(object element)
        {
            // Elements that do not implement ISessionInfo, or that carry no session, never match.
            ISessionInfo ssi = element as ISessionInfo;
            bool isMatched = false;
            if (ssi != null && ssi.Session != null)
            {
                // A subject with no principal under this type gives null here, and the element
                // does not match.
                IPrincipal identity = ssi.Session.Subject.GetPrincipal(m_authenticationType);
                if (identity != null)
                {
                    isMatched = string.Compare(identity.Identity.Name, m_name, true, CultureInfo.InvariantCulture)==0;
                }
            }
            return isMatched;
        }
        #endregion
    }
#pragma warning restore 0618
}
