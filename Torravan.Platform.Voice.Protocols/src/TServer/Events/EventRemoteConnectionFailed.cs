#pragma warning disable 1591

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	using System;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;
	using Torravan.Platform.Commons.Collections;

	/// <summary>
	/// Reports that connection to a remote switch is lost.
	/// </summary>
	[Serializable]
	public abstract class EventRemoteConnectionFailed : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// A compile-time constant, so it can be matched in switch cases without an instance, and
		/// Name returns it unchanged.
		/// </summary>
		public const string MessageName = "EventRemoteConnectionFailed";
		/// <summary>
		/// Returned by Id. EventListenDisconnected uses 106, so the two types also differ
		/// numerically.
		/// </summary>
		public const int MessageId = 102;

		/// <summary>
		/// Storage behind Endpoint. This class never writes it, so its value depends entirely on
		/// the derived class.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Storage behind ProtocolId. It is never assigned here, so it reads 0 by default.
		/// </summary>
		protected int protId;

		#region Properties

        /// <summary>
        /// All properties in this region are abstract, so the concrete subclass owns their storage,
        /// defaults and any checks.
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

        /// <summary>
        /// RegistrationCode and ServerRole share one type, so exchanging them in a positional call
        /// compiles silently.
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
        /// Time is the final argument of the full factory and the sole argument of
        /// Create(TimeStamp).
        /// </summary>
        public abstract TimeStamp Time {get; set;} 

        /// <summary>
        /// Reads and writes fields by name. Name lookup and the handling of unknown names belong to
        /// the subclass.
        /// </summary>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Also abstract, so what it reports for a given name depends on the subclass, alongside
        /// the indexer.
        /// </summary>
        public abstract bool Contains(string name);

        /// <summary>
        /// The target of the parameterless ToString, which passes true for both flags, with
        /// formatting supplied by a subclass.
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);
	#endregion

		/// <summary>
		/// Initialized on every construction ahead of the constructor body, so each instance holds
		/// the TServerProtocolFactory.protocolDescription reference current at creation.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		#region Constructors

		/// <summary>
		/// Because this is internal and the class abstract, only this assembly can derive, and
		/// external code must go through Create.
		/// </summary>
		internal EventRemoteConnectionFailed()
		{}

		/// <summary>
		/// Creates an empty EventRemoteConnectionFailed messages.
		/// </summary>
		/// <returns>Generated EventRemoteConnectionFailed instance.</returns>
		public static EventRemoteConnectionFailed Create()
		{
			// The result has the data class's default for every field.
			return new EventRemoteConnectionFailedData();
		}

		/// <summary>
		/// Creates an EventRemoteConnectionFailed messages based on given data.
		/// </summary>
		/// <returns>Generated EventRemoteConnectionFailed instance.</returns>
		public static EventRemoteConnectionFailed Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Each argument is passed on by position in declared order. With many parameters of
			// the same type (string, int, ConnectionId, DNRole, CallType), a swapped pair here or
			// in the constructor still compiles but lands values in the wrong properties.
			return new EventRemoteConnectionFailedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}

		public static EventRemoteConnectionFailed Create(TimeStamp time)
		{
			// Supplies only the timestamp, leaving all other fields at the data class's defaults.
			return new EventRemoteConnectionFailedData(time); 
		}
		#endregion

		#region IMessage Members

		/// <summary>
		/// Returns the constant, so the name is identical for every instance.
		/// </summary>
		public string Name
		{
			get
			{ return MessageName; }
		}

		/// <summary>
		/// Returns the constant, so this is always 102 regardless of instance data.
		/// </summary>
		public int Id
		{
			get
			{ return MessageId; }
		}

		#endregion

		public override string ToString()
		{
			// Produces the default text form with hide and truncate both true. Other combinations
			// need the two-argument overload.
			return ToString(true, true);
		}

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Virtual, so a subclass may override how the endpoint is obtained instead of reading
		/// end_point.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get{ return end_point; }
		}

		/// <summary>
		/// Non-virtual, so it returns whatever reference the field initializer stored.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			get{ return protocolDescr; }
		}

		/// <summary>
		/// Returns protId as is, so it is 0 unless a subclass assigns it.
		/// </summary>
		public int ProtocolId
		{
			get { return protId; }
		}

		#endregion
}
}
#pragma warning restore 1591
