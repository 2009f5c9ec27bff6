/*
 * Defines the abstract request message named "RequestNetworkPrivateService" with id 177. It
 * carries a ReferenceID, a PrivateMsgID, ThisDN, a ConnID, HomeLocation, Reasons and Extensions,
 * plus a by-name indexer. Each Create overload returns a RequestNetworkPrivateServiceData, which
 * implements the abstract members. The internal constructor keeps derivation within this assembly.
 * Name and Id return the constants, and ProtocolDescription returns the shared TServer description
 * copied in when each instance is built.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Special
{
    [Serializable]
    public abstract class RequestNetworkPrivateService : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
#region Generated

        public const string MessageName = "RequestNetworkPrivateService";
        public const int MessageId = 177;
        #region Properties

        protected Endpoint end_point;
        protected int protId;
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
        public abstract int ReferenceID { get; set; }
        public abstract int PrivateMsgID { get; set; }
        public abstract string ThisDN { get; set; }
        public abstract ConnectionId ConnID { get; set; }
        public abstract string HomeLocation { get; set; }
        public abstract KeyValueCollection Reasons { get; set; }
        public abstract KeyValueCollection Extensions { get; set; }
        public abstract object this[string name] { get; set; }
        #endregion

        internal RequestNetworkPrivateService() { }
        public static RequestNetworkPrivateService Create() {
            return new RequestNetworkPrivateServiceData();
        }
        /// <summary>
        /// privateMsgID is the only int argument and comes first. thisDN and homeLocation are both
        /// strings passed by position, so their order must match the data constructor. ReferenceID
        /// is assigned separately.
        /// </summary>
        public static RequestNetworkPrivateService Create(
        int privateMsgID
        , string thisDN
        , ConnectionId connID
        , string homeLocation
        , KeyValueCollection reasons
        , KeyValueCollection extensions
        )
        {
            return new RequestNetworkPrivateServiceData(
            privateMsgID
            , thisDN
            , connID
            , homeLocation
            , reasons
            , extensions
            );
        }
        /// <summary>
        /// Omits homeLocation, reasons and extensions, which the caller can set afterwards through
        /// the properties.
        /// </summary>
        public static RequestNetworkPrivateService Create(
        int privateMsgID
        , string thisDN
        , ConnectionId connID
        ) {
            return new RequestNetworkPrivateServiceData(
            privateMsgID
            , thisDN
            , connID
            );
        }

        #region IMessage implementation

        public string Name { get { return MessageName; } }
        public int Id { get { return MessageId; } }
        public abstract bool Contains(string name);
        public abstract string ToString(bool hide, bool truncate);
        public override string ToString() { return ToString(true, true); }
        #endregion

        #region IProtocolDescriptionSupport implementation
        public virtual Endpoint Endpoint { get { return end_point; } }
        public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
        /// <summary>
        /// Reads protId, which stays 0 unless a derived class stores a value.
        /// </summary>
        public int ProtocolId { get { return protId; } }

        #endregion
#endregion


    }

}
