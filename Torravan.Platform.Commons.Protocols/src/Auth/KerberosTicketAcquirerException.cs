/*
 * Defines an exception for Kerberos ticket acquisition failures that hands its message, inner
 * exception and serialization data unchanged to ProtocolSecurityException.
 */
namespace Torravan.Platform.Commons.Protocols.Auth
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents errors that occur while acquiring Kerberos tickets.
    /// </summary>
    public class KerberosTicketAcquirerException : ProtocolSecurityException
    {
        public KerberosTicketAcquirerException(string message) : base(message) { }

        /// <summary>
        /// Keeps the underlying failure reachable through InnerException.
        /// </summary>
        public KerberosTicketAcquirerException(string message, Exception innerException) :
            base(message, innerException) { }

        /// <summary>
        /// Serialization constructor that rebuilds the exception from stored SerializationInfo.
        /// </summary>
        protected KerberosTicketAcquirerException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
    }
}
