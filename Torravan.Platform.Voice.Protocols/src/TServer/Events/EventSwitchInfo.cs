/*
 * Defines the abstract form of the EventSwitchInfo TServer message. Each instance carries a
 * constant name and id, a full set of abstract read-write attribute properties, string-keyed
 * access through an indexer and Contains, and protocol metadata. Each Create overload returns a
 * new EventSwitchInfoData, the derived type that holds the values behind every abstract member, so
 * callers deal only with this base type. Attributes are supplied through the many-argument Create,
 * through setters after Create() or Create(TimeStamp), or by name. The message name, id and
 * starting protocol description are the same for all instances, while the endpoint and protocol id
 * come from protected fields set by derived code.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// SerializableAttribute is not inherited, so this mark covers only this class;
    /// EventSwitchInfoData needs its own before a whole instance can be serialized by the runtime.
    /// </summary>
    [Serializable]
    public abstract class EventSwitchInfo : AbstractMessageBase, IMessage, TServerEvent
    {
        /// <summary> Name of [EventSwitchInfo] message </summary>
        public const string MessageName = "EventSwitchInfo";

        /// <summary> ID of [EventSwitchInfo] message </summary>
        public const int MessageId = 122;

        /// <summary>
        /// Internal, so only types in this assembly can derive from this base; other code creates
        /// instances solely through the Create overloads.
        /// </summary>
        internal EventSwitchInfo()
        {
        }

        /// <summary>
        /// Creates a instance of  <c>EventSwitchInfo</c>
        /// </summary>
        /// <returns>
        /// Instance of event
        /// </returns>
        public static EventSwitchInfo Create()
        {
            // Uses the data type's parameterless constructor, and attributes are filled later by
            // setter or indexer.
            return new EventSwitchInfoData();
        }


        /// <summary>
        /// Passes each attribute positionally and unchanged, in declaration order, to the
        /// EventSwitchInfoData constructor. Adjacent parameters of the same type, such as the DN
        /// strings or the trunk and node ints, can be swapped without a compile error, leaving
        /// values in the wrong properties.
        /// </summary>
        public static EventSwitchInfo Create(
            string accessNumber,
            int addressInfoStatus,
            AddressInfoType addressInfoType,
            AddressType addressType,
            string agentID,
            AgentWorkMode agentWorkMode,
            string aNI,
            string applicationName,
            int callID,
            CallInfoType callInfoType,
            int callState,
            CallType callType,
            EventMask capabilities,
            Cause cause,
            int clientID,
            string collectedDigits,
            ConnectionId connID,
            string customerID,
            string dNIS,
            int errorCode,
            string errorMessage,
            KeyValueCollection extensions,
            int fileHandle,
            ConnectionId firstTransferConnID,
            ForwardMode forwardMode,
            string homeLocation,
            int lastCollectedDigit,
            ConnectionId lastTransferConnID,
            string location,
            LocationInfoType locationInfoType,
            MakeCallType makeCallType,
            MonitorNextCallType monitorNextCallType,
            long networkCallID,
            NetworkCallState networkCallState,
            string networkDestDN,
            NetworkDestState networkDestState,
            int networkNodeID,
            string networkOrigDN,
            NetworkPartyRole networkPartyRole,
            string otherDN,
            DNRole otherDNRole,
            string otherQueue,
            int otherTrunk,
            string place,
            ConnectionId previousConnID,
            int privateMsgID,
            KeyValueCollection reasons,
            string remoteDN,
            ServerRole registrationCode,
            RouteType routeType,
            ServerRole serverRole,
            string serverVersion,
            string serverXCapabilities,
            int sessionID,
            string thirdPartyDN,
            DNRole thirdPartyDNRole,
            string thirdPartyQueue,
            int thirdPartyTrunk,
            string thisDN,
            DNRole thisDNRole,
            string thisQueue,
            int thisTrunk,
            int timeout,
            ConnectionId transferConnID,
            int transferredNetworkCallID,
            int transferredNetworkNodeID,
            KeyValueCollection treatmentParameters,
            TreatmentType treatmentType,
            KeyValueCollection userData,
            int userEvent,
            int xReferenceID,
            string callUuid,
            string newCallUuid,
            string originalCallUuid,
            string partyUuid,
            string refCallUuid,
            Reliability reliability,
            long serverStartTime,
            long eventSequenceNumber,
            MediaType mediaType, 
                CallType localCallType,
            CallType propagatedCallType, 
            string subscriptionID,
            CallHistoryInfo callHistory,
            TimeStamp time)
        {
            // The argument sequence matches the parameter list exactly, so any added, dropped or
            // reordered attribute needs matching edits to the parameters, this call and the data
            // constructor.
            return
                new EventSwitchInfoData(
                    accessNumber,
                    addressInfoStatus,
                    addressInfoType,
                    addressType,
                    agentID,
                    agentWorkMode,
                    aNI,
                    applicationName,
                    callID,
                    callInfoType,
                    callState,
                    callType,
                    capabilities,
                    cause,
                    clientID,
                    collectedDigits,
                    connID,
                    customerID,
                    dNIS,
                    errorCode,
                    errorMessage,
                    extensions,
                    fileHandle,
                    firstTransferConnID,
                    forwardMode,
                    homeLocation,
                    lastCollectedDigit,
                    lastTransferConnID,
                    location,
                    locationInfoType,
                    makeCallType,
                    monitorNextCallType,
                    networkCallID,
                    networkCallState,
                    networkDestDN,
                    networkDestState,
                    networkNodeID,
                    networkOrigDN,
                    networkPartyRole,
                    otherDN,
                    otherDNRole,
                    otherQueue,
                    otherTrunk,
                    place,
                    previousConnID,
                    privateMsgID,
                    reasons,
                    remoteDN,
                    registrationCode,
                    routeType,
                    serverRole,
                    serverVersion,
                    serverXCapabilities,
                    sessionID,
                    thirdPartyDN,
                    thirdPartyDNRole,
                    thirdPartyQueue,
                    thirdPartyTrunk,
                    thisDN,
                    thisDNRole,
                    thisQueue,
                    thisTrunk,
                    timeout,
                    transferConnID,
                    transferredNetworkCallID,
                    transferredNetworkNodeID,
                    treatmentParameters,
                    treatmentType,
                    userData,
                    userEvent,
                    xReferenceID,
                    callUuid,
                    newCallUuid,
                    originalCallUuid,
                    partyUuid,
                    refCallUuid,
                    reliability,
                    serverStartTime,
                    eventSequenceNumber, 
                    mediaType,
                    localCallType,
                    propagatedCallType, 
                    subscriptionID, 
                    callHistory, 
                    time);
        }

        /// <summary>
        /// Hands only the timestamp to the data type's one-argument constructor; every other
        /// attribute is set afterwards.
        /// </summary>
        public static EventSwitchInfo Create(TimeStamp time)
        {
            // Preferable to Create() when the event time is known up front and should be present
            // before other fields are filled.
            return new EventSwitchInfoData(time);
        }

        /// <summary>
		/// Gets the name of the message.
        /// </summary>
        /// <value>The name of the message.</value>
		public string Name
		{
            // Yields the MessageName constant, not the runtime type name, so any subclass instance
            // reports the same name.
            get { return MessageName; }
		}

        /// <summary>
		/// Gets the id of the message.
        /// </summary>
        /// <value>The id of the message.</value>
        public int Id
        {
            // Yields the MessageId constant; the id belongs to the class and takes no per-instance
            // storage.
            get { return MessageId; }
        }
        public override string ToString()
        {
            // Calls the two-flag overload with both flags true; the effect of hide and truncate is
            // up to the subclass.
            return ToString(true, true);
        }

         /// <summary>
         /// All attribute properties below are abstract with get and set, so storage and the value
         /// returned for an unset attribute live in the concrete data type.
         /// </summary>
         public abstract string AccessNumber
        {
            get;
            set;
        }


        /// <summary>
        /// This and the other int, long and enum attributes are value types, so reading one never
        /// gives null even when nothing was supplied; the data type picks what an unset one
        /// returns.
        /// </summary>
        public abstract int AddressInfoStatus
        {
            get;
            set;
        }


        public abstract AddressInfoType AddressInfoType
        {
            get;
            set;
        }


        public abstract AddressType AddressType
        {
            get;
            set;
        }


        public abstract string AgentID
        {
            get;
            set;
        }


        public abstract AgentWorkMode AgentWorkMode
        {
            get;
            set;
        }


        public abstract string ANI
        {
            get;
            set;
        }


        public abstract string ApplicationName
        {
            get;
            set;
        }


        public abstract int CallID
        {
            get;
            set;
        }


        public abstract CallInfoType CallInfoType
        {
            get;
            set;
        }


        public abstract int CallState
        {
            get;
            set;
        }


        public abstract CallType CallType
        {
            get;
            set;
        }


        public abstract EventMask Capabilities
        {
            get;
            set;
        }


        public abstract Cause Cause
        {
            get;
            set;
        }


        public abstract int ClientID
        {
            get;
            set;
        }


        public abstract string CollectedDigits
        {
            get;
            set;
        }


        /// <summary>
        /// ConnID and the four other ConnectionId properties share one type, so writing a
        /// connection into the wrong one of them is not caught at compile time.
        /// </summary>
        public abstract ConnectionId ConnID
        {
            get;
            set;
        }


        public abstract string CustomerID
        {
            get;
            set;
        }


        public abstract string DNIS
        {
            get;
            set;
        }


        public abstract int ErrorCode
        {
            get;
            set;
        }


        public abstract string ErrorMessage
        {
            get;
            set;
        }


        /// <summary>
        /// Extensions, Reasons, TreatmentParameters and UserData are KeyValueCollection references
        /// that may be null, so guard reads from them before iterating.
        /// </summary>
        public abstract KeyValueCollection Extensions
        {
            get;
            set;
        }


        public abstract int FileHandle
        {
            get;
            set;
        }


        public abstract ConnectionId FirstTransferConnID
        {
            get;
            set;
        }


        public abstract ForwardMode ForwardMode
        {
            get;
            set;
        }


        public abstract string HomeLocation
        {
            get;
            set;
        }


        public abstract int LastCollectedDigit
        {
            get;
            set;
        }


        public abstract ConnectionId LastTransferConnID
        {
            get;
            set;
        }


        public abstract string Location
        {
            get;
            set;
        }


        public abstract LocationInfoType LocationInfoType
        {
            get;
            set;
        }


        public abstract MakeCallType MakeCallType
        {
            get;
            set;
        }


        public abstract MonitorNextCallType MonitorNextCallType
        {
            get;
            set;
        }


        /// <summary>
        /// NetworkCallID is 64-bit while TransferredNetworkCallID is 32-bit, so moving a value
        /// between them needs an explicit cast that can truncate. For example, 3000000000 becomes
        /// -1294967296 when cast to int in an unchecked context.
        /// </summary>
        public abstract long NetworkCallID
        {
            get;
            set;
        }


        public abstract NetworkCallState NetworkCallState
        {
            get;
            set;
        }


        public abstract string NetworkDestDN
        {
            get;
            set;
        }


        public abstract NetworkDestState NetworkDestState
        {
            get;
            set;
        }


        public abstract int NetworkNodeID
        {
            get;
            set;
        }


        public abstract string NetworkOrigDN
        {
            get;
            set;
        }


        public abstract NetworkPartyRole NetworkPartyRole
        {
            get;
            set;
        }


        public abstract string OtherDN
        {
            get;
            set;
        }


        public abstract DNRole OtherDNRole
        {
            get;
            set;
        }


        public abstract string OtherQueue
        {
            get;
            set;
        }


        public abstract int OtherTrunk
        {
            get;
            set;
        }


        public abstract string Place
        {
            get;
            set;
        }


        public abstract ConnectionId PreviousConnID
        {
            get;
            set;
        }


        public abstract int PrivateMsgID
        {
            get;
            set;
        }


        public abstract KeyValueCollection Reasons
        {
            get;
            set;
        }


        public abstract string RemoteDN
        {
            get;
            set;
        }


        public abstract int ReferenceID
        {
            get;
            set;
        }


        public abstract ServerRole RegistrationCode
        {
            get;
            set;
        }


        public abstract RouteType RouteType
        {
            get;
            set;
        }


        public abstract ServerRole ServerRole
        {
            get;
            set;
        }


        public abstract string ServerVersion
        {
            get;
            set;
        }


        public abstract string ServerXCapabilities
        {
            get;
            set;
        }


        public abstract int SessionID
        {
            get;
            set;
        }


        public abstract string ThirdPartyDN
        {
            get;
            set;
        }


        public abstract DNRole ThirdPartyDNRole
        {
            get;
            set;
        }


        public abstract string ThirdPartyQueue
        {
            get;
            set;
        }


        public abstract int ThirdPartyTrunk
        {
            get;
            set;
        }


        /// <summary>
        /// ThisDN, OtherDN and ThirdPartyDN each come with their own role, queue and trunk
        /// properties, so a party is fully described only when all four are set.
        /// </summary>
        public abstract string ThisDN
        {
            get;
            set;
        }


        public abstract DNRole ThisDNRole
        {
            get;
            set;
        }


        public abstract string ThisQueue
        {
            get;
            set;
        }


        public abstract int ThisTrunk
        {
            get;
            set;
        }


        public abstract int Timeout
        {
            get;
            set;
        }


        public abstract ConnectionId TransferConnID
        {
            get;
            set;
        }


        public abstract int TransferredNetworkCallID
        {
            get;
            set;
        }


        public abstract int TransferredNetworkNodeID
        {
            get;
            set;
        }


        public abstract KeyValueCollection TreatmentParameters
        {
            get;
            set;
        }


        public abstract TreatmentType TreatmentType
        {
            get;
            set;
        }


        public abstract KeyValueCollection UserData
        {
            get;
            set;
        }


        public abstract int UserEvent
        {
            get;
            set;
        }


        public abstract int XReferenceID
        {
            get;
            set;
        }


        /// <summary>
        /// The UUID properties are plain strings with no format rule in this class; any validation
        /// is the data type's concern.
        /// </summary>
        public abstract string CallUuid
        {
            get;
            set;
        }


        public abstract string NewCallUuid
        {
            get;
            set;
        }


        public abstract string OriginalCallUuid
        {
            get;
            set;
        }


        public abstract string PartyUuid
        {
            get;
            set;
        }


        public abstract string RefCallUuid
        {
            get;
            set;
        }


        public abstract Reliability Reliability
        {
            get;
            set;
        }


        public abstract long ServerStartTime
        {
            get;
            set;
        }


        /// <summary>
        /// ServerStartTime and EventSequenceNumber are long, so a sequence number above
        /// int.MaxValue (2147483647) is held without overflow.
        /// </summary>
        public abstract long EventSequenceNumber
        {
            get;
            set;
        }


        public abstract MediaType MediaType
        {
            get;
            set;
        }


        /// <summary>
        /// LocalCallType and PropagatedCallType share the CallType enum with the CallType property,
        /// so the three compare directly.
        /// </summary>
        public abstract CallType LocalCallType
        {
            get;
            set;
        }


        public abstract CallType PropagatedCallType
        {
            get;
            set;
        }


        public abstract string SubscriptionID
        {
            get;
            set;
        }


        public abstract CallHistoryInfo CallHistory
        {
            get;
            set;
        }


        /// <summary>
        /// Can also be set at creation through Create(TimeStamp), after which the remaining
        /// attributes are filled one at a time.
        /// </summary>
        public abstract TimeStamp Time
        {
            get;
            set;
        }


        /// <summary>
        /// String-keyed access implemented by the data type. Results come back as object and need
        /// casting, and the data type decides what an unknown name does.
        /// </summary>
        public abstract object this[string name] { get; set; }
        /// <summary>
        /// Checking a name here before using the indexer keeps callers independent of how the
        /// indexer treats a missing name.
        /// </summary>
        public abstract bool Contains(string name);


        /// <summary>
        /// Called by the parameterless ToString with true, true; each subclass defines what the
        /// flags change in the text.
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);
		

        /// <summary>
        /// Protected and unassigned in this class, so the Endpoint getter yields null unless a
        /// derived class writes it.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// Stays 0 unless derived code assigns it, and ProtocolId returns it as is.
        /// </summary>
        protected int protId;

		/// <summary>
		/// Virtual, so derived classes may supply the endpoint from a source other than end_point.
		/// </summary>
		public virtual Endpoint Endpoint
		{
            get { return end_point; }
		}

        /// <summary>
        /// The initializer runs for each instance ahead of any constructor body, so every event
        /// begins with the description exposed by TServerProtocolFactory. Being protected, the
        /// field can be replaced by a subclass.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Getter only, so what it returns changes solely when derived code reassigns
		/// protocolDescr.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
            get { return protocolDescr; }
		}

        /// <summary>
        /// Returns protId unchanged; 0 indicates no derived class set it.
        /// </summary>
        public int ProtocolId
        {
            get { return protId; }
        }

    }

}
