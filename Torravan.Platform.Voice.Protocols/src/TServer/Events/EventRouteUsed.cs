using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Notifies the client that the Network T-Server requested by this client to emulate the processing of a 
	/// specific call route has been followed.
	/// <p>
	/// Direction:  Server-side only
	/// </p>
	/// <p>
	/// Which Call-Related Messages Influence the Destination DN Received by Route Points
	/// </p>
	/// <p>
	///  If the switch discriminates between DNIS, the Destination DN (such as "5000") is considered
	///  to be (only) the dialed number — that is: the DNIS - in the following messages:
	///  <ul>
	///  <li><seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventAttachedData"/></li>
	///  <li><seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventDialing"/></li>
	///  <li><seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventRinging"/></li>
	///  <li><seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventRouteRequest"/></li>
	///  <li><seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventRouteUsed"/></li>
	///  <li><seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventQueued"/></li>
	///  <li><seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventLinkConnected"/></li>
	///  </ul>
	///  The original destination of the call (such as "3333" – the Network Target Address for the call at the time it entered the Network T-Server) can be found in the AttributeDNIS attribute in the <seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventRouteRequest"/> and
	/// <seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventRouteUsed"/> messages.
	/// </p>
	/// <p>
	/// Replies:    None.
	/// </p>
	/// </summary>
	[Serializable]
	public abstract class EventRouteUsed : AbstractMessageBase, IMessage, TServerEvent
	{
		/// <summary>
		/// Name and Id return this constant, and the protocol layer identifies the event by this
		/// exact string, so it has to stay paired with MessageId below. A const is copied into
		/// dependent assemblies at compile time, so changing it means rebuilding them. Until then
		/// they keep comparing against the old text.
		/// </summary>
		public const string MessageName = "EventRouteUsed";
		/// <summary>
		/// Numeric identifier of this event, returned by Id. EventRouteRequest uses 71, the value
		/// just before this one. The number is copied into callers at compile time, so a change
		/// reaches other assemblies only after they are rebuilt. Keep the name and number changing
		/// together, because code may match on either one.
		/// </summary>
		public const int MessageId = 72;
		/// <summary>
		/// The Endpoint property exposes this field. Nothing in this class writes it, so it stays
		/// null, the default for a reference field, until a derived class or other code in the
		/// assembly stores one. Readers of Endpoint must handle null on a freshly created event.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// The ProtocolId property exposes this field. Nothing in this class assigns it, so it
		/// reads 0, the default for an int, unless a derived class sets it. A zero does not by
		/// itself show a real protocol number.
		/// </summary>
		protected int protId;


		#region MEMBERS
		/// <summary>
		/// (Optional) Specifies a valid phone number with which
		/// a route point receiving an inbound call can prefix
		/// the call to return it to the network
		/// </summary>
		public abstract string AccessNumber { get; set; }
		/// <summary>
		/// (Optional) Indicates whether the server connection identified by the ConnID extension
		///  is secure (encrypted) or non-secure (clear text).
		/// <p>
		///  The status is represented by one of the following integer values:
		/// </p>
		/// <ul>
		/// <li>0 (<see cref="Torravan.Platform.Voice.Protocols.TServer.AddressInfoTypes.NotSet"/>)
		/// – Connection-status is not provided by the server.</li>
		/// <li>1 (<see cref="Torravan.Platform.Voice.Protocols.TServer.AddressInfoTypes.Secure"/>) – Secure connection.</li>
		/// <li>2 (<see cref="Torravan.Platform.Voice.Protocols.TServer.AddressInfoTypes.NonSecure"/>) 
		/// – Non-secure (unencrypted, clear text) connection.</li>
		/// <li>3 (<see cref="Torravan.Platform.Voice.Protocols.TServer.AddressInfoTypes.Fallback"/>) – Failback connection to non-secure port.</li>
		/// </ul>
		/// </summary>
		public abstract int AddressInfoStatus { get; set; }
		/// <summary>
		/// Specifies the type of connection address.
		/// </summary>
		public abstract AddressInfoType AddressInfoType { get; set; }
		/// <summary>
		/// (Optional) Identifies the type of network address identified by the Location attribute.
		/// <p>
		/// The status is represented by one of the following integer values:
		/// </p>
		/// <ul>
		/// <li>0 (<see cref="Torravan.Platform.Voice.Protocols.TServer.AddressTypes.IP"/>) – IP address.</li>
		/// <li>1 (<see cref="Torravan.Platform.Voice.Protocols.TServer.AddressTypes.URL"/>) – URL address.</li>
		/// </ul>
		/// </summary>
		public abstract AddressType AddressType { get; set; }
		/// <summary>
		/// (Optional) Specifies the agent who is logged in
		/// </summary>
		public abstract string AgentID { get; set; }
		/// <summary>
		/// (Optional) Specifies the mode of the agent's work. Use of this attribute is optional.
		/// </summary>
		public abstract AgentWorkMode AgentWorkMode { get; set; }
		/// <summary>
		/// (Optional) Specifies the Automatic Number Identification (ANI) attribute.
		/// </summary>
		public abstract string ANI { get; set; }
		/// <summary>
		/// (Optional) Indicates the value of the 'name' attribute of the Application. It may be used instead of ClientName for exchanging identification information between the client and Server. Using ClientName is recommended, as the ApplicationName attribute could be a subject of change during Modification  of the connection between the Server and Client.
		/// </summary>
		public abstract string ApplicationName { get; set; }
		/// <summary>
		/// Indicates the unique identifier of a call that has reached a party
		/// monitored by a T-Server or a SIP Server.
		/// <p>
		/// A value may be assigned by a network switch or captured from a
		/// network signaling protocol. The valid set of values accepted
		///  by the Call-ID attribute include the full range of
		/// integers that can be represented by a signed,
		/// 32-bit integer (0...2,147,483,647)
		/// </p>
		/// </summary>
		public abstract int CallID { get; set; }
		/// <summary>
		/// (Optional) Identifies the status of information provided with the 
		/// <seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventInfo"/> message
		/// </summary>
		public abstract CallInfoType CallInfoType { get; set; }
		/// <summary>
		/// (Optional) Identifies the state of the call at the switch level.
		/// </summary>
		public abstract int CallState { get; set; }
		/// <summary>
		/// (Optional) Indicates the type of a call.
		/// </summary>
		public abstract CallType CallType { get; set; }
		/// <summary>
		/// (Optional) Identifies a set of T-Server capabilities.
		/// </summary>
		public abstract EventMask Capabilities { get; set; }
		/// <summary>
		/// (Optional) Specifies the reason for a call-related event.
		/// <p>
		/// <p>
		/// Note:
		///  Reason values are universal, unless switch-specific reason values provide more detail.
		///  Therefore, in the first release of a new call model, the following values of the Reason header may be used.
		/// </p>
		/// Values description:
		/// </p>
		/// <ul>
		/// <li>200 (<see cref="Torravan.Platform.Voice.Protocols.TServer.Causes.OK"/>) –Normal call clearing.</li>
		/// <li>300 (<see cref="Torravan.Platform.Voice.Protocols.TServer.Causes.Removed"/>) – 
		/// Call removed; usually from a queue to an agent.</li>
		/// <li>404 (<see cref="Torravan.Platform.Voice.Protocols.TServer.Causes.NotFound"/>)
		///  – Call not found: either invalid ConnID, or call has failed/cleared.</li>
		/// <li>408 (<see cref="Torravan.Platform.Voice.Protocols.TServer.Causes.Timeout"/>) – Timeout: party does not answer.</li>
		/// <li>500 (<see cref="Torravan.Platform.Voice.Protocols.TServer.Causes.Error"/>) – Unexpected error.</li>
		/// <li>503 (<see cref="Torravan.Platform.Voice.Protocols.TServer.Causes.TempError"/>) – Temporary error: should try later.</li>
		/// <li>603 (<see cref="Torravan.Platform.Voice.Protocols.TServer.Causes.Decline"/>) – Call declined by target (e.g., by THandler).</li>
		/// </ul>
		/// </summary>
		public abstract Cause Cause { get; set; }
		/// <summary>
		/// (Optional) Specifies the name of the client application. Use of this attribute is optional.
		/// </summary>
		public abstract int ClientID { get; set; }
		/// <summary>
		/// Collects DTMF digits input
		/// </summary>
		public abstract string CollectedDigits { get; set; }
		/// <summary>
		/// Indicates the unique identifier of a telephone call.
		/// <p>
		/// Within a single switch or trunk, this identifier is guaranteed to
		/// be unique. However, T-Server cannot guarantee
		/// the global uniqueness of this value.
		/// </p>
		/// </summary>
		public abstract ConnectionId ConnID { get; set; }
		/// <summary>
		/// <p>
		/// (Optional) Contains the identifiers of a person or an account
		/// associated with the call.
		/// </p>
		/// <p>
		/// How the value of this attribute is set depends on your T-Server type.
		/// For details, refer to the T-Server-specific reference guide
		/// under this term in alphabetical order.
		/// </p>
		/// </summary>
		public abstract string CustomerID { get; set; }
		/// <summary>
		/// (Optional) Indicates the dialed number (DNIS) attribute.
		/// </summary>
		public abstract string DNIS { get; set; }
		/// <summary>
		/// (Optional) Specifies the error code assigned to the Agent.
		/// <p>
		/// 0 indicates no errors.
		/// </p>
		/// </summary>
		public abstract int ErrorCode { get; set; }
		/// <summary>
		/// (Optional) Provides additional information about the ErrorCode.
		/// </summary>
		public abstract string ErrorMessage { get; set; }
		/// <summary>
		/// (Optional) Contains extended attributes, if any are defined for the event.
		/// </summary>
		public abstract KeyValueCollection Extensions { get; set; }
		/// <summary>
		/// (Optional) Specifies the identifier that the file write is made to.
		/// </summary>
		public abstract int FileHandle { get; set; }
		/// <summary>
		/// (Optional) Indicates the unique identifier of the first call involved
		/// in a transfer operation.
		/// </summary>
		public abstract ConnectionId FirstTransferConnID { get; set; }
		/// <summary>
		/// (Optional) Identifies whether 'forward' mode takes place for the given call.
		/// </summary>
		public abstract ForwardMode ForwardMode { get; set; }
		/// <summary>
		/// (Optional) Specifies the ID of the agent's home location.
		/// </summary>
		public abstract string HomeLocation { get; set; }
		/// <summary>
		/// (Optional) Contains the value of the most recently SetInboundNotification-collected
		/// digit received by T-Server.
		/// </summary>
		public abstract int LastCollectedDigit { get; set; }
		/// <summary>
		/// (Optional) Indicates the unique identifier of the last call involved in a 
		/// transfer operation. This corresponds to the call that is merged to the 
		/// PartyConnID attribute.
		/// </summary>
		public abstract ConnectionId LastTransferConnID { get; set; }
		/// <summary>
		/// (Optional) Specifies the network address to which the message is sent, or from
		/// which the message originated.
		/// </summary>
		public abstract string Location { get; set; }
		/// <summary>
		/// (Optional) Reserved. Indicates the type of information provided with the 
		/// <seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventRouteUsed"/> message.
		/// </summary>
		public abstract LocationInfoType LocationInfoType { get; set; }
		/// <summary>
		///  (Optional) Specifies the call type if the call is redirected.
		/// </summary>
		public abstract MakeCallType MakeCallType { get; set; }
		/// <summary>
		/// (Optional) Specifies whether notification about a subsequent 
		/// call from the state of dialing, routing, or delivery.
		/// </summary>
		public abstract MonitorNextCallType MonitorNextCallType { get; set; }
		/// <summary>
		/// (Optional) Contains the global unique identifier of a
		/// call at the network level. 
		/// </summary>
		public abstract long NetworkCallID { get; set; }
		/// <summary>
		/// (Optional) Specifies the state of destination for a call
		/// to a destination on another node.
		/// </summary>
		public abstract NetworkCallState NetworkCallState { get; set; }
		/// <summary>
		/// (Optional) Indicates the dialed number in the format received by
		/// the originating T-Server's routing point (route point directory number, 
		/// or translation route point directory number) before any conversion by
		/// Network T-Server. This value is returned by the NetworkTargetAddressAttribute attribute.
		/// </summary>
		public abstract string NetworkDestDN { get; set; }
		/// <summary>
		/// (Optional) Specifies the on-hook status of the destination's party.
		/// </summary>
		public abstract NetworkDestState NetworkDestState { get; set; }
		/// <summary>
		/// (Optional) Contains the unique identifier of the node that the
		/// Network T-Server received when a message identified the current
		///  network destination (either a local T-Server, or a remote T-Server in another node).
		/// </summary>
		public abstract int NetworkNodeID { get; set; }
		/// <summary>
		/// (Optional) Contains the ANI-related attribute received by the Network T-Server.
		/// <p>
		/// The Network T-Server constructs the value of this attribute according to how
		/// ANI-related information was received from the originating switch.
		/// </p>
		/// <p>
		/// This attribute is returned by the ANI-RelatedDataAttribute attribute.
		/// </p>
		/// </summary>
		public abstract string NetworkOrigDN { get; set; }
		/// <summary>
		/// (Optional) Specifies the final role of the originating DN in
		/// a call consultation before the call has been established.
		/// </summary>
		public abstract NetworkPartyRole NetworkPartyRole { get; set; }
		/// <summary>
		/// (Optional) Contains the opposite directory number of an established connection.
		/// <p>
		/// Use of this attribute depends on your T-Server and network configurations.
		/// Use of this attribute is optional. If desired, it can be configured through 
		/// T-Server options.
		/// </p>
		/// </summary>
		public abstract string OtherDN { get; set; }
		/// <summary>
		/// (Optional) Specifies the type of the route used, when routing to an 
		/// external destination. Use of this attribute is optional.
		/// </summary>
		public abstract DNRole OtherDNRole { get; set; }
		/// <summary>
		/// (Optional) Specifies the name of the queue from which the call has been
		/// retrieved. Use of this attribute is optional. If desired, it can be configured through T-Server options.
		/// </summary>
		public abstract string OtherQueue { get; set; }
		/// <summary>
		/// (Optional) Indicates the original trunk of an inbound call. Use of this
		/// attribute is optional.
		/// </summary>
		public abstract int OtherTrunk { get; set; }
		/// <summary>
		/// (Optional) Specifies the named location where the call is interacting with
		/// the agent. Use of the attribute is optional. T-Server generates a default value to be sent to StatServer.
		/// </summary>
		public abstract string Place { get; set; }
		/// <summary>
		/// (Optional) Contains the unique identifier of the preceding
		/// call's connection that is being referenced by a <seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventReferred"/>
		/// message. This connection identifier is prior to a <seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventReleased"/> message.
		/// </summary>
		public abstract ConnectionId PreviousConnID { get; set; }
		/// <summary>
		/// (Optional) Specifies the message sequence number in the file being written to for a logging event.
		/// </summary>
		public abstract int PrivateMsgID { get; set; }
		/// <summary>
		/// (Optional) Provides information to an agent on why a call event was sent.
		/// </summary>
		public abstract KeyValueCollection Reasons { get; set; }
		/// <summary>
		///  (Optional) Specifies the far end directory number at the switch, for use
		///  with <seealso cref="Torravan.Platform.Voice.Protocols.TServer.RequestMakeCall"/>, <seealso cref="Torravan.Platform.Voice.Protocols.TServer.RequestAnswerCall"/>,
		///  <seealso cref="Torravan.Platform.Voice.Protocols.TServer.RequestSendDigits"/>, and <seealso cref="Torravan.Platform.Voice.Protocols.TServer.RequestPlayTone"/> requests.
		/// </summary>
		public abstract string RemoteDN { get; set; }
		/// <summary>
		/// (Optional) Indicates the reference identifier in a request message from T-Server's client.
		/// <p>
		/// T-Server copies the value assigned by the client to the outgoing request 
		/// message to all related messages sent to the client.
		/// </p>
		/// <p>
		/// This attribute affects outbound processing only.
		/// </p>
		/// </summary>
		public abstract int ReferenceID { get; set; }
		/// <summary>
		/// (Optional) Specifies the role of the server with which the client is
		/// registering at the time the indicated event occurred. Use of this attribute is optional.
		/// </summary>
		public abstract ServerRole RegistrationCode { get; set; }
		/// <summary>
		/// Specifies the route type.
		/// </summary>
		public abstract RouteType RouteType { get; set; }
		/// <summary>
		/// (Optional) Identifies the role in which, at the time the indicated event occurred,
		/// the server-side application connection was being used by the client registering with the server.
		/// Use of this attribute is optional.
		/// </summary>
		public abstract ServerRole ServerRole { get; set; }
		/// <summary>
		/// (Optional) Reserved for future use.
		/// </summary>
		public abstract string ServerVersion { get; set; }
		/// <summary>
		/// (Optional) Reserved for future use.
		/// </summary>
		public abstract string ServerXCapabilities { get; set; }
		/// <summary>
		/// (Optional) Specifies the session identifier of the client that
		/// originated a request.
		/// </summary>
		public abstract int SessionID { get; set; }
		/// <summary>
		///  (Optional) Specifies the telephone directory number of a third party in a call.
		/// </summary>
		public abstract string ThirdPartyDN { get; set; }
		/// <summary>
		/// (Optional) Specifies the line type of a third party.
		/// </summary>
		public abstract DNRole ThirdPartyDNRole { get; set; }
		/// <summary>
		/// (Optional) Specifies the name of the queue to which the call is queued. 
		/// </summary>
		public abstract string ThirdPartyQueue { get; set; }
		/// <summary>
		/// (Optional) Indicates the trunk of a third party in a call. 
		/// This attribute affects outbound processing only.
		/// </summary>
		public abstract int ThirdPartyTrunk { get; set; }
		/// <summary>
		///  (Optional) Contains the directory number or identifier of the DN
		///  or Agent involved with the event reported by the 
		/// <seealso cref="Torravan.Platform.Voice.Protocols.TServer.EventRinging"/> message.
		/// </summary>
		public abstract string ThisDN { get; set; }
		/// <summary>
		/// (Optional) Specifies the role of the DN involved in the Routing transaction
		/// indicated by the event.
		/// </summary>
		public abstract DNRole ThisDNRole { get; set; }
		/// <summary>
		/// (Optional) Contains the name of the queue DN the Call entered.
		/// </summary>
		public abstract string ThisQueue { get; set; }
		/// <summary>
		/// (Optional) Indicates the trunk of the current party in a call.
		/// This attribute affects outbound processing only.
		/// </summary>
		public abstract int ThisTrunk { get; set; }
		/// <summary>
		/// (Optional) Specifies a timeout interval, in seconds.
		/// </summary>
		public abstract int Timeout { get; set; }
		/// <summary>
		/// (Optional) Indicates the connection identifier of the call that resulted from a
		/// <seealso cref="Torravan.Platform.Voice.Protocols.TServer.RequestSingleStepTransfer"/> or <seealso cref="Torravan.Platform.Voice.Protocols.TServer.RequestInitiateTransfer"/> request, 
		/// or <seealso cref="Torravan.Platform.Voice.Protocols.TServer.RequestSingleStepConference"/> or <seealso cref="Torravan.Platform.Voice.Protocols.TServer.RequestInitiateConference"/>.
		/// </summary>
		public abstract ConnectionId TransferConnID { get; set; }
		/// <summary>
		/// (Optional) Specifies the call identifier in the network that the transferred call
		/// may be known by another T-Server. Use of this attribute is optional.
		/// </summary>
		public abstract int TransferredNetworkCallID { get; set; }
		/// <summary>
		/// (Optional) Specifies the ID of node where a transferred call
		/// may be known by another T-Server. Use of this attribute is optional.
		/// </summary>
		public abstract int TransferredNetworkNodeID { get; set; }
		/// <summary>
		/// (Optional) Defines the treatment the call should receive, along with any
		/// additional instructions that may be required for the specified treatment.
		///  Use of this attribute is optional.
		/// </summary>
		public abstract KeyValueCollection TreatmentParameters { get; set; }
		/// <summary>
		/// (Optional) Defines the type of treatment the call should receive. Use of this
		/// attribute is optional.
		/// </summary>
		public abstract TreatmentType TreatmentType { get; set; }
		/// <summary>
		/// (Optional) Contains user-defined key-value pairs. If there are no user
		/// data pairs, this attribute may be left blank.
		/// </summary>
		public abstract KeyValueCollection UserData { get; set; }
		/// <summary>
		/// (Optional) Specifies the event sent by T-Server to the client that
		/// makes a multiway call request.
		/// </summary>
		public abstract int UserEvent { get; set; }
		/// <summary>
		/// (Optional) Indicates the reference identifier in a request message from T-Server's client.
		/// <p>
		/// T-Server copies the value assigned by the client to the outgoing request 
		/// message to all related messages sent to the client.
		/// </p>
		/// <p>
		/// This attribute affects outbound processing only.
		/// </p>
		/// </summary>
		public abstract int XReferenceID { get; set; }
		/// <summary>
		/// Holds call identifier (UUID) which remains the same when call moves between 
		/// DNs on different Call Servers (for example, different switches).
		/// By default, expected value: 32 alphanumeric characters and -_~@.
		/// </summary>
		public abstract string CallUuid { get; set; }
		/// <summary>
		/// (Optional) Specifies the new call UUID identifier that will be set for the call.
		/// </summary>
		public abstract string NewCallUuid { get; set; }
		/// <summary>
		/// (Optional) Holds the original call identifier (UUID) for call for NotifyCallInfoMessage.
		/// </summary>
		public abstract string OriginalCallUuid { get; set; }
		/// <summary>
		/// (Optional) Holds the participant identifier (UUID) that the call belongs to. 
		/// Format is the same as for other UUID attributes.
		/// </summary>
		public abstract string PartyUuid { get; set; }
		/// <summary>
		/// (Optional) Holds the previous call identifier (UUID) for FSM-specific message.
		/// </summary>
		public abstract string RefCallUuid { get; set; }
		/// <summary>
		/// Contains the reliability of the call data in this event. This can be 
		/// <seealso cref="Torravan.Platform.Voice.Protocols.TServer.Reliability.High"/> (the reliability of the 
		/// receiving route is high), <seealso cref="Torravan.Platform.Voice.Protocols.TServer.Reliability.Medium"/> 
		/// (the reliability of receiving route is medium), or 
		/// <seealso cref="Torravan.Platform.Voice.Protocols.TServer.Reliability.Low"/>
		/// (the reliability of receiving route is low).
		/// </summary>
		public abstract Reliability Reliability { get; set; }
		/// <summary>
		/// Holds the T-server start time. 
		/// </summary>
		public abstract long ServerStartTime { get; set; }
		/// <summary>
		/// Holds the event sequence number within the call identifier (UUID). 
		/// </summary>
		public abstract long EventSequenceNumber { get; set; }
		/// <summary>
		/// Holds a code that indicates the media server type involved in the 
		/// announcement; for example, to identify the media server playing an announcement.
		/// </summary>
		public abstract MediaType MediaType { get; set; }
		/// <summary>
		/// Holds local call type of the event for network calls and for universal calls.
		/// </summary>
		public abstract CallType LocalCallType { get; set; }
		/// <summary>
		/// Holds call type of the call that led up to the call with 
		/// an extendable call type, such as Internal.
		/// </summary>
		public abstract CallType PropagatedCallType { get; set; }
		/// <summary>
		/// Holds ID of the subscription (which may include multiple events or event type) 
		/// that Workspace is processing.
		/// </summary>
		public abstract string SubscriptionID { get; set; }
		/// <summary>
		/// Holds an opaque data structure for interaction related history that may include routing history such as queues or interaction type values.
		/// </summary>
		public abstract CallHistoryInfo CallHistory { get; set; }
		/// <summary>
		/// Holds the time stamp of the event.
		/// </summary>
		public abstract TimeStamp Time { get; set; }
		/// <summary>
		/// Returns indexed value of the parameter by its name.
		/// </summary>
		public abstract object this[string name] { get; set; }

		/// <summary>
		/// Abstract lookup companion to the string indexer above. The concrete message class
		/// implements it and decides how attribute names are matched. Callers can test for an
		/// attribute by name before reading it through the indexer.
		/// </summary>
		public abstract bool Contains(string name);

		/// <summary>
		/// Both formatting switches are left to the derived class. The parameterless ToString
		/// override below always passes true for both, so implicit conversions and logs use that
		/// setting.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);
		#endregion

		/// <summary>
		/// Internal, so only this assembly can derive from the class. Outside code cannot subclass
		/// it and must use the static Create methods, which always return an EventRouteUsedData.
		/// Every instance that other assemblies see therefore has that one concrete layout.
		/// </summary>
		internal EventRouteUsed()
		{
		}

		/// <summary>
		/// Returns a new EventRouteUsedData built by its parameterless constructor, with no
		/// attributes and no time stamp supplied. Each call returns a separate instance, typed as
		/// the abstract class so callers do not depend on the concrete type.
		/// </summary>
		public static EventRouteUsed Create()
		{
			return new EventRouteUsedData();
		}

	    /// <summary>
	    /// This initializer runs per instance, at construction, and copies the value
	    /// TServerProtocolFactory.protocolDescription holds at that moment. A null static at that
	    /// time leaves this instance with null, and later changes to the static do not reach events
	    /// already built. ProtocolDescription returns this stored copy.
	    /// </summary>
	    protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		/// <summary>
		/// The full overload takes every attribute in one call, in the same order as the property
		/// declarations above. Many adjacent parameters share a type: runs of string, int,
		/// ConnectionId, DNRole, ServerRole, CallType and KeyValueCollection. A swapped pair at a
		/// call site or in the forwarding call compiles cleanly but moves values into the wrong
		/// attributes, and named arguments guard against this. The time stamp comes last, and
		/// callers that set only time should use the single-argument overload.
		/// </summary>
		public static EventRouteUsed Create(string accessNumber, int addressInfoStatus,
            AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI,
			string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities,
			Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode,
			string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID,
			ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location,
			LocationInfoType locationInfoType, MakeCallType makeCallType,
			MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN,
			NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole,
			string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID,
			int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode,
			RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID,
			string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN,
			DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID,
			int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData,
			int userEvent, int xReferenceID, string callUuid,
			string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability,
			long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory,
			TimeStamp time
			)
		{
			// Forwards every argument unchanged and by position to the EventRouteUsedData
			// constructor. This list must follow the parameter list above exactly, because the
			// compiler cannot catch misplaced values of the same type. For example, swapping
			// thisQueue and thirdPartyQueue, both strings, would build and silently exchange them.
			// Adding or removing an attribute means changing this list, the parameter list and the
			// constructor at the same position.
			return new EventRouteUsedData(accessNumber, addressInfoStatus,
				addressInfoType, addressType, agentID, agentWorkMode, aNI,
				applicationName, callID, callInfoType, callState, callType, capabilities,
				cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode,
				errorMessage, extensions, fileHandle, firstTransferConnID,
				forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location,
				locationInfoType, makeCallType,
				monitorNextCallType, networkCallID, networkCallState, networkDestDN,
				networkDestState, networkNodeID, networkOrigDN, networkPartyRole,
				otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID,
				privateMsgID, reasons, remoteDN, registrationCode,
				routeType, serverRole, serverVersion, serverXCapabilities, sessionID,
				thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN,
				thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID,
				transferredNetworkNodeID, treatmentParameters, treatmentType, userData,
				userEvent, xReferenceID, callUuid, newCallUuid,
				originalCallUuid, partyUuid, refCallUuid,  reliability, serverStartTime, eventSequenceNumber,
				mediaType, localCallType, propagatedCallType, subscriptionID, callHistory,
				time);
		}

		/// <summary>
		/// Overload for an event that starts with only its time stamp set and everything else left
		/// to the concrete class's defaults. It differs from the parameterless Create only in
		/// passing time to the EventRouteUsedData constructor, which decides what a null time
		/// means.
		/// </summary>
		public static EventRouteUsed Create(TimeStamp time)
		{
			return new EventRouteUsedData(time);
		}

        #region Properties
        /// <summary>
        /// Always the constant MessageName, the same for every instance and matching the class name
        /// string.
        /// </summary>
        public string Name { get { return MessageName; } }
        /// <summary>
        /// Always the constant MessageId, 72. This does not depend on any attribute the instance
        /// carries.
        /// </summary>
        public int Id { get { return MessageId; } }

        /// <summary>
        /// Overrides object.ToString by calling the two-flag overload with true for both hide and
        /// truncate. Interpolation, concatenation and debugger displays all use that setting, and
        /// other output needs a direct call to ToString(bool, bool).
        /// </summary>
        public override string ToString()
        {
            return ToString(true, true);
        }

        /// <summary>
        /// Virtual, so a derived class can supply the endpoint another way. The base version
        /// returns the stored field, which is null until assigned.
        /// </summary>
        public virtual Endpoint Endpoint { get { return end_point; } }

		/// <summary>
		/// Returns the description captured when this instance was constructed, not a fresh read of
		/// TServerProtocolFactory. It can be null if the factory's static was null at that moment.
		/// </summary>
		public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
        /// <summary>
        /// Returns the protected protId field, which is 0 unless a derived class or assembly code
        /// sets it.
        /// </summary>
        public int ProtocolId { get { return protId; } }
        #endregion
    };
}
