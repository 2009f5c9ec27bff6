using System.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring;

namespace Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring
{
    using System;
	using System.Collections.Specialized;
	using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Voice.Protocols;
	using Torravan.Platform.Voice.Protocols.TServer.Events;   
	using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Voice.Protocols.Internal;

	/// <summary>
	/// The class represents protocol message EventCallPartyMoved.
    /// </summary>
	[Serializable]
    internal sealed class EventCallPartyMovedData : EventCallPartyMoved, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Holds encoded attribute bytes until a getter asks for them. Only the getters that call
		/// HasAttribute/Parse consult it: ConnectionId, KeyValueCollection and EventMask fields.
		/// </summary>
		readonly CodecLazyParser lazyParser;
		#region IDataSupport interface implementation
		public CodecLazyParser LazyParser { get { return lazyParser; } }
        /// <summary>
        /// Get enum description from specified enum type and value.
        /// </summary>
        /// <param name="enumType">enum type</param>
        /// <param name="val">int value</param>
        /// <returns>enum description</returns>
        public String GetEnumDescription(Type enumType, int val)
        {
            // Delegates to TServerEnumDescription, so descriptions come from the TServer tables
            // regardless of which attribute asks.
            return  TServerEnumDescription.GetDescription(enumType, val);
        }
		#endregion

		/// <summary>
		/// One entry per attribute that has been set or parsed. An absent key means "not present",
		/// which the getters turn into a NullValues default. HybridDictionary keeps few entries in
		/// a list and switches to a hash table as the count grows.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Initializes a new instance of the <see cref="EventCallPartyMovedData"/> class.
		/// </summary>
        public EventCallPartyMovedData() 
		{
            // Every constructor chains here, so the parser exists before any property can be read.
            // It receives this instance, and the getters expect Parse to write its result into
            // properties.
            lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EventCallPartyMovedData"/> class.
		/// </summary>
		/// <param name="accessNumber">Access number to which an attached data is routed. This field is filled only when the call is routed to an Enterprise Routing Point (ERP) application using SCP, and the value is a routing destination. This destination may be provisioned in a configuration object of any type, except one of the following: Site, Department, Correspondent list, or Correspondent item.</param>
		/// <param name="addressInfoStatus">Reflects the outcome of EServer's attempt to validate the network address.</param>
		/// <param name="addressInfoType">Specifies the format of the network address for a single place (for example, Network Address type: E.164, H.323, IP, X.121, sigtran or other). It also defines the encoding of network call ID and implies the type of information carried by that fielD.</param>
		/// <param name="addressType">The address type designates the expected destination of a data transaction. For example, SCP uses the address type to distinguish between target destinations. The address type also specifies an expected path (switch or route point) that routes the call to its target destination.</param>
		/// <param name="agentID">Personal ID of the agent who, at the time of the event, is currently occupying one of the ThisDN positions. This association may be static, as a result of a configured Login function (which is typically performed by telephone on a separate configured DN) at the time the call was starting. The agent may also be occupying the ThisDN position temporarily, as a result of a temporary agent Log In, agent status change, or agent Log Out event on that ThisDN.</param>
		/// <param name="agentWorkMode">Specifies the work mode of the agent who handles the call.</param>
		/// <param name="aNI">(Automatic Number Identification) A telephone service that captures and sends billing information, such as the number from which the call originates. For an outbound call, the ANI is always the network address of the telephone being monitored.</param>
		/// <param name="applicationName">The name of the application processing the event. This lets you discover to which application to send messages.</param>
		/// <param name="callID">Routing Point's Central Call ID.</param>
		/// <param name="callInfoType">Specifies the format of call details sent by the switch.</param>
		/// <param name="callState">The current state of the party's call, as seen by TServer.</param>
		/// <param name="callType">Describes the call type. This information is propagated through the routing chain.</param>
		/// <param name="capabilities">The bitmask that describes the combination of switch-specific features that are supported or allowed for this switch connection (TServer for this release does not support this parameter). </param>
		/// <param name="cause">Indicates the reason for a status event.</param>
		/// <param name="clientID">Client/Session ID for socket clients making a third-party request.</param>
		/// <param name="collectedDigits">This contains all collected digits. The field is empty if no digits have been collected.</param>
		/// <param name="connID">The connection ID for the attached data. This parameter might be absent if there is no corresponding connection object in the call, and TServer has been unable to distinguish the calls without it.</param>
		/// <param name="customerID">The domain name of the customer</param>
		/// <param name="dNIS">(Dialed Number Identification Service) A telephone service that identifies an inbound call by the number the caller dialed.</param>
		/// <param name="errorCode">The error code, if the event indicates an error. For example, for the EventError (for monitoring agents) message, this parameter contains a TServer error code. If there's no error, it contains 0 (zero).</param>
		/// <param name="errorMessage">A descriptive message which provides additional information about an error condition or a request in which an error occurred.</param>
		/// <param name="extensions">A list of tagged values (key-value pairs) containing attached data.</param>
		/// <param name="fileHandle">The handle of the sent report file. If an error occurred, it is zero (EventInfo and EventError messages).</param>
		/// <param name="firstTransferConnID">Identification of the first call segment assigned by SCP. The parameter is present only if an absolute length of the call history exceeds the configured value (that is, the parameter may be absent if the call has a short history).</param>
		/// <param name="forwardMode">Indicates the mode in which a call was forwarded.</param>
		/// <param name="homeLocation">Home location of the calling DN.</param>
		/// <param name="lastCollectedDigit">This is the last digit that was collected. 0 if no digit has been collected. SCP captures only the last digit.</param>
		/// <param name="lastTransferConnID">Identification of the last call segment assigned by SCP. The parameter is present if the length of the call history exceeds 1.</param>
		/// <param name="location">Location of the agent who handles the call.</param>
		/// <param name="locationInfoType">Specifies the type and format of the agent location data a message carries.</param>
		/// <param name="makeCallType">Indicates the type of the new call that is being originated.</param>
		/// <param name="monitorNextCallType">Denotes the criteria EMail Server has chosen to start monitoring a next call.</param>
		/// <param name="networkCallID">Universal Call ID (UCID). The parameter is sent by network switch. It is absent when SCP routes the call to a first routing point.</param>
		/// <param name="networkCallState">The state of a network call.</param>
		/// <param name="networkDestDN">One of the call destination identifiers assigned in the NodeDestInfo structure.</param>
		/// <param name="networkDestState">The state of the destination in the network queue.</param>
		/// <param name="networkNodeID">Identifies an SCP.</param>
		/// <param name="networkOrigDN">One of the call destination identifiers assigned in the NodeDestInfo structure.</param>
		/// <param name="networkPartyRole">Specifies the role for a network DN.</param>
		/// <param name="otherDN">The DN that is at the "other end" of this call. The field is valid if and only if the OtherDNRole exists and is a valid value. In this case, the OtherDN is determined as follows: in a call you are making (or call inquiry) the party you are calling; on a call you are monitoring, the parity you are calling from; on a call you are talking on (or on hold), the party you are talking to or are on hold with, as opposed to other parties the call might have been conferenced with; and on a call that you are conferencing, the party you are consulting with, if it exists. In all other circumstances, including ACD and Network calls, the OtherDN is absent.</param>
		/// <param name="otherDNRole">Other DN's role in the call.</param>
		/// <param name="otherQueue">OtherQueue's number. For details, see the ThisQueue description.</param>
		/// <param name="otherTrunk">An aggregator for the telecommunication lines through which a call is routed and transferred between switches. Only available if the device in use supports the reporting of Trunk Group events.</param>
		/// <param name="place">Physical place the agent is sitting in at this moment.</param>
		/// <param name="previousConnID">Identification of the previous call segment assigned by SCP. The parameter may be absent if the length of the call history is limited by the configured value.</param>
		/// <param name="privateMsgID">Output-only parameter filled by Message Server. It refers to a messageSequenceNumber of the corresponding private3ed log record.</param>
		/// <param name="reasons">Correspondent list of reasons.</param>
		/// <param name="remoteDN">Equals to a DN from which a complete consultation (RTP) call is being made.</param>
		/// <param name="registrationCode">Determines whether TServer has registered successfully and if not, what is the reason. It is involved only when Registration Required is Yes.</param>
		/// <param name="routeType">Route type of a call.</param>
		/// <param name="serverRole">A designation of this client's role in handling a call (for example, primary or backup server). It allows T-Server's clients know when another client takes over the primary role.</param>
		/// <param name="serverVersion">Version of the SCP that generated the event and sent attached data. The version has the format "xx.yy" (where xx specifies the release number without a period, and yy represents the revision number, also without a period).</param>
		/// <param name="serverXCapabilities">Extended server capabilities field in a plain-string format, where capabilities are separated by SPACE symbols, but without the equal sign and the value part. For example, "LOC_INFO_IN_EXTS CAP_PRIVATE_SERVICE".</param>
		/// <param name="sessionID">The connection's Accounting Session ID. Please note that this field is valid only the Accounting server of GAX type were involved into call handling and TServer supports Accounting, and so to have accounting events filled with proper session IDs.</param>
		/// <param name="thirdPartyDN">Used for the following scenario: my DN -- my new call -- a third DN -- transfer/conference. ThirdPartyDN is meaningful only if the ThirdPartyDNRole exists and is a valid value. In this case, the ThirdPartyDN is determined as follows: on a call you are consultation-transferring, the party you are transferring the call with but are not yet connected; on a call you are consultation-conferencing, the party you are conferencing with but are not yet connected.</param>
		/// <param name="thirdPartyDNRole">Third party DN's role in the reported call.</param>
		/// <param name="thirdPartyQueue">The Queue's Number. See the ThisQueue description for details.</param>
		/// <param name="thirdPartyTrunk">An aggregator for the telecommunication lines through which a call is routed and transferred between switches. Only available if the device in use supports the reporting of Trunk Group events.</param>
		/// <param name="thisDN">Equals to a DN the event is reported by.</param>
		/// <param name="thisDNRole">The target destination role at the moment of the event.</param>
		/// <param name="thisQueue">Current queue's number for a placement that has been queued.</param>
		/// <param name="thisTrunk">An aggregator for the telecommunication lines through which a call is routed and transferred between switches. Only available if the device in use supports the reporting of Trunk Group events.</param>
		/// <param name="timeout">The timeout value.</param>
		/// <param name="transferConnID">Identification of the current call segment assigned by SCP.</param>
		/// <param name="transferredNetworkCallID">The network-attached data contains either TransferredNetworkCallID or NetworkCallID that have been exchanged between SCP the switch via the message EventInfo. These attributes can also assist in the event of a network malfunction, such as a lost connection between the switch and SCP because each parameter is tracked by both the switch and SCP. The parameter TransferredNetworkCallID is present if the SCP sent attached data for a transfer.</param>
		/// <param name="transferredNetworkNodeID">The network-attached data contains either TransferredNetworkNodeID or NetworkNodeID.</param>
		/// <param name="treatmentParameters">The key-value pair that holds as many treatments as there are CTI call treatments defined for the calling DN or agent.</param>
		/// <param name="treatmentType">Treatment type for this placement and call.</param>
		/// <param name="userData">A list of tagged values (key-value pairs) containing attached data.</param>
		/// <param name="userEvent">Number of user-defined event (1 to 999)</param>
		/// <param name="xReferenceID">Reference Id generated by CTA and passed to CTI client application in the params of event EventHeld</param>
		/// <param name="callUuid"> The unique UUID (universal) ID used by CallManager and T-Server to identify a call (string, 32-48 byte length). </param>
		/// <param name="newCallUuid"> The new UUID for a re-generated call (string, 32-48 byte length). </param>
		/// <param name="originalCallUuid"> The original UUID for an inbound call (string, 32-48 byte length). </param>
		/// <param name="partyUuid"> The UUID (universal) Party ID used by CallManager and T-Server to identify a call (string, 32-48 byte length). </param>
		/// <param name="refCallUuid"> The UUID (universal) refCallUuid ID used by CallManager and T-Server to identify a call (string, 32-48 byte length). </param>
		/// <param name="reliability"> Describes the call history reliability information is propagated through the routing chain (integer). </param>
		/// <param name="serverStartTime"> T-Server start time in microseconds (64-bit integer) </param>
		/// <param name="eventSequenceNumber"> Event sequence number. Is an increasing 64-bit integer of all events sent to a certain client. </param>
		/// <param name="mediaType"> Specifies the media type (integer); possible values are as follows: </param>
		/// <param name="localCallType"> The call type of the local leg of the call (integer). After this parameter is set, it only is changed by messages that direct a call between local and network. This parameter is sent by Communications Server. </param>
		/// <param name="propagatedCallType"> Describes the call type. This information is propagated through the routing chain (integer). </param>
		/// <param name="subscriptionID"> Unique identification for this connection to the Communications Server. </param>
		/// <param name="callHistory"> </param>
		/// <param name="time"> </param>
		/// <param name="dN">DN of type external</param>
		/// <param name="cMTimeStamp">  </param>
		/// <param name="partyType"> </param>
		/// <param name="partyState"> </param>
		/// <param name="dbid">  </param>
		/// <param name="iSLinkList"> DIL under ICM control collection reference. </param>
		/// <param name="refParty"> Previous party(s) reference. </param>
		/// <param name="ctrlParty"> Party which controlled the call. </param>
		/// <param name="dialedNumber">  </param>
		/// <param name="originConnID"> Origination Party CTI DBID. </param>
		/// <param name="refConnID"> Previous Party CTI DBID. </param>
		public EventCallPartyMovedData (string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time, string dN, long cMTimeStamp, int partyType, int partyState, int dbid, byte[] iSLinkList, string refParty, string ctrlParty, string dialedNumber,  ConnectionId originConnID,  ConnectionId refConnID) : this()
		{
			// Every parameter is stored, even null strings and zero numbers. Contains therefore
			// reports true for all of these names afterwards, and values set here are never
			// replaced by lazy parsing.
			properties["AccessNumber"] = accessNumber;
			properties["AddressInfoStatus"] = addressInfoStatus;
			properties["AddressInfoType"] = addressInfoType;
			properties["AddressType"] = addressType;
			properties["AgentID"] = agentID;
			properties["AgentWorkMode"] = agentWorkMode;
			properties["ANI"] = aNI;
			properties["ApplicationName"] = applicationName;
			properties["CallID"] = callID;
			properties["CallInfoType"] = callInfoType;
			properties["CallState"] = callState;
			properties["CallType"] = callType;
			properties["Capabilities"] = capabilities;
			properties["Cause"] = cause;
			properties["ClientID"] = clientID;
			properties["CollectedDigits"] = collectedDigits;
			properties["ConnID"] = connID;
			properties["CustomerID"] = customerID;
			properties["DNIS"] = dNIS;
			properties["ErrorCode"] = errorCode;
			properties["ErrorMessage"] = errorMessage;
			properties["Extensions"] = extensions;
			properties["FileHandle"] = fileHandle;
			properties["FirstTransferConnID"] = firstTransferConnID;
			properties["ForwardMode"] = forwardMode;
			properties["HomeLocation"] = homeLocation;
			properties["LastCollectedDigit"] = lastCollectedDigit;
			properties["LastTransferConnID"] = lastTransferConnID;
			properties["Location"] = location;
			properties["LocationInfoType"] = locationInfoType;
			properties["MakeCallType"] = makeCallType;
			properties["MonitorNextCallType"] = monitorNextCallType;
			properties["NetworkCallID"] = networkCallID;
			properties["NetworkCallState"] = networkCallState;
			properties["NetworkDestDN"] = networkDestDN;
			properties["NetworkDestState"] = networkDestState;
			properties["NetworkNodeID"] = networkNodeID;
			properties["NetworkOrigDN"] = networkOrigDN;
			properties["NetworkPartyRole"] = networkPartyRole;
			properties["OtherDN"] = otherDN;
			properties["OtherDNRole"] = otherDNRole;
			properties["OtherQueue"] = otherQueue;
			properties["OtherTrunk"] = otherTrunk;
			properties["Place"] = place;
			properties["PreviousConnID"] = previousConnID;
			properties["PrivateMsgID"] = privateMsgID;
			properties["Reasons"] = reasons;
			properties["RemoteDN"] = remoteDN;
			properties["RegistrationCode"] = registrationCode;
			properties["RouteType"] = routeType;
			properties["ServerRole"] = serverRole;
			properties["ServerVersion"] = serverVersion;
			properties["ServerXCapabilities"] = serverXCapabilities;
			properties["SessionID"] = sessionID;
			properties["ThirdPartyDN"] = thirdPartyDN;
			properties["ThirdPartyDNRole"] = thirdPartyDNRole;
			properties["ThirdPartyQueue"] = thirdPartyQueue;
			properties["ThirdPartyTrunk"] = thirdPartyTrunk;
			properties["ThisDN"] = thisDN;
			properties["ThisDNRole"] = thisDNRole;
			properties["ThisQueue"] = thisQueue;
			properties["ThisTrunk"] = thisTrunk;
			properties["Timeout"] = timeout;
			properties["TransferConnID"] = transferConnID;
			properties["TransferredNetworkCallID"] = transferredNetworkCallID;
			properties["TransferredNetworkNodeID"] = transferredNetworkNodeID;
			properties["TreatmentParameters"] = treatmentParameters;
			properties["TreatmentType"] = treatmentType;
			properties["UserData"] = userData;
			properties["UserEvent"] = userEvent;
			properties["XReferenceID"] = xReferenceID;
			properties["CallUuid"] = callUuid;
			properties["NewCallUuid"] = newCallUuid;
			properties["OriginalCallUuid"] = originalCallUuid;
			properties["PartyUuid"] = partyUuid;
			properties["RefCallUuid"] = refCallUuid;
			properties["Reliability"] = reliability;
			properties["ServerStartTime"] = serverStartTime;
			properties["EventSequenceNumber"] = eventSequenceNumber;
			properties["MediaType"] = mediaType;
			properties["LocalCallType"] = localCallType;
			properties["PropagatedCallType"] = propagatedCallType;
			properties["SubscriptionID"] = subscriptionID;
			// CallHistory and Time are stored alongside the wire attributes even though their
			// metadata entries carry no tag string.
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
			properties["DN"] = dN;
			properties["CMTimeStamp"] = cMTimeStamp;
			properties["PartyType"] = partyType;
			properties["PartyState"] = partyState;
			properties["Dbid"] = dbid;
			properties["ISLinkList"] = iSLinkList;
			properties["RefParty"] = refParty;
			properties["CtrlParty"] = ctrlParty;
			properties["DialedNumber"] = dialedNumber;
			properties["OriginConnID"] = originConnID;
			properties["RefConnID"] = refConnID;
			
		}
		
		/// <summary>
		/// Static and shared by all instances. Fill it only in the static constructor, because it
		/// is exposed through AttrsInfo as a mutable Hashtable.
		/// </summary>
		static readonly Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// Keys must match the keys used in properties, or an attribute has no metadata under its
		/// own name. Each entry gives the CLR type, the attribute name and the tag string carried
		/// on the wire.
		/// </summary>
		static EventCallPartyMovedData()
		{
			attrsInfo["AccessNumber"] = new AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] = new AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] = new AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] = new AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false);
			attrsInfo["CallID"] = new AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] = new AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false);
			attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
			// Uses a codec-bound AttributeInfo, matching the Capabilities getter that defers
			// decoding to the lazy parser.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnectionId attributes all use ConnectionIdCodec. Their getters parse lazily, so
			// adding one here needs the matching Parse call in its getter.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			// KeyValueCollection attributes use KeyValueCodec and are decoded only on first read.
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(long), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(string), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(string), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] = new AttributeInfo(typeof(string), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(int), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] = new AttributeInfo(typeof(string), "AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID has metadata here although no constructor parameter sets it. It is
			// filled through the setter, the indexer or UpdateReference.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] = new AttributeInfo(typeof(string), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(string), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] = new AttributeInfo(typeof(int), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(string), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(string), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(int), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(int), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] = new AttributeInfo(typeof(int), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] = new AttributeInfo(typeof(int), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] = new AttributeInfo(typeof(int), "AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo["CallUuid"] = new AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] = new AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
			attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
			attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
			attrsInfo["DN"] = new AttributeInfo(typeof(string), "AttributeDN", "115", false, false, true, false);
			// The properties key is "CMTimeStamp" but the attribute name is "AttributeTimeStamp".
			// Renaming either side independently breaks the link between the value and its
			// metadata.
			attrsInfo["CMTimeStamp"] = new AttributeInfo(typeof(long), "AttributeTimeStamp", "120", false, false, true, false);
			attrsInfo["PartyType"] = new AttributeInfo(typeof(int), "AttributePartyType", "123", false, false, true, false);
			attrsInfo["PartyState"] = new AttributeInfo(typeof(int), "AttributePartyState", "124", false, false, true, false);
			attrsInfo["Dbid"] = new AttributeInfo(typeof(int), "AttributeDBID", "111", false, false, true, false);
			// A raw byte array with plain AttributeInfo, so ISLinkList is not lazily decoded and
			// its getter reads properties directly.
			attrsInfo["ISLinkList"] = new AttributeInfo(typeof(byte[]), "AttributeISLinkList", "146", false, false, true, false);
			attrsInfo["RefParty"] = new AttributeInfo(typeof(string), "AttributeRefParty", "125", false, false, true, false);
			attrsInfo["CtrlParty"] = new AttributeInfo(typeof(string), "AttributeCtrlParty", "126", false, false, true, false);
			attrsInfo["DialedNumber"] = new AttributeInfo(typeof(string), "AttributeDialedNumber", "116", false, false, true, false);
			attrsInfo["OriginConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeOriginConnID", "117", false, false, true, false);
			attrsInfo["RefConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeRefConnID", "118", false, false, true, false);
			// Declared through the shorter AttributeInfo constructor with an empty tag string,
			// unlike the tagged wire attributes above.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			// Same shorter form as CallHistory. The TimeStamp constructor below stores only this
			// key.
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EventCallPartyMovedData"/> class.
		/// </summary>
		/// <param name="time"></param>
		public EventCallPartyMovedData(TimeStamp time) : this()
		{
			// Only Time is stored, so every other getter returns its NullValues default until it
			// is set or parsed.
			properties["Time"] = time;
		}	
		public override string AccessNumber 
		{
			get
			{
				// Plain attributes are read only from properties. Their values never come from the
				// lazy parser, so an encoded-but-unparsed value here would read as the default.
				if(properties.Contains("AccessNumber"))
				{
					return (string)properties["AccessNumber"];
				} 
				else
				{
					// Absence yields the NullValues default for string instead of throwing, so
					// callers cannot tell "absent" from "set to that default". Use Contains for
					// that.
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["AccessNumber"] = value; }
		}
		public override int AddressInfoStatus 
		{
			get
			{
				if(properties.Contains("AddressInfoStatus"))
				{
					// The unbox requires the stored object to be exactly an int. A different
					// numeric type put in through Properties throws InvalidCastException here.
					return (int)properties["AddressInfoStatus"];
				} 
				else
				{
					// An absent int reads as the NullValues default for int, which may equal a
					// real value. Check Contains to tell the two apart.
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["AddressInfoStatus"] = value; }
		}
		public override AddressInfoType AddressInfoType 
		{
			get
			{
				if(properties.Contains("AddressInfoType"))
				{
					// Enum getters unbox to the enum type. A boxed int put in through Properties
					// fails this cast.
					return (AddressInfoType)properties["AddressInfoType"];
				} 
				else
				{
					return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
				}
			}
			set { properties["AddressInfoType"] = value; }
		}
		public override AddressType AddressType 
		{
			get
			{
				if(properties.Contains("AddressType"))
				{
					return (AddressType)properties["AddressType"];
				} 
				else
				{
					return (AddressType)NullValues.GetDefault(typeof(AddressType));
				}
			}
			set { properties["AddressType"] = value; }
		}
		public override string AgentID 
		{
			get
			{
				if(properties.Contains("AgentID"))
				{
					return (string)properties["AgentID"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["AgentID"] = value; }
		}
		public override AgentWorkMode AgentWorkMode 
		{
			get
			{
				if(properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode)properties["AgentWorkMode"];
				} 
				else
				{
					return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
				}
			}
			set { properties["AgentWorkMode"] = value; }
		}
		public override string ANI 
		{
			get
			{
				if(properties.Contains("ANI"))
				{
					return (string)properties["ANI"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["ANI"] = value; }
		}
		public override string ApplicationName 
		{
			get
			{
				if(properties.Contains("ApplicationName"))
				{
					return (string)properties["ApplicationName"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["ApplicationName"] = value; }
		}
		public override int CallID 
		{
			get
			{
				if(properties.Contains("CallID"))
				{
					return (int)properties["CallID"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["CallID"] = value; }
		}
		public override CallInfoType CallInfoType 
		{
			get
			{
				if(properties.Contains("CallInfoType"))
				{
					return (CallInfoType)properties["CallInfoType"];
				} 
				else
				{
					return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
				}
			}
			set { properties["CallInfoType"] = value; }
		}
		public override int CallState 
		{
			get
			{
				if(properties.Contains("CallState"))
				{
					return (int)properties["CallState"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["CallState"] = value; }
		}
		public override CallType CallType 
		{
			get
			{
				if(properties.Contains("CallType"))
				{
					return (CallType)properties["CallType"];
				} 
				else
				{
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}
			}
			set { properties["CallType"] = value; }
		}
		public override EventMask Capabilities 
		{
			get
			{
				// Parse only when bytes are pending and no value is stored yet, so a value
				// assigned through the setter is never overwritten by stale encoded data.
				if(this.lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					// Expected to place the decoded EventMask into properties. If it does not, the
					// check below falls through to the default.
					this.lazyParser.Parse("Capabilities");
				}
				if(properties.Contains("Capabilities"))
				{
					return (EventMask)properties["Capabilities"];
				} 
				else
				{
					return (EventMask)NullValues.GetDefault(typeof(EventMask));
				}
			}
			// Storing directly makes the guard above skip parsing from then on, even if encoded
			// bytes remain in the parser.
			set { properties["Capabilities"] = value; }
		}
		public override Cause Cause 
		{
			get
			{
				if(properties.Contains("Cause"))
				{
					return (Cause)properties["Cause"];
				} 
				else
				{
					return (Cause)NullValues.GetDefault(typeof(Cause));
				}
			}
			set { properties["Cause"] = value; }
		}
		public override int ClientID 
		{
			get
			{
				if(properties.Contains("ClientID"))
				{
					return (int)properties["ClientID"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["ClientID"] = value; }
		}
		public override string CollectedDigits 
		{
			get
			{
				if(properties.Contains("CollectedDigits"))
				{
					return (string)properties["CollectedDigits"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["CollectedDigits"] = value; }
		}
		public override ConnectionId ConnID 
		{
			get
			{
				// Same deferred-decode guard. A stored value, including an explicit null,
				// suppresses parsing.
				if(this.lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					// Decoding happens on this first read, so any decode failure surfaces from the
					// getter rather than at construction time.
					this.lazyParser.Parse("ConnID");
				}
				if(properties.Contains("ConnID"))
				{
					return (ConnectionId)properties["ConnID"];
				} 
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			// Assigning null still adds the key, so this getter returns null and never parses the
			// pending bytes again.
			set { properties["ConnID"] = value; }
		}
		public override string CustomerID 
		{
			get
			{
				if(properties.Contains("CustomerID"))
				{
					return (string)properties["CustomerID"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["CustomerID"] = value; }
		}
		public override string DNIS 
		{
			get
			{
				if(properties.Contains("DNIS"))
				{
					return (string)properties["DNIS"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["DNIS"] = value; }
		}
		public override int ErrorCode 
		{
			get
			{
				if(properties.Contains("ErrorCode"))
				{
					return (int)properties["ErrorCode"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["ErrorCode"] = value; }
		}
		public override string ErrorMessage 
		{
			get
			{
				if(properties.Contains("ErrorMessage"))
				{
					return (string)properties["ErrorMessage"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["ErrorMessage"] = value; }
		}
		public override KeyValueCollection Extensions 
		{
			get
			{
				// The KeyValueCollection is decoded on first access. Later reads return the same
				// stored instance, so changes to it persist in the message.
				if(this.lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					this.lazyParser.Parse("Extensions");
				}
				if(properties.Contains("Extensions"))
				{
					return (KeyValueCollection)properties["Extensions"];
				} 
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			// Replaces the cached collection. Any undecoded bytes for Extensions are then ignored
			// by the getter.
			set { properties["Extensions"] = value; }
		}
		public override int FileHandle 
		{
			get
			{
				if(properties.Contains("FileHandle"))
				{
					return (int)properties["FileHandle"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["FileHandle"] = value; }
		}
		public override ConnectionId FirstTransferConnID 
		{
			get
			{
				// Same first-read decode as ConnID, keyed by this attribute's own name.
				if(this.lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					this.lazyParser.Parse("FirstTransferConnID");
				}
				if(properties.Contains("FirstTransferConnID"))
				{
					return (ConnectionId)properties["FirstTransferConnID"];
				} 
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set { properties["FirstTransferConnID"] = value; }
		}
		public override ForwardMode ForwardMode 
		{
			get
			{
				if(properties.Contains("ForwardMode"))
				{
					return (ForwardMode)properties["ForwardMode"];
				} 
				else
				{
					return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
				}
			}
			set { properties["ForwardMode"] = value; }
		}
		public override string HomeLocation 
		{
			get
			{
				if(properties.Contains("HomeLocation"))
				{
					return (string)properties["HomeLocation"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["HomeLocation"] = value; }
		}
		public override int LastCollectedDigit 
		{
			get
			{
				if(properties.Contains("LastCollectedDigit"))
				{
					return (int)properties["LastCollectedDigit"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["LastCollectedDigit"] = value; }
		}
		public override ConnectionId LastTransferConnID 
		{
			get
			{
				// Same first-read decode as ConnID.
				if(this.lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					this.lazyParser.Parse("LastTransferConnID");
				}
				if(properties.Contains("LastTransferConnID"))
				{
					return (ConnectionId)properties["LastTransferConnID"];
				} 
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set { properties["LastTransferConnID"] = value; }
		}
		public override string Location 
		{
			get
			{
				if(properties.Contains("Location"))
				{
					return (string)properties["Location"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["Location"] = value; }
		}
		public override LocationInfoType LocationInfoType 
		{
			get
			{
				if(properties.Contains("LocationInfoType"))
				{
					return (LocationInfoType)properties["LocationInfoType"];
				} 
				else
				{
					return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
				}
			}
			set { properties["LocationInfoType"] = value; }
		}
		public override MakeCallType MakeCallType 
		{
			get
			{
				if(properties.Contains("MakeCallType"))
				{
					return (MakeCallType)properties["MakeCallType"];
				} 
				else
				{
					return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
				}
			}
			set { properties["MakeCallType"] = value; }
		}
		public override MonitorNextCallType MonitorNextCallType 
		{
			get
			{
				if(properties.Contains("MonitorNextCallType"))
				{
					return (MonitorNextCallType)properties["MonitorNextCallType"];
				} 
				else
				{
					return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
				}
			}
			set { properties["MonitorNextCallType"] = value; }
		}
		public override long NetworkCallID 
		{
			get
			{
				if(properties.Contains("NetworkCallID"))
				{
					// Stored as long. A boxed int placed in Properties would fail this unbox.
					return (long)properties["NetworkCallID"];
				} 
				else
				{
					return (long)NullValues.GetDefault(typeof(long));
				}
			}
			set { properties["NetworkCallID"] = value; }
		}
		public override NetworkCallState NetworkCallState 
		{
			get
			{
				if(properties.Contains("NetworkCallState"))
				{
					return (NetworkCallState)properties["NetworkCallState"];
				} 
				else
				{
					return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
				}
			}
			set { properties["NetworkCallState"] = value; }
		}
		public override string NetworkDestDN 
		{
			get
			{
				if(properties.Contains("NetworkDestDN"))
				{
					return (string)properties["NetworkDestDN"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["NetworkDestDN"] = value; }
		}
		public override NetworkDestState NetworkDestState 
		{
			get
			{
				if(properties.Contains("NetworkDestState"))
				{
					return (NetworkDestState)properties["NetworkDestState"];
				} 
				else
				{
					return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
				}
			}
			set { properties["NetworkDestState"] = value; }
		}
		public override int NetworkNodeID 
		{
			get
			{
				if(properties.Contains("NetworkNodeID"))
				{
					return (int)properties["NetworkNodeID"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["NetworkNodeID"] = value; }
		}
		public override string NetworkOrigDN 
		{
			get
			{
				if(properties.Contains("NetworkOrigDN"))
				{
					return (string)properties["NetworkOrigDN"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["NetworkOrigDN"] = value; }
		}
		public override NetworkPartyRole NetworkPartyRole 
		{
			get
			{
				if(properties.Contains("NetworkPartyRole"))
				{
					return (NetworkPartyRole)properties["NetworkPartyRole"];
				} 
				else
				{
					return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
				}
			}
			set { properties["NetworkPartyRole"] = value; }
		}
		public override string OtherDN 
		{
			get
			{
				if(properties.Contains("OtherDN"))
				{
					return (string)properties["OtherDN"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["OtherDN"] = value; }
		}
		public override DNRole OtherDNRole 
		{
			get
			{
				if(properties.Contains("OtherDNRole"))
				{
					return (DNRole)properties["OtherDNRole"];
				} 
				else
				{
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}
			}
			set { properties["OtherDNRole"] = value; }
		}
		public override string OtherQueue 
		{
			get
			{
				if(properties.Contains("OtherQueue"))
				{
					return (string)properties["OtherQueue"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["OtherQueue"] = value; }
		}
		public override int OtherTrunk 
		{
			get
			{
				if(properties.Contains("OtherTrunk"))
				{
					return (int)properties["OtherTrunk"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["OtherTrunk"] = value; }
		}
		public override string Place 
		{
			get
			{
				if(properties.Contains("Place"))
				{
					return (string)properties["Place"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["Place"] = value; }
		}
		public override ConnectionId PreviousConnID 
		{
			get
			{
				// Same first-read decode as ConnID.
				if(this.lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					this.lazyParser.Parse("PreviousConnID");
				}
				if(properties.Contains("PreviousConnID"))
				{
					return (ConnectionId)properties["PreviousConnID"];
				} 
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set { properties["PreviousConnID"] = value; }
		}
		public override int PrivateMsgID 
		{
			get
			{
				if(properties.Contains("PrivateMsgID"))
				{
					return (int)properties["PrivateMsgID"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["PrivateMsgID"] = value; }
		}
		public override KeyValueCollection Reasons 
		{
			get
			{
				// Decoded on first read. The returned collection is the stored instance, not a
				// copy made here.
				if(this.lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					this.lazyParser.Parse("Reasons");
				}
				if(properties.Contains("Reasons"))
				{
					return (KeyValueCollection)properties["Reasons"];
				} 
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set { properties["Reasons"] = value; }
		}
		public override string RemoteDN 
		{
			get
			{
				if(properties.Contains("RemoteDN"))
				{
					return (string)properties["RemoteDN"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["RemoteDN"] = value; }
		}
		public override int ReferenceID 
		{
			get
			{
				if(properties.Contains("ReferenceID"))
				{
					// Read like other plain attributes. RetrieveReference checks the key first so
					// that an absent value is not mistaken for this default.
					return (int)properties["ReferenceID"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["ReferenceID"] = value; }
		}
		public override ServerRole RegistrationCode 
		{
			get
			{
				if(properties.Contains("RegistrationCode"))
				{
					// The stored value must be a ServerRole, the type this getter and its metadata
					// both declare.
					return (ServerRole)properties["RegistrationCode"];
				} 
				else
				{
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
				}
			}
			set { properties["RegistrationCode"] = value; }
		}
		public override RouteType RouteType 
		{
			get
			{
				if(properties.Contains("RouteType"))
				{
					return (RouteType)properties["RouteType"];
				} 
				else
				{
					return (RouteType)NullValues.GetDefault(typeof(RouteType));
				}
			}
			set { properties["RouteType"] = value; }
		}
		public override ServerRole ServerRole 
		{
			get
			{
				if(properties.Contains("ServerRole"))
				{
					return (ServerRole)properties["ServerRole"];
				} 
				else
				{
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
				}
			}
			set { properties["ServerRole"] = value; }
		}
		public override string ServerVersion 
		{
			get
			{
				if(properties.Contains("ServerVersion"))
				{
					return (string)properties["ServerVersion"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["ServerVersion"] = value; }
		}
		public override string ServerXCapabilities 
		{
			get
			{
				if(properties.Contains("ServerXCapabilities"))
				{
					return (string)properties["ServerXCapabilities"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["ServerXCapabilities"] = value; }
		}
		public override int SessionID 
		{
			get
			{
				if(properties.Contains("SessionID"))
				{
					return (int)properties["SessionID"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["SessionID"] = value; }
		}
		public override string ThirdPartyDN 
		{
			get
			{
				if(properties.Contains("ThirdPartyDN"))
				{
					return (string)properties["ThirdPartyDN"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["ThirdPartyDN"] = value; }
		}
		public override DNRole ThirdPartyDNRole 
		{
			get
			{
				if(properties.Contains("ThirdPartyDNRole"))
				{
					return (DNRole)properties["ThirdPartyDNRole"];
				} 
				else
				{
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}
			}
			set { properties["ThirdPartyDNRole"] = value; }
		}
		public override string ThirdPartyQueue 
		{
			get
			{
				if(properties.Contains("ThirdPartyQueue"))
				{
					return (string)properties["ThirdPartyQueue"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["ThirdPartyQueue"] = value; }
		}
		public override int ThirdPartyTrunk 
		{
			get
			{
				if(properties.Contains("ThirdPartyTrunk"))
				{
					return (int)properties["ThirdPartyTrunk"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["ThirdPartyTrunk"] = value; }
		}
		public override string ThisDN 
		{
			get
			{
				if(properties.Contains("ThisDN"))
				{
					return (string)properties["ThisDN"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["ThisDN"] = value; }
		}
		public override DNRole ThisDNRole 
		{
			get
			{
				if(properties.Contains("ThisDNRole"))
				{
					return (DNRole)properties["ThisDNRole"];
				} 
				else
				{
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}
			}
			set { properties["ThisDNRole"] = value; }
		}
		public override string ThisQueue 
		{
			get
			{
				if(properties.Contains("ThisQueue"))
				{
					return (string)properties["ThisQueue"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["ThisQueue"] = value; }
		}
		public override int ThisTrunk 
		{
			get
			{
				if(properties.Contains("ThisTrunk"))
				{
					return (int)properties["ThisTrunk"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["ThisTrunk"] = value; }
		}
		public override int Timeout 
		{
			get
			{
				if(properties.Contains("Timeout"))
				{
					return (int)properties["Timeout"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["Timeout"] = value; }
		}
		public override ConnectionId TransferConnID 
		{
			get
			{
				// Same first-read decode as ConnID.
				if(this.lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					this.lazyParser.Parse("TransferConnID");
				}
				if(properties.Contains("TransferConnID"))
				{
					return (ConnectionId)properties["TransferConnID"];
				} 
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set { properties["TransferConnID"] = value; }
		}
		public override int TransferredNetworkCallID 
		{
			get
			{
				if(properties.Contains("TransferredNetworkCallID"))
				{
					return (int)properties["TransferredNetworkCallID"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["TransferredNetworkCallID"] = value; }
		}
		public override int TransferredNetworkNodeID 
		{
			get
			{
				if(properties.Contains("TransferredNetworkNodeID"))
				{
					return (int)properties["TransferredNetworkNodeID"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["TransferredNetworkNodeID"] = value; }
		}
		public override KeyValueCollection TreatmentParameters 
		{
			get
			{
				// Decoded on first read. Changes to the returned collection remain in properties.
				if(this.lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					this.lazyParser.Parse("TreatmentParameters");
				}
				if(properties.Contains("TreatmentParameters"))
				{
					return (KeyValueCollection)properties["TreatmentParameters"];
				} 
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set { properties["TreatmentParameters"] = value; }
		}
		public override TreatmentType TreatmentType 
		{
			get
			{
				if(properties.Contains("TreatmentType"))
				{
					return (TreatmentType)properties["TreatmentType"];
				} 
				else
				{
					return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
				}
			}
			set { properties["TreatmentType"] = value; }
		}
		public override KeyValueCollection UserData 
		{
			get
			{
				// Decoded on first read. Changes to the returned collection remain in properties.
				if(this.lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					this.lazyParser.Parse("UserData");
				}
				if(properties.Contains("UserData"))
				{
					return (KeyValueCollection)properties["UserData"];
				} 
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			// Assigning replaces the stored instance. An unparsed UserData value is then never
			// decoded.
			set { properties["UserData"] = value; }
		}
		public override int UserEvent 
		{
			get
			{
				if(properties.Contains("UserEvent"))
				{
					return (int)properties["UserEvent"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["UserEvent"] = value; }
		}
		public override int XReferenceID 
		{
			get
			{
				if(properties.Contains("XReferenceID"))
				{
					return (int)properties["XReferenceID"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["XReferenceID"] = value; }
		}
		public override string CallUuid 
		{
			get
			{
				if(properties.Contains("CallUuid"))
				{
					return (string)properties["CallUuid"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["CallUuid"] = value; }
		}
		public override string NewCallUuid 
		{
			get
			{
				if(properties.Contains("NewCallUuid"))
				{
					return (string)properties["NewCallUuid"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["NewCallUuid"] = value; }
		}
		public override string OriginalCallUuid 
		{
			get
			{
				if(properties.Contains("OriginalCallUuid"))
				{
					return (string)properties["OriginalCallUuid"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["OriginalCallUuid"] = value; }
		}
		public override string PartyUuid 
		{
			get
			{
				if(properties.Contains("PartyUuid"))
				{
					return (string)properties["PartyUuid"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["PartyUuid"] = value; }
		}
		public override string RefCallUuid 
		{
			get
			{
				if(properties.Contains("RefCallUuid"))
				{
					return (string)properties["RefCallUuid"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["RefCallUuid"] = value; }
		}
		public override Reliability Reliability 
		{
			get
			{
				if(properties.Contains("Reliability"))
				{
					return (Reliability)properties["Reliability"];
				} 
				else
				{
					return (Reliability)NullValues.GetDefault(typeof(Reliability));
				}
			}
			set { properties["Reliability"] = value; }
		}
		public override long ServerStartTime 
		{
			get
			{
				if(properties.Contains("ServerStartTime"))
				{
					return (long)properties["ServerStartTime"];
				} 
				else
				{
					return (long)NullValues.GetDefault(typeof(long));
				}
			}
			set { properties["ServerStartTime"] = value; }
		}
		public override long EventSequenceNumber 
		{
			get
			{
				if(properties.Contains("EventSequenceNumber"))
				{
					return (long)properties["EventSequenceNumber"];
				} 
				else
				{
					return (long)NullValues.GetDefault(typeof(long));
				}
			}
			set { properties["EventSequenceNumber"] = value; }
		}
		public override MediaType MediaType 
		{
			get
			{
				if(properties.Contains("MediaType"))
				{
					return (MediaType)properties["MediaType"];
				} 
				else
				{
					return (MediaType)NullValues.GetDefault(typeof(MediaType));
				}
			}
			set { properties["MediaType"] = value; }
		}
		public override CallType LocalCallType 
		{
			get
			{
				if(properties.Contains("LocalCallType"))
				{
					return (CallType)properties["LocalCallType"];
				} 
				else
				{
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}
			}
			set { properties["LocalCallType"] = value; }
		}
		public override CallType PropagatedCallType 
		{
			get
			{
				if(properties.Contains("PropagatedCallType"))
				{
					return (CallType)properties["PropagatedCallType"];
				} 
				else
				{
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}
			}
			set { properties["PropagatedCallType"] = value; }
		}
		public override string SubscriptionID 
		{
			get
			{
				if(properties.Contains("SubscriptionID"))
				{
					return (string)properties["SubscriptionID"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["SubscriptionID"] = value; }
		}
		public override CallHistoryInfo CallHistory 
		{
			get
			{
				if(properties.Contains("CallHistory"))
				{
					// Not in the indexer setter's list, so it can only be assigned through this
					// property, a constructor or Properties.
					return (CallHistoryInfo)properties["CallHistory"];
				} 
				else
				{
					return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
				}
			}
			set { properties["CallHistory"] = value; }
		}
		public override TimeStamp Time 
		{
			get
			{
				if(properties.Contains("Time"))
				{
					// Not in the indexer setter's list, so it can only be assigned through this
					// property, a constructor or Properties.
					return (TimeStamp)properties["Time"];
				} 
				else
				{
					return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
				}
			}
			set { properties["Time"] = value; }
		}
		public override string DN 
		{
			get
			{
				if(properties.Contains("DN"))
				{
					return (string)properties["DN"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["DN"] = value; }
		}
		public override long CMTimeStamp 
		{
			get
			{
				if(properties.Contains("CMTimeStamp"))
				{
					// Read by the key "CMTimeStamp", not by the attribute name
					// "AttributeTimeStamp" from the metadata table.
					return (long)properties["CMTimeStamp"];
				} 
				else
				{
					return (long)NullValues.GetDefault(typeof(long));
				}
			}
			set { properties["CMTimeStamp"] = value; }
		}
		public override int PartyType 
		{
			get
			{
				if(properties.Contains("PartyType"))
				{
					return (int)properties["PartyType"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["PartyType"] = value; }
		}
		public override int PartyState 
		{
			get
			{
				if(properties.Contains("PartyState"))
				{
					return (int)properties["PartyState"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["PartyState"] = value; }
		}
		public override int Dbid 
		{
			get
			{
				if(properties.Contains("Dbid"))
				{
					return (int)properties["Dbid"];
				} 
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set { properties["Dbid"] = value; }
		}
		public override byte[] ISLinkList 
		{
			get
			{
				if(properties.Contains("ISLinkList"))
				{
					// Returns the stored array itself, so changes by the caller alter the
					// message's value.
					return (byte[])properties["ISLinkList"];
				} 
				else
				{
					return (byte[])NullValues.GetDefault(typeof(byte[]));
				}
			}
			set { properties["ISLinkList"] = value; }
		}
		public override string RefParty 
		{
			get
			{
				if(properties.Contains("RefParty"))
				{
					return (string)properties["RefParty"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["RefParty"] = value; }
		}
		public override string CtrlParty 
		{
			get
			{
				if(properties.Contains("CtrlParty"))
				{
					return (string)properties["CtrlParty"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["CtrlParty"] = value; }
		}
		public override string DialedNumber 
		{
			get
			{
				if(properties.Contains("DialedNumber"))
				{
					return (string)properties["DialedNumber"];
				} 
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set { properties["DialedNumber"] = value; }
		}
		public override ConnectionId OriginConnID 
		{
			get
			{
				// Same first-read decode as ConnID.
				if(this.lazyParser.HasAttribute("OriginConnID") && !properties.Contains("OriginConnID"))
				{
					this.lazyParser.Parse("OriginConnID");
				}
				if(properties.Contains("OriginConnID"))
				{
					return (ConnectionId)properties["OriginConnID"];
				} 
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set { properties["OriginConnID"] = value; }
		}
		public override ConnectionId RefConnID 
		{
			get
			{
				// Same first-read decode as ConnID.
				if(this.lazyParser.HasAttribute("RefConnID") && !properties.Contains("RefConnID"))
				{
					this.lazyParser.Parse("RefConnID");
				}
				if(properties.Contains("RefConnID"))
				{
					return (ConnectionId)properties["RefConnID"];
				} 
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set { properties["RefConnID"] = value; }
		}

		/// <summary>
		/// List of attribute to value which represent structure EventCallPartyMovedData
		/// </summary>
		public IDictionary Properties 
		{
			// Exposes the live dictionary. Writes here bypass the typed casts of the setters and
			// the indexer, so a value of the wrong type fails only when the typed getter unboxes
			// it.
			get { return properties; }
		}

		/// <summary>
		/// List of attribute to value which represent structure EventCallPartyMovedData
		/// </summary>
		public IDictionary AttrsInfo
		{
			// Returns the static table shared by every instance, so a change here affects all
			// messages of this type.
			get { return attrsInfo; }
		}
		#region IEndpointSupport interface implementation
		Torravan.Platform.Commons.Protocols.Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint 
		{
			get
			{ 
				// Reads come from the base class, while the setter writes the end_point field, so
				// both sides must refer to the same storage for a set value to be read back.
				return base.Endpoint; 
			}
			set
			{
				end_point = value;
			}
		}
		#endregion

		#region IProtocolDescriptionSupport implementation
        /// <summary>
        /// Set protocol description
        /// </summary>
        /// <param name="pd">
        /// protocol description
        /// </param>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			// Stores the description in an inherited field used by the rest of the message
			// machinery.
			protocolDescr = pd;
		}
        /// <summary>
        /// Setting protocol id
        /// </summary>
        /// <param name="prot_id">
        /// protocol id
        /// </param>
		public void SetProtocolId(int prot_id)
		{
			// Stores the id in an inherited field, letting a protocol id be assigned after
			// construction.
			protId = prot_id;
		}
		#endregion

		#region IDataSupport implementation
		ArrayList packagers;
        /// <summary>
        /// Gets collection of custom codecs
        /// <returns>
        /// collection of custom codecs
        /// </returns>
        /// </summary>
		public IList CustomPackagers
		{
			get { return packagers; }
		}		
		#endregion
		#region IReferenceable implementation
        /// <summary>
        /// Retrieves reference from message if any, that specifies recipient
        /// </summary>
        /// <returns>reference</returns> 
        public object RetrieveReference()
		{
            // The key's presence is what separates "no reference" from a reference of 0. The
            // ReferenceID getter alone would return the NullValues default in both cases.
            if (!properties.Contains("ReferenceID"))
			{
				// The full constructor never stores ReferenceID, so a freshly built message
				// reports no reference until UpdateReference or a setter runs.
				return null;
			}
			return ReferenceID;
		}

		/// <summary>
		/// Updates reference in message of any type
		/// </summary>
		/// <param name="reference">reference</param>
		public void UpdateReference(object reference)
		{
			// A null reference leaves any existing ReferenceID in place rather than clearing it.
			if (reference == null)
			{
				return;
			}
			// Unboxes directly, so a boxed long or short throws InvalidCastException even when the
			// number would fit in an int.
			ReferenceID = (int)reference;
		}
		#endregion

		/// <summary>
		/// Gets or sets an attribute value by its name
		/// </summary>
		/// <param name="name">attribute name</param>
		/// <returns>attribute value</returns>
		public override object this[string name]  
		{
			// Reads never fall back to NullValues. A name that is neither stored nor pending in
			// the lazy parser returns null, because the HybridDictionary indexer yields null for a
			// missing key. Callers that need the typed default must use the named properties.
			get 
			{
				if(properties.Contains(name))
				{
					return properties[name];
				} 
				// Runs only when the name is absent from properties, so a value stored by a setter
				// or constructor always wins over raw bytes still held by the parser.
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// Indexed again after parsing, so this returns whatever Parse left in properties,
				// or null if it stored nothing under this name.
				return properties[name];
			}
			// Each branch casts to the attribute's declared type before storing. A value of the
			// wrong type throws InvalidCastException, and null throws when the target is a value
			// type such as int or an enum. Names not listed below are ignored without error.
			set 
			{
				// String.Compare(string, string) is culture-sensitive but case-sensitive, so
				// "accessnumber" matches no branch and is dropped.
				if (String.Compare(name, "AccessNumber") == 0)
				{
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
				// ReferenceID is settable here even though no constructor parameter fills it.
				// Storing it makes RetrieveReference return a value instead of null.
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
				if (String.Compare(name, "SubscriptionID") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (String.Compare(name, "DN") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (String.Compare(name, "CMTimeStamp") == 0)
				{
					properties[name] = (long)value;
					return;
				}
				if (String.Compare(name, "PartyType") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (String.Compare(name, "PartyState") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (String.Compare(name, "Dbid") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (String.Compare(name, "ISLinkList") == 0)
				{
					properties[name] = (byte[])value;
					return;
				}
				if (String.Compare(name, "RefParty") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (String.Compare(name, "CtrlParty") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (String.Compare(name, "DialedNumber") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (String.Compare(name, "OriginConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if (String.Compare(name, "RefConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
			}
		}

		/// <summary>
		/// Checks has attribute been set or not
		/// </summary>
		/// <param name="name">
		///        attribute name
		/// </param>
		/// <returns>
		///         true if attribute has been set
		/// </returns>
		public override bool Contains(string name) 
		{
			// Also true for attributes still held raw by the lazy parser. A true result does not
			// mean the value is in Properties yet.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Returns string representation of current object
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated to ToStringHelper. The hide and truncate flags are passed
			// through unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
