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
    /// Event for a party joining the chat. BasicChatEventListCodec creates it for the "newParty" or
    /// "NewPartyInfo" id.
    /// </summary>
    [Serializable]
    public abstract class NewPartyInfo : AbstractMessageBase, IComplexClass
    {
        /// <summary>
        /// Internal constructor 
        /// </summary>
        internal NewPartyInfo(){ }

        /// <summary>
        /// Factory method that creates new instance of class NewPartyInfo
        /// </summary>
        public static NewPartyInfo Create()
        {
            return new NewPartyInfoData();
        }

        /// <summary>
        /// Factory method that creates new instance of class NewPartyInfo
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="timeShift"></param>
        /// <param name="visibility"></param>
        /// <param name="userData"></param>
        /// <param name="userInfo"></param>
        /// <param name="messageText"></param>
        public static NewPartyInfo Create(String userId, int timeShift, Visibility visibility, KeyValueCollection userData, UserInfo userInfo, MessageText messageText)
        {
            return new NewPartyInfoData(userId, timeShift, visibility, userData, userInfo, messageText);
        }

        /// <summary>
        /// Factory method that creates new instance of class NewPartyInfo
        /// </summary>
        public static NewPartyInfo Create(String userId, int timeShift, Visibility visibility, KeyValueCollection userData, UserInfo userInfo, MessageText messageText, int eventId)
        {
            return new NewPartyInfoData(userId, timeShift, visibility, userData, userInfo, messageText, eventId);
        }
        /// <summary>
        /// Message name
        /// </summary>
        new public const String MessageName = "NewPartyInfo";

        /// <summary>
        /// The class name ("NewPartyInfo").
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
        /// Get or set the value for the 'userData' attribute
        /// </summary>
        public abstract KeyValueCollection UserData
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the userInfo attribute
        /// </summary>
        /// <returns></returns>
        public abstract UserInfo UserInfo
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
