using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using CK = Torravan.Platform.Commons.Collections.KeyValueCollection;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// The <c>EventPrimaryChanged</c> message is sent by a backup server
	/// (and only a backup server) to notify clients that it has changed its role
	/// to primary.
	/// <list type="table">
	/// <item>
	/// <term>Reference:</term>
	/// <description><para>This message corresponds to the <b>EventPrimaryChanged</b>
	/// protocol message (see the Voice Platform SDK .NET API Reference).</para>
	/// </description>
	/// </item>
	/// </list>
	/// This class has the following attributes:
	/// <list type="table">
	/// <listheader>
	/// <term>Attribute</term>
	/// <description>Description</description>
	/// </listheader>
	/// <item>
	/// <term>Name</term>
	/// <description>Gets the message name.</description>
	/// </item>
	/// </list>
	/// </summary>
	[Serializable]
	public abstract class EventPrimaryChanged : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		#region Public variables
		/// <summary>
		/// Defines the event's name.
		/// </summary>
		public const string MessageName = "EventPrimaryChanged";

		/// <summary>
		/// Defines the numeric type of the event.
		/// </summary>
		public const int MessageId = 133;

		#endregion
		#region Private variables
		/// <summary>
		/// Nothing in this class assigns the endpoint, so it stays null until a derived type or the
		/// framework sets it, and the Endpoint property returns whatever is held here at the time
		/// of the call.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.Endpoint end_point;

		/// <summary>
		/// The protocol id starts at zero and no code in this class ever changes it, so ProtocolId
		/// reports zero until a derived type or the framework assigns a value.
		/// </summary>
		protected int protId;

		#endregion
		#region Accessors

		/// <summary>
		/// <para>Specifies the AccessNumber of the call.</para>
		/// </summary>
		public abstract string AccessNumber { get; set; }

		/// <summary>
		/// <para>Specifies the AddressInfoStatus of the event.</para>
		/// </summary>
		public abstract int AddressInfoStatus { get; set; }


		/// <summary>
		/// <para>Specifies the AddressInfoType of the event.</para>
		/// </summary>
		public abstract AddressInfoType AddressInfoType { get; set; }


		/// <summary>
		/// <para>Specifies the AddressType of the event.</para>
		/// </summary>
		public abstract AddressType AddressType { get; set; }


		/// <summary>
		/// <para>Specifies the ThisQueue agent's identifier value.</para>
		/// </summary>
		public abstract string AgentID { get; set; }


		/// <summary>
		/// <para>Specifies the AgentWorkMode of the event.</para>
		/// </summary>
		public abstract AgentWorkMode AgentWorkMode { get; set; }


		/// <summary>
		/// <para>Specifies the ANI of the call.</para>
		/// </summary>
		public abstract string ANI { get; set; }


		/// <summary>
		/// <para>Specifies the ApplicationName of the event.</para>
		/// </summary>
		public abstract string ApplicationName { get; set; }


		/// <summary>
		/// <para>
		/// Specifies the identifier of the call that has been changed preserving
		/// its history (as reflected in the HistoryLogCall structure).
		/// </para>
		/// </summary>
		public abstract int CallID { get; set; }


		/// <summary>
		/// <para>Specifies the CallInfoType of the event.</para>
		/// </summary>
		public abstract CallInfoType CallInfoType { get; set; }


		/// <summary>
		/// <para>Specifies the state of the call.</para>
		/// </summary>
		public abstract int CallState { get; set; }


		/// <summary>
		/// <para>Specifies the type of the call.</para>
		/// </summary>
		public abstract CallType CallType { get; set; }


		/// <summary>
		/// <para>Specifies the capabilities of the connection.</para>
		/// </summary>
		public abstract EventMask Capabilities { get; set; }


		/// <summary>
		/// <para>Specifies the Cause of the event.</para>
		/// </summary>
		public abstract Cause Cause { get; set; }


		/// <summary>
		/// <para>Specifies the identifier of the client connection.</para>
		/// </summary>
		public abstract int ClientID { get; set; }


		/// <summary>
		/// <para>Specifies the CollectedDigits of the call.</para>
		/// </summary>
		public abstract string CollectedDigits { get; set; }


		/// <summary>
		/// <para>Specifies the unique connection identifier (CTI link).</para>
		/// </summary>
		public abstract ConnectionId ConnID { get; set; }


		/// <summary>
		/// <para>Specifies the CustomerID of the call.</para>
		/// </summary>
		public abstract string CustomerID { get; set; }


		/// <summary>
		/// <para>Specifies the DNIS of the call.</para>
		/// </summary>
		public abstract string DNIS { get; set; }


		/// <summary>
		/// <para>Specifies the error code.</para>
		/// </summary>
		public abstract int ErrorCode { get; set; }


		/// <summary>
		/// <para>Specifies the error message.</para>
		/// </summary>
		public abstract string ErrorMessage { get; set; }


		/// <summary>
		/// <para>Specifies the extended attributes, if any, associated with the event.</para>
		/// </summary>
		public abstract CK Extensions { get; set; }


		/// <summary>
		/// <para>Specifies the FileHandle of the call.</para>
		/// </summary>
		public abstract int FileHandle { get; set; }


		/// <summary>
		/// <para>
		/// The unique identifier for the connection, as created by the automatic call distributor
		/// (ACD), which first received and transferred the call.
		/// </para>
		/// </summary>
		public abstract ConnectionId FirstTransferConnID { get; set; }


		/// <summary>
		/// <para>Specifies the ForwardMode of the event.</para>
		/// </summary>
		public abstract ForwardMode ForwardMode { get; set; }


		/// <summary>
		/// <para>Specifies the HomeLocation of the event.</para>
		/// </summary>
		public abstract string HomeLocation { get; set; }


		/// <summary>
		/// <para>Specifies the LastCollectedDigit of the call.</para>
		/// </summary>
		public abstract int LastCollectedDigit { get; set; }


		/// <summary>
		/// <para>
		/// The unique identifier for the connection, as created by the Automatic
		/// Call Distributor (ACD), which last received and transferred the call.
		/// This identifier can provide a powerful tool in distributed ACD network
		/// environments, especially when used with the ThisDN and ThisQueue fields
		/// to identify an agent involved in a call.
		/// </para>
		/// </summary>
		public abstract ConnectionId LastTransferConnID { get; set; }


		/// <summary>
		/// <para>Specifies the Location of the event.</para>
		/// </summary>
		public abstract string Location { get; set; }


		/// <summary>
		/// <para>Specifies the LocationInfoType of the event.</para>
		/// </summary>
		public abstract LocationInfoType LocationInfoType { get; set; }


		/// <summary>
		/// <para>Specifies the type of the call.</para>
		/// </summary>
		public abstract MakeCallType MakeCallType { get; set; }


		/// <summary>
		/// <para>Specifies the type of the call.</para>
		/// </summary>
		public abstract MonitorNextCallType MonitorNextCallType { get; set; }


		/// <summary>
		/// <para>
		/// Specifies the network-wide identifier of the call, if the call arrived on
		/// a network trunk.
		/// </para>
		/// </summary>
		public abstract long NetworkCallID { get; set; }


		/// <summary>
		/// <para>Specifies the state of the network call.</para>
		/// </summary>
		public abstract NetworkCallState NetworkCallState { get; set; }


		/// <summary>
		/// <para>
		/// Identifies the network target destination of the call, if the call
		/// arrived on a network trunk or was originated on a peer T-Server.
		/// </para>
		/// </summary>
		public abstract string NetworkDestDN { get; set; }


		/// <summary>
		/// <para>Specifies the state of the network target destination.</para>
		/// </summary>
		public abstract NetworkDestState NetworkDestState { get; set; }


		/// <summary>
		/// <para>Specifies the network destination node identifier (DestNNodeID).</para>
		/// </summary>
		public abstract int NetworkNodeID { get; set; }


		/// <summary>
		/// <para>
		/// Identifies the network point of origin of the call, if the call arrived
		/// on a network trunk or originated on a peer T-Server using
		/// network-global call reference ID.
		/// </para>
		/// </summary>
		public abstract string NetworkOrigDN { get; set; }


		/// <summary>
		/// <para>Specifies the NetworkPartyRole of the connection.</para>
		/// </summary>
		public abstract NetworkPartyRole NetworkPartyRole { get; set; }


		/// <summary>
		/// <para>
		/// Identifies the DN to which a conference or transfer is destined, or the
		/// DN that has been engaged in the consultation call. Always the same as
		/// the DNDialed field in outbound reports.
		/// </para>
		/// </summary>
		public abstract string OtherDN { get; set; }


		/// <summary>
		/// <para>Specifies the type of the other DN.</para>
		/// </summary>
		public abstract DNRole OtherDNRole { get; set; }


		/// <summary>
		/// <para>
		/// Identifies the virtual queue (VDN) of the call when it was queued before
		/// it was transferred or conferenced, or the queue that is an initial
		/// target of a consultation call. Always the same as the DNQueued field in
		/// "Distribution" records.
		/// </para>
		/// </summary>
		public abstract string OtherQueue { get; set; }


		/// <summary>
		/// <para>Specifies the OtherTrunk of the event.</para>
		/// </summary>
		public abstract int OtherTrunk { get; set; }


		/// <summary>
		/// <para>
		/// Shows the final destination to which the call has been routed upon its
		/// delivery to the agent. It can be the ThisDN of an internal agent, the
		/// trunk number of a trunk that routed the call, the Routing Point number
		/// (if the call was not queued before being routed to the agent), or the
		/// Voice Mail Unit number (if the call was rerouted to it).
		/// </para>
		/// </summary>
		public abstract string Place { get; set; }


		/// <summary>
		/// <para>
		/// Specifies the identifier of the consultation call, if a consultation
		/// call exists, provided the action that triggered the event generation
		/// was <b>ConsultationCall</b>.
		/// </para>
		/// </summary>
		public abstract ConnectionId PreviousConnID { get; set; }


		/// <summary>
		/// <para>Specifies the PrivateMsgID of the event.</para>
		/// </summary>
		public abstract int PrivateMsgID { get; set; }


		/// <summary>
		/// <para>Specifies the Reasons of the event.</para>
		/// </summary>
		public abstract CK Reasons { get; set; }


		/// <summary>
		/// <para>Specifies the RemoteDN of the event.</para>
		/// </summary>
		public abstract string RemoteDN { get; set; }


		/// <summary>
		/// <para>
		/// Specifies the identifier of the transaction on which hardware response
		/// (such as <b>Report</b> in the case of call monitoring) this event is
		/// reporting. If the hardware does not provide correlation identifier,
		/// called DATA_SIZE in CallBridge, this field is meaningless.
		/// </para>
		/// </summary>
		public abstract int ReferenceID { get; set; }


		/// <summary>
		/// <para>Specifies the RegistrationCode of the event.</para>
		/// </summary>
		public abstract ServerRole RegistrationCode { get; set; }


		/// <summary>
		/// <para>Specifies the RouteType of the event.</para>
		/// </summary>
		public abstract RouteType RouteType { get; set; }


		/// <summary>
		/// <para>Specifies ServerRole used by TSCP.</para>
		/// </summary>
		public abstract ServerRole ServerRole { get; set; }


		/// <summary>
		/// <para>Specifies ServerVersion used by TSCP.</para>
		/// </summary>
		public abstract string ServerVersion { get; set; }


		/// <summary>
		/// <para>
		/// Specifies object ServerCapabilities used by TSCP. Deprecated since 7.0.
		/// ServerCapabilities is binary structure. ServerXCapabilities is string, used for new events with TSCP interface.
		/// </para>
		/// </summary>
		public abstract string ServerXCapabilities { get; set; }


		/// <summary>
		/// <para>Specifies the SessionID of the event.</para>
		/// </summary>
		public abstract int SessionID { get; set; }


		/// <summary>
		/// <para>Specifies the ThirdPartyDN of the event.</para>
		/// </summary>
		public abstract string ThirdPartyDN { get; set; }


		/// <summary>
		/// <para>Specifies the type of the third party DN.</para>
		/// </summary>
		public abstract DNRole ThirdPartyDNRole { get; set; }


		/// <summary>
		/// <para>Specifies the ThirdPartyQueue of the event.</para>
		/// </summary>
		public abstract string ThirdPartyQueue { get; set; }


		/// <summary>
		/// <para>Specifies the ThirdPartyTrunk of the event.</para>
		/// </summary>
		public abstract int ThirdPartyTrunk { get; set; }


		/// <summary>
		/// <para>
		/// Identifies the DN (other than an agent) associated with the connection.
		/// </para>
		/// </summary>
		public abstract string ThisDN { get; set; }


		/// <summary>
		/// <para>Specifies the type of this DN.</para>
		/// </summary>
		public abstract DNRole ThisDNRole { get; set; }


		/// <summary>
		/// <para>
		/// Identifies the logged-in agent's login identifier (that is, the ThisDN
		/// field value of agent-related events).
		/// </para>
		/// </summary>
		public abstract string ThisQueue { get; set; }


		/// <summary>
		/// <para>Specifies the ThisTrunk of the event.</para>
		/// </summary>
		public abstract int ThisTrunk { get; set; }


		/// <summary>
		/// <para>
		/// Contains the amount of time, in seconds, to wait for T-Server to send
		/// the event back to the client with which it is monitoring a call. If
		/// T-Server does not send the event back within the specified amount of
		/// time, the client can assume that the hardware response was lost and take
		/// any appropriate recovery action.
		/// </para>
		/// </summary>
		public abstract int Timeout { get; set; }


		/// <summary>
		/// <para>
		/// The unique identifier for the connection, as created by the Automatic
		/// Call Distributor (ACD), which received a transferred call from another
		/// ACD in a network environment. This identifier can provide a powerful
		/// tool in distributed ACD network environments, especially when used with
		/// the ThisDN and ThisQueue fields to identify another agent involved in
		/// the call.
		/// </para>
		/// </summary>
		public abstract ConnectionId TransferConnID { get; set; }


		/// <summary>
		/// <para>Specifies the TransferredNetworkCallID of the event.</para>
		/// </summary>
		public abstract int TransferredNetworkCallID { get; set; }


		/// <summary>
		/// <para>
		/// Specifies the unique node identifier of the T-Server that has triggered
		/// the event.
		/// </para>
		/// </summary>
		public abstract int TransferredNetworkNodeID { get; set; }


		/// <summary>
		/// <para>Specifies the TreatmentParameters of the call.</para>
		/// </summary>
		public abstract CK TreatmentParameters { get; set; }


		/// <summary>
		/// <para>The type of the routing treatment.</para>
		/// </summary>
		public abstract TreatmentType TreatmentType { get; set; }


		/// <summary>
		/// <para>Specifies the user data attached to the call.</para>
		/// </summary>
		public abstract CK UserData { get; set; }


		/// <summary>
		/// <para>Specifies the UserEvent of the call.</para>
		/// </summary>
		public abstract int UserEvent { get; set; }


		/// <summary>
		/// <para>
		/// Specifies the value of ReferenceID  for the call party just prior to the
		/// event. This field is used by Framework's LogTarget (and by other clients as
		/// well) to work correctly with call reporting.
		/// TServers version  7.0 and above should report the XReferenceID field in
		/// all telephony events except those where the ReferenceID field is reported also.</para>
		/// </summary>
		public abstract int XReferenceID { get; set; }


		/// <summary>
		/// <para>Specifies the call UUID attached to the call</para>
		/// </summary>
		public abstract string CallUuid { get; set; }


		/// <summary>
		/// <para>Specifies the new call UUID attached to the call in case it is changed during the event processing.</para>
		/// </summary>
		public abstract string NewCallUuid { get; set; }


		/// <summary>
		/// <para>Specifies the original call UUID attached to the call</para>
		/// </summary>
		public abstract string OriginalCallUuid { get; set; }


		/// <summary>
		/// <para>Specifies the the PartyUUID for the call, if it is available.</para>
		/// </summary>
		public abstract string PartyUuid { get; set; }


		/// <summary>
		/// <para>Specifies the ref call UUID attached to the call</para>
		/// </summary>
		public abstract string RefCallUuid { get; set; }


		/// <summary>
		/// <para>Specifies the reliability level of the event. It is Reliable or Unreliable</para>
		/// </summary>
		public abstract Reliability Reliability { get; set; }


		/// <summary>
		/// <para>Indicates the start time of T-Server initiated to generate
		/// the event.  The value of this attribute equals Milliseconds since Epoch (1000 MilliSeconds = 1 Second)
		/// The timestamp is calculated on the T-Server’s computer or try to use the value of T-Server's INI file
		/// parameter “start-time” whenever the option is configured. </para>
		/// </summary>
		public abstract long ServerStartTime { get; set; }


		/// <summary>
		/// <para>Sequence Number of the event from T-Server. Is unique increasing within the T-Server start period.
		/// If “server-start-time” parameter is configured, the field is 0.  The later events should have bigger
		/// EventSequenceNumber than previous events within the same T-Server’s session.</para>
		/// </summary>
		public abstract long EventSequenceNumber { get; set; }


		/// <summary>
		/// <para>Specifies the media type of the contact. This is optional, effectively the same as defined
		/// at the ContactId. 
		/// Three following contact are predefined: Contact.MediaType.VOICE=1, Contact.MediaType.EMAIL=5 and Contact.MediaType.CHAT=14.
		/// This field appears at the very end of the TSEvent, but before extension.
		/// </para>
		/// </summary>
		public abstract MediaType MediaType { get; set; }


		/// <summary>
		/// <para>The local-call-type is deduced to string from the incoming SIP call-id header, if presents.
		/// This evaluation occurs on origination side of this mechanism of propagation like transfer, conference call, single step transfer.</para>
		/// </summary>
		public abstract CallType LocalCallType { get; set; }


		/// <summary>
		/// <para>The propagated-call-type is deduced from the incoming SIP call-id header, if presents.
		/// This evaluation occurs on destination side of this mechanism of propagation like transfer, conference call, single step transfer.</para>
		/// </summary>
		public abstract CallType PropagatedCallType { get; set; }


		/// <summary>
		/// <para>The subscription ID for event.  Currently, it is for agent event subscription.</para>
		/// </summary>
		public abstract string SubscriptionID { get; set; }


		/// <summary>
		/// <para>The hisotry of call</para>
		/// </summary>
		public abstract CallHistoryInfo CallHistory { get; set; }


		/// <summary>
		/// <para>Specifies the time stamp of the event.</para>
		/// </summary>
		public abstract TimeStamp Time { get; set; }


		/// <summary>
		/// Indexer
		/// </summary>
		/// <param name="name"></param>
		/// <value>Returns property by name</value>
		public abstract object this[string name] { get; set; }

		/// <summary>
		/// Determines whether a key/value pair with the specified key is found
		/// within the container.
		/// </summary>
		/// <param name="name">The key of the property to check for.</param>
		/// <returns>true if the container contains the specified key;
		/// otherwise, false.</returns>
		public abstract bool Contains(string name);


		/// <summary>
		/// Returns a string representation of the contents of the message, including the header and body.
		/// </summary>
		/// <param name="hide">Determines whether to hide parts of the returned string (chiefly, userdata values) by representing them as asterisks. For example, to hide a "password" userdata value.</param>
		/// <param name="truncate">Determines whether to shorten long strings within the returned value to a specified number of characters, where applicable.</param>
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// Each instance captures the protocol description from TServerProtocolFactory when it is
		/// constructed, so every message of this type reports the same description object that the
		/// factory held at that moment.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		/// <summary>
		/// This constructor is used interanlly by Framework.
		/// </summary>
		internal EventPrimaryChanged()
		{

		}


		/// <summary>
		/// The defualt value constructor.
		/// </summary>
		public static EventPrimaryChanged Create()
		{
			// The concrete type behind this abstract class is EventPrimaryChangedData, and callers
			// only ever receive it through the abstract type, which keeps the internal constructor
			// as the sole way to derive from it outside this assembly.
			return new EventPrimaryChangedData();
		}


		/// <summary>
		/// The full property constructor.
		/// </summary>
		public static EventPrimaryChanged Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, CK extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, CK reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, CK treatmentParameters, TreatmentType treatmentType, CK userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// The arguments are passed on positionally in the same order as the parameter list, so
			// adding, removing or reordering a parameter here must be matched exactly in the
			// EventPrimaryChangedData constructor, or values of the same type, such as the many
			// int and string fields, will silently land in the wrong property.
			return new EventPrimaryChangedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}


		
		/// <summary>
		/// Constructor for timestamp.
		/// </summary>
		/// <param name="time"></param>
		public static EventPrimaryChanged Create(TimeStamp time)
		{
			// Only the timestamp is supplied here, so every other field keeps whatever default the
			// EventPrimaryChangedData constructor gives it.
			return new EventPrimaryChangedData(time);
		}

		#endregion
		#region IMessage Members

		/// <summary>
		/// Gets the message name.
		/// </summary>
		public string Name { get { return  MessageName;} }


		/// <summary>
		/// Gets the numeric type of the message.
		/// </summary>
		public int Id { get { return MessageId; } }


		/// <summary>
		/// Returns string representation of the message.
		/// </summary>
		public override string ToString()
		{
		// The parameterless overload always passes true for both hide and truncate, so userdata
		// values are masked and long strings are shortened; call ToString(false, false) directly
		// to get the full contents, for example when debugging.
		return ToString(true, true);
		}
		#endregion
		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Gets a message's endpoint.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			// The getter is virtual, so a derived type may return an endpoint other than the one
			// held in this field.
			get { return end_point;}
		}


		/// <summary>
		/// Gets the protocol description that is applicable to the message.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription
		{
			// This returns the description captured when the instance was constructed, not a fresh
			// lookup, so a later change in TServerProtocolFactory is not seen by messages that
			// already exist.
			get { return protocolDescr; }
		}


		/// <summary>
		/// Gets protocol id.
		/// </summary>
		public int ProtocolId
		{
			// This returns the stored id as it stands, which is zero unless something has assigned
			// protId.
			get { return protId; }
		}
		#endregion
	} // EventPrimaryChanged
}
