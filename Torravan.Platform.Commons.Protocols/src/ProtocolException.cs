using System;
using System.Runtime.Serialization;

namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// A protocol operation failed.
    /// </summary>
    [Serializable]
    public class ProtocolException : PlatformException
    {
        public ProtocolException(string message) : base(message)
        {
        }

        public ProtocolException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ProtocolException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// The network under a channel failed.
    /// </summary>
    [Serializable]
    public class ProtocolIOException : ProtocolException
    {
        public ProtocolIOException(string message) : base(message)
        {
        }

        public ProtocolIOException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ProtocolIOException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// TLS or authentication of a channel failed.
    /// </summary>
    [Serializable]
    public class ProtocolSecurityException : ProtocolException
    {
        public ProtocolSecurityException(string message) : base(message)
        {
        }

        public ProtocolSecurityException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ProtocolSecurityException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A channel operation did not complete in time.
    /// </summary>
    [Serializable]
    public class ProtocolTimeoutException : ProtocolException
    {
        public ProtocolTimeoutException(string message) : base(message)
        {
        }

        public ProtocolTimeoutException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ProtocolTimeoutException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// The operation is allowed only on a closed channel.
    /// </summary>
    [Serializable]
    public class ChannelNotClosedException : ProtocolException
    {
        public ChannelNotClosedException(string message) : base(message)
        {
        }

        protected ChannelNotClosedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A message was sent on a channel that is not open.
    /// </summary>
    [Serializable]
    public class ChannelClosedOnSendException : ProtocolException
    {
        public ChannelClosedOnSendException(string message) : base(message)
        {
        }

        protected ChannelClosedOnSendException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A message was polled from a channel that is not open.
    /// </summary>
    [Serializable]
    public class ChannelClosedOnReceiveException : ProtocolException
    {
        public ChannelClosedOnReceiveException(string message) : base(message)
        {
        }

        protected ChannelClosedOnReceiveException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A channel that is not open was asked to close.
    /// </summary>
    [Serializable]
    public class ChannelClosedOnCloseException : ProtocolException
    {
        public ChannelClosedOnCloseException(string message) : base(message)
        {
        }

        protected ChannelClosedOnCloseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A request got no reply because its channel closed or changed state.
    /// </summary>
    [Serializable]
    public class ChannelClosedOnRequestException : ProtocolException
    {
        public ChannelClosedOnRequestException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ChannelClosedOnRequestException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A channel's connection was closed at once, outside the orderly close.
    /// </summary>
    [Serializable]
    public class ChannelEmergencyClosedException : ProtocolException
    {
        public ChannelEmergencyClosedException(string message) : base(message)
        {
        }

        public ChannelEmergencyClosedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ChannelEmergencyClosedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// The method is disabled while the channel is controlled from outside.
    /// </summary>
    [Serializable]
    public class DisabledMethodException : ProtocolException
    {
        public DisabledMethodException(string message) : base(message)
        {
        }

        protected DisabledMethodException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A channel was disposed while it was still open.
    /// </summary>
    [Serializable]
    public class DisposeNonClosedChannelException : ProtocolException
    {
        public DisposeNonClosedChannelException(string message) : base(message)
        {
        }

        protected DisposeNonClosedChannelException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A message can not be converted to or from the requested format.
    /// </summary>
    [Serializable]
    public class DataFormatException : ProtocolException
    {
        public DataFormatException(string message) : base(message)
        {
        }

        protected DataFormatException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A received attribute is not known to the message it came in.
    /// </summary>
    [Serializable]
    public class MissingAttributeException : ProtocolException
    {
        public MissingAttributeException(string message, string messageId, string attributeId) : base(message)
        {
            MessageId = messageId;
            AttributeId = attributeId;
        }

        protected MissingAttributeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public string MessageId { get; private set; }

        public string AttributeId { get; private set; }
    }
}
