/*
 * Declares EventReqGetAccessNumberCanceled as an abstract message whose payload fields are
 * abstract read/write properties. The internal constructor means callers outside this assembly
 * obtain instances only through the static Create overloads, which always construct
 * EventReqGetAccessNumberCanceledData. Once created, the event is filled or read through its typed
 * properties or through the string indexer paired with Contains. Name and Id report fixed
 * constants, while ProtocolDescription, Endpoint and ProtocolId read protected fields that start
 * from the field initializers and are set, if at all, by the derived type.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{ 
	/// <summary>
	/// This attribute does not pass down to subclasses; the data type needs its own for its
	/// instances to be serializable.
	/// </summary>
	[Serializable]
	public abstract class EventReqGetAccessNumberCanceled : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// A const, so its value is embedded in every compiled caller; a change only takes effect
		/// in callers rebuilt against it.
		/// </summary>
		public const string MessageName = "EventReqGetAccessNumberCanceled";
		/// <summary>
		/// Differs from the EventAgentReserved value, and Id returns it for every instance of this
		/// type.
		/// </summary>
		public const int MessageId = 126;

		/// <summary>
		/// Abstract like every payload property in this class; what is stored, what a fresh
		/// instance holds and any validation on set belong to the derived data type.
		/// </summary>
		public abstract String AccessNumber
		{ 	
			get;set;
		}

		public abstract Int32 AddressInfoStatus
		{ 	
			get;set;
		}

		public abstract AddressInfoType AddressInfoType
		{ 	
			get;set;
		}

		public abstract AddressType AddressType
		{ 	
			get;set;
		}

		public abstract String AgentID
		{ 	
			get;set;
		}

		public abstract AgentWorkMode AgentWorkMode
		{ 	
			get;set;
		}

		public abstract String ANI
		{ 	
			get;set;
		}

		public abstract String ApplicationName
		{ 	
			get;set;
		}

		public abstract Int32 CallID
		{ 	
			get;set;
		}

		public abstract CallInfoType CallInfoType
		{ 	
			get;set;
		}

		public abstract Int32 CallState
		{ 	
			get;set;
		}

		public abstract CallType CallType
		{ 	
			get;set;
		}

		public abstract EventMask Capabilities
		{ 	
			get;set;
		}

		public abstract Cause Cause
		{ 	
			get;set;
		}

		public abstract Int32 ClientID
		{ 	
			get;set;
		}

		public abstract String CollectedDigits
		{ 	
			get;set;
		}

		public abstract ConnectionId ConnID
		{ 	
			get;set;
		}

		public abstract String CustomerID
		{ 	
			get;set;
		}

		public abstract String DNIS
		{ 	
			get;set;
		}

		public abstract Int32 ErrorCode
		{ 	
			get;set;
		}

		public abstract String ErrorMessage
		{ 	
			get;set;
		}

		/// <summary>
		/// One of four KeyValueCollection properties, with Reasons, TreatmentParameters and
		/// UserData; being a reference type, it can hold null unless the data type rules that out.
		/// </summary>
		public abstract KeyValueCollection Extensions
		{ 	
			get;set;
		}

		public abstract Int32 FileHandle
		{ 	
			get;set;
		}

		public abstract ConnectionId FirstTransferConnID
		{ 	
			get;set;
		}

		public abstract ForwardMode ForwardMode
		{ 	
			get;set;
		}

		public abstract String HomeLocation
		{ 	
			get;set;
		}

		public abstract Int32 LastCollectedDigit
		{ 	
			get;set;
		}

		public abstract ConnectionId LastTransferConnID
		{ 	
			get;set;
		}

		public abstract String Location
		{ 	
			get;set;
		}

		public abstract LocationInfoType LocationInfoType
		{ 	
			get;set;
		}

		public abstract MakeCallType MakeCallType
		{ 	
			get;set;
		}

		public abstract MonitorNextCallType MonitorNextCallType
		{ 	
			get;set;
		}

		/// <summary>
		/// Declared Int64, whereas TransferredNetworkCallID is Int32, so copying between the two
		/// requires an explicit cast that narrows the value.
		/// </summary>
		public abstract Int64 NetworkCallID
		{ 	
			get;set;
		}

		public abstract NetworkCallState NetworkCallState
		{ 	
			get;set;
		}

		public abstract String NetworkDestDN
		{ 	
			get;set;
		}

		public abstract NetworkDestState NetworkDestState
		{ 	
			get;set;
		}

		public abstract Int32 NetworkNodeID
		{ 	
			get;set;
		}

		public abstract String NetworkOrigDN
		{ 	
			get;set;
		}

		public abstract NetworkPartyRole NetworkPartyRole
		{ 	
			get;set;
		}

		public abstract String OtherDN
		{ 	
			get;set;
		}

		public abstract DNRole OtherDNRole
		{ 	
			get;set;
		}

		public abstract String OtherQueue
		{ 	
			get;set;
		}

		public abstract Int32 OtherTrunk
		{ 	
			get;set;
		}

		public abstract String Place
		{ 	
			get;set;
		}

		public abstract ConnectionId PreviousConnID
		{ 	
			get;set;
		}

		public abstract Int32 PrivateMsgID
		{ 	
			get;set;
		}

		public abstract KeyValueCollection Reasons
		{ 	
			get;set;
		}

		public abstract String RemoteDN
		{ 	
			get;set;
		}

		public abstract Int32 ReferenceID
		{ 	
			get;set;
		}

		/// <summary>
		/// Shares the ServerRole enum type with the ServerRole property, so mixing the two up in
		/// the full Create call is not a compile error.
		/// </summary>
		public abstract ServerRole RegistrationCode
		{ 	
			get;set;
		}

		public abstract RouteType RouteType
		{ 	
			get;set;
		}

		public abstract ServerRole ServerRole
		{ 	
			get;set;
		}

		public abstract String ServerVersion
		{ 	
			get;set;
		}

		public abstract String ServerXCapabilities
		{ 	
			get;set;
		}

		public abstract Int32 SessionID
		{ 	
			get;set;
		}

		public abstract String ThirdPartyDN
		{ 	
			get;set;
		}

		public abstract DNRole ThirdPartyDNRole
		{ 	
			get;set;
		}

		public abstract String ThirdPartyQueue
		{ 	
			get;set;
		}

		public abstract Int32 ThirdPartyTrunk
		{ 	
			get;set;
		}

		public abstract String ThisDN
		{ 	
			get;set;
		}

		public abstract DNRole ThisDNRole
		{ 	
			get;set;
		}

		public abstract String ThisQueue
		{ 	
			get;set;
		}

		public abstract Int32 ThisTrunk
		{ 	
			get;set;
		}

		public abstract Int32 Timeout
		{ 	
			get;set;
		}

		public abstract ConnectionId TransferConnID
		{ 	
			get;set;
		}

		/// <summary>
		/// A 32-bit field; for example, passing a 64-bit network call id here through (int)
		/// discards its high 32 bits.
		/// </summary>
		public abstract Int32 TransferredNetworkCallID
		{ 	
			get;set;
		}

		public abstract Int32 TransferredNetworkNodeID
		{ 	
			get;set;
		}

		public abstract KeyValueCollection TreatmentParameters
		{ 	
			get;set;
		}

		public abstract TreatmentType TreatmentType
		{ 	
			get;set;
		}

		public abstract KeyValueCollection UserData
		{ 	
			get;set;
		}

		public abstract Int32 UserEvent
		{ 	
			get;set;
		}

		public abstract Int32 XReferenceID
		{ 	
			get;set;
		}


		/// <summary>
		/// CallUuid through RefCallUuid are five consecutive String parameters in Create, so their
		/// order must be kept by hand.
		/// </summary>
		public abstract String CallUuid
		{ 	
			get;set;
		}

		public abstract String NewCallUuid
		{ 	
			get;set;
		}

		public abstract String OriginalCallUuid
		{ 	
			get;set;
		}

		public abstract String PartyUuid
		{ 	
			get;set;
		}

		public abstract String RefCallUuid
		{ 	
			get;set;
		}

		public abstract Reliability Reliability
		{ 	
			get;set;
		}

		/// <summary>
		/// Adjacent to EventSequenceNumber, and both are Int64, so swapping them in Create compiles
		/// silently.
		/// </summary>
		public abstract Int64 ServerStartTime
		{ 	
			get;set;
		}

		public abstract Int64 EventSequenceNumber
		{ 	
			get;set;
		}

		public abstract MediaType MediaType
		{ 	
			get;set;
		}

		/// <summary>
		/// Three properties use CallType, so their position in Create is the only thing telling
		/// them apart.
		/// </summary>
		public abstract CallType LocalCallType
		{ 	
			get;set;
		}

		public abstract CallType PropagatedCallType
		{ 	
			get;set;
		}

		public abstract String SubscriptionID
		{ 	
			get;set;
		}

		public abstract CallHistoryInfo CallHistory
		{ 	
			get;set;
		}

		/// <summary>
		/// The single field that Create(TimeStamp) explicitly fills.
		/// </summary>
		public abstract TimeStamp Time
		{ 	
			get;set;
		}

		/// <summary>
		/// Reads and writes fields by string name; being abstract, which names it accepts and how
		/// it handles a missing one are left to the data type.
		/// </summary>
		public abstract object this[string name]
		{ 	
			get;set;
		}

		/// <summary>
		/// Pairs with the indexer, so a caller can check a name first; the comparison rules are
		/// defined by the derived type.
		/// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		/// ToString() passes true for both hide and truncate, so this overload is the only way to
		/// get text with either flag off.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// Returns MessageName on every instance, independent of any field value.
		/// </summary>
		public string Name
		{ 
			 get
			 { 
					return MessageName; 
			 } 
		}

		/// <summary>
		/// Returns MessageId, 126, on every instance.
		/// </summary>
		public int Id
		{ 
			 get
			 { 
					return MessageId; 
			 } 
		}
        
		/// <summary>
		/// Internal, which keeps subclassing inside this assembly and makes the Create overloads
		/// the public way to obtain an instance.
		/// </summary>
		internal EventReqGetAccessNumberCanceled()
		{
		}

		/// <summary>
		/// Produces a data instance whose fields hold only what its parameterless constructor sets.
		/// </summary>
		public static EventReqGetAccessNumberCanceled Create()
		{
			return new EventReqGetAccessNumberCanceledData();
		}

		/// <summary>
		/// Takes one parameter per payload property, listed in declaration order with time last;
		/// many neighbouring parameters share a type.
		/// </summary>
		public static EventReqGetAccessNumberCanceled Create( String accessNumber, Int32 addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, String agentID, AgentWorkMode agentWorkMode,  String aNI, String applicationName, Int32 callID, CallInfoType callInfoType, Int32 callState, CallType callType, EventMask capabilities, Cause cause, Int32 clientID,  String collectedDigits, ConnectionId connID,  String customerID, String dNIS, Int32 errorCode, String errorMessage, KeyValueCollection extensions, Int32 fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode,  String homeLocation, Int32 lastCollectedDigit, ConnectionId lastTransferConnID, String location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, Int64 networkCallID, NetworkCallState networkCallState,  String networkDestDN, NetworkDestState networkDestState, Int32 networkNodeID,  String networkOrigDN, NetworkPartyRole networkPartyRole, String otherDN, DNRole otherDNRole, String otherQueue, Int32 otherTrunk, String place, ConnectionId previousConnID, Int32 privateMsgID, KeyValueCollection reasons, String remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, String serverVersion, String serverXCapabilities, Int32 sessionID, String thirdPartyDN, DNRole thirdPartyDNRole, String thirdPartyQueue, Int32 thirdPartyTrunk, String thisDN, DNRole thisDNRole, String thisQueue, Int32 thisTrunk, Int32 timeout, ConnectionId transferConnID, Int32 transferredNetworkCallID, Int32 transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, Int32 userEvent, Int32 xReferenceID, String callUuid,  String newCallUuid,  String originalCallUuid,  String partyUuid,  String refCallUuid, Reliability reliability, Int64 serverStartTime, Int64 eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, String subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Forwards every argument positionally, so the order here has to match the data type's
			// constructor exactly; adding a field means updating both places.
			return new EventReqGetAccessNumberCanceledData( accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID,  collectedDigits, connID,  customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}

		/// <summary>
		/// Builds an instance carrying just the given time, with every other field at the data
		/// type's defaults.
		/// </summary>
		public static EventReqGetAccessNumberCanceled Create(TimeStamp time)
		{
			return new EventReqGetAccessNumberCanceledData(time);
		}

		/// <summary>
		/// Makes implicit string conversion of the event use the hide and truncate settings, both
		/// true.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}

		/// <summary>
		/// This class never writes it, so it remains null unless the derived type assigns it.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.Endpoint end_point;

		/// <summary>
		/// Virtual; unless a derived type overrides it, it returns the protected end_point field
		/// directly.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get { return end_point; }
		}

		/// <summary>
		/// Initialized per instance before the constructor body runs, so each event starts with the
		/// shared TServerProtocolFactory description reference.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		}

		/// <summary>
		/// Left at 0 by this class; ProtocolId reports 0 until a derived type assigns a value.
		/// </summary>
		protected int protId;

		public int ProtocolId
		{
			get { return protId; }
		}
	}
}
