/*
 * Selects elements whose session belongs to a given subject, comparing only Sid strings. Two
 * subject objects with identical principals but different Sids do not match, while a copy that
 * carries the same Sid does.
 */
using System;
using Torravan.Processing;
using Torravan.Security.Sessions;

namespace Torravan.Security
{
    /// <summary>
    /// Summary description for SubjectFilter.
    /// </summary>
#pragma warning disable 0618
    [Serializable]
    [Obsolete]
    public class SubjectFilter : ICriteria
    {
        private readonly Subject m_subject;
        #region Constructors and Destructor
        public SubjectFilter(Subject subject)
        {
            m_subject = subject;
        }
        #endregion
        #region Public Methods
        public override string ToString()
        {
            return m_subject.Sid;
        }

        public bool Evaluate(object element)
        {
            ISessionInfo ssi = element as ISessionInfo;
            bool isMatched = false;
            // Elements without ISessionInfo, or without a session, never match.
            if (ssi != null && ssi.Session != null)
            {
                isMatched = ssi.Session.Subject.Sid == m_subject.Sid;
            }
            return isMatched;
        }
        #endregion
    }
#pragma warning restore 0618
}
