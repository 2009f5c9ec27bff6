/*
 * Defines the platform exception for failed logging work, which carries a message and optionally
 * the exception that caused it.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons;

namespace Torravan.Platform.Logging
{
    /// <summary>
    /// A logging operation failed: configuration, templates, targets or sending.
    /// </summary>
    [Serializable]
    public class LoggerException : PlatformException
    {
        public LoggerException(string message) : base(message)
        {
        }

        public LoggerException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data when a serialized instance is deserialized.
        /// </summary>
        protected LoggerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
