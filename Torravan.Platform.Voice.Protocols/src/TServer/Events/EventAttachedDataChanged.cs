/*
 * Defines the abstract message contract for event number 85, in which every field is an abstract
 * read-write property that a derived type stores. Callers get instances only through the static
 * Create overloads. Each overload builds an EventAttachedDataChangedData: one is empty, one
 * carries only a timestamp, and one takes every field by position. Besides the typed properties,
 * the abstract string indexer and Contains let code reach or test a field by its name, and
 * ToString(bool, bool) renders the message. Protocol metadata sits in three protected fields that
 * the service properties expose read-only, so only the class hierarchy can change it.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
    {
    /// <summary>
    /// EventAttachedDataChanged
    /// </summary>
    [Serializable]
    public abstract class EventAttachedDataChanged : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
    {
        /// <summary>
        /// EventAttachedDataChanged
        /// </summary>
        public const string MessageName = "EventAttachedDataChanged";

        /// <summary>
        /// EventAttachedDataChanged
        /// </summary>
        public const int MessageId = 85;

        /// <summary>
        /// Backs Endpoint. This class never assigns it, so it stays null unless a derived type sets
        /// it.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// Backs ProtocolId. Being an int, it reads 0 until a derived type assigns another value.
        /// </summary>
        protected int protId;
        /// <summary>
        /// Each instance starts with the description held by TServerProtocolFactory, read when the
        /// object is constructed. A derived type may overwrite it for that instance.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;


        /// <summary>
        /// The constructor is internal, so code outside this assembly cannot derive new message
        /// types and has to use Create instead.
        /// </summary>
        internal EventAttachedDataChanged()
    	{}
      
        /// <summary>
        /// EventAttachedDataChanged
        /// </summary>
        public static EventAttachedDataChanged Create()
        {
            // Returns the concrete data subclass with no fields supplied. The return type is the
            // abstract class, so callers depend only on this contract.
            return new EventAttachedDataChangedData();
        }

        /// <summary>
        /// EventAttachedDataChanged
        /// </summary>
        public static EventAttachedDataChanged Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
        {
            // Forwards every argument unchanged and in the same order to the data class
            // constructor, so adding or reordering a field means editing both signatures together.
            // ReferenceID has no parameter here, so it can only be given a value through its
            // setter after creation.
            return new EventAttachedDataChangedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
        }

		/// <summary>
		/// For an event that needs only its timestamp. The other fields are left for the property
		/// setters to fill in later.
		/// </summary>
		public static EventAttachedDataChanged Create(TimeStamp time)
		{
            // Passes the timestamp straight to the matching data class constructor.
            return new EventAttachedDataChangedData(time);
		}

        /// <summary>
        /// Name and Id read the constants rather than instance state, so they are identical for
        /// every instance whatever the fields hold.
        /// </summary>
        public string Name { get { return MessageName; } }
        public int Id { get { return MessageId;} }
        public override string ToString()
        {
            // The parameterless override always asks the derived ToString(bool, bool) for hide and
            // truncate both true. Anyone needing other output must call that overload directly
            // with different flags.
            return ToString(true, true);
        }

        #region Service methods

        /// <summary>
        /// Virtual, so a derived type can supply the endpoint another way. The base getter only
        /// reads end_point and offers no setter.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            get { return end_point; }
        }

        /// <summary>
        /// Service property set by wrapper layer to mark
        /// message with proper ProtocolDescription
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            // There is no setter here; the value changes only when a derived type overwrites
            // protocolDescr.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Service property set by wrapper layer to mark
        /// message with proper ProtocolId
        /// </summary>
        public int ProtocolId
        {
            // Reads protId, which is 0 unless a derived type has assigned it.
            get { return protId; }
        }

        #endregion

        #region Abstract Properties

        /// <summary>
        /// The abstract properties from here on have no storage in this class. Each derived type
        /// decides how their values are kept, and any check for whether a field was set goes
        /// through the abstract Contains.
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

        /// <summary>
        /// The first of four KeyValueCollection properties, alongside Reasons, TreatmentParameters
        /// and UserData, that carry keyed collections rather than single values.
        /// </summary>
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
        /// NetworkCallID is a long but TransferredNetworkCallID is an int, so copying the first
        /// into the second needs an explicit narrowing cast.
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

        public abstract int ReferenceID { get; set; }

        /// <summary>
        /// RegistrationCode and ServerRole share the ServerRole type, so the compiler will not
        /// catch registrationCode and serverRole being swapped in Create's argument list.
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

        public abstract long ServerStartTime { get; set; }

        public abstract long EventSequenceNumber { get; set; }

        public abstract MediaType MediaType { get; set; }

        /// <summary>
        /// LocalCallType and PropagatedCallType reuse the CallType enum, so the same set of values
        /// applies to these two as to CallType.
        /// </summary>
        public abstract CallType LocalCallType { get; set; }

        public abstract CallType PropagatedCallType { get; set; }

        public abstract string SubscriptionID { get; set; }

        public abstract CallHistoryInfo CallHistory { get; set; }
        
        /// <summary>
        /// Time is the last argument of the full Create and the only argument of the short
        /// overload.
        /// </summary>
        public abstract TimeStamp Time { get; set; }

        #endregion

        #region Indexer

        /// <summary>
        /// Universal indexer available in every message.
        /// It can be used by client to get or set any field defined in the message.
        /// </summary>
        public abstract object this[string name] { get; set; }

        #endregion

        #region Abstract methods

        /// <summary>
        /// Universal approach to check whether attribute is set for the message
        /// </summary>
        public abstract bool Contains(string name);

        /// <summary>
        /// Produces string representation for the message
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);
        
        #endregion
    }
}
