using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// This message can notify the following:
    /// All DN/Agent clients that have had call monitoring set up through the mailbox of the
    /// logout.
    /// A remote partner server that a logout was performed on its partner. See the
    /// EventServerInfo for details.
    /// </summary>
    [Serializable]
    public abstract class EventMailBoxLogout : AbstractMessageBase, IMessage, TServerEvent
    {
        /// <summary>
        /// The message name
        /// </summary>
        public const string MessageName = "EventMailBoxLogout";
        /// <summary>
        /// The message id
        /// </summary>
        public const int MessageId = 80;
        /// <summary>
        /// <see cref="Torravan.Platform.Commons.Protocols.IMessage"/>
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// Reference to the protocol description, which is used to decode/encode this message
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
        /// <summary>
        /// Protocol Id
        /// <see cref="Torravan.Platform.Commons.Protocols.IMessage"/>
        /// </summary>
        protected int protId;

        /// <summary>
        /// Prevents a default instance of the <see cref="EventMailBoxLogout"/> class from being created.
        /// </summary>
        internal EventMailBoxLogout()
        {
        }

        /// <summary>
        /// Factory method for creating message instance.
        /// </summary>
        /// <returns>message instance</returns>
        public static EventMailBoxLogout Create()
        {
            // Returns the concrete data class, because this type is abstract and its constructor
            // is internal, so code outside this assembly can neither instantiate nor subclass it.
            // Every property starts at its type's default.
            return new EventMailBoxLogoutData();
        }

        /// <summary>
        /// Factory method for creating message instance.
        /// </summary>
        /// <returns>message instance</returns>
        public static EventMailBoxLogout Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
        {
            // Arguments are passed purely by position and must stay in the same order as the data
            // class constructor. Many adjacent parameters share a type, so a swapped pair compiles
            // and silently fills the wrong field. ReferenceID has no parameter here; set that
            // property separately after creation.
            return new EventMailBoxLogoutData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
        }

        /// <summary>
        /// Factory method for creating message instance.
        /// </summary>
        /// <param name="time">The time when message was created</param>
        /// <returns>
        /// message instance
        /// </returns>
        public static EventMailBoxLogout Create(TimeStamp time)
        {
            // Only the time stamp is supplied. All other fields keep their defaults until they are
            // set.
            return new EventMailBoxLogoutData(time);
        }

        /// <summary>
        /// Gets the message name
        /// </summary>
        public string Name
        {
            // MessageName is a const and is copied into callers at compile time. Any change needs
            // every dependent assembly rebuilt.
            get { return MessageName; }
        }

        /// <summary>
        /// Gets the message id
        /// </summary>
        public int Id
        {
            // MessageId 80 is a const like the name. It must remain distinct from the login
            // event's 79 so the two events can be told apart by id.
            get { return MessageId; }
        }

        /// <summary>
        /// Unique message string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Hides sensitive fields and truncates collections by default, so routine logging does
            // not expose full UserData or ANI values.
            return ToString(true, true);
        }

        #region IMessage Members

        #region Abstract Members

        /// <summary>
        /// Gets the endpoint.
        /// </summary>
        /// <value>The endpoint.</value>
        public virtual Endpoint Endpoint
        {
            // Returns null until a subclass assigns end_point, because nothing in this class sets
            // it. It is virtual so a data class may supply the endpoint another way.
            get { return end_point; }
        }

        /// <summary>
        /// Gets the protocol description.
        /// </summary>
        /// <value>The protocol description.</value>
        public ProtocolDescription ProtocolDescription
        {
            // This is the shared static description from TServerProtocolFactory, captured by
            // reference at construction rather than copied per message.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Gets the protocol id.
        /// </summary>
        /// <value>The id.</value>
        public int ProtocolId
        {
            // Stays 0 unless a subclass assigns protId, because nothing in this class sets it.
            get { return protId; }
        }

        #endregion //IMessage Members

        #region ExPropertyCheck

        /// <summary>
        /// All members from here to Contains are abstract, and every concrete data class must
        /// implement each one. This list mirrors the login event, so the two are normally changed
        /// together.
        /// </summary>
        public abstract string AccessNumber { get; set; }
        public abstract int AddressInfoStatus { get; set; }
        public abstract AddressInfoType AddressInfoType { get; set; }
        public abstract AddressType AddressType { get; set; }
        public abstract string AgentID { get; set; }
        public abstract AgentWorkMode AgentWorkMode { get; set; }
        public abstract string ANI { get; set; }
        public abstract string ApplicationName { get; set; }
        public abstract int CallID { get; set; }
        public abstract CallInfoType CallInfoType { get; set; }
        public abstract int CallState { get; set; }
        public abstract CallType CallType { get; set; }
        public abstract EventMask Capabilities { get; set; }
        public abstract Cause Cause { get; set; }
        public abstract int ClientID { get; set; }
        public abstract string CollectedDigits { get; set; }
        public abstract ConnectionId ConnID { get; set; }
        public abstract string CustomerID { get; set; }
        public abstract string DNIS { get; set; }
        public abstract int ErrorCode { get; set; }
        public abstract string ErrorMessage { get; set; }
        public abstract KeyValueCollection Extensions { get; set; }
        public abstract int FileHandle { get; set; }
        public abstract ConnectionId FirstTransferConnID { get; set; }
        public abstract ForwardMode ForwardMode { get; set; }
        public abstract string HomeLocation { get; set; }
        public abstract int LastCollectedDigit { get; set; }
        public abstract ConnectionId LastTransferConnID { get; set; }
        public abstract string Location { get; set; }
        public abstract LocationInfoType LocationInfoType { get; set; }
        public abstract MakeCallType MakeCallType { get; set; }
        public abstract MonitorNextCallType MonitorNextCallType { get; set; }
        /// <summary>
        /// NetworkCallID is a long, but TransferredNetworkCallID below is an int, so values need a
        /// cast to move between them.
        /// </summary>
        public abstract long NetworkCallID { get; set; }
        public abstract NetworkCallState NetworkCallState { get; set; }
        public abstract string NetworkDestDN { get; set; }
        public abstract NetworkDestState NetworkDestState { get; set; }
        public abstract int NetworkNodeID { get; set; }
        public abstract string NetworkOrigDN { get; set; }
        public abstract NetworkPartyRole NetworkPartyRole { get; set; }
        public abstract string OtherDN { get; set; }
        public abstract DNRole OtherDNRole { get; set; }
        public abstract string OtherQueue { get; set; }
        public abstract int OtherTrunk { get; set; }
        public abstract string Place { get; set; }
        public abstract ConnectionId PreviousConnID { get; set; }
        public abstract int PrivateMsgID { get; set; }
        public abstract KeyValueCollection Reasons { get; set; }
        public abstract string RemoteDN { get; set; }
        /// <summary>
        /// ReferenceID is distinct from XReferenceID and has no argument in the full Create
        /// overload.
        /// </summary>
        public abstract int ReferenceID { get; set; }
        /// <summary>
        /// RegistrationCode is typed ServerRole, the same as ServerRole below, so the compiler will
        /// not catch the two being mixed up.
        /// </summary>
        public abstract ServerRole RegistrationCode { get; set; }
        public abstract RouteType RouteType { get; set; }
        public abstract ServerRole ServerRole { get; set; }
        public abstract string ServerVersion { get; set; }
        public abstract string ServerXCapabilities { get; set; }
        public abstract int SessionID { get; set; }
        public abstract string ThirdPartyDN { get; set; }
        public abstract DNRole ThirdPartyDNRole { get; set; }
        public abstract string ThirdPartyQueue { get; set; }
        public abstract int ThirdPartyTrunk { get; set; }
        public abstract string ThisDN { get; set; }
        public abstract DNRole ThisDNRole { get; set; }
        public abstract string ThisQueue { get; set; }
        public abstract int ThisTrunk { get; set; }
        public abstract int Timeout { get; set; }
        public abstract ConnectionId TransferConnID { get; set; }
        public abstract int TransferredNetworkCallID { get; set; }
        public abstract int TransferredNetworkNodeID { get; set; }
        public abstract KeyValueCollection TreatmentParameters { get; set; }
        public abstract TreatmentType TreatmentType { get; set; }
        public abstract KeyValueCollection UserData { get; set; }
        public abstract int UserEvent { get; set; }
        public abstract int XReferenceID { get; set; }
        public abstract string CallUuid { get; set; }
        public abstract string NewCallUuid { get; set; }
        public abstract string OriginalCallUuid { get; set; }
        public abstract string PartyUuid { get; set; }
        public abstract string RefCallUuid { get; set; }
        public abstract Reliability Reliability { get; set; }
        /// <summary>
        /// These two fields are longs and can hold values beyond the int range used by most numeric
        /// fields here.
        /// </summary>
        public abstract long ServerStartTime { get; set; }
        public abstract long EventSequenceNumber { get; set; }
        public abstract MediaType MediaType { get; set; }
        public abstract CallType LocalCallType { get; set; }
        public abstract CallType PropagatedCallType { get; set; }
        public abstract string SubscriptionID { get; set; }
        public abstract CallHistoryInfo CallHistory { get; set; }
        public abstract TimeStamp Time { get; set; }
        /// <summary>
        /// Reads or writes a field by its string name. Values pass as object, so a wrong type is
        /// only caught at runtime, if at all.
        /// </summary>
        public abstract object this[string name] { get; set; }
        /// <summary>
        /// Use this to check whether a named field is present before using the indexer.
        /// </summary>
        public abstract bool Contains(String name);
        #endregion

        /// <summary>
        /// A description of the message and list of parameters.
        /// </summary>
        /// <param name="hide"><c>true</c> hides all potentially sensitive information in the string representation of the message. Some fields, such as UserData and ANI, can potentially contain credit card or other account information. The platform's own applications do not use these fields to store such information.</param>
        /// <param name="truncate"> Dictionaries and lists, such as UserData, it might contain a large number of elements. <c>true</c> limits the content, thus making the string representation of the message more succinct. </param>
        /// <returns>
        /// A string representation of the message
        /// </returns>
        public abstract string ToString(bool hide, bool truncate);
        #endregion

    }
}
