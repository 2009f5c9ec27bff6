/*
 * Declares the abstract unregistered event message, shaped like the registered one but with its
 * own name, id 54 and no ControlMode attribute. Each static Create overload returns a new
 * EventUnregisteredData, which implements the abstract attribute properties, the string indexer
 * and Contains. The internal constructor keeps derivation inside this assembly, so Create is how
 * outside code obtains an instance. Name and Id report the constants, and ProtocolDescription is
 * taken from TServerProtocolFactory as each instance is built.
 */
using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.TServer; 

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Concrete subclasses must carry [Serializable] themselves, because the attribute does not
	/// pass down to derived types.
	/// </summary>
	[Serializable]
	public abstract class EventUnregistered: AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		public const string MessageName = "EventUnregistered";
		/// <summary>
		/// As a const, 54 is baked into callers at compile time, and it must not clash with
		/// EventRegistered's 53.
		/// </summary>
		public const int MessageId = 54;

		/// <summary>
		/// Only types in this assembly can call this, so EventUnregisteredData can derive while
		/// external code cannot.
		/// </summary>
		internal EventUnregistered()
			: base()
		{}

		/// <summary>
		/// This is null until a subclass sets it, and the virtual Endpoint property may be
		/// overridden instead.
		/// </summary>
		protected Endpoint end_point;
		public virtual Endpoint Endpoint
		{
			get { return end_point; }
		}

		/// <summary>
		/// The static value is read when the instance is created, before the base constructor body
		/// runs. A later change to TServerProtocolFactory.protocolDescription does not reach
		/// objects that already exist.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		}

		/// <summary>
		/// Nothing in this class assigns this field, so ProtocolId reads 0 unless a subclass writes
		/// it.
		/// </summary>
		protected int protId;
		public int ProtocolId
		{
			get { return protId; }
		}

		/// <summary>
		/// Creates new message of TypeMessage() type.
		/// </summary>
		public static EventUnregistered Create()
		{
			return new EventUnregisteredData();
		}

		/// <summary>
		/// The parameter list starts at accessNumber, with no controlMode, so a call written for
		/// EventRegistered.Create does not fit here. Adjacent same-typed parameters such as thisDN,
		/// thisQueue or thisTrunk and timeout can be transposed without a compile error.
		/// </summary>
		public static EventUnregistered Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Arguments go on to EventUnregisteredData in the same order they arrive, and the two
			// lists must stay aligned when either changes.
			return new EventUnregisteredData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);

		}

		/// <summary>
		/// Creates a new message of with specified parameters.
		/// </summary>
		public static EventUnregistered Create(TimeStamp time)
		{
			// Only the time is supplied, and all other attributes are left to the
			// EventUnregisteredData constructor.
			return new EventUnregisteredData(time);

		}

        #region Properties 

		/// <summary>
		/// The attribute set matches EventRegistered's except that ControlMode is absent.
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
		/// <summary>
		/// This is independent of XReferenceID, and the long Create has no parameter for it, so it
		/// is set only through the property or indexer.
		/// </summary>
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
		/// This reads or writes an attribute as an object by name, so the caller must cast the
		/// result to the attribute's type.
		/// </summary>
		public abstract object this[string name] { get; set; }

        #endregion

		/// <summary>
		/// This lets a caller check for a named attribute before going through the indexer.
		/// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		/// The getter is non-virtual and returns the constant, so every instance reports the same
		/// name.
		/// </summary>
		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		public int Id
		{
			get
			{
				return MessageId;
			}
		}

		/// <summary>
		/// The override decides how hide and truncate change the output.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);

		public override string ToString()
		{
			// Default string conversion always takes the path with hide and truncate both true.
			return ToString(true, true);
		}

	}
}
