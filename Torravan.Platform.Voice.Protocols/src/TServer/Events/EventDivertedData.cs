/*
 * Keeps every attribute of a diverted-call event in one per-instance HybridDictionary, keyed by
 * the same names used by the typed properties, the string indexer and the static attrsInfo table.
 * Values enter through the constructors, the property setters, the indexer setter or the
 * CodecLazyParser. The codec-backed getters and the indexer getter call that parser, so a
 * still-encoded attribute is decoded into the same dictionary on first read. No getter or setter
 * here reads attrsInfo; it is shared by all instances, filled once by the static constructor and
 * handed out through AttrsInfo. Every other constructor runs the default one first, so the parser
 * exists before any accessor is used, and ReferenceID also serves as the object's reference
 * through RetrieveReference and UpdateReference.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Security;
using System.Xml.Serialization;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{ 
    /// <summary>
    /// Holds one "call diverted" event as a bag of named attributes. Values live in the
    /// per-instance dictionary under the same names as the properties. Attributes that are
    /// registered with a codec are decoded only when first read. A getter for an attribute that is
    /// absent returns the type's default from NullValues instead of throwing.
    /// </summary>
    [Serializable()]
	internal sealed class EventDivertedData : EventDiverted, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Exposes the same parser instance the getters use. Parsing through it also fills this
        /// object's dictionary.
        /// </summary>
        public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser { get { return lazyParser; } }

        /// <summary>
        /// Uses no instance state, so the result depends only on the two arguments. It does not
        /// check whether this event actually holds a value of enumType, and it reads nothing from
        /// the dictionary or the parser.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            // Delegates entirely to TServerEnumDescription; the integer is passed on without
            // checks.
            return TServerEnumDescription.GetDescription(enumType, val);
        }
        
        /// <summary>
        /// All attribute values for this instance are kept here, keyed by property name.
        /// HybridDictionary keeps a small list and switches to a hashtable as entries grow. Keys
        /// compare case-sensitively.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();
        /// <summary>
        /// Builds an empty event. Nothing is in the dictionary yet, so every typed getter starts at
        /// its NullValues default. Contains then answers only from the parser's HasAttribute until
        /// a value is set, passed to a constructor or decoded.
        /// </summary>
        public EventDivertedData()
        {
			// The parser receives this instance so that decoding can write results back into the
			// dictionary. Every constructor chains here, so the parser is never null in the
			// accessors.
			lazyParser = new CodecLazyParser(this);        
        }
        /// <summary>
        /// Every argument is stored, including nulls and zero values. After this constructor,
        /// Contains returns true for all of these names even when the caller passed defaults.
        /// ReferenceID is not among them and stays absent.
        /// </summary>
        public EventDivertedData(
            string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, 
            AddressType addressType, string agentID, AgentWorkMode agentWorkMode, 
            string aNI, string applicationName, int callID, 
            CallInfoType callInfoType, int callState, CallType callType, 
            EventMask capabilities, Cause cause, int clientID, 
            string collectedDigits, ConnectionId connID, string customerID, 
            string dNIS, int errorCode, string errorMessage, 
            KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, 
            ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, 
            ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, 
            MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, 
            NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, 
            int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, 
            string otherDN, DNRole otherDNRole, string otherQueue, 
            int otherTrunk, string place, ConnectionId previousConnID, 
            int privateMsgID, KeyValueCollection reasons, string remoteDN, 
            ServerRole registrationCode, RouteType routeType, ServerRole serverRole, 
            string serverVersion, string serverXCapabilities, int sessionID, 
            string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, 
            int thirdPartyTrunk, string thisDN, DNRole thisDNRole, 
            string thisQueue, int thisTrunk, int timeout, 
            ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, 
            KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, 
            int userEvent, int xReferenceID, string callUuid, 
            string newCallUuid, string originalCallUuid, string partyUuid, 
            string refCallUuid, Reliability reliability, long serverStartTime, 
            long eventSequenceNumber, MediaType mediaType, CallType localCallType, 
            CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, 
            TimeStamp time) : this()
        {
            // Values go in without validation. A null string or null collection is kept as null
            // and returned as null by its getter, not replaced by the NullValues default.
            properties["AccessNumber"] = accessNumber;
            // Every int, long and enum argument is boxed here as its declared parameter type,
            // which is the type the unboxing casts in the matching getters need. Passing 0 or an
            // enum's zero member still creates the key, so the value then comes from the
            // dictionary and not from NullValues.
            properties["AddressInfoStatus"] = addressInfoStatus;
            properties["AddressInfoType"] = addressInfoType;
            properties["AddressType"] = addressType;
            properties["AgentID"] = agentID;
            properties["AgentWorkMode"] = agentWorkMode;
            // The key is the upper-case "ANI" even though the parameter is spelled aNI. The
            // getter, the indexer branch and the static table all use that same spelling, and
            // dictionary lookups are case-sensitive.
            properties["ANI"] = aNI;
            properties["ApplicationName"] = applicationName;
            properties["CallID"] = callID;
            properties["CallInfoType"] = callInfoType;
            properties["CallState"] = callState;
            properties["CallType"] = callType;
            // Because Capabilities is stored here, the getter's decode condition is already false
            // for an instance built this way. Any raw Capabilities data the parser might hold for
            // it is therefore never decoded.
            properties["Capabilities"] = capabilities;
            properties["Cause"] = cause;
            properties["ClientID"] = clientID;
            properties["CollectedDigits"] = collectedDigits;
            // The same applies to ConnID and the other ConnectionId keys written below: a stored
            // value, even a default one, takes precedence, so the parser is never asked to decode
            // them.
            properties["ConnID"] = connID;
            properties["CustomerID"] = customerID;
            properties["DNIS"] = dNIS;
            properties["ErrorCode"] = errorCode;
            properties["ErrorMessage"] = errorMessage;
            // Extensions, Reasons, TreatmentParameters and UserData are stored as the caller's own
            // collection objects, not as copies. Changes the caller makes to them afterwards are
            // therefore visible through the getters.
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
            // networkCallID is a long parameter and is boxed as long, which matches the (long)
            // cast in the NetworkCallID getter. The transferred network call id stored further
            // down is an int instead.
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
            // registrationCode has the type ServerRole, the same enum as serverRole two lines
            // below. The two keys are still separate and hold independent values.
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
            // XReferenceID is stored here but ReferenceID is not, so RetrieveReference returns
            // null for an event built with this constructor until a reference is set some other
            // way.
            properties["XReferenceID"] = xReferenceID;
            properties["CallUuid"] = callUuid;
            properties["NewCallUuid"] = newCallUuid;
            properties["OriginalCallUuid"] = originalCallUuid;
            properties["PartyUuid"] = partyUuid;
            properties["RefCallUuid"] = refCallUuid;
            properties["Reliability"] = reliability;
            // ServerStartTime and EventSequenceNumber are longs, so a later indexer write for
            // either of them also needs a boxed long, not an int.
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
        /// Runs once, before the first instance is created or any static member is used. It is the
        /// only place the readonly attrsInfo field can be assigned, so every entry must be added
        /// here.
        /// </summary>
        static EventDivertedData()
        {
			// The static table maps each property name to its wire description. It is shared by
			// all instances and filled once here. The keys must match the dictionary keys and the
			// property names exactly, or the codec and lazy-parse lookups by name will miss.
			attrsInfo = new Hashtable();
            // Each entry pairs the stored value's CLR type with an Attribute-prefixed name and an
            // id string, followed by the same four boolean flags. Only the CallHistory and Time
            // entries at the end have a different shape.
            attrsInfo["AccessNumber"] = new AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
            attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false);
            attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
            attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
            attrsInfo["AgentID"] = new AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false);
            // The CLR type given here must agree with the cast used by the getter and the indexer
            // branch of the same name; for AgentWorkMode, all three use the AgentWorkMode enum.
            attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
            attrsInfo["ANI"] = new AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false);
            attrsInfo["ApplicationName"] = new AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false);
            // CallID is registered as int, and both its getter and its indexer branch unbox int. A
            // type change here without the matching cast changes would leave the two out of step.
            attrsInfo["CallID"] = new AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false);
            attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
            // CallState is registered as a plain int and not as an enum, unlike CallType two
            // entries below. Its getter and indexer therefore unbox an int.
            attrsInfo["CallState"] = new AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false);
            attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
            // Attributes registered through CodecAttributeInfo are the ones whose getters call the
            // lazy parser. If an attribute is moved between the two kinds, its getter should
            // change to match.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
            attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
            attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
            // ConnID, FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID
            // all register ConnectionIdCodec, and each name gets its own CodecAttributeInfo
            // instance.
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
            attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
            // ErrorMessage is a string while ErrorCode above is an int. The two names are
            // independent entries, and setting one does not set or clear the other.
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
            // Extensions, Reasons, TreatmentParameters and UserData all use KeyValueCodec and are
            // typed KeyValueCollection; their getters are the lazily decoded ones.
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
            // NetworkCallID is typed long here, unlike CallID and TransferredNetworkCallID, which
            // are int. The getter and the indexer for it unbox a long.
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
            // ReferenceID is registered like the others but has no parameter in the long
            // constructor. It is only set through its property, this indexer or UpdateReference.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            // RegistrationCode reuses the ServerRole enum type, as the ServerRole entry two lines
            // below does. The two names still map to different entries and different id strings.
            attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
            attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
            attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
            attrsInfo["ServerVersion"] = new AttributeInfo(typeof(string), "AttributeServerVersion", "61", false, false, true, false);
            // ServerXCapabilities is a plain string attribute, unlike Capabilities, which has a
            // codec and an EventMask type. It is never decoded lazily.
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
            // The five Uuid attributes are all registered as string, so their getters and indexer
            // branches cast to string and accept null.
            attrsInfo["CallUuid"] = new AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false);
            attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false);
            attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false);
            attrsInfo["PartyUuid"] = new AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false);
            attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false);
            attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
            // ServerStartTime and EventSequenceNumber are typed long, so a boxed int stored under
            // either name through Properties would fail in its getter.
            attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
            attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
            attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
            // LocalCallType and PropagatedCallType use the same CallType enum as CallType, but
            // each keeps its own entry and id string.
            attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
            attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
            attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time use the shorter AttributeInfo overload with an empty id string,
			// unlike every other entry. They are also the only stored names the indexer setter has
			// no branch for.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}
        /// <summary>
        /// Only Time is stored. Every other getter returns its NullValues default until it is set
        /// or decoded.
        /// </summary>
        public EventDivertedData( 
            TimeStamp time) : this()
        {
            // The Time key is written directly; the indexer setter has no Time branch, so this
            // property or this constructor are the ways to set it.
            properties["Time"] = time;
        }
        
		/// <summary>
		/// Every typed property overrides a member of EventDiverted and keeps its value under a key
		/// spelled exactly like its own name.
		/// </summary>
		override public string AccessNumber
        { 
            // For the plain attributes, a read never writes to the dictionary. A read therefore
            // cannot change what Contains or Properties report.
            get 
            {
				// The NullValues default is used only when the key is missing. A key that is
				// present with a null value returns null for reference types. For value types, a
				// present null throws on the unboxing cast.
				return properties.Contains("AccessNumber") ? (string)properties["AccessNumber"] : (string)NullValues.GetDefault(typeof(string));
            } 
            // Assigning null creates or keeps the key. After AccessNumber = null the getter
            // returns null, and Contains("AccessNumber") is true even if the parser has nothing
            // for that name.
            set 
            {
                properties["AccessNumber"] = value;
            } 
        }
        
		override public int AddressInfoStatus
        { 
            get 
            {
				// The stored object must be a boxed int. A value placed through the raw Properties
				// dictionary as another numeric type throws InvalidCastException here.
				return properties.Contains("AddressInfoStatus") ? (int)properties["AddressInfoStatus"] : (int)NullValues.GetDefault(typeof(int));
            } 
            // The int is boxed on assignment. A second assignment replaces the boxed value under
            // the same key rather than adding a second entry.
            set 
            {
                properties["AddressInfoStatus"] = value;
            } 
        }
        
		override public AddressInfoType AddressInfoType
        { 
            get 
            {
				// The constructor, this setter and the indexer branch all box an AddressInfoType,
				// so this unboxing cast matches whatever those paths stored.
				return properties.Contains("AddressInfoType") ? (AddressInfoType)properties["AddressInfoType"] : (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
            } 
            set 
            {
                properties["AddressInfoType"] = value;
            } 
        }
        
		override public AddressType AddressType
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
        
		override public string AgentID
        { 
            get 
            {
				// For a string attribute the cast accepts null. A non-string object placed under
				// "AgentID" through Properties throws InvalidCastException here.
				return properties.Contains("AgentID") ? (string)properties["AgentID"] : (string)NullValues.GetDefault(typeof(string));
            } 
            set 
            {
                properties["AgentID"] = value;
            } 
        }
        
		override public AgentWorkMode AgentWorkMode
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
        
		override public string ANI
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
        
		override public string ApplicationName
        { 
            get 
            {
				// ApplicationName has no codec entry, so it is never decoded lazily. A value can
				// arrive only through a constructor, this setter, the indexer or the raw
				// dictionary.
				return properties.Contains("ApplicationName") ? (string)properties["ApplicationName"] : (string)NullValues.GetDefault(typeof(string));
            } 
            set 
            {
                properties["ApplicationName"] = value;
            } 
        }
        
		override public int CallID
        { 
            get 
            {
				// Example: after CallID = 42, the dictionary holds a boxed 42 under "CallID" and
				// this returns 42. On an instance made by the default constructor, it returns
				// (int)NullValues.GetDefault(typeof(int)) instead.
				return properties.Contains("CallID") ? (int)properties["CallID"] : (int)NullValues.GetDefault(typeof(int));
            } 
            set 
            {
                properties["CallID"] = value;
            } 
        }
        
		override public CallInfoType CallInfoType
        { 
            get 
            {
				// CallInfoType is stored as its enum type. A stored integer value that names no
				// member is still returned, because the getter makes no range check.
				return properties.Contains("CallInfoType") ? (CallInfoType)properties["CallInfoType"] : (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
            } 
            set 
            {
                properties["CallInfoType"] = value;
            } 
        }
        
		override public int CallState
        { 
            get 
            {
				// CallState is an int rather than an enum, so whatever int is stored is returned
				// unchanged, negatives included.
				return properties.Contains("CallState") ? (int)properties["CallState"] : (int)NullValues.GetDefault(typeof(int));
            } 
            set 
            {
                properties["CallState"] = value;
            } 
        }
        
		override public CallType CallType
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
		/// This is a codec-backed property. Unlike the plain ones above, its getter may call into
		/// the lazy parser and so may write to the dictionary during a read.
		/// </summary>
		override public EventMask Capabilities
        { 
            get 
            {
				// The decode runs only when the raw attribute is still pending and nothing is
				// stored yet. A value assigned through the setter below is never overwritten by a
				// later decode. A second read is served straight from the dictionary.
				if(lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					// After this call the value is read from the dictionary. If the parser stores
					// nothing under this name, the getter falls back to the NullValues default.
					lazyParser.Parse("Capabilities");
				}
				// When neither a stored nor a decodable value exists, the default is returned but
				// not stored. Later reads therefore repeat the HasAttribute check and the default
				// lookup each time.
				return properties.Contains("Capabilities") ? (EventMask)properties["Capabilities"] : (EventMask)NullValues.GetDefault(typeof(EventMask));
            } 
            set 
            {
                // Once this setter runs, the decode condition stays false. Any raw Capabilities
                // data the parser still holds is left undecoded for the life of the object.
                properties["Capabilities"] = value;
            } 
        }
        
		override public Cause Cause
        { 
            get 
            {
				// Cause is a plain enum attribute with no codec, so it is read only from the
				// dictionary and never triggers the parser.
				return properties.Contains("Cause") ? (Cause)properties["Cause"] : (Cause)NullValues.GetDefault(typeof(Cause));
            } 
            set 
            {
                properties["Cause"] = value;
            } 
        }
        
		override public int ClientID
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
        
		override public string CollectedDigits
        { 
            get 
            {
				// Digits are kept as a string, so a value such as "007" keeps its leading zeros;
				// LastCollectedDigit below is a separate int key.
				return properties.Contains("CollectedDigits") ? (string)properties["CollectedDigits"] : (string)NullValues.GetDefault(typeof(string));
            } 
            set 
            {
                properties["CollectedDigits"] = value;
            } 
        }
        
		/// <summary>
		/// ConnectionId values are decoded on first read like the other codec attributes; see the
		/// note on Capabilities.
		/// </summary>
		override public ConnectionId ConnID
        { 
            get 
            {
				// HasAttribute is evaluated first. Because of &&, properties.Contains is checked
				// only when the parser reports that a ConnID is pending.
				if(lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				// If Parse throws, the exception leaves the getter before this return. Whether the
				// next read tries again depends only on whether a "ConnID" key was stored before
				// the failure.
				return properties.Contains("ConnID") ? (ConnectionId)properties["ConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            } 
            set 
            {
                properties["ConnID"] = value;
            } 
        }
        
		override public string CustomerID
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
        
		override public string DNIS
        { 
            get 
            {
				// DNIS and ANI are separate string keys with no link between them; neither is
				// derived from the other here.
				return properties.Contains("DNIS") ? (string)properties["DNIS"] : (string)NullValues.GetDefault(typeof(string));
            } 
            set 
            {
                properties["DNIS"] = value;
            } 
        }
        
		override public int ErrorCode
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
        
		override public string ErrorMessage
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
        
		override public KeyValueCollection Extensions
        { 
            get 
            {
				// Extensions follows the same decode-once path as Capabilities, with KeyValueCodec
				// registered for it in the static table.
				if(lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				// A returned stored collection is the dictionary's own object, so entries added to
				// it are seen by later reads. A default returned for an absent key is not stored,
				// so changes made to it are not kept under "Extensions".
				return properties.Contains("Extensions") ? (KeyValueCollection)properties["Extensions"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            } 
            set 
            {
                properties["Extensions"] = value;
            } 
        }
        
		override public int FileHandle
        { 
            get 
            {
				// FileHandle is a plain int attribute with no decoding step; zero is a stored
				// value like any other once the key exists.
				return properties.Contains("FileHandle") ? (int)properties["FileHandle"] : (int)NullValues.GetDefault(typeof(int));
            } 
            set 
            {
                properties["FileHandle"] = value;
            } 
        }
        
		override public ConnectionId FirstTransferConnID
        { 
            get 
            {
				// FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID each
				// pass only their own name to the parser. Reading one of them does not request the
				// others.
				if(lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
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
        
		override public ForwardMode ForwardMode
        { 
            get 
            {
				// ForwardMode is stored and returned as the enum type, with no codec step.
				return properties.Contains("ForwardMode") ? (ForwardMode)properties["ForwardMode"] : (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
            } 
            set 
            {
                properties["ForwardMode"] = value;
            } 
        }
        
		override public string HomeLocation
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
        
		override public int LastCollectedDigit
        { 
            get 
            {
				// LastCollectedDigit is an int, while CollectedDigits above is a string. Setting
				// one does not update the other.
				return properties.Contains("LastCollectedDigit") ? (int)properties["LastCollectedDigit"] : (int)NullValues.GetDefault(typeof(int));
            } 
            set 
            {
                properties["LastCollectedDigit"] = value;
            } 
        }
        
		override public ConnectionId LastTransferConnID
        { 
            get 
            {
				if(lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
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
        
		override public string Location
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
        
		override public LocationInfoType LocationInfoType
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
        
		override public MakeCallType MakeCallType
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
        
		override public MonitorNextCallType MonitorNextCallType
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
        
		override public long NetworkCallID
        { 
            get 
            {
				// Example: 9000000000 is larger than int.MaxValue (2147483647) but fits the long
				// used here; the int-typed TransferredNetworkCallID could not hold it.
				return properties.Contains("NetworkCallID") ? (long)properties["NetworkCallID"] : (long)NullValues.GetDefault(typeof(long));
            } 
            set 
            {
                properties["NetworkCallID"] = value;
            } 
        }
        
		override public NetworkCallState NetworkCallState
        { 
            get 
            {
				// NetworkCallState, NetworkDestState and NetworkPartyRole are three separate enum
				// keys. None of them is derived from NetworkCallID or the DN strings.
				return properties.Contains("NetworkCallState") ? (NetworkCallState)properties["NetworkCallState"] : (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
            } 
            set 
            {
                properties["NetworkCallState"] = value;
            } 
        }
        
		override public string NetworkDestDN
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
        
		override public NetworkDestState NetworkDestState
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
        
		override public int NetworkNodeID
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
        
		override public string NetworkOrigDN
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
        
		override public NetworkPartyRole NetworkPartyRole
        { 
            get 
            {
				// NetworkPartyRole unboxes its own enum type; a DNRole value stored under this key
				// through Properties would fail the cast.
				return properties.Contains("NetworkPartyRole") ? (NetworkPartyRole)properties["NetworkPartyRole"] : (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
            } 
            set 
            {
                properties["NetworkPartyRole"] = value;
            } 
        }
        
		override public string OtherDN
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
        
		override public DNRole OtherDNRole
        { 
            get 
            {
				// OtherDN, OtherQueue, OtherTrunk and OtherDNRole are four independent keys.
				// Storing one never fills the others.
				return properties.Contains("OtherDNRole") ? (DNRole)properties["OtherDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole));
            } 
            set 
            {
                properties["OtherDNRole"] = value;
            } 
        }
        
		override public string OtherQueue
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
        
		override public int OtherTrunk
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
        
		override public string Place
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
        
		override public ConnectionId PreviousConnID
        { 
            get 
            {
				if(lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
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
        
		override public int PrivateMsgID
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
        
		override public KeyValueCollection Reasons
        { 
            get 
            {
				// Until Reasons is read or set, the dictionary has no "Reasons" key even when the
				// raw attribute was received. Contains still returns true through the parser in
				// that state.
				if(lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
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
        
		override public string RemoteDN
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
        
		override public int ReferenceID
        { 
            get 
            {
				// ReferenceID has no lazy decode and is absent after either parameterised
				// constructor, so this returns the int default until it is set. RetrieveReference
				// checks the key itself and returns null instead of this default.
				return properties.Contains("ReferenceID") ? (int)properties["ReferenceID"] : (int)NullValues.GetDefault(typeof(int));
            } 
            set 
            {
                // Once this has been set, RetrieveReference returns the boxed int rather than
                // null. For example, ReferenceID = 0 makes it return a boxed 0.
                properties["ReferenceID"] = value;
            } 
        }
        
		override public ServerRole RegistrationCode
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
        
		override public RouteType RouteType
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
        
		override public ServerRole ServerRole
        { 
            get 
            {
				// ServerRole and RegistrationCode share the ServerRole enum type but read
				// different keys, so they can hold different members.
				return properties.Contains("ServerRole") ? (ServerRole)properties["ServerRole"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole));
            } 
            set 
            {
                properties["ServerRole"] = value;
            } 
        }
        
		override public string ServerVersion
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
        
		override public string ServerXCapabilities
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
        
		override public int SessionID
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
        
		override public string ThirdPartyDN
        { 
            get 
            {
				// ThirdPartyDN, ThirdPartyQueue, ThirdPartyTrunk and ThirdPartyDNRole follow the
				// same pattern as the Other and This groups: four unrelated keys.
				return properties.Contains("ThirdPartyDN") ? (string)properties["ThirdPartyDN"] : (string)NullValues.GetDefault(typeof(string));
            } 
            set 
            {
                properties["ThirdPartyDN"] = value;
            }
        }
        
		override public DNRole ThirdPartyDNRole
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
        
		override public string ThirdPartyQueue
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
        
		override public int ThirdPartyTrunk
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
        
		override public string ThisDN
        { 
            get 
            {
				// ThisDN is a plain string key. Nothing here ties it to ThisDNRole, ThisQueue or
				// ThisTrunk.
				return properties.Contains("ThisDN") ? (string)properties["ThisDN"] : (string)NullValues.GetDefault(typeof(string));
            } 
            set 
            {
                properties["ThisDN"] = value;
            } 
        }
        
		override public DNRole ThisDNRole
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
        
		override public string ThisQueue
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
        
		override public int ThisTrunk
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
        
		override public int Timeout
        { 
            get 
            {
				// Timeout is returned as the stored int with no conversion and no range check.
				return properties.Contains("Timeout") ? (int)properties["Timeout"] : (int)NullValues.GetDefault(typeof(int));
            } 
            set 
            {
                properties["Timeout"] = value;
            } 
        }
        
		override public ConnectionId TransferConnID
        { 
            get 
            {
				if(lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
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
        
		override public int TransferredNetworkCallID
        { 
            get 
            {
				// TransferredNetworkCallID is int while NetworkCallID is long. Copying
				// NetworkCallID's boxed value into this key through Properties would make this
				// getter throw.
				return properties.Contains("TransferredNetworkCallID") ? (int)properties["TransferredNetworkCallID"] : (int)NullValues.GetDefault(typeof(int));
            } 
            set 
            {
                properties["TransferredNetworkCallID"] = value;
            } 
        }
        
		override public int TransferredNetworkNodeID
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
        
		override public KeyValueCollection TreatmentParameters
        { 
            get 
            {
				// TreatmentParameters decodes lazily, while its companion TreatmentType is a plain
				// enum stored directly.
				if(lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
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
        
		override public TreatmentType TreatmentType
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
		/// UserData is decoded on first read. The collection returned is the one stored in the
		/// dictionary, so changes to it are seen by later reads.
		/// </summary>
		override public KeyValueCollection UserData
        { 
            get 
            {
				if(lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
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
        
		override public int UserEvent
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
        
		override public int XReferenceID
        { 
            get 
            {
				// XReferenceID is an ordinary int attribute and takes no part in RetrieveReference
				// or UpdateReference, which use ReferenceID only.
				return properties.Contains("XReferenceID") ? (int)properties["XReferenceID"] : (int)NullValues.GetDefault(typeof(int));
            } 
            set 
            {
                properties["XReferenceID"] = value;
            } 
        }
        
		override public string CallUuid
        { 
            get 
            {
				// The Uuid properties are plain strings with no format check. Any string,
				// including an empty one, is stored and returned unchanged.
				return properties.Contains("CallUuid") ? (string)properties["CallUuid"] : (string)NullValues.GetDefault(typeof(string));
            } 
            set 
            {
                properties["CallUuid"] = value;
            } 
        }
        
		override public string NewCallUuid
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
        
		override public string OriginalCallUuid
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
        
		override public string PartyUuid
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
        
		override public string RefCallUuid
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
        
		override public Reliability Reliability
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
        
		override public long ServerStartTime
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
        
		override public long EventSequenceNumber
        { 
            get 
            {
				// The sequence number is returned exactly as stored; nothing in this class
				// compares or orders events by it.
				return properties.Contains("EventSequenceNumber") ? (long)properties["EventSequenceNumber"] : (long)NullValues.GetDefault(typeof(long));
            } 
            set 
            {
                properties["EventSequenceNumber"] = value;
            } 
        }
        
		override public MediaType MediaType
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
        
		override public CallType LocalCallType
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
        
		override public CallType PropagatedCallType
        { 
            get 
            {
				// PropagatedCallType and LocalCallType are separate keys from CallType even though
				// all three hold the same enum.
				return properties.Contains("PropagatedCallType") ? (CallType)properties["PropagatedCallType"] : (CallType)NullValues.GetDefault(typeof(CallType));
            } 
            set 
            {
                properties["PropagatedCallType"] = value;
            } 
        }
        
		override public string SubscriptionID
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
		/// CallHistory has no lazy decode and no indexer branch. It is only set through this
		/// property or the long constructor.
		/// </summary>
		override public CallHistoryInfo CallHistory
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
        
		override public TimeStamp Time
        { 
            get 
            {
				// Both parameterised constructors store Time, so such instances always have a Time
				// key; only the default constructor leaves it absent.
				return properties.Contains("Time") ? (TimeStamp)properties["Time"] : (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
            } 
            set 
            {
                properties["Time"] = value;
            } 
        }
        
        /// <summary>
        /// This exposes the live dictionary, not a copy. Writes through it skip the indexer's
        /// casts, so a wrongly typed value surfaces only when its getter casts it.
        /// </summary>
        public IDictionary Properties { get { return properties; } }
        /// <summary>
        /// Returns the shared static table. Changes made through it would affect every instance.
        /// </summary>
        public IDictionary AttrsInfo { get { return attrsInfo; } }

        /// <summary>
        /// Reads go through the base class Endpoint while writes set the end_point field directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint { get { return base.Endpoint; } set { end_point = value; } }

        /// <summary>
        /// Writes the inherited protocolDescr field. Each call overwrites the previous description.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            // Stored as given, with no null check.
            protocolDescr = pd;
        }

        /// <summary>
        /// Writes the inherited protId field. No range check is made, so any int, including zero or
        /// a negative value, is kept.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            // Replaces the protocol id in place.
            protId = prot_id;
        }

        public IList CustomPackagers { get { return packagers; } }

        /// <summary>
        /// Example: on an instance where ReferenceID = 12 was set, this returns a boxed 12. After
        /// only the long constructor it returns null, because that constructor writes no
        /// ReferenceID key.
        /// </summary>
        public object RetrieveReference()
        {
            // An absent ReferenceID yields null rather than the default 0. This lets the caller
            // tell "never set" apart from a real reference of 0.
            if (!properties.Contains("ReferenceID")) return null;
    
            // The property getter is used here; the key is known to exist at this point, so the
            // stored int is returned boxed.
            return ReferenceID;
        }

        /// <summary>
        /// Example: UpdateReference(15) sets ReferenceID to 15, and RetrieveReference then returns
        /// 15. UpdateReference(15L) throws, because a boxed long cannot be unboxed as int.
        /// </summary>
        public void UpdateReference(object reference)
        {
            // A null reference leaves any existing ReferenceID untouched instead of clearing it.
            if (reference == null)
                return;

            // Only a boxed int is accepted. Any other type throws InvalidCastException before the
            // property is assigned.
            ReferenceID = (int)reference;
        }

		
        private ArrayList packagers;
        /// <summary>
        /// Shared by all instances and assigned only in the static constructor. Readonly stops the
        /// field from being reassigned, but it does not stop changes to the Hashtable's entries.
        /// </summary>
        private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created once per instance in the default constructor, with this object as its target.
		/// Because the field is readonly, every decode for this instance goes through the same
		/// parser.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// Provides access by name that mirrors the typed properties. The getter returns raw stored
		/// objects, and the setter casts to each attribute's type before storing.
		/// </summary>
		public override object this[string name]
        {
            // A null name reaches properties.Contains first, and HybridDictionary throws
            // ArgumentNullException for a null key. Example: for this["UserData"] with the raw
            // UserData pending, the key is absent, HasAttribute is true, Parse stores it, and the
            // final lookup returns the collection.
            get
            {
	            // Stored values are checked before the parser. A value set through a property or
	            // this indexer therefore always wins over the still-encoded one, and a value
	            // decoded once is never decoded again.
	            if(properties.Contains(name))
    	            return properties[name];
				
                // Parse is expected to write the decoded value into the dictionary under the same
                // name. The getter reads it back from there on the next line instead of taking a
                // return value.
                if (lazyParser.HasAttribute(name))                    
                    lazyParser.Parse(name);
					
				// Reached when the name is neither stored nor decodable, or when decoding stored
				// nothing under this name. The non-generic dictionary indexer returns null for a
				// missing key, so callers get null here and not a NullValues default. This differs
				// from the typed property getters.
				return properties[name];                    
            }

            // A null name never throws in this setter: string.Compare treats null as less than any
            // string, so no branch matches and the call returns without storing anything.
            set
            {
				// Each branch casts to the attribute's declared type before storing. A value of
				// the wrong boxed type throws InvalidCastException. A null value for an int, long
				// or enum attribute throws NullReferenceException while unboxing. In both cases
				// nothing is stored. string.Compare here is case-sensitive, so "ani" does not
				// match "ANI".
				if(string.Compare(name, "AccessNumber") == 0)
				{
                	properties[name] = (string)value;
                	// Returning at once stops any later branch from also matching. A name that
                	// matches none of the branches leaves the dictionary unchanged without an
                	// error.
                	return;					            
				}
				
				if(string.Compare(name, "AddressInfoStatus") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "AddressInfoType") == 0)
				{
                	properties[name] = (AddressInfoType)value;
                	return;					            
				}
				
				if(string.Compare(name, "AddressType") == 0)
				{
                	properties[name] = (AddressType)value;
                	return;					            
				}
				
				if(string.Compare(name, "AgentID") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "AgentWorkMode") == 0)
				{
                	properties[name] = (AgentWorkMode)value;
                	return;					            
				}
				
				if(string.Compare(name, "ANI") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "ApplicationName") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "CallID") == 0)
				{
                	// Example: this["CallID"] = 7 stores a boxed 7, but this["CallID"] = "7"
                	// throws InvalidCastException and leaves the previous value in place.
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "CallInfoType") == 0)
				{
                	properties[name] = (CallInfoType)value;
                	return;					            
				}
				
				if(string.Compare(name, "CallState") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "CallType") == 0)
				{
                	properties[name] = (CallType)value;
                	return;					            
				}
				
				if(string.Compare(name, "Capabilities") == 0)
				{
                	// Storing Capabilities through the indexer has the same effect as the property
                	// setter: the stored value takes precedence, and the lazy decode is skipped
                	// afterwards.
                	properties[name] = (EventMask)value;
                	return;					            
				}
				
				if(string.Compare(name, "Cause") == 0)
				{
                	properties[name] = (Cause)value;
                	return;					            
				}
				
				if(string.Compare(name, "ClientID") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "CollectedDigits") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "ConnID") == 0)
				{
                	// ConnectionId values arrive here as already-built objects; no codec runs on
                	// this write path.
                	properties[name] = (ConnectionId)value;
                	return;					            
				}
				
				if(string.Compare(name, "CustomerID") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "DNIS") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "ErrorCode") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "ErrorMessage") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "Extensions") == 0)
				{
                	// A null collection passes this reference cast and is stored, so the
                	// Extensions getter then returns null instead of its default.
                	properties[name] = (KeyValueCollection)value;
                	return;					            
				}
				
				if(string.Compare(name, "FileHandle") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "FirstTransferConnID") == 0)
				{
                	properties[name] = (ConnectionId)value;
                	return;					            
				}
				
				if(string.Compare(name, "ForwardMode") == 0)
				{
                	properties[name] = (ForwardMode)value;
                	return;					            
				}
				
				if(string.Compare(name, "HomeLocation") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "LastCollectedDigit") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "LastTransferConnID") == 0)
				{
                	properties[name] = (ConnectionId)value;
                	return;					            
				}
				
				if(string.Compare(name, "Location") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "LocationInfoType") == 0)
				{
                	properties[name] = (LocationInfoType)value;
                	return;					            
				}
				
				if(string.Compare(name, "MakeCallType") == 0)
				{
                	properties[name] = (MakeCallType)value;
                	return;					            
				}
				
				if(string.Compare(name, "MonitorNextCallType") == 0)
				{
                	properties[name] = (MonitorNextCallType)value;
                	return;					            
				}
				
				if(string.Compare(name, "NetworkCallID") == 0)
				{
                	// The value must be a boxed long. A boxed int such as 5 fails this cast even
                	// though it would fit, because unboxing needs the exact type.
                	properties[name] = (long)value;
                	return;					            
				}
				
				if(string.Compare(name, "NetworkCallState") == 0)
				{
                	properties[name] = (NetworkCallState)value;
                	return;					            
				}
				
				if(string.Compare(name, "NetworkDestDN") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "NetworkDestState") == 0)
				{
                	properties[name] = (NetworkDestState)value;
                	return;					            
				}
				
				if(string.Compare(name, "NetworkNodeID") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "NetworkOrigDN") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "NetworkPartyRole") == 0)
				{
                	properties[name] = (NetworkPartyRole)value;
                	return;					            
				}
				
				if(string.Compare(name, "OtherDN") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "OtherDNRole") == 0)
				{
                	properties[name] = (DNRole)value;
                	return;					            
				}
				
				if(string.Compare(name, "OtherQueue") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "OtherTrunk") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "Place") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "PreviousConnID") == 0)
				{
                	properties[name] = (ConnectionId)value;
                	return;					            
				}
				
				if(string.Compare(name, "PrivateMsgID") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "Reasons") == 0)
				{
                	properties[name] = (KeyValueCollection)value;
                	return;					            
				}
				
				if(string.Compare(name, "RemoteDN") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "ReferenceID") == 0)
				{
                	// ReferenceID is reachable by name here, so this["ReferenceID"] = 3 has the
                	// same effect as UpdateReference(3).
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "RegistrationCode") == 0)
				{
                	// Unboxes as ServerRole, matching the type registered for RegistrationCode in
                	// the static table.
                	properties[name] = (ServerRole)value;
                	return;					            
				}
				
				if(string.Compare(name, "RouteType") == 0)
				{
                	properties[name] = (RouteType)value;
                	return;					            
				}
				
				if(string.Compare(name, "ServerRole") == 0)
				{
                	properties[name] = (ServerRole)value;
                	return;					            
				}
				
				if(string.Compare(name, "ServerVersion") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "ServerXCapabilities") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "SessionID") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "ThirdPartyDN") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "ThirdPartyDNRole") == 0)
				{
                	properties[name] = (DNRole)value;
                	return;					            
				}
				
				if(string.Compare(name, "ThirdPartyQueue") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "ThirdPartyTrunk") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "ThisDN") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "ThisDNRole") == 0)
				{
                	properties[name] = (DNRole)value;
                	return;					            
				}
				
				if(string.Compare(name, "ThisQueue") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "ThisTrunk") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "Timeout") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "TransferConnID") == 0)
				{
                	properties[name] = (ConnectionId)value;
                	return;					            
				}
				
				if(string.Compare(name, "TransferredNetworkCallID") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "TransferredNetworkNodeID") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "TreatmentParameters") == 0)
				{
                	properties[name] = (KeyValueCollection)value;
                	return;					            
				}
				
				if(string.Compare(name, "TreatmentType") == 0)
				{
                	properties[name] = (TreatmentType)value;
                	return;					            
				}
				
				if(string.Compare(name, "UserData") == 0)
				{
                	properties[name] = (KeyValueCollection)value;
                	return;					            
				}
				
				if(string.Compare(name, "UserEvent") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "XReferenceID") == 0)
				{
                	properties[name] = (int)value;
                	return;					            
				}
				
				if(string.Compare(name, "CallUuid") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "NewCallUuid") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "OriginalCallUuid") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "PartyUuid") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "RefCallUuid") == 0)
				{
                	properties[name] = (string)value;
                	return;					            
				}
				
				if(string.Compare(name, "Reliability") == 0)
				{
                	properties[name] = (Reliability)value;
                	return;					            
				}
				
				if(string.Compare(name, "ServerStartTime") == 0)
				{
                	// The same exact-type rule as for NetworkCallID applies: ServerStartTime needs
                	// a boxed long, so this["ServerStartTime"] = 1 throws while 1L succeeds.
                	properties[name] = (long)value;
                	return;					            
				}
				
				if(string.Compare(name, "EventSequenceNumber") == 0)
				{
                	properties[name] = (long)value;
                	return;					            
				}
				
				if(string.Compare(name, "MediaType") == 0)
				{
                	properties[name] = (MediaType)value;
                	return;					            
				}
				
				if(string.Compare(name, "LocalCallType") == 0)
				{
                	properties[name] = (CallType)value;
                	return;					            
				}
				
				if(string.Compare(name, "PropagatedCallType") == 0)
				{
                	properties[name] = (CallType)value;
                	return;					            
				}
				
				if(string.Compare(name, "SubscriptionID") == 0)
				{
                	// SubscriptionID is the last name tested. Because the names are compared one
                	// after another, a write for it passes through every earlier comparison first.
                	properties[name] = (string)value;
                	return;					            
				}
            }
        }

		/// <summary>
		/// Example: with UserData still pending in the parser, Contains("UserData") is true while
		/// Properties.Contains("UserData") is false, until the getter or the indexer decodes it.
		/// </summary>
		public override bool Contains(string name)
		{
            // True both for values already in the dictionary and for attributes still waiting to
            // be decoded. Calling this never triggers a decode.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

        /// <summary>
        /// Passes this object as the source for formatting; this override adds nothing of its own
        /// beyond forwarding both flags.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            // Formatting is delegated to ToStringHelper; the hide and truncate flags are passed on
            // unchanged.
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
