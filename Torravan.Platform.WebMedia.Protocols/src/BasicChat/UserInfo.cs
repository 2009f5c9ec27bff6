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
    /// Describes one chat participant. Only UserInfoData instances are created, through Create.
    /// </summary>
    [Serializable]
    public abstract class UserInfo : AbstractMessageBase, IComplexClass
    {
        /// <summary>
        /// Internal constructor 
        /// </summary>
        internal UserInfo(){ }

        /// <summary>
        /// Factory method that creates new instance of class UserInfo
        /// </summary>
        public static UserInfo Create()
        {
            return new UserInfoData();
        }

        /// <summary>
        /// Factory method that creates new instance of class UserInfo
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="userNickname"></param>
        /// <param name="userType"></param>
        /// <param name="protocolType"></param>
        /// <param name="timeZoneOffset"></param>
        public static UserInfo Create(String personId, String userNickname, UserType userType, ProtocolType protocolType, int timeZoneOffset)
        {
            return new UserInfoData(personId, userNickname, userType, protocolType, timeZoneOffset);
        }

        /// <summary>
        /// Factory method that creates new instance of class UserInfo
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="userNickname"></param>
        /// <param name="userType"></param>
        /// <param name="secureKey"></param>
        /// <param name="protocolType"></param>
        /// <param name="timeZoneOffset"></param>
        public static UserInfo Create(String personId, String userNickname, UserType userType, String secureKey, ProtocolType protocolType, int timeZoneOffset)
        {
            return new UserInfoData(personId, userNickname, userType, secureKey, protocolType, timeZoneOffset);
        }
        /// <summary>
        /// Message name
        /// </summary>
        new public const String MessageName = "UserInfo";

        /// <summary>
        /// The class name ("UserInfo").
        /// </summary>
        public string Name
        {
            get { return MessageName; }
        }

        #region Abstracts

        /// <summary>
        /// Get/set the value for the personId attribute
        /// </summary>
        /// <returns></returns>
        public abstract String PersonId
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the userNickname attribute
        /// </summary>
        /// <returns></returns>
        public abstract String UserNickname
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the userType attribute
        /// </summary>
        /// <returns></returns>
        public abstract UserType UserType
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the secureKey attribute
        /// </summary>
        /// <returns></returns>
        public abstract String SecureKey
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the protocolType attribute
        /// </summary>
        /// <returns></returns>
        public abstract ProtocolType ProtocolType
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the timeZoneOffset attribute
        /// </summary>
        /// <returns></returns>
        public abstract int TimeZoneOffset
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
        /// The plain ToString passes true for both hide and truncate, which may hide or shorten
        /// values such as SecureKey in logs.
        /// </summary>
        public override String ToString()
        {
            return ToString(true, true);
        }
        #endregion
    }
}
