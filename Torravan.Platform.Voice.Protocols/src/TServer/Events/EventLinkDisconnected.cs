#pragma warning disable 1591

using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// </summary>
	[System.Serializable()]
    public abstract class EventLinkDisconnected : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
        /// <summary>
        /// Name returns this constant. As a const, it is embedded into callers at their compile
        /// time, so a change here only affects other assemblies after they are recompiled.
        /// </summary>
        public const string MessageName = "EventLinkDisconnected";
        /// <summary>
        ///  Internal message Id
        /// </summary>
        public const int MessageId = 94;

        /// <summary>
        /// No code in this class writes this field, and Endpoint returns it directly. It stays
        /// null, the default for a reference field, unless a derived class or other code in the
        /// assembly assigns it.
        /// </summary>
        protected Torravan.Platform.Commons.Protocols.Endpoint end_point;
        /// <summary>
        /// This class never assigns this field, and ProtocolId exposes it. Without an assignment
        /// elsewhere, ProtocolId reports 0, the int default.
        /// </summary>
        protected int protId;
	
        /// <summary>
        ///  This call's access number. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract string AccessNumber{get; set;}
        /// <summary>
        ///  Address attribute values (see comments for AddressInfoFlag Constants for possible values). Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int AddressInfoStatus{get; set;}
        /// <summary>
        ///  This field is reserved for future use. Set to AddressInfoType.Regular or omit if not relevant for current event.
        /// </summary>
        public abstract AddressInfoType AddressInfoType{get; set;}
        /// <summary>
        ///  This field is reserved for future use. Set to AddressType.Regular or omit if not relevant for current event.
        /// </summary>
        public abstract AddressType AddressType{get; set;}
        /// <summary>
        ///  Backward-compatible attribute - do NOT modify, do NOT use in new applications! Contains the 'GeneralSubject' attribute value, formerly used as the CTI-resource Identifier.
        /// </summary>
        public abstract string AgentID{get; set;}
        /// <summary>
        ///  Current agent work mode. Set to AgentWorkMode.Unknown or omit if not relevant for current event.
        /// </summary>
        public abstract AgentWorkMode AgentWorkMode{get; set;}
        /// <summary>
        ///  The Automatic Number Identification (ANI) value: The number associated with the call at its point of origin.
        /// </summary>
        public abstract string ANI{get; set;}
        /// <summary>
        ///  The name of the T-Server application to which this event is reported. Set to null or omit if this field is not relevant for current event.
        /// </summary>
        public abstract string ApplicationName{get; set;}
        /// <summary>
        ///  The T-Server Call ID. Set to 0 if this attribute is not relevant for the event.
        /// </summary>
        public abstract int CallID{get; set;}
        /// <summary>
        ///  This field is reserved for future use. Set to CallInfoType.Regular or omit if not relevant for current event.
        /// </summary>
        public abstract CallInfoType CallInfoType{get; set;}
        /// <summary>
        ///  The current state of the call. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int CallState{get; set;}
        /// <summary>
        ///  The call classification type. Set to CallType.Inbound or omit if not relevant for current event.
        /// </summary>
        public abstract CallType CallType{get; set;}
        /// <summary>
        ///  This attribute indicates areas of the client's attributes that it exposes to T-Server. Set to EventMask.CapabilitiesSetAttrs or omit if not relevant for current event.
        /// </summary>
        public abstract EventMask Capabilities{get; set;}
        /// <summary>
        ///  The low-level reason for the associated event. The possible values depend on the switch type to which your client is connected. Set to Torravan.Platform.Voice.Protocols.TServer.Cause.None or omit if this field is not relevant for current event.
        /// </summary>
        public abstract Cause Cause{get; set;}
        /// <summary>
        ///  T-Server's unique identifier for the client. Set to 0 in the client's request (the actual value is assigned by T-Server).
        /// </summary>
        public abstract int ClientID{get; set;}
        /// <summary>
        ///  A string containing the digits collected on the port at the time of the event. Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string CollectedDigits{get; set;}
        /// <summary>
        ///  The unique T-Server identifier of the call connection related to the event. Set to the default value Torravan.Platform.Voice.Protocols.TServer.ConnectionId.Null or omit if not relevant for current event.
        /// </summary>
        public abstract ConnectionId ConnID{get; set;}
        /// <summary>
        ///  This attribute, when extracted, comprises the 'Call.CustomerID' value from the call's UserData field and is used for keeping track of the frequency of customer contacts into the call center. Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string CustomerID{get; set;}
        /// <summary>
        ///  The DNIS value. When reported on a DN of the Dialed Number (DNIS) type, contains the actual digits dialed. Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string DNIS{get; set;}
        /// <summary>
        ///  This attribute, when propagated, is a numeric error code returned by T-Server. Set to 0 or omit if this attribute is not relevant for the current event.
        /// </summary>
        public abstract int ErrorCode{get; set;}
        /// <summary>
        ///  This attribute, when propagated, is a string containing an error message text corresponding to the error code returned by T-Server. Set to null or omit if this attribute is not relevant for the current event.
        /// </summary>
        public abstract string ErrorMessage{get; set;}
        /// <summary>
        ///  This attribute, when extracted, comprises the application-specific parameters. Set to null or omit if this field is not relevant for current event.
        /// </summary>
        public abstract KeyValueCollection Extensions{get; set;}
        /// <summary>
        ///  T-Server's activated file's handle. If the value is 0x7fff then the file handle is wasn't used. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int FileHandle{get; set;}
        /// <summary>
        ///  The unique T-Server identifier for the first call connection used to route-to the current target. T-Server assigns this value when it creates a call object on a leg that will be routed. Set to the default value Torravan.Platform.Voice.Protocols.TServer.ConnectionId.Null or omit if not relevant for current event.
        /// </summary>
        public abstract ConnectionId FirstTransferConnID{get; set;}
        /// <summary>
        ///  The call forward mode or disposition with which the message associated with the event was generated. Set to ForwardMode.None or omit if not relevant for current event.
        /// </summary>
        public abstract ForwardMode ForwardMode{get; set;}
        /// <summary>
        ///  Specifies the geographic location of where the origination of the call is related. Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string HomeLocation{get; set;}
        /// <summary>
        ///  An ASCII representation of the last digit collected at the time of the event. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int LastCollectedDigit{get; set;}
        /// <summary>
        ///  The T-Server identifier for the last call connection used to route-to the current target. T-Server assigns this value when it creates a call object on a leg that will be routed. Set to the default value Torravan.Platform.Voice.Protocols.TServer.ConnectionId.Null or omit if not relevant for current event.
        /// </summary>
        public abstract ConnectionId LastTransferConnID{get; set;}
        /// <summary>
        ///  Designates a specific site, campus, building, floor, or point within a building related to this Call Location information. Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string Location{get; set;}
        /// <summary>
        ///  Indicates the format of information contained in the String, Location Information, used to convey location information about the origination of the call. The LocationInfoType enumerated values are relevant for E.164 formatted strings. Set to LocationInfoType.Regular or omit if not relevant for current event.
        /// </summary>
        public abstract LocationInfoType LocationInfoType{get; set;}
        /// <summary>
        ///  Indicates how the call will be established on the DN if a make call request is accepted. Set to MakeCallType.Regular or omit if not relevant for current event.
        /// </summary>
        public abstract MakeCallType MakeCallType{get; set;}
        /// <summary>
        ///  Indicates how monitoring will be performed on the DN if a next-call monitoring request is accepted. Set to MonitorNextCallType.Regular or omit if not relevant for current event.
        /// </summary>
        public abstract MonitorNextCallType MonitorNextCallType{get; set;}
        /// <summary>
        ///  If remote monitoring was started for a call over the network, this field indicates the T-Server identifier of the network-wide call being monitored. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract long NetworkCallID{get; set;}
        /// <summary>
        ///  Network-call-handled state. This field is used only by T-Servers supporting network-wide monitoring of calls and if the value of its field is different to its default one. Set to NetworkCallState.None or omit if not relevant for current event.
        /// </summary>
        public abstract NetworkCallState NetworkCallState{get; set;}
        /// <summary>
        ///  The (network) destination DN for calls originating at another switch. This DN is ISCC-destination in outbound ISCC-calls and A-DN in inbound ISCC-calls (this is network DN, for actual routing use RemoteDN field). Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string NetworkDestDN{get; set;}
        /// <summary>
        ///  The current status of the network DN of the Other Trunk type. Set to NetworkDestState.Unknown or omit if not relevant for current event.
        /// </summary>
        public abstract NetworkDestState NetworkDestState{get; set;}
        /// <summary>
        ///  The node identifier of T-Server on which the call arrived at its final destination. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int NetworkNodeID{get; set;}
        /// <summary>
        ///  The (network) originating DN for calls originating at another switch. This DN is virtual ISCC-routing point in outbound ISCC-calls (the point where call was diverted to current switch) and ISCC-origination A-DN in inbound ISCC-calls (this is network DN, for actual routing use ThisDN field). When specified in RequestPrivateService, overrides the network DN of the origination DN. Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string NetworkOrigDN{get; set;}
        /// <summary>
        ///  The current role of the party in the network call over a switch. Set to NetworkPartyRole.Unknown or omit if not relevant for current event.
        /// </summary>
        public abstract NetworkPartyRole NetworkPartyRole{get; set;}
        /// <summary>
        ///  The DN selected by T-Server on behalf of the client. The interpretation of this field depends on the specific event in which it appears. Set to null or omit if this field is not relevant for current event.
        /// </summary>
        public abstract string OtherDN{get; set;}
        /// <summary>
        ///  The current role of the Other DN. Set to DNRole.None or omit if not relevant for current event.
        /// </summary>
        public abstract DNRole OtherDNRole{get; set;}
        /// <summary>
        ///  The Queue criterion by which T-Server selected 'Other DN' (in other words, the 'half-way' queue of a call). Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string OtherQueue{get; set;}
        /// <summary>
        ///  This attribute, when extracted, indicates whether or not the 'Other DN' is a network trunk. A value other than 0 indicates that a line type is a network trunk (or route point representing a network trunk). Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int OtherTrunk{get; set;}
        /// <summary>
        ///  Designates the entity responsible for generating the associated event. Set to null or omit if this field is not relevant for current event.
        /// </summary>
        public abstract string Place{get; set;}
        /// <summary>
        ///  The T-Server identifier of the connection that a call had before its current state. Set to Torravan.Platform.Voice.Protocols.TServer.ConnectionId.Null or omit if this field is not relevant for current event.
        /// </summary>
        public abstract ConnectionId PreviousConnID{get; set;}
        /// <summary>
        ///  The identifier of the private message associated with the event (if applicable). Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int PrivateMsgID{get; set;}
        /// <summary>
        ///  This attribute, when extracted, comprises the application-specific parameters. When conveyed, should reflect a mixture of the protocol-reserved keys supported by a given T-Server or its External Routing engine. Set to null or omit if this field is not relevant for current event.
        /// </summary>
        public abstract KeyValueCollection Reasons{get; set;}
        /// <summary>
        ///  The DN identifier for the party that is on the 'other end' of the call. This field is null for 'local' calls that have yet to be resolved to their target and for switch capabilities that do not provide this level of information. Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string RemoteDN{get; set;}
        /// <summary>
        ///  A reference ID generated by T-Server and transferred to the client with confirmation output. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int ReferenceID{get; set;}
        /// <summary>
        ///  This attribute, when extracted, indicates a server role when a link is connected. Set to ServerRole.Unknown or omit if not relevant for current event.
        /// </summary>
        public abstract ServerRole RegistrationCode{get; set;}
        /// <summary>
        ///  This field is reserved for future use. Set to RouteType.Default or omit if not relevant for current event.
        /// </summary>
        public abstract RouteType RouteType{get; set;}
        /// <summary>
        ///  This attribute, when extracted, indicates whether an application is a primary or backup server. Set to ServerRole.Unknown or omit if not relevant for current event.
        /// </summary>
        public abstract ServerRole ServerRole{get; set;}
        /// <summary>
        ///  The name and version of T-Server sent in the response to the requesting client's RequestRegisterClient() method. Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string ServerVersion{get; set;}
        /// <summary>
        ///  Space-delimited list of server's capabilities. See comments for summary of server capabilities. Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string ServerXCapabilities{get; set;}
        /// <summary>
        ///  T-Server's internal identifier of a client's registration session. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int SessionID{get; set;}
        /// <summary>
        ///  The DN to which a call was transferred by the initiator of the call; the initiator can be either a switch or some application. Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string ThirdPartyDN{get; set;}
        /// <summary>
        ///  The current role of the third party. Set to DNRole.Primary or omit if not relevant for current event.
        /// </summary>
        public abstract DNRole ThirdPartyDNRole{get; set;}
        /// <summary>
        ///  Identifies the Queue criterion used by T-Server to select address of a 'Third Party' in the request for routing. Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string ThirdPartyQueue{get; set;}
        /// <summary>
        ///  Indicates whether or not the 'Third Party' is a network trunk. Non-zero value indicates that it is. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int ThirdPartyTrunk{get; set;}
        /// <summary>
        ///  The DN at which the reported event occurred. Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string ThisDN{get; set;}
        /// <summary>
        ///  The current role of the associated DN (or the role requested by the client application when the request is originated by the client). Set to DNRole.None or omit if not relevant for current event.
        /// </summary>
        public abstract DNRole ThisDNRole{get; set;}
        /// <summary>
        ///  The Queue criterion that is used by T-Server to create the list of DNs, from which selects a DN of destination for the request. Set to null or omit if not relevant for current event.
        /// </summary>
        public abstract string ThisQueue{get; set;}
        /// <summary>
        ///  Indicates whether or not the 'This DN' is a network trunk. Non-zero value indicates that it is. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int ThisTrunk{get; set;}
        /// <summary>
        ///  A timeout in seconds that T-Server needs to wait before setting the specified target on DN. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int Timeout{get; set;}
        /// <summary>
        ///  The unique T-Server identifier of the new connection of a party transferred upon completion of the call-consultation method. Set to the default value Torravan.Platform.Voice.Protocols.TServer.ConnectionId.Null or omit if not relevant for current event.
        /// </summary>
        public abstract ConnectionId TransferConnID{get; set;}
        /// <summary>
        ///  Indicates whether or not the party was transferred to a network routing point after the Single-Step-Transfer operation. If yes, this field contains the Network Call ID of the transferred leg as assigned by the network T-server as the result of call routing. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int TransferredNetworkCallID{get; set;}
        /// <summary>
        ///  Indicates whether or not the party was transferred to a network routing point after the Single-Step-Transfer operation. If yes, this field contains the ID of Network T-Server node to which the transferred leg of the call has arrived (the Node is reported by the network itself and can be unknown for some network configurations). Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int TransferredNetworkNodeID{get; set;}
        /// <summary>
        ///  This attribute, when extracted, comprises the application-specific parameters. When conveyed, should reflect a mixture of the protocol-reserved keys supported by a given T-Server or its External Routing engine. Set to null or omit if this field is not relevant for current event.
        /// </summary>
        public abstract KeyValueCollection TreatmentParameters{get; set;}
        /// <summary>
        ///  Indicates the desired treatment to apply to the call once it is cancelled by the requesting party. Set to TreatmentType.Regular or omit if not relevant for current event.
        /// </summary>
        public abstract TreatmentType TreatmentType{get; set;}
        /// <summary>
        ///  This attribute comprises user data, which is portrayed in a collection of key-value pairs when extracted. This field will be an empty KeyValueCollection if there is no user data for the associated call. 
        /// </summary>
        public abstract KeyValueCollection UserData{get; set;}
        /// <summary>
        ///  Indicates the ID of user event sent by T-Library client in TLIB_REQUEST_USER_EVENT. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int UserEvent{get; set;}
        /// <summary>
        ///  Internal (obsolete) consult reference ID, 0 to omit. Set to 0 or omit if not relevant for current event.
        /// </summary>
        public abstract int XReferenceID{get; set;}
        /// <summary>
        ///  String representation of CallUuid in TRequestConsultCallV2 request and TEventConsultV2 event. Can be empty if not provided or not relevant for current event.
        /// </summary>
        public abstract string CallUuid{get; set;}
        /// <summary>
        ///  String representation of NewCallUuid in reconnect and redirect requests and transfer consult events. Can be empty if not provided or not relevant for current event.
        /// </summary>
        public abstract string NewCallUuid{get; set;}
        /// <summary>
        ///  String representation of OriginalCallUuid and ConsultedCallUuid in TRequestConsultSimpleTransferV2 request and TEventConsultSimpleTransferV2 event and in TRequestSimpleTransferV2 request and TEventSimpleTransferV2 event. Can be empty if not provided or not relevant for current event.
        /// </summary>
        public abstract string OriginalCallUuid{get; set;}
        /// <summary>
        ///  String representation of PartyUuid in TRequestConsultCallV2 request and TEventConsultV2 event  and NewPartyUuid and OriginalPartyUuid in transfer-consult events and in simple transfer requests and events. Can be empty if not provided or not relevant for current event.
        /// </summary>
        public abstract string PartyUuid{get; set;}
        /// <summary>
        ///  String representation of RefCallUuid in answer consult and transfer/redirect single-step requests. Can be empty if not provided or not relevant for current event.
        /// </summary>
        public abstract string RefCallUuid{get; set;}
        /// <summary>
        ///  Reliability of call data specified in T-Event. Can be 'Confident', 'Suspect' or 'Unreliable'. Default value is 'Confident', or it is omitted if not relevant for current event.
        /// </summary>
        public abstract Reliability Reliability{get; set;}
        /// <summary>
        ///  The time T-Server was started. As a parameter of T-Event, it is in UTC (GMT) time. Default value is 0, or it is omitted if not relevant for current event.
        /// </summary>
        public abstract long ServerStartTime{get; set;}
        /// <summary>
        ///  The sequence number of event in a call.  Default value is 0, or it is omitted if not relevant for current event.
        /// </summary>
        public abstract long EventSequenceNumber{get; set;}
        /// <summary>
        ///  Type of call's media. Default value is 0, or it is omitted if not relevant for current event.
        /// </summary>
        public abstract MediaType MediaType{get; set;}
        /// <summary>
        ///  GTS Local Call Type = internal/outbound/inbound/external. Default value is 0, or it is omitted if not relevant for current event.
        /// </summary>
        public abstract CallType LocalCallType{get; set;}
        /// <summary>
        ///  GTS propagated call = internal/outbound/inbound/external. Default value is 0, or it is omitted if not relevant for current event.
        /// </summary>
        public abstract CallType PropagatedCallType{get; set;}
        /// <summary>
        ///  Decsription of subscription. Default is null, or it is omitted if not relevant for current event.
        /// </summary>
        public abstract string SubscriptionID{get; set;}
        /// <summary>
        ///  The object with history of connIDs. Default is null, or it is omitted if not relevant for current event.
        /// </summary>
        public abstract CallHistoryInfo CallHistory{get; set;}
        /// <summary>
        ///  Time of event arrival.
        /// </summary>
        public abstract TimeStamp Time{get; set;}

        /// <summary>
        /// Gets or sets the value associated with the specified key.
		/// <param name="name">Name of the property</param>
        /// </summary>
        public abstract object this[string name]{ get; set; }
        /// <summary>
        /// Determines whether the specified name is contained.
		/// <param name="name">Name of the property</param>
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if the specified name is contained; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool Contains(string name);
        /// <summary>
        /// convert attributes to string
        /// </summary>
        /// <returns>string representing the message</returns>
        public abstract string ToString(bool hide, bool truncate);

        /// <summary>
        /// This initializer runs once for each new instance, before the base constructor. It copies
        /// the reference currently held in TServerProtocolFactory.protocolDescription. Later
        /// changes to that static field are not reflected in existing instances. If the static is
        /// null at construction, this instance's ProtocolDescription stays null.
        /// </summary>
        protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

        /// <summary>
        /// The class is abstract and this constructor is internal, so types outside the assembly
        /// cannot subclass or construct it. Instances are meant to come from the Create overloads
        /// below, which all return EventLinkDisconnectedData. Widening this constructor would let
        /// other assemblies create subclasses that bypass those factories.
        /// </summary>
        internal EventLinkDisconnected()
		{}

        /// <summary>
        /// Factory function to create a new EventLinkDisconnected instance.
        /// </summary>
        public static EventLinkDisconnected Create()
        {
            // All attributes take the defaults chosen by the parameterless
            // EventLinkDisconnectedData constructor. This class does not apply the "not relevant"
            // values listed in the property comments, such as 0, null or ConnectionId.Null. It
            // relies on the data class for those values.
            return new EventLinkDisconnectedData();
        }

        /// <summary>
        /// Factory function to create a new EventLinkDisconnected instance with set attributes.
        /// </summary>
        public static EventLinkDisconnected Create(System.String accessNumber, System.Int32 addressInfoStatus, Torravan.Platform.Voice.Protocols.TServer.AddressInfoType addressInfoType, Torravan.Platform.Voice.Protocols.TServer.AddressType addressType, System.String agentID, Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode agentWorkMode, System.String aNI, System.String applicationName, System.Int32 callID, Torravan.Platform.Voice.Protocols.TServer.CallInfoType callInfoType, System.Int32 callState, Torravan.Platform.Voice.Protocols.TServer.CallType callType, Torravan.Platform.Voice.Protocols.TServer.EventMask capabilities, Torravan.Platform.Voice.Protocols.TServer.Cause cause, System.Int32 clientID, System.String collectedDigits, Torravan.Platform.Voice.Protocols.TServer.ConnectionId connID, System.String customerID, System.String dNIS, System.Int32 errorCode, System.String errorMessage, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, System.Int32 fileHandle, Torravan.Platform.Voice.Protocols.TServer.ConnectionId firstTransferConnID, Torravan.Platform.Voice.Protocols.TServer.ForwardMode forwardMode, System.String homeLocation, System.Int32 lastCollectedDigit, Torravan.Platform.Voice.Protocols.TServer.ConnectionId lastTransferConnID, System.String location, Torravan.Platform.Voice.Protocols.TServer.LocationInfoType locationInfoType, Torravan.Platform.Voice.Protocols.TServer.MakeCallType makeCallType, Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType monitorNextCallType, System.Int64 networkCallID, Torravan.Platform.Voice.Protocols.TServer.NetworkCallState networkCallState, System.String networkDestDN, Torravan.Platform.Voice.Protocols.TServer.NetworkDestState networkDestState, System.Int32 networkNodeID, System.String networkOrigDN, Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole networkPartyRole, System.String otherDN, Torravan.Platform.Voice.Protocols.TServer.DNRole otherDNRole, System.String otherQueue, System.Int32 otherTrunk, System.String place, Torravan.Platform.Voice.Protocols.TServer.ConnectionId previousConnID, System.Int32 privateMsgID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, System.String remoteDN, Torravan.Platform.Voice.Protocols.TServer.ServerRole registrationCode, Torravan.Platform.Voice.Protocols.TServer.RouteType routeType, Torravan.Platform.Voice.Protocols.TServer.ServerRole serverRole, System.String serverVersion, System.String serverXCapabilities, System.Int32 sessionID, System.String thirdPartyDN, Torravan.Platform.Voice.Protocols.TServer.DNRole thirdPartyDNRole, System.String thirdPartyQueue, System.Int32 thirdPartyTrunk, System.String thisDN, Torravan.Platform.Voice.Protocols.TServer.DNRole thisDNRole, System.String thisQueue, System.Int32 thisTrunk, System.Int32 timeout, Torravan.Platform.Voice.Protocols.TServer.ConnectionId transferConnID, System.Int32 transferredNetworkCallID, System.Int32 transferredNetworkNodeID, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters, Torravan.Platform.Voice.Protocols.TServer.TreatmentType treatmentType, Torravan.Platform.Commons.Collections.KeyValueCollection userData, System.Int32 userEvent, System.Int32 xReferenceID, System.String callUuid, System.String newCallUuid, System.String originalCallUuid, System.String partyUuid, System.String refCallUuid, Torravan.Platform.Voice.Protocols.TServer.Reliability reliability, System.Int64 serverStartTime, System.Int64 eventSequenceNumber, Torravan.Platform.Voice.Protocols.TServer.MediaType mediaType, Torravan.Platform.Voice.Protocols.TServer.CallType localCallType, Torravan.Platform.Voice.Protocols.TServer.CallType propagatedCallType, System.String subscriptionID, Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo callHistory, Torravan.Platform.Voice.Protocols.TServer.TimeStamp time)
        {
            // The parameters are passed to EventLinkDisconnectedData purely by position, so this
            // call and the data constructor must list attributes in exactly the same order. Many
            // adjacent parameters have the same type: strings, ints, ConnectionId values, three
            // CallType values, two ServerRole values and three DNRole values. A misordered pair
            // still compiles and silently stores the value under the wrong attribute. Any
            // attribute that is added or moved has to change in the signature above, in this
            // argument list and in the data constructor together. Nothing is validated here, so
            // null strings and collections pass through unchanged.
            return new EventLinkDisconnectedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
        }

        /// <summary>
        /// Factory function to create a new EventLinkDisconnected instance with set time attribute.
        /// </summary>
        public static EventLinkDisconnected Create(TimeStamp time)
        {
            // Only time is supplied, and everything else is left to the EventLinkDisconnectedData
            // constructor that takes a TimeStamp. No null check happens here, so a null time is
            // forwarded as is.
            return new EventLinkDisconnectedData(time);
        }

        /// <summary>
        /// This returns the constant message name. It is the same for every EventLinkDisconnected
        /// and names the message kind, not a particular event.
        /// </summary>
        public string Name { get { return MessageName; } }

        /// <summary>
        /// This returns MessageId, which is 94 here and 93 for EventServerInfo. Keep the two
        /// distinct, since Id is the numeric value that separates these otherwise identically
        /// shaped messages.
        /// </summary>
        public int Id { get { return MessageId; } }

		/// <summary>
		/// Creates a string representation of this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString() 
		{
			// Calling ToString() with no arguments always uses both hide and truncate set to true.
			// That includes implicit calls from logging and string formatting. Callers who need
			// the output with either flag turned off must call the two-parameter overload
			// themselves. The effect of the flags lives in the derived implementation.
			return ToString(true, true);
		}
		/// <summary>
		/// Only Endpoint is virtual among these protocol accessors. An override can return an
		/// endpoint unrelated to end_point, in which case assigning end_point no longer changes
		/// what this property reports.
		/// </summary>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint { get { return end_point; } }

        /// <summary>
        /// This returns the reference captured at construction, not the factory's current value.
        /// Instances created before and after a reassignment of
        /// TServerProtocolFactory.protocolDescription can therefore differ.
        /// </summary>
        public Torravan.Platform.Commons.Protocols.ProtocolDescription ProtocolDescription { get { return protocolDescr; } }

		/// <summary>
		/// This property is not virtual and reads only protId, so it reports 0 unless a derived
		/// class writes that field.
		/// </summary>
		public int ProtocolId { get { return protId; } }
    }
}
#pragma warning restore 1591
