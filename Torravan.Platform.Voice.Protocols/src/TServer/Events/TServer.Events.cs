/*
 * Defines two abstract TServer event messages, EventPartyAdded (message id 69) and
 * EventPartyDeleted (message id 70). Both expose the same wide set of call, party, DN, network and
 * UUID fields as abstract get/set properties, plus a name-keyed indexer and Contains. The static
 * Create overloads are the only public way to get an instance, and they return the concrete
 * EventPartyAddedData or EventPartyDeletedData subclass. Each base class fixes its Name and Id
 * from constants and holds protected endpoint, protocol description and protocol id fields, which
 * subclasses fill in and the read-only properties return. The two classes are structurally
 * identical apart from their names and ids, so a change to one usually needs the same change in
 * the other.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	///This TEvent is generated when a party is added to an existing voice call.
	///</summary>
	[Serializable]
	public abstract class EventPartyAdded : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// Message name
		/// </summary>
		public const string MessageName = "EventPartyAdded";

		/// <summary>
		/// Message type ID
		/// </summary>
		public const int MessageId = 69;

		/// <summary>
		///  Internal constructor
		///  Should be created via Create() factory method
		/// </summary>
		internal EventPartyAdded()
		{				
		}	


		/// <summary>
		///  Creates a new instance of EventPartyAdded
		/// </summary>
		/// <returns>The Message instance</returns>
		public static EventPartyAdded Create()
		{
			// Returns the concrete data subclass with no fields supplied, so every property starts
			// at whatever that subclass's parameterless constructor sets. Because the base
			// constructor is internal, only types in this assembly can derive from
			// EventPartyAdded, which keeps Create the public entry point.
			return new EventPartyAddedData()
;
		}

		/// <summary>
		///  Creates a new instance of EventPartyAdded with all message fields specified
		/// </summary>
		/// <returns>The Message instance</returns>
		public static EventPartyAdded Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters, TreatmentType treatmentType, Torravan.Platform.Commons.Collections.KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Forwards every argument positionally, in declaration order, to the
			// EventPartyAddedData constructor. Many neighbouring parameters share a type (string,
			// int, ConnectionId, DNRole, KeyValueCollection), so reordering either list compiles
			// cleanly but silently moves values into the wrong fields; both lists must be edited
			// together. There is no referenceID parameter, so ReferenceID can only be set through
			// its property after creation.
			return new EventPartyAddedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}
		/// <summary>
		///  Creates a new instance of EventPartyAdded with reserved fields specified
		/// </summary>
		/// <returns>The Message instance</returns>
		public static EventPartyAdded Create(TimeStamp time)
		{
			// Supplies only the Time value; all other fields keep the defaults of the
			// EventPartyAddedData constructor that takes a TimeStamp.
			return new EventPartyAddedData(time);
		}


		/// <summary>
		///  Gets the Message name (e.g. "EventError")
		/// </summary>
		public string Name
		{
			get
			{
				// Returns the compile-time constant, so every instance reports "EventPartyAdded"
				// whatever its concrete subclass is.
				return MessageName;
			}
		}

		/// <summary>
		///  Gets the Message Id
		/// </summary>
		public int Id
		{
			get
			{
				// MessageId is a C# const, so assemblies that read EventPartyAdded.MessageId embed
				// the value 69 when they are compiled; changing it here also requires rebuilding
				// those callers.
				return MessageId;
			}
		}


		/// <summary>
		/// Passes true for both the hide and truncate flags, so the default string form is the one
		/// subclasses produce under those settings; callers that want another rendering must call
		/// the two-argument overload directly.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}

		/// <summary>
		/// Every field property from here on is abstract, so storage, defaults and any validation
		/// are entirely the concrete subclass's business; the base class only fixes the names and
		/// types.
		/// </summary>
		public abstract string AccessNumber
		{
			get;
			set;
		}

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
		/// ConnectionId is used for this and the three transfer and previous connection fields, so
		/// values of the same type are easy to mix up when copying between them.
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

		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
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

		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get;
			set;
		}

		public abstract string RemoteDN
		{
			get;
			set;
		}

		/// <summary>
		/// ReferenceID is declared alongside XReferenceID but has no matching argument in the full
		/// Create overload, so the only way to give it a value is this setter.
		/// </summary>
		public abstract int ReferenceID
		{
			get;
			set;
		}

		/// <summary>
		/// RegistrationCode shares the ServerRole type with the ServerRole property that follows,
		/// and the full Create overload takes them as adjacent ServerRole arguments, so swapping
		/// them is not caught by the compiler.
		/// </summary>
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

		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
		{
			get;
			set;
		}

		public abstract TreatmentType TreatmentType
		{
			get;
			set;
		}

		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection UserData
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
		/// Time is the last argument of the full Create overload and the only argument of the
		/// single-parameter one.
		/// </summary>
		public abstract TimeStamp Time
		{
			get;
			set;
		}

		/// <summary>
		/// Name-keyed access to the same fields as the typed properties, with values boxed as
		/// object; reading a value type through it needs a cast or unbox back to the property's
		/// declared type.
		/// </summary>
		public abstract object this[string name]
		{
			get;
			set;
	    }

		/// <summary>
		/// Lets callers test for a field by name before using the indexer; how names are matched is
		/// decided by the subclass.
		/// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		/// The overload that subclasses implement to render the message; the parameterless ToString
		/// above always routes here with both flags set to true.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// Virtual, so a subclass may compute the endpoint instead of returning end_point; in the
		/// base form it returns null until a subclass assigns the field.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}
		/// <summary>
		/// Protected and not set anywhere in this class, so a subclass has to assign it before
		/// Endpoint returns a value.
		/// </summary>
		protected Endpoint end_point;

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}
		/// <summary>
		/// Field initialisers run before any constructor body, so each new instance picks up the
		/// shared TServerProtocolFactory.protocolDescription reference; a subclass may overwrite it
		/// afterwards because the field is protected.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}
		/// <summary>
		/// Stays at the int default of 0 unless a subclass assigns it; ProtocolId just returns it.
		/// </summary>
		protected int protId;
	}

	/// <summary>
	///This TEvent is generated when a party is deleted from an existing voice call.
	///</summary>
	[Serializable]
	public abstract class EventPartyDeleted : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// Message name
		/// </summary>
		public const string MessageName = "EventPartyDeleted";

		/// <summary>
		/// Message type ID
		/// </summary>
		public const int MessageId = 70;

		/// <summary>
		///  Internal constructor
		///  Should be created via Create() factory method
		/// </summary>
		internal EventPartyDeleted()
		{				
		}	


		/// <summary>
		///  Creates a new instance of EventPartyDeleted
		/// </summary>
		/// <returns>The Message instance</returns>
		public static EventPartyDeleted Create()
		{
			// Returns the concrete EventPartyDeletedData with no fields supplied, so property
			// values start at that subclass's defaults. The internal constructor keeps outside
			// assemblies from deriving their own variant.
			return new EventPartyDeletedData()
;
		}

		/// <summary>
		///  Creates a new instance of EventPartyDeleted with all message fields specified
		/// </summary>
		/// <returns>The Message instance</returns>
		public static EventPartyDeleted Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters, TreatmentType treatmentType, Torravan.Platform.Commons.Collections.KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Passes the arguments positionally in the same order as the EventPartyAdded overload;
			// since many adjacent parameters share a type, keep this list, the parameter list and
			// the data constructor in step. As with the added event, there is no referenceID
			// parameter, so ReferenceID is set afterwards through its property.
			return new EventPartyDeletedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}
		/// <summary>
		///  Creates a new instance of EventPartyDeleted with reserved fields specified
		/// </summary>
		/// <returns>The Message instance</returns>
		public static EventPartyDeleted Create(TimeStamp time)
		{
			// Only Time is supplied; every other field takes the default chosen by the
			// EventPartyDeletedData constructor that accepts a TimeStamp.
			return new EventPartyDeletedData(time);
		}


		/// <summary>
		///  Gets the Message name (e.g. "EventError")
		/// </summary>
		public string Name
		{
			get
			{
				// Returns the constant "EventPartyDeleted" for every instance, whatever its
				// concrete subclass is.
				return MessageName;
			}
		}

		/// <summary>
		///  Gets the Message Id
		/// </summary>
		public int Id
		{
			get
			{
				// A const like the one in EventPartyAdded, so callers compiled against the value
				// 70 keep it until they are rebuilt; the two ids must stay distinct for the events
				// to be told apart by Id.
				return MessageId;
			}
		}


		/// <summary>
		/// Uses the two-flag overload with both flags true, the same default rendering as
		/// EventPartyAdded.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}

		/// <summary>
		/// The properties from here mirror EventPartyAdded one for one, with the same names, types
		/// and order, and each is abstract, so EventPartyDeletedData supplies the storage.
		/// </summary>
		public abstract string AccessNumber
		{
			get;
			set;
		}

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

		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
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

		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get;
			set;
		}

		public abstract string RemoteDN
		{
			get;
			set;
		}

		/// <summary>
		/// As in EventPartyAdded, ReferenceID has no counterpart among the full Create arguments
		/// and must be assigned through this property.
		/// </summary>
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

		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
		{
			get;
			set;
		}

		public abstract TreatmentType TreatmentType
		{
			get;
			set;
		}

		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection UserData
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
		/// Receives the last argument of the full Create overload, or the only argument of
		/// Create(TimeStamp).
		/// </summary>
		public abstract TimeStamp Time
		{
			get;
			set;
		}

		/// <summary>
		/// Mirrors the typed properties by field name and returns them as object, so value-type
		/// fields come back boxed.
		/// </summary>
		public abstract object this[string name]
		{
			get;
			set;
	    }

		/// <summary>
		/// Reports whether the concrete subclass knows the given field name; call it before the
		/// indexer when a name may be absent.
		/// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		/// Implemented by EventPartyDeletedData; the parameterless ToString of this class always
		/// calls it with hide and truncate both true.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// Returns end_point unless a subclass overrides this virtual property; null until the
		/// field is assigned.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}
		/// <summary>
		/// Assigned only by subclasses, since nothing in this class writes it.
		/// </summary>
		protected Endpoint end_point;

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}
		/// <summary>
		/// Initialised per instance from the shared TServerProtocolFactory.protocolDescription
		/// before the constructor body runs, the same reference EventPartyAdded instances get
		/// unless a subclass replaces it.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}
		/// <summary>
		/// Defaults to 0 until a subclass assigns it; ProtocolId reads this field and nothing else.
		/// </summary>
		protected int protId;
	}
}
