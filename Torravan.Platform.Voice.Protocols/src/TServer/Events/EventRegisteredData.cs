/*
 * Holds the data of a registration reply as one name-keyed table of boxed values, with typed
 * property overrides, a by-name indexer and Contains layered on top of that same table. A static
 * table, built once per type, records each attribute's CLR type, wire name and tag. Coded
 * attributes (connection ids, the event mask and key-value lists) are registered with a codec so
 * that the CodecLazyParser created in the parameterless constructor can decode them on first read
 * and write the result back into the table. The getters of those attributes, the indexer getter
 * and Contains all consult the parser, while plain getters read only the table. Small interface
 * members let outside code stamp the endpoint, protocol description and protocol id after
 * construction, and read or update the ReferenceID-based reference.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{

/// <summary>
/// Event data for a successful registration. All attributes live in one name-keyed table, so an
/// attribute that was never set is absent, not zero. Coded attributes such as connection ids and
/// key-value lists stay raw until first read.
/// </summary>
[Serializable]
internal sealed class EventRegisteredData : EventRegistered, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
{
    /// <summary>
    /// This is a per-type table, shared by all instances, mapping each property name to its type,
    /// wire attribute name and tag. It is filled once in the static constructor and read through
    /// AttrsInfo.
    /// </summary>
    private static readonly Hashtable attrsInfo = new Hashtable();

    /// <summary>
    /// Every name registered here must match the string used by the matching property, the indexer
    /// and the full constructor. A mismatch makes the value unreachable by one path or the other.
    /// </summary>
    static EventRegisteredData()
    {
        // ControlMode has no counterpart in the location-info event. Like every entry, its key
        // must be spelled exactly as in the property, the indexer branch and the full constructor,
        // since all four reach the value by this string.
        attrsInfo["ControlMode"] = new AttributeInfo(typeof(ControlMode), "AttributeControlMode", "50", false, false, true, false);
        // Entries are found by key, so the order of these lines has no effect; a Hashtable does
        // not keep insertion order when it is enumerated.
        attrsInfo["AccessNumber"] = new AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
        // The declared type int must agree with the cast used by the getter and by the indexer
        // setter. A boxed value of any other numeric type stored under this key would make the
        // getter's unboxing cast throw.
        attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false);
        // Enum-typed entries record the enum type itself rather than its underlying integer, so
        // anything reading AttrsInfo sees AddressInfoType for this name.
        attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
        attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
        attrsInfo["AgentID"] = new AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false);
        attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
        attrsInfo["ANI"] = new AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false);
        attrsInfo["ApplicationName"] = new AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false);
        // CallID is a plain entry, and its getter reads only the property table, so it has a value
        // once something has written the key there.
        attrsInfo["CallID"] = new AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false);
        attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
        attrsInfo["CallState"] = new AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false);
        attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
        // Registering a codec type here is what lets the lazy parser decode this attribute later.
        // Plain AttributeInfo entries are stored decoded.
        attrsInfo["Capabilities"] = new CodecAttributeInfo<Voice.Protocols.Internal.EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
        attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
        attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
        attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
        // ConnectionId values use the connection id codec. The same pattern applies to the other
        // ConnID entries.
        attrsInfo["ConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
        attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
        attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
        // ErrorCode and ErrorMessage are separate entries with separate keys. A reply can carry
        // either one without the other, and Contains reports each on its own.
        attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
        // String attributes hold a reference, and a null stored under the key still counts as
        // present for Contains, because HybridDictionary accepts null values.
        attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
        // Key-value attributes use KeyValueCodec and are decoded lazily by their getters.
        attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
        attrsInfo["FileHandle"] = new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
        // This entry is registered with the connection id codec, so its getter runs the
        // decode-on-first-read step. The transfer-related ids each have their own key and are
        // decoded independently of one another.
        attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
        attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
        attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
        attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
        attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
        attrsInfo["Location"] = new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
        attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
        attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
        attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
        // Declared long, unlike NetworkNodeID and the two transferred network ids, which are int.
        // A caller writing this through the indexer must pass a boxed long.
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
        attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
        attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
        attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
        attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
        // ReferenceID is registered like any plain int, but RetrieveReference and UpdateReference
        // also read and write this key, so it is shared with the request-matching path.
        attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
        // The wire name and tag differ from the ServerRole entry even though the CLR type is the
        // same, so only the key keeps the two values apart.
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
        attrsInfo["TransferConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
        attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
        attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
        attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
        attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
        attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
        attrsInfo["UserEvent"] = new AttributeInfo(typeof(int), "AttributeUserEvent", "58", false, false, true, false);
        // XReferenceID is a separate key from ReferenceID; only ReferenceID feeds
        // RetrieveReference, so setting this one leaves the reference null.
        attrsInfo["XReferenceID"] = new AttributeInfo(typeof(int), "AttributeXReferenceID", "91", false, false, true, false);
        // The UUID entries are plain strings. Nothing here checks their format, and any string,
        // null included, is stored as given.
        attrsInfo["CallUuid"] = new AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false);
        attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false);
        attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false);
        attrsInfo["PartyUuid"] = new AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false);
        attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false);
        attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
        attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
        // Also long. Because the indexer setter unboxes to long, a boxed int passed by name throws
        // instead of being widened.
        attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
        attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
        // LocalCallType and PropagatedCallType reuse the CallType enum under their own keys, so
        // the three call-type values are independent of each other.
        attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
        attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
        // This is the last wire attribute registered. The indexer setter's final branch handles
        // the same key.
        attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);


        // CallHistory and Time are registered with an empty tag and a different constructor, so
        // they are described as non-wire attributes. Neither appears in the indexer setter.
        attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
        // The Time-only constructor and Create(TimeStamp) both write this key, which is why a
        // message built from a timestamp alone has this one entry present.
        attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
    }

    /// <summary>
    /// This holds the attribute values keyed by property name. HybridDictionary stays a small list
    /// while few attributes are present and switches to a hash table as more are added.
    /// </summary>
    private readonly IDictionary properties = new HybridDictionary();

    /// <summary>
    /// Enum values are turned into text through the switch server's own description table. ToString
    /// formatting can use this.
    /// </summary>
    public string GetEnumDescription(Type enumType, int val)
    {
        // Only the arguments are passed on and no instance state is used, so the result depends
        // solely on the enum type and the integer value.
        return TServerEnumDescription.GetDescription(enumType, val);
    }

    /// <summary>
    /// The lazy parser is bound to this instance so that it can write decoded attributes back into
    /// properties. Every other constructor chains here, so lazyParser is never null.
    /// </summary>
    public EventRegisteredData()
        : base()
    {
        // Field initializers, the property table among them, run before this body, so the table
        // already exists when the parser receives the instance. Because the field is readonly, one
        // parser serves the message for its whole life.
        this.lazyParser = new CodecLazyParser(this);
    }

    /// <summary>
    /// This constructor sets only Time. Every other attribute stays absent and reads as its type
    /// default.
    /// </summary>
    public EventRegisteredData(TimeStamp time) : this()
    {

        // Chaining to this() first means the parser exists before Time is stored. Writing the key
        // directly has the same effect as the Time setter, which only stores.
        this.properties["Time"] = time;
    }

    /// <summary>
    /// The full constructor stores every argument, so every attribute counts as present, even ones
    /// passed as null or zero. This affects Contains and the output of ToString.
    /// </summary>
    public EventRegisteredData(
		ControlMode controlMode,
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
		// Storing happens even for default values. After this constructor, Contains returns true
		// for every listed name.
		this.properties["ControlMode"] = controlMode;
		// These writes bypass the indexer's casts. Each parameter already has the attribute's
		// declared type, so the boxed values match what the getters unbox.
		this.properties["AccessNumber"] = accessNumber;
		this.properties["AddressInfoStatus"] = addressInfoStatus;
		this.properties["AddressInfoType"] = addressInfoType;
		this.properties["AddressType"] = addressType;
		this.properties["AgentID"] = agentID;
		this.properties["AgentWorkMode"] = agentWorkMode;
		this.properties["ANI"] = aNI;
		this.properties["ApplicationName"] = applicationName;
		this.properties["CallID"] = callID;
		this.properties["CallInfoType"] = callInfoType;
		this.properties["CallState"] = callState;
		this.properties["CallType"] = callType;
		// Because the key is written here, the Capabilities getter finds it present and never runs
		// the lazy parse for a message built this way.
		this.properties["Capabilities"] = capabilities;
		this.properties["Cause"] = cause;
		this.properties["ClientID"] = clientID;
		this.properties["CollectedDigits"] = collectedDigits;
		// The same holds for ConnID and the other connection ids: a constructed message serves
		// them from the table, and the codec is never involved on read.
		this.properties["ConnID"] = connID;
		this.properties["CustomerID"] = customerID;
		this.properties["DNIS"] = dNIS;
		this.properties["ErrorCode"] = errorCode;
		this.properties["ErrorMessage"] = errorMessage;
		this.properties["Extensions"] = extensions;
		this.properties["FileHandle"] = fileHandle;
		this.properties["FirstTransferConnID"] = firstTransferConnID;
		this.properties["ForwardMode"] = forwardMode;
		this.properties["HomeLocation"] = homeLocation;
		this.properties["LastCollectedDigit"] = lastCollectedDigit;
		this.properties["LastTransferConnID"] = lastTransferConnID;
		this.properties["Location"] = location;
		this.properties["LocationInfoType"] = locationInfoType;
		this.properties["MakeCallType"] = makeCallType;
		this.properties["MonitorNextCallType"] = monitorNextCallType;
		// networkCallID is a long parameter, so the boxed value is a long and matches the getter's
		// unboxing cast.
		this.properties["NetworkCallID"] = networkCallID;
		this.properties["NetworkCallState"] = networkCallState;
		this.properties["NetworkDestDN"] = networkDestDN;
		this.properties["NetworkDestState"] = networkDestState;
		this.properties["NetworkNodeID"] = networkNodeID;
		this.properties["NetworkOrigDN"] = networkOrigDN;
		this.properties["NetworkPartyRole"] = networkPartyRole;
		this.properties["OtherDN"] = otherDN;
		this.properties["OtherDNRole"] = otherDNRole;
		this.properties["OtherQueue"] = otherQueue;
		this.properties["OtherTrunk"] = otherTrunk;
		this.properties["Place"] = place;
		this.properties["PreviousConnID"] = previousConnID;
		this.properties["PrivateMsgID"] = privateMsgID;
		this.properties["Reasons"] = reasons;
		this.properties["RemoteDN"] = remoteDN;
		// registrationCode and serverRole share the ServerRole type and go under different keys.
		// Swapped arguments at the call site would store each under the other's key without any
		// error.
		this.properties["RegistrationCode"] = registrationCode;
		this.properties["RouteType"] = routeType;
		this.properties["ServerRole"] = serverRole;
		this.properties["ServerVersion"] = serverVersion;
		this.properties["ServerXCapabilities"] = serverXCapabilities;
		this.properties["SessionID"] = sessionID;
		this.properties["ThirdPartyDN"] = thirdPartyDN;
		this.properties["ThirdPartyDNRole"] = thirdPartyDNRole;
		this.properties["ThirdPartyQueue"] = thirdPartyQueue;
		this.properties["ThirdPartyTrunk"] = thirdPartyTrunk;
		this.properties["ThisDN"] = thisDN;
		this.properties["ThisDNRole"] = thisDNRole;
		this.properties["ThisQueue"] = thisQueue;
		this.properties["ThisTrunk"] = thisTrunk;
		this.properties["Timeout"] = timeout;
		this.properties["TransferConnID"] = transferConnID;
		this.properties["TransferredNetworkCallID"] = transferredNetworkCallID;
		this.properties["TransferredNetworkNodeID"] = transferredNetworkNodeID;
		this.properties["TreatmentParameters"] = treatmentParameters;
		this.properties["TreatmentType"] = treatmentType;
		this.properties["UserData"] = userData;
		this.properties["UserEvent"] = userEvent;
		// The constructor writes XReferenceID but never ReferenceID, so RetrieveReference still
		// returns null afterwards until ReferenceID is set by some other path.
		this.properties["XReferenceID"] = xReferenceID;
		this.properties["CallUuid"] = callUuid;
		this.properties["NewCallUuid"] = newCallUuid;
		this.properties["OriginalCallUuid"] = originalCallUuid;
		this.properties["PartyUuid"] = partyUuid;
		this.properties["RefCallUuid"] = refCallUuid;
		this.properties["Reliability"] = reliability;
		this.properties["ServerStartTime"] = serverStartTime;
		// serverStartTime and eventSequenceNumber are long parameters, so both box as long and
		// unbox cleanly in their getters.
		this.properties["EventSequenceNumber"] = eventSequenceNumber;
		this.properties["MediaType"] = mediaType;
		this.properties["LocalCallType"] = localCallType;
		this.properties["PropagatedCallType"] = propagatedCallType;
		this.properties["SubscriptionID"] = subscriptionID;
		// CallHistory and Time can be set here or through their properties, but not through the
		// indexer.
		this.properties["CallHistory"] = callHistory;
		// After this line the table holds every key registered in attrsInfo except ReferenceID.
		this.properties["Time"] = time;
    }

    public override ControlMode ControlMode
    {
        get
        {
            // A missing attribute yields the default that NullValues gives for the type, rather
            // than throwing on the cast. Every plain getter below follows this pattern.
            return properties.Contains("ControlMode")? (ControlMode)properties["ControlMode"]: (ControlMode)NullValues.GetDefault(typeof(ControlMode));
        }
        set
        {
            // The setter stores without any check. Assigning any value, even the default, makes
            // Contains report ControlMode as present from then on.
            properties["ControlMode"] = value;
        }
    }

    public override string AccessNumber
    {
        get
        {
            // Reading never adds the key. An absent plain attribute stays absent after the getter
            // returns, whereas the codec-backed getters may write a decoded value as a side
            // effect.
            return properties.Contains("AccessNumber")? (string)properties["AccessNumber"]: (string)NullValues.GetDefault(typeof(string));
        }
        set
        {
            properties["AccessNumber"] = value;
        }
    }

    public override int AddressInfoStatus
    {
        get
        {
            // For value types, an absent attribute and one stored with the default value read the
            // same. Use Contains to tell them apart.
            return properties.Contains("AddressInfoStatus")? (int)properties["AddressInfoStatus"]: (int)NullValues.GetDefault(typeof(int));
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
            return properties.Contains("AddressInfoType")? (AddressInfoType)properties["AddressInfoType"]: (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
        }
        set
        {
            properties["AddressInfoType"] = value;
        }
    }

    public override AddressType AddressType
    {
        get
        {
            return properties.Contains("AddressType")? (AddressType)properties["AddressType"]: (AddressType)NullValues.GetDefault(typeof(AddressType));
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
            // For string, the cast of the null a HybridDictionary returns for a missing key would
            // succeed anyway, so here the Contains check only chooses the NullValues default over
            // that null.
            return properties.Contains("AgentID")? (string)properties["AgentID"]: (string)NullValues.GetDefault(typeof(string));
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
            // For an enum, a missing key would give null and the unboxing cast would throw. The
            // Contains check sends that case to NullValues instead.
            return properties.Contains("AgentWorkMode")? (AgentWorkMode)properties["AgentWorkMode"]: (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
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
            return properties.Contains("ANI")? (string)properties["ANI"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("ApplicationName")? (string)properties["ApplicationName"]: (string)NullValues.GetDefault(typeof(string));
        }
        set
        {
            properties["ApplicationName"] = value;
        }
    }

    public override int CallID
    {
        get
        {
            // For example, an event that never carried CallID reads 0 here, but Contains("CallID")
            // returns false.
            return properties.Contains("CallID")? (int)properties["CallID"]: (int)NullValues.GetDefault(typeof(int));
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
            return properties.Contains("CallInfoType")? (CallInfoType)properties["CallInfoType"]: (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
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
            // CallState is a plain int rather than an enum, so any integer stored is returned
            // unchanged, with no range check.
            return properties.Contains("CallState")? (int)properties["CallState"]: (int)NullValues.GetDefault(typeof(int));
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
            return properties.Contains("CallType")? (CallType)properties["CallType"]: (CallType)NullValues.GetDefault(typeof(CallType));
        }
        set
        {
            properties["CallType"] = value;
        }
    }

    public override EventMask Capabilities
    {
        get
        {
            // The raw attribute is decoded only on the first read, and only when nothing has been
            // stored under this name yet. A value assigned through the setter therefore wins over
            // the raw form and is never overwritten by a later parse.
            if (this.lazyParser.HasAttribute("Capabilities") && !this.properties.Contains("Capabilities"))
            {
                // Parse is expected to store the decoded value under the same key. If it stores
                // nothing, the read below falls back to the default, and the next read tries to
                // parse again because the key is still absent.
                this.lazyParser.Parse("Capabilities");
            }
            // Once parsing has run, the decoded value lives in properties and later reads skip the
            // parser.
            return properties.Contains("Capabilities")? (EventMask)properties["Capabilities"]: (EventMask)NullValues.GetDefault(typeof(EventMask));
        }
        set
        {
            // Assigning null still creates the key, so a later read returns null instead of
            // decoding the raw attribute the parser may hold.
            properties["Capabilities"] = value;
        }
    }

    public override Cause Cause
    {
        get
        {
            return properties.Contains("Cause")? (Cause)properties["Cause"]: (Cause)NullValues.GetDefault(typeof(Cause));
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
            return properties.Contains("ClientID")? (int)properties["ClientID"]: (int)NullValues.GetDefault(typeof(int));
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
            return properties.Contains("CollectedDigits")? (string)properties["CollectedDigits"]: (string)NullValues.GetDefault(typeof(string));
        }
        set
        {
            properties["CollectedDigits"] = value;
        }
    }

    public override ConnectionId ConnID
    {
        get
        {
            // This is the same decode-on-first-read step as for Capabilities. ConnID uses the
            // connection id codec registered for it in attrsInfo.
            if (this.lazyParser.HasAttribute("ConnID") && !this.properties.Contains("ConnID"))
            {
                // For a received event whose ConnID has not been read yet, both conditions hold
                // and this first call decodes it. A second read finds the key and skips the
                // parser.
                this.lazyParser.Parse("ConnID");
            }
            return properties.Contains("ConnID")? (ConnectionId)properties["ConnID"]: (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
            return properties.Contains("CustomerID")? (string)properties["CustomerID"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("DNIS")? (string)properties["DNIS"]: (string)NullValues.GetDefault(typeof(string));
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
            // As with other ints, a reply that carried ErrorCode equal to the default and one that
            // carried none read the same here; Contains("ErrorCode") tells them apart.
            return properties.Contains("ErrorCode")? (int)properties["ErrorCode"]: (int)NullValues.GetDefault(typeof(int));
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
            return properties.Contains("ErrorMessage")? (string)properties["ErrorMessage"]: (string)NullValues.GetDefault(typeof(string));
        }
        set
        {
            properties["ErrorMessage"] = value;
        }
    }

    /// <summary>
    /// Extensions is decoded on demand by the key-value codec registered in attrsInfo.
    /// </summary>
    public override KeyValueCollection Extensions
    {
        get
        {
            if (this.lazyParser.HasAttribute("Extensions") && !this.properties.Contains("Extensions"))
            {
                // Reading Extensions therefore changes the table. After this call, Properties
                // includes the decoded collection even though the caller only looked.
                this.lazyParser.Parse("Extensions");
            }
            return properties.Contains("Extensions")? (KeyValueCollection)properties["Extensions"]: (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
        }
        set
        {
            // A collection assigned here replaces the raw form for good: the getter will not
            // decode the parser's copy while this key exists.
            properties["Extensions"] = value;
        }
    }

    public override int FileHandle
    {
        get
        {
            return properties.Contains("FileHandle")? (int)properties["FileHandle"]: (int)NullValues.GetDefault(typeof(int));
        }
        set
        {
            properties["FileHandle"] = value;
        }
    }

    public override ConnectionId FirstTransferConnID
    {
        get
        {
            // FirstTransferConnID is decoded on demand. An assigned value takes precedence over
            // the raw one.
            if (this.lazyParser.HasAttribute("FirstTransferConnID") && !this.properties.Contains("FirstTransferConnID"))
            {
                // Same decode-on-first-read step as ConnID, keyed by FirstTransferConnID, so
                // decoding one transfer id leaves the others raw.
                this.lazyParser.Parse("FirstTransferConnID");
            }
            return properties.Contains("FirstTransferConnID")? (ConnectionId)properties["FirstTransferConnID"]: (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
            return properties.Contains("ForwardMode")? (ForwardMode)properties["ForwardMode"]: (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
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
            return properties.Contains("HomeLocation")? (string)properties["HomeLocation"]: (string)NullValues.GetDefault(typeof(string));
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
            // LastCollectedDigit is an int here, not a character, and is returned as stored.
            return properties.Contains("LastCollectedDigit")? (int)properties["LastCollectedDigit"]: (int)NullValues.GetDefault(typeof(int));
        }
        set
        {
            properties["LastCollectedDigit"] = value;
        }
    }

    public override ConnectionId LastTransferConnID
    {
        get
        {
            // LastTransferConnID is decoded on demand. An assigned value takes precedence over the
            // raw one.
            if (this.lazyParser.HasAttribute("LastTransferConnID") && !this.properties.Contains("LastTransferConnID"))
            {
                // Only this key is decoded; FirstTransferConnID and TransferConnID stay raw until
                // their own getters or the indexer read them.
                this.lazyParser.Parse("LastTransferConnID");
            }
            return properties.Contains("LastTransferConnID")? (ConnectionId)properties["LastTransferConnID"]: (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
            return properties.Contains("Location")? (string)properties["Location"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("LocationInfoType")? (LocationInfoType)properties["LocationInfoType"]: (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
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
            return properties.Contains("MakeCallType")? (MakeCallType)properties["MakeCallType"]: (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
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
            return properties.Contains("MonitorNextCallType")? (MonitorNextCallType)properties["MonitorNextCallType"]: (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
        }
        set
        {
            properties["MonitorNextCallType"] = value;
        }
    }

    public override long NetworkCallID
    {
        get
        {
            // A long attribute must be stored as a boxed long. A boxed int under this name would
            // throw on the unboxing cast.
            return properties.Contains("NetworkCallID")? (long)properties["NetworkCallID"]: (long)NullValues.GetDefault(typeof(long));
        }
        set
        {
            // The typed setter takes a long, so values written this way always unbox correctly in
            // the getter.
            properties["NetworkCallID"] = value;
        }
    }

    public override NetworkCallState NetworkCallState
    {
        get
        {
            return properties.Contains("NetworkCallState")? (NetworkCallState)properties["NetworkCallState"]: (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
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
            return properties.Contains("NetworkDestDN")? (string)properties["NetworkDestDN"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("NetworkDestState")? (NetworkDestState)properties["NetworkDestState"]: (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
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
            // NetworkNodeID is int even though NetworkCallID is long; the two must not be stored
            // with each other's boxed type.
            return properties.Contains("NetworkNodeID")? (int)properties["NetworkNodeID"]: (int)NullValues.GetDefault(typeof(int));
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
            return properties.Contains("NetworkOrigDN")? (string)properties["NetworkOrigDN"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("NetworkPartyRole")? (NetworkPartyRole)properties["NetworkPartyRole"]: (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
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
            return properties.Contains("OtherDN")? (string)properties["OtherDN"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("OtherDNRole")? (DNRole)properties["OtherDNRole"]: (DNRole)NullValues.GetDefault(typeof(DNRole));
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
            return properties.Contains("OtherQueue")? (string)properties["OtherQueue"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("OtherTrunk")? (int)properties["OtherTrunk"]: (int)NullValues.GetDefault(typeof(int));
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
            return properties.Contains("Place")? (string)properties["Place"]: (string)NullValues.GetDefault(typeof(string));
        }
        set
        {
            properties["Place"] = value;
        }
    }

    public override ConnectionId PreviousConnID
    {
        get
        {
            // PreviousConnID is decoded on demand. An assigned value takes precedence over the raw
            // one.
            if (this.lazyParser.HasAttribute("PreviousConnID") && !this.properties.Contains("PreviousConnID"))
            {
                // PreviousConnID is decoded only here or through the indexer. Contains can report
                // it as present before either has run, because Contains also asks the parser.
                this.lazyParser.Parse("PreviousConnID");
            }
            return properties.Contains("PreviousConnID")? (ConnectionId)properties["PreviousConnID"]: (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
            return properties.Contains("PrivateMsgID")? (int)properties["PrivateMsgID"]: (int)NullValues.GetDefault(typeof(int));
        }
        set
        {
            properties["PrivateMsgID"] = value;
        }
    }

    public override KeyValueCollection Reasons
    {
        get
        {
            // Reasons is decoded on demand by the key-value codec.
            if (this.lazyParser.HasAttribute("Reasons") && !this.properties.Contains("Reasons"))
            {
                // If the parser holds raw Reasons, this first read decodes them into the table;
                // later reads return that same stored collection.
                this.lazyParser.Parse("Reasons");
            }
            return properties.Contains("Reasons")? (KeyValueCollection)properties["Reasons"]: (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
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
            return properties.Contains("RemoteDN")? (string)properties["RemoteDN"]: (string)NullValues.GetDefault(typeof(string));
        }
        set
        {
            properties["RemoteDN"] = value;
        }
    }

    public override int ReferenceID
    {
        get
        {
            // ReferenceID reads as the int default when absent. RetrieveReference checks presence
            // first so that it can return null instead.
            return properties.Contains("ReferenceID")? (int)properties["ReferenceID"]: (int)NullValues.GetDefault(typeof(int));
        }
        set
        {
            // Setting ReferenceID here, by name or through UpdateReference makes RetrieveReference
            // return the boxed value instead of null.
            properties["ReferenceID"] = value;
        }
    }

    public override ServerRole RegistrationCode
    {
        get
        {
            return properties.Contains("RegistrationCode")? (ServerRole)properties["RegistrationCode"]: (ServerRole)NullValues.GetDefault(typeof(ServerRole));
        }
        set
        {
            // Both this setter and the ServerRole setter accept any ServerRole value, so nothing
            // here keeps the two apart except the key.
            properties["RegistrationCode"] = value;
        }
    }

    public override RouteType RouteType
    {
        get
        {
            return properties.Contains("RouteType")? (RouteType)properties["RouteType"]: (RouteType)NullValues.GetDefault(typeof(RouteType));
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
            return properties.Contains("ServerRole")? (ServerRole)properties["ServerRole"]: (ServerRole)NullValues.GetDefault(typeof(ServerRole));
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
            return properties.Contains("ServerVersion")? (string)properties["ServerVersion"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("ServerXCapabilities")? (string)properties["ServerXCapabilities"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("SessionID")? (int)properties["SessionID"]: (int)NullValues.GetDefault(typeof(int));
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
            return properties.Contains("ThirdPartyDN")? (string)properties["ThirdPartyDN"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("ThirdPartyDNRole")? (DNRole)properties["ThirdPartyDNRole"]: (DNRole)NullValues.GetDefault(typeof(DNRole));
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
            return properties.Contains("ThirdPartyQueue")? (string)properties["ThirdPartyQueue"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("ThirdPartyTrunk")? (int)properties["ThirdPartyTrunk"]: (int)NullValues.GetDefault(typeof(int));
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
            return properties.Contains("ThisDN")? (string)properties["ThisDN"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("ThisDNRole")? (DNRole)properties["ThisDNRole"]: (DNRole)NullValues.GetDefault(typeof(DNRole));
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
            return properties.Contains("ThisQueue")? (string)properties["ThisQueue"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("ThisTrunk")? (int)properties["ThisTrunk"]: (int)NullValues.GetDefault(typeof(int));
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
            return properties.Contains("Timeout")? (int)properties["Timeout"]: (int)NullValues.GetDefault(typeof(int));
        }
        set
        {
            properties["Timeout"] = value;
        }
    }

    public override ConnectionId TransferConnID
    {
        get
        {
            // TransferConnID is decoded on demand. An assigned value takes precedence over the raw
            // one.
            if (this.lazyParser.HasAttribute("TransferConnID") && !this.properties.Contains("TransferConnID"))
            {
                // TransferConnID follows the same rule: the parser is consulted only while the key
                // is absent from the table.
                this.lazyParser.Parse("TransferConnID");
            }
            return properties.Contains("TransferConnID")? (ConnectionId)properties["TransferConnID"]: (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
            return properties.Contains("TransferredNetworkCallID")? (int)properties["TransferredNetworkCallID"]: (int)NullValues.GetDefault(typeof(int));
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
            return properties.Contains("TransferredNetworkNodeID")? (int)properties["TransferredNetworkNodeID"]: (int)NullValues.GetDefault(typeof(int));
        }
        set
        {
            properties["TransferredNetworkNodeID"] = value;
        }
    }

    public override KeyValueCollection TreatmentParameters
    {
        get
        {
            // TreatmentParameters is decoded on demand by the key-value codec.
            if (this.lazyParser.HasAttribute("TreatmentParameters") && !this.properties.Contains("TreatmentParameters"))
            {
                // Decoding writes the collection into the table, so a caller that reads
                // TreatmentParameters once and then enumerates Properties will see it there.
                this.lazyParser.Parse("TreatmentParameters");
            }
            return properties.Contains("TreatmentParameters")? (KeyValueCollection)properties["TreatmentParameters"]: (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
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
            return properties.Contains("TreatmentType")? (TreatmentType)properties["TreatmentType"]: (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
        }
        set
        {
            properties["TreatmentType"] = value;
        }
    }

    public override KeyValueCollection UserData
    {
        get
        {
            // UserData is decoded on demand by the key-value codec.
            if (this.lazyParser.HasAttribute("UserData") && !this.properties.Contains("UserData"))
            {
                // If UserData was assigned before it was ever read, this branch is skipped and the
                // raw form held by the parser is never decoded.
                this.lazyParser.Parse("UserData");
            }
            return properties.Contains("UserData")? (KeyValueCollection)properties["UserData"]: (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
        }
        set
        {
            // Assigning a collection replaces the entry wholesale; nothing merges it with what the
            // parser holds.
            properties["UserData"] = value;
        }
    }

    public override int UserEvent
    {
        get
        {
            return properties.Contains("UserEvent")? (int)properties["UserEvent"]: (int)NullValues.GetDefault(typeof(int));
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
            return properties.Contains("XReferenceID")? (int)properties["XReferenceID"]: (int)NullValues.GetDefault(typeof(int));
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
            return properties.Contains("CallUuid")? (string)properties["CallUuid"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("NewCallUuid")? (string)properties["NewCallUuid"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("OriginalCallUuid")? (string)properties["OriginalCallUuid"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("PartyUuid")? (string)properties["PartyUuid"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("RefCallUuid")? (string)properties["RefCallUuid"]: (string)NullValues.GetDefault(typeof(string));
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
            return properties.Contains("Reliability")? (Reliability)properties["Reliability"]: (Reliability)NullValues.GetDefault(typeof(Reliability));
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
            // ServerStartTime is stored and unboxed as long. The indexer setter keeps it that way
            // by casting before it stores.
            return properties.Contains("ServerStartTime")? (long)properties["ServerStartTime"]: (long)NullValues.GetDefault(typeof(long));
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
            // EventSequenceNumber is unboxed as long, just like ServerStartTime, so whatever
            // writes this key must store a long.
            return properties.Contains("EventSequenceNumber")? (long)properties["EventSequenceNumber"]: (long)NullValues.GetDefault(typeof(long));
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
            return properties.Contains("MediaType")? (MediaType)properties["MediaType"]: (MediaType)NullValues.GetDefault(typeof(MediaType));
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
            // LocalCallType reads its own key, so it stays independent of CallType and
            // PropagatedCallType even though all three share one enum.
            return properties.Contains("LocalCallType")? (CallType)properties["LocalCallType"]: (CallType)NullValues.GetDefault(typeof(CallType));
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
            return properties.Contains("PropagatedCallType")? (CallType)properties["PropagatedCallType"]: (CallType)NullValues.GetDefault(typeof(CallType));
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
            return properties.Contains("SubscriptionID")? (string)properties["SubscriptionID"]: (string)NullValues.GetDefault(typeof(string));
        }
        set
        {
            properties["SubscriptionID"] = value;
        }
    }

    public override CallHistoryInfo CallHistory
    {
        get
        {
            // CallHistory is neither codec-registered nor lazily parsed, so it exists only if it
            // was assigned.
            return properties.Contains("CallHistory")? (CallHistoryInfo)properties["CallHistory"]: (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
        }
        set
        {
            // A value stored here can still be read back by name, because the indexer getter
            // returns any stored key, even though its setter has no branch for CallHistory.
            properties["CallHistory"] = value;
        }
    }

    public override TimeStamp Time
    {
        get
        {
            // Time reads its type default when no timestamp was supplied.
            return properties.Contains("Time")? (TimeStamp)properties["Time"]: (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
        }
        set
        {
            // Time set here or read by name behaves like CallHistory: stored directly, readable
            // through the indexer, but not writable through it.
            properties["Time"] = value;
        }
    }

    /// <summary>
    /// This exposes the live table, not a copy, so changes made through it bypass the indexer's
    /// type casts.
    /// </summary>
    public IDictionary Properties
    {
        get
        {
            // Callers can also remove keys through this dictionary. Removing a coded attribute's
            // key lets its getter decode the raw form again if the parser still reports it.
            return properties;
        }
    }

    /// <summary>
    /// The shared static table is returned. Changes to it affect every instance of this type.
    /// </summary>
    public IDictionary AttrsInfo
    {
        get
        {
            // No copy or wrapper is made, so every call and every instance gets the same Hashtable
            // object.
            return attrsInfo;
        }
    }

    /// <summary>
    /// The getter reads the base Endpoint while the setter writes the end_point field. The pair
    /// only round-trips if the base property returns that field.
    /// </summary>
    Endpoint IEndpointSupport.Endpoint
    {
        get
        {
            // base.Endpoint is virtual in EventRegistered and returns end_point there. This class
            // does not override it, so the getter yields what the setter last wrote.
            return base.Endpoint;
        }
        set
        {
            // Assigning null clears the endpoint; no check is made on the value.
            end_point = value;
        }
    }

    /// <summary>
    /// This replaces the protocol description kept by the base event.
    /// </summary>
    public void SetProtocolDescription(ProtocolDescription pd)
    {
        // Until this runs, the field holds the factory's shared description set by the base
        // initializer. The ProtocolDescription property reads this field, so the change shows at
        // once.
        protocolDescr = pd;
    }

    /// <summary>
    /// This lets the transport layer stamp the protocol id after construction.
    /// </summary>
    public void SetProtocolId(int prot_id)
    {
        // The base ProtocolId property reads this field, so it reports zero until this is called.
        protId = prot_id;
    }

    /// <summary>
    /// This is never assigned in this class, so CustomPackagers returns null unless another part
    /// sets it.
    /// </summary>
    private System.Collections.ArrayList packagers;
    public IList CustomPackagers
    {
        get
        {
            return packagers;
        }
    }

    /// <summary>
    /// The parser is readonly and set in the parameterless constructor. It is shared by the
    /// getters, the indexer and Contains.
    /// </summary>
    readonly CodecLazyParser lazyParser;
    public CodecLazyParser LazyParser
    {
        get
        {
            // Within this class, the getters, the indexer and Contains call only HasAttribute and
            // Parse on this parser.
            return lazyParser;
        }
    }

    /// <summary>
    /// The reference used to match this event to its request is null when no ReferenceID was ever
    /// stored. This keeps an absent id distinct from the getter's default value.
    /// </summary>
    public object RetrieveReference()
    {
        object result;

        // Presence, not value, decides the result: a ReferenceID set to 0 returns a boxed 0, while
        // an absent one returns null.
        if(!this.properties.Contains("ReferenceID"))
        {
            result = null;
        }
        else
        {
            // The int is boxed here, so callers receive an object that UpdateReference can unbox
            // again.
            result = this.ReferenceID;
        }
        return result;
    }

    /// <summary>
    /// A null reference leaves the stored ReferenceID unchanged. Any non-null value must be a boxed
    /// int, or the cast throws.
    /// </summary>
    public void UpdateReference(object reference)
    {
        // A null reference never clears an existing ReferenceID; the key would have to be removed
        // through Properties for that.
        if(reference == null)
        {
            return;
        }

        // The unboxing needs exactly an int. A boxed long such as 5L throws InvalidCastException
        // here. The value is stored through the ReferenceID setter.
        this.ReferenceID = (int) reference;
    }

    /// <summary>
    /// Reading by name serves a stored value first; otherwise, if the parser still holds the raw
    /// attribute, that attribute is decoded into the property table before the lookup. A name found
    /// in neither place reads as null, not as the type's default value.
    /// </summary>
    public override object this[string name]
    {
        get
        {
            // Values of value types come back boxed, so reading CallID by name gives a boxed int,
            // not the typed getter's result; for an absent key the two paths differ, one giving
            // null and the other the NullValues default.
            if (properties.Contains(name))
            {
                // Stored values are returned as they are, including a null that was stored
                // explicitly.
                return properties[name];
            }
            else
            {
                // Only names that still have raw data in the parser trigger decoding. Unknown
                // names skip this step.
                if (lazyParser.HasAttribute(name))
                {
                    // After Parse, the lookup below returns whatever was stored. For a name
                    // nothing wrote, HybridDictionary returns null for the missing key instead of
                    // throwing.
                    lazyParser.Parse(name);
                }
                // The lookup runs again after Parse because Parse is expected to write its result
                // into the properties table under the same name.
                return properties[name];
            }
        }
        // Writing by name casts the value to the attribute's declared type before storing it. A
        // value of the wrong type throws an InvalidCastException, so nothing of another type
        // reaches the typed getters.
        set
        {
            // Names are matched with an ordinal, case-sensitive comparison. A name not listed
            // below, including CallHistory and Time, falls through every branch and stores
            // nothing.
            if (String.Compare(name, "ControlMode") == 0 )
			{
				// Each branch tests one key and returns after storing, so the first match ends the
				// search and later branches are not checked.
				properties[name] = (ControlMode)value;
				return;
			}
			if (String.Compare(name, "AccessNumber") == 0 )
			{
				// Casting null to string succeeds, so a null value is stored and the key becomes
				// present.
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "AddressInfoStatus") == 0 )
			{
				// This is an unboxing conversion: value must be a boxed int. A boxed short throws
				// InvalidCastException, and null throws as well, so nothing is stored in either
				// case.
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "AddressInfoType") == 0 )
			{
				// The unboxing cast keeps the stored object of the AddressInfoType type that the
				// typed getter unboxes.
				properties[name] = (AddressInfoType)value;
				return;
			}
			if (String.Compare(name, "AddressType") == 0 )
			{
				properties[name] = (AddressType)value;
				return;
			}
			if (String.Compare(name, "AgentID") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "AgentWorkMode") == 0 )
			{
				properties[name] = (AgentWorkMode)value;
				return;
			}
			if (String.Compare(name, "ANI") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "ApplicationName") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "CallID") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "CallInfoType") == 0 )
			{
				properties[name] = (CallInfoType)value;
				return;
			}
			if (String.Compare(name, "CallState") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "CallType") == 0 )
			{
				properties[name] = (CallType)value;
				return;
			}
			if (String.Compare(name, "Capabilities") == 0 )
			{
				// Writing a decoded mask by name shadows any raw value still waiting in the
				// parser, because the getter's parse step runs only while the key is absent.
				properties[name] = (EventMask)value;
				return;
			}
			if (String.Compare(name, "Cause") == 0 )
			{
				properties[name] = (Cause)value;
				return;
			}
			if (String.Compare(name, "ClientID") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "CollectedDigits") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "ConnID") == 0 )
			{
				// Like the typed setter, this stores a decoded ConnectionId directly, so a later
				// ConnID read returns it without consulting the parser.
				properties[name] = (ConnectionId)value;
				return;
			}
			if (String.Compare(name, "CustomerID") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "DNIS") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "ErrorCode") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "ErrorMessage") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "Extensions") == 0 )
			{
				// After this write, reading Extensions returns this object, and any raw form the
				// parser holds is no longer decoded.
				properties[name] = (KeyValueCollection)value;
				return;
			}
			if (String.Compare(name, "FileHandle") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "FirstTransferConnID") == 0 )
			{
				properties[name] = (ConnectionId)value;
				return;
			}
			if (String.Compare(name, "ForwardMode") == 0 )
			{
				properties[name] = (ForwardMode)value;
				return;
			}
			if (String.Compare(name, "HomeLocation") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "LastCollectedDigit") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "LastTransferConnID") == 0 )
			{
				properties[name] = (ConnectionId)value;
				return;
			}
			if (String.Compare(name, "Location") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "LocationInfoType") == 0 )
			{
				properties[name] = (LocationInfoType)value;
				return;
			}
			if (String.Compare(name, "MakeCallType") == 0 )
			{
				properties[name] = (MakeCallType)value;
				return;
			}
			if (String.Compare(name, "MonitorNextCallType") == 0 )
			{
				properties[name] = (MonitorNextCallType)value;
				return;
			}
			if (String.Compare(name, "NetworkCallID") == 0 )
			{
				// value must already be a boxed long. The int literal 42 boxed as object throws
				// here, even though 42 fits in a long.
				properties[name] = (long)value;
				return;
			}
			if (String.Compare(name, "NetworkCallState") == 0 )
			{
				properties[name] = (NetworkCallState)value;
				return;
			}
			if (String.Compare(name, "NetworkDestDN") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "NetworkDestState") == 0 )
			{
				properties[name] = (NetworkDestState)value;
				return;
			}
			if (String.Compare(name, "NetworkNodeID") == 0 )
			{
				// NetworkNodeID unboxes to int, so a boxed long that the NetworkCallID branch
				// accepts fails here.
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "NetworkOrigDN") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "NetworkPartyRole") == 0 )
			{
				properties[name] = (NetworkPartyRole)value;
				return;
			}
			if (String.Compare(name, "OtherDN") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "OtherDNRole") == 0 )
			{
				properties[name] = (DNRole)value;
				return;
			}
			if (String.Compare(name, "OtherQueue") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "OtherTrunk") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "Place") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "PreviousConnID") == 0 )
			{
				properties[name] = (ConnectionId)value;
				return;
			}
			if (String.Compare(name, "PrivateMsgID") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "Reasons") == 0 )
			{
				properties[name] = (KeyValueCollection)value;
				return;
			}
			if (String.Compare(name, "RemoteDN") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			// ReferenceID must stay stored as a boxed int, because RetrieveReference and the
			// ReferenceID getter both unbox it as int.
			if (String.Compare(name, "ReferenceID") == 0 )
			{
				// Setting ReferenceID by name has the same effect as UpdateReference with a
				// non-null int: RetrieveReference returns it from then on.
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "RegistrationCode") == 0 )
			{
				properties[name] = (ServerRole)value;
				return;
			}
			if (String.Compare(name, "RouteType") == 0 )
			{
				properties[name] = (RouteType)value;
				return;
			}
			if (String.Compare(name, "ServerRole") == 0 )
			{
				// The RegistrationCode branch uses the same cast, so a value meant for one of
				// these two keys is accepted by the other without error.
				properties[name] = (ServerRole)value;
				return;
			}
			if (String.Compare(name, "ServerVersion") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "ServerXCapabilities") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "SessionID") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "ThirdPartyDN") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "ThirdPartyDNRole") == 0 )
			{
				properties[name] = (DNRole)value;
				return;
			}
			if (String.Compare(name, "ThirdPartyQueue") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "ThirdPartyTrunk") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "ThisDN") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "ThisDNRole") == 0 )
			{
				properties[name] = (DNRole)value;
				return;
			}
			if (String.Compare(name, "ThisQueue") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "ThisTrunk") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "Timeout") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "TransferConnID") == 0 )
			{
				properties[name] = (ConnectionId)value;
				return;
			}
			if (String.Compare(name, "TransferredNetworkCallID") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "TransferredNetworkNodeID") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "TreatmentParameters") == 0 )
			{
				properties[name] = (KeyValueCollection)value;
				return;
			}
			if (String.Compare(name, "TreatmentType") == 0 )
			{
				properties[name] = (TreatmentType)value;
				return;
			}
			if (String.Compare(name, "UserData") == 0 )
			{
				properties[name] = (KeyValueCollection)value;
				return;
			}
			if (String.Compare(name, "UserEvent") == 0 )
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "XReferenceID") == 0 )
			{
				// Writing XReferenceID does not touch ReferenceID, so RetrieveReference is
				// unaffected.
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "CallUuid") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "NewCallUuid") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "OriginalCallUuid") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "PartyUuid") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "RefCallUuid") == 0 )
			{
				properties[name] = (string)value;
				return;
			}
			if (String.Compare(name, "Reliability") == 0 )
			{
				properties[name] = (Reliability)value;
				return;
			}
			if (String.Compare(name, "ServerStartTime") == 0 )
			{
				// ServerStartTime must arrive as a boxed long for the same reason as
				// NetworkCallID; a boxed int throws before anything is stored.
				properties[name] = (long)value;
				return;
			}
			if (String.Compare(name, "EventSequenceNumber") == 0 )
			{
				// The same long rule applies to EventSequenceNumber.
				properties[name] = (long)value;
				return;
			}
			if (String.Compare(name, "MediaType") == 0 )
			{
				properties[name] = (MediaType)value;
				return;
			}
			if (String.Compare(name, "LocalCallType") == 0 )
			{
				// LocalCallType and PropagatedCallType each unbox to CallType and are stored under
				// their own keys.
				properties[name] = (CallType)value;
				return;
			}
			if (String.Compare(name, "PropagatedCallType") == 0 )
			{
				properties[name] = (CallType)value;
				return;
			}
			if (String.Compare(name, "SubscriptionID") == 0 )
			{
				// After this branch the setter ends. An unmatched name such as "subscriptionID" or
				// "Time" returns without storing anything and without throwing, so a misspelled
				// name goes unnoticed.
				properties[name] = (string)value;
				return;
			}
        }
    }

    /// <summary>
    /// An attribute counts as present when it is already decoded or still waits in the lazy parser.
    /// This keeps Contains true for coded attributes that have not been read yet.
    /// </summary>
    public override bool Contains(String name)
    {
        // Checking the table first avoids a parser call for decoded or assigned attributes, and an
        // unknown name gives false from both sides. Contains never decodes anything, so calling it
        // leaves the table as it was.
        return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
    }

    /// <summary>
    /// Formatting is delegated to the shared helper. The hide and truncate flags are passed through
    /// unchanged.
    /// </summary>
    public override String ToString(bool hide, bool truncate)
    {
        // The helper receives the whole instance, so it has access to public members such as
        // Properties, AttrsInfo and GetEnumDescription; what is hidden or truncated is decided
        // there.
        return ToStringHelper.ToString(this, hide, truncate);
    }	
}	
}
