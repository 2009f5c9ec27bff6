using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	#region EventHardwareError class

	/// <summary>
	/// This event indicates that TServer failed a link or
	/// connection service.
	/// </summary>
	/// <remarks>
	/// Used in notification, cluster environment, accesscodechangeable.
	/// Call Object - if applicable, Attribute Object - never,
	/// TMessage Type - Event.
	/// </remarks>
	[Serializable]
	public abstract class EventHardwareError : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// The correspoinding message name.
		/// </summary>
		public const string MessageName = "EventHardwareError";
		/// <summary>
		/// The correspoinding message ID.
		/// </summary>
		public const int MessageId = 117;

		/// <summary>
		/// Backing field for the virtual Endpoint property. This base class never assigns it, so
		/// Endpoint returns null unless a derived type or other assembly code sets the field or
		/// overrides the property.
		/// </summary>
		protected Endpoint end_point;

		/// <summary>
		/// Backing field for ProtocolId. As an int it starts at zero and stays zero until something
		/// in a derived type or this assembly assigns it. Zero is therefore what an unset instance
		/// reports.
		/// </summary>
		protected int protId;
		#region Abstract members

		/// <summary>
		/// SCP. The access number used by the customer to reach
		/// the Network Queue.Unsigned Integer (32 bits).
		/// </summary>
		public abstract string AccessNumber { get; set; }

		/// <summary>
		/// SCP. Additional information provided by the SCP when
		/// new addressing information arrives.Unsigned Integer (32 bits).
		/// </summary>
		public abstract int AddressInfoStatus { get; set; }

		/// <summary>
		/// SCP. Type of new addressing information the SCP returns
		/// for the call.Unsigned Integer (4 bits).
		/// </summary>
		public abstract AddressInfoType AddressInfoType { get; set; }

		/// <summary>
		/// SCP. Type of location - local, national, international, etc. - for the call.
		/// Unsigned Integer (4 bits).
		/// </summary>
		public abstract AddressType AddressType { get; set; }

		/// <summary>
		/// The identifier of the agent involved in this call (sometimes different to
		/// the login ID for this agent).
		/// </summary>
		public abstract string AgentID { get; set; }

		/// <summary>
		/// The work mode of the agent involved
		/// in this call. Possible values are:
		/// AgentWorkModeManualIn, AgentWorkModeAutoIn, and AgentWorkModeUnknown.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract AgentWorkMode AgentWorkMode { get; set; }

		/// <summary>
		/// SCP. Identifier of the calling party.
		/// </summary>
		public abstract string ANI { get; set; }

		/// <summary>
		/// The name of the application, configured in Configuration Database,
		/// which is working over the selected switch. Used only for integrations
		/// with Nortel SL-1, to resolve the event across CDN-based applications.
		/// </summary>
		public abstract string ApplicationName { get; set; }

		/// <summary>
		/// Internal identifier of the call. This key is guaranteed only to be
		/// unique at a given point in time. Unsigned Integer (32 bits).
		/// </summary>
		public abstract int CallID { get; set; }

		/// <summary>
		/// This value clarifies the meaning of the CallInfoData structure, whether
		/// it is a Universal Call ID, a SwitchSpecific Label, or an Invalid ID.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract CallInfoType CallInfoType { get; set; }

		/// <summary>
		/// SCP. A switch-specific identifier not used currently. Unsigned Integer (32 bits).
		/// </summary>
		public abstract int CallState { get; set; }

		/// <summary>
		/// The classification of the call based on external or internal
		/// origination. CallTypeUnknown specifies an invalid or undefined call type.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract CallType CallType { get; set; }

		/// <summary>
		/// SCP. A bit mask indicating which TSCF features set (TS-Voice, TS-Network, and so forth)
		/// are supported by an application, or each feature's parameters.
		/// EventMask class has the same structure.
		/// EsTypeCapabilities (100).
		/// </summary>
		public abstract EventMask Capabilities { get; set; }

		/// <summary>
		/// Contains cause information for the Assigned event, detailing
		/// the reason for the preceding change (if any) in the call's disposition.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract Cause Cause { get; set; }

		/// <summary>
		/// The client-assigned identifier associated with all requests resulting from
		/// this call.Unsigned Integer (32 bits).
		/// </summary>
		public abstract int ClientID { get; set; }

		/// <summary>
		/// SCP. Digits that have been collected. ASCII character string.
		/// </summary>
		public abstract string CollectedDigits { get; set; }

		/// <summary>
		/// Connection ID associated with the call.ConnID structure.
		/// </summary>
		public abstract ConnectionId ConnID { get; set; }

		/// <summary>
		/// SCP. The customer identifier used for database accesses.
		/// ASCII character string.
		/// </summary>
		public abstract string CustomerID { get; set; }

		/// <summary>
		/// The dialed number, received from the switch.
		/// </summary>
		public abstract string DNIS { get; set; }

		/// <summary>
		/// SCP. A switch-specific error code.Unsigned Integer (32 bits).
		/// </summary>
		public abstract int ErrorCode { get; set; }

		/// <summary>
		/// SCP. A switch-specific error message.ASCII character string.
		/// </summary>
		public abstract string ErrorMessage { get; set; }

		/// <summary>
		/// Extended attributes. Attribute Extensions.
		/// </summary>
		public abstract KeyValueCollection Extensions { get; set; }

		/// <summary>
		/// SCP. The file handle of the announcement file to be played for treatment.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract int FileHandle { get; set; }

		/// <summary>
		/// Connection ID of the first, original call involved in this conference/transfer transaction.
		/// ConnID structure.
		/// </summary>
		public abstract ConnectionId FirstTransferConnID { get; set; }

		/// <summary>
		/// SCP. Whether wantedPartyAvailabilityCheck is enabled or disabled for this call.
		/// Used only in Network Queueing. Unsigned Integer (32 bits).
		/// </summary>
		public abstract ForwardMode ForwardMode { get; set; }

		/// <summary>
		/// The name of the switch where the call originated.ASCII character string.
		/// </summary>
		public abstract string HomeLocation { get; set; }

		/// <summary>
		/// SCP. Number of digits to collect.Unsigned Integer (32 bits).
		/// </summary>
		public abstract int LastCollectedDigit { get; set; }

		/// <summary>
		/// Connection ID of the most recent call involved in this conference/transfer transaction.
		/// ConnID structure.
		/// </summary>
		public abstract ConnectionId LastTransferConnID { get; set; }

		/// <summary>
		/// SCP. String that identifies the telephone line(s) that connect(s) a
		/// routing point to the switching office. Unsigned Integer (7 bits).
		/// </summary>
		public abstract string Location { get; set; }

		/// <summary>
		/// SCP. The type of location information described by the attributes Location
		/// and AddressType. Unsigned Integer (4 bits).
		/// </summary>
		public abstract LocationInfoType LocationInfoType { get; set; }

		/// <summary>
		/// All Calls are normal calls by default.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract MakeCallType MakeCallType { get; set; }

		/// <summary>
		/// SCP. Determines how TMonitorNextCall is to be serviced.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract MonitorNextCallType MonitorNextCallType { get; set; }

		/// <summary>
		/// SCP. The network-wide identifier of the call Unsigned Integer (5 bytes).
		/// </summary>
		public abstract long NetworkCallID { get; set; }

		/// <summary>
		/// SCP. The current state of the call.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract NetworkCallState NetworkCallState { get; set; }

		/// <summary>
		/// SCP. The actual number of the target location.
		/// ASCII character string.
		/// </summary>
		public abstract string NetworkDestDN { get; set; }

		/// <summary>
		/// SCP. The state of the target location.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract NetworkDestState NetworkDestState { get; set; }

		/// <summary>
		/// A switch-specific identifier of the node in the network where
		/// the network transaction originates.Unsigned Integer (32 bits).
		/// </summary>
		public abstract int NetworkNodeID { get; set; }

		/// <summary>
		/// SCP. The actual dialed number reported by the originating switch.
		/// ASCII character string.
		/// </summary>
		public abstract string NetworkOrigDN { get; set; }

		/// <summary>
		/// SCP. The role a location plays in a network call.
		/// Enumeration: NetworkPartyRole, Unsigned Integer (32 bits).
		/// </summary>
		public abstract NetworkPartyRole NetworkPartyRole { get; set; }

		/// <summary>
		/// The other call party originally on calling connection or the script ID.
		/// ASCII character string.
		/// </summary>
		public abstract string OtherDN { get; set; }

		/// <summary>
		/// The role of the DN involved in the OtherDN specification.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract DNRole OtherDNRole { get; set; }

		/// <summary>
		/// SCP. The destination queue specified by the wrap-up script
		/// for the call parked in Network Queueing.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract string OtherQueue { get; set; }

		/// <summary>
		/// The trunk number for the connection that the call is on.
		/// This information is passed from the switch.Unsigned Integer (32 bits).
		/// </summary>
		public abstract int OtherTrunk { get; set; }

		/// <summary>
		/// SCP. The location where the call is parked.
		/// ASCII character string.
		/// </summary>
		public abstract string Place { get; set; }

		/// <summary>
		/// Connection ID of the previous connection's ID.
		/// Applicable for transition states only.ConnID structure.
		/// </summary>
		public abstract ConnectionId PreviousConnID { get; set; }

		/// <summary>
		/// SCP. The type or sequence number of the private service event.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract int PrivateMsgID { get; set; }

		/// <summary>
		/// SCP. The reason for a network query operation.
		/// Attribute Reasons.
		/// </summary>
		public abstract KeyValueCollection Reasons { get; set; }

		/// <summary>
		/// SCP. The identifier of the remote connection involved in the
		/// current operation, e.g., the other party in a mediation device call
		/// or the destination number.ASCII character string.
		/// </summary>
		public abstract string RemoteDN { get; set; }

		/// <summary>
		/// SCP. Identifies the reference number of a call on the
		/// remote call control platform.Unsigned Integer (32 bits).
		/// </summary>
		public abstract int ReferenceID { get; set; }

		/// <summary>
		/// SCP. The server identification on the switch.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract ServerRole RegistrationCode { get; set; }

		/// <summary>
		/// SCP. Indicates whether the call routing type required is INTEGER,
		/// NETWORK, or UNDEFINED. Unsigned Integer (32 bits).
		/// </summary>
		public abstract RouteType RouteType { get; set; }

		/// <summary>
		/// Indicates the server's mode. Possible values are: Primary and Backup.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract ServerRole ServerRole { get; set; }

		/// <summary>
		/// The TServer version.
		/// ASCII character string.
		/// </summary>
		public abstract string ServerVersion { get; set; }

		/// <summary>
		/// The list of features that TServer is licensed to use in this session.
		/// ASCII character string.
		/// </summary>
		public abstract string ServerXCapabilities { get; set; }

		/// <summary>
		/// SCP. Identifier of the session in which information will be exchanged.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract int SessionID { get; set; }

		/// <summary>
		/// The destination number, busy number, or forward-to number, as applicable.
		/// When the destination has agreed to take the call.
		/// ASCII character string.
		/// </summary>
		public abstract string ThirdPartyDN { get; set; }

		/// <summary>
		/// The role of the DN specified as the ThirdPartyDN attribute.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract DNRole ThirdPartyDNRole { get; set; }

		/// <summary>
		/// SCP. The destination queue associated with the call in network queueing.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract string ThirdPartyQueue { get; set; }

		/// <summary>
		/// The internal number for the destination trunk.
		/// (The internal ID of the original destination trunk's group.)
		/// ASCII character string.
		/// </summary>
		public abstract int ThirdPartyTrunk { get; set; }

		/// <summary>
		/// The number of reporting interest.ASCII character string.
		/// </summary>
		public abstract string ThisDN { get; set; }

		/// <summary>
		/// The role of the DN specified in the ThisDN specification.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract DNRole ThisDNRole { get; set; }

		/// <summary>
		/// The queue associated with the reporting interest.ASCII character string.
		/// </summary>
		public abstract string ThisQueue { get; set; }

		/// <summary>
		/// The trunk number for the connection that the call is on.
		/// This information is passed from the switch.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract int ThisTrunk { get; set; }

		/// <summary>
		/// The amount of time media server waits for a response from TServer.
		/// A TServer response on a TCollect request may contain the attributes
		/// Timeout plus one of the following: MaxDigits or EditPattern.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract int Timeout { get; set; }

		/// <summary>
		/// Consultation or transferred connection ID of this call.
		/// ConnID structure.
		/// </summary>
		public abstract ConnectionId TransferConnID { get; set; }

		/// <summary>
		/// Number of links to route calls to the OtherServer.
		/// This information is passed from the switch.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract int TransferredNetworkCallID { get; set; }

		/// <summary>
		/// SCP. Internal ID of the queue handling network consultation call.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract int TransferredNetworkNodeID { get; set; }

		/// <summary>
		/// SCP. The treatment parameters.
		/// Attribute TreatmentParams.
		/// </summary>
		public abstract KeyValueCollection TreatmentParameters { get; set; }

		/// <summary>
		/// SCP. The type of treatment. Unsigned Integer (32 bits).
		/// </summary>
		public abstract TreatmentType TreatmentType { get; set; }

		/// <summary>
		/// The specific parameters are as described for AttributeUserData.
		/// Attribute UserData.
		/// </summary>
		public abstract KeyValueCollection UserData { get; set; }

		/// <summary>
		/// Application-defined event.
		/// Unsigned Integer (32 bits).
		/// </summary>
		public abstract int UserEvent { get; set; }

		/// <summary>
		/// A pre-assigned identifier for the place where a routing request
		/// is invoked. Unsigned Integer (32 bits).
		/// </summary>
		public abstract int XReferenceID { get; set; }
		/// <summary>
		/// The members from here to CallHistory have no documentation of their own. Like the rest
		/// of this region they are abstract, so storage, defaults and null handling belong entirely
		/// to the derived type.
		/// </summary>
		public abstract string CallUuid { get; set; }

		/// <summary>
		/// A string kept separate from CallUuid. The two must not be merged when wiring a derived
		/// type, because each has its own abstract slot and its own factory parameter.
		/// </summary>
		public abstract string NewCallUuid { get; set; }

		/// <summary>
		/// A separate string slot with its own position in the long Create overload, between
		/// newCallUuid and partyUuid.
		/// </summary>
		public abstract string OriginalCallUuid { get; set; }

		/// <summary>
		/// A string slot whose factory argument sits between originalCallUuid and refCallUuid.
		/// Several neighbouring parameters are strings, so a swapped argument still compiles.
		/// </summary>
		public abstract string PartyUuid { get; set; }

		/// <summary>
		/// The last of the five adjacent string UUID parameters in the long Create overload. Its
		/// order there must match this declaration order.
		/// </summary>
		public abstract string RefCallUuid { get; set; }

		/// <summary>
		/// Typed as the Reliability enumeration rather than an int, so callers cannot pass a bare
		/// number without a cast.
		/// </summary>
		public abstract Reliability Reliability { get; set; }

		/// <summary>
		/// Held as a long, unlike the many 32-bit int attributes above, so the value is not limited
		/// to the int range.
		/// </summary>
		public abstract long ServerStartTime { get; set; }

		/// <summary>
		/// A long, like ServerStartTime. In the long Create overload these two sit next to each
		/// other, and both are long, so swapping them compiles without error.
		/// </summary>
		public abstract long EventSequenceNumber { get; set; }

		/// <summary>
		/// Typed as the MediaType enumeration. In the factory it comes right before the two
		/// CallType parameters.
		/// </summary>
		public abstract MediaType MediaType { get; set; }

		/// <summary>
		/// Shares the CallType type with CallType and PropagatedCallType. All three are separate
		/// slots, and the compiler cannot catch a mix-up between them.
		/// </summary>
		public abstract CallType LocalCallType { get; set; }

		/// <summary>
		/// Same type as LocalCallType and adjacent to it in the factory parameters. Keep their
		/// order aligned with the declarations.
		/// </summary>
		public abstract CallType PropagatedCallType { get; set; }

		/// <summary>
		/// A string slot placed just before callHistory in the long Create overload.
		/// </summary>
		public abstract string SubscriptionID { get; set; }

		/// <summary>
		/// A reference-typed slot. The long Create overload passes the caller's object straight
		/// through to the derived constructor.
		/// </summary>
		public abstract CallHistoryInfo CallHistory { get; set; }

		/// <summary>
		/// Sets/gets message timestamp besides to std header
		/// </summary>
		public abstract TimeStamp Time { get; set; }
		#endregion

		#region Indexer support

		/// <summary>
		/// Gets/sets the member's value by the member name.
		/// </summary>
		public abstract object this[string name] { get; set; }

		/// <summary>
		/// Checks whether the member with the given name is present.
		/// </summary>
		public abstract bool Contains(string name);

		#endregion

		#region Common APIs

		/// <summary>
		/// Returns a string that contains member datas, format is "[name:type = , value:]".
		/// If 'hide' is true, the sensitive data will be hidden by "...".
		/// If 'truncate' is true, the long data will be truncated.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);
		///<inheritdoc/>
		public virtual Endpoint Endpoint => end_point;

		///<inheritdoc/>
		public ProtocolDescription ProtocolDescription => protocolDescr;

		///<inheritdoc/>
		public int ProtocolId => protId;

		#endregion

		/// <summary>
		/// The field initializer runs at construction, before any constructor body, and reads a
		/// static member of TServerProtocolFactory. If that type's static initialization throws,
		/// creating any instance fails with a TypeInitializationException.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Internal, so code outside this assembly cannot derive from the class. Callers obtain
		/// instances only through the Create methods or other types inside the assembly.
		/// </summary>
		internal EventHardwareError()
		{
		}
		#region Static methods

		/// <summary>
		/// Creates EventHardwareError.
		/// </summary>
		public static EventHardwareError Create()
		{
			// Returns the concrete EventHardwareErrorData type typed as this abstract base. No
			// attribute values are supplied here.
			return new EventHardwareErrorData();
		}

		/// <summary>
		/// Creates EventHardwareError.
		/// </summary>
		public static EventHardwareError Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Arguments are forwarded positionally, so their order must match the
			// EventHardwareErrorData constructor exactly. Many neighbouring parameters share a
			// type (string, int, ConnectionId, DNRole, CallType, ServerRole), so a transposed pair
			// still compiles and silently fills the wrong attributes.
			return new EventHardwareErrorData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}

		/// <summary>
		/// Creates EventHardwareError.
		/// </summary>
		public static EventHardwareError Create(TimeStamp time)
		{
			// Supplies only the timestamp. Every other attribute is left to whatever the
			// EventHardwareErrorData constructor assigns.
			return new EventHardwareErrorData(time);
		}
		#endregion

		#region Common IMessage APIs

		///<inheritdoc/>
		public string Name => MessageName;

		///<inheritdoc/>
		public int Id => MessageId;
		#endregion

		///<inheritdoc/>
		public override string ToString()
		{
			// The parameterless form always passes hide and truncate as true. Logging or string
			// interpolation therefore masks sensitive values with "..." and shortens long ones.
			// Call ToString(false, false) explicitly to get the full text.
			return ToString(true, true);
		}

	}
	#endregion

}
