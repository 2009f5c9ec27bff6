/*
 * Holds the attributes of one call-party-state event in a dictionary keyed by attribute name, and
 * offers them as typed overridden properties. Each property getter looks its name up in properties
 * and, if the name is missing, returns NullValues.GetDefault for the property type. The twelve
 * attributes registered with a codec first ask the CodecLazyParser to decode a raw value, so
 * decoding happens only on first read. The static attrsInfo table pairs each name with its type,
 * wire attribute name and identifier string, and IDataSupport callers reach it through AttrsInfo.
 * The string indexer and Contains give untyped access to the same dictionary, and the interface
 * members at the end store endpoint, protocol and reference data.
 */
namespace Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Voice.Protocols.Internal;
    using KeyValueCodec = Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec;

    /* SERIALIZABLE */
    [Serializable]
    internal sealed class EventCallPartyStateData : EventCallPartyState, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Static table shared by every instance and filled once in the static constructor. Its
        /// keys are the same strings used as keys in properties, so a name can be looked up in
        /// both. It also holds ReferenceID, which the full constructor does not set, and
        /// CallHistory and Time, which carry no wire identifier. Because AttrsInfo returns this
        /// same object, any change made through one instance is seen by all the others.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Decoder for raw attributes that have not been turned into objects yet. It is created in
        /// the parameterless constructor, and every other constructor here chains to that one. It
        /// is built with this instance, and the codec-backed getters, the indexer getter and
        /// Contains ask it HasAttribute or Parse for a name that properties does not yet hold.
        /// </summary>
        readonly CodecLazyParser lazyParser;

        /// <summary>
        /// Exposes the same parser instance the getters use. It is not a copy, so anything a caller
        /// does to it changes which attributes are still waiting to be decoded for this event.
        /// </summary>
        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        /// <summary>
        /// Passes the enum type and integer value straight to TServerEnumDescription. Nothing is
        /// cached or checked here, so the result for an unknown value is whatever that helper
        /// returns.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Backing store for every attribute value, keyed by the exact property name such as
        /// "ConnID" or "CMTimeStamp". A key that is present with a null value still counts as
        /// present for Contains, so a getter returns that null and does not fall back to the
        /// default or call the lazy parser. Reading a key that is not present through the raw
        /// IDictionary indexer gives null.
        /// </summary>
        readonly IDictionary properties = new HybridDictionary();

        /// <summary>
        /// Starts with an empty dictionary, so every typed getter returns its type's NullValues
        /// default until a value is set or lazily parsed. The lazy parser must exist before any
        /// getter runs, which is why the other constructors chain here first.
        /// </summary>
        public EventCallPartyStateData()
        {
            this.lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Fills the dictionary from one argument per attribute. Every argument is stored,
        /// including nulls and zeros, so afterwards each of these keys counts as present. As a
        /// result the codec-backed getters never call the lazy parser for these names, and Contains
        /// is true for each of them. ReferenceID is not a parameter, so it stays absent until it is
        /// set through its property, the indexer or UpdateReference.
        /// </summary>
        public EventCallPartyStateData(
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
            TimeStamp time, 
            string dN, 
            long cMTimeStamp, 
            int partyType, 
            int partyState, 
            int dbid, 
            byte[] iSLinkList, 
            string refParty, 
            string ctrlParty, 
            string dialedNumber, 
            ConnectionId originConnID, 
            ConnectionId refConnID)
            : this()
        {
            // Each statement writes a different key, so the order of these assignments does not
            // change the result. The key strings must match the getter keys and the attrsInfo keys
            // exactly, because all lookups are case-sensitive string matches.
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
            // A null connID is stored as a present key, so the ConnID getter afterwards returns
            // null instead of trying the parser.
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
            // This is stored as a boxed long, and the NetworkCallID getter unboxes it as long.
            // TransferredNetworkCallID just below it is an int, so the two must not be swapped.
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
            // CallHistory and Time have no wire identifier in attrsInfo, so the constructor
            // arguments or the setters are where their values come from.
            properties["CallHistory"] = callHistory;
            properties["Time"] = time;
            properties["DN"] = dN;
            properties["CMTimeStamp"] = cMTimeStamp;
            properties["PartyType"] = partyType;
            properties["PartyState"] = partyState;
            properties["Dbid"] = dbid;
            // The caller's array is stored by reference, not copied. Later changes the caller
            // makes to its elements show up when ISLinkList is read.
            properties["ISLinkList"] = iSLinkList;
            properties["RefParty"] = refParty;
            properties["CtrlParty"] = ctrlParty;
            properties["DialedNumber"] = dialedNumber;
            properties["OriginConnID"] = originConnID;
            properties["RefConnID"] = refConnID;
        }

        /// <summary>
        /// Runs once, before the type is first used, and builds the name-to-AttributeInfo table.
        /// Each wire entry gives the CLR type that the matching getter casts to, the attribute
        /// name, an identifier string, and four flags that are the same for every wire entry.
        /// Entries whose values need a codec use CodecAttributeInfo with the codec type, and these
        /// are exactly the names whose getters call the lazy parser.
        /// </summary>
        static EventCallPartyStateData()
        {
            attrsInfo = new Hashtable();
            // String attributes are registered as typeof(string). A mismatch between this type and
            // the property's cast would only show up at run time, when a value is unboxed or cast.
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
            // This is the first codec entry. Capabilities is decoded with EventMaskCodec into an
            // EventMask, and its getter is one of the lazily parsed ones.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
            attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
            attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
            // ConnectionIdCodec is used for seven attributes: ConnID, FirstTransferConnID,
            // LastTransferConnID, PreviousConnID, TransferConnID, OriginConnID and RefConnID. Each
            // of them has a lazily parsing getter.
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
            attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
            // The alias at the top of the file fixes KeyValueCodec to the
            // Commons.Protocols.Internal type. The four KeyValueCollection attributes (Extensions,
            // Reasons, TreatmentParameters, UserData) all use that codec.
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
            // NetworkCallID is registered as long, matching its getter's (long) cast and the
            // indexer's (long) branch. The transferred network call ID entry below it is
            // registered as int.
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
            // ReferenceID is registered like any other int attribute, but the full constructor
            // never sets it. RetrieveReference uses its absence to return null.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            // RegistrationCode is registered with the ServerRole type, the same enum as ServerRole
            // below it. Its getter and indexer branch both cast to ServerRole.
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
            // The dictionary key here is "CMTimeStamp", but the attribute name is
            // "AttributeTimeStamp". Code working with properties must use the key, not the
            // attribute name.
            attrsInfo["CMTimeStamp"] = new AttributeInfo(typeof(long), "AttributeTimeStamp", "120", false, false, true, false);
            attrsInfo["PartyType"] = new AttributeInfo(typeof(int), "AttributePartyType", "123", false, false, true, false);
            attrsInfo["PartyState"] = new AttributeInfo(typeof(int), "AttributePartyState", "124", false, false, true, false);
            // The key is spelled "Dbid" while the attribute name uses "DBID". Lookups in
            // properties and attrsInfo use the key spelling, and string matching here is
            // case-sensitive.
            attrsInfo["Dbid"] = new AttributeInfo(typeof(int), "AttributeDBID", "111", false, false, true, false);
            // Registered as typeof(byte[]). It is read and written as a raw array with no codec
            // and no lazy parsing.
            attrsInfo["ISLinkList"] = new AttributeInfo(typeof(byte[]), "AttributeISLinkList", "146", false, false, true, false);
            attrsInfo["RefParty"] = new AttributeInfo(typeof(string), "AttributeRefParty", "125", false, false, true, false);
            attrsInfo["CtrlParty"] = new AttributeInfo(typeof(string), "AttributeCtrlParty", "126", false, false, true, false);
            attrsInfo["DialedNumber"] = new AttributeInfo(typeof(string), "AttributeDialedNumber", "116", false, false, true, false);
            attrsInfo["OriginConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeOriginConnID", "117", false, false, true, false);
            attrsInfo["RefConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeRefConnID", "118", false, false, true, false);
            // CallHistory and Time use the shorter AttributeInfo constructor with an empty
            // identifier string and different flags from the wire entries. Their getters do not
            // use the lazy parser, and the indexer setter has no branch for either name.
            attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", string.Empty, false, true);
            attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", string.Empty, false, true);
        }

        /// <summary>
        /// Creates an event where only Time is present. Every other getter returns its default
        /// unless the lazy parser or a setter supplies a value later.
        /// </summary>
        public EventCallPartyStateData(TimeStamp time)
            : this()
        {
            properties["Time"] = time;
        }

        /// <summary>
        /// This is the pattern for a plain attribute. If the key is present, the stored object is
        /// cast to the property type. If not, NullValues.GetDefault for that type is returned. The
        /// setter stores without any check, and assigning null still leaves the key present.
        /// </summary>
        public override string AccessNumber
        {
            get
            {
                // A stored null is returned as null, not replaced by the default, because the
                // Contains test only checks that the key exists.
                return properties.Contains("AccessNumber") ? (string)properties["AccessNumber"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["AccessNumber"] = value;
            }
        }

        /// <summary>
        /// For int properties the stored object must be a boxed int. For example, if
        /// Properties["AddressInfoStatus"] holds 5L, this cast throws InvalidCastException, because
        /// unboxing needs the exact type.
        /// </summary>
        public override int AddressInfoStatus
        {
            get
            {
                // If the key is present with a null value, unboxing null to int throws
                // NullReferenceException. Only the fallback branch goes through NullValues.
                return properties.Contains("AddressInfoStatus") ? (int)properties["AddressInfoStatus"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["AddressInfoStatus"] = value;
            }
        }

        public override AddressInfoType AddressInfoType
        {
            get
            {
                return properties.Contains("AddressInfoType") ? (AddressInfoType)properties["AddressInfoType"] : (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
            }
            set
            {
                properties["AddressInfoType"] = value;
            }
        }

        /// <summary>
        /// Enum-typed properties follow the same rule: the getter casts the stored object to
        /// AddressType and uses the NullValues default only when the key is missing.
        /// </summary>
        public override AddressType AddressType
        {
            get
            {
                return properties.Contains("AddressType") ? (AddressType)properties["AddressType"] : (AddressType)NullValues.GetDefault(typeof(AddressType));
            }
            set
            {
                properties["AddressType"] = value;
            }
        }

        public override string AgentID
        {
            get
            {
                return properties.Contains("AgentID") ? (string)properties["AgentID"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["AgentID"] = value;
            }
        }

        public override AgentWorkMode AgentWorkMode
        {
            get
            {
                return properties.Contains("AgentWorkMode") ? (AgentWorkMode)properties["AgentWorkMode"] : (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
            }
            set
            {
                properties["AgentWorkMode"] = value;
            }
        }

        public override string ANI
        {
            get
            {
                return properties.Contains("ANI") ? (string)properties["ANI"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ANI"] = value;
            }
        }

        public override string ApplicationName
        {
            get
            {
                return properties.Contains("ApplicationName") ? (string)properties["ApplicationName"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ApplicationName"] = value;
            }
        }

        /// <summary>
        /// CallID does not use the lazy parser. A wire value for it reaches this getter only after
        /// it has been placed in properties under "CallID".
        /// </summary>
        public override int CallID
        {
            get
            {
                return properties.Contains("CallID") ? (int)properties["CallID"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["CallID"] = value;
            }
        }

        public override CallInfoType CallInfoType
        {
            get
            {
                return properties.Contains("CallInfoType") ? (CallInfoType)properties["CallInfoType"] : (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
            }
            set
            {
                properties["CallInfoType"] = value;
            }
        }

        public override int CallState
        {
            get
            {
                return properties.Contains("CallState") ? (int)properties["CallState"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["CallState"] = value;
            }
        }

        public override CallType CallType
        {
            get
            {
                return properties.Contains("CallType") ? (CallType)properties["CallType"] : (CallType)NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["CallType"] = value;
            }
        }

        /// <summary>
        /// This is the lazy pattern, used only for the codec-registered names. On the first read of
        /// an undecoded attribute, Parse is called. After that the value is in properties, so later
        /// reads skip the parser. If the setter ran first, the parser is never asked, and the
        /// assigned value wins over any raw data.
        /// </summary>
        public override EventMask Capabilities
        {
            get
            {
                // Both conditions are needed. HasAttribute alone would decode again over a value
                // that was already decoded or set. Checking only Contains would call Parse for
                // names the parser does not hold.
                if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))   
                {
                    lazyParser.Parse("Capabilities");
                }
                
                // The dictionary is checked again after Parse. If parsing adds nothing, the
                // EventMask default is returned, not null from the dictionary.
                return properties.Contains("Capabilities") ? (EventMask)properties["Capabilities"] : (EventMask)NullValues.GetDefault(typeof(EventMask));
            }
            set
            {
                properties["Capabilities"] = value;
            }
        }

        public override Cause Cause
        {
            get
            {
                return properties.Contains("Cause") ? (Cause)properties["Cause"] : (Cause)NullValues.GetDefault(typeof(Cause));
            }
            set
            {
                properties["Cause"] = value;
            }
        }

        public override int ClientID
        {
            get
            {
                return properties.Contains("ClientID") ? (int)properties["ClientID"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ClientID"] = value;
            }
        }

        public override string CollectedDigits
        {
            get
            {
                return properties.Contains("CollectedDigits") ? (string)properties["CollectedDigits"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CollectedDigits"] = value;
            }
        }

        /// <summary>
        /// Decoded with ConnectionIdCodec on first read. For example, an event built with the
        /// parameterless constructor whose parser holds ConnID parses it once here, and later reads
        /// return the same stored ConnectionId.
        /// </summary>
        public override ConnectionId ConnID
        {
            get
            {
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))   
                {
                    lazyParser.Parse("ConnID");
                }
                
                // If the parser had no ConnID, or Parse added nothing, the result is
                // NullValues.GetDefault(typeof(ConnectionId)).
                return properties.Contains("ConnID") ? (ConnectionId)properties["ConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["ConnID"] = value;
            }
        }

        public override string CustomerID
        {
            get
            {
                return properties.Contains("CustomerID") ? (string)properties["CustomerID"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CustomerID"] = value;
            }
        }

        public override string DNIS
        {
            get
            {
                return properties.Contains("DNIS") ? (string)properties["DNIS"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["DNIS"] = value;
            }
        }

        public override int ErrorCode
        {
            get
            {
                return properties.Contains("ErrorCode") ? (int)properties["ErrorCode"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ErrorCode"] = value;
            }
        }

        public override string ErrorMessage
        {
            get
            {
                return properties.Contains("ErrorMessage") ? (string)properties["ErrorMessage"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ErrorMessage"] = value;
            }
        }

        /// <summary>
        /// Decoded with KeyValueCodec on first read. The KeyValueCollection returned is the
        /// instance held in properties, so changes a caller makes to it change this event's data.
        /// </summary>
        public override KeyValueCollection Extensions
        {
            get
            {
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))   
                {
                    lazyParser.Parse("Extensions");
                }
                
                return properties.Contains("Extensions") ? (KeyValueCollection)properties["Extensions"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["Extensions"] = value;
            }
        }

        public override int FileHandle
        {
            get
            {
                return properties.Contains("FileHandle") ? (int)properties["FileHandle"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["FileHandle"] = value;
            }
        }

        /// <summary>
        /// This follows the same lazy ConnectionIdCodec pattern as ConnID, with its own key.
        /// Decoding FirstTransferConnID does not decode any of the other connection IDs.
        /// </summary>
        public override ConnectionId FirstTransferConnID
        {
            get
            {
                if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))   
                {
                    lazyParser.Parse("FirstTransferConnID");
                }
                
                return properties.Contains("FirstTransferConnID") ? (ConnectionId)properties["FirstTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["FirstTransferConnID"] = value;
            }
        }

        public override ForwardMode ForwardMode
        {
            get
            {
                return properties.Contains("ForwardMode") ? (ForwardMode)properties["ForwardMode"] : (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
            }
            set
            {
                properties["ForwardMode"] = value;
            }
        }

        public override string HomeLocation
        {
            get
            {
                return properties.Contains("HomeLocation") ? (string)properties["HomeLocation"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["HomeLocation"] = value;
            }
        }

        public override int LastCollectedDigit
        {
            get
            {
                return properties.Contains("LastCollectedDigit") ? (int)properties["LastCollectedDigit"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["LastCollectedDigit"] = value;
            }
        }

        /// <summary>
        /// The check on the key lets LastTransferConnID be parsed at most once while it stays in
        /// properties. If the key is removed through Properties and the parser still reports it,
        /// the next read parses it again.
        /// </summary>
        public override ConnectionId LastTransferConnID
        {
            get
            {
                if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))   
                {
                    lazyParser.Parse("LastTransferConnID");
                }
                
                return properties.Contains("LastTransferConnID") ? (ConnectionId)properties["LastTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["LastTransferConnID"] = value;
            }
        }

        public override string Location
        {
            get
            {
                return properties.Contains("Location") ? (string)properties["Location"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["Location"] = value;
            }
        }

        public override LocationInfoType LocationInfoType
        {
            get
            {
                return properties.Contains("LocationInfoType") ? (LocationInfoType)properties["LocationInfoType"] : (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
            }
            set
            {
                properties["LocationInfoType"] = value;
            }
        }

        public override MakeCallType MakeCallType
        {
            get
            {
                return properties.Contains("MakeCallType") ? (MakeCallType)properties["MakeCallType"] : (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
            }
            set
            {
                properties["MakeCallType"] = value;
            }
        }

        public override MonitorNextCallType MonitorNextCallType
        {
            get
            {
                return properties.Contains("MonitorNextCallType") ? (MonitorNextCallType)properties["MonitorNextCallType"] : (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
            }
            set
            {
                properties["MonitorNextCallType"] = value;
            }
        }

        /// <summary>
        /// The attribute is stored and read as long. A boxed int placed here through Properties
        /// would make this cast throw.
        /// </summary>
        public override long NetworkCallID
        {
            get
            {
                return properties.Contains("NetworkCallID") ? (long)properties["NetworkCallID"] : (long)NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["NetworkCallID"] = value;
            }
        }

        public override NetworkCallState NetworkCallState
        {
            get
            {
                return properties.Contains("NetworkCallState") ? (NetworkCallState)properties["NetworkCallState"] : (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
            }
            set
            {
                properties["NetworkCallState"] = value;
            }
        }

        public override string NetworkDestDN
        {
            get
            {
                return properties.Contains("NetworkDestDN") ? (string)properties["NetworkDestDN"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["NetworkDestDN"] = value;
            }
        }

        public override NetworkDestState NetworkDestState
        {
            get
            {
                return properties.Contains("NetworkDestState") ? (NetworkDestState)properties["NetworkDestState"] : (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
            }
            set
            {
                properties["NetworkDestState"] = value;
            }
        }

        public override int NetworkNodeID
        {
            get
            {
                return properties.Contains("NetworkNodeID") ? (int)properties["NetworkNodeID"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["NetworkNodeID"] = value;
            }
        }

        public override string NetworkOrigDN
        {
            get
            {
                return properties.Contains("NetworkOrigDN") ? (string)properties["NetworkOrigDN"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["NetworkOrigDN"] = value;
            }
        }

        public override NetworkPartyRole NetworkPartyRole
        {
            get
            {
                return properties.Contains("NetworkPartyRole") ? (NetworkPartyRole)properties["NetworkPartyRole"] : (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
            }
            set
            {
                properties["NetworkPartyRole"] = value;
            }
        }

        public override string OtherDN
        {
            get
            {
                return properties.Contains("OtherDN") ? (string)properties["OtherDN"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OtherDN"] = value;
            }
        }

        public override DNRole OtherDNRole
        {
            get
            {
                return properties.Contains("OtherDNRole") ? (DNRole)properties["OtherDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole));
            }
            set
            {
                properties["OtherDNRole"] = value;
            }
        }

        public override string OtherQueue
        {
            get
            {
                return properties.Contains("OtherQueue") ? (string)properties["OtherQueue"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OtherQueue"] = value;
            }
        }

        public override int OtherTrunk
        {
            get
            {
                return properties.Contains("OtherTrunk") ? (int)properties["OtherTrunk"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["OtherTrunk"] = value;
            }
        }

        public override string Place
        {
            get
            {
                return properties.Contains("Place") ? (string)properties["Place"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["Place"] = value;
            }
        }

        /// <summary>
        /// PreviousConnID is decoded on demand like the other ConnectionId attributes. Writing it
        /// through the setter first makes the getter ignore any raw value the parser still holds.
        /// </summary>
        public override ConnectionId PreviousConnID
        {
            get
            {
                if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))   
                {
                    lazyParser.Parse("PreviousConnID");
                }
                
                return properties.Contains("PreviousConnID") ? (ConnectionId)properties["PreviousConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["PreviousConnID"] = value;
            }
        }

        public override int PrivateMsgID
        {
            get
            {
                return properties.Contains("PrivateMsgID") ? (int)properties["PrivateMsgID"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["PrivateMsgID"] = value;
            }
        }

        /// <summary>
        /// Reasons is decoded lazily with KeyValueCodec. The returned collection is the stored
        /// instance, not a copy.
        /// </summary>
        public override KeyValueCollection Reasons
        {
            get
            {
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))   
                {
                    lazyParser.Parse("Reasons");
                }
                
                return properties.Contains("Reasons") ? (KeyValueCollection)properties["Reasons"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["Reasons"] = value;
            }
        }

        public override string RemoteDN
        {
            get
            {
                return properties.Contains("RemoteDN") ? (string)properties["RemoteDN"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["RemoteDN"] = value;
            }
        }

        /// <summary>
        /// ReferenceID is a plain int attribute with no lazy parsing. RetrieveReference and
        /// UpdateReference go through this property.
        /// </summary>
        public override int ReferenceID
        {
            get
            {
                return properties.Contains("ReferenceID") ? (int)properties["ReferenceID"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ReferenceID"] = value;
            }
        }

        /// <summary>
        /// RegistrationCode holds a ServerRole value, not a separate code type. This matches its
        /// attrsInfo entry and its indexer branch.
        /// </summary>
        public override ServerRole RegistrationCode
        {
            get
            {
                return properties.Contains("RegistrationCode") ? (ServerRole)properties["RegistrationCode"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole));
            }
            set
            {
                properties["RegistrationCode"] = value;
            }
        }

        public override RouteType RouteType
        {
            get
            {
                return properties.Contains("RouteType") ? (RouteType)properties["RouteType"] : (RouteType)NullValues.GetDefault(typeof(RouteType));
            }
            set
            {
                properties["RouteType"] = value;
            }
        }

        public override ServerRole ServerRole
        {
            get
            {
                return properties.Contains("ServerRole") ? (ServerRole)properties["ServerRole"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole));
            }
            set
            {
                properties["ServerRole"] = value;
            }
        }

        public override string ServerVersion
        {
            get
            {
                return properties.Contains("ServerVersion") ? (string)properties["ServerVersion"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ServerVersion"] = value;
            }
        }

        public override string ServerXCapabilities
        {
            get
            {
                return properties.Contains("ServerXCapabilities") ? (string)properties["ServerXCapabilities"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ServerXCapabilities"] = value;
            }
        }

        public override int SessionID
        {
            get
            {
                return properties.Contains("SessionID") ? (int)properties["SessionID"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["SessionID"] = value;
            }
        }

        public override string ThirdPartyDN
        {
            get
            {
                return properties.Contains("ThirdPartyDN") ? (string)properties["ThirdPartyDN"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThirdPartyDN"] = value;
            }
        }

        public override DNRole ThirdPartyDNRole
        {
            get
            {
                return properties.Contains("ThirdPartyDNRole") ? (DNRole)properties["ThirdPartyDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole));
            }
            set
            {
                properties["ThirdPartyDNRole"] = value;
            }
        }

        public override string ThirdPartyQueue
        {
            get
            {
                return properties.Contains("ThirdPartyQueue") ? (string)properties["ThirdPartyQueue"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThirdPartyQueue"] = value;
            }
        }

        public override int ThirdPartyTrunk
        {
            get
            {
                return properties.Contains("ThirdPartyTrunk") ? (int)properties["ThirdPartyTrunk"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ThirdPartyTrunk"] = value;
            }
        }

        public override string ThisDN
        {
            get
            {
                return properties.Contains("ThisDN") ? (string)properties["ThisDN"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThisDN"] = value;
            }
        }

        public override DNRole ThisDNRole
        {
            get
            {
                return properties.Contains("ThisDNRole") ? (DNRole)properties["ThisDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole));
            }
            set
            {
                properties["ThisDNRole"] = value;
            }
        }

        public override string ThisQueue
        {
            get
            {
                return properties.Contains("ThisQueue") ? (string)properties["ThisQueue"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThisQueue"] = value;
            }
        }

        public override int ThisTrunk
        {
            get
            {
                return properties.Contains("ThisTrunk") ? (int)properties["ThisTrunk"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ThisTrunk"] = value;
            }
        }

        public override int Timeout
        {
            get
            {
                return properties.Contains("Timeout") ? (int)properties["Timeout"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["Timeout"] = value;
            }
        }

        /// <summary>
        /// TransferConnID uses the same decode-once pattern. A null stored by the full constructor
        /// counts as present, so in that case the parser is not consulted.
        /// </summary>
        public override ConnectionId TransferConnID
        {
            get
            {
                if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))   
                {
                    lazyParser.Parse("TransferConnID");
                }
                
                return properties.Contains("TransferConnID") ? (ConnectionId)properties["TransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["TransferConnID"] = value;
            }
        }

        public override int TransferredNetworkCallID
        {
            get
            {
                return properties.Contains("TransferredNetworkCallID") ? (int)properties["TransferredNetworkCallID"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["TransferredNetworkCallID"] = value;
            }
        }

        public override int TransferredNetworkNodeID
        {
            get
            {
                return properties.Contains("TransferredNetworkNodeID") ? (int)properties["TransferredNetworkNodeID"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["TransferredNetworkNodeID"] = value;
            }
        }

        /// <summary>
        /// TreatmentParameters is decoded lazily with KeyValueCodec. Until the first read, the raw
        /// form stays with the parser and properties has no key for it.
        /// </summary>
        public override KeyValueCollection TreatmentParameters
        {
            get
            {
                if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))   
                {
                    lazyParser.Parse("TreatmentParameters");
                }
                
                return properties.Contains("TreatmentParameters") ? (KeyValueCollection)properties["TreatmentParameters"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["TreatmentParameters"] = value;
            }
        }

        public override TreatmentType TreatmentType
        {
            get
            {
                return properties.Contains("TreatmentType") ? (TreatmentType)properties["TreatmentType"] : (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
            }
            set
            {
                properties["TreatmentType"] = value;
            }
        }

        /// <summary>
        /// UserData is decoded on first read, and the decoded collection is kept in properties.
        /// Later reads and changes a caller makes all act on that one instance.
        /// </summary>
        public override KeyValueCollection UserData
        {
            get
            {
                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))   
                {
                    lazyParser.Parse("UserData");
                }
                
                return properties.Contains("UserData") ? (KeyValueCollection)properties["UserData"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["UserData"] = value;
            }
        }

        public override int UserEvent
        {
            get
            {
                return properties.Contains("UserEvent") ? (int)properties["UserEvent"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["UserEvent"] = value;
            }
        }

        public override int XReferenceID
        {
            get
            {
                return properties.Contains("XReferenceID") ? (int)properties["XReferenceID"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["XReferenceID"] = value;
            }
        }

        public override string CallUuid
        {
            get
            {
                return properties.Contains("CallUuid") ? (string)properties["CallUuid"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CallUuid"] = value;
            }
        }

        public override string NewCallUuid
        {
            get
            {
                return properties.Contains("NewCallUuid") ? (string)properties["NewCallUuid"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["NewCallUuid"] = value;
            }
        }

        public override string OriginalCallUuid
        {
            get
            {
                return properties.Contains("OriginalCallUuid") ? (string)properties["OriginalCallUuid"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OriginalCallUuid"] = value;
            }
        }

        public override string PartyUuid
        {
            get
            {
                return properties.Contains("PartyUuid") ? (string)properties["PartyUuid"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["PartyUuid"] = value;
            }
        }

        public override string RefCallUuid
        {
            get
            {
                return properties.Contains("RefCallUuid") ? (string)properties["RefCallUuid"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["RefCallUuid"] = value;
            }
        }

        public override Reliability Reliability
        {
            get
            {
                return properties.Contains("Reliability") ? (Reliability)properties["Reliability"] : (Reliability)NullValues.GetDefault(typeof(Reliability));
            }
            set
            {
                properties["Reliability"] = value;
            }
        }

        public override long ServerStartTime
        {
            get
            {
                return properties.Contains("ServerStartTime") ? (long)properties["ServerStartTime"] : (long)NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["ServerStartTime"] = value;
            }
        }

        public override long EventSequenceNumber
        {
            get
            {
                return properties.Contains("EventSequenceNumber") ? (long)properties["EventSequenceNumber"] : (long)NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["EventSequenceNumber"] = value;
            }
        }

        public override MediaType MediaType
        {
            get
            {
                return properties.Contains("MediaType") ? (MediaType)properties["MediaType"] : (MediaType)NullValues.GetDefault(typeof(MediaType));
            }
            set
            {
                properties["MediaType"] = value;
            }
        }

        public override CallType LocalCallType
        {
            get
            {
                return properties.Contains("LocalCallType") ? (CallType)properties["LocalCallType"] : (CallType)NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["LocalCallType"] = value;
            }
        }

        public override CallType PropagatedCallType
        {
            get
            {
                return properties.Contains("PropagatedCallType") ? (CallType)properties["PropagatedCallType"] : (CallType)NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["PropagatedCallType"] = value;
            }
        }

        public override string SubscriptionID
        {
            get
            {
                return properties.Contains("SubscriptionID") ? (string)properties["SubscriptionID"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["SubscriptionID"] = value;
            }
        }

        /// <summary>
        /// CallHistory has no wire identifier and no lazy parsing. Its value comes only from a
        /// constructor argument, this setter, or a direct write to Properties, because the indexer
        /// setter has no branch for it.
        /// </summary>
        public override CallHistoryInfo CallHistory
        {
            get
            {
                return properties.Contains("CallHistory") ? (CallHistoryInfo)properties["CallHistory"] : (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
            }
            set
            {
                properties["CallHistory"] = value;
            }
        }

        /// <summary>
        /// Time is set by the TimeStamp constructor and the full constructor. Like CallHistory, it
        /// is not handled by the indexer setter.
        /// </summary>
        public override TimeStamp Time
        {
            get
            {
                return properties.Contains("Time") ? (TimeStamp)properties["Time"] : (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
            }
            set
            {
                properties["Time"] = value;
            }
        }

        public override string DN
        {
            get
            {
                return properties.Contains("DN") ? (string)properties["DN"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["DN"] = value;
            }
        }

        /// <summary>
        /// This is stored under "CMTimeStamp" even though its attrsInfo attribute name is
        /// "AttributeTimeStamp". The value is a long.
        /// </summary>
        public override long CMTimeStamp
        {
            get
            {
                return properties.Contains("CMTimeStamp") ? (long)properties["CMTimeStamp"] : (long)NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["CMTimeStamp"] = value;
            }
        }

        public override int PartyType
        {
            get
            {
                return properties.Contains("PartyType") ? (int)properties["PartyType"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["PartyType"] = value;
            }
        }

        public override int PartyState
        {
            get
            {
                return properties.Contains("PartyState") ? (int)properties["PartyState"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["PartyState"] = value;
            }
        }

        public override int Dbid
        {
            get
            {
                return properties.Contains("Dbid") ? (int)properties["Dbid"] : (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["Dbid"] = value;
            }
        }

        /// <summary>
        /// Returns the stored array itself. Changing its elements changes the event's ISLinkList.
        /// </summary>
        public override byte[] ISLinkList
        {
            get
            {
                return properties.Contains("ISLinkList") ? (byte[])properties["ISLinkList"] : (byte[])NullValues.GetDefault(typeof(byte[]));
            }
            set
            {
                properties["ISLinkList"] = value;
            }
        }

        public override string RefParty
        {
            get
            {
                return properties.Contains("RefParty") ? (string)properties["RefParty"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["RefParty"] = value;
            }
        }

        public override string CtrlParty
        {
            get
            {
                return properties.Contains("CtrlParty") ? (string)properties["CtrlParty"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CtrlParty"] = value;
            }
        }

        public override string DialedNumber
        {
            get
            {
                return properties.Contains("DialedNumber") ? (string)properties["DialedNumber"] : (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["DialedNumber"] = value;
            }
        }

        /// <summary>
        /// OriginConnID is decoded lazily with ConnectionIdCodec, following the same check, Parse
        /// and re-check order as the other connection IDs.
        /// </summary>
        public override ConnectionId OriginConnID
        {
            get
            {
                if (lazyParser.HasAttribute("OriginConnID") && !properties.Contains("OriginConnID"))   
                {
                    lazyParser.Parse("OriginConnID");
                }
                
                return properties.Contains("OriginConnID") ? (ConnectionId)properties["OriginConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["OriginConnID"] = value;
            }
        }

        /// <summary>
        /// RefConnID is the last of the twelve codec-backed getters. Its attrsInfo entry is a
        /// CodecAttributeInfo for ConnectionIdCodec, which matches this lazy path.
        /// </summary>
        public override ConnectionId RefConnID
        {
            get
            {
                if (lazyParser.HasAttribute("RefConnID") && !properties.Contains("RefConnID"))   
                {
                    lazyParser.Parse("RefConnID");
                }
                
                return properties.Contains("RefConnID") ? (ConnectionId)properties["RefConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["RefConnID"] = value;
            }
        }
        
        //-----------------------------------
        // IDataSupport
        //-----------------------------------

        public IDictionary Properties
        {
            // Returns the live dictionary, not a copy. Writes through it skip the indexer's casts,
            // so a wrongly typed value is only detected when a typed getter casts it. For example,
            // storing 5L under "CallID" makes CallID throw InvalidCastException.
            get
            {
                return properties;
            }
        }

        public IDictionary AttrsInfo
        {
            get
            {
                // Returns the static table itself, so all instances see the same object. It lists
                // ReferenceID, CallHistory and Time, as well as the attributes set by the full
                // constructor.
                return attrsInfo;
            }
        }

        //-----------------------------------
        // IEndpointSupport
        //-----------------------------------

        Endpoint IEndpointSupport.Endpoint
        {
            // The getter reads the base class's Endpoint property, while the setter writes the
            // base's end_point field directly. The two sides reach the endpoint through different
            // members.
            get
            {
                return base.Endpoint;
            }
            set
            {
                end_point = value;
            }
        }

        //-----------------------------------
        // IProtocolDescriptionSupport
        //-----------------------------------

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            // Stores the description in the base's protocolDescr field with no check, so passing
            // null replaces any earlier value.
            protocolDescr = pd;
        }

        //-----------------------------------
        // IUpdatableProtocolId
        //-----------------------------------

        public void SetProtocolId(int prot_id)
        {
            // Writes the base's protId field. Each call overwrites the previous id.
            protId = prot_id;
        }

        ArrayList packagers;

        public IList CustomPackagers
        {
            get { return packagers; }
        }

        //-----------------------------------
        // IReferenceable
        //-----------------------------------

        public object RetrieveReference()
        {
            // A missing ReferenceID gives null rather than the int default. This lets callers tell
            // an unset reference apart from one that was set to zero.
            if (!properties.Contains("ReferenceID"))
            {
                return null;
            }

            // The int from the ReferenceID getter is boxed into an object. For example, after
            // UpdateReference(7) this returns a boxed 7.
            return ReferenceID;
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves any existing ReferenceID as it is, rather than clearing it
            // or throwing.
            if (reference == null) return;

            // The object must be a boxed int. Passing a boxed long such as 7L throws
            // InvalidCastException, and ReferenceID is not changed.
            ReferenceID = (int)reference;
        }

        //-----------------------------------
        // Helpers
        //-----------------------------------

        public override object this[string name]
        {
            // This is untyped access. A stored value is returned as an object, a name the parser
            // holds is decoded first, and any other name gives null. Unlike the typed getters, no
            // NullValues default is used, and parsing happens for any name the parser reports, not
            // only the twelve codec names.
            get
            {
                if (properties.Contains(name))
                {
                    return properties[name];
                }

                // A name not in properties is parsed only if the parser reports it. Otherwise the
                // dictionary lookup below returns null for the missing key.
                if (lazyParser.HasAttribute(name))   
                    lazyParser.Parse(name);

                return properties[name];
            }
            // Stores a value only when the name matches one of the branches. Each branch casts to
            // the attribute's declared type, so a value of the wrong type throws before anything
            // is stored. Unknown names, null names, and the names CallHistory and Time match no
            // branch and are ignored without any error.
            set
            {
                // string.Compare is case-sensitive here, so "accessnumber" matches no branch. The
                // tests run in order, and the first match stores the value and returns.
                if (string.Compare(name, "AccessNumber") == 0)
                {
                    // Casting null to string succeeds, so a null AccessNumber is stored as a
                    // present key and its getter then returns null.
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "AddressInfoStatus") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "AddressInfoType") == 0)
                {
                    properties[name] = (AddressInfoType)value;
                    return;
                }
                if (string.Compare(name, "AddressType") == 0)
                {
                    properties[name] = (AddressType)value;
                    return;
                }
                if (string.Compare(name, "AgentID") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "AgentWorkMode") == 0)
                {
                    properties[name] = (AgentWorkMode)value;
                    return;
                }
                if (string.Compare(name, "ANI") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "ApplicationName") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                // Unboxing needs the exact type. indexer["CallID"] = 5 stores 5, while
                // indexer["CallID"] = 5L throws InvalidCastException and leaves the old value in
                // place.
                if (string.Compare(name, "CallID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "CallInfoType") == 0)
                {
                    properties[name] = (CallInfoType)value;
                    return;
                }
                if (string.Compare(name, "CallState") == 0)
                {
                    // A null value for an int attribute such as CallState throws
                    // NullReferenceException when it is unboxed, so such a key cannot be set to
                    // null through the indexer.
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "CallType") == 0)
                {
                    properties[name] = (CallType)value;
                    return;
                }
                // Once Capabilities is stored here, its getter finds the key and never asks the
                // lazy parser, even if raw data for it is still held.
                if (string.Compare(name, "Capabilities") == 0)
                {
                    properties[name] = (EventMask)value;
                    return;
                }
                if (string.Compare(name, "Cause") == 0)
                {
                    properties[name] = (Cause)value;
                    return;
                }
                if (string.Compare(name, "ClientID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "CollectedDigits") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                // Assigning a ConnectionId through the indexer has the same effect as the ConnID
                // setter: the stored value takes the place of any lazily decoded one.
                if (string.Compare(name, "ConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if (string.Compare(name, "CustomerID") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "DNIS") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "ErrorCode") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "ErrorMessage") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "Extensions") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
                if (string.Compare(name, "FileHandle") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "FirstTransferConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if (string.Compare(name, "ForwardMode") == 0)
                {
                    properties[name] = (ForwardMode)value;
                    return;
                }
                if (string.Compare(name, "HomeLocation") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "LastCollectedDigit") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "LastTransferConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if (string.Compare(name, "Location") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "LocationInfoType") == 0)
                {
                    properties[name] = (LocationInfoType)value;
                    return;
                }
                if (string.Compare(name, "MakeCallType") == 0)
                {
                    properties[name] = (MakeCallType)value;
                    return;
                }
                if (string.Compare(name, "MonitorNextCallType") == 0)
                {
                    properties[name] = (MonitorNextCallType)value;
                    return;
                }
                // NetworkCallID requires a boxed long. indexer["NetworkCallID"] = 42 passes an int
                // and throws InvalidCastException, so callers must write 42L.
                if (string.Compare(name, "NetworkCallID") == 0)
                {
                    properties[name] = (long)value;
                    return;
                }
                if (string.Compare(name, "NetworkCallState") == 0)
                {
                    properties[name] = (NetworkCallState)value;
                    return;
                }
                if (string.Compare(name, "NetworkDestDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "NetworkDestState") == 0)
                {
                    properties[name] = (NetworkDestState)value;
                    return;
                }
                if (string.Compare(name, "NetworkNodeID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "NetworkOrigDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "NetworkPartyRole") == 0)
                {
                    properties[name] = (NetworkPartyRole)value;
                    return;
                }
                if (string.Compare(name, "OtherDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "OtherDNRole") == 0)
                {
                    properties[name] = (DNRole)value;
                    return;
                }
                if (string.Compare(name, "OtherQueue") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "OtherTrunk") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "Place") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "PreviousConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if (string.Compare(name, "PrivateMsgID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "Reasons") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
                if (string.Compare(name, "RemoteDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                // This works like UpdateReference except for null: here a null value throws when
                // unboxed to int, while UpdateReference ignores null.
                if (string.Compare(name, "ReferenceID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "RegistrationCode") == 0)
                {
                    // RegistrationCode is cast to ServerRole, so a boxed value of any other enum
                    // type throws.
                    properties[name] = (ServerRole)value;
                    return;
                }
                if (string.Compare(name, "RouteType") == 0)
                {
                    properties[name] = (RouteType)value;
                    return;
                }
                if (string.Compare(name, "ServerRole") == 0)
                {
                    properties[name] = (ServerRole)value;
                    return;
                }
                if (string.Compare(name, "ServerVersion") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "ServerXCapabilities") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "SessionID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "ThirdPartyDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "ThirdPartyDNRole") == 0)
                {
                    properties[name] = (DNRole)value;
                    return;
                }
                if (string.Compare(name, "ThirdPartyQueue") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "ThirdPartyTrunk") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "ThisDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "ThisDNRole") == 0)
                {
                    properties[name] = (DNRole)value;
                    return;
                }
                if (string.Compare(name, "ThisQueue") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "ThisTrunk") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "Timeout") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "TransferConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if (string.Compare(name, "TransferredNetworkCallID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "TransferredNetworkNodeID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "TreatmentParameters") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
                if (string.Compare(name, "TreatmentType") == 0)
                {
                    properties[name] = (TreatmentType)value;
                    return;
                }
                // UserData set here must be a KeyValueCollection or null. After it is set, the
                // lazy parser is skipped for this name.
                if (string.Compare(name, "UserData") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
                if (string.Compare(name, "UserEvent") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "XReferenceID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "CallUuid") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "NewCallUuid") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "OriginalCallUuid") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "PartyUuid") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "RefCallUuid") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "Reliability") == 0)
                {
                    properties[name] = (Reliability)value;
                    return;
                }
                if (string.Compare(name, "ServerStartTime") == 0)
                {
                    properties[name] = (long)value;
                    return;
                }
                if (string.Compare(name, "EventSequenceNumber") == 0)
                {
                    properties[name] = (long)value;
                    return;
                }
                if (string.Compare(name, "MediaType") == 0)
                {
                    properties[name] = (MediaType)value;
                    return;
                }
                if (string.Compare(name, "LocalCallType") == 0)
                {
                    properties[name] = (CallType)value;
                    return;
                }
                if (string.Compare(name, "PropagatedCallType") == 0)
                {
                    properties[name] = (CallType)value;
                    return;
                }
                if (string.Compare(name, "SubscriptionID") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "DN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                // The key is "CMTimeStamp" and the value must be a boxed long, matching both the
                // getter and the attrsInfo type.
                if (string.Compare(name, "CMTimeStamp") == 0)
                {
                    properties[name] = (long)value;
                    return;
                }
                if (string.Compare(name, "PartyType") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "PartyState") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "Dbid") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "ISLinkList") == 0)
                {
                    // A null array is accepted and stored as present. An object that is not a
                    // byte[] throws InvalidCastException.
                    properties[name] = (byte[])value;
                    return;
                }
                if (string.Compare(name, "RefParty") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "CtrlParty") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "DialedNumber") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (string.Compare(name, "OriginConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }
                // This is the last branch. A name that reaches past it is dropped without storing
                // anything or raising an error.
                if (string.Compare(name, "RefConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }
            }
        }

        /// <summary>
        /// True when the value is already stored or the parser can still produce it. This means
        /// Contains can be true while Properties has no key for the name. After the full
        /// constructor, every name it sets reports true even when the stored value is null.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            // Formatting is left to ToStringHelper, and both flags are passed through unchanged.
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
