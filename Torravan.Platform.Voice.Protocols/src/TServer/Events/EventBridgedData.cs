/*
 * Holds the attributes of one bridged TServer event in a dictionary keyed by attribute name, with
 * a static per-type table giving each attribute's CLR type, name string, id string and flags.
 * Typed property overrides read from that dictionary and fall back to NullValues defaults when a
 * key is absent. Ten codec-registered attributes (five connection ids, four key-value collections
 * and the event mask) first ask the CodecLazyParser to decode a pending value, then read the
 * dictionary again. The string indexer and Contains give name-based access over the same
 * dictionary and parser. Interface members let outside code set the endpoint, protocol description
 * and id, and read or update ReferenceID as the reference. Every path meets at the same key
 * strings, so a name in attrsInfo, in properties and in a parser call must be spelled identically.
 */
namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    using System;
    using System.Collections;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Voice.Protocols.Internal;

    /// <summary>
    /// The Serializable attribute marks instance state, including the property dictionary and the
    /// lazy parser field, for runtime serialization; the static attribute table is not part of any
    /// instance. The class is sealed and internal, so the overrides below are final for this event
    /// type.
    /// </summary>
    [Serializable]
    internal sealed class EventBridgedData : EventBridged, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor. It maps each
        /// attribute key to an AttributeInfo or CodecAttributeInfo carrying the CLR type, a name
        /// string, an id string and flags. Its keys are the same strings used in the properties
        /// dictionary, so a key spelled differently here than in a property would leave the two
        /// unable to see each other.
        /// </summary>
        private static readonly System.Collections.Hashtable attrsInfo;

        /// <summary>
        /// Created in the parameterless constructor with this instance as its owner; every other
        /// instance constructor chains to this(), so the field is set once construction ends.
        /// Codec-backed getters, the indexer and Contains ask it whether an attribute is still
        /// pending and tell it to parse by key.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        private System.Collections.ArrayList packagers;
        /// <summary>
        /// Returns the same parser instance that the getters and Contains consult, not a new one.
        /// </summary>
        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        /// <summary>
        /// Passes the enum type and raw integer straight to TServerEnumDescription, for example
        /// typeof(Cause) with the int value of a Cause; nothing here caches or checks the result.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Holds every attribute value that has been set or decoded, keyed by attribute name. A
        /// HybridDictionary built with the default constructor compares keys case-sensitively, so
        /// "ConnID" and "ConnId" would be different entries. Every getter treats a present key as a
        /// present value, even when the stored value is null or zero.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        /// <summary>
        /// Field initializers, among them the properties dictionary, run in this constructor before
        /// the parser is bound to this instance; the other instance constructors get both only by
        /// chaining here.
        /// </summary>
        public EventBridgedData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores every listed attribute unconditionally, so afterwards the dictionary holds all of
        /// them and no typed getter falls back to NullValues or the lazy parser; passing callID 0,
        /// for example, leaves CallID reading 0 from the dictionary rather than from GetDefault.
        /// ReferenceID has no parameter, stays absent, and RetrieveReference returns null until
        /// something sets it.
        /// </summary>
        public EventBridgedData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time) :
            this()
        {
            // Assignments follow the parameter list, not attrsInfo's order; when adding an
            // attribute, the key written here must equal the one used by its property, by
            // attrsInfo and by the indexer setter.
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
            // Codec-backed values such as this connection id are stored as ready objects, so later
            // ConnID reads find the key and never call the lazy parser.
            properties["ConnID"] = connID;
            properties["CustomerID"] = customerID;
            properties["DNIS"] = dNIS;
            properties["ErrorCode"] = errorCode;
            properties["ErrorMessage"] = errorMessage;
            // The collection reference is stored as passed, not copied, so later changes the
            // caller makes through its own reference show up through Extensions; the same holds
            // for Reasons, TreatmentParameters and UserData.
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
            // NetworkCallID is the long parameter here while TransferredNetworkCallID is int;
            // getters unbox with their exact type, so each box must keep the type it was stored
            // with.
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
            // RegistrationCode is stored as a ServerRole, the same enum used for ServerRole two
            // lines below, matching its attrsInfo entry.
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
            // CallHistory and Time are stored like the other attributes, although attrsInfo builds
            // their entries with a shorter AttributeInfo overload.
            properties["CallHistory"] = callHistory;
            properties["Time"] = time;
        }

        /// <summary>
        /// Runs once before the type is first used, so all instances share the table built here.
        /// Entries come in three kinds: plain AttributeInfo for ints, longs, strings and enums;
        /// CodecAttributeInfo with a codec type argument for the ten attributes whose getters go
        /// through the lazy parser; and CallHistory and Time, built with a five-argument overload.
        /// </summary>
        static EventBridgedData()
        {
            // Hashtable with the default comparer, so its keys are case-sensitive like the
            // instance dictionary's.
            attrsInfo = new System.Collections.Hashtable();
            // Each entry passes a CLR type, a name string with an Attribute prefix, an id string
            // and four flags; the type given agrees with the cast used in the matching getter and
            // in the indexer setter, so changing one means changing all three.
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
            // EventMaskCodec serves only Capabilities; it is one of the ten CodecAttributeInfo
            // entries, and each of those ten keys has a getter that checks the lazy parser before
            // reading the dictionary.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
            attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
            attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
            // ConnectionIdCodec serves five attributes: ConnID, FirstTransferConnID,
            // LastTransferConnID, PreviousConnID and TransferConnID.
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
            attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
            // KeyValueCodec serves four collection attributes: Extensions, Reasons,
            // TreatmentParameters and UserData.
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
            // Registered as long, as are ServerStartTime and EventSequenceNumber; every other
            // numeric attribute in this table is int.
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
            // ReferenceID is the only entry here that the full-argument constructor does not fill;
            // it is set through its property, the indexer or UpdateReference.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            // RegistrationCode is typed as ServerRole, the same enum as the ServerRole entry two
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
            attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
            attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
            attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
            attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
            attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
            attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
            // CallHistory and Time use a five-argument overload and names without the Attribute
            // prefix. Neither name is in the indexer setter's chain, so they are set only through
            // their properties, the full constructor, the Time constructor or the Properties
            // dictionary.
            attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
            attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
        }

        /// <summary>
        /// Fills only Time; every other attribute stays absent, so typed getters return NullValues
        /// defaults or parse lazily for all of them.
        /// </summary>
        public EventBridgedData(TimeStamp time) :
            this()
        {
            properties["Time"] = time;
        }

        /// <summary>
        /// Plain attributes follow one pattern: return the stored value when the key exists,
        /// otherwise the NullValues default for the declared type. The lazy parser is never
        /// consulted for these.
        /// </summary>
        public override String AccessNumber
        {
            get
            {
                // Presence, not value, decides: after AccessNumber is set to null the key exists,
                // so this returns null instead of the GetDefault result.
                if (properties.Contains("AccessNumber"))
                    return (string)properties["AccessNumber"];
                // Reached only when the key was never stored; the default comes from NullValues
                // rather than from the language's default for string.
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                // Writes straight to the dictionary with no checks; the indexer with
                // "AccessNumber" reaches the same entry, so whichever wrote last wins.
                properties["AccessNumber"] = value;

            }
        }
        /// <summary>
        /// The int cast unboxes, so a boxed long or short placed in the key through Properties
        /// makes this getter throw InvalidCastException instead of converting.
        /// </summary>
        public override int AddressInfoStatus
        {
            get
            {
                if (properties.Contains("AddressInfoStatus"))
                    return (int)properties["AddressInfoStatus"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["AddressInfoStatus"] = value;

            }
        }
        /// <summary>
        /// Enum getters unbox the stored object as the enum; the indexer setter casts to this same
        /// enum before storing, so values written there read back here.
        /// </summary>
        public override AddressInfoType AddressInfoType
        {
            get
            {
                if (properties.Contains("AddressInfoType"))
                    return (AddressInfoType)properties["AddressInfoType"];
                return (AddressInfoType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(AddressInfoType));
            }
            set
            {
                properties["AddressInfoType"] = value;

            }
        }
        /// <summary>
        /// An absent key yields the value NullValues gives for AddressType, not
        /// default(AddressType) from the language.
        /// </summary>
        public override AddressType AddressType
        {
            get
            {
                if (properties.Contains("AddressType"))
                    return (AddressType)properties["AddressType"];
                return (AddressType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(AddressType));
            }
            set
            {
                properties["AddressType"] = value;

            }
        }
        /// <summary>
        /// String attributes accept null through the setter; the stored null comes back as is
        /// because only the key's presence is checked.
        /// </summary>
        public override String AgentID
        {
            get
            {
                if (properties.Contains("AgentID"))
                    return (string)properties["AgentID"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["AgentID"] = value;

            }
        }
        /// <summary>
        /// Not codec-registered, so no lazy path: if the dictionary lacks AgentWorkMode the default
        /// is returned at once without asking the parser.
        /// </summary>
        public override AgentWorkMode AgentWorkMode
        {
            get
            {
                if (properties.Contains("AgentWorkMode"))
                    return (AgentWorkMode)properties["AgentWorkMode"];
                return (AgentWorkMode)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(AgentWorkMode));
            }
            set
            {
                properties["AgentWorkMode"] = value;

            }
        }
        /// <summary>
        /// The key is all capitals; since keys compare case-sensitively, a lookup under "Ani"
        /// through the indexer or Properties would miss this entry.
        /// </summary>
        public override String ANI
        {
            get
            {
                if (properties.Contains("ANI"))
                    return (string)properties["ANI"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ANI"] = value;

            }
        }
        /// <summary>
        /// The full constructor stores whatever string it is given, so passing null there makes
        /// this return null rather than the default.
        /// </summary>
        public override String ApplicationName
        {
            get
            {
                if (properties.Contains("ApplicationName"))
                    return (string)properties["ApplicationName"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ApplicationName"] = value;

            }
        }
        /// <summary>
        /// On an instance built with the full constructor, CallID reads the stored value even when
        /// it is 0, and Contains("CallID") is true.
        /// </summary>
        public override int CallID
        {
            get
            {
                if (properties.Contains("CallID"))
                    return (int)properties["CallID"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["CallID"] = value;

            }
        }
        /// <summary>
        /// Enum-typed; its readable text can be obtained through GetEnumDescription with
        /// typeof(CallInfoType) and the value cast to int.
        /// </summary>
        public override CallInfoType CallInfoType
        {
            get
            {
                if (properties.Contains("CallInfoType"))
                    return (CallInfoType)properties["CallInfoType"];
                return (CallInfoType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallInfoType));
            }
            set
            {
                properties["CallInfoType"] = value;

            }
        }
        /// <summary>
        /// Kept as a plain int, unlike CallType and CallInfoType, which are enums; no mapping to
        /// named states happens here.
        /// </summary>
        public override int CallState
        {
            get
            {
                if (properties.Contains("CallState"))
                    return (int)properties["CallState"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["CallState"] = value;

            }
        }
        /// <summary>
        /// CallType is also the type of LocalCallType and PropagatedCallType, each under its own
        /// key, so setting one never changes the others.
        /// </summary>
        public override CallType CallType
        {
            get
            {
                if (properties.Contains("CallType"))
                    return (CallType)properties["CallType"];
                return (CallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["CallType"] = value;

            }
        }
        /// <summary>
        /// First codec-backed getter. While an EventMask is still pending, the first read sees
        /// HasAttribute true and no dictionary key, calls Parse("Capabilities"), then reads the
        /// dictionary; a later read finds the key and skips parsing. If Parse stores nothing under
        /// the key, the NullValues default for EventMask is returned.
        /// </summary>
        public override EventMask Capabilities
        {
            get
            {
                // Parse is not called once a value is present, so a value assigned through the
                // setter is what this returns even while the parser still reports the attribute.
                if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
                    lazyParser.Parse("Capabilities");
                if (properties.Contains("Capabilities"))
                    return (EventMask)properties["Capabilities"];

                return (EventMask)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(EventMask));
            }
            set
            {
                // Storing here makes the dictionary hold the key, which short-circuits any later
                // call to Parse for Capabilities.
                properties["Capabilities"] = value;
            }
        }
        /// <summary>
        /// Enum value; GetEnumDescription(typeof(Cause), (int)Cause) gives its text through the
        /// same lookup table class.
        /// </summary>
        public override Cause Cause
        {
            get
            {
                if (properties.Contains("Cause"))
                    return (Cause)properties["Cause"];
                return (Cause)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Cause));
            }
            set
            {
                properties["Cause"] = value;

            }
        }
        /// <summary>
        /// Int attribute with no lazy path; a missing key reads as the NullValues default for int.
        /// </summary>
        public override int ClientID
        {
            get
            {
                if (properties.Contains("ClientID"))
                    return (int)properties["ClientID"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ClientID"] = value;

            }
        }
        /// <summary>
        /// Kept as a string, while LastCollectedDigit is a separate int attribute under its own
        /// key; setting one leaves the other unchanged.
        /// </summary>
        public override String CollectedDigits
        {
            get
            {
                if (properties.Contains("CollectedDigits"))
                    return (string)properties["CollectedDigits"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CollectedDigits"] = value;

            }
        }
        /// <summary>
        /// Codec-backed like Capabilities, with ConnectionIdCodec; pending data is parsed on first
        /// read and then served from the dictionary.
        /// </summary>
        public override ConnectionId ConnID
        {
            get
            {
                // The key passed to Parse must be the same string used in attrsInfo and in
                // properties, since the re-read below looks up exactly this name.
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                    lazyParser.Parse("ConnID");
                if (properties.Contains("ConnID"))
                    return (ConnectionId)properties["ConnID"];

                // Reached when nothing was stored and nothing pending produced a value; the result
                // is whatever NullValues gives for ConnectionId.
                return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["ConnID"] = value;
            }
        }
        /// <summary>
        /// String attribute with no lazy path; absent reads as the NullValues default.
        /// </summary>
        public override String CustomerID
        {
            get
            {
                if (properties.Contains("CustomerID"))
                    return (string)properties["CustomerID"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CustomerID"] = value;

            }
        }
        /// <summary>
        /// String attribute; stored and returned as is, including null.
        /// </summary>
        public override String DNIS
        {
            get
            {
                if (properties.Contains("DNIS"))
                    return (string)properties["DNIS"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["DNIS"] = value;

            }
        }
        /// <summary>
        /// ErrorCode and ErrorMessage live under independent keys; setting one neither sets nor
        /// clears the other.
        /// </summary>
        public override int ErrorCode
        {
            get
            {
                if (properties.Contains("ErrorCode"))
                    return (int)properties["ErrorCode"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ErrorCode"] = value;

            }
        }
        /// <summary>
        /// Null can be stored and is then returned instead of the default, because the key exists.
        /// </summary>
        public override String ErrorMessage
        {
            get
            {
                if (properties.Contains("ErrorMessage"))
                    return (string)properties["ErrorMessage"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ErrorMessage"] = value;

            }
        }
        /// <summary>
        /// KeyValueCodec-backed; the returned collection is the object in the dictionary itself, so
        /// changes made to it are changes to this event's Extensions.
        /// </summary>
        public override KeyValueCollection Extensions
        {
            get
            {
                // Parsing happens at most once through this path, since after a value lands in the
                // dictionary the Contains check is false.
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                    lazyParser.Parse("Extensions");
                if (properties.Contains("Extensions"))
                    return (KeyValueCollection)properties["Extensions"];

                return (KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["Extensions"] = value;
            }
        }
        /// <summary>
        /// Int attribute with no lazy path; the NullValues default is returned when absent.
        /// </summary>
        public override int FileHandle
        {
            get
            {
                if (properties.Contains("FileHandle"))
                    return (int)properties["FileHandle"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["FileHandle"] = value;

            }
        }
        /// <summary>
        /// One of five ConnectionId attributes; this getter asks the parser only for its own key,
        /// not for the other four.
        /// </summary>
        public override ConnectionId FirstTransferConnID
        {
            get
            {
                if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
                    lazyParser.Parse("FirstTransferConnID");
                if (properties.Contains("FirstTransferConnID"))
                    return (ConnectionId)properties["FirstTransferConnID"];

                return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["FirstTransferConnID"] = value;
            }
        }
        /// <summary>
        /// Enum attribute read without any parsing step.
        /// </summary>
        public override ForwardMode ForwardMode
        {
            get
            {
                if (properties.Contains("ForwardMode"))
                    return (ForwardMode)properties["ForwardMode"];
                return (ForwardMode)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ForwardMode));
            }
            set
            {
                properties["ForwardMode"] = value;

            }
        }
        /// <summary>
        /// String attribute; Location and HomeLocation are separate keys.
        /// </summary>
        public override String HomeLocation
        {
            get
            {
                if (properties.Contains("HomeLocation"))
                    return (string)properties["HomeLocation"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["HomeLocation"] = value;

            }
        }
        /// <summary>
        /// Int attribute, separate from the string CollectedDigits.
        /// </summary>
        public override int LastCollectedDigit
        {
            get
            {
                if (properties.Contains("LastCollectedDigit"))
                    return (int)properties["LastCollectedDigit"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["LastCollectedDigit"] = value;

            }
        }
        /// <summary>
        /// ConnectionId attribute with the same pending-parse-then-read order as ConnID.
        /// </summary>
        public override ConnectionId LastTransferConnID
        {
            get
            {
                if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
                    lazyParser.Parse("LastTransferConnID");
                if (properties.Contains("LastTransferConnID"))
                    return (ConnectionId)properties["LastTransferConnID"];

                return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["LastTransferConnID"] = value;
            }
        }
        /// <summary>
        /// String attribute, independent of LocationInfoType below.
        /// </summary>
        public override String Location
        {
            get
            {
                if (properties.Contains("Location"))
                    return (string)properties["Location"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["Location"] = value;

            }
        }
        /// <summary>
        /// Enum describing the location data; stored under its own key and never parsed lazily.
        /// </summary>
        public override LocationInfoType LocationInfoType
        {
            get
            {
                if (properties.Contains("LocationInfoType"))
                    return (LocationInfoType)properties["LocationInfoType"];
                return (LocationInfoType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(LocationInfoType));
            }
            set
            {
                properties["LocationInfoType"] = value;

            }
        }
        /// <summary>
        /// Enum attribute; no lazy path.
        /// </summary>
        public override MakeCallType MakeCallType
        {
            get
            {
                if (properties.Contains("MakeCallType"))
                    return (MakeCallType)properties["MakeCallType"];
                return (MakeCallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(MakeCallType));
            }
            set
            {
                properties["MakeCallType"] = value;

            }
        }
        /// <summary>
        /// Enum attribute; no lazy path.
        /// </summary>
        public override MonitorNextCallType MonitorNextCallType
        {
            get
            {
                if (properties.Contains("MonitorNextCallType"))
                    return (MonitorNextCallType)properties["MonitorNextCallType"];
                return (MonitorNextCallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(MonitorNextCallType));
            }
            set
            {
                properties["MonitorNextCallType"] = value;

            }
        }
        /// <summary>
        /// Long-typed: storing 5 (a boxed int) through Properties would make this getter's unboxing
        /// throw InvalidCastException, and the indexer setter's (long) cast fails the same way, so
        /// callers must pass 5L.
        /// </summary>
        public override long NetworkCallID
        {
            get
            {
                if (properties.Contains("NetworkCallID"))
                    return (long)properties["NetworkCallID"];
                return (long)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["NetworkCallID"] = value;

            }
        }
        /// <summary>
        /// Enum attribute; no lazy path.
        /// </summary>
        public override NetworkCallState NetworkCallState
        {
            get
            {
                if (properties.Contains("NetworkCallState"))
                    return (NetworkCallState)properties["NetworkCallState"];
                return (NetworkCallState)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkCallState));
            }
            set
            {
                properties["NetworkCallState"] = value;

            }
        }
        /// <summary>
        /// String attribute; NetworkDestDN and NetworkOrigDN are separate keys.
        /// </summary>
        public override String NetworkDestDN
        {
            get
            {
                if (properties.Contains("NetworkDestDN"))
                    return (string)properties["NetworkDestDN"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["NetworkDestDN"] = value;

            }
        }
        /// <summary>
        /// Enum attribute; no lazy path.
        /// </summary>
        public override NetworkDestState NetworkDestState
        {
            get
            {
                if (properties.Contains("NetworkDestState"))
                    return (NetworkDestState)properties["NetworkDestState"];
                return (NetworkDestState)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkDestState));
            }
            set
            {
                properties["NetworkDestState"] = value;

            }
        }
        /// <summary>
        /// Int, unlike the long NetworkCallID; the two cannot share boxed values.
        /// </summary>
        public override int NetworkNodeID
        {
            get
            {
                if (properties.Contains("NetworkNodeID"))
                    return (int)properties["NetworkNodeID"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["NetworkNodeID"] = value;

            }
        }
        /// <summary>
        /// String attribute returned as stored.
        /// </summary>
        public override String NetworkOrigDN
        {
            get
            {
                if (properties.Contains("NetworkOrigDN"))
                    return (string)properties["NetworkOrigDN"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["NetworkOrigDN"] = value;

            }
        }
        /// <summary>
        /// Enum attribute; no lazy path.
        /// </summary>
        public override NetworkPartyRole NetworkPartyRole
        {
            get
            {
                if (properties.Contains("NetworkPartyRole"))
                    return (NetworkPartyRole)properties["NetworkPartyRole"];
                return (NetworkPartyRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkPartyRole));
            }
            set
            {
                properties["NetworkPartyRole"] = value;

            }
        }
        /// <summary>
        /// String attribute; OtherDN, OtherQueue, OtherTrunk and OtherDNRole are four independent
        /// keys.
        /// </summary>
        public override String OtherDN
        {
            get
            {
                if (properties.Contains("OtherDN"))
                    return (string)properties["OtherDN"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OtherDN"] = value;

            }
        }
        /// <summary>
        /// DNRole is shared with ThirdPartyDNRole and ThisDNRole, each under its own key.
        /// </summary>
        public override DNRole OtherDNRole
        {
            get
            {
                if (properties.Contains("OtherDNRole"))
                    return (DNRole)properties["OtherDNRole"];
                return (DNRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole));
            }
            set
            {
                properties["OtherDNRole"] = value;

            }
        }
        /// <summary>
        /// String attribute returned as stored.
        /// </summary>
        public override String OtherQueue
        {
            get
            {
                if (properties.Contains("OtherQueue"))
                    return (string)properties["OtherQueue"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OtherQueue"] = value;

            }
        }
        /// <summary>
        /// Int attribute; absent reads as the NullValues default.
        /// </summary>
        public override int OtherTrunk
        {
            get
            {
                if (properties.Contains("OtherTrunk"))
                    return (int)properties["OtherTrunk"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["OtherTrunk"] = value;

            }
        }
        /// <summary>
        /// String attribute returned as stored.
        /// </summary>
        public override String Place
        {
            get
            {
                if (properties.Contains("Place"))
                    return (string)properties["Place"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["Place"] = value;

            }
        }
        /// <summary>
        /// ConnectionId attribute parsed lazily on first read when pending.
        /// </summary>
        public override ConnectionId PreviousConnID
        {
            get
            {
                if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
                    lazyParser.Parse("PreviousConnID");
                if (properties.Contains("PreviousConnID"))
                    return (ConnectionId)properties["PreviousConnID"];

                return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["PreviousConnID"] = value;
            }
        }
        /// <summary>
        /// Int attribute; no lazy path.
        /// </summary>
        public override int PrivateMsgID
        {
            get
            {
                if (properties.Contains("PrivateMsgID"))
                    return (int)properties["PrivateMsgID"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["PrivateMsgID"] = value;

            }
        }
        /// <summary>
        /// KeyValueCodec-backed; like Extensions, the returned collection is the stored object, not
        /// a copy.
        /// </summary>
        public override KeyValueCollection Reasons
        {
            get
            {
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                    lazyParser.Parse("Reasons");
                if (properties.Contains("Reasons"))
                    return (KeyValueCollection)properties["Reasons"];

                return (KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["Reasons"] = value;
            }
        }
        /// <summary>
        /// String attribute returned as stored.
        /// </summary>
        public override String RemoteDN
        {
            get
            {
                if (properties.Contains("RemoteDN"))
                    return (string)properties["RemoteDN"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["RemoteDN"] = value;

            }
        }
        /// <summary>
        /// Backs RetrieveReference and UpdateReference. Since this getter returns the NullValues
        /// default when absent, RetrieveReference checks the dictionary itself to tell a missing
        /// reference from a stored one.
        /// </summary>
        public override int ReferenceID
        {
            get
            {
                if (properties.Contains("ReferenceID"))
                    return (int)properties["ReferenceID"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ReferenceID"] = value;

            }
        }
        /// <summary>
        /// Typed as ServerRole, the same enum as the ServerRole property, yet stored under a
        /// separate key.
        /// </summary>
        public override ServerRole RegistrationCode
        {
            get
            {
                if (properties.Contains("RegistrationCode"))
                    return (ServerRole)properties["RegistrationCode"];
                return (ServerRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ServerRole));
            }
            set
            {
                properties["RegistrationCode"] = value;

            }
        }
        /// <summary>
        /// Enum attribute; no lazy path.
        /// </summary>
        public override RouteType RouteType
        {
            get
            {
                if (properties.Contains("RouteType"))
                    return (RouteType)properties["RouteType"];
                return (RouteType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(RouteType));
            }
            set
            {
                properties["RouteType"] = value;

            }
        }
        /// <summary>
        /// Shares its enum type with RegistrationCode; values are not linked.
        /// </summary>
        public override ServerRole ServerRole
        {
            get
            {
                if (properties.Contains("ServerRole"))
                    return (ServerRole)properties["ServerRole"];
                return (ServerRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ServerRole));
            }
            set
            {
                properties["ServerRole"] = value;

            }
        }
        /// <summary>
        /// String attribute; ServerVersion and ServerXCapabilities are separate keys.
        /// </summary>
        public override String ServerVersion
        {
            get
            {
                if (properties.Contains("ServerVersion"))
                    return (string)properties["ServerVersion"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ServerVersion"] = value;

            }
        }
        /// <summary>
        /// Kept as a plain string; nothing here splits or interprets it.
        /// </summary>
        public override String ServerXCapabilities
        {
            get
            {
                if (properties.Contains("ServerXCapabilities"))
                    return (string)properties["ServerXCapabilities"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ServerXCapabilities"] = value;

            }
        }
        /// <summary>
        /// Int attribute; absent reads as the NullValues default.
        /// </summary>
        public override int SessionID
        {
            get
            {
                if (properties.Contains("SessionID"))
                    return (int)properties["SessionID"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["SessionID"] = value;

            }
        }
        /// <summary>
        /// String attribute in the ThirdParty group of four keys: DN, DNRole, Queue and Trunk.
        /// </summary>
        public override String ThirdPartyDN
        {
            get
            {
                if (properties.Contains("ThirdPartyDN"))
                    return (string)properties["ThirdPartyDN"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThirdPartyDN"] = value;

            }
        }
        /// <summary>
        /// DNRole enum, shared type with OtherDNRole and ThisDNRole.
        /// </summary>
        public override DNRole ThirdPartyDNRole
        {
            get
            {
                if (properties.Contains("ThirdPartyDNRole"))
                    return (DNRole)properties["ThirdPartyDNRole"];
                return (DNRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole));
            }
            set
            {
                properties["ThirdPartyDNRole"] = value;

            }
        }
        /// <summary>
        /// String attribute returned as stored.
        /// </summary>
        public override String ThirdPartyQueue
        {
            get
            {
                if (properties.Contains("ThirdPartyQueue"))
                    return (string)properties["ThirdPartyQueue"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThirdPartyQueue"] = value;

            }
        }
        /// <summary>
        /// Int attribute; absent reads as the NullValues default.
        /// </summary>
        public override int ThirdPartyTrunk
        {
            get
            {
                if (properties.Contains("ThirdPartyTrunk"))
                    return (int)properties["ThirdPartyTrunk"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ThirdPartyTrunk"] = value;

            }
        }
        /// <summary>
        /// String attribute in the This group of four keys: DN, DNRole, Queue and Trunk.
        /// </summary>
        public override String ThisDN
        {
            get
            {
                if (properties.Contains("ThisDN"))
                    return (string)properties["ThisDN"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThisDN"] = value;

            }
        }
        /// <summary>
        /// DNRole enum, shared type with OtherDNRole and ThirdPartyDNRole.
        /// </summary>
        public override DNRole ThisDNRole
        {
            get
            {
                if (properties.Contains("ThisDNRole"))
                    return (DNRole)properties["ThisDNRole"];
                return (DNRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole));
            }
            set
            {
                properties["ThisDNRole"] = value;

            }
        }
        /// <summary>
        /// String attribute returned as stored.
        /// </summary>
        public override String ThisQueue
        {
            get
            {
                if (properties.Contains("ThisQueue"))
                    return (string)properties["ThisQueue"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ThisQueue"] = value;

            }
        }
        /// <summary>
        /// Int attribute; absent reads as the NullValues default.
        /// </summary>
        public override int ThisTrunk
        {
            get
            {
                if (properties.Contains("ThisTrunk"))
                    return (int)properties["ThisTrunk"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ThisTrunk"] = value;

            }
        }
        /// <summary>
        /// Int attribute; no unit conversion is applied on set or get.
        /// </summary>
        public override int Timeout
        {
            get
            {
                if (properties.Contains("Timeout"))
                    return (int)properties["Timeout"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["Timeout"] = value;

            }
        }
        /// <summary>
        /// ConnectionId attribute parsed lazily on first read when pending.
        /// </summary>
        public override ConnectionId TransferConnID
        {
            get
            {
                if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
                    lazyParser.Parse("TransferConnID");
                if (properties.Contains("TransferConnID"))
                    return (ConnectionId)properties["TransferConnID"];

                return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["TransferConnID"] = value;
            }
        }
        /// <summary>
        /// Int, unlike the long NetworkCallID; a boxed long stored under this key would make the
        /// cast throw.
        /// </summary>
        public override int TransferredNetworkCallID
        {
            get
            {
                if (properties.Contains("TransferredNetworkCallID"))
                    return (int)properties["TransferredNetworkCallID"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["TransferredNetworkCallID"] = value;

            }
        }
        /// <summary>
        /// Int attribute; absent reads as the NullValues default.
        /// </summary>
        public override int TransferredNetworkNodeID
        {
            get
            {
                if (properties.Contains("TransferredNetworkNodeID"))
                    return (int)properties["TransferredNetworkNodeID"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["TransferredNetworkNodeID"] = value;

            }
        }
        /// <summary>
        /// KeyValueCodec-backed collection, paired by name with the plain TreatmentType enum below,
        /// which is never parsed lazily.
        /// </summary>
        public override KeyValueCollection TreatmentParameters
        {
            get
            {
                if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
                    lazyParser.Parse("TreatmentParameters");
                if (properties.Contains("TreatmentParameters"))
                    return (KeyValueCollection)properties["TreatmentParameters"];

                return (KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["TreatmentParameters"] = value;
            }
        }
        /// <summary>
        /// Enum attribute; no lazy path.
        /// </summary>
        public override TreatmentType TreatmentType
        {
            get
            {
                if (properties.Contains("TreatmentType"))
                    return (TreatmentType)properties["TreatmentType"];
                return (TreatmentType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(TreatmentType));
            }
            set
            {
                properties["TreatmentType"] = value;

            }
        }
        /// <summary>
        /// KeyValueCodec-backed; after the first read of a pending value the collection is served
        /// from the dictionary, and changes made to the returned object stay with this event.
        /// </summary>
        public override KeyValueCollection UserData
        {
            get
            {
                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
                    lazyParser.Parse("UserData");
                if (properties.Contains("UserData"))
                    return (KeyValueCollection)properties["UserData"];

                return (KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(KeyValueCollection));
            }
            set
            {
                properties["UserData"] = value;
            }
        }
        /// <summary>
        /// Int attribute; absent reads as the NullValues default.
        /// </summary>
        public override int UserEvent
        {
            get
            {
                if (properties.Contains("UserEvent"))
                    return (int)properties["UserEvent"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["UserEvent"] = value;

            }
        }
        /// <summary>
        /// Separate from ReferenceID; RetrieveReference and UpdateReference use only ReferenceID.
        /// </summary>
        public override int XReferenceID
        {
            get
            {
                if (properties.Contains("XReferenceID"))
                    return (int)properties["XReferenceID"];
                return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["XReferenceID"] = value;

            }
        }
        /// <summary>
        /// String attribute; the five Uuid attributes are independent keys.
        /// </summary>
        public override String CallUuid
        {
            get
            {
                if (properties.Contains("CallUuid"))
                    return (string)properties["CallUuid"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CallUuid"] = value;

            }
        }
        /// <summary>
        /// String attribute returned as stored.
        /// </summary>
        public override String NewCallUuid
        {
            get
            {
                if (properties.Contains("NewCallUuid"))
                    return (string)properties["NewCallUuid"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["NewCallUuid"] = value;

            }
        }
        /// <summary>
        /// String attribute returned as stored.
        /// </summary>
        public override String OriginalCallUuid
        {
            get
            {
                if (properties.Contains("OriginalCallUuid"))
                    return (string)properties["OriginalCallUuid"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OriginalCallUuid"] = value;

            }
        }
        /// <summary>
        /// String attribute returned as stored.
        /// </summary>
        public override String PartyUuid
        {
            get
            {
                if (properties.Contains("PartyUuid"))
                    return (string)properties["PartyUuid"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["PartyUuid"] = value;

            }
        }
        /// <summary>
        /// String attribute returned as stored.
        /// </summary>
        public override String RefCallUuid
        {
            get
            {
                if (properties.Contains("RefCallUuid"))
                    return (string)properties["RefCallUuid"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["RefCallUuid"] = value;

            }
        }
        /// <summary>
        /// Enum attribute; no lazy path.
        /// </summary>
        public override Reliability Reliability
        {
            get
            {
                if (properties.Contains("Reliability"))
                    return (Reliability)properties["Reliability"];
                return (Reliability)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Reliability));
            }
            set
            {
                properties["Reliability"] = value;

            }
        }
        /// <summary>
        /// Long-typed like NetworkCallID; values must be boxed as long to be read back.
        /// </summary>
        public override long ServerStartTime
        {
            get
            {
                if (properties.Contains("ServerStartTime"))
                    return (long)properties["ServerStartTime"];
                return (long)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["ServerStartTime"] = value;

            }
        }
        /// <summary>
        /// Long-typed; a boxed int stored under this key through Properties makes the getter throw
        /// on unboxing.
        /// </summary>
        public override long EventSequenceNumber
        {
            get
            {
                if (properties.Contains("EventSequenceNumber"))
                    return (long)properties["EventSequenceNumber"];
                return (long)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(long));
            }
            set
            {
                properties["EventSequenceNumber"] = value;

            }
        }
        /// <summary>
        /// Enum attribute; no lazy path.
        /// </summary>
        public override MediaType MediaType
        {
            get
            {
                if (properties.Contains("MediaType"))
                    return (MediaType)properties["MediaType"];
                return (MediaType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(MediaType));
            }
            set
            {
                properties["MediaType"] = value;

            }
        }
        /// <summary>
        /// CallType enum under its own key, independent of CallType and PropagatedCallType.
        /// </summary>
        public override CallType LocalCallType
        {
            get
            {
                if (properties.Contains("LocalCallType"))
                    return (CallType)properties["LocalCallType"];
                return (CallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["LocalCallType"] = value;

            }
        }
        /// <summary>
        /// CallType enum under its own key, independent of CallType and LocalCallType.
        /// </summary>
        public override CallType PropagatedCallType
        {
            get
            {
                if (properties.Contains("PropagatedCallType"))
                    return (CallType)properties["PropagatedCallType"];
                return (CallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["PropagatedCallType"] = value;

            }
        }
        /// <summary>
        /// String attribute returned as stored.
        /// </summary>
        public override String SubscriptionID
        {
            get
            {
                if (properties.Contains("SubscriptionID"))
                    return (string)properties["SubscriptionID"];
                return (String)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["SubscriptionID"] = value;

            }
        }
        /// <summary>
        /// The indexer setter has no branch for CallHistory, so it is set only here, by the full
        /// constructor or through Properties; the indexer getter still returns it because that
        /// getter just reads the dictionary.
        /// </summary>
        public override CallHistoryInfo CallHistory
        {
            get
            {
                if (properties.Contains("CallHistory"))
                    return (CallHistoryInfo)properties["CallHistory"];
                return (CallHistoryInfo)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallHistoryInfo));
            }
            set
            {
                properties["CallHistory"] = value;

            }
        }
        /// <summary>
        /// The only attribute filled by the TimeStamp constructor; like CallHistory it has no
        /// branch in the indexer setter.
        /// </summary>
        public override TimeStamp Time
        {
            get
            {
                if (properties.Contains("Time"))
                    return (TimeStamp)properties["Time"];
                return (TimeStamp)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(TimeStamp));
            }
            set
            {
                properties["Time"] = value;

            }
        }
        /// <summary>
        /// Returns the live dictionary, not a copy; writes through it skip the indexer's casts, so
        /// a wrongly typed value stored this way makes the matching typed getter throw.
        /// </summary>
        public IDictionary Properties
        {
            get { return properties; }
        }
        /// <summary>
        /// Returns the static table shared by every instance; a change made through it is seen by
        /// all instances of this event type.
        /// </summary>
        public IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through an IEndpointSupport reference;
        /// reads return base.Endpoint while writes assign the inherited end_point field.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get { return base.Endpoint; }
            set { end_point = value; }
        }

        /// <summary>
        /// Stores the description in the inherited protocolDescr field without any check.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        /// <summary>
        /// Stores the id in the inherited protId field without any check.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        public IList CustomPackagers
        {
            get { return packagers; }
        }


        /// <summary>
        /// Distinguishes an absent ReferenceID from a stored one, which the ReferenceID getter
        /// alone cannot do; after UpdateReference(42) this returns a boxed 42.
        /// </summary>
        public object RetrieveReference()
        {
            // Checks the dictionary directly, so a ReferenceID of 0 that was stored still counts
            // as a reference.
            if (!properties.Contains("ReferenceID"))
                return null;
            return ReferenceID;
        }

        /// <summary>
        /// Pairs with RetrieveReference: the object it returned can be passed back here to restore
        /// ReferenceID.
        /// </summary>
        public void UpdateReference(object reference)
        {
            // A null reference leaves any stored ReferenceID untouched rather than removing it.
            if (reference == null)
                return;
            // The unboxing cast needs a boxed int; a boxed long or a string throws
            // InvalidCastException and nothing is stored.
            ReferenceID = (int)reference;
        }


        #region IAttributeAccessor Members
        /// <summary>
        /// Unlike the typed getters, returns null for an absent attribute, because
        /// HybridDictionary's indexer gives null for a missing key; no NullValues default is
        /// applied.
        /// </summary>
        public override object this[string name]
        {
            get
            {
                // Stored values win first, so a pending attribute that was already assigned is
                // never parsed here.
                if (properties.Contains(name))
                    return properties[name];
                // Parses only when the parser reports the name; for a name unknown to both,
                // nothing is parsed and the read below yields null.
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);
                // Reads again after a possible parse, so a value decoded by Parse is returned on
                // this same call.
                return properties[name];
            }
            // Compares the name with each attribute name in turn using case-sensitive
            // string.Compare and stores the value cast to that attribute's type, so a wrong type
            // throws InvalidCastException before anything is stored, and null for a value-typed
            // attribute such as "CallID" throws NullReferenceException. A name matching no branch,
            // such as "CallHistory", "Time" or "callid", falls through and nothing is stored.
            set
            {
                // Check name for Attribute properties
                if ((string.Compare(name, "AccessNumber") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "AddressInfoStatus") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "AddressInfoType") == 0))
                    properties[name] = (AddressInfoType)value;
                else if ((string.Compare(name, "AddressType") == 0))
                    properties[name] = (AddressType)value;
                else if ((string.Compare(name, "AgentID") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "AgentWorkMode") == 0))
                    properties[name] = (AgentWorkMode)value;
                else if ((string.Compare(name, "ANI") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "ApplicationName") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "CallID") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "CallInfoType") == 0))
                    properties[name] = (CallInfoType)value;
                else if ((string.Compare(name, "CallState") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "CallType") == 0))
                    properties[name] = (CallType)value;
                else if ((string.Compare(name, "Capabilities") == 0))
                    properties[name] = (EventMask)value;
                else if ((string.Compare(name, "Cause") == 0))
                    properties[name] = (Cause)value;
                else if ((string.Compare(name, "ClientID") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "CollectedDigits") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "ConnID") == 0))
                    properties[name] = (ConnectionId)value;
                else if ((string.Compare(name, "CustomerID") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "DNIS") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "ErrorCode") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "ErrorMessage") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "Extensions") == 0))
                    properties[name] = (KeyValueCollection)value;
                else if ((string.Compare(name, "FileHandle") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "FirstTransferConnID") == 0))
                    properties[name] = (ConnectionId)value;
                else if ((string.Compare(name, "ForwardMode") == 0))
                    properties[name] = (ForwardMode)value;
                else if ((string.Compare(name, "HomeLocation") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "LastCollectedDigit") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "LastTransferConnID") == 0))
                    properties[name] = (ConnectionId)value;
                else if ((string.Compare(name, "Location") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "LocationInfoType") == 0))
                    properties[name] = (LocationInfoType)value;
                else if ((string.Compare(name, "MakeCallType") == 0))
                    properties[name] = (MakeCallType)value;
                else if ((string.Compare(name, "MonitorNextCallType") == 0))
                    properties[name] = (MonitorNextCallType)value;
                else if ((string.Compare(name, "NetworkCallID") == 0))
                    properties[name] = (long)value;
                else if ((string.Compare(name, "NetworkCallState") == 0))
                    properties[name] = (NetworkCallState)value;
                else if ((string.Compare(name, "NetworkDestDN") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "NetworkDestState") == 0))
                    properties[name] = (NetworkDestState)value;
                else if ((string.Compare(name, "NetworkNodeID") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "NetworkOrigDN") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "NetworkPartyRole") == 0))
                    properties[name] = (NetworkPartyRole)value;
                else if ((string.Compare(name, "OtherDN") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "OtherDNRole") == 0))
                    properties[name] = (DNRole)value;
                else if ((string.Compare(name, "OtherQueue") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "OtherTrunk") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "Place") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "PreviousConnID") == 0))
                    properties[name] = (ConnectionId)value;
                else if ((string.Compare(name, "PrivateMsgID") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "Reasons") == 0))
                    properties[name] = (KeyValueCollection)value;
                else if ((string.Compare(name, "RemoteDN") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "ReferenceID") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "RegistrationCode") == 0))
                    properties[name] = (ServerRole)value;
                else if ((string.Compare(name, "RouteType") == 0))
                    properties[name] = (RouteType)value;
                else if ((string.Compare(name, "ServerRole") == 0))
                    properties[name] = (ServerRole)value;
                else if ((string.Compare(name, "ServerVersion") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "ServerXCapabilities") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "SessionID") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "ThirdPartyDN") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "ThirdPartyDNRole") == 0))
                    properties[name] = (DNRole)value;
                else if ((string.Compare(name, "ThirdPartyQueue") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "ThirdPartyTrunk") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "ThisDN") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "ThisDNRole") == 0))
                    properties[name] = (DNRole)value;
                else if ((string.Compare(name, "ThisQueue") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "ThisTrunk") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "Timeout") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "TransferConnID") == 0))
                    properties[name] = (ConnectionId)value;
                else if ((string.Compare(name, "TransferredNetworkCallID") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "TransferredNetworkNodeID") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "TreatmentParameters") == 0))
                    properties[name] = (KeyValueCollection)value;
                else if ((string.Compare(name, "TreatmentType") == 0))
                    properties[name] = (TreatmentType)value;
                else if ((string.Compare(name, "UserData") == 0))
                    properties[name] = (KeyValueCollection)value;
                else if ((string.Compare(name, "UserEvent") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "XReferenceID") == 0))
                    properties[name] = (int)value;
                else if ((string.Compare(name, "CallUuid") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "NewCallUuid") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "OriginalCallUuid") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "PartyUuid") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "RefCallUuid") == 0))
                    properties[name] = (String)value;
                else if ((string.Compare(name, "Reliability") == 0))
                    properties[name] = (Reliability)value;
                else if ((string.Compare(name, "ServerStartTime") == 0))
                    properties[name] = (long)value;
                else if ((string.Compare(name, "EventSequenceNumber") == 0))
                    properties[name] = (long)value;
                else if ((string.Compare(name, "MediaType") == 0))
                    properties[name] = (MediaType)value;
                else if ((string.Compare(name, "LocalCallType") == 0))
                    properties[name] = (CallType)value;
                else if ((string.Compare(name, "PropagatedCallType") == 0))
                    properties[name] = (CallType)value;
                else if ((string.Compare(name, "SubscriptionID") == 0))
                    properties[name] = (String)value;

            }
        }

        /// <summary>
        /// True for both stored and still-pending attributes, so Contains("UserData") can be true
        /// while Properties lacks the key; reading the attribute through its property or the
        /// indexer then triggers parsing.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        #endregion

        #region IMessage Members

        /// <summary>
        /// Formatting is left to ToStringHelper, which receives this instance with the hide and
        /// truncate flags passed through unchanged.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }

        #endregion
    }
}
