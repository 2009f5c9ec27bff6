using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// Protocol EventPartyDeleted
    /// </summary>
    [Serializable]
    sealed internal class EventPartyDeletedData : EventPartyDeleted, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Static metadata keyed by attribute name, shared by every instance and built once in the
        /// static constructor. Each entry gives the CLR type, the attribute name, an identifier
        /// string and flags. Lookups use the same keys as the properties dictionary, so a key
        /// renamed here must also be renamed in the constructor, the accessors and the indexer, or
        /// metadata and values stop lining up.
        /// </summary>
        static readonly private System.Collections.Hashtable attrsInfo;
        /// <summary>
        /// Created once per instance and never replaced. It decodes encoded attributes on demand
        /// and must be in place before any lazily decoded accessor, Contains or the indexer runs.
        /// For that reason every constructor chains to the parameterless one.
        /// </summary>
        readonly private CodecLazyParser lazyParser;

        /// <summary>
        /// Exposes the decoder so outside code can reach it. Decoded values end up read back from
        /// the properties dictionary of this instance.
        /// </summary>
        public CodecLazyParser LazyParser
        {
            get
            {
                return this.lazyParser;
            }
        }

        System.Collections.IList packagers = null;

        /// <summary>
        /// Turns a numeric enum value into readable text through the TServer description table.
        /// Both the enum type and the value are passed through unchanged.
        /// </summary>
        public  string GetEnumDescription(Type enumType, int val)
        {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Holds every attribute value that has been set or decoded, keyed by attribute name.
        /// HybridDictionary starts as a small list and switches to a hashtable as entries grow. A
        /// missing key reads back as null instead of throwing. Value-type attributes are stored
        /// boxed, so typed getters unbox them with a cast.
        /// </summary>
        readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        /// <summary>
        /// Every other constructor chains here, so the lazy parser is always created before any
        /// property value is stored. The parser is handed this instance so it can add decoded
        /// values to it.
        /// </summary>
        public EventPartyDeletedData()
        {
            this.lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventPartyDeletedData"/> class.
        /// </summary>
        /// <param name="accessNumber">The value of the <see cref="AccessNumber"/> attribute</param>
        /// <param name="addressInfoStatus">The value of the <see cref="AddressInfoStatus"/> attribute</param>
        /// <param name="addressInfoType">The value of the <see cref="AddressInfoType"/> attribute</param>
        /// <param name="addressType">The value of the <see cref="AddressType"/> attribute</param>
        /// <param name="agentID">The value of the <see cref="AgentID"/> attribute</param>
        /// <param name="agentWorkMode">The value of the <see cref="AgentWorkMode"/> attribute</param>
        /// <param name="aNI">The value of the <see cref="ANI"/> attribute</param>
        /// <param name="applicationName">The value of the <see cref="ApplicationName"/> attribute</param>
        /// <param name="callID">The value of the <see cref="CallID"/> attribute</param>
        /// <param name="callInfoType">The value of the <see cref="CallInfoType"/> attribute</param>
        /// <param name="callState">The value of the <see cref="CallState"/> attribute</param>
        /// <param name="callType">The value of the <see cref="CallType"/> attribute</param>
        /// <param name="capabilities">The value of the <see cref="Capabilities"/> attribute</param>
        /// <param name="cause">The value of the <see cref="Cause"/> attribute</param>
        /// <param name="clientID">The value of the <see cref="ClientID"/> attribute</param>
        /// <param name="collectedDigits">The value of the <see cref="CollectedDigits"/> attribute</param>
        /// <param name="connID">The value of the <see cref="ConnID"/> attribute</param>
        /// <param name="customerID">The value of the <see cref="CustomerID"/> attribute</param>
        /// <param name="dNIS">The value of the <see cref="DNIS"/> attribute</param>
        /// <param name="errorCode">The value of the <see cref="ErrorCode"/> attribute</param>
        /// <param name="errorMessage">The value of the <see cref="ErrorMessage"/> attribute</param>
        /// <param name="extensions">The value of the <see cref="Extensions"/> attribute</param>
        /// <param name="fileHandle">The value of the <see cref="FileHandle"/> attribute</param>
        /// <param name="firstTransferConnID">The value of the <see cref="FirstTransferConnID"/> attribute</param>
        /// <param name="forwardMode">The value of the <see cref="ForwardMode"/> attribute</param>
        /// <param name="homeLocation">The value of the <see cref="HomeLocation"/> attribute</param>
        /// <param name="lastCollectedDigit">The value of the <see cref="LastCollectedDigit"/> attribute</param>
        /// <param name="lastTransferConnID">The value of the <see cref="LastTransferConnID"/> attribute</param>
        /// <param name="location">The value of the <see cref="Location"/> attribute</param>
        /// <param name="locationInfoType">The value of the <see cref="LocationInfoType"/> attribute</param>
        /// <param name="makeCallType">The value of the <see cref="MakeCallType"/> attribute</param>
        /// <param name="monitorNextCallType">The value of the <see cref="MonitorNextCallType"/> attribute</param>
        /// <param name="networkCallID">The value of the <see cref="NetworkCallID"/> attribute</param>
        /// <param name="networkCallState">The value of the <see cref="NetworkCallState"/> attribute</param>
        /// <param name="networkDestDN">The value of the <see cref="NetworkDestDN"/> attribute</param>
        /// <param name="networkDestState">The value of the <see cref="NetworkDestState"/> attribute</param>
        /// <param name="networkNodeID">The value of the <see cref="NetworkNodeID"/> attribute</param>
        /// <param name="networkOrigDN">The value of the <see cref="NetworkOrigDN"/> attribute</param>
        /// <param name="networkPartyRole">The value of the <see cref="NetworkPartyRole"/> attribute</param>
        /// <param name="otherDN">The value of the <see cref="OtherDN"/> attribute</param>
        /// <param name="otherDNRole">The value of the <see cref="OtherDNRole"/> attribute</param>
        /// <param name="otherQueue">The value of the <see cref="OtherQueue"/> attribute</param>
        /// <param name="otherTrunk">The value of the <see cref="OtherTrunk"/> attribute</param>
        /// <param name="place">The value of the <see cref="Place"/> attribute</param>
        /// <param name="previousConnID">The value of the <see cref="PreviousConnID"/> attribute</param>
        /// <param name="privateMsgID">The value of the <see cref="PrivateMsgID"/> attribute</param>
        /// <param name="reasons">The value of the <see cref="Reasons"/> attribute</param>
        /// <param name="remoteDN">The value of the <see cref="RemoteDN"/> attribute</param>
        /// <param name="registrationCode">The value of the <see cref="RegistrationCode"/> attribute</param>
        /// <param name="routeType">The value of the <see cref="RouteType"/> attribute</param>
        /// <param name="serverRole">The value of the <see cref="ServerRole"/> attribute</param>
        /// <param name="serverVersion">The value of the <see cref="ServerVersion"/> attribute</param>
        /// <param name="serverXCapabilities">The value of the <see cref="ServerXCapabilities"/> attribute</param>
        /// <param name="sessionID">The value of the <see cref="SessionID"/> attribute</param>
        /// <param name="thirdPartyDN">The value of the <see cref="ThirdPartyDN"/> attribute</param>
        /// <param name="thirdPartyDNRole">The value of the <see cref="ThirdPartyDNRole"/> attribute</param>
        /// <param name="thirdPartyQueue">The value of the <see cref="ThirdPartyQueue"/> attribute</param>
        /// <param name="thirdPartyTrunk">The value of the <see cref="ThirdPartyTrunk"/> attribute</param>
        /// <param name="thisDN">The value of the <see cref="ThisDN"/> attribute</param>
        /// <param name="thisDNRole">The value of the <see cref="ThisDNRole"/> attribute</param>
        /// <param name="thisQueue">The value of the <see cref="ThisQueue"/> attribute</param>
        /// <param name="thisTrunk">The value of the <see cref="ThisTrunk"/> attribute</param>
        /// <param name="timeout">The value of the <see cref="Timeout"/> attribute</param>
        /// <param name="transferConnID">The value of the <see cref="TransferConnID"/> attribute</param>
        /// <param name="transferredNetworkCallID">The value of the <see cref="TransferredNetworkCallID"/> attribute</param>
        /// <param name="transferredNetworkNodeID">The value of the <see cref="TransferredNetworkNodeID"/> attribute</param>
        /// <param name="treatmentParameters">The value of the <see cref="TreatmentParameters"/> attribute</param>
        /// <param name="treatmentType">The value of the <see cref="TreatmentType"/> attribute</param>
        /// <param name="userData">The value of the <see cref="UserData"/> attribute</param>
        /// <param name="userEvent">The value of the <see cref="UserEvent"/> attribute</param>
        /// <param name="xReferenceID">The value of the <see cref="XReferenceID"/> attribute</param>
        /// <param name="callUuid">The value of the <see cref="CallUuid"/> attribute</param>
        /// <param name="newCallUuid">The value of the <see cref="NewCallUuid"/> attribute</param>
        /// <param name="originalCallUuid">The value of the <see cref="OriginalCallUuid"/> attribute</param>
        /// <param name="partyUuid">The value of the <see cref="PartyUuid"/> attribute</param>
        /// <param name="refCallUuid">The value of the <see cref="RefCallUuid"/> attribute</param>
        /// <param name="reliability">The value of the <see cref="Reliability"/> attribute</param>
        /// <param name="serverStartTime">The value of the <see cref="ServerStartTime"/> attribute</param>
        /// <param name="eventSequenceNumber">The value of the <see cref="EventSequenceNumber"/> attribute</param>
        /// <param name="mediaType">The value of the <see cref="MediaType"/> attribute</param>
        /// <param name="localCallType">The value of the <see cref="LocalCallType"/> attribute</param>
        /// <param name="propagatedCallType">The value of the <see cref="PropagatedCallType"/> attribute</param>
        /// <param name="subscriptionID">The value of the <see cref="SubscriptionID"/> attribute</param>
        /// <param name="callHistory">The value of the <see cref="CallHistory"/> attribute</param>
        /// <param name="time">The value of the <see cref="Time"/> attribute</param>
        public EventPartyDeletedData(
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
        ) : this()
        {
            // The full constructor stores every key, even when a value is null or zero. After it
            // runs, properties.Contains is true for each listed attribute. Typed getters then
            // return the stored value rather than the NullValues default, and lazy decoding never
            // runs for these keys because they are already present.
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
            // Stored directly, so the ConnID getter will not call the lazy parser for this key
            // even if encoded data exists.
            properties["ConnID"] = connID;
            properties["CustomerID"] = customerID;
            properties["DNIS"] = dNIS;
            properties["ErrorCode"] = errorCode;
            properties["ErrorMessage"] = errorMessage;
            // Null is kept as a real entry. The Extensions getter then returns null from the
            // dictionary instead of asking NullValues for a default.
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
            // Like the other KeyValueCollection attributes, the reference passed in is what gets
            // stored. Later changes to that collection by the caller show through this event.
            properties["Reasons"] = reasons;
            properties["RemoteDN"] = remoteDN;
            // RegistrationCode uses the ServerRole type, matching its metadata entry and its
            // getter cast.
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
            // A null userData is kept as an entry, so the UserData getter skips decoding and
            // returns null.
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
            // CallHistory and Time are stored like the others, even though their metadata uses the
            // shorter AttributeInfo form.
            properties["CallHistory"] = callHistory;
            // Time is the last value stored. The two-argument constructor further down sets only
            // this key.
            properties["Time"] = time;
        }

        /// <summary>
        /// Runs once per type before first use, so the table is complete before any instance reads
        /// AttrsInfo. Entries use the same string keys as the properties dictionary.
        /// </summary>
        static EventPartyDeletedData()
        {
            // A plain Hashtable. Reads from many threads are fine once it is filled, which happens
            // here during type initialisation.
            attrsInfo = new System.Collections.Hashtable();

            // Every entry from here through SubscriptionID uses the seven-argument form with the
            // same flag pattern: false, false, true, false. Only the type, name and identifier
            // change per entry.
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
            // Capabilities is registered with an EventMaskCodec-typed info, and its getter decodes
            // through the lazy parser. Entries built with CodecAttributeInfo line up with the
            // accessors that call lazyParser.Parse.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
            attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
            attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
            // ConnectionId attributes (ConnID, FirstTransferConnID, LastTransferConnID,
            // PreviousConnID, TransferConnID) all use ConnectionIdCodec, and each of their getters
            // decodes lazily.
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
            attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
            // KeyValueCollection attributes (Extensions, Reasons, TreatmentParameters, UserData)
            // use KeyValueCodec, and their getters decode lazily.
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
            // NetworkCallID is registered as long, while TransferredNetworkCallID further down is
            // int. The getter casts and the indexer casts follow the same split, so a value of the
            // wrong width fails to unbox.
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
            // ReferenceID has metadata and an accessor but no constructor parameter. It is set
            // only through the property, the indexer, the Properties dictionary or
            // UpdateReference.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            // RegistrationCode is typed as ServerRole, the same type as the ServerRole entry two
            // lines below.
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
            // ServerStartTime and EventSequenceNumber are long. Boxed int values assigned through
            // Properties would fail the (long) unbox in their getters.
            attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
            attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
            attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
            attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
            attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
            attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
            // CallHistory and Time use the five-argument form with an empty identifier string and
            // different flags from the wire attributes above. Their name strings have no
            // "Attribute" prefix.
            attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
            attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
        }

        /// <summary>
        /// Sets only Time. All other attributes stay absent, so their getters either decode them
        /// lazily or return NullValues defaults.
        /// </summary>
        public EventPartyDeletedData(TimeStamp time) : this()
        {
            properties["Time"] = time;
        }

        /// <summary>
        /// Gets the value of the <see cref="AccessNumber"/> attribute.
        /// </summary>
        /// <value>The AccessNumber attribute.</value>
        public override string AccessNumber
        {
            // Plain attributes never touch the lazy parser. If the key is absent, the default from
            // NullValues is returned and nothing is stored.
            get
            {
                // Contains is checked first because a missing key would read as null, and the
                // default must come from NullValues instead.
                if (properties.Contains("AccessNumber"))
                    return (string)properties["AccessNumber"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                // Assigning null stores a null entry. The key then counts as present, and the
                // getter returns null rather than the default.
                properties["AccessNumber"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="AddressInfoStatus"/> attribute.
        /// </summary>
        /// <value>The AddressInfoStatus attribute.</value>
        public override int AddressInfoStatus
        {
            get
            {
                // The stored object must be a boxed int. Any other boxed type, or null, makes the
                // unboxing cast throw.
                if (properties.Contains("AddressInfoStatus"))
                    return (int)properties["AddressInfoStatus"];
                // Returns the NullValues default for int when the attribute was never set. Absent
                // and explicitly set values can therefore look alike to callers.
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["AddressInfoStatus"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="AddressInfoType"/> attribute.
        /// </summary>
        /// <value>The AddressInfoType attribute.</value>
        public override AddressInfoType AddressInfoType
        {
            get
            {
                // Enum-typed attributes are unboxed straight from the stored object. The stored
                // object has to be that enum or its underlying integer type for the cast to
                // succeed.
                if (properties.Contains("AddressInfoType"))
                    return (AddressInfoType)properties["AddressInfoType"];
                return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
            }
            set
            {
                properties["AddressInfoType"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="AddressType"/> attribute.
        /// </summary>
        /// <value>The AddressType attribute.</value>
        public override AddressType AddressType
        {
            get
            {
                if (properties.Contains("AddressType"))
                    return (AddressType)properties["AddressType"];
                return (AddressType)NullValues.GetDefault(typeof(AddressType));
            }
            set
            {
                properties["AddressType"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="AgentID"/> attribute.
        /// </summary>
        /// <value>The AgentID attribute.</value>
        public override string AgentID
        {
            get
            {
                if (properties.Contains("AgentID"))
                    return (string)properties["AgentID"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["AgentID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="AgentWorkMode"/> attribute.
        /// </summary>
        /// <value>The AgentWorkMode attribute.</value>
        public override AgentWorkMode AgentWorkMode
        {
            get
            {
                if (properties.Contains("AgentWorkMode"))
                    return (AgentWorkMode)properties["AgentWorkMode"];
                return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
            }
            set
            {
                properties["AgentWorkMode"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ANI"/> attribute.
        /// </summary>
        /// <value>The ANI attribute.</value>
        public override string ANI
        {
            get
            {
                if (properties.Contains("ANI"))
                    return (string)properties["ANI"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ANI"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ApplicationName"/> attribute.
        /// </summary>
        /// <value>The ApplicationName attribute.</value>
        public override string ApplicationName
        {
            get
            {
                if (properties.Contains("ApplicationName"))
                    return (string)properties["ApplicationName"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ApplicationName"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="CallID"/> attribute.
        /// </summary>
        /// <value>The CallID attribute.</value>
        public override int CallID
        {
            get
            {
                // Unboxing requires an exact int. A stored long or short throws
                // InvalidCastException even when the number fits.
                if (properties.Contains("CallID"))
                    return (int)properties["CallID"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["CallID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="CallInfoType"/> attribute.
        /// </summary>
        /// <value>The CallInfoType attribute.</value>
        public override CallInfoType CallInfoType
        {
            get
            {
                if (properties.Contains("CallInfoType"))
                    return (CallInfoType)properties["CallInfoType"];
                return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
            }
            set
            {
                properties["CallInfoType"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="CallState"/> attribute.
        /// </summary>
        /// <value>The CallState attribute.</value>
        public override int CallState
        {
            get
            {
                if (properties.Contains("CallState"))
                    return (int)properties["CallState"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["CallState"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="CallType"/> attribute.
        /// </summary>
        /// <value>The CallType attribute.</value>
        public override CallType CallType
        {
            get
            {
                if (properties.Contains("CallType"))
                    return (CallType)properties["CallType"];
                return (CallType)NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["CallType"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="Capabilities"/> attribute.
        /// </summary>
        /// <value>The Capabilities attribute.</value>
        public override EventMask Capabilities
        {
            // Lazily decoded attribute: encoded data is decoded into properties only on first
            // read.
            get
            {
                // Parse runs only when the parser still has encoded data for this name and no
                // value has been stored yet. A value set through the setter or a constructor
                // therefore always wins over the encoded one, and a second read does not decode
                // again.
                if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
                    lazyParser.Parse("Capabilities");

                // Read back from properties after Parse. If decoding stored nothing under this
                // key, the NullValues default is returned instead.
                if (properties.Contains("Capabilities"))
                    return (EventMask)properties["Capabilities"];
                return (EventMask)NullValues.GetDefault(typeof(EventMask));
            }
            set
            {
                // Setting the value puts it in properties, so later reads skip the lazy parser for
                // this key altogether.
                properties["Capabilities"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="Cause"/> attribute.
        /// </summary>
        /// <value>The Cause attribute.</value>
        public override Cause Cause
        {
            get
            {
                if (properties.Contains("Cause"))
                    return (Cause)properties["Cause"];
                return (Cause)NullValues.GetDefault(typeof(Cause));
            }
            set
            {
                properties["Cause"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ClientID"/> attribute.
        /// </summary>
        /// <value>The ClientID attribute.</value>
        public override int ClientID
        {
            get
            {
                if (properties.Contains("ClientID"))
                    return (int)properties["ClientID"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ClientID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="CollectedDigits"/> attribute.
        /// </summary>
        /// <value>The CollectedDigits attribute.</value>
        public override string CollectedDigits
        {
            get
            {
                if (properties.Contains("CollectedDigits"))
                    return (string)properties["CollectedDigits"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CollectedDigits"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ConnID"/> attribute.
        /// </summary>
        /// <value>The ConnID attribute.</value>
        public override ConnectionId ConnID
        {
            get
            {
                // Same lazy pattern as Capabilities: an already stored ConnID blocks decoding, and
                // decoding happens at most once per key through this getter.
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                    lazyParser.Parse("ConnID");

                // Reached both after a fresh decode and when the value was set directly. Both
                // paths read from the same dictionary.
                if (properties.Contains("ConnID"))
                    return (ConnectionId)properties["ConnID"];
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                // A direct assignment takes precedence. The encoded ConnID, if any, is then never
                // decoded by this getter.
                properties["ConnID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="CustomerID"/> attribute.
        /// </summary>
        /// <value>The CustomerID attribute.</value>
        public override string CustomerID
        {
            get
            {
                if (properties.Contains("CustomerID"))
                    return (string)properties["CustomerID"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CustomerID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="DNIS"/> attribute.
        /// </summary>
        /// <value>The DNIS attribute.</value>
        public override string DNIS
        {
            get
            {
                if (properties.Contains("DNIS"))
                    return (string)properties["DNIS"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["DNIS"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ErrorCode"/> attribute.
        /// </summary>
        /// <value>The ErrorCode attribute.</value>
        public override int ErrorCode
        {
            get
            {
                if (properties.Contains("ErrorCode"))
                    return (int)properties["ErrorCode"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ErrorCode"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ErrorMessage"/> attribute.
        /// </summary>
        /// <value>The ErrorMessage attribute.</value>
        public override string ErrorMessage
        {
            get
            {
                if (properties.Contains("ErrorMessage"))
                    return (string)properties["ErrorMessage"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ErrorMessage"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="Extensions"/> attribute.
        /// </summary>
        /// <value>The Extensions attribute.</value>
        public override KeyValueCollection Extensions
        {
            get
            {
                // Lazy decode of the Extensions collection on first access. Once stored, later
                // reads return the same instance, so changes made to the returned collection
                // persist in this event.
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                    lazyParser.Parse("Extensions");

                if (properties.Contains("Extensions"))
                    return (KeyValueCollection)properties["Extensions"];
                // When there is neither encoded nor stored data, NullValues supplies the default
                // for KeyValueCollection.
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["Extensions"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="FileHandle"/> attribute.
        /// </summary>
        /// <value>The FileHandle attribute.</value>
        public override int FileHandle
        {
            get
            {
                if (properties.Contains("FileHandle"))
                    return (int)properties["FileHandle"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["FileHandle"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="FirstTransferConnID"/> attribute.
        /// </summary>
        /// <value>The FirstTransferConnID attribute.</value>
        public override ConnectionId FirstTransferConnID
        {
            get
            {
                // Lazy decode, in the same pattern as ConnID.
                if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
                    lazyParser.Parse("FirstTransferConnID");

                if (properties.Contains("FirstTransferConnID"))
                    return (ConnectionId)properties["FirstTransferConnID"];
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["FirstTransferConnID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ForwardMode"/> attribute.
        /// </summary>
        /// <value>The ForwardMode attribute.</value>
        public override ForwardMode ForwardMode
        {
            get
            {
                if (properties.Contains("ForwardMode"))
                    return (ForwardMode)properties["ForwardMode"];
                return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
            }
            set
            {
                properties["ForwardMode"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="HomeLocation"/> attribute.
        /// </summary>
        /// <value>The HomeLocation attribute.</value>
        public override string HomeLocation
        {
            get
            {
                if (properties.Contains("HomeLocation"))
                    return (string)properties["HomeLocation"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["HomeLocation"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="LastCollectedDigit"/> attribute.
        /// </summary>
        /// <value>The LastCollectedDigit attribute.</value>
        public override int LastCollectedDigit
        {
            get
            {
                if (properties.Contains("LastCollectedDigit"))
                    return (int)properties["LastCollectedDigit"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["LastCollectedDigit"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="LastTransferConnID"/> attribute.
        /// </summary>
        /// <value>The LastTransferConnID attribute.</value>
        public override ConnectionId LastTransferConnID
        {
            get
            {
                // Lazy decode, in the same pattern as ConnID.
                if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
                    lazyParser.Parse("LastTransferConnID");

                if (properties.Contains("LastTransferConnID"))
                    return (ConnectionId)properties["LastTransferConnID"];
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["LastTransferConnID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="Location"/> attribute.
        /// </summary>
        /// <value>The Location attribute.</value>
        public override string Location
        {
            get
            {
                if (properties.Contains("Location"))
                    return (string)properties["Location"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["Location"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="LocationInfoType"/> attribute.
        /// </summary>
        /// <value>The LocationInfoType attribute.</value>
        public override LocationInfoType LocationInfoType
        {
            get
            {
                if (properties.Contains("LocationInfoType"))
                    return (LocationInfoType)properties["LocationInfoType"];
                return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
            }
            set
            {
                properties["LocationInfoType"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="MakeCallType"/> attribute.
        /// </summary>
        /// <value>The MakeCallType attribute.</value>
        public override MakeCallType MakeCallType
        {
            get
            {
                if (properties.Contains("MakeCallType"))
                    return (MakeCallType)properties["MakeCallType"];
                return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
            }
            set
            {
                properties["MakeCallType"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="MonitorNextCallType"/> attribute.
        /// </summary>
        /// <value>The MonitorNextCallType attribute.</value>
        public override MonitorNextCallType MonitorNextCallType
        {
            get
            {
                if (properties.Contains("MonitorNextCallType"))
                    return (MonitorNextCallType)properties["MonitorNextCallType"];
                return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
            }
            set
            {
                properties["MonitorNextCallType"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="NetworkCallID"/> attribute.
        /// </summary>
        /// <value>The NetworkCallID attribute.</value>
        public override long NetworkCallID
        {
            get
            {
                // The stored value must be a boxed long; a boxed int makes this unbox throw.
                if (properties.Contains("NetworkCallID"))
                    return (long)properties["NetworkCallID"];
                return (long)NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["NetworkCallID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="NetworkCallState"/> attribute.
        /// </summary>
        /// <value>The NetworkCallState attribute.</value>
        public override NetworkCallState NetworkCallState
        {
            get
            {
                if (properties.Contains("NetworkCallState"))
                    return (NetworkCallState)properties["NetworkCallState"];
                return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
            }
            set
            {
                properties["NetworkCallState"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="NetworkDestDN"/> attribute.
        /// </summary>
        /// <value>The NetworkDestDN attribute.</value>
        public override string NetworkDestDN
        {
            get
            {
                if (properties.Contains("NetworkDestDN"))
                    return (string)properties["NetworkDestDN"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["NetworkDestDN"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="NetworkDestState"/> attribute.
        /// </summary>
        /// <value>The NetworkDestState attribute.</value>
        public override NetworkDestState NetworkDestState
        {
            get
            {
                if (properties.Contains("NetworkDestState"))
                    return (NetworkDestState)properties["NetworkDestState"];
                return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
            }
            set
            {
                properties["NetworkDestState"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="NetworkNodeID"/> attribute.
        /// </summary>
        /// <value>The NetworkNodeID attribute.</value>
        public override int NetworkNodeID
        {
            get
            {
                if (properties.Contains("NetworkNodeID"))
                    return (int)properties["NetworkNodeID"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["NetworkNodeID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="NetworkOrigDN"/> attribute.
        /// </summary>
        /// <value>The NetworkOrigDN attribute.</value>
        public override string NetworkOrigDN
        {
            get
            {
                if (properties.Contains("NetworkOrigDN"))
                    return (string)properties["NetworkOrigDN"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["NetworkOrigDN"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="NetworkPartyRole"/> attribute.
        /// </summary>
        /// <value>The NetworkPartyRole attribute.</value>
        public override NetworkPartyRole NetworkPartyRole
        {
            get
            {
                if (properties.Contains("NetworkPartyRole"))
                    return (NetworkPartyRole)properties["NetworkPartyRole"];
                return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
            }
            set
            {
                properties["NetworkPartyRole"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="OtherDN"/> attribute.
        /// </summary>
        /// <value>The OtherDN attribute.</value>
        public override string OtherDN
        {
            get
            {
                if (properties.Contains("OtherDN"))
                    return (string)properties["OtherDN"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OtherDN"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="OtherDNRole"/> attribute.
        /// </summary>
        /// <value>The OtherDNRole attribute.</value>
        public override DNRole OtherDNRole
        {
            get
            {
                if (properties.Contains("OtherDNRole"))
                    return (DNRole)properties["OtherDNRole"];
                return (DNRole)NullValues.GetDefault(typeof(DNRole));
            }
            set
            {
                properties["OtherDNRole"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="OtherQueue"/> attribute.
        /// </summary>
        /// <value>The OtherQueue attribute.</value>
        public override string OtherQueue
        {
            get
            {
                if (properties.Contains("OtherQueue"))
                    return (string)properties["OtherQueue"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OtherQueue"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="OtherTrunk"/> attribute.
        /// </summary>
        /// <value>The OtherTrunk attribute.</value>
        public override int OtherTrunk
        {
            get
            {
                if (properties.Contains("OtherTrunk"))
                    return (int)properties["OtherTrunk"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["OtherTrunk"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="Place"/> attribute.
        /// </summary>
        /// <value>The Place attribute.</value>
        public override string Place
        {
            get
            {
                if (properties.Contains("Place"))
                    return (string)properties["Place"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["Place"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="PreviousConnID"/> attribute.
        /// </summary>
        /// <value>The PreviousConnID attribute.</value>
        public override ConnectionId PreviousConnID
        {
            get
            {
                // Lazy decode, in the same pattern as ConnID.
                if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
                    lazyParser.Parse("PreviousConnID");

                if (properties.Contains("PreviousConnID"))
                    return (ConnectionId)properties["PreviousConnID"];
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["PreviousConnID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="PrivateMsgID"/> attribute.
        /// </summary>
        /// <value>The PrivateMsgID attribute.</value>
        public override int PrivateMsgID
        {
            get
            {
                if (properties.Contains("PrivateMsgID"))
                    return (int)properties["PrivateMsgID"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["PrivateMsgID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="Reasons"/> attribute.
        /// </summary>
        /// <value>The Reasons attribute.</value>
        public override KeyValueCollection Reasons
        {
            get
            {
                // Lazy decode of Reasons on first read. The decoded collection is then cached in
                // properties.
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                    lazyParser.Parse("Reasons");

                if (properties.Contains("Reasons"))
                    return (KeyValueCollection)properties["Reasons"];
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["Reasons"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="RemoteDN"/> attribute.
        /// </summary>
        /// <value>The RemoteDN attribute.</value>
        public override string RemoteDN
        {
            get
            {
                if (properties.Contains("RemoteDN"))
                    return (string)properties["RemoteDN"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["RemoteDN"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ReferenceID"/> attribute.
        /// </summary>
        /// <value>The ReferenceID attribute.</value>
        public override int ReferenceID
        {
            get
            {
                // ReferenceID is never decoded lazily here. It is present only after an explicit
                // assignment.
                if (properties.Contains("ReferenceID"))
                    return (int)properties["ReferenceID"];
                // Returns the int default when unset. RetrieveReference checks for the key itself
                // so it can tell unset apart from a stored value.
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ReferenceID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="RegistrationCode"/> attribute.
        /// </summary>
        /// <value>The RegistrationCode attribute.</value>
        public override ServerRole RegistrationCode
        {
            get
            {
                // Unboxed as ServerRole, matching the metadata and the indexer cast for
                // RegistrationCode.
                if (properties.Contains("RegistrationCode"))
                    return (ServerRole)properties["RegistrationCode"];
                return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
            }
            set
            {
                properties["RegistrationCode"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="RouteType"/> attribute.
        /// </summary>
        /// <value>The RouteType attribute.</value>
        public override RouteType RouteType
        {
            get
            {
                if (properties.Contains("RouteType"))
                    return (RouteType)properties["RouteType"];
                return (RouteType)NullValues.GetDefault(typeof(RouteType));
            }
            set
            {
                properties["RouteType"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ServerRole"/> attribute.
        /// </summary>
        /// <value>The ServerRole attribute.</value>
        public override ServerRole ServerRole
        {
            get
            {
                if (properties.Contains("ServerRole"))
                    return (ServerRole)properties["ServerRole"];
                return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
            }
            set
            {
                properties["ServerRole"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ServerVersion"/> attribute.
        /// </summary>
        /// <value>The ServerVersion attribute.</value>
        public override string ServerVersion
        {
            get
            {
                if (properties.Contains("ServerVersion"))
                    return (string)properties["ServerVersion"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ServerVersion"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ServerXCapabilities"/> attribute.
        /// </summary>
        /// <value>The ServerXCapabilities attribute.</value>
        public override string ServerXCapabilities
        {
            get
            {
                if (properties.Contains("ServerXCapabilities"))
                    return (string)properties["ServerXCapabilities"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ServerXCapabilities"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="SessionID"/> attribute.
        /// </summary>
        /// <value>The SessionID attribute.</value>
        public override int SessionID
        {
            get
            {
                if (properties.Contains("SessionID"))
                    return (int)properties["SessionID"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["SessionID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ThirdPartyDN"/> attribute.
        /// </summary>
        /// <value>The ThirdPartyDN attribute.</value>
        public override string ThirdPartyDN
        {
            get
            {
                if (properties.Contains("ThirdPartyDN"))
                    return (string)properties["ThirdPartyDN"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThirdPartyDN"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ThirdPartyDNRole"/> attribute.
        /// </summary>
        /// <value>The ThirdPartyDNRole attribute.</value>
        public override DNRole ThirdPartyDNRole
        {
            get
            {
                if (properties.Contains("ThirdPartyDNRole"))
                    return (DNRole)properties["ThirdPartyDNRole"];
                return (DNRole)NullValues.GetDefault(typeof(DNRole));
            }
            set
            {
                properties["ThirdPartyDNRole"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ThirdPartyQueue"/> attribute.
        /// </summary>
        /// <value>The ThirdPartyQueue attribute.</value>
        public override string ThirdPartyQueue
        {
            get
            {
                if (properties.Contains("ThirdPartyQueue"))
                    return (string)properties["ThirdPartyQueue"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThirdPartyQueue"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ThirdPartyTrunk"/> attribute.
        /// </summary>
        /// <value>The ThirdPartyTrunk attribute.</value>
        public override int ThirdPartyTrunk
        {
            get
            {
                if (properties.Contains("ThirdPartyTrunk"))
                    return (int)properties["ThirdPartyTrunk"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ThirdPartyTrunk"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ThisDN"/> attribute.
        /// </summary>
        /// <value>The ThisDN attribute.</value>
        public override string ThisDN
        {
            get
            {
                if (properties.Contains("ThisDN"))
                    return (string)properties["ThisDN"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThisDN"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ThisDNRole"/> attribute.
        /// </summary>
        /// <value>The ThisDNRole attribute.</value>
        public override DNRole ThisDNRole
        {
            get
            {
                if (properties.Contains("ThisDNRole"))
                    return (DNRole)properties["ThisDNRole"];
                return (DNRole)NullValues.GetDefault(typeof(DNRole));
            }
            set
            {
                properties["ThisDNRole"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ThisQueue"/> attribute.
        /// </summary>
        /// <value>The ThisQueue attribute.</value>
        public override string ThisQueue
        {
            get
            {
                if (properties.Contains("ThisQueue"))
                    return (string)properties["ThisQueue"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThisQueue"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ThisTrunk"/> attribute.
        /// </summary>
        /// <value>The ThisTrunk attribute.</value>
        public override int ThisTrunk
        {
            get
            {
                if (properties.Contains("ThisTrunk"))
                    return (int)properties["ThisTrunk"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ThisTrunk"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="Timeout"/> attribute.
        /// </summary>
        /// <value>The Timeout attribute.</value>
        public override int Timeout
        {
            get
            {
                if (properties.Contains("Timeout"))
                    return (int)properties["Timeout"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["Timeout"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="TransferConnID"/> attribute.
        /// </summary>
        /// <value>The TransferConnID attribute.</value>
        public override ConnectionId TransferConnID
        {
            get
            {
                // Lazy decode, in the same pattern as ConnID.
                if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
                    lazyParser.Parse("TransferConnID");

                if (properties.Contains("TransferConnID"))
                    return (ConnectionId)properties["TransferConnID"];
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["TransferConnID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="TransferredNetworkCallID"/> attribute.
        /// </summary>
        /// <value>The TransferredNetworkCallID attribute.</value>
        public override int TransferredNetworkCallID
        {
            get
            {
                if (properties.Contains("TransferredNetworkCallID"))
                    return (int)properties["TransferredNetworkCallID"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["TransferredNetworkCallID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="TransferredNetworkNodeID"/> attribute.
        /// </summary>
        /// <value>The TransferredNetworkNodeID attribute.</value>
        public override int TransferredNetworkNodeID
        {
            get
            {
                if (properties.Contains("TransferredNetworkNodeID"))
                    return (int)properties["TransferredNetworkNodeID"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["TransferredNetworkNodeID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="TreatmentParameters"/> attribute.
        /// </summary>
        /// <value>The TreatmentParameters attribute.</value>
        public override KeyValueCollection TreatmentParameters
        {
            get
            {
                // Lazy decode of TreatmentParameters on first read.
                if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
                    lazyParser.Parse("TreatmentParameters");

                if (properties.Contains("TreatmentParameters"))
                    return (KeyValueCollection)properties["TreatmentParameters"];
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["TreatmentParameters"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="TreatmentType"/> attribute.
        /// </summary>
        /// <value>The TreatmentType attribute.</value>
        public override TreatmentType TreatmentType
        {
            get
            {
                if (properties.Contains("TreatmentType"))
                    return (TreatmentType)properties["TreatmentType"];
                return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
            }
            set
            {
                properties["TreatmentType"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="UserData"/> attribute.
        /// </summary>
        /// <value>The UserData attribute.</value>
        public override KeyValueCollection UserData
        {
            get
            {
                // Lazy decode of UserData on first read. The decoded collection then stays in
                // properties and is returned by reference on later reads.
                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
                    lazyParser.Parse("UserData");

                if (properties.Contains("UserData"))
                    return (KeyValueCollection)properties["UserData"];
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["UserData"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="UserEvent"/> attribute.
        /// </summary>
        /// <value>The UserEvent attribute.</value>
        public override int UserEvent
        {
            get
            {
                if (properties.Contains("UserEvent"))
                    return (int)properties["UserEvent"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["UserEvent"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="XReferenceID"/> attribute.
        /// </summary>
        /// <value>The XReferenceID attribute.</value>
        public override int XReferenceID
        {
            get
            {
                if (properties.Contains("XReferenceID"))
                    return (int)properties["XReferenceID"];
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["XReferenceID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="CallUuid"/> attribute.
        /// </summary>
        /// <value>The CallUuid attribute.</value>
        public override string CallUuid
        {
            get
            {
                if (properties.Contains("CallUuid"))
                    return (string)properties["CallUuid"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CallUuid"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="NewCallUuid"/> attribute.
        /// </summary>
        /// <value>The NewCallUuid attribute.</value>
        public override string NewCallUuid
        {
            get
            {
                if (properties.Contains("NewCallUuid"))
                    return (string)properties["NewCallUuid"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["NewCallUuid"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="OriginalCallUuid"/> attribute.
        /// </summary>
        /// <value>The OriginalCallUuid attribute.</value>
        public override string OriginalCallUuid
        {
            get
            {
                if (properties.Contains("OriginalCallUuid"))
                    return (string)properties["OriginalCallUuid"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OriginalCallUuid"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="PartyUuid"/> attribute.
        /// </summary>
        /// <value>The PartyUuid attribute.</value>
        public override string PartyUuid
        {
            get
            {
                if (properties.Contains("PartyUuid"))
                    return (string)properties["PartyUuid"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["PartyUuid"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="RefCallUuid"/> attribute.
        /// </summary>
        /// <value>The RefCallUuid attribute.</value>
        public override string RefCallUuid
        {
            get
            {
                if (properties.Contains("RefCallUuid"))
                    return (string)properties["RefCallUuid"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["RefCallUuid"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="Reliability"/> attribute.
        /// </summary>
        /// <value>The Reliability attribute.</value>
        public override Reliability Reliability
        {
            get
            {
                if (properties.Contains("Reliability"))
                    return (Reliability)properties["Reliability"];
                return (Reliability)NullValues.GetDefault(typeof(Reliability));
            }
            set
            {
                properties["Reliability"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="ServerStartTime"/> attribute.
        /// </summary>
        /// <value>The ServerStartTime attribute.</value>
        public override long ServerStartTime
        {
            get
            {
                // Must be a boxed long, as registered in metadata.
                if (properties.Contains("ServerStartTime"))
                    return (long)properties["ServerStartTime"];
                return (long)NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["ServerStartTime"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="EventSequenceNumber"/> attribute.
        /// </summary>
        /// <value>The EventSequenceNumber attribute.</value>
        public override long EventSequenceNumber
        {
            get
            {
                // Must be a boxed long, as registered in metadata.
                if (properties.Contains("EventSequenceNumber"))
                    return (long)properties["EventSequenceNumber"];
                return (long)NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["EventSequenceNumber"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="MediaType"/> attribute.
        /// </summary>
        /// <value>The MediaType attribute.</value>
        public override MediaType MediaType
        {
            get
            {
                if (properties.Contains("MediaType"))
                    return (MediaType)properties["MediaType"];
                return (MediaType)NullValues.GetDefault(typeof(MediaType));
            }
            set
            {
                properties["MediaType"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="LocalCallType"/> attribute.
        /// </summary>
        /// <value>The LocalCallType attribute.</value>
        public override CallType LocalCallType
        {
            get
            {
                if (properties.Contains("LocalCallType"))
                    return (CallType)properties["LocalCallType"];
                return (CallType)NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["LocalCallType"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="PropagatedCallType"/> attribute.
        /// </summary>
        /// <value>The PropagatedCallType attribute.</value>
        public override CallType PropagatedCallType
        {
            get
            {
                if (properties.Contains("PropagatedCallType"))
                    return (CallType)properties["PropagatedCallType"];
                return (CallType)NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["PropagatedCallType"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="SubscriptionID"/> attribute.
        /// </summary>
        /// <value>The SubscriptionID attribute.</value>
        public override string SubscriptionID
        {
            get
            {
                if (properties.Contains("SubscriptionID"))
                    return (string)properties["SubscriptionID"];
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["SubscriptionID"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="CallHistory"/> attribute.
        /// </summary>
        /// <value>The CallHistory attribute.</value>
        public override CallHistoryInfo CallHistory
        {
            get
            {
                // CallHistory is never decoded lazily and has no branch in the indexer setter. It
                // is set through the property, the full constructor or the Properties dictionary.
                if (properties.Contains("CallHistory"))
                    return (CallHistoryInfo)properties["CallHistory"];
                return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
            }
            set
            {
                properties["CallHistory"] = value;
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="Time"/> attribute.
        /// </summary>
        /// <value>The Time attribute.</value>
        public override TimeStamp Time
        {
            get
            {
                // Time is never decoded lazily. Both non-default constructors store it, so it is
                // normally present.
                if (properties.Contains("Time"))
                    return (TimeStamp)properties["Time"];
                return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
            }
            set
            {
                properties["Time"] = value;
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. Writes through it skip the type casts done by
        /// the indexer setter, and a wrongly typed entry only fails later, when a typed getter
        /// unboxes it. Entries not yet decoded do not appear here until their getter or the indexer
        /// triggers Parse.
        /// </summary>
        public System.Collections.IDictionary Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// Returns the static table shared by all instances. A change made through it affects every
        /// instance of this type.
        /// </summary>
        public System.Collections.IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }

        /// <summary>
        /// Explicit implementation: reads go through the Endpoint member inherited from the base,
        /// while writes go straight to the end_point field.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get
            {
                return this.Endpoint;
            }
            set
            {
                this.end_point = value;
            }
        }

        /// <summary>
        /// Stores the description in the inherited field. The value is not validated here, and null
        /// is accepted.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            this.protocolDescr = pd;
        }

        /// <summary>
        /// Overwrites the inherited protocol id. No range check is made.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            this.protId = prot_id;
        }

        /// <summary>
        ///  Gets custom revisions of predefined packagers
        /// </summary>
        /// <value>The CustomPackagers.</value> 
        public System.Collections.IList CustomPackagers
        {
            // Returns the packagers field as it stands. This type never assigns that field in any
            // constructor.
            get { return packagers; }
        }

        /// <summary>
        ///  Gets referenced value.
        /// </summary>
        /// <returns>The reference.</returns> 
        public object RetrieveReference()
        {
            // Returns null when ReferenceID was never stored, rather than the int default the
            // getter would give. Callers can therefore tell "no reference" apart from a reference
            // whose value happens to equal the default.
            if (!properties.Contains("ReferenceID"))
            {
                return null;
            }

            // The result is boxed. UpdateReference expects the same boxed int when the value comes
            // back.
            return this.ReferenceID;
        }

        /// <summary>
        ///  Updates a referenced value.
        /// </summary>
        /// <param name="reference">The reference to object.</param>
        public void UpdateReference(object reference)
        {
            // A null reference leaves ReferenceID as it is instead of clearing it. Once a
            // reference has been stored, it cannot be removed through this method.
            if (reference == null)
            {
                return;
            }

            // The object must be a boxed int. A boxed long or any other type throws
            // InvalidCastException, and then ReferenceID is not changed.
            this.ReferenceID = (int)reference;
        }

        /// <summary>
        /// Gets or sets an attribute by its name.
        /// </summary>
        /// <value>The attribute value.</value>
        public override object this[string name]
        {
            // The generic getter returns the raw stored object. Unlike the typed getters, it
            // returns null, not a NullValues default, for anything absent.
            get
            {
                // A stored value is returned as is, so a value set directly still wins over
                // encoded data.
                if (properties.Contains(name))
                    return properties[name];
                // Decodes only names the parser holds. Any name works here, including names with
                // no typed accessor.
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);
                // This second lookup returns null when the name is unknown or decoding stored
                // nothing, because HybridDictionary returns null for missing keys instead of
                // throwing.
                return properties[name];
            }
            // The setter accepts only the listed names, compared case-sensitively with
            // string.Compare. An unmatched name, including one that differs only in case, is
            // ignored without error. Each branch casts the value before storing it, so a wrongly
            // typed value throws and nothing is stored.
            set
            {
                // For string attributes the cast allows null, so null is stored as a present
                // entry.
                if (string.Compare(name, "AccessNumber") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                // Value-type branches unbox, so a null value throws NullReferenceException and a
                // boxed value of another numeric type throws InvalidCastException. For example,
                // setting "CallID" to 5L fails, while setting it to 5 succeeds.
                if (string.Compare(name, "AddressInfoStatus") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "AddressInfoType") == 0)
                {
                     properties[name] = (AddressInfoType)value; return; 
                }
                if (string.Compare(name, "AddressType") == 0)
                {
                     properties[name] = (AddressType)value; return; 
                }
                if (string.Compare(name, "AgentID") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "AgentWorkMode") == 0)
                {
                     properties[name] = (AgentWorkMode)value; return; 
                }
                if (string.Compare(name, "ANI") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "ApplicationName") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "CallID") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "CallInfoType") == 0)
                {
                     properties[name] = (CallInfoType)value; return; 
                }
                if (string.Compare(name, "CallState") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "CallType") == 0)
                {
                     properties[name] = (CallType)value; return; 
                }
                // Storing Capabilities here also stops the lazy parser from decoding this key
                // later.
                if (string.Compare(name, "Capabilities") == 0)
                {
                     properties[name] = (EventMask)value; return; 
                }
                if (string.Compare(name, "Cause") == 0)
                {
                     properties[name] = (Cause)value; return; 
                }
                if (string.Compare(name, "ClientID") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "CollectedDigits") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                // Storing ConnID here also stops the getter from decoding the encoded value.
                if (string.Compare(name, "ConnID") == 0)
                {
                     properties[name] = (ConnectionId)value; return; 
                }
                if (string.Compare(name, "CustomerID") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "DNIS") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "ErrorCode") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "ErrorMessage") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "Extensions") == 0)
                {
                     properties[name] = (KeyValueCollection)value; return; 
                }
                if (string.Compare(name, "FileHandle") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "FirstTransferConnID") == 0)
                {
                     properties[name] = (ConnectionId)value; return; 
                }
                if (string.Compare(name, "ForwardMode") == 0)
                {
                     properties[name] = (ForwardMode)value; return; 
                }
                if (string.Compare(name, "HomeLocation") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "LastCollectedDigit") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "LastTransferConnID") == 0)
                {
                     properties[name] = (ConnectionId)value; return; 
                }
                if (string.Compare(name, "Location") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "LocationInfoType") == 0)
                {
                     properties[name] = (LocationInfoType)value; return; 
                }
                if (string.Compare(name, "MakeCallType") == 0)
                {
                     properties[name] = (MakeCallType)value; return; 
                }
                if (string.Compare(name, "MonitorNextCallType") == 0)
                {
                     properties[name] = (MonitorNextCallType)value; return; 
                }
                // NetworkCallID has to be given as a long; a plain int literal fails the unbox.
                if (string.Compare(name, "NetworkCallID") == 0)
                {
                     properties[name] = (long)value; return; 
                }
                if (string.Compare(name, "NetworkCallState") == 0)
                {
                     properties[name] = (NetworkCallState)value; return; 
                }
                if (string.Compare(name, "NetworkDestDN") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "NetworkDestState") == 0)
                {
                     properties[name] = (NetworkDestState)value; return; 
                }
                if (string.Compare(name, "NetworkNodeID") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "NetworkOrigDN") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "NetworkPartyRole") == 0)
                {
                     properties[name] = (NetworkPartyRole)value; return; 
                }
                if (string.Compare(name, "OtherDN") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "OtherDNRole") == 0)
                {
                     properties[name] = (DNRole)value; return; 
                }
                if (string.Compare(name, "OtherQueue") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "OtherTrunk") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "Place") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "PreviousConnID") == 0)
                {
                     properties[name] = (ConnectionId)value; return; 
                }
                if (string.Compare(name, "PrivateMsgID") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "Reasons") == 0)
                {
                     properties[name] = (KeyValueCollection)value; return; 
                }
                if (string.Compare(name, "RemoteDN") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                // ReferenceID can be set by name here, which is equivalent to UpdateReference with
                // a non-null int.
                if (string.Compare(name, "ReferenceID") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                // RegistrationCode is cast to ServerRole, the same as its metadata type.
                if (string.Compare(name, "RegistrationCode") == 0)
                {
                     properties[name] = (ServerRole)value; return; 
                }
                if (string.Compare(name, "RouteType") == 0)
                {
                     properties[name] = (RouteType)value; return; 
                }
                if (string.Compare(name, "ServerRole") == 0)
                {
                     properties[name] = (ServerRole)value; return; 
                }
                if (string.Compare(name, "ServerVersion") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "ServerXCapabilities") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "SessionID") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "ThirdPartyDN") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "ThirdPartyDNRole") == 0)
                {
                     properties[name] = (DNRole)value; return; 
                }
                if (string.Compare(name, "ThirdPartyQueue") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "ThirdPartyTrunk") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "ThisDN") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "ThisDNRole") == 0)
                {
                     properties[name] = (DNRole)value; return; 
                }
                if (string.Compare(name, "ThisQueue") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "ThisTrunk") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "Timeout") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "TransferConnID") == 0)
                {
                     properties[name] = (ConnectionId)value; return; 
                }
                if (string.Compare(name, "TransferredNetworkCallID") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "TransferredNetworkNodeID") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "TreatmentParameters") == 0)
                {
                     properties[name] = (KeyValueCollection)value; return; 
                }
                if (string.Compare(name, "TreatmentType") == 0)
                {
                     properties[name] = (TreatmentType)value; return; 
                }
                if (string.Compare(name, "UserData") == 0)
                {
                     properties[name] = (KeyValueCollection)value; return; 
                }
                if (string.Compare(name, "UserEvent") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "XReferenceID") == 0)
                {
                     properties[name] = (int)value; return; 
                }
                if (string.Compare(name, "CallUuid") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "NewCallUuid") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "OriginalCallUuid") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "PartyUuid") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "RefCallUuid") == 0)
                {
                     properties[name] = (string)value; return; 
                }
                if (string.Compare(name, "Reliability") == 0)
                {
                     properties[name] = (Reliability)value; return; 
                }
                // ServerStartTime needs a boxed long.
                if (string.Compare(name, "ServerStartTime") == 0)
                {
                     properties[name] = (long)value; return; 
                }
                // EventSequenceNumber needs a boxed long.
                if (string.Compare(name, "EventSequenceNumber") == 0)
                {
                     properties[name] = (long)value; return; 
                }
                if (string.Compare(name, "MediaType") == 0)
                {
                     properties[name] = (MediaType)value; return; 
                }
                if (string.Compare(name, "LocalCallType") == 0)
                {
                     properties[name] = (CallType)value; return; 
                }
                if (string.Compare(name, "PropagatedCallType") == 0)
                {
                     properties[name] = (CallType)value; return; 
                }
                // SubscriptionID is the last name handled. Any later name falls through and is
                // ignored, since there is no final branch.
                if (string.Compare(name, "SubscriptionID") == 0)
                {
                     properties[name] = (string)value; return; 
                }
            }
        }

        /// <summary>
        /// Checks whether this attribute exists in the collection.
        /// </summary>
        /// <param name="name">Attribute name</param>
        /// <returns>True if attribute is set.</returns>
        public override bool Contains(string name)
        {
            // Reports true for attributes that are still only encoded. Contains can therefore be
            // true while Properties has no such key yet. Calling Contains never triggers decoding.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <param name="hide">The flag defines whether the algorithm should hide private data or not.</param>
        /// <param name="truncate">The flag means that the algorithm should truncate long string fields.</param>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override String ToString(bool hide, bool truncate)
        {
            // Text output is built by the shared helper from this instance. The hide and truncate
            // flags are passed through unchanged.
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
