namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Reflection;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Voice.Protocols.Internal;

    /// <summary>
    /// The <c>EventRingingData</c> class represents the protocol message transmitted
    /// from T-Server to those client sessions that have previously requested call
    /// monitoring for the indicated call, but only if that DN is being alerted about
    /// the call.
    /// </summary>
    [Serializable]
    internal sealed class EventRingingData : EventRinging , IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {

        /// <summary>	
        /// The mapping of attributes descriptors.
        /// </summary>	
        /// <remarks> 	
        /// This mapping can be used for reflection purposes.
        /// </remarks>
        private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Defines lazy parser to parse packaged data.
        /// </summary>
        private readonly CodecLazyParser lazyParser;

        /// <summary>
        /// The list of custom packagers.
        /// </summary>
        private ArrayList packagers;
        
        /// <summary>
        /// Returns Codec lazy parser instance.
        /// </summary>
        public CodecLazyParser LazyParser { get { return lazyParser; } }

        #region Custom Enum descriptions
        /// <summary>
        /// Gets the description of an enum value.
        /// </summary>
        /// <param name="enumType">The type of the enum.</param>
        /// <param name="val">The val.</param>
        /// <returns>The description of the value.</returns>
        public string GetEnumDescription(Type enumType, int val) {
            return TServerEnumDescription.GetDescription(enumType, val);
        }
        #endregion

		/// <summary>
		/// This is the mapping of attribute  names to attribute values.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

        #region Constructors
        /// <summary>
        /// This is the default class constructor. It automatically assigns a
        /// message ID (according to the message class being instantiated) and
        /// a protocol ID (according to the currently selected protocol) to this
        /// new T-Library message.
        /// </summary>
        public EventRingingData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// This is the EventRingingData class constructor. It creates a new instance
        /// of the EventRingingData protocol message with the attribute configuration
        /// as indicated by the class arguments.
        /// </summary>
        /// <param name="accessNumber">[T-Server only] An access number (for a Route Point, Trunk Group, and Network Overflow element). This information is included in events, if available, relayed from T-Server to the switch (for example, in events of the CTI-link type). If an access number is not provided, an empty string is returned. See ANI . Network attribute. Optional.</param>
        /// <param name="addressInfoStatus">[Added in 8.1.3] Information about whether a new, non-zero address is available and, if so, why. Statistics use this information to set the validity of new, non-zero information. Optional.</param>
        /// <param name="addressInfoType">[Added 8.1.3] Information about the type of the nonzero address. This will be one of the defined valid types of AddressInfoStatus or 0 (zero) if no new Address information is/will be available. Optional.</param>
        /// <param name="addressType">[Added 8.1.3] Type of interpretation that should be applied to the address. This can be one of the defined valid address types or zero, the last if no address information is available. Optional.</param>
        /// <param name="agentID">The unique identifier of an agent (a person), if any agent is logged in on the DN that is involved in this event. If no agent is logged in, this attribute is omitted. Optional.</param>
        /// <param name="agentWorkMode">Current work mode of the indicated DN's agent as reported in E_DEVICE_STATUS events from an ACD Agent DN (if any agent is logged in on the device that is involved in this event). If no agent is logged in, the value is 0. Optional.</param>
        /// <param name="aNI">ANI of the call. If ANI is not provided, an empty string is returned. Optional.</param>
        /// <param name="applicationName">[Available 7.6 Local Control Agent] The application-level name of the client connection, if provided by the client. Otherwise, an empty string is returned. Optional.</param>
        /// <param name="callID">[Available 7.6 Local Control Agent] The unique identifier assigned by a peer agent controller, if any is logged in from that peer, and if this identifier is available. An Agent Controller uses this ID internally to link a call between multiple agents. Optional.</param>
        /// <param name="callInfoType">[Added in 8.1.3] Information about the sub-type or family of the CallType. Filled only when CallType equals Internal, Consult or Outbound and the value is known. Optional.</param>
        /// <param name="callState">[Available 7.6 Local Control Agent] The state of the call that is treated by the LCA is this event. The actual values depend on the data server being used, and the statistics being handled.  Optional.</param>
        /// <param name="callType">[Available 8.5] Type of the call. Optional.</param>
        /// <param name="capabilities">A bit mask containing specific events that the client has chosen to monitor and that in fact has occurred. Available 7.6 Sessions feature. Optional.</param>
        /// <param name="cause">Special reason of the event, generated internally or received from a switch — for example, OFF_HOOK, NORMAL, BUSY, or NO_ANSWER. Shall the call be queued and have no agent, this flag indicates the reason why a call did not terminate in the queue. Optional.</param>
        /// <param name="clientID">[Available 7.6 Sessions feature] The numeric ID assigned to the client session by T-Server. Optional.</param>
        /// <param name="collectedDigits">Collected digits received by T-Server at the time that the event is generated. If digits are not collected at that time, this attribute is omitted. Optional.</param>
        /// <param name="connID">Unique identifier of a call at a given device. Clients can use the combination of this ID and the Other DN or/and Other DN Role attributes to distinguish multiple occurrences of the same DN on a device. See <i>Call Models</i> for more information. Optional.</param>
        /// <param name="customerID">For the operation of Universal Routing Server (URS) and Stat Server, the ID of the customer whose network is being used. The value is obtained from network device-specific user data. Optional.</param>
        /// <param name="dNIS">Dialed Number Identification Service of the call. If DNIS is not provided, an empty string is returned. For the operation of Universal Routing Server (URS) and Stat Server, the value is identical to Network Called DN, and is obtained from network device-specific user data. See ANI . Optional.</param>
        /// <param name="errorCode">The code of the error that occurred. Optional.</param>
        /// <param name="errorMessage">The text of the error message from the server about the error that occurred. Optional.</param>
        /// <param name="extensions">The extensions, if any.</param>
        /// <param name="fileHandle">[Available 7.6 Local Control Agent] This attribute is specified by the operator when the set of boards is being set up. It is returned in E_BOARD_SETUP. Optional.</param>
        /// <param name="firstTransferConnID">[Available 7.6 Local Control Agent] (In the OnTransferServiceInitiated field.) The identifier of the first call in a new (or resulting) pair of parties that is selected to be transferred to the OnTransferServiceInitiated field. This attribute designates the first party in this new pair. If this first part is not required for transfer, it is set to 0. This attribute is optional. Optional.</param>
        /// <param name="forwardMode">[Available 7.6 Local Control Agent] The kind of call forwarding that is reported by the agent's switching equipment Automatic Call Distributor (ACD). This integer value is switch-specific and might have different meanings between different types of ACDs. Optional.</param>
        /// <param name="homeLocation">[T-Server only] For the operation of Universal Routing Server (URS) and Stat Server, the location of the network switch serving the customer held in the field Customer ID. The value is obtained from network device-specific user data. Optional.</param>
        /// <param name="lastCollectedDigit">The last digit that was collected by T-Server at the time that the event is generated. If no digits have been collected, the value is 0. Optional.</param>
        /// <param name="lastTransferConnID">[Available 7.6 Local Control Agent] (In the OnTransferServiceInitiated field.) The identifier of the second call in a new (or resulting) pair of parties that is selected to be transferred to the OnTransferServiceInitiated field. This attribute designates the second party in this new pair. If the device is no longer required for transfer, it is set to 0. This attribute is optional. Optional.</param>
        /// <param name="location">[T-Server only] The name of the location object with which this call is currently associated. If no location object is associated with the call, this attribute is omitted. Optional.</param>
        /// <param name="locationInfoType">[Added in 8.1.3] Information about the semantics of the Location value. Filled only when the Location value is provided. Optional.</param>
        /// <param name="makeCallType">[Available 7.6 Local Control Agent] Underlying call type. Optional.</param>
        /// <param name="monitorNextCallType">[Available 7.6 Local Control Agent] The type of the next call. Optional.</param>
        /// <param name="networkCallID">The unique identifier assigned to this call from the network or peer switch. This is relevant only if there is an incoming call coming into T-Server from the network, for example, a CTI-link event. when Stat Server generates the event, this call ID is provided the peer switch, for example, for a DNIS-PBX (UTI) call that was routed from Communications Server to an ACD. For the operation of Universal Routing Server (URS) and Stat Server, the value is obtained from network device-specific user data. Optional.</param>
        /// <param name="networkCallState">The state (at a remote endpoint) of the opposite base call represented in the T-Server (for example, an external routing point) where the event was executed. Optional.</param>
        /// <param name="networkDestDN">The network destination DN to which the call is en route. Optional.</param>
        /// <param name="networkDestState">The state of the network destination DN to which the call is en route. Optional.</param>
        /// <param name="networkNodeID">The unique identifier of the network switch that forwarded the call, over the network, to T-Server. In the case of a STAT_NONE (that is, autonomous monitoring) event, Stat Server sets this attribute to the NetworkNodeID value of the parent event with which it is associated. Optional.</param>
        /// <param name="networkOrigDN">The network originating DN from which the call originated. Optional.</param>
        /// <param name="networkPartyRole">The role of the network originator/destination DN. Optional.</param>
        /// <param name="otherDN">The DN whose call state has changed. Optional.</param>
        /// <param name="otherDNRole">The role of the DN that is involved in the call identified by the OtherDN attribute. Optional.</param>
        /// <param name="otherQueue">if the value of OtherDNRole is DNRInboundQueue, the queue (if any) at which the call arrived and was queued before arriving at its current DN. If the call is currently in a queue, the Other Queue value identifies this current queue. However, if the value of OtherDNRole is not DNRInboundQueue, the Other Queue value has no meaning in this event and event recipients should ignore it. Optional.</param>
        /// <param name="otherTrunk">The unique identifier of the trunk where the inbound call arrived at the switch. For GVP Resource Manager, this attribute represents the Campaign ID. Optional.</param>
        /// <param name="place">The name of the Place object with which this agent is currently associated. This attribute is present only for E_AGENT_BUSY, E_AGENT_READY, E_AGENT_NOT_READY, E_AGENT_LOGIN, and E_AGENT_LOGOUT events. If no Place object is associated with this agent, this attribute is omitted. Optional.</param>
        /// <param name="previousConnID">Unique identifier of the connection involved in the previous session-related event. Optional.</param>
        /// <param name="privateMsgID">[Available 7.6 Local Control Agent] If a specific message between the LCA and a custom-developed server needs to be transmitted to a client, this field contains the numeric ID of the message to be returned to the client. Optional.</param>
        /// <param name="reasons">[Available 7.6 Local Control Agent] (In the <b>E_ERROR</b> event.) The point where the error occurred. The values of this attribute are only available for the LCA. Optional.</param>
        /// <param name="remoteDN">[Available 7.6 Local Control Agent] (in the TEvent structure and OnSessionCreated event) The IP address of the client, if available. Optional.</param>
        /// <param name="registrationCode">[Available 7.6 Local Control Agent] The type of server from which to release the await, received in an E_SERVER_AWAIT_RELEASE event. Optional.</param>
        /// <param name="routeType">[Added in 8.0.4] Describes DN→DN call routing strategy. Routing strategy can be one of the following: Default, UseOverflow, OptimalCost, OptimalTime, HuntGroup.
        /// In case Route Type is missing the value Default should be used.
        /// 
        /// In a case when a switch routes the call not to the DN specified in the T-Library functions,
        /// it should report the new target value in this key.
        /// 
        /// Stats use this key to set allowed values for the Target DN Stat. Optional.</param>
        /// <param name="serverRole">[Available 7.6 Local Control Agent] The Server role, such as Primary Server or Backup Server. Optional.</param>
        /// <param name="serverVersion">[Available 7.6 Local Control Agent] Server version string. Optional.</param>
        /// <param name="serverXCapabilities">[Available 7.6 Local Control Agent] Server extended capabilities, such as ASAI, extended event header, LCA features, etc. Optional.</param>
        /// <param name="sessionID">[Available 7.6 Local Control Agent] In the case where multiple peer agent controllers are logged on to the same agent, this is the unique identifier of the connected agent controller client. The LCA assigns unique session identifiers to all logged in registered peer agent control channels. The sessionID is sufficient to send messages to a particular agent controller, if multiple peer controllers are logged in. Optional.</param>
        /// <param name="thirdPartyDN">[Available 7.6 Local Control Agent] (In the <c>OnTransferServiceInitiated</c> field.) The tertiary DN/NodeDN involved in call separate and call transfer. If the third party DN is not required for transfer or consult, it is set to 0. Optional.</param>
        /// <param name="thirdPartyDNRole">The role of the third party DN that is involved in the call identified by the Other DN attribute. Optional.</param>
        /// <param name="thirdPartyQueue">[Available 7.6 Local Control Agent] (In the <c>OnTransferServiceInitiated</c> field.) The optional queue for the third DN, if set. Optional.</param>
        /// <param name="thirdPartyTrunk">[Available 7.6 Local Control Agent] (In the <c>OnTransferServiceInitiated</c> field.) The optional trunk for the third DN, if set. Optional.</param>
        /// <param name="thisDN">The directory number of the device that is the subject of this event. Optional.</param>
        /// <param name="thisDNRole">The role of the device or directory number involved in the current session event. Optional.</param>
        /// <param name="thisQueue">The queue (if any) where the call waits before arriving at its current DN, or has its place. If the call is currently in a queue, the This Queue value identifies this current queue. Optional.</param>
        /// <param name="thisTrunk">The unique identifier of the trunk at which the inbound call entered the switch. For GVP Resource Manager, this attribute represents the Port ID. Optional.</param>
        /// <param name="timeout">The time (in seconds) after which to abort location service of an E_REQUEST_LOCATION_INFO message and return an E_LOCATION_INFO message to the client. Optional.</param>
        /// <param name="transferConnID">[Available 7.6 Local Control Agent] (In the <c>OnTransferServiceInitiated</c> field.) Identifier of the original call that the LCA opens with the TransferInit API function before the transfer is actually performed (via either an active L1 link or a RequestTransfer function). Optional.</param>
        /// <param name="transferredNetworkCallID">The unique identifier assigned to this call from the network or other switch when it transferred the call to the switch where T-Server resides. This is relevant only if the current event is relayed from the network by T-Server (the NetworkCallID attribute contains the ID assigned to the call by the network or other switch maintained the peer link with T-Server), and the T-Server extension attribute TransferredNetworkCallID is specified. For the operation of Universal Routing Server (URS) and Stat Server, the value is obtained from network device-specific user data. Optional.</param>
        /// <param name="transferredNetworkNodeID">The identifier of the network switch that performed the transfer of a call to T-Server. Optional.</param>
        /// <param name="treatmentParameters">Specific data for the given treatment type, if extended services are available. Optional.</param>
        /// <param name="treatmentType">The kind of treatment that is being applied to a party that receives E_TREATMENT. For the operation of Universal Routing Server (URS) and Stat Server, the condition you are concerned with can be found by reviewing the treatment parameter data associated with this attribute. If this condition occurs, it is available. For more information about treatments and the obtaining of treatment parameters, see <i>Basic Tasks</i>. Optional.</param>
        /// <param name="userData">Data specified by the user. Optional.</param>
        /// <param name="userEvent">[Available 7.6 Local Control Agent] A client-specified event type, if available in the packet. Optional.</param>
        /// <param name="xReferenceID">A numeric ID of the call session that reports an error about the error that occurred. Optional.</param>
        /// <param name="callUuid">[Added in 8.1.2] A proprietary, internal identifier for the call within the T-Server. This differs from the ConnID attribute; particularly, it is one-to-one with the call from its creation to its termination. Unlike the ConnID, it is never reused. Availability guarantee: T-Server 8.1.2 and higher always sends this attribute in any event containing a ConnID attribute, except if the call has reached the EPS Ready stage (and the client has not requested to receive such calls). Optional.</param>
        /// <param name="newCallUuid">[Added in 8.1.2] The new Call UUID that T-Server generates as a result of combining two calls. T-Server supplies this in an event containing an OriginalCallUUID attribute. This attribute might be present if the value of the OriginalCallUUID attribute differs from CallUuid. Optional.</param>
        /// <param name="originalCallUuid">[Added in 8.1.2] The pre-combination call UUID that T-Server supplies when it combines two calls into one, in which case the value of this attribute differs from that of the CallUUID attribute. Optional.</param>
        /// <param name="partyUuid">[Added in 8.1.2] A proprietary, internal identifier for the party within the T-Server. This differs from the ThisDN attribute; particularly, it is one-to-one with the party from its creation to its destruction. Unlike the ThisDN, it is never reused. Availability guarantee: T-Server 8.1.2 and higher always sends this attribute in any event containing a ThisDN attribute, except if the call has reached the EPS Ready stage (and the client has not requested to receive such calls). Optional.</param>
        /// <param name="refCallUuid">[Added in 8.1.2] The CallUUID of the call to which this event refers. Currently, this is only used in Routed and Queued events if T-Server is routing a call based on a holding call (typically, resulting from a Route Request). In these events, the CallUUID attribute refers to the call being routed; this attribute, if supplied, refers to the holding call. Optional.</param>
        /// <param name="reliability">[Added in 8.1.2] Indicates whether the event represents changes that T-Server might later revise due to events that are not yet accessible (including data gap conditions). Optional.</param>
        /// <param name="serverStartTime">[Added in 8.1.2] Approximate time (in seconds since the epoch, that is, the UNIX date [00:00:00 UTC Jan 1st, 1970], not including leap seconds) of when the current T-Server process was created. Permits T-Servers to self-identify when communicating with FSP/High-Availability. Optional.</param>
        /// <param name="eventSequenceNumber">[Added in 8.1.2] Approximate time (in seconds since the epoch, that is, the UNIX date [00:00:00 UTC Jan 1st, 1970]) of when the current T-Server process was created. Permits T-Servers to self-identify when communicating with FSP/High-Availability. Optional.</param>
        /// <param name="mediaType">[Added in 8.1.3] Type of the media. This will be either an enumeration value or a reference to an externally defined media type. Optional.</param>
        /// <param name="localCallType">[Added in 8.1.2] Call type of the call as it was originally perceived by this T-Server. Optional.</param>
        /// <param name="propagatedCallType">[Added in 8.1.2] Call type of the call as it was originally perceived by the remote T-Server that propagated the call. Optional.</param>
        /// <param name="subscriptionID">[Added in 8.1.3] A routing Subscription identifier or a routing Module identifier. Optional.</param>
        /// <param name="callHistory">Array of the Other DNs that are involved in the call after the GetTalkingPath. Optional.</param>
        /// <param name="time">Time when the event has been received by T-Server from the network  (in 5.1- format). Optional.</param>
        public EventRingingData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
            : this()
        {
            // The full constructor writes every key, including nulls and zero values, so
            // afterwards Contains reports true for all of them. The packed-data path is never used
            // for these attributes.
            properties["AccessNumber"]       = accessNumber;
            properties["AddressInfoStatus"]  = addressInfoStatus;
            properties["AddressInfoType"]    = addressInfoType;
            properties["AddressType"]        = addressType;
            properties["AgentID"]            = agentID;
            properties["AgentWorkMode"]      = agentWorkMode;
            properties["ANI"]                = aNI;
            properties["ApplicationName"]    = applicationName;
            properties["CallID"]             = callID;
            properties["CallInfoType"]       = callInfoType;
            properties["CallState"]          = callState;
            properties["CallType"]           = callType;
            properties["Capabilities"]       = capabilities;
            properties["Cause"]              = cause;
            properties["ClientID"]           = clientID;
            properties["CollectedDigits"]    = collectedDigits;
            properties["ConnID"]             = connID;
            properties["CustomerID"]         = customerID;
            properties["DNIS"]               = dNIS;
            properties["ErrorCode"]          = errorCode;
            properties["ErrorMessage"]       = errorMessage;
            properties["Extensions"]         = extensions;
            properties["FileHandle"]         = fileHandle;
            properties["FirstTransferConnID"] = firstTransferConnID;
            properties["ForwardMode"]        = forwardMode;
            properties["HomeLocation"]       = homeLocation;
            properties["LastCollectedDigit"] = lastCollectedDigit;
            properties["LastTransferConnID"] = lastTransferConnID;
            properties["Location"]           = location;
            properties["LocationInfoType"]   = locationInfoType;
            properties["MakeCallType"]       = makeCallType;
            properties["MonitorNextCallType"] = monitorNextCallType;
            properties["NetworkCallID"]      = networkCallID;
            properties["NetworkCallState"]   = networkCallState;
            properties["NetworkDestDN"]      = networkDestDN;
            properties["NetworkDestState"]   = networkDestState;
            properties["NetworkNodeID"]      = networkNodeID;
            properties["NetworkOrigDN"]      = networkOrigDN;
            properties["NetworkPartyRole"]   = networkPartyRole;
            properties["OtherDN"]            = otherDN;
            properties["OtherDNRole"]        = otherDNRole;
            properties["OtherQueue"]         = otherQueue;
            properties["OtherTrunk"]         = otherTrunk;
            properties["Place"]              = place;
            properties["PreviousConnID"]     = previousConnID;
            properties["PrivateMsgID"]       = privateMsgID;
            properties["Reasons"]            = reasons;
            properties["RemoteDN"]           = remoteDN;
            properties["RegistrationCode"]   = registrationCode;
            properties["RouteType"]          = routeType;
            properties["ServerRole"]         = serverRole;
            properties["ServerVersion"]      = serverVersion;
            properties["ServerXCapabilities"] = serverXCapabilities;
            properties["SessionID"]          = sessionID;
            properties["ThirdPartyDN"]       = thirdPartyDN;
            properties["ThirdPartyDNRole"]   = thirdPartyDNRole;
            properties["ThirdPartyQueue"]    = thirdPartyQueue;
            properties["ThirdPartyTrunk"]    = thirdPartyTrunk;
            properties["ThisDN"]             = thisDN;
            properties["ThisDNRole"]         = thisDNRole;
            properties["ThisQueue"]          = thisQueue;
            properties["ThisTrunk"]          = thisTrunk;
            properties["Timeout"]            = timeout;
            properties["TransferConnID"]     = transferConnID;
            properties["TransferredNetworkCallID"] = transferredNetworkCallID;
            properties["TransferredNetworkNodeID"] = transferredNetworkNodeID;
            properties["TreatmentParameters"] = treatmentParameters;
            properties["TreatmentType"]      = treatmentType;
            properties["UserData"]           = userData;
            properties["UserEvent"]          = userEvent;
            properties["XReferenceID"]       = xReferenceID;
            properties["CallUuid"]           = callUuid;
            properties["NewCallUuid"]        = newCallUuid;
            properties["OriginalCallUuid"]   = originalCallUuid;
            properties["PartyUuid"]          = partyUuid;
            properties["RefCallUuid"]        = refCallUuid;
            properties["Reliability"]        = reliability;
            properties["ServerStartTime"]    = serverStartTime;
            properties["EventSequenceNumber"] = eventSequenceNumber;
            properties["MediaType"]          = mediaType;
            properties["LocalCallType"]      = localCallType;
            properties["PropagatedCallType"] = propagatedCallType;
            properties["SubscriptionID"]     = subscriptionID;
            properties["CallHistory"]        = callHistory;
            properties["Time"]               = time;
        }

        /// <summary>
        /// Required static class constructor performs initialization of static fields.
        /// </summary>
        static EventRingingData() 
        {                                         
            attrsInfo = new Hashtable();
            // This table is static and shared by all instances. It maps each property name to its
            // value type, its attribute name and its wire id string. The keys must match the
            // property keys used in the dictionary, or reflection-based code will not find the
            // value.
            attrsInfo["AccessNumber"]= new AttributeInfo(typeof(String), "AttributeAccessNumber", "90", false, false, true, false);
            attrsInfo["AddressInfoStatus"]= new AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false);
            attrsInfo["AddressInfoType"]= new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
            attrsInfo["AddressType"]= new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
            attrsInfo["AgentID"]= new AttributeInfo(typeof(String), "AttributeAgentID", "14", false, false, true, false);
            attrsInfo["AgentWorkMode"]= new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
            attrsInfo["ANI"]= new AttributeInfo(typeof(String), "AttributeANI", "19", false, false, true, false);
            attrsInfo["ApplicationName"]= new AttributeInfo(typeof(String), "AttributeApplicationName", "64", false, false, true, false);
            attrsInfo["CallID"]= new AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false);
            attrsInfo["CallInfoType"]= new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
            attrsInfo["CallState"]= new AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false);
            attrsInfo["CallType"]= new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
            // Attributes registered with CodecAttributeInfo are the ones the getters read through
            // the lazy parser. If an entry here changes to or from a codec type, the matching
            // getter must change to match.
            attrsInfo["Capabilities"]= new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
            attrsInfo["Cause"]= new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
            attrsInfo["ClientID"]= new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
            attrsInfo["CollectedDigits"]= new AttributeInfo(typeof(String), "AttributeCollectedDigits", "43", false, false, true, false);
            attrsInfo["ConnID"]= new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["CustomerID"]= new AttributeInfo(typeof(String), "AttributeCustomerID", "76", false, false, true, false);
            attrsInfo["DNIS"]= new AttributeInfo(typeof(String), "AttributeDNIS", "18", false, false, true, false);
            attrsInfo["ErrorCode"]= new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
            attrsInfo["ErrorMessage"]= new AttributeInfo(typeof(String), "AttributeErrorMessage", "1", false, false, true, false);
            attrsInfo["Extensions"]= new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
            attrsInfo["FileHandle"]= new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
            attrsInfo["FirstTransferConnID"]= new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
            attrsInfo["ForwardMode"]= new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
            attrsInfo["HomeLocation"]= new AttributeInfo(typeof(String), "AttributeHomeLocation", "75", false, false, true, false);
            attrsInfo["LastCollectedDigit"]= new AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
            attrsInfo["LastTransferConnID"]= new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
            attrsInfo["Location"]= new AttributeInfo(typeof(String), "AttributeLocation", "69", false, false, true, false);
            attrsInfo["LocationInfoType"]= new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
            attrsInfo["MakeCallType"]= new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
            attrsInfo["MonitorNextCallType"]= new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
            attrsInfo["NetworkCallID"]= new AttributeInfo(typeof(long), "AttributeNetworkCallID", "5", false, false, true, false);
            attrsInfo["NetworkCallState"]= new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
            attrsInfo["NetworkDestDN"]= new AttributeInfo(typeof(String), "AttributeNetworkDestDN", "140", false, false, true, false);
            attrsInfo["NetworkDestState"]= new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
            attrsInfo["NetworkNodeID"]= new AttributeInfo(typeof(int), "AttributeNetworkNodeID", "6", false, false, true, false);
            attrsInfo["NetworkOrigDN"]= new AttributeInfo(typeof(String), "AttributeNetworkOrigDN", "139", false, false, true, false);
            attrsInfo["NetworkPartyRole"]= new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
            attrsInfo["OtherDN"]= new AttributeInfo(typeof(String), "AttributeOtherDN", "24", false, false, true, false);
            attrsInfo["OtherDNRole"]= new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
            attrsInfo["OtherQueue"]= new AttributeInfo(typeof(String), "AttributeOtherQueue", "25", false, false, true, false);
            attrsInfo["OtherTrunk"]= new AttributeInfo(typeof(int), "AttributeOtherTrunk", "26", false, false, true, false);
            attrsInfo["Place"]= new AttributeInfo(typeof(String), "AttributePlace", "92", false, false, true, false);
            attrsInfo["PreviousConnID"]= new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
            attrsInfo["PrivateMsgID"]= new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
            attrsInfo["Reasons"]= new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["RemoteDN"]= new AttributeInfo(typeof(String), "AttributeRemoteDN", "72", false, false, true, false);
            // ReferenceID is described here but is not a constructor argument. It only gets a
            // value through the ReferenceID setter, the indexer, or UpdateReference.
            attrsInfo["ReferenceID"]= new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["RegistrationCode"]= new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
            attrsInfo["RouteType"]= new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
            attrsInfo["ServerRole"]= new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
            attrsInfo["ServerVersion"]= new AttributeInfo(typeof(String), "AttributeServerVersion", "61", false, false, true, false);
            attrsInfo["ServerXCapabilities"]= new AttributeInfo(typeof(String), "AttributeServerXCapabilities", "135", false, false, true, false);
            attrsInfo["SessionID"]= new AttributeInfo(typeof(int), "AttributeSessionID", "108", false, false, true, false);
            attrsInfo["ThirdPartyDN"]= new AttributeInfo(typeof(String), "AttributeThirdPartyDN", "28", false, false, true, false);
            attrsInfo["ThirdPartyDNRole"]= new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
            attrsInfo["ThirdPartyQueue"]= new AttributeInfo(typeof(String), "AttributeThirdPartyQueue", "29", false, false, true, false);
            attrsInfo["ThirdPartyTrunk"]= new AttributeInfo(typeof(int), "AttributeThirdPartyTrunk", "30", false, false, true, false);
            attrsInfo["ThisDN"]= new AttributeInfo(typeof(String), "AttributeThisDN", "20", false, false, true, false);
            attrsInfo["ThisDNRole"]= new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
            attrsInfo["ThisQueue"]= new AttributeInfo(typeof(String), "AttributeThisQueue", "21", false, false, true, false);
            attrsInfo["ThisTrunk"]= new AttributeInfo(typeof(int), "AttributeThisTrunk", "22", false, false, true, false);
            attrsInfo["Timeout"]= new AttributeInfo(typeof(int), "AttributeTimeout", "42", false, false, true, false);
            attrsInfo["TransferConnID"]= new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
            attrsInfo["TransferredNetworkCallID"]= new AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
            attrsInfo["TransferredNetworkNodeID"]= new AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
            attrsInfo["TreatmentParameters"]= new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
            attrsInfo["TreatmentType"]= new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
            attrsInfo["UserData"]= new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
            attrsInfo["UserEvent"]= new AttributeInfo(typeof(int), "AttributeUserEvent", "58", false, false, true, false);
            attrsInfo["XReferenceID"]= new AttributeInfo(typeof(int), "AttributeXReferenceID", "91", false, false, true, false);
            attrsInfo["CallUuid"]= new AttributeInfo(typeof(String), "AttributeCallUuid", "141", false, false, true, false);
            attrsInfo["NewCallUuid"]= new AttributeInfo(typeof(String), "AttributeNewCallUuid", "142", false, false, true, false);
            attrsInfo["OriginalCallUuid"]= new AttributeInfo(typeof(String), "AttributeOriginalCallUuid", "143", false, false, true, false);
            attrsInfo["PartyUuid"]= new AttributeInfo(typeof(String), "AttributePartyUuid", "145", false, false, true, false);
            attrsInfo["RefCallUuid"]= new AttributeInfo(typeof(String), "AttributeRefCallUuid", "144", false, false, true, false);
            attrsInfo["Reliability"]= new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
            attrsInfo["ServerStartTime"]= new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
            attrsInfo["EventSequenceNumber"]= new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
            attrsInfo["MediaType"]= new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
            attrsInfo["LocalCallType"]= new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
            attrsInfo["PropagatedCallType"]= new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
            attrsInfo["SubscriptionID"]= new AttributeInfo(typeof(String), "AttributeSubscriptionID", "150", false, false, true, false);
            // CallHistory and Time use a shorter AttributeInfo overload with an empty id string,
            // unlike the numbered attributes above.
            attrsInfo["CallHistory"]= new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
            attrsInfo["Time"]= new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
        }

        /// <summary>
        /// This is the EventRingingData class constructor. It creates a new instance
        /// of the EventRingingData protocol message with the attribute configuration
        /// as indicated by the class arguments.
        /// </summary>
        /// <param name="time">Time when the event has been received by T-Server from the network  (in 5.1- format). Optional.</param>
        public EventRingingData(TimeStamp time)
            : this()
        {
            // Only Time is stored, so every other getter returns its NullValues default until it
            // is set or parsed.
            properties["Time"] = time;
        }
        #endregion

        #region Typed properites

        /// <summary>
        /// [T-Server only] An access number (for a Route Point, Trunk Group, and Network Overflow element). This information is included in events, if available, relayed from T-Server to the switch (for example, in events of the CTI-link type). If an access number is not provided, an empty string is returned. See ANI . Network attribute. Optional. This property contains string value.
        /// </summary>
        public override string AccessNumber
        {
            get
            {
                // An absent key does not throw. It yields the NullValues default for the type, so
                // callers cannot tell "absent" from "sent as the default" without calling
                // Contains.
                if (properties.Contains("AccessNumber"))
                {
                    return (string)properties["AccessNumber"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["AccessNumber"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.3] Information about whether a new, non-zero address is available and, if so, why. Statistics use this information to set the validity of new, non-zero information. Optional. This property contains int value.
        /// </summary>
        public override int AddressInfoStatus
        {
            get
            {
                if (properties.Contains("AddressInfoStatus"))
                {
                    return (int)properties["AddressInfoStatus"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["AddressInfoStatus"] = value;
            }
        }

        /// <summary>
        /// [Added 8.1.3] Information about the type of the nonzero address. This will be one of the defined valid types of AddressInfoStatus or 0 (zero) if no new Address information is/will be available. Optional. This property contains AddressInfoType value.
        /// </summary>
        public override AddressInfoType AddressInfoType
        {
            get
            {
                if (properties.Contains("AddressInfoType"))
                {
                    return (AddressInfoType)properties["AddressInfoType"];
                }

                return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
            }
            set
            {
                properties["AddressInfoType"] = value;
            }
        }

        /// <summary>
        /// [Added 8.1.3] Type of interpretation that should be applied to the address. This can be one of the defined valid address types or zero, the last if no address information is available. Optional. This property contains AddressType value.
        /// </summary>
        public override AddressType AddressType
        {
            get
            {
                if (properties.Contains("AddressType"))
                {
                    return (AddressType)properties["AddressType"];
                }

                return (AddressType)NullValues.GetDefault(typeof(AddressType));
            }
            set
            {
                properties["AddressType"] = value;
            }
        }

        /// <summary>
        /// The unique identifier of an agent (a person), if any agent is logged in on the DN that is involved in this event. If no agent is logged in, this attribute is omitted. Optional. This property contains string value.
        /// </summary>
        public override string AgentID
        {
            get
            {
                if (properties.Contains("AgentID"))
                {
                    return (string)properties["AgentID"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["AgentID"] = value;
            }
        }

        /// <summary>
        /// Current work mode of the indicated DN's agent as reported in E_DEVICE_STATUS events from an ACD Agent DN (if any agent is logged in on the device that is involved in this event). If no agent is logged in, the value is 0. Optional. This property contains AgentWorkMode value.
        /// </summary>
        public override AgentWorkMode AgentWorkMode
        {
            get
            {
                if (properties.Contains("AgentWorkMode"))
                {
                    return (AgentWorkMode)properties["AgentWorkMode"];
                }

                return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
            }
            set
            {
                properties["AgentWorkMode"] = value;
            }
        }

        /// <summary>
        /// ANI of the call. If ANI is not provided, an empty string is returned. Optional. This property contains string value.
        /// </summary>
        public override string ANI
        {
            get
            {
                if (properties.Contains("ANI"))
                {
                    return (string)properties["ANI"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ANI"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] The application-level name of the client connection, if provided by the client. Otherwise, an empty string is returned. Optional. This property contains string value.
        /// </summary>
        public override string ApplicationName
        {
            get
            {
                if (properties.Contains("ApplicationName"))
                {
                    return (string)properties["ApplicationName"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ApplicationName"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] The unique identifier assigned by a peer agent controller, if any is logged in from that peer, and if this identifier is available. An Agent Controller uses this ID internally to link a call between multiple agents. Optional. This property contains int value.
        /// </summary>
        public override int CallID
        {
            get
            {
                if (properties.Contains("CallID"))
                {
                    return (int)properties["CallID"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["CallID"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.3] Information about the sub-type or family of the CallType. Filled only when CallType equals Internal, Consult or Outbound and the value is known. Optional. This property contains CallInfoType value.
        /// </summary>
        public override CallInfoType CallInfoType
        {
            get
            {
                if (properties.Contains("CallInfoType"))
                {
                    return (CallInfoType)properties["CallInfoType"];
                }

                return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
            }
            set
            {
                properties["CallInfoType"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] The state of the call that is treated by the LCA is this event. The actual values depend on the data server being used, and the statistics being handled.  Optional. This property contains int value.
        /// </summary>
        public override int CallState
        {
            get
            {
                if (properties.Contains("CallState"))
                {
                    return (int)properties["CallState"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["CallState"] = value;
            }
        }

        /// <summary>
        /// [Available 8.5] Type of the call. Optional. This property contains CallType value.
        /// </summary>
        public override CallType CallType
        {
            get
            {
                if (properties.Contains("CallType"))
                {
                    return (CallType)properties["CallType"];
                }

                return (CallType)NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["CallType"] = value;
            }
        }

        /// <summary>
        /// A bit mask containing specific events that the client has chosen to monitor and that in fact has occurred. Available 7.6 Sessions feature. Optional. This property contains EventMask value.
        /// </summary>
        public override EventMask Capabilities
        {
            get
            {
                // Packed attributes are decoded only on first read. The Contains check stops a
                // value assigned through the setter or indexer from being overwritten by the
                // packed data.
                if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
                {
                    lazyParser.Parse("Capabilities");
                }
                // Parsing may still leave the key absent, for example if the codec produces
                // nothing, so the dictionary is checked again before casting.
                if (properties.Contains("Capabilities"))
                {
                    return (EventMask)properties["Capabilities"];
                }

                return (EventMask)NullValues.GetDefault(typeof(EventMask));
            }
            set
            {
                properties["Capabilities"] = value;
            }
        }

        /// <summary>
        /// Special reason of the event, generated internally or received from a switch — for example, OFF_HOOK, NORMAL, BUSY, or NO_ANSWER. Shall the call be queued and have no agent, this flag indicates the reason why a call did not terminate in the queue. Optional. This property contains Cause value.
        /// </summary>
        public override Cause Cause
        {
            get
            {
                if (properties.Contains("Cause"))
                {
                    return (Cause)properties["Cause"];
                }

                return (Cause)NullValues.GetDefault(typeof(Cause));
            }
            set
            {
                properties["Cause"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Sessions feature] The numeric ID assigned to the client session by T-Server. Optional. This property contains int value.
        /// </summary>
        public override int ClientID
        {
            get
            {
                if (properties.Contains("ClientID"))
                {
                    return (int)properties["ClientID"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ClientID"] = value;
            }
        }

        /// <summary>
        /// Collected digits received by T-Server at the time that the event is generated. If digits are not collected at that time, this attribute is omitted. Optional. This property contains string value.
        /// </summary>
        public override string CollectedDigits
        {
            get
            {
                if (properties.Contains("CollectedDigits"))
                {
                    return (string)properties["CollectedDigits"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CollectedDigits"] = value;
            }
        }

        /// <summary>
        /// Unique identifier of a call at a given device. Clients can use the combination of this ID and the Other DN or/and Other DN Role attributes to distinguish multiple occurrences of the same DN on a device. See <i>Call Models</i> for more information. Optional. This property contains ConnectionId value.
        /// </summary>
        public override ConnectionId ConnID
        {
            get
            {
                // ConnID follows the same lazy-decode rule as Capabilities: parse once, and only
                // if no value has been stored yet.
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                {
                    lazyParser.Parse("ConnID");
                }
                if (properties.Contains("ConnID"))
                {
                    return (ConnectionId)properties["ConnID"];
                }

                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["ConnID"] = value;
            }
        }

        /// <summary>
        /// For the operation of Universal Routing Server (URS) and Stat Server, the ID of the customer whose network is being used. The value is obtained from network device-specific user data. Optional. This property contains string value.
        /// </summary>
        public override string CustomerID
        {
            get
            {
                if (properties.Contains("CustomerID"))
                {
                    return (string)properties["CustomerID"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CustomerID"] = value;
            }
        }

        /// <summary>
        /// Dialed Number Identification Service of the call. If DNIS is not provided, an empty string is returned. For the operation of Universal Routing Server (URS) and Stat Server, the value is identical to Network Called DN, and is obtained from network device-specific user data. See ANI . Optional. This property contains string value.
        /// </summary>
        public override string DNIS
        {
            get
            {
                if (properties.Contains("DNIS"))
                {
                    return (string)properties["DNIS"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["DNIS"] = value;
            }
        }

        /// <summary>
        /// The code of the error that occurred. Optional. This property contains int value.
        /// </summary>
        public override int ErrorCode
        {
            get
            {
                if (properties.Contains("ErrorCode"))
                {
                    return (int)properties["ErrorCode"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ErrorCode"] = value;
            }
        }

        /// <summary>
        /// The text of the error message from the server about the error that occurred. Optional. This property contains string value.
        /// </summary>
        public override string ErrorMessage
        {
            get
            {
                if (properties.Contains("ErrorMessage"))
                {
                    return (string)properties["ErrorMessage"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ErrorMessage"] = value;
            }
        }

        /// <summary>
        /// The extensions, if any. This property contains KeyValueCollection value.
        /// </summary>
        public override KeyValueCollection Extensions
        {
            get
            {
                // KeyValueCollection attributes are decoded on first access, so the first read of
                // Extensions may take noticeably longer than later reads.
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                {
                    lazyParser.Parse("Extensions");
                }
                if (properties.Contains("Extensions"))
                {
                    return (KeyValueCollection)properties["Extensions"];
                }

                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["Extensions"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] This attribute is specified by the operator when the set of boards is being set up. It is returned in E_BOARD_SETUP. Optional. This property contains int value.
        /// </summary>
        public override int FileHandle
        {
            get
            {
                if (properties.Contains("FileHandle"))
                {
                    return (int)properties["FileHandle"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["FileHandle"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] (In the OnTransferServiceInitiated field.) The identifier of the first call in a new (or resulting) pair of parties that is selected to be transferred to the OnTransferServiceInitiated field. This attribute designates the first party in this new pair. If this first part is not required for transfer, it is set to 0. This attribute is optional. Optional. This property contains ConnectionId value.
        /// </summary>
        public override ConnectionId FirstTransferConnID
        {
            get
            {
                if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
                {
                    lazyParser.Parse("FirstTransferConnID");
                }
                if (properties.Contains("FirstTransferConnID"))
                {
                    return (ConnectionId)properties["FirstTransferConnID"];
                }

                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["FirstTransferConnID"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] The kind of call forwarding that is reported by the agent's switching equipment Automatic Call Distributor (ACD). This integer value is switch-specific and might have different meanings between different types of ACDs. Optional. This property contains ForwardMode value.
        /// </summary>
        public override ForwardMode ForwardMode
        {
            get
            {
                if (properties.Contains("ForwardMode"))
                {
                    return (ForwardMode)properties["ForwardMode"];
                }

                return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
            }
            set
            {
                properties["ForwardMode"] = value;
            }
        }

        /// <summary>
        /// [T-Server only] For the operation of Universal Routing Server (URS) and Stat Server, the location of the network switch serving the customer held in the field Customer ID. The value is obtained from network device-specific user data. Optional. This property contains string value.
        /// </summary>
        public override string HomeLocation
        {
            get
            {
                if (properties.Contains("HomeLocation"))
                {
                    return (string)properties["HomeLocation"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["HomeLocation"] = value;
            }
        }

        /// <summary>
        /// The last digit that was collected by T-Server at the time that the event is generated. If no digits have been collected, the value is 0. Optional. This property contains int value.
        /// </summary>
        public override int LastCollectedDigit
        {
            get
            {
                if (properties.Contains("LastCollectedDigit"))
                {
                    return (int)properties["LastCollectedDigit"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["LastCollectedDigit"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] (In the OnTransferServiceInitiated field.) The identifier of the second call in a new (or resulting) pair of parties that is selected to be transferred to the OnTransferServiceInitiated field. This attribute designates the second party in this new pair. If the device is no longer required for transfer, it is set to 0. This attribute is optional. Optional. This property contains ConnectionId value.
        /// </summary>
        public override ConnectionId LastTransferConnID
        {
            get
            {
                if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
                {
                    lazyParser.Parse("LastTransferConnID");
                }
                if (properties.Contains("LastTransferConnID"))
                {
                    return (ConnectionId)properties["LastTransferConnID"];
                }

                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["LastTransferConnID"] = value;
            }
        }

        /// <summary>
        /// [T-Server only] The name of the location object with which this call is currently associated. If no location object is associated with the call, this attribute is omitted. Optional. This property contains string value.
        /// </summary>
        public override string Location
        {
            get
            {
                if (properties.Contains("Location"))
                {
                    return (string)properties["Location"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["Location"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.3] Information about the semantics of the Location value. Filled only when the Location value is provided. Optional. This property contains LocationInfoType value.
        /// </summary>
        public override LocationInfoType LocationInfoType
        {
            get
            {
                if (properties.Contains("LocationInfoType"))
                {
                    return (LocationInfoType)properties["LocationInfoType"];
                }

                return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
            }
            set
            {
                properties["LocationInfoType"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] Underlying call type. Optional. This property contains MakeCallType value.
        /// </summary>
        public override MakeCallType MakeCallType
        {
            get
            {
                if (properties.Contains("MakeCallType"))
                {
                    return (MakeCallType)properties["MakeCallType"];
                }

                return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
            }
            set
            {
                properties["MakeCallType"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] The type of the next call. Optional. This property contains MonitorNextCallType value.
        /// </summary>
        public override MonitorNextCallType MonitorNextCallType
        {
            get
            {
                if (properties.Contains("MonitorNextCallType"))
                {
                    return (MonitorNextCallType)properties["MonitorNextCallType"];
                }

                return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
            }
            set
            {
                properties["MonitorNextCallType"] = value;
            }
        }

        /// <summary>
        /// The unique identifier assigned to this call from the network or peer switch. This is relevant only if there is an incoming call coming into T-Server from the network, for example, a CTI-link event. when Stat Server generates the event, this call ID is provided the peer switch, for example, for a DNIS-PBX (UTI) call that was routed from Communications Server to an ACD. For the operation of Universal Routing Server (URS) and Stat Server, the value is obtained from network device-specific user data. Optional. This property contains long value.
        /// </summary>
        public override long NetworkCallID
        {
            get
            {
                if (properties.Contains("NetworkCallID"))
                {
                    return (long)properties["NetworkCallID"];
                }

                return (long)NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["NetworkCallID"] = value;
            }
        }

        /// <summary>
        /// The state (at a remote endpoint) of the opposite base call represented in the T-Server (for example, an external routing point) where the event was executed. Optional. This property contains NetworkCallState value.
        /// </summary>
        public override NetworkCallState NetworkCallState
        {
            get
            {
                if (properties.Contains("NetworkCallState"))
                {
                    return (NetworkCallState)properties["NetworkCallState"];
                }

                return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
            }
            set
            {
                properties["NetworkCallState"] = value;
            }
        }

        /// <summary>
        /// The network destination DN to which the call is en route. Optional. This property contains string value.
        /// </summary>
        public override string NetworkDestDN
        {
            get
            {
                if (properties.Contains("NetworkDestDN"))
                {
                    return (string)properties["NetworkDestDN"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["NetworkDestDN"] = value;
            }
        }

        /// <summary>
        /// The state of the network destination DN to which the call is en route. Optional. This property contains NetworkDestState value.
        /// </summary>
        public override NetworkDestState NetworkDestState
        {
            get
            {
                if (properties.Contains("NetworkDestState"))
                {
                    return (NetworkDestState)properties["NetworkDestState"];
                }

                return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
            }
            set
            {
                properties["NetworkDestState"] = value;
            }
        }

        /// <summary>
        /// The unique identifier of the network switch that forwarded the call, over the network, to T-Server. In the case of a STAT_NONE (that is, autonomous monitoring) event, Stat Server sets this attribute to the NetworkNodeID value of the parent event with which it is associated. Optional. This property contains int value.
        /// </summary>
        public override int NetworkNodeID
        {
            get
            {
                if (properties.Contains("NetworkNodeID"))
                {
                    return (int)properties["NetworkNodeID"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["NetworkNodeID"] = value;
            }
        }

        /// <summary>
        /// The network originating DN from which the call originated. Optional. This property contains string value.
        /// </summary>
        public override string NetworkOrigDN
        {
            get
            {
                if (properties.Contains("NetworkOrigDN"))
                {
                    return (string)properties["NetworkOrigDN"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["NetworkOrigDN"] = value;
            }
        }

        /// <summary>
        /// The role of the network originator/destination DN. Optional. This property contains NetworkPartyRole value.
        /// </summary>
        public override NetworkPartyRole NetworkPartyRole
        {
            get
            {
                if (properties.Contains("NetworkPartyRole"))
                {
                    return (NetworkPartyRole)properties["NetworkPartyRole"];
                }

                return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
            }
            set
            {
                properties["NetworkPartyRole"] = value;
            }
        }

        /// <summary>
        /// The DN whose call state has changed. Optional. This property contains string value.
        /// </summary>
        public override string OtherDN
        {
            get
            {
                if (properties.Contains("OtherDN"))
                {
                    return (string)properties["OtherDN"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OtherDN"] = value;
            }
        }

        /// <summary>
        /// The role of the DN that is involved in the call identified by the OtherDN attribute. Optional. This property contains DNRole value.
        /// </summary>
        public override DNRole OtherDNRole
        {
            get
            {
                if (properties.Contains("OtherDNRole"))
                {
                    return (DNRole)properties["OtherDNRole"];
                }

                return (DNRole)NullValues.GetDefault(typeof(DNRole));
            }
            set
            {
                properties["OtherDNRole"] = value;
            }
        }

        /// <summary>
        /// if the value of OtherDNRole is DNRInboundQueue, the queue (if any) at which the call arrived and was queued before arriving at its current DN. If the call is currently in a queue, the Other Queue value identifies this current queue. However, if the value of OtherDNRole is not DNRInboundQueue, the Other Queue value has no meaning in this event and event recipients should ignore it. Optional. This property contains string value.
        /// </summary>
        public override string OtherQueue
        {
            get
            {
                if (properties.Contains("OtherQueue"))
                {
                    return (string)properties["OtherQueue"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OtherQueue"] = value;
            }
        }

        /// <summary>
        /// The unique identifier of the trunk where the inbound call arrived at the switch. For GVP Resource Manager, this attribute represents the Campaign ID. Optional. This property contains int value.
        /// </summary>
        public override int OtherTrunk
        {
            get
            {
                if (properties.Contains("OtherTrunk"))
                {
                    return (int)properties["OtherTrunk"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["OtherTrunk"] = value;
            }
        }

        /// <summary>
        /// The name of the Place object with which this agent is currently associated. This attribute is present only for E_AGENT_BUSY, E_AGENT_READY, E_AGENT_NOT_READY, E_AGENT_LOGIN, and E_AGENT_LOGOUT events. If no Place object is associated with this agent, this attribute is omitted. Optional. This property contains string value.
        /// </summary>
        public override string Place
        {
            get
            {
                if (properties.Contains("Place"))
                {
                    return (string)properties["Place"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["Place"] = value;
            }
        }

        /// <summary>
        /// Unique identifier of the connection involved in the previous session-related event. Optional. This property contains ConnectionId value.
        /// </summary>
        public override ConnectionId PreviousConnID
        {
            get
            {
                if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
                {
                    lazyParser.Parse("PreviousConnID");
                }
                if (properties.Contains("PreviousConnID"))
                {
                    return (ConnectionId)properties["PreviousConnID"];
                }

                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["PreviousConnID"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] If a specific message between the LCA and a custom-developed server needs to be transmitted to a client, this field contains the numeric ID of the message to be returned to the client. Optional. This property contains int value.
        /// </summary>
        public override int PrivateMsgID
        {
            get
            {
                if (properties.Contains("PrivateMsgID"))
                {
                    return (int)properties["PrivateMsgID"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["PrivateMsgID"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] (In the <b>E_ERROR</b> event.) The point where the error occurred. The values of this attribute are only available for the LCA. Optional. This property contains KeyValueCollection value.
        /// </summary>
        public override KeyValueCollection Reasons
        {
            get
            {
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                {
                    lazyParser.Parse("Reasons");
                }
                if (properties.Contains("Reasons"))
                {
                    return (KeyValueCollection)properties["Reasons"];
                }

                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["Reasons"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] (in the TEvent structure and OnSessionCreated event) The IP address of the client, if available. Optional. This property contains string value.
        /// </summary>
        public override string RemoteDN
        {
            get
            {
                if (properties.Contains("RemoteDN"))
                {
                    return (string)properties["RemoteDN"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["RemoteDN"] = value;
            }
        }

        /// <summary>
        /// Reserved field. This field is reserved for future product use. Recommended to ignore. Current implementation may be revised with no notice. Optional. This property contains int value.
        /// </summary>
        public override int ReferenceID
        {
            get
            {
                if (properties.Contains("ReferenceID"))
                {
                    return (int)properties["ReferenceID"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ReferenceID"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] The type of server from which to release the await, received in an E_SERVER_AWAIT_RELEASE event. Optional. This property contains ServerRole value.
        /// </summary>
        public override ServerRole RegistrationCode
        {
            get
            {
                if (properties.Contains("RegistrationCode"))
                {
                    return (ServerRole)properties["RegistrationCode"];
                }

                return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
            }
            set
            {
                properties["RegistrationCode"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.0.4] Describes DN→DN call routing strategy. Routing strategy can be one of the following: Default, UseOverflow, OptimalCost, OptimalTime, HuntGroup.
        /// In case Route Type is missing the value Default should be used.
        /// 
        /// In a case when a switch routes the call not to the DN specified in the T-Library functions,
        /// it should report the new target value in this key.
        /// 
        /// Stats use this key to set allowed values for the Target DN Stat. Optional. This property contains RouteType value.
        /// </summary>
        public override RouteType RouteType
        {
            get
            {
                if (properties.Contains("RouteType"))
                {
                    return (RouteType)properties["RouteType"];
                }

                return (RouteType)NullValues.GetDefault(typeof(RouteType));
            }
            set
            {
                properties["RouteType"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] The Server role, such as Primary Server or Backup Server. Optional. This property contains ServerRole value.
        /// </summary>
        public override ServerRole ServerRole
        {
            get
            {
                if (properties.Contains("ServerRole"))
                {
                    return (ServerRole)properties["ServerRole"];
                }

                return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
            }
            set
            {
                properties["ServerRole"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] Server version string. Optional. This property contains string value.
        /// </summary>
        public override string ServerVersion
        {
            get
            {
                if (properties.Contains("ServerVersion"))
                {
                    return (string)properties["ServerVersion"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ServerVersion"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] Server extended capabilities, such as ASAI, extended event header, LCA features, etc. Optional. This property contains string value.
        /// </summary>
        public override string ServerXCapabilities
        {
            get
            {
                if (properties.Contains("ServerXCapabilities"))
                {
                    return (string)properties["ServerXCapabilities"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ServerXCapabilities"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] In the case where multiple peer agent controllers are logged on to the same agent, this is the unique identifier of the connected agent controller client. The LCA assigns unique session identifiers to all logged in registered peer agent control channels. The sessionID is sufficient to send messages to a particular agent controller, if multiple peer controllers are logged in. Optional. This property contains int value.
        /// </summary>
        public override int SessionID
        {
            get
            {
                if (properties.Contains("SessionID"))
                {
                    return (int)properties["SessionID"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["SessionID"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] (In the <c>OnTransferServiceInitiated</c> field.) The tertiary DN/NodeDN involved in call separate and call transfer. If the third party DN is not required for transfer or consult, it is set to 0. Optional. This property contains string value.
        /// </summary>
        public override string ThirdPartyDN
        {
            get
            {
                if (properties.Contains("ThirdPartyDN"))
                {
                    return (string)properties["ThirdPartyDN"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThirdPartyDN"] = value;
            }
        }

        /// <summary>
        /// The role of the third party DN that is involved in the call identified by the Other DN attribute. Optional. This property contains DNRole value.
        /// </summary>
        public override DNRole ThirdPartyDNRole
        {
            get
            {
                if (properties.Contains("ThirdPartyDNRole"))
                {
                    return (DNRole)properties["ThirdPartyDNRole"];
                }

                return (DNRole)NullValues.GetDefault(typeof(DNRole));
            }
            set
            {
                properties["ThirdPartyDNRole"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] (In the <c>OnTransferServiceInitiated</c> field.) The optional queue for the third DN, if set. Optional. This property contains string value.
        /// </summary>
        public override string ThirdPartyQueue
        {
            get
            {
                if (properties.Contains("ThirdPartyQueue"))
                {
                    return (string)properties["ThirdPartyQueue"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThirdPartyQueue"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] (In the <c>OnTransferServiceInitiated</c> field.) The optional trunk for the third DN, if set. Optional. This property contains int value.
        /// </summary>
        public override int ThirdPartyTrunk
        {
            get
            {
                if (properties.Contains("ThirdPartyTrunk"))
                {
                    return (int)properties["ThirdPartyTrunk"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ThirdPartyTrunk"] = value;
            }
        }

        /// <summary>
        /// The directory number of the device that is the subject of this event. Optional. This property contains string value.
        /// </summary>
        public override string ThisDN
        {
            get
            {
                if (properties.Contains("ThisDN"))
                {
                    return (string)properties["ThisDN"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThisDN"] = value;
            }
        }

        /// <summary>
        /// The role of the device or directory number involved in the current session event. Optional. This property contains DNRole value.
        /// </summary>
        public override DNRole ThisDNRole
        {
            get
            {
                if (properties.Contains("ThisDNRole"))
                {
                    return (DNRole)properties["ThisDNRole"];
                }

                return (DNRole)NullValues.GetDefault(typeof(DNRole));
            }
            set
            {
                properties["ThisDNRole"] = value;
            }
        }

        /// <summary>
        /// The queue (if any) where the call waits before arriving at its current DN, or has its place. If the call is currently in a queue, the This Queue value identifies this current queue. Optional. This property contains string value.
        /// </summary>
        public override string ThisQueue
        {
            get
            {
                if (properties.Contains("ThisQueue"))
                {
                    return (string)properties["ThisQueue"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThisQueue"] = value;
            }
        }

        /// <summary>
        /// The unique identifier of the trunk at which the inbound call entered the switch. For GVP Resource Manager, this attribute represents the Port ID. Optional. This property contains int value.
        /// </summary>
        public override int ThisTrunk
        {
            get
            {
                if (properties.Contains("ThisTrunk"))
                {
                    return (int)properties["ThisTrunk"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ThisTrunk"] = value;
            }
        }

        /// <summary>
        /// The time (in seconds) after which to abort location service of an E_REQUEST_LOCATION_INFO message and return an E_LOCATION_INFO message to the client. Optional. This property contains int value.
        /// </summary>
        public override int Timeout
        {
            get
            {
                if (properties.Contains("Timeout"))
                {
                    return (int)properties["Timeout"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["Timeout"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] (In the <c>OnTransferServiceInitiated</c> field.) Identifier of the original call that the LCA opens with the TransferInit API function before the transfer is actually performed (via either an active L1 link or a RequestTransfer function). Optional. This property contains ConnectionId value.
        /// </summary>
        public override ConnectionId TransferConnID
        {
            get
            {
                if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
                {
                    lazyParser.Parse("TransferConnID");
                }
                if (properties.Contains("TransferConnID"))
                {
                    return (ConnectionId)properties["TransferConnID"];
                }

                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["TransferConnID"] = value;
            }
        }

        /// <summary>
        /// The unique identifier assigned to this call from the network or other switch when it transferred the call to the switch where T-Server resides. This is relevant only if the current event is relayed from the network by T-Server (the NetworkCallID attribute contains the ID assigned to the call by the network or other switch maintained the peer link with T-Server), and the T-Server extension attribute TransferredNetworkCallID is specified. For the operation of Universal Routing Server (URS) and Stat Server, the value is obtained from network device-specific user data. Optional. This property contains int value.
        /// </summary>
        public override int TransferredNetworkCallID
        {
            get
            {
                if (properties.Contains("TransferredNetworkCallID"))
                {
                    return (int)properties["TransferredNetworkCallID"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["TransferredNetworkCallID"] = value;
            }
        }

        /// <summary>
        /// The identifier of the network switch that performed the transfer of a call to T-Server. Optional. This property contains int value.
        /// </summary>
        public override int TransferredNetworkNodeID
        {
            get
            {
                if (properties.Contains("TransferredNetworkNodeID"))
                {
                    return (int)properties["TransferredNetworkNodeID"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["TransferredNetworkNodeID"] = value;
            }
        }

        /// <summary>
        /// Specific data for the given treatment type, if extended services are available. Optional. This property contains KeyValueCollection value.
        /// </summary>
        public override KeyValueCollection TreatmentParameters
        {
            get
            {
                if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
                {
                    lazyParser.Parse("TreatmentParameters");
                }
                if (properties.Contains("TreatmentParameters"))
                {
                    return (KeyValueCollection)properties["TreatmentParameters"];
                }

                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["TreatmentParameters"] = value;
            }
        }

        /// <summary>
        /// The kind of treatment that is being applied to a party that receives E_TREATMENT. For the operation of Universal Routing Server (URS) and Stat Server, the condition you are concerned with can be found by reviewing the treatment parameter data associated with this attribute. If this condition occurs, it is available. For more information about treatments and the obtaining of treatment parameters, see <i>Basic Tasks</i>. Optional. This property contains TreatmentType value.
        /// </summary>
        public override TreatmentType TreatmentType
        {
            get
            {
                if (properties.Contains("TreatmentType"))
                {
                    return (TreatmentType)properties["TreatmentType"];
                }

                return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
            }
            set
            {
                properties["TreatmentType"] = value;
            }
        }

        /// <summary>
        /// Data specified by the user. Optional. This property contains KeyValueCollection value.
        /// </summary>
        public override KeyValueCollection UserData
        {
            get
            {
                // UserData is decoded lazily like the other collections. A value assigned before
                // the first read replaces the packed data, which is then never parsed.
                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
                {
                    lazyParser.Parse("UserData");
                }
                if (properties.Contains("UserData"))
                {
                    return (KeyValueCollection)properties["UserData"];
                }

                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["UserData"] = value;
            }
        }

        /// <summary>
        /// [Available 7.6 Local Control Agent] A client-specified event type, if available in the packet. Optional. This property contains int value.
        /// </summary>
        public override int UserEvent
        {
            get
            {
                if (properties.Contains("UserEvent"))
                {
                    return (int)properties["UserEvent"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["UserEvent"] = value;
            }
        }

        /// <summary>
        /// A numeric ID of the call session that reports an error about the error that occurred. Optional. This property contains int value.
        /// </summary>
        public override int XReferenceID
        {
            get
            {
                if (properties.Contains("XReferenceID"))
                {
                    return (int)properties["XReferenceID"];
                }

                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["XReferenceID"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.2] A proprietary, internal identifier for the call within the T-Server. This differs from the ConnID attribute; particularly, it is one-to-one with the call from its creation to its termination. Unlike the ConnID, it is never reused. Availability guarantee: T-Server 8.1.2 and higher always sends this attribute in any event containing a ConnID attribute, except if the call has reached the EPS Ready stage (and the client has not requested to receive such calls). Optional. This property contains string value.
        /// </summary>
        public override string CallUuid
        {
            get
            {
                if (properties.Contains("CallUuid"))
                {
                    return (string)properties["CallUuid"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CallUuid"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.2] The new Call UUID that T-Server generates as a result of combining two calls. T-Server supplies this in an event containing an OriginalCallUUID attribute. This attribute might be present if the value of the OriginalCallUUID attribute differs from CallUuid. Optional. This property contains string value.
        /// </summary>
        public override string NewCallUuid
        {
            get
            {
                if (properties.Contains("NewCallUuid"))
                {
                    return (string)properties["NewCallUuid"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["NewCallUuid"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.2] The pre-combination call UUID that T-Server supplies when it combines two calls into one, in which case the value of this attribute differs from that of the CallUUID attribute. Optional. This property contains string value.
        /// </summary>
        public override string OriginalCallUuid
        {
            get
            {
                if (properties.Contains("OriginalCallUuid"))
                {
                    return (string)properties["OriginalCallUuid"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OriginalCallUuid"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.2] A proprietary, internal identifier for the party within the T-Server. This differs from the ThisDN attribute; particularly, it is one-to-one with the party from its creation to its destruction. Unlike the ThisDN, it is never reused. Availability guarantee: T-Server 8.1.2 and higher always sends this attribute in any event containing a ThisDN attribute, except if the call has reached the EPS Ready stage (and the client has not requested to receive such calls). Optional. This property contains string value.
        /// </summary>
        public override string PartyUuid
        {
            get
            {
                if (properties.Contains("PartyUuid"))
                {
                    return (string)properties["PartyUuid"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["PartyUuid"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.2] The CallUUID of the call to which this event refers. Currently, this is only used in Routed and Queued events if T-Server is routing a call based on a holding call (typically, resulting from a Route Request). In these events, the CallUUID attribute refers to the call being routed; this attribute, if supplied, refers to the holding call. Optional. This property contains string value.
        /// </summary>
        public override string RefCallUuid
        {
            get
            {
                if (properties.Contains("RefCallUuid"))
                {
                    return (string)properties["RefCallUuid"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["RefCallUuid"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.2] Indicates whether the event represents changes that T-Server might later revise due to events that are not yet accessible (including data gap conditions). Optional. This property contains Reliability value.
        /// </summary>
        public override Reliability Reliability
        {
            get
            {
                if (properties.Contains("Reliability"))
                {
                    return (Reliability)properties["Reliability"];
                }

                return (Reliability)NullValues.GetDefault(typeof(Reliability));
            }
            set
            {
                properties["Reliability"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.2] Approximate time (in seconds since the epoch, that is, the UNIX date [00:00:00 UTC Jan 1st, 1970], not including leap seconds) of when the current T-Server process was created. Permits T-Servers to self-identify when communicating with FSP/High-Availability. Optional. This property contains long value.
        /// </summary>
        public override long ServerStartTime
        {
            get
            {
                if (properties.Contains("ServerStartTime"))
                {
                    return (long)properties["ServerStartTime"];
                }

                return (long)NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["ServerStartTime"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.2] Approximate time (in seconds since the epoch, that is, the UNIX date [00:00:00 UTC Jan 1st, 1970]) of when the current T-Server process was created. Permits T-Servers to self-identify when communicating with FSP/High-Availability. Optional. This property contains long value.
        /// </summary>
        public override long EventSequenceNumber
        {
            get
            {
                if (properties.Contains("EventSequenceNumber"))
                {
                    return (long)properties["EventSequenceNumber"];
                }

                return (long)NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["EventSequenceNumber"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.3] Type of the media. This will be either an enumeration value or a reference to an externally defined media type. Optional. This property contains MediaType value.
        /// </summary>
        public override MediaType MediaType
        {
            get
            {
                if (properties.Contains("MediaType"))
                {
                    return (MediaType)properties["MediaType"];
                }

                return (MediaType)NullValues.GetDefault(typeof(MediaType));
            }
            set
            {
                properties["MediaType"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.2] Call type of the call as it was originally perceived by this T-Server. Optional. This property contains CallType value.
        /// </summary>
        public override CallType LocalCallType
        {
            get
            {
                if (properties.Contains("LocalCallType"))
                {
                    return (CallType)properties["LocalCallType"];
                }

                return (CallType)NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["LocalCallType"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.2] Call type of the call as it was originally perceived by the remote T-Server that propagated the call. Optional. This property contains CallType value.
        /// </summary>
        public override CallType PropagatedCallType
        {
            get
            {
                if (properties.Contains("PropagatedCallType"))
                {
                    return (CallType)properties["PropagatedCallType"];
                }

                return (CallType)NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["PropagatedCallType"] = value;
            }
        }

        /// <summary>
        /// [Added in 8.1.3] A routing Subscription identifier or a routing Module identifier. Optional. This property contains string value.
        /// </summary>
        public override string SubscriptionID
        {
            get
            {
                if (properties.Contains("SubscriptionID"))
                {
                    return (string)properties["SubscriptionID"];
                }

                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["SubscriptionID"] = value;
            }
        }

        /// <summary>
        /// Array of the Other DNs that are involved in the call after the GetTalkingPath. Optional. This property contains CallHistoryInfo value.
        /// </summary>
        public override CallHistoryInfo CallHistory
        {
            get
            {
                if (properties.Contains("CallHistory"))
                {
                    return (CallHistoryInfo)properties["CallHistory"];
                }

                // An absent CallHistory yields the NullValues default for CallHistoryInfo. It is
                // never filled by the lazy parser.
                return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));

            }
            set
            {
                properties["CallHistory"] = value;
            }
        }


        /// <summary>
        /// Time when the event has been received by T-Server from the network  (in 5.1- format). Optional. This property contains TimeStamp value
        /// </summary>
        public override TimeStamp Time
        {
            get
            {
                if (properties.Contains("Time"))
                {
                    return (TimeStamp)properties["Time"];
                }

                return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
            }
            set
            {
                properties["Time"] = value;
            }
        }

        /// <summary>
        /// Provides properties map for the current message. In this case KEY is attribute name, and VALUE is received attribute value.
        /// </summary>
        public IDictionary Properties { get { return properties; } }

        /// <summary>
        /// This is the mapping of attribute  names to attribute descriptors. This mapping can be used for reflection purposes.
        /// </summary>
        public IDictionary AttrsInfo { get { return attrsInfo; } }

        /// <summary>
        /// Gets or sets the endpoint descriptor of transport layer.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            // The getter reads the base class's Endpoint while the setter writes the end_point
            // field directly. The two stay consistent only if the base property returns that
            // field.
            get { return base.Endpoint; }
            set { end_point = value; }
        }

        /// <summary>
        /// The method sets the APL protocol descriptor of the current message.
        /// </summary>
        /// <param name="pd">APL protocol descriptor.</param>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        ///<summary>
        ///An ordered collection (also known as a sequence). The user of this interface has precise
        ///control over where in the list each element is inserted. The user can access elements
        ///by their integer index (position in the list), and search for elements in the list.
        ///Unlike sets, lists typically allow duplicate elements.
        ///</summary>
        public IList CustomPackagers { get { return packagers; } }

        /// <summary>
        /// Sets the protocol ID.
        /// </summary>
        /// <param name="prot_id">The procotol id.</param>
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        /// <summary>
        /// This method is used to retrieve a reference for the message.
        /// </summary>
        /// <remarks>Normally, the reference ID is assigned by the protocol layer on WriteMessage invocation (assuming that 
        /// it is not already present in the event being written out). This method is used, for example, by the
        /// AsyncProcessingClientAdapter class, to correlate asynchronous responses with asynchronous outgoing 
        /// requests.</remarks>
        /// <returns>Returns the reference ID object</returns>
        public object RetrieveReference()
        {
            // This returns null when ReferenceID was never set, instead of the 0-like default the
            // ReferenceID getter would give. Callers rely on null to mean "no reference assigned
            // yet".
            if (!properties.Contains("ReferenceID"))
            {
                return null;
            }

            return this.ReferenceID;
        }

        /// <summary>
        /// This method is used by the protocol layer to assign a reference for
        /// the message each time that the method WriteMessage is called.
        /// </summary>                                                             
        /// <param name="reference">Contains reference object value</param>
        public void UpdateReference(object reference)
        {
            // A null reference leaves any existing ReferenceID unchanged.
            if (reference == null)
            {
                return;
            }

            // This unboxes to int, so a reference of any other boxed type throws
            // InvalidCastException.
            ReferenceID = (int) reference;
        }
        #endregion

        #region Item
        /// <summary>
        /// An attributes indexer for the current message. In this case KEY is attribute name, and VALUE is received attribute value.
        /// </summary>
        public override object this[string name]
        {
            get
            {
                // Stored values take priority. The lazy parser is consulted only for names not yet
                // in the dictionary.
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }

                // For a name that is neither stored nor packed, this returns null because the
                // dictionary returns null for missing keys. Unlike the typed getters, it never
                // returns a NullValues default.
                return properties[name];
            }
            set
            {
                // Each branch casts the value to the attribute's declared type. A wrongly typed
                // value throws InvalidCastException, and a null passed for a value-type attribute
                // throws NullReferenceException on unboxing.
                if (String.Compare(name, "AccessNumber") == 0)
                {
                    // Names are matched with ordinal, case-sensitive comparison. A name with
                    // different casing, or an unlisted name such as CallHistory or Time, matches
                    // no branch and the value is silently dropped.
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "AddressInfoStatus") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "AddressInfoType") == 0)
                {
                    properties[name] = (AddressInfoType)value;
                    return;
                }
                if (String.Compare(name, "AddressType") == 0)
                {
                    properties[name] = (AddressType)value;
                    return;
                }
                if (String.Compare(name, "AgentID") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "AgentWorkMode") == 0)
                {
                    properties[name] = (AgentWorkMode)value;
                    return;
                }
                if (String.Compare(name, "ANI") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "ApplicationName") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "CallID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "CallInfoType") == 0)
                {
                    properties[name] = (CallInfoType)value;
                    return;
                }
                if (String.Compare(name, "CallState") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "CallType") == 0)
                {
                    properties[name] = (CallType)value;
                    return;
                }
                if (String.Compare(name, "Capabilities") == 0)
                {
                    properties[name] = (EventMask)value;
                    return;
                }
                if (String.Compare(name, "Cause") == 0)
                {
                    properties[name] = (Cause)value;
                    return;
                }
                if (String.Compare(name, "ClientID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "CollectedDigits") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "ConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if (String.Compare(name, "CustomerID") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "DNIS") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "ErrorCode") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "ErrorMessage") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "Extensions") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
                if (String.Compare(name, "FileHandle") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "FirstTransferConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if (String.Compare(name, "ForwardMode") == 0)
                {
                    properties[name] = (ForwardMode)value;
                    return;
                }
                if (String.Compare(name, "HomeLocation") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "LastCollectedDigit") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "LastTransferConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if (String.Compare(name, "Location") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "LocationInfoType") == 0)
                {
                    properties[name] = (LocationInfoType)value;
                    return;
                }
                if (String.Compare(name, "MakeCallType") == 0)
                {
                    properties[name] = (MakeCallType)value;
                    return;
                }
                if (String.Compare(name, "MonitorNextCallType") == 0)
                {
                    properties[name] = (MonitorNextCallType)value;
                    return;
                }
                if (String.Compare(name, "NetworkCallID") == 0)
                {
                    properties[name] = (long)value;
                    return;
                }
                if (String.Compare(name, "NetworkCallState") == 0)
                {
                    properties[name] = (NetworkCallState)value;
                    return;
                }
                if (String.Compare(name, "NetworkDestDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "NetworkDestState") == 0)
                {
                    properties[name] = (NetworkDestState)value;
                    return;
                }
                if (String.Compare(name, "NetworkNodeID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "NetworkOrigDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "NetworkPartyRole") == 0)
                {
                    properties[name] = (NetworkPartyRole)value;
                    return;
                }
                if (String.Compare(name, "OtherDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "OtherDNRole") == 0)
                {
                    properties[name] = (DNRole)value;
                    return;
                }
                if (String.Compare(name, "OtherQueue") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "OtherTrunk") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "Place") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "PreviousConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if (String.Compare(name, "PrivateMsgID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "Reasons") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
                if (String.Compare(name, "RemoteDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                // ReferenceID is settable here even though the full constructor does not take it.
                if (String.Compare(name, "ReferenceID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "RegistrationCode") == 0)
                {
                    properties[name] = (ServerRole)value;
                    return;
                }
                if (String.Compare(name, "RouteType") == 0)
                {
                    properties[name] = (RouteType)value;
                    return;
                }
                if (String.Compare(name, "ServerRole") == 0)
                {
                    properties[name] = (ServerRole)value;
                    return;
                }
                if (String.Compare(name, "ServerVersion") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "ServerXCapabilities") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "SessionID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "ThirdPartyDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "ThirdPartyDNRole") == 0)
                {
                    properties[name] = (DNRole)value;
                    return;
                }
                if (String.Compare(name, "ThirdPartyQueue") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "ThirdPartyTrunk") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "ThisDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "ThisDNRole") == 0)
                {
                    properties[name] = (DNRole)value;
                    return;
                }
                if (String.Compare(name, "ThisQueue") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "ThisTrunk") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "Timeout") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "TransferConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if (String.Compare(name, "TransferredNetworkCallID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "TransferredNetworkNodeID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "TreatmentParameters") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
                if (String.Compare(name, "TreatmentType") == 0)
                {
                    properties[name] = (TreatmentType)value;
                    return;
                }
                if (String.Compare(name, "UserData") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
                if (String.Compare(name, "UserEvent") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "XReferenceID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "CallUuid") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "NewCallUuid") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "OriginalCallUuid") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "PartyUuid") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "RefCallUuid") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "Reliability") == 0)
                {
                    properties[name] = (Reliability)value;
                    return;
                }
                if (String.Compare(name, "ServerStartTime") == 0)
                {
                    properties[name] = (long)value;
                    return;
                }
                if (String.Compare(name, "EventSequenceNumber") == 0)
                {
                    properties[name] = (long)value;
                    return;
                }
                if (String.Compare(name, "MediaType") == 0)
                {
                    properties[name] = (MediaType)value;
                    return;
                }
                if (String.Compare(name, "LocalCallType") == 0)
                {
                    properties[name] = (CallType)value;
                    return;
                }
                if (String.Compare(name, "PropagatedCallType") == 0)
                {
                    properties[name] = (CallType)value;
                    return;
                }
                // As the last branch, this falls through to the end of the setter, so no return is
                // needed.
                if (String.Compare(name, "SubscriptionID") == 0)
                {
                    properties[name] = (string)value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Determines whether the message contains an attribute with the specified key
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if name is contained in this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Contains(string name)
        {
            // This is true for attributes still packed and not yet decoded, so it can be true
            // before the indexer or a getter has parsed the value.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

		/// <summary>
        /// Returns a string that represents the current object. Use this 
		/// overload of the "ToString" method to select printout options--full 
		/// versus simplified print, with or without hidden attributes, etc.
        /// </summary>
		/// <param name="hide">Used to hide name values that should not be displayed, such as authorization keys.</param>
		/// <param name="truncate">Used to set level of truncate strings that are too long to be displayed.</param>
        /// <returns>Returns a string that represents the current object.</returns>
		public override string ToString(bool hide, bool truncate)
		{
            // Formatting is delegated to ToStringHelper. Reading the message there may trigger
            // lazy parsing of packed attributes.
            return ToStringHelper.ToString(this, hide, truncate);
        }
   }
}
