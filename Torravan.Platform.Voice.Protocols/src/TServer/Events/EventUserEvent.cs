/*
 * Defines the abstract shape of the EventUserEvent TServer event message. It has the same property
 * set and members as EventLinkConnected, plus one extra property, XRouteType. The static Create
 * overloads construct an EventUserEventData, either with no arguments, with one argument per
 * settable field ending in xRouteType, or with only Time. Name and Id come from compile-time
 * constants. Endpoint, ProtocolDescription and ProtocolId read protected fields that only derived
 * code can change. The parameterless ToString and the indexer with Contains delegate formatting
 * and name lookup to the derived type.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using System;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// The attribute does not carry over to subclasses; EventUserEventData must be marked itself to
    /// serialize, and the base fields here are then serialized with it.
    /// </summary>
    [Serializable]
    public abstract class EventUserEvent :
        Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, Torravan.Platform.Commons.Protocols.IMessage, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, Torravan.Platform.Voice.Protocols.TServer.TServerEvent
    {
        /// <summary>
        /// Const values are baked into callers when they compile, so renaming this message or
        /// renumbering it requires rebuilding every dependent assembly.
        /// </summary>
        public const string MessageName = "EventUserEvent";
        /// <summary>
        /// Id returns this value, 96, for every instance; it is distinct from the 95 that
        /// EventLinkConnected uses.
        /// </summary>
        public const int MessageId = 96;
        /// <summary>
        /// No code in this class writes the field, so the Endpoint getter returns null until a
        /// subclass assigns it or overrides the getter.
        /// </summary>
        protected Torravan.Platform.Commons.Protocols.Endpoint end_point;
        
        /// <summary>
        /// A concrete subclass must implement each abstract property below; the full Create
        /// overload lists its parameters in this order, from accessNumber through time, then
        /// xRouteType.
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
 
        /// <summary>
        /// CallState is a plain int here, while CallType and the other call attributes use their
        /// own enum types, so nothing at compile time limits the values it can hold.
        /// </summary>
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
        /// The full Create overload has no parameter for ReferenceID, so this value must be set
        /// through the setter after the event exists.
        /// </summary>
        public abstract int ReferenceID { get; set; }
 
        /// <summary>
        /// Both RegistrationCode and ServerRole are typed ServerRole, so swapping registrationCode
        /// and serverRole in a Create call still compiles.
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
 
        public abstract CallType LocalCallType { get; set; }
 
        public abstract CallType PropagatedCallType { get; set; }
 
        public abstract string SubscriptionID { get; set; }
 
        public abstract CallHistoryInfo CallHistory { get; set; }
 
        /// <summary>
        /// Time is the only value the single-argument Create overload takes.
        /// </summary>
        public abstract TimeStamp Time { get; set; }
 
        /// <summary>
        /// Declared after Time and passed last to the full Create overload; it is the one property
        /// this event adds beyond the set EventLinkConnected declares.
        /// </summary>
        public abstract XRouteType XRouteType { get; set; }
 
        /// <summary>
        /// Name-based get and set typed as object, so callers cast the result. The accepted names,
        /// and what Contains returns, are defined by the implementing subclass.
        /// </summary>
        public abstract object this[string name]{get; set;}
 
        public abstract bool Contains(string name);
 
        /// <summary>
        /// The parameterless ToString calls this with hide and truncate both true; pass other flag
        /// values here to get a different rendering.
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);
 
        /// <summary>
        /// Evaluated once per instance during construction; each event keeps the factory's
        /// protocolDescription as it stood then, even if the static field changes afterwards.
        /// </summary>
        protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
 
        /// <summary>
        /// Stays 0 unless derived code assigns it, and ProtocolId returns it as is.
        /// </summary>
        protected int protId;

        /// <summary>
        /// Internal, so subclassing is confined to this assembly and external code gets instances
        /// only from the Create overloads.
        /// </summary>
        internal EventUserEvent()
        {
        }

        /// <summary>
        /// Builds an EventUserEventData through its parameterless constructor; initial property
        /// values come from that type, not from this class.
        /// </summary>
        public static EventUserEvent Create()
        {
            return
                new EventUserEventData();
        }

        /// <summary>
        /// Passes each argument by position to the EventUserEventData constructor. Adjacent
        /// parameters of one type are easy to swap without a compile error:
        /// transferredNetworkCallID with transferredNetworkNodeID, the five Uuid strings,
        /// serverStartTime with eventSequenceNumber, localCallType with propagatedCallType.
        /// xRouteType comes after time, at the end.
        /// </summary>
        public static EventUserEvent Create(string accessNumber, int addressInfoStatus, Torravan.Platform.Voice.Protocols.TServer.AddressInfoType addressInfoType, Torravan.Platform.Voice.Protocols.TServer.AddressType addressType, string agentID, Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, Torravan.Platform.Voice.Protocols.TServer.CallInfoType callInfoType, int callState, Torravan.Platform.Voice.Protocols.TServer.CallType callType, Torravan.Platform.Voice.Protocols.TServer.EventMask capabilities, Torravan.Platform.Voice.Protocols.TServer.Cause cause, int clientID, string collectedDigits, Torravan.Platform.Voice.Protocols.TServer.ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, int fileHandle, Torravan.Platform.Voice.Protocols.TServer.ConnectionId firstTransferConnID, Torravan.Platform.Voice.Protocols.TServer.ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, Torravan.Platform.Voice.Protocols.TServer.ConnectionId lastTransferConnID, string location, Torravan.Platform.Voice.Protocols.TServer.LocationInfoType locationInfoType, Torravan.Platform.Voice.Protocols.TServer.MakeCallType makeCallType, Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType monitorNextCallType, long networkCallID, Torravan.Platform.Voice.Protocols.TServer.NetworkCallState networkCallState, string networkDestDN, Torravan.Platform.Voice.Protocols.TServer.NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole networkPartyRole, string otherDN, Torravan.Platform.Voice.Protocols.TServer.DNRole otherDNRole, string otherQueue, int otherTrunk, string place, Torravan.Platform.Voice.Protocols.TServer.ConnectionId previousConnID, int privateMsgID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, string remoteDN, Torravan.Platform.Voice.Protocols.TServer.ServerRole registrationCode, Torravan.Platform.Voice.Protocols.TServer.RouteType routeType, Torravan.Platform.Voice.Protocols.TServer.ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, Torravan.Platform.Voice.Protocols.TServer.DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, Torravan.Platform.Voice.Protocols.TServer.DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, Torravan.Platform.Voice.Protocols.TServer.ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters, Torravan.Platform.Voice.Protocols.TServer.TreatmentType treatmentType, Torravan.Platform.Commons.Collections.KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Torravan.Platform.Voice.Protocols.TServer.Reliability reliability, long serverStartTime, long eventSequenceNumber, Torravan.Platform.Voice.Protocols.TServer.MediaType mediaType, Torravan.Platform.Voice.Protocols.TServer.CallType localCallType, Torravan.Platform.Voice.Protocols.TServer.CallType propagatedCallType, string subscriptionID, Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo callHistory, Torravan.Platform.Voice.Protocols.TServer.TimeStamp time, Torravan.Platform.Voice.Protocols.TServer.XRouteType xRouteType)
        {
            // The forwarded list must match the parameter list one-for-one; a new property needs a
            // matching slot here, in the signature and in the constructor.
            return new EventUserEventData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time, xRouteType);
        }

        /// <summary>
        /// Only Time is given; the remaining properties take whatever EventUserEventData's
        /// single-argument constructor assigns.
        /// </summary>
        public static EventUserEvent Create(Torravan.Platform.Voice.Protocols.TServer.TimeStamp time)
        {
            return new EventUserEventData(time);
        }

        /// <summary>
        /// Returns the constant "EventUserEvent" regardless of instance state.
        /// </summary>
        public string Name
        {
            get { return MessageName; }
        }

        /// <summary>
        /// Returns the constant 96 regardless of instance state.
        /// </summary>
        public int Id
        {
            get { return MessageId; }
        }

        public override string ToString()
        {
            // The default rendering, also used by string interpolation, is the derived type's
            // output for hide and truncate both true.
            return ToString(true, true);
        }

        /// <summary>
        /// This is the one virtual accessor in the class, so a subclass may compute the endpoint
        /// instead of storing it in end_point.
        /// </summary>
        public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
        {
            get { return end_point; }
        }

        /// <summary>
        /// Gives back the reference stored in protocolDescr at construction, not a new lookup on
        /// TServerProtocolFactory.
        /// </summary>
        public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
        {
            get
            {
                return protocolDescr;
            }
        }

        /// <summary>
        /// A direct read of protId, which is 0 unless a subclass has set it.
        /// </summary>
        public int ProtocolId
        {
            get { return protId; }
        }
    }
}
