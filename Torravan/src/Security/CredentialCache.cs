using System;
using System.Collections.Generic;
using System.Net;

using System.Collections.Specialized;

namespace Torravan.Security
{
#pragma warning disable 0618
    /// <summary>
    /// Credential cache for authentication concern only
    /// Not for network using. Not implements INetworkCredential
    /// </summary>
    [Serializable]
    [Obsolete]
    public class CredentialCache : ICredentials
    {
        /// <summary>
        /// Keys are authentication type names. HybridDictionary with default comparison matches
        /// keys case-sensitively, so "Basic" and "basic" are separate entries.
        /// </summary>
        private readonly HybridDictionary m_cache;
        #region Constructors and Destructor

/// <summary>
/// CredentialCache public constructor
/// </summary>   
        public CredentialCache()
        {
            m_cache = new HybridDictionary(3);
        }

        #endregion

        #region Public Methods

/// <summary>
/// Add credentials into collections
/// </summary>
        public void Add( string authenticationType, ICredentials credential)
        {
            // Only the key is checked; a null credential is stored and later read back as null.
            if (null == authenticationType)
            {
                throw new ArgumentNullException("authenticationType");
            }

            // Add throws ArgumentException when the authentication type is already present; remove
            // it first to replace an entry.
            m_cache.Add(authenticationType, credential);
        }

/// <summary>
/// Remove credentials from collections
/// </summary>
        public void Remove(string authenticationType)
        {
            m_cache.Remove(authenticationType);
        }

/// <summary>
/// GetCredential
/// </summary>
        public NetworkCredential GetCredential(Uri uri, string authenticationType)
        {
            // The uri argument is ignored. An unknown type, or a stored credential that is not a
            // NetworkCredential, gives null rather than an exception.
            NetworkCredential result = m_cache[authenticationType] as NetworkCredential;

            return result;
        }

        #endregion
    }
#pragma warning restore 0618
}
