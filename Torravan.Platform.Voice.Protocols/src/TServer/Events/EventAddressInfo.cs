/*
 * Defines the abstract message type for the TServer event named "EventAddressInfo" with id 92, and
 * exposes a wide set of call, party, agent and network attributes as abstract read-write
 * properties. Callers get instances through the static Create overloads. Each overload builds an
 * EventAddressInfoData and returns it typed as this base, so callers never name the concrete
 * class. The derived type implements the properties, the by-name indexer, Contains and the
 * two-flag ToString. This class supplies the fixed name and id, the parameterless ToString and the
 * protocol-description members, which are backed by three protected fields.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// The attribute makes the type eligible for runtime serialization. The fields declared below
	/// join the serialized state of any derived instance whose own type is also marked
	/// serializable.
	/// </summary>
	[Serializable()]
	public abstract class EventAddressInfo
    : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// Name returns this constant, so every instance reports the same name whatever its
		/// concrete type.
		/// </summary>
		public const string MessageName = "EventAddressInfo";
        /// <summary>
        /// Id returns this value, which is fixed for the message type rather than stored per
        /// instance.
        /// </summary>
        public const int MessageId = 92;
        /// <summary>
        /// Backing value for Endpoint. Nothing in this class assigns it, so it stays null unless a
        /// derived class sets it.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// Backing value for ProtocolId. It stays at 0 unless a derived class assigns it.
        /// </summary>
        protected int protId;

        /// <summary>
        /// Set from the static TServerProtocolFactory.protocolDescription when each instance is
        /// constructed, because field initializers run before the base constructor. An instance
        /// therefore keeps the reference that was current at its creation, even if the static field
        /// is reassigned later.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

        /// <summary>
        /// The constructor is internal, so only types in this assembly can derive from the class.
        /// Outside code obtains instances through the Create overloads.
        /// </summary>
        internal EventAddressInfo() : base() { }


		/// <summary>
        /// Creates new instance of <see cref="EventAddressInfo"/> message based on default data.
        /// </summary>
		public static EventAddressInfo Create()
		{
			// Returns the concrete data type upcast to the abstract base. The initial field values
			// come from EventAddressInfoData's parameterless constructor.
			return new EventAddressInfoData();
		}

		/// <summary>
        /// Creates new instance of <see cref="EventAddressInfo"/> message with all the data provided.
        /// </summary>
        public static EventAddressInfo Create
        (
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
			TimeStamp time
		)
        {
			// Arguments are forwarded by position, so their order must match the data
			// constructor's parameter list exactly. Many neighbours share a type: thisDN and
			// thisQueue are both strings, and callID and callState are both ints. A swapped pair
			// would still compile but would store values in the wrong fields.
			return new EventAddressInfoData(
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
				time
			);
        }

		/// <summary>
        /// Creates new instance of <see cref="EventAddressInfo"/> message with all the data provided.
        /// </summary>
		public static EventAddressInfo Create(TimeStamp time)
        {
			// Only the time stamp is passed on. Every other field gets whatever the one-argument
			// data constructor assigns.
			return new EventAddressInfoData (time);
        }

		#region TServerEvent Properties

		/// <summary>
		/// Each property is abstract with a getter and a setter, so the derived data type decides
		/// how values are stored and what an unset field returns. The same property set appears on
		/// EventMessageWaitingOff, so code written against these members reads both events alike.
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
		public abstract TimeStamp Time { get; set; }

		/// <summary>
		/// Gives access to the fields by name. The implementing type defines which names are
		/// accepted and what happens for an unknown name.
		/// </summary>
		public abstract object this[string name] { get; set; }
		/// <summary>
		/// Reports by name whether a field is present; the implementing type decides what counts as
		/// present.
		/// </summary>
		public abstract bool Contains(string name);
		/// <summary>
		/// The two flags go to the derived implementation unchanged. The parameterless ToString
		/// below calls this overload with both flags set to true.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);

		#endregion


        #region Message implementation

        public string Name
        {
			// The value comes from the MessageName constant, not from the runtime type. The
			// property is non-virtual, so derived types report the same name.
			get { return MessageName; }
        }

        public int Id
        {
			// The value comes from the MessageId constant, and the property is non-virtual, so
			// derived types cannot change the reported id.
			get { return MessageId; }
        }

        /// <summary>
        /// Overrides object.ToString, so string conversion, for example in interpolation or
        /// logging, goes through the two-flag overload.
        /// </summary>
        public override string ToString()
        {
            // Both flags are true here. What hide and truncate change in the output is decided by
            // the derived ToString(bool, bool).
            return ToString(true, true);
        }

        #endregion

        #region IProtocolDescriptionSupport Members

        /// <summary>
        /// This is the only virtual member in this region. A derived type may override it to supply
        /// an endpoint without assigning end_point.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            get { return end_point; }
        }

        public ProtocolDescription ProtocolDescription
        {
            // Returns the reference captured at construction, not a fresh read of the factory's
            // static field.
            get { return protocolDescr; }
        }

        public int ProtocolId
        {
            // Read-only through this property; only derived code can change protId.
            get { return protId; }
        }
        #endregion
    }
}
