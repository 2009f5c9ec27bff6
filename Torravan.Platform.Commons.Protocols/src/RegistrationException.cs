using System;
using System.Runtime.Serialization;


namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// RegistrationException class is the intermediate base class that inherits from ProtocolException and 
    /// serves as a base class for other Framework exceptions.
    /// </summary>
    [Serializable]
    public class RegistrationException : ProtocolException
    {
        /// <summary>
        /// Holds the server's reply. Only the constructors that take an IMessage set it, and
        /// nothing changes it afterwards, so it stays null for the other constructors.
        /// </summary>
        private IMessage msg;
        private bool disposing = false;
        /// <summary>
        /// Create a RegistrationException with the specified error message. 
        /// </summary>
        /// <param name="message">Message describing the error that occurred.</param>
        public RegistrationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Create a RegistrationException with the specified error message. 
        /// </summary>
        /// <param name="message">Message describing the error that occurred.</param>
        public RegistrationException(string message, IMessage msg) : base(message)
        {
            // Stored as passed with no null check, so a null msg leaves ResponseMessage null.
            this.msg = msg;
        }

        /// <summary>
        /// Create a RegistrationException with the specified error message. 
        /// </summary>
        public RegistrationException(string message, Exception innerException) : base(message, innerException)
        {

        }

        /// <summary>
        /// Create a RegistrationException with the specified error message.
        /// </summary>
        public RegistrationException(string message, IMessage msg, Exception innerException)
            : base(message, innerException)
        {
            // The inner exception goes to the base class; the reply is kept here.
            this.msg = msg;
        }

        /// <summary>
        /// Create a RegistrationException with serialized data.
        /// </summary>
        protected RegistrationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Response message recieved from the Server
        /// </summary>
        public IMessage ResponseMessage
        {
            // Null when the exception was created without a server message, so check before use.
            get { return msg; }
        }
    }

}
