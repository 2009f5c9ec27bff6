/*
 * Defines a serializable exception type for processing errors, derived from ApplicationException.
 */
namespace Torravan.Processing
{
    [System.Serializable]
    public class ProcessingException
        : System.ApplicationException
    {
        /// <summary>
        /// Passes null message and inner exception, so every public constructor ends in the
        /// two-argument base call.
        /// </summary>
        public ProcessingException()
            : this(null, null)
        {
        }

        public ProcessingException(string message)
            : this(message, null)
        {
        }

        public ProcessingException(string message, System.Exception innerException) :
            base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception's state from serialized data through the base constructor.
        /// </summary>
        protected ProcessingException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) :
                base(info, context)
        {
        }
    }
}
