/*
 * Defines the abstract form of the TServer event named EventCallPartyMoved with id 165: a long set
 * of abstract, settable call attributes, plus by-name access through an indexer and Contains.
 * Callers obtain instances only through the static Create overloads, each of which builds an
 * EventCallPartyMovedData and returns it as this base type. The fixed members supply message
 * identity through Name and Id, the protocol description read from TServerProtocolFactory, and the
 * Endpoint and ProtocolId values held in protected fields that derived types may set. The
 * parameterless ToString routes to the abstract two-flag overload.
 */
using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring
{
	/// <summary>
	/// The class is abstract and its only constructor is internal, so only types in this assembly
	/// can derive from it and outside code must go through Create; Serializable marks its fields
	/// for runtime serialization.
	/// </summary>
	[Serializable]
	abstract public class EventCallPartyMoved : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, Torravan.Platform.Commons.Protocols.IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// Returned by Name; being const, it can be compared against without an instance.
		/// </summary>
		public const string MessageName    = "EventCallPartyMoved";
		/// <summary>
		/// Returned by Id; EventCallPartyState in the same namespace uses 164, so the two events
		/// differ by this value as well as by name.
		/// </summary>
		public const int MessageId         = 165;
		/// <summary>
		/// Backs Endpoint; it starts null and nothing in this class assigns it, so Endpoint reports
		/// null unless a derived type stores a value here.
		/// </summary>
		protected Endpoint end_point       = null;
		/// <summary>
		/// Backs ProtocolId and is left at 0 by this class.
		/// </summary>
		protected int       protId         = 0;

		/// <summary>
		/// This initializer runs for each new instance, reading
		/// TServerProtocolFactory.protocolDescription at construction; if that static later
		/// changes, instances built earlier keep the reference they read.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		
		/// <summary>
		/// Every attribute is abstract with get and set, so storage and defaults live entirely in
		/// the concrete subtype; the order here follows the full Create parameter list except for
		/// ReferenceID.
		/// </summary>
		abstract public string AccessNumber {get;set;}
		abstract public int AddressInfoStatus {get;set;}
		abstract public AddressInfoType AddressInfoType {get;set;}
		abstract public AddressType AddressType {get;set;}
		abstract public string AgentID {get;set;}
		abstract public AgentWorkMode AgentWorkMode {get;set;}
		abstract public string ANI {get;set;}
		abstract public string ApplicationName {get;set;}
		abstract public int CallID {get;set;}
		abstract public CallInfoType CallInfoType {get;set;}
		abstract public int CallState {get;set;}
		abstract public CallType CallType {get;set;}
		abstract public EventMask Capabilities {get;set;}
		abstract public Cause Cause {get;set;}
		abstract public int ClientID {get;set;}
		abstract public string CollectedDigits {get;set;}
		abstract public ConnectionId ConnID {get;set;}
		abstract public string CustomerID {get;set;}
		abstract public string DNIS {get;set;}
		abstract public int ErrorCode {get;set;}
		abstract public string ErrorMessage {get;set;}
		abstract public KeyValueCollection Extensions {get;set;}
		abstract public int FileHandle {get;set;}
		abstract public ConnectionId FirstTransferConnID {get;set;}
		abstract public ForwardMode ForwardMode {get;set;}
		abstract public string HomeLocation {get;set;}
		abstract public int LastCollectedDigit {get;set;}
		abstract public ConnectionId LastTransferConnID {get;set;}
		abstract public string Location {get;set;}
		abstract public LocationInfoType LocationInfoType {get;set;}
		abstract public MakeCallType MakeCallType {get;set;}
		abstract public MonitorNextCallType MonitorNextCallType {get;set;}
		abstract public long NetworkCallID {get;set;}
		abstract public NetworkCallState NetworkCallState {get;set;}
		abstract public string NetworkDestDN {get;set;}
		abstract public NetworkDestState NetworkDestState {get;set;}
		abstract public int NetworkNodeID {get;set;}
		abstract public string NetworkOrigDN {get;set;}
		abstract public NetworkPartyRole NetworkPartyRole {get;set;}
		abstract public string OtherDN {get;set;}
		abstract public DNRole OtherDNRole {get;set;}
		abstract public string OtherQueue {get;set;}
		abstract public int OtherTrunk {get;set;}
		abstract public string Place {get;set;}
		abstract public ConnectionId PreviousConnID {get;set;}
		abstract public int PrivateMsgID {get;set;}
		abstract public KeyValueCollection Reasons {get;set;}
		abstract public string RemoteDN {get;set;}
		/// <summary>
		/// ReferenceID has no parameter in the full Create overload, so a caller building the event
		/// there has to set it through this property afterwards.
		/// </summary>
		abstract public int ReferenceID {get;set;}
		/// <summary>
		/// RegistrationCode and ServerRole share the ServerRole type, so their two Create arguments
		/// can be swapped without any compile error.
		/// </summary>
		abstract public ServerRole RegistrationCode {get;set;}
		abstract public RouteType RouteType {get;set;}
		abstract public ServerRole ServerRole {get;set;}
		abstract public string ServerVersion {get;set;}
		abstract public string ServerXCapabilities {get;set;}
		abstract public int SessionID {get;set;}
		abstract public string ThirdPartyDN {get;set;}
		abstract public DNRole ThirdPartyDNRole {get;set;}
		abstract public string ThirdPartyQueue {get;set;}
		abstract public int ThirdPartyTrunk {get;set;}
		abstract public string ThisDN {get;set;}
		abstract public DNRole ThisDNRole {get;set;}
		abstract public string ThisQueue {get;set;}
		abstract public int ThisTrunk {get;set;}
		abstract public int Timeout {get;set;}
		abstract public ConnectionId TransferConnID {get;set;}
		abstract public int TransferredNetworkCallID {get;set;}
		abstract public int TransferredNetworkNodeID {get;set;}
		abstract public KeyValueCollection TreatmentParameters {get;set;}
		abstract public TreatmentType TreatmentType {get;set;}
		abstract public KeyValueCollection UserData {get;set;}
		abstract public int UserEvent {get;set;}
		abstract public int XReferenceID {get;set;}
		abstract public string CallUuid {get;set;}
		abstract public string NewCallUuid {get;set;}
		abstract public string OriginalCallUuid {get;set;}
		abstract public string PartyUuid {get;set;}
		abstract public string RefCallUuid {get;set;}
		abstract public Reliability Reliability {get;set;}
		abstract public long ServerStartTime {get;set;}
		abstract public long EventSequenceNumber {get;set;}
		abstract public MediaType MediaType {get;set;}
		abstract public CallType LocalCallType {get;set;}
		abstract public CallType PropagatedCallType {get;set;}
		abstract public string SubscriptionID {get;set;}
		abstract public CallHistoryInfo CallHistory {get;set;}
		abstract public TimeStamp Time {get;set;}
		abstract public string DN {get;set;}
		abstract public long CMTimeStamp {get;set;}
		abstract public int PartyType {get;set;}
		abstract public int PartyState {get;set;}
		abstract public int Dbid {get;set;}
		abstract public byte[] ISLinkList {get;set;}
		abstract public string RefParty {get;set;}
		abstract public string CtrlParty {get;set;}
		abstract public string DialedNumber {get;set;}
		abstract public ConnectionId OriginConnID {get;set;}
		abstract public ConnectionId RefConnID {get;set;}
		/// <summary>
		/// Gives by-name access to attributes; which names are accepted, and what an unknown name
		/// yields, is decided by the subtype.
		/// </summary>
		abstract public object this [ string name ] { get;set;}
		/// <summary>
		/// Pairs with the indexer, so a caller can test a name here instead of depending on how the
		/// indexer treats an unknown one.
		/// </summary>
		abstract public bool Contains(string name);
		
		/// <summary>
		/// The parameterless ToString delegates here with both flags true; a caller wanting
		/// different output passes false for either flag.
		/// </summary>
		abstract public string ToString(bool hide, bool truncate);

		//ctor
		internal EventCallPartyMoved()
		{
		}

		#region Extension for Factory method - Create()

		/// <summary>
		/// Returns an EventCallPartyMovedData from its parameterless constructor, so every
		/// attribute holds whatever default that type assigns.
		/// </summary>
		public static EventCallPartyMoved Create()
		{ 
			return new EventCallPartyMovedData(); 
		} 

		/// <summary>
		/// Builds a populated event in one call by forwarding each argument to the
		/// EventCallPartyMovedData constructor.
		/// </summary>
		public static EventCallPartyMoved Create(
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
			TimeStamp time, 
			string dN, 
			long cMTimeStamp, 
			int partyType, 
			int partyState, 
			int dbid, 
			byte[] iSLinkList, 
			string refParty, 
			string ctrlParty, 
			string dialedNumber, 
			ConnectionId originConnID, 
			ConnectionId refConnID
		)
		{ 
			// Arguments are passed by position, so reordering this list or the data constructor's
			// signature misassigns values without error wherever neighbouring parameters share a
			// type, such as the runs of string and int parameters.
			return new EventCallPartyMovedData(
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
				time, 
				dN, 
				cMTimeStamp, 
				partyType, 
				partyState, 
				dbid, 
				iSLinkList, 
				refParty, 
				ctrlParty, 
				dialedNumber, 
				originConnID, 
				refConnID
			); 
		} 
		/// <summary>
		/// Supplies only the event time; every other attribute takes the defaults that this data
		/// constructor gives it.
		/// </summary>
		public static EventCallPartyMoved Create(TimeStamp time)
		{ 
			return new EventCallPartyMovedData(time); 
		} 
		#endregion

		#region ToMessage interface

		/// <summary>
		/// Exposes MessageName on an instance, so code holding only the abstract type can read it.
		/// </summary>
		public string Name 
		{ 
			get
			{
				return MessageName;
			}
		}
		/// <summary>
		/// Exposes MessageId on an instance and yields 165 for every object of this type.
		/// </summary>
		public int    Id 
		{ 
			get
			{
				return MessageId;
			}
		}

		#endregion

		/// <summary>
		/// Passes true for both hide and truncate, so the default string form is whatever the
		/// subtype produces with both flags set.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}

		
		#region IMessage implementation

		/// <summary>
		/// Virtual, so a subtype may override it; this version only returns end_point, which is
		/// null unless assigned.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get 
			{
				return end_point;
			}
		}

		#endregion
		
		#region IProtocolDescriptionSupport implementation

		/// <summary>
		/// Returns the description captured when this instance was constructed, not a fresh read of
		/// the factory field.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			get 
			{
				return protocolDescr;
			}
		}

		
		#endregion
		
		/// <summary>
		/// Returns protId, which reads 0 unless a derived type assigns it.
		/// </summary>
		public int    ProtocolId 
		{ 
			get
			{
				return protId;
			}
		}
		
	}
}
