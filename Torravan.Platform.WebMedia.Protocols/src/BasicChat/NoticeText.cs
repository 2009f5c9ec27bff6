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
    /// Notice content. BasicChatProtocol.Send turns the Normal type into Custom when there is text
    /// and drops the notice when the text is empty.
    /// </summary>
    [Serializable]
    public abstract class NoticeText : AbstractMessageBase, IComplexClass
    {
        /// <summary>
        /// Internal constructor 
        /// </summary>
        internal NoticeText(){ }

        /// <summary>
        /// Factory method that creates new instance of class NoticeText
        /// </summary>
        public static NoticeText Create()
        {
            return new NoticeTextData();
        }

        /// <summary>
        /// Factory method that creates new instance of class NoticeText
        /// </summary>
        /// <param name="noticeType"></param>
        /// <param name="text"></param>
        public static NoticeText Create(NoticeType noticeType, String text)
        {
            return new NoticeTextData(noticeType, text);
        }

        /// <summary>
        /// Factory method that creates new instance of class NoticeText
        /// </summary>
        public static NoticeText Create(String text)
        {
            return new NoticeTextData(text);
        }
        /// <summary>
        /// Message name
        /// </summary>
        new public const String MessageName = "NoticeText";

        /// <summary>
        /// The class name ("NoticeText").
        /// </summary>
        public string Name
        {
            get { return MessageName; }
        }

        #region Abstracts

        /// <summary>
        /// Send reads this and may change it. A Normal value never reaches the server on a notify
        /// request.
        /// </summary>
        public abstract NoticeType NoticeType
        {
            get;
            set;
        }

        // The text to notify
        public abstract String Text
        {
            get;
            set;
        }
        
        public abstract Object this[String name]
        {
            get;
            set;
        }

        public abstract Boolean Contains(String name);
        public abstract String ToString(Boolean hide, Boolean truncate);
        /// <summary>
        /// The plain ToString passes true for both hide and truncate.
        /// </summary>
        public override String ToString()
        {
            return ToString(true, true);
        }
        #endregion
    }
}
