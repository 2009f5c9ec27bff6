/*
 * Defines the abstract message type for the TServer event named "EventMessageWaitingOff" with id
 * 91, and exposes the same large set of call, party, agent and network attributes as
 * EventAddressInfo. Callers get instances through the static Create overloads. Each overload
 * builds an EventMessageWaitingOffData and returns it typed as this base, so callers never depend
 * on the concrete class. The derived type implements the abstract properties, the by-name indexer,
 * Contains and the two-flag ToString. This class provides the constant name and id, the
 * parameterless ToString and the protocol-description members, which read three protected fields.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// The attribute marks the type for runtime serialization. The fields below become part of the
	/// serialized state of a derived instance whose own type is also serializable.
	/// </summary>
	[Serializable()]
	public abstract class EventMessageWaitingOff
    : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// Returned by Name for every instance, so the reported name never depends on the concrete
		/// subclass.
		/// </summary>
		public const string MessageName = "EventMessageWaitingOff";
        /// <summary>
        /// Returned by Id; it is a per-type constant, not per-instance state.
        /// </summary>
        public const int MessageId = 91;
        /// <summary>
        /// Backing value for Endpoint. This class never assigns it, so it is null unless a derived
        /// class sets it.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// Backing value for ProtocolId. It remains 0 unless a derived class assigns it.
        /// </summary>
        protected int protId;

        /// <summary>
        /// Initialized from the static TServerProtocolFactory.protocolDescription as each instance
        /// is built, before the base constructor runs. A later reassignment of that static field
        /// does not reach existing instances.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

        /// <summary>
        /// The constructor is internal, so subclasses can only come from this assembly. External
        /// callers must use the Create overloads.
        /// </summary>
        internal EventMessageWaitingOff() : base() { }


		/// <summary>
        /// Creates new instance of <see cref="EventMessageWaitingOff"/> message based on default data.
        /// </summary>
		public static EventMessageWaitingOff Create()
		{
			// Hands back a new EventMessageWaitingOffData upcast to this base. Its starting field
			// values are whatever the data type's parameterless constructor sets.
			return new EventMessageWaitingOffData();
		}

		/// <summary>
        /// Creates new instance of <see cref="EventMessageWaitingOff"/> message with all the data provided.
        /// </summary>
        public static EventMessageWaitingOff Create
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
			// Arguments are passed on by position in declaration order, so this list and the data
			// constructor's parameters must stay aligned. Adjacent parameters often share a type:
			// otherDN and otherQueue are both strings, and otherTrunk and privateMsgID are both
			// ints. A reordering would compile silently and misassign fields.
			return new EventMessageWaitingOffData(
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
        /// Creates new instance of <see cref="EventMessageWaitingOff"/> message with all the data provided.
        /// </summary>
		public static EventMessageWaitingOff Create(TimeStamp time)
        {
			// Forwards only the time stamp. The remaining fields take the values chosen by the
			// one-argument data constructor.
			return new EventMessageWaitingOffData (time);
        }

		#region TServerEvent Properties

		/// <summary>
		/// All members here are abstract get/set pairs, so storage, defaults for unset fields and
		/// any checks on assignment belong to the derived data type. The set is the same as on
		/// EventAddressInfo.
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
		/// Reads and writes fields by name. Accepted names, and the result for an unknown name, are
		/// defined by the implementing type.
		/// </summary>
		public abstract object this[string name] { get; set; }
		/// <summary>
		/// Tells whether a named field is present; the meaning of present is up to the implementing
		/// type.
		/// </summary>
		public abstract bool Contains(string name);
		/// <summary>
		/// Abstract, so its output format is defined by the derived type. The parameterless
		/// ToString below always passes true for both hide and truncate.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);

		#endregion


        #region Message implementation

        public string Name
        {
			// Taken from the MessageName constant. The property is non-virtual, so every subclass
			// reports the same name.
			get { return MessageName; }
        }

        public int Id
        {
			// Taken from the MessageId constant. The property is non-virtual, so a subclass cannot
			// report a different id.
			get { return MessageId; }
        }

        /// <summary>
        /// Overrides object.ToString, so implicit string conversion of this message uses the
        /// two-flag overload.
        /// </summary>
        public override string ToString()
        {
            // Passes true for both flags; their effect on the text is decided by the derived
            // ToString(bool, bool).
            return ToString(true, true);
        }

        #endregion

        #region IProtocolDescriptionSupport Members

        /// <summary>
        /// Virtual, unlike ProtocolDescription and ProtocolId, so a derived type can compute the
        /// endpoint instead of relying on end_point.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            get { return end_point; }
        }

        public ProtocolDescription ProtocolDescription
        {
            // Returns the description reference captured when the instance was constructed.
            get { return protocolDescr; }
        }

        public int ProtocolId
        {
            // Has a getter only, so protId can be changed only from derived code.
            get { return protId; }
        }
        #endregion
    }
}
