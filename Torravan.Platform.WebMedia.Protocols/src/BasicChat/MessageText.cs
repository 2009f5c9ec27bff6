using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols.Internal;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Xml;

using Torravan.Platform.WebMedia.Protocols.BasicChat;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{	
    /// <summary>
    /// A text with its message type and a TreatAs value. Only MessageTextData is created, through
    /// Create.
    /// </summary>
    [Serializable]
    public abstract class MessageText : AbstractMessageBase, IComplexClass
    {
        /// <summary>
        /// Internal constructor 
        /// </summary>
        internal MessageText(){ }

        /// <summary>
        /// Factory method that creates new instance of class MessageText
        /// </summary>
        public static MessageText Create()
        {
            return new MessageTextData();
        }

        /// <summary>
        /// Factory method that creates new instance of class MessageText
        /// </summary>
        /// <param name="messageType"></param>
        /// <param name="treatAs"></param>
        /// <param name="text"></param>
        public static MessageText Create(String messageType, TreatAs treatAs, String text)
        {
            return new MessageTextData(messageType, treatAs, text);
        }

        /// <summary>
        /// Factory method that creates new instance of class MessageText
        /// </summary>
        public static MessageText Create(String text)
        {
            return new MessageTextData(text);
        }
        /// <summary>
        /// Message name
        /// </summary>
        new public const String MessageName = "MessageText";

        /// <summary>
        /// The class name ("MessageText").
        /// </summary>
        public string Name
        {
            get { return MessageName; }
        }

        #region Abstracts

        /// <summary>
        /// Get/set the value for the type attribute
        /// </summary>
        /// <returns></returns>
        public abstract String MessageType
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the treatAs attribute
        /// </summary>
        /// <returns></returns>
        public abstract TreatAs TreatAs
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the text attribute
        /// </summary>
        /// <returns></returns>
        public abstract String Text
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the specified attribute
        /// </summary>
        public abstract Object this[String name]
        {
            get;
            set;
        }

        public abstract Boolean Contains(String name);
        public abstract String ToString(Boolean hide, Boolean truncate);
        /// <summary>
        /// The plain ToString passes true for both hide and truncate, the same as the other chat
        /// types.
        /// </summary>
        public override String ToString()
        {
            return ToString(true, true);
        }
        #endregion
    }
}
