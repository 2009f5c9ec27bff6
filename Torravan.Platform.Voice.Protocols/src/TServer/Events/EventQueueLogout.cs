/*
 * Declares the abstract message shape for the queue logout event, with id 152; its field set,
 * factory methods and identity members mirror those of the other event type. Instances come only
 * from the static Create overloads, each returning a new EventQueueLogoutData, either empty, fully
 * populated, or carrying just a timestamp. Fixed identity comes from the two constants, while the
 * endpoint, protocol id and protocol description are read from protected fields that derived types
 * own. The description is taken from TServerProtocolFactory each time an instance is constructed.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// The attribute does not pass down to subclasses, so EventQueueLogoutData needs its own for
	/// instances to be serializable.
	/// </summary>
	[Serializable]
	public abstract class EventQueueLogout : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// Reported by Name for every instance, whatever its concrete type.
		/// </summary>
		public const string MessageName = "EventQueueLogout";
		/// <summary>
		/// Compiled into referencing assemblies as a literal, so a change to 152 needs those
		/// assemblies rebuilt to see the new id.
		/// </summary>
		public const int MessageId = 152;
		/// <summary>
		/// Only derived types can set this; the Endpoint property simply returns it.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Left at the int default of 0 unless a derived type assigns it; returned by ProtocolId.
		/// </summary>
		protected int protId;
		/// <summary>
		/// Every field is declared abstract; how each is stored, and its value when never set, is
		/// decided by the concrete type.
		/// </summary>
		public abstract string AccessNumber {  get; set;  }
		public abstract int AddressInfoStatus {  get; set;  }
		public abstract AddressInfoType AddressInfoType {  get; set;  }
		public abstract AddressType AddressType {  get; set;  }
		public abstract string AgentID {  get; set;  }
		public abstract AgentWorkMode AgentWorkMode {  get; set;  }
		public abstract string ANI {  get; set;  }
		public abstract string ApplicationName {  get; set;  }
		public abstract int CallID {  get; set;  }
		public abstract CallInfoType CallInfoType {  get; set;  }
		public abstract int CallState {  get; set;  }
		public abstract CallType CallType {  get; set;  }
		public abstract EventMask Capabilities {  get; set;  }
		public abstract Cause Cause {  get; set;  }
		public abstract int ClientID {  get; set;  }
		public abstract string CollectedDigits {  get; set;  }
		public abstract ConnectionId ConnID {  get; set;  }
		public abstract string CustomerID {  get; set;  }
		public abstract string DNIS {  get; set;  }
		public abstract int ErrorCode {  get; set;  }
		public abstract string ErrorMessage {  get; set;  }
		public abstract KeyValueCollection Extensions {  get; set;  }
		public abstract int FileHandle {  get; set;  }
		public abstract ConnectionId FirstTransferConnID {  get; set;  }
		public abstract ForwardMode ForwardMode {  get; set;  }
		public abstract string HomeLocation {  get; set;  }
		public abstract int LastCollectedDigit {  get; set;  }
		public abstract ConnectionId LastTransferConnID {  get; set;  }
		public abstract string Location {  get; set;  }
		public abstract LocationInfoType LocationInfoType {  get; set;  }
		public abstract MakeCallType MakeCallType {  get; set;  }
		public abstract MonitorNextCallType MonitorNextCallType {  get; set;  }
		public abstract long NetworkCallID {  get; set;  }
		public abstract NetworkCallState NetworkCallState {  get; set;  }
		public abstract string NetworkDestDN {  get; set;  }
		public abstract NetworkDestState NetworkDestState {  get; set;  }
		public abstract int NetworkNodeID {  get; set;  }
		public abstract string NetworkOrigDN {  get; set;  }
		public abstract NetworkPartyRole NetworkPartyRole {  get; set;  }
		public abstract string OtherDN {  get; set;  }
		public abstract DNRole OtherDNRole {  get; set;  }
		public abstract string OtherQueue {  get; set;  }
		public abstract int OtherTrunk {  get; set;  }
		public abstract string Place {  get; set;  }
		public abstract ConnectionId PreviousConnID {  get; set;  }
		public abstract int PrivateMsgID {  get; set;  }
		public abstract KeyValueCollection Reasons {  get; set;  }
		public abstract string RemoteDN {  get; set;  }
		public abstract int ReferenceID {  get; set;  }
		public abstract ServerRole RegistrationCode {  get; set;  }
		public abstract RouteType RouteType {  get; set;  }
		public abstract ServerRole ServerRole {  get; set;  }
		public abstract string ServerVersion {  get; set;  }
		public abstract string ServerXCapabilities {  get; set;  }
		public abstract int SessionID {  get; set;  }
		public abstract string ThirdPartyDN {  get; set;  }
		public abstract DNRole ThirdPartyDNRole {  get; set;  }
		public abstract string ThirdPartyQueue {  get; set;  }
		public abstract int ThirdPartyTrunk {  get; set;  }
		public abstract string ThisDN {  get; set;  }
		public abstract DNRole ThisDNRole {  get; set;  }
		public abstract string ThisQueue {  get; set;  }
		public abstract int ThisTrunk {  get; set;  }
		public abstract int Timeout {  get; set;  }
		public abstract ConnectionId TransferConnID {  get; set;  }
		public abstract int TransferredNetworkCallID {  get; set;  }
		public abstract int TransferredNetworkNodeID {  get; set;  }
		public abstract KeyValueCollection TreatmentParameters {  get; set;  }
		public abstract TreatmentType TreatmentType {  get; set;  }
		public abstract KeyValueCollection UserData {  get; set;  }
		public abstract int UserEvent {  get; set;  }
		public abstract int XReferenceID {  get; set;  }
		public abstract string CallUuid {  get; set;  }
		public abstract string NewCallUuid {  get; set;  }
		public abstract string OriginalCallUuid {  get; set;  }
		public abstract string PartyUuid {  get; set;  }
		public abstract string RefCallUuid {  get; set;  }
		public abstract Reliability Reliability {  get; set;  }
		public abstract long ServerStartTime {  get; set;  }
		public abstract long EventSequenceNumber {  get; set;  }
		public abstract MediaType MediaType {  get; set;  }
		public abstract CallType LocalCallType {  get; set;  }
		public abstract CallType PropagatedCallType {  get; set;  }
		public abstract string SubscriptionID {  get; set;  }
		public abstract CallHistoryInfo CallHistory {  get; set;  }
		public abstract TimeStamp Time {  get; set;  }
		/// <summary>
		/// Field access by name, with the accepted names and the behaviour for unknown names left
		/// to the concrete type.
		/// </summary>
		public abstract object this[string name] {  get; set;  }
		public abstract bool Contains(string name);
		/// <summary>
		/// The concrete type decides what the two flags change; the parameterless ToString supplies
		/// true for both.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);
		/// <summary>
		/// Runs as part of constructing each instance and keeps a reference to the factory's static
		/// description as it stands at that time.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
		/// <summary>
		/// Internal access blocks derivation from other assemblies, which leaves Create as their
		/// only way to obtain an instance.
		/// </summary>
		internal EventQueueLogout(){}

		/// <summary>
		/// Yields an instance whose fields all hold the concrete type's own defaults.
		/// </summary>
		public static EventQueueLogout Create()
		{
			return new EventQueueLogoutData();
		}

		/// <summary>
		/// Argument order matches the property order above. Because runs of parameters share a
		/// type, for example the strings place and remoteDN around previousConnID, a misplaced
		/// argument compiles and lands in the wrong field.
		/// </summary>
		public static EventQueueLogout Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Passes each argument through unchanged and in order, so the parameter list, this
			// call and the concrete constructor must stay aligned.
			return new EventQueueLogoutData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}

		/// <summary>
		/// Sets only Time at construction; all other fields keep their defaults.
		/// </summary>
		public static EventQueueLogout Create(TimeStamp time)
		{
			return new EventQueueLogoutData(time);
		}

		/// <summary>
		/// Uses the constant so the reported name stays the protocol's event name rather than a
		/// class name.
		/// </summary>
		public string Name { get { return MessageName; } }
		public int Id { get { return MessageId; } }
		/// <summary>
		/// Always formats with both flags true; use the two-argument overload for other output.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}
		/// <summary>
		/// Declared virtual, so a derived type may supply the endpoint another way than through
		/// end_point.
		/// </summary>
		public virtual Endpoint Endpoint { get { return end_point; } }
		public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
		/// <summary>
		/// Returns protId, which stays 0 until a derived type assigns it.
		/// </summary>
		public int ProtocolId { get { return protId; } }
	} // EventQueueLogout
} // Torravan.Platform.Voice.Protocols.TServer.Events
