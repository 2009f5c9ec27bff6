/*
 * Defines the chat message payload sent inside RequestRefresh: a Text, a MessageType string and a
 * TreatAs value. Instances come from the Create overloads, which return a MessageTextData.
 * FlexChatProtocol.Send passes it on unchanged, unlike NoticeText.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat
{
    [Serializable]
    public abstract class MessageText :
        AbstractMessageBase,
        IComplexClass
    {
        public const string MessageName = "MessageText";
        #region Implemented Interfaces
        public abstract object this[String name] { get; set; }
        public abstract bool Contains(string name);
        public abstract string ToString(bool hide, bool truncate);
        #endregion Implemented Interfaces
        #region Properties
        public abstract String MessageType { get; set; }
        public abstract TreatAs TreatAs { get; set; }
        public abstract String Text { get; set; }
        #endregion Properties
        #region Factory Methods
        /// <summary>
        /// Internal, so only types in this assembly, such as MessageTextData, can derive from it.
        /// </summary>
        internal MessageText()
        {
        }

        public static MessageText Create()
        {
            return new MessageTextData();
        }

        public static MessageText Create(
            String messageType,
                  TreatAs treatAs,
                  String text)
        {
            return new MessageTextData(
                messageType,
                        treatAs,
                        text);
        }

        /// <summary>
        /// Sets only Text; MessageType and TreatAs keep the data class's defaults.
        /// </summary>
        public static MessageText Create(
                  String text)
        {
            return new MessageTextData(
                        text);
        }

        #endregion Factory Methods
        #region IMessage Members
        public String Name
        {
            get { return MessageName; }
        }

        /// <summary>
        /// Passes true for both hide and truncate to the abstract formatter.
        /// </summary>
        public override String ToString()
        {
            return ToString(true, true);
        }
        #endregion IMessage Members
    }
}
