/*
 * Holds the attributes of a RemoteConnectionFailed event in one HybridDictionary keyed by
 * attribute name, alongside a static table that records each attribute's type and, for some, its
 * codec. Typed property getters read that dictionary and fall back to NullValues defaults. For the
 * ten attributes registered with a CodecAttributeInfo, the getter first lets the CodecLazyParser
 * decode a pending value on demand. The string indexer and Contains expose the same data by name,
 * and the full constructor fills nearly every key at once. Reference, endpoint, protocol id and
 * description hooks let outside code read and set ReferenceID and attach protocol details to the
 * message.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// The RemoteConnectionFailed event is distributed when the  remote  end of an existing call connection 
    /// has failed.
    ///</summary>
    [Serializable]
    internal sealed class EventRemoteConnectionFailedData : EventRemoteConnectionFailed, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Shared by every instance and filled once by the static constructor. It maps each
        /// attribute name to an AttributeInfo that describes the attribute's .NET type, its
        /// attribute name and a key string. AttrsInfo hands out this same Hashtable, so a change
        /// made through it is seen by all instances.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();

        /// <summary>
        /// Runs once before the type is first used. The keys added here are the same strings that
        /// the property getters, the full constructor and the indexer setter use for properties.
        /// Renaming an entry here without renaming it there would split the metadata from the
        /// stored values.
        /// </summary>
        static EventRemoteConnectionFailedData()
        {
            // Each entry pairs the stored .NET type (string here) with the attribute's name and
            // key text. The four trailing flags are identical in every seven-argument entry in
            // this table.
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
            // Capabilities is the first entry built with CodecAttributeInfo. Its generic argument
            // names the codec for the EventMask value, and its getter is one of those that consult
            // the lazy parser before reading properties.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
            attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
            attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
            // ConnID and the other ConnectionId attributes (FirstTransferConnID,
            // LastTransferConnID, PreviousConnID, TransferConnID) all register ConnectionIdCodec,
            // and each has a lazy-parsing getter.
            attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
            attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
            // The four KeyValueCollection attributes (Extensions, Reasons, TreatmentParameters and
            // UserData) register KeyValueCodec. Together with the EventMask and ConnectionId
            // entries, they make up the ten attributes whose getters call the lazy parser.
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
            attrsInfo["FileHandle"] = new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
            attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
            attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
            attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
            attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
            attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
            attrsInfo["Location"] = new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
            attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
            attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
            attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
            // NetworkCallID is registered as long, while TransferredNetworkCallID is int. The
            // NetworkCallID getter and indexer branch unbox with (long), so an int stored under
            // this key through Properties fails that cast.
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
            attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
            attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            // RegistrationCode is typed ServerRole, the same enum as the ServerRole attribute. Its
            // property, constructor argument and indexer cast all use ServerRole, which keeps them
            // consistent with this entry.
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
            attrsInfo["TransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
            // Typed int, unlike NetworkCallID. A long assigned through the indexer under this name
            // is rejected by the (int) unboxing cast with an InvalidCastException.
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
            // ServerStartTime and EventSequenceNumber are both long. Their getters unbox with
            // (long), so values must be stored as long, not int.
            attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
            attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
            attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
            // LocalCallType and PropagatedCallType reuse the CallType enum already used by the
            // CallType attribute, but each has its own key.
            attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
            attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
            attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
            // CallHistory and Time are the only entries built with the five-argument AttributeInfo
            // form. Neither has a branch in the indexer setter, so they can be stored only through
            // their typed properties, the constructors or Properties.
            attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
            // Time is the one attribute the short constructor fills. Its entry uses the same
            // shorter form as CallHistory.
            attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
        }

        /// <summary>
        /// The single store for every attribute value, keyed by attribute name. HybridDictionary
        /// keeps a few entries in a list and switches to a hash table as it grows. A key counts as
        /// present even when its value is null, which is how getters tell a stored null from an
        /// absent attribute.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

        /// <summary>
        /// Gets <see cref="Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser"/> instance. Intended for internal use.
        /// </summary>
        public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser { get { return lazyParser; } }

        /// <summary>
        /// Created in the parameterless constructor and readonly, so every constructor must chain
        /// to this(). Otherwise the lazy getters, the indexer and Contains would call through a
        /// null reference.
        /// </summary>
        readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
        /// <summary>
        /// Backing field that CustomPackagers returns as is.
        /// </summary>
        System.Collections.ArrayList packagers;

        /// <summary>
        /// Gets the description of the enum value.
        /// </summary>
        /// <param name="enumType">The type of the enum.</param>
        /// <param name="val">The numeric value of the enum.</param>
        /// <returns>The description of the enum value</returns>
        public string GetEnumDescription(Type enumType, int val)
        {
            // Delegates straight to TServerEnumDescription, passing the enum type and numeric
            // value unchanged. Nothing here checks that val is a defined member of enumType.
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Leaves properties empty, so every typed getter returns its NullValues default or a
        /// lazily parsed value until something is stored.
        /// </summary>
        public EventRemoteConnectionFailedData()
        {
            // Hands this instance to the parser, which the lazy getters, the indexer getter and
            // Contains then query by attribute name.
            lazyParser = new CodecLazyParser(this);
        }
        /// <summary>
        /// Stores each argument under its key, including nulls and default numbers. Every attrsInfo
        /// key except ReferenceID ends up present, so Contains is true for all of those. No lazy
        /// getter calls the parser afterwards, because each lazy check requires the key to be
        /// absent.
        /// </summary>
        public EventRemoteConnectionFailedData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
            : this()
        {
            // Assignments go into properties directly rather than through the typed setters. Null
            // strings and collections are therefore stored as null values with their keys present:
            // for example, AccessNumber reads back null rather than the NullValues default.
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
            // Storing Capabilities here, even as an EventMask default, marks the key present. The
            // Capabilities getter therefore never calls lazyParser.Parse on this instance
            // afterwards.
            properties["Capabilities"] = capabilities;
            properties["Cause"] = cause;
            properties["ClientID"] = clientID;
            properties["CollectedDigits"] = collectedDigits;
            // The key is added even when connID is null, so the ConnID getter returns that null
            // and bypasses the lazy parser.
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
            // registrationCode is a ServerRole value, which matches its attrsInfo type.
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
            // CallHistory is filled here even though the indexer setter has no branch for it.
            properties["CallHistory"] = callHistory;
            // Time is assigned last. None of these assignments reads another key, so their order
            // does not change the resulting dictionary.
            properties["Time"] = time;
        }
        /// <summary>
        /// Chains to this() so that lazyParser is set, then stores only Time. Every other typed
        /// getter falls back to the lazy parser, where one applies, or to NullValues.
        /// RetrieveReference returns null because ReferenceID is absent.
        /// </summary>
        public EventRemoteConnectionFailedData(TimeStamp time):this()
        {
            properties["Time"] = time;
        }

        /// <summary>
        /// AccessNumber follows the plain pattern: return the stored string if the key exists,
        /// otherwise the NullValues default for string. Since the check is on the key, a stored
        /// null is returned as null.
        /// </summary>
        public override string AccessNumber
        {
            get
            {
                if (properties.Contains("AccessNumber"))
                {
                    return (string)properties["AccessNumber"];
                }
                // Reached only when the key is absent. The lazy parser is not consulted, because
                // AccessNumber has no codec entry in attrsInfo.
                return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                // Adds or replaces the key. Assigning null still leaves the key present, which
                // makes Contains("AccessNumber") true.
                properties["AccessNumber"] = value;
            }
        }
        /// <summary>
        /// AddressInfoStatus is a plain int, and the getter unboxes with (int). A value of another
        /// numeric type placed through Properties throws InvalidCastException rather than
        /// converting.
        /// </summary>
        public override int AddressInfoStatus
        {
            get
            {
                if (properties.Contains("AddressInfoStatus"))
                {
                    return (int)properties["AddressInfoStatus"];
                }
                // Example: on a new event with nothing stored, this returns the int form of
                // NullValues.GetDefault(typeof(int)). After AddressInfoStatus = 5 is set, it
                // returns 5.
                return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["AddressInfoStatus"] = value;
            }
        }
        /// <summary>
        /// Enum attributes follow the same stored-or-default pattern. The fallback is requested
        /// with the enum's own Type, so each enum gets its own NullValues answer.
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
        /// Same pattern as AddressInfoType, with AddressType as the key, the cast and the default
        /// type.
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
        /// AgentID has no codec entry, so it has a value only after a constructor, the setter, the
        /// indexer or a Properties write.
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
        /// The indexer setter casts to the same AgentWorkMode enum, so both write paths store the
        /// same boxed type that this getter unboxes.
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
        /// ANI is a plain string attribute. A missing key yields the NullValues string default,
        /// while a stored null yields null.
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
        /// ApplicationName uses the plain string pattern with no parser involvement.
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
        /// CallID is an int. Example: after this["CallID"] = 7 the getter returns 7, while
        /// this["CallID"] = 7L throws InvalidCastException in the indexer cast before anything is
        /// stored.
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
        /// CallInfoType reads the stored enum or, when the key is missing, the NullValues default
        /// for CallInfoType.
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
        /// CallState is stored as a raw int rather than an enum, both here and in attrsInfo.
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
        /// CallType shares its enum with LocalCallType and PropagatedCallType, but each has its own
        /// key, so setting one leaves the others unchanged.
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
        /// Capabilities is decoded on first read. The parser is asked only when it still holds the
        /// attribute and properties lacks it, so an explicit set or an earlier parse takes
        /// precedence.
        /// </summary>
        public override EventMask Capabilities
        {
            get
            {
                // Checking properties as well keeps Parse from being called again once the key
                // exists, whether it came from the setter or from a previous parse.
                if (lazyParser.HasAttribute("Capabilities")&&!properties.Contains("Capabilities"))
                {
                    lazyParser.Parse("Capabilities");
                }

                // Rechecked after parsing. If Parse did not add the key, the NullValues default
                // for EventMask is returned.
                if (properties.Contains("Capabilities"))
                {
                    return (EventMask)properties["Capabilities"];
                }
                return (EventMask)NullValues.GetDefault(typeof(EventMask));
            }
            set
            {
                // Setting the value adds the key, so later reads skip the lazy parser even if it
                // still holds an encoded Capabilities value.
                properties["Capabilities"] = value;
            }
        }
        /// <summary>
        /// Cause is a plain enum attribute with no codec, read from properties or defaulted.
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
        /// ClientID is an int read with an unboxing cast, so only a boxed int stored under this key
        /// reads back without an exception.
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
        /// CollectedDigits is a string, while LastCollectedDigit is an int. The two are independent
        /// keys.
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
        /// ConnID is decoded lazily: the parser is consulted only when it reports the attribute and
        /// properties does not yet have it.
        /// </summary>
        public override ConnectionId ConnID
        {
            get
            {
                // Once ConnID is in properties, through the constructor, the setter, the indexer
                // or an earlier parse, this check is false and Parse is not called again.
                if (lazyParser.HasAttribute("ConnID")&&!properties.Contains("ConnID"))
                {
                    lazyParser.Parse("ConnID");
                }

                // If the parser held nothing for ConnID, or its parse added no key, this falls
                // through to the NullValues default for ConnectionId.
                if (properties.Contains("ConnID"))
                {
                    return (ConnectionId)properties["ConnID"];
                }
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                // Setting ConnID, null included, makes the key present and stops any later lazy
                // decode of it.
                properties["ConnID"] = value;
            }
        }
        /// <summary>
        /// CustomerID is a plain string attribute with no lazy decoding.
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
        /// DNIS follows the same plain string pattern as ANI.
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
        /// ErrorCode is an int and ErrorMessage a string. They are separate keys, so either can be
        /// present without the other.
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
        /// ErrorMessage uses the plain string pattern, and a stored null reads back as null.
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
        /// Extensions is a KeyValueCollection decoded on demand through KeyValueCodec, as
        /// registered in attrsInfo.
        /// </summary>
        public override KeyValueCollection Extensions
        {
            get
            {
                // The parse is skipped once the key exists, so a collection assigned before the
                // first read replaces whatever the parser holds.
                if (lazyParser.HasAttribute("Extensions")&&!properties.Contains("Extensions"))
                {
                    lazyParser.Parse("Extensions");
                }

                // After a parse attempt, the key is looked up again. A missing key gives the
                // NullValues default for KeyValueCollection.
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
        /// FileHandle is an int with the plain stored-or-default pattern.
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
        /// FirstTransferConnID is one of the five ConnectionId attributes read through the lazy
        /// parser.
        /// </summary>
        public override ConnectionId FirstTransferConnID
        {
            get
            {
                // The parse is requested only for this attribute's name, so reading
                // FirstTransferConnID does not decode other pending attributes here.
                if (lazyParser.HasAttribute("FirstTransferConnID")&&!properties.Contains("FirstTransferConnID"))
                {
                    lazyParser.Parse("FirstTransferConnID");
                }

                // Reads whatever the parse placed under the key, or the default if nothing was
                // placed.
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
        /// ForwardMode is an enum attribute stored and read without a codec.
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
        /// HomeLocation and Location are independent string keys. Setting one does not affect the
        /// other.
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
        /// LastCollectedDigit is an int, unrelated to the CollectedDigits string.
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
        /// LastTransferConnID uses the same lazy ConnectionId path as ConnID and
        /// FirstTransferConnID.
        /// </summary>
        public override ConnectionId LastTransferConnID
        {
            get
            {
                // Skipped when the key already exists, including when a null was stored under it.
                if (lazyParser.HasAttribute("LastTransferConnID")&&!properties.Contains("LastTransferConnID"))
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
        /// Location uses the plain string pattern.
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
        /// LocationInfoType is an enum read from properties or defaulted through NullValues.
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
        /// MakeCallType is an enum attribute with no codec.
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
        /// MonitorNextCallType is an enum attribute with no codec.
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
        /// Unboxes with (long). Example: Properties["NetworkCallID"] = 5 stores a boxed int, which
        /// makes this getter throw InvalidCastException. NetworkCallID = 5 instead stores 5L,
        /// because the setter parameter is long.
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
        /// NetworkCallState is an enum attribute read from properties or defaulted.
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
        /// NetworkDestDN is a plain string attribute.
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
        /// NetworkDestState is an enum attribute read from properties or defaulted.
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
        /// NetworkNodeID is an int, like TransferredNetworkNodeID, but under its own key.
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
        /// NetworkOrigDN is a plain string attribute.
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
        /// NetworkPartyRole is an enum attribute with no codec.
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
        /// OtherDN, OtherDNRole, OtherQueue and OtherTrunk are four separate keys, each read and
        /// defaulted on its own.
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
        /// OtherDNRole shares the DNRole enum with ThisDNRole and ThirdPartyDNRole, but with a
        /// distinct key.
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
        /// OtherQueue is a plain string attribute.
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
        /// OtherTrunk is an int attribute.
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
        /// Place is a plain string attribute.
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
        /// PreviousConnID is read through the lazy parser like the other ConnectionId attributes.
        /// </summary>
        public override ConnectionId PreviousConnID
        {
            get
            {
                // The parser is queried by this attribute's name only while properties lacks the
                // key.
                if (lazyParser.HasAttribute("PreviousConnID")&&!properties.Contains("PreviousConnID"))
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
        /// PrivateMsgID is an int attribute with the plain pattern.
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
        /// Reasons is a KeyValueCollection decoded on demand through KeyValueCodec.
        /// </summary>
        public override KeyValueCollection Reasons
        {
            get
            {
                // After the first successful parse or any assignment, the key is present and this
                // branch is skipped.
                if (lazyParser.HasAttribute("Reasons")&&!properties.Contains("Reasons"))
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
        /// RemoteDN is a plain string attribute.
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
        /// ReferenceID is the value RetrieveReference and UpdateReference read and write. The full
        /// constructor leaves it unset, so after that constructor this getter still returns the
        /// NullValues default.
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
        /// RegistrationCode is read as a ServerRole, matching its attrsInfo type and indexer cast.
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
        /// RouteType is an enum attribute with no codec.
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
        /// ServerRole has its own key, separate from RegistrationCode, even though both hold
        /// ServerRole values.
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
        /// ServerVersion is a plain string attribute.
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
        /// ServerXCapabilities is a plain string, unlike Capabilities, which is an EventMask
        /// decoded lazily.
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
        /// SessionID is an int attribute.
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
        /// ThirdPartyDN, ThirdPartyDNRole, ThirdPartyQueue and ThirdPartyTrunk mirror the Other and
        /// This groups with their own keys.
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
        /// ThirdPartyDNRole is read as DNRole.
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
        /// ThirdPartyQueue is a plain string attribute.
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
        /// ThirdPartyTrunk is an int attribute.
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
        /// ThisDN is a plain string attribute, independent of OtherDN and ThirdPartyDN.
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
        /// ThisDNRole is read as DNRole.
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
        /// ThisQueue is a plain string attribute.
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
        /// ThisTrunk is an int attribute.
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
        /// Timeout is a plain int. The getter applies no unit or range to it.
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
        /// TransferConnID is the last of the five ConnectionId attributes read through the lazy
        /// parser.
        /// </summary>
        public override ConnectionId TransferConnID
        {
            get
            {
                // Skipped once TransferConnID is in properties, so a set value always takes
                // precedence over a pending encoded one.
                if (lazyParser.HasAttribute("TransferConnID")&&!properties.Contains("TransferConnID"))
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
        /// TransferredNetworkCallID is int, so its unboxing cast rejects values stored as long.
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
        /// TransferredNetworkNodeID is an int attribute.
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
        /// TreatmentParameters is a KeyValueCollection decoded on demand, while TreatmentType is a
        /// plain enum.
        /// </summary>
        public override KeyValueCollection TreatmentParameters
        {
            get
            {
                // The parser is asked only while the key is missing, so an assigned collection is
                // never replaced by a later decode.
                if (lazyParser.HasAttribute("TreatmentParameters")&&!properties.Contains("TreatmentParameters"))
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
        /// TreatmentType is an enum attribute with no codec.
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
        /// UserData is a KeyValueCollection decoded on demand through KeyValueCodec.
        /// </summary>
        public override KeyValueCollection UserData
        {
            get
            {
                // Each lazy getter checks only its own name, so reading UserData leaves
                // Extensions, Reasons and TreatmentParameters for their own getters to decode.
                if (lazyParser.HasAttribute("UserData")&&!properties.Contains("UserData"))
                {
                    lazyParser.Parse("UserData");
                }

                // Returns the parsed or stored collection, or the NullValues default when the key
                // is still missing.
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
        /// UserEvent is an int attribute.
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
        /// XReferenceID is independent of ReferenceID. The reference hooks touch only ReferenceID.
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
        /// CallUuid and the other Uuid attributes are plain strings under separate keys.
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
        /// NewCallUuid is a plain string attribute.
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
        /// OriginalCallUuid is a plain string attribute.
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
        /// PartyUuid is a plain string attribute.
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
        /// RefCallUuid is a plain string attribute.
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
        /// Reliability is an enum attribute with no codec.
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
        /// ServerStartTime unboxes with (long), so it must be stored as a long.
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
        /// EventSequenceNumber unboxes with (long), so an int stored through Properties throws
        /// InvalidCastException on read.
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
        /// MediaType is an enum attribute with no codec.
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
        /// LocalCallType reads a CallType under its own key.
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
        /// PropagatedCallType reads a CallType under its own key.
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
        /// SubscriptionID is a plain string attribute and the last name the indexer setter
        /// recognises.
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
        /// CallHistory can be written by this setter, the full constructor or Properties. The
        /// indexer setter ignores this name, although the indexer getter returns it.
        /// </summary>
        public override CallHistoryInfo CallHistory
        {
            get
            {
                if (properties.Contains("CallHistory"))
                {
                    return (CallHistoryInfo)properties["CallHistory"];
                }
                return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
            }
            set
            {
                properties["CallHistory"] = value;
            }
        }
        /// <summary>
        /// Time is the attribute the short constructor fills. Like CallHistory, it has no indexer
        /// setter branch.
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
        /// Gets <see cref="IDictionary"/> with the attribute values of this message.
        /// </summary>
        /// <value>
        /// The properties.
        /// It has the following format: Key -> string property name, Value - property value.
        /// </value>
        /// <returns>
        /// The attribute values.
        /// </returns>
        public System.Collections.IDictionary Properties
        {
            get
            {
                // Returns the live dictionary, not a copy. Writes through it bypass the typed
                // setters and indexer casts, so a wrongly typed value surfaces later as a cast
                // exception in a getter.
                return properties;
            }
        }
        /// <summary>
        /// Gets property attributes information
        /// </summary>
        /// <value>
        /// The property attributes.
        /// It contains <see cref="Torravan.Platform.Commons.Protocols.Internal.AttributeInfo"/> objects.
        /// </value>
        public System.Collections.IDictionary AttrsInfo
        {
            get
            {
                // Returns the static table shared by every instance of this type.
                return attrsInfo;
            }
        }

        /// <summary>
        /// Explicit IEndpointSupport implementation, reachable only through the interface. It reads
        /// through base.Endpoint and writes the end_point field, both declared in a base type.
        /// </summary>
        Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint {
            get {
                    return base.Endpoint;
                }
            set {
                    end_point = value;
                }
        }

        /// <summary>
        /// Stores pd in the inherited protocolDescr field as given; a null is stored as is.
        /// </summary>
        public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
        {
            protocolDescr = pd;
        }
        /// <summary>
        /// Sets the protocol id to allows delayed attaching in parser.
        /// </summary>
        /// <param name="prot_id">The protocol id.</param>
        public void SetProtocolId(int prot_id)
        {
            // Writes the inherited protId field without validating prot_id.
            protId = prot_id;
        }

        /// <summary>
        /// Gets <see cref="System.Collections.IList"/> with <see cref="IPackager"/> objects.
        /// </summary>
        /// <value>The custom packagers.</value>
        public System.Collections.IList CustomPackagers { get { return packagers; } }

        /// <summary>
        /// Retrieve the reference to this object
        /// </summary>
        public object RetrieveReference()
        {
            // Checks only properties. A missing ReferenceID gives null rather than the NullValues
            // int default that the ReferenceID getter would return.
            if (!properties.Contains("ReferenceID"))
            {
                return null;
            }

            // Boxes the int. Example: after UpdateReference(12) this returns 12 as an object.
            // After the full constructor it returns null, because that constructor does not set
            // ReferenceID.
            return ReferenceID;
        }

        /// <summary>
        /// Update the reference to this object with value passed
        /// </summary>
        public void UpdateReference(object reference)
        {
            // A null reference leaves ReferenceID as it was rather than removing the key.
            if (reference == null)
            {
                return;
            }

            // Unboxes to int, so a reference boxed as long or any other type throws
            // InvalidCastException. On success the value goes through the ReferenceID setter into
            // properties.
            ReferenceID = (int)reference;
        }

        /// <summary>
        /// Gets or sets the value associated with the specified named attribute.
        /// </summary>
        /// <value>
        /// Attribute values are represented by <see cref="System.Object"/> instances.
        /// </value>
        public override object this[string name]
        {
            get
            {
                // A stored value, null included, is returned immediately, without asking the lazy
                // parser.
                if(properties.Contains(name))
                {
                    return properties[name];
                }
                // Reached only when the key is missing. Names the parser does not report are not
                // parsed, so unknown names cost only this check.
                if(lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                // HybridDictionary returns null for a missing key, so an absent attribute yields
                // null here, not the NullValues default a typed getter would give. Example: on a
                // new event this["CallID"] is null, while CallID is the int default.
                return properties[name];
            }
            set
            {
                // Each branch compares name case-sensitively with String.Compare under the current
                // culture, then stores value after an explicit cast to the attribute's type. The
                // chain stops at the first match.
                if(String.Compare(name, "AccessNumber", false) == 0)
                {
                    // The (string) cast accepts null, so this["AccessNumber"] = null stores a null
                    // value with the key present.
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "AddressInfoStatus", false) == 0)
                {
                    // Unboxing casts such as (int) throw NullReferenceException when value is
                    // null, and InvalidCastException when value boxes another type. In either case
                    // nothing is stored.
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "AddressInfoType", false) == 0)
                {
                    properties[name] = (AddressInfoType)value;
                }
                else
                if(String.Compare(name, "AddressType", false) == 0)
                {
                    properties[name] = (AddressType)value;
                }
                else
                if(String.Compare(name, "AgentID", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "AgentWorkMode", false) == 0)
                {
                    properties[name] = (AgentWorkMode)value;
                }
                else
                if(String.Compare(name, "ANI", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "ApplicationName", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "CallID", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "CallInfoType", false) == 0)
                {
                    properties[name] = (CallInfoType)value;
                }
                else
                if(String.Compare(name, "CallState", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "CallType", false) == 0)
                {
                    properties[name] = (CallType)value;
                }
                else
                if(String.Compare(name, "Capabilities", false) == 0)
                {
                    // Storing Capabilities through the indexer also prevents later lazy parsing of
                    // it, just as the typed setter does.
                    properties[name] = (EventMask)value;
                }
                else
                if(String.Compare(name, "Cause", false) == 0)
                {
                    properties[name] = (Cause)value;
                }
                else
                if(String.Compare(name, "ClientID", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "CollectedDigits", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "ConnID", false) == 0)
                {
                    properties[name] = (ConnectionId)value;
                }
                else
                if(String.Compare(name, "CustomerID", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "DNIS", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "ErrorCode", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "ErrorMessage", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "Extensions", false) == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                }
                else
                if(String.Compare(name, "FileHandle", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "FirstTransferConnID", false) == 0)
                {
                    properties[name] = (ConnectionId)value;
                }
                else
                if(String.Compare(name, "ForwardMode", false) == 0)
                {
                    properties[name] = (ForwardMode)value;
                }
                else
                if(String.Compare(name, "HomeLocation", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "LastCollectedDigit", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "LastTransferConnID", false) == 0)
                {
                    properties[name] = (ConnectionId)value;
                }
                else
                if(String.Compare(name, "Location", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "LocationInfoType", false) == 0)
                {
                    properties[name] = (LocationInfoType)value;
                }
                else
                if(String.Compare(name, "MakeCallType", false) == 0)
                {
                    properties[name] = (MakeCallType)value;
                }
                else
                if(String.Compare(name, "MonitorNextCallType", false) == 0)
                {
                    properties[name] = (MonitorNextCallType)value;
                }
                else
                if(String.Compare(name, "NetworkCallID", false) == 0)
                {
                    // NetworkCallID expects a boxed long, so this["NetworkCallID"] = 5 fails
                    // because the literal 5 is a boxed int.
                    properties[name] = (long)value;
                }
                else
                if(String.Compare(name, "NetworkCallState", false) == 0)
                {
                    properties[name] = (NetworkCallState)value;
                }
                else
                if(String.Compare(name, "NetworkDestDN", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "NetworkDestState", false) == 0)
                {
                    properties[name] = (NetworkDestState)value;
                }
                else
                if(String.Compare(name, "NetworkNodeID", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "NetworkOrigDN", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "NetworkPartyRole", false) == 0)
                {
                    properties[name] = (NetworkPartyRole)value;
                }
                else
                if(String.Compare(name, "OtherDN", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "OtherDNRole", false) == 0)
                {
                    properties[name] = (DNRole)value;
                }
                else
                if(String.Compare(name, "OtherQueue", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "OtherTrunk", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "Place", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "PreviousConnID", false) == 0)
                {
                    properties[name] = (ConnectionId)value;
                }
                else
                if(String.Compare(name, "PrivateMsgID", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "Reasons", false) == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                }
                else
                if(String.Compare(name, "RemoteDN", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "ReferenceID", false) == 0)
                {
                    // Writing ReferenceID here changes what RetrieveReference returns, exactly as
                    // UpdateReference does.
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "RegistrationCode", false) == 0)
                {
                    properties[name] = (ServerRole)value;
                }
                else
                if(String.Compare(name, "RouteType", false) == 0)
                {
                    properties[name] = (RouteType)value;
                }
                else
                if(String.Compare(name, "ServerRole", false) == 0)
                {
                    properties[name] = (ServerRole)value;
                }
                else
                if(String.Compare(name, "ServerVersion", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "ServerXCapabilities", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "SessionID", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "ThirdPartyDN", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "ThirdPartyDNRole", false) == 0)
                {
                    properties[name] = (DNRole)value;
                }
                else
                if(String.Compare(name, "ThirdPartyQueue", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "ThirdPartyTrunk", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "ThisDN", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "ThisDNRole", false) == 0)
                {
                    properties[name] = (DNRole)value;
                }
                else
                if(String.Compare(name, "ThisQueue", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "ThisTrunk", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "Timeout", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "TransferConnID", false) == 0)
                {
                    properties[name] = (ConnectionId)value;
                }
                else
                if(String.Compare(name, "TransferredNetworkCallID", false) == 0)
                {
                    // TransferredNetworkCallID expects a boxed int, unlike NetworkCallID.
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "TransferredNetworkNodeID", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "TreatmentParameters", false) == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                }
                else
                if(String.Compare(name, "TreatmentType", false) == 0)
                {
                    properties[name] = (TreatmentType)value;
                }
                else
                if(String.Compare(name, "UserData", false) == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                }
                else
                if(String.Compare(name, "UserEvent", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "XReferenceID", false) == 0)
                {
                    properties[name] = (int)value;
                }
                else
                if(String.Compare(name, "CallUuid", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "NewCallUuid", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "OriginalCallUuid", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "PartyUuid", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "RefCallUuid", false) == 0)
                {
                    properties[name] = (string)value;
                }
                else
                if(String.Compare(name, "Reliability", false) == 0)
                {
                    properties[name] = (Reliability)value;
                }
                else
                if(String.Compare(name, "ServerStartTime", false) == 0)
                {
                    properties[name] = (long)value;
                }
                else
                if(String.Compare(name, "EventSequenceNumber", false) == 0)
                {
                    properties[name] = (long)value;
                }
                else
                if(String.Compare(name, "MediaType", false) == 0)
                {
                    properties[name] = (MediaType)value;
                }
                else
                if(String.Compare(name, "LocalCallType", false) == 0)
                {
                    properties[name] = (CallType)value;
                }
                else
                if(String.Compare(name, "PropagatedCallType", false) == 0)
                {
                    properties[name] = (CallType)value;
                }
                else
                if(String.Compare(name, "SubscriptionID", false) == 0)
                {
                    // SubscriptionID is the last name handled. Any other name, including
                    // CallHistory, Time, a misspelt key or a differently cased one, matches no
                    // branch and the assignment is silently ignored.
                    properties[name] = (string)value;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified attribute is present in this <see cref="IMessage"/>.
        /// </summary>
        /// <param name="name">Name of the attribute.</param>
        /// <returns>
        /// <b>True</b> if the specified attribute is present or can be parsed; otherwise, <b>false</b>.
        /// </returns>
        public override bool Contains(string name)
        {
            // Does not parse anything. A name the parser holds is reported as present before its
            // value is decoded, and a key stored with a null value also counts as present.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Overrides the base formatting with one that receives the hide and truncate switches.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            // Formatting is delegated entirely to ToStringHelper, which receives this instance
            // with hide and truncate unchanged.
            return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }

    }
}
