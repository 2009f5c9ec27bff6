/*
 * Defines the abstract request message named "RequestNetworkSingleStepTransfer" with id 176. It
 * carries a ReferenceID, ThisDN, a ConnID, OtherDN, HomeLocation, Location, Reasons and
 * Extensions. Every Create overload returns a RequestNetworkSingleStepTransferData, which
 * implements the properties, the by-name indexer, Contains and ToString(bool, bool). The internal
 * constructor prevents subclassing from outside this assembly. Name and Id are the constants, and
 * each instance captures the shared TServer description as its ProtocolDescription.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
    [Serializable]
    public abstract class RequestNetworkSingleStepTransfer : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
#region Generated

        public const string MessageName = "RequestNetworkSingleStepTransfer";
        public const int MessageId = 176;
        #region Properties

        protected Endpoint end_point;
        protected int protId;
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
        public abstract int ReferenceID { get; set; }
        public abstract string ThisDN { get; set; }
        public abstract ConnectionId ConnID { get; set; }
        public abstract string OtherDN { get; set; }
        public abstract string HomeLocation { get; set; }
        public abstract string Location { get; set; }
        public abstract KeyValueCollection Reasons { get; set; }
        public abstract KeyValueCollection Extensions { get; set; }
        public abstract object this[string name] { get; set; }
        #endregion

        internal RequestNetworkSingleStepTransfer() { }
        public static RequestNetworkSingleStepTransfer Create() {
            return new RequestNetworkSingleStepTransferData();
        }
        /// <summary>
        /// thisDN, otherDN, homeLocation and location are all strings passed by position. This
        /// order and the data constructor's order must stay aligned, or values land in the wrong
        /// property with no compile error. ReferenceID is not a parameter and must be set through
        /// its property.
        /// </summary>
        public static RequestNetworkSingleStepTransfer Create(
        string thisDN
        , ConnectionId connID
        , string otherDN
        , string homeLocation
        , string location
        , KeyValueCollection reasons
        , KeyValueCollection extensions
        )
        {
            return new RequestNetworkSingleStepTransferData(
            thisDN
            , connID
            , otherDN
            , homeLocation
            , location
            , reasons
            , extensions
            );
        }
        /// <summary>
        /// Minimal form with the two DNs and the connection. The caller assigns HomeLocation,
        /// Location, Reasons and Extensions afterwards if needed.
        /// </summary>
        public static RequestNetworkSingleStepTransfer Create(
        string thisDN
        , ConnectionId connID
        , string otherDN
        ) {
            return new RequestNetworkSingleStepTransferData(
            thisDN
            , connID
            , otherDN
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
        /// <summary>
        /// Virtual, so a derived class may supply the endpoint another way; by default it returns
        /// end_point, which is null until set.
        /// </summary>
        public virtual Endpoint Endpoint { get { return end_point; } }
        public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
        public int ProtocolId { get { return protId; } }

        #endregion
#endregion


    }

}
