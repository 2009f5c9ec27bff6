using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// This message is an event that an ASAI Network Generic Request was
    /// successfully received by Telephony Server. Refers to 1.16) Network Generic Request.
    /// </summary>
	[Serializable]
	sealed class EventNetworkReachedData : EventNetworkReached, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Public Properties

		/// <summary>
		/// The lazy message parser.
		/// </summary>
		public CodecLazyParser LazyParser { get { return lazyParser; } }

		/// <summary>
		/// Gets the enum description.
		/// </summary>
		/// <param name="enumType">The enum type.</param>
		/// <param name="val">The value.</param>
		/// <returns></returns>
		public string GetEnumDescription(Type enumType, int val)
		{
			// Enum text comes from the TServer description table, so this message prints enum
			// values the same way as other TServer messages.
			return TServerEnumDescription.GetDescription(enumType, val);
		}


		#endregion

		/// <summary>
        /// A collection of message attributes that are stored in raw form.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// The lazy parser.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// Convenience constructor.
		/// </summary>
		public EventNetworkReachedData()
		{
			// The parser is created here, because every constructor chains to this one. The lazy
			// getters and Contains dereference it without a null check.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
        /// Convenience constructor.
        /// </summary>
        /// <param name="accessNumber">Corresponds to attribute 'AccessNumber'.</param>
        /// <param name="addressInfoStatus">Corresponds to attribute 'AddressInfoStatus'.</param>
        /// <param name="addressInfoType">Corresponds to attribute 'AddressInfoType'.</param>
        /// <param name="addressType">Corresponds to attribute 'AddressType'.</param>
        /// <param name="agentID">Corresponds to attribute 'AgentID'.</param>
        /// <param name="agentWorkMode">Corresponds to attribute 'AgentWorkMode'.</param>
        /// <param name="aNI">Corresponds to attribute 'ANI'.</param>
        /// <param name="applicationName">Corresponds to attribute 'ApplicationName'.</param>
        /// <param name="callID">Corresponds to attribute 'CallID'.</param>
        /// <param name="callInfoType">Corresponds to attribute 'CallInfoType'.</param>
        /// <param name="callState">Corresponds to attribute 'CallState'.</param>
        /// <param name="callType">Corresponds to attribute 'CallType'.</param>
        /// <param name="capabilities">Corresponds to attribute 'Capabilities'.</param>
        /// <param name="cause">Corresponds to attribute 'Cause'.</param>
        /// <param name="clientID">Corresponds to attribute 'ClientID'.</param>
        /// <param name="collectedDigits">Corresponds to attribute 'CollectedDigits'.</param>
        /// <param name="connID">Corresponds to attribute 'ConnID'.</param>
        /// <param name="customerID">Corresponds to attribute 'CustomerID'.</param>
        /// <param name="dNIS">Corresponds to attribute 'DNIS'.</param>
        /// <param name="errorCode">Corresponds to attribute 'ErrorCode'.</param>
        /// <param name="errorMessage">Corresponds to attribute 'ErrorMessage'.</param>
        /// <param name="extensions">Corresponds to attribute 'Extensions'.</param>
        /// <param name="fileHandle">Corresponds to attribute 'FileHandle'.</param>
        /// <param name="firstTransferConnID">Corresponds to attribute 'FirstTransferConnID'.</param>
        /// <param name="forwardMode">Corresponds to attribute 'ForwardMode'.</param>
        /// <param name="homeLocation">Corresponds to attribute 'HomeLocation'.</param>
        /// <param name="lastCollectedDigit">Corresponds to attribute 'LastCollectedDigit'.</param>
        /// <param name="lastTransferConnID">Corresponds to attribute 'LastTransferConnID'.</param>
        /// <param name="location">Corresponds to attribute 'Location'.</param>
        /// <param name="locationInfoType">Corresponds to attribute 'LocationInfoType'.</param>
        /// <param name="makeCallType">Corresponds to attribute 'MakeCallType'.</param>
        /// <param name="monitorNextCallType">Corresponds to attribute 'MonitorNextCallType'.</param>
        /// <param name="networkCallID">Corresponds to attribute 'NetworkCallID'.</param>
        /// <param name="networkCallState">Corresponds to attribute 'NetworkCallState'.</param>
        /// <param name="networkDestDN">Corresponds to attribute 'NetworkDestDN'.</param>
        /// <param name="networkDestState">Corresponds to attribute 'NetworkDestState'.</param>
        /// <param name="networkNodeID">Corresponds to attribute 'NetworkNodeID'.</param>
        /// <param name="networkOrigDN">Corresponds to attribute 'NetworkOrigDN'.</param>
        /// <param name="networkPartyRole">Corresponds to attribute 'NetworkPartyRole'.</param>
        /// <param name="otherDN">Corresponds to attribute 'OtherDN'.</param>
        /// <param name="otherDNRole">Corresponds to attribute 'OtherDNRole'.</param>
        /// <param name="otherQueue">Corresponds to attribute 'OtherQueue'.</param>
        /// <param name="otherTrunk">Corresponds to attribute 'OtherTrunk'.</param>
        /// <param name="place">Corresponds to attribute 'Place'.</param>
        /// <param name="previousConnID">Corresponds to attribute 'PreviousConnID'.</param>
        /// <param name="privateMsgID">Corresponds to attribute 'PrivateMsgID'.</param>
        /// <param name="reasons">Corresponds to attribute 'Reasons'.</param>
        /// <param name="remoteDN">Corresponds to attribute 'RemoteDN'.</param>
        /// <param name="registrationCode">Corresponds to attribute 'RegistrationCode'.</param>
        /// <param name="routeType">Corresponds to attribute 'RouteType'.</param>
        /// <param name="serverRole">Corresponds to attribute 'ServerRole'.</param>
        /// <param name="serverVersion">Corresponds to attribute 'ServerVersion'.</param>
        /// <param name="serverXCapabilities">Corresponds to attribute 'ServerXCapabilities'.</param>
        /// <param name="sessionID">Corresponds to attribute 'SessionID'.</param>
        /// <param name="thirdPartyDN">Corresponds to attribute 'ThirdPartyDN'.</param>
        /// <param name="thirdPartyDNRole">Corresponds to attribute 'ThirdPartyDNRole'.</param>
        /// <param name="thirdPartyQueue">Corresponds to attribute 'ThirdPartyQueue'.</param>
        /// <param name="thirdPartyTrunk">Corresponds to attribute 'ThirdPartyTrunk'.</param>
        /// <param name="thisDN">Corresponds to attribute 'ThisDN'.</param>
        /// <param name="thisDNRole">Corresponds to attribute 'ThisDNRole'.</param>
        /// <param name="thisQueue">Corresponds to attribute 'ThisQueue'.</param>
        /// <param name="thisTrunk">Corresponds to attribute 'ThisTrunk'.</param>
        /// <param name="timeout">Corresponds to attribute 'Timeout'.</param>
        /// <param name="transferConnID">Corresponds to attribute 'TransferConnID'.</param>
        /// <param name="transferredNetworkCallID">Corresponds to attribute 'TransferredNetworkCallID'.</param>
        /// <param name="transferredNetworkNodeID">Corresponds to attribute 'TransferredNetworkNodeID'.</param>
        /// <param name="treatmentParameters">Corresponds to attribute 'TreatmentParameters'.</param>
        /// <param name="treatmentType">Corresponds to attribute 'TreatmentType'.</param>
        /// <param name="userData">Corresponds to attribute 'UserData'.</param>
        /// <param name="userEvent">Corresponds to attribute 'UserEvent'.</param>
        /// <param name="xReferenceID">Corresponds to attribute 'XReferenceID'.</param>
        /// <param name="callUuid">Corresponds to attribute 'CallUuid'.</param>
        /// <param name="newCallUuid">Corresponds to attribute 'NewCallUuid'.</param>
        /// <param name="originalCallUuid">Corresponds to attribute 'OriginalCallUuid'.</param>
        /// <param name="partyUuid">Corresponds to attribute 'PartyUuid'.</param>
        /// <param name="refCallUuid">Corresponds to attribute 'RefCallUuid'.</param>
        /// <param name="reliability">Corresponds to attribute 'Reliability'.</param>
        /// <param name="serverStartTime">Corresponds to attribute 'ServerStartTime'.</param>
        /// <param name="eventSequenceNumber">Corresponds to attribute 'EventSequenceNumber'.</param>
        /// <param name="mediaType">Corresponds to attribute 'MediaType'.</param>
        /// <param name="localCallType">Corresponds to attribute 'LocalCallType'.</param>
        /// <param name="propagatedCallType">Corresponds to attribute 'PropagatedCallType'.</param>
        /// <param name="subscriptionID">Corresponds to attribute 'SubscriptionID'.</param>
        /// <param name="callHistory">Corresponds to nested structure 'CallHistory'.</param>
        /// <param name="time">Corresponds to nested structure 'Time'.</param>
		public EventNetworkReachedData(String accessNumber, Int32 addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, String agentID, AgentWorkMode agentWorkMode, String aNI, String applicationName, Int32 callID, CallInfoType callInfoType, Int32 callState, CallType callType, EventMask capabilities, Cause cause, Int32 clientID, String collectedDigits, ConnectionId connID, String customerID, String dNIS, Int32 errorCode, String errorMessage, KeyValueCollection extensions, Int32 fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, String homeLocation, Int32 lastCollectedDigit, ConnectionId lastTransferConnID, String location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, Int64 networkCallID, NetworkCallState networkCallState, String networkDestDN, NetworkDestState networkDestState, Int32 networkNodeID, String networkOrigDN, NetworkPartyRole networkPartyRole, String otherDN, DNRole otherDNRole, String otherQueue, Int32 otherTrunk, String place, ConnectionId previousConnID, Int32 privateMsgID, KeyValueCollection reasons, String remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, String serverVersion, String serverXCapabilities, Int32 sessionID, String thirdPartyDN, DNRole thirdPartyDNRole, String thirdPartyQueue, Int32 thirdPartyTrunk, String thisDN, DNRole thisDNRole, String thisQueue, Int32 thisTrunk, Int32 timeout, ConnectionId transferConnID, Int32 transferredNetworkCallID, Int32 transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, Int32 userEvent, Int32 xReferenceID, String callUuid, String newCallUuid, String originalCallUuid, String partyUuid, String refCallUuid, Reliability reliability, Int64 serverStartTime, Int64 eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, String subscriptionID, CallHistoryInfo callHistory, TimeStamp time) : this()
        {
            // Every argument is stored, including nulls and zero values. Contains and the getters
            // therefore report each of these attributes as present even when it holds its default.
            // ReferenceID is not among them, so RetrieveReference returns null until it is set.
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
            properties["CallHistory"] = callHistory;
            properties["Time"] = time;
        }

        /// <summary>
        /// A structure containing information about the constraints that apply to message attributes.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();

        /// <summary>
        /// The static constructor fills the attribute table once for the type. The table is shared
        /// by every instance through AttrsInfo. Its keys must match the property names used in the
        /// properties dictionary, or the attribute will not be described for encoding.
        /// </summary>
        static EventNetworkReachedData()
        {
            attrsInfo["AccessNumber"] = new AttributeInfo(typeof(String), "AttributeAccessNumber", "90",false, false, true, false);
            attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(Int32), "AttributeAddressInfoStatus", "57",false, false, true, false);
            attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56",false, false, true, false);
            attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47",false, false, true, false);
            attrsInfo["AgentID"] = new AttributeInfo(typeof(String), "AttributeAgentID", "14",false, false, true, false);
            attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16",false, false, true, false);
            attrsInfo["ANI"] = new AttributeInfo(typeof(String), "AttributeANI", "19",false, false, true, false);
            attrsInfo["ApplicationName"] = new AttributeInfo(typeof(String), "AttributeApplicationName", "64",false, false, true, false);
            attrsInfo["CallID"] = new AttributeInfo(typeof(Int32), "AttributeCallID", "3",false, false, true, false);
            attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74",false, false, true, false);
            attrsInfo["CallState"] = new AttributeInfo(typeof(Int32), "AttributeCallState", "13",false, false, true, false);
            attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "AttributeCallType", "54",false, false, true, false);
            // Attributes with their own wire format use CodecAttributeInfo, naming the codec that
            // encodes them. Capabilities uses EventMaskCodec.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63",false, false, true, false);
            attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114",false, false, true, false);
            attrsInfo["ClientID"] = new AttributeInfo(typeof(Int32), "AttributeClientID", "102",false, false, true, false);
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(String), "AttributeCollectedDigits", "43",false, false, true, false);
            // Connection ids are described with ConnectionIdCodec, the same as every other
            // ConnectionId attribute in this table.
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9",false, false, true, false);
            attrsInfo["CustomerID"] = new AttributeInfo(typeof(String), "AttributeCustomerID", "76",false, false, true, false);
            attrsInfo["DNIS"] = new AttributeInfo(typeof(String), "AttributeDNIS", "18",false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(Int32), "AttributeErrorCode", "46",false, false, true, false);
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(String), "AttributeErrorMessage", "1",false, false, true, false);
            // Key-value collections use KeyValueCodec. Extensions, Reasons, TreatmentParameters
            // and UserData follow this same pattern.
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53",false, false, true, false);
            attrsInfo["FileHandle"] = new AttributeInfo(typeof(Int32), "AttributeFileHandle", "34",false, false, true, false);
            attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106",false, false, true, false);
            attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67",false, false, true, false);
            attrsInfo["HomeLocation"] = new AttributeInfo(typeof(String), "AttributeHomeLocation", "75",false, false, true, false);
            attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(Int32), "AttributeLastCollectedDigit", "44",false, false, true, false);
            attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107",false, false, true, false);
            attrsInfo["Location"] = new AttributeInfo(typeof(String), "AttributeLocation", "69",false, false, true, false);
            attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98",false, false, true, false);
            attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73",false, false, true, false);
            attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101",false, false, true, false);
            attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(Int64), "AttributeNetworkCallID", "5",false, false, true, false);
            attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136",false, false, true, false);
            attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(String), "AttributeNetworkDestDN", "140",false, false, true, false);
            attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137",false, false, true, false);
            attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(Int32), "AttributeNetworkNodeID", "6",false, false, true, false);
            attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(String), "AttributeNetworkOrigDN", "139",false, false, true, false);
            attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138",false, false, true, false);
            attrsInfo["OtherDN"] = new AttributeInfo(typeof(String), "AttributeOtherDN", "24",false, false, true, false);
            attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27",false, false, true, false);
            attrsInfo["OtherQueue"] = new AttributeInfo(typeof(String), "AttributeOtherQueue", "25",false, false, true, false);
            attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(Int32), "AttributeOtherTrunk", "26",false, false, true, false);
            attrsInfo["Place"] = new AttributeInfo(typeof(String), "AttributePlace", "92",false, false, true, false);
            attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10",false, false, true, false);
            attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(Int32), "AttributePrivateMsgID", "105",false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17",false, false, true, false);
            attrsInfo["RemoteDN"] = new AttributeInfo(typeof(String), "AttributeRemoteDN", "72",false, false, true, false);
            // ReferenceID is described here even though the full constructor never sets it. It is
            // filled later through the ReferenceID property or UpdateReference.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2",false, false, true, false);
            attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95",false, false, true, false);
            attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60",false, false, true, false);
            attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62",false, false, true, false);
            attrsInfo["ServerVersion"] = new AttributeInfo(typeof(String), "AttributeServerVersion", "61",false, false, true, false);
            attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(String), "AttributeServerXCapabilities", "135",false, false, true, false);
            attrsInfo["SessionID"] = new AttributeInfo(typeof(Int32), "AttributeSessionID", "108",false, false, true, false);
            attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(String), "AttributeThirdPartyDN", "28",false, false, true, false);
            attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31",false, false, true, false);
            attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(String), "AttributeThirdPartyQueue", "29",false, false, true, false);
            attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(Int32), "AttributeThirdPartyTrunk", "30",false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(String), "AttributeThisDN", "20",false, false, true, false);
            attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23",false, false, true, false);
            attrsInfo["ThisQueue"] = new AttributeInfo(typeof(String), "AttributeThisQueue", "21",false, false, true, false);
            attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(Int32), "AttributeThisTrunk", "22",false, false, true, false);
            attrsInfo["Timeout"] = new AttributeInfo(typeof(Int32), "AttributeTimeout", "42",false, false, true, false);
            attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11",false, false, true, false);
            attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(Int32), "AttributeTransferredNetworkCallID", "7",false, false, true, false);
            attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(Int32), "AttributeTransferredNetworkNodeID", "8",false, false, true, false);
            attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84",false, false, true, false);
            attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83",false, false, true, false);
            attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51",false, false, true, false);
            attrsInfo["UserEvent"] = new AttributeInfo(typeof(Int32), "AttributeUserEvent", "58",false, false, true, false);
            attrsInfo["XReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeXReferenceID", "91",false, false, true, false);
            attrsInfo["CallUuid"] = new AttributeInfo(typeof(String), "AttributeCallUuid", "141",false, false, true, false);
            attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(String), "AttributeNewCallUuid", "142",false, false, true, false);
            attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(String), "AttributeOriginalCallUuid", "143",false, false, true, false);
            attrsInfo["PartyUuid"] = new AttributeInfo(typeof(String), "AttributePartyUuid", "145",false, false, true, false);
            attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(String), "AttributeRefCallUuid", "144",false, false, true, false);
            attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119",false, false, true, false);
            attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(Int64), "AttributeServerStartTime", "147",false, false, true, false);
            attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(Int64), "AttributeEventSequenceNumber", "148",false, false, true, false);
            attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97",false, false, true, false);
            attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151",false, false, true, false);
            attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152",false, false, true, false);
            attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(String), "AttributeSubscriptionID", "150",false, false, true, false);
            // The nested structures use a shorter AttributeInfo form with an empty third string
            // and only two flags, unlike the attribute entries above.
            attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
            attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
        }

		/// <summary>
		/// Convenience constructor.
		/// </summary>
		/// <param name="time">Corresponds to nested structure 'Time'.</param>
		public EventNetworkReachedData(TimeStamp time) : this()
		{
			// This constructor sets only Time. Every other attribute stays absent, and its getter
			// returns the NullValues default for its type.
			properties["Time"] = time;
		}

		/// <summary>
		/// Gets or sets the phone number as entered by the agent to reach the network resource.
		/// </summary>
		public override System.String AccessNumber
		{
			get
			{
				// Absent attributes are not stored. The getter returns NullValues.GetDefault for
				// the type instead, so reading never adds a key.
				if (properties.Contains("AccessNumber"))
				{
                    return (System.String) properties["AccessNumber"];
				}
				else
				{
					// The cast back to String relies on NullValues returning a value of the
					// requested type.
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["AccessNumber"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the address status.
		/// </summary>
		public override System.Int32 AddressInfoStatus
		{
			get
			{
				if (properties.Contains("AddressInfoStatus"))
				{
                    // The unboxing cast must match the stored type exactly. A value stored through
                    // Properties as another numeric type throws InvalidCastException here.
                    return (System.Int32) properties["AddressInfoStatus"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["AddressInfoStatus"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the type of information requested in the
		/// 'Address Info' structure.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.AddressInfoType AddressInfoType
		{
			get
			{
				if (properties.Contains("AddressInfoType"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType) properties["AddressInfoType"];
				}
				else
				{
					return (AddressInfoType) NullValues.GetDefault(typeof(AddressInfoType));
				}
			}
			set
			{
				properties["AddressInfoType"] = value;
			}
		}
		/// <summary>
		/// Gets or sets an indication of the type of the media that the
		/// Agent Group for the DN (or the Agent) can process (i.e. voice, email, chat).
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.AddressType AddressType
		{
			get
			{
				if (properties.Contains("AddressType"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.AddressType) properties["AddressType"];
				}
				else
				{
					return (AddressType) NullValues.GetDefault(typeof(AddressType));
				}
			}
			set
			{
				properties["AddressType"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the ID of the Place at which the Agent is logged in.
		/// </summary>
		public override System.String AgentID
		{
			get
			{
				if (properties.Contains("AgentID"))
				{
                    return (System.String) properties["AgentID"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["AgentID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the work mode of the Agent.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode AgentWorkMode
		{
			get
			{
				if (properties.Contains("AgentWorkMode"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode) properties["AgentWorkMode"];
				}
				else
				{
					return (AgentWorkMode) NullValues.GetDefault(typeof(AgentWorkMode));
				}
			}
			set
			{
				properties["AgentWorkMode"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the ANI associated with the call.
		/// </summary>
		public override System.String ANI
		{
			get
			{
				if (properties.Contains("ANI"))
				{
                    return (System.String) properties["ANI"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ANI"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the name of the client application, as reported to Configuration Server.
		/// </summary>
		public override System.String ApplicationName
		{
			get
			{
				if (properties.Contains("ApplicationName"))
				{
                    return (System.String) properties["ApplicationName"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ApplicationName"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the unique ID assigned by the server to the call.
		/// </summary>
		public override System.Int32 CallID
		{
			get
			{
				if (properties.Contains("CallID"))
				{
                    return (System.Int32) properties["CallID"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["CallID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the type of information about call requested.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallInfoType CallInfoType
		{
			get
			{
				if (properties.Contains("CallInfoType"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.CallInfoType) properties["CallInfoType"];
				}
				else
				{
					return (CallInfoType) NullValues.GetDefault(typeof(CallInfoType));
				}
			}
			set
			{
				properties["CallInfoType"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the call.
		/// </summary>
		public override System.Int32 CallState
		{
			get
			{
				if (properties.Contains("CallState"))
				{
                    return (System.Int32) properties["CallState"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["CallState"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the present or future state of the call.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallType CallType
		{
			get
			{
				if (properties.Contains("CallType"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.CallType) properties["CallType"];
				}
				else
				{
					return (CallType) NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				properties["CallType"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the desired set of processing capabilities.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.EventMask Capabilities
		{
			get
			{
				// Capabilities is decoded only on first read, and only if the parser holds it and
				// nothing has been stored yet. Checking properties first keeps a value set through
				// the setter from being overwritten by the raw copy.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					lazyParser.Parse("Capabilities");
				}
				if (properties.Contains("Capabilities"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.EventMask) properties["Capabilities"];
				}
				else
				{
					return (EventMask) NullValues.GetDefault(typeof(EventMask));
				}
			}
			set
			{
				properties["Capabilities"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the reason code for the cessation of the call.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.Cause Cause
		{
			get
			{
				if (properties.Contains("Cause"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.Cause) properties["Cause"];
				}
				else
				{
					return (Cause) NullValues.GetDefault(typeof(Cause));
				}
			}
			set
			{
				properties["Cause"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the unique ID of the client as provided.
		/// </summary>
		public override System.Int32 ClientID
		{
			get
			{
				if (properties.Contains("ClientID"))
				{
                    return (System.Int32) properties["ClientID"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["ClientID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the digits collected in the case of
		/// 'AddressInfoType'= CollectingInProgess and 'AddressInfoType'= CollectingCompleted.
		/// </summary>
		public override System.String CollectedDigits
		{
			get
			{
				if (properties.Contains("CollectedDigits"))
				{
                    return (System.String) properties["CollectedDigits"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["CollectedDigits"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the unique connection ID assigned by the server to the call.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId ConnID
		{
			get
			{
				// Connection ids are decoded lazily in the same way: once, on first read, and
				// never over a value already stored.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				if (properties.Contains("ConnID"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["ConnID"];
				}
				else
				{
					return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties["ConnID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the end-user account number associated with the call.
		/// </summary>
		public override System.String CustomerID
		{
			get
			{
				if (properties.Contains("CustomerID"))
				{
                    return (System.String) properties["CustomerID"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["CustomerID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the DNIS associated with the call.
		/// </summary>
		public override System.String DNIS
		{
			get
			{
				if (properties.Contains("DNIS"))
				{
                    return (System.String) properties["DNIS"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["DNIS"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the specific error code.
		/// The supported error codes are defined in error.proto and in error_cti.proto.
		/// </summary>
		public override System.Int32 ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
				{
                    return (System.Int32) properties["ErrorCode"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["ErrorCode"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the descriptive error message that corresponds to this error code.
		/// </summary>
		public override System.String ErrorMessage
		{
			get
			{
				if (properties.Contains("ErrorMessage"))
				{
                    return (System.String) properties["ErrorMessage"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ErrorMessage"] = value;
			}
		}
		/// <summary>
		/// Gets or sets a collection of key-value pairs that provides additional information.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
				// Key-value collections are decoded on demand, so a message whose Extensions are
				// never read skips that work.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
				{
                    return (KeyValueCollection) properties["Extensions"];
				}
				else
				{
					return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				properties["Extensions"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the unique ID assigned by the SPA client application.
		/// </summary>
		public override System.Int32 FileHandle
		{
			get
			{
				if (properties.Contains("FileHandle"))
				{
                    return (System.Int32) properties["FileHandle"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["FileHandle"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the ConnID of the original call in an attached data transfer scenario.
		/// Omitted if the transfer was initiated before the original call was answered.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId FirstTransferConnID
		{
			get
			{
				// This follows the same lazy decode as ConnID. A stored value always wins over the
				// parser's copy.
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				if (properties.Contains("FirstTransferConnID"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["FirstTransferConnID"];
				}
				else
				{
					return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties["FirstTransferConnID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the type of forwarding action currently configured by the agent.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ForwardMode ForwardMode
		{
			get
			{
				if (properties.Contains("ForwardMode"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.ForwardMode) properties["ForwardMode"];
				}
				else
				{
					return (ForwardMode) NullValues.GetDefault(typeof(ForwardMode));
				}
			}
			set
			{
				properties["ForwardMode"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the user-defined Outbound Campaign location.
		/// </summary>
		public override System.String HomeLocation
		{
			get
			{
				if (properties.Contains("HomeLocation"))
				{
                    return (System.String) properties["HomeLocation"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["HomeLocation"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the number of the last collected digit.
		/// </summary>
		public override System.Int32 LastCollectedDigit
		{
			get
			{
				if (properties.Contains("LastCollectedDigit"))
				{
                    return (System.Int32) properties["LastCollectedDigit"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["LastCollectedDigit"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the ConnID of the most recent call to be connected.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId LastTransferConnID
		{
			get
			{
				// This follows the same lazy decode as ConnID. A stored value always wins over the
				// parser's copy.
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				if (properties.Contains("LastTransferConnID"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["LastTransferConnID"];
				}
				else
				{
					return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties["LastTransferConnID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the location.
		/// </summary>
		public override System.String Location
		{
			get
			{
				if (properties.Contains("Location"))
				{
                    return (System.String) properties["Location"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["Location"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the type of information returned in the Location structure.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.LocationInfoType LocationInfoType
		{
			get
			{
				if (properties.Contains("LocationInfoType"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType) properties["LocationInfoType"];
				}
				else
				{
					return (LocationInfoType) NullValues.GetDefault(typeof(LocationInfoType));
				}
			}
			set
			{
				properties["LocationInfoType"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the type of the MakeCall request.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.MakeCallType MakeCallType
		{
			get
			{
				if (properties.Contains("MakeCallType"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.MakeCallType) properties["MakeCallType"];
				}
				else
				{
					return (MakeCallType) NullValues.GetDefault(typeof(MakeCallType));
				}
			}
			set
			{
				properties["MakeCallType"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the type of the Call Monitoring indication.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if (properties.Contains("MonitorNextCallType"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType) properties["MonitorNextCallType"];
				}
				else
				{
					return (MonitorNextCallType) NullValues.GetDefault(typeof(MonitorNextCallType));
				}
			}
			set
			{
				properties["MonitorNextCallType"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the unique ID assigned by the Network T-Server to the call.
		/// </summary>
		public override System.Int64 NetworkCallID
		{
			get
			{
				if (properties.Contains("NetworkCallID"))
				{
                    // NetworkCallID is Int64, unlike the Int32 id attributes. A boxed Int32 stored
                    // under this key would fail to unbox.
                    return (System.Int64) properties["NetworkCallID"];
				}
				else
				{
					return (System.Int64) NullValues.GetDefault(typeof(System.Int64));
				}
			}
			set
			{
				properties["NetworkCallID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the call.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.NetworkCallState NetworkCallState
		{
			get
			{
				if (properties.Contains("NetworkCallState"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState) properties["NetworkCallState"];
				}
				else
				{
					return (NetworkCallState) NullValues.GetDefault(typeof(NetworkCallState));
				}
			}
			set
			{
				properties["NetworkCallState"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the phone number dialed in the INVITE message to reach the call's current party (applicable only for calls on internal SIP Servers that belong to the same RS).
		/// A bridge SIP Server uses the NetworkDestDN attribute in an event to indicate the phone number that the SIP Server dialed to reach the call's current party.
		/// </summary>
		public override System.String NetworkDestDN
		{
			get
			{
				if (properties.Contains("NetworkDestDN"))
				{
                    return (System.String) properties["NetworkDestDN"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["NetworkDestDN"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the state of the call's current party (applicable only for calls on internal SIP Servers that belong to the same RS).
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.NetworkDestState NetworkDestState
		{
			get
			{
				if (properties.Contains("NetworkDestState"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState) properties["NetworkDestState"];
				}
				else
				{
					return (NetworkDestState) NullValues.GetDefault(typeof(NetworkDestState));
				}
			}
			set
			{
				properties["NetworkDestState"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the unique ID assigned by the Network T-Server to the next network node on the call's route.
		/// </summary>
		public override System.Int32 NetworkNodeID
		{
			get
			{
				if (properties.Contains("NetworkNodeID"))
				{
                    return (System.Int32) properties["NetworkNodeID"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["NetworkNodeID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the phone number dialed in the INVITE message to reach the call's current party (applicable only for calls on external SIP Servers or calls that are not on any SIP Server).
		/// A SIP Server uses the NetworkOrigDN attribute in an event to indicate the phone number dialed outside the current SIP Server.
		/// </summary>
		public override System.String NetworkOrigDN
		{
			get
			{
				if (properties.Contains("NetworkOrigDN"))
				{
                    return (System.String) properties["NetworkOrigDN"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["NetworkOrigDN"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the call's current party status (applicable only for calls on internal SIP Servers that belong to the same RS).
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if (properties.Contains("NetworkPartyRole"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole) properties["NetworkPartyRole"];
				}
				else
				{
					return (NetworkPartyRole) NullValues.GetDefault(typeof(NetworkPartyRole));
				}
			}
			set
			{
				properties["NetworkPartyRole"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the DN of the other parties involved in the call.
		/// </summary>
		public override System.String OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
				{
                    return (System.String) properties["OtherDN"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["OtherDN"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the role of the DN reported by the 'OtherDN' attribute.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.DNRole OtherDNRole
		{
			get
			{
				if (properties.Contains("OtherDNRole"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.DNRole) properties["OtherDNRole"];
				}
				else
				{
					return (DNRole) NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				properties["OtherDNRole"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the queue of the first assisting party involved with the call.
		/// </summary>
		public override System.String OtherQueue
		{
			get
			{
				if (properties.Contains("OtherQueue"))
				{
                    return (System.String) properties["OtherQueue"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["OtherQueue"] = value;
			}
		}
		/// <summary>
		/// Gets or sets  the external trunk used by the first assisting party involved with the call.
		/// Possible values:0–32767.
		/// </summary>
		public override System.Int32 OtherTrunk
		{
			get
			{
				if (properties.Contains("OtherTrunk"))
				{
                    return (System.Int32) properties["OtherTrunk"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["OtherTrunk"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the Route Point, if applicable, through which the call arrived at its destination DN.
		/// </summary>
		public override System.String Place
		{
			get
			{
				if (properties.Contains("Place"))
				{
                    return (System.String) properties["Place"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["Place"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the connection ID assigned to the connection on the pre-switchover call appearance – if the call involved (for example) a two-step transfer that was completed by recalling the other consulting call, which had remained on hold.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId PreviousConnID
		{
			get
			{
				// This follows the same lazy decode as ConnID. A stored value always wins over the
				// parser's copy.
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				if (properties.Contains("PreviousConnID"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["PreviousConnID"];
				}
				else
				{
					return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties["PreviousConnID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets a link to a specific T-Server event that is provided for the correct game translation to another format.
		/// </summary>
		public override System.Int32 PrivateMsgID
		{
			get
			{
				if (properties.Contains("PrivateMsgID"))
				{
                    return (System.Int32) properties["PrivateMsgID"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["PrivateMsgID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets a list of error details attached to EventError
		/// and/or a list of reasons for why the call ceased.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
				// This follows the same lazy decode as Extensions: it is decoded once, on first
				// read.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
				{
                    return (KeyValueCollection) properties["Reasons"];
				}
				else
				{
					return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				properties["Reasons"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the DN number of the other (remote) party (if available).
		/// </summary>
		public override System.String RemoteDN
		{
			get
			{
				if (properties.Contains("RemoteDN"))
				{
                    return (System.String) properties["RemoteDN"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["RemoteDN"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the unique reference ID included in a request
		/// from a client application to identify the request and corresponding event.
		/// </summary>
		public override System.Int32 ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
				{
                    return (System.Int32) properties["ReferenceID"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the parameter is used in a request from a client to Network T-Server
		/// to register additional control. The parameter identifies the client.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ServerRole RegistrationCode
		{
			get
			{
				if (properties.Contains("RegistrationCode"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.ServerRole) properties["RegistrationCode"];
				}
				else
				{
					return (ServerRole) NullValues.GetDefault(typeof(ServerRole));
				}
			}
			set
			{
				properties["RegistrationCode"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the routing behavior encountered on the last route.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.RouteType RouteType
		{
			get
			{
				if (properties.Contains("RouteType"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.RouteType) properties["RouteType"];
				}
				else
				{
					return (RouteType) NullValues.GetDefault(typeof(RouteType));
				}
			}
			set
			{
				properties["RouteType"] = value;
			}
		}
		/// <summary>
		/// Gets or sets an indication of the type of client.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ServerRole ServerRole
		{
			get
			{
				if (properties.Contains("ServerRole"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.ServerRole) properties["ServerRole"];
				}
				else
				{
					return (ServerRole) NullValues.GetDefault(typeof(ServerRole));
				}
			}
			set
			{
				properties["ServerRole"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the incremental version of the server that generated the message.
		/// This revision is independent of the overall product release version as recorded in Configuration Server,
		/// although the two do normally coincide. The version number is a string of digits of the form a.b.c.d,
		/// where a, b, c, and d are integers.
		/// </summary>
		public override System.String ServerVersion
		{
			get
			{
				if (properties.Contains("ServerVersion"))
				{
                    return (System.String) properties["ServerVersion"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ServerVersion"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the results of the call's destination selection for T-Lib clients implementing XSIP(Extended SIP) capabilities.
		/// </summary>
		public override System.String ServerXCapabilities
		{
			get
			{
				if (properties.Contains("ServerXCapabilities"))
				{
                    return (System.String) properties["ServerXCapabilities"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ServerXCapabilities"] = value;
			}
		}
		/// <summary>
		/// Gets or sets an identifier of the current session between the SPA-client
		/// application and a T-Server or HA Proxy.
		/// </summary>
		public override System.Int32 SessionID
		{
			get
			{
				if (properties.Contains("SessionID"))
				{
                    return (System.Int32) properties["SessionID"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["SessionID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the DN of an external party to the call, for example,
		/// a person outside the enterprise, at an unmonitored DN.
		/// </summary>
		public override System.String ThirdPartyDN
		{
			get
			{
				if (properties.Contains("ThirdPartyDN"))
				{
                    return (System.String) properties["ThirdPartyDN"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ThirdPartyDN"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the role of the DN reported by the 'ThirdPartyDN' attribute.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.DNRole ThirdPartyDNRole
		{
			get
			{
				if (properties.Contains("ThirdPartyDNRole"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.DNRole) properties["ThirdPartyDNRole"];
				}
				else
				{
					return (DNRole) NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				properties["ThirdPartyDNRole"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the queue of the first interactor involved with the call.
		/// </summary>
		public override System.String ThirdPartyQueue
		{
			get
			{
				if (properties.Contains("ThirdPartyQueue"))
				{
                    return (System.String) properties["ThirdPartyQueue"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ThirdPartyQueue"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the external trunk used by the first interactor involved with the call.
		/// Possible values: 0-32767.
		/// </summary>
		public override System.Int32 ThirdPartyTrunk
		{
			get
			{
				if (properties.Contains("ThirdPartyTrunk"))
				{
                    return (System.Int32) properties["ThirdPartyTrunk"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["ThirdPartyTrunk"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the specified number on which the operation occurred
		/// or the DN for which the new status is applicable.
		/// 
		/// For some events, this key can contain '*' for a wildcard.
		/// </summary>
		public override System.String ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
				{
                    return (System.String) properties["ThisDN"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ThisDN"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the role of the DN reported by the 'ThisDN' attribute.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.DNRole ThisDNRole
		{
			get
			{
				if (properties.Contains("ThisDNRole"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.DNRole) properties["ThisDNRole"];
				}
				else
				{
					return (DNRole) NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				properties["ThisDNRole"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the queue through which the call arrived at its destination DN.
		/// </summary>
		public override System.String ThisQueue
		{
			get
			{
				if (properties.Contains("ThisQueue"))
				{
                    return (System.String) properties["ThisQueue"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ThisQueue"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the external trunk used by the call.
		/// Possible values: 0-32767.
		/// </summary>
		public override System.Int32 ThisTrunk
		{
			get
			{
				if (properties.Contains("ThisTrunk"))
				{
                    return (System.Int32) properties["ThisTrunk"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["ThisTrunk"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the limitation applied to the request message in seconds.
		/// </summary>
		public override System.Int32 Timeout
		{
			get
			{
				if (properties.Contains("Timeout"))
				{
                    return (System.Int32) properties["Timeout"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["Timeout"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the ConnID that is either (1) the ConnID of the call resulting
		/// from the transfer/conference, when it is different than the connection that went away or
		/// (2) the ConnID of the call that stayed alive (when ConnID of the other call
		/// connection is different) in the case of a single-step transfer
		/// (for example, if a call coming into a consulting group is placed into conference
		/// instead of answering, the ConnID of the original call's connection appears in this attribute
		/// when a conference event is generated).
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId TransferConnID
		{
			get
			{
				// This follows the same lazy decode as ConnID. A stored value always wins over the
				// parser's copy.
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					lazyParser.Parse("TransferConnID");
				}
				if (properties.Contains("TransferConnID"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["TransferConnID"];
				}
				else
				{
					return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties["TransferConnID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the unique ID that is provided by Network T-Server from which the call was transferred/redirected.
		/// </summary>
		public override System.Int32 TransferredNetworkCallID
		{
			get
			{
				if (properties.Contains("TransferredNetworkCallID"))
				{
                    // TransferredNetworkCallID is Int32 although NetworkCallID is Int64, so the
                    // two cannot be copied between each other as boxed values.
                    return (System.Int32) properties["TransferredNetworkCallID"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["TransferredNetworkCallID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets  the unique ID that is provided by Network T-Server from the node where the call was transferred/redirected.
		/// </summary>
		public override System.Int32 TransferredNetworkNodeID
		{
			get
			{
				if (properties.Contains("TransferredNetworkNodeID"))
				{
                    return (System.Int32) properties["TransferredNetworkNodeID"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["TransferredNetworkNodeID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets correct treatment or handling indicated as
		/// appropriate for the call, as directed by the initiating client.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{
			get
			{
				// This follows the same lazy decode as Extensions: it is decoded once, on first
				// read.
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				if (properties.Contains("TreatmentParameters"))
				{
                    return (KeyValueCollection) properties["TreatmentParameters"];
				}
				else
				{
					return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				properties["TreatmentParameters"] = value;
			}
		}
		/// <summary>
		/// Gets or sets an indication of the treatment or handling for the call.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.TreatmentType TreatmentType
		{
			get
			{
				if (properties.Contains("TreatmentType"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.TreatmentType) properties["TreatmentType"];
				}
				else
				{
					return (TreatmentType) NullValues.GetDefault(typeof(TreatmentType));
				}
			}
			set
			{
				properties["TreatmentType"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the user data attached to the call.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				// UserData is decoded lazily like the other key-value collections. A collection
				// assigned through the setter is returned as stored.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
				{
                    return (KeyValueCollection) properties["UserData"];
				}
				else
				{
					return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				properties["UserData"] = value;
			}
		}
		/// <summary>
		/// Gets or sets a specific user event or phone function type.
		/// </summary>
		public override System.Int32 UserEvent
		{
			get
			{
				if (properties.Contains("UserEvent"))
				{
                    return (System.Int32) properties["UserEvent"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["UserEvent"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the internal ID of a session, provided 
		/// if there is at least one call present.
		/// </summary>
		public override System.Int32 XReferenceID
		{
			get
			{
				if (properties.Contains("XReferenceID"))
				{
                    return (System.Int32) properties["XReferenceID"];
				}
				else
				{
					return (System.Int32) NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["XReferenceID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the unique ID of the call assigned by the endpoint through which this party (interaction) arrived.
		/// </summary>
		public override System.String CallUuid
		{
			get
			{
				if (properties.Contains("CallUuid"))
				{
                    return (System.String) properties["CallUuid"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["CallUuid"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the unique ID assigned to the new call that resulted from the operation.
		/// </summary>
		public override System.String NewCallUuid
		{
			get
			{
				if (properties.Contains("NewCallUuid"))
				{
                    return (System.String) properties["NewCallUuid"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["NewCallUuid"] = value;
			}
		}
		/// <summary>
		/// Get or sets the unique ID of the call that existed before the operation, which could have resulted in the assignment of a different UUID to the party (interaction).
		/// </summary>
		public override System.String OriginalCallUuid
		{
			get
			{
				if (properties.Contains("OriginalCallUuid"))
				{
                    return (System.String) properties["OriginalCallUuid"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["OriginalCallUuid"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the unique ID of the interaction that this party (interaction) is working on.
		/// </summary>
		public override System.String PartyUuid
		{
			get
			{
				if (properties.Contains("PartyUuid"))
				{
                    return (System.String) properties["PartyUuid"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["PartyUuid"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the unique ID of the call assigned by the endpoint through which this party (interaction) arrived before the last operation that resulted in the assignment of a different UUID.
		/// </summary>
		public override System.String RefCallUuid
		{
			get
			{
				if (properties.Contains("RefCallUuid"))
				{
                    return (System.String) properties["RefCallUuid"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["RefCallUuid"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the level of the guaranteed delivery of event.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.Reliability Reliability
		{
			get
			{
				if (properties.Contains("Reliability"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.Reliability) properties["Reliability"];
				}
				else
				{
					return (Reliability) NullValues.GetDefault(typeof(Reliability));
				}
			}
			set
			{
				properties["Reliability"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the time the event server was started in case the message has been generated by the server.
		/// The time is set in GMT time.
		/// </summary>
		public override System.Int64 ServerStartTime
		{
			get
			{
				if (properties.Contains("ServerStartTime"))
				{
                    // This value is stored as Int64 and must be set with a long. A boxed int under
                    // this key fails to unbox.
                    return (System.Int64) properties["ServerStartTime"];
				}
				else
				{
					return (System.Int64) NullValues.GetDefault(typeof(System.Int64));
				}
			}
			set
			{
				properties["ServerStartTime"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the the serial number sequentially generated per each event from the given event server.
		/// </summary>
		public override System.Int64 EventSequenceNumber
		{
			get
			{
				if (properties.Contains("EventSequenceNumber"))
				{
                    // This value is stored as Int64, like ServerStartTime.
                    return (System.Int64) properties["EventSequenceNumber"];
				}
				else
				{
					return (System.Int64) NullValues.GetDefault(typeof(System.Int64));
				}
			}
			set
			{
				properties["EventSequenceNumber"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the media type of the contact.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.MediaType MediaType
		{
			get
			{
				if (properties.Contains("MediaType"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.MediaType) properties["MediaType"];
				}
				else
				{
					return (MediaType) NullValues.GetDefault(typeof(MediaType));
				}
			}
			set
			{
				properties["MediaType"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the local call type.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallType LocalCallType
		{
			get
			{
				if (properties.Contains("LocalCallType"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.CallType) properties["LocalCallType"];
				}
				else
				{
					return (CallType) NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				properties["LocalCallType"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the propagated call type.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallType PropagatedCallType
		{
			get
			{
				if (properties.Contains("PropagatedCallType"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.CallType) properties["PropagatedCallType"];
				}
				else
				{
					return (CallType) NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				properties["PropagatedCallType"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the identifier of the current TLib subscription.
		/// An empty value corresponds to the main subscription.
		/// When using TMultiSiteAgent, this value must be equal to the ID of the multi-site agent subscription or empty (in which case the main subscription is applicable).
		/// Because the current version does not support multiple simultaneous serial TMultiSiteAgent subscriptions within the same CTI link (for example, when two subscriptions are held in parallel),
		/// Framework components use the empty value to support a logical multi-site subscription that is used to register one or multiple DNs by the same TServer.
		/// </summary>
		public override System.String SubscriptionID
		{
			get
			{
				if (properties.Contains("SubscriptionID"))
				{
                    return (System.String) properties["SubscriptionID"];
				}
				else
				{
					return (System.String) NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["SubscriptionID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets Attributes describing a call.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo CallHistory
		{
			get
			{
				if (properties.Contains("CallHistory"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo) properties["CallHistory"];
				}
				else
				{
					return (CallHistoryInfo) NullValues.GetDefault(typeof(CallHistoryInfo));
				}
			}
			set
			{
				properties["CallHistory"] = value;
			}
		}
		/// <summary>
		/// Gets or sets Time when event has been generated.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.TimeStamp Time
		{
			get
			{
				if (properties.Contains("Time"))
				{
                    return (Torravan.Platform.Voice.Protocols.TServer.TimeStamp) properties["Time"];
				}
				else
				{
					return (TimeStamp) NullValues.GetDefault(typeof(TimeStamp));
				}
			}
			set
			{
				properties["Time"] = value;
			}
		}

		/// <summary>
		/// This exposes the live dictionary, not a copy. Entries written here skip the type casts
		/// in the indexer and the setters.
		/// </summary>
		public IDictionary Properties { get { return properties; } }

		/// <summary>
		/// This returns the shared static table. Changes made through it affect every instance of
		/// this message type.
		/// </summary>
		public IDictionary AttrsInfo { get { return attrsInfo; } }

		Endpoint IEndpointSupport.Endpoint
		{
			// Reads go through the base Endpoint, while writes set the end_point field directly.
			get { return Endpoint; }
			set { end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		/// <summary>
		/// This field is never assigned in this class, so CustomPackagers returns whatever the
		/// field holds.
		/// </summary>
		private IList packagers;

		public IList CustomPackagers { get { return packagers; } }

		/// <summary>
		/// Null means no reference has been set. The key check keeps an unset ReferenceID from
		/// being reported as the default 0.
		/// </summary>
		public object RetrieveReference()
		{
			// The property getter is used only after the key check, so the value returned is the
			// one actually stored.
			return properties.Contains("ReferenceID")
				? ReferenceID
				: (object) null;
		}

		/// <summary>
		/// A null reference leaves ReferenceID unchanged. Any other value must be a boxed int, or
		/// the cast throws.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null) return;
			ReferenceID = (int) reference;
		}

        #region Indexer Override

		/// <summary>
        /// Gets or sets a message attribute by specifying its name.
        /// </summary>
        public override Object this[String name]
        {
            // Reads return the stored value first. Only when the name is absent is the lazy parser
            // asked to decode it, so a value set earlier is never replaced by the raw copy. A name
            // that is neither stored nor known to the parser reads back as null.
            get
            {
                if (properties.Contains(name))
                {
                    return properties[name]; 
                }
                else
                {
                    if (lazyParser.HasAttribute(name))
                    {
                        lazyParser.Parse(name);
                    }
                    // After Parse the value is looked up again, because decoding writes into the
                    // same properties dictionary this indexer reads from.
                    return properties[name];
                }
            }
            // Writes go through a chain of exact, case-sensitive name checks. Each check casts the
            // value to the attribute's declared type, so a value of the wrong type throws
            // InvalidCastException instead of being stored. Names not listed here, including
            // CallHistory and Time, fall through with nothing stored.
            set
            {
                // String.Compare with no options is culture-sensitive. A return value of 0 means
                // the name matched, and each branch returns as soon as it stores the value.
                if (String.Compare(name, "AccessNumber") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "AddressInfoStatus") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "AddressInfoType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType) value;
                    return;
                }
                if (String.Compare(name, "AddressType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AddressType) value;
                    return;
                }
                if (String.Compare(name, "AgentID") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "AgentWorkMode") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode) value;
                    return;
                }
                if (String.Compare(name, "ANI") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "ApplicationName") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "CallID") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "CallInfoType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallInfoType) value;
                    return;
                }
                if (String.Compare(name, "CallState") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "CallType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType) value;
                    return;
                }
                if (String.Compare(name, "Capabilities") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.EventMask) value;
                    return;
                }
                if (String.Compare(name, "Cause") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.Cause) value;
                    return;
                }
                if (String.Compare(name, "ClientID") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "CollectedDigits") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "ConnID") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
                    return;
                }
                if (String.Compare(name, "CustomerID") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "DNIS") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "ErrorCode") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "ErrorMessage") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "Extensions") == 0)
                {
                    properties[name] = (KeyValueCollection) value;
                    return;
                }
                if (String.Compare(name, "FileHandle") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "FirstTransferConnID") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
                    return;
                }
                if (String.Compare(name, "ForwardMode") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ForwardMode) value;
                    return;
                }
                if (String.Compare(name, "HomeLocation") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "LastCollectedDigit") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "LastTransferConnID") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
                    return;
                }
                if (String.Compare(name, "Location") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "LocationInfoType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType) value;
                    return;
                }
                if (String.Compare(name, "MakeCallType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MakeCallType) value;
                    return;
                }
                if (String.Compare(name, "MonitorNextCallType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType) value;
                    return;
                }
                if (String.Compare(name, "NetworkCallID") == 0)
                {
                    properties[name] = (System.Int64) value;
                    return;
                }
                if (String.Compare(name, "NetworkCallState") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState) value;
                    return;
                }
                if (String.Compare(name, "NetworkDestDN") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "NetworkDestState") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState) value;
                    return;
                }
                if (String.Compare(name, "NetworkNodeID") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "NetworkOrigDN") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "NetworkPartyRole") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole) value;
                    return;
                }
                if (String.Compare(name, "OtherDN") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "OtherDNRole") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole) value;
                    return;
                }
                if (String.Compare(name, "OtherQueue") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "OtherTrunk") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "Place") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "PreviousConnID") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
                    return;
                }
                if (String.Compare(name, "PrivateMsgID") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "Reasons") == 0)
                {
                    properties[name] = (KeyValueCollection) value;
                    return;
                }
                if (String.Compare(name, "RemoteDN") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                // ReferenceID is accepted here even though the full constructor does not set it.
                if (String.Compare(name, "ReferenceID") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "RegistrationCode") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ServerRole) value;
                    return;
                }
                if (String.Compare(name, "RouteType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.RouteType) value;
                    return;
                }
                if (String.Compare(name, "ServerRole") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ServerRole) value;
                    return;
                }
                if (String.Compare(name, "ServerVersion") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "ServerXCapabilities") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "SessionID") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "ThirdPartyDN") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "ThirdPartyDNRole") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole) value;
                    return;
                }
                if (String.Compare(name, "ThirdPartyQueue") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "ThirdPartyTrunk") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "ThisDN") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "ThisDNRole") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole) value;
                    return;
                }
                if (String.Compare(name, "ThisQueue") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "ThisTrunk") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "Timeout") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "TransferConnID") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
                    return;
                }
                if (String.Compare(name, "TransferredNetworkCallID") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "TransferredNetworkNodeID") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "TreatmentParameters") == 0)
                {
                    properties[name] = (KeyValueCollection) value;
                    return;
                }
                if (String.Compare(name, "TreatmentType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.TreatmentType) value;
                    return;
                }
                if (String.Compare(name, "UserData") == 0)
                {
                    properties[name] = (KeyValueCollection) value;
                    return;
                }
                if (String.Compare(name, "UserEvent") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "XReferenceID") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }
                if (String.Compare(name, "CallUuid") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "NewCallUuid") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "OriginalCallUuid") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "PartyUuid") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "RefCallUuid") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
                if (String.Compare(name, "Reliability") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.Reliability) value;
                    return;
                }
                if (String.Compare(name, "ServerStartTime") == 0)
                {
                    properties[name] = (System.Int64) value;
                    return;
                }
                if (String.Compare(name, "EventSequenceNumber") == 0)
                {
                    properties[name] = (System.Int64) value;
                    return;
                }
                if (String.Compare(name, "MediaType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MediaType) value;
                    return;
                }
                if (String.Compare(name, "LocalCallType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType) value;
                    return;
                }
                if (String.Compare(name, "PropagatedCallType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType) value;
                    return;
                }
                if (String.Compare(name, "SubscriptionID") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }
            }
        }

        #endregion

		#region Methods

		/// <summary>
		/// Determines whether the specified message contains attribute.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>
		/// 	<c>true</c> if the specified message contains attribute; otherwise, <c>false</c>.
		/// </returns>
		public override bool Contains(String name)
		{
			// An attribute counts as present if it is already stored or still waiting, undecoded,
			// in the lazy parser. This answers without forcing a decode.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Displays all attributes in the message, optionally hiding sensitive data such as passwords
		/// and optionally truncating long values for security and readability purpose.
		/// </summary>
		/// <param name="hide">True to hide the sensitive data</param>
		/// <param name="truncate">True to truncate long values</param>
		/// <returns>the message representation string</returns>
		public override string ToString(bool hide, bool truncate)
		{
			// Formatting, including hiding sensitive values and truncating long ones, is delegated
			// to ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}
}
