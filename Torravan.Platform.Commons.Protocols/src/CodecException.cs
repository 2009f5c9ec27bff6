using System;

namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// A codec failed to decode or encode an attribute value; packagers keep it as their
    /// operation exception.
    /// </summary>
    public class CodecException : ProtocolException
    {
        public CodecException(string message) : base(message)
        {
        }

        public CodecException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
