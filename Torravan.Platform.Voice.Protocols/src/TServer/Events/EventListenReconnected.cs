/*
 * Defines the abstract form of message 107, "EventListenReconnected": a long list of typed,
 * settable fields plus access by string name, with the storage left to a subclass. Outside the
 * assembly, instances come only from the three static Create overloads, each of which builds an
 * EventListenReconnectedData and returns it as this base type. The base class supplies only the
 * shared parts: the constant name and id, an endpoint and protocol id read from protected fields,
 * and a protocol description captured from TServerProtocolFactory as each instance is built. The
 * parameterless ToString goes through the abstract two-flag overload.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// EventListenReconnected
    /// </summary>
    [System.Serializable]
	
    public abstract class EventListenReconnected : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		#region Public fields

		/// <summary>
		/// Name returns this for every instance. A const is copied into each assembly that reads it
		/// when that assembly is compiled, so a change here reaches other assemblies only after
		/// they are rebuilt.
		/// </summary>
		public const string MessageName = "EventListenReconnected";
		/// <summary>
		/// Id returns this, and the same compile-time copying applies. The value differs from
		/// EventPartyInfo's 109.
		/// </summary>
		public const int MessageId = 107;

		/// <summary>
		/// The Endpoint getter reads this field. Nothing in this class assigns it, so it stays null
		/// unless a subclass sets it.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.Endpoint end_point;
		/// <summary>
		/// ProtocolId reads this field. Nothing in this class assigns it, so it reads 0 until a
		/// subclass stores a value.
		/// </summary>
		protected int protId;

		/// <summary>
		/// The initializer runs for each new instance before any constructor body and captures
		/// whatever TServerProtocolFactory.protocolDescription holds at that moment. If the static
		/// is reassigned later, instances that already exist keep their old reference.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		#endregion

		#region Constructors

		/// <summary>
		/// Because this constructor is internal, only types in this assembly can derive from the
		/// class. Outside code must therefore obtain instances through Create.
		/// </summary>
		internal EventListenReconnected() { }

		/// <summary>
		/// Returns an EventListenReconnectedData made by its parameterless constructor, so which
		/// fields start out set depends on that type.
		/// </summary>
		public static EventListenReconnected Create()
		{
			return new EventListenReconnectedData();
		}

		/// <summary>
		/// There is one argument for each typed property except ReferenceID. That value has no
		/// parameter here and must be set through its property after creation.
		/// </summary>
		public static EventListenReconnected Create(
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
			// Arguments are passed by position. Many neighbouring parameters share a type (string,
			// int, ConnectionId, KeyValueCollection, DNRole, CallType), so reordering either list
			// still compiles but puts values into the wrong fields.
			return new EventListenReconnectedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}

		/// <summary>
		/// Use this when only the time stamp is known. The other fields are left however
		/// EventListenReconnectedData's time-only constructor sets them.
		/// </summary>
		public static EventListenReconnected Create(TimeStamp time)
		{
			return new EventListenReconnectedData(time);
		}

		#endregion


		#region IMessage members
		public string Name { get { return MessageName; } }

		public int Id { get { return MessageId; } }

		/// <summary>
		/// Passes true for both hide and truncate, so the default text is whatever the subclass
		/// produces with both flags on. Call the two-argument overload directly to get other
		/// output.
		/// </summary>
		public override string ToString()
		{
		  return ToString(true, true);		
		}

		/// <summary>
		/// Virtual, so a subclass may provide the endpoint another way. This version only returns
		/// end_point.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get { return end_point; }
		}

		#endregion

		#region IProtocolDescriptionSupport members

		/// <summary>
		/// Returns the reference captured when the instance was built, not a fresh read of the
		/// factory's static.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		}

		#endregion

		#region Public properties

		public int ProtocolId
		{
			get { return protId; }
		}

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
		/// The only typed property without a matching Create parameter. The xReferenceID argument
		/// fills XReferenceID, not this property.
		/// </summary>
		public abstract int ReferenceID { get; set; }
		/// <summary>
		/// Has the same ServerRole type as the ServerRole property, so the long Create overload
		/// accepts registrationCode and serverRole swapped without a compile error.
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
		/// The only field that the short Create overload fills directly.
		/// </summary>
		public abstract TimeStamp Time { get; set; }
		/// <summary>
		/// Access by string name is abstract, so the subclass alone decides which names are
		/// recognised and what type each value has.
		/// </summary>
		public abstract object this [string name] { get; set; }
		public abstract bool Contains(string name);
		/// <summary>
		/// Only the subclass interprets the two flags. The parameterless ToString above always
		/// passes true for both.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);
	

		#endregion
	}
}
