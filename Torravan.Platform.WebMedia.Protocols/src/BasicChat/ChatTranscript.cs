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
    /// A chat session transcript: its start, session id and the ordered event list. Only
    /// ChatTranscriptData instances are created, through Create.
    /// </summary>
    [Serializable]
    public abstract class ChatTranscript : AbstractMessageBase, IComplexClass
    {
        /// <summary>
        /// Internal constructor 
        /// </summary>
        internal ChatTranscript(){ }

        /// <summary>
        /// Factory method that creates new instance of class ChatTranscript
        /// </summary>
        public static ChatTranscript Create()
        {
            return new ChatTranscriptData();
        }

        /// <summary>
        /// Factory method that creates new instance of class ChatTranscript
        /// </summary>
        /// <param name="startAt"></param>
        /// <param name="sessionId"></param>
        /// <param name="chatEventList"></param>
        public static ChatTranscript Create(String startAt, String sessionId, BasicChatEventList chatEventList)
        {
            return new ChatTranscriptData(startAt, sessionId, chatEventList);
        }

        /// <summary>
        /// Factory method that creates new instance of class ChatTranscript
        /// </summary>
        public static ChatTranscript Create(String startAt, String sessionId, BasicChatEventList chatEventList, int savedPosition)
        {
            return new ChatTranscriptData(startAt, sessionId, chatEventList, savedPosition);
        }
        /// <summary>
        /// Message name
        /// </summary>
        new public const String MessageName = "ChatTranscript";

        /// <summary>
        /// The class name ("ChatTranscript").
        /// </summary>
        public string Name
        {
            get { return MessageName; }
        }

        #region Abstracts

        /// <summary>
        /// Get/set the value for the startAt attribute
        /// </summary>
        /// <returns></returns>
        public abstract String StartAt
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the sessionId attribute
        /// </summary>
        /// <returns></returns>
        public abstract String SessionId
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the collection of 'chatEvent' elements
        /// </summary>
        public abstract BasicChatEventList ChatEventList
        {
            get;
            set;
        }

        /// <summary>
        /// The per-kind entry lists are protected, so callers use ChatEventList to reach the
        /// events.
        /// </summary>
        protected abstract BasicChatEventList NewPartyEntry
        {
            get;
            set;
        }

        protected abstract BasicChatEventList PartyLeftEntry
        {
            get;
            set;
        }

        protected abstract BasicChatEventList MessageEntry
        {
            get;
            set;
        }

        protected abstract BasicChatEventList ReenterEntry
        {
            get;
            set;
        }

        protected abstract BasicChatEventList NoticeEntry
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the savedPosition attribute
        /// <para>The savedPosition attribute specifies the MessageInfo &apos;sequenceNumber&apos;
        /// value used to start rollback from. Used to compare with
        /// last position stored by client admninistrator.</para>
        /// </summary>
        /// <returns>number</returns>
        public abstract int SavedPosition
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
        /// The plain ToString passes true for both hide and truncate.
        /// </summary>
        public override String ToString()
        {
            return ToString(true, true);
        }
        #endregion
    }
}
