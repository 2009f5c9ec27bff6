using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
		/// <summary>
    /// 
    /// The ForwardSet event is supported only for a subset of supported switches.
    /// 
    /// The ForwardSet event is reported when a station user presses a button or lifts a handset to set call forwarding (whether Call Forwarding All, Call Forwarding Busy, Call Forwarding No Answer), depending on the equipment. This event is also supported on CallPath switches.
    /// Depending on the switch, the following Attributes may be absent.
    ///  *CallUUID
    ///  *OriginalCallUUID
    ///  *RefCallUUID
    ///  *PartyUUID
    ///  *LocalCallType
    ///  *PropagatedCallType
    /// 
    /// </summary>
    /// <seealso cref="EventOnHook">EventOnHook</seealso>
    [Serializable]
    public abstract class EventForwardSet : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
    {
        #region Class members

        /// <summary>
        /// T-Server Event 'EventForwardSet'.
        /// </summary>		

        public const string MessageName = "EventForwardSet";
        /// <summary>
        /// Numeric wire identifier of this message in the T-Server protocol. It must stay distinct
        /// from other event ids; EventOnHook uses 87. Changing it would break the mapping from
        /// frames carrying 88 to this type.
        /// </summary>
        public const int MessageId = 88;

        /// <summary>
        /// Reference to how this message should be serialized/deserialized.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

        /// <summary>
        /// Channel identifier.
        /// </summary>
        protected Endpoint end_point;

        /// <summary>
        /// Protocol id reported by ProtocolId. Nothing in this class assigns it, so it stays at the
        /// int default of 0 unless a subclass or the serialization layer sets it.
        /// </summary>
        protected int protId;

        #endregion Class members

        #region Constructor

        /// <summary>
        /// The constructor is internal, so derivation is limited to this assembly. Outside callers
        /// create instances only through the static Create methods, which always return the
        /// EventForwardSetData implementation.
        /// </summary>
        internal EventForwardSet()
        {
        }

        #endregion Constructor

        /// <summary>
        /// Factory method.
        /// </summary>
        public static EventForwardSet Create()
        {
            // Returns an instance with no attributes set. Time is not filled in by this overload,
            // so use Create(TimeStamp) when the dispatch time is needed.
            return new EventForwardSetData();
        }

		/// <summary>
		/// Full factory taking every attribute in one call. The parameter order must match the
		/// EventForwardSetData constructor exactly, because many adjacent parameters share a type.
		/// Swapping, for example, forwardMode's neighbours, or localCallType and
		/// propagatedCallType, still compiles but stores the values in the wrong attributes.
		/// </summary>
		public static EventForwardSet Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Arguments are passed through positionally and unchanged, with no validation here.
			// Nulls and out-of-range enum values reach EventForwardSetData as given.
			return new EventForwardSetData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}

        /// <summary>
        /// Convenience factory that sets only the server dispatch time and leaves all other
        /// attributes at the defaults chosen by EventForwardSetData.
        /// </summary>
        public static EventForwardSet Create(TimeStamp time)
        {
            return new EventForwardSetData(time);
        }

        #region IMessage

        /// <summary>
        /// Part of IMessage. It always returns the constant "EventForwardSet", independent of
        /// instance state.
        /// </summary>
        public string Name
        {
            get { return MessageName; }
        }

        /// <summary>
        /// Part of IMessage. It always returns the constant 88.
        /// </summary>
        public int Id
        {
            get { return MessageId; }
        }

        #endregion

        /// <summary>
        /// Defaults to the two-flag overload with both hide and truncate set to true.
        /// </summary>
        public override string ToString()
        {
            return ToString(true, true);
        }

        #region IMessage

        /// <summary>
        /// Virtual so that a subclass can supply the endpoint differently. The base implementation
        /// returns end_point, which this class never assigns, so it is null until set elsewhere.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            get { return end_point; }
        }

        #endregion

        #region IProtocolDescriptionSupport

        /// <summary>
        /// Every instance shares the static TServerProtocolFactory.protocolDescription captured at
        /// construction, and that description governs serialization.
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            get { return protocolDescr; }
        }

        #endregion

        /// <summary>
        /// Read-only view of protId. This class provides no setter for it.
        /// </summary>
        public int ProtocolId
        {
            get { return protId; }
        }

        #region Properties
		
		/// <summary>
		/// The 'AccessNumber' attribute.
		///  Telephony address of the point in the telephony network at which the call will arrive. This can be an Automatic Number Identification (ANI) number, a network number, or a Dialed Number Information Service (DNIS) number. For more information about ANI, see a definition in the Outbound Contact Reference Manual.
		/// </summary>
 		public abstract string AccessNumber { get;set; }

		/// <summary>
		/// The 'AddressInfoStatus' attribute.
		///  Current status of the monitored address. This status reflects the subscription only, not actual status of the address. .
		/// </summary>
 		public abstract int AddressInfoStatus { get;set; }

		/// <summary>
		/// The 'AddressInfoType' attribute.
		///  Type of address information.
		/// </summary>
 		public abstract AddressInfoType AddressInfoType { get;set; }

		/// <summary>
		/// The 'AddressType' attribute.
		///  Format of the DN string. (T-Server supports only DN types E.164, Private, and Unknown)
		/// </summary>
 		public abstract AddressType AddressType { get;set; }

		/// <summary>
		/// The 'AgentID' attribute.
		///  Agent's login identification. If not configured, this field is empty.
		/// </summary>
 		public abstract string AgentID { get;set; }

		/// <summary>
		/// The 'AgentWorkMode' attribute.
		///  Work mode being set for the agent.
		/// </summary>
 		public abstract AgentWorkMode AgentWorkMode { get;set; }

		/// <summary>
		/// The 'ANI' attribute.
		///  Telephony address of the caller (ANI). This ANI is a number used in the telephony industry that is transmitted by the telephony network identifying the billing number (E.164 originating address). The ANI could be associated with an incoming call at a switch through different methods. This includes either CAS, PRI (where it comes on the IAM message), or as a result of a 911 query.
		/// </summary>
 		public abstract string ANI { get;set; }

		/// <summary>
		/// The 'ApplicationName' attribute.
		///  Name of client application that has set the connection to T-Server. The name is the same as configured in Configuration Layer for the specific application.
		/// </summary>
 		public abstract string ApplicationName { get;set; }

		/// <summary>
		/// The 'CallID' attribute.
		///  This attribute has been temporarily deprecated.
		///  Previous global (across multiple T-Servers) identifier of a telephone call (optional).
		/// </summary>
 		public abstract int CallID { get;set; }

		/// <summary>
		/// The 'CallInfoType' attribute.
		///  Type of call middle party information given in report.
		/// </summary>
 		public abstract CallInfoType CallInfoType { get;set; }

		/// <summary>
		/// The 'CallState' attribute.
		///  Current state of a call in which the Event is received. If not configured, the TCallState value for the call is NoCall (0).
		/// </summary>
 		public abstract int CallState { get;set; }

		/// <summary>
		/// The 'CallType' attribute.
		///   (Deprecated; use LocalCallType and PropagatedCallType
		/// 
		/// Type of a telephone call which is enriched in the ForwardSet event.
		/// </summary>
 		public abstract CallType CallType { get;set; }

		/// <summary>
		/// The 'Capabilities' attribute.
		///  Bit mask that T-Server uses to report that it supports certain optional features: advanced disconnect detection, multi-site support, busy status, and ExtensionAttribute. Each bit corresponds to a single feature and equals 1 if the latter is supported or 0 otherwise (the least significant bit corresponds to the least significant bit of EventMask used for monitor management). The bitmask can also include extra capabilities defined by switch-specific attributes.
		///  .
		/// </summary>
 		public abstract EventMask Capabilities { get;set; }

		/// <summary>
		/// The 'Cause' attribute.
		///  Reason for requested action.
		///   .
		/// </summary>
 		public abstract Cause Cause { get;set; }

		/// <summary>
		/// The 'ClientID' attribute.
		///  Application-defined identifier of an opened call session.
		///  Ignored by the Universal Routing Server (URS) and T-Server.
		/// </summary>
 		public abstract int ClientID { get;set; }

		/// <summary>
		/// The 'CollectedDigits' attribute.
		///  String of digits collected to date on the call, including any that may have been used to invoke the treatment. The string of digits could be a pin code, an extension to be dialed, a destination, and so on, depending on the treatment.
		/// </summary>
 		public abstract string CollectedDigits { get;set; }

		/// <summary>
		/// The 'ConnID' attribute.
		///  Connection identifier of a call in which the Event is received (with empty value if not applicable or not configured).
		/// </summary>
 		public abstract ConnectionId ConnID { get;set; }

		/// <summary>
		/// The 'CustomerID' attribute.
		///  Specifies the case in case management.
		/// </summary>
 		public abstract string CustomerID { get;set; }

		/// <summary>
		/// The 'DNIS' attribute.
		///  Telephony address of the point in the telephony network at which the call has arrived. This DNIS is a service that is transmitted by the telephony network identifying the number dialed by the caller. This DNIS is a number used in the telephony industry that is transmitted by the telephony network identifying the service being used (E.164 destination address). This DNIS could also be entered as a result of a 911 query or when collecting DTMF digits on an inbound voice call.
		/// </summary>
 		public abstract string DNIS { get;set; }

		/// <summary>
		/// The 'ErrorCode' attribute.
		///  Coded error information about the failure of an action request. If  ErrorCode = 0, the request is successful.
		/// </summary>
 		public abstract int ErrorCode { get;set; }

		/// <summary>
		/// The 'ErrorMessage' attribute.
		///  Text with data about the failure of an action request. If ErrorCode = 0, this parameter is omitted.
		/// </summary>
 		public abstract string ErrorMessage { get;set; }

		/// <summary>
		/// The 'Extensions' attribute.
		///  List of extended tags.
		/// </summary>
 		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Extensions { get;set; }

		/// <summary>
		/// The 'FileHandle' attribute.
		///  Application-defined identifier of a file. 
		///  Ignored by the Universal Routing Server (URS) and T-Server.
		/// </summary>
 		public abstract int FileHandle { get;set; }

		/// <summary>
		/// The 'FirstTransferConnID' attribute.
		///  .
		/// </summary>
 		public abstract ConnectionId FirstTransferConnID { get;set; }

		/// <summary>
		/// The 'ForwardMode' attribute.
		///  .
		/// </summary>
 		public abstract ForwardMode ForwardMode { get;set; }

		/// <summary>
		/// The 'HomeLocation' attribute.
		///  Real home location of a call (where the call was eventually sent by routing).
		/// </summary>
 		public abstract string HomeLocation { get;set; }

		/// <summary>
		/// The 'LastCollectedDigit' attribute.
		///  Integer value of digits collected in calls up to now. Returns –1 if no digits have been collected. Returns 0 if nothing else applies.
		/// </summary>
 		public abstract int LastCollectedDigit { get;set; }

		/// <summary>
		/// The 'LastTransferConnID' attribute.
		///  .
		/// </summary>
 		public abstract ConnectionId LastTransferConnID { get;set; }

		/// <summary>
		/// The 'Location' attribute.
		///  Current location of the call.
		/// </summary>
 		public abstract string Location { get;set; }

		/// <summary>
		/// The 'LocationInfoType' attribute.
		///  Type of location information given in report.
		/// </summary>
 		public abstract LocationInfoType LocationInfoType { get;set; }

		/// <summary>
		/// The 'MakeCallType' attribute.
		///  Type of a telephone call to be made.
		///  .
		/// </summary>
 		public abstract MakeCallType MakeCallType { get;set; }

		/// <summary>
		/// The 'MonitorNextCallType' attribute.
		///  Location of the next call to be monitored.
		///   .
		/// </summary>
 		public abstract MonitorNextCallType MonitorNextCallType { get;set; }

		/// <summary>
		/// The 'NetworkCallID' attribute.
		///  Network-wide identifier of a call instance that exists in one or more legs of a network call.
		/// </summary>
 		public abstract long NetworkCallID { get;set; }

		/// <summary>
		/// The 'NetworkCallState' attribute.
		///  Call state from a network perspective.
		/// </summary>
 		public abstract NetworkCallState NetworkCallState { get;set; }

		/// <summary>
		/// The 'NetworkDestDN' attribute.
		///  The DN to which T-Server is currently connected.
		/// </summary>
 		public abstract string NetworkDestDN { get;set; }

		/// <summary>
		/// The 'NetworkDestState' attribute.
		///  Destination state from a network perspective.
		/// </summary>
 		public abstract NetworkDestState NetworkDestState { get;set; }

		/// <summary>
		/// The 'NetworkNodeID' attribute.
		///  Identifier of a network node.
		/// </summary>
 		public abstract int NetworkNodeID { get;set; }

		/// <summary>
		/// The 'NetworkOrigDN' attribute.
		///  The DN from which T-Server is currently connected.
		/// </summary>
 		public abstract string NetworkOrigDN { get;set; }

		/// <summary>
		/// The 'NetworkPartyRole' attribute.
		///  Role of a call leg from a network perspective.
		/// </summary>
 		public abstract NetworkPartyRole NetworkPartyRole { get;set; }

		/// <summary>
		/// The 'OtherDN' attribute.
		///  Telephony address to which the call has been offered.
		/// </summary>
 		public abstract string OtherDN { get;set; }

		/// <summary>
		/// The 'OtherDNRole' attribute.
		///  Role of the OtherDN address.
		/// </summary>
 		public abstract DNRole OtherDNRole { get;set; }

		/// <summary>
		/// The 'OtherQueue' attribute.
		///  Calling party's routing point or virtual queue DN name through which the call has been directed (the Universal Routing Server attribute Target-Object of event RequestPlaceCallInQueue is the same as CFG_routepoint.Routing_number, CFG_vqueue.Dn, or CFG_URS.Default_vqueue of Configuration Server object).
		/// </summary>
 		public abstract string OtherQueue { get;set; }

		/// <summary>
		/// The 'OtherTrunk' attribute.
		///  Previous number (trunk) of a distributing device (trunk or agent group) on which the call has arrived.
		/// </summary>
 		public abstract int OtherTrunk { get;set; }

		/// <summary>
		/// The 'Place' attribute.
		///  Destination of a call (from the application's perspective); used in TMakePredictiveCall only.
		///  .
		/// </summary>
 		public abstract string Place { get;set; }

		/// <summary>
		/// The 'PreviousConnID' attribute.
		///  Previous identifier of a call (usually after local consultation). May be omitted by some switches.
		/// </summary>
 		public abstract ConnectionId PreviousConnID { get;set; }

		/// <summary>
		/// The 'PrivateMsgID' attribute.
		///  Coded information about call status. If a Private Message comes in a T-Event with a non-zero ReferenceID, the PrivateMsgID returned with it may provide further details about the event.
		/// </summary>
 		public abstract int PrivateMsgID { get;set; }

		/// <summary>
		/// The 'Reasons' attribute.
		///  User data pairs containing information that helps to identify the client reason of a failed operation.Nested keys from different embedded UserData pairs are strictly scoped and T-Server treats them independently asper UserData nesting logic. Example: not visible to applications.
		/// </summary>
 		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Reasons { get;set; }

		/// <summary>
		/// The 'RemoteDN' attribute.
		///  Remote DN number (usually original DNIS).
		/// </summary>
 		public abstract string RemoteDN { get;set; }

		/// <summary>
		/// The 'ReferenceID' attribute.
		///  Reference identifier. Used in correlation between T-Client requests and T-Server events. For details, see the section Understanding ReferenceID.
		/// </summary>
 		public abstract int ReferenceID { get;set; }

		/// <summary>
		/// The 'RegistrationCode' attribute.
		/// </summary>
 		public abstract ServerRole RegistrationCode { get;set; }

		/// <summary>
		/// The 'RouteType' attribute.
		///  Route type of a call. Different methods of routing  may require different treatment by an agent.  (Optional)
		///  .
		/// </summary>
 		public abstract RouteType RouteType { get;set; }

		/// <summary>
		/// The 'ServerRole' attribute.
		/// </summary>
 		public abstract ServerRole ServerRole { get;set; }

		/// <summary>
		/// The 'ServerVersion' attribute.
		///  Version of the server in the x.x.xxx.xx format.
		/// </summary>
 		public abstract string ServerVersion { get;set; }

		/// <summary>
		/// The 'ServerXCapabilities' attribute.
		/// </summary>
 		public abstract string ServerXCapabilities { get;set; }

		/// <summary>
		/// The 'SessionID' attribute.
		///  Server identifier. Used for backup T-Servers.
		/// </summary>
 		public abstract int SessionID { get;set; }

		/// <summary>
		/// The 'ThirdPartyDN' attribute.
		///  Telephony address of a middle party in the call.
		/// </summary>
 		public abstract string ThirdPartyDN { get;set; }

		/// <summary>
		/// The 'ThirdPartyDNRole' attribute.
		///   Role of the ThirdPartyDN address.
		/// </summary>
 		public abstract DNRole ThirdPartyDNRole { get;set; }

		/// <summary>
		/// The 'ThirdPartyQueue' attribute.
		///  Calling party's routing point or virtual queue DN name through which the middle party of the call has been directed. 
		/// </summary>
 		public abstract string ThirdPartyQueue { get;set; }

		/// <summary>
		/// The 'ThirdPartyTrunk' attribute.
		///  Previous number (trunk) of a distributing device (trunk or agent group) on which the middle party in the call has arrived.
		/// </summary>
 		public abstract int ThirdPartyTrunk { get;set; }

		/// <summary>
		/// The 'ThisDN' attribute.
		///  Current telephony address where a call is present.
		/// </summary>
 		public abstract string ThisDN { get;set; }

		/// <summary>
		/// The 'ThisDNRole' attribute.
		///  Role of the ThisDN device.
		/// </summary>
 		public abstract DNRole ThisDNRole { get;set; }

		/// <summary>
		/// The 'ThisQueue' attribute.
		///  Called party's routing point or virtual queue DN name at which this call has arrived (determined, for example, by routing).
		/// </summary>
 		public abstract string ThisQueue { get;set; }

		/// <summary>
		/// The 'ThisTrunk' attribute.
		///  Number (trunk) of a distributing device (trunk or agent group) on which the call has arrived.
		/// </summary>
 		public abstract int ThisTrunk { get;set; }

		/// <summary>
		/// The 'Timeout' attribute.
		///  Time in seconds before action times outs in a particular situation (context-specific).
		/// </summary>
 		public abstract int Timeout { get;set; }

		/// <summary>
		/// The 'TransferConnID' attribute.
		///  .
		/// </summary>
 		public abstract ConnectionId TransferConnID { get;set; }

		/// <summary>
		/// The 'TransferredNetworkCallID' attribute.
		///  Network call identifier of a call that has been merged with or transferred to this call.
		///  .
		/// </summary>
 		public abstract int TransferredNetworkCallID { get;set; }

		/// <summary>
		/// The 'TransferredNetworkNodeID' attribute.
		///  Network node identifier of a call that has been merged with or transferred to this call.
		///  .
		/// </summary>
 		public abstract int TransferredNetworkNodeID { get;set; }

		/// <summary>
		/// The 'TreatmentParameters' attribute.
		///  List of treatment parameters for the ApplyTreatment request. For UCCE statistics support:
		///  AgentLoginId The Routing script variable for the deliberate and unique session's AgentSession StartTime attribute / stat parameter.
		///  GroupID The Routing script variable for a discreet grouping of agent instruments.
		///  VirtualAgentID Same as agent login ID which maybe necessary if tracking agent if for CTReporter.
		///  VirtualGroupID The Routing script variable for the variable GroupID2 which may be tracked by routing script for subsequent inclusion in the AgentSession.GroupID attribute / stat parameter.
		/// </summary>
 		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters { get;set; }

		/// <summary>
		/// The 'TreatmentType' attribute.
		///  Type of treatment to apply in EventDivertedOnAgent notifications.
		///  .
		/// </summary>
 		public abstract TreatmentType TreatmentType { get;set; }

		/// <summary>
		/// The 'UserData' attribute.
		///  User data attached to the call.
		/// </summary>
 		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection UserData { get;set; }

		/// <summary>
		/// The 'UserEvent' attribute.
		///  User event code, used to mark TEvent messages with user code.
		/// </summary>
 		public abstract int UserEvent { get;set; }

		/// <summary>
		/// The 'XReferenceID' attribute.
		///  For internal Selrebex use only.
		/// </summary>
 		public abstract int XReferenceID { get;set; }

		/// <summary>
		/// The 'CallUuid' attribute.
		///  Globally unique identifier of the connection ID, issued by the 'network switch'. The actual format and  representation of the UUID is switch specific, with one exception: the switch specific 'nil' value  translates to an empty string.
		/// </summary>
 		public abstract string CallUuid { get;set; }

		/// <summary>
		/// The 'NewCallUuid' attribute.
		///  Globally unique identifier of the consult call that is produced during an attempt to join a consult  call (or a party in a consult call) to an existing call.  Actual format and representation of the UUID is switch specific, with one exception: the switch specific 'nil'  value translates to an empty string.
		/// </summary>
 		public abstract string NewCallUuid { get;set; }

		/// <summary>
		/// The 'OriginalCallUuid' attribute.
		///  Globally unique identifier of the original call. This attribute is reported for calls transferred from/to a regular DN into/from a VDN.  Actual format and representation of the UUID is switch specific, with one exception: the switch specific 'nil'  value translates to an empty string.
		/// </summary>
 		public abstract string OriginalCallUuid { get;set; }

		/// <summary>
		/// The 'PartyUuid' attribute.
		///  Globally unique identifier of a party (the terminal endpoint from the switch's perspective).  Actual format and  representation of the UUID is switch specific, with one exception: the switch specific 'nil' value translates to an empty  string.
		/// </summary>
 		public abstract string PartyUuid { get;set; }

		/// <summary>
		/// The 'RefCallUuid' attribute.
		///  Globally unique identifier of a connection ID associated with the parent of this call. This attribute is  reported for calls formed during a conference or consult operation. Actual format and representation of the UUID is  switch specific, with one exception: the switch specific 'nil' value translates to an empty string.
		/// </summary>
 		public abstract string RefCallUuid { get;set; }

		/// <summary>
		/// The 'Reliability' attribute.
		///  This attribute covers the semantic of event to be retransmitted in failure appropriate cases including Private Information
		///  Only acceptable values of this attribute are 0, 1 and 2.
		///  If the value of Reliability is not present, it should be treated as 0
		///  1. Duplicate events have been reported by the switch in certain failure scenarios that can result in two notifications on the same call from the same T-Server.
		///    In this case, the Reliability attribute is used to tag events carrying duplicate information. At the same time, it is not
		///  guaranteed that all duplicated events will have this attribute set, nor is it guaranteed that there will be
		///  no more than two duplicated events reported.
		///  Reliability takes up the following values: 0-normal (s not set), 1-there may be an event with the same content,
		///  2-there will be no follow-up event with the same content. 3 and more values are reserved for further extensions.
		///  2. In other double cases, e.g. when in one event there is a party recognized to be a conference and in another a party
		///  recognized as a monitor, event may not be read at all, or each of them will let know the application about the monitor/conference phenomenon first.
		///  T-Servers handling such events will use the Reliability attribute in conformance with the T-Server specification.
		///  Note: Selrebex T-Servers will not implement the use of this parameter.
		/// </summary>
 		public abstract Reliability Reliability { get;set; }

		/// <summary>
		/// The 'ServerStartTime' attribute.
		///  The time, in milliseconds, after which the first Selrebex Event was sent from this server instance, used to detect T-Server switchover.
		///  Normal and zero values are permitted.
		/// </summary>
 		public abstract long ServerStartTime { get;set; }

		/// <summary>
		/// The 'EventSequenceNumber' attribute.
		///  This is a sequence number incremented upon sending each Selrebex Event. This value starts from 0 and restarts from 0 when T-Server sends the EventServerInfo Selrebex Event
		/// </summary>
 		public abstract long EventSequenceNumber { get;set; }

		/// <summary>
		/// The 'MediaType' attribute.
		///  Type of media in the form of a recommended routing interaction-type value that T-Server includes in its notifications.
		///  0 is the default. No other integer values necessary for current media types:
		///             interaction = 0
		///             email = 1
		///             voicemail = 2
		///             chat=4
		///             fax = 8
		///             SIP voice = 16
		///             MMR call = 32
		///             dialog = 64
		///             workitem = 128
		///             transactionitem = 256
		///             custom = 512
		///             other = 1024
		/// </summary>
 		public abstract MediaType MediaType { get;set; }

		/// <summary>
		/// The 'LocalCallType' attribute.
		///  Type of a telephone call.
		///  It is used instead of three attributes: Network, Manual, and Route. This allows up to 255 combinations.
		///  T-Server uses these attributes in EventQueue, EventETQueued, EventDiverted, EventRouteRequest, EventETRouteRequest, EventRouteUsed and EventETRouteUsed when Mode&gt;0.
		///  Note: CallType is deprecated because it allows only 255 possible combinations. When the attribute is reported but not
		///  applicable, its value is a code of Unknown. This attribute is replaced by LocalCallType and PropagatedCallType.
		/// </summary>
 		public abstract CallType LocalCallType { get;set; }

		/// <summary>
		/// The 'PropagatedCallType' attribute.
		///  Type of a telephone call.
		///  It is used instead of three attributes: Network, Manual, and Route. This allows up to 255 combinations.
		///  T-Server uses these attributes in EventQueue, EventETQueued, EventDiverted, EventRouteRequest, EventETRouteRequest, EventRouteUsed and EventETRouteUsed when Mode&gt;0.
		///  Note: CallType is deprecated because it allows only 255 possible combinations. When the attribute is reported but not
		///  applicable, its value is a code of Unknown. This attribute is replaced by LocalCallType and PropagatedCallType.
		/// </summary>
 		public abstract CallType PropagatedCallType { get;set; }

		/// <summary>
		/// Let applications understand whether the event is the response to the registration request, or a notification.
		/// </summary>
 		public abstract string SubscriptionID { get;set; }

		/// <summary>
		/// The 'CallHistory' attribute. 
		///  Universal counterpart for attributes LastRouter, NextRouter, PrevRouter. Holds a comma-separated history of call's
		///  routing history, whereas the last logged router is always last in the list. The previously
		///  represented three attributes are filled from this new structure on the client side.
		/// </summary>
 		public abstract CallHistoryInfo CallHistory { get;set; }

		/// <summary>
		/// The 'Time' attribute.
		///  Server time at message dispatching.  Moved here from EventInfo.
		/// </summary>
 		public abstract TimeStamp Time { get;set; }

        /// <summary>
        /// Name-keyed access to attributes, complementing the typed properties. The accepted names
        /// and the handling of unknown names are defined by the concrete subclass.
        /// </summary>
        public abstract object this[string name] {
            get;
            set;
        }

        /// <summary>
        /// Lets callers test whether an attribute is present before reading it. Several UUID and
        /// call-type attributes may be absent depending on the switch.
        /// </summary>
        public abstract bool Contains(string name);

        #endregion

        /// <summary>
        /// The hide and truncate flags control the text form. ToString() with no arguments passes
        /// true for both.
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);
    }
}
