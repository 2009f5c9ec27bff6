using System;
using System.Runtime.Serialization;


namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// The exception that is thrown when an error occurs because of registration timeout.
    /// </summary>
    [Serializable]
    public class RegistrationTimeoutException : ProtocolException
    {
        private bool disposing = false;
        /// <summary>
        /// Create a RegistrationTimeoutException with the specified error message. 
        /// </summary>
        /// <param name="message">Message describing the error that occurred.</param>
        public RegistrationTimeoutException(string message) : base(message)
        {
        }


        /// <summary>
        /// Create a RegistrationTimeoutException with the specified error message. 
        /// </summary>
        public RegistrationTimeoutException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Create a RegistrationTimeoutException with serialized data.
        /// </summary>
        protected RegistrationTimeoutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

}
