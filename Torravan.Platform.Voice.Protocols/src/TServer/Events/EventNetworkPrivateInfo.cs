/*
 * Defines the abstract EventTransactionStatus-style message EventNetworkPrivateInfo, a T-Server
 * event with a fixed name and id whose typed fields, name indexer, Contains check and two-argument
 * ToString are all left for a derived type to implement. Outside code cannot subclass it, because
 * the constructor is internal, so it gets instances from the three static Create overloads. Each
 * overload returns a new EventNetworkPrivateInfoData, built with no arguments, from every field
 * positionally, or from a timestamp alone. The base class holds the state common to all instances:
 * an endpoint, a protocol id and a protocol description captured at construction. It exposes that
 * state read-only, and its parameterless ToString routes to the hidden, truncated form.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.TServer.Events 
{
	/// <summary>
	/// SerializableAttribute is not inherited, so a derived type is binary-serializable only if it
	/// carries the attribute itself. The types of the fields held here, such as the endpoint and
	/// the protocol description, must also be serializable, or serialization throws.
	/// </summary>
	[Serializable]
	public abstract class EventNetworkPrivateInfo : 
		AbstractMessageBase, IMessage, TServerEvent
	{
		/// <summary>
		/// Event Name.
		/// </summary>
		public const string MessageName = "EventNetworkPrivateInfo";
		
		/// <summary>
		/// Id of the Event.
		/// </summary>
		public const Int32 MessageId = 179;
		
		/// <summary>
		/// Nothing in this class assigns this field or protId below. They stay null and 0 unless
		/// derived code sets them, and the Endpoint and ProtocolId getters hand back whatever is
		/// stored.
		/// </summary>
		protected Endpoint end_point;

		/// <summary>
		/// Unique identifier of protocol.
		/// </summary>
		protected Int32 protId;
		/// <summary>
		/// Each abstract property below is implemented by the derived type. The same fields appear
		/// in the same order as parameters of the full Create overload, so adding or removing one
		/// means changing this list, that overload and the constructor call it forwards to
		/// together.
		/// </summary>
		public abstract String AccessNumber {get; set;}

		public abstract Int32 AddressInfoStatus {get; set;}

		public abstract AddressInfoType AddressInfoType {get; set;}

		public abstract AddressType AddressType {get; set;}

		public abstract String AgentID {get; set;}

		public abstract AgentWorkMode AgentWorkMode {get; set;}

		public abstract String ANI {get; set;}

		public abstract String ApplicationName {get; set;}

		public abstract Int32 CallID {get; set;}

		public abstract CallInfoType CallInfoType {get; set;}

		public abstract Int32 CallState {get; set;}

		public abstract CallType CallType {get; set;}

		public abstract EventMask Capabilities {get; set;}

		public abstract Cause Cause {get; set;}

		public abstract Int32 ClientID {get; set;}

		public abstract String CollectedDigits {get; set;}

		public abstract ConnectionId ConnID {get; set;}

		public abstract String CustomerID {get; set;}

		public abstract String DNIS {get; set;}

		public abstract Int32 ErrorCode {get; set;}

		public abstract String ErrorMessage {get; set;}

		public abstract KeyValueCollection Extensions {get; set;}

		public abstract Int32 FileHandle {get; set;}

		public abstract ConnectionId FirstTransferConnID {get; set;}

		public abstract ForwardMode ForwardMode {get; set;}

		public abstract String HomeLocation {get; set;}

		public abstract Int32 LastCollectedDigit {get; set;}

		public abstract ConnectionId LastTransferConnID {get; set;}

		public abstract String Location {get; set;}

		public abstract LocationInfoType LocationInfoType {get; set;}

		public abstract MakeCallType MakeCallType {get; set;}

		public abstract MonitorNextCallType MonitorNextCallType {get; set;}

		/// <summary>
		/// NetworkCallID is 64-bit, while TransferredNetworkCallID further down is 32-bit. A value
		/// such as 3000000000 fits here but exceeds Int32.MaxValue (2147483647), so copying one
		/// into the other needs an explicit conversion.
		/// </summary>
		public abstract Int64 NetworkCallID {get; set;}

		public abstract NetworkCallState NetworkCallState {get; set;}

		public abstract String NetworkDestDN {get; set;}

		public abstract NetworkDestState NetworkDestState {get; set;}

		public abstract Int32 NetworkNodeID {get; set;}

		public abstract String NetworkOrigDN {get; set;}

		public abstract NetworkPartyRole NetworkPartyRole {get; set;}

		public abstract String OtherDN {get; set;}

		public abstract DNRole OtherDNRole {get; set;}

		public abstract String OtherQueue {get; set;}

		public abstract Int32 OtherTrunk {get; set;}

		public abstract String Place {get; set;}

		public abstract ConnectionId PreviousConnID {get; set;}

		public abstract Int32 PrivateMsgID {get; set;}

		public abstract KeyValueCollection Reasons {get; set;}

		public abstract String RemoteDN {get; set;}

		public abstract Int32 ReferenceID {get; set;}

		/// <summary>
		/// RegistrationCode and ServerRole share the ServerRole type, so mixing them up compiles
		/// without complaint; go by the property name, not the type.
		/// </summary>
		public abstract ServerRole RegistrationCode {get; set;}

		public abstract RouteType RouteType {get; set;}

		public abstract ServerRole ServerRole {get; set;}

		public abstract String ServerVersion {get; set;}

		public abstract String ServerXCapabilities {get; set;}

		public abstract Int32 SessionID {get; set;}

		public abstract String ThirdPartyDN {get; set;}

		public abstract DNRole ThirdPartyDNRole {get; set;}

		public abstract String ThirdPartyQueue {get; set;}

		public abstract Int32 ThirdPartyTrunk {get; set;}

		public abstract String ThisDN {get; set;}

		public abstract DNRole ThisDNRole {get; set;}

		public abstract String ThisQueue {get; set;}

		public abstract Int32 ThisTrunk {get; set;}

		public abstract Int32 Timeout {get; set;}

		public abstract ConnectionId TransferConnID {get; set;}

		public abstract Int32 TransferredNetworkCallID {get; set;}

		public abstract Int32 TransferredNetworkNodeID {get; set;}

		public abstract KeyValueCollection TreatmentParameters {get; set;}

		public abstract TreatmentType TreatmentType {get; set;}

		public abstract KeyValueCollection UserData {get; set;}

		public abstract Int32 UserEvent {get; set;}

		public abstract Int32 XReferenceID {get; set;}

		public abstract String CallUuid {get; set;}

		public abstract String NewCallUuid {get; set;}

		public abstract String OriginalCallUuid {get; set;}

		public abstract String PartyUuid {get; set;}

		public abstract String RefCallUuid {get; set;}

		public abstract Reliability Reliability {get; set;}

		public abstract Int64 ServerStartTime {get; set;}

		public abstract Int64 EventSequenceNumber {get; set;}

		public abstract MediaType MediaType {get; set;}

		public abstract CallType LocalCallType {get; set;}

		public abstract CallType PropagatedCallType {get; set;}

		public abstract String SubscriptionID {get; set;}

		public abstract CallHistoryInfo CallHistory {get; set;}

		public abstract TimeStamp Time {get; set;}

		/// <summary>
		/// Gives name-keyed access alongside the typed properties. Which names are accepted, and
		/// what an unknown name yields on get or set, are decided by the derived implementation, as
		/// is the Contains check declared next.
		/// </summary>
		public abstract Object this[string name]
		{get; set;}

		/// <summary>
		/// Gets a value indicating whether the specified key is in the collection.
		/// </summary>
		/// <param name="name">The key to locate in the collection.</param>
		/// <returns><b>true</b> if the collection contains the key;
		/// otherwise, <b>false</b>.</returns>
		public abstract Boolean Contains(string name);

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this event.
		/// </summary>
		/// <param name="hide">Hide the message value.</param>
		/// <param name="truncate">Fill each field using '...' in order 
		/// not to reveal its content.</param>
		/// <returns>
		/// A <see cref="System.String"/> that represents this event.
		/// </returns>
		public abstract string ToString(Boolean hide, Boolean truncate);

		/// <summary>
		/// Protocol description, to which this message belongs.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Build this instance as EventNetworkPrivateInfo.
		/// </summary>
		internal EventNetworkPrivateInfo()
		{
		}

		/// <summary>
		/// Creates EventNetworkPrivateInfo instance.
		/// </summary>
		/// <returns>The instance of the EventNetworkPrivateInfo message</returns>
		public static EventNetworkPrivateInfo Create()
		{
			// Since the constructor is internal, these factory methods are how code outside this
			// assembly obtains an instance. The result is typed as the abstract base, so callers
			// see only the members declared here.
			return new EventNetworkPrivateInfoData();
		}


	    /// <summary>
	    /// Creates EventNetworkPrivateInfo instance.
	    /// </summary>
	    /// <returns>The instance of the EventNetworkPrivateInfo message</returns>
		public static EventNetworkPrivateInfo Create(String accessNumber, Int32 addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, String agentID, AgentWorkMode agentWorkMode, String aNI, String applicationName, Int32 callID, CallInfoType callInfoType, Int32 callState, CallType callType, EventMask capabilities, Cause cause, Int32 clientID, String collectedDigits, ConnectionId connID, String customerID, String dNIS, Int32 errorCode, String errorMessage, KeyValueCollection extensions, Int32 fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, String homeLocation, Int32 lastCollectedDigit, ConnectionId lastTransferConnID, String location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, Int64 networkCallID, NetworkCallState networkCallState, String networkDestDN, NetworkDestState networkDestState, Int32 networkNodeID, String networkOrigDN, NetworkPartyRole networkPartyRole, String otherDN, DNRole otherDNRole, String otherQueue, Int32 otherTrunk, String place, ConnectionId previousConnID, Int32 privateMsgID, KeyValueCollection reasons, String remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, String serverVersion, String serverXCapabilities, Int32 sessionID, String thirdPartyDN, DNRole thirdPartyDNRole, String thirdPartyQueue, Int32 thirdPartyTrunk, String thisDN, DNRole thisDNRole, String thisQueue, Int32 thisTrunk, Int32 timeout, ConnectionId transferConnID, Int32 transferredNetworkCallID, Int32 transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, Int32 userEvent, Int32 xReferenceID, String callUuid, String newCallUuid, String originalCallUuid, String partyUuid, String refCallUuid, Reliability reliability, Int64 serverStartTime, Int64 eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, String subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Arguments are forwarded strictly by position. Many neighbours share a type: for
			// example, otherDN and otherQueue are both String, registrationCode and serverRole are
			// both ServerRole, and callType, localCallType and propagatedCallType are all
			// CallType. A swapped pair therefore compiles and silently lands in the wrong field,
			// so check any reordering against the constructor's parameter list.
			return new EventNetworkPrivateInfoData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}


	    /// <summary>
	    /// Creates EventNetworkPrivateInfo instance.
	    /// </summary>
		/// <param name="time">Protocol message time property</param>
	    /// <returns>The instance of the EventNetworkPrivateInfo message</returns>
		public static EventNetworkPrivateInfo Create(TimeStamp time)
		{
			// Only the timestamp is passed. Every other field gets whatever the one-argument
			// constructor of EventNetworkPrivateInfoData assigns.
			return new EventNetworkPrivateInfoData(time);
		}


		/// <summary>
		/// The name of the event.
		/// </summary>
		public string Name
		{
            get 
			{
				// Returns the constant, so every instance reports the same name whatever its
				// runtime type. Because MessageName is const, assemblies that reference it
				// directly keep the old text until they are rebuilt.
				return MessageName;
			}
		}

		/// <summary>
		/// The id of the event.
		/// </summary>
		public int Id
		{
            get 
			{
				 // MessageId works the same way. Its value of 179 differs from
				 // EventTransactionStatus's 181, which lets the two events be told apart by id.
				 return MessageId;
			}
		}

		/// <summary>
		/// Returns <see cref="System.String"/> that represents this event.
		/// </summary>
		/// <returns/>
		public override string ToString()
		{
			// Passes true for both flags, so implicit string conversion, as in logging or string
			// interpolation, gets the hidden and truncated form documented on the two-argument
			// overload. Call that overload directly to choose other flags.
			return ToString(true, true);
		}

		/// <summary>
		/// Gets the endpoint associated with current Message.
		/// </summary>
		/// <value>The endpoint.</value>
		public virtual Endpoint Endpoint
		{
			// Declared virtual, so a derived type may supply the endpoint another way; this base
			// version just returns the field.
			get
			{
				return end_point;
			}
		}

		/// <summary>
		/// Returns the description of the protocol, to which belongs this Message instance.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			get
			{
				// The field initializer reads TServerProtocolFactory.protocolDescription once per
				// instance, before the constructor body runs. Reassigning that static field later
				// therefore does not change the value held by instances already created.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Returns the unique identifier of the protocol, to which belongs this Message instance.
		/// </summary>
		public Int32 ProtocolId
		{
			get
			{
				// Returns 0 unless derived code has assigned protId.
				return protId;
			}
		}
	}
}
