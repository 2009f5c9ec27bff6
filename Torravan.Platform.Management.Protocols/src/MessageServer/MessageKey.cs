using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.MessageServer
{
    /// <summary>
    /// Message type, message code and correlation ID constitute a unique key for each pair of messages, such as request-response. The Message Server provides delivery of messages that have a specified key.
    /// <p/>
    /// 
    /// It is the responsibility of the subscribing application to unregister the key after the final message is processed. Otherwise, the Message Server never removes message subscriptions from its memory, and so the appearance of a big number of old subscriptions can eventually cause a server memory overflow.
    /// </summary>
    [Serializable]
    public abstract class MessageKey : AbstractMessageBase, IComplexClassEx
    {
        public const string MessageName = "MessageKey";

        public abstract int KeyFlags
        {
            get;
            set;
        }

        public abstract int KeyInteger
        {
            get;
            set;
        }
        public abstract int KeyLong
        {
            get;
            set;
        }
        public abstract String KeyString
        {
            get;
            set;
        }
        public abstract KeyValueCollection KeyKVList
        {
            get;
            set;
        }
        public abstract object this[string name]
        {
            get;
            set;
        }
        public abstract bool Contains(string name);

        public abstract string ToString(bool hide, bool truncate);


        /// <summary>
        /// Needed so derived serializable types can be rebuilt by the base class during
        /// deserialization.
        /// </summary>
        protected MessageKey(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        
        public string ProtocolName
        {
            get
            {
                return MessageServerProtocolFactory.protocolDescription.ProtocolName;
            }
        }

        /// <summary>
        /// Internal, so only types in this assembly can derive. Callers get instances through
        /// Create.
        /// </summary>
        internal MessageKey()
        {
        }

        public static MessageKey Create()
        {
            return new MessageKeyData();
        }

        /// <summary>
        /// Using this overload raises a compiler warning. Prefer Create() and set the properties.
        /// </summary>
        [Obsolete("use other create method")]
        public static MessageKey Create(Int32 keyFlags, Int32 keyInteger, Int32 keyLong, System.String keyString)
        {
            return new MessageKeyData(keyFlags,keyInteger,keyLong,keyString);
        }



        /// <summary>
        /// Always MessageName, whatever the key holds.
        /// </summary>
        public string Name
        {
            get
            {
                return MessageName;
            }
        }

        /// <summary>
        /// Hides and truncates values by default, so logging a key does not print them in full.
        /// Call ToString(false, false) to get them unaltered.
        /// </summary>
        public override String ToString()
        {
            return ToString(true, true);
        }
    }
}
