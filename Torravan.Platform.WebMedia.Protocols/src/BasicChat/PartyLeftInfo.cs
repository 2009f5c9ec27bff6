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
    /// Event for a party leaving. BasicChatEventListCodec creates it for the "partyLeft" or
    /// "PartyLeftInfo" id.
    /// </summary>
    [Serializable]
    public abstract class PartyLeftInfo : AbstractMessageBase, IComplexClass
    {
        /// <summary>
        /// Internal constructor 
        /// </summary>
        internal PartyLeftInfo(){ }

        /// <summary>
        /// Factory method that creates new instance of class PartyLeftInfo
        /// </summary>
        public static PartyLeftInfo Create()
        {
            return new PartyLeftInfoData();
        }

        /// <summary>
        /// Factory method that creates new instance of class PartyLeftInfo
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="timeShift"></param>
        /// <param name="visibility"></param>
        /// <param name="askerId"></param>
        /// <param name="reason"></param>
        /// <param name="messageText"></param>
        public static PartyLeftInfo Create(String userId, int timeShift, Visibility visibility, String askerId, Reason reason, MessageText messageText)
        {
            return new PartyLeftInfoData(userId, timeShift, visibility, askerId, reason, messageText);
        }

        /// <summary>
        /// Factory method that creates new instance of class PartyLeftInfo
        /// </summary>
        public static PartyLeftInfo Create(String userId, int timeShift, Visibility visibility, String askerId, Reason reason, MessageText messageText, int eventId)
        {
            return new PartyLeftInfoData(userId, timeShift, visibility, askerId, reason, messageText, eventId);
        }
        /// <summary>
        /// Message name
        /// </summary>
        new public const String MessageName = "PartyLeftInfo";

        /// <summary>
        /// The class name ("PartyLeftInfo").
        /// </summary>
        public string Name
        {
            get { return MessageName; }
        }

        #region Abstracts

        /// <summary>
        /// Get/set the value for the userId attribute
        /// </summary>
        /// <returns></returns>
        public abstract String UserId
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the timeShift attribute
        /// </summary>
        /// <returns></returns>
        public abstract int TimeShift
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the visibility attribute
        /// </summary>
        /// <returns></returns>
        public abstract Visibility Visibility
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the askerId attribute
        /// </summary>
        /// <returns></returns>
        public abstract String AskerId
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the reason attribute
        /// </summary>
        /// <returns></returns>
        public abstract Reason Reason
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the messageText attribute
        /// </summary>
        /// <returns></returns>
        public abstract MessageText MessageText
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the eventId attribute
        /// </summary>
        /// <returns></returns>
        public abstract int EventId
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
