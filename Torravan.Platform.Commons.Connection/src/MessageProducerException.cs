/*
 * Declares a serializable subtype of InvalidPacketException, so handlers that catch
 * InvalidPacketException also catch it, and adds one internal flag.
 */
using System;

namespace Torravan.Platform.Commons.Connection
{
    [Serializable]
    public class MessageProducerException : InvalidPacketException
    {
        public MessageProducerException()
        {
        }

        /// <summary>
        /// No constructor here sets this flag, so it starts false.
        /// </summary>
        internal bool LogInSelectorThread { get; set; }

        public MessageProducerException(string msg) : base(msg)
        {
        }

        public MessageProducerException(string msg, Exception e) : base(msg, e)
        {
        }

        protected MessageProducerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctx) : base(info, ctx)
        {
        }
    }
}
