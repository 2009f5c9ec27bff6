/*
 * Declares a serializable subtype of InvalidPacketException that adds no state, so handlers can
 * catch it on its own or through the base type.
 */
using System;
using System.Runtime.Serialization;

namespace Torravan.Platform.Commons.Connection
{
    [Serializable]
    public class InvalidPacketSizeException : InvalidPacketException
    {
        public InvalidPacketSizeException()
        {
        }

        public InvalidPacketSizeException(string msg)
          : base(msg)
        {
        }

        public InvalidPacketSizeException(string msg, Exception e)
          : base(msg, e)
        {
        }

        /// <summary>
        /// Lets the formatter rebuild the exception from serialized data.
        /// </summary>
        protected InvalidPacketSizeException(SerializationInfo info, StreamingContext ctx)
          : base(info, ctx)
        {
        }
    }
}
