/*
 * Defines two abstract TServer event types, EventQueued and EventDiverted, with the same shape: a
 * long list of abstract get/set properties for the call, its parties, network state and attached
 * key/value data, plus name-based access through an indexer and Contains. Callers don't construct
 * them directly. Each class's static Create overloads return an EventQueuedData or
 * EventDivertedData instance, built either with no arguments, with one argument per property, or
 * with only a timestamp. Each class answers Name and Id from its own constants, so the two types
 * differ in identity while their property lists match one for one. The parameterless ToString
 * forwards to the abstract two-flag overload with both flags true, and Endpoint, ProtocolId and
 * ProtocolDescription read protected fields.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Voice.Protocols;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
/// <summary>
/// This event is generated in response to a RouteRequest() for a routing point.
/// The event is sent when a call waits in a corresponding queue.
/// </summary>
/// <remarks>
/// Category: Voice::TServer
/// </remarks>
[Serializable]
public abstract class EventQueued :
	AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
{
	/// <summary>
	/// Returned by Name. The text is fixed at compile time, so code that matches on the event name
	/// can compare against this constant instead of repeating the literal.
	/// </summary>
	public const string MessageName = "EventQueued";
	/// <summary>
	/// Returned by Id. EventDiverted below uses 58, so this number is what tells the two otherwise
	/// identical shapes apart when dispatching by id.
	/// </summary>
	public const int MessageId = 57;

	/// <summary>
	/// Backing field for Endpoint. Nothing in this class assigns it, so it stays null, and Endpoint
	/// returns null, unless a derived type stores a value.
	/// </summary>
	protected Endpoint end_point;
	/// <summary>
	/// Backing field for ProtocolId. It is never written here, so ProtocolId reports 0 until a
	/// derived type assigns it.
	/// </summary>
	protected int protId;

	/// <summary>
	/// Each abstract property from here through CallHistory has a matching parameter in the full
	/// Create overload, in the same order. Adding, removing or reordering a property therefore
	/// means changing that signature and the positional call it forwards to.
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
	/// Extensions, Reasons, TreatmentParameters and UserData are the properties typed as
	/// KeyValueCollection, so they carry sets of key/value pairs rather than a single scalar.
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
	/// Kept apart from the per-property block. Time is the last parameter of the full Create
	/// overload and the only argument of the single-argument overload.
	/// </summary>
	public abstract TimeStamp Time { get; set; }
	/// <summary>
	/// How names map to properties, and what happens for an unknown name, are left to the
	/// implementing type. Contains below tests for a name without relying on that outcome.
	/// </summary>
	public abstract object this[string name] { get; set; }
	public abstract bool Contains(string name);
	/// <summary>
	/// Formatting overload with two flags. The parameterless ToString always calls it with both set
	/// to true, so a caller who wants different output must call this overload directly.
	/// </summary>
	public abstract string ToString(bool hide, bool truncate);
	/// <summary>
	/// Assigned from the factory's static field each time an instance is constructed, before the
	/// constructor body runs. Reassigning that static field later does not change instances already
	/// built.
	/// </summary>
	protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

	/// <summary>
	/// Internal, so only types in this assembly can derive from EventQueued. Code outside the
	/// assembly obtains instances through Create.
	/// </summary>
	internal EventQueued()
	{
	}


	/// <summary>
	/// Returns an instance with nothing supplied. Its properties hold whatever the EventQueuedData
	/// parameterless constructor leaves in them.
	/// </summary>
	public static EventQueued Create()
	{
		return new EventQueuedData();
	}

	/// <summary>
	/// Passes every argument straight through in declaration order. Many neighbouring parameters
	/// share a type (strings, ints, ConnectionId), so swapping two of them still compiles and
	/// silently fills the wrong properties.
	/// </summary>
	public static EventQueued Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
	{
		return new EventQueuedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
	}

	/// <summary>
	/// Supplies only the timestamp. The other properties can be set afterwards through their
	/// setters or the indexer.
	/// </summary>
	public static EventQueued Create(TimeStamp time)
	{
		return new EventQueuedData(time);
	}

	/// <summary>
	/// Yields MessageName regardless of any property value, so it names the event type rather than
	/// a particular event.
	/// </summary>
	public string Name
	{ 
		get{return MessageName;}
	}

	/// <summary>
	/// Always MessageId, which is 57 for this type, whatever the instance holds.
	/// </summary>
	public int Id
	{ 
		get{return MessageId;}
	}


	/// <summary>
	/// Return a string which shows the basic infomation
	/// </summary>
	/// <returns> A string to showing name/value pairs. </returns>
	public override string ToString()
	{
		// Passes true for both hide and truncate. This is therefore the form produced whenever the
		// event is turned into text implicitly, for example in string interpolation.
		return ToString(true, true);
	}


	/// <summary>
	/// Virtual, unlike the other accessors here, so a derived type may supply the endpoint some
	/// other way than through end_point.
	/// </summary>
	public virtual Endpoint Endpoint
	{ 
		get{return end_point;}
	}

	/// <summary>
	/// Returns the description captured in protocolDescr when the instance was constructed.
	/// </summary>
	public ProtocolDescription ProtocolDescription
	{ 
		get{return protocolDescr;}
	}

	/// <summary>
	/// Reads protId, which no code in this class writes.
	/// </summary>
	public int ProtocolId
	{ 
		get{return protId;}
	}


}


/// <summary>
/// This event is generated in response to a RouteRequest() for a routing point.
/// The event is sent when a call is diverted from the remote routing point back to
/// the local routing point in response to the RouteUsed() function for the remote
/// point.
/// </summary>
/// <remarks>
/// Category: Voice::TServer
/// </remarks>
[Serializable]
public abstract class EventDiverted :
	AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
{
	/// <summary>
	/// Together with MessageId, this constant distinguishes EventDiverted from EventQueued, whose
	/// property list is identical.
	/// </summary>
	public const string MessageName = "EventDiverted";
	/// <summary>
	/// Id returns this value, 58, which is one above EventQueued's 57.
	/// </summary>
	public const int MessageId = 58;

	/// <summary>
	/// Endpoint's backing field. It is unassigned in this class, so it is null by default.
	/// </summary>
	protected Endpoint end_point;
	/// <summary>
	/// ProtocolId's backing field. It holds 0 unless a derived type assigns it.
	/// </summary>
	protected int protId;

	/// <summary>
	/// Same properties in the same order as EventQueued. The full Create overload mirrors them
	/// parameter by parameter, so the two lists and both signatures have to change together.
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
	/// Set through the last parameter of the full Create overload or through the timestamp-only
	/// overload, and otherwise through this setter.
	/// </summary>
	public abstract TimeStamp Time { get; set; }
	/// <summary>
	/// Indexer by field name, implemented by the derived type.
	/// </summary>
	public abstract object this[string name] { get; set; }
	/// <summary>
	/// Lets a caller test for a field name before reading or writing it through the indexer.
	/// </summary>
	public abstract bool Contains(string name);
	/// <summary>
	/// The parameterless ToString below always calls this overload with both flags set.
	/// </summary>
	public abstract string ToString(bool hide, bool truncate);
	/// <summary>
	/// Captures the factory's shared description when the instance is built. Later changes to that
	/// static field are not seen by existing instances.
	/// </summary>
	protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

	/// <summary>
	/// Internal constructor, so types outside this assembly cannot subclass EventDiverted.
	/// </summary>
	internal EventDiverted()
	{
	}


	/// <summary>
	/// Empty instance, in whatever state EventDivertedData's parameterless constructor leaves it.
	/// </summary>
	public static EventDiverted Create()
	{
		return new EventDivertedData();
	}

	/// <summary>
	/// Forwards all arguments to EventDivertedData positionally. The order here must match that
	/// constructor exactly, because same-typed neighbours would not be caught by the compiler if
	/// swapped.
	/// </summary>
	public static EventDiverted Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
	{
		return new EventDivertedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
	}

	/// <summary>
	/// Timestamp-only construction. The remaining properties are set later through setters or the
	/// indexer.
	/// </summary>
	public static EventDiverted Create(TimeStamp time)
	{
		return new EventDivertedData(time);
	}

	/// <summary>
	/// Constant per type: always MessageName.
	/// </summary>
	public string Name
	{ 
		get{return MessageName;}
	}

	/// <summary>
	/// Constant per type: always MessageId, 58.
	/// </summary>
	public int Id
	{ 
		get{return MessageId;}
	}


	/// <summary>
	/// Return a string which shows the basic infomation
	/// </summary>
	/// <returns> A string to showing name/value pairs. </returns>
	public override string ToString()
	{
		// Default text form, with both hide and truncate set to true.
		return ToString(true, true);
	}


	/// <summary>
	/// Virtual so a derived type may override how the endpoint is obtained.
	/// </summary>
	public virtual Endpoint Endpoint
	{ 
		get{return end_point;}
	}

	/// <summary>
	/// Both event types read TServerProtocolFactory.protocolDescription, so an EventDiverted and an
	/// EventQueued built at the same moment report the same description.
	/// </summary>
	public ProtocolDescription ProtocolDescription
	{ 
		get{return protocolDescr;}
	}

	/// <summary>
	/// Returns protId, 0 unless a derived type has set it.
	/// </summary>
	public int ProtocolId
	{ 
		get{return protId;}
	}


}

}
