/*
 * Defines the abstract TServer error event, a message named "EventError" with id 52, which carries
 * call, party, agent, network and error attributes as abstract properties plus a by-name indexer.
 * Storage comes from EventErrorData, which every Create overload instantiates. Because the
 * constructor is internal, callers get instances only through these factories. Name and Id return
 * the constants. Endpoint, ProtocolId and ProtocolDescription read three protected fields, and
 * only protocolDescr is filled here. The parameterless ToString goes through the two-flag overload
 * that the data class implements.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// [Serializable] is not inherited, so EventErrorData needs its own attribute for the runtime
    /// serializer to accept it. The fields declared here, including end_point and protocolDescr,
    /// are part of each instance's serialized state.
    /// </summary>
    [Serializable]
    public abstract class EventError : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
    {
#region Generated

        /// <summary>
        /// Name returns this for every instance. Because it is const, its value is copied into
        /// calling assemblies at compile time, so those callers must be rebuilt if it changes.
        /// </summary>
        public const string MessageName = "EventError";
        /// <summary>
        /// Id returns this. It differs from the ids of the request classes (167, 168, 176, 177 and
        /// 180), and like MessageName it is a compile-time constant built into callers.
        /// </summary>
        public const int MessageId = 52;
        #region Properties

        /// <summary>
        /// Backs the virtual Endpoint property. Nothing here assigns it, so it stays null until a
        /// derived type sets it.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// Backs ProtocolId. It is not assigned here, so it reads as 0 unless a derived type stores
        /// a value.
        /// </summary>
        protected int protId;
        /// <summary>
        /// Each instance copies the factory's shared description reference when it is constructed.
        /// Field initializers run before any constructor body, so the value is present even for
        /// instances from the parameterless Create. If the factory later points at a different
        /// description, objects already built keep the old one.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
        /// <summary>
        /// Every property from here to the indexer is abstract. The concrete data class decides how
        /// reads and writes behave, including what an unset value returns.
        /// </summary>
        public abstract ControlMode ControlMode { get; set; }
        public abstract RegisterMode RegisterMode { get; set; }
        public abstract string Password { get; set; }
        public abstract string DtmfDigits { get; set; }
        public abstract ConnectionId ConferenceConnID { get; set; }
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
        /// <summary>
        /// ErrorCode is a plain int with no range check at this level; any validation belongs to
        /// the implementing class.
        /// </summary>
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
        /// NetworkCallID is a long, while TransferredNetworkCallID below is an int, so copying one
        /// into the other needs an explicit narrowing conversion.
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
        /// Neither value-taking Create overload has a ReferenceID parameter, so callers must assign
        /// it through this property after creating the event.
        /// </summary>
        public abstract int ReferenceID { get; set; }
        /// <summary>
        /// RegistrationCode and ServerRole share the ServerRole type and sit next to each other in
        /// the Create parameter list, so swapping those arguments still compiles.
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
        /// ServerStartTime and EventSequenceNumber are adjacent longs in the Create list, another
        /// pair the compiler cannot tell apart if reversed.
        /// </summary>
        public abstract long ServerStartTime { get; set; }
        public abstract long EventSequenceNumber { get; set; }
        public abstract MediaType MediaType { get; set; }
        public abstract CallType LocalCallType { get; set; }
        public abstract CallType PropagatedCallType { get; set; }
        public abstract string SubscriptionID { get; set; }
        public abstract CallHistoryInfo CallHistory { get; set; }
        /// <summary>
        /// Time is the only value the short Create overload takes.
        /// </summary>
        public abstract TimeStamp Time { get; set; }
        /// <summary>
        /// Gives by-name access alongside the typed properties. The derived class decides which
        /// names it accepts and what happens with unknown ones; Contains below is the matching
        /// by-name query.
        /// </summary>
        public abstract object this[string name] { get; set; }
        #endregion

        /// <summary>
        /// Internal, so only types in this assembly can derive from EventError; outside code
        /// obtains instances through Create.
        /// </summary>
        internal EventError() { }
        /// <summary>
        /// Returns an EventErrorData without supplying any values, so every property starts at
        /// whatever that class gives it.
        /// </summary>
        public static EventError Create() {
            return new EventErrorData();
        }
        /// <summary>
        /// Takes one argument per property, in declaration order, except ReferenceID and the
        /// indexer, and forwards each of them by position.
        /// </summary>
        public static EventError Create(
        ControlMode controlMode
        , RegisterMode registerMode
        , string password
        , string dtmfDigits
        , ConnectionId conferenceConnID
        , string accessNumber
        , int addressInfoStatus
        , AddressInfoType addressInfoType
        , AddressType addressType
        , string agentID
        , AgentWorkMode agentWorkMode
        , string aNI
        , string applicationName
        , int callID
        , CallInfoType callInfoType
        , int callState
        , CallType callType
        , EventMask capabilities
        , Cause cause
        , int clientID
        , string collectedDigits
        , ConnectionId connID
        , string customerID
        , string dNIS
        , int errorCode
        , string errorMessage
        , KeyValueCollection extensions
        , int fileHandle
        , ConnectionId firstTransferConnID
        , ForwardMode forwardMode
        , string homeLocation
        , int lastCollectedDigit
        , ConnectionId lastTransferConnID
        , string location
        , LocationInfoType locationInfoType
        , MakeCallType makeCallType
        , MonitorNextCallType monitorNextCallType
        , long networkCallID
        , NetworkCallState networkCallState
        , string networkDestDN
        , NetworkDestState networkDestState
        , int networkNodeID
        , string networkOrigDN
        , NetworkPartyRole networkPartyRole
        , string otherDN
        , DNRole otherDNRole
        , string otherQueue
        , int otherTrunk
        , string place
        , ConnectionId previousConnID
        , int privateMsgID
        , KeyValueCollection reasons
        , string remoteDN
        , ServerRole registrationCode
        , RouteType routeType
        , ServerRole serverRole
        , string serverVersion
        , string serverXCapabilities
        , int sessionID
        , string thirdPartyDN
        , DNRole thirdPartyDNRole
        , string thirdPartyQueue
        , int thirdPartyTrunk
        , string thisDN
        , DNRole thisDNRole
        , string thisQueue
        , int thisTrunk
        , int timeout
        , ConnectionId transferConnID
        , int transferredNetworkCallID
        , int transferredNetworkNodeID
        , KeyValueCollection treatmentParameters
        , TreatmentType treatmentType
        , KeyValueCollection userData
        , int userEvent
        , int xReferenceID
        , string callUuid
        , string newCallUuid
        , string originalCallUuid
        , string partyUuid
        , string refCallUuid
        , Reliability reliability
        , long serverStartTime
        , long eventSequenceNumber
        , MediaType mediaType
        , CallType localCallType
        , CallType propagatedCallType
        , string subscriptionID
        , CallHistoryInfo callHistory
        , TimeStamp time
        )
        {
            // The argument order must match the EventErrorData constructor exactly. Long runs
            // share a type: callUuid, newCallUuid, originalCallUuid, partyUuid and refCallUuid are
            // five strings in a row, and transferredNetworkCallID and transferredNetworkNodeID are
            // adjacent ints. A shift there compiles but stores values in the wrong properties.
            return new EventErrorData(
            controlMode
            , registerMode
            , password
            , dtmfDigits
            , conferenceConnID
            , accessNumber
            , addressInfoStatus
            , addressInfoType
            , addressType
            , agentID
            , agentWorkMode
            , aNI
            , applicationName
            , callID
            , callInfoType
            , callState
            , callType
            , capabilities
            , cause
            , clientID
            , collectedDigits
            , connID
            , customerID
            , dNIS
            , errorCode
            , errorMessage
            , extensions
            , fileHandle
            , firstTransferConnID
            , forwardMode
            , homeLocation
            , lastCollectedDigit
            , lastTransferConnID
            , location
            , locationInfoType
            , makeCallType
            , monitorNextCallType
            , networkCallID
            , networkCallState
            , networkDestDN
            , networkDestState
            , networkNodeID
            , networkOrigDN
            , networkPartyRole
            , otherDN
            , otherDNRole
            , otherQueue
            , otherTrunk
            , place
            , previousConnID
            , privateMsgID
            , reasons
            , remoteDN
            , registrationCode
            , routeType
            , serverRole
            , serverVersion
            , serverXCapabilities
            , sessionID
            , thirdPartyDN
            , thirdPartyDNRole
            , thirdPartyQueue
            , thirdPartyTrunk
            , thisDN
            , thisDNRole
            , thisQueue
            , thisTrunk
            , timeout
            , transferConnID
            , transferredNetworkCallID
            , transferredNetworkNodeID
            , treatmentParameters
            , treatmentType
            , userData
            , userEvent
            , xReferenceID
            , callUuid
            , newCallUuid
            , originalCallUuid
            , partyUuid
            , refCallUuid
            , reliability
            , serverStartTime
            , eventSequenceNumber
            , mediaType
            , localCallType
            , propagatedCallType
            , subscriptionID
            , callHistory
            , time
            );
        }
        /// <summary>
        /// Covers the case where only the timestamp is known. The caller sets the other properties
        /// afterwards as needed.
        /// </summary>
        public static EventError Create(
        TimeStamp time
        ) {
            return new EventErrorData(
            time
            );
        }

        #region IMessage implementation

        /// <summary>
        /// Name and Id return the constants and are not virtual, so the data class cannot override
        /// the reported name or id.
        /// </summary>
        public string Name { get { return MessageName; } }
        public int Id { get { return MessageId; } }
        /// <summary>
        /// Abstract, so the data class decides whether a named attribute counts as present.
        /// </summary>
        public abstract bool Contains(string name);
        /// <summary>
        /// Both flags go straight to the implementation, and what they change in the text is
        /// defined there.
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);
        /// <summary>
        /// Always passes true for both hide and truncate. Any code relying on the plain ToString,
        /// such as string concatenation, gets that mode; call the two-argument overload for other
        /// output.
        /// </summary>
        public override string ToString() { return ToString(true, true); }
        #endregion

        #region IProtocolDescriptionSupport implementation
        /// <summary>
        /// Virtual, unlike ProtocolId and ProtocolDescription, so a derived class may supply the
        /// endpoint some other way. Otherwise it returns null until end_point is set.
        /// </summary>
        public virtual Endpoint Endpoint { get { return end_point; } }
        /// <summary>
        /// Returns the reference captured from TServerProtocolFactory when the instance was
        /// constructed.
        /// </summary>
        public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
        /// <summary>
        /// Reads protId, which stays 0 unless a derived class assigns it.
        /// </summary>
        public int ProtocolId { get { return protId; } }

        #endregion
#endregion


    }

}
