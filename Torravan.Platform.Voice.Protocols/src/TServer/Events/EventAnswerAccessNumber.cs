/*
 * Defines the abstract form of the EventAnswerAccessNumber TServer message. Each instance has a
 * fixed name and numeric id, one abstract read-write property per message attribute, a by-name
 * indexer with Contains, and protocol bookkeeping. All three static Create overloads instantiate
 * EventAnswerAccessNumberData, which derives from this class and holds the storage behind every
 * abstract member, while callers see only the abstract type. Attribute values arrive through the
 * long Create overload, through individual setters after a shorter Create, or through the string
 * indexer. Name, Id and the initial protocol description are shared by every instance, while
 * Endpoint and ProtocolId read protected fields that a subclass fills in.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// Marks only this class, because SerializableAttribute is not inherited; the concrete data
    /// type needs its own mark before runtime serialization of a whole instance can succeed.
    /// </summary>
    [Serializable]
    public abstract class EventAnswerAccessNumber : AbstractMessageBase, IMessage, TServerEvent
    {
        /// <summary> Name of [EventAnswerAccessNumber] message </summary>
        public const string MessageName = "EventAnswerAccessNumber";

        /// <summary> ID of [EventAnswerAccessNumber] message </summary>
        public const int MessageId = 125;

        /// <summary>
        /// Internal, so code outside this assembly cannot derive new variants of this event;
        /// outside callers obtain instances through the Create factories, which fix the concrete
        /// type.
        /// </summary>
        internal EventAnswerAccessNumber()
        {
        }

        /// <summary>
        /// Creates a instance of  <c>EventAnswerAccessNumber</c>
        /// </summary>
        /// <returns>
        /// Instance of event
        /// </returns>
        public static EventAnswerAccessNumber Create()
        {
            // Returns a data object built by its parameterless constructor; the caller then fills
            // attributes through the setters or the indexer.
            return new EventAnswerAccessNumberData();
        }


        /// <summary>
        /// Takes every message attribute as a positional argument and forwards each one unchanged,
        /// in the same order, to the data type's constructor. Many neighbouring parameters share a
        /// type: thisDN, otherDN and thirdPartyDN are all strings, and the trunk and node ids are
        /// all ints. Swapping two of them here or at a call site still compiles and silently stores
        /// values in the wrong properties.
        /// </summary>
        public static EventAnswerAccessNumber Create(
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
            // This argument list mirrors the parameter list above one for one, so adding, removing
            // or reordering an attribute means changing the parameters, this call and the data
            // constructor together.
            return
                new EventAnswerAccessNumberData(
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
        /// Builds an event from a timestamp alone by passing it to the data type's single-argument
        /// constructor; the other attributes are set afterwards.
        /// </summary>
        public static EventAnswerAccessNumber Create(TimeStamp time)
        {
            // Chosen over Create() when the caller already has the event time and wants it in
            // place before any other attribute is set.
            return new EventAnswerAccessNumberData(time);
        }

        /// <summary>
		/// Gets the name of the message.
        /// </summary>
        /// <value>The name of the message.</value>
		public string Name
		{
            // Returns the MessageName constant rather than the runtime type name, so every
            // instance reports the same name whatever subclass backs it.
            get { return MessageName; }
		}

        /// <summary>
		/// Gets the id of the message.
        /// </summary>
        /// <value>The id of the message.</value>
        public int Id
        {
            // Returns the MessageId constant, so the id is fixed per class and needs no
            // per-instance storage.
            get { return MessageId; }
        }
        public override string ToString()
        {
            // Both flags are passed as true; what hide and truncate change is defined by the
            // subclass's implementation of the two-flag overload.
            return ToString(true, true);
        }

         /// <summary>
         /// Every attribute property below is abstract with both accessors, so this class holds
         /// none of their values; the concrete data type stores them and decides what a read of an
         /// unset attribute returns.
         /// </summary>
         public abstract string AccessNumber
        {
            get;
            set;
        }


        /// <summary>
        /// Int, long and enum attributes such as this one are value types, so a read never yields
        /// null even when the attribute was never supplied; the value returned for an unset one
        /// comes from the data type.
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
        /// ConnID, FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID all
        /// share the ConnectionId type, so assigning a connection to the wrong one of them compiles
        /// without warning.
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
        /// Extensions, Reasons, TreatmentParameters and UserData are KeyValueCollection references,
        /// which the language lets be null, so check before enumerating a value read from them.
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
        /// NetworkCallID is a long while TransferredNetworkCallID is an int, so copying between
        /// them needs an explicit narrowing cast that can lose high bits. For example, 3000000000
        /// cast to int in an unchecked context becomes -1294967296.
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
        /// ThisDN, OtherDN and ThirdPartyDN each have separate role, queue and trunk properties, so
        /// describing one party fully means setting each of its four properties.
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
        /// The UUID attributes are plain strings, and this class places no format rule on them; any
        /// checking belongs to the data type.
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
        /// ServerStartTime and EventSequenceNumber are 64-bit, so a sequence count past
        /// int.MaxValue (2147483647) still fits without wrapping.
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
        /// LocalCallType and PropagatedCallType reuse the enum of the CallType property, so the
        /// three can be compared directly with no conversion.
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
        /// Can also be supplied up front through Create(TimeStamp), the shortest route to an event
        /// whose other attributes are then set one by one.
        /// </summary>
        public abstract TimeStamp Time
        {
            get;
            set;
        }


        /// <summary>
        /// A by-name counterpart to the typed properties, implemented by the data type. Its object
        /// type means callers cast results, and the data type decides what happens on get or set of
        /// an unknown name.
        /// </summary>
        public abstract object this[string name] { get; set; }
        /// <summary>
        /// Lets a caller test a name before using the indexer, so the caller does not depend on how
        /// the indexer treats an absent name.
        /// </summary>
        public abstract bool Contains(string name);


        /// <summary>
        /// The formatter that the parameterless ToString calls with true, true; subclasses decide
        /// what each flag alters in the output.
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);
		

        /// <summary>
        /// Protected and never assigned in this class, so Endpoint returns null until a derived
        /// class stores a value.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// Defaults to 0 and is not written here; ProtocolId reports whatever a derived class
        /// assigns.
        /// </summary>
        protected int protId;

		/// <summary>
		/// Virtual, so a subclass may report an endpoint taken from somewhere other than end_point.
		/// </summary>
		public virtual Endpoint Endpoint
		{
            get { return end_point; }
		}

        /// <summary>
        /// The field initializer runs for each new instance before any constructor body, so every
        /// event starts out holding the description exposed by TServerProtocolFactory. Since the
        /// field is protected, a subclass may replace it.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		/// <summary>
		/// A getter with no setter, so only derived code writing protocolDescr changes what it
		/// returns.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
            get { return protocolDescr; }
		}

        /// <summary>
        /// Exposes protId directly; a value of 0 means no derived class has assigned one.
        /// </summary>
        public int ProtocolId
        {
            get { return protId; }
        }

    }

}
