using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// A list of all Receivable EventEstablished properties and methods.
	/// </summary>
	[Serializable]
	public abstract class EventEstablished : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// Message name used to identify this event; keep it unchanged, because clients that look
		/// the event up by name would no longer match it.
		/// </summary>
		public const string MessageName = "EventEstablished";

		/// <summary>
		/// Numeric identifier of this event within the TServer protocol; it must stay distinct from
		/// other events' ids, so EventDestinationBusy next to it uses 63.
		/// </summary>
		public const int MessageId = 64;
		

		/// <summary>
		/// Every instance shares the one protocol description held by the factory, so all events of
		/// this protocol report the same description object.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Stays null until a subclass assigns it, so Endpoint returns null for an event that was
		/// built locally rather than received.
		/// </summary>
		protected Endpoint end_point = null;
		/// <summary>
		/// Left at the int default of zero unless a subclass sets it; ProtocolId returns this value
		/// as it stands.
		/// </summary>
		protected int protId;
		/// <summary>
		/// The properties below are abstract and hold no storage here; the concrete data class
		/// decides how each value is kept and what an unset value reads as.
		/// </summary>
		public abstract String AccessNumber { get; set; }
		public abstract int AddressInfoStatus { get; set; }
		public abstract AddressInfoType AddressInfoType { get; set; }
		public abstract AddressType AddressType { get; set; }
		public abstract String AgentID { get; set; }
		public abstract AgentWorkMode AgentWorkMode { get; set; }
		public abstract String ANI { get; set; }
		public abstract String ApplicationName { get; set; }
		/// <summary>
		/// CallID is an int while NetworkCallID below is a long, so the two identifiers cannot be
		/// assumed to share a range.
		/// </summary>
		public abstract int CallID { get; set; }
		public abstract CallInfoType CallInfoType { get; set; }
		public abstract int CallState { get; set; }
		public abstract CallType CallType { get; set; }
		public abstract EventMask Capabilities { get; set; }
		public abstract Cause Cause { get; set; }
		public abstract int ClientID { get; set; }
		public abstract String CollectedDigits { get; set; }
		public abstract ConnectionId ConnID { get; set; }
		public abstract String CustomerID { get; set; }
		public abstract String DNIS { get; set; }
		public abstract int ErrorCode { get; set; }
		public abstract String ErrorMessage { get; set; }
		public abstract KeyValueCollection Extensions { get; set; }
		public abstract int FileHandle { get; set; }
		public abstract ConnectionId FirstTransferConnID { get; set; }
		public abstract ForwardMode ForwardMode { get; set; }
		public abstract String HomeLocation { get; set; }
		public abstract int LastCollectedDigit { get; set; }
		public abstract ConnectionId LastTransferConnID { get; set; }
		public abstract String Location { get; set; }
		public abstract LocationInfoType LocationInfoType { get; set; }
		public abstract MakeCallType MakeCallType { get; set; }
		public abstract MonitorNextCallType MonitorNextCallType { get; set; }
		public abstract long NetworkCallID { get; set; }
		public abstract NetworkCallState NetworkCallState { get; set; }
		public abstract String NetworkDestDN { get; set; }
		public abstract NetworkDestState NetworkDestState { get; set; }
		public abstract int NetworkNodeID { get; set; }
		public abstract String NetworkOrigDN { get; set; }
		public abstract NetworkPartyRole NetworkPartyRole { get; set; }
		public abstract String OtherDN { get; set; }
		public abstract DNRole OtherDNRole { get; set; }
		public abstract String OtherQueue { get; set; }
		public abstract int OtherTrunk { get; set; }
		public abstract String Place { get; set; }
		public abstract ConnectionId PreviousConnID { get; set; }
		public abstract int PrivateMsgID { get; set; }
		public abstract KeyValueCollection Reasons { get; set; }
		public abstract String RemoteDN { get; set; }
		public abstract int ReferenceID { get; set; }
		/// <summary>
		/// RegistrationCode uses the ServerRole type, the same type as the ServerRole property,
		/// although the two are separate values.
		/// </summary>
		public abstract ServerRole RegistrationCode { get; set; }
		public abstract RouteType RouteType { get; set; }
		public abstract ServerRole ServerRole { get; set; }
		public abstract String ServerVersion { get; set; }
		public abstract String ServerXCapabilities { get; set; }
		public abstract int SessionID { get; set; }
		public abstract String ThirdPartyDN { get; set; }
		public abstract DNRole ThirdPartyDNRole { get; set; }
		public abstract String ThirdPartyQueue { get; set; }
		public abstract int ThirdPartyTrunk { get; set; }
		public abstract String ThisDN { get; set; }
		public abstract DNRole ThisDNRole { get; set; }
		public abstract String ThisQueue { get; set; }
		public abstract int ThisTrunk { get; set; }
		public abstract int Timeout { get; set; }
		public abstract ConnectionId TransferConnID { get; set; }
		/// <summary>
		/// TransferredNetworkCallID is an int, unlike NetworkCallID which is a long.
		/// </summary>
		public abstract int TransferredNetworkCallID { get; set; }
		public abstract int TransferredNetworkNodeID { get; set; }
		public abstract KeyValueCollection TreatmentParameters { get; set; }
		public abstract TreatmentType TreatmentType { get; set; }
		public abstract KeyValueCollection UserData { get; set; }
		public abstract int UserEvent { get; set; }
		public abstract int XReferenceID { get; set; }
		public abstract String CallUuid { get; set; }
		public abstract String NewCallUuid { get; set; }
		public abstract String OriginalCallUuid { get; set; }
		public abstract String PartyUuid { get; set; }
		public abstract String RefCallUuid { get; set; }
		public abstract Reliability Reliability { get; set; }
		public abstract long ServerStartTime { get; set; }
		public abstract long EventSequenceNumber { get; set; }
		public abstract MediaType MediaType { get; set; }
		public abstract CallType LocalCallType { get; set; }
		public abstract CallType PropagatedCallType { get; set; }
		public abstract String SubscriptionID { get; set; }
		public abstract CallHistoryInfo CallHistory { get; set; }
		

		/// <summary>
		/// Time is not listed among the full factory's documented parameters, yet that factory
		/// takes it as its last argument.
		/// </summary>
		public abstract TimeStamp Time { get; set; }


		
		/// <summary>
		/// Name-based access to the same values the typed properties expose, for callers that only
		/// know an attribute by its string name.
		/// </summary>
		public abstract object this[string name] { get; set; }

		
		/// <summary>
		/// Lets a caller test whether a named attribute is present before using the indexer on it.
		/// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		/// The two flags are passed through unchanged; the parameterless ToString passes true for
		/// both.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);

		
		/// <summary>
		/// Internal, so code outside this assembly cannot subclass the event and must obtain
		/// instances through the Create factories.
		/// </summary>
		internal EventEstablished()
		{
		}
		

		/// <summary>
		/// Creates a new instance of the <see cref="EventEstablished"/>.
		/// </summary>
		public static EventEstablished Create()
		{
			// Returns the concrete data class, so callers depend only on the abstract type.
			return new EventEstablishedData();
		}

		/// <summary>
		/// Creates a new instance of the <see cref="EventEstablished"/>
		/// with all parameters.
		/// <param name="accessNumber"><see cref="String"/></param>
		/// <param name="addressInfoStatus"><see cref="int"/></param>
		/// <param name="addressInfoType"><see cref="AddressInfoType"/></param>
		/// <param name="addressType"><see cref="AddressType"/></param>
		/// <param name="agentID"><see cref="String"/></param>
		/// <param name="agentWorkMode"><see cref="AgentWorkMode"/></param>
		/// <param name="aNI"><see cref="String"/></param>
		/// <param name="applicationName"><see cref="String"/></param>
		/// <param name="callID"><see cref="int"/></param>
		/// <param name="callInfoType"><see cref="CallInfoType"/></param>
		/// <param name="callState"><see cref="int"/></param>
		/// <param name="callType"><see cref="CallType"/></param>
		/// <param name="capabilities"><see cref="EventMask"/></param>
		/// <param name="cause"><see cref="Cause"/></param>
		/// <param name="clientID"><see cref="int"/></param>
		/// <param name="collectedDigits"><see cref="String"/></param>
		/// <param name="connID"><see cref="ConnectionId"/></param>
		/// <param name="customerID"><see cref="String"/></param>
		/// <param name="dNIS"><see cref="String"/></param>
		/// <param name="errorCode"><see cref="int"/></param>
		/// <param name="errorMessage"><see cref="String"/></param>
		/// <param name="extensions"><see cref="KeyValueCollection"/></param>
		/// <param name="fileHandle"><see cref="int"/></param>
		/// <param name="firstTransferConnID"><see cref="ConnectionId"/></param>
		/// <param name="forwardMode"><see cref="ForwardMode"/></param>
		/// <param name="homeLocation"><see cref="String"/></param>
		/// <param name="lastCollectedDigit"><see cref="int"/></param>
		/// <param name="lastTransferConnID"><see cref="ConnectionId"/></param>
		/// <param name="location"><see cref="String"/></param>
		/// <param name="locationInfoType"><see cref="LocationInfoType"/></param>
		/// <param name="makeCallType"><see cref="MakeCallType"/></param>
		/// <param name="monitorNextCallType"><see cref="MonitorNextCallType"/></param>
		/// <param name="networkCallID"><see cref="long"/></param>
		/// <param name="networkCallState"><see cref="NetworkCallState"/></param>
		/// <param name="networkDestDN"><see cref="String"/></param>
		/// <param name="networkDestState"><see cref="NetworkDestState"/></param>
		/// <param name="networkNodeID"><see cref="int"/></param>
		/// <param name="networkOrigDN"><see cref="String"/></param>
		/// <param name="networkPartyRole"><see cref="NetworkPartyRole"/></param>
		/// <param name="otherDN"><see cref="String"/></param>
		/// <param name="otherDNRole"><see cref="DNRole"/></param>
		/// <param name="otherQueue"><see cref="String"/></param>
		/// <param name="otherTrunk"><see cref="int"/></param>
		/// <param name="place"><see cref="String"/></param>
		/// <param name="previousConnID"><see cref="ConnectionId"/></param>
		/// <param name="privateMsgID"><see cref="int"/></param>
		/// <param name="reasons"><see cref="KeyValueCollection"/></param>
		/// <param name="remoteDN"><see cref="String"/></param>
		/// <param name="registrationCode"><see cref="ServerRole"/></param>
		/// <param name="routeType"><see cref="RouteType"/></param>
		/// <param name="serverRole"><see cref="ServerRole"/></param>
		/// <param name="serverVersion"><see cref="String"/></param>
		/// <param name="serverXCapabilities"><see cref="String"/></param>
		/// <param name="sessionID"><see cref="int"/></param>
		/// <param name="thirdPartyDN"><see cref="String"/></param>
		/// <param name="thirdPartyDNRole"><see cref="DNRole"/></param>
		/// <param name="thirdPartyQueue"><see cref="String"/></param>
		/// <param name="thirdPartyTrunk"><see cref="int"/></param>
		/// <param name="thisDN"><see cref="String"/></param>
		/// <param name="thisDNRole"><see cref="DNRole"/></param>
		/// <param name="thisQueue"><see cref="String"/></param>
		/// <param name="thisTrunk"><see cref="int"/></param>
		/// <param name="timeout"><see cref="int"/></param>
		/// <param name="transferConnID"><see cref="ConnectionId"/></param>
		/// <param name="transferredNetworkCallID"><see cref="int"/></param>
		/// <param name="transferredNetworkNodeID"><see cref="int"/></param>
		/// <param name="treatmentParameters"><see cref="KeyValueCollection"/></param>
		/// <param name="treatmentType"><see cref="TreatmentType"/></param>
		/// <param name="userData"><see cref="KeyValueCollection"/></param>
		/// <param name="userEvent"><see cref="int"/></param>
		/// <param name="xReferenceID"><see cref="int"/></param>
		/// <param name="callUuid"><see cref="String"/></param>
		/// <param name="newCallUuid"><see cref="String"/></param>
		/// <param name="originalCallUuid"><see cref="String"/></param>
		/// <param name="partyUuid"><see cref="String"/></param>
		/// <param name="refCallUuid"><see cref="String"/></param>
		/// <param name="reliability"><see cref="Reliability"/></param>
		/// <param name="serverStartTime"><see cref="long"/></param>
		/// <param name="eventSequenceNumber"><see cref="long"/></param>
		/// <param name="mediaType"><see cref="MediaType"/></param>
		/// <param name="localCallType"><see cref="CallType"/></param>
		/// <param name="propagatedCallType"><see cref="CallType"/></param>
		/// <param name="subscriptionID"><see cref="String"/></param>
		/// <param name="callHistory"><see cref="CallHistoryInfo"/></param>
		/// </summary>

		public static EventEstablished Create(String accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, String agentID, AgentWorkMode agentWorkMode, String aNI, String applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, String collectedDigits, ConnectionId connID, String customerID, String dNIS, int errorCode, String errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, String homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, String location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, String networkDestDN, NetworkDestState networkDestState, int networkNodeID, String networkOrigDN, NetworkPartyRole networkPartyRole, String otherDN, DNRole otherDNRole, String otherQueue, int otherTrunk, String place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, String remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, String serverVersion, String serverXCapabilities, int sessionID, String thirdPartyDN, DNRole thirdPartyDNRole, String thirdPartyQueue, int thirdPartyTrunk, String thisDN, DNRole thisDNRole, String thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, String callUuid, String newCallUuid, String originalCallUuid, String partyUuid, String refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, String subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Arguments are passed by position, so the order here must match the data class
			// constructor; many neighbouring parameters share a type and a swap would still
			// compile.
			return new EventEstablishedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}
		
		/// <summary>
		/// Creates a new instance of the <see cref="EventEstablished"/>.
		/// <param name="time"><see cref="TimeStamp"/></param>
		/// <remarks>
		/// with ignoring all others parameters.
		/// </remarks>
		/// </summary>

		public static EventEstablished Create(TimeStamp time)
		{
			// Only the timestamp is supplied; every other attribute keeps whatever the data class
			// gives it by default.
			return new EventEstablishedData(time);
		}

		/// <summary>
		/// Gets the EventEstablished message name.
		/// </summary>
		public string Name
		{
			// Returns the constant, so every instance reports the same name whatever its contents.
			get { return MessageName; }
		}

		/// <summary>
		/// Gets the EventEstablished message id.
		/// </summary>
		public int Id
		{
			// Returns the constant MessageId (64) for every instance.
			get { return MessageId; }
		}

		/// <summary>
		/// Produces string representation
		/// </summary>
		/// <returns>A string representation of the EventEstablished instance.</returns>
		public override string ToString()
		{
			// The default text form calls the two-flag overload with both flags set to true.
			return ToString(true, true);
		}

		/// <summary>
		/// Produces a Endpoint instance that makes the message was received from.
		/// </summary>
		/// <value>The Endpoint instance.</value>		
		public virtual Endpoint Endpoint
		{
		  // Virtual, so a subclass can report the endpoint some other way; the base version
		  // returns null when end_point was never set.
		  get { return end_point; }
		}
		/// <summary>
		/// Gets the ProtocolDescription instance.
		/// </summary>
		/// <value>The ProtocolDescription instance.</value>		
		public ProtocolDescription ProtocolDescription
		{
		  // Returns the shared factory description unless a subclass replaced protocolDescr.
		  get { return protocolDescr; }
		}

        /// <summary>
        /// Gets the Protocol identifier.
        /// </summary>
        /// <value>The Protocol identifier.</value>
        public int ProtocolId
        {
            // Returns zero when protId was never assigned.
            get { return protId; }
        }
	}
}
