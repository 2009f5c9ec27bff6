/*
 * Holds one user's principals keyed by authentication type, plus a random GUID identifier and an
 * expiry flag. A ReaderWriterLock guards the principal dictionary. Add, Remove, RemovePrincipal
 * and Update take the writer lock, while GetPrincipal, IdentitiesEqual and ToString take the
 * reader lock. SubjectFilter matches subjects by Sid, and IdentityNameFilter reads identities
 * through GetPrincipal.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Threading;
using System.Text;
using System.Security.Principal;

namespace Torravan.Security
{
    /// <summary>
    /// Summary description for Subject.
    /// </summary>
#pragma warning disable 0618
    [Serializable]
    [Obsolete]
    public sealed class Subject
    {
        /// <summary>
        /// Principals holder
        /// </summary>
        [NonSerialized]
        private readonly HybridDictionary m_principals = new HybridDictionary(1);
        /// <summary>
        /// Neither the dictionary nor the lock is serialized, and field initializers do not run
        /// when the runtime formatters deserialize, so a deserialized subject has both set to null.
        /// GetPrincipal, RemovePrincipal and ToString check the dictionary for null; the other
        /// members do not.
        /// </summary>
        [NonSerialized]
        private readonly ReaderWriterLock m_lock = new ReaderWriterLock();
        private bool m_isExpired;
        /// <summary>
        /// Random per instance and serialized, so SubjectFilter can still match a subject by it
        /// after a serialization round trip.
        /// </summary>
        private string m_sid;

        #region Constructors and Destructor

/// <summary>
/// Subject public constructor
/// </summary>
        public Subject()
        {
            m_sid = Guid.NewGuid().ToString();
        }

        #endregion

        #region Public Methods

/// <summary>
/// Put principal into principals holder
/// </summary>
        public void Add(string authenticationType, IPrincipal principal)
        {
            if (authenticationType == null)
            {
                throw new ArgumentNullException("AuthenticationType");
            }
            try
            {
                m_lock.AcquireWriterLock(Timeout.Infinite);
                // The indexer replaces any principal already stored under the same type instead of
                // throwing on a duplicate key.
                m_principals[authenticationType] = principal;;
            }
            finally
            {
                m_lock.ReleaseWriterLock();
            }
        }

/// <summary>
/// Remove principal from principals holder
/// </summary>
        public void Remove(string authenticationType)
        {
            try
            {
                m_lock.AcquireWriterLock(Timeout.Infinite);
                m_principals.Remove(authenticationType);
            }
            finally
            {
                m_lock.ReleaseWriterLock();
            }
        }

/// <summary>
/// Get principal from principals holder
/// </summary>
        public IPrincipal GetPrincipal(string authenticationType)
        {
            IPrincipal result = null;
            
            if (m_principals != null)
            {
                m_lock.AcquireReaderLock(Timeout.Infinite);
                try
                {
                    result = m_principals[authenticationType] as IPrincipal;
                }
                finally
                {
                    m_lock.ReleaseReaderLock();
                }

            }

            return result;
        }

/// <summary>
/// Remove principal from principals holder
/// </summary>
        public IPrincipal RemovePrincipal(string authenticationType)
        {
            IPrincipal result = null;
            if (m_principals != null)
            {
                m_lock.AcquireWriterLock(Timeout.Infinite);
                try
                {
                    // Reads before removing so the caller gets back what was dropped; a missing
                    // type gives null, and the remove then does nothing.
                    result = m_principals[authenticationType] as IPrincipal;
                    m_principals.Remove(authenticationType );
                }
                finally
                {
                    m_lock.ReleaseWriterLock();
                }
            }

            return result;
        }


/// <summary>
/// IsExpired property accessor
/// </summary>
        public bool IsExpired 
        { 
            get 
            {
                return m_isExpired;
            } 
        } 

/// <summary>
/// Session identifier property accessor
/// </summary>
        public string Sid
        {
            get
            {
                return m_sid;
            }
        }

/// <summary>
/// Subject content update routine
/// </summary>
        public void Update(Subject subject)
        {
            // The source subject's dictionary is copied under its own reader lock first.
            HybridDictionary copy = new HybridDictionary(1);
            subject.m_lock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                foreach (object obj in subject.m_principals.Keys)
                {
                    copy.Add(obj,subject.m_principals[obj]);
                }
            }
            finally
            {
                subject.m_lock.ReleaseReaderLock();
            }
            // The source's reader lock is released before this writer lock is taken, so the two
            // are never held together. Update(this) therefore does not block on its own lock, and
            // two subjects updating from each other at the same time do not deadlock.
            m_lock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                // Clearing first drops types that the source lacks, so the result mirrors the
                // source exactly.
                m_principals.Clear();
                foreach (object obj in copy.Keys)
                {
                    m_principals.Add(obj,copy[obj]);
                }
            }
            finally
            {
                m_lock.ReleaseWriterLock();
            }
        }

        public bool IdentitiesEqual(Subject subject)
        {
            // Checks only the types this subject holds: each must exist in both subjects with the
            // same identity name, compared case-sensitively. Types held only by the other subject
            // are ignored, so a subject with no principals equals any subject. Example: this holds
            // A=alice and the other holds A=alice and B=bob, so the result is true.
            bool result = true;
            m_lock.AcquireReaderLock(Timeout.Infinite );
            try
            {
                foreach (string type in m_principals.Keys)
                {
                    IPrincipal one = subject.GetPrincipal(type);
                    // GetPrincipal takes the reader lock again while this thread already holds it;
                    // ReaderWriterLock allows a thread to nest reader locks.
                    IPrincipal two = GetPrincipal(type);
                    if (one == null || two == null || one.Identity.Name != two.Identity.Name)
                    {
                        result = false;
                        break;
                    }
                }
            }
            finally
            {
                m_lock.ReleaseReaderLock();
            }
            return result;
        }

        public void SetExpired()
        {
            // No member of this class resets the flag to false.
            m_isExpired = true;
        }

/// <summary>
/// Override ToString
/// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("ID: ");
            sb.Append(Sid);
            if (m_principals != null && m_principals.Count > 0)
            {
                m_lock.AcquireReaderLock(Timeout.Infinite);
                foreach (DictionaryEntry entry in m_principals)
                {
                    sb.Append(" TYPE: ");
                    sb.Append(entry.Key.ToString());
                    IPrincipal wrap = (IPrincipal)entry.Value;
                    if (wrap != null)
                    {
                        sb.Append(" NAME: ");
                        sb.Append(wrap.Identity.Name);
                    }
                }
                m_lock.ReleaseReaderLock();
            }
            return sb.ToString();

        }

#endregion
    }
#pragma warning restore 0618
}
