/*
 * Defines the notice payload of RequestRefresh, made of a NoticeType and a Text. It is created
 * through Create overloads that return a NoticeTextData. FlexChatProtocol.Send sets a
 * RequestRefresh's NoticeText to null when its NoticeType is None, so such a notice is not sent.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat
{
    [Serializable]
    public abstract class NoticeText :
        AbstractMessageBase,
        IComplexClass
    {
        public const string MessageName = "NoticeText";
        #region Properties
        public abstract NoticeType NoticeType { get; set; }
        public abstract String Text { get; set; }
        #endregion

        #region Implemented Interfaces
        public abstract object this[String name] { get; set; }
        public abstract bool Contains(string name);
        public abstract string ToString(bool hide, bool truncate);
        #endregion

        #region Factory Methods
        internal NoticeText()
        {
        }

        public static NoticeText Create()
        {
            return new NoticeTextData();
        }

        /// <summary>
        /// The only factory that sets NoticeType. Passing NoticeType.None makes Send drop this
        /// notice from a refresh.
        /// </summary>
        public static NoticeText Create(
            NoticeType noticeType,
                  String text)
        {
            return new NoticeTextData(
                noticeType,
                        text);
        }

        /// <summary>
        /// Sets only Text. If the data class leaves NoticeType at None, Send removes this notice
        /// from a RequestRefresh.
        /// </summary>
        public static NoticeText Create(
                  String text)
        {
            return new NoticeTextData(
                        text);
        }

        #endregion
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
        #endregion
    }
}
