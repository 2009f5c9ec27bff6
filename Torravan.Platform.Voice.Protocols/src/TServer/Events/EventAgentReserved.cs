/*
 * Defines the abstract form of the EventAgentReserved T-Server event. Each payload field is an
 * abstract read/write property whose storage lives in a derived type. Because the constructor is
 * internal, code outside this assembly gets instances only through the static Create overloads,
 * and each of them returns an EventAgentReservedData. Callers then read or write fields through
 * the typed properties, or by name through the indexer and Contains. Message identity, protocol
 * description, endpoint and protocol id are served from constants and protected fields, and the
 * parameterless ToString delegates to the two-flag overload.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{ 
	/// <summary>
	/// SerializableAttribute is not inherited, so the derived data type must carry its own
	/// attribute for its instances, and these protected fields, to be serialized.
	/// </summary>
	[Serializable]
	public abstract class EventAgentReserved : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// Being const, this string and MessageId are copied into every calling assembly at compile
		/// time, so changing either means rebuilding those callers too.
		/// </summary>
		public const string MessageName = "EventAgentReserved";
		/// <summary>
		/// Returned unchanged by Id on every instance, whatever the runtime subtype.
		/// </summary>
		public const int MessageId = 128;

		/// <summary>
		/// Like every payload property below, this is abstract: the derived data type decides
		/// storage, default value and any checks on set.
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
		/// Extensions, Reasons, TreatmentParameters and UserData are all reference-typed
		/// KeyValueCollection values, so null is a possible value unless the derived type prevents
		/// it.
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
		/// This is Int64, while TransferredNetworkCallID further down is Int32, so moving a value
		/// from here into that field needs an explicit narrowing cast.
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
		/// Typed as ServerRole, the same enum as the ServerRole property, so the compiler will not
		/// catch the two being swapped in the long Create overload.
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
		/// Int32 rather than the Int64 of NetworkCallID; a cast like (int)networkCallID keeps only
		/// the low 32 bits.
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
		/// These five identifiers are all String and sit side by side in the full Create signature,
		/// so a swapped argument compiles without warning.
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
		/// ServerStartTime and EventSequenceNumber are adjacent Int64 parameters in Create, with
		/// the same swap risk as the string identifiers.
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
		/// CallType, LocalCallType and PropagatedCallType share one enum type, so they are only
		/// told apart by argument position.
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
		/// The only field that the single-argument Create sets explicitly.
		/// </summary>
		public abstract TimeStamp Time
		{ 	
			get;set;
		}

		/// <summary>
		/// Name-based access to fields; because it is abstract, which names are accepted and what
		/// an unknown name does are decided by the derived type.
		/// </summary>
		public abstract object this[string name]
		{ 	
			get;set;
		}

		/// <summary>
		/// Lets callers test a name before going through the indexer; the matching rules belong to
		/// the derived type.
		/// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		/// The parameterless ToString calls this with both flags true, so the default text form is
		/// the one produced with hide and truncate on.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// Always returns the MessageName constant, so every instance reports the same name
		/// regardless of its contents.
		/// </summary>
		public string Name
		{ 
			 get
			 { 
					return MessageName; 
			 } 
		}

		/// <summary>
		/// Always yields MessageId, 128, for every instance.
		/// </summary>
		public int Id
		{ 
			 get
			 { 
					return MessageId; 
			 } 
		}
        
		/// <summary>
		/// Internal, so only types in this assembly can derive, which keeps EventAgentReservedData
		/// the one implementation that the Create overloads hand out.
		/// </summary>
		internal EventAgentReserved()
		{
		}

		/// <summary>
		/// Returns a data instance built by its parameterless constructor, with fields left at
		/// whatever defaults that type sets.
		/// </summary>
		public static EventAgentReserved Create()
		{
			return new EventAgentReservedData();
		}

		/// <summary>
		/// Every payload property has a parameter here, in the same order as the property
		/// declarations, ending with time.
		/// </summary>
		public static EventAgentReserved Create( String accessNumber, Int32 addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, String agentID, AgentWorkMode agentWorkMode,  String aNI, String applicationName, Int32 callID, CallInfoType callInfoType, Int32 callState, CallType callType, EventMask capabilities, Cause cause, Int32 clientID,  String collectedDigits, ConnectionId connID,  String customerID, String dNIS, Int32 errorCode, String errorMessage, KeyValueCollection extensions, Int32 fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode,  String homeLocation, Int32 lastCollectedDigit, ConnectionId lastTransferConnID, String location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, Int64 networkCallID, NetworkCallState networkCallState,  String networkDestDN, NetworkDestState networkDestState, Int32 networkNodeID,  String networkOrigDN, NetworkPartyRole networkPartyRole, String otherDN, DNRole otherDNRole, String otherQueue, Int32 otherTrunk, String place, ConnectionId previousConnID, Int32 privateMsgID, KeyValueCollection reasons, String remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, String serverVersion, String serverXCapabilities, Int32 sessionID, String thirdPartyDN, DNRole thirdPartyDNRole, String thirdPartyQueue, Int32 thirdPartyTrunk, String thisDN, DNRole thisDNRole, String thisQueue, Int32 thisTrunk, Int32 timeout, ConnectionId transferConnID, Int32 transferredNetworkCallID, Int32 transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, Int32 userEvent, Int32 xReferenceID, String callUuid,  String newCallUuid,  String originalCallUuid,  String partyUuid,  String refCallUuid, Reliability reliability, Int64 serverStartTime, Int64 eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, String subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// The arguments are passed positionally in the same order the constructor expects;
			// adding or reordering a field means editing this call and the signature together.
			return new EventAgentReservedData( accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID,  collectedDigits, connID,  customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}

		/// <summary>
		/// Creates an instance stamped with the given time, leaving the other fields to the data
		/// type's defaults.
		/// </summary>
		public static EventAgentReserved Create(TimeStamp time)
		{
			return new EventAgentReservedData(time);
		}

		/// <summary>
		/// Overrides object.ToString so logging or string interpolation of the event goes through
		/// ToString(true, true).
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}

		/// <summary>
		/// Never assigned in this class, so it stays null until a derived type sets it.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.Endpoint end_point;

		/// <summary>
		/// Virtual, so a derived type may override it; by default it returns end_point as is.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			get { return end_point; }
		}

		/// <summary>
		/// The initializer runs for each new instance before any constructor body, so every event
		/// starts out pointing at the same shared TServerProtocolFactory description.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		}

		/// <summary>
		/// Not assigned here either, so ProtocolId reads 0 until a derived type sets it.
		/// </summary>
		protected int protId;

		public int ProtocolId
		{
			get { return protId; }
		}
	}
}
